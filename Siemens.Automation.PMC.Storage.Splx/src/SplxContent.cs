/*
 * Base class for one XML part of the project's package: subclasses give the part's URI, build its
 * XML in GetXml and parse it in LoadContent(XDocument). The parameterless LoadContent reads the
 * part at most once, through InvalidXmlSkippingStream, and hands the subclass the parsed document,
 * or null when the part is absent; an empty part skips the subclass call. Flush writes the XML
 * when IsModified is set or the part does not exist yet, then writes the relationship set if
 * IsRelModified is set.
 */
using System;
using System.IO;
using System.IO.Packaging;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using Siemens.Automation.PMC.Core;
using Siemens.Automation.PMC.Core.Logging;
using Siemens.Automation.PMC.Core.Project;

namespace Siemens.Automation.PMC.Storage.Splx
{
    public abstract class SplxContent
    {
        private static readonly ILog _logger = Log.GetLogger(typeof(SplxContent));

        private readonly SplxProject _project;
        private SplxRelationships _rels = null;
        private bool _isLoaded = false;

        public bool ExistsInPackage
        {
            get
            {
                return _project.HasPart(GetUri());
            }
        }

        public bool IsModified { get; set; }

        public bool IsRelModified { get; set; }

        public SplxProject Project
        {
            get
            {
                return _project;
            }
        }

        public SplxRelationships Relationships
        {
            get
            {
                if (_rels == null)
                {
                    // Created on first use and bound to this part's URI.
                    _rels = new SplxRelationships(this, GetUri());
                }
                return _rels;
            }
        }

        public SplxContent(SplxProject project)
        {
            _project = project;
        }

        public abstract Uri GetUri();

        public abstract XDocument GetXml();

        public virtual void Flush()
        {
            // A part missing from the package is written even when nothing changed, so new content
            // gets its part on the first flush.
            if (IsModified || !_project.HasPart(GetUri()))
            {
                var document = GetXml();
                WriteToPart(document, _project.GetOrCreatePart(GetUri()));
                // Cleared only after a successful write; an exception from WriteToPart leaves the
                // flag set.
                IsModified = false;
            }
            if (IsRelModified)
            {
                Relationships.Flush();
            }
        }

        private void WriteToPart(XDocument document, PackagePart part)
        {
            if (document == null) return;
            var settings = new XmlWriterSettings()
            {
                Encoding = Encoding.UTF8,
                Indent = true
            };
            using (var stream = part.GetStream())
            using (var nonInvalidXmlStream = new InvalidXmlSkippingStream(stream, 65536))
            using (var writer = XmlWriter.Create(nonInvalidXmlStream, settings))
            {
                try
                {
                    document.WriteTo(writer);
                    stream.SetLength(stream.Position);
                    writer.Flush();
                }
                catch (Exception e)
                {
                    // The error and the full document text are logged before the exception is
                    // rethrown to the caller.
                    _logger.Error($"Error writing content of {GetUri()}: {e}");
                    _logger.Debug($"{document.ToString()}");
                    throw;
                }
            }
        }

        protected abstract void LoadContent(XDocument xml);

        protected void LoadContent()
        {
            if (!_isLoaded)
            {
                var part = Project.GetPart(GetUri());
                if (part != null)
                {
                    using (var stream = part.GetStream())
                    {
                        if (stream.Length > 0)
                        {
                            using (var nonInvalidXmlStream = new InvalidXmlSkippingStream(stream, 65536))
                            {
                                var xml = XDocument.Load(nonInvalidXmlStream);
                                LoadContent(xml);
                            }
                        }
                    }
                }
                else
                {
                    LoadContent(null);
                }
                // Set even when no content was read, so a missing or empty part is not read again
                // on later calls.
                _isLoaded = true;
            }
        }

        protected string GetValue(ref string s)
        {
            // Subclasses keep string fields null until loaded; a null field triggers the one-time
            // load and stays null if the load gave it no value.
            if (s == null) LoadContent();
            return s;
        }

        protected void SetValue(ref string s, string v)
        {
            // IsModified is set only for a different value, compared by string equality.
            if (s != v)
            {
                s = v;
                IsModified = true;
            }
        }
    }
}
