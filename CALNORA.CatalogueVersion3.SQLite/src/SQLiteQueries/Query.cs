using System;
using System.Collections.Generic;
using System.Data.SQLite;

namespace CALNORA.CatalogueVersion3.SQLite.SQLiteQueries
{
    /// <summary>
    /// Base class of all queries
    /// </summary>
    public abstract class Query
    {
        #region Attributes
        private string _queryPrefix;
        /// <summary>
        /// Subclasses add to this list while the query text is built, so it only fills once
        /// QueryString has been read.
        /// </summary>
        private List<SQLiteParameter> _parameters;
        
        /// <summary>
        /// Represents the real query which will be send to the database.
        /// </summary>
        public abstract string QueryString{get;}

        /// <summary>
        /// Contains the prefix of the query which is mandatory and shouldnt be
        /// changed during the life-span of such an object.
        /// </summary>
        protected string QueryPrefix { get { return _queryPrefix; } private set { _queryPrefix = value; } }

        /// <summary>
        /// Contains a list of parameters.
        /// These parameters will be added to the Query string before sending the
        /// actual query to the database.
        /// </summary>
        public List<SQLiteParameter> Parameters { get { return _parameters; } set { _parameters = value; } }

        #endregion
        #region Constructor

        /// <summary>
        /// Contructor of the Query class.
        /// Only the prefix is a constructor parameter, since it shouldnt be changed
        /// during the life-span of the object instance.
        /// </summary>
        public Query(string queryPrefix)
        {
            QueryPrefix = queryPrefix;
            // The list starts empty. Parameters is publicly settable, so a caller may replace it.
            Parameters = new List<SQLiteParameter>();            
        }
        #endregion

        /// <summary>
        /// Adds a parameter with a name and a value
        /// </summary>
        protected void AddAParameter(string parameterName, string parameterValue)
        {
            // A pair with a null name is skipped. A null value is bound as NULL, because the SQL
            // text names every parameter.
            if (parameterName != null)
            {
                // The value is always bound as a string, whatever the type of the column.
                SQLiteParameter param = new SQLiteParameter(parameterName, (object)parameterValue ?? DBNull.Value);
                Parameters.Add(param);
            }
        }
    }
}
