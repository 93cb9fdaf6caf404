/*
 * Turns a raw trip-log byte buffer into entries that can be looked up by OID, and packs and
 * unpacks the smaller records inside such entries. TripLogEntries.Create walks the buffer, builds
 * one TripLogEntry at each offset, checks its CRC and stores it by OID so Get can find it later.
 * TripLogOptionalArea reads its parts only where the selector flags say they exist. The MCCB trip
 * info record nests the supplementary current values. Each record has a GetBinary that writes its
 * fields back in the same order they are read, using BitConverter's platform byte order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet;

namespace Siemens.Automation.PMC.Device.Sentron3VA.Messages
{
    public class TripLogEntries : IEnumerable<IMessageLogEntry>
    {
        public IParameterSetContainer Container { get; }

        /// <summary>
        /// Keyed by each entry's OID cast to uint; this is the only storage, so enumeration and Get
        /// both go through it.
        /// </summary>
        private readonly Dictionary<uint, IMessageLogEntry> _entries = new Dictionary<uint, IMessageLogEntry>();

        private TripLogEntries(IParameterSetContainer container)
        {
            Container = container;
        }

        public static TripLogEntries Create(IParameterSetContainer container, byte[] entries)
        {
            var result = new TripLogEntries(container);

            // A null buffer yields an empty collection instead of failing.
            if (entries != null)
            {
                // The loop has no fixed stride, because entries can differ in length; i moves by
                // each parsed entry's own size. For example, entries of 30 and 40 bytes put the
                // second entry at offset 30 and end the loop at 70.
                for (int i = 0; i < entries.Length; )
                {
                    var entry = new TripLogEntry(container, entries, i);
                    // The check runs before Add, so an entry is only stored after VerifyCrc
                    // returns.
                    entry.VerifyCrc();
                    result.Add(entry);
                    i += entry.GetSize();
                }
            }

            return result;
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public IEnumerator<IMessageLogEntry> GetEnumerator()
        {
            return _entries.Values.GetEnumerator();
        }

        private void Add(TripLogEntry entry)
        {
            // Dictionary.Add throws ArgumentException when two entries carry the same OID, which
            // stops Create.
            _entries.Add((uint) entry.OID, entry);
        }

        public IMessageLogEntry Get(uint referenceOid)
        {
            IMessageLogEntry result;
            // When the OID is absent, TryGetValue leaves result at null, so callers get null
            // rather than an exception.
            _entries.TryGetValue(referenceOid, out result);
            return result;
        }
    }

    public class TripLogReason
    {
        /// <summary>
        /// One byte holds both fields: the upper five bits are the causation and the lower three
        /// bits are the conductor. For example, 0x4B (75) gives causation 75 &gt;&gt; 3 = 9
        /// (TripRCD) and conductor 75 &amp; 7 = 3 (L3Conductor).
        /// </summary>
        private byte _value;

        public CausationType Causation
        {
            get => (CausationType) (_value >> 3);
            // This overwrites the whole byte, so the conductor bits drop back to NoConductor; set
            // Causation first and Conductor after it.
            set => _value = (byte) (((byte) value) << 3);
        }

        public ConductorType Conductor
        {
            get => (ConductorType) (_value & 0b111);
            // The mask keeps the causation bits and replaces only the low three bits.
            set => _value = (byte) ((_value & 0b11111000) | (byte) value);
        }

        public TripLogReason()
        {

        }

        public TripLogReason(byte content)
        {
            _value = content;
        }

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>
        /// A string that represents the current object.
        /// </returns>
        public override string ToString()
        {
            // The 0x4B example above prints as "0x4B = TripRCD, L3Conductor".
            return $"0x{_value:X} = {Causation}, {Conductor}";
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="TripLogReason"/> is equal to another <see cref="TripLogReason"/> object.
        /// </summary>
        /// <param name="other">The <see cref="TripLogReason"/> to compare.</param>
        public bool Equals(TripLogReason other)
        {
            // Two reasons are equal when their packed bytes match, so causation and conductor are
            // compared together.
            return _value == other._value;
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="TripLogReason"/> is equal to another object.
        /// </summary>
        /// <param name="obj">The <see cref="object"/> to compare.</param>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((TripLogReason) obj);
        }

        /// <summary>
        /// Returns a hash code for this <see cref="TripLogReason"/>.
        /// </summary>
        public override int GetHashCode()
        {
            // The hash comes from the same byte that Equals compares, so equal reasons share a
            // hash code.
            return _value.GetHashCode();
        }

        public IEnumerable<byte> GetBinary()
        {
            return new[] {_value};
        }

        /// <summary>
        /// The values must fit the five bits that Causation shifts into, so 31 is the largest value
        /// that can be stored.
        /// </summary>
        public enum CausationType : byte
        {
            NoTrip = 0,
            TripInstantaneous = 1,
            TripShortTime = 2,
            TripDirectedShortTimeForward = 3,
            TripDirectedShortTimeBackward = 4,
            TripLongTime = 5,
            TripLongTimeNeutralConductor = 6,
            TripGroundFault = 7,
            TripGFClassX = 8,
            TripRCD = 9,
            TripMPPhaseLoss = 10,
            TripReasonUnknown = 11,
            TripMPUnderLoadProtection = 12,
            TripMPBlockingProtection = 13,
            TripReversePower = 14,
            TripSetpoints = 15,
            TripOvertemperature = 16,
            TripTransformerTestTrip = 17,
            TripRCDTestButton = 18,
            TripRCDRemoteTest = 19,
            TripMPLongTime = 20,
            TripELISALongTime = 21,
            TripRCDRemoteTestCommunication = 22,
            TripELISALongTimeNeutralConductor = 23,
            TripInstantaneousARCFlashMode = 24,
            TripGroundFaultARCFlashMode = 25,
        }

        /// <summary>
        /// These values fill the full three-bit conductor field, from 0 to 7.
        /// </summary>
        public enum ConductorType : byte
        {
            NoConductor = 0,
            L1Conductor = 1,
            L2Conductor = 2,
            L3Conductor = 3,
            NConductor = 4,
            U12_THD12 = 5,
            U23_THD23 = 6,
            U31_THD31 = 7
        }
    }

    public static class TripLogSelectorExtensions
    {
        /// <summary>
        /// Each helper asks the selector whether one flag is set; TripLogOptionalArea uses three of
        /// them to decide which parts to read.
        /// </summary>
        public static bool IsReferenceOIDSet(this TripLogSelector selector) => selector.IsSet(TripLogSelector.ReferenceOID);
        public static bool IsTimestampSet(this TripLogSelector selector) => selector.IsSet(TripLogSelector.Timestamp);
        public static bool IsMCCBTripInfoSet(this TripLogSelector selector) => selector.IsSet(TripLogSelector.MCCBTripInfo);
        public static bool IsTestTripSet(this TripLogSelector selector) => selector.IsSet(TripLogSelector.TestTrip);
        public static bool IsSupplementalEntrySet(this TripLogSelector selector) => selector.IsSet(TripLogSelector.SupplementalEntry);
    }

    public class TripLogOptionalArea
    {
        public TripLogOptionalAreaMCCBTripInfo MCCBTripInfo { get; set; }
        public DateTimeMs32 Timestamp { get; set; }
        public uint ReferenceOID { get; set; }

        public TripLogOptionalArea()
        {

        }

        /// <summary>
        /// Parts are read in a fixed order: MCCB trip info, then timestamp, then reference OID.
        /// Each part is read only when its flag is set, and offset i moves past each part that was
        /// read.
        /// </summary>
        public TripLogOptionalArea(TripLogSelector selector, byte[] content, int offset = 0) :
            this()
        {
            var i = offset;

            if (selector.IsMCCBTripInfoSet())
            {
                MCCBTripInfo = new TripLogOptionalAreaMCCBTripInfo(content, i);
                i += MCCBTripInfo.GetSize();
            }

            if (selector.IsTimestampSet())
            {
                Timestamp = new DateTimeMs32(content,i);
                i += Timestamp.GetSize();
            }

            if (selector.IsReferenceOIDSet())
            {
                // The reference OID takes four bytes in BitConverter's platform byte order.
                ReferenceOID = BitConverter.ToUInt32(content, i);
                i += 4;
            }
        }

        /// <summary>
        /// Which parts are written depends on the stored values, not on a selector. A missing MCCB
        /// info, an Empty timestamp or a zero reference OID is left out, so an OID of 0 is never
        /// written.
        /// </summary>
        public IEnumerable<byte> GetBinary()
        {
            IEnumerable<byte> result = new byte[] {};
            if (MCCBTripInfo != null)
            {
                result = result.Concat(MCCBTripInfo.GetBinary());
            }

            if (Timestamp != DateTimeMs32.Empty)
            {
                result = result.Concat(Timestamp.GetBinary());
            }

            if (ReferenceOID != 0)
            {
                result = result.Concat(BitConverter.GetBytes(ReferenceOID));
            }

            return result;
        }

        public int GetSize()
        {
            // The size is found by building the whole byte sequence and counting it, so it follows
            // the same rules of leaving parts out.
            return GetBinary().Count();
        }
    }

    public class TripLogOptionalAreaMCCBTripInfo
    {
        /// <summary>
        /// Takes two bytes on the wire, followed by one byte for PS3.
        /// </summary>
        public ushort PS2 { get; set; }
        public byte PS3 { get; set; }
        public TripLogOptionalAreaMCCBTripInfoSupplementaryTripInfo SupplementaryTripInfo { get; set; }

        public TripLogOptionalAreaMCCBTripInfo()
        {
            // An empty supplementary record is created up front so that GetBinary has something to
            // write.
            SupplementaryTripInfo = new TripLogOptionalAreaMCCBTripInfoSupplementaryTripInfo();
        }

        public TripLogOptionalAreaMCCBTripInfo(byte[] content, int offset = 0)
        {
            int i = offset;
            PS2 = BitConverter.ToUInt16(content, i);
            i += 2;
            PS3 = content[i];
            i += 1;
            // The supplementary values start right after the three header bytes.
            SupplementaryTripInfo = new TripLogOptionalAreaMCCBTripInfoSupplementaryTripInfo(content, i);
        }

        public IEnumerable<byte> GetBinary()
        {
            return BitConverter.GetBytes(PS2)
                .Concat(new byte[] {PS3})
                .Concat(SupplementaryTripInfo.GetBinary());
        }

        public int GetSize()
        {
            // The fixed size is 2 bytes for PS2, 1 for PS3 and 20 for the ten supplementary
            // ushorts, which makes 23 and matches GetBinary's output length.
            return 23;
        }
    }

    public class TripLogOptionalAreaMCCBTripInfoSupplementaryTripInfo
    {
        /// <summary>
        /// The ten values follow one after another in this order: the five RMS values, then the
        /// five peak values, each for L1, L2, L3, N and GF.
        /// </summary>
        public ushort CurrentL1LastRMS { get; set; }
        public ushort CurrentL2LastRMS { get; set; }
        public ushort CurrentL3LastRMS { get; set; }
        public ushort CurrentNLastRMS { get; set; }
        public ushort CurrentGFLastRMS { get; set; }

        public ushort CurrentL1LastPeakValue { get; set; }
        public ushort CurrentL2LastPeakValue { get; set; }
        public ushort CurrentL3LastPeakValue { get; set; }
        public ushort CurrentNLastPeakValue { get; set; }
        public ushort CurrentGFLastPeakValue { get; set; }

        public TripLogOptionalAreaMCCBTripInfoSupplementaryTripInfo()
        {

        }

        /// <summary>
        /// Reads 20 bytes from the offset. BitConverter throws if the buffer ends before the last
        /// value.
        /// </summary>
        public TripLogOptionalAreaMCCBTripInfoSupplementaryTripInfo(byte[] content, int offset = 0)
        {
            int i = offset;

            CurrentL1LastRMS = BitConverter.ToUInt16(content, i);
            i += 2;
            CurrentL2LastRMS = BitConverter.ToUInt16(content, i);
            i += 2;
            CurrentL3LastRMS = BitConverter.ToUInt16(content, i);
            i += 2;
            CurrentNLastRMS = BitConverter.ToUInt16(content, i);
            i += 2;
            CurrentGFLastRMS = BitConverter.ToUInt16(content, i);
            i += 2;
            CurrentL1LastPeakValue = BitConverter.ToUInt16(content, i);
            i += 2;
            CurrentL2LastPeakValue = BitConverter.ToUInt16(content, i);
            i += 2;
            CurrentL3LastPeakValue = BitConverter.ToUInt16(content, i);
            i += 2;
            CurrentNLastPeakValue = BitConverter.ToUInt16(content, i);
            i += 2;
            CurrentGFLastPeakValue = BitConverter.ToUInt16(content, i);
            i += 2;
        }

        public IEnumerable<byte> GetBinary()
        {
            // Writes the values in the same order the constructor reads them, so parsing and
            // writing produce the same bytes.
            return BitConverter.GetBytes(CurrentL1LastRMS)
                .Concat(BitConverter.GetBytes(CurrentL2LastRMS))
                .Concat(BitConverter.GetBytes(CurrentL3LastRMS))
                .Concat(BitConverter.GetBytes(CurrentNLastRMS))
                .Concat(BitConverter.GetBytes(CurrentGFLastRMS))
                .Concat(BitConverter.GetBytes(CurrentL1LastPeakValue))
                .Concat(BitConverter.GetBytes(CurrentL2LastPeakValue))
                .Concat(BitConverter.GetBytes(CurrentL3LastPeakValue))
                .Concat(BitConverter.GetBytes(CurrentNLastPeakValue))
                .Concat(BitConverter.GetBytes(CurrentGFLastPeakValue));
        }
    }
}
