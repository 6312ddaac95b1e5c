/*
 * Plain holder for one interval record: an ID passed to the constructor, a day count and a
 * translation key, each stored and returned exactly as assigned, with no checks.
 */
namespace CALNORA.CatalogueVersion3.SQLite.Models.UpdaterDB
{
    public class IntervalsDatabaseEntry
    {
        #region Fields

        private string _iD;

        private int _intervalInDays;

        private string _translationKey;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Only the ID is set here; IntervalInDays stays 0 and TranslationKey stays null until a
        /// caller assigns them.
        /// </summary>
        public IntervalsDatabaseEntry(string id)
        {
            ID = id;
        }

        #endregion Constructors

        #region Properties

        public string ID
        {
            get { return _iD; }
            set
            {
                _iD = value;
            }
        }

        /// <summary>
        /// Any int is stored unchanged, including zero or negative values.
        /// </summary>
        public int IntervalInDays
        {
            get { return _intervalInDays; }
            set
            {
                _intervalInDays = value;
            }
        }

        public string TranslationKey
        {
            get { return _translationKey; }
            set
            {
                _translationKey = value;
            }
        }

        #endregion Properties
    }
}
