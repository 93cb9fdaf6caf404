/*
 * Checks a value against a format and a channel value.
 */
namespace Siemens.Automation.PMC.Core.Com {
  public interface IValueVerifier {
    bool Verify(object value, IValueFormat format, ChannelValue channelValue);
  }
}
