/*
 * Common base for the limit-violation events: it fixes the alarm category and turns the six escort
 * values every limit entry carries into labelled detail rows. The labels come partly from local
 * resources and partly from the device parameter set, which is loaded on each call. Derived
 * classes add the id, mnemonic, escort sizes and message text.
 */
using Siemens.Automation.PMC.Core.Com;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Siemens.Automation.PMC.Device.Sentron3VA.Messages
{
    public abstract class LimitEvent : Event
    {
        /// <summary>
        /// Every derived limit event reports as AlarmError; the subclasses restate the same value.
        /// </summary>
        internal override EventCategory Category { get { return EventCategory.AlarmError; } }

        internal async override Task<IReadOnlyCollection<IMessageLogEntryDetail>> GetDetailsAsync(MessageLogEntryTextParameter parameter)
        {
            // The parameter set must be loaded before the local function below, which captures it
            // for each label lookup.
            var parameterSet = await Core.Project.TypeIdExtensions.GetParameterSetAsync(Sentron3VA.TypeId).ConfigureAwait(false);
            string getTextByName(string name)
            {
                return parameterSet.PropertyTree.Get<Core.ParameterSet.CompoundElement>(name)
                                   .GetText(parameter.Culture);
            }
            var result = new List<IMessageLogEntryDetail>();
            // Any escort value at all is taken as the full set of six; with none, each row falls
            // back to 0, 0u or an empty source text.
            var hasEscortValues = parameter.Entry.EscortValues.Any();
            var categoryGeneral = GetResource("General", parameter.Culture);
            result.Add(new MessageLogEntryDetail(Resource.Measurement, hasEscortValues ? parameter.Entry.EscortValues[0].ToFloat() : 0f,     categoryGeneral));
            result.Add(new MessageLogEntryDetail(getTextByName("LIMIT0_PARA_STLIMITPARAM_LIMIT_HYSTERESIS_Link"),   hasEscortValues ? parameter.Entry.EscortValues[1].ToFloat() : 0f,     categoryGeneral));
            result.Add(new MessageLogEntryDetail(getTextByName("LIMIT0_PARA_STLIMITPARAM_LIMIT_PICKUP_DELAY_Link"), hasEscortValues ? parameter.Entry.EscortValues[2].ToUInt() : 0u,      categoryGeneral));
            // The channel is resolved only when values exist, so an entry without escort values
            // makes no resolver call.
            result.Add(new MessageLogEntryDetail(getTextByName("LIMIT0_PARA_STLIMITPARAM_LIMIT_SOURCE_Link"),        hasEscortValues ? (await parameter.Resolver.GetChannelBySourceIdAsync((int) parameter.Entry.EscortValues[3].ToUInt()).ConfigureAwait(false)).GetText(parameter.Culture) : string.Empty, categoryGeneral));
            result.Add(new MessageLogEntryDetail(getTextByName("LIMIT0_PARA_STLIMITPARAM_LIMIT_VALUE_Link"),         hasEscortValues ? parameter.Entry.EscortValues[4].ToFloat() : 0f,     categoryGeneral));
            result.Add(new MessageLogEntryDetail(GetResource("LimitNumber", parameter.Culture),                      hasEscortValues ? parameter.Entry.EscortValues[5].ToUInt() : 0u,      categoryGeneral));
            return result;
        }
    }
}
