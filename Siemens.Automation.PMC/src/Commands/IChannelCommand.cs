/*
 * Declares a named command that runs asynchronously with an untyped payload.
 */
using System.Threading.Tasks;

namespace Siemens.Automation.PMC.Commands
{
    public interface IChannelCommand
    {
        string Name { get; }
        Task Execute(object payload);
    }
}
