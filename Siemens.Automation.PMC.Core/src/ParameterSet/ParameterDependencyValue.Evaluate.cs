using System;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;

namespace Siemens.Automation.PMC.Core.ParameterSet
{
    internal partial class ParameterDependencyValue
    {
        /// <summary>
        /// Sets the item's value from the first source attribute present, when the condition and
        /// every range attribute hold. Always reports true; the effect is the changed value.
        /// </summary>
        internal override async Task<bool> EvaluateAsync(IParameterSetContainerParameterDependenciesFacade device)
        {
            if (!await If.EvaluateAsync(device).ConfigureAwait(false))
            {
                return true;
            }
            var itemProperty = await device.GetParameterSetItemAsync<IProperty>(Item.Name).ConfigureAwait(false);

            // Range attributes name another parameter; the rule applies only when the item's own
            // value compares as stated against that parameter's value, e.g. smallerThan="Low" with
            // valueOf="Low" raises the value to Low.
            if (GreaterThan.IsNotNullOrEmpty() && !(itemProperty.Value.ToFloat() > await GetFloatAsync(device, GreaterThan).ConfigureAwait(false)))
            {
                return true;
            }
            if (GreaterOrEqualTo.IsNotNullOrEmpty() && !(itemProperty.Value.ToFloat() >= await GetFloatAsync(device, GreaterOrEqualTo).ConfigureAwait(false)))
            {
                return true;
            }
            if (SmallerThan.IsNotNullOrEmpty() && !(itemProperty.Value.ToFloat() < await GetFloatAsync(device, SmallerThan).ConfigureAwait(false)))
            {
                return true;
            }
            if (SmallerOrEqualTo.IsNotNullOrEmpty() && !(itemProperty.Value.ToFloat() <= await GetFloatAsync(device, SmallerOrEqualTo).ConfigureAwait(false)))
            {
                return true;
            }

            if (DropDownName.IsNotNullOrEmpty())
            {
                itemProperty.Value.SetDropDownValue(DropDownName);
            }
            else if (DropDownNameNot.IsNotNullOrEmpty() || DropDownNameNotLast.IsNotNullOrEmpty())
            {
                // Moves the value off the named entry, to the first (or, for NotLast, the last)
                // other visible entry; any other value is left as it is.
                var excluded = itemProperty.DropDownList.GetItemByName(DropDownNameNot.IsNotNullOrEmpty() ? DropDownNameNot : DropDownNameNotLast);
                if (excluded != null && excluded.ValueMember == itemProperty.Value.ToStorageString())
                {
                    var others = (await itemProperty.DropDownList.GetVisibleItemsAsync().ConfigureAwait(false)).Where(x => x != excluded);
                    var other = DropDownNameNot.IsNotNullOrEmpty() ? others.FirstOrDefault() : others.LastOrDefault();
                    if (other != null)
                    {
                        itemProperty.Value.SetValue(other.ValueMember, false);
                    }
                }
            }
            else if (DropDownNamePattern.IsNotNullOrEmpty())
            {
                // A pattern that matches no visible entry leaves the value unchanged.
                var entry = await itemProperty.DropDownList.GetVisibleItemByNamePatternAsync(DropDownNamePattern).ConfigureAwait(false);
                if (entry != null)
                {
                    itemProperty.Value.SetValue(entry.ValueMember, false);
                }
            }
            else if (UnitOfChannelSourceId.IsNotNullOrEmpty())
            {
                // The named parameter holds a channel's source id; the value becomes that
                // channel's unit. No channel found for the id leaves the value unchanged.
                var channelSource = await device.GetParameterSetItemAsync<IProperty>(UnitOfChannelSourceId).ConfigureAwait(false);
                var channel = await device.GetChannelAsync(channelSource.Value.ToInt()).ConfigureAwait(false);
                if (channel != null)
                {
                    itemProperty.Value.SetValue(channel.Unit, false);
                }
            }
            else if (ValueOf.IsNotNullOrEmpty())
            {
                var source = await device.GetParameterSetItemAsync<IProperty>(ValueOf).ConfigureAwait(false);
                itemProperty.Value.SetValue(source.Value, false);
            }
            else if (Numeric.IsNotNullOrEmpty())
            {
                itemProperty.Value.SetValue(double.Parse(Numeric, CultureInfo.InvariantCulture), false);
            }
            else if (Binary.IsNotNullOrEmpty())
            {
                // Binary digits, e.g. "1010" gives 10.
                itemProperty.Value.SetValue(Convert.ToUInt32(Binary, 2), false);
            }
            else if (Concat != null)
            {
                itemProperty.Value.SetValue(await Concat.EvaluateReturnAsync(device).ConfigureAwait(false), false);
            }
            else if (SetDefault)
            {
                await itemProperty.Value.SetDefaultAsync().ConfigureAwait(false);
            }
            return true;
        }

        private static async Task<float> GetFloatAsync(IParameterSetContainerParameterDependenciesFacade device, string name)
        {
            var property = await device.GetParameterSetItemAsync<IProperty>(name).ConfigureAwait(false);
            return property.Value.ToFloat();
        }
    }
}
