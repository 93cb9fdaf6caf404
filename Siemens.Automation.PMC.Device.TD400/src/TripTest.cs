/*
 * Adds an execution step to the inherited validation: it fetches the data-point feature and the
 * TripTest command, then writes the command's value to the device.
 */
using Siemens.Automation.PMC.Core.Com;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core.ParameterSet;

namespace Siemens.Automation.PMC.Device.TD400
{
    [DeviceAction("TripTest")]
    public class TripTest : TD400DeviceAction
    {
        /// <summary>
        /// Forwards the feedback handler, so validation includes the passkey check whenever it is
        /// non-null.
        /// </summary>
        public TripTest(IDeviceActionEnvironment environment, IPasswordCheckFeedback pwdFeedbackHandler) : base(environment, pwdFeedbackHandler)
        {
        }

        protected override async Task ExecuteAsync(DeviceActionContext context)
        {
            var dataPointsFeature = await context.GetFeatureAsync<ICommunicationFeatureDataPoints>().ConfigureAwait(false);
            var parameterSet = await ((IParameterSetContainer)context.Device).GetCommandsAsync().ConfigureAwait(false);
            var tripTestCommand = parameterSet.Get<ICommand>("TripTest");
            // The write honours the context's cancellation token.
            await dataPointsFeature.WriteDataPointAsync(context.Communication, tripTestCommand, tripTestCommand.GetCommandValue(), context.CancellationToken).ConfigureAwait(false);
        }
    }
}
