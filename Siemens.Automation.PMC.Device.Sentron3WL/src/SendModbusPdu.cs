/*
 * Sends a raw Modbus PDU to the breaker through the Modbus gateway feature and keeps the reply for
 * the caller. SendPdu must be set before execution, and ReceivedPdu stays null until ExecuteAsync
 * has finished.
 */
using System;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Com.Modbus;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Logging;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Device.Sentron3WL
{
    [DeviceAction("SendModbusPdu")]
    public class SendModbusPdu : Sentron3WLDeviceAction, ISendModbusPduDeviceActionInit, ISendModbusPduDeviceAction
    {
        private static readonly ILog _logger = Log.GetLogger(typeof(SendModbusPdu));

        /// <summary>
        /// Passed to the gateway as is; this class neither checks nor copies it.
        /// </summary>
        private byte[] _sendPdu;
        private byte[] _receivedPdu;

        public SendModbusPdu(IDeviceActionEnvironment environment) : base(environment)
        {
        }

        protected override async Task ExecuteAsync(DeviceActionContext context)
        {
            var modbusGatewayFeature =
                await context.GetFeatureAsync<ICommunicationFeatureModbusGateway>().ConfigureAwait(false);
            var comInterface = await context.Device.GetComInterfaceAsync().ConfigureAwait(false);
            // The context's cancellation token goes to the gateway call, so cancelling the action
            // stops the wait for the reply.
            var receivedPdu = await modbusGatewayFeature
                .SendPduAsync(context.Communication, comInterface.DeviceAddress, _sendPdu,
                    context.CancellationToken)
                .ConfigureAwait(false);
            _receivedPdu = receivedPdu;

            // The queue continues only after a reply has been stored; if the send throws, Continue
            // is not reached.
            context.Queue.Continue();
        }

        byte[] ISendModbusPduDeviceActionInit.SendPdu
        {
            set => _sendPdu = value;
        }

        byte[] ISendModbusPduDeviceAction.ReceivedPdu => _receivedPdu;
    }
}
