/*
 * Chooses whether an address is taken from the current device or from its gateway device.
 */
using System.Xml.Serialization;
using Newtonsoft.Json;

namespace Siemens.Automation.PMC.Core.ParameterSet {
  public enum DeviceAddressSource {
    CurrentDevice,
    GatewayDevice,
  }
}
