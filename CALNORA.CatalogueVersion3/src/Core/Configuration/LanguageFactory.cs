/*
 * Supplies language definitions for the catalogue: a fixed set of hard-coded languages, each with
 * short code, display name and culture tag, and two sorted lists assembled from a shared
 * LanguageReader. The GUI list combines English with every language pack the reader found. The
 * publication list holds the languages the reader obtained from the asset database. The reader is
 * created on first use and then kept in a static field, so both lists reflect what it found at
 * that moment. The lists are new on each call, but the Language objects in them are the reader's
 * own instances, shared between calls.
 */
using System.Collections.Generic;
using System.Linq;
using CALNORA.CatalogueVersion3.Models.Languages;

namespace CALNORA.CatalogueVersion3.Core.Configuration
{
    /// <summary>
    /// Provides the languages known to the catalogue
    /// </summary>
    internal class LanguageFactory
    {
        #region Private fields

        /// <summary>
        /// Shared by both language lists; it stays null until the LanguageReader getter first runs
        /// or a value is assigned.
        /// </summary>
        private static LanguageReader _languageReader;

        #endregion

        #region Properties

        /// <summary>
        /// English plus all languages found as gui language packs, sorted by name
        /// </summary>
        public static List<Language> DefaultCatalogueLanguages
        {
            get { return GetDefaultCatalogueLanguages(); }
        }

        /// <summary>
        /// All languages of published publications, sorted by name
        /// </summary>
        public static List<Language> DefaultPublicationLanguages
        {
            get { return GetDefaultPublicationLanguages(); }
        }

        /// <summary>
        /// The first read constructs a LanguageReader. Its constructor scans the GUI resource
        /// folder and queries the asset database, possibly pausing and reloading it, so the first
        /// access can be slow. Assigning a reader replaces it for all later list builds, and
        /// assigning null makes the next read build a fresh one.
        /// </summary>
        public static LanguageReader LanguageReader
        {
            get
            {
                if (_languageReader == null)
                    _languageReader = new LanguageReader();
                return _languageReader;
            }
            set { _languageReader = value; }
        }

        /// <summary>
        /// Every access builds a new English instance, and the same holds for each language
        /// property below, so two reads never return the same object.
        /// </summary>
        public static Language Englisch
        {
            get { return GetEnglish(); }
        }

        public static Language German
        {
            get { return GetGerman(); }
        }

        public static Language Frensh
        {
            get { return GetFrench(); }
        }

        public static Language Spanish
        {
            get { return GetSpanish(); }
        }

        public static Language Italian
        {
            get { return GetItalian(); }
        }

        public static Language Chinese
        {
            get { return GetChinese(); }
        }

        public static Language Russian
        {
            get { return GetRussian(); }
        }

        public static Language Portuguese
        {
            get { return GetPortuguese(); }
        }

        public static Language Korean
        {
            get { return GetKorean(); }
        }

        public static Language Japanese
        {
            get { return GetJapanese(); }
        }

        public static Language Czech
        {
            get { return GetCzech(); }
        }

        public static Language Danish
        {
            get { return GetDanish(); }
        }

        public static Language Estonian
        {
            get { return GetEstonian(); }
        }

        public static Language Hungarian
        {
            get { return GetHungarian(); }
        }

        public static Language Finnish
        {
            get { return GetFinnish(); }
        }

        public static Language Lithuanian
        {
            get { return GetLithuanian(); }
        }

        public static Language Dutch
        {
            get { return GetDutch(); }
        }

        public static Language Norwegian
        {
            get { return GetNorwegian(); }
        }

        public static Language Polish
        {
            get { return GetPolish(); }
        }

        public static Language Romanian
        {
            get { return GetRomanian(); }
        }

        public static Language Slovak
        {
            get { return GetSlovak(); }
        }

        public static Language Slovenian
        {
            get { return GetSlovenian(); }
        }

        public static Language Swedish
        {
            get { return GetSwedish(); }
        }

        public static Language Turkish
        {
            get { return GetTurkish(); }
        }

        #endregion

        #region Private methods

        private static List<Language> GetDefaultCatalogueLanguages()
        {
            // English is present even when no pack files are found or the folder cannot be read.
            // The lists are appended without merging, so a pack whose culture is English adds a
            // second English entry.
            var languages = new List<Language>() { Englisch };
            languages.AddRange(LanguageReader.AvailableXMLLanguageList);
            // Sorting is by Name, using the current culture's default string comparison. For pack
            // languages Name is the native name, e.g. français for fr-FR, while this hard-coded
            // entry is English.
            return languages.OrderBy(lang => lang.Name).ToList();
        }

