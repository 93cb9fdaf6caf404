/*
 * Holds the widget views of one project item as its Widgets.xml part, converting both ways between
 * XML and live widget objects. Entries load lazily from the stored part on first access. When the
 * item's widgets are flagged modified, entries are instead replaced from the live item, which also
 * marks the content modified. On flush, a non-empty list is written through the base class and an
 * empty one deletes the part. Each view entry holds its text and widget entries, and each widget
 * entry holds its type, name and name/value properties.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.ParameterSet;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Storage.Splx
{
    public class WidgetsSplxContent : SplxContent
    {
        private readonly ObjectId _objectId;
        private List<WidgetsSplxContentWidgetViewEntry> _entries;

        public WidgetsSplxContent(SplxProject project, ObjectId objectId) : base(project)
        {
            _objectId = objectId;
        }

        /// <summary>
        /// One part per item, addressed by a relative path that embeds the object id.
        /// </summary>
        public static Uri GetUri(ObjectId objectId)
        {
            return new Uri($"/ProjectItems/{objectId}/Widgets.xml", UriKind.Relative);
        }

        public IEnumerable<WidgetsSplxContentWidgetViewEntry> Entries
        {
            get
            {
                // Relies on LoadContent to fill _entries. If it stays null, Entries returns null,
                // which Flush and GetXml handle through null-conditional access.
                if (_entries == null)
                {
                    LoadContent();
                }
                return _entries;
            }
        }

        public override void Flush()
        {
            // Reading Entries here may first load the stored part. Null or empty entries delete
            // the part instead of leaving an empty Widgets element.
            if (Entries?.Any() == true)
            {
                base.Flush();
            }
            else
            {
                Project.DeletePart(GetUri());
            }
        }

        public override Uri GetUri()
        {
            return GetUri(_objectId);
        }

        public override XDocument GetXml()
        {
            return new XDocument(
                   new XElement("Widgets", 
                       new XAttribute("version", "1.0"),
                       Entries?.Select(x => x.GetXml())));
        }
        protected override void LoadContent(XDocument xml)
        {
            var item = xml.GetElement("Widgets");
            // Loading only fills an unset list, so entries already replaced by
            // SetModifiedItemPartsAsync are not overwritten by a later load.
            if (_entries == null)
            {
                _entries = item.GetElements("WidgetView")
                    .Select(x => new WidgetsSplxContentWidgetViewEntry(x))
                    .ToList();
            }
        }

        public async Task SetModifiedItemPartsAsync(IProjectItem item)
        {
            // Only parameter-set containers with the modified-widgets flag are taken. Any other
            // item leaves both the entries and IsModified untouched.
            if (item is IParameterSetContainer ps &&
                item.Flags.IsModifiedWidgets)
            {
                var widgets = await ps.GetWidgetsAsync().ConfigureAwait(false);
                // Replaces the whole list with every widget view of the item, discarding anything
                // loaded from the part.
                _entries = widgets.GetAllItems<IWidgetView>()
                    .Select(x => new WidgetsSplxContentWidgetViewEntry(x))
                    .ToList();
                IsModified = true;
            }
        }
    }

    public class WidgetsSplxContentWidgetViewEntry
    {
        private readonly List<WidgetsSplxContentWidgetViewWidgetEntry> _entries;

        public string Name { get; set; }
        public string Text { get; set; }
        public IEnumerable<WidgetsSplxContentWidgetViewWidgetEntry> Entries => _entries;

        /// <summary>
        /// Reads a WidgetView element: the name attribute, the Text child, and one entry per Widget
        /// child in document order.
        /// </summary>
        public WidgetsSplxContentWidgetViewEntry(XElement entry)
        {
            Name = entry.GetAttributeValue("name");
            Text = entry.GetElement("Text").GetValue();
            _entries = entry.GetElements("Widget")
                .Select(x => new WidgetsSplxContentWidgetViewWidgetEntry(x))
                .ToList();
        }
        public WidgetsSplxContentWidgetViewEntry(IWidgetView widgetView)
        {
            Name = widgetView.Name;
            Text = widgetView.Text;
            _entries = widgetView.Widgets.Select(x => new WidgetsSplxContentWidgetViewWidgetEntry(x))
                .ToList();
        }
        /// <summary>
        /// Inverse of the XML constructor, with Text wrapped in CDATA. XAttribute and XCData reject
        /// null, so Name and Text must be set before writing.
        /// </summary>
        public XElement GetXml()
        {
            return new XElement("WidgetView",
                                new XAttribute("name", Name),
                                new XElement("Text", new XCData(Text)),
                                _entries.Select(x => x.GetXml())
            );
        }
    }
    
    public class WidgetsSplxContentWidgetViewWidgetEntry
    {
        private readonly List<(string Name, string Value)> _entries;

        public TypeId TypeId { get; }
        public string TypeName { get; }
        public string Name { get; }
        public IEnumerable<(string Name, string Value)> Entries => _entries;

        public WidgetsSplxContentWidgetViewWidgetEntry(XElement entry)
        {
            // default(TypeId) is passed as the fallback value for the typeId attribute.
            TypeId = entry.GetAttributeValue("typeId", default(TypeId));
            TypeName = entry.GetAttributeValue("typeName");
            Name = entry.GetAttributeValue("name");
            // Properties are kept as a list of name/value pairs in document order, so duplicate
            // names survive.
            _entries = entry.GetElements("Property")
                .Select(x => (Name: x.GetAttributeValue("name"), Value: x.GetValue()))
                .ToList();
        }
        public WidgetsSplxContentWidgetViewWidgetEntry(IWidget widget)
        {
            TypeId = widget.TypeId;
            // The widget's template instance name is what gets stored as typeName.
            TypeName = widget.TemplateInstanceName;
            Name = widget.Name;
            _entries = widget.GetProperties().ToList();
        }
        public XElement GetXml()
        {
            // Property values are written as CDATA and names as attributes, matching what the XML
            // constructor reads back.
            return new XElement("Widget",
                new XAttribute("typeId", TypeId),
                new XAttribute("typeName", TypeName),
                new XAttribute("name", Name),
                _entries.Select(x => new XElement("Property",
                                                  new XAttribute("name", x.Name),
                                                  new XCData(x.Value))
            )
                        );
        }
    }
}
