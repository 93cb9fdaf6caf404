/*
 * Measuring voltage breakdown event of the measurement category, whose text names the affected
 * phase. A coming entry supplies the phase from its own instance id; for a going entry the
 * matching coming entry is resolved and its instance id is used.
 */
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Device.PAC4200.Messages
{
    // Measuring voltage breakdown
    internal class MeasuringVoltageBreakdownEvent : Event
    {
        #region Public methods

        public override string WarningLevelPropertyName => "VoltageInterrupt_WarningLevel";

        internal override EventCategory Category => EventCategory.Measurement;

        internal override EventId Id => EventIds.MeasuringVoltageBreakdown;

        #endregion

        #region Internal methods

        internal override async Task<string> GetTextAsync(MessageLogEntryTextParameter parameter)
        {
            string phase = GetResource("UnknownPhase", parameter.Culture);

            string resourceKey;
            if (parameter.Entry.EventRegistration == EventRegistration.Coming)
            {
                // Instance ids above 5 give UnknownPhase through GetSinglePhase.
                phase = GetSinglePhase(parameter.Entry.InstanceId, parameter.Culture);

                resourceKey = "MeasuringVoltageBreakdownEvent_Coming";
            }
            else
            {
                // If this lookup fails or yields no MessageLogEntry, the phase stays UnknownPhase.
                var comingEntry =
                    await parameter.Resolver.GetEntryAsync(parameter.Entry.ComingEventOid).ConfigureAwait(false) as
                        MessageLogEntry;
                if (comingEntry != null)
                {
                    phase = GetSinglePhase(comingEntry.InstanceId, parameter.Culture);
                }

                resourceKey = "MeasuringVoltageBreakdownEvent_Going";
            }

            return string.Format(
                GetResource(resourceKey, parameter.Culture),
                phase
            );
        }

        #endregion
    }
}
