using System.Xml;
using System.Xml.Linq;

namespace Siemens.Automation.PMC.Core
{
    public static class XmlHelper
    {
        /// <summary>
        /// A resolver for XPath queries that maps the prefix to the namespace.
        /// </summary>
        public static IXmlNamespaceResolver GetResolver(string prefix, XNamespace ns)
        {
            var manager = new XmlNamespaceManager(new NameTable());
            manager.AddNamespace(prefix, ns.NamespaceName);
            return manager;
        }
    }
}
