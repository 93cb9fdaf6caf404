using System;

namespace Siemens.Automation.PMC.Core.Com
{
    /// <summary>
    /// Value written by a command.
    /// </summary>
    public interface ICommandValue : IConvertible
    {
    }
}
