/*
 * Pairs a migration table name with an int migration number through plain get/set properties.
 * Nothing here compares or orders the numbers, and a new instance has a null name and number 0.
 */
namespace CALNORA.CatalogueVersion3.SQLite.Models.UsageDB
{
    public class MigrationInfoEntry
    {
        private string _migrationTableName;
        private int _migrationNumber;
        
        public string MigrationTableName
        {
            get
            {
                return _migrationTableName;
            }

            set
            {
                _migrationTableName = value;
            }
        }
        
        public int MigrationNumber
        {
            get
            {
                return _migrationNumber;
            }

            set
            {
                _migrationNumber = value;
            }
        }
        
        public MigrationInfoEntry()
        {
        }

    }
}
