/*
 * Defines message-log event types, each binding an event id to a mnemonic, a category, the byte
 * sizes of its escort values and a localized text. Most carry no escort values and return one
 * fixed resource string as a completed task. ResetExtrema, DrawOutPositionChanged and
 * ArcFlashProtectionChanged decode their escort bytes into the text, and BreakerImageDeleted hands
 * two of its values to a shared helper. The arc-flash and overcurrent classes also build detail
 * rows from two state bytes.
 */
using Siemens.Automation.PMC.Core.Com;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;

namespace Siemens.Automation.PMC.Device.Sentron3VA.Messages
{
    public class ResetEventLog : Event
    {
        internal override EventCategory Category { get { return EventCategory.Information; } }
        internal override EventId       Id       { get { return EventIds.ResetEventLog;    } }
        internal override string       Mnemonic { get { return "RESET_EVENTLOG"; } }

        internal override int[] GetSizesOfParameter()
        {
            // Empty array: the entry carries no escort values, and GetTextAsync reads none.
            return new int[] { };
        }

        /// <summary>
        /// Nothing is awaited, so a completed task is returned; only the culture affects the text.
        /// </summary>
        internal override Task<string> GetTextAsync(MessageLogEntryTextParameter parameter)
        {
            return Task.FromResult(GetResource("EventResetEventLog", parameter.Culture));
        }
    }

    /// <summary>
    /// Reset of stored extrema, either for all channels or for one source channel.
    /// </summary>
    public class ResetExtrema : Event
    {
        internal override EventCategory Category { get { return EventCategory.Information; } }
        internal override EventId       Id       { get { return EventIds.ResetExtrema;     } }
        internal override string       Mnemonic { get { return "RESET_EXTREMA"; } }

        internal override int[] GetSizesOfParameter()
        {
            // One 2-byte escort value holding the source id, read back with ToUShort.
            return new int[] { 2 };
        }

        internal async override Task<string> GetTextAsync(MessageLogEntryTextParameter parameter)
        {
            var sourceId = parameter.Entry.EscortValues[0].ToUShort();
            // Source id 0 means all channels and returns before any resolver call; for example 0
            // yields EventResetExtremaAll, while 5 resolves channel 5 and puts its name into
            // EventResetExtremaOne.
            if (sourceId == 0)
            {
                return GetResource("EventResetExtremaAll", parameter.Culture);
            }
            // The ushort id widens to the resolver's int parameter without loss.
            var channel = await parameter.Resolver.GetChannelBySourceIdAsync(sourceId).ConfigureAwait(false);
            var channelName = parameter.GetText(channel);
            return string.Format(GetResource("EventResetExtremaOne", parameter.Culture), channelName);
        }
    }

    public class ResetToFactorySettings : Event
    {
        internal override EventCategory Category { get { return EventCategory.Information;      } }
        internal override EventId       Id       { get { return EventIds.ResetToFactorySettings; } }
        internal override string       Mnemonic { get { return "RESET_TO_FACTORY_SETTINGS"; } }

        internal override int[] GetSizesOfParameter()
        {
            return new int[] { };
        }

        internal override Task<string> GetTextAsync(MessageLogEntryTextParameter parameter)
        {
            return Task.FromResult(GetResource("EventResetToFactorySettings", parameter.Culture));
        }
    }

    public class ResetWithoutCommunication : Event
    {
        internal override EventCategory Category { get { return EventCategory.Information;           } }
        internal override EventId       Id       { get { return EventIds.ResetWithoutCommunication; } }
        internal override string       Mnemonic { get { return "RESET_WITHOUT_COMMUNICATION"; } }

        internal override int[] GetSizesOfParameter()
        {
            return new int[] { };
        }

        internal override Task<string> GetTextAsync(MessageLogEntryTextParameter parameter)
        {
            return Task.FromResult(GetResource("EventResetWithoutCommunication", parameter.Culture));
        }
    }

    public class HkiCom800CrcFwFail : Event
    {
        internal override EventCategory Category { get { return EventCategory.Information; } }
        internal override EventId       Id       { get { return EventIds.HkiCom800CrcFwFail;    } }
        internal override string       Mnemonic { get { return "HKI_COM800_CRC_FW_FAIL"; } }

