/*
 * Builds a parameterised SQLite DELETE statement for one table and is subclassed once per table.
 * The constructor fixes the table name and starts an empty condition list, and AddWhereCondition
 * appends equality conditions to it. Reading QueryString calls GetQuery, which puts "DELETE FROM
 * table" in front of an AND-joined WHERE clause. While building that clause it adds one
 * SQLiteParameter per condition to the inherited Parameters list. Nothing here clears that list,
 * so every read of QueryString appends the same parameters again.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace CALNORA.CatalogueVersion3.SQLite.SQLiteQueries
{
    /// <summary>
    /// Class for creating a proper DELETE query
    /// WHERE conditions are string-based only atm
    /// </summary>
    public abstract class DeleteQuery : Query
    {
        private const string DeleteQueryPrefix = "DELETE FROM";
        private string _tableName;
        private List<WhereCondition> _whereConditions;

        #region Attributes
        protected string TableName
        {
            get { return _tableName; }
            set { _tableName = value; }
        }
        protected List<WhereCondition> WhereConditions { get { return _whereConditions; } set { _whereConditions = value; } }

        /// <summary>
        /// Rebuilt on every read, so a condition added after an earlier read appears in the next
        /// result.
        /// </summary>
        public override string QueryString
        {
            get
            {
                return GetQuery();
            }
        }
        #endregion
        #region Constructor
        /// <summary>
        /// Constructor of the DeleteQuery class
        /// </summary>
        public DeleteQuery(string tableName)
            : base(DeleteQueryPrefix)
        {
            // A null or empty name becomes string.Empty, and GetQuery then returns an empty
            // string.
            if (tableName != null && tableName.Length > 0)
            {
                TableName = tableName;
            }
            else
            {
                TableName = string.Empty;
            }
            WhereConditions = new List<WhereCondition>();
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Creation of the Query string
        /// </summary>
        private string GetQuery()
        {
            string returnQueryString = string.Empty;

            // Without a table name nothing is built, so no parameters are added either.
            if (TableName != null && TableName != string.Empty)
            {
                StringBuilder builder = GetBaseQuery();
                builder.Append(GetWhereQueryAndAddBaseParameters());

                returnQueryString = builder.ToString();
            }
            return returnQueryString;
        }
        /// <summary>
        /// Creates "DELETE FROM table" string
        /// </summary>
        private StringBuilder GetBaseQuery()
        {
            StringBuilder returnStringBuilder = new StringBuilder();
            if (QueryPrefix != null)
            {
                returnStringBuilder.Append(QueryPrefix);
                if (TableName != string.Empty)
                {
                    returnStringBuilder.Append(" ");
                    returnStringBuilder.Append(TableName);
                }
            }
            return returnStringBuilder;
        }

        private StringBuilder GetWhereQueryAndAddBaseParameters()
        {
            StringBuilder returnStringBuilder = new StringBuilder();
            if (WhereConditions != null && WhereConditions.Count > 0)
            {
                returnStringBuilder.Append(" WHERE ");
                WhereCondition lastWhereCondition = WhereConditions.LastOrDefault();
                foreach (WhereCondition condition in WhereConditions)
                {
                    // The parameter name is the column name with "@" in front, so two conditions
                    // on the same column produce two parameters with the same name.
                    string parameterName = string.Format("@{0}", condition.ColumnName);
                    returnStringBuilder.Append(string.Format("{0} = {1}", condition.ColumnName, parameterName));
                    // This is a reference comparison: " AND " is left out only after the instance
                    // that is last in the list.
                    if (condition != lastWhereCondition)
                    {
                        returnStringBuilder.Append(" AND ");
                    }

                    AddAParameter(parameterName, condition.Value);
                }
            }
            return returnStringBuilder;
        }
        #endregion
        #region Public Methods
        /// <summary>
        /// Method for adding a Where Condition to the query
        /// </summary>
        public void AddWhereCondition(WhereCondition condition)
        {
            WhereConditions.Add(condition);
        }
        #endregion
    }
}
