/*
 * A widget bound to several data points by name.
 */
namespace Siemens.Automation.PMC.Core.ParameterSet
{
  public interface IDataPointsWidget : IWidget
  {
    string[] DataPointNames { get; }
  }
}
