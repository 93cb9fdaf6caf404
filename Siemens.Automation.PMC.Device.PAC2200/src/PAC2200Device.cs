/*
 * Defines the PAC2200 project device: its constructor hands the base the parameter set task from
 * PAC2200.TypeId, whose first read registers the type, and GetTypeId returns the same id.
 */
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Device.PAC2200
{
    public class PAC2200Device : Core.Project.Device
    {
        public PAC2200Device(
            IRuntime runtime,
            IDeviceStorage storage,
            ObjectId objectId, 
            IComInterfaceFactory comInterfaceFactory, 
            IDeviceServiceFactory deviceServiceFactory)
            : base(PAC2200.TypeId.GetParameterSetAsync(), runtime, 
                  storage, objectId, comInterfaceFactory, deviceServiceFactory)
        {
        }

        protected override TypeId GetTypeId()
        {
            return PAC2200.TypeId;
        }
    }
}
