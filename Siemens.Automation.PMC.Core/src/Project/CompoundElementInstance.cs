/*
 * Exposes one element of a compound register block as an editable property, a data-point address,
 * a value context and a value format. The constructor copies the item's limits, scale factor,
 * display format, defaults, read-only flag and active flag into this instance. The setters change
 * only those copies and never write to the item. Register-level addressing comes from the owning
 * compound, while the byte and bit position come from the element. The drop-down list and the
 * stored value are built lazily on first use and then cached.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.ParameterSet.TagExpressions;

namespace Siemens.Automation.PMC.Core.Project
{
    internal class CompoundElementInstance : ParameterSetItemInstance, ICompoundElement, IValueContext
    {
        private IParameterSetItemValue _value;
        private IDropDownList _dropDownList;
        private ExtremeValue _rawMinValue;
        private ExtremeValue _rawMaxValue;
        private float _scaleFactor;

        private CompoundElement CompoundElement => (CompoundElement)Item;

        /// <summary>
        /// Built on first use with this instance as its value context; the same list is returned
        /// through ICompoundElement, IValueContext and IValueFormat.
        /// </summary>
        private IDropDownList DropDownList => _dropDownList ?? (_dropDownList = DropDownListInstance.Create(this, Instances));

        internal CompoundElementInstance(IParameterSetItemInstances instances, CompoundElement item)
            : base(instances, item)
        {
            // Raw limits are kept apart from their expressions, and the MinValue and MaxValue
            // getters combine the two on every read; explicit interface members can only be set
            // through casts, hence the casts that follow.
            _rawMinValue = item.MinValue;
            _rawMaxValue = item.MaxValue;
            _scaleFactor = item.ScaleFactor;
            ((IValueFormat)this).DisplayFormat = item.DisplayFormat;
            ((IProperty)this).Default = item.Default;
            ((IProperty)this).DefaultExpression = item.DefaultExpression;
            ((IProperty)this).MinValueExpression = item.MinValueExpression;
            ((IProperty)this).MaxValueExpression = item.MaxValueExpression;
            ((IProperty)this).ReadOnly = item.ReadOnly;
            ((ICompoundElement)this).Active = item.Active;
        }

        /// <summary>
        /// Finds the owning compound instance by name; if the item or its compound is missing, null
        /// is passed to Get. CompoundInstance.GetElements matches elements by reference against
        /// this result.
        /// </summary>
        ICompound ICompoundElement.Compound => Instances.Get<ICompound>(CompoundElement?.Compound?.Name);
        bool ICompoundElement.Active { get; set; }

        /// <summary>
        /// Shares storage with IProperty.Default; a change made before Value is first read becomes
        /// the initial default of the created value.
        /// </summary>
        string ICompoundElement.Default
        {
            get => ((IProperty)this).Default;
            set => ((IProperty)this).Default = value;
        }

        string ICompoundElement.Name => CompoundElement.Name;

        IDropDownList ICompoundElement.DropDownList => DropDownList;

        /// <summary>
        /// Keeps only those items this instance enumerates that implement IPropertyByte.
        /// </summary>
        IEnumerable<IPollable> IPollable.GetDependantPollables() =>
            this.OfType<IPropertyByte>();

        string IDataPointAddress.Name => CompoundElement.Name;

        IReadOnlyCollection<string> IDataPointAddress.UniformNames => CompoundElement.UniformNames;

        int IDataPointAddress.SourceId => CompoundElement.SourceId;
        /// <summary>
        /// Category, register address, register count, selector and function codes all come from
        /// the parent compound, so the elements of one compound share one register block. These
        /// getters throw NullReferenceException when the element has no compound.
        /// </summary>
        string IDataPointAddress.Category => CompoundElement.Compound.RegisterCategory;

        ushort IDataPointAddress.RegisterAddress => CompoundElement.Compound.RegisterAddress;

        ushort IDataPointAddress.RegisterCount => CompoundElement.Compound.RegisterCount;

        ushort IDataPointAddress.SelectorAddress => CompoundElement.Compound.SelectorAddress;

        ushort IDataPointAddress.SelectorId => CompoundElement.Compound.SelectorId;

        /// <summary>
        /// The position inside the compound's register block is specific to each element.
        /// </summary>
        ushort IDataPointAddress.ByteOffset => CompoundElement.ByteOffset;

        ushort IDataPointAddress.ByteCount => CompoundElement.ByteCount;

        ushort IDataPointAddress.BitOffset => CompoundElement.BitOffset;

        ushort IDataPointAddress.BitCount => CompoundElement.BitCount;

        uint IDataPointAddress.GroupMask => CompoundElement.GroupMask;

        FunctionCode IDataPointAddress.SupportedFunctionCode => CompoundElement.Compound.SupportedFunctionCodes;

        async Task<IDeviceAddress> IDataPointAddress.GetDeviceAddressAsync()
            => (await ((IDevice)Instances.Container).GetComInterfaceAsync().ConfigureAwait(false)).DeviceAddress;

        string IProperty.ConformanceExpression => CompoundElement.ConformanceExpression;
        string IProperty.Default { get; set; }
        string IProperty.DefaultExpression { get; set; }

        ExtremeValue IProperty.MinValue
        {
            // GetExtremeValue combines the raw limit with the current MinValueExpression on each
            // read; the setter replaces only the raw limit and leaves the expression as it is.
            get => GetExtremeValue(_rawMinValue, ((IProperty)this).MinValueExpression);
            set
            {
                _rawMinValue = value;
            }
        }

        string IProperty.MinValueExpression { get; set; }

        ExtremeValue IProperty.MaxValue
        {
            get => GetExtremeValue(_rawMaxValue, ((IProperty)this).MaxValueExpression);
            set
            {
                _rawMaxValue = value;
            }
        }

        string IProperty.MaxValueExpression { get; set; }
        bool IProperty.ReadOnly { get; set; }
        string[] IProperty.ReadOnlyTags => CompoundElement.ReadOnlyTags;
        TagExpression IProperty.ReadOnlyTagExpression => CompoundElement.ReadOnlyTagExpression;

        /// <summary>
        /// The value is created lazily from the instance Default, which may have been changed.
        /// </summary>
        IParameterSetItemValue IStorageItem.Value => _value ?? (_value = new ParameterSetItemValueInstance(this, ((IProperty)this).Default));

        /// <summary>
        /// The owning container acts as the project item for value formatting and verification.
        /// </summary>
        IProjectItem IValueContext.ProjectItem => Instances.Container;

        string IValueContext.Name => CompoundElement.Name;

        string IValueContext.Default => ((IProperty)this).Default;

        IDropDownList IValueContext.DropDownList => DropDownList;

        ValueFormat IValueContext.ValueFormat => CompoundElement.ValueFormat;

        DisplayFormat IValueFormat.DisplayFormat { get; set; }
        IDropDownList IValueFormat.DropDownList => DropDownList;

        float IValueFormat.ScaleFactor
        {
            get => _scaleFactor;
            set
            {
                _scaleFactor = value;
            }
        }

        string IValueFormat.Unit => CompoundElement.Unit;

        ValueFormat IValueFormat.ValueFormat => CompoundElement.ValueFormat;

        bool IValueFormat.VerifyValue(object value, ChannelValue channelValue, System.Globalization.CultureInfo culture)
        {
            // Passes the container's IValueVerifier service, the value, this format and the
            // channel value to ValueFormatter.
            return ValueFormatter.VerifyValue(Instances.Container.GetService<IValueVerifier>(), value, this, channelValue);
        }
    }
}
