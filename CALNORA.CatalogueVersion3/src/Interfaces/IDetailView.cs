/*
 * Declares a generic view that displays items of type T and lets callers set, select, scroll to
 * and reset them, and show or hide the view.
 */
using System.Collections;
using System.Collections.Generic;

namespace CALNORA.CatalogueVersion3.Interfaces
{
    public interface IDetailView<T>
    {   
        event IDetailViewEventHandler.DetailViewSelectionChanged SelectionChanged;

        bool IsAItemSelected { get; }

        List<T> SelectedItems { get; }

        /// <summary>
        /// The setter is the only accessor, so the view takes in items through this member but
        /// never returns them through it.
        /// </summary>
        List<T> Result { set; }

        /// <summary>
        /// An untyped IList, the same type that SelectListItems accepts, unlike the typed
        /// SelectedItems list.
        /// </summary>
        IList SelectedListItems { get; }

        double VerticalScrollOffset{ get; set; }
  
        void SelectListItems(IList selectedItems);

        void MoveToFirstSelectedItem();

        void Hide();

        void Show();

        void RefreshView();

        void ResetSelection();

        void ResetScrollBarToTop();
    }
}
