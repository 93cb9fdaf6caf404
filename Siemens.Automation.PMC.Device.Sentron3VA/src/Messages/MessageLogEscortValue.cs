/*
 * Wraps one fixed-size escort value cut from a log record and converts its bytes on demand; the
 * numeric conversions read big-endian from the start of Value.
 */
namespace Siemens.Automation.PMC.Device.Sentron3VA.Messages
{
  using System.Collections.Generic;
  using System.Linq;
  using Core;
  using Core.Com;

  public class MessageLogEscortValue
  {
    public byte[] Value { get; set; }

    public MessageLogEscortValue() { }

    /// <summary>
    /// A size of 0 means the whole content length. A slice that runs past the end is padded with
    /// zeros: for example, 5 content bytes with offset 3 and size 4 give the last 2 bytes plus 2
    /// zero bytes.
    /// </summary>
    public MessageLogEscortValue(byte[] content, int offset = 0, int size = 0)
    {
      var byteSize = size != 0 ? size : content.Length;
      Value = content.Skip(offset).Take(byteSize).ToArray();
      if (Value.Length < byteSize)
        Value = Value.Concat(new byte[byteSize - Value.Length]).ToArray();
    }

    public IEnumerable<byte> GetBinary()
    {
      return Value;
    }

    public int GetSize()
    {
      return Value.Length;
    }

    public bool ToBool()
    {
      return System.Convert.ToBoolean(Value[0]);
    }

    public byte ToByte()
    {
      return Value[0];
    }

    public NodaTime.Instant ToInstant()
    {
      return new DateTimeMs32(Value, 0, Endianess.Big).ToUtc();
    }

    public float ToFloat()
    {
      return BigEndianConverter.ToFloat(Value);
    }

    /// <summary>
    /// The text ends at the first zero byte; any bytes after it are ignored.
    /// </summary>
    public string ToText()
    {
      var value = Value.TakeWhile(x => x != 0).ToArray();
      return VisibleAsciiCharsEncoding.GetTextStringIgnoreInvalid(value, 0, value.Length);
    }

    public uint ToUInt()
    {
      return BigEndianConverter.ToUInt(Value, 0, 4);
    }

    public ushort ToUShort()
    {
      return BigEndianConverter.ToUShort(Value, 0);
    }

    /// <summary>
    /// The first byte becomes a character prefix and the next three form major.minor.build, e.g. {
    /// 0x41, 1, 2, 3 } gives "A1.2.3".
    /// </summary>
    public string ToVersionString()
    {
      return char.ConvertFromUtf32(Value[0]) + new System.Version(Value[1], Value[2], Value[3]);
    }
  }
}
