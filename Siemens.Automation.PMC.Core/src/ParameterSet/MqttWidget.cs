/*
 * Widget that only declares the "Mqtt" template name.
 */
namespace Siemens.Automation.PMC.Core.ParameterSet
{
    public class MqttWidget : Widget
    {
        public override string TemplateName => "Mqtt";
    }
}
