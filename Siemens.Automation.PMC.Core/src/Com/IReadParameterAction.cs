namespace Siemens.Automation.PMC.Core.Com {
  /// <summary>
  /// Marks the device actions that read parameters.
  /// </summary>
  public interface IReadParameterAction : IDeviceAction {
  }
}
