/*
 * A device data point that is also a property, with a settable step value.
 */
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Core.ParameterSet {
  public interface IDeviceProperty : IDataPoint, IProperty {
    StepValue Step { get; set; }
  }
}
