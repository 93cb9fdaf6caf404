/*
 * Device action that sends a caller-supplied Modbus PDU through the gateway communication feature
 * and exposes the reply. The PDU must be set through the init interface before execution, and
 * ReceivedPdu returns the reply once execution has stored it.
 */
using System.Threading.Tasks;
using Siemens.Automation.PMC.Com.Modbus;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Device.PAC3100
{
    [DeviceAction("SendModbusPdu")]
    public class SendModbusPdu : PAC3100DeviceAction, ISendModbusPduDeviceActionInit, ISendModbusPduDeviceAction
    {
        byte[] _sendPdu;
        byte[] _receivedPdu;

        public SendModbusPdu(IDeviceActionEnvironment environment) : base(environment)
        {
        }

        protected override async Task ExecuteAsync(DeviceActionContext context)
        {
            var modbusGatewayFeature = await context.GetFeatureAsync<ICommunicationFeatureModbusGateway>().ConfigureAwait(false);
            var info = await context.Device.GetComInterfaceAsync().ConfigureAwait(false);
            // The device address is taken from the device's com interface, so the PDU goes to the
            // device configured there.
            var dataReceived = await modbusGatewayFeature.SendPduAsync(context.Communication, info.DeviceAddress, _sendPdu,
                context.CancellationToken).ConfigureAwait(false);
            _receivedPdu = dataReceived;
            context.Queue.Continue();
        }

        byte[] ISendModbusPduDeviceActionInit.SendPdu
        {
            set => _sendPdu = value;
        }

        byte[] ISendModbusPduDeviceAction.ReceivedPdu => _receivedPdu;
    }
}
