/*
 * Tariff switch event of the measurement category; its text shows two values taken from the
 * entry's escort values.
 */
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Device.PAC4200.Messages
{
    // Tariff switch
    internal class TariffSwitchEvent : Event
    {
        #region Public methods

        public override string WarningLevelPropertyName => "TariffSwitch_WarningLevel";

        internal override EventCategory Category => EventCategory.Measurement;

        internal override EventId Id => EventIds.TariffSwitch;

        internal override Task<string> GetTextAsync(MessageLogEntryTextParameter parameter)
        {
            // The first ushort and the one read with offset 2 are each shown plus one, so stored
            // values 0 and 1 appear as 1 and 2.
            var source1 = parameter.Entry.EscortValues.ToUShort();
            var source2 = parameter.Entry.EscortValues.ToUShort(2);

            return Task.FromResult(
                string.Format(
                    GetResource("TariffSwitchEvent", parameter.Culture),
                    source1 + 1,
                    source2 + 1
                )
            );
        }

        #endregion
    }
}
