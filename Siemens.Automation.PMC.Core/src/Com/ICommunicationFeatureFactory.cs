/*
 * Resolves a feature of type T from the protocol, type and interface ids, together with the
 * device.
 */
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Core.Com {
  public interface ICommunicationFeatureFactory {
    T Get<T>(ProtocolId protocolId, TypeId typeId, DeviceInterfaceId deviceInterfaceId, IDevice device) where T : class, ICommunicationFeature;
  }
}
