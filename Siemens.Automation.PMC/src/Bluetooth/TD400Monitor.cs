/*
 * Tracks a TD400 device over Bluetooth and the circuit breaker attached to it, and publishes
 * changes as events. StartAsync resolves three pollable channels, opens a runtime connection and
 * subscribes through WatchForConnectedBreakers. Each batch of values then flows to
 * OnBreakerStateReceivedAsync, which maps battery readings and, when a 3VA or 3WL connection flag
 * is true, builds a matching breaker device in a temporary project and reads its serial or
 * identifier over the TD400's link. StopAsync resets the shared breaker, serial and battery state,
 * and Update re-raises it.
 */
using System;
using System.Globalization;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using NodaTime;
using Siemens.Automation.PMC.Com.Bluetooth;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Logging;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Device.Sentron3VA;
using Siemens.Automation.PMC.Device.Sentron3WL;
using Siemens.Automation.PMC.Device.TD400;
using Siemens.Automation.PMC.Helper;

namespace Siemens.Automation.PMC.Bluetooth
{
    public class TD400Monitor
    {
        private static readonly ILog _logger = Log.GetLogger(typeof(TD400Monitor));

        /// <summary>
        /// Payload of BreakerChangedEvent: the breaker type, or TypeId.Empty when none is known,
        /// plus whatever serial or identifier is stored at the moment the event is raised.
        /// </summary>
        public class ConnectedBreakerEventArg
        {
            public TypeId TypeId { get; set; }
            public string SerialNumber { get; set; }
        }

        /// <summary>
        /// Underlying values are Unknown=0, Ok=1, Low=2, Mid=3. The aliases share values, so Empty
        /// equals Low and Full equals Ok, and subscribers cannot tell an aliased pair apart.
        /// </summary>
        public enum BatteryLevel
        {
            Unknown,
            Ok,
            Low,
            Mid,

            // The app's TD400 screen shows an empty battery as Low and a good one as Full.
            Empty = Low,
            Full = Ok
        }

        public event Action<EventArgs<ConnectedBreakerEventArg>> BreakerChangedEvent;
        public event Action<EventArgs<BatteryLevel>> BatteryLevelEvent;
        public event Action<EventArgs<TD400Monitor>> TD400ConnectionStateChanged;

        private readonly IDeviceFactory _deviceFactory;
        private IRuntimeConnection _td400Connection;
        /// <summary>
        /// Re-entrancy flag for OnBreakerStateReceivedAsync: while one batch is being processed,
        /// further batches are dropped rather than queued.
        /// </summary>
        private bool _receivingFromBreaker;
        /// <summary>
        /// These three channels are filled by StartAsync and must be set before
        /// WatchForConnectedBreakers subscribes to them.
        /// </summary>
        private IPollable _3vaConnectionStateChannel;
        private IPollable _3wlConnectionStateChannel;
        private IPollable _batteryLevelChannel;
        /// <summary>
        /// Serial (3VA) or identifier (3WL) of the attached breaker. An empty string means no
        /// breaker is known, and Update and HandleNoBreakerConnected test it for exactly that.
        /// </summary>
        private string _breakerSerialNumber;
        public IDevice TD400Device { get; }
        public IDevice BreakerDevice { get; private set; }

        /// <summary>
        /// True from a successful runtime start until StopAsync or
        /// StopWatchingConnectedBreakers(true) clears the connection reference.
        /// </summary>
        public bool IsConnected => _td400Connection != null;
        public string CurrentSerialNumber => _breakerSerialNumber;
        private BatteryLevel _batteryLevel;
        private CompositeDisposable _subscriptionDisposables;
        /// <summary>
        /// Set under a lock in StartAsync to reject concurrent starts. It is cleared on each exit
        /// path of StartAsync and when the data subscription completes.
        /// </summary>
        public bool IsConnecting { get; private set; }

