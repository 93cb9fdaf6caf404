/*
 * Network failure event of the device category; its text depends only on the entry's instance id.
 */
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Device.PAC4200.Messages
{
    // Device network failure
    internal class NetworkFailureEvent : Event
    {
        #region Public methods

        public override string WarningLevelPropertyName => "NetworkFault_WarningLevel";

        internal override EventCategory Category => EventCategory.Device;

        internal override EventId Id => EventIds.NetworkFailure;

        internal override Task<string> GetTextAsync(MessageLogEntryTextParameter parameter)
        {
            string name;
            // Instance ids 0, 1 and 2 each have their own resource key and any other id uses the
            // unknown key; the strings get no format arguments, so no entry values are inserted.
            switch (parameter.Entry.InstanceId)
            {
                case 0:
                    name = "NetworkFailureEvent_InstanceId0";
                    break;
                case 1:
                    name = "NetworkFailureEvent_InstanceId1";
                    break;
                case 2:
                    name = "NetworkFailureEvent_InstanceId2";
                    break;
                default:
                    name = "NetworkFailureEvent_InstanceIdUnknown";
                    break;
            }

            return Task.FromResult(
                GetResource(name, parameter.Culture)
            );
        }

        #endregion
    }
}
