/*
 * Represents a data point whose value is computed from other data points named by the
 * ComputedDataPoint item. It has no device register of its own, so its source id is -1 and its
 * address fields are zero or fixed constants. Its tag expression merges the tags of the item and
 * of every source. Its dependant pollables are the sources together with their own dependants, so
 * polling it pulls in everything it reads from. Formatting and verification go through a lazily
 * built drop-down list and the container's IValueVerifier service.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet;
using TagExpression = Siemens.Automation.PMC.Core.ParameterSet.TagExpressions.TagExpression;

namespace Siemens.Automation.PMC.Core.Project
{
    internal class ComputedDataPointInstance : ParameterSetItemInstance, IComputedDataPoint, IValueContext
    {
        private TagExpression _tagExpression;

        /// <summary>
        /// Built on first access and cached, so later changes to the sources' tags are not
        /// reflected.
        /// </summary>
        protected override TagExpression TagExpression
            => _tagExpression ?? (_tagExpression = CreateTagExpression());

        private TagExpression CreateTagExpression()
        {
            var parameterSet = ComputedDataPoint.ParameterSet;

            // The own item comes first, followed by each source name looked up in the channel
            // tree, with the property tree as fallback.
            var items = new[] { Item }
                .Concat(
                    ComputedDataPoint.DataPointNames.Select(
                        x => (ParameterSetItem)parameterSet.ChannelTree.Get(x)
                             ?? parameterSet.PropertyTree.Get(x)))
                .ToArray();

            // Takes the plain tags of all items, drops empty ones, removes duplicates and joins
            // them with ||. Own tags A plus source tags B and A give A || B.
            string tagExpression = items
                .SelectMany(x => x.Tags)
                .Where(x => x.IsNotNullOrEmpty())
                .Distinct()
                .ToString(" || ");
            // Wraps each non-empty full tag expression in parentheses and joins them with ||.
            string fullTagExpression = items
                .Select(x => x.TagExpression)
                .Where(x => x?.IsNotEmpty ?? false)
                .Distinct()
                .Select(x => $"({x.Expression})")
                .ToString(" || ");

            var retVal = new TagExpression { Expression = tagExpression ?? "" };
            // With plain tags A || B and a source expression X && Y, the result is A || B || ((X
            // && Y)); with no plain tags it is just (X && Y).
            if (fullTagExpression.IsNotNullOrEmpty())
            {
                if (retVal.Expression.IsNullOrEmpty())
                    retVal.Expression = fullTagExpression ?? "";
                else
                    retVal.Expression += $" || ({fullTagExpression})";
            }

            return retVal;
        }

        private ComputedDataPoint ComputedDataPoint => (ComputedDataPoint)Item;

        private IDropDownList _dropDownList;

        private IDropDownList DropDownList => _dropDownList ?? (_dropDownList = DropDownListInstance.Create(this, Instances));

        internal ComputedDataPointInstance(
            IParameterSetItemInstances instances,
            ComputedDataPoint item)
            : base(instances, item)
        {
            ((IValueFormat)this).DisplayFormat = item.DisplayFormat;
        }

        /// <summary>
        /// Flattens dependencies depth first: each source, then its own dependants, recursively.
        /// Sources A and B, where B depends on D, give A, B, D. Nothing is cached, so each call
        /// rebuilds the list.
        /// </summary>
        IEnumerable<IPollable> IPollable.GetDependantPollables() =>
            ComputedDataPoint.DataPointNames
                             .Select(x => Instances.Container.DataPoints.Get<IPollable>(x))
                             .SelectMany(x => new[] { x }.Concat(x.GetDependantPollables())).ToArray();

        ExtremeValue IChannel.MinValue { get; set; }
        ExtremeValue IChannel.MaxValue { get; set; }
        HashSet<int> IChannel.SupportedConnectionTypes => SupportedConnectionTypesFactory.Empty;
        string IDataPoint.Name => Item.Name;
        string IDataPoint.Mnemonic => Item.Name;
        bool IDataPoint.Active { get; set; }
        /// <summary>
        /// Receiving is always possible; sending is a settable flag, and Mnemonic is simply the
        /// item name.
        /// </summary>
        bool IDataPoint.CanReceive => true;
        bool IDataPoint.CanSend { get; set; }
        string IDataPointAddress.Name => Item.Name;

        IReadOnlyCollection<string> IDataPointAddress.UniformNames => ComputedDataPoint.UniformNames;

        /// <summary>
        /// No register of its own: source id -1, zero register range and selector, and the same
        /// fixed byte and bit values as a command.
        /// </summary>
        int IDataPointAddress.SourceId => -1;
        string IDataPointAddress.Category => "";

        ushort IDataPointAddress.RegisterAddress => 0;

        ushort IDataPointAddress.RegisterCount => 0;

        ushort IDataPointAddress.SelectorAddress => 0;

        ushort IDataPointAddress.SelectorId => 0;
        ushort IDataPointAddress.ByteOffset => 0;
        ushort IDataPointAddress.ByteCount => ushort.MaxValue;
        ushort IDataPointAddress.BitOffset => ushort.MaxValue;
        ushort IDataPointAddress.BitCount => 0;
        uint IDataPointAddress.GroupMask => 0;
        FunctionCode IDataPointAddress.SupportedFunctionCode => FunctionCode.Undefined;

        /// <summary>
        /// Requires the container to be an IDevice; otherwise the cast throws InvalidCastException.
        /// </summary>
        async Task<IDeviceAddress> IDataPointAddress.GetDeviceAddressAsync()
            => (await ((IDevice)Instances.Container).GetComInterfaceAsync().ConfigureAwait(false)).DeviceAddress;

        DisplayFormat IValueFormat.DisplayFormat { get; set; }
        IDropDownList IValueFormat.DropDownList => DropDownList;
        /// <summary>
        /// Scale is fixed at 1, and any value assigned is discarded.
        /// </summary>
        float IValueFormat.ScaleFactor { get => 1; set { } }
        string IValueFormat.Unit => ComputedDataPoint.Unit;
        ValueFormat IValueFormat.ValueFormat => ComputedDataPoint.ValueFormat;

        bool IValueFormat.VerifyValue(object value, ChannelValue channelValue, System.Globalization.CultureInfo culture)
        {
            return ValueFormatter.VerifyValue(Instances.Container.GetService<IValueVerifier>(),
                                              value,
                                              this,
                                              channelValue);
        }

        IList<string> IComputedDataPoint.SourceDataPointNames => ComputedDataPoint.DataPointNames;

        // IValueContext

        IProjectItem IValueContext.ProjectItem => Instances.Container;
        string IValueContext.Name => Item.Name;
        string IValueContext.Default => "";
        IDropDownList IValueContext.DropDownList => DropDownList;
        ValueFormat IValueContext.ValueFormat => ComputedDataPoint.ValueFormat;
    }
}
