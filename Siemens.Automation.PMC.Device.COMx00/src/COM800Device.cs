using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Device.COMx00
{
    /// <summary>
    /// COM800 Device
    /// </summary>
    public class COM800Device : Core.Project.Device
    {
        /// <summary>
        /// Initializes new devive
        /// </summary>
        /// <param name="runtime">Runtime</param>
        /// <param name="storage">Device storage</param>
        /// <param name="objectId">Object id</param>
        /// <param name="comInterfaceFactory">Com interface factory</param>
        /// <param name="deviceServiceFactory">Device service factory</param>
        public COM800Device(IRuntime runtime, IDeviceStorage storage, ObjectId objectId, IComInterfaceFactory comInterfaceFactory, IDeviceServiceFactory deviceServiceFactory)
            : base(COM800.TypeId.GetParameterSetAsync(), runtime, storage, objectId, comInterfaceFactory, deviceServiceFactory)
        {
            
        }

        /// <summary>
        /// Get's the type id
        /// </summary>
        protected override TypeId GetTypeId()
        {
            // Must return the same TypeId whose parameter set was passed to the base constructor.
            return COM800.TypeId;
        }
    }
}
