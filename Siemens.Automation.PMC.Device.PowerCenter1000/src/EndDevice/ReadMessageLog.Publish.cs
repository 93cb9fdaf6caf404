using System;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Device.PowerCenter1000.Messages;

namespace Siemens.Automation.PMC.Device.EndDevice
{
    public partial class ReadMessageLog
    {
        private async Task PublishLogAsync(DeviceActionContext context, IDeviceAddress deviceAddress, DataLogId dataLogId)
        {
            var messageFeature = await context.GetFeatureAsync<ICommunicationFeatureMessages>().ConfigureAwait(false);

            void OnNext(IMessageLogEntry message) => _messageLogEntries.OnNext(message);
            // Errors both fault subscribers and fail the action queue, so neither waits forever.
            void OnError(Exception ex)
            {
                _messageLogEntries.OnError(ex);
                context.Queue.SetException(ex);
            }

            // The queue advances only when the whole log has been read, not on subscription.
            void OnCompleted()
            {
                _messageLogEntries.OnCompleted();
                context.Queue.Continue();
            }

            // The filter accepts every entry, so message and trip log entries both pass.
            _subscription = messageFeature.WhenMessageRead<IMessageLogEntry>(context.Communication, deviceAddress, dataLogId, _range, new MessageLogEntriesParameter(context.Device), message => true).Subscribe(OnNext, OnError, OnCompleted);
        }
    }
}
