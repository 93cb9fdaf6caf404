/*
 * Builds a computed data point action from a type id and a point name.
 */
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Core.Com {
  public interface IComputedDataPointActionFactory {
    IComputedDataPointAction Create(TypeId typeId, string calculatedDataPointName);
  }
}
