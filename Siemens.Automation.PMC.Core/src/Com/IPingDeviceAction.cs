/*
 * Ping result: a success flag, the type found, and a JSON payload.
 */
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Core.Com {
  public interface IPingDeviceAction : IDeviceAction, IContent {
    bool IsSuccess { get; }
    TypeId FoundType { get; }
  }
}
