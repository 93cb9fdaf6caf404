/*
 * Mutable value description whose container, drop-down list and format can be set after
 * construction and are exposed read-only through IValueContext, where the container also serves as
 * the project item.
 */
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet;

namespace Siemens.Automation.PMC.Core.Project
{
    public class ValueContext : IValueContext
    {
        public IParameterSetContainer? Container { get; set; }

        public string? DefaultValue { get; }

        public IDropDownList? DropDownList { get; set; }

        public string Name { get; }

        public ValueFormat ValueFormat { get; set; } = ValueFormat.Text;

        /// <summary>
        /// This form leaves Name and DefaultValue null, and both are get-only, so they stay null.
        /// </summary>
        public ValueContext()
        {
        }

        public ValueContext(IParameterSetContainer? container, string name, string? defaultValue)
        {
            Container = container;
            Name = name;
            DefaultValue = defaultValue;
        }

        IProjectItem? IValueContext.ProjectItem => Container;

        string IValueContext.Name => Name;

        string? IValueContext.Default => DefaultValue;

        IDropDownList? IValueContext.DropDownList => DropDownList;
        
        ValueFormat IValueContext.ValueFormat => ValueFormat;
    }
}
