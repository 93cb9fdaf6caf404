/*
 * Joins a name reference to a parameter-set item and gives its text for a culture, which here has
 * no default.
 */
using System.Globalization;

namespace Siemens.Automation.PMC.Core.ParameterSet
{
    public interface IWidgetDataPoint
    {
        string NameRef { get; }
        IParameterSetItem Item { get; }
        string GetText(CultureInfo culture);
    }
}
