/*
 * Assigns an address to a breaker by writing one command data point. The COM module's order number
 * and serial number, and the new breaker address, are set through the init interface before
 * execution. ExecuteAsync builds the command from the device parameter set with
 * DeviceCommandFactory.CreateAssignUnitAddress and writes it.
 */
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using System;
using System.Threading.Tasks;

namespace Siemens.Automation.PMC.Device.COMx00
{
    [DeviceAction("SetBreakerAddress")]
    public class SetBreakerAddress : COMx00DeviceAction
                                   , ISetBreakerAddressDeviceActionInit
    {
        private string _orderNumberComModule;
        private string _serialNumberComModule;
        /// <summary>
        /// Any field left unset keeps null or zero and is passed to the factory as it is.
        /// </summary>
        private byte _breakerAddress;

        public SetBreakerAddress(IDeviceActionEnvironment environment)
            : base(environment)
        {
        }

        protected override async Task ExecuteAsync(DeviceActionContext context)
        {
            var dataPointsFeature = await context.GetFeatureAsync<ICommunicationFeatureDataPoints>().ConfigureAwait(false);
            var cmd = DeviceCommandFactory.CreateAssignUnitAddress(await context.Device.GetParameterSetAsync().ConfigureAwait(false),
                _orderNumberComModule, _serialNumberComModule, _breakerAddress);

            // The factory returns a pair: Item1 is the data point address written to and Item2 is
            // the value. The queue continues only after the write completes.
            await dataPointsFeature.WriteDataPointAsync(context.Communication, cmd.Item1, cmd.Item2, context.CancellationToken).ConfigureAwait(false);

            context.Queue.Continue();
        }

        string ISetBreakerAddressDeviceActionInit.OrderNumberComModule
        {
            set { _orderNumberComModule = value; }
        }

        string ISetBreakerAddressDeviceActionInit.SerialNumberComModule
        {
            set { _serialNumberComModule = value; }
        }

        byte ISetBreakerAddressDeviceActionInit.BreakerAddress
        {
            set { _breakerAddress = value; }
        }
    }
}
