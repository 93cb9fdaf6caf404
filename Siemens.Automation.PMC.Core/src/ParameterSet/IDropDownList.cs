/*
 * A parameter item that exposes a concrete DropDownList.
 */
using System.Xml.Serialization;

namespace Siemens.Automation.PMC.Core.ParameterSet
{
  public interface IDropDownList : IParameterSetItem
  {
    DropDownList DropDownList { get; }
  }
}
