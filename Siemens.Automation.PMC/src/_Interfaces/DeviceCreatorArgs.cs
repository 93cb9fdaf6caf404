using Siemens.Automation.PMC.Bluetooth;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC._Interfaces
{
    /// <summary>
    /// Arguments used to create a device
    /// </summary>
    public struct DeviceCreatorArgs
    {
        /// <summary>
        /// Type of the device
        /// </summary>
        public TypeId TypeId { get; set; }

        /// <summary>
        /// Name of the device
        /// </summary>
        public string DeviceName { get; set; }

        /// <summary>
        /// Bluetooth item of the device
        /// </summary>
        public BluetoothItemBase BleItem { get; set; }

        /// <summary>
        /// Factory of the TD400 monitor
        /// </summary>
        public TD400MonitorFactory TD400MonitorFactory { get; set; }

        /// <summary>
        /// Object id of the parent
        /// </summary>
        public ObjectId ParentObjId { get; set; }
    }
}
