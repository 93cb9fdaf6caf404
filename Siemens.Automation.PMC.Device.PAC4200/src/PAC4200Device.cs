/*
 * Creates the PAC4200 project device, building its parameter set from the PAC4200 type id and
 * reporting that same id as its type.
 */
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Device.PAC4200
{
    public class PAC4200Device : Core.Project.Device
    {
        /// <summary>
        /// The parameter set is requested from the type id's extension method and passed to the
        /// base constructor with the other services.
        /// </summary>
        public PAC4200Device(IRuntime runtime, IDeviceStorage storage, ObjectId objectId, IComInterfaceFactory comInterfaceFactory, IDeviceServiceFactory deviceServiceFactory)
            : base(Core.Project.TypeIdExtensions.GetParameterSetAsync(PAC4200.TypeId), runtime, storage, objectId, comInterfaceFactory, deviceServiceFactory) { }

        protected override TypeId GetTypeId()
        {
            return PAC4200.TypeId;
        }
    }
}
