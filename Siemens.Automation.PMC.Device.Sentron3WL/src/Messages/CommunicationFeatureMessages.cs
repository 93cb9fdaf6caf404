/*
 * Reads the breaker's trip and warning message log and publishes it as an observable sequence of
 * message log entries. On each subscription it resolves the trip and warning channel names to data
 * point addresses, reads them all in one request through the device's data point feature, and
 * decodes each value into a breaker message. Entries are then filtered by the requested OID range
 * and record limit, emitted in ascending order, and the sequence completes. The only state held is
 * the device used to look up the feature.
 */
using System;
using System.Linq;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Logging;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Device.Sentron3WL.Messages
{
    public class CommunicationFeatureMessages : ICommunicationFeatureMessages
    {
        private readonly IDevice _device;

        public CommunicationFeatureMessages(IDevice device)
        {
            _device = device;
        }

        /// <summary>
        /// The work is wrapped in a local async function so that nothing is read until a subscriber
        /// attaches.
        /// </summary>
        IObservable<IMessageLogEntry> ICommunicationFeatureMessages.WhenMessageRead<TMessage>(ICommunication communication, IDeviceAddress deviceAddress, DataLogId dataLogId, EventOidRange range, MessageLogEntriesParameter parameter, Func<TMessage, bool> apply)
        {
            async Task<IDisposable> Func(IObserver<IMessageLogEntry> observer)
            {
                var source = new CancellationTokenSource();

                if (!source.IsCancellationRequested)
                {
                    var channels = await parameter.Container.GetChannelsAsync().ConfigureAwait(false);

                    // Names with no matching channel in the container come back null and are
                    // dropped, so a missing channel shrinks the read instead of failing it.
                    var dpsTrip = MessageLogEntry.TripChannelNames.Select(x => channels.Get<IDataPointAddress>(x)).Where(x => x != null);
                    var dpsWarning = MessageLogEntry.WarningChannelNames.Select(x => channels.Get<IDataPointAddress>(x)).Where(x => x != null);
                    // Warnings are placed before trips here, but this order has no effect because
                    // the result is sorted later.
                    var dataPoints = dpsWarning.Concat(dpsTrip).ToArray();

                    var values = await (await communication.GetFeatureAsync<ICommunicationFeatureDataPoints>(_device)).ReadDataPointsAsync(communication, dataPoints, source.Token).ConfigureAwait(false);

                    // Example: OIDs 1 to 5, with EndOid 4, StartOid 2 and MaxNumberOfRecords 2.
                    // Descending order gives 5,4,3,2,1. SkipWhile drops 5, Where drops 1, and
                    // TakeWhile keeps 4,3, which the final Reverse turns into 3,4. The limit
                    // therefore keeps the newest entries. A negative limit means no limit.
                    // Distinct runs after the limit, so duplicates can leave fewer than the limit.
                    var result = dataPoints
                        .Select(x => (x, values.GetStructure<BreakerMessage>(x), MessageLogEntry.GetEventType(x.Name)))
                        .Where(x => x.Item2.IsValid())
                        .Select(x => new MessageLogEntry(x.Item3, x.Item2))
                        .OrderBy(x => x)
                        .Reverse() // sort descending now
                        .SkipWhile(x => range.EndOid.IsValid && x.EventOid > range.EndOid)
                        .Where(x => !range.StartOid.IsValid || x.EventOid >= range.StartOid)
                        .TakeWhile((x, i) => range.MaxNumberOfRecords < 0 || i < range.MaxNumberOfRecords)
                        .Distinct()
                        .Reverse(); // sort acending again

                    foreach (var messageLogEntry in result)
                    {
                        observer.OnNext(messageLogEntry);
                    }

                    observer.OnCompleted();
                }

                return source;
            }

            // Observable.Create runs Func again for every subscriber, so each subscription makes
            // its own device read.
            return Observable.Create<IMessageLogEntry>(observer => Func(observer));
        }
    }
}
