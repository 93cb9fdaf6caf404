/*
 * Keeps one LanguagePack per Language for a single parameter set and resource assembly. Packs are
 * opened lazily: the first Get for a language opens it, and later calls reuse the cached instance.
 * Enumeration yields only the packs opened so far.
 */
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Resources;
using System.Linq;

namespace Siemens.Automation.PMC.Core.ParameterSet
{
    internal class LanguagePacks : IEnumerable<LanguagePack>
    {
        private readonly Assembly _assembly;
        private readonly string _parameterSetName;

        /// <summary>
        /// The capacity of 12 only pre-sizes the list and is not a limit; more languages still get
        /// added.
        /// </summary>
        private readonly List<LanguagePack> _languagePacks = new List<LanguagePack>(12);

        public LanguagePacks(Assembly assembly, string parameterSetName)
        {
            _assembly = assembly;
            _parameterSetName = parameterSetName;
        }

        public IEnumerator<LanguagePack> GetEnumerator()
        {
            return _languagePacks.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        /// <summary>
        /// Finds the pack by linear search. On a miss it opens the pack through LanguagePack.Open
        /// with the stored assembly and set name, then caches it. A language is therefore opened at
        /// most once per LanguagePacks instance.
        /// </summary>
        public LanguagePack Get(Language language)
        {
            var pack = _languagePacks.FirstOrDefault(x => x.Language == language);

            if (pack == null)
            {
                pack = LanguagePack.Open(language, _assembly, _parameterSetName);

                _languagePacks.Add(pack);
            }

            return pack;
        }
    }
}