        internal override int[] GetSizesOfParameter()
        {
            return new int[] { };
        }

        internal override Task<string> GetTextAsync(MessageLogEntryTextParameter parameter)
        {
            return Task.FromResult(GetResource("EventHkiCom800CrcFwFail", parameter.Culture));
        }
    }

    /// <summary>
    /// This and the next three RCD trip classes share one shape: AlarmError category, no escort
    /// values and a single fixed resource text.
    /// </summary>
    public class TripRcdIdn : Event
    {
        internal override EventCategory Category { get { return EventCategory.AlarmError; } }
        internal override EventId       Id       { get { return EventIds.TripRcdIdn;      } }
        internal override string       Mnemonic { get { return "TRIP_RCD_IDN"; } }

        internal override int[] GetSizesOfParameter()
        {
            return new int[] { };
        }

        internal override Task<string> GetTextAsync(MessageLogEntryTextParameter parameter)
        {
            return Task.FromResult(GetResource("EventTripRcdIdn", parameter.Culture));
        }
    }

    public class TripRcdTestBtn : Event
    {
        internal override EventCategory Category { get { return EventCategory.AlarmError;  } }
        internal override EventId       Id       { get { return EventIds.TripRcdTestBtn;   } }
        internal override string       Mnemonic { get { return "TRIP_RCD_TESTBTN"; } }

        internal override int[] GetSizesOfParameter()
        {
            return new int[] { };
        }

        internal override Task<string> GetTextAsync(MessageLogEntryTextParameter parameter)
        {
            return Task.FromResult(GetResource("EventTripRcdTestBtn", parameter.Culture));
        }
    }

    public class TripRcdTestRemote : Event
    {
        internal override EventCategory Category { get { return EventCategory.AlarmError;    } }
        internal override EventId       Id       { get { return EventIds.TripRcdTestRemote;  } }
        internal override string       Mnemonic { get { return "TRIP_RCD_TESTREMOTE"; } }

        internal override int[] GetSizesOfParameter()
        {
            return new int[] { };
        }

        internal override Task<string> GetTextAsync(MessageLogEntryTextParameter parameter)
        {
            return Task.FromResult(GetResource("EventTripRcdTestRemote", parameter.Culture));
        }
    }

    public class TripRcdTestRemoteCom : Event
    {
        internal override EventCategory Category { get { return EventCategory.AlarmError;      } }
        internal override EventId       Id       { get { return EventIds.TripRcdTestRemoteCom;  } }
        internal override string       Mnemonic { get { return "TRIP_RCD_TESTREMOTECOM"; } }

        internal override int[] GetSizesOfParameter()
        {
            return new int[] { };
        }

        internal override Task<string> GetTextAsync(MessageLogEntryTextParameter parameter)
        {
            return Task.FromResult(GetResource("EventTripRcdTestRemoteCom", parameter.Culture));
        }
    }

    public class BreakerImageDeleted : Event
    {
        internal override EventCategory Category { get { return EventCategory.AlarmError;     } }
        internal override EventId       Id       { get { return EventIds.BreakerImageDeleted; } }
        internal override string       Mnemonic { get { return "BREAKER_IMAGE_DELETED"; } }

        internal override int[] GetSizesOfParameter()
        {
            // Four escort values of 20, 16, 32 and 22 bytes; the text uses only values 2 and 3.
            return new int[] { 20, 16, 32, 22 };
        }

        internal override Task<string> GetTextAsync(MessageLogEntryTextParameter parameter)
        {
            // GetTextBreakerId receives the entry, escort indices 2 and 3 and two resource keys, a
            // plain one and a WithId one; the choice between them is left to that helper.
            return Task.FromResult(GetTextBreakerId(parameter.Entry, 2, 3, "EventBreakerImageDeleted", "EventBreakerImageDeletedWithId", parameter.Culture));
        }
    }

    /// <summary>
    /// Reports a new draw-out position, decoded from one escort byte against the parameter set's
    /// position list.
    /// </summary>
    public class DrawOutPositionChanged : Event
    {
        internal override EventCategory Category { get { return EventCategory.AlarmError;            } }
        internal override EventId       Id       { get { return EventIds.DrawOutPositionChanged;     } }
        internal override string        Mnemonic { get { return "DRAW_OUT_POSITION_CHANGED";         } }

