/*
 * A device address that may be empty, can be read as a given type with a fallback, and renders as
 * a string.
 */
namespace Siemens.Automation.PMC.Core.Com {
  public interface IDeviceAddress {
    bool HasValue { get; }
    T GetAs<T>(T defaultValue = default);
    string ToAddressString();
  }
}
