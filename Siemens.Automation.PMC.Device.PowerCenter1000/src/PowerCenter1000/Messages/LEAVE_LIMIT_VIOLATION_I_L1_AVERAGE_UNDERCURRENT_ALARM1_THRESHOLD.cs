/*
 * Defines the warning event for the averaged L1 current leaving the undercurrent alarm 1
 * violation, one of the Event subclasses that EventFactory registers by id and mnemonic. Its text
 * comes from a resource key. GetDetailsAsync turns the 14 bytes of escort values into four rows
 * (the average current, the averaging period, the threshold and the hysteresis), labeled from the
 * AfddEm channel and property trees. Rows from a referenced entry are appended after them.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Device.AfddEm;


namespace Siemens.Automation.PMC.Device.PowerCenter1000.Messages
{
  /// <summary>
  /// Value: LEAVE_LIMIT_VIOLATION_I_L1_AVERAGE_UNDERCURRENT_ALARM1_THRESHOLD
  /// </summary>	
  public class LEAVE_LIMIT_VIOLATION_I_L1_AVERAGE_UNDERCURRENT_ALARM1_THRESHOLD : Event
  {
    #region Public and internal methods and properties

    internal override EventCategory Category
    {
      get { return EventCategory.Warning; }
    }


    internal override EventId Id
    {
      get { return EventIds.LEAVE_LIMIT_VIOLATION_I_L1_AVERAGE_UNDERCURRENT_ALARM1_THRESHOLD; }
    }


    internal override string Mnemonic
    {
      get { return "LEAVE_LIMIT_VIOLATION_I_L1_AVERAGE_UNDERCURRENT_ALARM1_THRESHOLD"; }
    }


    internal override int[] GetSizesOfParameter()
    {
      // Byte widths of the four escort values, 4 + 2 + 4 + 4 = 14, which is the size
      // GetDetailsAsync tests for.
      return new int[] { 4, 2, 4, 4 };
    }


    internal override Task<string> GetTextAsync(MessageLogEntryTextParameter parameter)
    {
      // Resolves the localized text for the culture in the parameter, with no asynchronous work.
      return Task.FromResult(GetResource("Event_LEAVE_LIMIT_VIOLATION_I_L1_AVERAGE_UNDERCURRENT_ALARM1_THRESHOLD", parameter.Culture));
    }

    internal override async Task<IReadOnlyCollection<IMessageLogEntryDetail>> GetDetailsAsync(MessageLogEntryTextParameter parameter)
    {
      // The size check guards the four indexed reads below; a mismatched entry gets the base class
      // details instead.
      if (parameter.Entry.EscortValues.GetSize() == 14)
      {
        var afddEm = await AfddEm.AfddEm.TypeId.GetParameterSetAsync().ConfigureAwait(false);

        var header = GetResource("LeaveParameters", parameter.Culture);

        var IL1_AVERAGE = parameter.Entry.EscortValues[0].ToFloat();
        // Index 1 is two bytes wide, so it is read as a ushort; the other three indices are
        // four-byte floats.
        var CONF_I_L1_AVERAGE_PERIOD = parameter.Entry.EscortValues[1].ToUShort();
        var CONF_I_L1_AVERAGE_UNDERCURRENT_ALARM1_THRESHOLD = parameter.Entry.EscortValues[2].ToFloat();
        var CONF_I_L1_AVERAGE_UNDERCURRENT_ALARM1_HYSTERESIS = parameter.Entry.EscortValues[3].ToFloat();

        var details = new List<IMessageLogEntryDetail>();

        var I_L1_AVERAGE = afddEm.ChannelTree.Get("I_L1_AVERAGE");

        // Each row pairs a localized label with its value, under the shared "LeaveParameters"
        // header.
        details.Add(new MessageLogEntryDetail(I_L1_AVERAGE.GetText(parameter.Culture), IL1_AVERAGE.ToString("0.00"), header));

        var CONF_I_L1_AVERAGE_PERIOD_ITEM = afddEm.PropertyTree.Get("CONF_I_L1_AVERAGE_PERIOD");
        details.Add(new MessageLogEntryDetail(CONF_I_L1_AVERAGE_PERIOD_ITEM.GetText(parameter.Culture), CONF_I_L1_AVERAGE_PERIOD, header));

        var CONF_I_L1_AVERAGE_UNDERCURRENT_ALARM1_THRESHOLD_ITEM = afddEm.PropertyTree.Get("CONF_I_L1_AVERAGE_UNDERCURRENT_ALARM1_THRESHOLD");
        details.Add(new MessageLogEntryDetail(CONF_I_L1_AVERAGE_UNDERCURRENT_ALARM1_THRESHOLD_ITEM.GetText(parameter.Culture), CONF_I_L1_AVERAGE_UNDERCURRENT_ALARM1_THRESHOLD.ToString("0.00"), header));

        var CONF_I_L1_AVERAGE_UNDERCURRENT_ALARM1_HYSTERESIS_ITEM = afddEm.PropertyTree.Get("CONF_I_L1_AVERAGE_UNDERCURRENT_ALARM1_HYSTERESIS");
        details.Add(new MessageLogEntryDetail(CONF_I_L1_AVERAGE_UNDERCURRENT_ALARM1_HYSTERESIS_ITEM.GetText(parameter.Culture), CONF_I_L1_AVERAGE_UNDERCURRENT_ALARM1_HYSTERESIS.ToString("0.00"), header));

        // Any details of the referenced entry are appended after this entry's rows.
        if (parameter.Entry.ReferenceEntry != null)
        {
          var refDetails = await parameter.Entry.ReferenceEntry.GetDetailsAsync(parameter.Resolver).ConfigureAwait(false);
          details.AddRange(refDetails);
        }

        return details;
      }

      return await base.GetDetailsAsync(parameter).ConfigureAwait(false);
    }


    #endregion
  }
}
