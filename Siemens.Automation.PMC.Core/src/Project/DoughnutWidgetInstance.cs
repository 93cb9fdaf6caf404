/*
 * Widget instance that reports the data point name stored in its doughnut widget definition.
 */
using Siemens.Automation.PMC.Core.ParameterSet;

namespace Siemens.Automation.PMC.Core.Project
{
  public class DoughnutWidgetInstance : WidgetInstance, IDataPointWidget
  {
    public DoughnutWidgetInstance(IParameterSetItemInstances instances, Siemens.Automation.PMC.Core.ParameterSet.Widget item) : base(instances, item)
    {
    }

    /// <summary>
    /// The cast throws InvalidCastException if Widget is not a DoughnutWidget.
    /// </summary>
    string IDataPointWidget.DataPointName => ((DoughnutWidget)Widget).DataPointName;
  }
}
