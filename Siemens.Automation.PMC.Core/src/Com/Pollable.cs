using System;
using System.Collections.Generic;
using System.Linq;

namespace Siemens.Automation.PMC.Core.Com
{
  /// <summary>
  /// This class represents a pollable.
  /// </summary>
  public class Pollable : DataPointAddress, IPollable
  {
    /// <summary>
    /// Initializes a new instance of <see cref="Pollable" />.
    /// </summary>
    /// <param name="name">The name of the pollable data point</param>
    /// <param name="registerAddress">The register address</param>
    /// <param name="registerCount">The count of registers</param>
    public Pollable(string name, ushort registerAddress = 0, ushort registerCount = 0) : base(name, registerAddress, registerCount)
    {
    }

    /// <summary>
    /// Initializes a unnamed new instance of <see cref="Pollable" />.
    /// </summary>
    /// <param name="registerAddress">The register address</param>
    /// <param name="registerCount">The count of registers</param>
    public Pollable(ushort registerAddress, ushort registerCount) : this(Guid.NewGuid().ToString(), registerAddress, registerCount)
    {
    }

    /// <summary>
    /// Sets the byte selection.
    /// </summary>
    /// <param name="byteOffset">The offset of the first byte</param>
    /// <param name="byteCount">The bytes to select</param>
    /// <returns>The instance of <see cref="Pollable"/></returns>
    public Pollable SetBytes(int byteOffset, int byteCount)
    {
      // Casting to ushort truncates silently: negative or over-65535 values wrap, for example -1
      // becomes 65535.
      ByteOffset = (ushort)byteOffset;
      ByteCount = (ushort)byteCount;
      return this;
    }

    /// <summary>
    /// Sets the bit selection.
    /// </summary>
    /// <param name="bitOffset">The offset of the first bit</param>
    /// <param name="bitCount">The bits to select</param>
    /// <returns>The instance of <see cref="Pollable"/></returns>
    public Pollable SetBits(int bitOffset, int bitCount)
    {
      // Same truncating cast as SetBytes; the setters return this so calls can be chained after
      // the constructor.
      BitOffset = (ushort)bitOffset;
      BitCount = (ushort)bitCount;
      return this;
    }

    /// <summary>
    /// A plain register range needs no other pollable, so the dependency list is always empty.
    /// </summary>
    IEnumerable<IPollable> IPollable.GetDependantPollables()
    {
      return Enumerable.Empty<IPollable>();
    }
  }
}
