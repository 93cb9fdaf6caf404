/*
 * Prints an event object id as three dot-separated parts, the first padded to ten digits and the
 * second to two.
 */
namespace Siemens.Automation.PMC.Device.Sentron3WL.Messages
{
    using Core.Com;

    public class Sentron3WLEventOidFormatter : IEventOidFormatter
    {
        string IEventOidFormatter.Format(uint[] values)
        {
            return values[0].ToString("0000000000") + "." + values[1].ToString("00") + "." + values[2];
        }
    }
}
