/*
 * Creates action setups by type and command name, and Exists can check for one first.
 */
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Core.Com {
  public interface IDeviceActionFactory {
    IDeviceActionInit Create(TypeId typeId, string commandName);
    bool Exists(TypeId typeId, string commandName);
  }
}
