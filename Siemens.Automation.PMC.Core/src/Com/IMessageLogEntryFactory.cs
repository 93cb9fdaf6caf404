/*
 * Builds a message log entry from raw message bytes and a given severity.
 */
namespace Siemens.Automation.PMC.Core.Com {
  public interface IMessageLogEntryFactory {
    IMessageLogEntry CreateEntry(EventSeverity severity, byte[] rawMessageContent);
  }
}
