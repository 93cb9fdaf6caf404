/*
 * Derives a widget's id by lowercasing its name with invariant culture.
 */
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Core.ParameterSet
{
  public static class IWidgetExtensions 
  {
    public static string GetWidgetId(this IWidget widget)
    {
      return widget.Name.ToLowerInvariant();
    }
  }
}
