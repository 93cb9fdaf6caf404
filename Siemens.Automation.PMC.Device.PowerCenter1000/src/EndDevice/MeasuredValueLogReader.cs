/*
 * Reads a range of entries from one measured-value log on a device and pushes each entry to
 * subscribers as it arrives. StartAsync first reads the log's newest entry id and date, its length
 * and the interval between entries, which fill LengthOfLog and Interval. It then clamps FromOid
 * and ToOid to the ids still held. The log is addressed as a ring of two-register slots, so
 * ReadLog reads from FromOid's slot to the end and then wraps to the start, chaining the second
 * read in the completion of the first. When both finish, the observable completes and the action
 * queue continues; a read error goes to the queue instead.
 */
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Com.Modbus;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Logging;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reactive.Subjects;
using System.Resources;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Device.AfddEm;
using Siemens.Automation.PMC.Device.AuxCom;
using Siemens.Automation.PMC.Device.McbEm;
using Siemens.Automation.PMC.Device.PowerCenter1000.ParameterSet;
using Siemens.Automation.PMC.Device.SmartFuse;
using Siemens.Automation.PMC.Device.EndDevice.ParameterSet;
using NodaTime;
using NodaTime.Text;

namespace Siemens.Automation.PMC.Device.EndDevice
{
    public class MeasuredValueLogReader
    {
        public LogEntryOid FromOid { get; set; }

        public LogEntryOid ToOid { get; set; }

        /// <summary>
        /// Each entry occupies two registers, which is both the size of every entry read and the
        /// address step between slots.
        /// </summary>
        readonly ushort ONE_ENTRY_REGISTER_COUNT = 2;

        /// <value>The culture.</value>
        public CultureInfo Culture { get; set; }

        public DateTimeZone TimeZone { get; set; }

        /// <summary>
        /// This is an index of the channel, which corresponds to the log type
        /// </summary>
        /// <value>The type of the log.</value>
        public MeasuredValueLogType LogType
        {
            get; set;
        }

        /// <summary>
        /// This is the maximum number of entries the log contains
        /// </summary>
        protected uint LengthOfLog { get; set; }

        protected Duration Interval { get; set; }

        /// <summary>
        /// Shared by every read of this instance; once OnCompleted is called, an Rx subject passes
        /// on no further entries, so a finished reader reports nothing more.
        /// </summary>
        Subject<MeasuredValueLogEntry> _whenMeasuredLogLogRead = new Subject<MeasuredValueLogEntry>();

        public IObservable<MeasuredValueLogEntry> Reader
        {
            get
            {
                return _whenMeasuredLogLogRead;
            }
        }

        /// <summary>
        /// Every data point name is indexed by LogType, so LogType must be set before any of these
        /// are used.
        /// </summary>
        string NewestOidName { get { return MeasureLogNames.GetNameOf_PARAM_UNITx_LOGx_OID_DATE_OF_NEWEST_ENTRY_OID((int)LogType); } }
        string NewestDateName { get { return MeasureLogNames.GetNameOf_PARAM_UNITx_LOGx_OID_DATE_OF_NEWEST_ENTRY_DATE((int)LogType); } }
        string LengthOfLogName { get { return MeasureLogNames.GetNameOf_PARAM_UNITx_LOGx_NUMBER_OF_ENTRIES((int)LogType); } }
        string IntervalBetweenEntriesName { get { return MeasureLogNames.GetNameOf_PARAM_UNITx_LOG1_INTERVALx((int)LogType); } }

        string LogStartAddressName { get { return MeasureLogNames.GetNameOf_UNITx_LOGx_ENTRY0((int)LogType); } }

        private static readonly ILog _logger = Log.GetLogger(typeof(ReadMeasuredValueLog), "");

