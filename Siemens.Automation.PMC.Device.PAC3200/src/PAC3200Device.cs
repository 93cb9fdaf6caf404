/*
 * Binds the generic project device to the PAC3200 type: the constructor hands the base the type's
 * parameter set, and GetTypeId returns the same registered id.
 */
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Device.PAC3200
{
    /// <summary>
    /// Represents a PAC3200 device.
    /// </summary>
    public class PAC3200Device : Core.Project.Device
    {
        /// <summary>
        /// The parameter set is passed as an unawaited task, so construction does not wait for it
        /// to load.
        /// </summary>
        public PAC3200Device(IRuntime runtime, IDeviceStorage storage, ObjectId objectId, IComInterfaceFactory comInterfaceFactory, IDeviceServiceFactory deviceServiceFactory)
            : base(PAC3200.TypeId.GetParameterSetAsync(), runtime, storage, objectId, comInterfaceFactory, deviceServiceFactory)
        { }

        protected override TypeId GetTypeId() => PAC3200.TypeId;
    }
}
