namespace CALNORA.CatalogueVersion3.SQLite.SQLiteQueries
{
    /// <summary>
    /// Vacuum the entire database.
    /// The VACUUM command works by copying the contents of the database into a temporary database file and
    /// then overwriting the original with the contents of the temporary file.
    /// </summary>
    public class VacuumQuery : Query
    {
        /// <summary>
        /// VACUUM adds no parameters, so Parameters stays empty.
        /// </summary>
        private const string VaccumQueryPrefix = "VACUUM";

        public override string QueryString
        {
            get
            {
                // Returns the prefix as it is; there is no table or other argument.
                return QueryPrefix;
            }
        }

        /// <summary>
        /// Constructor of the VacuumQuery class
        /// </summary>
        public VacuumQuery()
            :
            base(VaccumQueryPrefix)
        { }

    }
}
