/*
 * Project item for McbEm devices: it passes the McbEm parameter set to the shared end-device base
 * as a task started in the constructor and reports McbEm.TypeId as its type.
 */
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Device.EndDevice;

namespace Siemens.Automation.PMC.Device.McbEm
{
    public class McbEmDevice : EndDeviceDevice
    {
        public McbEmDevice(IRuntime runtime, IDeviceStorage storage, ObjectId objectId, IComInterfaceFactory comInterfaceFactory, IDeviceServiceFactory deviceServiceFactory) : 
            base(runtime, storage, objectId, comInterfaceFactory, deviceServiceFactory, global::Siemens.Automation.PMC.Device.McbEm.McbEm.TypeId.GetParameterSetAsync())
        { }

        /// <summary>
        /// Keep this equal to the type whose parameter set goes to the base constructor, or the
        /// item and its parameters describe different types.
        /// </summary>
        protected override TypeId GetTypeId()
        {
            return global::Siemens.Automation.PMC.Device.McbEm.McbEm.TypeId;
        }
    }
}
