/*
 * Device action setup that also takes a new name for the device.
 */
namespace Siemens.Automation.PMC.Core.Com {
  public interface IChangeNameInit : IDeviceActionInit {
    void SetName(string name);
  }
}
