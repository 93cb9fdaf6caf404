/*
 * Finds the minimum and maximum companion items of a parameter set item by adding a fixed suffix
 * to its name and looking up the result among that item's instances. The Has methods reuse these
 * lookups. The Is methods classify an item by its own name. A channel's min/max pair is returned
 * straight from the channel as an already completed task, with no device access.
 */
namespace Siemens.Automation.PMC.Device.Sentron3WA.ParameterSet
{
    using Siemens.Automation.PMC.Core.ParameterSet;
    using System.Threading.Tasks;

    public class MinMaxValueHandler : IMinMaxValueHandler
    {
        /// <summary>
        /// The suffix is appended, not substituted: an item named "Voltage" has its minimum item
        /// under "Voltage_MINTS" and its maximum under "Voltage_MAXTS".
        /// </summary>
        private const string MinSuffix = "_MINTS";
        private const string MaxSuffix = "_MAXTS";

        Task<(ExtremeValue minValue, ExtremeValue maxValue)> IMinMaxValueHandler.GetMinMaxValueAsync(IChannel item)
        {
            return Task.FromResult((item.MinValue, item.MaxValue));
        }

        IParameterSetItem IMinMaxValueHandler.GetMinValueItem(IParameterSetItem item)
        {
            string name = item.Name + MinSuffix;
            return item.Instances.Get<IParameterSetItem>(name);
        }

        IParameterSetItem IMinMaxValueHandler.GetMaxValueItem(IParameterSetItem item)
        {
            string name = item.Name + MaxSuffix;
            return item.Instances.Get<IParameterSetItem>(name);
        }

        bool IMinMaxValueHandler.HasMinValueItem(IParameterSetItem item)
        {
            // The cast is required because the lookups are explicit interface members and can't be
            // called on this directly. The result is true only when the lookup returns a non-null
            // item.
            return ((IMinMaxValueHandler)this).GetMinValueItem(item) != null;
        }

        bool IMinMaxValueHandler.HasMaxValueItem(IParameterSetItem item)
        {
            return ((IMinMaxValueHandler)this).GetMaxValueItem(item) != null;
        }

        bool IMinMaxValueHandler.IsMinValueItem(ParameterSetItem item)
        {
            // Contains matches the suffix anywhere in the name, not only at its end, and the item
            // must also be found under its own name in its parameter set's channel tree.
            return item.Name.Contains(MinSuffix) && item.ParameterSet.ChannelTree.Get<ParameterSetItem>(item.Name) != null;
        }

        bool IMinMaxValueHandler.IsMaxValueItem(ParameterSetItem item)
        {
            return item.Name.Contains(MaxSuffix) && item.ParameterSet.ChannelTree.Get<ParameterSetItem>(item.Name) != null;
        }
    }
}
