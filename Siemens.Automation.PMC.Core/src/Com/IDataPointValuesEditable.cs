/*
 * A value set that also accepts values for computed data points.
 */
using Siemens.Automation.PMC.Core.ParameterSet;

namespace Siemens.Automation.PMC.Core.Com {
  public interface IDataPointValuesEditable : IDataPointValues {
    void Add(IComputedDataPoint channel, object value);
  }
}
