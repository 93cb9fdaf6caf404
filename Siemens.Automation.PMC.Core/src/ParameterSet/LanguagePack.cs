/*
 * Loads the localized strings for one parameter set and language from a zipped XML resource into a
 * name-to-text dictionary, then answers lookups from it. Open searches three places in order: the
 * embedded resource for the language, a file in a culture folder beside the assembly, and the
 * embedded English resource. The first archive entry is read as XML, where each root/data element
 * gives a name attribute and a value text. With no assembly or no archive, the dictionary stays
 * empty and Get falls back to its missing-key strategy.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using System.Xml.XPath;
using Siemens.Automation.PMC.Core.Logging;

namespace Siemens.Automation.PMC.Core.ParameterSet
{
    public class LanguagePack
    {
        private static readonly ILog _logger = Log.GetLogger(typeof(LanguagePack));
        private readonly Assembly _assembly;
        private readonly string _parameterSetName;

        /// <summary>
        /// Null only until Open runs; Open assigns it on every path that returns normally.
        /// </summary>
        private Dictionary<string, string> _entries;

        internal Language Language { get; }

        private LanguagePack(Language language,
            Assembly assembly,
            string parameterSetName)
        {
            _assembly = assembly;
            _parameterSetName = parameterSetName;
            Language = language;
        }

        /// <summary>
        /// The constructor is private, so this factory is the way a pack is built and Open has run
        /// before Get is called.
        /// </summary>
        public static LanguagePack Open(Language language,
            Assembly assembly,
            string parameterSetName)
        {
            var pack = new LanguagePack(language, assembly, parameterSetName);
            pack.Open();
            return pack;
        }

        public void Add(string resourceKey, string value)
        {
            (_entries ?? new Dictionary<string, string>())[resourceKey] = value;
        }

        /// <summary>
        /// A missing key returns "[key]" under Mark, the default, so a missing "Title" gives
        /// "[Title]"; Empty returns an empty string.
        /// </summary>
        public string Get(string resourceKey,
            ResourceNotExistsStrategy strategy = ResourceNotExistsStrategy.Mark)
        {
            if (_entries.TryGetValue(resourceKey, out var value))
            {
                return value;
            }

            return strategy switch
            {
                ResourceNotExistsStrategy.Empty => "",
                _ => $"[{resourceKey}]"
            };
        }

        private void Open()
        {
            Stream? GetEmbeddedResourceStream(Language k)
            {
                var resourceNames = _assembly.GetManifestResourceNames();
                var resourceName = k.GetResourceFileName(_parameterSetName) ?? "";
                // Takes the first manifest resource whose name ends with the file name that
                // GetResourceFileName builds.
                var find = resourceNames.FirstOrDefault(x => x.EndsWith(resourceName));

                if (find.IsNotNullOrEmpty())
                {
                    return _assembly.GetManifestResourceStream(find);
                }

                return null;
            }

            Stream? GetFileResourceStream(Language k)
            {
                var resourceName = k.GetResourceFileName(_parameterSetName) ?? "";
                // Tries the specific culture folder first and then its parent, so for de-DE that
                // is "de-DE" and then "de".
                var names = new[] { k.CultureInfoResources.Name, k.CultureInfoResources.Parent.Name };
                foreach (var name in names)
                {
                    var fullPath = Path.Combine(Path.GetDirectoryName(_assembly.Location), name, resourceName);
                    if (File.Exists(fullPath))
                    {
                        return File.OpenRead(fullPath);
                    }
                }

                return null;
            }

            if (_assembly == null)
            {
                _entries = new Dictionary<string, string>(0);
                return;
            }

            // The search order is the embedded resource for the language, then a loose file for
            // it, then the embedded English pack.
            var stream =
                GetEmbeddedResourceStream(Language) ??
                GetFileResourceStream(Language) ??
                GetEmbeddedResourceStream(Core.Language.EN)
                ;
            if (stream != null)
            {
                using (stream)
                {
                    using (var archive = new ZipArchive(stream))
                    {
                        // First throws InvalidOperationException for an archive with no entries,
                        // and that call is not inside the try below.
                        using (var st = archive.Entries.First().Open())
                        {
                            try
                            {
                                var xDocument = XDocument.Load(st);
                                // Counting the data elements first sizes the dictionary to its
                                // final count.
                                var count = Convert.ToInt32(
                                    xDocument.XPathEvaluate(
                                        "count(./root/data)")
                                );

                                _entries = new Dictionary<string, string>(count);
                                foreach (var data in xDocument.GetElement("root").GetElements("data"))
                                {
                                    // Dictionary.Add throws on a repeated name; the catch then
                                    // logs an error and keeps the entries added before it.
                                    _entries.Add(
                                        data.GetAttributeValue("name"),
                                        data.GetElement("value").GetValue<string>()
                                    );
                                }

                                return;
                            }
                            catch (Exception)
                            {
                                _logger.Error(
                                    $"Could not open resources for {_parameterSetName}, {Language}");
                                // ??= keeps any entries already added before the failure and
                                // creates an empty dictionary only when none exists.
                                _entries ??= new Dictionary<string, string>(0);
                                return;
                            }
                        }
                    }
                }
            }

            // Reached when none of the three sources yields a stream.
            _entries = new Dictionary<string, string>(0);
        }

        public enum ResourceNotExistsStrategy
        {
            Mark,
            Empty
        }
    }
}
