/*
 * Widget that only declares the "MindSphere" template name.
 */
namespace Siemens.Automation.PMC.Core.ParameterSet
{
    public class MindSphereWidget : Widget
    {
        public override string TemplateName { get; } = "MindSphere";
    }
}
