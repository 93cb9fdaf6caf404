/*
 * Declares updating all project parameters, with success reported as a bool, and writing one
 * parameter value through a communication device for a splx device.
 */
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Project;
using System.Threading.Tasks;

namespace Siemens.Automation.PMC
{
    public interface IUpdateProjectParameters
    {
        Task<bool> UpdateParametersAsync();
        Task UpdateParameter(IDevice communicationDevice, IParameterSetItem parameterSetItem, string value, IDevice splxDevice);
    }
}
