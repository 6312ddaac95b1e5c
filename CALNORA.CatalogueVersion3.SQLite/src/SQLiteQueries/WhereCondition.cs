/*
 * Holds one column-equals-value condition, which the DELETE and UPDATE builders turn into "column
 * = @parameter" with the value bound separately.
 */
namespace CALNORA.CatalogueVersion3.SQLite.SQLiteQueries
{
    public class WhereCondition
    {
        #region Attributes
        string _columnName;
        string _value;
        public string ColumnName { get { return _columnName; } set { _columnName = value; } }
        /// <summary>
        /// A null value is bound as NULL, and "column = NULL" matches no row in SQLite.
        /// </summary>
        public string Value { get { return _value; } set { _value = value; } }

        /// <summary>
        /// True for a null or empty column name. The builders append conditions without checking
        /// it.
        /// </summary>
        public bool IsEmpty { get { return ColumnName == null || ColumnName == string.Empty || ColumnName.Length == 0; } }
        #endregion
        #region Constructor
        public WhereCondition(string columnName, string value)
        {
            ColumnName = columnName;
            Value = value;
        }
        #endregion
        #region Methods
        /// <summary>
        /// Creating a C#-represenation of the condition (for debugging)
        /// </summary>
        public override string ToString()
        {
            // Quotes the value for display only; the SQL text never contains it.
            return string.Format("{0} = '{1}'", ColumnName, Value);
        }
        #endregion
    }
}