        /// <summary>
        /// Returns null when the TD400's com interface is not a BluetoothComInterface.
        /// </summary>
        public async Task<IBluetoothDevice> GetBluetoothDeviceAsync()
        {
            if (await TD400Device.GetComInterfaceAsync().ConfigureAwait(false) is BluetoothComInterface bluetoothComInterface)
            {
                return await bluetoothComInterface.GetBluetoothDeviceAsync().ConfigureAwait(false);
            }

            return null;
        }

        public TD400Monitor(IDevice tdDevice, IDeviceFactory deviceFactory)
        {
            TD400Device = tdDevice;
            _deviceFactory = deviceFactory;
        }

        /// <summary>
        /// Tears down in order: the runtime connection, then the breaker device, then the cached
        /// serial and battery level. Finally it raises BreakerChangedEvent with TypeId.Empty and
        /// TD400ConnectionStateChanged so listeners see the cleared state. Only cancellation is
        /// caught and logged; other exceptions propagate to the caller.
        /// </summary>
        public async Task StopAsync()
        {
            try
            {
                if (_td400Connection != null)
                {
                    await ((Core.IAsyncDisposable)_td400Connection).DisposeAsync().ConfigureAwait(false);
                    _td400Connection = null;
                }

                if (BreakerDevice != null)
                {
                    BreakerDevice.Dispose();
                    BreakerDevice = null;
                }

                _breakerSerialNumber = "";
                _batteryLevel = BatteryLevel.Unknown;
                NotifyBreakerChanged(TypeId.Empty);
                NotifyConnectionChanged();
            }
            catch (OperationCanceledException ex)
            {
                _logger.Warn("Canceled: " + ex);
            }
        }

        public async Task StartAsync()
        {
            // Callers on other threads (the factory's connection event) start it at the same time.
            lock (this)
            {
                if (IsConnecting)
                {
                    return;
                }

                IsConnecting = true;
            }

            // Without a valid Bluetooth address nothing is started, and the flag is reset so a
            // later call can retry; so it is when the check or the channel lookup throws.
            try
            {
                if (!await AddressIsValidAsync().ConfigureAwait(false))
                {
                    IsConnecting = false;
                    return;
                }

                var channels = await TD400Device.GetChannelsAsync().ConfigureAwait(false);
                _3vaConnectionStateChannel = channels.Get<IPollable>("TD400_ETU_CONNECTION_STATE/3VA_CONNECTION_STATE");
                _3wlConnectionStateChannel = channels.Get<IPollable>("TD400_ETU_CONNECTION_STATE/3WL_CONNECTION_STATE");
                _batteryLevelChannel = channels.Get<IPollable>("TD400_DEVICE_POWER_STATE/BATTERY_LEVEL_STATE");
            }
            catch
            {
                IsConnecting = false;
                throw;
            }

            var token = new CancellationToken();

            // An existing connection is reused and only the subscription is renewed; otherwise a
            // new runtime connection is opened first.
            if (!IsConnected)
            {
                try
                {
                    // Failures of the three caught kinds are only logged. The method then returns
                    // normally and raises the connection-changed event with IsConnected still
                    // false.
                    _td400Connection = await TD400Device.Runtime.StartAsync(init: null, onErrorAsync: null, progress: null, token).ConfigureAwait(false);
                    WatchForConnectedBreakers();
                }
                catch (DeviceValidationException)
                {
                    _logger.Warn("Device validation failed for " + TD400Device.ObjectId);
                }
                catch (OperationCanceledException)
                {
                    _logger.Warn("Canceled: " + TD400Device.ObjectId);
                }
                catch (CommunicationException)
                {
                    _logger.Warn("Failed to connect to TD400: " + TD400Device.ObjectId);
                }
                finally
                {
                    IsConnecting = false;
                }
            }
            else
            {
                WatchForConnectedBreakers();
                IsConnecting = false;
            }

            // Raised on each path that gets past the address check, whether or not the connection
            // succeeded.
            NotifyConnectionChanged();
        }

