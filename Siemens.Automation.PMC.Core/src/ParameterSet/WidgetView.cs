/*
 * A parameter set item type with nothing added to ParameterSetItem.
 */
namespace Siemens.Automation.PMC.Core.ParameterSet
{
    public class WidgetView : ParameterSetItem
    {
    }
}
