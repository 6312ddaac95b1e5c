/*
 * Holds the Unit table name and its column names. These include fkTopicID, two formula columns
 * between a unit and the master, and the same modification flags and Arrange column as the Topic
 * table.
 */
namespace CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.ConverterDB.UnitTable
{
    public static class TableInfo
    {
        #region TableName
        public const string TableName = "Unit";
        #endregion

        #region Colums
        public const string ColumnUnitID = "UnitID";
        public const string ColumnfkTopicID = "fkTopicID";
        public const string ColumnName = "Name";
        public const string ColumnGauge = "Gauge";
        public const string ColumnConversionValue = "ConversionValue";
        public const string ColumnValueObject = "ValueObject";
        public const string ColumnIsMaster = "IsMaster";
        public const string ColumnIsModified = "IsModified";
        public const string ColumnIsNameModified = "IsNameModified";
        public const string ColumnIsVisible = "IsVisible";
        public const string ColumnMasterToUnitFormula = "MasterToUnitFormula";
        public const string ColumnUnitToMasterFormula = "UnitToMasterFormula";
        public const string ColumnArrange = "Arrange";
        #endregion
    }
}
