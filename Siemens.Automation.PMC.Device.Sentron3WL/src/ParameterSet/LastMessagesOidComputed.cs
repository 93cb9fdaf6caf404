/*
 * Publishes the OID of the newest trip or warning message as a string formatted for this breaker.
 * The latest entry is chosen from both channel groups combined.
 */
using System.Linq;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Device.Sentron3WL.Messages;

namespace Siemens.Automation.PMC.Device.Sentron3WL.ParameterSet
{
    [ComputedDataPoint("LastMessagesOid")]
    public class LastMessagesOidComputed : IComputedDataPointAction
    {
        Task IComputedDataPointAction.ExecuteAsync(IDevice device, IComputedDataPoint computedDataPoint, IDataPointValuesEditable values)
        {
            var messagesColectionName = MessageLogEntry.TripChannelNames.Concat(MessageLogEntry.WarningChannelNames);
            var entry = MessagesHelper.GetLatestMessageLogEntry(values, messagesColectionName);
            // If no entry is found, null is added, so the data point is still written but holds no
            // OID.
            values.Add(computedDataPoint, entry?.EventOid.ToString(new Sentron3WLEventOidFormatter()));
            return Task.CompletedTask;
        }
    }
}
