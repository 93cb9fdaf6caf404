/*
 * Names three fallback choices for a drop-down list value.
 */
using System.Xml.Serialization;

namespace Siemens.Automation.PMC.Core.ParameterSet {
  public enum DropDownListValueFallback {
    /// <summary>
    /// None is 0, so an unset value reads as None.
    /// </summary>
    None,
    FirstVisible,
    LastVisible
  }
}
