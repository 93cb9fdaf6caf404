/*
 * Setup contract for reading this device's message log, with a switch that limits reading to the
 * trip log.
 */
using Siemens.Automation.PMC.Core.Com;

namespace Siemens.Automation.PMC.Device.Sentron3VA
{
  public interface IReadMessageLogDeviceActionInitSentron3VA : IReadMessageLogDeviceActionInit, IDeviceActionInit
  {
    void SetOnlyTripLog();
  }
}
