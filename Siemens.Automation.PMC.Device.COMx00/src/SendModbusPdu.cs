/*
 * Sends one raw Modbus PDU through the gateway feature to the device's interface address and keeps
 * the reply. The request is set beforehand through the init interface's SendPdu, and the reply is
 * read afterwards through ReceivedPdu.
 */
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Logging;
using System;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Com.Modbus;

namespace Siemens.Automation.PMC.Device.COMx00
{
    [DeviceAction("SendModbusPdu")]
    public class SendModbusPdu : COMx00DeviceAction
                               , ISendModbusPduDeviceActionInit
                               , ISendModbusPduDeviceAction
    {
        private static readonly ILog _logger = Log.GetLogger(typeof(SendModbusPdu));

        private byte[] _sendPdu;
        /// <summary>
        /// This field is null until ExecuteAsync has received a response.
        /// </summary>
        private byte[] _receivedPdu;

        public SendModbusPdu(IDeviceActionEnvironment environment)
            : base(environment)
        {
        }

        protected override async Task ExecuteAsync(DeviceActionContext context)
        {
            var modbusGatewayFeature = await context.GetFeatureAsync<ICommunicationFeatureModbusGateway>().ConfigureAwait(false);
            var iface = await context.Device.GetComInterfaceAsync().ConfigureAwait(false);
            var response = await modbusGatewayFeature.SendPduAsync(
                context.Communication, iface.DeviceAddress, _sendPdu, context.CancellationToken).ConfigureAwait(false);

            _receivedPdu = response;

            // Continue is reached only after the response is stored, so ReceivedPdu is set by the
            // time the queue moves on.
            context.Queue.Continue();
        }

        byte[] ISendModbusPduDeviceActionInit.SendPdu
        {
            set { _sendPdu = value; }
        }

        byte[] ISendModbusPduDeviceAction.ReceivedPdu => _receivedPdu;
    }
}
