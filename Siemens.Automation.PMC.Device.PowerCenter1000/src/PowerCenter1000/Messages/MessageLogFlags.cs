/*
 * Wraps the 16-bit flags word of a message log record, and its properties read and write bit
 * fields in place. Bits 15, 14 and 13 are single flags, bits 12–11 hold the category and bits 10–9
 * the valency. The lower nine bits are kept and written back but not exposed.
 */
using System;
using System.Collections.Generic;
using Siemens.Automation.PMC.Core;

namespace Siemens.Automation.PMC.Device.PowerCenter1000.Messages
{
    public class MessageLogFlags
    {
        public enum CategoryType
        {
            SystemEvent = 0,
            OperatorControl,
            HKI,
            Reserved
        }

        public enum ValencyType
        {
            Information = 0,
            Warning,
            Alarm,
            NotUsed
        }

        private ushort _value;

        public bool IsPrivate
        {
            get => GetBoolValue(0x8000);
            set => SetValue(value, 0x8000);
        }

        public bool IsSupplement
        {
            get => GetBoolValue(0x4000);
            set => SetValue(value, 0x4000);
        }

        public bool IsInaccurate
        {
            get => GetBoolValue(0x2000);
            set => SetValue(value, 0x2000);
        }

        public CategoryType Category
        {
            // Masks, then shifts down, e.g. 0x0800 gives 1, OperatorControl.
            get => (CategoryType)(GetValue(0x1800) >> 11);
            set => SetValue((int)value, 0x1800, 11);
        }

        public ValencyType Valency
        {
            // For example a word of 0x0400 gives (0x0400 & 0x0600) >> 9 = 2, Alarm.
            get => (ValencyType)(GetValue(0x0600) >> 9);
            set => SetValue((int)value, 0x0600, 9);
        }

        public MessageLogFlags()
        {
        }

        public MessageLogFlags(ushort flags)
        {
            _value = flags;
        }

        public IEnumerable<byte> GetBinary(Endianess endianess)
        {
            switch (endianess)
            {
                case Endianess.Little:
                    // BitConverter uses the machine's byte order, which is little-endian on common
                    // platforms.
                    return BitConverter.GetBytes(_value);
                case Endianess.Big:
                    return BigEndianConverter.GetBytes(_value);
                default:
                    throw new ArgumentOutOfRangeException(nameof(endianess), endianess, null);
            }
        }

        private int GetValue(int bitMask) => _value & bitMask;

        private bool GetBoolValue(int bitMask) => GetValue(bitMask) != 0;

        private void SetValue(bool value, int bitMask)
        {
            // Sets or clears only the masked bits and leaves the rest of the word unchanged.
            _value = (ushort)(value ? _value | bitMask : _value & ~bitMask);
        }

        private void SetValue(int value, int bitMask, int shift)
        {
            // Clears the field, then ORs in the shifted value, e.g. Category = OperatorControl
            // writes 1 << 11 = 0x0800 into bits 12–11.
            _value = (ushort)((_value & ~bitMask) | (value << shift));
        }
    }
}
