/*
 * A named, pollable parameter item with a mnemonic. Its active and send flags can be set, and its
 * receive flag is read-only.
 */
using System.Xml.Serialization;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Core.ParameterSet
{
  public interface IDataPoint : IParameterSetItem, IPollable
  {
    string Name { get; }
    string Mnemonic { get; }
    bool Active { get; set; }
    bool CanReceive { get; }
    bool CanSend { get; set; }
  }
}
