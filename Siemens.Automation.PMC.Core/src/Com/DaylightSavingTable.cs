using System.Collections;
using System.Collections.Generic;
using NodaTime;

namespace Siemens.Automation.PMC.Core.Com
{
    /// <summary>
    /// Daylight saving time table to support fast conversion of SRT time to network time (UTC)
    /// </summary>
    public class DaylightSavingTable : System.Collections.Generic.IEnumerable<DaylightSavingTable.Entry>
    {
        /// <summary>
        /// Entries keep the order they were added in, and Add does no sorting, merging or duplicate
        /// check.
        /// </summary>
        private readonly List<Entry> _entries = new List<Entry>(5);

        public IEnumerator<Entry> GetEnumerator()
        {
            return _entries.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public Entry this[int index]
        {
            get
            {
                return _entries[index];
            }
        }

        public void Add(Entry entry)
        {

            _entries.Add(entry);
        }

        /// <summary>
        /// One daylight saving period, given as two UTC instants.
        /// </summary>
        public class Entry
        {
            //the time of Daylight Saving Time
            public Instant StartTime { get; set; }
            //the time of Standard Time
            public Instant EndTime { get; set; }
        }
    }
}
