using System;
using System.Collections.Generic;
using CALNORA.CatalogueVersion3.Assets;
using CALNORA.CatalogueVersion3.SQLite.Models.UsageDB;

namespace CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.AssetDB.CollectionTable
{
    /// <summary>
    /// A convinience class that inherits InsertQuery which specifies insert statement for the Collection table
    /// </summary>
    public class InsertQuery : SQLiteQueries.InsertQuery
    {
        /// <summary>
        /// Instantiates object.
        /// </summary>
        /// <param name="collection">The collection to add.</param>
        public InsertQuery(Collection collection)
            : base("Collection")
        {
            // A null collection gives an empty column list.
            Columns = GetAllColumnsForACollection(collection);
        }

        #region Private methods

        /// <summary>
        /// Converts the collection instance into an SQL column string.
        /// </summary>
        /// <param name="collection">The collection to add or overwrite.</param>
        /// <returns>List of SQL statements.</returns>
        private List<ColumnEntry> GetAllColumnsForACollection(Collection collection)
        {
            List<ColumnEntry> columnNames = new List<ColumnEntry>();

            if (collection != null)
            {                
                columnNames.AddRange(GetColumnsForACollection(collection));
            }

            return columnNames;
        }

        private List<ColumnEntry> GetColumnsForACollection(Collection collection)
        {
            List<ColumnEntry> columnNames = new List<ColumnEntry>();

            if (collection != null)
            {
                columnNames.Add(new ColumnEntry("CollectionID", collection.ID));
                columnNames.Add(new ColumnEntry("Name", collection.Name));
                columnNames.Add(new ColumnEntry("Description", collection.Description));
                // Dates are stored as tick counts.
                columnNames.Add(new ColumnEntry("CreationDate", collection.CreationDate.Ticks.ToString()));
                // LastUpdateDate is the local time of building the query, not a value from the
                // collection.
                columnNames.Add(new ColumnEntry("LastUpdateDate", DateTime.Now.Ticks.ToString()));
                columnNames.Add(new ColumnEntry("Language", collection.Language));
                // Type is stored by its ToString form.
                columnNames.Add(new ColumnEntry("Type", collection.Type.ToString()));

            }

            return columnNames;
        }      
      
        #endregion //Private methods
    }
}
