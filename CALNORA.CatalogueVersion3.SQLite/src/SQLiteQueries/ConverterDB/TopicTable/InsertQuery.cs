using System.Collections.Generic;
using CALNORA.CatalogueVersion3.Converter;
using CALNORA.CatalogueVersion3.SQLite.Models.UsageDB;

namespace CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.ConverterDB.TopicTable
{
    /// <summary>
    /// A convinience class that inherits InsertQuery which specifies insert statement for the Topic table
    /// </summary>
    public class InsertQuery : SQLiteQueries.InsertQuery
    {
        /// <summary>
        /// Instantiates object.
        /// </summary>
        /// <param name="topic">The topic to add.</param>
        public InsertQuery(Topic topic)
            : base("Topic")
        {
            // A null topic gives an empty column list.
            Columns = GetAllColumnsForATopic(topic);
        }

        #region Private methods

        /// <summary>
        /// Converts the topic instance into an SQL column string.
        /// </summary>
        /// <param name="topic">The topic to add or overwrite.</param>
        /// <returns>List of SQL statements.</returns>
        private List<ColumnEntry> GetAllColumnsForATopic(Topic topic)
        {
            List<ColumnEntry> columnNames = new List<ColumnEntry>();

            if (topic != null)
            {
                columnNames.AddRange(GetBaseColumnsForATopic(topic));
            }

            return columnNames;
        }

        private List<ColumnEntry> GetBaseColumnsForATopic(Topic topic)
        {
            List<ColumnEntry> columnNames = new List<ColumnEntry>();

            if (topic != null)
            {
                // The topic ID is inserted explicitly, so duplicates can collide.
                columnNames.Add(new ColumnEntry("TopicID", topic.ID));
                columnNames.Add(new ColumnEntry("Name", topic.Name));
                // DecimalPlaces uses current-culture ToString.
                columnNames.Add(new ColumnEntry("DecimalPlaces", topic.DecimaPlaces.ToString()));
                // Flags are stored as "1" or "0".
                columnNames.Add(new ColumnEntry("IsModified", ConvertBoolToDatabaseValue(topic.IsModified)));
                columnNames.Add(new ColumnEntry("IsNameModified", ConvertBoolToDatabaseValue(topic.IsNameModified)));
                // Order is stored as Arrange.
                columnNames.Add(new ColumnEntry("Arrange", topic.Order.ToString()));
            }

            return columnNames;
        }

        private string ConvertBoolToDatabaseValue(bool sourceValue)
        {
            string returnValue = "0";

            if (sourceValue)
                returnValue = "1";

            return returnValue;
        }

        #endregion //Private methods
    }
}
