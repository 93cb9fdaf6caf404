/*
 * Applies the variant tables to a device's properties. The DefaultVariant entry goes first, then
 * the entry for the current ETU selection, which overrides the first for data points both list.
 * For each listed device property whose condition holds, it sets the default, minimum and maximum
 * expressions. It then brings the current value into range and onto the step grid, evaluating
 * conditions and steps with the device's expression value provider.
 */
#region Using

using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Project;
using System;
using System.Globalization;
using System.Threading.Tasks;

#endregion

namespace Siemens.Automation.PMC.Device.Sentron3WL
{
    internal class Sentron3WLVariantUpdater
    {
        private readonly IDevice _sentron3wlDevice;

        internal Sentron3WLVariantUpdater(IDevice sentron3wlDevice)
        {
            this._sentron3wlDevice = sentron3wlDevice;
        }

        internal async Task UpdateValuesAsync()
        {
            var properties = await (_sentron3wlDevice as IParameterSetContainer).GetPropertiesAsync().ConfigureAwait(false);
            var variants = await Sentron3WL.GetVariantsAsync().ConfigureAwait(false);

            var defaultVariant = variants.GetVariant("DefaultVariant", "");
            ApplyVariant(defaultVariant, properties);

            var etuItem = properties.Get<IProperty>("ETU");
            // The ETU property's raw value, as a string, is matched in its drop-down list; that
            // item's Name is the ETU type searched in the variants, and a missing variant skips
            // the second pass.
            var currentEtuTypeVariant = etuItem.DropDownList.DropDownList.GetItemByValue(etuItem.Value.ToString());
            var currentVariant = variants.GetVariant(currentEtuTypeVariant.Name);
            if (currentVariant != null)
                ApplyVariant(currentVariant, properties);
        }

        private void ApplyVariant(Sentron3WLVariant variant, IParameterSetItemInstances properties)
        {
            foreach (var dataPointVariant in variant.DataPointVariants)
            {
                var prop = properties.Get<IProperty>(dataPointVariant.Name);
                if (prop is IDeviceProperty deviceProperty)
                {
                    // A null or empty IfExpression applies the entry unconditionally; otherwise
                    // the evaluated result is converted to bool.
                    if (dataPointVariant.IfExpression.IsNotNullOrEmpty() == false || Convert.ToBoolean(ExpressionEvaluator.Evaluate(dataPointVariant.IfExpression, _sentron3wlDevice.ExpressionValueProvider)))
                    {
                        prop.DefaultExpression = dataPointVariant.DefaultExpression;
                        // Min and max expressions are multiplied by the property's scale factor;
                        // the default expression is used unchanged.
                        prop.MinValueExpression = GetExpression(dataPointVariant.MinExpression, deviceProperty.ScaleFactor);
                        prop.MaxValueExpression = GetExpression(dataPointVariant.MaxExpression, deviceProperty.ScaleFactor);
                        var value = prop.Value.ToFloat();

                        // Read after the new expressions are set, then passed through
                        // GetValueInRange with the property's MinValue and MaxValue.
                        value = value.GetValueInRange(deviceProperty.MinValue, deviceProperty.MaxValue);
                        if (dataPointVariant.Step.IsNotNullOrEmpty())
                        {
                            var step = (float)ExpressionEvaluator.Evaluate(dataPointVariant.Step, _sentron3wlDevice.ExpressionValueProvider);
                            // Example: step 0.5 and value 7.3 give 7.3*2 = 14.6, rounded away from
                            // zero to 15, times 0.5 = 7.5. The inner two-decimal rounding absorbs
                            // float noise such as 14.4999 before the midpoint decision.
                            value = (float)(Math.Round(Math.Round(value * (1 / step), 2), MidpointRounding.AwayFromZero) * step);
                        }
                        prop.Value.SetValue(value);
                    }
                }
            }
        }

        private static string GetExpression(string expression, float scaleFactor)
        {
            // Example: "In*2" with scale 10 becomes "(In*2)*10"; the invariant culture keeps "."
            // as the decimal separator, and an empty expression stays "".
            return expression.IsNotNullOrEmpty() ? "(" + expression + ")*" + scaleFactor.ToString(CultureInfo.InvariantCulture) : "";
        }
    }
}
