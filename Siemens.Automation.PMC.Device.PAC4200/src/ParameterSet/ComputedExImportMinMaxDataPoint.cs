using System.Threading.Tasks;

namespace Siemens.Automation.PMC.Device.PAC4200.ParameterSet
{
    /// <summary>
    /// Import and Export are mutual exclusive. The export value is taken when the source value is zero or negative,
    /// the import value when the source value is zero or positive.
    /// Otherwise the "No Data" value is returned.
    /// </summary>
    public class ComputedExImportMinMaxDataPoint
    {
        protected static Task GetExportValue(Core.ParameterSet.IComputedDataPoint computedDataPoint, Core.Com.IDataPointValuesEditable values)
        {
            // Only the first source data point is read, so each computed point needs at least one
            // source.
            var value = values.GetFloatValue(computedDataPoint.SourceDataPointNames[0]);
            // Zero passes both the export and the import check, so a reading of 0.0 appears on
            // both sides.
            if (value <= 0)
            {
                values.Add(computedDataPoint, value); // set value as is or even 0.0
            }
            else
            {
                // NaN fails both comparisons, so a NaN source is reported as "no data" on both
                // sides.
                values.Add(computedDataPoint, new Core.Com.QualifiedValue(float.NaN, Core.Com.ValueQuality.NoData));
            }
            return Task.CompletedTask;
        }

        protected static Task GetImportValue(Core.ParameterSet.IComputedDataPoint computedDataPoint, Core.Com.IDataPointValuesEditable values)
        {
            var value = values.GetFloatValue(computedDataPoint.SourceDataPointNames[0]);
            // With source -5 import gets "no data" while export keeps -5; with +5 it is the other
            // way round.
            if (value >= 0)
            {
                values.Add(computedDataPoint, value); // set value as is or even 0.0
            }
            else
            {
                values.Add(computedDataPoint, new Core.Com.QualifiedValue(float.NaN, Core.Com.ValueQuality.NoData));
            }
            return Task.CompletedTask;
        }
    }
}
