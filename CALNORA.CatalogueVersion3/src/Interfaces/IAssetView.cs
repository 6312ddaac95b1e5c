/*
 * Declares what a view of one loaded asset exposes: which kind of content it shows, plus two close
 * operations.
 */
using CALNORA.CatalogueVersion3.Assets;

namespace CALNORA.CatalogueVersion3.Interfaces
{
    public interface IAssetView
    {
        bool IsShowAImage { get; }

        bool IsShowAPDF { get; }

        Asset LoadedAsset { get; }

        void CloseContent();

        void CloseView();
    }
}
