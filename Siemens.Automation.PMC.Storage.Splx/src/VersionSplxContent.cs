/*
 * Holds the format version stored in /Version.xml, loading it lazily on first read and marking the
 * content modified when a different version is set. GetXml writes only major and minor, so 2.3.1
 * is stored as 2.3.
 */
using System;
using System.Xml.Linq;
using Siemens.Automation.PMC.Core;

namespace Siemens.Automation.PMC.Storage.Splx
{
    /// <summary>
    /// Version.xml, one per .splx file
    /// </summary>
    public class VersionSplxContent : SplxContent
    {
        #region Fields

        /// <summary>
        /// Null means not loaded yet or absent from the file; while it stays null, every read of
        /// Format tries loading again.
        /// </summary>
        private Version _format;

        #endregion

        #region Properties

        public Version Format
        {
            get
            {
                if (_format == null)
                {
                    LoadContent();
                }
                return _format;
            }
            set
            {
                // System.Version compares by value, so setting an equal version leaves IsModified
                // unchanged.
                if (_format != value)
                {
                    _format = value;
                    IsModified = true;
                }
            }
        }

        #endregion

        #region Construction

        public VersionSplxContent(SplxProject project) : base(project)
        {
        }

        #endregion

        #region Overrides of SplxContent

        public override Uri GetUri()
        {
            return new Uri("/Version.xml", UriKind.Relative);
        }

        public override XDocument GetXml()
        {
            // A null format gives an empty Format element, because XElement ignores null content.
            return new XDocument(
                new XElement("Version",
                    new XAttribute("version", "1.0"),
                    new XElement("Format", Format?.ToString(2))
                )
            );
        }

        protected override void LoadContent(XDocument xml)
        {
            var xElement = xml.GetElement("Version");

            // A format already set through the property is not overwritten by the loaded value.
            if (_format == null)
            {
                _format = xElement.GetElement("Format").GetValue<Version>(null);
            }
        }

        #endregion
    }
}
