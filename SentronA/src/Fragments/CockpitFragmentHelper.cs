using System.Collections.Generic;
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Device.COMx00;
using Siemens.Automation.PMC.Device.PAC4200;
using Siemens.Automation.PMC.Device.PowerCenter1000;
using Siemens.Automation.PMC.Device.Sentron3VA;
using Siemens.Automation.PMC.Device.Sentron3WA;
using Siemens.Automation.PMC.Device.Sentron3WL;
using Siemens.Automation.PMC.Device.TD400;
using Siemens.Automation.PMC.Helper;

namespace SentronA.Fragments
{
    public static class CockpitFragmentHelper
    {
        /// <summary>
        /// The cockpit tabs of a device type, in the order they are shown. A breaker that could not
        /// be reached (offline) gets the single offline tab. Types with a message log get the
        /// messages tab; the meters, the 3VA and the 3WL get the details tab. A type without
        /// cockpits gets no tabs.
        /// </summary>
        public static IEnumerable<CockpitFragment> GetFragmentsForCockpitView(TypeId typeId, ObjectId projectObjectId, ObjectId objectId, bool offline)
        {
            var fragments = new List<CockpitFragment>();
            if (offline)
            {
                OfflineCockpitFragment.TabTitle = "overview";
                fragments.Add(OfflineCockpitFragment.NewInstance(objectId));
            }
            else if (typeId.IsSerialSupportedDevice() || typeId == Siemens.Automation.PMC.Device.PAC3120.PAC3120.TypeId || typeId == Siemens.Automation.PMC.Device.PAC3220.PAC3220.TypeId)
            {
                fragments.Add(OverviewCockpitFragment.NewInstance(projectObjectId, objectId));
                fragments.Add(DetailsCockpitFragment.NewInstance(projectObjectId, objectId));
                if (typeId == PAC4200.TypeId)
                    fragments.Add(MessagesCockpitFragment.NewInstance(projectObjectId, objectId));
                fragments.Add(DeviceInfoCockpitFragment.NewInstance(projectObjectId, objectId));
            }
            else if (typeId.IsCOMx00())
            {
                fragments.Add(COMx00OverviewCockpitFragment.NewInstance(projectObjectId, objectId));
                fragments.Add(MessagesCockpitFragment.NewInstance(projectObjectId, objectId));
                fragments.Add(DeviceInfoCockpitFragment.NewInstance(projectObjectId, objectId));
            }
            else if (typeId == Sentron3VA.TypeId || typeId == Sentron3WL.TypeId)
            {
                fragments.Add(typeId == Sentron3VA.TypeId
                    ? OverviewCockpitFragment3VA.NewInstance(projectObjectId, objectId)
                    : BreakerOverviewCockpitFragment.NewInstance(projectObjectId, objectId));
                fragments.Add(BreakerParameterCockpitFragment.NewInstance(projectObjectId, objectId));
                fragments.Add(DetailsCockpitFragment.NewInstance(projectObjectId, objectId));
                fragments.Add(MessagesCockpitFragment.NewInstance(projectObjectId, objectId));
                fragments.Add(DeviceInfoCockpitFragment.NewInstance(projectObjectId, objectId));
            }
            else if (typeId == Sentron3WA.TypeId)
            {
                fragments.Add(BreakerOverviewCockpitFragment.NewInstance(projectObjectId, objectId));
                fragments.Add(DeviceInfoCockpitFragment.NewInstance(projectObjectId, objectId));
            }
            else if (typeId == TD400.TypeId)
            {
                fragments.Add(TD400OverviewCockpitFragment.NewInstance(projectObjectId, objectId));
                fragments.Add(TD400BreakerCockpitFragment.NewInstance(projectObjectId, objectId));
                fragments.Add(DeviceInfoCockpitFragment.NewInstance(projectObjectId, objectId));
            }
            else if (typeId == PowerCenter1000.TypeId)
            {
                fragments.Add(Powercenter1000DevicesCockpitFragment.NewInstance(projectObjectId, objectId));
                fragments.Add(MessagesCockpitFragment.NewInstance(projectObjectId, objectId));
                fragments.Add(DeviceInfoCockpitFragment.NewInstance(projectObjectId, objectId));
            }
            return fragments;
        }
    }
}
