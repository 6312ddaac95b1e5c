/*
 * Builds the facet lists that the publication filter binds to. The type, lubrication system,
 * component and industry lists come straight from the runtime, while the language list is derived
 * from the publication languages that are currently activated. Each activation toggle rebuilds the
 * language list in place and raises PublicationLanguagesUpdated. An application language change
 * only refreshes the display names of entries already shown. UpdateLanguageFilter needs
 * PublicationLanguages created and AllPublicationLanguages assigned before it runs, which the
 * constructor's order ensures.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

using CALNORA.CatalogueVersion3.SearchApplication.Filter;
using CALNORA.CatalogueVersion3.Core;
using CALNORA.CatalogueVersion3.Models.Languages;

namespace CALNORA.CatalogueVersion3.ViewModels.Views
{
    public class PublicationFilterViewModel
    {
        private List<PublicationLanguageFacetEntry> _allPublicationLanguages;
        private ObservableCollection<PublicationLanguageFacetEntry> _publicationLanguages;
        private List<PublicationTypeFacetEntry> _publicationTypes;
        private List<LubricationSystemFacetEntry> _lubricationSystems;
        private List<SystemComponentFacetEntry> _systemComponents;
        private List<IndustryFacetEntry> _industries;

        private List<PublicationLanguageFacetEntry> AllPublicationLanguages
        {
            get { return _allPublicationLanguages; }
            set { _allPublicationLanguages = value; }
        }

        public ObservableCollection<PublicationLanguageFacetEntry> PublicationLanguages
        {
            get { return _publicationLanguages; }
            set { _publicationLanguages = value; }
        }

        public List<PublicationTypeFacetEntry> PublicationTypes
        {
            get { return _publicationTypes; }
            set { _publicationTypes = value; }
        }

        public List<LubricationSystemFacetEntry> LubricationSystems
        {
            get { return _lubricationSystems; }
            set { _lubricationSystems = value; }
        }

        public List<SystemComponentFacetEntry> SystemComponents
        {
            get { return _systemComponents; }
            set { _systemComponents = value; }
        }

        public List<IndustryFacetEntry> Industries
        {
            get { return _industries; }
            set { _industries = value; }
        }

        public PublicationFilterViewModel()
        {
            AllPublicationLanguages = CurrentRuntime.PublicationLanguageFilterList;
            PublicationTypes = CurrentRuntime.PublicationTypeFilterList;
            LubricationSystems = CurrentRuntime.LubricationSystemFilterList;
            SystemComponents = CurrentRuntime.SystemComponentFilterList;
            Industries = CurrentRuntime.IndustryFilterList;

            PublicationLanguages = new ObservableCollection<PublicationLanguageFacetEntry>();
            SubscribePublicationLanguageChange();
            UpdateLanguageFilter();
            CurrentRuntime.ApplicationLanguageChanged += UpdateLanguageEntries;
        }

        private void SubscribePublicationLanguageChange()
        {
            IEnumerable<Language> languages = CurrentRuntime.PublicationLanguages.Languages;

            foreach (Language language in languages)
            {
                // Only languages enumerated at construction get the handler, and it ignores which
                // language changed, rebuilding the whole list each time.
                language.ActiveStateChange += Language_ActiveStateChange;
            }
        }

        private void Language_ActiveStateChange(Language language, bool isActivate)
        {
            UpdateLanguageFilter();
        }

        private void UpdateLanguageEntries()
        {
            foreach (PublicationLanguageFacetEntry publicationLanguageFacetEntry in PublicationLanguages)
            {
                // Membership and order, which were sorted by the old display names, stay as they
                // are until the next activation change rebuilds the list.
                publicationLanguageFacetEntry.UpdateDisplayName();
            }
        }

        private void UpdateLanguageFilter()
        {
            PublicationLanguages.Clear();
            List<PublicationLanguageFacetEntry> foundedLanguages = new List<PublicationLanguageFacetEntry>();

            foreach (Language language in CurrentRuntime.PublicationLanguages.Languages)
            {
                if (language.IsActivate)
                {
                    // For example, a Culture of "de-DE" gives "de" and the search string "=de",
                    // which matches an entry whose Query is "lang=de" regardless of case.
                    string languageCode = language.Culture.Substring(0, 2).ToLower();
                    string searchString = string.Format("={0}", languageCode);

                    var matchingEntries = AllPublicationLanguages.Where(entry => entry.Query.ToLower().Contains(searchString));

                    // A language is kept only when exactly one facet entry matches; zero matches
                    // or several matches drop it without notice.
                    if (matchingEntries != null && matchingEntries.Count() == 1)
                    {
                        foundedLanguages.Add(matchingEntries.FirstOrDefault());
                    }
                }
            }

            // With no match, a single placeholder entry with query "lang=noLanguage" is shown.
            // With one match, that entry stands alone with no combined entry.
            if (foundedLanguages.Count == 0)
            {
                PublicationLanguages.Add(new PublicationLanguageFacetEntry()
                {
                    DisplayName = CurrentLanguage.FilterPublicationLanguageNoEntry,
                    LanguageKey = "FilterPublicationLanguageNoEntry",
                    Query = "lang=noLanguage"
                });
            }
            else if (foundedLanguages.Count == 1)
            {
                PublicationLanguages.Add(foundedLanguages.FirstOrDefault());
            }
            else
            {
                // With several matches, the first element is a combined entry and the rest follow
                // sorted by display name.
                foundedLanguages = foundedLanguages.OrderBy(lang => lang.DisplayName).ToList();

                PublicationLanguages.Add(new PublicationLanguageFacetEntry()
                {
                    DisplayName = CurrentLanguage.FilterPublicationLanguageFirstEntry,
                    LanguageKey = "FilterPublicationLanguageFirstEntry"
                });

                StringBuilder sb = new StringBuilder();
                var sortedList = foundedLanguages.OrderBy(entry => entry.DisplayName);
                PublicationLanguageFacetEntry lastEntry = sortedList.LastOrDefault();

                foreach (PublicationLanguageFacetEntry entry in sortedList)
                {
                    PublicationLanguages.Add(entry);
                    sb.Append(entry.Query);

                    // Entries are compared by reference to the last sorted entry so that no
                    // trailing "&" is appended.
                    if (entry != lastEntry)
                    {
                        sb.Append("&");
                    }
                }

                // The combined entry's Query is set after the loop, once all parts are known. For
                // example, "lang=de" and "lang=en" become "lang=de&lang=en".
                PublicationLanguages[0].Query = sb.ToString();
            }

            RaisePublicationLanguagesUpdated();
        }

        public event Action PublicationLanguagesUpdated;

        private void RaisePublicationLanguagesUpdated()
        {
            // The first call comes from inside the constructor, before any subscriber can attach,
            // so this null check is what skips it.
            if (PublicationLanguagesUpdated != null)
            {
                PublicationLanguagesUpdated();
            }
        }
    }
}
