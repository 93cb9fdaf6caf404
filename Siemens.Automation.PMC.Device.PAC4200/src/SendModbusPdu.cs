/*
 * Sends a raw Modbus PDU, set beforehand through the init interface, through the device's Modbus
 * gateway feature to the device's port address, and keeps the reply PDU for reading through the
 * action interface. ExecuteAsync awaits the exchange under the context's cancellation token before
 * it lets the queue continue.
 */
using System;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Com.Modbus;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Logging;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Device.PAC4200 {
    [DeviceAction("SendModbusPdu")]
    public class SendModbusPdu : PAC4200DeviceAction, ISendModbusPduDeviceAction, ISendModbusPduDeviceActionInit {
        #region Private definitions
        private static readonly ILog _logger = Log.GetLogger(typeof(SendModbusPdu));
        private byte[] _sendPdu;
        /// <summary>
        /// Stays null until an exchange has completed.
        /// </summary>
        private byte[] _receivedPdu;
        #endregion

        #region Construction and Destruction
        public SendModbusPdu(IDeviceActionEnvironment environment) : base(environment) { }
        #endregion
        
        protected override async Task ExecuteAsync(DeviceActionContext context) {
            ICommunicationFeatureModbusGateway modbusGatewayFeature = await context.GetFeatureAsync<ICommunicationFeatureModbusGateway>().ConfigureAwait(false);
            var port = await context.Device.GetComInterfaceAsync().ConfigureAwait(false);
            byte[] receivedPdu = await modbusGatewayFeature.SendPduAsync(context.Communication, port.DeviceAddress, _sendPdu, context.CancellationToken).ConfigureAwait(false);
            // Stored only after a successful exchange; if SendPduAsync throws, the earlier value
            // remains and Continue is not reached.
            _receivedPdu = receivedPdu;
            context.Queue.Continue();
        }

        #region ISendModbusPduDeviceActionInit
        byte[] ISendModbusPduDeviceActionInit.SendPdu {
            set {
                _sendPdu = value;
            }
        }
        #endregion

        #region ISendModbusPduDeviceAction
        byte[] ISendModbusPduDeviceAction.ReceivedPdu {
            get {
                return _receivedPdu;
            }
        }
        #endregion
    }
}
