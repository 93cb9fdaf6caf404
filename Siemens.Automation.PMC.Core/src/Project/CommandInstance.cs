/*
 * Presents a Command parameter-set item as a project command and as a data-point address. Name,
 * uniform names, function group, source id and register range are read from the wrapped item. The
 * selector, byte, bit and group fields are fixed constants, so the command is addressed by whole
 * registers only. The device address is looked up asynchronously from the owning container's
 * communication interface.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet;

namespace Siemens.Automation.PMC.Core.Project
{
    public class CommandInstance : ParameterSetItemInstance, ICommand
    {
        /// <summary>
        /// The item is cast on every access, so an item of another type throws InvalidCastException
        /// here.
        /// </summary>
        internal Command Command => (Command)Item;

        public CommandInstance(
            IParameterSetItemInstances instances,
            ParameterSetItem item)
            : base(instances, item)
        {
        }

        string IDataPointAddress.Name => Command.Name;
        IReadOnlyCollection<string> IDataPointAddress.UniformNames => Command.UniformNames;
        FunctionGroup ICommand.FunctionGroup => Command.FunctionGroup;
        int IDataPointAddress.SourceId => Command.SourceId;
        /// <summary>
        /// A command uses no category and no selector, so these are fixed values: byte count and
        /// bit offset are ushort.MaxValue, bit count is zero and the function code is Undefined.
        /// </summary>
        string IDataPointAddress.Category => "";
        ushort IDataPointAddress.RegisterAddress => Command.RegisterAddress;
        ushort IDataPointAddress.RegisterCount => Command.RegisterCount;
        ushort IDataPointAddress.SelectorAddress => 0;
        ushort IDataPointAddress.SelectorId => 0;
        ushort IDataPointAddress.ByteOffset => 0;
        ushort IDataPointAddress.ByteCount => ushort.MaxValue;
        ushort IDataPointAddress.BitOffset => ushort.MaxValue;
        ushort IDataPointAddress.BitCount => 0;
        uint IDataPointAddress.GroupMask => 0;
        FunctionCode IDataPointAddress.SupportedFunctionCode => FunctionCode.Undefined;
        /// <summary>
        /// Requires the instances' container to be an IDevice; otherwise the cast throws.
        /// </summary>
        async Task<IDeviceAddress> IDataPointAddress.GetDeviceAddressAsync() =>
            (await ((IDevice)Instances.Container).GetComInterfaceAsync().ConfigureAwait(false)).DeviceAddress;

        string ICommand.Name => Command.Name;
        IReadOnlyCollection<string> ICommand.UniformNames => Command.UniformNames;
        string ICommand.Parameter => Command.Parameter;
    }
}
