/*
 * One identified step of a device action, executed with a DeviceActionContext.
 */
using System.Threading.Tasks;

namespace Siemens.Automation.PMC.Core.Com {
  public interface IDeviceActionPart {
    string Id { get; }
    Task ExecuteAsync(DeviceActionContext context);
  }
}
