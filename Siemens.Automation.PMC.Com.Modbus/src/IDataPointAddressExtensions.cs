using System.Threading.Tasks;
using Siemens.Automation.PMC.Core.Com;

namespace Siemens.Automation.PMC.Com.Modbus
{
    public static class IDataPointAddressExtensions
    {
        #region public methods

        public static async Task<byte> GetModbusAddressAsync(this IDataPointAddress address)
        {
            // ConfigureAwait(false) avoids coming back to the caller's synchronization context.
            return (await address.GetDeviceAddressAsync().ConfigureAwait(false)).ToModbusAddress();
        }

        #endregion
    }
}
