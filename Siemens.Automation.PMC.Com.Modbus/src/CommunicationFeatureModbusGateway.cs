/*
 * Sends a caller-built Modbus PDU to a device through the communication's Modbus service and
 * returns the reply bytes. The PDU is neither built nor checked here.
 */
using System.Threading;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Com.Modbus
{
    public class CommunicationFeatureModbusGateway : ICommunicationFeatureModbusGateway
    {
        private readonly IDevice _device;

        public CommunicationFeatureModbusGateway(IDevice device) => _device = device;

        /// <summary>
        /// Explicit interface member; the pdu array is passed on as given and the Modbus service's
        /// byte reply is returned directly.
        /// </summary>
        async Task<byte[]> ICommunicationFeatureModbusGateway.SendPduAsync(ICommunication communication, IDeviceAddress deviceAddress, byte[] pdu, CancellationToken token)
        {
            return await GetCommunication(communication).SendPduAsync(deviceAddress.ToModbusAddress(), pdu, token).ConfigureAwait(false);
        }

        /// <summary>
        /// Same lookup as in CommunicationFeatureFile: throws NotSupportedException when the
        /// communication has no Modbus service.
        /// </summary>
        private static ICommunicationModbus GetCommunication(ICommunication communication)
        {
            if (!(communication.GetService<ICommunicationModbus>() is ICommunicationModbus modbus)) { throw new System.NotSupportedException("Modbus communication channel is not supported!"); }

            return modbus;
        }
    }
}
