using CALNORA.CatalogueVersion3.SQLite.Models.UpdaterDB;

namespace CALNORA.CatalogueVersion3.SQLite.SQLiteQueries.UpdaterDB.GeneralConfigurationTable
{
    /// <summary>
    /// Table and column names of General_Configuration
    /// </summary>
    public class TableInfo
    {
        #region GeneralConfigurationTable
        /// <summary>
        /// The Name of the Table
        /// </summary>
        public const string TableName = "General_Configuration";

        /// <summary>
        /// The id of the default Entry for the configuration
        /// </summary>
        public const int DefaultConfigurationEntryID = 1;

        /// <summary>
        /// The name of the id column
        /// </summary>
        public const string ColumnID = "ID";

        /// <summary>
        /// The name of the isOn column
        /// </summary>
        public const string ColumnIsOn = "isOn";

        /// <summary>
        /// The name of the isManually column
        /// </summary>
        public const string ColumnIsManually = "isManually";

        /// <summary>
        /// The name of the Foreign Key that represents the selected interval in the Intervals Table
        /// </summary>
        public const string ColumnIntervals_ID = "Intervals_ID";

        /// <summary>
        /// The name of the ColumnGeneralInterval
        /// </summary>
        public const string ColumnGeneral_Interval = "General_Interval";

        /// <summary>
        /// The name of the MajorVersion column
        /// </summary>
        public const string ColumnMajorVersion = "MajorVersion";

        /// <summary>
        /// The name of the MinorVersion column
        /// </summary>
        public const string ColumnMinorVersion = "MinorVersion";

        /// <summary>
        /// The name of the ColumnPatchVersion
        /// </summary>
        public const string ColumnPatchVersion = "PatchVersion";

        /// <summary>
        /// The name of the ColumnIsApplikationUpdateAvailable
        /// </summary>
        public const string ColumnIsApplikationUpdateAvailable = "isApplikationUpdateAvailable";

        /// <summary>
        /// The name of the ColumnLastApplikationUpdateTry
        /// </summary>
        public const string ColumnLastApplikationUpdateTry = "LastApplikationUpdateTry";

        /// <summary>
        /// The name of the ColumnLastFailedApplikationUpdateTry
        /// </summary>
        public const string ColumnLastFailedApplikationUpdateTry = "LastFailedApplikationUpdateTry";
        #endregion
    }
}
