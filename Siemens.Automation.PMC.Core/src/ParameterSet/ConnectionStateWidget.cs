/*
 * Widget type whose template name is "ConnectionState"; it adds no data.
 */
namespace Siemens.Automation.PMC.Core.ParameterSet
{
	public class ConnectionStateWidget : Widget
	{
		public override string TemplateName => "ConnectionState";
	}
}
