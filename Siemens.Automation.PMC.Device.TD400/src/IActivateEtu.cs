/*
 * Action interface adding a DeactivateEtu call to device-action initialization.
 */
using Siemens.Automation.PMC.Core.Com;

namespace Siemens.Automation.PMC.Device.TD400
{
    public interface IActivateEtu : IDeviceActionInit
    {
        void DeactivateEtu();
    }
}
