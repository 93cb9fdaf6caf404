/*
 * Builds two lookup tables of Event singletons once, when the class is first used, by scanning its
 * own assembly for concrete Event subclasses and creating one instance of each with its
 * parameterless constructor. Both GetEvent overloads read these tables and return Event.Invalid on
 * a miss, so callers get a usable object instead of null. EventIds supplies the numeric
 * identifiers: Invalid is 0, and the other events are numbered 1 to 28, with the nine ENTER
 * limit-violation ids (11 to 19) mirrored by nine LEAVE ids (20 to 28).
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Com;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Project;
using Siemens.Automation.PMC.Device.AfddEm;


namespace Siemens.Automation.PMC.Device.PowerCenter1000.Messages
{
  #region class EventFactory

  public static class EventFactory
  {
    #region Private fields

    /// <summary>
    /// Maps the string from each event's GetDataPointMnemonic() to its shared instance;
    /// Event.Invalid is never added here.
    /// </summary>
    private static readonly Dictionary<string, Event> _mnemonicDataPoints;
    /// <summary>
    /// Maps each EventId to its shared instance; unlike the mnemonic table, this one also holds the
    /// EventIds.Invalid entry.
    /// </summary>
    private static readonly Dictionary<EventId, Event> _eventIds;

    #endregion


    /// <summary>
    /// The runtime runs this static constructor once, before first use, so both tables are complete
    /// before any GetEvent call reads them.
    /// </summary>
    static EventFactory()
    {
      _mnemonicDataPoints = new Dictionary<string, Event>(64);
      _eventIds = new Dictionary<EventId, Event>(64);

      // GetLoadableTypes and the abstract filter keep Event itself and any abstract intermediate
      // classes out, because Activator.CreateInstance would throw on them.
      foreach (TypeInfo type in typeof(EventFactory).GetTypeInfo().Assembly.GetLoadableTypes().Where(x => !x.IsAbstract))
      {
        if (type.GetBaseTypes().Contains(typeof(Event).GetTypeInfo()))
        {
          // Every concrete subclass needs a public parameterless constructor, or this line throws
          // and the whole factory fails to initialize.
          var ev = (Event)Activator.CreateInstance(type.AsType(), null);
          // Subclasses reporting EventIds.Invalid are skipped, which keeps them out of both tables
          // and keeps the Invalid key free for the entry added after the loop.
          if (ev.Id != EventIds.Invalid)
          {
            // Dictionary.Add throws on a duplicate key, so two subclasses sharing a mnemonic or an
            // id make the static constructor fail and leave the factory unusable.
            _mnemonicDataPoints.Add(ev.GetDataPointMnemonic(), ev);
            _eventIds.Add(ev.Id, ev);
          }
        }
      }

      // Added after the loop so that a lookup by EventIds.Invalid returns the shared Event.Invalid
      // object.
      _eventIds.Add(EventIds.Invalid, Event.Invalid);
    }


    #region Static methods

    /// <summary>
    /// TryGetValue throws ArgumentNullException for a null key; any unknown mnemonic returns
    /// Event.Invalid.
    /// </summary>
    public static Event GetEvent(string mnemonicDataPoint)
    {
      Event ev;
      if (_mnemonicDataPoints.TryGetValue(mnemonicDataPoint, out ev))
      {
        return ev;
      }

      return Event.Invalid;
    }


    /// <summary>
    /// Returns the registered instance, Event.Invalid for id 0, and Event.Invalid for any other
    /// unregistered id.
    /// </summary>
    public static Event GetEvent(EventId eventId)
    {
      Event ev;
      if (_eventIds.TryGetValue(eventId, out ev))
      {
        return ev;
      }

      return Event.Invalid;
    }
    #endregion
  }

  #endregion



  #region class EventIds

  /// <summary>
  /// Each event subclass returns one of these fields from its Id property, and EventFactory uses
  /// that value as its lookup key.
  /// </summary>
  public static class EventIds
  {
    public static EventId Invalid = EventId.FromUShort(0);
    public static EventId DEVICE_TIME_CHANGED = EventId.FromUShort(1);
    public static EventId RESET_ENERGY_COUNTER = EventId.FromUShort(2);
    public static EventId FIRMWARE_UPDATE_STARTED_UNIT_ID = EventId.FromUShort(3);
    public static EventId FIRMWARE_UPDATE_ABORTED_UNIT_ID = EventId.FromUShort(4);
    public static EventId FIRMWARE_UPDATE_COMPLETED_UNIT_ID = EventId.FromUShort(5);
    public static EventId DHCP_NETWORK_FAULT = EventId.FromUShort(6);
    public static EventId LIMIT_VIOLATION_OPERATING_HOURS_LOADED_UPPER_THRESHOLD = EventId.FromUShort(7);
    public static EventId LIMIT_VIOLATION_OPERATING_HOURS_UPPER_THRESHOLD = EventId.FromUShort(8);
    public static EventId LIMIT_VIOLATION_MECH_OPERATING_CYCLES_UPPER_THRESHOLD = EventId.FromUShort(9);
    public static EventId LIMIT_VIOLATION_TRIP_CYCLES_UPPER_THRESHOLD = EventId.FromUShort(10);
    public static EventId ENTER_LIMIT_VIOLATION_TEMPERATURE_UPPER_THRESHOLD = EventId.FromUShort(11);
    public static EventId ENTER_LIMIT_VIOLATION_I_L1_AVERAGE_OVERCURRENT_ALARM1_THRESHOLD = EventId.FromUShort(12);
    public static EventId ENTER_LIMIT_VIOLATION_I_L1_AVERAGE_OVERCURRENT_ALARM2_THRESHOLD = EventId.FromUShort(13);
    public static EventId ENTER_LIMIT_VIOLATION_I_L1_AVERAGE_UNDERCURRENT_ALARM1_THRESHOLD = EventId.FromUShort(14);
    public static EventId ENTER_LIMIT_VIOLATION_I_L1_AVERAGE_UNDERCURRENT_ALARM2_THRESHOLD = EventId.FromUShort(15);
    public static EventId ENTER_LIMIT_VIOLATION_U_L1_OVERVOLTAGE_ALARM1_THRESHOLD = EventId.FromUShort(16);
    public static EventId ENTER_LIMIT_VIOLATION_U_L1_OVERVOLTAGE_ALARM2_THRESHOLD = EventId.FromUShort(17);
    public static EventId ENTER_LIMIT_VIOLATION_U_L1_UNDERVOLTAGE_ALARM1_THRESHOLD = EventId.FromUShort(18);
    public static EventId ENTER_LIMIT_VIOLATION_U_L1_UNDERVOLTAGE_ALARM2_THRESHOLD = EventId.FromUShort(19);
    /// <summary>
    /// The LEAVE ids follow the same order as the ENTER ids, so each LEAVE id is the matching ENTER
    /// id plus 9 (for example, 12 becomes 21).
    /// </summary>
    public static EventId LEAVE_LIMIT_VIOLATION_TEMPERATURE_UPPER_THRESHOLD = EventId.FromUShort(20);
    public static EventId LEAVE_LIMIT_VIOLATION_I_L1_AVERAGE_OVERCURRENT_ALARM1_THRESHOLD = EventId.FromUShort(21);
    public static EventId LEAVE_LIMIT_VIOLATION_I_L1_AVERAGE_OVERCURRENT_ALARM2_THRESHOLD = EventId.FromUShort(22);
    public static EventId LEAVE_LIMIT_VIOLATION_I_L1_AVERAGE_UNDERCURRENT_ALARM1_THRESHOLD = EventId.FromUShort(23);
    public static EventId LEAVE_LIMIT_VIOLATION_I_L1_AVERAGE_UNDERCURRENT_ALARM2_THRESHOLD = EventId.FromUShort(24);
    public static EventId LEAVE_LIMIT_VIOLATION_U_L1_OVERVOLTAGE_ALARM1_THRESHOLD = EventId.FromUShort(25);
    public static EventId LEAVE_LIMIT_VIOLATION_U_L1_OVERVOLTAGE_ALARM2_THRESHOLD = EventId.FromUShort(26);
    public static EventId LEAVE_LIMIT_VIOLATION_U_L1_UNDERVOLTAGE_ALARM1_THRESHOLD = EventId.FromUShort(27);
    public static EventId LEAVE_LIMIT_VIOLATION_U_L1_UNDERVOLTAGE_ALARM2_THRESHOLD = EventId.FromUShort(28);
  }

  #endregion
}
