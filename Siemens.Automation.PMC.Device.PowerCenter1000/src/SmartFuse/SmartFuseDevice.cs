/*
 * Project item for SmartFuse devices: it gives the shared end-device base the SmartFuse parameter
 * set as a task started in the constructor and reports SmartFuse.TypeId as its type.
 */
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Device.EndDevice;

namespace Siemens.Automation.PMC.Device.SmartFuse
{
    public class SmartFuseDevice : EndDeviceDevice
    {
        public SmartFuseDevice(IRuntime runtime, IDeviceStorage storage, ObjectId objectId, IComInterfaceFactory comInterfaceFactory, IDeviceServiceFactory deviceServiceFactory) : 
            base(runtime, storage, objectId, comInterfaceFactory, deviceServiceFactory, global::Siemens.Automation.PMC.Device.SmartFuse.SmartFuse.TypeId.GetParameterSetAsync())
        { }

        /// <summary>
        /// This must stay equal to the type whose parameter set is passed to the base constructor.
        /// </summary>
        protected override TypeId GetTypeId()
        {
            return global::Siemens.Automation.PMC.Device.SmartFuse.SmartFuse.TypeId;
        }
    }
}
