/*
 * Builds a parameterised SQLite INSERT statement for one table from a list of column/value pairs
 * and is subclassed once per table. The constructors fix the table name and the column list.
 * Reading QueryString calls createQuery, which formats the prefix, the table name, a
 * comma-separated list of column names and a matching list of parameter names. Building the value
 * list also adds one SQLiteParameter per column to the inherited Parameters list, so each read of
 * QueryString appends another set.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace CALNORA.CatalogueVersion3.SQLite.SQLiteQueries
{
    /// <summary>
    /// Class for a basic Insert Query
    /// </summary>
    public abstract class InsertQuery : Query
    {
        private const string InsertQueryPrefix = "INSERT INTO";
        private string _tableName;
        private List<ColumnEntry> columns;

        #region Attributes
        protected string TableName { get { return _tableName; } set { _tableName = value; } }
        protected List<ColumnEntry> Columns
        {
            get
            {
                return columns;
            }
            set
            {
                columns = value;
            }
        }

        /// <summary>
        /// Recomputed on every access, and reading it has no side effects, unlike ColumnValueList.
        /// </summary>
        private StringBuilder ColumnHeaderList
        {
            get
            {
                return GetColumnHeaderList();
            }
        }
        /// <summary>
        /// Each access adds parameters to Parameters, so createQuery reads it only once.
        /// </summary>
        private StringBuilder ColumnValueList
        {
            get
            {
                return GetColumnValueListAndAddBaseParameters();
            }
        }

        public override string QueryString
        {
            get
            {
                return createQuery();
            }
        }
        #endregion
        #region Constructor
        /// <summary>
        /// Constructor of the InsertQuery class
        /// </summary>
        public InsertQuery(string tableName)
            :
            base(InsertQueryPrefix)
        {
            Initialize(tableName, new List<ColumnEntry>());
        }
        /// <summary>
        /// Constructor with the possiblity of adding columns
        /// </summary>
        public InsertQuery(string tableName, List<ColumnEntry> columns) : base(InsertQueryPrefix)
        {
            // The given list is stored as it is, so later changes made by the caller show up in
            // the query. A null list gives an empty query string.
            Initialize(tableName, columns);
        }

        private void Initialize(string tableName, List<ColumnEntry> columns)
        {
            if (tableName != null && tableName.Length > 0)
            {
                TableName = tableName;
            }
            else
            {
                TableName = string.Empty;
            }
            Columns = columns;
        }
        #endregion

        #region private Methods
        /// <summary>
        /// Creation of the list of value parameters
        /// </summary>
        private StringBuilder GetColumnValueListAndAddBaseParameters()
        {
            StringBuilder returnStringBuilder = new StringBuilder();
            if (Columns != null && Columns.Count > 0)
            {
                ColumnEntry entry = Columns.LastOrDefault();
                foreach (ColumnEntry column in Columns)
                {
                    // Parameter names are the column names with "@" in front. They are written in
                    // the same order as GetColumnHeaderList writes the columns, so the nth name
                    // lines up with the nth column.
                    string parameterName = string.Format("@{0}", column.HeaderName);
                    returnStringBuilder.Append(parameterName);

                    // A reference comparison with the last entry decides where ", " is written.
                    if (column != entry)
                    { returnStringBuilder.Append(", "); }

                    AddAParameter(parameterName, column.Value);
                }
            }
            return returnStringBuilder;
        }

        /// <summary>
        /// Creates list of column names in form [column, column, ..., column]
        /// </summary>
        private StringBuilder GetColumnHeaderList()
        {
            StringBuilder returnStringBuilder = new StringBuilder();
            if (Columns != null && Columns.Count > 0)
            {
                ColumnEntry entry = Columns.LastOrDefault();
                foreach (ColumnEntry column in Columns)
                {
                    returnStringBuilder.Append(column.HeaderName);
                    
                    if (column != entry)
                    { returnStringBuilder.Append(", "); }
                }
            }
            return returnStringBuilder;
        }

        protected virtual string createQuery()
        {
            if (TableName != string.Empty && Columns != null && Columns.Count > 0)
            {
                return string.Format("{0} {1} ({2}) VALUES({3})", QueryPrefix, TableName, ColumnHeaderList, ColumnValueList);
            }
            return string.Empty;
        }
        #endregion
    }
}
