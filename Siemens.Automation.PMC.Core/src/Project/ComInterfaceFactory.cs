/*
 * Creates communication interfaces from registered factory delegates, keyed either by device type
 * id or by type id plus device interface id, and returns null when no delegate is registered for
 * the key.
 */
using System;
using Siemens.Automation.PMC.Core.Com;

namespace Siemens.Automation.PMC.Core.Project
{        
    public class ComInterfaceFactory : IComInterfaceFactory
    {
        private readonly IKeyed<TypeId, Func<IComInterfaceDataProvider, IComInterface>> _comInterfaceFactoryByTypeId;
        private readonly IKeyed<Tuple<TypeId, DeviceInterfaceId>, Func<IComInterfaceDataProvider, IComInterface>> _comInterfaceFactoryByTypeIdAndDeviceInterfaceId;
        
        public ComInterfaceFactory(
            IKeyed<TypeId, Func<IComInterfaceDataProvider, IComInterface>> comInterfaceFactoryByTypeId,
            IKeyed<Tuple<TypeId, DeviceInterfaceId>, Func<IComInterfaceDataProvider, IComInterface>> comInterfaceFactoryByTypeIdAndDeviceInterfaceId)
        {
            _comInterfaceFactoryByTypeId = comInterfaceFactoryByTypeId;
            _comInterfaceFactoryByTypeIdAndDeviceInterfaceId = comInterfaceFactoryByTypeIdAndDeviceInterfaceId;
        }

        IComInterface IComInterfaceFactory.Create(TypeId typeId, IComInterfaceDataProvider provider)
        {
            return _comInterfaceFactoryByTypeId.TryGetValue(typeId, out var func) ? func(provider) : null;
        }

        IComInterface IComInterfaceFactory.Create(TypeId typeId, DeviceInterfaceId deviceInterfaceId, IComInterfaceDataProvider provider)
        {
            // An empty device interface id means the type-only table is used instead.
            if (deviceInterfaceId == DeviceInterfaceId.Empty)
                return ((IComInterfaceFactory) this).Create(typeId, provider);

            // A non-empty id uses only the pair table: if (type, interface) has no entry the
            // result is null, even when a type-only entry exists.
            return _comInterfaceFactoryByTypeIdAndDeviceInterfaceId.TryGetValue(Tuple.Create(typeId, deviceInterfaceId), out var func) ? func(provider) : null;
        }
    }
}
