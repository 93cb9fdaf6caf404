/*
 * Describes a node in a parameter-set tree. Each item enumerates child items of the same interface
 * and points back through Parent, so the tree can be walked both ways. The text lookups take an
 * optional culture that defaults to null.
 */
using System.Collections.Generic;
using System.Globalization;
using Siemens.Automation.PMC.Core.ParameterSet.TagExpressions;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Core.ParameterSet
{
    public interface IParameterSetItem: IEnumerable<IParameterSetItem>
    {
        IParameterSetItemInstances Instances { get; }
        ParameterSetItem Item { get; }
        IParameterSetItem Parent { get; }
        string Name { get; set; }
        string GetAbbreviation(CultureInfo culture=null);
        string GetDescription(CultureInfo culture = null);
        bool Hidden { get; }
        string GetText(CultureInfo culture = null);
        HashSet<System.Version> SupportedFirmware { get; }
        string[] Tags  { get; }
        TagExpression TagExpression { get; }
        bool Visible { get; set; }
    }
}
