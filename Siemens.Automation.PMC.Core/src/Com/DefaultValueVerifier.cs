/*
 * Catches floating-point data whose raw bytes decode to NaN: it marks the channel value
 * NotSupported with a "NaN" raw value and an empty unit, and returns true. Any other input returns
 * false and leaves channelValue untouched.
 */
using System;
using System.Globalization;

namespace Siemens.Automation.PMC.Core.Com
{
    public class DefaultValueVerifier : IValueVerifier
    {
        #region IValueVerifier Members
        bool IValueVerifier.Verify(object value, IValueFormat format, ChannelValue channelValue)
        {
            return Verify(value, format, channelValue);
        }
        #endregion

        protected virtual bool Verify(object value, IValueFormat format, ChannelValue channelValue)
        {
            //对于浮点数，检查是否为NaN
            if (format.ValueFormat.IsFloatingPoint())
            {
                // Any value that is not this exact tuple type becomes null, so the method falls
                // through to false.
                var raw = value as ValueTuple<BigEndianByteArray, int, int>?;

                if (raw != null && float.IsNaN(raw.Value.Item1.ToFloat(raw.Value.Item2)))
                {
                    channelValue.Quality = ValueQuality.NotSupported;
                    channelValue.RawValue = double.NaN.ToString(CultureInfo.InvariantCulture);
                    channelValue.Unit = string.Empty;
                    return true;
                }
            }

            return false;
        }
    }
}
