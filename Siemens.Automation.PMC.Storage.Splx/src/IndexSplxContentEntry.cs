/*
 * Holds one index row, an item's id, name and type id, built either from a stored "H" element or
 * from a live project item.
 */
using System.Xml.Linq;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Storage.Splx
{
    public class IndexSplxContentEntry
    {
        public ObjectId ObjectId { get; set; }
        public string Name { get; set; }
        public TypeId TypeId { get; set; }

        public IndexSplxContentEntry(XElement entry)
        {
            // Missing attributes fall back to the type's default value or an empty name.
            ObjectId = entry.GetAttributeValue("id", default(ObjectId));
            Name = entry.GetAttributeValue("name", "");
            TypeId = entry.GetAttributeValue("typeId", default(TypeId));
        }

        public IndexSplxContentEntry(IProjectItem item)
        {
            ObjectId = item.ObjectId;
            Name = item.Name;
            TypeId = item.TypeId;
        }
    }
}
