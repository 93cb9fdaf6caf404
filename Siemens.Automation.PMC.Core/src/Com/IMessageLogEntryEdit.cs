/*
 * Allows the severity of a message log entry to be changed.
 */
namespace Siemens.Automation.PMC.Core.Com {
  public interface IMessageLogEntryEdit {
    void SetSeverity(EventSeverity severity);
  }
}