        /// <summary>
        /// Polls the three channels through the runtime, passing a three-second span, and routes
        /// each batch of changed values to OnBreakerStateReceivedAsync. A CommunicationException
        /// from the stream raises TD400ConnectionStateChanged; any other error is ignored, and
        /// completion clears IsConnecting. Each call replaces _subscriptionDisposables with a new
        /// collection.
        /// </summary>
        public void WatchForConnectedBreakers()
        {
            _subscriptionDisposables = new CompositeDisposable();
            _subscriptionDisposables.Add(TD400Device.Runtime.WhenDataAvailable(new IPollable[]
            {
                    _3vaConnectionStateChannel,
                    _3wlConnectionStateChannel,
                    _batteryLevelChannel,
            }, TimeSpan.FromSeconds(3)).Subscribe((changedValues) => { OnBreakerStateReceivedAsync(changedValues); }, (ex) =>
            {
                switch (ex)
                {
                    case CommunicationException _:
                        NotifyConnectionChanged();
                        break;
                    default:
                        break;
                }
            },
            () => IsConnecting = false));
        }

        /// <summary>
        /// Re-raises the cached state without reading the device. The breaker type is TypeId.Empty
        /// when no serial is stored, otherwise the breaker device's type, or Empty if the device is
        /// null. The battery level is raised even when it is Unknown.
        /// </summary>
        public void Update()
        {
            NotifyBreakerChanged(!_breakerSerialNumber.IsNotNullOrEmpty() ? TypeId.Empty : BreakerDevice?.TypeId ?? TypeId.Empty);
            BatteryLevelEvent?.Invoke(new EventArgs<BatteryLevel>(_batteryLevel));
        }

        /// <summary>
        /// Does nothing if no live subscription exists. With stopConnection true it also drops the
        /// connection reference, so IsConnected turns false and the next StartAsync opens a new
        /// runtime connection.
        /// </summary>
        public void StopWatchingConnectedBreakers(bool stopConnection = false)
        {
            if (_subscriptionDisposables != null && !_subscriptionDisposables.IsDisposed)
            {
                if (stopConnection)
                {
                    _td400Connection = null;
                }

                _subscriptionDisposables.Dispose();
                _subscriptionDisposables = null;
            }
        }

        /// <summary>
        /// Returns false when the com interface is not Bluetooth; otherwise the decision is left to
        /// Helper.AddressIsValid on the Bluetooth device.
        /// </summary>
        private async Task<bool> AddressIsValidAsync()
        {
            var ret = false;

            if (await TD400Device.GetComInterfaceAsync().ConfigureAwait(false) is BluetoothComInterface com)
            {
                var btDevice = await com.GetBluetoothDeviceAsync().ConfigureAwait(false);
                ret = Helper.Helper.AddressIsValid(btDevice);
            }

            return ret;
        }


        /// <summary>
        /// The serial sent is whatever _breakerSerialNumber holds at call time, so callers set or
        /// clear it before notifying.
        /// </summary>
        private void NotifyBreakerChanged(TypeId typeId)
        {
            BreakerChangedEvent?.Invoke(new EventArgs<ConnectedBreakerEventArg>(new ConnectedBreakerEventArg { TypeId = typeId, SerialNumber = _breakerSerialNumber }));
        }

        private void NotifyConnectionChanged()
        {
            TD400ConnectionStateChanged?.Invoke(new EventArgs<TD400Monitor>(this));
        }

        /// <summary>
        /// A null batch clears the serial and the re-entrancy flag without raising events. Battery
        /// status is handled first on each batch. The 3VA flag is then checked before 3WL, so if
        /// both are true in one batch only the 3VA path runs. Example: a batch carrying only a
        /// battery value of 15 sets Low, raises BatteryLevelEvent and leaves the breaker untouched.
        /// </summary>
        private async Task OnBreakerStateReceivedAsync(ChangedValues changedValues)
        {
            if (changedValues == null)
            {
                _breakerSerialNumber = "";
                _receivingFromBreaker = false;
                return;
            }
            if (_receivingFromBreaker)
            {
                return;
            }

            _receivingFromBreaker = true;

            try
            {
                HandleBatteryStatus(changedValues);

                if (OnBreakerConnectedChanged(_3vaConnectionStateChannel, changedValues))
                {
                    await Handle3vaConnectedAsync().ConfigureAwait(false);
                }
                else if (OnBreakerConnectedChanged(_3wlConnectionStateChannel, changedValues))
                {
                    await Handle3wlConnectedAsync().ConfigureAwait(false);
                }
                else if (!changedValues.Values.HasValue(_batteryLevelChannel) || changedValues.Values.HasValue(_3vaConnectionStateChannel) || changedValues.Values.HasValue(_3wlConnectionStateChannel))
                {
                    // An update that carries only a battery value keeps a known breaker; an empty
                    // one (the link is lost) clears it.
                    HandleNoBreakerConnected();
                }
            }
            finally
            {
                _receivingFromBreaker = false;
            }
        }

