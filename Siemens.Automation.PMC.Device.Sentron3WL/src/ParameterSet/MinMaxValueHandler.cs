/*
 * Pairs a measured-value item with its minimum and maximum counterparts by rewriting the "/Value"
 * segment of its name. Minimum items may be named "/Min" or "/Lowest", maximum items "/Max" or
 * "/Greatest", and both spellings are tried. The Get and Has methods look counterparts up in
 * item.Instances. The Is methods work in reverse, rewriting a candidate's name back to "/Value"
 * and checking the parameter set's ChannelTree.
 */
#region Using

using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet;
using System.Threading.Tasks;

#endregion

namespace Siemens.Automation.PMC.Device.Sentron3WL.ParameterSet
{
    public class MinMaxValueHandler : IMinMaxValueHandler
    {
        Task<(ExtremeValue minValue, ExtremeValue maxValue)> IMinMaxValueHandler.GetMinMaxValueAsync(IChannel item)
        {
            // No lookup is needed because the channel carries both limits, so an already completed
            // task is returned.
            return Task.FromResult((item.MinValue, item.MaxValue));
        }

        IParameterSetItem? IMinMaxValueHandler.GetMinValueItem(IParameterSetItem item)
        {
            if (item is IDataPoint dataPoint)
            {
                // Example: "X/Value" is tried as "X/Min", then "X/Lowest", and the result is null
                // if neither exists. If the name has no "/Value", Replace leaves it unchanged, so
                // the item's own name is looked up.
                return item.Instances.Get<IParameterSetItem>(dataPoint.Name.Replace("/Value", "/Min"))
                    ?? item.Instances.Get<IParameterSetItem>(dataPoint.Name.Replace("/Value", "/Lowest"));
            }
            return null;
        }

        IParameterSetItem? IMinMaxValueHandler.GetMaxValueItem(IParameterSetItem item)
        {
            if (item is IDataPoint dataPoint)
            {
                // Same pattern as GetMinValueItem: "X/Value" becomes "X/Max" first, then
                // "X/Greatest".
                return item.Instances.Get<IParameterSetItem>(dataPoint.Name.Replace("/Value", "/Max"))
                    ?? item.Instances.Get<IParameterSetItem>(dataPoint.Name.Replace("/Value", "/Greatest"));
            }
            return null;
        }

        bool IMinMaxValueHandler.HasMinValueItem(IParameterSetItem item)
        {
            if (item is IDataPoint dataPoint)
            {
                // Unlike GetMinValueItem, a name without "/Value" returns false up front; the
                // order of the two lookups does not change the yes/no result.
                if (dataPoint.Name.Contains("/Value"))
                    return
                        (item.Instances.Get<IParameterSetItem>(dataPoint.Name.Replace("/Value", "/Lowest"))
                        ?? item.Instances.Get<IParameterSetItem>(dataPoint.Name.Replace("/Value", "/Min")))
                        != null;
            }
            return false;
        }

        bool IMinMaxValueHandler.HasMaxValueItem(IParameterSetItem item)
        {
            if (item is IDataPoint dataPoint)
            {
                if (dataPoint.Name.Contains("/Value"))
                    return
                        (item.Instances.Get<IParameterSetItem>(dataPoint.Name.Replace("/Value", "/Greatest"))
                        ?? item.Instances.Get<IParameterSetItem>(dataPoint.Name.Replace("/Value", "/Max")))
                        != null;
            }
            return false;
        }

        bool IMinMaxValueHandler.IsMinValueItem(ParameterSetItem item)
        {
            // Reverse mapping: "X/Lowest" or "X/Min" counts only if "X/Value" exists in the
            // ChannelTree; Contains matches the segment anywhere in the name.
            return
                (item.Name.Contains("/Lowest") && item.ParameterSet.ChannelTree.Get<ParameterSetItem>(item.Name.Replace("/Lowest", "/Value")) != null) ||
                (item.Name.Contains("/Min") && item.ParameterSet.ChannelTree.Get<ParameterSetItem>(item.Name.Replace("/Min", "/Value")) != null);
        }

        bool IMinMaxValueHandler.IsMaxValueItem(ParameterSetItem item)
        {
            return
                (item.Name.Contains("/Greatest") && item.ParameterSet.ChannelTree.Get<ParameterSetItem>(item.Name.Replace("/Greatest", "/Value")) != null) ||
                (item.Name.Contains("/Max") && item.ParameterSet.ChannelTree.Get<ParameterSetItem>(item.Name.Replace("/Max", "/Value")) != null);
        }
    }
}
