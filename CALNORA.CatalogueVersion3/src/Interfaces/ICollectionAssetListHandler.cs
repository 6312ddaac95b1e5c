/*
 * Declares the delegate that collection asset lists use to report which assets are now selected.
 */
using CALNORA.CatalogueVersion3.Assets;
using System.Collections.Generic;

namespace CALNORA.CatalogueVersion3.Interfaces
{
    public static class ICollectionAssetListHandler
    {
        public delegate void AssetSelectionChangedHandler(ICollectionAssetList sender, List<Asset> selectedAssets);
    }
}
