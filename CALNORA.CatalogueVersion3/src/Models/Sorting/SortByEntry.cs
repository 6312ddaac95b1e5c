using System.ComponentModel;
using System.Windows;

namespace CALNORA.CatalogueVersion3.Models.Sorting
{
    /// <summary>
    /// One way to sort a view, named by its key in the language dictionary. An entry marked
    /// NoSort (relevance) keeps the order the search returned; the others sort ascending or
    /// descending.
    /// </summary>
    public class SortByEntry : INotifyPropertyChanged
    {
        private string _languageKey;
        private bool _noSort;
        private bool _isAscending;
        private bool _isDescending;

        public event PropertyChangedEventHandler PropertyChanged;

        public string LanguageKey
        {
            get { return _languageKey; }
            set { _languageKey = value; }
        }

        /// <summary>
        /// The text of the key in the current language, read at call time, so it compares equal
        /// to the CurrentLanguage word of the same key.
        /// </summary>
        public string DisplayName
        {
            get { return (string)Application.Current.Resources[LanguageKey]; }
        }

        public bool NoSort
        {
            get { return _noSort; }
            set { _noSort = value; }
        }

        public bool IsAscending
        {
            get { return _isAscending; }
            set
            {
                _isAscending = value;
                RaisePropertyChanged("IsAscending");
            }
        }

        public bool IsDescending
        {
            get { return _isDescending; }
            set
            {
                _isDescending = value;
                RaisePropertyChanged("IsDescending");
            }
        }

        /// <summary>
        /// The default entry (relevance) keeps the search's order; every other entry sorts as soon
        /// as it is chosen, descending, as ResetSorting leaves all entries but the first.
        /// </summary>
        public SortByEntry(string languageKey, bool noSort)
        {
            LanguageKey = languageKey;
            NoSort = noSort;
            IsDescending = !noSort;
        }

        public override string ToString()
        {
            return DisplayName;
        }

        private void RaisePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
