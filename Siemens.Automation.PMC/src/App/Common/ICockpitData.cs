/*
 * Declares one asynchronous operation that initialises the cockpit's data.
 */
using System.Threading.Tasks;

namespace Siemens.Automation.PMC.App.Common
{
    public interface ICockpitData
    {
        Task InitDataAsync();
    }
}
