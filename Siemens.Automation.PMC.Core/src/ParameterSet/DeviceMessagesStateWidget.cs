/*
 * Widget type whose template name is "DeviceMessagesState"; it adds no data.
 */
namespace Siemens.Automation.PMC.Core.ParameterSet
{
	public class DeviceMessagesStateWidget : Widget
	{
		public override string TemplateName => "DeviceMessagesState";
	}
}
