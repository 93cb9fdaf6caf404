/*
 * Holds the event identifiers used by the message log code, each built from an unsigned 16-bit
 * value with EventId.FromUShort. EventFactory uses them as dictionary keys and as fallbacks in
 * GetCategory, and MessageLogEntry compares a parsed ID against BreakerTripped when it works out
 * timestamp quality. The fields are grouped by region, not sorted by value, so a new ID has to be
 * checked by hand against every existing number. If two event classes report the same ID,
 * EventFactory's static constructor throws on Dictionary.Add.
 */
namespace Siemens.Automation.PMC.Device.Sentron3VA.Messages
{
  #region Usings

  using Core.Com;
  using Core.ParameterSet;

  #endregion

  public static class EventIds
  {
    /// <summary>
    /// Zero marks "no event". EventFactory skips any event class whose Id equals it when
    /// registering, then maps it to Event.Invalid itself. Event.Invalid is also what both GetEvent
    /// lookups return for unknown keys.
    /// </summary>
    public static EventId Invalid = EventId.FromUShort(0);

    #region Device Events

    public static EventId DeviceUpdateModeEntered = EventId.FromUShort(20);
    public static EventId DeviceUpdateModeLeft    = EventId.FromUShort(21);

    #endregion

    #region Com Events

    /// <summary>
    /// EventFactory.GetCategory classifies ComEstablished directly as System when the parameter
    /// tree has no matching entry.
    /// </summary>
    public static EventId ComEstablished = EventId.FromUShort(199);

    #endregion

    #region Breaker Events

    public static EventId BreakerSwitched = EventId.FromUShort(20487);
    /// <summary>
    /// MessageLogEntry checks for BreakerTripped so that a linked reference entry's Extern
    /// timestamp quality carries over to the trip entry.
    /// </summary>
    public static EventId BreakerTripped  = EventId.FromUShort(20488);

    #endregion

    #region Device Events

    public static EventId BreakdownAuxiliaryPower       = EventId.FromUShort(24576);
    public static EventId BreakdownCommunicationPower   = EventId.FromUShort(24577);
    public static EventId UndervoltageAuxiliaryPower    = EventId.FromUShort(24578);
    public static EventId UndervoltageCommunicationPower = EventId.FromUShort(24579);
    public static EventId BreakerActivated              = EventId.FromUShort(24580);
    public static EventId BreakerDeactivated            = EventId.FromUShort(24581);
    public static EventId BreakerImageAdded             = EventId.FromUShort(24582);
    public static EventId BreakerConfigConfirm          = EventId.FromUShort(24585);
    public static EventId BreakerConfigExclude          = EventId.FromUShort(24586);
    public static EventId BreakerConfigInclude          = EventId.FromUShort(24587);
    public static EventId BreakerConfigInvalid          = EventId.FromUShort(24588);
    public static EventId ConfigurationChanged          = EventId.FromUShort(24590);
    public static EventId DeviceStart                   = EventId.FromUShort(24592);
    public static EventId DeviceTimeChanged             = EventId.FromUShort(24593);
    public static EventId DeviceTimeSyncFailed          = EventId.FromUShort(24594);
    public static EventId DipsUnknownBlock              = EventId.FromUShort(24598);
    public static EventId LimitViolationLowerThreshold  = EventId.FromUShort(24606);
    public static EventId LimitViolationLowerThresholdEnd  = EventId.FromUShort(24607);
    public static EventId LimitViolationUpperThreshold  = EventId.FromUShort(24608);
    public static EventId LimitViolationUpperThresholdEnd  = EventId.FromUShort(24609);
    public static EventId ResetEventLog                 = EventId.FromUShort(24612);
    public static EventId ResetExtrema                  = EventId.FromUShort(24613);
    public static EventId ResetToFactorySettings        = EventId.FromUShort(24615);
    public static EventId ResetWithoutCommunication     = EventId.FromUShort(24616);
    /// <summary>
    /// This ID and the four TripRcd IDs below have fixed fallback categories in
    /// EventFactory.GetCategory: Operation for this one and TripRcdIdn, ManualOperation for the
    /// three test IDs.
    /// </summary>
    public static EventId HkiCom800CrcFwFail            = EventId.FromUShort(24712);
    public static EventId TripRcdIdn                    = EventId.FromUShort(12484);
    public static EventId TripRcdTestBtn                = EventId.FromUShort(12485);
    public static EventId TripRcdTestRemote             = EventId.FromUShort(12486);
    public static EventId TripRcdTestRemoteCom          = EventId.FromUShort(12491);
    public static EventId BreakerImageDeleted           = EventId.FromUShort(24777);
    public static EventId DrawOutPositionChanged        = EventId.FromUShort(24795);
    public static EventId ArcFlashProtectionChanged     = EventId.FromUShort(24796);
    public static EventId HkiCom060OverCurrent          = EventId.FromUShort(20608);

    #endregion
  }
}
