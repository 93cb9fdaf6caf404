/*
 * Supplies message-log text resolution for one parameter-set container, where the container, the
 * log entries, the culture and the time zone are all optional. A missing culture falls back to the
 * invariant culture, and a missing time zone falls back to UTC. A missing container or entry
 * source makes the lookups return null, or an empty name. When a container is given, any object id
 * other than its own is rejected with NotSupportedException. The two-argument entry lookup returns
 * this resolver as the one responsible for the entry.
 */
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Project;

using NodaTime;

using System;
using System.Globalization;
using System.Threading.Tasks;

namespace Siemens.Automation.PMC.Core.Com
{
    public class DeviceMessageTextResolver : IMessageTextResolver
    {
        private readonly IParameterSetContainer _device;
        private readonly IMessageLogEntries _entries;
        private readonly CultureInfo _culture;
        private readonly DateTimeZone _timeZone;

        public DeviceMessageTextResolver(IParameterSetContainer device, IMessageLogEntries entries = null, CultureInfo culture = null, DateTimeZone timeZone = null)
        {
            _device = device;
            _entries = entries;
            _culture = culture ?? CultureInfo.InvariantCulture;
            _timeZone = timeZone ?? DateTimeZone.Utc;
        }

        CultureInfo IMessageTextResolver.Culture => _culture;
        DateTimeZone IMessageTextResolver.TimeZone => _timeZone;

        async Task<IMessageLogEntry> IMessageTextResolver.GetEntryAsync(EventOid eventOid)
        {
            if (_entries != null)
            {
                return await _entries.GetEntryAsync(eventOid).ConfigureAwait(false);
            }

            return null;
        }

        /// <summary>
        /// The object id is only checked and is not used to choose the entry; lookup is by event id
        /// alone.
        /// </summary>
        async Task<(IMessageLogEntry, IMessageTextResolver)> IMessageTextResolver.GetEntryAsync(ObjectId objectId, EventOid eventOid)
        {
            ValidateObjectId(objectId);

            if (_entries != null)
            {
                IMessageLogEntry entry = await _entries.GetEntryAsync(eventOid).ConfigureAwait(false);
                return (entry, this);
            }

            return (null, this);
        }

        /// <summary>
        /// Reads the container's channel collection on every call and looks up the requested source
        /// id in it.
        /// </summary>
        async Task<IChannel> IMessageTextResolver.GetChannelBySourceIdAsync(int sourceId)
        {
            if (_device != null)
            {
                return (await _device.GetChannelsAsync().ConfigureAwait(false)).GetBySourceId<IChannel>(sourceId);
            }

            return null;
        }

        async Task<IParameterSetItem> IMessageTextResolver.GetPropertyBySourceIdAsync(int sourceId)
        {
            if (_device != null)
            {
                return (await _device.GetPropertiesAsync().ConfigureAwait(false)).GetBySourceId<IParameterSetItem>(sourceId);
            }

            return null;
        }

        string IMessageTextResolver.GetNameById(ObjectId objectId)
        {
            ValidateObjectId(objectId);

            return _device?.Name ?? "";
        }

        /// <summary>
        /// Without a container every object id is accepted, because there is nothing to compare it
        /// with.
        /// </summary>
        private void ValidateObjectId(ObjectId objectId)
        {
            if (_device != null && _device.ObjectId != objectId)
            {
                throw new NotSupportedException();
            }
        }
    }
}
