/*
 * A widget bound to one data point by name.
 */
namespace Siemens.Automation.PMC.Core.ParameterSet
{
  public interface IDataPointWidget : IWidget
  {
    string DataPointName { get; }
  }
}
