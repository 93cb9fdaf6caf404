/*
 * Describes a connection failure by its device, a message and the previous state.
 */
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Core.Com {
  public interface IConnectionError {
    ConnectionState OldState { get; }
    IDevice Device { get; }
    string Message { get; }
  }
}