        /// <summary>
        /// ReadLog returns no task, so the end of this method does not mean the entries have been
        /// read; completion comes through Reader's OnCompleted and context.Queue.Continue.
        /// </summary>
        public async Task StartAsync(IParameterSetItemInstances channels, IParameterSetItemInstances properties, ICommunicationFeatureDataPoints dataPointsFeature, DeviceActionContext context)
        {

            var values = await ReadLogParametersAsync(context, dataPointsFeature, channels, properties).ConfigureAwait(false);

            var newestOid = GetNewestOid(values, channels);
            var oldestOid = GetOldestOid(newestOid);

            // A null ToOid, or one past the newest id, becomes the newest entry.
            if (ToOid == null || ToOid.Value > newestOid.Value)
            {
                ToOid = newestOid;
            }

            // A null FromOid, or one older than the log still holds, becomes the oldest; with
            // length 100 and newest 250 the range is at most 151 to 250.
            if (FromOid == null || FromOid.Value < oldestOid.Value)
            {
                FromOid = oldestOid;
            }

            ReadLog(channels, dataPointsFeature, context);
        }
        /// <summary>
        /// Gets the newest oid.
        /// </summary>
        /// <returns>The newest oid.</returns>
        /// <param name="values">Values.</param>
        /// <param name="channels">Channels.</param>
        protected LogEntryOid GetNewestOid(IDataPointValues values, IParameterSetItemInstances channels)
        {
            var oidNumber = values.GetUIntValue(NewestOidName);

            var dateTimePresentation = values.GetValue(NewestDateName,
                                                       channels.Get<IPollable>(NewestDateName).GetValueFormat(),
                                                       Culture, TimeZone);
            // The date arrives as formatted text and is parsed as an extended ISO instant;
            // ParseResult.Value throws if the text does not match.
            var dateTime = InstantPattern.ExtendedIso.Parse(dateTimePresentation.RawValue)
                .Value;

            return new LogEntryOid() { Value = oidNumber, DateTime = dateTime };
        }

        /// <summary>
        /// Gets the oldest oid.
        /// </summary>
        /// <returns>The oldest oid.</returns>
        /// <param name="newestOid">Newest oid.</param>
        protected LogEntryOid GetOldestOid(LogEntryOid newestOid)
        {
            // While the newest id is below the length, the oldest id is 0; length 100 and newest
            // 42 give id 0, dated 42 intervals before the newest.
            if (this.LengthOfLog > newestOid.Value)
            {
                return new LogEntryOid()
                {
                    Value = 0,
                    DateTime = newestOid.DateTime - this.Interval * newestOid.Value
                };
            }
            else
            {
                // Otherwise the log holds exactly LengthOfLog entries ending at the newest; newest
                // 250 and length 100 give id 151, dated 99 intervals earlier.
                return new LogEntryOid()
                {
                    Value = newestOid.Value - this.LengthOfLog + 1,
                    DateTime = newestOid.DateTime - this.Interval * (this.LengthOfLog - 1)
                };
            }
        }

        private void ReadLog(IParameterSetItemInstances channels, ICommunicationFeatureDataPoints dataPointsFeature, DeviceActionContext context)
        {
            var logStartAddress = channels.Get<IDataPointAddress>(LogStartAddressName).RegisterAddress;
            var index = 0;

            // FromOid's slot is its id modulo the log length; length 100 and FromOid 151 give slot
            // 51, start address logStart + 102.
            var startAddress = (ushort)(logStartAddress + (this.FromOid.Value % this.LengthOfLog * ONE_ENTRY_REGISTER_COUNT));
            // currentAddress and index are shared by both iterators and by the callback below, and
            // advance as each address list is built.
            ushort currentAddress = startAddress;

            // Read entries from the start address up to the end of the log
            this.ReadEntries(GetDataPointAddressesToEndOfLog(), () =>
                {
                    // Read the remaining entries from the beginning of the log
                    currentAddress = logStartAddress;
                    // index is not reset, so the second pass continues the entry numbering and
                    // stops at startAddress or once the requested count is reached.
                    this.ReadEntries(GetDataPointAddresses(), () =>
                        {
                            _whenMeasuredLogLogRead.OnCompleted();
                            context.Queue.Continue();
                        },
                    dataPointsFeature, context);
                },
            dataPointsFeature, context);


            // Yields slots from currentAddress to the last slot, capped at ToOid minus FromOid
            // plus one entries; from slot 51 of 100 with a 100-entry range it yields slots 51 to
            // 99, indexes 0 to 48.
            IEnumerable<IDataPointAddress> GetDataPointAddressesToEndOfLog()
            {
                var endAddress = (ushort)(logStartAddress + (this.LengthOfLog - 1) * ONE_ENTRY_REGISTER_COUNT);
                // The long cast keeps the subtraction from wrapping as uint when ToOid is below
                // FromOid; the loop then yields nothing.
                while (currentAddress <= endAddress && index <= (long)this.ToOid.Value - this.FromOid.Value)
                {
                    yield return new DataPointAddress($"{index}", currentAddress, ONE_ENTRY_REGISTER_COUNT);
                    currentAddress += ONE_ENTRY_REGISTER_COUNT;
                    index++;
                }
            }

            // Wraps to the slots before the start slot; in the example above it yields slots 0 to
            // 50, indexes 49 to 99.
            IEnumerable<IDataPointAddress> GetDataPointAddresses()
            {
                while (currentAddress < startAddress && index <= (long)this.ToOid.Value - this.FromOid.Value)
                {
                    yield return new DataPointAddress($"{index}", currentAddress, ONE_ENTRY_REGISTER_COUNT);
                    currentAddress += ONE_ENTRY_REGISTER_COUNT;
                    index++;
                }
            }

        }

