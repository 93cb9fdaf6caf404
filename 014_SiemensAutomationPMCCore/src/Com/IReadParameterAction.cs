namespace Siemens.Automation.PMC.Core.Com {
  /// <summary>
  /// A device action that reads parameters (the ReadAllParameters/ReadParameters actions).
  /// </summary>
  public interface IReadParameterAction : IDeviceAction {
  }
}
