using System.Collections.Generic;
using System.Net;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Com.Modbus
{
    public interface IModbusGatewayServiceParameter
    {
        /// <summary>
        /// Each endpoint carries its own connection count next to the global NumberOfConnections.
        /// </summary>
        IReadOnlyCollection<(IPAddress ipAddress, TcpPort port, int numberOfConnections)> EndPoints { get; }
        int NumberOfConnections { get; }
        /// <summary>
        /// Keys are Modbus device addresses.
        /// </summary>
        Dictionary<byte, IDevice> MappingTable { get; }
        bool IsConnectionFailed(IDevice device);
    }
}
