/*
 * Keeps the relationships of one package part as an editable list that is loaded from the package
 * on first use. Add, Remove and Clear change only the list and set the owning content's
 * IsRelModified. Flush replaces every relationship on the part with the list's contents and clears
 * the flag. GetXml renders the in-memory list, while GetContentFromPackage reads the stored
 * relationship part.
 */
using System;
using System.Collections.Generic;
using System.IO.Packaging;
using System.Linq;
using System.Xml.Linq;
using Siemens.Automation.PMC.Core;

namespace Siemens.Automation.PMC.Storage.Splx
{
    public class SplxRelationships : IEnumerable<SplxRelationship>
    {
        /// <summary>
        /// Relationships namespace from the Open Packaging Conventions, used for the elements
        /// GetXml writes.
        /// </summary>
        public static readonly XNamespace Ns = XNamespace.Get("http://schemas.openxmlformats.org/package/2006/relationships");
        /// <summary>
        /// Null until first read through Rels or a Clear; Flush writes nothing back while it is
        /// null.
        /// </summary>
        private List<SplxRelationship> _rels;
        private readonly SplxContent _content;
        private readonly Uri _partUri;

        private List<SplxRelationship> Rels
        {
            get
            {
                if (_rels == null)
                {
                    // A missing part yields null here and becomes an empty list, so reading never
                    // fails for an absent part.
                    _rels = _content.Project.GetPart(_partUri)?.GetRelationships().Select(x => new SplxRelationship(_content, x)).ToList();
                    if (_rels == null)
                    {
                        _rels = new List<SplxRelationship>();
                    }
                }

                return _rels;
            }
        }


        public SplxRelationships(SplxContent content, Uri partUri)
        {
            _content = content;
            _partUri = partUri;
        }

        /// <summary>
        /// Load the relationship part of the package
        /// </summary>
        public XDocument GetContentFromPackage()
        {
            // Follows the OPC naming rule for relationship parts, for example /a/b.xml becomes
            // /a/_rels/b.xml.rels.
            var relPartUri = PackUriHelper.GetRelationshipPartUri(_partUri);
            // The stream is disposed once reading ends. A missing part gives an empty document
            // with no root element.
            using (var relStream = _content.Project.GetPart(relPartUri)?.GetStream())
            {
                if (relStream != null)
                {
                    return XDocument.Load(relStream);
                }
            }

            // Else
            return new XDocument();
        }

        public XDocument GetXml()
        {
            // Enumerating this loads the list from the package if it was not loaded yet.
            return new XDocument(
                new XElement(Ns + "Relationships",
                    from x in this
                    select
                        new XElement(Ns + "Relationship",
                            new XAttribute("Type", x.Type.ToIdString()),
                            new XAttribute("Target", x.TargetUri),
                            new XAttribute("Id", x.Id)
                        )
                )
            );
        }

        public IEnumerator<SplxRelationship> GetEnumerator()
        {
            return Rels.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public void Add(SplxRelationship rel)
        {
            // Going through Rels loads the stored relationships first, so the new one is appended
            // to them rather than replacing them.
            Rels.Add(rel);
            _content.IsRelModified = true;
        }

        public void Clear()
        {
            // Replaces the list without loading it, so the stored relationships are never read.
            _rels = new List<SplxRelationship>();
            _content.IsRelModified = true;
        }

        public void Remove(SplxRelationship rel)
        {
            Rels.Remove(rel);
            _content.IsRelModified = true;
        }

        public void Flush()
        {
            // Targets the content's own URI and creates the part if it does not exist.
            var part = _content.Project.GetOrCreatePart(_content.GetUri());
            var relationships = part.GetRelationships().ToArray();
            foreach (var rel in relationships)
            {
                // Every existing relationship is deleted first. The package assigns fresh ids when
                // they are recreated, so ids held in the SplxRelationship objects are not reused.
                part.DeleteRelationship(rel.Id);
            }

            if (_rels != null)
            {
                foreach (var rel in _rels)
                {
                    part.CreateRelationship(rel.TargetUri, rel.TargetMode, rel.Type.ToIdString());
                }
            }

            // Clearing the flag marks the content as matching the package.
            _content.IsRelModified = false;
        }
    }
}
