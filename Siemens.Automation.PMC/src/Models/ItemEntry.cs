/*
 * Pairs an abbreviation, fixed at construction, with a pollable data point that can be set later;
 * unlike CategoryEntry, it has no text.
 */
using Siemens.Automation.PMC.Core.Com;

namespace Siemens.Automation.PMC.Models
{
    public class ItemEntry
    {
        public readonly string _abbreviation;

        public IPollable Pollable { get; set; }

        public string Abbreviation => _abbreviation;

        public ItemEntry(string abbreviation)
        {
            _abbreviation = abbreviation;
        }
    }
}
