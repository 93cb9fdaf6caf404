/*
 * Represents one breaker trip record from the device's trip log, parsed from bytes and shown as a
 * message-log event. The parsing constructor reads the fields in wire order, and GetBinary writes
 * them back in that same order. VerifyCrc recomputes the checksum over that re-serialised form, so
 * these three must stay in step. Text and details come from the reason's causation and conductor,
 * the selector flags and the optional area. They use resource strings looked up per culture, plus
 * properties and channels from the container given at construction.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using NodaTime;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet;

namespace Siemens.Automation.PMC.Device.Sentron3VA.Messages
{
    public class TripLogEntry : IMessageLogEntry
    {
        /// <summary>
        /// Source of property and channel texts, read only by GetDetailsAsync; that method needs a
        /// non-null container, which the parameterless constructor does not supply by default.
        /// </summary>
        private readonly IParameterSetContainer _container;

        public ushort OID { get; set; }

        public TripLogReason Reason { get; set; }

        /// <summary>
        /// Signed byte taken directly from the raw byte, so 0xFB reads as -5.
        /// </summary>
        public sbyte Temperature { get; set; }

        /// <summary>
        /// Shown as the value of the first setting detail for the trip's causation.
        /// </summary>
        public ushort PS1 { get; set; }

        /// <summary>
        /// Flag byte that chooses the optional area's layout and marks test trips, MCCB trip info
        /// and supplemental entries.
        /// </summary>
        public TripLogSelector Selector { get; set; }

        public TripLogOptionalArea OptionalArea { get; set; }

        /// <summary>
        /// Stored big-endian on the wire, unlike OID and PS1, which go through BitConverter in
        /// platform byte order.
        /// </summary>
        public ushort CRC16 { get; set; }

        /// <summary>
        /// Reason and OptionalArea are created empty so GetBinary and GetText never see null;
        /// Selector stays Nothing and numeric fields stay zero.
        /// </summary>
        public TripLogEntry(IParameterSetContainer container = null)
        {
            _container = container;
            Reason = new TripLogReason();
            OptionalArea = new TripLogOptionalArea();
        }

        /// <summary>
        /// Layout from offset: OID 2 bytes, reason 1, temperature 1, PS1 2, selector 1, optional
        /// area of variable size, CRC 2. With offset 0 the optional area starts at byte 7. A buffer
        /// shorter than the layout makes BitConverter or indexing throw.
        /// </summary>
        public TripLogEntry(IParameterSetContainer container, byte[] content, int offset = 0)
        {
            _container = container;
            int index = offset;
            OID = BitConverter.ToUInt16(content, index);
            index += 2;
            Reason = new TripLogReason(content[index]);
            index += 1;
            Temperature = (sbyte) content[index];
            index += 1;
            PS1 = BitConverter.ToUInt16(content, index);
            index += 2;
            Selector = (TripLogSelector) content[index];
            index += 1;
            // The optional area is parsed with the selector, and its size moves the index, so the
            // CRC position depends on which optional parts the selector announces.
            OptionalArea = new TripLogOptionalArea(Selector, content, index);
            index += OptionalArea.GetSize();
            CRC16 = BigEndianConverter.ToUShort(content, index);
            index += 2;
        }

        EventCategory IMessageLogEntry.Category => EventCategory.Parameter;

        /// <summary>
        /// The event time is the optional area's timestamp converted to UTC.
        /// </summary>
        Instant IMessageLogEntry.Timestamp => OptionalArea.Timestamp.ToUtc();

        /// <summary>
        /// Entries with the supplemental-entry flag are reported as archived timestamps; all others
        /// are reported as current.
        /// </summary>
        TimestampQuality IMessageLogEntry.TimestampQuality =>
            !Selector.IsSupplementalEntrySet() ? TimestampQuality.Current : TimestampQuality.Archived;

        EventId IMessageLogEntry.EventId => EventIds.BreakerTripped;

        EventOid IMessageLogEntry.EventOid => EventOid.FromUInt(OID);

        /// <summary>
        /// The test-trip flag chooses the text variant; the work is synchronous and is wrapped in a
        /// completed task.
        /// </summary>
        Task<string> IMessageLogEntry.GetTextAsync(IMessageTextResolver resolver)
        {
            return Task.FromResult(GetText(Reason, Selector.IsTestTripSet(), resolver.Culture));
        }

        /// <summary>
        /// Rows are added in a fixed order: temperature, test trip, settings tied to the causation,
        /// then currents. It needs the container's "General" property, the temperature channel, the
        /// setting properties and channel "I" to exist.
        /// </summary>
        Task<IReadOnlyCollection<IMessageLogEntryDetail>> IMessageLogEntry.GetDetailsAsync(IMessageTextResolver resolver)
        {
            var list = new List<IMessageLogEntryDetail>();
            var parameterSetItem = _container.Properties.Get<IParameterSetItem>("General");
            var channel =
                _container.Channels.Get<IChannel>("Temperatures/Inst/Value/ETU");
            // The label is the channel text followed by its unit in parentheses, and the group is
            // the "General" property text.
            list.Add(new MessageLogEntryDetail(channel.GetText(resolver.Culture) + " (" + channel.Unit + ")",
                Temperature, parameterSetItem.GetText(resolver.Culture)));
            list.Add(new MessageLogEntryDetail(GetResource("TestTrip", resolver.Culture),
                Selector.IsTestTripSet()
                ? GetResource("Yes", resolver.Culture)
                : GetResource("No", resolver.Culture),
                parameterSetItem.GetText(resolver.Culture)));
            // Each causation selects up to three setting keys; empty keys are skipped. Causations
            // missing from the switch, such as NoTrip or TripRCD, add no setting rows.
            string propertyKey = "";
            string propertyKey2 = "";
            string propertyKey3 = "";
            switch (Reason.Causation)
            {
                case TripLogReason.CausationType.TripInstantaneous:
                    propertyKey = "INST_II_A";
                    break;
                case TripLogReason.CausationType.TripShortTime:
                    propertyKey = "ST_ISD_A";
                    propertyKey2 = "ST_TSD_A";
                    propertyKey3 = "ST_I2t_ON_OFF_A";
                    break;
                case TripLogReason.CausationType.TripLongTime:
                    propertyKey = "LT_IR_A";
                    propertyKey2 = "LT_TR_A";
                    propertyKey3 = "LT_THERMAL_MEM_ONOFF_A";
                    break;
                case TripLogReason.CausationType.TripLongTimeNeutralConductor:
                    propertyKey = "LTN_IN_A";
                    propertyKey3 = "LTN_ONOFF_A";
                    break;
                case TripLogReason.CausationType.TripGroundFault:
                    propertyKey = "GF_IG_A";
                    propertyKey2 = "GF_TG_A";
                    propertyKey3 = "GF_ONOFF_A";
                    break;
                case TripLogReason.CausationType.TripMPPhaseLoss:
                    propertyKey = "MP_ASYM_I";
                    break;
                case TripLogReason.CausationType.TripMPUnderLoadProtection:
                    propertyKey = "MP_IDLE_I";
                    propertyKey2 = "MP_IDLE_t";
                    break;
                case TripLogReason.CausationType.TripMPBlockingProtection:
                    propertyKey = "MP_BLOCK_Ib";
                    propertyKey2 = "MP_BLOCK_tb";
                    break;
                case TripLogReason.CausationType.TripMPLongTime:
                    propertyKey = "LT_IR_A";
                    propertyKey2 = "MP_Tp";
                    propertyKey3 = "LT_THERMAL_MEM_ONOFF_A";
                    break;
                case TripLogReason.CausationType.TripELISALongTime:
                    propertyKey = "LT_IR_A";
                    propertyKey2 = "LT_TR_ELISA_A";
                    propertyKey3 = "LT_THERMAL_MEM_ONOFF_A";
                    break;
                case TripLogReason.CausationType.TripELISALongTimeNeutralConductor:
                    propertyKey = "LTN_IN_A";
                    propertyKey2 = "LT_TR_ELISA_A";
                    propertyKey3 = "LT_THERMAL_MEM_ONOFF_A";
                    break;
                case TripLogReason.CausationType.TripInstantaneousARCFlashMode:
                    propertyKey = "INST_II_ARC_A";
                    break;
                case TripLogReason.CausationType.TripGroundFaultARCFlashMode:
                    propertyKey = "GF_IG_ARC_A";
                    propertyKey2 = "GF_TG_A";
                    propertyKey3 = "GF_I2t_ON_OFF_A";
                    break;
            }
            // The first setting is paired with PS1 and is shown even when the MCCB trip info is
            // absent.
            if (!string.IsNullOrEmpty(propertyKey))
                list.Add(new MessageLogEntryDetail(
                    _container.Properties.Get<IParameterSetItem>(propertyKey).GetText(resolver.Culture), PS1,
                    GetResource("Parameter", resolver.Culture)));
            // PS2, PS3 and the supplementary currents live in the MCCB trip info, so without that
            // flag no rows after the first setting are added.
            if (Selector.IsMCCBTripInfoSet())
            {
                if (!string.IsNullOrEmpty(propertyKey2))
                {
                    // PS2 is divided by 1000 except for MP_Tp, which is shown unscaled: PS2 = 2500
                    // becomes 2.5, but stays 2500 for MP_Tp.
                    float num = OptionalArea.MCCBTripInfo.PS2;
                    if (propertyKey2 != "MP_Tp")
                        num /= 1000f;
                    list.Add(new MessageLogEntryDetail(
                        _container.Properties.Get<IParameterSetItem>(propertyKey2).GetText(resolver.Culture), num,
                        GetResource("Parameter", resolver.Culture)));
                }

                // PS3 equal to 255 shows On; any other value, such as 0 or 1, shows Off.
                if (!string.IsNullOrEmpty(propertyKey3))
                    list.Add(new MessageLogEntryDetail(
                        _container.Properties.Get<IParameterSetItem>(propertyKey3).GetText(resolver.Culture),
                        OptionalArea.MCCBTripInfo.PS3 == byte.MaxValue
                        ? GetResource("On", resolver.Culture)
                        : GetResource("Off", resolver.Culture),
                        GetResource("Parameter", resolver.Culture)));
                // The text of channel "I" serves as the group label of the five current rows.
                var parameterSetItem3 = _container.Channels.Get<IParameterSetItem>("I");
                // Instantaneous causations show peak values, and the listed causations show last
                // RMS values. Others, such as NoTrip, TripReversePower or TripSetpoints, add no
                // current rows.
                switch (Reason.Causation)
                {
                    case TripLogReason.CausationType.TripShortTime:
                    case TripLogReason.CausationType.TripLongTime:
                    case TripLogReason.CausationType.TripLongTimeNeutralConductor:
                    case TripLogReason.CausationType.TripGroundFault:
                    case TripLogReason.CausationType.TripRCD:
                    case TripLogReason.CausationType.TripMPPhaseLoss:
                    case TripLogReason.CausationType.TripReasonUnknown:
                    case TripLogReason.CausationType.TripMPUnderLoadProtection:
                    case TripLogReason.CausationType.TripMPBlockingProtection:
                    case TripLogReason.CausationType.TripOvertemperature:
                    case TripLogReason.CausationType.TripTransformerTestTrip:
                    case TripLogReason.CausationType.TripRCDTestButton:
                    case TripLogReason.CausationType.TripRCDRemoteTest:
                    case TripLogReason.CausationType.TripMPLongTime:
                    case TripLogReason.CausationType.TripELISALongTime:
                    case TripLogReason.CausationType.TripRCDRemoteTestCommunication:
                    case TripLogReason.CausationType.TripELISALongTimeNeutralConductor:
                    case TripLogReason.CausationType.TripGroundFaultARCFlashMode:
                        list.Add(new MessageLogEntryDetail(GetResource("CurrentL1", resolver.Culture),
                            OptionalArea.MCCBTripInfo.SupplementaryTripInfo.CurrentL1LastRMS,
                            parameterSetItem3.GetText(resolver.Culture)));
                        list.Add(new MessageLogEntryDetail(GetResource("CurrentL2", resolver.Culture),
                            OptionalArea.MCCBTripInfo.SupplementaryTripInfo.CurrentL2LastRMS,
                            parameterSetItem3.GetText(resolver.Culture)));
                        list.Add(new MessageLogEntryDetail(GetResource("CurrentL3", resolver.Culture),
                            OptionalArea.MCCBTripInfo.SupplementaryTripInfo.CurrentL3LastRMS,
                            parameterSetItem3.GetText(resolver.Culture)));
                        list.Add(new MessageLogEntryDetail(GetResource("CurrentN", resolver.Culture),
                            OptionalArea.MCCBTripInfo.SupplementaryTripInfo.CurrentNLastRMS,
                            parameterSetItem3.GetText(resolver.Culture)));
                        list.Add(new MessageLogEntryDetail(GetResource("CurrentGF", resolver.Culture),
                            OptionalArea.MCCBTripInfo.SupplementaryTripInfo.CurrentGFLastRMS,
                            parameterSetItem3.GetText(resolver.Culture)));
                        break;
                    case TripLogReason.CausationType.TripInstantaneous:
                    case TripLogReason.CausationType.TripInstantaneousARCFlashMode:
                        list.Add(new MessageLogEntryDetail(GetResource("CurrentL1", resolver.Culture),
                            OptionalArea.MCCBTripInfo.SupplementaryTripInfo.CurrentL1LastPeakValue,
                            parameterSetItem3.GetText(resolver.Culture)));
                        list.Add(new MessageLogEntryDetail(GetResource("CurrentL2", resolver.Culture),
                            OptionalArea.MCCBTripInfo.SupplementaryTripInfo.CurrentL2LastPeakValue,
                            parameterSetItem3.GetText(resolver.Culture)));
                        list.Add(new MessageLogEntryDetail(GetResource("CurrentL3", resolver.Culture),
                            OptionalArea.MCCBTripInfo.SupplementaryTripInfo.CurrentL3LastPeakValue,
                            parameterSetItem3.GetText(resolver.Culture)));
                        list.Add(new MessageLogEntryDetail(GetResource("CurrentN", resolver.Culture),
                            OptionalArea.MCCBTripInfo.SupplementaryTripInfo.CurrentNLastPeakValue,
                            parameterSetItem3.GetText(resolver.Culture)));
                        list.Add(new MessageLogEntryDetail(GetResource("CurrentGF", resolver.Culture),
                            OptionalArea.MCCBTripInfo.SupplementaryTripInfo.CurrentGFLastPeakValue,
                            parameterSetItem3.GetText(resolver.Culture)));
                        break;
                }
            }

            return Task.FromResult<IReadOnlyCollection<IMessageLogEntryDetail>>(list);
        }

        /// <summary>
        /// Every trip entry is reported as a warning, whatever its causation.
        /// </summary>
        EventSeverity IMessageLogEntry.Severity => EventSeverity.Warning;

        /// <summary>
        /// Picks a format resource by causation and test-trip state, then fills {0} with the
        /// conductor text and {1} with the causation's underlying byte value.
        /// </summary>
        public static string GetText(TripLogReason tripLogReason, bool isTestTrip, CultureInfo culture)
        {
            // Kept for any causation value the switch does not list.
            string resourceName = "TripLogReasonCausationTypeUnknown";
            switch (tripLogReason.Causation)
            {
                case TripLogReason.CausationType.NoTrip:
                    resourceName = isTestTrip
                        ? "TripLogReasonCausationTypeNoTripIsTestTrip"
                        : "TripLogReasonCausationTypeNoTrip";
                    break;
                case TripLogReason.CausationType.TripInstantaneous:
                    resourceName = isTestTrip
                        ? "TripLogReasonCausationTypeTripInstantaneousIsTestTrip"
                        : "TripLogReasonCausationTypeTripInstantaneous";
                    break;
                case TripLogReason.CausationType.TripShortTime:
                    resourceName = isTestTrip
                        ? "TripLogReasonCausationTypeTripShortTimeIsTestTrip"
                        : "TripLogReasonCausationTypeTripShortTime";
                    break;
                case TripLogReason.CausationType.TripDirectedShortTimeForward:
                    resourceName = "TripDirectedShortTimeForward";
                    break;
                case TripLogReason.CausationType.TripDirectedShortTimeBackward:
                    resourceName = "TripDirectedShortTimeBackward";
                    break;
                case TripLogReason.CausationType.TripLongTime:
                // ELISA long-time trips share the long-time texts. Some causations, such as
                // TripGroundFault, ignore isTestTrip. TripTransformerTestTrip always uses its
                // test-trip text.
                case TripLogReason.CausationType.TripELISALongTime:
                    resourceName = isTestTrip
                        ? "TripLogReasonCausationTypeTripLongTimeIsTestTrip"
                        : "TripLogReasonCausationTypeTripLongTime";
                    break;
                case TripLogReason.CausationType.TripMPLongTime:
                    resourceName = isTestTrip
                        ? "TripLogReasonCausationTypeTripMPLongTimeIsTestTrip"
                        : "TripLogReasonCausationTypeTripMPLongTime";
                    break;
                case TripLogReason.CausationType.TripLongTimeNeutralConductor:
                case TripLogReason.CausationType.TripELISALongTimeNeutralConductor:
                    resourceName = "TripLogReasonCausationTypeTripLongTimeNeutralConductor";
                    break;
                case TripLogReason.CausationType.TripGroundFault:
                    resourceName = "TripLogReasonCausationTypeTripGroundFault";
                    break;
                case TripLogReason.CausationType.TripGFClassX:
                    resourceName = "TripGFClassX";
                    break;
                case TripLogReason.CausationType.TripRCD:
                    resourceName = "TripLogReasonCausationTypeTripRCD";
                    break;
                case TripLogReason.CausationType.TripMPPhaseLoss:
                    resourceName = isTestTrip
                        ? "TripLogReasonCausationTypeTripMPPhaseLossIsTestTrip"
                        : "TripLogReasonCausationTypeTripMPPhaseLoss";
                    break;
                case TripLogReason.CausationType.TripReasonUnknown:
                    resourceName = isTestTrip
                        ? "TripLogReasonCausationTypeTripReasonUnknownIsTestTrip"
                        : "TripLogReasonCausationTypeTripReasonUnknown";
                    break;
                case TripLogReason.CausationType.TripMPUnderLoadProtection:
                    resourceName = isTestTrip
                        ? "TripLogReasonCausationTypeTripMPUnderLoadProtectionIsTestTrip"
                        : "TripLogReasonCausationTypeTripMPUnderLoadProtection";
                    break;
                case TripLogReason.CausationType.TripMPBlockingProtection:
                    resourceName = isTestTrip
                        ? "TripLogReasonCausationTypeTripMPBlockingProtectionIsTestTrip"
                        : "TripLogReasonCausationTypeTripMPBlockingProtection";
                    break;
                case TripLogReason.CausationType.TripReversePower:
                    resourceName = "TripReversePower";
                    break;
                case TripLogReason.CausationType.TripSetpoints:
                    resourceName = "TripSetpoints";
                    break;
                case TripLogReason.CausationType.TripOvertemperature:
                    resourceName = "TripLogReasonCausationTypeTripOvertemperature";
                    break;
                case TripLogReason.CausationType.TripTransformerTestTrip:
                    resourceName = "TripLogReasonCausationTypeTripTransformerTestTripIsTestTrip";
                    break;
                case TripLogReason.CausationType.TripRCDTestButton:
                    resourceName = "TripLogReasonCausationTypeTripRCDTestButton";
                    break;
                case TripLogReason.CausationType.TripRCDRemoteTest:
                    resourceName = "TripLogReasonCausationTypeTripRCDRemoteTest";
                    break;
                case TripLogReason.CausationType.TripRCDRemoteTestCommunication:
                    resourceName = "TripLogReasonCausationTypeTripRCDRemoteTestCommunication";
                    break;
                case TripLogReason.CausationType.TripInstantaneousARCFlashMode:
                    resourceName = isTestTrip
                        ? "TripLogReasonCausationTypeTripInstantaneousARCFlashModeIsTestTrip"
                        : "TripLogReasonCausationTypeTripInstantaneousARCFlashMode";
                    break;
                case TripLogReason.CausationType.TripGroundFaultARCFlashMode:
                    resourceName = "TripLogReasonCausationTypeTripGroundFaultARCFlashMode";
                    break;
            }

            // Macros are expanded in the format before string.Format runs, so expanded text must
            // not add unbalanced braces.
            string format = Macros.Expand(GetResource(resourceName, culture));
            // NoConductor and any unlisted conductor use the key "?". GetResource returns the key
            // itself when no resource exists.
            string resourceName1 = "?";
            switch (tripLogReason.Conductor)
            {
                case TripLogReason.ConductorType.NoConductor:
                    resourceName1 = "?";
                    break;
                case TripLogReason.ConductorType.L1Conductor:
                    resourceName1 = "L1Conductor";
                    break;
                case TripLogReason.ConductorType.L2Conductor:
                    resourceName1 = "L2Conductor";
                    break;
                case TripLogReason.ConductorType.L3Conductor:
                    resourceName1 = "L3Conductor";
                    break;
                case TripLogReason.ConductorType.NConductor:
                    resourceName1 = "NConductor";
                    break;
                case TripLogReason.ConductorType.U12_THD12:
                    resourceName1 = "U12_THD12";
                    break;
                case TripLogReason.ConductorType.U23_THD23:
                    resourceName1 = "U23_THD23";
                    break;
                case TripLogReason.ConductorType.U31_THD31:
                    resourceName1 = "U31_THD31";
                    break;
            }

            string s = Macros.Expand(GetResource(resourceName1, culture));
            // The causation is cast to byte so the text shows its numeric code rather than the
            // enum name.
            return string.Format(format, s, (byte) tripLogReason.Causation);
        }

        /// <summary>
        /// Serialises in exactly the constructor's order. Temperature is cast back to a byte, so -5
        /// becomes 0xFB, and the CRC is written big-endian. The sequence is built again from the
        /// current property values on every call.
        /// </summary>
        public IEnumerable<byte> GetBinary()
        {
            return BitConverter.GetBytes(OID).Concat(Reason.GetBinary()).Concat(new byte[1]
                {
                    (byte) Temperature
                }).Concat(BitConverter.GetBytes(PS1))
                .Concat(new byte[1]
                {
                    (byte) Selector
                }).Concat(OptionalArea.GetBinary()).Concat(BigEndianConverter.GetBytes(CRC16));
        }

        /// <summary>
        /// Serialises the whole entry to count it: 7 fixed bytes, plus the optional area size, plus
        /// 2 CRC bytes.
        /// </summary>
        public int GetSize()
        {
            return GetBinary().Count();
        }

        /// <summary>
        /// The CRC is computed over the re-serialised bytes, the stored CRC included, and must come
        /// out as zero; any other result throws InvalidDataException. Changing a property after
        /// parsing therefore changes the outcome.
        /// </summary>
        public void VerifyCrc()
        {
            if (Crc16.Calculate(GetBinary().ToArray()) != 0)
                throw new InvalidDataException();
        }

        /// <summary>
        /// A missing resource falls back to its key name, so the raw key is shown instead of null.
        /// </summary>
        private static string GetResource(string name, CultureInfo culture)
        {
            return Resource.ResourceManager.GetString(name, culture) ?? name;
        }
    }
}
