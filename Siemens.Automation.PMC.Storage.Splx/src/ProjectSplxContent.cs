/*
 * Writes the fixed /Project.xml part: a versioned "Project" root with a communication-server id, a
 * flag set to false and an empty report-properties element.
 */
using System;
using System.Xml.Linq;

namespace Siemens.Automation.PMC.Storage.Splx
{
    public class ProjectSplxContent : SplxContent
    {
        public ProjectSplxContent(SplxProject project)
            : base(project)
        { }

        public override Uri GetUri()
        {
            return new Uri("/Project.xml", UriKind.Relative);
        }

        public override XDocument GetXml()
        {
            return new XDocument(
                    new XElement(@"Project",
                        new XAttribute(@"version", "1.0"),
                        new XElement(@"CommServerProgId", "TCI.SimaticCommunicationServer"),
                        new XElement(@"IsStep7Project", "false"),
                        new XElement(@"ReportProperties"))
            );
        }

        /// <summary>
        /// Stored content is ignored, so GetXml produces the same document whatever the part held.
        /// </summary>
        protected override void LoadContent(XDocument xml)
        {
        }
    }
}
