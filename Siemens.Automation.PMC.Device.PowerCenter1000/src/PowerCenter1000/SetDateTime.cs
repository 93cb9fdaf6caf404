/*
 * Device action that brings the device clock in line with a given instant. The caller supplies the
 * instant plus the culture and time zone used to read the device's current value. ExecuteAsync
 * reads PARAM_DATE_TIME and writes only when the two times differ by more than one second. The
 * write encodes the instant as whole seconds since the Unix epoch, most significant byte first.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using NodaTime;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Project;


namespace Siemens.Automation.PMC.Device.PowerCenter1000
{
    [DeviceAction("SetDateTime")]
    public class SetDateTime : PowerCenter1000DeviceAction, ISetDateTimeInit
    {
        private Instant _dateTime;
        private CultureInfo _culture;
        private DateTimeZone _timeZone;
        public SetDateTime(IDeviceActionEnvironment environment) : base(environment)
        {
        }

        void ISetDateTimeInit.SetParameters(Instant dateTime, CultureInfo culture, DateTimeZone timeZone)
        {
            _dateTime = dateTime;
            _culture = culture;
            _timeZone = timeZone;
        }

        protected override async Task ExecuteAsync(DeviceActionContext context)
        {
            IParameterSetItemInstances channels = await context.Device.GetChannelsAsync().ConfigureAwait(false);
            IPollable dateTimeDataPoint = channels.Get<IPollable>("PARAM_DATE_TIME");
            ICommunicationFeatureDataPoints feature = await context.GetFeatureAsync<ICommunicationFeatureDataPoints>().ConfigureAwait(false);
            // Math.Abs makes the check work whether the device clock is ahead or behind; a gap of
            // 0.8 s skips the write, while 1.2 s triggers it.
            if (Math.Abs((await GetPOC1000DateTime(context, feature, dateTimeDataPoint).ConfigureAwait(false) - _dateTime).TotalSeconds) > 1)
            {
                await SetPOC1000DateTime(context, feature, dateTimeDataPoint);
            }

            context.Queue.Continue();
        }

        private async Task SetPOC1000DateTime(DeviceActionContext context, ICommunicationFeatureDataPoints feature, IPollable dateTimeDataPoint)
        {
            var sinceEpoch = this._dateTime - Instant.FromUtc(1970, 1, 1, 0, 0);

            // The uint cast drops fractions, and on little-endian platforms Reverse turns
            // BitConverter's bytes into most-significant-first, e.g. 16909060 s (0x01020304)
            // becomes 01 02 03 04.
            var decodedValue = BitConverter.GetBytes((uint) sinceEpoch.TotalSeconds).Reverse().ToArray();
            await feature.WriteDataPointAsync<ByteArrayCommandValue>(context.Communication, dateTimeDataPoint, new ByteArrayCommandValue(decodedValue), context.CancellationToken).ConfigureAwait(false);
        }

        private async Task<NodaTime.Instant> GetPOC1000DateTime(DeviceActionContext context, ICommunicationFeatureDataPoints feature, IPollable dateTimeDataPoint)
        {
            var values = await feature.ReadDataPointsAsync(context.Communication, new[] { dateTimeDataPoint }, context.CancellationToken).ConfigureAwait(false);
            ChannelValue value = values.GetValue("PARAM_DATE_TIME", dateTimeDataPoint.GetValueFormat(), _culture, _timeZone);

            // The raw channel text has to be in extended ISO instant form; reading Value throws if
            // parsing failed.
            return NodaTime.Text.InstantPattern.ExtendedIso.Parse(value.RawValue).Value;
        }
    }
}
