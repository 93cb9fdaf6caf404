/*
 * Declares status codes and interfaces for creating Ethernet devices under COMx00 or PAC4200
 * parents, and for creating Bluetooth devices. Ethernet creation returns a tuple of a status, the
 * project item and a string. Bluetooth creation returns either a success flag with the item or
 * just the item. IDeviceCreatorHelper mirrors IEthernetDeviceCreator's new-parent and
 * existing-parent operations under ping-prefixed names, and adds parent validation and root
 * creation.
 */
using Siemens.Automation.PMC.Core.Project;
using System;
using System.Threading.Tasks;
using Autofac;
using Siemens.Automation.PMC.App.Common;

namespace Siemens.Automation.PMC._Interfaces
{
    #region Enums

    /// <summary>
    /// There are only five distinct values, Success 0 through IPAddressNotFound 4, and every later
    /// name is an alias for one of them.
    /// </summary>
    public enum EthernetDeviceCreationStatus
    {
        Success,
        IPAddressMismatch,
        ParentDeviceTypeMismatch,
        ChildDeviceTypeMismatch,
        IPAddressNotFound,

        // The names the creators here and the app's device screen use for the same outcomes.
        AlreadyExist = IPAddressMismatch,
        /// <summary>
        /// NotAllowed, MismatchingParent and AlreadyExistMaybeMeter all equal 2, so comparisons
        /// cannot tell them apart and a switch cannot list them as separate cases.
        /// </summary>
        NotAllowed = ParentDeviceTypeMismatch,
        MismatchingParent = ParentDeviceTypeMismatch,
        AlreadyExistMaybeMeter = ParentDeviceTypeMismatch,
        AlreadyExistMaybeBreaker = ChildDeviceTypeMismatch,
        /// <summary>
        /// NoConnection, Error and NotFound all equal IPAddressNotFound, which is 4.
        /// </summary>
        NoConnection = IPAddressNotFound,
        Error = IPAddressNotFound,
        NotFound = IPAddressNotFound
    }

    public enum ParentType
    {
        Invalid,
        COMx00,
        PAC4200,
        /// <summary>
        /// Pac4200 has the same value as PAC4200, which is 2.
        /// </summary>
        Pac4200 = PAC4200
    }
    #endregion

    #region Interfaces

    public interface IDeviceCreatorHelper
    {
        Task<Tuple<EthernetDeviceCreationStatus, IProjectItem, String>> PingAndTryAddChildDeviceUnderNewParentAsync(DeviceInfoAdvanced parentInfo, DeviceInfoAdvanced childInfo, IProjectItem parentItem, IProject project);

        Task<Tuple<EthernetDeviceCreationStatus, IProjectItem, String>> PingAndTryAddChildDeviceUnderExistingParentAsync(DeviceInfoAdvanced childInfo, IProjectItem parentItem, IProject project, bool bIsForced, IContainer container);

        Task<bool> IsValidParentAsync(string ipAddress, IProjectItem projectItem, ParentType requiredParentType);
        Task<Siemens.Automation.PMC.Core.Project.IProjectItem> CreateDeviceInRoot(Siemens.Automation.PMC.Core.Project.IProject project, Siemens.Automation.PMC.Core.Project.TypeId typeId, Siemens.Automation.PMC.Core.Project.InMemoryDeviceStorage deviceStorage, Siemens.Automation.PMC.Core.Project.IProjectItem parentItem);
    }

    public interface IEthernetDeviceCreator
    {
        Task<Tuple<EthernetDeviceCreationStatus, IProjectItem, String>> CreateParentAndChildDevicesAsync(DeviceInfoAdvanced parentInfo, DeviceInfoAdvanced childInfo, IProjectItem parentItem, IProject project);

        Task<Tuple<EthernetDeviceCreationStatus, IProjectItem, String>> CreateChildDeviceUnderExistingParentAsync(DeviceInfoAdvanced deviceInfo, IProjectItem parentItem, IProject project, Boolean isForceChildCreation, IContainer container);

        Task<IProjectItem> FindParentAsync(string ipAddress, ParentType requiredParentType, IProject project);
    }

    public interface IBleDeviceCreator
    {
        Task<Tuple<Boolean, IProjectItem>> PingAndCreateDeviceAsync(DeviceCreatorArgs creatorArgs, IProject project);

        Task<IProjectItem> CreateDeviceAsync(DeviceCreatorArgs creatorArgs, IProject project);
    }

    #endregion
}
