/*
 * Supplies the asset-specific behaviour of a master list view, whose shared state (Result,
 * SelectedItems, CurrentLanguage) is inherited from MasterView. ChangeSorting maps a chosen sort
 * entry to one of five private sort helpers; each orders a copy of Result with LINQ and passes it
 * to ReadingSortResult. ExistsItemsOnFileSystem checks whether every asset's local document file
 * is present, and SelectedAssets exposes the current selection as a list of assets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

using CALNORA.CatalogueVersion3.Assets;
using CALNORA.CatalogueVersion3.Core;
using CALNORA.CatalogueVersion3.API.Local;
using CALNORA.CatalogueVersion3.Models.Sorting;

namespace CALNORA.CatalogueVersion3.UserControls
{
    public class AssetMasterView : MasterView<Asset>
    {
        /// <summary>
        /// The column is picked by comparing the entry's display name with the current language's
        /// words, so the same sort works in any UI language. A missing Result, a NoSort entry, an
        /// entry that is neither ascending nor descending, or a name matching no word leaves the
        /// order unchanged.
        /// </summary>
        public override void ChangeSorting(SortByEntry selectedEntry)
        {
            if (Result == null)
                return;

            if (selectedEntry.NoSort)
                return;

            if ( selectedEntry.IsAscending || selectedEntry.IsDescending )
            {
                if (selectedEntry.DisplayName.Equals( CurrentLanguage.WordForTitle ))
                    SortByTitle( selectedEntry.IsAscending );
                else if (selectedEntry.DisplayName.Equals( CurrentLanguage.WordForPublicationNumber ))
                    SortByPublicationNumber( selectedEntry.IsAscending );
                else if (selectedEntry.DisplayName.Equals( CurrentLanguage.WordForPublishingDate ))
                    SortByPublishingDate( selectedEntry.IsAscending );
                else if (selectedEntry.DisplayName.Equals( CurrentLanguage.WordForSize ))
                    SortBySize( selectedEntry.IsAscending );
                else if (selectedEntry.DisplayName.Equals( CurrentLanguage.WordForType ))
                    SortByType( selectedEntry.IsAscending );
            }

            return;
        }

        /// <summary>
        /// Returns true only for a non-empty list in which every asset's local file exists,
        /// stopping at the first missing one. For example, an empty list gives false, and [present,
        /// missing, present] gives false after the second asset.
        /// </summary>
        protected override bool ExistsItemsOnFileSystem(List<Asset> listOfItems)
        {
            if (listOfItems == null)
                return false;

            bool ret = listOfItems.Count > 0;

            foreach (Asset asset in listOfItems)
            {
                ret = File.Exists( asset.GetLocalDocumentFilePath( ) );

                if (ret == false)
                    break;
            }

            return ret;
        }

        /// <summary>
        /// Builds a new list on each read, casting every selected item to Asset in the foreach and
        /// skipping null entries.
        /// </summary>
        public List<Asset> SelectedAssets
        {
            get
            {
                List<Asset> selectedAssets = new List<Asset>( );

                if (SelectedItems.Count > 0)
                {
                    foreach (Asset foundAsset in SelectedItems)
                    {
                        if( foundAsset != null )
                            selectedAssets.Add( foundAsset );
                    }
                }

                return selectedAssets;
            }
        }

        #region Sorting

        /// <summary>
        /// Assets that are not PublicationAsset give a null key, which the default comparer places
        /// first when ascending and last when descending.
        /// </summary>
        private void SortByType(bool IsAscending)
        {
            List<Asset> sortedResult = new List<Asset>( );

            if (IsAscending)
                sortedResult = Result.OrderBy( asset =>(asset as PublicationAsset)?.PublicationTyp).ToList( );
            else
                sortedResult = Result.OrderByDescending( x => (x as PublicationAsset)?.PublicationTyp).ToList( );

            ReadingSortResult( sortedResult );
        }

        /// <summary>
        /// The key is the document size in bytes, so a 2048-byte asset sorts after a 512-byte one
        /// when ascending.
        /// </summary>
        private void SortBySize(bool IsAscending)
        {
            List<Asset> sortedResult = new List<Asset>( );

            if (IsAscending)
                sortedResult = Result.OrderBy( x => x.AssetDocument.Size.SizeInByte ).ToList( );
            else
                sortedResult = Result.OrderByDescending( x => x.AssetDocument.Size.SizeInByte ).ToList( );

            ReadingSortResult( sortedResult );
        }

        private void SortByPublishingDate(bool IsAscending)
        {
            List<Asset> sortedResult = new List<Asset>( );

            if (IsAscending)
                sortedResult = Result.OrderBy( x => x.LastPublishingDate ).ToList( );
            else
                sortedResult = Result.OrderByDescending( x => x.LastPublishingDate ).ToList( );

            ReadingSortResult( sortedResult );
        }

        /// <summary>
        /// As in the type sort, non-publication assets have a null number and group together at one
        /// end.
        /// </summary>
        private void SortByPublicationNumber(bool IsAscending)
        {
            List<Asset> sortedResult = new List<Asset>( );

            if (IsAscending)
                sortedResult = Result.OrderBy( x => (x as PublicationAsset)?.IdentificationNumber).ToList( );
            else
                sortedResult = Result.OrderByDescending( x => (x as PublicationAsset)?.IdentificationNumber).ToList( );

            ReadingSortResult( sortedResult );
        }

        /// <summary>
        /// OrderBy is a stable sort, so assets with equal titles keep their previous relative
        /// order.
        /// </summary>
        private void SortByTitle(bool IsAscending)
        {
            List<Asset> sortedResult = new List<Asset>( );

            if (IsAscending)
                sortedResult = Result.OrderBy( x => x.Title ).ToList( );
            else
                sortedResult = Result.OrderByDescending( x => x.Title ).ToList( );

            ReadingSortResult( sortedResult );

        }

        #endregion Sorting

        #region Virtual functions

        // Dummy
        public override void OpenAllAreas()
        { }

        // Dummy
        public override void CloseAllAreas()
        { }

        // Dummy
        public override void ShowOpenAllAreaButton(bool state)
        { }

        #endregion Virtual functions

    }
}
