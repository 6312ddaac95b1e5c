using System.Collections.ObjectModel;

namespace CALNORA.CatalogueVersion3.Models.Sorting
{
    /// <summary>
    /// The sort entries a view offers, in the order they are shown.
    /// </summary>
    public class SortByList
    {
        private ObservableCollection<SortByEntry> _entries = new ObservableCollection<SortByEntry>();

        public ObservableCollection<SortByEntry> Entries
        {
            get { return _entries; }
            set { _entries = value; }
        }
    }
}
