/*
 * Project device for the 3WA type. It passes the type's parameter set task to the base device and
 * reports Sentron3WA.TypeId, whose first access registers the type.
 */
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Core.Com;

namespace Siemens.Automation.PMC.Device.Sentron3WA
{
    public class Sentron3WADevice: Core.Project.Device
    {
        public Sentron3WADevice(IRuntime runtime, IDeviceStorage storage, ObjectId objectId,
            IComInterfaceFactory comInterfaceFactory, IDeviceServiceFactory deviceServiceFactory)
            : base(Sentron3WA.TypeId.GetParameterSetAsync(), runtime, storage, objectId, comInterfaceFactory, deviceServiceFactory)
        {
        }

        protected override TypeId GetTypeId()
        {
            return Sentron3WA.TypeId;
        }
    }
}
