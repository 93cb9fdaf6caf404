/*
 * Setup for blinking mode, given a token that ends the blinking.
 */
using System.Threading;

namespace Siemens.Automation.PMC.Core.Com {
  public interface ISetBlinkingModeDeviceActionInit : IDeviceActionInit {
    CancellationToken StopBlinkingToken { set; }
  }
}