        /// <summary>
        /// Above 20 maps to Ok, 1 to 20 maps to Low, and 0 or below maps to Empty. Example: 21
        /// gives Ok, 20 gives Low, and 0 gives Empty, which has Low's value. The event fires on
        /// each battery reading, even when the level is unchanged.
        /// </summary>
        private void HandleBatteryStatus(ChangedValues changedValues)
        {
            if (changedValues.Values.HasValue(_batteryLevelChannel))
            {
                var batteryLevel = changedValues.Values.GetIntValue(_batteryLevelChannel);
                if (batteryLevel > 20)
                {
                    _batteryLevel = BatteryLevel.Ok;
                }
                else if (batteryLevel > 0)
                {
                    _batteryLevel = BatteryLevel.Low;
                }
                else
                {
                    _batteryLevel = BatteryLevel.Empty;
                }

                BatteryLevelEvent?.Invoke(new EventArgs<BatteryLevel>(_batteryLevel));
            }
        }

        /// <summary>
        /// A new 3VA device is created only when the current breaker is not already one, so
        /// repeated true flags reuse it and just re-read the serial.
        /// </summary>
        private async Task Handle3vaConnectedAsync()
        {
            if (!(BreakerDevice is Sentron3VADevice))
            {
                await Create3VaAsync().ConfigureAwait(false);
            }

            await GetSerialNumberFrom3vaAsync().ConfigureAwait(false);
        }

        /// <summary>
        /// A new 3WL device is created only when the current breaker is not already one; the
        /// identifier is re-read on each true flag.
        /// </summary>
        private async Task Handle3wlConnectedAsync()
        {
            if (!(BreakerDevice is Sentron3WLDevice))
            {
                await Create3wlAsync().ConfigureAwait(false);
            }

            await GetIdentifierFrom3wlAsync().ConfigureAwait(false);
        }

        /// <summary>
        /// Clears only when a serial is known, so repeated empty updates raise no further events.
        /// </summary>
        private void HandleNoBreakerConnected()
        {
            if (_breakerSerialNumber.IsNotNullOrEmpty())
            {
                _breakerSerialNumber = "";
                BreakerDevice = null;
                NotifyBreakerChanged(TypeId.Empty);
            }
        }

        /// <summary>
        /// Reads the breaker's serial data point through the TD400's communication object. An empty
        /// result clears the serial and raises TypeId.Empty. A different non-empty serial is stored
        /// and announced with the 3VA type; if another serial was already known, the new one is
        /// first written into the breaker's property inside a change scope. Example: known "A" and
        /// read "B" writes "B", stores it and notifies, while reading "B" again changes nothing.
        /// </summary>
        private async Task GetSerialNumberFrom3vaAsync()
        {
            var sentron3VAProperties = await BreakerDevice.GetPropertiesAsync().ConfigureAwait(false);
            var breakerSerialInfoProperty = sentron3VAProperties.Get<IPollable>("IDENT_BREAKER_IM0_DATA_ORIG_SerialNumber");

            var td400Com = (BluetoothComInterface)await TD400Device.GetComInterfaceAsync().ConfigureAwait(false);
            var communication = await td400Com.GetAsync().ConfigureAwait(false);
            var dataPointFeature = await communication.GetFeatureAsync<ICommunicationFeatureDataPoints>(BreakerDevice).ConfigureAwait(false);
            var values = await dataPointFeature.ReadDataPointsAsync(communication, new IPollable[]
            {
                breakerSerialInfoProperty,
            }).ConfigureAwait(false);
            var serial = values.GetValue(breakerSerialInfoProperty, CultureInfo.CurrentUICulture, DateTimeZone.Utc).Value;

            if (serial.IsNullOrEmpty())
            {
                _breakerSerialNumber = "";
                NotifyBreakerChanged(TypeId.Empty);
            }
            else
            {
                if (_breakerSerialNumber != serial)
                {
                    if (_breakerSerialNumber.IsNotNullOrEmpty())
                    {
                        await Using.Async(BreakerDevice.Changes().Begin(), async () =>
                        {
                            var properties = await BreakerDevice.GetPropertiesAsync().ConfigureAwait(false);
                            properties.Get<IProperty>("IDENT_BREAKER_IM0_DATA_ORIG_SerialNumber").Value.SetValue(serial, false);
                        }).ConfigureAwait(false);
                    }

                    _breakerSerialNumber = serial;
                    NotifyBreakerChanged(Sentron3VA.TypeId);
                }
            }
        }

