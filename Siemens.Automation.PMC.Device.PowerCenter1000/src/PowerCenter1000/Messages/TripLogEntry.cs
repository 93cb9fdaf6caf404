/*
 * Parses, serializes and presents one trip log record from a breaker. The byte constructor reads
 * the fields in a fixed order, with the length of the optional area decided by the selector.
 * GetBinary writes the fields back in the same order, so GetSize and VerifyCrc work on the
 * re-serialized bytes rather than the original buffer. The IMessageLogEntry members expose the
 * record to the message log: the text comes from the trip cause, the timestamp from the optional
 * area, and the details from the container's parameter set.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using NodaTime;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Device.Breaker;
using Siemens.Automation.PMC.Com.Bluetooth;

namespace Siemens.Automation.PMC.Device.PowerCenter1000.Messages
{
    public class TripLogEntry : IMessageLogEntry
    {
        /// <summary>
        /// Used only by GetDetailsAsync; it is null when the entry is built with the default
        /// constructor.
        /// </summary>
        private readonly IParameterSetContainer _container;

        public ushort OID { get; set; }
        public TripLogReason Reason { get; set; }
        public sbyte Temperature { get; set; }
        public ushort PS1 { get; set; }
        public TripLogSelector Selector { get; set; }
        public TripLogOptionalArea OptionalArea { get; set; }
        public ushort CRC16 { get; set; }

        /// <summary>
        /// Creates default reason and optional-area objects, so these two properties are not null
        /// on an empty entry.
        /// </summary>
        public TripLogEntry(IParameterSetContainer container = null)
        {
            _container = container;
            Reason = new TripLogReason();
            OptionalArea = new TripLogOptionalArea();
        }

        /// <summary>
        /// Layout from offset: OID (2 bytes, BitConverter order), reason (1), temperature (1,
        /// signed), PS1 (2, BitConverter order), selector (1), optional area (length from
        /// selector), CRC16 (2, big-endian). With offset 0 and a 10-byte optional area, the CRC
        /// sits at 17 and the record spans 19 bytes. A buffer too short for this layout makes
        /// BitConverter or the indexer throw.
        /// </summary>
        public TripLogEntry(IParameterSetContainer container, byte[] content, int offset = 0)
        {
            int index = offset;
            _container = container;

            OID = BitConverter.ToUInt16(content, index);
            index += 2;

            Reason = new TripLogReason(content[index]);
            index ++;

            // Reinterprets the raw byte as two's complement, so 0xF6 becomes -10.
            Temperature = (sbyte) content[index];
            index ++;

            PS1 = BitConverter.ToUInt16(content, index);
            index += 2;

            Selector = (TripLogSelector) content[index];
            index ++;

            // The optional area decodes itself from the selector bits and reports its own size,
            // which advances the index to the CRC.
            OptionalArea = new TripLogOptionalArea(Selector, content, index);
            index += OptionalArea.GetSize();

            // Only the CRC is read big-endian; the other multi-byte fields go through
            // BitConverter.
            CRC16 = BigEndianConverter.ToUShort(content, index);
            index += 2;
        }

        EventCategory IMessageLogEntry.Category => EventCategory.LegacyOnly;
        /// <summary>
        /// The timestamp comes from the optional area, converted to UTC.
        /// </summary>
        Instant IMessageLogEntry.Timestamp => OptionalArea.Timestamp.ToUtc();
        TimestampQuality IMessageLogEntry.TimestampQuality => TimestampQuality.Null;
        EventId IMessageLogEntry.EventId => EventId.FromUShort(0);
        EventOid IMessageLogEntry.EventOid => EventOid.FromUInt(OID);

        Task<string> IMessageLogEntry.GetTextAsync(IMessageTextResolver resolver)
        {
            return Task.FromResult(GetText(Reason, resolver.Culture));
        }

        Task<IReadOnlyCollection<IMessageLogEntryDetail>> IMessageLogEntry.GetDetailsAsync(IMessageTextResolver resolver)
        {
            var details = new List<IMessageLogEntryDetail>();

            // Needs a non-null _container; the "General" item supplies the group label for every
            // detail row.
            var general = _container.Properties.Get<IParameterSetItem>("General");
            var temperature = _container.Channels.Get<IChannel>("TEMP");

            // The temperature row is always added and is labelled with the TEMP channel's text and
            // unit.
            details.Add(new MessageLogEntryDetail(
                ((IParameterSetItem)temperature).GetText(resolver.Culture) + " (" + ((IValueFormat)temperature).Unit + ")",
                Temperature,
                general.GetText(resolver.Culture)));

            // The current and voltage rows need both the arc-trip selector bit and decoded MCCB
            // trip info. The four algorithm yes/no rows additionally need an arc-fault cause.
            if (Selector.IsSet(TripLogSelector.PowerArcTripInfo) && OptionalArea.MCCBTripInfo != null)
            {
                if (Reason.Causation == TripLogReason.CausationType.TripArcFault)
                {
                    details.Add(new MessageLogEntryDetail(
                        GetResource(Resource.LF_CURRENT_PARALLEL_ARC_PROTECTION, resolver.Culture),
                        OptionalArea.MCCBTripInfo.UsedAlgorythm.IsSet(UsedAlgorythm.LFCurrentParallelArcProtectionActive)
                            ? GetResource(Resource.Yes, resolver.Culture)
                            : GetResource(Resource.No, resolver.Culture),
                        general.GetText(resolver.Culture)));
                    details.Add(new MessageLogEntryDetail(
                        GetResource(Resource.LF_CURRENT_SERIES_ARC_PROTECTION, resolver.Culture),
                        OptionalArea.MCCBTripInfo.UsedAlgorythm.IsSet(UsedAlgorythm.LFCurrentSeriesArcProtectionActive)
                            ? GetResource(Resource.Yes, resolver.Culture)
                            : GetResource(Resource.No, resolver.Culture),
                        general.GetText(resolver.Culture)));
                    details.Add(new MessageLogEntryDetail(
                        GetResource(Resource.HF_SLOPES_SERIES_ARC_PROTECTION, resolver.Culture),
                        OptionalArea.MCCBTripInfo.UsedAlgorythm.IsSet(UsedAlgorythm.HFSlopesSeriesArcProtectionActive)
                            ? GetResource(Resource.Yes, resolver.Culture)
                            : GetResource(Resource.No, resolver.Culture),
                        general.GetText(resolver.Culture)));
                    details.Add(new MessageLogEntryDetail(
                        GetResource(Resource.HF_SW_TRIPS_SERIES_ARC_PROTECTION, resolver.Culture),
                        OptionalArea.MCCBTripInfo.UsedAlgorythm.IsSet(UsedAlgorythm.HFHwTripsSeriesArcProtectionActive)
                        ? GetResource(Resource.Yes, resolver.Culture)
                        : GetResource(Resource.No, resolver.Culture),
                        general.GetText(resolver.Culture)));
                }

                details.Add(new MessageLogEntryDetail(
                    GetResource(Macros.Expand(Resource.Current, Market.WW), resolver.Culture),
                    OptionalArea.MCCBTripInfo.SupplementaryTripInfo.CurrentValue + " A",
                    general.GetText(resolver.Culture)));

                details.Add(new MessageLogEntryDetail(
                    GetResource(Macros.Expand(Resource.Voltage, Market.WW), resolver.Culture),
                    OptionalArea.MCCBTripInfo.SupplementaryTripInfo.VoltageValue + " V",
                    general.GetText(resolver.Culture)));

            }
            return Task.FromResult((IReadOnlyCollection<IMessageLogEntryDetail>)details);
        }

        EventSeverity IMessageLogEntry.Severity => EventSeverity.Normal;

        /// <summary>
        /// Maps the causation to a localized text; any causation not listed here falls to the
        /// no-trip text.
        /// </summary>
        public static string GetText(TripLogReason tripLogReason, CultureInfo culture)
        {
            switch (tripLogReason.Causation)
            {
                case TripLogReason.CausationType.TripReasonUnknown:
                    return GetResource(Resource.TripLogReasonCausationTypeTripReasonUnknown, culture);
                case TripLogReason.CausationType.TripArcFault:
                    return GetResource(Resource.TripLogReasonCausationTypeTripArcFault, culture);
                case TripLogReason.CausationType.TripOverVoltage:
                    return GetResource(Resource.TripLogReasonCausationTypeTripOverVoltage, culture);
                case TripLogReason.CausationType.TripOverCurrentThermal:
                    return GetResource(Resource.TripLogReasonCausationTypeTripOverCurrentThermal, culture);
                case TripLogReason.CausationType.TripOverCurrentShortCircuit:
                    return GetResource(Resource.TripLogReasonCausationTypeTripOverCurrentShortCircuit, culture);
                case TripLogReason.CausationType.TripTest:
                    return GetResource(Resource.TripLogReasonCausationTypeTripTest, culture);
                default:
                    return GetResource(Resource.TripLogReasonCausationTypeNoTrip, culture);
            }
        }

        /// <summary>
        /// Mirrors the constructor's field order and byte orders, including the big-endian CRC at
        /// the end.
        /// </summary>
        public IEnumerable<byte> GetBinary() => BitConverter.GetBytes(OID)
            .Concat(Reason.GetBinary())
            .Concat(new[] {(byte)Temperature})
            .Concat(BitConverter.GetBytes(PS1))
            .Concat(new[] {(byte)Selector})
            .Concat(OptionalArea.GetBinary())
            .Concat(BigEndianConverter.GetBytes(CRC16));

        /// <summary>
        /// The size is found by serializing, for example 9 bytes plus the length of the optional
        /// area.
        /// </summary>
        public int GetSize()
        {
            return GetBinary().Count();
        }

        /// <summary>
        /// Runs Crc16.Calculate over the re-serialized record, stored CRC included, and expects
        /// zero; any other result throws InvalidDataException.
        /// </summary>
        public void VerifyCrc()
        {
            if (Crc16.Calculate(GetBinary().ToArray()) != 0x0000)
                throw new System.IO.InvalidDataException();
        }

        /// <summary>
        /// Falls back to the resource name itself when the culture has no string for it.
        /// </summary>
        private static string GetResource(string name, CultureInfo culture)
        {
            return Resource.ResourceManager.GetString(name, culture) ?? name;
        }
    }
}
