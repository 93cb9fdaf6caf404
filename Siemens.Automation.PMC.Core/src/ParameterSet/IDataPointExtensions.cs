/*
 * Sets the Active flag on a data point, then recursively on every child that is itself a data
 * point.
 */
using System.Linq;

namespace Siemens.Automation.PMC.Core.ParameterSet
{
    public static class IDataPointExtensions
    {
        public static void SetActive(this IDataPoint dataPoint, bool isActive)
        {
            dataPoint.Active = isActive;

            foreach (var subPoint in dataPoint.OfType<IDataPoint>())
                subPoint.SetActive(isActive);
        }
    }
}
