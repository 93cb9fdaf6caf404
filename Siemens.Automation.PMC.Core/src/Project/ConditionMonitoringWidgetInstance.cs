/*
 * Parameter-set instance for a condition monitoring widget item; it only passes that item on to
 * RefWidgetInstance.
 */
using Siemens.Automation.PMC.Core.ParameterSet;

namespace Siemens.Automation.PMC.Core.Project
{
    public class ConditionMonitoringWidgetInstance : RefWidgetInstance
    {
        public ConditionMonitoringWidgetInstance(
            IParameterSetItemInstances instances,
            ConditionMonitoringWidget item) : base(instances, item)
        {
        }
    }
}
