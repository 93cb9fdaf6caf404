using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;

namespace Siemens.Automation.PMC.Device.COMx00
{
    /// <summary>
    /// Entry of a breaker connected to the com module
    /// </summary>
    public class BreakerEntry
    {
        /// <summary>
        /// 20 bytes
        /// </summary>
        public string OrderNumber { get; set; }

        /// <summary>
        /// 16 bytes
        /// </summary>
        public string SerialNumber { get; set; }

        /// <summary>
        /// The breaker address
        /// </summary>
        public byte UnitAddress { get; set; }

        /// <summary>
        /// true - the breaker is connected to the Modbus network
        /// </summary>
        public bool IsAvailable { get; set; }

        /// <summary>
        /// true - the breaker configuration is correct
        /// </summary>
        public bool IsInConfiguration { get; set; }

        /// <summary>
        /// true - the breaker is running beyond the limits
        /// </summary>
        public bool IsLimitViolation { get; set; }
    }

    // ComInterface specific IStructureFactory implementation to create and populate structures from byte arrays
    /// <summary>
    /// Structure factory for breaker entries
    /// </summary>
    public class BreakerEntryStructureFactory : IStructureFactory
    {
        /// <summary>
        /// One entry is 39 bytes: order number 0 to 19, serial number 20 to 35, unit address 36,
        /// flag bytes 37 and 38.
        /// </summary>
        private const int _entryLength = 39;
        /// <summary>
        /// An entry made only of 0xFF bytes counts as empty.
        /// </summary>
        private const byte _invalidByte = 0xFF;
        private readonly BigEndianByteArray _bytes;

        /// <summary>
        /// Raw bytes
        /// </summary>
        public BigEndianByteArray Bytes => _bytes;

        /// <summary>
        /// Initializes the factory with raw bytes
        /// </summary>
        /// <param name="bytes">Raw bytes</param>
        public BreakerEntryStructureFactory(BigEndianByteArray bytes)
        {
            _bytes = bytes;
        }

        /// <summary>
        /// Initializes the factory from a breaker entry
        /// </summary>
        /// <param name="entry">Breaker entry</param>
        public BreakerEntryStructureFactory(BreakerEntry entry)
            : this(new BigEndianByteArray(_entryLength))
        {
            // PadRightOrMax fixes each field's length so the serial number always starts at byte
            // 20.
            _bytes.Set(entry.OrderNumber.PadRightOrMax(20, ' '), 0);
            _bytes.Set(entry.SerialNumber.PadRightOrMax(16, ' '), 20);
            _bytes.Set(entry.UnitAddress, 36);
            _bytes.Set(entry.IsAvailable, 0, 37);
            _bytes.Set(entry.IsInConfiguration, 1, 37);
            _bytes.Set(entry.IsLimitViolation, 1, 38);
        }

        T IStructureFactory.Get<T>()
        {
            // Arrays are decoded 39 bytes at a time. For example, 156 bytes give four slots at
            // offsets 0, 39, 78 and 117.
            if (typeof(T).IsArray)
            {
                var entries = new List<BreakerEntry>(4);
                for (int i = 0; i < _bytes.Length; i += _entryLength)
                {
                    // Empty slots are skipped, so the array can be shorter than the number of
                    // slots.
                    if (IsValidEntry(i))
                    {
                        entries.Add(GetBreakerEntry(i));
                    }
                }

                return entries.ToArray() as T;
            }

            // For a single entry only offset 0 is read, and an empty slot gives default(T).
            if (IsValidEntry(0))
            {
                return GetBreakerEntry(0) as T;
            }

            return default(T);
        }

        private BreakerEntry GetBreakerEntry(int offset)
        {
            var entry = new BreakerEntry();
            // Spaces are trimmed, reversing the padding used when writing.
            entry.OrderNumber = _bytes.ToString(offset, 20).Trim(' ');
            entry.SerialNumber = _bytes.ToString(offset + 20, 16).Trim(' ');
            entry.UnitAddress = _bytes.ToByte(offset + 36);
            entry.IsAvailable = _bytes.ToBool(offset + 37);
            entry.IsInConfiguration = _bytes.ToBool(offset + 37, 1);
            entry.IsLimitViolation = _bytes.ToBool(offset + 38, 1);
            return entry;
        }

        private bool IsValidEntry(int offset)
        {
            // A short final slot is judged only by the bytes that are present.
            return _bytes.Bytes.Skip(offset).Take(_entryLength).Any(b => b != _invalidByte);
        }
    }
}
