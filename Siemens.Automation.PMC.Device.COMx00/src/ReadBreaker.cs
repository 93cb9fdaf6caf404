/*
 * Reads the two active-breaker data points from the device and republishes each BreakerEntry they
 * yield on a subject that callers reach through WhenBreakerRead. ExecuteAsync only starts the read
 * and returns. The queue then advances from the subscription's completion callback or is failed
 * from its error callback. FinalizeAsync ends the subscription.
 */
using System;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Logging;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Project;
using System.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;

namespace Siemens.Automation.PMC.Device.COMx00
{
    [DeviceAction("ReadBreaker")]
    public class ReadBreaker : COMx00DeviceAction, IReadBreakerDeviceActionInit
    {
        private static readonly ILog _logger = Log.GetLogger(typeof(ReadBreaker));
        private IDisposable _subscription;
        /// <summary>
        /// The subject is created with the action, so callers can subscribe before ExecuteAsync
        /// runs; Dispose releases it and sets the field to null.
        /// </summary>
        private Subject<BreakerEntry> _breakerEntries = new Subject<BreakerEntry>();
        public ReadBreaker(IDeviceActionEnvironment environment)
            : base(environment)
        {
        }

        protected override void Dispose(bool disposing)
        {
            _breakerEntries?.Dispose();
            _breakerEntries = null;
            base.Dispose(disposing);
        }

        protected override async Task ExecuteAsync(DeviceActionContext context)
        {
            var dataPointsFeature = await context.GetFeatureAsync<ICommunicationFeatureDataPoints>().ConfigureAwait(false);
            var actives = await context.Device.GetPropertiesAsync().ConfigureAwait(false);
            // Both addresses come from the device properties; if the property set is null,
            // dataPoints is null and a null array is passed to the read.
            var dataPoints = actives?.Get<IDataPointAddress>("BDS_ACTIVE_BREAKER_0_3", "BDS_ACTIVE_BREAKER_4_7");

            _subscription = dataPointsFeature
                .WhenDataPointRead<BreakerEntry[]>(context.Communication, dataPoints?.ToArray())
                .Subscribe(x =>
                {
                    // ObjectDisposedException is swallowed because the subject may already have
                    // been disposed by Dispose while the read is still delivering results.
                    try
                    {
                        // Each read result carries an array of entries in Item2, and they are
                        // pushed one at a time in array order.
                        foreach (var entry in x.Item2)
                        {
                            _breakerEntries.OnNext(entry);
                        }
                    }
                    catch (ObjectDisposedException) { }
                }, ex =>
                {
                    try
                    {
                        _logger.Error("Caught exception while reading breaker entries", ex);
                        _breakerEntries.OnError(ex);
                    }
                    catch (ObjectDisposedException) { }

                    // The queue is failed even when notifying subscribers threw, because this call
                    // sits outside the try.
                    context.Queue.SetException(ex);
                }, () =>
                {
                    try
                    {
                        _breakerEntries.OnCompleted();
                    }
                    catch (ObjectDisposedException) { }
                    context.Queue.Continue();
                });
        }

        protected override Task FinalizeAsync(DeviceActionContext context)
        {
            // Disposing the subscription stops a read that has not finished; the field is null if
            // ExecuteAsync never ran.
            _subscription?.Dispose();
            return base.FinalizeAsync(context);
        }

        IObservable<BreakerEntry> IReadBreakerDeviceActionInit.WhenBreakerRead => _breakerEntries;
    }
}
