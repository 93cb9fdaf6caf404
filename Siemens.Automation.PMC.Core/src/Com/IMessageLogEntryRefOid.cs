/*
 * Gives the EventOid of another entry that this entry refers to.
 */
namespace Siemens.Automation.PMC.Core.Com {
  public interface IMessageLogEntryRefOid {
    EventOid RefEventOid { get; }
  }
}
