/*
 * Declares a selectable asset list: the current selection, whether anything is selected, selecting
 * the first asset or clearing the selection, and a selection-changed event.
 */
using System.Collections.Generic;
using CALNORA.CatalogueVersion3.Assets;
namespace CALNORA.CatalogueVersion3.Interfaces
{
    public interface ICollectionAssetList
    {
        List<Asset> SelectedItems { get; }

        bool IsAnItemSelected { get; }

        void SelectFirstAsset();

        void ResetSelection();

        event ICollectionAssetListHandler.AssetSelectionChangedHandler AssetSelectionChanged;
    }
}
