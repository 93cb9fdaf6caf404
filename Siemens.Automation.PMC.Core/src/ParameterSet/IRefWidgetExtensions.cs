/*
 * Reports whether a reference widget points at nothing while its type differs from its container's
 * type.
 */
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Core.ParameterSet
{
  public static class IRefWidgetExtensions
  {
    public static bool IsUnassigned(this IRefWidget refWidget)
    {
      if ((refWidget.RefObjectId.IsEmpty && (refWidget.TypeId != refWidget.Instances.Container.TypeId)))
      {
        return true;
      }

      return false;
    }
  }
}
