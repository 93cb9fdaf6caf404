using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Core.ParameterSet;
using System;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace Siemens.Automation.PMC.Device.PAC3200
{
    /// <summary>
    /// Represents ping device action.
    /// </summary>
    [DeviceAction(DeviceActionName.Ping)]
    public class Ping : PAC3200DeviceAction, IPingDeviceAction
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Ping"/> class.
        /// </summary>
        /// <param name="environment">The device action environment.</param>
        public Ping(IDeviceActionEnvironment environment)
            : base(environment)
        { 
            // The helper gets this action, and its payload, success flag and found type are passed
            // through unchanged.
            _helper = new PingDeviceActionHelper().Init(this);
        }

        /// <summary>
        /// Gets content to be returned for device action invocation.
        /// </summary>
        Newtonsoft.Json.Linq.JObject IContent.Payload => _helper.Payload;

        /// <summary>
        /// Gets a flag indicating whether the action was successful, in which case it just returns the found type.
        /// If unsuccessful, then an explanation is available under the headerMessage and detailedMessage payload tags.
        /// </summary>
        bool IPingDeviceAction.IsSuccess => _helper.IsSuccess;
        
        /// <summary>
        /// Gets the type identifier of the device that was found.
        /// If unsuccessful, then it is <c>TypeId.Empty</c>.
        /// </summary>
        TypeId IPingDeviceAction.FoundType => _helper.FoundType;

        /// <summary>
        /// Executes the device action asynchronously.
        /// </summary>
        /// <param name="context"></param>
        /// <returns>Awaitable task.</returns>
        protected override async Task ExecuteAsync(DeviceActionContext context)
        {
            // Continue runs only after the helper finishes. If the helper throws, Continue is
            // never reached.
            await _helper.ExecuteAsync(context).ConfigureAwait(false);
            context.Queue.Continue();
        }
        /// <summary>
        /// Process used to retreive device information.
        /// </summary>
        private readonly PingDeviceActionHelper _helper;
    }
}
