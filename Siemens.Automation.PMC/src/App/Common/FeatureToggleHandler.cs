using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using Siemens.Automation.PMC.Core;
using Environment = System.Environment;

namespace Siemens.Automation.PMC.App.Common
{
    /// <summary>
    /// Handles loading and storing feature toggle settings.
    /// </summary>
    public class FeatureToggleHandler
    {
        private const string FEATURES = "Features";
        private const string FEATURE = "Feature";
        private const string FEATURE_TOGGLE_FILE = "FeatureToggle.xml";
        private const string FEATURE_NAME = "Name";
        private readonly FeatureToggle _featureToggle;

        private string FileName => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
            FEATURE_TOGGLE_FILE);

        public FeatureToggleHandler(FeatureToggle featureToggle)
        {
            _featureToggle = featureToggle;
        }

        /// <summary>
        /// Loads the feature toggle setting from a specified file. If the file is invalid no feature toggle is activated.
        /// </summary>
        public void LoadFeatureToggleSettingsFromFile()
        {
            XDocument setFeatureDocument;
            // OpenOrCreate creates an empty file on first run; loading an empty or broken file
            // raises XmlException, handled below.
            using (var stream = File.Open(FileName, FileMode.OpenOrCreate, FileAccess.ReadWrite))
            {
                try
                {
                    setFeatureDocument = XDocument.Load(stream);
                }
                catch (XmlException)
                {
                    // Falls back to an empty feature list.
                    setFeatureDocument = new XDocument(new XElement(FEATURES));
                }

                // Activates the existing feature toggles.
                var setFeatureList = setFeatureDocument.GetElement(FEATURES).GetElements(FEATURE);
                // Loading only switches features on and never switches a feature off.
                foreach (var element in setFeatureList)
                {
                    // A missing Name attribute becomes an empty name; names the toggle does not
                    // know return null and are skipped.
                    var featureToSet = _featureToggle.GetFeature(element.GetAttributeValue(FEATURE_NAME, ""));
                    if (featureToSet != null)
                    {
                        featureToSet.IsActive = true;
                    }
                }
            }
        }

        /// <summary>
        /// Stores the active feature toggle in a file so that it's still active after a restart.
        /// </summary>
        public void SaveFeatureToggleSettingsToFile()
        {
            // Creates XDocument
            var setFeatureElement = new XElement(FEATURES);
            // Only active features are written; an inactive feature is stored by its absence.
            var setFeatureDocument = new XDocument(setFeatureElement);

            // Writes the active feature-toggles in the the XDocument
            var setFeatureList = _featureToggle.Where(x => x.IsActive).ToList();
            // With no active feature the file holds just an empty Features element.
            foreach (var setFeature in setFeatureList)
            {
                setFeatureElement.Add(new XElement(FEATURE, new XAttribute(FEATURE_NAME, setFeature.Name)));
            }

            // Writes down the XDocument to file
            var xmlWriterSettings = new XmlWriterSettings {Encoding = Encoding.UTF8, Indent = true};
            using (var fileStream = File.Open(FileName, FileMode.OpenOrCreate, FileAccess.ReadWrite))
            using (var xmlWriter = XmlWriter.Create(fileStream, xmlWriterSettings))
            {
                setFeatureDocument.WriteTo(xmlWriter);
                fileStream.SetLength(fileStream.Position);
                xmlWriter.Flush();
            }
        }
    }
}
