using System.Collections.Generic;

namespace GemstoneExplorer.Models {
    /// <summary>A language the app is shipped in, as the language screen lists it.</summary>
    public class LanguageModel {
        public class Language {
            public string LanguageName { get; set; }
            public string LanguageCode { get; set; }
            public bool IsChecked { get; set; }
        }
    }

    /// <summary>The languages the app ships: each has a language database (Gemstone.code) and an interface file (Interface.code.json).</summary>
    public static class LangManager {
        public class LanguageName {
            public string Name { get; set; }
            public string Code { get; set; }
        }

        /// <summary>
        /// A new list on each call. Code is the LangCode member name, e.g. "hi", which selects
        /// Interface.hi.json, so a new language needs both of its files.
        /// </summary>
        public static IEnumerable<LanguageName> GetAllLanguageNames() {
            return new List<LanguageName> {
                new LanguageName { Name = "English", Code = Classes.LangCode.en.ToString() },
                new LanguageName { Name = "Hindi", Code = Classes.LangCode.hi.ToString() }
            };
        }
    }

    public class VersionModel {
        public int LongVersionCode { get; set; }
    }
}
