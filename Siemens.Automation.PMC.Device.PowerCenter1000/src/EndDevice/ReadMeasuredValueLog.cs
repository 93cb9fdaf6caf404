/*
 * Defines the entry and id types of a measured-value log, a factory that turns an entry's raw
 * bytes into a value, and the device action that reads the log. The action's setters forward the
 * culture, time zone, id range and log type into a MeasuredValueLogReader created with the action,
 * and must be called before ExecuteAsync runs. Entries then arrive through WhenMeasuredLogLogRead
 * rather than as the action's result.
 */
using Siemens.Automation.PMC.Core.Com;
using System;
using System.Globalization;
using System.Threading.Tasks;
using NodaTime;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Logging;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Device.EndDevice.ParameterSet;

namespace Siemens.Automation.PMC.Device.EndDevice
{
    public class MeasuredValueLogEntry
    {
        public int NumberOfRecords { get; set; }

        /// <summary>
        /// Position of the entry within the requested range, starting at 0.
        /// </summary>
        public int Count { get; set; }

        public float Value { get; set; }

        public LogEntryOid Oid { get; set; }
    }

    public class LogEntryOid
    {
        public uint Value { get; set; }

        public Instant DateTime { get; set; }
    }

    internal class MeasuredValueLogEntryFactory : IStructureFactory
    {
        readonly BigEndianByteArray _bytes;

        public MeasuredValueLogEntryFactory(BigEndianByteArray bytes)
        {
            _bytes = bytes;
        }

        public T Get<T>() where T : class
        {
            // Only the first four bytes are used, converted by BitConverter in the machine's byte
            // order; for any T that MeasuredValueLogEntry cannot be cast to, the as cast yields
            // null.
            return new MeasuredValueLogEntry()
            {
                Value = BitConverter.ToSingle(_bytes.Bytes, 0)
            } as T;
        }
    }

    [DeviceAction(EndDeviceDeviceAction.ReadMeasuredValueLog)]
    public class ReadMeasuredValueLog : EndDeviceDeviceAction,
        IReadMeasuredValueLog,
        IDeviceActionInit
    {
        MeasuredValueLogReader _reader;

        public ReadMeasuredValueLog(IDeviceActionEnvironment environment) : base(environment)
        {
            _reader = new MeasuredValueLogReader();
        }

        void IReadMeasuredValueLog.SetCultureAndTimeZone(CultureInfo culture, DateTimeZone timeZone)
        {
            _reader.Culture = culture;
            _reader.TimeZone = timeZone;
        }

        void IReadMeasuredValueLog.SetOids(LogEntryOid fromOid, LogEntryOid toOid)
        {
            // Either id may be null; the reader then uses the oldest or newest id the log holds.
            _reader.FromOid = fromOid;
            _reader.ToOid = toOid;
        }

        void IReadMeasuredValueLog.SetLogType(MeasuredValueLogType logType)
        {
            _reader.LogType = logType;
        }

        IObservable<MeasuredValueLogEntry> IReadMeasuredValueLog.WhenMeasuredLogLogRead
        {
            get { return _reader.Reader; }
        }

        protected override async Task ExecuteAsync(DeviceActionContext context)
        {
            // Read those parameters from the device

            var channels = await context.Device.GetChannelsAsync().ConfigureAwait(false);
            var properties = await context.Device.GetPropertiesAsync().ConfigureAwait(false);

            var dataPointsFeature = await context.GetFeatureAsync<ICommunicationFeatureDataPoints>().ConfigureAwait(false);

            // This returns once StartAsync does; the entries and completion follow through the
            // reader's observable and context.Queue.
            await _reader.StartAsync(channels, properties, dataPointsFeature, context);

            // Send each measurement entry using WhenMeasuredLogLogRead
        }
    }
}
