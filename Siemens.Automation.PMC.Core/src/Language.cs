using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Siemens.Automation.PMC.Core
{
    /// <summary>
    /// A language the texts come in: its culture and the name of its language pack.
    /// </summary>
    public sealed class Language
    {
        public static readonly Language EN = new Language("en");
        public static readonly Language DE = new Language("de");

        public string Name { get; }

        /// <summary>
        /// The culture the user interface is shown in.
        /// </summary>
        public CultureInfo CultureInfoUi { get; }

        /// <summary>
        /// The culture the language packs are looked up by.
        /// </summary>
        public CultureInfo CultureInfoResources { get; }

        private Language(string name)
        {
            Name = name;
            CultureInfoUi = CultureInfo.GetCultureInfo(name);
            CultureInfoResources = CultureInfo.GetCultureInfo(name);
        }

        /// <summary>
        /// The language pack of a parameter set, e.g. "PAC3200.en.zip".
        /// </summary>
        public string GetResourceFileName(string parameterSetName) => $"{parameterSetName}.{Name}.zip";

        public override string ToString() => Name;
    }

    public sealed class Languages
    {
        public static readonly Languages Instance = new Languages();

        private readonly IReadOnlyList<Language> _languages = new[] { Language.EN, Language.DE };

        private Languages()
        {
        }

        /// <summary>
        /// The language of a culture name such as "de-DE"; English for any other or none.
        /// </summary>
        public Language GetLanguage(string cultureName)
        {
            var name = (cultureName ?? "").Split('-')[0];
            return _languages.FirstOrDefault(x => string.Equals(x.Name, name, StringComparison.OrdinalIgnoreCase)) ?? Language.EN;
        }
    }
}
