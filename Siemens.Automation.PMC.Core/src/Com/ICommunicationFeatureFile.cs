/*
 * Reads and writes a whole system file, chosen by SystemFileFileId, on the device at a given
 * address. The contents travel as byte sequences over the supplied connection.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Siemens.Automation.PMC.Core.Com {
  public interface ICommunicationFeatureFile : ICommunicationFeature {
    Task<IEnumerable<byte>> ReadFileAsync(ICommunication communication, IDeviceAddress deviceAddress, SystemFileFileId fileId, CancellationToken token);
    Task WriteFileAsync(ICommunication communication, IDeviceAddress deviceAddress, SystemFileFileId fileId, IEnumerable<byte> payload, CancellationToken token);
  }
}
