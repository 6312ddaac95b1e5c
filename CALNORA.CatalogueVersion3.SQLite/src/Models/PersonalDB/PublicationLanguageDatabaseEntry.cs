/*
 * Pairs an int configuration ID with a culture name. The two-argument constructor takes both
 * values. The one-argument constructor takes only the culture name and fills ConfigurationID from
 * the config table's DefaultConfigurationEntryID, so callers that do not care about configurations
 * still get a consistent ID.
 */
namespace CALNORA.CatalogueVersion3.SQLite.Models.PersonalDB
{
    public class PublicationLanguageDatabaseEntry
    {
        private int _configurationID;
        private string _cultureName;

        public int ConfigurationID
        {
            get
            {
                return _configurationID;
            }

            set
            {
                _configurationID = value;
            }
        }
        public string CultureName
        {
            get
            {
                return _cultureName;
            }

            set
            {
                _cultureName = value;
            }
        }

        public PublicationLanguageDatabaseEntry(int configurationID, string cultureName)
        {
            ConfigurationID = configurationID;
            CultureName = cultureName;
        }

        public PublicationLanguageDatabaseEntry(string cultureName)
        {
            ConfigurationID = SQLiteQueries.PersonalDB.ConfigTable.TableInfo.DefaultConfigurationEntryID;
            CultureName = cultureName;
        }

        /// <summary>
        /// Returns only the culture name, so any code that formats this object as text shows that
        /// name alone, with no configuration ID.
        /// </summary>
        public override string ToString()
        {
            return CultureName;
        }
    }
}
