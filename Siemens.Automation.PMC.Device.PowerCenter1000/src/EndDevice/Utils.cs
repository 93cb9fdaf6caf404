/*
 * Lists the type ids of the five end-device kinds in a fixed order, yielded lazily each time the
 * sequence is enumerated.
 */
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Device.AfddEm;
using Siemens.Automation.PMC.Device.AuxCom;
using Siemens.Automation.PMC.Device.McbEm;
using Siemens.Automation.PMC.Device.SmartFuse;
using System.Collections.Generic;

namespace Siemens.Automation.PMC.Device.EndDevice
{
    public static class Utils
    {
        public static IEnumerable<TypeId> GetEndDevices()
        {
            yield return SmartFuse.SmartFuse.TypeId;
            yield return AuxCom.AuxCom.TypeId;
            yield return McbEm.McbEm.TypeId;
            yield return AfddEm.AfddEm.TypeId;
            yield return EndDevice.TypeId;
        }
    }
}
