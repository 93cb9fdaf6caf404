/*
 * One pollable element of a compound that links back to it. It has a settable active flag, a
 * default text and its own dropdown list.
 */
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Core.ParameterSet
{
  public interface ICompoundElement : IPollable, IProperty, IValueContext
  {
    ICompound Compound { get; }
    new bool Active { get; set; }
    new string Default { get; set; }
    new string Name { get; }

    IDropDownList DropDownList { get; }
  }
}
