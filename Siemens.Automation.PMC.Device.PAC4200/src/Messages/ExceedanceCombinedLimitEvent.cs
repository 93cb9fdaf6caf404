/*
 * Combined limit event of the measurement category; its text is one of two fixed localized
 * strings, chosen by whether the entry marks the limit as coming or going.
 */
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Device.PAC4200.Messages
{
    // Exceedance combined limit
    internal class ExceedanceCombinedLimitEvent : Event
    {
        #region Public methods

        public override string WarningLevelPropertyName => "LogicOutput_WarningLevel";

        internal override EventCategory Category => EventCategory.Measurement;

        internal override EventId Id => EventIds.ExceedanceCombinedLimit;

        internal override Task<string> GetTextAsync(MessageLogEntryTextParameter parameter)
        {
            string resourceKeyName;
            // Any registration other than Coming selects the _Going text, and no entry values are
            // inserted in either case.
            if (parameter.Entry.EventRegistration == EventRegistration.Coming)
            {
                resourceKeyName = "ExceedanceCombinedLimitEvent_Coming";
            }
            else
            {
                resourceKeyName = "ExceedanceCombinedLimitEvent_Going";
            }

            return Task.FromResult(
                GetResource(resourceKeyName, parameter.Culture)
            );
        }

        #endregion
    }
}
