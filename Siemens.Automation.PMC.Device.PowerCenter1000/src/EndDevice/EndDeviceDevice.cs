/*
 * Project item for the end-device type, binding a Device to EndDevice.TypeId and to a parameter
 * set.
 */
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Device.EndDevice
{
    public class EndDeviceDevice : Core.Project.Device
    {
        /// <summary>
        /// Loads the parameter set registered for the type; the second constructor takes one
        /// supplied by the caller instead.
        /// </summary>
        public EndDeviceDevice(IRuntime runtime, IDeviceStorage storage, ObjectId objectId, IComInterfaceFactory comInterfaceFactory, IDeviceServiceFactory deviceServiceFactory) : base(EndDevice.TypeId.GetParameterSetAsync(), runtime, storage, objectId, comInterfaceFactory, deviceServiceFactory)
        {
        }

        public EndDeviceDevice(IRuntime runtime, IDeviceStorage storage, ObjectId objectId, IComInterfaceFactory comInterfaceFactory, IDeviceServiceFactory deviceServiceFactory, System.Threading.Tasks.Task<Core.ParameterSet.ParameterSet> parameterSet) : base(parameterSet, runtime, storage, objectId, comInterfaceFactory, deviceServiceFactory)
        {
        }

        /// <summary>
        /// Both constructors report the same type id, whichever parameter set they were given.
        /// </summary>
        protected override TypeId GetTypeId()
        {
            return EndDevice.TypeId;
        }
    }
}
