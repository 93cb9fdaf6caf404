/*
 * Serves file reads and writes for a device by forwarding them to the Modbus service of the
 * communication passed to each call. The service is looked up on every call, so one instance can
 * be used with any communication object.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Com.Modbus
{
    public class CommunicationFeatureFile : ICommunicationFeatureFile
    {
        public CommunicationFeatureFile(IDevice device) { }

        /// <summary>
        /// Explicit interface member, reachable only through ICommunicationFeatureFile; it converts
        /// the device address to its Modbus form before forwarding.
        /// </summary>
        async Task<IEnumerable<byte>> ICommunicationFeatureFile.ReadFileAsync(ICommunication communication, IDeviceAddress deviceAddress, SystemFileFileId fileId, CancellationToken token)
        {
            return await GetCommunication(communication).ReadFileAsync(deviceAddress.ToModbusAddress(), fileId, token).ConfigureAwait(false);
        }

        /// <summary>
        /// Forwards the payload unchanged to the Modbus file write.
        /// </summary>
        async Task ICommunicationFeatureFile.WriteFileAsync(ICommunication communication, IDeviceAddress deviceAddress, SystemFileFileId fileId, IEnumerable<byte> payload, CancellationToken token)
        {
            await GetCommunication(communication).WriteFileAsync(deviceAddress.ToModbusAddress(), fileId, payload, token).ConfigureAwait(false);
        }

        /// <summary>
        /// Unlike ReadProductNameAsync, a communication without a Modbus service causes
        /// NotSupportedException rather than a null result.
        /// </summary>
        private static ICommunicationModbus GetCommunication(ICommunication communication)
        {
            if (!(communication.GetService<ICommunicationModbus>() is ICommunicationModbus modbus)) { throw new System.NotSupportedException("Modbus communication channel is not supported!"); }

            return modbus;
        }
    }
}
