/*
 * A dropdown entry that exposes its value member string.
 */
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Core.ParameterSet
{
  public interface IDropDownListItem : IParameterSetItem
  {
    string ValueMember { get; }
  }
}
