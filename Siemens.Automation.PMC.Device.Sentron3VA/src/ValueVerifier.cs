/*
 * Marks a channel reading as an error when every byte in its buffer slice is 0xFF, and then clears
 * the raw value and the unit. Returning true reports that this verifier handled the value. Other
 * inputs return false. An empty slice also counts as all 0xFF, because All is true on an empty
 * sequence.
 */
using System;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using System.Linq;

namespace Siemens.Automation.PMC.Device.Sentron3VA
{
	public class ValueVerifier : DefaultValueVerifier
	{
		protected override bool Verify(object value, IValueFormat format, ChannelValue channelValue)
		{
			if (value is ValueTuple<BigEndianByteArray, int, int> tuple)
			{
				var (buffer, bufferOffset, bufferLength) = tuple;
				if (buffer.Skip(bufferOffset).Take(bufferLength).All(x => x == 0xFF))
				{
					channelValue.Quality = ValueQuality.Error;
					channelValue.RawValue = "";
					channelValue.Unit = "";
					return true;
				}
			}
			return false;
		}
	}
}
