/*
 * Discovers which languages the catalogue can offer. GUI languages come from the pack files in the
 * GUI resource folder, and publication languages from the codes the asset database reports for
 * published publications. The constructor does all the work in a fixed order: it fills the raw
 * string lists first, then turns each code into a Language by a lookup over every culture known to
 * .NET. Codes that match no culture, or whose conversion throws, are logged and skipped, so both
 * result lists hold only resolved entries. The result lists are filled only during construction;
 * assigning the string lists afterwards does not rebuild them.
 */
using System.IO;
using System.Collections.Generic;
using System.Globalization;
using CALNORA.CatalogueVersion3.Models.Languages;
using CALNORA.CatalogueVersion3.API.Local;
using System.Linq;
using System;
using CALNORA.CatalogueVersion3.Core;
using CALNORA.CatalogueVersion3.Core.Configuration;

namespace CALNORA.CatalogueVersion3.Core.Configuration
{
    public class LanguageReader
    {
        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger("LanguageReader");

        /// <summary>
        /// Filled on first use of ListOfCcultureInfo and then reused for every code lookup.
        /// </summary>
        private CultureInfo[] _listOfCcultureInfo;
        private List<string> _listLanguageXML = new List<string>();
        private List<string> _listPublishedPublicationLanguage = new List<string>();
        private List<Language> _availableXMLLanguageList = new List<Language>();
        private List<Language> _availablePublicationLanguageList = new List<Language>();

        public CultureInfo[] ListOfCcultureInfo
        {
            get
            {
                if (_listOfCcultureInfo == null) //check if it have already been initilized
                    _listOfCcultureInfo = CultureInfo.GetCultures(CultureTypes.AllCultures);
                return _listOfCcultureInfo;
            }
        }
        public List<string> ListLanguageXML
        {
            get
            {
                return _listLanguageXML;
                }
            set { _listLanguageXML = value; }
        }
        public List<string> ListPublishedPublicationLanguage
        {
            get { return _listPublishedPublicationLanguage; }
            set { _listPublishedPublicationLanguage = value; }
        }

        public List<Language> AvailableXMLLanguageList
        {
            get { return _availableXMLLanguageList; }
        }
        public List<Language> AvailablePublicationLanguageList
        {
            get { return _availablePublicationLanguageList; }
        }

        /// <summary>
        /// Each list-building step reads the list that the step before it filled, so these calls
        /// must stay in this order.
        /// </summary>
        public LanguageReader()
        {
            GetAvailableLanguagePacksFromDirectory();
            CreateListofAvailableLanguages();
            GetAvailblePublicationLanguageFromSolr();
            CreateListofAvailbalePublicationslanguages();

        }

        /// <summary>
        /// Get all available Pulication languages
        /// </summary>
        private void GetAvailblePublicationLanguageFromSolr()
        {
            List<string> publishedLanguages = new List<string>();
            // Up to three attempts: the first query, a second after a 500 ms pause, and a third
            // after reloading the in-memory asset database. Whatever the last attempt returns is
            // stored, even if it is still empty. The pause blocks the constructing thread.
            publishedLanguages = CurrentRuntime.Databases.AssetDatabase.GetPublishedPublicationLanguages();
            if (publishedLanguages.Count == 0)
            {
                Log.Warn("Unable to read publication language from asset db. Retry in 500ms");
                System.Threading.Thread.Sleep(500);
                publishedLanguages = CurrentRuntime.Databases.AssetDatabase.GetPublishedPublicationLanguages();
                if (publishedLanguages.Count == 0)
                {
                    Log.Warn("Unable to read publication language from asset db after retry.");
                    Log.Warn("Reload asset db into memory");
                    CurrentRuntime.Databases.AssetDatabase.ReloadInMemoryAssetDatabase();
                    publishedLanguages = CurrentRuntime.Databases.AssetDatabase.GetPublishedPublicationLanguages();
                }
            }
            ListPublishedPublicationLanguage = publishedLanguages;
        }

