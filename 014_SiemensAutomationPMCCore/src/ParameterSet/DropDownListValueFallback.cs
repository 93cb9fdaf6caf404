using System.Xml.Serialization;
using Siemens.Automation.PMC.Core.Project.Serialized;

namespace Siemens.Automation.PMC.Core.ParameterSet {
  public enum DropDownListValueFallback {
    None,
    FirstVisible,
    LastVisible
  }
}
