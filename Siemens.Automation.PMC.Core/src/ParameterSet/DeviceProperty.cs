/*
 * Extends a data point with what editing a device setting needs: value and display formats, a
 * default, minimum and maximum with their expressions, a conformance expression, read-only rules,
 * a step size and supported function codes. Init first lets DataPoint read the register layout and
 * scale. It then builds the formats from the Format and DisplayFormat attributes and the limits
 * from the resulting ValueFormat and ScaleFactor. The dropdown list is resolved by name from the
 * parameter set on first access and cached.
 */
using System;
using System.Xml.Linq;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet.TagExpressions;

namespace Siemens.Automation.PMC.Core.ParameterSet
{
	public class DeviceProperty : DataPoint
	{
		/// <summary>
		/// Set only by Init in this class, so DropDownList always resolves the name read from XML.
		/// </summary>
		private string _dropDownListName;
		private DropDownList _dropDownList;

        public StepValue Step { get; set; } = StepValue.One;

        public string ConformanceExpression { get; set; }
        public string Default { get; private set; }
        public string DefaultExpression { get; set; }
        public ExtremeValue MinValue { get; private set; }
        public string MinValueExpression { get; set; }
        public ExtremeValue MaxValue { get; private set; }
        public string MaxValueExpression { get; set; }
        public bool ReadOnly { get; set; }
        public string[] ReadOnlyTags { get; set; }
        public TagExpression ReadOnlyTagExpression { get; set; }

        /// <summary>
        /// Cached once found; a null result is looked up again on each access.
        /// </summary>
        public DropDownList DropDownList => _dropDownList ?? (_dropDownList = ParameterSet.DropDownCollectionTree.Get<DropDownList>(_dropDownListName));

        protected override ParameterSetItem Init(XElement elementItem, IParameterSetLoadContext context)
        {
            // Must run first: RegisterCount and ScaleFactor read by DataPoint are used below for
            // ValueFormat and the limits.
            base.Init(elementItem, context);
            _dropDownListName = elementItem.GetAttributeValue("DropDownListName");

            // An explicit DisplayFormat attribute wins; otherwise the display format is derived
            // from Format, defaulting to "Scale". In both cases whether a dropdown name is present
            // is passed to the conversion.
            if (elementItem.HasAttribute("DisplayFormat"))
            {
                DisplayFormat = ConvertDisplayFormatToDisplayFormat(elementItem.GetAttributeValue("DisplayFormat", "Scale"), !string.IsNullOrEmpty(_dropDownListName));
            }
            else
            {
                DisplayFormat = ConvertFormatToDisplayFormat(elementItem.GetAttributeValue("Format", "Scale"), !string.IsNullOrEmpty(_dropDownListName));
            }

            // The register count read by DataPoint is passed along with the Format text, whereas
            // CompoundElement passes 0.
            ValueFormat = ConvertFormatToValueFormat(elementItem.GetAttributeValue("Format"), RegisterCount);

            ConformanceExpression = elementItem.GetAttributeValue("ConformanceExpression");

            Default = StaticStringFactory.Get(elementItem.GetAttributeValue("Default"));
            DefaultExpression = elementItem.GetAttributeValue("DefaultExpression");

            // MinValue falls back to "0" while MaxValue has no fallback; both depend on
            // ValueFormat and ScaleFactor being set above.
            MinValue = new ExtremeValue(elementItem.GetAttributeValue("MinValue", "0"), ValueFormat, ScaleFactor);
            MinValueExpression = elementItem.GetAttributeValue("MinValueExpression");

            MaxValue = new ExtremeValue(elementItem.GetAttributeValue("MaxValue"), ValueFormat, ScaleFactor);
            MaxValueExpression = elementItem.GetAttributeValue("MaxValueExpression");

            ReadOnly = elementItem.GetAttributeValue("ReadOnly", false);
            // Empty entries are dropped, so "A;;B" yields ["A", "B"].
            ReadOnlyTags = elementItem.GetAttributeValue("ReadOnlyTags").Split(new[] { ";" }, StringSplitOptions.RemoveEmptyEntries);
            ReadOnlyTagExpression = elementItem.GetAttributeValue("ReadOnlyTagExpression", default(TagExpression));

            Step = elementItem.GetAttributeValue("Step", StepValue.One);
            #region [RCPS-1063] <<SupportedFunctionCodes >>

            // Fills the SupportedFunctionCodes property declared on DataPoint from its saved
            // string form.
            SupportedFunctionCodes = ConvertSupportedModbusFunctionCodesSavedValueToFunctionCode(elementItem.GetAttributeValue("SupportedModbusFunctionCodesString"));

            #endregion

            return this;
		}
	}
}
