/*
 * Project device for the TD400 that passes the TD400 parameter set task and the injected services
 * to the base device and reports TD400.TypeId as its type, registering that type on first access
 * if needed.
 */
using JetBrains.Annotations;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Device.TD400
{
    public class TD400Device : Core.Project.Device
    {

        public TD400Device([NotNull] IRuntime runtime, [NotNull] IDeviceStorage storage, [NotNull] ObjectId objectId, [NotNull] IComInterfaceFactory comInterfaceFactory, [NotNull] IDeviceServiceFactory deviceServiceFactory) 
            : base(TD400.TypeId.GetParameterSetAsync(), runtime, storage, objectId, comInterfaceFactory, deviceServiceFactory)
        {
        }

        protected override TypeId GetTypeId() => TD400.TypeId;
    }
}
