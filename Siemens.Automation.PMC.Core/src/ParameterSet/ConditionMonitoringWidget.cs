/*
 * Widget type whose template name is "ConditionMonitoring"; it adds no data.
 */
namespace Siemens.Automation.PMC.Core.ParameterSet
{
	public class ConditionMonitoringWidget : Widget
	{
		public override string TemplateName => "ConditionMonitoring";
	}
}
