/*
 * Reads a device's parameters into a temporary copy. The real device's properties go into a
 * temporary device inside a temporary project, data point reads stream through the context, and
 * each good value is written into the copy and pushed to Reader. ReadAsync creates the
 * temporaries, prepares the copy, starts the read and then waits on a completion source that the
 * reactive pipeline resolves on finish or error. After each round completes, properties that
 * became visible because of the values just set are read in a further round, until a round finds
 * none.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using NodaTime;
using Siemens.Automation.PMC.Core.Logging;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Core.Com
{
    [DeviceAction("ReadAllParameters")]
    public class DeviceActionParameterReader
    {
        private readonly static ILog _logger = Log.GetLogger(typeof(DeviceActionParameterReader), "");

        /// <summary>
        /// Each factory is invoked once per ReadAsync call.
        /// </summary>
        private readonly Func<IProject> _projectFactoryAction;
        private readonly Func<IDevice> _deviceFactoryAction;
        private readonly Func<IComInterface> _comInterfaceFactoryAction;

        /// <summary>
        /// Datapoint-Reader
        /// </summary>
        public IObservable<ChangedValue> Reader => _read;

        /// <summary>
        /// Created once per instance, so after it has completed or failed, a later ReadAsync cannot
        /// reuse it.
        /// </summary>
        private readonly Subject<ChangedValue> _read = new Subject<ChangedValue>();

        /// <summary>
        /// RunContinuationsAsynchronously keeps the rest of ReadAsync, including disposal of the
        /// temporaries, off the reactive callback thread that calls TrySetResult.
        /// </summary>
        private readonly TaskCompletionSource<bool> _readFinished =
            new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);

        public DeviceActionParameterReader(Func<IProject> projectFactoryAction, Func<IDevice> deviceFactoryAction, Func<IComInterface> comInterfaceFactory)
        {
            _projectFactoryAction = projectFactoryAction;
            _deviceFactoryAction = deviceFactoryAction;
            _comInterfaceFactoryAction = comInterfaceFactory;
        }

        /// <summary>
        /// completedAction runs only on the normal finish, when a round has nothing left to read.
        /// On a read error the pipeline fails Reader and the context queue instead, and
        /// completedAction is not called.
        /// </summary>
        public async Task ReadAsync(IReadOnlyCollection<IPollable> dataPoints, DeviceActionContext context, Action completedAction)
        {
            // The temporary project and device are disposed once the reactive pipeline has
            // finished with the device.
            await Using.Async(this._projectFactoryAction(),
                async tmpProject =>
                {
                    using (var tmpDevice = this._deviceFactoryAction())
                    {
                        // The copy must be prepared before reading, because read values are
                        // applied to its properties.
                        await PrepareTempDeviceAsync(tmpProject, tmpDevice, context).ConfigureAwait(false);
                        await this.ReadPropertiesAsync(dataPoints, tmpDevice, completedAction, context).ConfigureAwait(false);
                        // ReadPropertiesAsync returns as soon as it has subscribed, so this wait
                        // keeps tmpDevice and tmpProject alive until the pipeline signals the end.
                        await this._readFinished.Task.ConfigureAwait(false);
                    }
                })
                .ConfigureAwait(false);
        }

        private static async Task<IReadOnlyCollection<IPollable>> GetVisiblePropertiesAsync(IDevice device)
        {
            // ToArray snapshots the visible set, so later comparisons are made against the state
            // at this moment.
            return (await (await device.GetPropertiesAsync().ConfigureAwait(false))
                .GetAllVisibleAsync<IPollable>().ConfigureAwait(false)).ToArray();
        }

        private async Task PrepareTempDeviceAsync(IProject tmpProject, IDevice tmpDevice, DeviceActionContext context)
        {
            await tmpProject.Items.AddAsync(tmpDevice).ConfigureAwait(false);
            var tmpParameters = await tmpDevice.GetPropertiesAsync().ConfigureAwait(false);
            var parameters = await context.Device.GetPropertiesAsync().ConfigureAwait(false);
            // All copying and com interface setup happen inside one change scope, which ends when
            // the lambda finishes.
            await Using.Async(tmpDevice.Changes().Begin(), async () =>
            {
                // Properties are matched by name. A name missing on the temporary device is
                // skipped through the null-conditional operator.
                parameters.GetAllItems<IProperty>().ForEach(x =>
                    tmpParameters.Get<IProperty>(x.Name)?.Value.SetValue(x.Value, false));
                var comInterface = _comInterfaceFactoryAction();
                await tmpDevice.SetComInterfaceAsync(comInterface).ConfigureAwait(false);
                // Runs last, after the copied values and the new com interface are in place.
                await tmpDevice.AdjustDependenciesAsync().ConfigureAwait(false);
            });
        }

        private async Task ReadPropertiesAsync(IReadOnlyCollection<IPollable> dataPoints, IDevice tmpDevice, Action completedAction, DeviceActionContext context)
        {
            // Ends reading: Reader completes, completedAction is invoked and ReadAsync is
            // released. For example, round one reads 10 points, setting them makes 2 more visible,
            // round two reads those 2, and round three arrives here with none.
            if (dataPoints.Count == 0)
            {
                this._read.OnCompleted();
                completedAction?.Invoke();
                this._readFinished.TrySetResult(true);
                return;
            }

            // Baseline taken before any value of this round is applied. It is used at completion
            // to find newly visible properties.
            var visibleProperties = await GetVisiblePropertiesAsync(tmpDevice).ConfigureAwait(false);
            // FromAsync with Concat applies each value to the temporary device one at a time, in
            // arrival order, before it is forwarded to Reader.
            context.WhenDataPointRead(dataPoints)
                .Select(c => Observable.FromAsync(async () =>
                {
                    await SetValueAsync(tmpDevice, c).ConfigureAwait(false);
                    return c;
                }))
                .Concat()
                .Subscribe(c =>
                    {
                        this._read?.OnNext(c);
                    },
                    ex =>
                    {
                        // On a read or apply error, Reader fails, ReadAsync is released and the
                        // error is set on the context queue.
                        this._read?.OnError(ex);
                        this._readFinished.TrySetResult(true);
                        context.Queue.SetException(ex);
                    },
                    async () =>
                    {
                        // This completion handler is an async lambda, so any failure of the next
                        // round is caught here and reported through the log and the queue.
                        try
                        {
                            // Detect new visible properties which will be created after setting of previous datapoints.
                            // Yezz you may loops into infinite, but this is the legacy method now.
                            // We wants it so, but be carefully where you use this class!
                            IPollable[] propertiesWithoutReadDataPoints = (await GetVisiblePropertiesAsync(tmpDevice).ConfigureAwait(false))
                                    .Except(visibleProperties).ToArray();
                            // The next round reads only properties visible now but absent from
                            // this round's baseline. An empty difference ends the recursion at the
                            // early exit above.
                            await this.ReadPropertiesAsync(propertiesWithoutReadDataPoints, tmpDevice, completedAction, context).ConfigureAwait(false);
                        }
                        catch (Exception ex)
                        {
                            _logger.Error($"Error reading parameters: {ex}");
                            context.Queue.SetException(ex);
                            this._readFinished.TrySetResult(true);
                        }
                    });
        }

        private async Task SetValueAsync(IDevice device, ChangedValue changeValue)
        {
            var parameters = await device.GetPropertiesAsync().ConfigureAwait(false);
            var property = parameters.Get<IProperty>(changeValue.Channel.Name);
            // A channel with no matching property on the temporary device is ignored.
            if (property != null)
            {
                var value = changeValue.Values.GetValue(changeValue.Channel, CultureInfo.InvariantCulture, DateTimeZone.Utc);
                // A value whose quality is not Good is logged and dropped, and the property keeps
                // its copied value.
                if (value.Quality != ValueQuality.Good)
                {
                    _logger.Warn($"Not valid value received for {property.Name} ({(byte)value.Quality})");
                    return;
                }

                // Each value is set in its own change scope.
                await Using.Async(device.Changes().Begin(), () => { property.Value.SetValue(value.RawValue, false); })
                    .ConfigureAwait(false);
            }
        }
    }
}
