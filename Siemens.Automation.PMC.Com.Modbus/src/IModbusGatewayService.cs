using System;
using System.Threading;
using System.Threading.Tasks;

namespace Siemens.Automation.PMC.Com.Modbus
{
    public interface IModbusGatewayService
        : IDisposable
    {
        Task ConnectAsync(IModbusGatewayServiceParameter parameter, CancellationToken token);
        Task DisconnectAsync(params int[] interfaceIds);
    }
}
