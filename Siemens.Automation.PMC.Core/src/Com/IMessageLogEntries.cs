/*
 * Asynchronously looks up one message log entry by its EventOid.
 */
using System.Threading.Tasks;

namespace Siemens.Automation.PMC.Core.Com {
  public interface IMessageLogEntries {
    Task<IMessageLogEntry> GetEntryAsync(EventOid eventOid);
  }
}
