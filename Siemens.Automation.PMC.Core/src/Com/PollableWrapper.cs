/*
 * Adapts any IDataPointAddress to IPollable by forwarding each address member to the wrapped
 * instance and reporting no dependent pollables.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Siemens.Automation.PMC.Core.Com
{
  /// <summary>
  /// Wrapper around the <see cref="IDataPointAddress"/> interface. Use this to make the address pollable.
  /// </summary>
  public class PollableWrapper : IPollable {
    /// <summary>
    /// Read on every member access, so later changes in the wrapped object's values show through
    /// the wrapper.
    /// </summary>
    private readonly IDataPointAddress _address;

    /// <summary>
    /// Initializes a new instance of the <see cref="PollableWrapper" /> class.
    /// </summary>
    /// <param name="address">The address to wrap</param>
    public PollableWrapper(IDataPointAddress address) {
      // Stored as given; every member dereferences it, so a null address fails on first use rather
      // than here.
      _address = address;
    }

    /// <summary>
    /// Members are explicit interface implementations and are reached only through an
    /// IDataPointAddress or IPollable reference.
    /// </summary>
    string IDataPointAddress.Name {
      get { return _address.Name; }
    }

    IReadOnlyCollection<string> IDataPointAddress.UniformNames {
      get { return _address.UniformNames; }
    }

    int IDataPointAddress.SourceId {
      get { return _address.SourceId; }
    }

    string IDataPointAddress.Category {
      get { return _address.Category; }
    }

    ushort IDataPointAddress.RegisterAddress {
      get { return _address.RegisterAddress; }
    }

    ushort IDataPointAddress.RegisterCount {
      get { return _address.RegisterCount; }
    }

    ushort IDataPointAddress.SelectorAddress {
      get { return _address.SelectorAddress; }
    }

    ushort IDataPointAddress.SelectorId {
      get { return _address.SelectorId; }
    }

    ushort IDataPointAddress.ByteOffset {
      get { return _address.ByteOffset; }
    }

    ushort IDataPointAddress.ByteCount {
      get { return _address.ByteCount; }
    }

    ushort IDataPointAddress.BitOffset {
      get { return _address.BitOffset; }
    }

    ushort IDataPointAddress.BitCount {
      get { return _address.BitCount; }
    }

    uint IDataPointAddress.GroupMask {
        get { return _address.GroupMask; }
    }

    FunctionCode IDataPointAddress.SupportedFunctionCode {
      get { return _address.SupportedFunctionCode; }
    }

    /// <summary>
    /// Returns the wrapped object's task itself, without awaiting it.
    /// </summary>
    Task<IDeviceAddress> IDataPointAddress.GetDeviceAddressAsync() {
      return _address.GetDeviceAddressAsync();
    }

    /// <summary>
    /// Always empty, as in Pollable, so the wrapped address brings no further pollables along.
    /// </summary>
    IEnumerable<IPollable> IPollable.GetDependantPollables() {
      return Enumerable.Empty<IPollable>();
    }
  }
}
