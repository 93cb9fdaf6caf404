/*
 * Sends a raw Modbus PDU through the device's Modbus gateway feature and keeps the reply. A caller
 * sets the request bytes through ISendModbusPduDeviceActionInit.SendPdu before execution.
 * ExecuteAsync sends them to the com interface's device address, using the context's communication
 * and cancellation token. It then stores the reply for ISendModbusPduDeviceAction.ReceivedPdu and
 * continues the queue.
 */
using System.Threading.Tasks;

using Newtonsoft.Json.Linq;

using Siemens.Automation.PMC.Com.Modbus;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Core.ParameterSet;

namespace Siemens.Automation.PMC.Device.PAC3200
{
    /// <summary>
    /// Represents SendModbusPdu device action.
    /// </summary>
    [DeviceAction(DeviceActionName.SendModbusPdu)]
    public class SendModbusPdu : PAC3200DeviceAction, ISendModbusPduDeviceAction, ISendModbusPduDeviceActionInit
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceAction"/> class.
        /// </summary>
        /// <param name="environment">The device action environment.</param>
        public SendModbusPdu(IDeviceActionEnvironment environment)
            : base(environment)
        { }

        /// <summary>
        /// Executes the device action asynchronously.
        /// </summary>
        /// <param name="context"></param>
        /// <returns>Awaitable task.</returns>
        protected override async Task ExecuteAsync(DeviceActionContext context)
        {
            var modbusGatewayFeature = await context.GetFeatureAsync<ICommunicationFeatureModbusGateway>().ConfigureAwait(false);
            var comInterface = await context.Device.GetComInterfaceAsync().ConfigureAwait(false);
            // If the send throws, the exception propagates, so _receivedPdu keeps its previous
            // value and Continue is not reached.
            var receivedPdu = await modbusGatewayFeature.SendPduAsync(context.Communication, comInterface.DeviceAddress, _sendPdu, context.CancellationToken).ConfigureAwait(false);
            _receivedPdu = receivedPdu;
            context.Queue.Continue();
        }

        #region ISendModbusPduDeviceAction
        byte[] ISendModbusPduDeviceActionInit.SendPdu { set => _sendPdu = value; }
        /// <summary>
        /// ReceivedPdu stays null until a send has completed.
        /// </summary>
        byte[]? ISendModbusPduDeviceAction.ReceivedPdu => _receivedPdu;
        private byte[]? _sendPdu;
        private byte[]? _receivedPdu;
        #endregion ISendModbusPduDeviceAction
    }
}
