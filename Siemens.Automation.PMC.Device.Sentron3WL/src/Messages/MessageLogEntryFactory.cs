/*
 * Rebuilds log entries from stored bytes. Error severity restores a trip entry and any other
 * severity a warning entry. The bytes are decoded as a big-endian BreakerMessage through the
 * injected Modbus structure factory.
 */
namespace Siemens.Automation.PMC.Device.Sentron3WL.Messages
{
    using Core.Com;
    using Siemens.Automation.PMC.Com.Modbus;

    public class MessageLogEntryFactory : IMessageLogEntryFactory
    {
        private readonly IModbusStructureFactory _factory;

        public MessageLogEntryFactory(IModbusStructureFactory factory)
        {
            _factory = factory;
        }

        IMessageLogEntry IMessageLogEntryFactory.CreateEntry(EventSeverity severity, byte[] rawMessageContent)
        {
            var eventType = severity == EventSeverity.Error ? (int) Sentron3WLEventType.Trip : (int) Sentron3WLEventType.Warning;
            var breakerMessage = _factory.Create<BreakerMessage>(new Core.BigEndianByteArray(rawMessageContent));
            return new MessageLogEntry((Sentron3WLEventType) eventType, breakerMessage);
        }
    }
}
