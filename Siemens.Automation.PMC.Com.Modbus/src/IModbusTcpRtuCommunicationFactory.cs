using System.Net;
using Siemens.Automation.PMC.Core.Com;

namespace Siemens.Automation.PMC.Com.Modbus
{
    public interface IModbusTcpRtuCommunicationFactory
    {
        /// <summary>
        /// Creates the gateway communication.
        /// </summary>
        /// <param name="ipAddress">The ip address.</param>
        /// <param name="port">The port.</param>
        /// <param name="configuration">The configuration.</param>
        ICommunication Create(IPAddress ipAddress, TcpPort port, ICommunicationClientConfiguration configuration);
    }
}
