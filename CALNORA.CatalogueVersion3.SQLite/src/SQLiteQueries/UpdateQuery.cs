/*
 * Builds a parameterised SQLite UPDATE statement for one table and is subclassed once per table.
 * The constructors fix the table name, the columns to set and the WHERE conditions. AddUpdateEntry
 * and AddWhereCondition append to those lists and ignore null. Reading QueryString calls GetQuery,
 * which joins "UPDATE table", a SET clause and an optional AND-joined WHERE clause. While building
 * them it adds one SQLiteParameter per column and per condition to the inherited Parameters list.
 * That list is not cleared here, so every read of QueryString appends another full set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace CALNORA.CatalogueVersion3.SQLite.SQLiteQueries
{
    public abstract class UpdateQuery : Query
    {
        private const string UpdateQueryPrefix = "UPDATE";
        private string _tableName;
        private List<ColumnEntry> columns;
        private List<WhereCondition> _whereConditions;

        #region Attributes
        /// <summary>
        /// Rebuilt on every read, so each read adds its parameters again.
        /// </summary>
        public override string QueryString
        {
            get
            {
                return GetQuery();
            }
        }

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

        protected List<WhereCondition> WhereConditions { get { return _whereConditions; } set { _whereConditions = value; } }
        #endregion
        #region Constructor
        /// <summary>
        /// Constructor of the UpdateQuery class
        /// </summary>
        public UpdateQuery(string tableName)
            :
            base(UpdateQueryPrefix)
        {
            Initialize(tableName, new List<ColumnEntry>(), new List<WhereCondition>());
        }
        /// <summary>
        /// Constructor with the possiblity of adding columns
        /// </summary>
        public UpdateQuery(string tableName, List<ColumnEntry> columns)
            :
            base(UpdateQueryPrefix)
        {
            Initialize(tableName, columns, new List<WhereCondition>());
        }

        /// <summary>
        /// Constructor with the possiblity of adding columns and where Conditions
        /// </summary>
        public UpdateQuery(string tableName, List<ColumnEntry> columns, List<WhereCondition> conditions)
            :
            base(UpdateQueryPrefix)
        {
            // The given lists are stored by reference, not copied, so later changes made by the
            // caller show up in the query.
            Initialize(tableName, columns, conditions);
        }

        private void Initialize(string tableName, List<ColumnEntry> columns, List<WhereCondition> conditions)
        {
            // A null or empty table name becomes string.Empty, and GetQuery then returns an empty
            // string.
            if (tableName != null && tableName.Length > 0)
            {
                TableName = tableName;
            }
            else
            {
                TableName = string.Empty;
            }
            Columns = columns;
            WhereConditions = conditions;
        }
        #endregion

        #region private Methods
        /// <summary>
        /// Creation of the Update Query String
        /// Combine all different substrings to final query
        /// </summary>
        protected virtual string GetQuery()
        {
            string returnQueryString = string.Empty;

            // Without columns there is no SET clause, so the whole statement is empty even when
            // WHERE conditions exist. Without WHERE conditions the statement updates every row.
            if (TableName != string.Empty && Columns != null && Columns.Count > 0)
            {
                // SET parameters are added before WHERE parameters, so Parameters holds them in
                // that order.
                StringBuilder builder = GetBaseQuery();
                builder.Append(string.Format(" {0} {1}", "SET", GetColumnUpdateQueryAndAddBaseParameters()));
                builder.Append(GetWhereQueryAndAddBaseParameters());

                returnQueryString = builder.ToString();
            }
            return returnQueryString;
        }
        /// <summary>
        /// Creates "UPDATE table" string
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

        /// <summary>
        /// Creates columns of query string for updating the specified columns with the specified values
        /// Additionally add this one to the BaseParameters of the Query.
        /// </summary>
        private StringBuilder GetColumnUpdateQueryAndAddBaseParameters()
        {
            StringBuilder returnStringBuilder = new StringBuilder();
            if (Columns != null && Columns.Count > 0)
            {
                ColumnEntry entry = Columns.LastOrDefault();
                foreach (ColumnEntry column in Columns)
                {
                    string localColumnName = column.HeaderName;

                    // A qualified name such as "Update_Solr.lastTry" is cut to "lastTry". With
                    // more than one dot, as in "a.b.c", only the second part "b" is kept.
                    if (localColumnName.Contains(@"."))
                    {
                        localColumnName = localColumnName.Split(new char[] { '.' })[1];
                    }

                    // The "@Column" prefix keeps SET parameters apart from the "@Where" ones. A
                    // column that is both set and filtered on, such as ID, gets @ColumnID and
                    // @WhereID instead of one clashing name.
                    string parameterName = string.Format("@Column{0}", localColumnName);
                    // Example: the entries (isAutoUpdating, "1") and (lastTry, "42") give
                    // "isAutoUpdating = @ColumnisAutoUpdating, lastTry = @ColumnlastTry" and bind
                    // "1" and "42".
                    returnStringBuilder.Append(string.Format("{0} = {1}", localColumnName, parameterName));

                    if (column != entry)
                    { returnStringBuilder.Append(", "); }

                    AddAParameter(parameterName, column.Value); 
                }
            }
            return returnStringBuilder;
        }


        /// <summary>
        /// Creates WHERE part of query string
        /// Parameters are added to Parameters
        /// </summary>
        private StringBuilder GetWhereQueryAndAddBaseParameters()
        {
            StringBuilder returnStringBuilder = new StringBuilder();
            if (WhereConditions != null && WhereConditions.Count > 0)
            {
                #region Added where statement
                returnStringBuilder.Append(" WHERE ");
                #endregion
                #region create string of where conditions joined by AND

                WhereCondition lastWhereCondition = WhereConditions.LastOrDefault();
                foreach (WhereCondition condition in WhereConditions)
                {
                    // Unlike the SET names, WHERE column names are used as given, dots included.
                    string parameterName = string.Format("@Where{0}", condition.ColumnName);
                    returnStringBuilder.Append(string.Format("{0} = {1}", condition.ColumnName, parameterName));
                    // A reference comparison with the last condition decides where " AND " is
                    // written.
                    if (condition != lastWhereCondition)
                    {
                        returnStringBuilder.Append(" AND ");
                    }

                    AddAParameter(parameterName, condition.Value);
                }
                #endregion
            }
            return returnStringBuilder;
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Adds a condition to the WHERE statement of the UPDATE query
        /// </summary>
        public void AddWhereCondition(WhereCondition condition)
        {
            // Null is ignored, so it never reaches the loop that reads ColumnName.
            if (condition != null)
            {
                WhereConditions.Add(condition);
            }
        }

        /// <summary>
        /// Column value that needs to be updated
        /// </summary>
        public void AddUpdateEntry(ColumnEntry updateEntry)
        {
            // Null is ignored here, as in AddWhereCondition.
            if (updateEntry != null)
            {
                Columns.Add(updateEntry);
            }
        }
        #endregion
    }
}
