/*
 * Sends a raw Modbus PDU to the PAC2200 through the Modbus gateway feature: the caller sets the
 * request through the init interface before the action runs and reads the reply through
 * ReceivedPdu afterwards.
 */
using System;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Com.Modbus;


#pragma warning disable 618
#pragma warning disable 612

namespace Siemens.Automation.PMC.Device.PAC2200
{
	[DeviceAction("SendModbusPdu")]
    public class SendModbusPdu : PAC2200DeviceAction, ISendModbusPduDeviceAction, ISendModbusPduDeviceActionInit
	{
        private byte[] _sendPdu;
        private byte[] _receivedPdu;
        public SendModbusPdu(IDeviceActionEnvironment environment) : base(environment)
		{
        }

        protected override async Task ExecuteAsync(DeviceActionContext context)
		{
            var modbusGatewayFeature = await context.GetFeatureAsync<ICommunicationFeatureModbusGateway>().ConfigureAwait(false);
            var comInterface = await context.Device.GetComInterfaceAsync().ConfigureAwait(false);
            // The PDU goes to the current interface's device address and obeys the action's
            // cancellation token.
            var receivedPdu = await modbusGatewayFeature.SendPduAsync(context.Communication, comInterface.DeviceAddress, _sendPdu, context.CancellationToken).ConfigureAwait(false);
            // The reply is stored before Continue, so it is available once the queue moves on.
            _receivedPdu = receivedPdu;
            context.Queue.Continue();
		}

        byte[] ISendModbusPduDeviceActionInit.SendPdu { set { _sendPdu = value; } }
        byte[] ISendModbusPduDeviceAction.ReceivedPdu => _receivedPdu;
	}
}
