/*
 * Widget type whose template name is "DeviceMonitoringService"; it adds no data.
 */
namespace Siemens.Automation.PMC.Core.ParameterSet
{
	public class DeviceMonitoringServiceWidget : Widget
	{
		public override string TemplateName => "DeviceMonitoringService";
	}
}
