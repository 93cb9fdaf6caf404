/*
 * Keeps an ordered list of parsed message log entries, each built from one raw byte record by
 * MessageLogEntry's byte constructor, and exposes it only as an enumeration.
 */
namespace Siemens.Automation.PMC.Device.Sentron3VA.Messages
{
  #region Usings

  using System.Collections;
  using System.Collections.Generic;
  using Core.Com;

  #endregion

  public class MessageLogEntries : IEnumerable<IMessageLogEntry>
  {
    private const int DefaultCapacity = 64;
    private readonly List<IMessageLogEntry> _messageLogEntries;

    internal MessageLogEntries(int capacity = DefaultCapacity)
    {
      // A negative capacity would make the List constructor throw, so it falls back to the default
      // of 64.
      if (capacity < 0)
        capacity = DefaultCapacity;

      _messageLogEntries = new List<IMessageLogEntry>(capacity);
    }

    /// <summary>
    /// The list is presized from Count when the source is a collection; otherwise it gets the
    /// default capacity.
    /// </summary>
    internal MessageLogEntries(IEnumerable<byte[]> bytesArray)
      : this((bytesArray as ICollection<byte[]>)?.Count ?? DefaultCapacity)
    {
      foreach (var bytes in bytesArray)
        Add(bytes);
    }

    public IEnumerator<IMessageLogEntry> GetEnumerator()
    {
      return _messageLogEntries.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
      return GetEnumerator();
    }

    internal IMessageLogEntry Add(byte[] bytes)
    {
      var item = new MessageLogEntry(bytes);

      _messageLogEntries.Add(item);

      return item;
    }

    /// <summary>
    /// This is a lazy iterator: nothing is added until the caller enumerates the result, and
    /// enumerating it twice adds every record twice.
    /// </summary>
    internal IEnumerable<IMessageLogEntry> AddRange(IEnumerable<byte[]> bytes)
    {
      foreach (var bytesAry in bytes)
        yield return Add(bytesAry);
    }
  }
}