        private void ReadEntries(IEnumerable<IDataPointAddress> dataPointAddresses, Action finishAction, ICommunicationFeatureDataPoints dataPointsFeature, DeviceActionContext context)
        {
            var entries = dataPointsFeature.WhenDataPointRead<MeasuredValueLogEntry>(context.Communication, dataPointAddresses.ToArray());

            entries
                .Subscribe(x =>
                    {
                        var entry = x.Item2;

                        // Each data point name is the entry's index as text, parsed back here so
                        // the entry's id and time can be derived from FromOid.
                        entry.Count = int.Parse(x.Item1.Name);

                        // Ids and times are derived, not read: index 3 in a range starting at 151
                        // gets id 154, dated three intervals after FromOid.
                        entry.Oid = new LogEntryOid()
                        {
                            Value = this.FromOid.Value + (uint)entry.Count,
                            DateTime = this.FromOid.DateTime + this.Interval * entry.Count
                        };
                        // The id difference ToOid minus FromOid; 151 to 250 gives 99.
                        entry.NumberOfRecords = (int)(ToOid.Value - FromOid.Value);

                        _whenMeasuredLogLogRead.OnNext(entry);
                    }, ex =>
                {
                    // The finally block hands the exception to the queue even if logging itself
                    // throws.
                    try
                    {
                        _logger.Error("Caught exception while reading measured log entries", ex);
                    }
                    finally
                    {
                        context.Queue.SetException(ex);
                    }
                }, finishAction);
        }

        private async Task<IDataPointValues> ReadLogParametersAsync(DeviceActionContext context,
                ICommunicationFeatureDataPoints dataPointsFeature, IParameterSetItemInstances channels, IParameterSetItemInstances properites)
        {

            // All four parameters are fetched in one read; the interval comes from the device
            // properties, the other three from channels.
            IEnumerable<IDataPointAddress> GetLogParameterAddresses()
            {
                yield return channels.Get<IDataPointAddress>(NewestOidName);
                yield return channels.Get<IDataPointAddress>(NewestDateName);
                yield return channels.Get<IDataPointAddress>(LengthOfLogName);
                yield return properites.Get<IDataPointAddress>(IntervalBetweenEntriesName);
            }

            var values = await dataPointsFeature.ReadDataPointsAsync(context.Communication,
                                                                     GetLogParameterAddresses(),
                                                                     context.CancellationToken).ConfigureAwait(false);

            // Interval (in seconds) and LengthOfLog are kept as state here, so GetOldestOid and
            // ReadLog depend on this read running first.
            this.Interval = Duration.FromSeconds(values.GetUIntValue(IntervalBetweenEntriesName));
            this.LengthOfLog = values.GetUIntValue(LengthOfLogName);

            return values;
        }
    }
}
