/*
 * Writes either the ETU activate or the ETU deactivate command to the device. An instance
 * activates by default, and calling IActivateEtu.DeactivateEtu before execution switches it to
 * deactivation. ExecuteAsync looks up the matching command by name and writes its value through
 * the data-point communication feature.
 */
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet;

namespace Siemens.Automation.PMC.Device.TD400
{
    [DeviceAction("ActivateEtu")]
    public class ActivateEtu : TD400DeviceAction, IActivateEtu
    {
        private bool _activate = true;
        public ActivateEtu(IDeviceActionEnvironment environment, IPasswordCheckFeedback pwdFeedbackHandler) : base(environment, pwdFeedbackHandler)
        {
        }

        void IActivateEtu.DeactivateEtu()
        {
            _activate = false;
        }

        protected override async Task ExecuteAsync(DeviceActionContext context)
        {
            var dataPointsFeature = await context.GetFeatureAsync<ICommunicationFeatureDataPoints>().ConfigureAwait(false);
            // The command name is read from _activate when the action runs, so DeactivateEtu only
            // has an effect if it is called first.
            var command = (await ((IParameterSetContainer) context.Device).GetCommandsAsync().ConfigureAwait(false)).Get<ICommand>(_activate ? "ActivateETU" : "DeactivateETU");
            await dataPointsFeature.WriteDataPointAsync(context.Communication, command, command.GetCommandValue(), context.CancellationToken).ConfigureAwait(false);
        }
    }
}
