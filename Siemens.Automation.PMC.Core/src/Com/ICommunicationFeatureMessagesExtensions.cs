/*
 * Reads message log entries typed as IMessageLogEntry by calling the generic overload with null as
 * its final argument and all other arguments unchanged.
 */
using System;
using NodaTime;

namespace Siemens.Automation.PMC.Core.Com
{
    public static class ICommunicationFeatureMessagesExtensions
    {
        public static IObservable<IMessageLogEntry> WhenMessageRead(this ICommunicationFeatureMessages messages, ICommunication communication,
            IDeviceAddress deviceAddress, DataLogId dataLogId, EventOidRange range, MessageLogEntriesParameter parameter)
        {
            return messages.WhenMessageRead<IMessageLogEntry>(communication, deviceAddress, dataLogId, range, parameter, null);
        }
    }
}
