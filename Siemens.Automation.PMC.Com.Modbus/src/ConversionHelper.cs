/*
 * Encodes a parameter value into the byte layout of a Modbus data point, where the value format
 * picks the encoding and the data point address gives the size. Scaled numeric formats divide by
 * the scale factor before encoding. Integer formats choose a width from the address byte count,
 * and bit-field addresses have their bits moved into place. Any failure comes back as a single
 * FormatException that names the value and the address.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Text;
using System.Globalization;
using NodaTime.Text;
using NodaTime;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using System.Diagnostics.CodeAnalysis;
using Siemens.Automation.PMC.Core.ParameterSet;

namespace Siemens.Automation.PMC.Com.Modbus
{
    public static class ConversionHelper
    {
        /// <summary>
        /// The address is taken with as, so a property that is not an IDataPointAddress arrives as
        /// null. The format and storage casts throw if those interfaces are missing.
        /// </summary>
        public static byte[] ConvertToBytes(IProperty property) => ConvertToBytes(property as IDataPointAddress, (IValueFormat)property, ((IStorageItem)property).Value);

        public static byte[] ConvertToBytes(IDataPointAddress address, IValueFormat? format, IParameterSetItemValue value)
        {
            try
            {
                return ConvertToBytesInternal(address, format, value);
            }
            catch (Exception ex)
            {
                throw new FormatException($"Could not convert '{value.ToStorageString()}' of '{address.Name}' to byte[]!", ex);
            }
        }

        private static byte[] ConvertToBytesInternal(IDataPointAddress address, IValueFormat? format, IParameterSetItemValue value)
        {
            var retVal = Array.Empty<byte>().AsEnumerable();
            // A null format falls to the enum's default member. A format with no case below leaves
            // the result empty.
            switch (format?.ValueFormat ?? default(ValueFormat))
            {
                // Boolean
                case ValueFormat.BOOL:
                    var boolData = new BigEndianByteArray((int)address.GetByteCount());
                    // For a bit field, the bit index is the offset modulo 8 and the byte index
                    // counts from the end of the big-endian array. For example, with 2 bytes and
                    // bit offset 10, this gives bit 2 in byte 2 - 1 - 1 = 0.
                    if (address.IsCompoundBits())
                    {
                        boolData.Set(value.ToBool(), address.GetBitOffset() % 8, // setBit
                            address.GetByteCount() - (address.GetBitOffset()) / 8 - 1);
                    }
                    else
                    {
                        // Without a bit field, the flag goes into bit 0 of the last byte.
                        boolData.Set(value.ToBool(), 0, address.GetByteCount() - 1);
                    }
                    retVal = boolData.ToArray();
                    break;

                // Float, Double
                case ValueFormat.DOUBLE:
                    double doubleValue;
                    // Scaling applies only when the factor differs from 1 by more than 0.0001. The
                    // value is divided, so 12.5 with factor 0.1 is sent as 125.
                    if (Math.Abs(format!.ScaleFactor - 1f) > 0.0001)
                    {
                        doubleValue = value.ToDouble() / format.ScaleFactor;
                    }
                    else
                    {
                        doubleValue = value.ToDouble();
                    }
                    retVal = BigEndianConverter.GetBytes(doubleValue);
                    break;
                case ValueFormat.REAL:
                    float floatValue;
                    if (Math.Abs(format!.ScaleFactor - 1f) > 0.0001)
                    {
                        floatValue = value.ToFloat() / format.ScaleFactor;
                    }
                    else
                    {
                        floatValue = value.ToFloat();
                    }
                    retVal = BigEndianConverter.GetBytes(floatValue);
                    break;

                // Integers and unsigned integers
                case ValueFormat.INT16:
                    int intValue;
                    if (Math.Abs(format!.ScaleFactor - 1f) > 0.0001)
                    {
                        // Convert.ToInt32 rounds to the nearest value with halves going to even,
                        // and it throws OverflowException outside the int range.
                        intValue = Convert.ToInt32(value.ToFloat() / format.ScaleFactor, CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        intValue = value.ToInt();
                    }
                    IEnumerable<byte>? intResult = null;
                    // Widths of 1, 2 or 4 bytes are written, and the narrowing casts keep only the
                    // low bits, so 300 at width 1 becomes 44. Any other width leaves the result
                    // null; this then fails at ToArray and surfaces as the FormatException.
                    switch (address.GetByteCount())
                    {
                        case 1:
                            intResult = BigEndianConverter.GetBytes((byte)intValue);
                            break;
                        case 2:
                            intResult = BigEndianConverter.GetBytes((short)intValue);
                            break;
                        case 4:
                            intResult = BigEndianConverter.GetBytes(intValue);
                            break;
                    }
                    retVal = UpdateBytes(address, intResult);
                    break;
                case ValueFormat.IPADDRESS:
                    retVal = value.ToIpAddress().GetAddressBytes();
                    break;
                case ValueFormat.WORD:
                    uint uintValue;
                    if (Math.Abs(format!.ScaleFactor - 1f) > 0.0001)
                    {
                        // A negative or too large scaled value throws OverflowException here
                        // instead of wrapping.
                        uintValue = Convert.ToUInt32(value.ToFloat() / format.ScaleFactor, CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        uintValue = value.ToUInt();
                    }
                    IEnumerable<byte>? uintResult = null;
                    switch (address.GetByteCount())
                    {
                        case 1:
                            uintResult = BigEndianConverter.GetBytes((byte)uintValue);
                            break;
                        case 2:
                            uintResult = BigEndianConverter.GetBytes((ushort)uintValue);
                            break;
                        case 4:
                            uintResult = BigEndianConverter.GetBytes(uintValue);
                            break;
                    }
                    retVal = UpdateBytes(address, uintResult);
                    break;
                case ValueFormat.VISIBLESTRING:
                    retVal = BigEndianConverter.GetBytes(value.ToString());
                    break;

                case ValueFormat.UPLOADDOWNLOADBYTE:
                    // The value goes into the high byte of the register here, and into the low
                    // byte for the word format below.
                    retVal = new[] { value.ToByte(), (byte)0 };
                    break;
                case ValueFormat.UPLOADDOWNLOADWORD:
                    retVal = new[] { (byte)0, value.ToByte() };
                    break;

                case ValueFormat.TIME: //Time,Date,DateAndTime
                    var iPattern = new CompositePatternBuilder<Instant>{
                            { InstantPattern.CreateWithInvariantCulture("dd'.'MM'.'yyyy"), _ => true },
                            { InstantPattern.CreateWithInvariantCulture("dd'/'MM'/'yyyy"), _ => true }
                        };
                    var cpInterface = iPattern.Build();
                    // The display string must be day, month, year separated by dots or slashes;
                    // Value throws when neither pattern parses.
                    var instant = cpInterface.Parse(value.ToDisplayString()!).Value;
                    retVal = BigEndianConverter.GetBytes(instant, DateTimeFormat.Date);
                    break;
            }

            return retVal.ToArray();
        }

        private static IEnumerable<byte> UpdateBytes(IDataPointAddress address, IEnumerable<byte>? bytes)
        {
            // For a bit field, the encoded bytes are moved into a new, zeroed array of the same
            // length using the address's bit offset and bit count. Otherwise the bytes, even null,
            // pass through unchanged.
            if (address.IsCompoundBits())
            {
                var sourceBytes = bytes.ToArray();
                var targetBytes = new byte[sourceBytes.Length];
                BigEndianByteArray.CopyBits(sourceBytes, 0, 0, targetBytes, 0,
                    (int) address.GetBitOffset(), sourceBytes.Length, (int) address.GetBitCount());
                return targetBytes;
            }
            else
            {
                return bytes;
            }
        }

    }
}