        private static List<Language> GetDefaultPublicationLanguages()
        {
            var languages = new List<Language>();
            // Empty when the asset database reported no published languages even after the
            // reader's retries.
            languages.AddRange(LanguageReader.AvailablePublicationLanguageList);
            return languages.OrderBy(entry => entry.Name).ToList();
        }

        /// <summary>
        /// Uses the same upper-case two-letter shortcut form that LanguageReader derives from
        /// culture names, e.g. EN from en-GB; the culture tag is British English, not neutral en.
        /// </summary>
        private static Language GetEnglish()
        {
            return new Language { ShortCut = "EN", Name = "English", Culture = "en-GB" };
        }

        private static Language GetGerman()
        {
            return new Language { ShortCut = "DE", Name = "German", Culture = "de-DE" };
        }

        private static Language GetFrench()
        {
            return new Language { ShortCut = "FR", Name = "French", Culture = "fr-FR" };
        }

        /// <summary>
        /// Spanish here, and Portuguese below, are tied to the Argentinian and Brazilian regions
        /// respectively.
        /// </summary>
        private static Language GetSpanish()
        {
            return new Language { ShortCut = "ES", Name = "Spanish", Culture = "es-AR" };
        }

        private static Language GetItalian()
        {
            return new Language { ShortCut = "IT", Name = "Italian", Culture = "it-IT" };
        }

        private static Language GetChinese()
        {
            return new Language { ShortCut = "ZH", Name = "Chinese", Culture = "zh-CN" };
        }

        private static Language GetRussian()
        {
            return new Language { ShortCut = "RU", Name = "Russian", Culture = "ru-RU" };
        }

        private static Language GetPortuguese()
        {
            return new Language { ShortCut = "PT", Name = "Portuguese", Culture = "pt-BR" };
        }

        private static Language GetKorean()
        {
            return new Language { ShortCut = "KO", Name = "Korean", Culture = "ko-KR" };
        }

        private static Language GetJapanese()
        {
            return new Language { ShortCut = "JA", Name = "Japanese", Culture = "ja-JP" };
        }

        private static Language GetCzech()
        {
            return new Language { ShortCut = "CS", Name = "Czech", Culture = "cs-CZ" };
        }

        private static Language GetDanish()
        {
            return new Language { ShortCut = "DA", Name = "Danish", Culture = "da-DK" };
        }

        private static Language GetEstonian()
        {
            return new Language { ShortCut = "ET", Name = "Estonian", Culture = "et-EE" };
        }

        private static Language GetHungarian()
        {
            return new Language { ShortCut = "HU", Name = "Hungarian", Culture = "hu-HU" };
        }

        private static Language GetFinnish()
        {
            return new Language { ShortCut = "FI", Name = "Finnish", Culture = "fi-FI" };
        }

        /// <summary>
        /// Lithuanian here and Norwegian below use neutral culture tags without a region, unlike
        /// most entries in this class.
        /// </summary>
        private static Language GetLithuanian()
        {
            return new Language { ShortCut = "LT", Name = "Lithuanian", Culture = "lt" };
        }

        private static Language GetDutch()
        {
            return new Language { ShortCut = "NL", Name = "Dutch", Culture = "nl-NL" };
        }

        private static Language GetNorwegian()
        {
            return new Language { ShortCut = "NO", Name = "Norwegian", Culture = "no" };
        }

        private static Language GetPolish()
        {
            return new Language { ShortCut = "PL", Name = "Polish", Culture = "pl-PL" };
        }

        private static Language GetRomanian()
        {
            return new Language { ShortCut = "RO", Name = "Romanian", Culture = "ro-RO" };
        }

        private static Language GetSlovak()
        {
            return new Language { ShortCut = "SK", Name = "Slovak", Culture = "sk-SK" };
        }

        private static Language GetSlovenian()
        {
            return new Language { ShortCut = "SL", Name = "Slovenian", Culture = "sl-SL" };
        }

        private static Language GetSwedish()
        {
            return new Language { ShortCut = "SV", Name = "Swedish", Culture = "sv-SE" };
        }

        private static Language GetTurkish()
        {
            return new Language { ShortCut = "TR", Name = "Turkish", Culture = "tr-TR" };
        }

        #endregion
    }
}
