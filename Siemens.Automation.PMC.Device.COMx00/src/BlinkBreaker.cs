using Siemens.Automation.PMC.Com.Modbus;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Project;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Siemens.Automation.PMC.Device.COMx00
{
    /// <summary>
    /// Interface to initiate a connected breaker to blink
    /// </summary>
    public interface IBlinkBreakerDeviceActionInit : IDeviceActionInit
    {
        /// <summary>
        /// Order number of com module
        /// </summary>
        string OrderNumberComModule { set; }

        /// <summary>
        /// Serial number of com module
        /// </summary>
        string SerialNumberComModule { set; }
    }

    /// <summary>
    /// Blink breaker action implementation
    /// </summary>
    [DeviceAction("BlinkBreaker")]
    public class BlinkBreaker : COMx00DeviceAction, IBlinkBreakerDeviceActionInit
    {
        /// <summary>
        /// Set through the init interface before the action runs; both values go into the ping
        /// command.
        /// </summary>
        private string _orderNumberComModule;
        private string _serialNumberComModule;

        /// <summary>
        /// Order number of com module
        /// </summary>
        string IBlinkBreakerDeviceActionInit.OrderNumberComModule
        {
            set
            {
                _orderNumberComModule = value;
            }
        }

        /// <summary>
        /// Serial number of com module
        /// </summary>
        string IBlinkBreakerDeviceActionInit.SerialNumberComModule
        {
            set
            {
                _serialNumberComModule = value;
            }
        }

        /// <summary>
        /// Initializes the device action
        /// </summary>
        /// <param name="environment">Device action environment</param>
        public BlinkBreaker(IDeviceActionEnvironment environment) : base(environment)
        {
        }

        /// <summary>
        /// Performs the task
        /// </summary>
        /// <param name="context">Device action context</param>
        /// <returns></returns>
        protected override async Task ExecuteAsync(DeviceActionContext context)
        {
            // Writes PING_BREAKER with the com module's identity, which makes the matching breaker
            // blink.
            var featureDataPoints = await context.GetFeatureAsync<ICommunicationFeatureDataPoints>().ConfigureAwait(false);
            var pingBreakerCommand = DeviceCommandFactory.CreatePingBreaker(await context.Device.GetParameterSetAsync().ConfigureAwait(false), _orderNumberComModule, _serialNumberComModule);
            await featureDataPoints.WriteDataPointAsync(context.Communication, pingBreakerCommand.Item1, pingBreakerCommand.Item2, context.CancellationToken);
            // The queue advances only after the write finishes.
            context.Queue.Continue();
        }
    }
}
