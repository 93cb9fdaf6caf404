/*
 * Contract for one conversion step, applied asynchronously to a single SPLX project item.
 */
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Storage.Splx.Conversion
{
    public interface IProjectConverter
    {
        Task ConvertAsync(SplxProjectItem item);
    }
}
