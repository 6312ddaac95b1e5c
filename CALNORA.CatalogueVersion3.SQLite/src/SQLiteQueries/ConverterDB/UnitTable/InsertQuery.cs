using System.Collections.Generic;
using System.Globalization;
using CALNORA.CatalogueVersion3.Converter;
using CALNORA.CatalogueVersion3.SQLite.Models.UsageDB;

namespace CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.ConverterDB.UnitTable
{
    /// <summary>
    /// A convinience class that inherits InsertQuery which specifies insert statement for the Unit table
    /// </summary>
    public class InsertQuery : SQLiteQueries.InsertQuery
    {
        /// <summary>
        /// Instantiates object.
        /// </summary>
        /// <param name="unit">The unit to add.</param>
        /// <param name="topicID">The ID of the topic the unit belongs to.</param>
        public InsertQuery(Unit unit, string topicID)
            : base("Unit")
        {
            // A null unit gives an empty column list.
            Columns = GetAllColumnsForAUnit(unit, topicID);
        }

        #region Private methods

        /// <summary>
        /// Converts the unit instance into an SQL column string.
        /// </summary>
        /// <param name="unit">The unit to add or overwrite.</param>
        /// <param name="topicID">The ID of the topic the unit belongs to.</param>
        /// <returns>List of SQL statements.</returns>
        private List<ColumnEntry> GetAllColumnsForAUnit(Unit unit, string topicID)
        {
            List<ColumnEntry> columnNames = new List<ColumnEntry>();

            if (unit != null)
            {
                // The inner method checks for null again, so the outer check is not the only
                // guard.
                columnNames.AddRange(GetBaseColumnsForAUnit(unit, topicID));
            }

            return columnNames;
        }

        private List<ColumnEntry> GetBaseColumnsForAUnit(Unit unit, string topicID)
        {
            List<ColumnEntry> columnNames = new List<ColumnEntry>();

            if (unit != null)
            {
                columnNames.Add(new ColumnEntry("UnitID", unit.ID));
                // The topic ID comes from the caller, not from the unit.
                columnNames.Add(new ColumnEntry("fkTopicID", topicID));
                columnNames.Add(new ColumnEntry("Name", unit.Name));
                columnNames.Add(new ColumnEntry("Gauge", unit.Gauge));
                // Invariant culture keeps a dot decimal, e.g. 0.001 stays "0.001" instead of
                // "0,001".
                columnNames.Add(new ColumnEntry("ConversionValue", unit.ConversionValue.ToString(CultureInfo.InvariantCulture)));
                // Order is stored in the Arrange column.
                columnNames.Add(new ColumnEntry("Arrange", unit.Order.ToString()));
                // Flags are stored as "1" or "0".
                columnNames.Add(new ColumnEntry("IsModified", ConvertBoolToDatabaseValue(unit.IsModified)));
                columnNames.Add(new ColumnEntry("IsNameModified", ConvertBoolToDatabaseValue(unit.IsNameModified)));
                columnNames.Add(new ColumnEntry("MasterToUnitFormula", unit.MastertoUnitformula));
                columnNames.Add(new ColumnEntry("UnitToMasterFormula", unit.UnitToMasterFormula));
                columnNames.Add(new ColumnEntry("IsVisible", ConvertBoolToDatabaseValue(unit.IsVisible)));
                columnNames.Add(new ColumnEntry("IsMaster", ConvertBoolToDatabaseValue(unit.IsMaster)));
            }

            return columnNames;
        }

        /// <summary>
        /// Maps true to "1" and false to "0".
        /// </summary>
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