        internal override int[] GetSizesOfParameter()
        {
            // A single byte holding the draw-out position code.
            return new int[] { 1 };
        }

        internal async override Task<string> GetTextAsync(MessageLogEntryTextParameter parameter)
        {
            // parameter.Entry.EscortValues[0] va_u8_StDrawOutPosition
            var type     = (await Core.Project.TypeIdExtensions.GetParameterSetAsync(Sentron3VA.TypeId).ConfigureAwait(false)).DropDownCollectionTree
                                                                                                         .Get<Core.ParameterSet.DropDownList>("BREAKER_POSITION_ENUM");
            string name;
            // Only the first byte of escort value 0 is inspected: codes 0 to 3 map to
            // BREAKER_POSITION_ENUM entries of the parameter set in the requested culture; for
            // example 2 gives the TEST entry's text.
            switch(parameter.Entry.EscortValues[0].Value[0])
            {
                case 0: name = type.GetTextByName("SnG_CD_BREAKER_POSITION_ENUM_DISCONNECTED", parameter.Culture); break;
                case 1: name = type.GetTextByName("SnG_CD_BREAKER_POSITION_ENUM_OPERATIONAL", parameter.Culture);  break;
                case 2: name = type.GetTextByName("SnG_CD_BREAKER_POSITION_ENUM_TEST", parameter.Culture);         break;
                case 3: name = type.GetTextByName("SnG_CD_BREAKER_POSITION_ENUM_NOT_PRESENT", parameter.Culture);  break;
                // Any other code, 4 to 255, falls back to the Unknown resource instead of failing.
                default: name = GetResource("Unknown", parameter.Culture);                                         break;
            }
            // The position name fills {0} of the EventDrawOutPositionChanged text.
            return string.Format(GetResource("EventDrawOutPositionChanged", parameter.Culture), name);
        }
    }

    /// <summary>
    /// Information event comparing two protection state bytes; it overrides both the text and the
    /// detail rows.
    /// </summary>
    public class ArcFlashProtectionChanged : Event
    {
        internal override EventCategory Category { get { return EventCategory.Information;         } }
        internal override EventId       Id       { get { return EventIds.ArcFlashProtectionChanged; } }
        internal override string       Mnemonic { get { return "ARC_FLASH_PROTECTION_CHANGED"; } }

        internal override int[] GetSizesOfParameter()
        {
            // Two 1-byte state masks; ParamText treats value 1 as the old state and value 0 as the
            // new one.
            return new int[] { 1, 1 };
        }

        internal override Task<string> GetTextAsync(MessageLogEntryTextParameter parameter)
        {
            // Only bit 0x80 of each byte decides the message text; value 1 feeds the first flag
            // and value 0 the second.
            var newStateProt1 = (parameter.Entry.EscortValues[1].Value[0] & 0x80) == 0x80;
            var newStateProt2 = (parameter.Entry.EscortValues[0].Value[0] & 0x80) == 0x80;
            // Equal flags give one of the two "remains" texts and skip the formatted message.
            if (newStateProt1 && newStateProt2) return Task.FromResult(GetResource("EventArcFlashProtectionRemainsActive", parameter.Culture));
            if (!newStateProt1 && !newStateProt2) return Task.FromResult(GetResource("EventArcFlashProtectionRemainsInactive", parameter.Culture));

            // Differing flags are formatted in order value 1 then value 0; for example 0x80 in
            // value 1 and 0x00 in value 0 give ArcFlashModeActive then ArcFlashModeInactive.
            return Task.FromResult(string.Format(GetResource("EventArcFlashProtectionChanged", parameter.Culture),
                                                GetResource(newStateProt1 ? "ArcFlashModeActive" : "ArcFlashModeInactive" , parameter.Culture),
                                                GetResource(newStateProt2 ? "ArcFlashModeActive" : "ArcFlashModeInactive" , parameter.Culture)
                                                ));
        }

