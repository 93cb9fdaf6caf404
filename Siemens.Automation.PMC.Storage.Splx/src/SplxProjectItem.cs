/*
 * Groups the four XML contents that make up one project item (cloud data, communication,
 * properties and widgets) under one ObjectId. Flushing and modified-item writes are forwarded to
 * each content in turn. The item's identity, its URI and its relationships all come from its
 * properties part.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Storage.Splx
{
    public class SplxProjectItem
    {
        private readonly SplxProject _project;

        /// <summary>
        /// Guid of project item : one to one mapped informaton for a project tree item
        /// </summary>
        public ObjectId ObjectId { get; }

        /// <summary>
        /// Content of the CloudData.xml
        /// </summary>
        public CloudDataSplxContent CloudData { get; }

        /// <summary>
        /// Content of the Communication.xml
        /// </summary>
        public CommunicationSplxContent Communication { get; }

        /// <summary>
        /// Content of the Properties.xml
        /// </summary>
        public PropertiesSplxContent Properties { get; }

        /// <summary>
        /// Content of the Widgets.xml
        /// </summary>
        public WidgetsSplxContent Widgets { get; }

        /// <summary>
        /// Relationships are held by the properties content. The other three contents expose none
        /// through this item.
        /// </summary>
        public SplxRelationships Relationships => Properties.Relationships;

        /// <summary>
        /// Create project element
        /// </summary>
        public SplxProjectItem(SplxProject project, ObjectId objectId)
        {
            _project = project;
            ObjectId = objectId;
            CloudData = new CloudDataSplxContent(project, objectId);
            Communication = new CommunicationSplxContent(project, objectId);
            Properties = new PropertiesSplxContent(project, objectId);
            Widgets = new WidgetsSplxContent(project, objectId);
        }

        /// <summary>
        /// Create project element from a package part
        /// </summary>
        public SplxProjectItem(SplxProject project, Uri uri) : this(project, GetObjectIdFromUri(uri))
        {
        }

        public static ObjectId GetObjectIdFromUri(Uri uri)
        {
            // Works on the URI's original string rather than a normalized form, so the text must
            // keep the layout GetUri produced.
            var idStr = uri.OriginalString.SplitRemove2("/").Item2;
            return ObjectId.Parse(idStr);
        }

        public static Uri GetUri(ObjectId objectId)
        {
            // An item's URI is its properties part URI. SplxRelationship uses the same URI as
            // source and target.
            return PropertiesSplxContent.GetUri(objectId);
        }


        public static bool IsValidPath(Uri partPath)
        {
            // Only properties part paths count as item paths, which is how SplxProject ends up
            // with one item per properties part.
            return PropertiesSplxContent.IsValidPath(partPath);
        }

        public override string ToString()
        {
            // Yields "type:name,id" from the first identifier of the type id and the value of the
            // Name entry. Validate's log messages use this text.
            var type = Properties.TypeId.GetIdentifierAsync().Result.First();
            var name = Properties.Entries.FirstOrDefault(x => x.Item1 == "Name").Item2.ToNotNull();
            return $"{type}:{name},{ObjectId}";
        }

        public void Flush()
        {
            // SplxProject.Flush calls this for every cached item, between the project and index
            // contents.
            CloudData.Flush();
            Communication.Flush();
            Properties.Flush();
            Widgets.Flush();
        }

        public async Task SetModifiedItemPartsAsync(IProjectItem item)
        {
            // The contents are awaited one after another, so an exception in one keeps the later
            // contents from being updated.
            await CloudData.SetModifiedItemPartsAsync(item);
            await Communication.SetModifiedItemPartsAsync(item);
            await Properties.SetModifiedItemPartsAsync(item);
            await Widgets.SetModifiedItemPartsAsync(item);
        }
    }
}
