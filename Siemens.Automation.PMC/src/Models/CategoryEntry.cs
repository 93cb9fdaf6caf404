/*
 * Pairs an abbreviation, fixed at construction, with a display text and a pollable data point,
 * both of which can be set later.
 */
using Siemens.Automation.PMC.Core.Com;

namespace Siemens.Automation.PMC.Models
{
    public class CategoryEntry
    {
        public readonly string _abbreviation;

        public string Text { get; set; }
        public IPollable Pollable { get; set; }

        public string Abbreviation => _abbreviation;

        public CategoryEntry(string abbreviation)
        {
            _abbreviation = abbreviation;
        }
    }
}
