/*
 * Produces a byte array from Value, using the address and format when byte[] is requested and
 * Value is a parameter set item value. Otherwise, or when that step yields null, it falls back to
 * Convert.ChangeType to byte[], whatever type was asked for.
 */
using System;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet;

namespace Siemens.Automation.PMC.Com.Modbus
{
    public class ModbusByteArrayConverter : BaseConvertible
    {
        public IDataPointAddress? Address { get; set; }

        public IValueFormat? Format { get; set; }

        public object? Value { get; set; }

        public override object? ToType(Type conversionType, IFormatProvider provider)
        {
            byte[]? data = null;
            if (conversionType == typeof(byte[]))
            {
                if (Value is IParameterSetItemValue value)
                {
                    data = ConversionHelper.ConvertToBytes(Address!, Format, value);
                }
            }

            data ??= (byte[]?)Convert.ChangeType(Value, typeof(byte[]));

            return data;
        }
    }
}
