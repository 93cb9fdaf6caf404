/*
 * A widget whose TemplateName is Project instead of Widget.
 */
namespace Siemens.Automation.PMC.Core.ParameterSet
{
    public class ProjectWidget : Widget
    {
        public override string TemplateName
        {
            get { return "Project"; }
        }
    }
}
