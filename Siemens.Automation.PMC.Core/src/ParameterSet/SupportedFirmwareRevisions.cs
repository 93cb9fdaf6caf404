/*
 * Loads the firmware versions listed as string child elements and exposes the last one.
 */
using System;
using System.Linq;
using System.Xml.Linq;

namespace Siemens.Automation.PMC.Core.ParameterSet
{
    public class SupportedFirmwareRevisions
    {
        private Version[] _versions;
        private Version _lastVersion;

        public Version LastVersion
        {
            get { return _lastVersion; }
        }

        public static SupportedFirmwareRevisions Load(XElement element)
        {
            var result = new SupportedFirmwareRevisions();
            // Version.Parse throws on text that is not a version.
            result._versions = element.GetElements("string").Select(x => Version.Parse(x.GetValue())).ToArray();
            if (result._versions.Length == 0)
            {
                // With no listed versions, 1.0 is used so that LastVersion is never null after
                // Load.
                result._versions = new[] { new Version(1, 0) };
            }

            // The last version in document order, not the highest.
            result._lastVersion = result._versions.Last();

            return result;
        }
    }
}
