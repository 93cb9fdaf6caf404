using System.Threading.Tasks;
using Siemens.Automation.PMC.Core.Com;

namespace Siemens.Automation.PMC.Com.Modbus
{
    public interface IModbusTcpGatewayComInterface
    {
        Task<ICommunication> GetAsync(IDeviceAddress slaveAddress);
    }
}
