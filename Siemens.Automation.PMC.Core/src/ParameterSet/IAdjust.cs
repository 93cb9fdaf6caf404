/*
 * A parameter set item with IfNameRef and a settable scale factor.
 */
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Core.ParameterSet
{
  public interface IAdjust : IParameterSetItem
  {
    string IfNameRef { get; }
    float ScaleFactor { get; set; }
  }
}
