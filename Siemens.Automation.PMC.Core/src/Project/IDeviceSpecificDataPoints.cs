/*
 * Takes the owning device through Init and returns its connection-type property asynchronously.
 */
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core.ParameterSet;

namespace Siemens.Automation.PMC.Core.Project
{
    public interface IDeviceSpecificDataPoints
    {
        void Init(IDevice owner);
        Task<IProperty> GetConnectionTypeAsync();
    }
}
