/*
 * Wraps the 16-bit flag word of a log record and exposes its bit fields: three single-bit flags at
 * the top (0x8000, 0x4000, 0x2000), a 2-bit category in bits 11–12 and a 2-bit valency in bits
 * 9–10. Each setter rewrites only its own bits and leaves the rest of the word as it was read.
 */
namespace Siemens.Automation.PMC.Device.Sentron3VA.Messages
{
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using Core;

  public class MessageLogFlags
  {
    private ushort _value;

    public bool IsPrivate
    {
      get => GetBoolValue(0x8000);
      set => SetValue(value, 0x8000);
    }

    public bool IsSupplement
    {
      get => GetBoolValue(0x4000);
      set => SetValue(value, 0x4000);
    }

    public bool IsInaccurate
    {
      get => GetBoolValue(0x2000);
      set => SetValue(value, 0x2000);
    }

    public CategoryType Category
    {
      // The getter masks, then shifts down. For example, raw 0x4C00 yields category 1
      // (OperatorControl) and valency (0x0400 >> 9) = 2 (Alarm).
      get => (CategoryType) (GetValue(0b0001_1000_0000_0000) >> 11);
      // The value is shifted but not masked, so it must be within 0–3 to stay inside its two bits.
      set => SetValue((int) value, 0b0001_1000_0000_0000, 11);
    }

    public ValencyType Valency
    {
      get => (ValencyType) (GetValue(0b0000_0110_0000_0000) >> 9);
      set => SetValue((int) value, 0b0000_0110_0000_0000, 9);
    }

    public MessageLogFlags() { }

    public MessageLogFlags(ushort flags)
    {
      this._value = flags;
    }

    /// <summary>
    /// Each supported case reverses the converter's two-byte output; any other Endianess value
    /// throws.
    /// </summary>
    public IEnumerable<byte> GetBinary(Endianess endianess)
    {
      switch (endianess)
      {
        case Endianess.Little:
          return BitConverter.GetBytes(_value).Reverse();

        case Endianess.Big:
          return BigEndianConverter.GetBytes(_value).Reverse();

        default:
          throw new ArgumentOutOfRangeException(nameof(endianess), endianess, null);
      }
    }

    private int GetValue(int bitMask)
    {
      return _value & bitMask;
    }

    private bool GetBoolValue(int bitMask)
    {
      return GetValue(bitMask) != 0;
    }

    private void SetValue(bool value, int bitMask)
    {
      _value = (ushort) (value
                           ? _value | bitMask
                           : _value & ~bitMask);
    }

    private void SetValue(int value, int bitMask, int shift)
    {
      _value = (ushort) ((_value & ~bitMask) | (value << shift));
    }

    public enum CategoryType
    {
      SystemEvent     = 0,
      OperatorControl = 1,
      HKI             = 2,
      Reserved        = 3
    }

    public enum ValencyType
    {
      Information = 0,
      Warning     = 1,
      Alarm       = 2,
      NotUsed     = 3
    }
  }
}
