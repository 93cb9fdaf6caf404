/*
 * Base for device-information features, giving them a shared helper that reads the product-code
 * object through Modbus Read Device Identification.
 */
using System;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Com.Modbus
{
    public abstract class CommunicationFeatureDeviceInformation
    {
        protected static async Task<string> ReadProductNameAsync(ICommunication communication, IDeviceAddress deviceAddress, CancellationToken token)
        {
            // Returns null instead of throwing when the communication has no Modbus service, so
            // callers must handle a missing name.
            if (!(communication.GetService<ICommunicationModbus>() is ICommunicationModbus modbus)) { return null; }

            token.ThrowIfCancellationRequested();
            // Basic identification category, starting at object id 0x00.
            var dto = await modbus.ReadDeviceIdentificationAsync(deviceAddress.ToModbusAddress(), ReadDeviceIdCode.Basic, 0x00, token).ConfigureAwait(false);
            return dto.Get(ReadDeviceIdObjectId.ProductCode).GetString();
        }
    }
}
