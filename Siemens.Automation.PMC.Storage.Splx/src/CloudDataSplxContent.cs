/*
 * Stores one project object's cloud data groups as an XML part at a relative URI under
 * ProjectItems. Entries are read lazily from the stored part on first access, through the base
 * LoadContent call. SetModifiedItemPartsAsync can replace them with a device's current cloud data
 * and set IsModified. Flush writes the part when groups exist and deletes it otherwise.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Storage.Splx
{
    public class CloudDataSplxContent : SplxContent
    {
        private readonly ObjectId _objectId;
        
        private List<CloudDataSplxContentGroup> _entries;
        public IEnumerable<CloudDataSplxContentGroup> Entries
        {
            get
            {
                // A null list means nothing is loaded yet; once the list is assigned, later reads
                // return it without touching storage.
                if (_entries == null)
                    LoadContent();

                return _entries;
            }
        }

        public CloudDataSplxContent(SplxProject project, ObjectId objectId) : base(project)
        {
            _objectId = objectId;
        }

        public static Uri GetUri(ObjectId objectId)
        {
            return new Uri($"/ProjectItems/{objectId}/CloudData.xml", UriKind.Relative);
        }

        public override void Flush()
        {
            // Reading Entries may load the stored part first. If there are no groups, the part is
            // deleted rather than saved as an empty CloudData element.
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
            return new XDocument(new XElement("CloudData",
                    new XAttribute("version", "1.0"),
                    Entries?.Select(x => x.GetXml())
                )
            );
        }

        protected override void LoadContent(XDocument xml)
        {
            // Entries already set, for example by SetModifiedItemPartsAsync, are kept rather than
            // overwritten by the stored XML.
            if (_entries == null)
            {
                XElement cloudData = xml.GetElement("CloudData");
                _entries = cloudData.GetElements("Group")
                    .Select(x => new CloudDataSplxContentGroup(x))
                    .ToList();
            }
        }

        /// <summary>
        /// Sets the modified item parts.
        /// </summary>
        /// <param name="item">The item.</param>
        public async Task SetModifiedItemPartsAsync(IProjectItem item)
        {
            // Only devices flagged with modified cloud data are refreshed; any other item leaves
            // the entries and IsModified unchanged.
            if (item is IDevice device &&
                item.Flags.IsModifiedCloudData)
            {
                ICloudData cloudData = await device.GetCloudDataAsync().ConfigureAwait(false);
                _entries = cloudData.Groups.Select(x => new CloudDataSplxContentGroup(x)).ToList();
                IsModified = true;
            }
        }
    }
}
