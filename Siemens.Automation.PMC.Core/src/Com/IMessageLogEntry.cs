/*
 * One logged event with an id, category, severity and a NodaTime timestamp with its quality. Both
 * the text and the details need an IMessageTextResolver.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using NodaTime;

namespace Siemens.Automation.PMC.Core.Com {
  public interface IMessageLogEntry {
    EventId EventId { get; }
    EventOid EventOid { get; }
    EventCategory Category { get; }
    EventSeverity Severity { get; }
    Instant Timestamp { get; }
    TimestampQuality TimestampQuality { get; }
    Task<string> GetTextAsync(IMessageTextResolver resolver);
    Task<IReadOnlyCollection<IMessageLogEntryDetail>> GetDetailsAsync(IMessageTextResolver resolver);
  }
}
