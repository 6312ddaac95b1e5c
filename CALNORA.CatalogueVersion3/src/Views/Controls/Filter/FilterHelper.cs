using CALNORA.CatalogueVersion3.SearchApplication.Filter;

namespace CALNORA.CatalogueVersion3.Views.Controls.Filter
{
    /// <summary>
    /// helper function for image and publication filter
    /// </summary>
    public class FilterHelper
    {
        /// <summary>
        /// Handles a changed selection in a combobox
        /// </summary>
        /// <typeparam name="T">type of the facet entry</typeparam>
        /// <param name="selectedItem">selecteditem</param>
        /// <param name="facetEntry">facetEntry</param>
        /// <param name="onEntrySelected">onEntrySelected</param>
        /// <returns>the selected facet entry, or null when the selected item is not of type T</returns>
        public static T SelectionChanged<T>(object selectedItem, T facetEntry, System.Action onEntrySelected) where T : class
        {
            // The action is invoked only for a T selection, so a null or other-typed item neither
            // enables the clear-all button nor yields an entry; the facetEntry argument is never
            // read.
            if ((selectedItem is T))
            {
                // Get the selected facet entry
                var selectedEntry = (T)selectedItem;
                // Notify that the clear ALL button is selecable
                onEntrySelected.Invoke();
                // Return the selected facet entry
                return selectedEntry;
            }

            // Returning null tells the caller to keep its current facet entry and skip the search.
            return null;
        }
    }
}
