/*
 * Defines master views that hold a typed result list, report selection counts and which actions
 * are currently possible, and refresh their detail views.
 */
using System.Collections.Generic;

namespace CALNORA.CatalogueVersion3.Interfaces
{
    /// <summary>
    /// The non-generic base lets callers refresh detail views without knowing the item type.
    /// </summary>
    public interface IMasterView
    {
        void RefreshDetailViews();
    }

    public interface IMasterView<T> : IMasterView
    {
        bool IsInternalViewPossible { get; }

        bool IsExternalViewPossible { get; }

        bool IsAddToCollectionPossible { get; }

        bool IsCreateANewCollectionPossible { get; }

        bool IsPrintPossible { get; }

        bool IsSendPerMailPossible { get; }

        bool IsSelectAnItem { get; }

        List<T> SelectedItems { get; }

        int CountOfSelectedElements { get; }

        List<T> Result { get; }

        bool IsAResultFound { get; }

        int ResultCount { get; }

        /// <summary>
        /// Result has only a getter, so this method is the interface's only way to supply new
        /// results.
        /// </summary>
        void ReadingResult(List<T> resultList);
    }
}
