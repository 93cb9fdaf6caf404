/*
 * Yields a flag and a uint passkey; a false flag aborts TD400DeviceAction validation.
 */
using System.Threading.Tasks;

namespace Siemens.Automation.PMC.Device.TD400
{
    public interface IPasswordCheckFeedback
    {
        Task<(bool, uint)> UserFeedback();
    }
}
