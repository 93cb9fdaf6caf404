/*
 * Firmware update setup that takes the firmware as a stream.
 */
using System.IO;

namespace Siemens.Automation.PMC.Core.Com {
  public interface IUpdateFirmwareDeviceActionInit : IDeviceActionInit {
    Stream InputStream { set; }
  }
}
