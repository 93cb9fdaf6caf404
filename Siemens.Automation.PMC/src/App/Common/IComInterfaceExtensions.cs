/*
 * Lets callers await a com interface's address string with no argument; it passes null to
 * ToAddressStringAsync and does not resume on the captured context.
 */
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.App.Common
{
   public static class IComInterfaceExtensions
   {

      public static async Task<string> GetAddressStringAsync(this IComInterface comInterface)
      {
         return await comInterface.ToAddressStringAsync(null).ConfigureAwait(false);
      }
   }
}
