/*
 * Streams the message log entries of one data log within an event range, given a predicate over
 * the reference type TMessage.
 */
using System;

namespace Siemens.Automation.PMC.Core.Com {
  public interface ICommunicationFeatureMessages : ICommunicationFeature {
    IObservable<IMessageLogEntry> WhenMessageRead<TMessage>(ICommunication communication, IDeviceAddress deviceAddress, DataLogId dataLogId, EventOidRange range, MessageLogEntriesParameter parameter, Func<TMessage, bool> apply) where TMessage : class;
  }
}
