/*
 * Bundles an entry with the text resolver that event classes use to format text and details.
 * Culture and time zone are read from the resolver on every access, so a null resolver fails only
 * when one of them is used.
 */
namespace Siemens.Automation.PMC.Device.Sentron3VA.Messages
{
  using System.Globalization;
  using Core.Com;
  using Core.ParameterSet;
  using NodaTime;

  public struct MessageLogEntryTextParameter
  {
    public MessageLogEntry Entry { get; }

    public CultureInfo Culture => Resolver.Culture;

    internal DateTimeZone TimeZone => Resolver.TimeZone;

    internal IMessageTextResolver Resolver { get; }

    public MessageLogEntryTextParameter(MessageLogEntry entry, IMessageTextResolver resolver)
    {
      Entry    = entry;
      Resolver = resolver;
    }

    public string GetChannelValue(IChannel channel, float value)
    {
      var channelValue = ChannelValue.Valid(channel, Culture, TimeZone);
      ValueFormatter.Format(value, channel, channelValue);
      return channelValue.ToDisplayString();
    }

    public string GetText(IParameterSetItem item)
    {
      // Tags are stripped from the culture-specific text, and "?" is returned whenever that result
      // is null.
      return Macros.RemoveTags(item?.GetText(Culture)) ?? "?";
    }
  }
}
