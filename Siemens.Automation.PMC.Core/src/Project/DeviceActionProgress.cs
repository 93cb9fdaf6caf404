/*
 * Carries no state or behavior beyond a public parameterless constructor.
 */
using Siemens.Automation.PMC.Core.Logging;

namespace Siemens.Automation.PMC.Core.Project {
  public class DeviceActionProgress {
    public DeviceActionProgress() {
    }
  }
}
