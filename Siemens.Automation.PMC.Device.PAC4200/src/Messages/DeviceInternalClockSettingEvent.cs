/*
 * Internal clock setting event of the device category, whose text reports the time taken from the
 * entry's escort values.
 */
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Device.PAC4200.Messages
{
    // Device internal clock setting
    internal class DeviceInternalClockSettingEvent : Event
    {
        #region Public methods

        public override string WarningLevelPropertyName => "ClockSet_WarningLevel";

        internal override EventCategory Category => EventCategory.Device;

        internal override EventId Id => EventIds.DeviceInternalClockSetting;

        internal override Task<string> GetTextAsync(MessageLogEntryTextParameter parameter)
        {
            string time = GetResource("UnknownValue", parameter.Culture);
            // Only an entry with a length of at least 4 is decoded as a timestamp; shorter entries
            // show the localized UnknownValue text.
            if (parameter.Entry.Length >= 4)
            {
                // The UTC time is shown in the time zone and culture that the parameter supplies.
                time = parameter.Entry.EscortValues.ToDateTimeUtc().ToDisplayValue(parameter.TimeZone, parameter.Culture);
            }

            return Task.FromResult(
                string.Format(
                    GetResource("DeviceInternalClockSettingEvent", parameter.Culture),
                    time
                )
            );
        }

        #endregion
    }
}
