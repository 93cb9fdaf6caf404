/*
 * Supplies what message texts need: a culture, a NodaTime time zone, lookups of entries, channels
 * and properties by id, and object names.
 */
using System.Globalization;
using System.Threading.Tasks;
using NodaTime;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Core.Com {
  public interface IMessageTextResolver {
    CultureInfo Culture { get; }
    DateTimeZone TimeZone { get; }
    Task<IMessageLogEntry> GetEntryAsync(EventOid eventOid);
    /// <summary>
    /// This overload also returns a resolver, alongside the entry found under the given object.
    /// </summary>
    Task<(IMessageLogEntry entry, IMessageTextResolver resolver)> GetEntryAsync(ObjectId objectId, EventOid eventOid);
    Task<IChannel> GetChannelBySourceIdAsync(int sourceId);
    Task<IParameterSetItem> GetPropertyBySourceIdAsync(int sourceId);
    string GetNameById(ObjectId objectId);
  }
}
