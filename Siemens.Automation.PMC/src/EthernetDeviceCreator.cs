/*
 * Creates devices found over Ethernet under a parent device, which is either an existing project
 * item or a newly created parent. Each path pings the parent first and hands the actual creation
 * to the injected helper only on success; otherwise it maps the ping result to a status. Results
 * are tuples of status, created item and message, and the item is null on every failure path.
 * FindParentAsync picks the parent that the creation calls receive.
 */
using System;
using System.Threading.Tasks;
using Autofac;
using JetBrains.Annotations;
using Siemens.Automation.PMC._Interfaces;
using Siemens.Automation.PMC.App.Common;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Device.PAC4200;
using Siemens.Automation.PMC.Device.Sentron3WL;
using Siemens.Automation.PMC.Helper;

namespace Siemens.Automation.PMC
{
    public class EthernetDeviceCreator : IEthernetDeviceCreator
    {
        private readonly IDeviceCreatorHelper m_DeviceCreatorHelper;

        public EthernetDeviceCreator(IDeviceCreatorHelper deviceCreatorHelper)
        {
            m_DeviceCreatorHelper = deviceCreatorHelper;
        }

        public async Task<Tuple<EthernetDeviceCreationStatus, IProjectItem, string>> CreateChildDeviceUnderExistingParentAsync([NotNull] DeviceInfoAdvanced deviceInfo,
            [NotNull] IProjectItem parentItem, [NotNull] IProject project, bool isForceChildCreation, IContainer container)
        {
            IProjectItem projectItem = null;
            var retMsg = string.Empty;
            // Serial-capable children under a PAC4200 parent skip the address check; every other
            // child must share the parent's address.
            var skipIpCheck = deviceInfo.TypeId.IsSerialSupportedDevice() && parentItem.TypeId == PAC4200.TypeId;
            var ipAddress = await (await ((IDevice) parentItem).GetComInterfaceAsync().ConfigureAwait(false)).ToAddressStringAsync().ConfigureAwait(false);
            // Only the part of the parent's address before ':' is compared with the child's IP, as
            // an exact string match.
            if (!skipIpCheck && !string.Equals(ipAddress.SubstringTo(":"), deviceInfo.IPAddress))
            {
                return new Tuple<EthernetDeviceCreationStatus, IProjectItem, string>(EthernetDeviceCreationStatus.IPAddressMismatch, projectItem, retMsg);
            }

            var pingResponse = await DeviceRunTimeHandler.PerformPingAsync(parentItem).ConfigureAwait(false);
            if (pingResponse.IsSuccess)
            {
                var status = await m_DeviceCreatorHelper.PingAndTryAddChildDeviceUnderExistingParentAsync(deviceInfo, parentItem, project, isForceChildCreation, container);
                return new Tuple<EthernetDeviceCreationStatus, IProjectItem, string>(status.Item1, status.Item2, status.Item3);
            }

            // A failed ping reports the type that answered, if any. A different, non-empty type
            // yields NotAllowed, while no answer or the parent's own type yields NoConnection; the
            // message is that type's default text.
            retMsg = pingResponse.FoundType.GetDefaultText();
            var statusText = pingResponse.FoundType != parentItem.TypeId && pingResponse.FoundType != TypeId.Empty
                ? EthernetDeviceCreationStatus.NotAllowed
                : EthernetDeviceCreationStatus.NoConnection;
            return new Tuple<EthernetDeviceCreationStatus, IProjectItem, string>(statusText, null, retMsg);
        }

        public async Task<Tuple<EthernetDeviceCreationStatus, IProjectItem, string>> CreateParentAndChildDevicesAsync([NotNull] DeviceInfoAdvanced parentInfo,
            [NotNull] DeviceInfoAdvanced childInfo, [NotNull] IProjectItem parentItem, [NotNull] IProject project)
        {
            IProjectItem childItem = null;
            // Pings using the parent's info rather than an existing item, so no address comparison
            // happens on this path.
            var response = await DeviceRunTimeHandler.PerformPingAsync(parentInfo, project, parentItem).ConfigureAwait(false);
            if (response.IsSuccess)
            {
                var status = await m_DeviceCreatorHelper.PingAndTryAddChildDeviceUnderNewParentAsync(parentInfo, childInfo, parentItem, project);
                return new Tuple<EthernetDeviceCreationStatus, IProjectItem, string>(status.Item1, status.Item2, status.Item3);
            }

            // Same mapping as for an existing parent, but compared against the requested parent
            // type.
            var statusText = response.FoundType != parentInfo.TypeId && response.FoundType != TypeId.Empty
                ? EthernetDeviceCreationStatus.NotAllowed
                : EthernetDeviceCreationStatus.NoConnection;
            return new Tuple<EthernetDeviceCreationStatus, IProjectItem, string>(statusText, childItem, response.FoundType.GetDefaultText());
        }

        /// <summary>
        /// Checks project items one at a time in collection order and returns the first one the
        /// helper accepts for the IP and parent type, or null if none does.
        /// </summary>
        public async Task<IProjectItem> FindParentAsync([NotNull] string ipAddress, ParentType requiredParentType, IProject project)
        {
            IProjectItem parent = null;
            foreach (var possibleParent in project.Items)
            {
                if (await m_DeviceCreatorHelper.IsValidParentAsync(ipAddress, possibleParent, requiredParentType))
                {
                    parent = possibleParent;
                    break;
                }
            }

            return parent;
        }
    }
}
