using Autofac;
using Siemens.Automation.PMC.App.Common;
using Siemens.Automation.PMC.Bluetooth;
using Siemens.Automation.PMC.Com.Bluetooth;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Device.COMx00;
using Siemens.Automation.PMC.Device.PAC4200;
using Siemens.Automation.PMC.Helper;
using Siemens.Automation.PMC._Interfaces;
using System;
using System.Threading.Tasks;


namespace Siemens.Automation.PMC._Helper
{
    /// <summary>
    /// Helper implementation to validate the parent and create the device
    /// by performing necessary actions
    /// </summary>
    public class DeviceCreatorHelper : IDeviceCreatorHelper
    {
        private readonly IDeviceHandler m_DeviceHandler;

        /// <summary>
        /// Constructor
        /// </summary>
        public DeviceCreatorHelper(IDeviceHandler deviceHandler)
        {
            m_DeviceHandler = deviceHandler;
        }

        /// <summary>
        /// This function attempts to validate the parent and perform necessary actions.
        /// This function first attempts to verify the existence of parent device of type 'parentType' by pinging and
        /// creates the child device under the parent device, if successful.
        /// In case failure, this function again attempts to verify the existence of parent device of other type by pinging and
        /// creates the corresponding parent device and then the child device too.
        /// </summary>
        /// <param name="parentInfo">Parent device information</param>
        /// <param name="childInfo">Child device information</param>
        /// <param name="parentItem">Project item or Project, where user attempts to create child device item</param>
        /// <param name="project">Project</param>
        /// <returns>Tuple of Creation status, ProjectItem, string (if Error message)</returns>
        public async Task<Tuple<EthernetDeviceCreationStatus, IProjectItem, string>> PingAndTryAddChildDeviceUnderNewParentAsync(
            DeviceInfoAdvanced parentInfo, DeviceInfoAdvanced childInfo, IProjectItem parentItem, IProject project)
        {
            // The result of this ping decides whether both the parent and the child are created.
            var pingAction = await DeviceRunTimeHandler.PerformPingChildDeviceAsync(parentInfo, childInfo, parentItem, project);
            IProjectItem childItem = null;
            string retMsg = string.Empty;
            var status = EthernetDeviceCreationStatus.Success;
            if (pingAction.IsSuccess)
            {
                // The new parent is added first, so the child can be linked to it through the
                // gateway.
                var newParent = await m_DeviceHandler.AddDeviceAsync(project, parentInfo, parentItem);
                childItem = await m_DeviceHandler.AddDeviceAsyncWithGatewayLink(project, childInfo, newParent);
            }
            else
            {
                // If the ping found the expected parent type or nothing at all, the result is a
                // plain Error; a different found type becomes MismatchingParent, with that type's
                // text as the message.
                status = pingAction.FoundType == parentInfo.TypeId || pingAction.FoundType == TypeId.Empty ? EthernetDeviceCreationStatus.Error : EthernetDeviceCreationStatus.MismatchingParent;
                retMsg = pingAction.FoundType.GetDefaultText(null);
            }
            return new Tuple<EthernetDeviceCreationStatus, IProjectItem, string>(status, childItem, retMsg);
        }

