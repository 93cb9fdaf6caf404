using System.Collections.Generic;
using System.Xml.Linq;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Device.Sentron3VA.ParameterSet
{
    /// <summary>
    /// Per-device override of one data point loaded from a "DPV" XML element; null or empty members
    /// fall back to the overridden item.
    /// </summary>
    public class Sentron3VADataPointVariant
    {
        /// <summary>
        ///     Gets or sets the item which is being overridden by this DataPointVariant
        /// </summary>
        public DataPoint Item
        {
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets the default value of the data point. If this value is <c>null</c> the default value defined
        ///     in the <see cref="Item" /> should be used
        /// </summary>
        public StringOrArray Default
        {
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets the default value expression of the data point. If this value is <c>null</c> the default expression
        ///     defined
        ///     in the <see cref="Item" /> should be used and the result of evaluating the expression should be used to compare if
        ///     the device
        ///     needs to upload <see cref="Default" />.
        ///     This allows to have different default values based on certain conditions when importing the parameter
        ///     set to a device. The semantic whether a device is marked as modified or if it needs to be uploaded, will not
        ///     change on value changes triggering an expression change.
        ///     The expression is evaluated before import is finished so all properties used as input need to be set first.
        /// </summary>
        public string DefaultExpression
        {
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets the minimum value of the data point. If this value is <c>null</c> the minimum value defined
        ///     in the <see cref="Item" /> should be used
        /// </summary>
        public FloatOrArray Min
        {
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets the minimum value expression of the data point. If this value is <c>null</c> the minimum expression
        ///     defined
        ///     in the <see cref="Item" /> should be used.
        ///     This allows to have different minimum values based on certain conditions ex.
        ///     <see cref="BasicDevice.IdentificationInformation_DeviceType" />.
        ///     The expression is evaluated before import is finished so all properties used as input need to be set first.
        /// </summary>
        public string MinExpression
        {
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets the maximum value of the data point. If this value is <c>null</c> the maximum value defined
        ///     in the <see cref="Item" /> should be used
        /// </summary>
        public FloatOrArray Max
        {
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets the maximum value expression of the data point. If this value is <c>null</c> the maximum expression
        ///     defined
        ///     in the <see cref="Item" /> should be used.
        ///     This allows to have different maximum values based on certain conditions ex.
        ///     <see cref="BasicDevice.IdentificationInformation_DeviceType" />.
        ///     The expression is evaluated before import is finished so all properties used as input need to be set first.
        /// </summary>
        public string MaxExpression
        {
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets the step value of of the data point. If this value is <c>null</c> the step defined
        ///     in the <see cref="Item" /> should be used
        /// </summary>
        public StepValue Step
        {
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets the resolution value of of the data point. If this value is <c>null</c> the resolution defined
        ///     in the <see cref="Item" /> should be used
        /// </summary>
        public ResolutionValue Resolution
        {
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets whether this data point is visible on the user interface
        /// </summary>
        public bool Visible
        {
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets whether this data point is read-only on the user interface
        /// </summary>
        public bool ReadOnly
        {
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets a jim property
        /// </summary>
        public string[] JimProperties
        {
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets a jim property which should be used instead of <see cref="DataPointProperty.JimDefaultProperties" />
        /// </summary>
        public string[] JimPropertiesDisplay
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a list of supported Motor protection classes for the device. This list has 6 values separated by a whitespace.
        /// The order of the values is important, since the value for trippingclasseActual "2" is at the position in this list.
        /// 
        /// Each class also has a class multiplier which defines overload tolerance.
        /// </summary>
        public MotorProtectionTrippingClasses MotorProtectionTrippingClasses
        {
            get;
            set;
        }

        /// <summary>
        ///     Loads this instance from an XML file
        /// </summary>
        /// <param name="dpv">The XElement with name "DPV" from the XML</param>
        /// <param name="parameterSet">The containing parameter set</param>
        /// <returns>A new instance of this class</returns>
        /// <exception cref="KeyNotFoundException">Target mnemonic does not exist in target device</exception>
        public static Sentron3VADataPointVariant Load(XElement dpv, Siemens.Automation.PMC.Core.ParameterSet.ParameterSet parameterSet)
        {
            // A missing "M" attribute yields an empty mnemonic, which then fails the lookup below
            // and throws.
            string targetMnemonic = dpv.GetAttributeValue(XName.Get("M"), "");

            // Attribute names are single-letter codes: D default, L min, H max, R resolution, S
            // step, V visible, A read-only, J and JDP display properties, TC tripping classes.
            var dataPoint = new Sentron3VADataPointVariant
            {
                // We might find it in the property or channel list, there is only one list though
                Item = parameterSet.PropertyTree.GetByMnemonic<DataPoint>(targetMnemonic)
                    ?? parameterSet.ChannelTree.GetByMnemonic<DataPoint>(targetMnemonic),
                Default = StringOrArray.Parse(dpv.GetAttributeValue(XName.Get("D"), "")),
                DefaultExpression = dpv.GetAttributeValue(XName.Get("DExp"), ""),
                Min = FloatOrArray.Parse(dpv.GetAttributeValue(XName.Get("L"), "")),
                MinExpression = dpv.GetAttributeValue(XName.Get("LExp"), ""),
                Max = FloatOrArray.Parse(dpv.GetAttributeValue(XName.Get("H"), "")),
                MaxExpression = dpv.GetAttributeValue(XName.Get("HExp"), ""),
                Resolution =
                    dpv.GetAttributeValue("R",
                        ResolutionValue.NotSet),
                Step = dpv.GetAttributeValue("S", StepValue.One),
                Visible = dpv.GetAttributeValue("V", true),
                ReadOnly = dpv.GetAttributeValue("A", false),
                JimProperties = dpv.GetAttributeValueArray("J", ' ', (string[])null),
                JimPropertiesDisplay = dpv.GetAttributeValueArray("JDP", ' ', (string[])null),
                MotorProtectionTrippingClasses =
                    MotorProtectionTrippingClasses.CreateFromArray(
                        dpv.GetAttributeValueArray("TC", ' ', (int[])null))
        };

            // Checked after construction because the initializer cannot throw on a null lookup
            // result; all other attributes are already parsed by then, so parse errors surface
            // first.
            if (dataPoint.Item == null)
            {
                // Thrown rather than returning null so a bad mnemonic in the XML stops the load
                // instead of silently dropping the override.
                throw new KeyNotFoundException("'" + targetMnemonic + "' not found in MCCB parameterset");
            }

            return dataPoint;
        }
    }
}
