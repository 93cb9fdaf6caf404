/*
 * A device action that reads either the device event log or the trip log and pushes each entry to
 * subscribers of WhenMessageRead. The caller picks the log through the LogType setter, which
 * defaults to the message log, and sets the range through the init interfaces before the action
 * runs. ExecuteAsync hands the com interface's device address and the matching DataLogIdentifier
 * to PublishLogAsync.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Device.EndDevice.ParameterSet;
using Siemens.Automation.PMC.Device.PowerCenter1000.Messages;
using Siemens.Automation.PMC.Com.Bluetooth;
using NodaTime;

namespace Siemens.Automation.PMC.Device.EndDevice
{
    [DeviceAction("ReadMessageLog")]
    public partial class ReadMessageLog : EndDeviceDeviceAction, IReadMessageLogEndDeviceDeviceActionInit
    {
        /// <summary>
        /// The subject backs WhenMessageRead; Dispose disposes it and sets it to null, so it cannot
        /// publish afterwards.
        /// </summary>
        private Subject<IMessageLogEntry> _messageLogEntries = new Subject<IMessageLogEntry>();

        private EventOidRange _range;
        private IDisposable _subscription;

        /// <summary>
        /// The message log is read when the caller never sets LogType.
        /// </summary>
        private LogType _readLogs = LogType.MessageLog;

        public ReadMessageLog(IDeviceActionEnvironment environment)
            : base(environment)
        {

        }

        protected override void Dispose(bool disposing)
        {
            // The null-conditional lets Dispose run more than once without failing on the cleared
            // subject.
            _messageLogEntries?.Dispose();
            _messageLogEntries = null;
            base.Dispose(disposing);
        }

        protected override async Task ExecuteAsync(DeviceActionContext context)
        {
            var comInterface = await context.Device.GetComInterfaceAsync().ConfigureAwait(false);
            switch (_readLogs)
            {
                case LogType.MessageLog:
                    await PublishLogAsync(context, comInterface.DeviceAddress, DataLogIdentifier.DeviceEventLog)
                        .ConfigureAwait(false);
                    break;
                case LogType.TripLog:
                    await PublishLogAsync(context, comInterface.DeviceAddress, DataLogIdentifier.TripLog)
                        .ConfigureAwait(false);
                    break;
                // Any other LogType reads nothing and only advances the queue.
                default:
                    context.Queue.Continue();
                    break;
            }
        }

        protected override Task FinalizeAsync(DeviceActionContext context)
        {
            // The subscription may never have been assigned, hence the null-conditional.
            _subscription?.Dispose();
            return base.FinalizeAsync(context);
        }

        EventOidRange IReadMessageLogDeviceActionInit.Range { set => _range = value; }

        IObservable<IMessageLogEntry> IReadMessageLogDeviceActionInit.WhenMessageRead => _messageLogEntries;

        LogType IReadMessageLogEndDeviceDeviceActionInit.LogType { set => _readLogs = value; }
    }
}