        /// <summary>
        /// Same flow as the 3VA serial read, but using the EnvIdentCircuitBreaker property and
        /// announcing the 3WL type.
        /// </summary>
        private async Task GetIdentifierFrom3wlAsync()
        {
            var sentron3WLProperties = await BreakerDevice.GetPropertiesAsync().ConfigureAwait(false);
            var identCircuitBreakerProperty = sentron3WLProperties.Get<IPollable>("EnvIdentCircuitBreaker");

            var td400Com = (BluetoothComInterface)await TD400Device.GetComInterfaceAsync().ConfigureAwait(false);
            var communication = await td400Com.GetAsync().ConfigureAwait(false);
            var dataPointFeature = await communication.GetFeatureAsync<ICommunicationFeatureDataPoints>(BreakerDevice).ConfigureAwait(false);
            var values = await dataPointFeature.ReadDataPointsAsync(communication, new IPollable[]
            {
                identCircuitBreakerProperty,
            }).ConfigureAwait(false);
            var identifier = values.GetValue(identCircuitBreakerProperty, CultureInfo.CurrentUICulture, DateTimeZone.Utc).Value;

            if (identifier.IsNullOrEmpty())
            {
                _breakerSerialNumber = "";
                NotifyBreakerChanged(TypeId.Empty);
            }
            else
            {
                if (_breakerSerialNumber != identifier)
                {
                    if (_breakerSerialNumber.IsNotNullOrEmpty())
                    {
                        await Using.Async(BreakerDevice.Changes().Begin(), async () =>
                        {
                            var properties = await BreakerDevice.GetPropertiesAsync().ConfigureAwait(false);
                            properties.Get<IProperty>("EnvIdentCircuitBreaker").Value.SetValue(identifier, false);
                        }).ConfigureAwait(false);
                    }

                    _breakerSerialNumber = identifier;
                    NotifyBreakerChanged(Sentron3WL.TypeId);
                }
            }
        }

        /// <summary>
        /// Reads the TD400's DeviceAddress data point over its Bluetooth communication and returns
        /// its string value. The cast throws if the com interface is not Bluetooth.
        /// </summary>
        public async Task<string> GetMacAddress()
        {
            var td400Properties = await TD400Device.GetPropertiesAsync().ConfigureAwait(false);
            var td400MacInfoProperty = td400Properties.Get<IPollable>("DeviceAddress");

            var td400Com = (BluetoothComInterface)await TD400Device.GetComInterfaceAsync().ConfigureAwait(false);
            var communication = await td400Com.GetAsync().ConfigureAwait(false);
            var dataPointFeature = await communication.GetFeatureAsync<ICommunicationFeatureDataPoints>(TD400Device).ConfigureAwait(false);
            var values = await dataPointFeature.ReadDataPointsAsync(communication, new IPollable[]
            {
                td400MacInfoProperty,
            }).ConfigureAwait(false);
            return values.GetValue(td400MacInfoProperty, CultureInfo.CurrentUICulture, DateTimeZone.Utc).Value;
        }

