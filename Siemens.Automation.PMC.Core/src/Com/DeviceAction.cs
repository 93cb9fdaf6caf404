/*
 * Runs one action against a device as a fixed sequence of steps on the context's queue: user
 * confirmation, device validation, password validation, the action itself and finalization.
 * Callers first configure an instance through the init interfaces, then call
 * IDeviceAction.ExecuteAsync, which builds a DeviceActionContext and returns the queue's task.
 * Each step hands on by calling context.Queue.Continue, or ends the run with SetCanceled or
 * SetException. RunAsync wraps the steps so that a thrown exception attempts finalization and then
 * fails the queue. Subclasses override the step methods and use the feedback and validation
 * helpers, which report errors to the user and fail the queue.
 */
using Newtonsoft.Json.Linq;
using Siemens.Automation.PMC.Core.Logging;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Project;
using System;
using System.Collections;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Siemens.Automation.PMC.Core.Com
{
    /// <summary>
    /// Configuration is write-only through explicit interface members, so it can be set only
    /// through an IDeviceActionInit or IDefaultDeviceActionInit reference; ExecuteAsync reads that
    /// state when it builds the context.
    /// </summary>
    public class DeviceAction : IDeviceAction, IDisposable, IDefaultDeviceActionInit, IDeviceActionInit
    {
        /// <summary>
        /// One logger shared by all instances; the overridable Logger property returns it unless a
        /// subclass supplies another, while the feedback helpers below write to this static logger
        /// directly.
        /// </summary>
        private static readonly ILog _logger = Log.GetLogger(typeof(DeviceAction), "");

        /// <summary>
        /// Null when the parameterless constructor is used; the context then gets null
        /// FeatureToggle and Feedback, and confirmation and error reporting go on without a user
        /// dialog.
        /// </summary>
        private readonly IDeviceActionEnvironment _environment;
        private bool _isQuiet;
        private Func<Task> _executeAsyncAction;

        #region IFeedbackServiceOptions

        /// <summary>
        /// Every option defaults to enabled, so a new action asks for confirmation and runs both
        /// validations unless an init setter turns them off.
        /// </summary>
        private bool _isCancelEnabled =  true;
        private bool _isDisplayErrorEnabled = true;
        private bool _isProgressBarEnabled = true;
        private bool _isConfirmationEnabled = true;
        private bool _isDeviceValidationEnabled = true;
        private bool _isPasswordValidationEnabled = true;
        private DeviceValidationFlags _deviceValidationFlags = DeviceValidationFlags.Overwrite;
        private PasswordValidationFlags _passwordValidationFlags = PasswordValidationFlags.Break;

        #endregion

        #region

        public DeviceAction()
        {
        }

        public DeviceAction(IDeviceActionEnvironment environment)
        {
            _environment = environment;
        }

        #endregion

        #region 

        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
        }

        #endregion

        #region IDeviceActionInit

        bool IDeviceActionInit.IsCancelEnabled { set { _isCancelEnabled = value; } }
        bool IDeviceActionInit.IsDisplayErrorEnabled { set { _isDisplayErrorEnabled = value; } }
        bool IDeviceActionInit.IsProgressBarEnabled { set { _isProgressBarEnabled = value; } }
        bool IDeviceActionInit.IsQuiet { set { _isQuiet = value; } }
        bool IDeviceActionInit.IsConfirmationEnabled { set { _isConfirmationEnabled = value; } }
        /// <summary>
        /// Unlike the other settings, these two can also be read back, so an initializer can
        /// inspect the current value before changing it.
        /// </summary>
        bool IDeviceActionInit.IsDeviceValidationEnabled { get { return _isDeviceValidationEnabled; } set { _isDeviceValidationEnabled = value; } }
        bool IDeviceActionInit.IsPasswordValidationEnabled { get { return _isPasswordValidationEnabled; } set { _isPasswordValidationEnabled = value; } }
        DeviceValidationFlags IDeviceActionInit.DeviceValidationFlags { set { _deviceValidationFlags = value; } }
        PasswordValidationFlags IDeviceActionInit.PasswordValidationFlags { set { _passwordValidationFlags = value; } }

        /// <summary>
        /// Both overloads forward to the single overridable SetParameterAsync, which by default
        /// ignores the value; a subclass can turn it into a typed object with GetParameterAsync.
        /// </summary>
        async Task IDeviceActionInit.SetParametersAsync(JObject payload)
        {
            await SetParameterAsync(payload).ConfigureAwait(false);
        }

        async Task IDeviceActionInit.SetParametersAsync(object parameter)
        {
            await SetParameterAsync(parameter).ConfigureAwait(false);
        }

        #endregion

        #region IDefaultDeviceActionInit

        /// <summary>
        /// The delegate stored here is awaited by the default ExecuteAsync step before it continues
        /// the queue; if it is left unset, that step only continues.
        /// </summary>
        Func<Task> IDefaultDeviceActionInit.ExecuteAsync { set { _executeAsyncAction = value; } }

        #endregion

        #region IDeviceAction

        Task IDeviceAction.ExecuteAsync(ICommunication communication, IDevice device, IProgress<DeviceActionProgress> progress, CancellationToken userToken, CancellationToken processToken)
        {
            // The context copies the switch values at this moment, so changing them through the
            // init interface afterwards does not affect a run already started.
            var context = new DeviceActionContext(communication, device, progress, userToken, processToken)
            {
                FeatureToggle = _environment?.FeatureToggle,
                Feedback = _environment?.Feedback,
                IsConfirmationEnabled = _isConfirmationEnabled,
                IsDeviceValidationEnabled = _isDeviceValidationEnabled,
                IsPasswordValidationEnabled = _isPasswordValidationEnabled,
            };

            // A process token that is already cancelled completes the returned task as canceled
            // before any step runs, finalization included.
            if (processToken.IsCancellationRequested)
            {
                context.Queue.SetCanceled();
                return context.Queue.Task;
            }

            // Steps are queued in this order; each one hands on by calling context.Queue.Continue,
            // or stops the sequence with SetCanceled or SetException.
            context.Queue
                .Add(RunConfirmationAsync)
                .Add(RunDeviceValidationAsync)
                .Add(RunPasswordValidationAsync)
                .Add(RunExecuteAsync)
                .Add(RunFinalizeAsync)
                .Start();

            return context.Queue.Task;
        }

        #endregion

        #region Overridable

        /// <summary>
        /// Gets the logger for this instance.
        /// </summary>
        public virtual ILog Logger { get { return _logger; } }

        /// <summary>
        /// The default does nothing with the parameter, so an action that needs input overrides
        /// this.
        /// </summary>
        protected virtual Task SetParameterAsync(object parameter)
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// The question runs on a background task and this method returns at once, so the outcome
        /// reaches the queue only through the queue calls. No cancels the run and any other answer
        /// continues. A failing query goes to SetException directly, not through RunAsync's catch
        /// block. With no feedback service the step continues without asking.
        /// </summary>
        protected virtual Task ConfirmationAsync(DeviceActionContext context)
        {
            _ = Task.Run(async () =>
            {
                try
                {
                    if (context.Feedback != null)
                    {
                        if (await context.Feedback.QueryAsync(Resource.DoYouReallyWant_CAT_MESSAGE, FeedbackChoice.Yes | FeedbackChoice.No, context.Device).ConfigureAwait(false) == FeedbackChoice.No)
                        {
                            context.Queue.SetCanceled();
                            return;
                        }
                    }
                }
                catch (Exception ex)
                {
                    context.Queue.SetException(ex);
                    return;
                }
                context.Queue.Continue();
            });

            return Task.CompletedTask;
        }

        /// <summary>
        /// The default validation steps just continue. An override calls Continue itself on
        /// success, or uses a FeedbackError helper, which fails the queue.
        /// </summary>
        protected virtual Task DeviceValidationAsync(DeviceActionContext context)
        {
            context.Queue.Continue();
            return Task.CompletedTask;
        }

        protected virtual Task PasswordValidationAsync(DeviceActionContext context)
        {
            context.Queue.Continue();
            return Task.CompletedTask;
        }

        /// <summary>
        /// Continue is reached only if the delegate completes; if it throws, RunAsync catches the
        /// exception, runs FinalizeAsync and fails the queue.
        /// </summary>
        protected virtual async Task ExecuteAsync(DeviceActionContext context)
        {
            if (_executeAsyncAction != null)
            {
                await _executeAsyncAction().ConfigureAwait(false);
            }
            context.Queue.Continue();
        }

        /// <summary>
        /// RunAsync also calls this after an earlier step throws, so overrides run after partial
        /// work as well as after success.
        /// </summary>
        protected virtual Task FinalizeAsync(DeviceActionContext context)
        {
            context.Queue.Continue();
            return Task.CompletedTask;
        }

        protected async Task<ICommand> GetCommandAsync(DeviceActionContext context)
        {
            // Reads DeviceActionAttribute from the runtime type, inherited attributes included,
            // and looks its command name up in the device's commands; without the attribute the
            // result is null.
            if (GetType().GetCustomAttributes(typeof(DeviceActionAttribute), true).FirstOrDefault() is DeviceActionAttribute attribute)
            {
                return (await context.Device.GetCommandsAsync().ConfigureAwait(false)).Get<ICommand>(attribute.CommandName);
            }
            return null;
        }

        /// <summary>
        /// Tries three shapes in order. An instance already of type T is returned as is, a JObject
        /// is deserialized into T with ToObject, and a CommandParameter resolves the value
        /// asynchronously. Anything else, null included, raises ArgumentException naming the
        /// runtime type, which formats as empty for null.
        /// </summary>
        protected async Task<T> GetParameterAsync<T>(object parameter)
            where T : class
        {
            if (parameter is T config)
            {
                return config;
            }

            if (parameter is JObject json)
            {
                return json.ToObject<T>();
            }

            if (parameter is CommandParameter commandParameter)
            {
                return await commandParameter.GetParameterAsync<T>().ConfigureAwait(false);
            }

            throw new ArgumentException(string.Format(Resource.MissingParameter_CAT_MESSAGE, parameter?.GetType().FullName), nameof(parameter));
        }

        #endregion Overridable

        #region Feedback Helper

        /// <summary>
        /// Like each helper in this region, it logs the problem and then fails the queue through
        /// FeedbackError, so the calling step ends the run this way instead of calling Continue.
        /// </summary>
        protected void FeedbackErrorSerialNumberMismatch(DeviceActionContext context, string offlineSerialNumber, string onlineSerialNumber)
        {
            _logger.Error($"{nameof(FeedbackErrorSerialNumberMismatch)} at device '{context.Device}': offline='{offlineSerialNumber}', online='{onlineSerialNumber}'");

            FeedbackError(context, DeviceValidationError.SerialNumberMismatch
                , string.Format(Resource.SerialNumberMismatch_CAT_MESSAGE)
                , string.Format(Resource.SerialNumberMismatch_CAT_MESSAGEDETAILS, offlineSerialNumber, onlineSerialNumber));
        }

        protected void FeedbackErrorDeviceInBootloaderMode(DeviceActionContext context)
        {
            _logger.Error($"{nameof(FeedbackErrorDeviceInBootloaderMode)} at device '{context.Device}'");

            // The same resource text serves as both title and details.
            FeedbackError(context, DeviceValidationError.DeviceInBootloaderMode
                , Resource.DeviceInBootloaderMode_CAT_MESSAGE
                , Resource.DeviceInBootloaderMode_CAT_MESSAGE);
        }

        protected void FeedbackErrorUnknownDeviceType(DeviceActionContext context, params string[] expectedProductNames)
        {
            _logger.Error($"{nameof(FeedbackErrorUnknownDeviceType)} at device '{context.Device}': expected name='{expectedProductNames.ToString(", ")}'");

            // The message names the expected product names, joined with commas, and the product
            // name read from the device; the details are empty.
            FeedbackError(context, DeviceValidationError.UnknownDeviceType
                , string.Format(Resource.UnknownDevice_CAT_MESSAGE, expectedProductNames.ToString(", "), context.DeviceInformation.ProductName)
                , ""
                );
        }

        protected void FeedbackErrorUnknownOrderNumber(DeviceActionContext context)
        {
            _logger.Error($"{nameof(FeedbackErrorUnknownOrderNumber)} at device '{context.Device}'");

            FeedbackError(context, DeviceValidationError.UnknownOrderNumber
                , string.Format(Resource.UnknownOrderNumber_CAT_MESSAGE, context.DeviceInformation.OrderNumber)
                , ""
                );
        }

        protected void FeedbackErrorUnknownFirmwareVersion(DeviceActionContext context)
        {
            _logger.Error($"{nameof(FeedbackErrorUnknownFirmwareVersion)} at device '{context.Device}'");

            FeedbackError(context, DeviceValidationError.UnknownFirmwareVersion
                , string.Format(Resource.UnknownFirmwareVersion_CAT_MESSAGE, context.DeviceInformation.FirmwareVersion)
                , ""
                );
        }

        protected void FeedbackErrorDeviceConnection(DeviceActionContext context)
        {
            _logger.Error($"{nameof(FeedbackErrorDeviceConnection)} at device '{context.Device}'");

            FeedbackError(context, DeviceValidationError.DeviceNotInConnectedState
                , Resource.DeviceIsNotConnected
                , Resource.DeviceIsNotConnected);
        }

        #endregion

        #region

        protected async Task<bool> ValidateProductNameAsync(DeviceActionContext context)
        {
            // The check runs only while the SkipValidateProductName toggle is inactive; when the
            // toggle is active, true is returned without reading anything.
            if (context.FeatureToggle.SkipValidateProductName().IsInactive)
            {
                // The expected names come from the device's type identifier; the actual name is
                // read from the device into context.DeviceInformation.
                var expectedProductNames = await context.Device.TypeId.GetIdentifierAsync().ConfigureAwait(false);

                await context.ReadProductNameAsync().ConfigureAwait(false);

                if (!context.DeviceInformation.IsProductName(expectedProductNames))
                {
                    // The helper has already started failing the queue, so a caller receiving
                    // false ends its step without calling Continue.
                    FeedbackErrorUnknownDeviceType(context, expectedProductNames);
                    return false;
                }
            }
            return true;
        }

        #endregion

        /// <summary>
        /// Fire-and-forget: the error dialog is awaited on a background task, and the finally block
        /// fails the queue with a DeviceValidationException even when there is no feedback service
        /// or the dialog throws, so the run ends with the validation error once the dialog call has
        /// finished.
        /// </summary>
        private void FeedbackError(DeviceActionContext context, DeviceValidationError error, string title, string details = "")
        {
            _ = Task.Run(async () =>
            {
                try
                {
                    if (context.Feedback != null)
                    {
                        await context.Feedback.ErrorAsync(title, details).ConfigureAwait(false);
                    }
                }
                finally
                {
                    context.Queue.SetException(new DeviceValidationException(error, title, this));
                }
            });
        }

        /// <summary>
        /// Shared wrapper for every step: it checks the context's cancellation token first, so a
        /// cancellation between steps surfaces as an exception here, and then awaits the step.
        /// </summary>
        private async Task RunAsync(DeviceActionContext context, Func<DeviceActionContext, Task> part, bool isFinal = false)
        {
            try
            {
                context.CancellationToken.ThrowIfCancellationRequested();
                await part(context).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                // On failure the queue is marked failed and finalization gets one attempt unless
                // this is the finalize step itself; the exception then completes the queue. A
                // cancellation caught here is reported through SetException, not SetCanceled.
                // Example: ExecuteAsync throws InvalidOperationException and FinalizeAsync then
                // throws IOException, so the queue receives an AggregateException holding both,
                // the original first.
                context.Queue.SetFailed();
                if (!isFinal)
                {
                    try
                    {
                        await FinalizeAsync(context).ConfigureAwait(false);
                    }
                    catch (Exception f)
                    {
                        ex = new AggregateException(new[] { ex, f });
                    }
                }
                context.Queue.SetException(ex);
            }
        }

        private async Task RunConfirmationAsync(DeviceActionContext context)
        {
            // A switched-off step skips the wrapper and continues directly, so no cancellation
            // check happens for it.
            if (!context.IsConfirmationEnabled)
            {
                context.Queue.Continue();
                return;
            }
            await RunAsync(context, ConfirmationAsync).ConfigureAwait(false);
        }

        private async Task RunDeviceValidationAsync(DeviceActionContext context)
        {
            if (!context.IsDeviceValidationEnabled)
            {
                context.Queue.Continue();
                return;
            }
            await RunAsync(context, DeviceValidationAsync).ConfigureAwait(false);
        }

        private async Task RunPasswordValidationAsync(DeviceActionContext context)
        {
            if (!context.IsPasswordValidationEnabled)
            {
                context.Queue.Continue();
                return;
            }
            await RunAsync(context, PasswordValidationAsync).ConfigureAwait(false);
        }

        private async Task RunExecuteAsync(DeviceActionContext context)
        {
            await RunAsync(context, ExecuteAsync).ConfigureAwait(false);
        }

        private async Task RunFinalizeAsync(DeviceActionContext context)
        {
            // isFinal keeps RunAsync from calling FinalizeAsync again when finalization itself
            // throws.
            await RunAsync(context, FinalizeAsync, true).ConfigureAwait(false);
        }
    }
}
