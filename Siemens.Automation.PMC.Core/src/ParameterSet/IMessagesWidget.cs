/*
 * A widget that shows messages in a given number of rows.
 */
namespace Siemens.Automation.PMC.Core.ParameterSet
{
  public interface IMessagesWidget : IWidget
  {
    int Rows { get; }
  }
}