        private void GetAvailableLanguagePacksFromDirectory()
        {
            // A relative path, so Directory.GetFiles resolves it against the process's current
            // directory.
            string xmlFilesDirectory = LocalDirectories.Folder_Ressources_GUI_RelativePath;
            ListLanguageXML = new List<string>();
            try
            {
                // --> Read xml files
                ListLanguageXML = Directory.GetFiles(xmlFilesDirectory).Where(item => item.Length > 0).ToList();
            }
            catch (Exception e)
            {
                // On failure the list stays empty, which leaves English as the only GUI language
                // LanguageFactory offers.
                Log.Error(string.Format("Unable to read languages from directory '{0}' due to: {1}", xmlFilesDirectory, e.Message), e);
            }
        }

        /// <summary>
        /// Creates a list of available XML Languages 
        /// </summary>
        private void CreateListofAvailableLanguages()
        {
            // Pack files are expected to be named like name.code.ext; the code is the text after
            // the first dot. A file name with no dot is skipped.
            foreach (var file in ListLanguageXML)
            {
                // For gui.de.xml the parts are gui, de and xml, so de is looked up; for a.b.c.d
                // only b is used.
                var nameParts = Path.GetFileName(file).Split('.');
                if (nameParts.Length < 2)
                    continue;
                var isoLangaugeCode = nameParts[1];
                try
                {
                    // A code that matches no culture yields null. createLanguage then throws on
                    // it, and the catch below logs the error and skips that file.
                    var cultureInfo = GetCultureInfoAndValidISOCode(isoLangaugeCode);

                    createLanguage(_availableXMLLanguageList, cultureInfo);
                }
                catch (Exception e)
                {
                    Log.Error(string.Format("Unable to create language for language code '{0}' due to: {1}", isoLangaugeCode, e.Message), e);
                }
            }
        }

        /// <summary>
        /// Creates a list of available Publication languages 
        /// </summary>
        private void CreateListofAvailbalePublicationslanguages()
        {
            // Each database code is used as is, so a code such as de-DE matches only by full
            // culture name, while de matches by ISO language name.
            foreach (var entry in ListPublishedPublicationLanguage)
            {
                try
                {
                    var cultureInfo = GetCultureInfoAndValidISOCode(entry);

                    createLanguage(_availablePublicationLanguageList, cultureInfo);
                }
                catch (Exception e)
                {
                    Log.Error(string.Format("Unable to create publication language for language code '{0}' due to: {1}", entry, e.Message), e);
                }
            }
        }
        /// <param name="languageCode"></param>
        /// <returns>
        /// CultureInfoItem that matches the language code or null
        /// </returns>
        private CultureInfo GetCultureInfoAndValidISOCode(string languageCode)
        {
            // Returns the first culture, in GetCultures order, that matches the code in any of the
            // three ways. A later culture with an exact name match does not override an earlier
            // ISO-name match.
            CultureInfo cultureInfo = null;
            foreach (var culture in ListOfCcultureInfo)
            {
                cultureInfo = GetCultureInfoFromIsoCode(culture, languageCode);
                if (cultureInfo != null)
                    break;
            }
            return cultureInfo;
        }

        /// <summary>
        /// checks the three letter, two letter and full culture name against the isoCode
        /// </summary>
        /// <param name="languageCode"></param>
        /// <param name="culture"></param>
        /// <returns> returns cultureinfo obeject if we can find isoCode; else null</returns>
        private CultureInfo GetCultureInfoFromIsoCode(CultureInfo culture, string languageCode)
        {
            // All comparisons are ordinal and case-sensitive, so a code like DE matches no ISO
            // language name, which .NET gives in lower case.
            if (culture.ThreeLetterISOLanguageName.Equals(languageCode))
                return culture;
            if (culture.TwoLetterISOLanguageName.Equals(languageCode))
                return culture;
            if (culture.Name.Equals(languageCode))
                return culture;

            return null;
        }
        /// <summary>
        /// creates a language from the culture info and adds it to the list
        /// </summary>
        /// <param name="cultureInfo"></param>
        /// <param name="languageList"></param>
        private void createLanguage(List<Language> languageList, CultureInfo cultureInfo)
        {
            Language language = new Language();

            language.Culture = cultureInfo.Name;
            // For fr-FR this gives FR. A culture name shorter than two characters throws here, and
            // the callers catch and log it.
            language.ShortCut = cultureInfo.Name.Substring(0, 2).ToUpper();
            // Keeps the native name up to the first parenthesis and then only its first word, e.g.
            // français (France) gives français.
            language.Name = cultureInfo.NativeName.Split('(')[0].Split(' ')[0];

            languageList.Add(language);
        }
    }
}
