/*
 * A formatted parameter item that names a command.
 */
using Siemens.Automation.PMC.Core.Com;

namespace Siemens.Automation.PMC.Core.ParameterSet
{
  public interface ICommandButton : IParameterSetItem, IValueFormat
  {
    string Command { get; }
  }
}
