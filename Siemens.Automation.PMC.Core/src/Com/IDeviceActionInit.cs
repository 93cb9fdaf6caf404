/*
 * Common setup for every device action: write-only switches for cancel, error display, progress,
 * quiet mode and confirmation, plus validation flags. Parameters come either from a JSON payload
 * or from an object.
 */
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace Siemens.Automation.PMC.Core.Com {
  public interface IDeviceActionInit {
    bool IsCancelEnabled { set; }
    bool IsDisplayErrorEnabled { set; }
    bool IsProgressBarEnabled { set; }
    bool IsQuiet { set; }
    bool IsConfirmationEnabled { set; }

    /// <summary>
    /// Only these two validation switches can be read back; all the other switches are write-only.
    /// </summary>
    bool IsDeviceValidationEnabled { get; set; }
    bool IsPasswordValidationEnabled { get; set; }
    DeviceValidationFlags DeviceValidationFlags { set; }
    PasswordValidationFlags PasswordValidationFlags { set; }

    Task SetParametersAsync(JObject payload);
    Task SetParametersAsync(object parameter);
  }
}
