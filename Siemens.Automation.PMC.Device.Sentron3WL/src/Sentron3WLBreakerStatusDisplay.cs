/*
 * Builds the 3WL breaker status display from registered data points: the profile status structure
 * and five trip log entries. Each trip log entry is decoded as a BreakerMessage. The latest of the
 * stored trips supplies the release reason text.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Device.Breaker;
using Siemens.Automation.PMC.Device.Sentron3WL.Messages;

namespace Siemens.Automation.PMC.Device.Sentron3WL
{
    public class Sentron3WLBreakerStatusDisplay : BreakerStatusDisplay
    {
        /// <summary>
        /// Keeps the last decoded message per trip log data point across calls, since each change
        /// set may carry only some of them.
        /// </summary>
        private readonly ConcurrentDictionary<string, BreakerMessage> _trips = new ConcurrentDictionary<string, BreakerMessage>();

        protected override TypeId TypeId => Sentron3WL.TypeId;

        /// <summary>
        /// Order matters: GetReleaseReasonText skips the first name and treats the rest as trip log
        /// entries.
        /// </summary>
        protected override IEnumerable<string> GetDataPointsNamesToRegister()
        {
            // second value refers to DataPointValue from StatusCBreaker types
            yield return "BreakerProfileStatus";
            yield return "StatusValues/DiagTripLog/Diag_1st_Trip";
            yield return "StatusValues/DiagTripLog/Diag_2nd_Trip";
            yield return "StatusValues/DiagTripLog/Diag_3rd_Trip";
            yield return "StatusValues/DiagTripLog/Diag_4th_Trip";
            yield return "StatusValues/DiagTripLog/Diag_5th_Trip";
        }

        protected override void GetBreakerProfileStatus(ChangedValues values)
        {
            if (values.Values.HasValue("BreakerProfileStatus"))
            {
                BreakerProfileStatus = values.Values.GetStructure<BreakerProfileStatus>("BreakerProfileStatus");
            }
        }

        protected override void GetIsDrawOutPresent(ChangedValues values)
        {
            // Draw-out presence is reported as true regardless of the values.
            IsDrawOutPresent = true;
        }

        protected override void GetReleaseReasonText(ChangedValues values)
        {
            GetDataPointsNamesToRegister().Skip(1).Where(name => values.Values.HasValue(name)).ForEach(name =>
                {
                    // Both the add and the update path store the newly read message, replacing any
                    // earlier one.
                    _trips
                        .AddOrUpdate(name,
                            key => values.Values.GetStructure<BreakerMessage>(name),
                            (key, value) => values.Values.GetStructure<BreakerMessage>(name));
                });

            var lastMessage = MessagesHelper.GetLatestMessageLogEntry(_trips.Select(pair => (pair.Key, pair.Value)), _trips.Keys);
            // The text is produced per culture when requested, from the message chosen here.
            ReleaseReasonText = new CultureInfoString(c => MessagesHelper.GetText(ParameterSet, lastMessage, c));
        }
    }
}
