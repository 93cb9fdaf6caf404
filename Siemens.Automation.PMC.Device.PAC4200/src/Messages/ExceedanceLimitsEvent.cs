/*
 * Upper and lower limit exceedance events of the measurement category, which pass only their
 * coming and going resource keys to the text builder in ExceedanceLimitsEvent. That builder reads
 * the limit name, channel text and unit, and the measured value from the coming entry; for a going
 * entry it first resolves the matching coming entry through the parameter's resolver and reads
 * that instead. Values that cannot be read stay UnknownValue, and the unit stays empty.
 */
using System.Globalization;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Project;
using ParameterSetMacros = Siemens.Automation.PMC.Core.ParameterSet.Macros;

namespace Siemens.Automation.PMC.Device.PAC4200.Messages
{
    // Exceedance upper limits
    internal class ExceedanceUpperLimitsEvent : ExceedanceLimitsEvent
    {
        #region Public methods

        public override string WarningLevelPropertyName => "LimitOverrun_WarningLevel";

        internal override EventCategory Category => EventCategory.Measurement;

        internal override EventId Id => EventIds.ExceedanceUpperLimits;

        internal override async Task<string> GetTextAsync(MessageLogEntryTextParameter parameter)
        {
            return await GetExceedanceLimitsTextAsync(
                parameter,
                "ExceedanceUpperLimitsEvent_Coming",
                "ExceedanceUpperLimitsEvent_Going"
            ).ConfigureAwait(false);
        }

        #endregion
    }

    // Exceedance lower limits
    internal class ExceedanceLowerLimitsEvent : ExceedanceLimitsEvent
    {
        #region Public methods

        public override string WarningLevelPropertyName => "LimitUnderflow_WarningLevel";

        internal override EventCategory Category => EventCategory.Measurement;

        internal override EventId Id => EventIds.ExceedanceLowerLimits;

        internal override async Task<string> GetTextAsync(MessageLogEntryTextParameter parameter)
        {
            return await GetExceedanceLimitsTextAsync(
                parameter,
                "ExceedanceLowerLimitsEvent_Coming",
                "ExceedanceLowerLimitsEvent_Going"
            ).ConfigureAwait(false);
        }

        #endregion
    }

    internal abstract class ExceedanceLimitsEvent : Event
    {
        #region Protected methods

        /// <summary>
        /// Format arguments are 0 channel text, 1 measured value, 2 unit and 3 limit name, so both
        /// resource patterns must use those indexes.
        /// </summary>
        protected static async Task<string> GetExceedanceLimitsTextAsync(
            MessageLogEntryTextParameter parameter,
            string comingName,
            string goingName
        )
        {
            string limit = GetResource("UnknownValue", parameter.Culture);
            string measurementValue = GetResource("UnknownValue", parameter.Culture);
            string channelText = GetResource("UnknownValue", parameter.Culture);
            // The unit starts empty rather than UnknownValue, so an unresolved channel adds no
            // unit text.
            string channelUnit = "";

            string resourceKey;
            if (parameter.Entry.EventRegistration == EventRegistration.Coming)
            {
                await FillLimitAsync(parameter.Entry).ConfigureAwait(false);

                resourceKey = comingName;
            }
            else
            {
                // If the coming entry cannot be resolved or is not a MessageLogEntry, the cast
                // gives null and FillLimitAsync keeps every default.
                var comingEntry =
                    await parameter.Resolver.GetEntryAsync(parameter.Entry.ComingEventOid).ConfigureAwait(false) as
                        MessageLogEntry;
                await FillLimitAsync(comingEntry).ConfigureAwait(false);

                resourceKey =  goingName;
            }

            return string.Format(
                GetResource(resourceKey, parameter.Culture),
                channelText,
                measurementValue,
                channelUnit,
                limit
            );

            // Local function that overwrites the locals captured above; it is awaited before the
            // format call so the values are in place.
            async Task FillLimitAsync(MessageLogEntry comingEntry)
            {
                if (comingEntry != null)
                {
                    limit = GetLimit(comingEntry.InstanceId, parameter.Culture);

                    // From length 2 the first ushort of the escort values is a source id, looked
                    // up as a channel; if no channel is found the default text and empty unit
                    // remain.
                    if (comingEntry.Length >= 2)
                    {
                        var source = comingEntry.EscortValues.ToUShort();
                        var channel = await parameter.Resolver.GetChannelBySourceIdAsync(source).ConfigureAwait(false);
                        if (channel != null)
                        {
                            // Tags are stripped from the channel text before it is shown.
                            channelText = ParameterSetMacros.RemoveTags(channel.GetText(parameter.Culture));
                            channelUnit = channel.Unit;
                        }
                    }

                    // From length 6 the measured value is the float read with offset 2, after the
                    // source id, formatted in the parameter's culture.
                    if (comingEntry.Length >= 6)
                    {
                        measurementValue = comingEntry.EscortValues.ToFloat(2).ToString(parameter.Culture);
                    }
                }
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Instance ids 0 to 12 map to the InstanceLimit resource of the same number; any other id
        /// gives UnknownValue.
        /// </summary>
        private static string GetLimit(ushort instanceId, CultureInfo culture)
        {
            string resourceKeyName;
            switch (instanceId)
            {
                case 0:
                    resourceKeyName = "InstanceLimit0";
                    break;
                case 1:
                    resourceKeyName = "InstanceLimit1";
                    break;
                case 2:
                    resourceKeyName = "InstanceLimit2";
                    break;
                case 3:
                    resourceKeyName = "InstanceLimit3";
                    break;
                case 4:
                    resourceKeyName = "InstanceLimit4";
                    break;
                case 5:
                    resourceKeyName = "InstanceLimit5";
                    break;
                case 6:
                    resourceKeyName = "InstanceLimit6";
                    break;
                case 7:
                    resourceKeyName = "InstanceLimit7";
                    break;
                case 8:
                    resourceKeyName = "InstanceLimit8";
                    break;
                case 9:
                    resourceKeyName = "InstanceLimit9";
                    break;
                case 10:
                    resourceKeyName = "InstanceLimit10";
                    break;
                case 11:
                    resourceKeyName = "InstanceLimit11";
                    break;
                case 12:
                    resourceKeyName = "InstanceLimit12";
                    break;
                default:
                    resourceKeyName = "UnknownValue";
                    break;
            }

            return GetResource(resourceKeyName, culture);
        }

        #endregion
    }
}
