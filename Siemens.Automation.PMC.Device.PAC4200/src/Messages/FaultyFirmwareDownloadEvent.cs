/*
 * Faulty firmware download event of the device category; its text is the fixed localized
 * FaultyFirmwareDownloadEvent string and takes nothing from the entry.
 */
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Device.PAC4200.Messages
{
    // Update faulty
    internal class FaultyFirmwareDownloadEvent : Event
    {
        #region Public methods

        public override string WarningLevelPropertyName => "UpdateFault_WarningLevel";

        internal override EventCategory Category => EventCategory.Device;

        internal override EventId Id => EventIds.FaultyFirmwareDownload;

        internal override Task<string> GetTextAsync(MessageLogEntryTextParameter parameter)
        {
            // Every entry of this event gets the same text for a given culture, so the task is
            // completed synchronously.
            return Task.FromResult(GetResource("FaultyFirmwareDownloadEvent", parameter.Culture));
        }

        #endregion
    }
}
