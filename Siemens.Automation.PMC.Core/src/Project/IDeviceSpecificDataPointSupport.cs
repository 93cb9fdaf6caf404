/*
 * Takes the owning device through Init; IsSupportedAsync returns a nullable bool, so null is a
 * third answer beside true and false.
 */
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core.ParameterSet;

namespace Siemens.Automation.PMC.Core.Project
{
    public interface IDeviceSpecificDataPointSupport
    {
        void Init(IDevice owner);
        Task<bool?> IsSupportedAsync(IParameterSetItem item);
    }
}
