/*
 * A category row whose CategoryText starts equal to its key; the text can later be replaced with a
 * marked version.
 */
namespace Siemens.Automation.PMC.Models
{
    public class ParameterCategoryEntry
    {
        public string CategoryKey { get; }
        public string CategoryText { get; set; }

        public ParameterCategoryEntry(ParameterDataItem dataItem)
        {
            CategoryText = dataItem.CategoryKey;
            CategoryKey = dataItem.CategoryKey;
        }
    }
}
