/*
 * Maps a pair of type id and command name to a device action initializer through the keyed
 * collection passed in. Create and Exists both build the key as a new Tuple, and Tuple's value
 * equality lets it match the stored key.
 */
using System;
using NodaTime;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Core.Com
{
    public class DeviceActionFactory : IDeviceActionFactory
    {
        private readonly IKeyed<Tuple<TypeId, string>, IDeviceActionInit> _deviceActionFactory;

        public DeviceActionFactory(IKeyed<Tuple<TypeId, string>, IDeviceActionInit> deviceActionFactory)
        {
            _deviceActionFactory = deviceActionFactory;
        }

        IDeviceActionInit IDeviceActionFactory.Create(TypeId typeId, string commandName)
        {
            return _deviceActionFactory.GetValue(Tuple.Create(typeId, commandName), null);
        }

        bool IDeviceActionFactory.Exists(TypeId typeId, string commandName)
        {
            // Exists checks the same key as Create but discards the found value.
            return _deviceActionFactory.TryGetValue(Tuple.Create(typeId, commandName), out _);
        }
    }
}
