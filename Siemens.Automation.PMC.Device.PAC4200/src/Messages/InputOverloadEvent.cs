/*
 * Voltage and current input overload events of the measurement category, sharing text building in
 * InputOverloadEvent. The shared method reads the phase from the instance id and a threshold and a
 * measured value from the escort values, taking them from the entry when it is coming and from its
 * resolved coming entry when it is going. Anything it cannot read stays UnknownPhase or
 * UnknownValue.
 */
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Device.PAC4200.Messages
{
    // Voltage input overload
    internal class VoltageInputOverloadEvent : InputOverloadEvent
    {
        #region Public methods

        /// <summary>
        /// This shares its warning level property with the measuring voltage breakdown event.
        /// </summary>
        public override string WarningLevelPropertyName => "VoltageInterrupt_WarningLevel";

        internal override EventCategory Category => EventCategory.Measurement;

        internal override EventId Id => EventIds.VoltageInputOverload;

        #endregion

        #region Internal methods

        internal override async Task<string> GetTextAsync(MessageLogEntryTextParameter parameter)
        {
            return await GetInputOverloadTextAsync(
                parameter,
                "VoltageInputOverloadEvent_Coming",
                "VoltageInputOverloadEvent_Going"
            ).ConfigureAwait(false);
        }

        #endregion
    }

    // Current input overload
    internal class CurrentInputOverloadEvent : InputOverloadEvent
    {
        #region Public methods

        public override string WarningLevelPropertyName => "CurrentOverload_WarningLevel";

        internal override EventCategory Category => EventCategory.Measurement;

        internal override EventId Id => EventIds.CurrentInputOverload;

        #endregion

        #region Internal methods

        internal override async Task<string> GetTextAsync(MessageLogEntryTextParameter parameter)
        {
            return await GetInputOverloadTextAsync(
                parameter,
                "CurrentInputOverloadEvent_Coming",
                "CurrentInputOverloadEvent_Going"
            ).ConfigureAwait(false);
        }

        #endregion
    }

    internal abstract class InputOverloadEvent : Event
    {
        #region Protected methods

        /// <summary>
        /// Format arguments are 0 phase, 1 measured value and 2 threshold; the threshold is read
        /// first from the entry but fills the last placeholder.
        /// </summary>
        protected static async Task<string> GetInputOverloadTextAsync(
            MessageLogEntryTextParameter parameter,
            string comingName,
            string goingName
        )
        {
            string phase = GetResource("UnknownPhase", parameter.Culture);
            string thresholdValue = GetResource("UnknownValue", parameter.Culture);
            string measurementValue = GetResource("UnknownValue", parameter.Culture);

            string resourceKey;
            if (parameter.Entry.EventRegistration == EventRegistration.Coming)
            {
                phase = GetSinglePhase(parameter.Entry.InstanceId, parameter.Culture);

                // From length 4 the threshold is the float at the start of the escort values; from
                // length 8 the measured value is the float read with offset 4, so an entry of
                // length 6 shows the threshold and UnknownValue.
                if (parameter.Entry.Length >= 4)
                {
                    thresholdValue = parameter.Entry.EscortValues.ToFloat().ToString(parameter.Culture);
                }

                if (parameter.Entry.Length >= 8)
                {
                    measurementValue = parameter.Entry.EscortValues.ToFloat(4).ToString(parameter.Culture);
                }

                resourceKey = comingName;
            }
            else
            {
                // The going entry's own data is not read; an unresolved coming entry, or one that
                // is not a MessageLogEntry, leaves all three defaults.
                var comingEntry =
                    await parameter.Resolver.GetEntryAsync(parameter.Entry.ComingEventOid).ConfigureAwait(false) as
                        MessageLogEntry;
                if (comingEntry != null)
                {
                    phase = GetSinglePhase(comingEntry.InstanceId, parameter.Culture);
                    if (comingEntry.Length >= 4)
                    {
                        thresholdValue = comingEntry.EscortValues.ToFloat().ToString(parameter.Culture);
                    }

                    if (comingEntry.Length >= 8)
                    {
                        measurementValue = comingEntry.EscortValues.ToFloat(4).ToString(parameter.Culture);
                    }
                }

                resourceKey = goingName;
            }

            return string.Format(
                GetResource(resourceKey, parameter.Culture),
                phase,
                measurementValue,
                thresholdValue
            );
        }

        #endregion
    }
}
