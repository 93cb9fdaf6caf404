/*
 * Wraps a raw record in a MessageLogEntry and attaches the given severity, which the bytes do not
 * encode.
 */
namespace Siemens.Automation.PMC.Device.PAC4200.Messages
{
    using Core.Com;

    public class MessageLogEntryFactory : IMessageLogEntryFactory
    {
        IMessageLogEntry IMessageLogEntryFactory.CreateEntry(EventSeverity severity, byte[] rawMessageContent)
            => new MessageLogEntry(rawMessageContent) { Severity = severity };
    }
}