        /// <summary>
        /// This function first attempts to verify the existence of any parent device by pinging and
        /// creates the child device under it, if successful.
        /// In case failure, this function attempts to verify the existence of parent device of other type by pinging and
        /// creates the corresponding parent and then the child device too.
        /// </summary>
        /// <param name="childInfo">Child device information</param>
        /// <param name="parentItem">Project item or Project, where user attempts to create child device item</param>
        /// <param name="project">Project</param>
        /// <param name="bIsForced">Specifies whether parent device existence shall be verified </param>
        /// <param name="container">Autofac container</param>
        /// <returns>Tuple of Creation status, ProjectItem, string (if Error message)</returns>
        public async Task<Tuple<EthernetDeviceCreationStatus, IProjectItem, string>> PingAndTryAddChildDeviceUnderExistingParentAsync(
            DeviceInfoAdvanced childInfo, IProjectItem parentItem, IProject project, bool bIsForced, IContainer container)
        {
            PingAction pingAction = null;
            // When bIsForced is true, the ping is skipped and creation goes ahead without it.
            var status = bIsForced;
            if (!bIsForced)
            {
                pingAction = await DeviceRunTimeHandler.PerformPingChildDeviceAsync(childInfo, parentItem, project, container);
                status = pingAction.IsSuccess;
            }
            IProjectItem childItem = null;
            string retMsg = string.Empty;
            EthernetDeviceCreationStatus subStatus = EthernetDeviceCreationStatus.Success;
            if (status)
            {
                // Only the child and parent type pairs allowed by CanCreateGatewayLink get a
                // gateway link and updated gateway settings.
                if (DeviceHelper.CanCreateGatewayLink(childInfo.TypeId, parentItem.TypeId))
                {
                    childItem = await m_DeviceHandler.AddDeviceAsyncWithGatewayLink(project, childInfo, parentItem);
                    await m_DeviceHandler.UpdateGatewaySettings(container, project, parentItem as IDevice, childInfo.Port, childInfo.GatewayInterface);
                }
                else
                {
                    childItem = await m_DeviceHandler.AddDeviceAsync(project, childInfo, parentItem);
                }
            }
            else
            {
                // This branch is reached only when the ping ran, so pingAction is set here.
                subStatus = pingAction.FoundType == parentItem.TypeId || pingAction.FoundType == TypeId.Empty ? EthernetDeviceCreationStatus.Error : EthernetDeviceCreationStatus.MismatchingParent;
                retMsg = pingAction.FoundType.GetDefaultText(null);
            }
            return new Tuple<EthernetDeviceCreationStatus, IProjectItem, string>(subStatus, childItem, retMsg);
        }

        /// <summary>
        /// Function verifies whether the selected project item is valid to create the device under it
        /// </summary>
        /// <param name="ipAddress">IP Address</param>
        /// <param name="projectItem">Project item</param>
        /// <param name="requiredParentType">Parent type</param>
        /// <returns>Status of the fuction call</returns>
        public async Task<bool> IsValidParentAsync(string ipAddress, IProjectItem projectItem, ParentType requiredParentType)
        {
            var result = false;
            // Depending on requiredParentType, the item must be a COMx00 or a PAC4200 device.
            var isPacDevice = requiredParentType == ParentType.COMx00 ? projectItem.TypeId.IsCOMx00() : projectItem.TypeId == PAC4200.TypeId;
            if (projectItem is IDevice pac && isPacDevice)
            {
                var comInterface = await pac.GetComInterfaceAsync().ConfigureAwait(false);
                var address = await comInterface.GetAddressStringAsync().ConfigureAwait(false);
                // Any port suffix after ':' in the stored address is dropped before the IP
                // addresses are compared.
                result = ipAddress == address.SubstringTo(":");
            }
            return result;
        }

        /// <summary>
        /// Function creates a new device/sub-device in the root of the project
        /// </summary>
        /// <param name="project">Project</param>
        /// <param name="typeId">Type of the device</param>
        /// <param name="deviceStorage">Device specific storage</param>
        /// <param name="parentItem">Parent item</param>
        /// <returns>Item added to the project</returns>
        public async Task<IProjectItem> CreateDeviceInRoot(IProject project, TypeId typeId, InMemoryDeviceStorage deviceStorage, IProjectItem parentItem)
        {
            var item = await project.Items.AddAsync(typeId, deviceStorage, parentItem);
            var parameterDependencies = await item.TypeId.GetParameterDependenciesAsync();
            // The parameter dependencies are adjusted inside one change scope, which is opened
            // before the project is saved.
            await Using.Async((item as IDevice).Changes().Begin(), async () =>
            {
                await parameterDependencies.AdjustAsync(item as IDevice);
            });
            await project.SaveAsync();
            return item;
        }
    }
}
