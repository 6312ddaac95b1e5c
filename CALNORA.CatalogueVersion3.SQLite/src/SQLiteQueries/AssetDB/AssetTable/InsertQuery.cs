/*
 * Turns an Asset into the column and value list for an insert into the Asset table. The
 * constructor stores the result of GetAllColumnsForAAsset in Columns. That method adds the base
 * columns first, then either the publication or the image columns according to the asset's runtime
 * type. Every value is passed as a string, including dates as tick counts, sizes in bytes and the
 * 0/1 type flags.
 */
using CALNORA.CatalogueVersion3.Assets;
using System.Collections.Generic;

namespace CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.AssetDB.AssetTable
{
    public class InsertQuery : CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.InsertQuery
    {
        public InsertQuery(Asset asset) : base("Asset")
        {
            Columns = GetAllColumnsForAAsset(asset);
        }

        private List<ColumnEntry> GetAllColumnsForAAsset(Asset asset)
        {
            List<ColumnEntry> columnEntries = new List<ColumnEntry>();

            // A null asset yields an empty list instead of throwing, so the query ends up with no
            // columns.
            if(asset != null)
            {
                columnEntries.AddRange(GetBaseColumnsForAAsset(asset));

                // PublicationAsset is tested first, so a type that is both gets the publication
                // columns. An asset of neither type gets only the base columns and no IsAImage or
                // IsAPublication flag.
                if (asset is PublicationAsset)
                {
                    columnEntries.AddRange(GetColumnsForAPublication(asset));
                }
                else if (asset is ImageAsset)
                {
                    columnEntries.AddRange(GetColumnsForAImage(asset));
                }
            }

            return columnEntries;
        }

        private List<ColumnEntry> GetBaseColumnsForAAsset(Asset asset)
        {
            List<ColumnEntry> columnEntries = new List<ColumnEntry>();
            if (asset != null)
            {
                columnEntries.Add(new ColumnEntry("AssetID", asset.ID));
                columnEntries.Add(new ColumnEntry("Title", asset.Title));
                columnEntries.Add(new ColumnEntry("Description", asset.Description));
                // Written as DateTime.Ticks in decimal text, which drops the DateTime kind; one
                // second after DateTime.MinValue, for example, is written as 10000000.
                columnEntries.Add(new ColumnEntry("LastPublishingDate", asset.LastPublishingDate.Ticks.ToString()));
                // Reads through AssetDocument here and for the current size below, so an asset
                // whose AssetDocument is null throws NullReferenceException.
                columnEntries.Add(new ColumnEntry("Url", asset.AssetDocument.Backlink));

                columnEntries.Add(new ColumnEntry("AkamaiFileSize", asset.AkamaiFileSize.SizeInByte.ToString()));
                columnEntries.Add(new ColumnEntry("CurrentFileSize", asset.AssetDocument.Size.SizeInByte.ToString()));
            }

            return columnEntries;
        }

        private List<ColumnEntry> GetColumnsForAPublication(Asset asset)
        {
            List<ColumnEntry> columnEntries = new List<ColumnEntry>();

            PublicationAsset publicationAsset = asset as PublicationAsset;
            if (publicationAsset != null)
            {
                columnEntries.Add(new ColumnEntry("IsAImage", "0"));
                columnEntries.Add(new ColumnEntry("IsAPublication", "1"));
                columnEntries.Add(new ColumnEntry("PublicationNumber", publicationAsset.PublicationNumber));
                columnEntries.Add(new ColumnEntry("PublicationID", publicationAsset.PublicationID));
                columnEntries.Add(new ColumnEntry("IdentificationID", publicationAsset.IdentificationNumber));
                columnEntries.Add(new ColumnEntry("Language", publicationAsset.Language));
                // This table's column is PublicationType, while the CollectionAsset insert writes
                // PublicationTyp; each name has to match its own table.
                columnEntries.Add(new ColumnEntry("PublicationType", publicationAsset.PublicationTyp));
            }

            return columnEntries;
        }

        private List<ColumnEntry> GetColumnsForAImage(Asset asset)
        {
            List<ColumnEntry> columnEntries = new List<ColumnEntry>();

            ImageAsset imageAsset = asset as ImageAsset;
            if (imageAsset != null)
            {
                columnEntries.Add(new ColumnEntry("IsAImage", "1"));
                columnEntries.Add(new ColumnEntry("IsAPublication", "0"));
            }

            return columnEntries;
        }
    }
    
}
