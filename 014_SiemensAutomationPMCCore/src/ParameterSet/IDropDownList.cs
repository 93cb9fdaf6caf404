using System.Xml.Serialization;
using Siemens.Automation.PMC.Core.Project.Serialized;

namespace Siemens.Automation.PMC.Core.ParameterSet
{
  public interface IDropDownList : IParameterSetItem
  {
    /// <summary>
    /// Wraps the serialized drop-down list.
    /// </summary>
    DropDownList DropDownList { get; }
  }
}
