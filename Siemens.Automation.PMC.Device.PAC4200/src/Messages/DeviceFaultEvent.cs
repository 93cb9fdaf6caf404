/*
 * Device fault event of the device category; its text is the localized DeviceFaultEvent pattern
 * with the entry's instance id as its only argument.
 */
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Device.PAC4200.Messages
{
    // Device fault
    internal class DeviceFaultEvent : Event
    {
        #region Public methods

        public override string WarningLevelPropertyName => "DeviceFault_WarningLevel";

        internal override EventCategory Category => EventCategory.Device;

        internal override EventId Id => EventIds.DeviceFault;

        internal override Task<string> GetTextAsync(MessageLogEntryTextParameter parameter)
        {
            // The instance id fills placeholder 0; a missing pattern comes back as its key from
            // GetResource, so the format call still succeeds.
            return Task.FromResult(string.Format(
                GetResource("DeviceFaultEvent", parameter.Culture),
                parameter.Entry.InstanceId
            ));
        }

        #endregion
    }
}
