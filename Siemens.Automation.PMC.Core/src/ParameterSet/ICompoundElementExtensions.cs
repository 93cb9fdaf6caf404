/*
 * Sets the Active flag on a compound element, then recursively on every child that is itself a
 * compound element. Other children are left unchanged.
 */
using System.Linq;

namespace Siemens.Automation.PMC.Core.ParameterSet
{
    public static class ICompoundElementExtensions
    {
        public static void SetActive(this ICompoundElement compoundElement, bool isActive)
        {
            compoundElement.Active = isActive;

            foreach (var subElement in compoundElement.OfType<ICompoundElement>())
                subElement.SetActive(isActive);
        }
    }
}
