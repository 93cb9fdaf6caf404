/*
 * Represents one device message log record. The byte constructor decodes a big-endian record field
 * by field, and GetBinary writes the fields back in the same order. The explicit IMessageLogEntry
 * members work out everything else on demand: category, text and details come from the Event that
 * EventFactory returns for the ID, severity comes from the flag bits, and timestamp quality comes
 * from the flags plus an optional ReferenceEntry. The escort payload is split according to that
 * same Event's parameter sizes.
 */
namespace Siemens.Automation.PMC.Device.Sentron3VA.Messages
{
  using System;
  using System.Collections.Generic;
  using System.Diagnostics;
  using System.Linq;
  using System.Threading.Tasks;
  using Core;
  using Core.Com;
  using NodaTime;

  [DebuggerDisplay("OID={OID},ID={ID},Timestamp={Timestamp.ToUtc()}")]
  public class MessageLogEntry : IMessageLogEntry
    , IMessageLogEntrySerializer
  {
    public uint OID { get; set; }
    public uint Reference { get; set; }

    public IMessageLogEntry ReferenceEntry { get; set; }
    public DateTimeMs32 Timestamp { get; set; }
    public MessageLogFlags Flags { get; set; }
    public ushort Context { get; set; }
    public EventId ID { get; set; }
    public byte Source { get; set; }
    public MessageLogEscortValues EscortValues { get; set; }

    internal MessageLogEntry()
    {
      Flags = new MessageLogFlags();
      EscortValues = new MessageLogEscortValues();
    }

    /// <summary>
    /// Layout: OID (4 bytes), Reference (4), Timestamp (two 4-byte words are read, then the offset
    /// advances by Timestamp.GetSize()), Flags (2), Context (2), ID (2), Source (1), then the
    /// escort block. With an 8-byte timestamp, the escort block starts at offset 23.
    /// </summary>
    internal MessageLogEntry(byte[] content)
    {
      var offset = 0;

      OID          = BigEndianConverter.ToUInt(content, offset, 4);
      offset += 4;
      Reference    = BigEndianConverter.ToUInt(content, offset, 4);
      offset += 4;
      Timestamp    = new DateTimeMs32(BigEndianConverter.ToUInt(content, offset, 4), BigEndianConverter.ToUInt(content, offset + 4, 4));
      offset += Timestamp.GetSize();
      Flags        = new MessageLogFlags(BigEndianConverter.ToUShort(content, offset));
      offset += 2;
      Context      = BigEndianConverter.ToUShort(content, offset);
      offset += 2;
      ID           = EventId.FromUShort(BigEndianConverter.ToUShort(content, offset));
      offset += 2;
      Source       = content[offset];
      offset += 1;
      // ID must already be set at this point, because the escort values are sliced using that
      // event's parameter sizes.
      EscortValues = new MessageLogEscortValues(ID, content, offset);
    }

    EventId IMessageLogEntry.EventId
    {
      get => ID;
    }

    EventOid IMessageLogEntry.EventOid
    {
      get => EventOid.FromUInt(OID);
    }

    /// <summary>
    /// Category comes from the registered Event, not from the Category bits in Flags.
    /// </summary>
    EventCategory IMessageLogEntry.Category
    {
      get => EventFactory.GetEvent(ID).Category;
    }

    EventSeverity IMessageLogEntry.Severity
    {
      get
      {
        // Valency occupies two flag bits, so the four cases cover every value it can decode;
        // NotUsed is reported as Alarm.
        switch (Flags.Valency)
        {
          case MessageLogFlags.ValencyType.Information:
            return EventSeverity.Info;

          case MessageLogFlags.ValencyType.Warning:
            return EventSeverity.Warning;

          case MessageLogFlags.ValencyType.Alarm:
            return EventSeverity.Alarm;

          case MessageLogFlags.ValencyType.NotUsed:
            return EventSeverity.Alarm;

          default:
            throw new ArgumentOutOfRangeException();
        }
      }
    }

    Instant IMessageLogEntry.Timestamp
    {
      get => Timestamp.ToUtc();
    }

    TimestampQuality IMessageLogEntry.TimestampQuality
    {
      get
      {
        // A supplement entry counts as externally timestamped.
        var isExtern = Flags.IsSupplement;

        // Only a trip entry inherits the Extern bit from its linked reference entry; for other
        // IDs, ReferenceEntry is ignored here.
        if (ID == EventIds.BreakerTripped && ReferenceEntry != null)
          isExtern |= ReferenceEntry.TimestampQuality.IsSet(TimestampQuality.Extern);

        // The combined test must come first. For example, an entry that is both inaccurate and
        // supplement gives InaccurateOrigin rather than Inaccurate.
        if (Flags.IsInaccurate && isExtern)
          return TimestampQuality.InaccurateOrigin;

        if (Flags.IsInaccurate)
          return TimestampQuality.Inaccurate;

        if (isExtern)
          return TimestampQuality.Extern;

        return TimestampQuality.Ok;
      }
    }

    Task<string> IMessageLogEntry.GetTextAsync(IMessageTextResolver resolver)
    {
      return EventFactory.GetEvent(ID).GetTextAsync(new MessageLogEntryTextParameter(this, resolver));
    }

    async Task<IReadOnlyCollection<IMessageLogEntryDetail>> IMessageLogEntry.GetDetailsAsync(IMessageTextResolver resolver)
    {
      // A linked entry shows the referenced entry's details instead of its own.
      if (ReferenceEntry != null)
        return await ReferenceEntry.GetDetailsAsync(resolver)
                                   .ConfigureAwait(false);
      return await EventFactory.GetEvent(ID).GetDetailsAsync(new MessageLogEntryTextParameter(this, resolver))
                               .ConfigureAwait(false);
    }

    byte[] IMessageLogEntrySerializer.Serialize()
    {
      return GetBinary().ToArray();
    }

    /// <summary>
    /// Writes the fields in the same order the byte constructor reads them. The escort block adds
    /// its own leading size byte, which the escort parser skips.
    /// </summary>
    internal IEnumerable<byte> GetBinary()
    {
      return BigEndianConverter.GetBytes(OID)
                               .Concat(BigEndianConverter.GetBytes(Reference))
                               .Concat(Timestamp.GetBinary(Endianess.Big))
                               .Concat(Flags.GetBinary(Endianess.Big))
                               .Concat(BigEndianConverter.GetBytes(Context))
                               .Concat(ID.GetBinary(Endianess.Big))
                               .Concat(new[] { Source })
                               .Concat(EscortValues.GetBinary());
    }
  }
}
