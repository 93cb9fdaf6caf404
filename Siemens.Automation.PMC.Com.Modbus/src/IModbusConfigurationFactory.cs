using System.Threading.Tasks;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Com.Modbus
{
    public interface IModbusConfigurationFactory
    {
        Task<ICommunicationClientConfiguration> CreateGatewaySlavesConfigurationAsync(IDevice device, int baudRate);
    }
}
