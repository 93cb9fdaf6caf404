/*
 * Locates one data point on a device through register, selector, byte and bit coordinates, plus a
 * group mask and a supported function code. The device address itself is fetched asynchronously.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Siemens.Automation.PMC.Core.Com {
  public interface IDataPointAddress {
    string Name { get; }
    IReadOnlyCollection<string> UniformNames { get; }
    int SourceId { get; }
    string Category { get; }
    ushort RegisterAddress { get; }
    ushort RegisterCount { get; }
    ushort SelectorAddress { get; }
    ushort SelectorId { get; }
    ushort ByteOffset { get; }
    ushort ByteCount { get; }
    ushort BitOffset { get; }
    ushort BitCount { get; }
    uint GroupMask { get; }
    FunctionCode SupportedFunctionCode { get; }
    Task<IDeviceAddress> GetDeviceAddressAsync();
  }
}
