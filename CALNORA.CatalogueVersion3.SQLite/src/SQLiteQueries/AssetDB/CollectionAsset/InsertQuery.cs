/*
 * Turns an Asset into the column and value list for an insert into the CollectionAsset table. It
 * works the same way as the Asset table insert but with a different base set: AssetID, Title,
 * Description, OrderNumber and PublishingDate, with no Url or file sizes. The type columns follow
 * by runtime type, with publication checked before image.
 */
using CALNORA.CatalogueVersion3.Assets;
using System.Collections.Generic;

namespace CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.AssetDB.CollectionAsset
{
    /// <summary>
    /// Named InsertQuery like its base class, so the base is written with its full namespace; the
    /// simple name would resolve to this class itself.
    /// </summary>
    public class InsertQuery : CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.InsertQuery
    {
        public InsertQuery(Asset asset) : base("CollectionAsset")
        {
            Columns = GetAllColumnsForAAsset(asset);
        }


        private List<ColumnEntry> GetAllColumnsForAAsset(Asset asset)
        {
            List<ColumnEntry> columnEntries = new List<ColumnEntry>();

            // A null asset gives an empty column list rather than an exception.
            if(asset != null)
            {
                columnEntries.AddRange(GetBaseColumnsForAAsset(asset));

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
            if(asset != null)
            {
                columnEntries.Add(new ColumnEntry("AssetID", asset.ID));
                columnEntries.Add(new ColumnEntry("Title", asset.Title));
                columnEntries.Add(new ColumnEntry("Description", asset.Description));
                columnEntries.Add(new ColumnEntry("OrderNumber", asset.OrderNumber.ToString()));
                // The column is PublishingDate, but its value is LastPublishingDate as a
                // tick-count string; one second after DateTime.MinValue becomes 10000000.
                columnEntries.Add(new ColumnEntry("PublishingDate", asset.LastPublishingDate.Ticks.ToString()));
            }

            return columnEntries;          
        }

        private List<ColumnEntry> GetColumnsForAPublication(Asset asset)
        {
            List<ColumnEntry> columnEntries = new List<ColumnEntry>();

            PublicationAsset publicationAsset = asset as PublicationAsset;
            if(publicationAsset != null)
            {
                columnEntries.Add(new ColumnEntry("IsAImage", "0"));
                columnEntries.Add(new ColumnEntry("IsAPublication", "1"));
                columnEntries.Add(new ColumnEntry("PublicationNumber", publicationAsset.PublicationNumber));
                columnEntries.Add(new ColumnEntry("PublicationID", publicationAsset.PublicationID));
                columnEntries.Add(new ColumnEntry("IdentificationID", publicationAsset.IdentificationNumber));
                columnEntries.Add(new ColumnEntry("Language", publicationAsset.Language));
                // The column is spelled PublicationTyp here, unlike PublicationType in the Asset
                // table insert.
                columnEntries.Add(new ColumnEntry("PublicationTyp", publicationAsset.PublicationTyp));
            }

            return columnEntries;
        }

        private List<ColumnEntry> GetColumnsForAImage(Asset asset)
        {
            List<ColumnEntry> columnEntries = new List<ColumnEntry>();

            // Sets IsAImage to 1 and IsAPublication to 0, mirroring the publication branch, so
            // exactly one flag is 1 for a typed asset.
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
