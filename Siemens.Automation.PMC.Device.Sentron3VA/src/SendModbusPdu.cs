/*
 * Sends a raw Modbus PDU supplied by the caller to the device through the Modbus gateway
 * communication feature and keeps the reply. The request bytes are set through the init interface
 * before execution. The response bytes can be read through ReceivedPdu once ExecuteAsync has
 * stored them; until then the property is null.
 */
using Siemens.Automation.PMC.Com.Modbus;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Logging;
using System.Threading.Tasks;

namespace Siemens.Automation.PMC.Device.Sentron3VA
{

    [DeviceAction("SendModbusPdu")]
    public class SendModbusPdu : Sentron3VADeviceAction,
        ISendModbusPduDeviceActionInit, ISendModbusPduDeviceAction
    {
        private static readonly ILog _logger = Log.GetLogger(typeof(SendModbusPdu));

        private byte[] _sendPdu;
        private byte[] _receivedPdu;

        public SendModbusPdu(IDeviceActionEnvironment environment,
            ISentron3VADeviceActionConfiguration configuration)
            : base(environment, configuration)
        {
        }

        protected override async Task ExecuteAsync(DeviceActionContext context)
        {
            var modbusGatewayFeature = await context
                .GetFeatureAsync<ICommunicationFeatureModbusGateway>()
                .ConfigureAwait(false);
            var comInterface = await context.Device.GetComInterfaceAsync()
                .ConfigureAwait(false);

            // The PDU goes to the address from the device's own communication interface, and the
            // send honours the action's cancellation token.
            var response = await modbusGatewayFeature
                .SendPduAsync(
                    context.Communication,
                    comInterface.DeviceAddress,
                    _sendPdu,
                    context.CancellationToken)
                .ConfigureAwait(false);

            _receivedPdu = response;

            // Reached only after a response arrives; a failing send throws before the queue
            // continues.
            context.Queue.Continue();
        }

        #region ISendModbusPduDeviceActionInit

        byte[] ISendModbusPduDeviceActionInit.SendPdu
        { set => _sendPdu = value; }
        #endregion ISendModbusPduDeviceActionInit

        #region ISendModbusPduDeviceAction

        byte[] ISendModbusPduDeviceAction.ReceivedPdu => _receivedPdu;
        #endregion ISendModbusPduDeviceAction
    }
}
