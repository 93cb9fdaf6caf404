/*
 * Keeps the register blocks read from a Modbus device and decodes named data points out of them on
 * demand. The constructor builds a name-to-address map once, including each element of compound
 * addresses. Callers then store response blocks through Add, keyed by start register plus selector
 * address and id. Each IDataPointValues lookup resolves the name, finds a stored block that fully
 * covers the address's registers, works out the byte offset inside that block and hands the bytes
 * to a decoder chosen by the value format. Quality and timestamp can come from other data points
 * the pollable depends on, read from the same blocks, and the block list is locked on every access
 * because adds and reads may run on different threads.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using NodaTime;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Logging;
using Siemens.Automation.PMC.Core.ParameterSet;

namespace Siemens.Automation.PMC.Com.Modbus
{
    public partial class ModbusRegisterValues : IDataPointValues, IEquatable<IDataPointValues>
    {
        private static readonly ILog _logger = Log.GetLogger(typeof(ModbusRegisterValues));
        /// <summary>
        /// Builds typed structures from raw byte slices in GetStructure.
        /// </summary>
        private readonly IModbusStructureFactory _structureFactory;
        /// <summary>
        /// Supplies the current zone used to turn device wall-clock times into UTC instants. It is
        /// not null after construction, because the constructor falls back to
        /// SystemTimeZone.Instance.
        /// </summary>
        private readonly ISystemTimeZone _systemTimeZone;
        /// <summary>
        /// Name-to-address map that is filled only in the constructor and only read afterwards, so
        /// lookups in it don't take the lock.
        /// </summary>
        private readonly Dictionary<string, IDataPointAddress> _dataPointAddresses;
        /// <summary>
        /// Response blocks in arrival order. GetRawValue returns the first block that covers an
        /// address, so an earlier block wins over a later one covering the same registers.
        /// </summary>
        private readonly List<Data> _values = new List<Data>();

        /// <summary>
        /// Sets up only the lookup map; register data arrives later through Add.
        /// </summary>
        public ModbusRegisterValues(IModbusStructureFactory structureFactory, ISystemTimeZone systemTimeZone, IEnumerable<IDataPointAddress> dataPointAddresses)
        {
            _structureFactory = structureFactory;
            _systemTimeZone = systemTimeZone ?? SystemTimeZone.Instance;

            _dataPointAddresses = new Dictionary<string, IDataPointAddress>(dataPointAddresses.CountForReserve(32));
            // When the sequence is null the map stays empty, and every name later resolves as not
            // supported.
            if (dataPointAddresses != null)
            {
                // Addresses that are null or have no name are skipped. For a name that occurs
                // twice, the first address registered under it is kept (see AddAddresses).
                foreach (IDataPointAddress dataPointAddress in dataPointAddresses.Where(x => x != null && x.Name.IsNotNullOrEmpty()))
                {
                    AddAddresses(dataPointAddress);

                    // Elements of a compound are registered under their own names after the
                    // compound itself, so a caller can read either the whole compound or a single
                    // element. Element names share the first-wins rule with top-level names.
                    if (dataPointAddress is ICompound compound)
                    {
                        foreach (var subAddress in compound.GetElements())
                        {
                            AddAddresses(subAddress);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Decodes one named data point into a ChannelValue. An unknown name gives NotSupported. A
        /// name whose registers no stored block covers, or that has no value format from the caller
        /// or the address, gives Bad quality and no value. Otherwise quality and timestamp come
        /// from dependant pollables before the value is decoded, so decoders such as
        /// FloatDateTimeSng can still set their own timestamp afterwards.
        /// </summary>
        ChannelValue IDataPointValues.GetValue(string name, IValueFormat format, CultureInfo culture, DateTimeZone timeZone)
        {
            if (!_dataPointAddresses.TryGetValue(name, out var address))
            {
                // No pollable is passed because the name matched no address.
                return ChannelValue.NotSupported(null, culture, timeZone);
            }

            IPollable pollable = address as IPollable;
            var dataPointValue = ChannelValue.Valid(pollable, culture, timeZone);

            var rawValue = GetRawValue(address);
            if (rawValue.Bytes == null)
            {
                dataPointValue.SetQuality(ValueQuality.Bad);
                return dataPointValue;
            }

            // A caller-supplied format overrides the address's own. The address serves as the
            // format when it implements IValueFormat.
            var valueFormat = format ?? address as IValueFormat;
            if (valueFormat == null)
            {
                dataPointValue.SetQuality(ValueQuality.Bad);
                return dataPointValue;
            }

            // A null result means no quality byte is attached to this pollable, so the quality set
            // by ChannelValue.Valid stays.
            dataPointValue.Quality = GetValueQuality(pollable) ?? dataPointValue.Quality;
            GetTimestamp(pollable, dataPointValue);
            // The unit comes from the effective format, so a caller override also changes the
            // unit.
            dataPointValue.SetUnit(valueFormat.Unit);

            // VerifyValue gets whole registers. The offset here is the register-level offset in
            // the block, without the address's intra-register byte offset, and the length is
            // RegisterCount * 2. For example, a block starting at register 100 and an address at
            // register 102 with two registers give offset 4 and 4 bytes.
            int offset = GetRegisterByteOffset(address, rawValue);
            int byteCount = address.RegisterCount * 2;
            // When verification reports true, the value is returned as it stands and no decoder
            // runs.
            if (valueFormat.VerifyValue((rawValue.Bytes, offset, byteCount), dataPointValue, culture))
            {
                return dataPointValue;
            }

            Adjust(pollable);

            // Each decoder computes its own byte offset, including the intra-register byte offset,
            // and writes into dataPointValue. None leaves the value unset, and a format missing
            // from this switch throws.
            switch (valueFormat.ValueFormat)
            {
                case ValueFormat.Binary:
                    GetValueBinary(address, rawValue, dataPointValue);
                    break;

                case ValueFormat.Bit:
                    GetValueBit(address, valueFormat, rawValue, dataPointValue);
                    break;

                case ValueFormat.DateTimeUnix:
                    GetValueDateTimeUnix(address, rawValue, dataPointValue);
                    break;

                case ValueFormat.DateTimeUnixMs32:
                    GetValueDateTimeUnixMs32(address, rawValue, dataPointValue);
                    break;

                case ValueFormat.DateTimeS7Local:
                    GetValueDateTimeS7Local(address, rawValue, dataPointValue);
                    break;

                case ValueFormat.DateTimeYMDhLocal:
                    GetValueDateTimeYmdhBCD(address, rawValue, dataPointValue);
                    break;

                case ValueFormat.Double:
                    GetValueDouble(address, valueFormat, rawValue, dataPointValue);
                    break;

                case ValueFormat.Float:
                    GetValueFloat(address, valueFormat, rawValue, dataPointValue);
                    break;

                case ValueFormat.FloatDateTimeSng:
                    GetValueFloatDateTimeSng(address, valueFormat, rawValue, dataPointValue);
                    break;

                case ValueFormat.FloatDateTimeUnix:
                    GetValueFloatDateTimeUnix(address, valueFormat, rawValue, dataPointValue);
                    break;

                case ValueFormat.GroupMask:
                    GetValueGroupMask(address, valueFormat, rawValue, dataPointValue);
                    break;

                case ValueFormat.Harmonics3WL:
                    GetValueHarmonics3WL(address, valueFormat, rawValue, dataPointValue);
                    break;

                case ValueFormat.HighByte:
                    GetValueHighByte(address, valueFormat, rawValue, dataPointValue);
                    break;

                case ValueFormat.HighSByte:
                    GetValueHighSByte(address, valueFormat, rawValue, dataPointValue);
                    break;

                case ValueFormat.Integer:
                    GetValueInteger(address, valueFormat, rawValue, dataPointValue);
                    break;

                case ValueFormat.IpAddress:
                    GetValueIpAddress(address, rawValue, dataPointValue);
                    break;

                case ValueFormat.MacAddress:
                    GetValueMacAddress(address, rawValue, dataPointValue);
                    break;

                case ValueFormat.MacAddressReversed:
                    GetValueMacAddressReversed(address, rawValue, dataPointValue);
                    break;

                case ValueFormat.Unsigned:
                    GetValueUnsigned(address, valueFormat, rawValue, dataPointValue);
                    break;

                case ValueFormat.Text:
                    GetValueText(address, dataPointValue, rawValue);
                    break;

                case ValueFormat.Version:
                    GetValueVersion(address, rawValue, dataPointValue);
                    break;

                case ValueFormat.VersionSales:
                    GetValueVersionSalesDev(address, rawValue, dataPointValue);
                    break;

                case ValueFormat.VersionSDev:
                    GetValueVersionBytes(address, rawValue, dataPointValue);
                    break;

                case ValueFormat.LowByte:
                    GetValueLowByte(address, valueFormat, rawValue, dataPointValue);
                    break;

                case ValueFormat.LowSByte:
                    GetValueLowSByte(address, valueFormat, rawValue, dataPointValue);
                    break;

                case ValueFormat.VersionAscii:
                    GetValueVersionAscii(pollable, rawValue, dataPointValue);
                    break;

                case ValueFormat.None:
                    break;

                default:
                    throw new ArgumentOutOfRangeException();
            }

            return dataPointValue;
        }

        /// <summary>
        /// Reads the value with invariant culture and UTC so RawValue parses predictably. An
        /// integer raw value maps to true when it is non-zero: "2" gives true and "0" gives false.
        /// Otherwise "True" or "False" text is accepted. Any other text, or quality other than
        /// Good, returns defaultValue.
        /// </summary>
        bool IDataPointValues.GetBoolValue(string name, IValueFormat format, bool defaultValue)
        {
            var value = ((IDataPointValues)this).GetValue(name, format, CultureInfo.InvariantCulture, DateTimeZone.Utc);
            if (value.Quality == ValueQuality.Good && value.RawValue.IsNotNullOrEmpty())
            {
                if (int.TryParse(value.RawValue, NumberStyles.Number, CultureInfo.InvariantCulture, out var intValue))
                {
                    return Convert.ToBoolean(intValue, CultureInfo.InvariantCulture);
                }

                if (bool.TryParse(value.RawValue, out var b))
                {
                    return b;
                }
            }
            return defaultValue;
        }

        /// <summary>
        /// The typed getters share one pattern: they return the parsed raw value only when quality
        /// is Good and the raw text parses with NumberStyles.Number under invariant culture. Text
        /// out of range, such as "300" for a byte, fails parsing and yields defaultValue.
        /// </summary>
        byte IDataPointValues.GetByteValue(string name, IValueFormat format, byte defaultValue)
        {
            var value = ((IDataPointValues)this).GetValue(name, format, CultureInfo.InvariantCulture, DateTimeZone.Utc);
            if (value.Quality == ValueQuality.Good && value.RawValue.IsNotNullOrEmpty() && byte.TryParse(value.RawValue, NumberStyles.Number, CultureInfo.InvariantCulture, out var result))
            {
                return result;
            }

            return defaultValue;
        }

        /// <summary>
        /// A Bad or Uncertain value yields defaultValue even when RawValue holds number text.
        /// </summary>
        double IDataPointValues.GetDoubleValue(string name, IValueFormat format, double defaultValue)
        {
            var value = ((IDataPointValues)this).GetValue(name, format, CultureInfo.InvariantCulture, DateTimeZone.Utc);
            if (value.Quality == ValueQuality.Good && value.RawValue.IsNotNullOrEmpty() && double.TryParse(value.RawValue, NumberStyles.Number, CultureInfo.InvariantCulture, out var result))
            {
                return result;
            }

            return defaultValue;
        }

        float IDataPointValues.GetFloatValue(string name, IValueFormat format, float defaultValue)
        {
            var value = ((IDataPointValues)this).GetValue(name, format, CultureInfo.InvariantCulture, DateTimeZone.Utc);
            if (value.Quality == ValueQuality.Good && value.RawValue.IsNotNullOrEmpty() && float.TryParse(value.RawValue, NumberStyles.Number, CultureInfo.InvariantCulture, out var result))
            {
                return result;
            }

            return defaultValue;
        }

        int IDataPointValues.GetIntValue(string name, IValueFormat format, int defaultValue)
        {
            var value = ((IDataPointValues)this).GetValue(name, format, CultureInfo.InvariantCulture, DateTimeZone.Utc);
            if (value.Quality == ValueQuality.Good && value.RawValue.IsNotNullOrEmpty() && int.TryParse(value.RawValue, NumberStyles.Number, CultureInfo.InvariantCulture, out var result))
            {
                return result;
            }

            return defaultValue;
        }

        /// <summary>
        /// Negative text such as "-1" fails uint parsing and gives defaultValue.
        /// </summary>
        uint IDataPointValues.GetUIntValue(string name, IValueFormat format, uint defaultValue)
        {
            var value = ((IDataPointValues)this).GetValue(name, format, CultureInfo.InvariantCulture, DateTimeZone.Utc);
            if (value.Quality == ValueQuality.Good && value.RawValue.IsNotNullOrEmpty() && uint.TryParse(value.RawValue, NumberStyles.Number, CultureInfo.InvariantCulture, out var result))
            {
                return result;
            }

            return defaultValue;
        }

        /// <summary>
        /// Values above 65535 fail parsing and give defaultValue.
        /// </summary>
        ushort IDataPointValues.GetUShortValue(string name, IValueFormat format, ushort defaultValue)
        {
            var value = ((IDataPointValues)this).GetValue(name, format, CultureInfo.InvariantCulture, DateTimeZone.Utc);
            if (value.Quality == ValueQuality.Good && value.RawValue.IsNotNullOrEmpty() && ushort.TryParse(value.RawValue, NumberStyles.Number, CultureInfo.InvariantCulture, out var result))
            {
                return result;
            }

            return defaultValue;
        }

        /// <summary>
        /// Returns a structure built from the address's exact byte range. It returns default(T)
        /// when the name is unknown, when no stored block covers the address, or when an attached
        /// quality byte reports anything but Good. Without a quality byte the data counts as Good.
        /// Unlike the VerifyValue range in GetValue, the slice starts at the intra-register byte
        /// offset and spans GetByteCount bytes rather than whole registers.
        /// </summary>
        T IDataPointValues.GetStructure<T>(string name)
        {
            if (_dataPointAddresses.TryGetValue(name, out var address))
            {
                var rawValue = GetRawValue(address);
                if (rawValue.Bytes != null)
                {
                    if ((GetValueQuality(address as IPollable) ?? ValueQuality.Good) == ValueQuality.Good)
                    {
                        int offset = GetByteOffset(address, rawValue);
                        return _structureFactory.Create<T>(rawValue.Bytes.Snip(offset, (int)address.GetByteCount()));
                    }
                }
            }

            return default;
        }

        /// <summary>
        /// True whenever some stored block covers the address's registers. Quality isn't checked,
        /// so a value reported as present can still decode with Bad or Uncertain quality.
        /// </summary>
        bool IDataPointValues.HasValue(string name)
        {
            if (_dataPointAddresses.TryGetValue(name, out var address))
            {
                var data = GetRawValue(address);
                if (data.Bytes != null)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Stores a block read without a selector. Selector address and id are recorded as 0, so
        /// the block only matches addresses whose selector fields are also 0.
        /// </summary>
        public void Add(ushort registerAddress, BigEndianByteArray result)
        {
            lock (_values)
            {
                _values.Add(new Data(registerAddress, 0, 0, result));
            }
        }

        /// <summary>
        /// Stores a block read under a selector. Matching in GetRawValue requires both the selector
        /// address and the selector id to be equal.
        /// </summary>
        public void Add(ushort registerAddress, ushort selectorAddress, ushort selectorId, BigEndianByteArray result)
        {
            lock (_values)
            {
                _values.Add(new Data(registerAddress, selectorAddress, selectorId, result));
            }
        }

        /// <summary>
        /// Scans blocks in insertion order and returns the first one with the same selector whose
        /// register range contains the address's range. A block's register count is its byte length
        /// halved, rounding down. For example, a block at register 100 with 10 bytes spans
        /// registers 100 to 104; an address at 103 with RegisterCount 2 matches because 100 + 5
        /// &gt;= 103 + 2, while one at 104 with count 2 does not. With no match, default(Data) with
        /// null Bytes comes back, and callers test Bytes for null.
        /// </summary>
        public Data GetRawValue(IDataPointAddress address)
        {
            lock (_values)
            {
                try
                {
                    for (int i = 0; i < _values.Count; i++)
                    {
                        Data data = _values[i];
                        // The block must start at or before the address and carry the same
                        // selector; the check below tests the end of the range.
                        if (data.RegisterAddress <= address.RegisterAddress &&
                            data.SelectorAddress == address.SelectorAddress &&
                            data.SelectorId == address.SelectorId)
                        {
                            // A block with null Bytes counts as zero registers. It can then only
                            // match a zero-length address starting at its own register.
                            int registerCount = data.Bytes?.Length / 2 ?? 0;
                            if (data.RegisterAddress + registerCount >= address.RegisterAddress + address.RegisterCount)
                            {
                                return data;
                            }
                        }
                    }
                }
                catch (IndexOutOfRangeException)
                {
                    // It can happen that you get an IndexOutOfRangeException here, if an automation thread runs in parallel.
                }
            }

            return default(Data);
        }

        /// <summary>
        /// The first registration of a name wins; later addresses with the same name are ignored
        /// instead of throwing.
        /// </summary>
        private void AddAddresses(IDataPointAddress dataPointAddress)
        {
            if (!_dataPointAddresses.ContainsKey(dataPointAddress.Name))
            {
                _dataPointAddresses.Add(dataPointAddress.Name, dataPointAddress);
            }
        }

        /// <summary>
        /// Byte position of the data point inside a block: the register offset plus the address's
        /// own byte offset within its registers.
        /// </summary>
        private static int GetByteOffset(IDataPointAddress address, Data rawValue)
        {
            return GetRegisterByteOffset(address, rawValue) + address.GetByteOffset();
        }

        /// <summary>
        /// Each Modbus register is two bytes, so the register distance becomes a byte distance.
        /// GetRawValue only returns blocks that start at or before the address, which keeps this
        /// value non-negative.
        /// </summary>
        private static int GetRegisterByteOffset(IDataPointAddress address, Data rawValue)
        {
            return (address.RegisterAddress - rawValue.RegisterAddress) * 2;
        }

        /// <summary>
        /// Shows the address's bytes as hex text with ',' passed as separator. The same string is
        /// also used as the raw value.
        /// </summary>
        private static void GetValueBinary(IDataPointAddress address, Data rawValue, ChannelValue dataPointValue)
        {
            var offset = GetByteOffset(address, rawValue);
            string text = rawValue.Bytes.ToArray(offset, (int)address.GetByteCount()).ToHexString(",", true);
            dataPointValue.SetValue(text);
            dataPointValue.RawValue = text;
        }

        /// <summary>
        /// Compound-bit addresses test their bit field. Otherwise the whole 1, 2 or 4 byte value is
        /// true when non-zero, and any other byte count leaves the value false.
        /// </summary>
        private static void GetValueBit(IDataPointAddress address, IValueFormat format, Data rawValue, ChannelValue dataPointValue)
        {
            var offset = GetByteOffset(address, rawValue);
            bool value = false;
            if (address.IsCompoundBits())
            {
                value = rawValue.Bytes.ToBoolFromBits(offset, (int)address.GetByteCount(), address.BitOffset, address.BitCount);
            }
            else
            {
                switch (address.GetByteCount())
                {
                    case 1:
                    {
                        value = rawValue.Bytes.ToByte(offset) != 0u;
                        break;
                    }
                    case 2:
                    {
                        value = rawValue.Bytes.ToUShort(offset) != 0u;
                        break;
                    }
                    case 4:
                    {
                        value = rawValue.Bytes.ToUInt(offset, 4) != 0u;
                        break;
                    }
                }
            }

            ValueFormatter.Format(value, format, dataPointValue);
        }

        /// <summary>
        /// Decodes an instant with the S7DT date-time layout and shows it in the value's own time
        /// zone and culture. The raw value is the UTC instant as invariant text.
        /// </summary>
        private static void GetValueDateTimeUnix(IDataPointAddress address, Data rawValue, ChannelValue dataPointValue)
        {
            var offset = GetByteOffset(address, rawValue);
            Instant instant = rawValue.Bytes.ToDateTimeUtc(DateTimeFormat.S7DT, offset);
            dataPointValue.SetValue(instant.ToDisplayValue(dataPointValue.TimeZone, dataPointValue.Culture));
            dataPointValue.RawValue = instant.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Same as GetValueDateTimeUnix, but with the Raw date-time layout.
        /// </summary>
        private static void GetValueDateTimeUnixMs32(IDataPointAddress address, Data rawValue, ChannelValue dataPointValue)
        {
            var offset = GetByteOffset(address, rawValue);
            Instant instant = rawValue.Bytes.ToDateTimeUtc(DateTimeFormat.Raw, offset);
            dataPointValue.SetValue(instant.ToDisplayValue(dataPointValue.TimeZone, dataPointValue.Culture));
            dataPointValue.RawValue = instant.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The device stores wall-clock time; GetInstantOfDateTimeS7Local shifts it to UTC before
        /// display.
        /// </summary>
        private void GetValueDateTimeS7Local(IDataPointAddress address, Data rawValue, ChannelValue dataPointValue)
        {
            var offset = GetByteOffset(address, rawValue);
            Instant instant = GetInstantOfDateTimeS7Local(rawValue, offset);
            dataPointValue.SetValue(instant.ToDisplayValue(dataPointValue.TimeZone, dataPointValue.Culture));
            dataPointValue.RawValue = instant.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Same handling as the S7 local variant, but reading the S7IEC9075byte4 layout.
        /// </summary>
        private void GetValueDateTimeYmdhBCD(IDataPointAddress address, Data rawValue, ChannelValue dataPointValue)
        {
            var offset = GetByteOffset(address, rawValue);
            Instant instant = GetInstantOfDateTimeYmdLocal(rawValue, offset);
            dataPointValue.SetValue(instant.ToDisplayValue(dataPointValue.TimeZone, dataPointValue.Culture));
            dataPointValue.RawValue = instant.ToString(CultureInfo.InvariantCulture);
        }

        private static void GetValueDouble(IDataPointAddress address, IValueFormat format, Data rawValue, ChannelValue dataPointValue)
        {
            var offset = GetByteOffset(address, rawValue);
            double value = rawValue.Bytes.ToDouble(offset);
            ValueFormatter.Format(value, format, dataPointValue);
        }

        private static void GetValueFloat(IDataPointAddress address, IValueFormat format, Data rawValue, ChannelValue dataPointValue)
        {
            var offset = GetByteOffset(address, rawValue);
            // The float is widened to double, so ValueFormatter gets the same type as for the
            // Double format.
            double value = rawValue.Bytes.ToFloat(offset);
            ValueFormatter.Format(value, format, dataPointValue);
        }

        /// <summary>
        /// The float occupies the first four bytes, and the timestamp follows at offset + 4 in the
        /// Raw layout. That timestamp is set on the value after the value itself is formatted.
        /// </summary>
        private static void GetValueFloatDateTimeSng(IDataPointAddress address, IValueFormat format, Data rawValue, ChannelValue dataPointValue)
        {
            var offset = GetByteOffset(address, rawValue);
            double value = rawValue.Bytes.ToFloat(offset);
            ValueFormatter.Format(value, format, dataPointValue);
            Instant instant = rawValue.Bytes.ToDateTimeUtc(DateTimeFormat.Raw, offset + 4);
            dataPointValue.SetTimestamp(instant);
        }

        /// <summary>
        /// Same layout as FloatDateTimeSng, but the timestamp after the float uses the S7DT layout.
        /// </summary>
        private static void GetValueFloatDateTimeUnix(IDataPointAddress address, IValueFormat format, Data rawValue, ChannelValue dataPointValue)
        {
            var offset = GetByteOffset(address, rawValue);
            double value = rawValue.Bytes.ToFloat(offset);
            ValueFormatter.Format(value, format, dataPointValue);
            Instant instant = rawValue.Bytes.ToDateTimeUtc(DateTimeFormat.S7DT, offset + 4);
            dataPointValue.SetTimestamp(instant);
        }

        /// <summary>
        /// Reduces the field to 0 or 1. The raw value is ANDed with GroupMask when the mask is
        /// non-zero, and any remaining bit gives 1. For example, raw 0x0006 with mask 0x0004 leaves
        /// 4, giving 1; with mask 0x0001 it leaves 0. A zero mask skips masking, so any non-zero
        /// raw value gives 1. Without compound bits, byte counts other than 1, 2 or 4 keep 0.
        /// </summary>
        private static void GetValueGroupMask(IDataPointAddress address, IValueFormat format, Data rawValue, ChannelValue dataPointValue)
        {
            var offset = GetByteOffset(address, rawValue);
            uint value = 0;
            if (address.IsCompoundBits())
            {
                value = rawValue.Bytes.ToUIntFromBits(offset, (int)address.GetByteCount(), address.BitOffset, address.BitCount);
            }
            else
            {
                switch (address.GetByteCount())
                {
                    case 1:
                    {
                        value = rawValue.Bytes.ToByte(offset);
                        break;
                    }
                    case 2:
                    {
                        value = rawValue.Bytes.ToUShort(offset);
                        break;
                    }
                    case 4:
                    {
                        value = rawValue.Bytes.ToUInt(offset, 4);
                        break;
                    }
                }
            }

            if (address.GroupMask != 0)
            {
                value = value & address.GroupMask;
            }
            if (value != 0)
            {
                value = 1;
            }

            ValueFormatter.Format(value, format, dataPointValue);
        }

        /// <summary>
        /// The first byte is a signed power-of-ten exponent and the second an unsigned mantissa.
        /// For example, exponent -1 (0xFF) with mantissa 25 gives 25 × 10^-1 = 2.5.
        /// </summary>
        private static void GetValueHarmonics3WL(IDataPointAddress address, IValueFormat format, Data rawValue, ChannelValue dataPointValue)
        {
            var offset = GetByteOffset(address, rawValue);
            sbyte exp = rawValue.Bytes.ToSByte(offset);
            ValueFormatter.Format((double)(rawValue.Bytes.ToByte(offset + 1) * Math.Pow(10, exp)), format, dataPointValue);
        }

        /// <summary>
        /// Bit fields use the smallest type that holds BitCount: a byte up to 8 bits, a short up to
        /// 16, an int up to 32. Wider fields format nothing. Whole values use the byte count: one
        /// byte as byte, two as short, three or four as int, five to eight as long. Other counts
        /// also format nothing and leave the value unset.
        /// </summary>
        private static void GetValueInteger(IDataPointAddress address, IValueFormat format, Data rawValue, ChannelValue dataPointValue)
        {
            var offset = GetByteOffset(address, rawValue);
            ushort byteCount = address.GetByteCount();

            if (address.IsCompoundBits())
            {
                if (address.BitCount <= 8)
                {
                    ValueFormatter.Format(rawValue.Bytes.ToByteFromBits(offset, (int)byteCount, address.BitOffset, address.BitCount), format, dataPointValue);
                }
                else if (address.BitCount <= 16)
                {
                    ValueFormatter.Format(rawValue.Bytes.ToShortFromBits(offset, (int)byteCount, address.BitOffset, address.BitCount), format, dataPointValue);
                }
                else if (address.BitCount <= 32)
                {
                    ValueFormatter.Format(rawValue.Bytes.ToIntFromBits(offset, (int)byteCount, address.BitOffset, address.BitCount), format, dataPointValue);
                }
            }
            else
            {
                switch (byteCount)
                {
                    case 1:
                    {
                        // A single byte is read with ToByte, so it formats in the range 0 to 255
                        // even under the Integer format.
                        ValueFormatter.Format(rawValue.Bytes.ToByte(offset), format, dataPointValue);
                        break;
                    }
                    case 2:
                    {
                        ValueFormatter.Format(rawValue.Bytes.ToShort(offset), format, dataPointValue);
                        break;
                    }
                    case 3:
                    case 4:
                    {
                        ValueFormatter.Format(rawValue.Bytes.ToInt(offset, byteCount), format, dataPointValue);
                        break;
                    }
                    case 5:
                    case 6:
                    case 7:
                    case 8:
                    {
                        ValueFormatter.Format(rawValue.Bytes.ToLong(offset, byteCount), format, dataPointValue);
                        break;
                    }
                }
            }
        }

        private static void GetValueLowByte(IDataPointAddress address, IValueFormat format, Data rawValue, ChannelValue dataPointValue)
        {
            // only the low byte is requested
            var offset = GetByteOffset(address, rawValue);

            ValueFormatter.Format(rawValue.Bytes.ToByte(offset), format, dataPointValue);
        }

        private static void GetValueLowSByte(IDataPointAddress address, IValueFormat format, Data rawValue, ChannelValue dataPointValue)
        {
            // only the low byte is requested
            var offset = GetByteOffset(address, rawValue);

            // Same byte as GetValueLowByte, but read as signed: 0xFE formats as -2.
            ValueFormatter.Format(rawValue.Bytes.ToSByte(offset), format, dataPointValue);
        }

        private static void GetValueHighByte(IDataPointAddress address, IValueFormat format, Data rawValue, ChannelValue dataPointValue)
        {
            // only the high byte is requested
            var offset = GetByteOffset(address, rawValue);

            // Takes the byte at offset + 1, the second byte of the register in the block.
            ValueFormatter.Format(rawValue.Bytes.ToByte(offset + 1), format, dataPointValue);
        }

        private static void GetValueHighSByte(IDataPointAddress address, IValueFormat format, Data rawValue, ChannelValue dataPointValue)
        {
            // only the high byte is requested
            var offset = GetByteOffset(address, rawValue);

            ValueFormatter.Format(rawValue.Bytes.ToSByte(offset + 1), format, dataPointValue);
        }

        /// <summary>
        /// The IP address read at the offset is rendered as text and used both for display and as
        /// the raw value.
        /// </summary>
        private static void GetValueIpAddress(IDataPointAddress address, Data rawValue, ChannelValue dataPointValue)
        {
            var offset = GetByteOffset(address, rawValue);
            var text = rawValue.Bytes.ToIpAddress(offset).ToString();
            dataPointValue.SetValue(text);
            dataPointValue.RawValue = text;
        }

        /// <summary>
        /// The MAC length comes from the address's byte count, whereas the reversed variant below
        /// is called without a length.
        /// </summary>
        private static void GetValueMacAddress(IDataPointAddress address, Data rawValue, ChannelValue dataPointValue)
        {
            var offset = GetByteOffset(address, rawValue);
            var text = rawValue.Bytes.ToMacAddress(offset, (int)address.GetByteCount()).ToString();
            dataPointValue.SetValue(text);
            dataPointValue.RawValue = text;
        }

        private static void GetValueMacAddressReversed(IDataPointAddress address, Data rawValue, ChannelValue dataPointValue)
        {
            var offset = GetByteOffset(address, rawValue);
            var text = rawValue.Bytes.ToMacAddressReversed(offset).ToString();
            dataPointValue.SetValue(text);
            dataPointValue.RawValue = text;
        }

        /// <summary>
        /// Mirrors GetValueInteger with unsigned types: byte, ushort, uint or ulong, chosen by bit
        /// count or byte count. Bit fields over 32 bits, or byte counts outside 1 to 8, format
        /// nothing.
        /// </summary>
        private static void GetValueUnsigned(IDataPointAddress address, IValueFormat format, Data rawValue, ChannelValue dataPointValue)
        {
            var offset = GetByteOffset(address, rawValue);
            ushort byteCount = address.GetByteCount();
            if (address.IsCompoundBits())
            {
                if (address.BitCount <= 8)
                {
                    ValueFormatter.Format(rawValue.Bytes.ToByteFromBits(offset, (int)byteCount, address.BitOffset, address.BitCount), format, dataPointValue);
                }
                else if (address.BitCount <= 16)
                {
                    ValueFormatter.Format(rawValue.Bytes.ToUShortFromBits(offset, (int)byteCount, address.BitOffset, address.BitCount), format, dataPointValue);
                }
                else if (address.BitCount <= 32)
                {
                    ValueFormatter.Format(rawValue.Bytes.ToUIntFromBits(offset, (int)byteCount, address.BitOffset, address.BitCount), format, dataPointValue);
                }
            }
            else
            {
                switch (byteCount)
                {
                    case 1:
                    {
                        ValueFormatter.Format(rawValue.Bytes.ToByte(offset), format, dataPointValue);
                        break;
                    }
                    case 2:
                    {
                        ValueFormatter.Format(rawValue.Bytes.ToUShort(offset), format, dataPointValue);
                        break;
                    }
                    case 3:
                    case 4:
                    {
                        ValueFormatter.Format(rawValue.Bytes.ToUInt(offset, byteCount), format, dataPointValue);
                        break;
                    }
                    case 5:
                    case 6:
                    case 7:
                    case 8:
                    {
                        ValueFormatter.Format(rawValue.Bytes.ToULong(offset, byteCount), format, dataPointValue);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Reads GetByteCount bytes as text, passing '?' to the conversion. The text serves as both
        /// the display value and the raw value.
        /// </summary>
        private static void GetValueText(IDataPointAddress address, ChannelValue dataPointValue, Data rawValue)
        {
            var offset = GetByteOffset(address, rawValue);
            var text = rawValue.Bytes.ToString(offset, (int)address.GetByteCount(), '?');
            dataPointValue.SetValue(text);
            dataPointValue.RawValue = text;
        }
        
        private static void GetValueVersion(IDataPointAddress address, Data rawValue, ChannelValue dataPointValue)
        {
            var offset = GetByteOffset(address, rawValue);
            var text = rawValue.Bytes.ToDeviceVersion(offset).ToString();
            dataPointValue.SetValue(text);
            dataPointValue.RawValue = text;
        }

        private static void GetValueVersionAscii(IDataPointAddress address, Data rawValue, ChannelValue dataPointValue)
        {
            var offset = GetByteOffset(address, rawValue);

            // Each byte becomes a character when VisibleAsciiCharsEncoding accepts it, and '0'
            // otherwise. The characters are then passed to ToString with '.' as separator, so a
            // byte outside the visible range shows as 0 within the version text.
            string version = rawValue.Bytes.Skip(offset).Take((int)address.GetByteCount()).Select(b => VisibleAsciiCharsEncoding.IsValidText(b) ? (char)b : '0').ToString(".", null);
            dataPointValue.SetValue(version);
            dataPointValue.RawValue = version;
        }

        /// <summary>
        /// The byte count both limits the bytes read and is handed to ToString, so the number of
        /// version parts shown follows the address length.
        /// </summary>
        private static void GetValueVersionBytes(IDataPointAddress address, Data rawValue, ChannelValue dataPointValue)
        {
            var offset = GetByteOffset(address, rawValue);
            var text = rawValue.Bytes.ToVersion(offset, (int)address.GetByteCount()).ToString((int)address.GetByteCount());
            dataPointValue.SetValue(text);
            dataPointValue.RawValue = text;
        }

        private static void GetValueVersionSalesDev(IDataPointAddress address, Data rawValue, ChannelValue dataPointValue)
        {
            var byteOffset = GetByteOffset(address, rawValue);
            // The first byte at the offset is skipped; VersionDesignator.Length bytes starting at
            // the next byte form the designator.
            var text = new VersionDesignator(rawValue.Bytes.ToSpan(byteOffset + 1, VersionDesignator.Length)).ToString();
            dataPointValue.SetValue(text);
            dataPointValue.RawValue = text;
        }

        /// <summary>
        /// ToDateTimeUtc reads the device's wall-clock time as though it were UTC. Subtracting the
        /// current system zone's UTC offset, taken in seconds, gives the real instant. For example,
        /// a wall clock of 12:00 in a zone at +01:00 reads as 12:00Z and becomes 11:00Z.
        /// </summary>
        private Instant GetInstantOfDateTimeS7Local(Data rawValue, int byteOffset)
        {
            var utcValue = rawValue.Bytes.ToDateTimeUtc(DateTimeFormat.S7BCD12, byteOffset);
            return utcValue.Minus(Duration.FromSeconds(_systemTimeZone.GetCurrent().GetUtcOffset(utcValue).Seconds));
        }

        /// <summary>
        /// Applies the same wall-clock-to-UTC correction as GetInstantOfDateTimeS7Local, but for
        /// the S7IEC9075byte4 layout.
        /// </summary>
        private Instant GetInstantOfDateTimeYmdLocal(Data rawValue, int byteOffset)
        {
            var utcValue = rawValue.Bytes.ToDateTimeUtc(DateTimeFormat.S7IEC9075byte4, byteOffset);
            return utcValue.Minus(Duration.FromSeconds(_systemTimeZone.GetCurrent().GetUtcOffset(utcValue).Seconds));
        }

        /// <summary>
        /// Finds the first dependant channel whose format counts as a timestamp and stores its
        /// decoded instant in RawTimestamp. Nothing changes when there is no such channel, when no
        /// stored block covers it, or when its format is neither DateTimeUnix nor DateTimeS7Local.
        /// </summary>
        private void GetTimestamp(IPollable pollable, ChannelValue channelValue)
        {
            IChannel timestampChannel = pollable?.GetDependantPollables().OfType<IChannel>().FirstOrDefault(x => x.ValueFormat.IsTimestamp());

            if (timestampChannel != null)
            {
                var rawTimestamp = GetRawValue(timestampChannel);
                if (rawTimestamp.Bytes == null)
                {
                    return;
                }

                var byteOffset = GetByteOffset(timestampChannel, rawTimestamp);
                switch (timestampChannel.ValueFormat)
                {
                    case ValueFormat.DateTimeUnix:
                    {
                        channelValue.RawTimestamp = rawTimestamp.Bytes.ToDateTimeUtc(DateTimeFormat.S7DT, byteOffset);
                        break;
                    }
                    case ValueFormat.DateTimeS7Local:
                    {
                        channelValue.RawTimestamp = GetInstantOfDateTimeS7Local(rawTimestamp, byteOffset);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Quality comes from the first dependant property byte, taken from the block's low or high
        /// byte according to that property's value format. Returns null when there is no property
        /// byte, so the caller keeps its own quality. Returns Uncertain when that byte's registers
        /// haven't been received, and throws for any other format on the property.
        /// </summary>
        private ValueQuality? GetValueQuality(IPollable pollable)
        {
            ValueQuality GetQuality(byte value)
            {
                // The decision uses bits 0x10, 0x20 and 0x40. All three set means Good, as with
                // 0x7F. 0x10 clear means Uncertain, as with 0x60. 0x10 set with 0x20 or 0x40 clear
                // means Bad, as with 0x30. Other bits are ignored.
                if ((value & 0x70) == 0x70)
                {
                    return ValueQuality.Good;
                }

                if ((value & 0x10) == 0)
                {
                    return ValueQuality.Uncertain;
                }

                if ((value & 0x40) == 0 || (value & 0x20) == 0)
                {
                    return ValueQuality.Bad;
                }

                return ValueQuality.Uncertain;
            }

            IPropertyByte propertyQuality = pollable?.GetDependantPollables().OfType<IPropertyByte>().FirstOrDefault();

            if (propertyQuality != null)
            {
                ModbusRegisterValues.Data rawValue = GetRawValue(propertyQuality);

                if (rawValue.Bytes == null)
                {
                    return ValueQuality.Uncertain;
                }

                int byteOffset = GetByteOffset(propertyQuality, rawValue);

                IValueFormat valueFormat = propertyQuality.GetValueFormat();
                switch (valueFormat.ValueFormat)
                {
                    case ValueFormat.LowByte:
                        // Indexes the underlying array directly at the property's byte offset;
                        // HighByte uses the following byte, as GetValueHighByte does.
                        return GetQuality(rawValue.Bytes.Bytes[byteOffset]);
                    case ValueFormat.HighByte:
                        return GetQuality(rawValue.Bytes.Bytes[byteOffset + 1]);
                }

                throw new Exception("Not allowed value format for PropertyByte: " + valueFormat.ValueFormat);
            }

            return null;
        }

        /// <summary>
        /// One stored response: start register, selector fields and the bytes read. default(Data)
        /// has null Bytes and serves as the not-found result of GetRawValue.
        /// </summary>
        public struct Data
        {
            public ushort RegisterAddress { get; set; }

            public ushort SelectorAddress { get; set; }

            public ushort SelectorId { get; set; }

            public BigEndianByteArray Bytes { get; set; }

            public Data(ushort registerAddress, ushort selectorAddress, ushort selectorId, BigEndianByteArray bytes) : this()
            {
                RegisterAddress = registerAddress;
                SelectorAddress = selectorAddress;
                SelectorId = selectorId;
                Bytes = bytes;
            }

            /// <summary>
            /// Semicolon-separated fields, with the bytes passed to ToString using ',' as
            /// separator. Null Bytes print as an empty field.
            /// </summary>
            public override string ToString()
            {
                return string.Format("{0};{1};{2};{3}",
                    RegisterAddress, SelectorAddress, SelectorId, Bytes?.ToString(",", null));
            }
        }

        /// <summary>
        /// Only another ModbusRegisterValues can be equal; any other implementation converts to
        /// null and gives false.
        /// </summary>
        public bool Equals(IDataPointValues other)
        {
            return Equals(other as ModbusRegisterValues);
        }

        /// <summary>
        /// Compares fields with object.Equals. Dictionary and List don't override Equals, so the
        /// address map and the block list compare by reference. Only this instance's list is locked
        /// during the comparison.
        /// </summary>
        public bool Equals(ModbusRegisterValues other)
        {
            if (other is null)
            {
                return false;
            }

            lock (_values)
            {
                return Equals(_structureFactory, other._structureFactory) &&
                       Equals(_systemTimeZone, other._systemTimeZone) &&
                       Equals(_dataPointAddresses, other._dataPointAddresses) &&
                       Equals(_values, other._values);
            }
        }

        /// <summary>
        /// Exact runtime types must match, so a derived type never equals its base type.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((ModbusRegisterValues)obj);
        }

        /// <summary>
        /// Combines field hashes with the multiplier 397 in unchecked arithmetic, so overflow wraps
        /// instead of throwing. The collections contribute their reference-based hashes, consistent
        /// with how Equals compares them.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                // ReSharper disable NonReadonlyMemberInGetHashCode
                var hashCode = _structureFactory != null ? _structureFactory.GetHashCode() : 0;
                hashCode = (hashCode * 397) ^ (_systemTimeZone != null ? _systemTimeZone.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (_dataPointAddresses != null ? _dataPointAddresses.GetHashCode() : 0);
                lock (_values)
                {
                    hashCode = (hashCode * 397) ^ (_values != null ? _values.GetHashCode() : 0);
                }
                // ReSharper restore NonReadonlyMemberInGetHashCode
                return hashCode;
            }
        }
    }
}
