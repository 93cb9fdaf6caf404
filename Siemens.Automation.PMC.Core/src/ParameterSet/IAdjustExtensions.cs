/*
 * Sets an adjust item's scale factor from its parent data point when the values are null or the
 * flag named by IfNameRef does not read as true. A null adjust is ignored.
 */
using Siemens.Automation.PMC.Core.Com;

namespace Siemens.Automation.PMC.Core.ParameterSet
{
    public static class IAdjustExtensions
    {
        public static void Adjust(this IAdjust adjust, IDataPointValues values)
        {
            if (adjust == null)
            {
                return;
            }

            // The flag is read only when values is not null. Comparing with true sends a false
            // result down the else branch.
            if (values != null && values.GetBoolValue(adjust.IfNameRef) == true)
            {
                adjust.ScaleFactor = adjust.ScaleFactor;
            }
            else
            {
                // The parent's item may not be a DataPoint, and then the scale factor is left as
                // it is.
                var dataPoint = adjust.Parent.Item as DataPoint;
                if (dataPoint != null)
                {
                    adjust.ScaleFactor = dataPoint.ScaleFactor;
                }
            }
        }
    }
}
