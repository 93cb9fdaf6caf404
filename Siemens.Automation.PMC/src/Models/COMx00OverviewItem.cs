/*
 * Represents one breaker behind a COMx00 gateway in an overview list. InitAsync builds the breaker
 * device from its BreakerEntry and, when the unit address is valid, calls StartAsync. StartAsync
 * resolves status and current display objects by device type, registers value-change callbacks,
 * watches the plant identifier data point and starts the device runtime. All of these
 * registrations share one CompositeDisposable, so Stop and Dispose release them together.
 */
using System;
using System.ComponentModel;
using System.Reactive.Disposables;
using System.Threading.Tasks;
using Autofac;
using JetBrains.Annotations;
using IContainer = Autofac.IContainer;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Device.COMx00;
using Siemens.Automation.PMC.Device.Sentron3VA;
using Siemens.Automation.PMC.Device.Breaker;
using Siemens.Automation.PMC.Core.Com;
using System.Reactive.Linq;
using Siemens.Automation.PMC.Core.Logging;
using System.Globalization;
using System.Runtime.CompilerServices;

namespace Siemens.Automation.PMC.Models
{
    public class COMx00OverviewItem : INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// InitAsync sets this field, and StartAsync resolves its display services from it, so
        /// InitAsync must run first.
        /// </summary>
        private IContainer _container;
        private readonly IProjectItemFactory _projectItemFactory;
        private readonly BreakerEntry _breakerEntry;
        /// <summary>
        /// Holds every registration made by StartAsync. It is replaced on each start and set to
        /// null by Stop.
        /// </summary>
        private CompositeDisposable _disposables;
        private string _plantIdentifier;
        private readonly IDevice _gatewayDevice;
        private static readonly ILog _logger = Log.GetLogger(typeof(COMx00OverviewItem));

        public event PropertyChangedEventHandler PropertyChanged;

        public IBreakerStatusDisplay BreakerStatusDisplay { get; private set; }
        public IBreakerCurrentDisplay BreakerCurrentDisplay { get; private set; }
        public IDevice Device { get; private set; }

        public byte BreakerAddress => _breakerEntry.UnitAddress;

        public string PlantIdentifier
        {
            get { return _plantIdentifier; }
            private set
            {
                if (_plantIdentifier != value)
                {
                    _plantIdentifier = value;
                    OnPropertyChanged();
                }
            }
        }

        public string SerialNumber => _breakerEntry.SerialNumber;

        public COMx00OverviewItem(IProjectItemFactory projectItemFactory, IDevice gateway, BreakerEntry breakerEntry)
        {
            _projectItemFactory = projectItemFactory;
            _gatewayDevice = gateway;
            _breakerEntry = breakerEntry;
        }

        public async Task InitAsync(IContainer container)
        {
            _container = container;
            var BreakerEntryDeviceStorage = new BreakerEntryDeviceStorage(_gatewayDevice, _breakerEntry);
            IDevice device = default;

            device = await _projectItemFactory.CreateAsync<IDevice>(Sentron3VA.TypeId, BreakerEntryDeviceStorage);

            Device = device;

            if (_breakerEntry.UnitAddress != Siemens.Automation.PMC.Device.Sentron3VA.BreakerAddress.Invalid)
            {
                // StartAsync is not awaited, so InitAsync returns as soon as the device exists.
                // Exceptions thrown while starting are not observed here.
                StartAsync();
            }
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Subscriptions are stopped before the device is disposed, so no callback arrives for a
        /// disposed device. Device is null afterwards.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                Stop();
                Device?.Dispose();
                Device = null;
            }

        }

        public async Task StartAsync()
        {
            // Disposing the registrations from any earlier start means that calling StartAsync
            // again does not register callbacks twice.
            _disposables?.Dispose();
            _disposables = new CompositeDisposable();

            BreakerStatusDisplay = _container.ResolveKeyed<IBreakerStatusDisplay>(Device.TypeId);

            // Display Update
            _disposables.Add(
                await BreakerStatusDisplay.RegisterAsync(Device, UpdateBreakerState)
            );

            BreakerCurrentDisplay = _container.ResolveKeyed<IBreakerCurrentDisplay>(Device.TypeId);

            _disposables.Add(await BreakerCurrentDisplay.RegisterAsync(UpdateMaxCurrentPhase, Device, CultureInfo.CurrentUICulture));
            // The current display's text fills PlantIdentifier until the device delivers its
            // identification data.
            PlantIdentifier = BreakerCurrentDisplay.DisplayText;

            // Read Plant Identifier
            var parameterSetItemInstances = await Device.GetPropertiesAsync();
            var plantIdentifierDataPoint = parameterSetItemInstances.Get<IPollable>("IDENT_BREAKER_IM1_DATA");

            // Each value the runtime delivers for this data point, with a ten-second time span
            // passed along, replaces PlantIdentifier when the structure is not null. Errors while
            // reading the structure, and errors from the stream itself, are logged and not
            // rethrown.
            _disposables.Add(
                Device.Runtime.WhenDataAvailable(plantIdentifierDataPoint, TimeSpan.FromSeconds(10)).Subscribe(c =>
                    {
                        try
                        {
                            var im1Data = c.Values.GetStructure<Im1Data>(plantIdentifierDataPoint);
                            if (im1Data != null)
                            {
                                PlantIdentifier = im1Data.PlantIdentifier;
                            }
                        }
                        catch (Exception e)
                        {
                            _logger.Error($"StartAsync Im1Data: {e}");
                        }
                    }, 
                    ex => {
                        _logger.Error($"StartAsync: {ex}");
                    }
                )
            );

            // Any exception from starting the runtime is caught and ignored, so the registrations
            // made above stay active.
            try
            {
                _disposables.Add(await Device.Runtime.StartAsync());
            }
            catch
            {

            }

        }

        public void Stop()
        {
            _disposables?.Dispose();
            _disposables = null;
        }

        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private void UpdateBreakerState(ChangedValues values)
        {
            // The update runs on the thread pool so that the callback returns at once.
            // PropertyChanged fires only when the display reports a change, and it fires from a
            // pool thread with the method's name as the property name.
            Task.Run(async () => {
                if(await BreakerStatusDisplay.UpdateChangedValuesAsync(values))
                {
                    OnPropertyChanged(nameof(UpdateBreakerState));
                }
            });
        }

        /// <summary>
        /// Unlike the status update, this runs on the caller's thread and always raises
        /// PropertyChanged.
        /// </summary>
        private void UpdateMaxCurrentPhase(ChangedValues values)
        {
            BreakerCurrentDisplay.UpdateChangedValues(values);
            OnPropertyChanged(nameof(UpdateMaxCurrentPhase));
        }
    }
}
