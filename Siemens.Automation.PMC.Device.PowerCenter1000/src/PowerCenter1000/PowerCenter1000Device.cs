/*
 * Project device for the POWERCENTER 1000: it passes the type's parameter set, as a still-running
 * task, to the base Device together with the injected services, and reports PowerCenter1000.TypeId
 * as its type.
 */
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Device.PowerCenter1000
{
    public class PowerCenter1000Device: Core.Project.Device
    {
        public PowerCenter1000Device(Core.Com.IRuntime runtime, IDeviceStorage storage, ObjectId objectId, IComInterfaceFactory  comInterfaceFactory, IDeviceServiceFactory deviceServiceFactory)
            : base(PowerCenter1000.TypeId.GetParameterSetAsync(), runtime, storage, objectId, comInterfaceFactory, deviceServiceFactory)
        {
        }

        protected override TypeId GetTypeId()
        {
            return PowerCenter1000.TypeId;
        }
    }
}
