/*
 * Device action setup that also takes a pin, given as an unsigned integer.
 */
namespace Siemens.Automation.PMC.Core.Com {
  public interface IChangePinInit : IDeviceActionInit {
    void SetPin(uint pin);
  }
}
