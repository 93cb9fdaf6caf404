/*
 * Returns a double value for a name used in expressions.
 */
namespace Siemens.Automation.PMC.Core.ParameterSet
{
  public interface IExpressionValueProvider
  {
    double GetValue(string name);
  }
}
