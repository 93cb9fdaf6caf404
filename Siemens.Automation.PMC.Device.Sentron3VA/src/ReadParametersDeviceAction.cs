/*
 * Reads a set of pollable device parameters, writes each value read into the device's property set
 * and republishes it through an Rx subject. A written value can make further properties visible,
 * so each pass snapshots the visible properties first. Once that pass's read stream completes,
 * another pass starts over only the newly visible ones. Passes repeat until one adds nothing; then
 * the subject completes and the queue continues. A stream error goes to both the subject and the
 * queue.
 */
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Logging;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Project;
using NodaTime;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;

namespace Siemens.Automation.PMC.Device.Sentron3VA
{
    [DeviceAction("ReadParameters")]
    public class ReadParametersDeviceAction : Sentron3VADeviceAction,
        IReadParametersDeviceActionInit, IReadParameterAction
    {
        /// <summary>
        /// Set through the init interface before execution; it seeds the first read pass.
        /// </summary>
        private IReadOnlyCollection<IPollable> _dataPoints;
        /// <summary>
        /// Completed or faulted once, at the end of the last pass, and disposed in FinalizeAsync.
        /// </summary>
        private readonly Subject<ChangedValue> _read = new Subject<ChangedValue>();
        private List<IDataPointValues> _dataPointValues = new List<IDataPointValues>();

        public ReadParametersDeviceAction(IDeviceActionEnvironment environment,
            ISentron3VADeviceActionConfiguration configuration)
            : base(environment, configuration)
        {
        }

        #region IReadParameterAction

        IReadOnlyCollection<IPollable> IReadParametersDeviceActionInit.DataPoints
        { set => _dataPoints = value; }

        IObservable<ChangedValue> IReadParametersDeviceActionInit.WhenDataPointRead() => _read;

        #endregion IReadParameterAction

        protected override async Task ExecuteAsync(DeviceActionContext context)
        {
            var tmpDevice = context.Device;

            // Impl returns once the read subscription is set up, not when reading ends; the end is
            // signalled through context.Queue.
            await Impl(_dataPoints).ConfigureAwait(false);

            Task Impl(IReadOnlyCollection<IPollable> dataPoints)
            {
                // An empty set ends the recursion. For example, if pass one reads 10 properties
                // and its writes reveal 2 more, pass two reads those 2; if nothing new appears
                // after that, pass three gets 0 and finishes.
                if (dataPoints.Count == 0)
                {
                    _read.OnCompleted();
                    context.Queue.Continue();
                    return Task.CompletedTask;
                }

                return Impl2();

                async Task Impl2()
                {
                    // Snapshot taken before this pass so the completion handler can tell which
                    // properties its writes made visible.
                    var visibleProperties = await GetVisiblePropertiesAsync(tmpDevice)
                        .ConfigureAwait(false);

                    // FromAsync with Concat applies writes one at a time in arrival order, and
                    // each value is published only after its write has finished.
                    _ = context.WhenDataPointRead(dataPoints)
                        .Select(c => Observable.FromAsync(async () =>
                        {
                            await SetValueAsync(tmpDevice, c).ConfigureAwait(false);
                            return c;
                        }))
                        .Concat()
                        .Subscribe(c => _read?.OnNext(c), ex =>
                        {
                            _read?.OnError(ex);
                            context.Queue.SetException(ex);
                        }, async () =>
                        {
                            var visiblePropertiesAfterRead = await GetVisiblePropertiesAsync(tmpDevice)
                                .ConfigureAwait(false);
                            // Only properties absent from the snapshot are read next; ones already
                            // visible before the pass, whether read or not, are skipped.
                            var propertiesToRead = visiblePropertiesAfterRead
                                .Except(visibleProperties)
                                .ToArray();

                            await Impl(propertiesToRead)
                                .ConfigureAwait(false);
                        });
                }
            }
        }

        protected override Task FinalizeAsync(DeviceActionContext context)
        {
            _read?.Dispose();

            return base.FinalizeAsync(context);
        }

        /// <summary>
        /// Returns an array copy of the currently visible pollable properties.
        /// </summary>
        private async Task<IReadOnlyCollection<IPollable>> GetVisiblePropertiesAsync(IDevice device)
        {
            var parameterSetContainer = await device.GetPropertiesAsync()
                .ConfigureAwait(false);
            var visiblePropertiesArray = await parameterSetContainer.GetAllVisibleAsync<IPollable>()
                .ConfigureAwait(false);

            return visiblePropertiesArray.ToArray();
        }

        private async Task SetValueAsync(IDevice device, ChangedValue changeValue)
        {
            var parameterSetContainer = await device.GetPropertiesAsync()
                .ConfigureAwait(false);
            // Values whose channel name matches no property are dropped without error.
            var property = parameterSetContainer.Get<IProperty>(changeValue.Channel.Name);
            if (property != null)
            {
                // Converted with invariant culture and UTC, so the result does not depend on
                // machine settings.
                var value = changeValue.Values
                    .GetValue(changeValue.Channel, CultureInfo.InvariantCulture, DateTimeZone.Utc);
                // The write runs within the device change scope opened by Changes().Begin().
                await Using.Async(device.Changes().Begin(), () => property?.Value.SetValue(value, false))
                    .ConfigureAwait(false);
            }
        }
    }
}
