/*
 * Derives a widget view's id by lowercasing its name with invariant culture, so casing variants
 * match.
 */
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Core.ParameterSet
{
  public static class IWidgetViewExtensions
  {
    public static string GetWidgetViewId(this IWidgetView widgetView)
    {
      return widgetView.Name.ToLowerInvariant();
    }
  }
}
