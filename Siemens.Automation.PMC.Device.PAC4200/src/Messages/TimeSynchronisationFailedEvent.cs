/*
 * Time synchronisation failure event of the device category; its text is the fixed localized
 * TimeSynchronisationFailedEvent string, with nothing taken from the entry.
 */
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Device.PAC4200.Messages
{
    // Time synchronisation failed
    internal class TimeSynchronisationFailedEvent : Event
    {
        #region Public methods

        public override string WarningLevelPropertyName => "SyncFault_WarningLevel";

        internal override EventCategory Category => EventCategory.Device;

        internal override EventId Id => EventIds.TimeSynchronisationFailed;

        internal override Task<string> GetTextAsync(MessageLogEntryTextParameter parameter)
        {
            // Fixed text needs no resolver lookup, so the result is returned as an already
            // completed task.
            return Task.FromResult(
                GetResource("TimeSynchronisationFailedEvent", parameter.Culture)
            );
        }

        #endregion
    }
}
