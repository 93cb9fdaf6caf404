/*
 * Reads and writes the device parameters listed in a ParameterData set and copies the results into
 * the project. StartPollingAsync runs GetDataAsync on the thread pool. GetDataAsync builds a fresh
 * com interface like the device's current one and starts the "ReadAllParameters" action, whose
 * stream of values fills each matching item's online value and raises the per-value and completion
 * events. WriteToDeviceAsync runs "WriteParameters", and each written address resets the item's
 * online value to its project value. UpdateParametersAsync later copies differing online values of
 * read items into the device's properties.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using Autofac;
using Siemens.Automation.PMC.App.Common;
using Siemens.Automation.PMC.Com.Bluetooth;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Logging;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Device.TD400;
using Timer = System.Timers.Timer;

namespace Siemens.Automation.PMC
{
    public sealed class ParametersConnectionHandler : IConnectionHandler, IDisposable, IWriteParameterHandler, IUpdateProjectParameters, IOnlineReceiver
    {
        /// <summary>
        /// Replaced on every GetDataAsync run; Dispose cancels _cts only while this exists and is
        /// not yet disposed, so cancellation needs polling to have started.
        /// </summary>
        private CompositeDisposable _disposables;
        private readonly IDevice _device;
        private bool _disposed;
        /// <summary>
        /// Set true inside the read action's init callback, and set false again on a stream error
        /// or a failed start.
        /// </summary>
        private bool _isActive = false;
        private readonly ParameterData _parameterData;
        /// <summary>
        /// One source for the handler's whole life; once cancelled, any later poll starts with a
        /// cancelled token.
        /// </summary>
        private readonly CancellationTokenSource _cts;
        private readonly IContainer _container;

        public ParametersConnectionHandler(IDevice device, ParameterData parameterData, IContainer container)
        {
            _device = device;
            _parameterData = parameterData;
            _container = container;
            _cts = new CancellationTokenSource();
        }

        public event EventHandler<EventArgs> OnAllOnlineValueReceived;
        public event EventHandler<EventArgs<string>> OnOnlineValueReceived;
        public event EventHandler<EventArgs> OnConnectionLost;

        bool IConnectionHandler.IsActive => _isActive;

        async Task IConnectionHandler.StartPollingAsync()
        {
            // AllPollables is copied with ToList before the background run, so later changes to
            // that collection do not reach this poll.
            await Task.Run(() => GetDataAsync(_parameterData.AllPollables.ToList(), _cts.Token, _container));
        }

        public event EventHandler<EventArgs> OnAllValueWritten;
        public event EventHandler<EventArgs<IPollable>> OnValueWritten;

        async Task IWriteParameterHandler.WriteToDeviceAsync(IList<IPollable> dataPoints)
        {
            try
            {
                // Only data points that also implement IDataPointAddress are sent; others are
                // dropped without notice.
                var dataPointAddresses = dataPoints.OfType<IDataPointAddress>().ToList();
               await (_device.Runtime).ExecuteDeviceActionAsync<IWriteParametersDeviceActionInit>("WriteParameters", param =>
                {
                    param.AddRange(dataPointAddresses);
                    // ParamOnOnValueWritten is the registered callback that updates the matching
                    // parameter item for a written address.
                    param.SetCallback(ParamOnOnValueWritten);
                }, null, CancellationToken.None);
            }
            catch (Exception ex)
            {
                // The exception is printed and not rethrown, so OnAllValueWritten below is raised
                // even when the write failed.
                Console.WriteLine(ex.Message);
            }

            OnAllValueWritten?.Invoke(this, EventArgs.Empty);
        }

        private async Task GetDataAsync(List<IPollable> pollables, CancellationToken token, IContainer container)
        {
            _disposables = new CompositeDisposable();
            try
            {
                 var newComInterface = await CopyComInterfaceAsync(container).ConfigureAwait(false);
              
                 await _device
                    .Runtime
                    .ExecuteDeviceActionAsync<IReadAllParametersDeviceActionInit, IReadParameterAction>("ReadAllParameters", readParameters =>
                     {
                         _isActive = true;
                         readParameters.DataPoints = pollables;
                         // The project and a device of the same TypeId are resolved from the
                         // container each time a factory runs, while the com-interface factory
                         // always returns the one copy built above.
                         readParameters.SetFactories(() => container.Resolve<IProject>(), () => container.ResolveKeyed<IDevice>(_device.TypeId),() => newComInterface);
                         readParameters
                            .WhenDataPointRead()
                            .Subscribe(DataPointReceived, ex =>
                            {
                                Console.WriteLine(ex.Message);
                                _isActive = false;
                                OnConnectionLost?.Invoke(this,new EventArgs());
                            }, OnCompleted);
                     }, null, token);
            }
            catch (Exception ex)
            {
                // A failure while copying the interface or starting the action is only logged;
                // OnConnectionLost is not raised on this path.
                Console.WriteLine(ex.Message);
                _isActive = false;
            }
        }
        private async Task<IComInterface> CopyComInterfaceAsync(IContainer container)
        {
            var comInterface = await _device.GetComInterfaceAsync();
            DevicePropertyHandler devicePropertyHandler = new DevicePropertyHandler();
            // Keeps the text before the first colon, so "host:port" becomes "host".
            var hostAddress = (await devicePropertyHandler.GetIPAddress(_device)).Split(':')[0];
            IComInterfaceDataProvider dataProvider;
            // Only a FrontSideBus interface that is Bluetooth gets a Bluetooth provider; every
            // other case uses TCP on the Modbus port with the device address.
            if (comInterface.DeviceInterfaceId == DeviceInterfaceId.FrontSideBus)
            {           
                if (comInterface is BluetoothComInterface bluetoothComInterface)
                {
                    var dev = await bluetoothComInterface.GetBluetoothDeviceAsync().ConfigureAwait(false);
                    dataProvider = new BluetoothComInterfaceDataProvider()
                    {
                        BluetoothAddress = dev.Address,
                        BluetoothName = dev.Name
                    };
                }
                else
                {
                    dataProvider = new TcpComInterfaceDataProvider(new HostAddress(hostAddress, TcpPort.Modbus), TcpPort.Modbus, comInterface.DeviceAddress);
                }
            }
            else
            {
                dataProvider = new TcpComInterfaceDataProvider(new HostAddress(hostAddress, TcpPort.Modbus), TcpPort.Modbus, comInterface.DeviceAddress);
            }

            // The returned interface is created from the provider for the device's type and
            // interface id, not taken from the device itself.
            return container.Resolve<IComInterfaceFactory>().Create(_device.TypeId, comInterface.DeviceInterfaceId,
                dataProvider);
        }

        private void OnCompleted()
        {
            OnAllOnlineValueReceived?.Invoke(this, EventArgs.Empty);

        }

        /// <summary>
        /// Looks the item up by name first in Parameters, then through a blocking GetDataAsync
        /// call; values with no item are ignored.
        /// </summary>
        private void DataPointReceived(ChangedValue values)
        {
            
            var pollable = values.Channel;
            var param = "";
            var valueReceived = values.Values.GetValue(pollable, LanguageHandler.CurrentUiCulture, SystemTimeZone.Instance.Current);
            var parameter = _parameterData.Parameters.FirstOrDefault(x => x.Name == pollable.Name);
            if (parameter == null)
            {
                parameter = _parameterData.GetDataAsync(pollable.Name).Result;
            }
            if(parameter == null) return;
            // Marks the item as read, which UpdateParametersAsync requires before copying its
            // value.
            parameter.IsQualityValue = true;
            var validProp = pollable as IProperty;
            var formatter = FormatterFactory.GetFormatter(validProp);
            // Formatting runs only when the trimmed value is non-empty or the property has a
            // drop-down list; otherwise the online value becomes "". For example " 12 " reaches
            // the formatter as "12".
            if (!string.IsNullOrEmpty(valueReceived.Value.Trim()) || validProp?.DropDownList != null)
            {
                param = formatter.FormatDeviceParamters(valueReceived.Value.Trim());

            }
            parameter.OnlineValue = param;
            // The stored form is built from the raw device value together with the formatted text.
            parameter.OnlineValueForStorage = formatter.GetValueForStorage(valueReceived.RawValue, param);
            
            OnOnlineValueReceived?.Invoke(this, new EventArgs<string>(pollable.Name));
        }

        /// <summary>
        /// Only addresses that are also IPollable are handled; the item's online value is reset to
        /// its project value only if it already had one.
        /// </summary>
        private void ParamOnOnValueWritten(IDataPointAddress address)
        {
            if (address is IPollable pollable)
            {
                var parameter = _parameterData.Parameters.FirstOrDefault(x => x.Name == address.Name);
                if (parameter != null && parameter.OnlineValue.IsNotNullOrEmpty())
                {
                    parameter.OnlineValue = parameter.ProjectValue;
                    parameter.RefreshRequired = true;
                }

                OnValueWritten?.Invoke(this, new EventArgs<IPollable>(pollable));
            }
        }

        public void Dispose()
        {
            // Makes Dispose idempotent.
            if (_disposed)
            {
                return;
            }

            if (_disposables != null && !_disposables.IsDisposed)
            {
                _cts?.Cancel();
                _disposables.Dispose();
                _disposables = null;
            }

            _disposed = true;
        }

        /// <summary>
        /// Returns true if at least one property was written. A missing item is skipped because
        /// both sides of the comparison are then null. Example: ProjectValue "5" and OnlineValue "
        /// 7" differ after trimming, so OnlineValueForStorage is written and ProjectValue becomes "
        /// 7".
        /// </summary>
        async Task<bool> IUpdateProjectParameters.UpdateParametersAsync()
        {
            bool parameterUpdated = false;
            foreach (var pollable in _parameterData.AllPollables)
            {
                var param = _parameterData.Parameters.FirstOrDefault(x => x.Name == pollable.Name);
                if (param == null || param.IsQualityValue)
                {
                    if (param?.ProjectValue.Trim() != param?.OnlineValue.Trim())
                    {
                        // An empty online value writes an empty string instead of the stored form.
                        if (string.IsNullOrEmpty(param.OnlineValue.Trim()))
                        {
                            await WriteValuesAsync(pollable, param, string.Empty);
                            parameterUpdated = true;
                        }
                        else
                        {
                            var value = param.OnlineValueForStorage;
                            await WriteValuesAsync(pollable, param, value);
                            parameterUpdated = true;
                        }

                    }
                }
            }

            return parameterUpdated;
        }

        async Task IUpdateProjectParameters.UpdateParameter(IDevice communicationDevice, IParameterSetItem parameterSetItem, string value, IDevice splxDevice)
        {
            // The property is set inside the change scope opened by Changes().Begin() on the
            // communication device.
            await Using.Async(communicationDevice.Changes().Begin(), () =>
            {
                (parameterSetItem as IProperty)?.Value.SetValue(value, false);
            });

            if (splxDevice != null)
            {
                var parameters = await splxDevice.GetPropertiesAsync().ConfigureAwait(false);
                // The second device's property is found by the same name and given the same value.
                await Using.Async(splxDevice.Changes().Begin(), () =>
                {
                    // Items that are not properties are skipped for the second device.
                    if (!(parameterSetItem is IProperty property))
                    {
                        return;
                    }

                    parameters.Get<IProperty>(property.Name).Value
                        .SetValue(value, false);
                });
            }

            // The project is saved only after both devices have been updated.
            var project = await ProjectHandler.GetProjectAsync();
            await project.SaveAsync(null);
        }

        private async Task WriteValuesAsync(IPollable pollable, ParameterDataItem param, string value)
        {
            await Using.Async(_device.Changes().Begin(), () =>
            {
                (pollable as IProperty)?.Value.SetValue(value, false);
            });
            // ProjectValue takes the displayed online value, not the stored form that was written,
            // so a later trimmed comparison treats the pair as equal.
            param.ProjectValue = param.OnlineValue;
            param.RefreshRequired = true;
        }


    }
}
