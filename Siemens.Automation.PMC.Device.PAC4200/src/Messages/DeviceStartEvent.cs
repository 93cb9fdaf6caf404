/*
 * Device start event of the device category; its text is the fixed localized DeviceStartEvent
 * string, with no values taken from the entry.
 */
using System.Threading.Tasks;
using Siemens.Automation.PMC.Com.Modbus;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Device.PAC4200.Messages
{
    // Device start
    internal class DeviceStartEvent : Event
    {
        #region Public methods

        public override string WarningLevelPropertyName => "DeviceStart_WarningLevel";

        internal override EventCategory Category => EventCategory.Device;

        internal override EventId Id => EventIds.DeviceStart;

        internal override Task<string> GetTextAsync(MessageLogEntryTextParameter parameter)
        {
            // No entry data is used, so every start entry gets the same text for a given culture.
            return Task.FromResult(GetResource("DeviceStartEvent", parameter.Culture));
        }

        #endregion
    }
}
