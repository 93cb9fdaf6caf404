/*
 * Exposes a data table widget's data point names through IDataPointsWidget, copying them into a
 * new array on every read.
 */
using System.Linq;
using Siemens.Automation.PMC.Core.ParameterSet;

namespace Siemens.Automation.PMC.Core.Project {
  public class DataTableWidgetInstance : RefWidgetInstance, IDataPointsWidget {
    public DataTableWidgetInstance(IParameterSetItemInstances instances, DataTableWidget item)
      : base(instances, item) {
    }

    string[] IDataPointsWidget.DataPointNames => ((DataTableWidget)Widget).DataPointNames.ToArray();
  }
}
