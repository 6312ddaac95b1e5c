using System;
using System.Data.SQLite;

namespace CALNORA.CatalogueVersion3.SQLite.SQLiteQueries
{
    /// <summary>
    /// Defines a column in form [ColumnHeader, Value]
    /// Used for Insert, Update and Delete
    /// </summary>
    public sealed class ColumnEntry
    {
        #region Attributes
        string _headerName;
        string _value;
        /// <summary>
        /// Header name / Column name of the resp. column
        /// </summary>
        public string HeaderName { get { return _headerName; } set { _headerName = value; } }
        /// <summary>
        /// Value of the resp. column
        /// </summary>
        public string Value { get { return _value; } set { _value = value; } }
        #endregion
        #region Constructor

        /// <summary>
        /// Constructor that receives header name and value
        /// </summary>
        public ColumnEntry(string columnHeader, string value)
        {
            HeaderName = columnHeader;
            Value = value;
        }

        /// <summary>
        /// Constructor that receives header name and value
        /// </summary>
        public ColumnEntry(string columnHeader, Boolean value)
        {
            HeaderName = columnHeader;

            var valueAsString = "0";

            if (value)
            {
                valueAsString = "1";
            }

            
            Value = valueAsString;
        }

        /// <summary>
        /// A DateTime is stored as its Ticks count, a whole number of 100 ns units since
        /// 0001-01-01, and time zone information is dropped.
        /// </summary>
        public ColumnEntry(string columnHeader, DateTime value)
        {
            HeaderName = columnHeader;
            Value = value.Ticks.ToString();
        }

        public ColumnEntry(string columnHeader, int value)
        {
            HeaderName = columnHeader;
            // The text comes from ToString with the current culture.
            Value = value.ToString();
        }

        public ColumnEntry(string columnHeader, long value)
        {
            HeaderName = columnHeader;
            Value = value.ToString();
        }
        #endregion

        #region Methods
        /// <summary>
        /// Creating a C#-represenation of an entry (for debugging)
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0} {1}", HeaderName, Value);
        }
        #endregion
    }
}
