/*
 * Declares callbacks for message log entries, a receive error and completion, in the shape of an
 * observer's next, error and completed calls.
 */
using System.Collections.Generic;
using Siemens.Automation.PMC.Core.Com;
using System.Reactive;
using System;

namespace Siemens.Automation.PMC._Interfaces
{
    public interface IReceiveMessagesData
    {
        void OnMessagesDataReceived(IList<IMessageLogEntry> entries);
        void OnErrorToReceiveMessageData(Exception e);
        void OnCompletedReceivingMessages();
    }
}
