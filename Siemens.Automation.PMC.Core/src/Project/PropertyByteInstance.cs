/*
 * Exposes a PropertyByte's format to instance consumers: unit, scale factor and value format come
 * from the definition, and setters discard assigned values.
 */
using System.Globalization;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.ParameterSet.TagExpressions;

namespace Siemens.Automation.PMC.Core.Project
{
    internal class PropertyByteInstance : DataPointInstance, IPropertyByte
    {
        private PropertyByte PropertyByte => (PropertyByte)Item;

        internal PropertyByteInstance(IParameterSetItemInstances instances, PropertyByte item) : base(instances, item)
        {
        }

        /// <summary>
        /// Always Undefined with no drop-down list; assignments are ignored.
        /// </summary>
        DisplayFormat IValueFormat.DisplayFormat { get => DisplayFormat.Undefined; set { } }
        IDropDownList IValueFormat.DropDownList => null;

        float IValueFormat.ScaleFactor { get => PropertyByte.ScaleFactor; set { } }

        string IValueFormat.Unit => PropertyByte.Unit;

        ValueFormat IValueFormat.ValueFormat => PropertyByte.ValueFormat;

        bool IValueFormat.VerifyValue(object value, ChannelValue channelValue, CultureInfo culture)
        {
            // Verification uses the IValueVerifier service of the owning container; the culture
            // argument is not passed on.
            return ValueFormatter.VerifyValue(Instances.Container.GetService<IValueVerifier>(), value, this, channelValue);
        }
    }
}
