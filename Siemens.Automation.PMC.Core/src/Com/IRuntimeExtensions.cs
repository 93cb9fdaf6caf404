/*
 * Wraps IRuntime's core calls with default arguments. All ExecuteDeviceActionAsync overloads
 * funnel into the two-type-parameter form, using IDeviceActionInit or IDeviceAction where the
 * caller names no type. StartAsync keeps starting the runtime until it gets a connection and asks
 * onErrorAsync how to treat each failure. The WhenDataAvailable overloads turn a single channel
 * into an array and add a fixed 200 ms argument.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core.Project;
using Observable = System.Reactive.Linq.Observable;

namespace Siemens.Automation.PMC.Core.Com
{
    public static class IRuntimeExtensions
    {
        public static Task<TDeviceAction> ExecuteDeviceActionAsync<TInit, TDeviceAction>(this IRuntime runtime,
            string commandName, Action<TInit> initDeviceAction = null,
            IProgress<DeviceActionProgress> progress = null, CancellationToken token = default(CancellationToken))
            where TInit : class, IDeviceActionInit where TDeviceAction : class, IDeviceAction
        {
            // The local function is always a non-null delegate, so a null initDeviceAction simply
            // does nothing when the init is invoked.
            void InitializeDeviceAction(TInit init)
            {
                initDeviceAction?.Invoke(init);
            }

            return runtime.ExecuteDeviceActionAsync<TInit, TDeviceAction>(commandName, InitializeDeviceAction,
                progress, token);
        }

        public static Task<IDeviceAction> ExecuteDeviceActionAsync(this IRuntime runtime,
            string commandName,
            Action<IDeviceActionInit> initDeviceAction = null,
            IProgress<DeviceActionProgress> progress = null, CancellationToken token = default(CancellationToken))
        {
            return runtime.ExecuteDeviceActionAsync<IDeviceActionInit, IDeviceAction>(commandName, initDeviceAction,
                progress, token);
        }

        public static Task<IDeviceAction> ExecuteDeviceActionAsync<TInit>(this IRuntime runtime, string commandName,
            Action<TInit> initDeviceAction,
            IProgress<DeviceActionProgress> progress = null, CancellationToken token = default(CancellationToken))
            where TInit : class, IDeviceActionInit
        {
            return runtime.ExecuteDeviceActionAsync<TInit, IDeviceAction>(commandName, initDeviceAction, progress, token);
        }

        public static async Task<IRuntimeConnection> StartAsync(this IRuntime runtime,
            Action<IDeviceActionInit> init = null,
            Func<Exception, Task<ErrorConfirmation>> onErrorAsync = null,
            IProgress<RuntimeStartProgress> progress = null,
            CancellationToken token = default(CancellationToken))
        {
            IRuntimeConnection connection = null;
            // A start that returns null without throwing is simply tried again.
            while (connection == null)
            {
                try
                {
                    connection = await runtime.StartAsync(init, progress, token).ConfigureAwait(false);
                }
                catch (OperationCanceledException)
                {
                    // Cancellation propagates at once, without consulting onErrorAsync.
                    throw;
                }
                catch (Exception ex)
                {
                    // With no callback the confirmation stays None, so the original exception is
                    // rethrown.
                    var errorConfirmation = ErrorConfirmation.None;
                    if (onErrorAsync != null)
                    {
                        errorConfirmation = await onErrorAsync(ex).ConfigureAwait(false);
                    }

                    // Only None and Cancel end the loop here; any other confirmation value falls
                    // through and the start is retried.
                    switch (errorConfirmation)
                    {
                        case ErrorConfirmation.None:
                            throw;
                        case ErrorConfirmation.Cancel:
                            // The failure is kept as the inner exception of the cancellation.
                            throw new OperationCanceledException("", ex);
                    }
                }
            }

            return connection;
        }

        public static IObservable<ChangedValues> WhenDataAvailable(this IRuntime runtime,
            IPollable channel, TimeSpan cycleTime = default)
        {
            // A null channel yields an empty observable, which completes at once without querying
            // the runtime.
            return channel == null
                ? Observable.Empty<ChangedValues>()
                : WhenDataAvailable(runtime, new IPollable[] { channel }, cycleTime);
        }

        public static IObservable<ChangedValues> WhenDataAvailable(this IRuntime runtime,
            System.Collections.Generic.IEnumerable<IPollable> channels,
            TimeSpan cycleTime = default)
        {
            return runtime.WhenDataAvailable(channels, cycleTime, TimeSpan.FromMilliseconds(200));
        }
    }
}
