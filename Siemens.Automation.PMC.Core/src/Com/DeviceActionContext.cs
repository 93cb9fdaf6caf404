using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using NodaTime;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Core.Com
{
    /// <summary>
    /// Context for execution device actions (<see cref="ICommand"/>).
    /// </summary>
    public class DeviceActionContext
    {
        #region Constructors

        /// <summary>
        /// CTOR.
        /// </summary>
        public DeviceActionContext(ICommunication communication = null, IDevice device = null,
                                   IProgress<DeviceActionProgress> progress = null, CancellationToken userToken = default(CancellationToken), CancellationToken processToken = default(CancellationToken))
        {
            // The progress argument is accepted but not stored; only the two tokens, communication
            // and device are kept.
            this.Communication = communication;
            this.Device = device;
            this.UserCancellationToken = userToken;
            this.CancellationToken = processToken;
            // The queue is created last and receives this context, so its parts always run against
            // this instance.
            this.Queue = new DeviceActionPartQueue(this);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Settable because the queue replaces it with the token of each part just before running
        /// that part.
        /// </summary>
        public CancellationToken CancellationToken { get; set; }

        public CancellationToken UserCancellationToken { get; }

        public ICommunication Communication { get; }

        public IDevice Device { get; }

        public FeatureToggle FeatureToggle { get; set; }

        public IFeedback Feedback { get; set; }

        public bool IsConfirmationEnabled { get; set; }

        public bool IsDeviceValidationEnabled { get; set; }

        public bool IsPasswordValidationEnabled { get; set; }

        /// <summary>
        /// Created lazily on first access and then reused, so values cached here live as long as
        /// this context.
        /// </summary>
        private DeviceInformation _deviceInformation;

        /// <summary>
        /// Additional information about the device (device information objects, e.g. name).
        /// </summary>
        public DeviceInformation DeviceInformation =>
            _deviceInformation ?? (_deviceInformation = new DeviceInformation(this.Device));

        public DeviceActionPartQueue Queue { get; }

        #endregion

        #region Public Interface

        public async Task<T> GetFeatureAsync<T>()
            where T : class, ICommunicationFeature
        {
            // Throws InvalidCastException if the communication does not also implement
            // ICommunicationFeatureProvider.
            return await ((ICommunicationFeatureProvider)this.Communication).GetFeatureAsync<T>(this.Device);
        }

        public async Task<string> ReadProductNameAsync()
        {
            // A product name already cached in the device information is returned without any
            // device access.
            if (this.DeviceInformation.ProductName.IsNotNullOrEmpty())
                return this.DeviceInformation.ProductName;

            var deviceInformationFeature =
                await this.GetFeatureAsync<ICommunicationFeatureDeviceInformation>().ConfigureAwait(false);
            // A null feature means the communication cannot read the product name at all, so this
            // throws instead of returning null.
            if (deviceInformationFeature == null)
                throw new NotSupportedException("Reading product name is not supported!");

            var comInterface = await this.Device.GetComInterfaceAsync().ConfigureAwait(false);
            var dataPoints = await this.Device.GetDataPointsAsync().ConfigureAwait(false);
            var productName = await deviceInformationFeature
                .ReadProductNameAsync(this.Communication, comInterface.DeviceAddress, dataPoints, this.CancellationToken)
                .ConfigureAwait(false);

            // Cached so later commands in the same sequence skip the read.
            this.DeviceInformation.ProductName = productName;
            return productName;
        }

        /// <summary>
        /// Read value of a datapoint and save it for using in other commands (within a command sequence).
        /// </summary>
        /// <typeparam name="T">Type of datapoint</typeparam>
        /// <param name="dataPointName">Name of datapoint</param>
        /// <returns></returns>
        public async Task<T> ReadDataPointAsync<T>(string dataPointName)
            where T : class
        {
            var dataPoints = await this.Device.GetDataPointsAsync().ConfigureAwait(false);
            return await this.ReadDataPointAsync<T>(dataPoints.Get<IPollable>(dataPointName))
                .ConfigureAwait(false);
        }

        /// <summary>
        /// Read value of a datapoint and save it for using in other commands (within a command sequence).
        /// </summary>
        /// <typeparam name="T">Type of datapoint</typeparam>
        /// <param name="dataPoint">Datapoint</param>
        /// <returns></returns>
        public async Task<T> ReadDataPointAsync<T>(IPollable dataPoint)
            where T : class
        {
            // A name already present in the device information is served from there, even if the
            // value was cached as null.
            if (this.DeviceInformation.Contains(dataPoint.Name))
                return this.DeviceInformation.Get<T>(dataPoint.Name);

            // Caching is off here because this method stores the typed structure itself, rather
            // than the raw values per data point.
            var values = await this.ReadDataPointsWithDependenciesAsync(new[] { dataPoint }, false)
                .ConfigureAwait(false);
            var result = values.GetStructure<T>(dataPoint.Name);
            this.DeviceInformation.Add(dataPoint.Name, result);
            return result;
        }

        /// <summary>
        /// Read datapoints with other device address.
        /// </summary>
        /// <param name="deviceAddress">Device addrass to be used to read datapoints</param>
        /// <param name="dataPointNames"></param>
        public async Task<IDataPointValues> ReadDataPointsAsync(IDeviceAddress deviceAddress,
            params string[] dataPointNames)
        {
            var comInterface = await this.Device.GetComInterfaceAsync().ConfigureAwait(false);
            // The original interface is held so the finally block can restore it even when the
            // read throws.
            var oldComInterface = comInterface;
            var comInterfaceWithDeviceAddress = new ComInterfaceDeviceAddressAdapter(oldComInterface, deviceAddress);

            // While the read runs, the device itself carries the adapted address, so any other
            // reader of the device sees it too.
            try
            {
                // set comInterface with new device address and read
                await Using.Async(this.Device.Changes().Begin(),
                        async () => await this.Device.SetComInterfaceAsync(comInterfaceWithDeviceAddress).ConfigureAwait(false))
                    .ConfigureAwait(false);

                // This read does not cache its values, because they came from the other address.
                var dataPointsContainer = await this.Device.GetDataPointsAsync().ConfigureAwait(false);
                var dataPoints = dataPointNames.Select(dataPointName => dataPointsContainer.Get<IPollable>(dataPointName));
                return await this.ReadDataPointsWithDependenciesAsync(dataPoints, false).ConfigureAwait(false);
            }
            finally
            {
                // set old comInterface
                await Using.Async(this.Device.Changes().Begin(),
                        async () => await this.Device.SetComInterfaceAsync(oldComInterface).ConfigureAwait(false))
                    .ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Read datapoints and save it for using in other commands (within a command sequence).
        /// </summary>
        /// <param name="dataPointNames"></param>
        public async Task<IDataPointValues> ReadDataPointsAsync(params string[] dataPointNames)
        {
            var dataPointsContainer = await this.Device.GetDataPointsAsync().ConfigureAwait(false);
            // Lazy sequence; unknown names are resolved when the read enumerates it, and any null
            // results are dropped there.
            var dataPoints = dataPointNames.Select(dataPointName => dataPointsContainer.Get<IPollable>(dataPointName));
            return await ReadDataPointsWithDependenciesAsync(dataPoints).ConfigureAwait(false);
        }

        /// <summary>
        /// Read datapoints and save it for using in other commands (within a command sequence).
        /// </summary>
        /// <param name="dataPoints"></param>
        public async Task<IDataPointValues> ReadDataPointsAsync(params IPollable[] dataPoints)
        {
            return await ReadDataPointsWithDependenciesAsync(dataPoints).ConfigureAwait(false);
        }

        /// <summary>
        /// Observes datapoints and returns new values on datapoint change or error. The datapoints and its dependent datapoints will be read.
        /// </summary>
        /// <param name="dataPoints"></param>
        public IObservable<ChangedValue> WhenDataPointRead(IEnumerable<IPollable> dataPoints)
        {
            // Each data point is followed by its dependent pollables; null entries are skipped,
            // and a dependency shared by two points appears twice.
            var tmpDataPointsEnumerated = dataPoints.Where(x => x != null)
                .SelectMany(x => new[] { x }.Concat(x.GetDependantPollables())).ToArray();
            // The feature is fetched once per subscription, and its stream of read values is
            // flattened into ChangedValue items.
            return Observable.FromAsync(async () => await this.GetFeatureAsync<ICommunicationFeatureDataPoints>().ConfigureAwait(false))
                .Select(feature => feature.WhenDataPointsRead(this.Communication,
                    tmpDataPointsEnumerated.Select(x => (addresses: (IEnumerable<IDataPointAddress>)new IDataPointAddress[] { x }, data: Cancelable.Create(x, this.CancellationToken)))))
                .Concat()
                .Select(x => new ChangedValue(x.Item2.Value, x.Item1));
        }

        /// <summary>
        /// Read value of a datapoint and save it for using in other commands (within a command sequence).
        /// </summary>
        /// <typeparam name="T">Type of datapoint</typeparam>
        /// <param name="dataPointName">Name of datapoint</param>
        /// <returns></returns>
        public async Task<T> TryReadDataPointAsync<T>(string dataPointName)
            where T : class
        {
            // Only communication failures are turned into null; every other exception still
            // reaches the caller.
            try
            {
                return await this.ReadDataPointAsync<T>(dataPointName).ConfigureAwait(false);
            }
            catch (CommunicationException)
            {
            }

            return null;
        }

        public async Task WriteDataPointAsync(string dataPointName, ICommandValue commandValue)
        {
            var dataPointsFeature = await this.GetFeatureAsync<ICommunicationFeatureDataPoints>().ConfigureAwait(false);
            var dataPoints = (await this.Device.GetDataPointsAsync().ConfigureAwait(false))
                .Get<IDataPointAddress>(dataPointName);
            // This write ignores the context cancellation token and awaits without
            // ConfigureAwait(false), unlike the reads.
            await dataPointsFeature.WriteDataPointAsync(this.Communication, dataPoints, commandValue, default(CancellationToken));
        }

        #endregion

        #region Implementation

        /// <summary>
        /// Read datapoints and save it for using in other commands (within a command sequence).
        /// Tries to read datapoint dependencies also.
        /// </summary>
        /// <param name="dataPoints"></param>
        /// <param name="cache"></param>
        private async Task<IDataPointValues> ReadDataPointsWithDependenciesAsync(IEnumerable<IPollable> dataPoints,
            bool cache = true)
        {
            // Materialised once, so the same array is used for both the read and the caching loop.
            var dataPointsTmp = dataPoints.Where(x => x != null)
                .SelectMany(x => new[] { x }.Concat(x.GetDependantPollables())).ToArray();

            var dataPointsFeature = await this.GetFeatureAsync<ICommunicationFeatureDataPoints>().ConfigureAwait(false);
            var values = await dataPointsFeature.ReadDataPointsAsync(this.Communication, dataPointsTmp, this.CancellationToken).ConfigureAwait(false);
            if (cache)
            {
                foreach (var dataPoint in dataPointsTmp)
                {
                    // A null values result still caches each name, with null as its value.
                    var value = values?.GetValue(dataPoint, CultureInfo.InvariantCulture, DateTimeZone.Utc);
                    this.DeviceInformation.Add(dataPoint.Name, value?.RawValue);
                }
            }

            return values;
        }

        #endregion
    }
}
