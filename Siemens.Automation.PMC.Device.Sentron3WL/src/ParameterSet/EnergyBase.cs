/*
 * Shared helper for computed energy points. It reads the kWh-scaled channel first and uses the
 * MWh-scaled channel when the first value's quality is not Good.
 */
using System.Globalization;
using NodaTime;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet;

namespace Siemens.Automation.PMC.Device.Sentron3WL.ParameterSet
{
    public abstract class EnergyBase
    {
        protected static void AddValue(IComputedDataPoint computedDataPoint, string energyK, string energyM, IDataPointValuesEditable values)
        {
            var channelValue = values.GetValue(energyK, CultureInfo.InvariantCulture, DateTimeZone.Utc);
            if (channelValue.Quality != ValueQuality.Good)
                channelValue = values.GetValue(energyM, CultureInfo.InvariantCulture, DateTimeZone.Utc);

            // The raw string is parsed with the invariant culture, so "1,234.5" becomes 1234.5.
            // Unparsable text becomes NaN, but it keeps the quality of the channel that was
            // chosen.
            if (!double.TryParse(channelValue.RawValue, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out double d))
                d = double.NaN;
            values.Add(computedDataPoint, new QualifiedValue(d, channelValue.Quality));
        }
    }
}
