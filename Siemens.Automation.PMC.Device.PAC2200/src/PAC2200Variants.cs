/*
 * Loads the PAC2200 variant list from an XML resource embedded in this assembly, turning each
 * Variant element under the Variants root into a PAC2200Variant record; PAC2200.TypeId calls Load
 * once the parameter set has loaded.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Siemens.Automation.PMC.Core;

namespace Siemens.Automation.PMC.Device.PAC2200
{
    public class PAC2200Variant
    {
        public string Mlfb { get; set; }
        public int Frame { get; set; }
        public int Mid { get; set; }
        public int Clp { get; set; }
        public int InterfaceType { get; set; }
    }

    public class PAC2200Variants
    {
        private PAC2200Variant[] _variants;

        public PAC2200Variant[] Variants => _variants;

        public static PAC2200Variants Load(string resourceName)
        {
            var assembly = typeof(PAC2200Variants).GetTypeInfo().Assembly;
            // The resource is found by the end of its full manifest name, so callers pass only the
            // file name.
            string fullResourceName = assembly.GetManifestResourceNameEndsWith(resourceName);
            using (Stream stream = assembly.GetManifestResourceStream(fullResourceName))
            {
                XDocument doc = XDocument.Load(stream);
                // Missing attributes fall back to an empty string or 0, so each read field of
                // every variant gets a value.
                return new PAC2200Variants
                {
                    _variants = doc.GetElement("Variants").GetElements("Variant").Select(x => new PAC2200Variant
                    {
                        Mlfb = x.GetAttributeValue("mlfb", ""),
                        Frame = x.GetAttributeValue("frame", 0),
                        Mid = x.GetAttributeValue("mid", 0),
                        InterfaceType = x.GetAttributeValue("interfaceType", 0)
                    }).ToArray()
                };
            }
        }
    }
}
