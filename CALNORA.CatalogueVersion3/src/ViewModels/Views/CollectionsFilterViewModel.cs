/*
 * Builds three option lists for the collections filter (languages, types and names), each from the
 * distinct values found across every collection in the asset database. The constructor creates the
 * empty collections and then fills each one in turn. Every list starts with a placeholder entry
 * built from a CurrentLanguage string, followed by the sorted distinct values. Languages are
 * matched against the publication languages for a display name, types are looked up in the
 * application resources, and names are shown as stored. Each Initialize method loads the full set
 * of collections from the database again.
 */
using System.Collections.ObjectModel;
using CALNORA.CatalogueVersion3.Assets;
using CALNORA.CatalogueVersion3.Core;
using CALNORA.CatalogueVersion3.Models.Filtering;
using System.Linq;
using System.Windows;

namespace CALNORA.CatalogueVersion3.ViewModels.Views
{
    /// <summary>
    /// Represents the data context for the collections filter view
    /// </summary>
    public class CollectionsFilterViewModel
    {
        #region Private Properties

        private ObservableCollection<FilterEntry> _languages;
        private ObservableCollection<FilterEntry> _types;
        private ObservableCollection<FilterEntry> _names;

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the available collection languages
        /// </summary>
        public ObservableCollection<FilterEntry> Languages
        {
            get
            {
                return _languages;
            }
            set
            {
                _languages = value;
            }
        }

        /// <summary>
        /// Gets or sets the available collection types
        /// </summary>
        public ObservableCollection<FilterEntry> Types
        {
            get
            {
                return _types;
            }
            set
            {
                _types = value;
            }
        }

        /// <summary>
        /// Gets or sets the available collection names
        /// </summary>
        public ObservableCollection<FilterEntry> Names
        {
            get
            {
                return _names;
            }
            set
            {
                _names = value;
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="CollectionsFilterViewModel"/> class.
        /// </summary>
        public CollectionsFilterViewModel()
        {
            // The collections must exist before the Initialize methods run, because each of them
            // adds its entries straight into these public properties.
            Languages = new ObservableCollection<FilterEntry>();
            Types = new ObservableCollection<FilterEntry>();
            Names = new ObservableCollection<FilterEntry>();

            InitializeLanguages();
            InitializeTypes();
            InitializeNames();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Initializes the languages.
        /// </summary>
        private void InitializeLanguages()
        {
            // The placeholder is added before the loop, so it is always at index 0, ahead of the
            // sorted languages, and it keeps its resource key in LanguageKey.
            Languages.Add(new FilterEntry(CurrentLanguage.FilterCollectionLanguagesFirstEntry) { LanguageKey = "FilterCollectionLanguagesFirstEntry" });

            // Grouping by Language and keeping only each group's key yields one entry per distinct
            // language, however many collections share it, ordered by the language string.
            var mappedAndSortedLanguages = CurrentRuntime.Databases.AssetDatabase.GetAllCollections()
                .GroupBy(collection => collection.Language)
                .OrderBy(groupedCollectionLanguage => groupedCollectionLanguage.Key)
                .Select(groupedCollectionLanguage => new 
                {
                    Displayname = groupedCollectionLanguage.Key
                })
                .ToList();

            foreach (var languageEntry in mappedAndSortedLanguages)
            {
                string pascalCaseLanguageEntry = "";
                // Only values longer than one character are capitalized. A one-character value
                // leaves the result empty, so its key becomes just "WordFor" and it matches no
                // publication language.
                if (languageEntry.Displayname.Length > 1)
                {
                    // Upper-cases the first character and keeps the rest unchanged, so "english"
                    // becomes "English" and "de" becomes "De".
                    pascalCaseLanguageEntry = string.Format("{0}{1}", languageEntry.Displayname.First().ToString().ToUpper(), languageEntry.Displayname.Substring(1, languageEntry.Displayname.Length - 1));
                }

                string languageKey = string.Format("WordFor{0}", pascalCaseLanguageEntry);

                // Compares the first two characters of each publication language's culture with
                // the lowercased value. "De" matches a culture such as "de-DE", while "English" is
                // compared as "english" and matches none.
                var detected = CurrentRuntime.PublicationLanguages.Languages.Find(language => language.Culture.Substring(0, 2).Equals(pascalCaseLanguageEntry.ToLower()));

                // Without a match, the raw value is both the display text and the filter value.
                // With a match, only the display text changes to the publication language's name,
                // so filtering still uses the stored value.
                if (detected == null)
                {
                    Languages.Add(new FilterEntry(languageEntry.Displayname, languageEntry.Displayname) { LanguageKey = languageKey });
                }
                else
                {
                    Languages.Add(new FilterEntry(detected.DisplayName, languageEntry.Displayname) { LanguageKey = languageKey });
                }
            }
        }

        /// <summary>
        /// Initializes the types.
        /// </summary>
        private void InitializeTypes()
        {
            Types.Add(new FilterEntry(CurrentLanguage.FilterCollectionTypesFirstEntry) { LanguageKey = "FilterCollectionTypesFirstEntry" });

            // Sorts on the Type key before converting it to a string, so the order follows the
            // key's own comparison rather than the text.
            var mappedAndSortedTypes = CurrentRuntime.Databases.AssetDatabase.GetAllCollections()
                .GroupBy(collection => collection.Type)
                .OrderBy(groupedCollectionType => groupedCollectionType.Key)
                .Select(groupedCollectionType => new 
                {
                    Displayname = groupedCollectionType.Key.ToString()
                })
                .ToList();

            foreach (var typeEntry in mappedAndSortedTypes)
            {
                string languageKey = string.Format("WordFor{0}", typeEntry.Displayname);

                // TryFindResource returns null for a missing key instead of throwing, so a type
                // without a "WordFor" resource falls back to its raw text below.
                var localizedString = Application.Current.TryFindResource(languageKey);

                if (localizedString == null)
                {
                    localizedString= typeEntry.Displayname;
                }

                Types.Add(new FilterEntry(localizedString.ToString(), typeEntry.Displayname) { LanguageKey = languageKey });
            }
        }

        /// <summary>
        /// Initializes the names.
        /// </summary>
        private void InitializeNames()
        {
            Names.Add(new FilterEntry(CurrentLanguage.FilterCollectionNamesFirstEntry) { LanguageKey = "FilterCollectionNamesFirstEntry" });

            var mappedAndSortedNames = CurrentRuntime.Databases.AssetDatabase.GetAllCollections()
                .GroupBy(collection => collection.Name)
                .OrderBy(groupedCollectionName => groupedCollectionName.Key)
                .Select(groupedCollectionName => new 
                {
                    Displayname = groupedCollectionName.Key
                })
                .ToList();

            foreach (var nameEntry in mappedAndSortedNames)
            {
                // Names get no LanguageKey, and each name is both the display text and the value,
                // so names are never translated.
                Names.Add(new FilterEntry(nameEntry.Displayname, nameEntry.Displayname));
            }
        }

        #endregion
    }
}
