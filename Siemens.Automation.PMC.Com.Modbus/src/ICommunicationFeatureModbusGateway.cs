using System.Threading;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core.Com;

namespace Siemens.Automation.PMC.Com.Modbus
{
    public interface ICommunicationFeatureModbusGateway
        : ICommunicationFeature
    {
        /// <summary>
        /// Sends a raw PDU through the gateway to the given device and returns the reply PDU.
        /// </summary>
        Task<byte[]> SendPduAsync(ICommunication communication, IDeviceAddress deviceAddress, byte[] pdu, CancellationToken token);
    }
}
