/*
 * Holds one archive record as an object id, an archive number, a timestamp in seconds and 100
 * double slots, dp1 to dp100, and turns it into comma-separated text. A mapping given at
 * construction ties channel names to slot names. Fill walks the channels of an ArchiveValues,
 * looks each name up in that mapping and stores the channel's double in the matching slot.
 * FillColumnNames writes the header and FillColumnValues writes the row, both in the same fixed
 * order of 103 columns. Slots that no channel reaches stay NaN, and the caller sets the three
 * leading fields, since Fill never touches them.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Diagnostics;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Core.Archive
{
    /// <summary>
    /// The debugger shows only the three identifying fields, so the 100 slot values have to be
    /// expanded in the watch window to be seen. The three appear in the same order as the first
    /// three output columns.
    /// </summary>
    [DebuggerDisplay("{ObjectId},{Archive},{TimestampInS}")]
    public class ArchiveDataFormatCustom : IArchiveData
    {
        /// <summary>
        /// Maps a channel name to the name of the slot that receives its value; for example, a
        /// channel named "Flow" mapped to "dp7" lands in dp7. Only the dictionary constructor sets
        /// it, and Fill reads it for every channel. The parameterless constructor leaves it null,
        /// so an instance meant for Fill has to come from the dictionary constructor. The field
        /// holds the caller's dictionary itself, so later changes the caller makes to it affect
        /// later Fill calls.
        /// </summary>
        private readonly Dictionary<string, string> _nameToId;

        /// <summary>
        /// Written as the first output column after Convert.ToString, with single quotes doubled.
        /// Fill never sets it, so it keeps whatever the caller assigned, or the type's default.
        /// </summary>
        public ObjectId ObjectId { get; set; }
        /// <summary>
        /// Second output column, written as its decimal number inside quotes. As a byte it can only
        /// range from 0 to 255, and Fill leaves it unchanged.
        /// </summary>
        public byte Archive { get; set; }
        /// <summary>
        /// Third output column, copied into the row as a plain integer. Nothing in this class
        /// converts or checks it, so its unit is whatever the caller stores; 12345 is written as
        /// '12345'.
        /// </summary>
        public Int64 TimestampInS { get; set; }
        /// <summary>
        /// First of the 100 slots. The slot number matches the id string Fill compares against, so
        /// dp1 is filled only by a channel mapped to exactly "dp1", and it is the fourth output
        /// column.
        /// </summary>
        public double dp1 { get; set; }
        /// <summary>
        /// A channel mapped to "dp2" lands here, and the value appears as the fifth output column,
        /// after the three leading fields and dp1.
        /// </summary>
        public double dp2 { get; set; }
        public double dp3 { get; set; }
        public double dp4 { get; set; }
        public double dp5 { get; set; }
        public double dp6 { get; set; }
        public double dp7 { get; set; }
        public double dp8 { get; set; }
        public double dp9 { get; set; }
        public double dp10 { get; set; }
        public double dp11 { get; set; }
        public double dp12 { get; set; }
        public double dp13 { get; set; }
        public double dp14 { get; set; }
        public double dp15 { get; set; }
        public double dp16 { get; set; }
        public double dp17 { get; set; }
        public double dp18 { get; set; }
        public double dp19 { get; set; }
        public double dp20 { get; set; }
        public double dp21 { get; set; }
        public double dp22 { get; set; }
        public double dp23 { get; set; }
        public double dp24 { get; set; }
        public double dp25 { get; set; }
        public double dp26 { get; set; }
        public double dp27 { get; set; }
        public double dp28 { get; set; }
        public double dp29 { get; set; }
        public double dp30 { get; set; }
        public double dp31 { get; set; }
        public double dp32 { get; set; }
        public double dp33 { get; set; }
        public double dp34 { get; set; }
        public double dp35 { get; set; }
        public double dp36 { get; set; }
        public double dp37 { get; set; }
        public double dp38 { get; set; }
        public double dp39 { get; set; }
        public double dp40 { get; set; }
        public double dp41 { get; set; }
        public double dp42 { get; set; }
        public double dp43 { get; set; }
        public double dp44 { get; set; }
        public double dp45 { get; set; }
        public double dp46 { get; set; }
        public double dp47 { get; set; }
        public double dp48 { get; set; }
        public double dp49 { get; set; }
        /// <summary>
        /// Slot n sits at output column n + 3, so dp50 is column 53 in both the header and the row.
        /// Renaming or reordering a slot therefore has to happen in the header string, the switch
        /// in Fill and the row writer together, or names and values stop lining up.
        /// </summary>
        public double dp50 { get; set; }
        public double dp51 { get; set; }
        public double dp52 { get; set; }
        public double dp53 { get; set; }
        public double dp54 { get; set; }
        public double dp55 { get; set; }
        public double dp56 { get; set; }
        public double dp57 { get; set; }
        public double dp58 { get; set; }
        public double dp59 { get; set; }
        public double dp60 { get; set; }
        public double dp61 { get; set; }
        public double dp62 { get; set; }
        public double dp63 { get; set; }
        public double dp64 { get; set; }
        public double dp65 { get; set; }
        public double dp66 { get; set; }
        public double dp67 { get; set; }
        public double dp68 { get; set; }
        public double dp69 { get; set; }
        public double dp70 { get; set; }
        public double dp71 { get; set; }
        public double dp72 { get; set; }
        public double dp73 { get; set; }
        public double dp74 { get; set; }
        public double dp75 { get; set; }
        public double dp76 { get; set; }
        public double dp77 { get; set; }
        public double dp78 { get; set; }
        public double dp79 { get; set; }
        public double dp80 { get; set; }
        public double dp81 { get; set; }
        public double dp82 { get; set; }
        public double dp83 { get; set; }
        public double dp84 { get; set; }
        public double dp85 { get; set; }
        public double dp86 { get; set; }
        public double dp87 { get; set; }
        public double dp88 { get; set; }
        public double dp89 { get; set; }
        public double dp90 { get; set; }
        public double dp91 { get; set; }
        public double dp92 { get; set; }
        public double dp93 { get; set; }
        public double dp94 { get; set; }
        public double dp95 { get; set; }
        public double dp96 { get; set; }
        public double dp97 { get; set; }
        public double dp98 { get; set; }
        public double dp99 { get; set; }
        /// <summary>
        /// Last slot and last column, number 103. It is the only value the row writer emits without
        /// a trailing comma.
        /// </summary>
        public double dp100 { get; set; }

        /// <summary>
        /// Sets every slot to NaN, so a slot that no mapped channel fills is written as 'NaN'
        /// rather than '0', and an absent value stays distinct from a real zero reading. ObjectId,
        /// Archive and TimestampInS keep their type defaults, and _nameToId stays null.
        /// </summary>
        public ArchiveDataFormatCustom()
        {
            // Each slot gets its own NaN assignment. A slot added without a matching line here
            // would start at 0.0 and be written as '0' whenever no channel fills it.
            dp1 = Double.NaN;
            dp2 = Double.NaN;
            dp3 = Double.NaN;
            dp4 = Double.NaN;
            dp5 = Double.NaN;
            dp6 = Double.NaN;
            dp7 = Double.NaN;
            dp8 = Double.NaN;
            dp9 = Double.NaN;
            dp10 = Double.NaN;
            dp11 = Double.NaN;
            dp12 = Double.NaN;
            dp13 = Double.NaN;
            dp14 = Double.NaN;
            dp15 = Double.NaN;
            dp16 = Double.NaN;
            dp17 = Double.NaN;
            dp18 = Double.NaN;
            dp19 = Double.NaN;
            dp20 = Double.NaN;
            dp21 = Double.NaN;
            dp22 = Double.NaN;
            dp23 = Double.NaN;
            dp24 = Double.NaN;
            dp25 = Double.NaN;
            dp26 = Double.NaN;
            dp27 = Double.NaN;
            dp28 = Double.NaN;
            dp29 = Double.NaN;
            dp30 = Double.NaN;
            dp31 = Double.NaN;
            dp32 = Double.NaN;
            dp33 = Double.NaN;
            dp34 = Double.NaN;
            dp35 = Double.NaN;
            dp36 = Double.NaN;
            dp37 = Double.NaN;
            dp38 = Double.NaN;
            dp39 = Double.NaN;
            dp40 = Double.NaN;
            dp41 = Double.NaN;
            dp42 = Double.NaN;
            dp43 = Double.NaN;
            dp44 = Double.NaN;
            dp45 = Double.NaN;
            dp46 = Double.NaN;
            dp47 = Double.NaN;
            dp48 = Double.NaN;
            dp49 = Double.NaN;
            dp50 = Double.NaN;
            dp51 = Double.NaN;
            dp52 = Double.NaN;
            dp53 = Double.NaN;
            dp54 = Double.NaN;
            dp55 = Double.NaN;
            dp56 = Double.NaN;
            dp57 = Double.NaN;
            dp58 = Double.NaN;
            dp59 = Double.NaN;
            dp60 = Double.NaN;
            dp61 = Double.NaN;
            dp62 = Double.NaN;
            dp63 = Double.NaN;
            dp64 = Double.NaN;
            dp65 = Double.NaN;
            dp66 = Double.NaN;
            dp67 = Double.NaN;
            dp68 = Double.NaN;
            dp69 = Double.NaN;
            dp70 = Double.NaN;
            dp71 = Double.NaN;
            dp72 = Double.NaN;
            dp73 = Double.NaN;
            dp74 = Double.NaN;
            dp75 = Double.NaN;
            dp76 = Double.NaN;
            dp77 = Double.NaN;
            dp78 = Double.NaN;
            dp79 = Double.NaN;
            dp80 = Double.NaN;
            dp81 = Double.NaN;
            dp82 = Double.NaN;
            dp83 = Double.NaN;
            dp84 = Double.NaN;
            dp85 = Double.NaN;
            dp86 = Double.NaN;
            dp87 = Double.NaN;
            dp88 = Double.NaN;
            dp89 = Double.NaN;
            dp90 = Double.NaN;
            dp91 = Double.NaN;
            dp92 = Double.NaN;
            dp93 = Double.NaN;
            dp94 = Double.NaN;
            dp95 = Double.NaN;
            dp96 = Double.NaN;
            dp97 = Double.NaN;
            dp98 = Double.NaN;
            dp99 = Double.NaN;
            // Last of the 100 assignments. After it no slot holds 0.0, so any '0' in a later row
            // comes from a channel value or from a value the caller assigned.
            dp100 = Double.NaN;
        }

        /// <summary>
        /// Runs the parameterless constructor first through this(), so all slots are already NaN
        /// before the mapping is stored. The argument is neither copied nor checked, so a null
        /// dictionary is stored as it is.
        /// </summary>
        public ArchiveDataFormatCustom(Dictionary<string, String> nameToId) : this()
        {
            // Stores the caller's dictionary itself; this class only reads from it and never adds,
            // removes or changes entries.
            _nameToId = nameToId;
        }

        /// <summary>
        /// An explicit interface implementation, so it can be called only through an IArchiveData
        /// reference. It writes only the slots whose channel is mapped, and every other slot keeps
        /// its current value. On a new instance that value is NaN, but on a reused instance it is
        /// whatever an earlier Fill stored, because nothing resets the slots between calls.
        /// </summary>
        void IArchiveData.Fill(ArchiveValues values)
        {
            // A null values object leaves the record untouched: every slot keeps its value and the
            // method returns without an exception.
            if (values == null)
                return;
            
            // Channels are handled in their enumeration order, so when two channel names map to
            // the same slot, the later one wins. For example, if "A" and "B" are both mapped to
            // "dp3" and the channels arrive as A then B, dp3 ends up holding B's value.
            foreach(var channel in values.Channels)
            {
                // Receives the slot name for the current channel. TryGetValue sets it to null when
                // the name is not in the mapping.
                string id;
                // A channel whose name is missing from the mapping is skipped, and so is one
                // mapped to null, so a partial mapping leaves the unmapped slots alone. The lookup
                // uses the dictionary's own comparer, which is ordinal and case-sensitive unless
                // the caller built the dictionary with another comparer.
                if (_nameToId.TryGetValue(channel.Name, out id) && id != null)
                {
                    // A switch on a string compares whole values exactly and case-sensitively, so
                    // "DP1", "dp01" or "dp 1" match no case. There is no default branch, so an id
                    // outside "dp1" to "dp100" matches nothing and the channel is ignored without
                    // an error.
                    switch(id)
                    {
                        // Each case assigns exactly one slot and then breaks, so one channel never
                        // writes to two slots.
                        case "dp1":
                            {
                                // The value is read by channel name rather than by slot id, so the
                                // mapping decides only where a value goes, never which value is
                                // read. The last argument is Double.NaN, the same value the
                                // constructor puts in empty slots.
                                dp1 =  values.Values.Values.GetDoubleValue(channel.Name, null, Double.NaN);
                            } break; 
                        case "dp2":
                            {
                                dp2 =  values.Values.Values.GetDoubleValue(channel.Name, null, Double.NaN);
                            } break; 
                        case "dp3":
                            {
                                dp3 =  values.Values.Values.GetDoubleValue(channel.Name, null, Double.NaN);
                            } break; 
                        case "dp4":
                            {
                                dp4 =  values.Values.Values.GetDoubleValue(channel.Name, null, Double.NaN);
                            } break; 
                        case "dp5":
                            {
                                dp5 =  values.Values.Values.GetDoubleValue(channel.Name, null, Double.NaN);
                            } break; 
                        case "dp6":
                            {
                                dp6 =  values.Values.Values.GetDoubleValue(channel.Name, null, Double.NaN);
                            } break; 
                        case "dp7":
                            {
                                dp7 =  values.Values.Values.GetDoubleValue(channel.Name, null, Double.NaN);
                            } break; 
                        case "dp8":
                            {
                                dp8 =  values.Values.Values.GetDoubleValue(channel.Name, null, Double.NaN);
                            } break; 
                        case "dp9":
                            {
                                dp9 =  values.Values.Values.GetDoubleValue(channel.Name, null, Double.NaN);
                            } break; 
                        // "dp10" is a separate case from "dp1". Whole-string matching means "dp10"
                        // never selects dp1, even though both start with the same characters.
                        case "dp10":
                            {
                                dp10 =  values.Values.Values.GetDoubleValue(channel.Name, null, Double.NaN);
                            } break; 
                        case "dp11":
                            {
                                dp11 =  values.Values.Values.GetDoubleValue(channel.Name, null, Double.NaN);
                            } break; 
                        case "dp12":
                            {
                                dp12 =  values.Values.Values.GetDoubleValue(channel.Name, null, Double.NaN);
                            } break; 
                        case "dp13":
                            {
                                dp13 =  values.Values.Values.GetDoubleValue(channel.Name, null, Double.NaN);
                            } break; 
                        case "dp14":
                            {
                                dp14 =  values.Values.Values.GetDoubleValue(channel.Name, null, Double.NaN);
                            } break; 
                        case "dp15":
                            {
                                dp15 =  values.Values.Values.GetDoubleValue(channel.Name, null, Double.NaN);
                            } break; 
                        case "dp16":
                            {
                                dp16 =  values.Values.Values.GetDoubleValue(channel.Name, null, Double.NaN);
                            } break; 
                        case "dp17":
                            {
                                dp17 =  values.Values.Values.GetDoubleValue(channel.Name, null, Double.NaN);
                            } break; 
                        case "dp18":
                            {
                                dp18 =  values.Values.Values.GetDoubleValue(channel.Name, null, Double.NaN);
                            } break; 
                        case "dp19":
                            {
                                dp19 =  values.Values.Values.GetDoubleValue(channel.Name, null, Double.NaN);
                            } break; 
                        case "dp20":
                            {
                                dp20 =  values.Values.Values.GetDoubleValue(channel.Name, null, Double.NaN);
                            } break; 
                        case "dp21":
                            {
                                dp21 =  values.Values.Values.GetDoubleValue(channel.Name, null, Double.NaN);
                            } break; 
                        case "dp22":
                            {
                                dp22 =  values.Values.Values.GetDoubleValue(channel.Name, null, Double.NaN);
                            } break; 
                        case "dp23":
                            {
                                dp23 =  values.Values.Values.GetDoubleValue(channel.Name, null, Double.NaN);
                            } break; 
                        case "dp24":
                            {
                                dp24 =  values.Values.Values.GetDoubleValue(channel.Name, null, Double.NaN);
                            } break; 
                        case "dp25":
                            {
                                dp25 =  values.Values.Values.GetDoubleValue(channel.Name, null, Double.NaN);
                            } break; 
                        case "dp26":
                            {
                                dp26 =  values.Values.Values.GetDoubleValue(channel.Name, null, Double.NaN);
                            } break; 
                        case "dp27":
                            {
                                dp27 =  values.Values.Values.GetDoubleValue(channel.Name, null, Double.NaN);
                            } break; 
                        case "dp28":
                            {
                                dp28 =  values.Values.Values.GetDoubleValue(channel.Name, null, Double.NaN);
                            } break; 
                        case "dp29":
                            {
                                dp29 =  values.Values.Values.GetDoubleValue(channel.Name, null, Double.NaN);
                            } break; 
                        case "dp30":
                            {
                                // Fill only assigns and never clears. On a reused instance, a slot
                                // such as dp30 whose channel is present in one call and absent in
                                // the next keeps the value from the earlier call.
                                dp30 =  values.Values.Values.GetDoubleValue(channel.Name, null, Double.NaN);
                            } break; 
                        case "dp31":
                            {
                                dp31 =  values.Values.Values.GetDoubleValue(channel.Name, null, Double.NaN);
                            } break; 
                        case "dp32":
                            {
                                dp32 =  values.Values.Values.GetDoubleValue(channel.Name, null, Double.NaN);
                            } break; 
                        case "dp33":
                            {
                                dp33 =  values.Values.Values.GetDoubleValue(channel.Name, null, Double.NaN);
                            } break; 
                        case "dp34":
                            {
                                dp34 =  values.Values.Values.GetDoubleValue(channel.Name, null, Double.NaN);
                            } break; 
                        case "dp35":
                            {
                                dp35 =  values.Values.Values.GetDoubleValue(channel.Name, null, Double.NaN);
                            } break; 
                        case "dp36":
                            {
                                dp36 =  values.Values.Values.GetDoubleValue(channel.Name, null, Double.NaN);
                            } break; 
                        case "dp37":
                            {
                                dp37 =  values.Values.Values.GetDoubleValue(channel.Name, null, Double.NaN);
                            } break; 
                        case "dp38":
                            {
                                dp38 =  values.Values.Values.GetDoubleValue(channel.Name, null, Double.NaN);
                            } break; 
                        case "dp39":
                            {
                                dp39 =  values.Values.Values.GetDoubleValue(channel.Name, null, Double.NaN);
                            } break; 
                        case "dp40":
                            {
                                dp40 =  values.Values.Values.GetDoubleValue(channel.Name, null, Double.NaN);
                            } break; 
                        case "dp41":
                            {
                                dp41 =  values.Values.Values.GetDoubleValue(channel.Name, null, Double.NaN);
                            } break; 
                        case "dp42":
                            {
                                dp42 =  values.Values.Values.GetDoubleValue(channel.Name, null, Double.NaN);
                            } break; 
                        case "dp43":
                            {
                                dp43 =  values.Values.Values.GetDoubleValue(channel.Name, null, Double.NaN);
                            } break; 
                        case "dp44":
                            {
                                dp44 =  values.Values.Values.GetDoubleValue(channel.Name, null, Double.NaN);
                            } break; 
                        case "dp45":
                            {
                                dp45 =  values.Values.Values.GetDoubleValue(channel.Name, null, Double.NaN);
                            } break; 
                        case "dp46":
                            {
                                dp46 =  values.Values.Values.GetDoubleValue(channel.Name, null, Double.NaN);
                            } break; 
                        case "dp47":
                            {
                                dp47 =  values.Values.Values.GetDoubleValue(channel.Name, null, Double.NaN);
                            } break; 
                        case "dp48":
                            {
                                dp48 =  values.Values.Values.GetDoubleValue(channel.Name, null, Double.NaN);
                            } break; 
                        case "dp49":
                            {
                                dp49 =  values.Values.Values.GetDoubleValue(channel.Name, null, Double.NaN);
                            } break; 
                        // The cases follow the slot numbers, but their order has no effect on
                        // matching. A new slot needs a property, a NaN line in the constructor, a
                        // case here, a header name and a row line; without all five, its column
                        // would be missing or misaligned.
                        case "dp50":
                            {
                                dp50 =  values.Values.Values.GetDoubleValue(channel.Name, null, Double.NaN);
                            } break; 
                        case "dp51":
                            {
                                dp51 =  values.Values.Values.GetDoubleValue(channel.Name, null, Double.NaN);
                            } break; 
                        case "dp52":
                            {
                                dp52 =  values.Values.Values.GetDoubleValue(channel.Name, null, Double.NaN);
                            } break; 
                        case "dp53":
                            {
                                dp53 =  values.Values.Values.GetDoubleValue(channel.Name, null, Double.NaN);
                            } break; 
                        case "dp54":
                            {
                                dp54 =  values.Values.Values.GetDoubleValue(channel.Name, null, Double.NaN);
                            } break; 
                        case "dp55":
                            {
                                dp55 =  values.Values.Values.GetDoubleValue(channel.Name, null, Double.NaN);
                            } break; 
                        case "dp56":
                            {
                                dp56 =  values.Values.Values.GetDoubleValue(channel.Name, null, Double.NaN);
                            } break; 
                        case "dp57":
                            {
                                dp57 =  values.Values.Values.GetDoubleValue(channel.Name, null, Double.NaN);
                            } break; 
                        case "dp58":
                            {
                                dp58 =  values.Values.Values.GetDoubleValue(channel.Name, null, Double.NaN);
                            } break; 
                        case "dp59":
                            {
                                dp59 =  values.Values.Values.GetDoubleValue(channel.Name, null, Double.NaN);
                            } break; 
                        case "dp60":
                            {
                                dp60 =  values.Values.Values.GetDoubleValue(channel.Name, null, Double.NaN);
                            } break; 
                        case "dp61":
                            {
                                dp61 =  values.Values.Values.GetDoubleValue(channel.Name, null, Double.NaN);
                            } break; 
                        case "dp62":
                            {
                                dp62 =  values.Values.Values.GetDoubleValue(channel.Name, null, Double.NaN);
                            } break; 
                        case "dp63":
                            {
                                dp63 =  values.Values.Values.GetDoubleValue(channel.Name, null, Double.NaN);
                            } break; 
                        case "dp64":
                            {
                                dp64 =  values.Values.Values.GetDoubleValue(channel.Name, null, Double.NaN);
                            } break; 
                        case "dp65":
                            {
                                dp65 =  values.Values.Values.GetDoubleValue(channel.Name, null, Double.NaN);
                            } break; 
                        case "dp66":
                            {
                                dp66 =  values.Values.Values.GetDoubleValue(channel.Name, null, Double.NaN);
                            } break; 
                        case "dp67":
                            {
                                dp67 =  values.Values.Values.GetDoubleValue(channel.Name, null, Double.NaN);
                            } break; 
                        case "dp68":
                            {
                                dp68 =  values.Values.Values.GetDoubleValue(channel.Name, null, Double.NaN);
                            } break; 
                        case "dp69":
                            {
                                dp69 =  values.Values.Values.GetDoubleValue(channel.Name, null, Double.NaN);
                            } break; 
                        case "dp70":
                            {
                                dp70 =  values.Values.Values.GetDoubleValue(channel.Name, null, Double.NaN);
                            } break; 
                        case "dp71":
                            {
                                dp71 =  values.Values.Values.GetDoubleValue(channel.Name, null, Double.NaN);
                            } break; 
                        case "dp72":
                            {
                                dp72 =  values.Values.Values.GetDoubleValue(channel.Name, null, Double.NaN);
                            } break; 
                        case "dp73":
                            {
                                dp73 =  values.Values.Values.GetDoubleValue(channel.Name, null, Double.NaN);
                            } break; 
                        case "dp74":
                            {
                                dp74 =  values.Values.Values.GetDoubleValue(channel.Name, null, Double.NaN);
                            } break; 
                        case "dp75":
                            {
                                dp75 =  values.Values.Values.GetDoubleValue(channel.Name, null, Double.NaN);
                            } break; 
                        case "dp76":
                            {
                                dp76 =  values.Values.Values.GetDoubleValue(channel.Name, null, Double.NaN);
                            } break; 
                        case "dp77":
                            {
                                dp77 =  values.Values.Values.GetDoubleValue(channel.Name, null, Double.NaN);
                            } break; 
                        case "dp78":
                            {
                                dp78 =  values.Values.Values.GetDoubleValue(channel.Name, null, Double.NaN);
                            } break; 
                        case "dp79":
                            {
                                dp79 =  values.Values.Values.GetDoubleValue(channel.Name, null, Double.NaN);
                            } break; 
                        case "dp80":
                            {
                                dp80 =  values.Values.Values.GetDoubleValue(channel.Name, null, Double.NaN);
                            } break; 
                        case "dp81":
                            {
                                dp81 =  values.Values.Values.GetDoubleValue(channel.Name, null, Double.NaN);
                            } break; 
                        case "dp82":
                            {
                                dp82 =  values.Values.Values.GetDoubleValue(channel.Name, null, Double.NaN);
                            } break; 
                        case "dp83":
                            {
                                dp83 =  values.Values.Values.GetDoubleValue(channel.Name, null, Double.NaN);
                            } break; 
                        case "dp84":
                            {
                                dp84 =  values.Values.Values.GetDoubleValue(channel.Name, null, Double.NaN);
                            } break; 
                        case "dp85":
                            {
                                dp85 =  values.Values.Values.GetDoubleValue(channel.Name, null, Double.NaN);
                            } break; 
                        case "dp86":
                            {
                                dp86 =  values.Values.Values.GetDoubleValue(channel.Name, null, Double.NaN);
                            } break; 
                        case "dp87":
                            {
                                dp87 =  values.Values.Values.GetDoubleValue(channel.Name, null, Double.NaN);
                            } break; 
                        case "dp88":
                            {
                                dp88 =  values.Values.Values.GetDoubleValue(channel.Name, null, Double.NaN);
                            } break; 
                        case "dp89":
                            {
                                dp89 =  values.Values.Values.GetDoubleValue(channel.Name, null, Double.NaN);
                            } break; 
                        case "dp90":
                            {
                                dp90 =  values.Values.Values.GetDoubleValue(channel.Name, null, Double.NaN);
                            } break; 
                        case "dp91":
                            {
                                dp91 =  values.Values.Values.GetDoubleValue(channel.Name, null, Double.NaN);
                            } break; 
                        case "dp92":
                            {
                                dp92 =  values.Values.Values.GetDoubleValue(channel.Name, null, Double.NaN);
                            } break; 
                        case "dp93":
                            {
                                dp93 =  values.Values.Values.GetDoubleValue(channel.Name, null, Double.NaN);
                            } break; 
                        case "dp94":
                            {
                                dp94 =  values.Values.Values.GetDoubleValue(channel.Name, null, Double.NaN);
                            } break; 
                        case "dp95":
                            {
                                dp95 =  values.Values.Values.GetDoubleValue(channel.Name, null, Double.NaN);
                            } break; 
                        case "dp96":
                            {
                                dp96 =  values.Values.Values.GetDoubleValue(channel.Name, null, Double.NaN);
                            } break; 
                        case "dp97":
                            {
                                dp97 =  values.Values.Values.GetDoubleValue(channel.Name, null, Double.NaN);
                            } break; 
                        case "dp98":
                            {
                                dp98 =  values.Values.Values.GetDoubleValue(channel.Name, null, Double.NaN);
                            } break; 
                        case "dp99":
                            {
                                dp99 =  values.Values.Values.GetDoubleValue(channel.Name, null, Double.NaN);
                            } break; 
                        // The highest id the switch accepts. A channel mapped to "dp101" passes
                        // the lookup in the if above but matches no case, so its value is dropped.
                        case "dp100":
                            {
                                // As in every other case, the value is read by channel name: for a
                                // channel named "Level" mapped to "dp100", the number stored under
                                // "Level" ends up in dp100 and in the 103rd output column.
                                dp100 =  values.Values.Values.GetDoubleValue(channel.Name, null, Double.NaN);
                            } break; 
                    }
                }
            }
        }

        /// <summary>
        /// Writes the header for the row that FillColumnValues produces. Both list ObjectId,
        /// Archive and TimestampInS followed by dp1 to dp100, so the nth header name labels the nth
        /// value. The header uses the fixed property names, not the channel names from the mapping.
        /// </summary>
        void IArchiveData.FillColumnNames(StringBuilder builder)
        {
            // The names are bare and unquoted, separated by commas, with no trailing comma and no
            // line break, so the caller adds whatever separates the header from the text that
            // follows. Nothing in builder is cleared first, so the header is appended after any
            // existing content.
            builder.Append("ObjectId,Archive,TimestampInS,dp1,dp2,dp3,dp4,dp5,dp6,dp7,dp8,dp9,dp10,dp11,dp12,dp13,dp14,dp15,dp16,dp17,dp18,dp19,dp20,dp21,dp22,dp23,dp24,dp25,dp26,dp27,dp28,dp29,dp30,dp31,dp32,dp33,dp34,dp35,dp36,dp37,dp38,dp39,dp40,dp41,dp42,dp43,dp44,dp45,dp46,dp47,dp48,dp49,dp50,dp51,dp52,dp53,dp54,dp55,dp56,dp57,dp58,dp59,dp60,dp61,dp62,dp63,dp64,dp65,dp66,dp67,dp68,dp69,dp70,dp71,dp72,dp73,dp74,dp75,dp76,dp77,dp78,dp79,dp80,dp81,dp82,dp83,dp84,dp85,dp86,dp87,dp88,dp89,dp90,dp91,dp92,dp93,dp94,dp95,dp96,dp97,dp98,dp99,dp100");
        }

        /// <summary>
        /// Writes one row of 103 values, each wrapped in single quotes and separated by commas, in
        /// the header's order. It reads only the current properties and does not call Fill, so Fill
        /// has to run first for the row to hold channel data; otherwise the slots show 'NaN'. Like
        /// the header, the row is appended without clearing the builder and ends without a comma or
        /// line break.
        /// </summary>
        void IArchiveData.FillColumnValues(StringBuilder builder)
        {
            // The object id is turned into text with Convert.ToString, and every single quote in
            // it is doubled, the way SQL string literals escape quotes, so an id text of a'b
            // becomes 'a''b'. Archive and TimestampInS are numbers and go in without escaping. The
            // format string ends with a comma so that the dp1 value can follow directly.
            builder.Append(String.Format("'{0}','{1}','{2}',", Convert.ToString(ObjectId).Replace("'", "''"), Archive, TimestampInS));
            // Every slot is formatted with the invariant culture, so the decimal separator is
            // always a period. For example, 1234.5 becomes '1234.5' even where the current culture
            // would write 1234,5, which would put a comma inside a value. NaN is written as 'NaN',
            // and infinities as 'Infinity' or '-Infinity'.
            builder.Append("'" + dp1.ToString(CultureInfo.InvariantCulture) + "',");
            // Each line joins a quote, the number text, a quote and a comma, so the builder
            // receives one piece per slot. The order of these lines alone sets the column order of
            // the row.
            builder.Append("'" + dp2.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + dp3.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + dp4.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + dp5.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + dp6.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + dp7.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + dp8.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + dp9.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + dp10.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + dp11.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + dp12.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + dp13.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + dp14.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + dp15.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + dp16.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + dp17.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + dp18.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + dp19.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + dp20.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + dp21.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + dp22.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + dp23.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + dp24.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + dp25.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + dp26.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + dp27.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + dp28.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + dp29.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + dp30.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + dp31.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + dp32.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + dp33.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + dp34.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + dp35.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + dp36.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + dp37.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + dp38.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + dp39.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + dp40.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + dp41.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + dp42.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + dp43.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + dp44.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + dp45.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + dp46.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + dp47.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + dp48.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + dp49.ToString(CultureInfo.InvariantCulture) + "',");
            // Every value, including numbers, is quoted. A slot holding 0 is written as '0', which
            // stays distinct from the 'NaN' of an unfilled slot.
            builder.Append("'" + dp50.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + dp51.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + dp52.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + dp53.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + dp54.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + dp55.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + dp56.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + dp57.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + dp58.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + dp59.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + dp60.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + dp61.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + dp62.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + dp63.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + dp64.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + dp65.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + dp66.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + dp67.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + dp68.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + dp69.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + dp70.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + dp71.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + dp72.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + dp73.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + dp74.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + dp75.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + dp76.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + dp77.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + dp78.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + dp79.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + dp80.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + dp81.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + dp82.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + dp83.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + dp84.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + dp85.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + dp86.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + dp87.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + dp88.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + dp89.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + dp90.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + dp91.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + dp92.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + dp93.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + dp94.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + dp95.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + dp96.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + dp97.ToString(CultureInfo.InvariantCulture) + "',");
            builder.Append("'" + dp98.ToString(CultureInfo.InvariantCulture) + "',");
            // Every slot before dp100 ends with a comma. A row for a fresh instance with ObjectId
            // text X, Archive 2 and TimestampInS 12345 therefore starts
            // 'X','2','12345','NaN','NaN' and continues the same way.
            builder.Append("'" + dp99.ToString(CultureInfo.InvariantCulture) + "',");
            // The last value has no trailing comma, matching the header, which also ends at dp100
            // without one. The row therefore holds 103 quoted values separated by 102 commas.
            builder.Append("'" + dp100.ToString(CultureInfo.InvariantCulture) + "'");
        }
    }
}
