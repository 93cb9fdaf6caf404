/*
 * Creates communication features for a device from factory functions keyed by protocol, type id
 * and requested feature type, with a second table that adds the device interface. Get tries three
 * keys from most to least specific and uses the first function it finds.
 */
using System;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Core.Com
{
    public class CommunicationFeatureFactory : ICommunicationFeatureFactory
    {
        private readonly IKeyed<Tuple<ProtocolId, TypeId, Type>, Func<IDevice, ICommunicationFeature>> _featureFactory;
        private readonly IKeyed<Tuple<ProtocolId, TypeId, DeviceInterfaceId, Type>, Func<IDevice, ICommunicationFeature>> _featureFactoryDeviceInterfaceId;

        public CommunicationFeatureFactory(
            IKeyed<Tuple<ProtocolId, TypeId, Type>, Func<IDevice, ICommunicationFeature>> featureFactory,
            IKeyed<Tuple<ProtocolId, TypeId, DeviceInterfaceId, Type>, Func<IDevice, ICommunicationFeature>> featureFactoryDeviceInterfaceId)
        {
            _featureFactory = featureFactory;
            _featureFactoryDeviceInterfaceId = featureFactoryDeviceInterfaceId;
        }

        T ICommunicationFeatureFactory.Get<T>(ProtocolId protocolId, TypeId typeId, DeviceInterfaceId deviceInterfaceId, IDevice device)
        {
            // First try includes the device interface; when TryGetValue finds nothing, func stays
            // null and the next, less specific key is tried.
            _featureFactoryDeviceInterfaceId.TryGetValue(new Tuple<ProtocolId, TypeId, DeviceInterfaceId, Type>(protocolId, typeId, deviceInterfaceId, typeof(T)), out var func);
            if (func == null)
            {
                // Second try: protocol, type id and feature type without the device interface.
                _featureFactory.TryGetValue(new Tuple<ProtocolId, TypeId, Type>(protocolId, typeId, typeof(T)), out func);
            }
            if (func == null)
            {
                // Last try: the protocol's entry registered under TypeId.Empty.
                _featureFactory.TryGetValue(new Tuple<ProtocolId, TypeId, Type>(protocolId, TypeId.Empty, typeof(T)), out func);
            }
            // Null when no key matched or when the created feature is not a T.
            return func?.Invoke(device) as T;
        }
    }
}