        /// <summary>
        /// True only when the batch contains a value for the channel and that value is true; a
        /// false flag and an absent flag both yield false.
        /// </summary>
        private static bool OnBreakerConnectedChanged(IPollable pollable, ChangedValues changedValues)
        {
            return changedValues.Values.HasValue(pollable) && changedValues.Values.GetBoolValue(pollable);
        }

        /// <summary>
        /// Replaces the breaker with a fresh 3VA device from the factory and registers it with the
        /// TD400 in a temporary project. Inside a change scope it then gives the device a front
        /// side bus com interface built from the TD400's Bluetooth address and name. Finally it
        /// saves the project again.
        /// </summary>
        private async Task Create3VaAsync()
        {
            BreakerDevice?.DisposeAsync().ConfigureAwait(false);

            var com = (BluetoothComInterface)await TD400Device.GetComInterfaceAsync().ConfigureAwait(false);
            BreakerDevice = _deviceFactory.GetDevice(Sentron3VA.TypeId);
            var tempProject = await CreateTempProject(TD400Device, BreakerDevice);
            await Using.Async(BreakerDevice.Changes().Begin(), async () =>
            {
                var btDevice = await com.GetBluetoothDeviceAsync().ConfigureAwait(false);
                await BreakerDevice.SetComInterfaceAsync(
                    _deviceFactory.GetComInterfaceFactory().Create(
                        Sentron3VA.TypeId,
                        DeviceInterfaceId.FrontSideBus,
                        new BluetoothComInterfaceDataProvider
                        {
                            BluetoothAddress = btDevice.Address,
                            BluetoothName = btDevice.Name
                        })).ConfigureAwait(false);
            }).ConfigureAwait(false);
            await tempProject.SaveAsync().ConfigureAwait(false);
        }

        /// <summary>
        /// Same steps as Create3VaAsync for a 3WL device, plus AdjustDependenciesAsync inside the
        /// change scope after the com interface is set.
        /// </summary>
        private async Task Create3wlAsync()
        {
            BreakerDevice?.DisposeAsync().ConfigureAwait(false);

            var com = (BluetoothComInterface)await TD400Device.GetComInterfaceAsync().ConfigureAwait(false);
            BreakerDevice = _deviceFactory.GetDevice(Sentron3WL.TypeId);
            var tempProject = await CreateTempProject(TD400Device, BreakerDevice);
            await Using.Async(BreakerDevice.Changes().Begin(), async () =>
            {
                var btDevice = await com.GetBluetoothDeviceAsync().ConfigureAwait(false);
                await BreakerDevice.SetComInterfaceAsync(
                _deviceFactory.GetComInterfaceFactory().Create(
                    Sentron3WL.TypeId,
                    DeviceInterfaceId.FrontSideBus,
                    new BluetoothComInterfaceDataProvider
                    {
                        BluetoothAddress = btDevice.Address,
                        BluetoothName = btDevice.Name
                    })).ConfigureAwait(false);
                await BreakerDevice.AdjustDependenciesAsync().ConfigureAwait(false);
            }).ConfigureAwait(false);
            await tempProject.SaveAsync().ConfigureAwait(false);
        }


        /// <summary>
        /// Builds a project from the factory holding the TD400 and the breaker (under MasterData)
        /// and links the breaker to the TD400 as a gateway child. It saves the project here, and
        /// the caller saves it again after changing the breaker.
        /// </summary>
        private async Task<IProject> CreateTempProject(IDevice td400Device, IDevice breakerDevice)
        {
            var project = _deviceFactory.GetProject();
            await project.Items.AddAsync(td400Device).ConfigureAwait(false);
            await project.Items.AddAsync(breakerDevice, project.MasterData).ConfigureAwait(false);
            await (await td400Device.GetLinksAsync().ConfigureAwait(false)).AddAsync(breakerDevice.ObjectId, RelationId.GatewayChildren).ConfigureAwait(false);
            await project.SaveAsync().ConfigureAwait(false);

            return project;
        }
    }
}
