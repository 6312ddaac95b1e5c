/*
 * Describes one language with an int LanguageID plus short and full names held as strings. The
 * properties are unchecked get/set pairs, and a new instance has LanguageID 0 and both names null.
 * Its int LanguageID differs from the string LanguageID used in ClientLanguageEntry and
 * PublicationLanguageEntry.
 */
namespace CALNORA.CatalogueVersion3.SQLite.Models.UsageDB
{
    public class LanguageEntry
    {
        private int _languageid;
        private string _lang_short;
        private string _lang_full;
        
        public int LanguageID
        {
            get
            {
                return _languageid;
            }

            set
            {
                _languageid = value;
            }
        }
        
        public string LangShort
        {
            get
            {
                return _lang_short;
            }

            set
            {
                _lang_short = value;
            }
        }
        
        public string LangFull
        {
            get
            {
                return _lang_full;
            }

            set
            {
                _lang_full = value;
            }
        }

        public LanguageEntry()
        {

        }
    }
}
