/*
 * Returns a compound's elements ordered by bit offset. OrderBy is stable, so elements with equal
 * offsets keep their original relative order.
 */
using System.Collections.Generic;
using System.Linq;

namespace Siemens.Automation.PMC.Core.ParameterSet
{
    public static class ICompoundExtensions
    {
        public static IEnumerable<ICompoundElement> GetSortedElements(this ICompound compound)
        {
            return compound.GetElements().OrderBy(x => x.BitOffset);
        }
    }
}
