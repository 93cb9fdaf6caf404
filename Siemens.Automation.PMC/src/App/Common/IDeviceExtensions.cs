/*
 * Adds device helpers keyed on the device's type id. One reads a serial string from the properties
 * of two breaker types, and the other tells whether a device is one of those same two types.
 */
namespace Siemens.Automation.PMC.App.Common
{
    using Siemens.Automation.PMC.Core.Project;
    using System.Threading.Tasks;
    using Device = Siemens.Automation.PMC.Device;

    public static class IDeviceExtensions
    {
        public static async Task<string> GetSerialAsync(this IDevice device)
        {
            if (device.TypeId == Device.Sentron3VA.Sentron3VA.TypeId || device.TypeId == Device.Sentron3WL.Sentron3WL.TypeId)
            {
                IParameterSetItemInstances properties = await device.GetPropertiesAsync().ConfigureAwait(false);
                // Each of the two types stores its serial under a different property name, and the
                // typed value is turned into its storage string form.
                return properties.Get<Core.ParameterSet.IProperty>(device.TypeId == Device.Sentron3VA.Sentron3VA.TypeId ? "IDENT_BREAKER_IM0_DATA_ORIG_SerialNumber" : "EnvIdentCircuitBreaker").Value.ToStorageString();
            }
            // Any other type yields an empty string, never null.
            return string.Empty;
        }

        public static bool IsTD400SlaveType(this IDevice device)
        {
            return device.TypeId == Device.Sentron3VA.Sentron3VA.TypeId || device.TypeId == Device.Sentron3WL.Sentron3WL.TypeId;
        }
    }
}