        /// <summary>
        /// Builds two rows without awaiting: the parameter row from bit 0x01 and the AFB state row
        /// from bit 0x02 of both state bytes.
        /// </summary>
        internal override Task<IReadOnlyCollection<IMessageLogEntryDetail>> GetDetailsAsync(MessageLogEntryTextParameter parameter)
        {
            var result = new List<IMessageLogEntryDetail>();
            var categoryGeneral = GetResource("General", parameter.Culture);
            result.Add(new MessageLogEntryDetail(Resource.ArcFlashModeParameter, ParamText(1, parameter.Entry, parameter.Culture), categoryGeneral));
            result.Add(new MessageLogEntryDetail(Resource.ArcFlashModeAFBState,  ParamText(2, parameter.Entry, parameter.Culture), categoryGeneral));
            return Task.FromResult<IReadOnlyCollection<IMessageLogEntryDetail>>(result);
        }

        /// <summary>
        /// Tests the bit given by index in the old byte (value 1) and the new byte (value 0) and
        /// picks one of four resource keys for the transition.
        /// </summary>
        private string ParamText(byte index, MessageLogEntry entry, CultureInfo culture)
        {
            var oldState = (entry.EscortValues[1].Value[0] & index) == index;
            var newState = (entry.EscortValues[0].Value[0] & index) == index;
            // For example old 0x03 and new 0x01 with index 2 give old set and new clear, so
            // ArcFlashModeActiveInactive; index 1 gives ArcFlashModeActive since the bit stays
            // set.
            var res      = oldState ? (newState ? "ArcFlashModeActive" : "ArcFlashModeActiveInactive")
                                    : (newState ? "ArcFlashModeInactiveActive" : "ArcFlashModeInactive");
            return GetResource(res, culture);
        }
    }

    /// <summary>
    /// Warning event with a fixed text whose detail rows decode the same two state bytes, with the
    /// same resource keys, as ArcFlashProtectionChanged.
    /// </summary>
    public class HkiCom060OverCurrent : Event
    {
        internal override EventCategory Category { get { return EventCategory.Warning; } }
        internal override EventId       Id       { get { return EventIds.HkiCom060OverCurrent;     } }
        internal override string       Mnemonic { get { return "HKI_COM060_OVERCURRENT"; } }

        /// <summary>
        /// Two 1-byte state masks, as GetDetailsAsync below reads values 0 and 1.
        /// </summary>
        internal override int[] GetSizesOfParameter()
        {
            return new int[] { 1, 1 };
        }

        internal override Task<string> GetTextAsync(MessageLogEntryTextParameter parameter)
        {
            // The text ignores both escort values; they are used only in the details.
            return Task.FromResult(GetResource("EventHkiCom060OverCurrent", parameter.Culture));
        }
        
        internal override Task<IReadOnlyCollection<IMessageLogEntryDetail>> GetDetailsAsync(MessageLogEntryTextParameter parameter)
        {
            var result = new List<IMessageLogEntryDetail>();
            var categoryGeneral = GetResource("General", parameter.Culture);
            // Bit 0x01 feeds the parameter row and bit 0x02 the AFB state row, as in
            // ArcFlashProtectionChanged.
            result.Add(new MessageLogEntryDetail(Resource.ArcFlashModeParameter, ParamText(1, parameter.Entry, parameter.Culture), categoryGeneral));
            result.Add(new MessageLogEntryDetail(Resource.ArcFlashModeAFBState,  ParamText(2, parameter.Entry, parameter.Culture), categoryGeneral));
            return Task.FromResult<IReadOnlyCollection<IMessageLogEntryDetail>>(result);
        }

        /// <summary>
        /// Same logic as ArcFlashProtectionChanged.ParamText: value 1 is the old byte, value 0 the
        /// new byte, and the masked bit selects one of four transition keys.
        /// </summary>
        private string ParamText(byte index, MessageLogEntry entry, CultureInfo culture)
        {
            var oldState = (entry.EscortValues[1].Value[0] & index) == index;
            var newState = (entry.EscortValues[0].Value[0] & index) == index;
            var res      = oldState ? (newState ? "ArcFlashModeActive" : "ArcFlashModeActiveInactive")
                                    : (newState ? "ArcFlashModeInactiveActive" : "ArcFlashModeInactive");
            return GetResource(res, culture);
        }
    }
}
