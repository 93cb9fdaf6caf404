/*
 * Treats data point addresses as equal when their Name values match and hashes by Name, so sets
 * and dictionaries key them by name.
 */
using System.Collections.Generic;

namespace Siemens.Automation.PMC.Core.Com
{
    public class DataPointAddressNameComparer : IEqualityComparer<IDataPointAddress>
    {
        bool IEqualityComparer<IDataPointAddress>.Equals(IDataPointAddress x, IDataPointAddress y)
        {
            return x?.Name == y?.Name;
        }

        int IEqualityComparer<IDataPointAddress>.GetHashCode(IDataPointAddress obj)
        {
            return obj.Name.GetHashCode();
        }
    }
}
