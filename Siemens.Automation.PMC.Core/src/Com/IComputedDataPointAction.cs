/*
 * Action run for one device and one computed data point. It is given a value set that it can add
 * entries to.
 */
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Core.Com {
  public interface IComputedDataPointAction {
    Task ExecuteAsync(IDevice device, IComputedDataPoint computedDataPoint, IDataPointValuesEditable values);
  }
}
