/*
 * Read-only context of one value: its project item, name, default text, drop-down list and value
 * format.
 */
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet;

namespace Siemens.Automation.PMC.Core.Project
{
    public interface IValueContext
    {
        IProjectItem ProjectItem { get; }
        string Name { get; }
        string Default { get; }
        IDropDownList DropDownList { get; }
        ValueFormat ValueFormat { get; }
    }
}
