namespace Siemens.Automation.PMC.Device.Sentron3VA.Messages
{
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using System.Reflection;
  using Core;
  using Core.Com;
  using Core.ParameterSet;

  /// <summary>
  /// Registry of every concrete Event subclass in this assembly, keyed both by mnemonic data point
  /// and by event id; built once in the static constructor and read-only afterwards.
  /// </summary>
  public static class EventFactory
  {
    #region inkl. Default Events

    private static readonly Dictionary<string, Event> _mnemonicDataPoints = new Dictionary<string, Event>(64);
    private static readonly Dictionary<EventId, Event> _eventIds          = new Dictionary<EventId, Event>(64);

    #endregion

    /// <summary>
    ///   Parses the assembly for non-abstract sub-classes of <seealso cref="Event" />
    ///   using the matching mnemonic DataPoint as string key
    /// </summary>
    static EventFactory()
    {
      var assembly = typeof(EventFactory).GetTypeInfo().Assembly;
      var eventTypes = assembly.GetLoadableTypes()
                               .Where(x => !x.IsAbstract);

      foreach (var eventType in eventTypes)
      {
        // Only types deriving from Event are registered; each needs a public parameterless
        // constructor or the type initializer fails.
        if (!eventType.GetBaseTypes().Contains(typeof(Event).GetTypeInfo()))
          continue;

        var item = (Event) Activator.CreateInstance(eventType.AsType());
        // Events with the Invalid id are skipped so that Event.Invalid, added below, is the single
        // entry for id 0.
        if (item.Id != EventIds.Invalid)
        {
          // Add throws on a duplicate mnemonic or id, so two subclasses sharing either one make
          // the whole factory unusable.
          _mnemonicDataPoints.Add(item.GetDataPointMnemonic(), item);
          _eventIds.Add(item.Id, item);
        }
      }

      // Registered after the loop so a lookup of id 0 returns Event.Invalid rather than falling
      // through to the default.
      _eventIds.Add(EventIds.Invalid, Event.Invalid);
    }

    /// <summary>
    ///   Receive an Event as reference using a mnemonic DataPoint.
    /// </summary>
    /// <param name="mnemonicDataPoint">For example<example> for example 12001.0</example></param>
    /// <returns>the event referenced by 12001.0</returns>
    public static Event GetEvent(string mnemonicDataPoint)
    {
      Event item;
      if (_mnemonicDataPoints.TryGetValue(mnemonicDataPoint, out item))
        return item;

      // Unknown mnemonics yield Event.Invalid, never null, so callers can chain members without a
      // null check.
      return Event.Invalid;
    }

    /// <summary>
    ///   Receive an Event as reference using an event id.
    /// </summary>
    /// <param name="eventId"> for example 12001</param>
    /// <returns>the event referenced by 12001</returns>
    public static Event GetEvent(EventId eventId)
    {
      Event item;
      if (_eventIds.TryGetValue(eventId, out item))
        return item;

      // Unknown ids also yield Event.Invalid, never null.
      return Event.Invalid;
    }

    /// <summary>
    /// Category comes first from the parent nodes of the first parameter whose mnemonic starts with
    /// the event's mnemonic; a null parameter set skips straight to the fixed fallbacks.
    /// </summary>
    public static EventCategory GetCategory(ParameterSet parameterSet, EventId eventId)
    {
      // check if event-class is present in parameter tree
      var parameter = parameterSet?.PropertyTree
                                 .GetAllItems<ParameterSetItem>()
                                 .FirstOrDefault(x => x.GetMnemonic().StartsWith(GetEvent(eventId).GetDataPointMnemonic()));
      if (parameter != null)
      {
        // The nearest parent with a recognised name decides; other node names are passed over.
        foreach (var node in parameter.GetParents())
        {
          switch (node.Name)
          {
            case "Events/ManualOperation":
              return EventCategory.ManualOperation;
            case "Events/Operation":
              return EventCategory.Operation;
            case "Events/System":
              return EventCategory.System;
          }
        }
      }

      // if not found ,check against relevant static elements
      if (eventId == EventIds.ComEstablished)
        return EventCategory.System;

      if (eventId == EventIds.HkiCom800CrcFwFail)
        return EventCategory.Operation;

      if (eventId == EventIds.TripRcdIdn)
        return EventCategory.Operation;

      if (eventId == EventIds.TripRcdTestBtn)
        return EventCategory.ManualOperation;

      if (eventId == EventIds.TripRcdTestRemote)
        return EventCategory.ManualOperation;

      if (eventId == EventIds.TripRcdTestRemoteCom)
        return EventCategory.ManualOperation;

      return EventCategory.Undefined;
    }
  }
}
