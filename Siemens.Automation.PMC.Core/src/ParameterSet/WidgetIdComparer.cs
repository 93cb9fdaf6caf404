/*
 * Treats widgets as equal when their widget ids are equal. Both Equals and GetHashCode use
 * GetWidgetId, so hashing agrees with equality.
 */
using System.Collections.Generic;

namespace Siemens.Automation.PMC.Core.ParameterSet
{
    public class WidgetIdComparer : IEqualityComparer<IWidget>
    {
        bool IEqualityComparer<IWidget>.Equals(IWidget x, IWidget y)
        {
            return x.GetWidgetId().Equals(y.GetWidgetId());
        }

        int IEqualityComparer<IWidget>.GetHashCode(IWidget obj)
        {
            return obj.GetWidgetId().GetHashCode();
        }
    }
}
