/*
 * Device action registered for the Sentron 3VA that reads the breaker's IM0 and IM1 identification
 * data points and exposes both through the breaker details interface.
 */
using System.Threading.Tasks;
using Autofac;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Device.Sentron3VA;

namespace Siemens.Automation.PMC.App.Common
{

    [DeviceAction("ReadBreakerDetails")]
    public class ReadBreakerDetails : Sentron3VADeviceAction, IReadBreakerDetails
    {
        private Im0Data _im0Data;
        private Im1Data _im1Data;

        public ReadBreakerDetails(IDeviceActionEnvironment environment, ISentron3VADeviceActionConfiguration configuration) : base(environment, configuration)
        {
        }

        Im0Data IReadBreakerDetails.Im0Data => _im0Data;

        Im1Data IReadBreakerDetails.Im1Data => _im1Data;

        /// <summary>
        /// IM0 is read before IM1. The fields keep their default values until their reads finish.
        /// Queue.Continue is reached only when both reads complete without throwing.
        /// </summary>
        protected override async Task ExecuteAsync(DeviceActionContext context)
        {
            _im0Data = await context.ReadDataPointAsync<Im0Data>("IDENT_BREAKER_IM0_DATA_ORIG");
            _im1Data = await context.ReadDataPointAsync<Im1Data>("IDENT_BREAKER_IM1_DATA");

            context.Queue.Continue();
        }
    }
}
