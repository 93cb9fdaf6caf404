/*
 * Shared logic for computed energy data points that split one device counter into separate import
 * and export values. The counter's configured function, read from the first source data point,
 * decides whether the second source value passes through, becomes zero, or is split by its sign.
 */
using System;
using JetBrains.Annotations;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet;

namespace Siemens.Automation.PMC.Device.PAC3100.ParameterSet
{
    public class EnergyImportExportNetBase
    {
        protected static void SetValue([NotNull] IComputedDataPoint computedDataPoint, [NotNull] IDataPointValuesEditable values,
            bool isImport)
        {
            // SourceDataPointNames must hold at least two names: index 0 is the counter function
            // and index 1 is the counter value.
            var counterFunction = values.GetEnumValue<CounterFunction>(computedDataPoint.SourceDataPointNames[0]);

            // Any other counter function adds no value for this data point.
            switch (counterFunction)
            {
                case CounterFunction.Import:
                    if (isImport)
                    {
                        values.Add(computedDataPoint, values.GetDoubleValue(computedDataPoint.SourceDataPointNames[1]));
                    }
                    else
                    {
                        values.Add(computedDataPoint, 0d);
                    }
                    break;
                case CounterFunction.Export:
                    if (isImport)
                    {
                        values.Add(computedDataPoint, 0d);
                    }
                    else
                    {
                        values.Add(computedDataPoint, values.GetDoubleValue(computedDataPoint.SourceDataPointNames[1]));
                    }
                    break;
                case CounterFunction.Net:
                    var val = values.GetDoubleValue(computedDataPoint.SourceDataPointNames[1]);
                    // In net mode a positive value counts as import and a negative value as
                    // export, written as its magnitude. For example, -12.5 yields 12.5 for export
                    // and 0 for import, and 0 yields 0 for both.
                    if (isImport && val > 0 || !isImport && val < 0)
                    {
                        values.Add(computedDataPoint, Math.Abs(val));
                    }
                    else
                    {
                        values.Add(computedDataPoint, 0d);
                    }
                    break;
            }
        }
    }
}
