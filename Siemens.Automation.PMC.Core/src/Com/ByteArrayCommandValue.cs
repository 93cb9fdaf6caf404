/*
 * Wraps a byte array as a command value that returns the array itself when asked for byte[] and
 * hands every other conversion to the base class.
 */
using System;

namespace Siemens.Automation.PMC.Core.Com
{
    public class ByteArrayCommandValue : BaseConvertible, ICommandValue
    {
        private readonly byte[] _bytes;

        public ByteArrayCommandValue(byte[] bytes)
        {
            _bytes = bytes;
        }

        public override object ToType(Type conversionType, IFormatProvider provider)
        {
            return conversionType == typeof (byte[])
                ? _bytes
                : base.ToType(conversionType, provider);
        }
    }
}
