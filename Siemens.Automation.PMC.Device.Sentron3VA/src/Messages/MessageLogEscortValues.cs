/*
 * Splits the escort payload of a log record into values whose sizes come from the parameter list
 * of the event EventFactory returns for the ID. GetBinary rebuilds the payload as one size byte
 * followed by the values joined in order, which is the layout the constructor expects when it
 * skips that first byte.
 */
namespace Siemens.Automation.PMC.Device.Sentron3VA.Messages
{
  using System.Collections;
  using System.Collections.Generic;
  using System.Linq;
  using Core.Com;

  public class MessageLogEscortValues : IEnumerable<MessageLogEscortValue>
  {
    private readonly List<MessageLogEscortValue> _values = new List<MessageLogEscortValue>();

    public MessageLogEscortValues() { }

    public MessageLogEscortValues(EventId eventId, byte[] content, int offset = 0)
    {
      var currOffset = offset;
      // Skips the leading size byte that GetBinary writes; that byte is not checked against the
      // parameter sizes.
      currOffset += 1;

      foreach (var parameterSize in EventFactory.GetEvent(eventId).GetSizesOfParameter())
      {
        var escortValue = new MessageLogEscortValue(content, currOffset, parameterSize);
        _values.Add(escortValue);
        currOffset += escortValue.GetSize();
      }
    }

    public MessageLogEscortValue this[int index] => _values[index];

    public IEnumerator<MessageLogEscortValue> GetEnumerator()
    {
      return _values.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
      return GetEnumerator();
    }

    public MessageLogEscortValues Add(byte[] value)
    {
      _values.Add(new MessageLogEscortValue(value));
      return this;
    }

    public IEnumerable<byte> GetBinary()
    {
      // The prefix is the total value length cast to byte, so only its low 8 bits are kept.
      var bytes = new[] { (byte) GetSize() } as IEnumerable<byte>;

      foreach (var value in _values)
        bytes = bytes.Concat(value.GetBinary());

      return bytes;
    }

    public int GetSize()
    {
      return _values.Count == 0 ? 0 : _values.Select(x => x.GetSize()).Sum();
    }
  }
}
