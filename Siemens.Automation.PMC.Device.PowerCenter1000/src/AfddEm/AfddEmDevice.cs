/*
 * The end-device project item for this device. It hands the base class the parameter-set task of
 * AfddEm.TypeId and reports that same id from GetTypeId, so storage and parameters resolve against
 * one registered type.
 */
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Device.EndDevice;

namespace Siemens.Automation.PMC.Device.AfddEm
{
    public class AfddEmDevice : EndDeviceDevice
    {
        public AfddEmDevice(IRuntime runtime, IDeviceStorage storage, ObjectId objectId, IComInterfaceFactory comInterfaceFactory, IDeviceServiceFactory deviceServiceFactory)
            : base(runtime, storage, objectId, comInterfaceFactory, deviceServiceFactory, AfddEm.TypeId.GetParameterSetAsync())
        {
        }

        protected override TypeId GetTypeId() => AfddEm.TypeId;
    }
}
