/*
 * Builds message log entries from raw record bytes; the severity argument is unused because
 * severity comes from the entry's flag bits.
 */
namespace Siemens.Automation.PMC.Device.Sentron3VA.Messages
{
  using Core.Com;

  public class MessageLogEntryFactory : IMessageLogEntryFactory
  {
    IMessageLogEntry IMessageLogEntryFactory.CreateEntry(EventSeverity severity, byte[] rawMessageContent)
    {
      return new MessageLogEntry(rawMessageContent);
    }
  }
}
