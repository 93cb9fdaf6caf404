/*
 * Maps the breaker's log reasons onto 16-bit EventId values and back. Get packs a
 * Sentron3WLEventType into the high byte and a one-byte device reason into the low byte, and
 * GetEventType and GetDeviceEventId split such a value again. The named static fields are built
 * through Get: trip reasons use the Trip type, and event-log and threshold reasons use the Warning
 * type. Compare breaks ties between log entries that share a timestamp, ranking a trip against the
 * warning for the same condition. GetDropDownList picks the text list for an event type, and the
 * device reason is the value looked up in it.
 */
namespace Siemens.Automation.PMC.Device.Sentron3WL.Messages
{
    using Siemens.Automation.PMC.Core;
    using Siemens.Automation.PMC.Core.Com;
    using Siemens.Automation.PMC.Core.ParameterSet;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public static class EventIds
    {
        /// <summary>
        /// Pairs four trip reasons with the coming-warning of the same condition: trip 1 with
        /// warning 1, trip 4 with warning 13, trip 6 with warning 3 and trip 8 with warning 15.
        /// Only these pairs affect Compare; any other trip has no order against any warning. Get is
        /// a static method that reads no fields, so this set is complete even though it is built
        /// before the fields below.
        /// </summary>
        private static readonly HashSet<(EventId, EventId)> _tripCompareWarnMap = new HashSet<(EventId, EventId)>
        {
            (Get(Sentron3WLEventType.Trip, 1), Get(Sentron3WLEventType.Warning, 1)),
            (Get(Sentron3WLEventType.Trip, 4), Get(Sentron3WLEventType.Warning, 13)),
            (Get(Sentron3WLEventType.Trip, 6), Get(Sentron3WLEventType.Warning, 3)),
            (Get(Sentron3WLEventType.Trip, 8), Get(Sentron3WLEventType.Warning, 15)),
        };

        /// <summary>
        /// Returns the minimum <see cref="EventId"/> representing a invalid/not specified log entry.
        /// </summary>
        public static EventId Invalid = EventId.FromUShort(0);

        /// <summary>
        /// Returns 1 when first is a listed trip and second is its paired warning, -1 for the
        /// reverse and 0 otherwise, so an ascending sort puts the trip after its warning. For
        /// example, Compare(OverLoad, OverWarn_Coming) finds the pair (trip 1, warning 1), matches
        /// Item2 and returns 1. Compare(OverWarn_Coming, OverLoad) fails the first test and returns
        /// -1 from the second. A result of 0 does not mean the ids are equal, so callers must fall
        /// back to other keys.
        /// </summary>
        public static int Compare(EventId first, EventId second)
        {
            if (_tripCompareWarnMap.FirstOrDefault(x => x.Item1 == first).Item2 == second)
                return 1;
            if (_tripCompareWarnMap.FirstOrDefault(x => x.Item1 == second).Item2 == first)
                return -1;
            return 0;
        }

        #region List of TripLog reasons
        /// <summary>
        /// Trip reasons use device numbers 0 to 8, 20 to 30 and 255. Numbers in the gaps have no
        /// named field, but Get still accepts them.
        /// </summary>
        public static EventId UnknownEventTripLog = Get(Sentron3WLEventType.Trip, 0);
        public static EventId OverLoad = Get(Sentron3WLEventType.Trip, 1);
        public static EventId InstShortCir = Get(Sentron3WLEventType.Trip, 2);
        public static EventId DelayShortCir = Get(Sentron3WLEventType.Trip, 3);
        public static EventId GroundFault = Get(Sentron3WLEventType.Trip, 4);
        public static EventId ExtProtFunc = Get(Sentron3WLEventType.Trip, 5);
        public static EventId OverloadNCon = Get(Sentron3WLEventType.Trip, 6);
        public static EventId ETUSelfProt = Get(Sentron3WLEventType.Trip, 7);
        public static EventId OverTemp = Get(Sentron3WLEventType.Trip, 8);
        public static EventId UnbalCur = Get(Sentron3WLEventType.Trip, 20);
        public static EventId UnbalVolt = Get(Sentron3WLEventType.Trip, 21);
        public static EventId ActPowNormDir = Get(Sentron3WLEventType.Trip, 22);
        public static EventId ActPowRevDir = Get(Sentron3WLEventType.Trip, 23);
        public static EventId OverVolt = Get(Sentron3WLEventType.Trip, 24);
        public static EventId UnderVolt = Get(Sentron3WLEventType.Trip, 25);
        public static EventId OverFreq = Get(Sentron3WLEventType.Trip, 26);
        public static EventId UnderFreq = Get(Sentron3WLEventType.Trip, 27);
        public static EventId THDCur = Get(Sentron3WLEventType.Trip, 28);
        public static EventId THDVolt = Get(Sentron3WLEventType.Trip, 29);
        public static EventId ChangePhaseRot = Get(Sentron3WLEventType.Trip, 30);
        public static EventId NoTripReason = Get(Sentron3WLEventType.Trip, 255);
        #endregion

        #region List of EventLog reasons
        /// <summary>
        /// For event-log numbers 1 to 16, each condition takes two consecutive numbers: the odd one
        /// when it comes and the even one when it goes. The matching Going is therefore always
        /// Coming + 1.
        /// </summary>
        public static EventId UnknownEventEventLog = Get(Sentron3WLEventType.Warning, 0);

        public static EventId OverWarn_Coming = Get(Sentron3WLEventType.Warning, 1);
        public static EventId OverWarn_Going = Get(Sentron3WLEventType.Warning, 2);

        public static EventId OverWarnN_Coming = Get(Sentron3WLEventType.Warning, 3);
        public static EventId OverWarnN_Going = Get(Sentron3WLEventType.Warning, 4);

        public static EventId LoadShed_Coming = Get(Sentron3WLEventType.Warning, 5);
        public static EventId LoadShed_Going = Get(Sentron3WLEventType.Warning, 6);

        public static EventId LoadPickup_Coming = Get(Sentron3WLEventType.Warning, 7);
        public static EventId LoadPickup_Going = Get(Sentron3WLEventType.Warning, 8);

        public static EventId PhaseUnbal_Coming = Get(Sentron3WLEventType.Warning, 9);
        public static EventId PhaseUnbal_Going = Get(Sentron3WLEventType.Warning, 10);

        public static EventId FaultTripUnit_Coming = Get(Sentron3WLEventType.Warning, 11);
        public static EventId FaultTripUnit_Going = Get(Sentron3WLEventType.Warning, 12);

        public static EventId GroundFault_Coming = Get(Sentron3WLEventType.Warning, 13);
        public static EventId GroundFault_Going = Get(Sentron3WLEventType.Warning, 14);

        public static EventId OverTemp_Coming = Get(Sentron3WLEventType.Warning, 15);
        public static EventId OverTemp_Going = Get(Sentron3WLEventType.Warning, 16);

        /// <summary>
        /// Switching events 20 and 21 are single events, not coming/going pairs.
        /// </summary>
        public static EventId SwitchOn = Get(Sentron3WLEventType.Warning, 20);
        public static EventId SwitchOff = Get(Sentron3WLEventType.Warning, 21);
        #endregion

        #region List of Threshold reasons
        /// <summary>
        /// Threshold warnings use numbers 40 to 87 within the same Warning type. Here the coming
        /// number is even and the going number is odd, the reverse of the parity used for 1 to 16,
        /// though Going is still Coming + 1.
        /// </summary>
        public static EventId ThresWarnCur_Coming = Get(Sentron3WLEventType.Warning, 40);
        public static EventId ThresWarnCur_Going = Get(Sentron3WLEventType.Warning, 41);
        public static EventId ThresWarnGFault_Coming = Get(Sentron3WLEventType.Warning, 42);
        public static EventId ThresWarnGFault_Going = Get(Sentron3WLEventType.Warning, 43);
        public static EventId ThresWarnOverNCon_Coming = Get(Sentron3WLEventType.Warning, 44);
        public static EventId ThresWarnOverNCon_Going = Get(Sentron3WLEventType.Warning, 45);
        public static EventId ThresWarnUnbalCur_Coming = Get(Sentron3WLEventType.Warning, 46);
        public static EventId ThresWarnUnbalCur_Going = Get(Sentron3WLEventType.Warning, 47);
        public static EventId ThresWarnLongMeanCur_Coming = Get(Sentron3WLEventType.Warning, 48);
        public static EventId ThresWarnLongMeanCur_Going = Get(Sentron3WLEventType.Warning, 49);
        public static EventId ThresWarnUnderVolt_Coming = Get(Sentron3WLEventType.Warning, 50);
        public static EventId ThresWarnUnderVolt_Going = Get(Sentron3WLEventType.Warning, 51);
        public static EventId ThresWarnUnbalVolt_Coming = Get(Sentron3WLEventType.Warning, 52);
        public static EventId ThresWarnUnbalVolt_Going = Get(Sentron3WLEventType.Warning, 53);
        public static EventId ThresWarnOverVolt_Coming = Get(Sentron3WLEventType.Warning, 54);
        public static EventId ThresWarnOverVolt_Going = Get(Sentron3WLEventType.Warning, 55);
        public static EventId ThresWarnLongMeanActive_Coming = Get(Sentron3WLEventType.Warning, 56);
        public static EventId ThresWarnLongMeanActive_Going = Get(Sentron3WLEventType.Warning, 57);
        public static EventId ThresWarnLongMeanApparent_Coming = Get(Sentron3WLEventType.Warning, 58);
        public static EventId ThresWarnLongMeanApparent_Going = Get(Sentron3WLEventType.Warning, 59);
        public static EventId ThresWarnLongMeanReactive_Coming = Get(Sentron3WLEventType.Warning, 60);
        public static EventId ThresWarnLongMeanReactive_Going = Get(Sentron3WLEventType.Warning, 61);
        public static EventId ThresWarnReactPowNormDir_Coming = Get(Sentron3WLEventType.Warning, 62);
        public static EventId ThresWarnReactPowNormDir_Going = Get(Sentron3WLEventType.Warning, 63);
        public static EventId ThresWarnReactPowRevDir_Coming = Get(Sentron3WLEventType.Warning, 64);
        public static EventId ThresWarnReactPowRevDir_Going = Get(Sentron3WLEventType.Warning, 65);
        public static EventId ThresWarnAppPow_Coming = Get(Sentron3WLEventType.Warning, 66);
        public static EventId ThresWarnAppPow_Going = Get(Sentron3WLEventType.Warning, 67);
        public static EventId ThresWarnOverFreq_Coming = Get(Sentron3WLEventType.Warning, 68);
        public static EventId ThresWarnOverFreq_Going = Get(Sentron3WLEventType.Warning, 69);
        public static EventId ThresWarnUnderFreq_Coming = Get(Sentron3WLEventType.Warning, 70);
        public static EventId ThresWarnUnderFreq_Going = Get(Sentron3WLEventType.Warning, 71);
        public static EventId ThresWarnUnderPowFac_Coming = Get(Sentron3WLEventType.Warning, 72);
        public static EventId ThresWarnUnderPowFac_Going = Get(Sentron3WLEventType.Warning, 73);
        public static EventId ThresWarnOverPowFac_Coming = Get(Sentron3WLEventType.Warning, 74);
        public static EventId ThresWarnOverPowFac_Going = Get(Sentron3WLEventType.Warning, 75);
        public static EventId ThresWarnTHDCur_Coming = Get(Sentron3WLEventType.Warning, 76);
        public static EventId ThresWarnTHDCur_Going = Get(Sentron3WLEventType.Warning, 77);
        public static EventId ThresWarnTHDVolt_Coming = Get(Sentron3WLEventType.Warning, 78);
        public static EventId ThresWarnTHDVolt_Going = Get(Sentron3WLEventType.Warning, 79);
        public static EventId ThresWarnPeakFact_Coming = Get(Sentron3WLEventType.Warning, 80);
        public static EventId ThresWarnPeakFact_Going = Get(Sentron3WLEventType.Warning, 81);
        public static EventId ThresWarnFormFact_Coming = Get(Sentron3WLEventType.Warning, 82);
        public static EventId ThresWarnFormFact_Going = Get(Sentron3WLEventType.Warning, 83);
        public static EventId ThresWarnActPowNormDir_Coming = Get(Sentron3WLEventType.Warning, 84);
        public static EventId ThresWarnActPowNormDir_Going = Get(Sentron3WLEventType.Warning, 85);
        public static EventId ThresWarnActPowRevDir_Coming = Get(Sentron3WLEventType.Warning, 86);
        public static EventId ThresWarnActPowRevDir_Going = Get(Sentron3WLEventType.Warning, 87);
        #endregion


        /// <summary>
        /// Resolves the parameter-set text list for one event type. Any type other than Trip or
        /// Warning throws ArgumentOutOfRangeException before the collection is searched. Such a
        /// type can come from an EventId whose high byte matches neither.
        /// </summary>
        public static DropDownList GetDropDownList(ParameterSet parameterSet, Sentron3WLEventType eventType)
        {
            var listName = eventType == Sentron3WLEventType.Trip ? "Format15 Trip log Reason"
                : eventType == Sentron3WLEventType.Warning ? "Format16 Event log Event"
                : throw new ArgumentOutOfRangeException(nameof(eventType), eventType, null);
            // Entries in this list are looked up by the device reason written as decimal text, as
            // MessagesHelper.GetText does.
            return parameterSet.DropDownCollectionTree.Get<DropDownList>(listName);
        }

        /// <summary>
        /// Keeps only the low byte, the reason number the device reported; for example, 0x020D
        /// &amp; 0xFF gives 0x0D, which is 13.
        /// </summary>
        public static byte GetDeviceEventId(EventId eventId)
        {
            return (byte) (eventId.ToUShort() & 0xFF);
        }

        /// <summary>
        /// Casts the high byte to the enum without checking that it is a defined member. An
        /// undefined value is rejected only later, in GetDropDownList.
        /// </summary>
        public static Sentron3WLEventType GetEventType(EventId eventId)
        {
            return (Sentron3WLEventType) (eventId.ToUShort() >> 8);
        }

        /// <summary>
        /// Inverse of GetEventType and GetDeviceEventId. For a type whose underlying value is 2 and
        /// reason 13, 2 &lt;&lt; 8 gives 512, plus 13 gives 525 (0x020D), and splitting 525 returns
        /// 2 and 13 again.
        /// </summary>
        public static EventId Get(Sentron3WLEventType eventType, byte deviceEventId)
        {
            // The arithmetic is done in int. Because the reason is a byte, it never carries into
            // the type bits, but a type value above 255 would lose its upper bits at the ushort
            // cast.
            var id = ((ushort) eventType << 8) + deviceEventId;
            return EventId.FromUShort((ushort) id);
        }
    }
}
