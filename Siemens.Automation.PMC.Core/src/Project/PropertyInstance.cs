/*
 * Per-instance view of a Property definition. The constructor seeds instance-level default,
 * default expression, read-only flag and display format from the definition, which can then change
 * independently, while min, max, unit and value format stay tied to the definition. The value
 * object and the drop-down list are built lazily on first access and then reused.
 */
using System.Globalization;
using System.Reactive.Subjects;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.ParameterSet.TagExpressions;

namespace Siemens.Automation.PMC.Core.Project
{
    public class PropertyInstance : ParameterSetItemInstance, IProperty, IValueContext
    {
        private IParameterSetItemValue _value;
        private IDropDownList _dropDownList;

        private Property Property => (Property)Item;
        /// <summary>
        /// Built once and shared by the IValueContext and IValueFormat views.
        /// </summary>
        private IDropDownList DropDownList => _dropDownList ?? (_dropDownList = DropDownListInstance.Create(this, Instances));

        /// <summary>
        /// MinValue and MaxValue assignments here are discarded; their getters always read the
        /// definition.
        /// </summary>
        public PropertyInstance(IParameterSetItemInstances instances, Property item) : base(instances, item)
        {
            ((IValueFormat)this).DisplayFormat = item.DisplayFormat;
            ((IProperty)this).Default = item.Default;
            ((IProperty)this).DefaultExpression = item.DefaultExpression;
            ((IProperty)this).MinValue = item.MinValue;
            ((IProperty)this).MaxValue = item.MaxValue;
            ((IProperty)this).ReadOnly = item.ReadOnly;
        }

        /// <summary>
        /// Expression-based conformance, min and max are not supported here and read as empty
        /// strings.
        /// </summary>
        string IProperty.ConformanceExpression => "";
        /// <summary>
        /// Instance copies seeded by the constructor; changes do not reach the definition.
        /// </summary>
        string IProperty.Default { get; set; }
        string IProperty.DefaultExpression { get; set; }
        ExtremeValue IProperty.MinValue { get => Property.MinValue; set { } }
        string IProperty.MinValueExpression { get => ""; set { } }
        ExtremeValue IProperty.MaxValue { get => Property.MaxValue; set { } }
        string IProperty.MaxValueExpression { get => ""; set { } }
        bool IProperty.ReadOnly { get; set; }
        string[] IProperty.ReadOnlyTags => Property.ReadOnlyTags;
        TagExpression IProperty.ReadOnlyTagExpression => Property.ReadOnlyTagExpression;
        /// <summary>
        /// The value is created on first access from the instance default, which may have been changed.
        /// </summary>
        IParameterSetItemValue IStorageItem.Value => _value ?? (_value = new ParameterSetItemValueInstance(this, ((IProperty)this).Default));

        // IValueContext

        IProjectItem IValueContext.ProjectItem => Instances.Container;
        string IValueContext.Name => Property.Name;
        string IValueContext.Default => ((IProperty)this).Default;
        IDropDownList IValueContext.DropDownList => DropDownList;
        ValueFormat IValueContext.ValueFormat => Property.ValueFormat;

        // IValueFormat

        DisplayFormat IValueFormat.DisplayFormat { get; set; }

        IDropDownList IValueFormat.DropDownList => DropDownList;

        /// <summary>
        /// Fixed at 1.0 regardless of the definition; assignments are ignored.
        /// </summary>
        float IValueFormat.ScaleFactor { get => 1.0f; set { } }

        string IValueFormat.Unit => Property.Unit;

        ValueFormat IValueFormat.ValueFormat => Property.ValueFormat;

        bool IValueFormat.VerifyValue(object value, ChannelValue channelValue, CultureInfo culture)
        {
            // Verification uses the IValueVerifier service of the owning container; the culture
            // argument is not passed on.
            return ValueFormatter.VerifyValue(Instances.Container.GetService<IValueVerifier>(), value, this, channelValue);
        }
    }
}
