/*
 * Defines a debug-category event whose single two-sized parameter identifies the changed
 * configuration item; that item's display text is inserted into the localized message.
 */
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet;

namespace Siemens.Automation.PMC.Device.Sentron3VA.Messages
{
    public class ConfigurationChanged : Event
    {
        internal override EventCategory Category => EventCategory.Debug;
        internal override EventId       Id       => EventIds.ConfigurationChanged;
        internal override string        Mnemonic => "CONFIGURATION_CHANGED";
        
        internal override int[] GetSizesOfParameter()
        {
            return new [] { 2 };
        }

        internal override async Task<string> GetTextAsync(MessageLogEntryTextParameter parameter)
        {
            // The first escort value is read as an unsigned short source id and resolved to a
            // property. That property's text fills the single placeholder of the
            // EventConfigurationChanged format.
            var item = await parameter.Resolver.GetPropertyBySourceIdAsync(parameter.Entry.EscortValues[0].ToUShort()).ConfigureAwait(false);
            var text = parameter.GetText(item);
            return string.Format(GetResource("EventConfigurationChanged", parameter.Culture), text);
        }
    }
}
