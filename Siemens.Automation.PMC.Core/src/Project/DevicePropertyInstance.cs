/*
 * Per-container instance of a device property. It copies the definition's default, limits,
 * expressions, read-only flag, step, scale factor and display format into settable instance state,
 * while other metadata still comes from the shared DeviceProperty. The instance serves as its own
 * value context and value format: the stored value is created lazily from the instance default,
 * the drop-down list is built on first use, and verification goes to the container's
 * IValueVerifier service.
 */
using System.Globalization;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Logging;
using Siemens.Automation.PMC.Core.ParameterSet;

namespace Siemens.Automation.PMC.Core.Project {
  public class DevicePropertyInstance : DataPointInstance, IDeviceProperty, IValueContext {
    private IParameterSetItemValue _value;
    private IDropDownList _dropDownList;
    private ExtremeValue _rawMinValue;
    private ExtremeValue _rawMaxValue;
    private float _scaleFactor;

    private DeviceProperty DeviceProperty => (DeviceProperty)Item;

    /// <summary>
    /// Built once on first access and shared by the value context and the value format views.
    /// </summary>
    private IDropDownList DropDownList => _dropDownList ?? (_dropDownList = DropDownListInstance.Create(this, Instances));

    public DevicePropertyInstance(IParameterSetItemInstances instances, DeviceProperty item)
      : base(instances, item) {

      // Raw limits are kept separately so the MinValue and MaxValue getters can combine them with
      // the current limit expressions.
      _rawMinValue = item.MinValue;
      _rawMaxValue = item.MaxValue;
      _scaleFactor = item.ScaleFactor;

      ((IValueFormat)this).DisplayFormat = item.DisplayFormat;

      ((IProperty)this).Default = item.Default;
      ((IProperty)this).DefaultExpression = item.DefaultExpression;
      ((IProperty)this).MinValueExpression = item.MinValueExpression;
      ((IProperty)this).MaxValueExpression = item.MaxValueExpression;
      ((IProperty)this).ReadOnly = item.ReadOnly;
      ((IDeviceProperty)this).Step = item.Step;
    }

    StepValue IDeviceProperty.Step { get; set; }

    string IProperty.ConformanceExpression => DeviceProperty.ConformanceExpression;

    string IProperty.Default { get; set; }

    string IProperty.DefaultExpression { get; set; }

    ExtremeValue IProperty.MinValue {
      // Setting MinValue replaces only the raw limit; the getter still passes that limit together
      // with MinValueExpression to GetExtremeValue, and MaxValue works the same way.
      get => GetExtremeValue(_rawMinValue, ((IProperty)this).MinValueExpression);
      set => _rawMinValue = value;
    }

    string IProperty.MinValueExpression { get; set; }

    ExtremeValue IProperty.MaxValue {
      get => GetExtremeValue(_rawMaxValue, ((IProperty)this).MaxValueExpression);
      set => _rawMaxValue = value;
    }

    string IProperty.MaxValueExpression { get; set; }

    bool IProperty.ReadOnly { get; set; }

    string[] IProperty.ReadOnlyTags => DeviceProperty.ReadOnlyTags;

    ParameterSet.TagExpressions.TagExpression IProperty.ReadOnlyTagExpression => DeviceProperty.ReadOnlyTagExpression;

    /// <summary>
    /// The value is created lazily from the instance's Default, which may have been changed.
    /// </summary>
    IParameterSetItemValue IStorageItem.Value => _value ?? (_value = new ParameterSetItemValueInstance(this, ((IProperty)this).Default));

    /// <summary>
    /// Value lookups resolve against the owning container.
    /// </summary>
    IProjectItem IValueContext.ProjectItem => Instances.Container;

    string IValueContext.Name => DeviceProperty.Name;

    string IValueContext.Default => ((IProperty)this).Default;

    IDropDownList IValueContext.DropDownList => DropDownList;

    ValueFormat IValueContext.ValueFormat => DeviceProperty.ValueFormat;

    DisplayFormat IValueFormat.DisplayFormat { get; set; }

    IDropDownList IValueFormat.DropDownList => DropDownList;

    float IValueFormat.ScaleFactor {
      get => _scaleFactor;
      set => _scaleFactor = value;
    }

    string IValueFormat.Unit => DeviceProperty.Unit;

    ValueFormat IValueFormat.ValueFormat => DeviceProperty.ValueFormat;

    /// <summary>
    /// Verification uses whatever IValueVerifier the container provides as a service and passes
    /// this instance as the format.
    /// </summary>
    bool IValueFormat.VerifyValue(object value, ChannelValue channelValue, CultureInfo culture) =>
      ValueFormatter.VerifyValue(Instances.Container.GetService<IValueVerifier>(), value, this, channelValue);
  }
}
