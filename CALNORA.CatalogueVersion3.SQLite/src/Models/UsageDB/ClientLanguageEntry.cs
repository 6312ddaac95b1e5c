/*
 * Records one language selection for a client: a row ID, the client and language IDs as strings,
 * and a DateTime in Selected. The empty constructor sets nothing, so Selected reads as
 * DateTime.MinValue until assigned.
 */
using System;

namespace CALNORA.CatalogueVersion3.SQLite.Models.UsageDB
{
    public class ClientLanguageEntry
    {
        private int _id;
        private string _clientid;
        private string _languageid;
        private DateTime _selected;

        public int ID
        {
            get
            {
                return _id;
            }

            set
            {
                _id = value;
            }
        }
        public string ClientID
        {
            get
            {
                return _clientid;
            }

            set
            {
                _clientid = value;
            }
        }
        /// <summary>
        /// A string here, whereas LanguageEntry.LanguageID is an int, so matching the two requires
        /// a conversion.
        /// </summary>
        public string LanguageID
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
        public DateTime Selected
        {
            get
            {
                return _selected;
            }

            set
            {
                _selected = value;
            }
        }

        public ClientLanguageEntry()
        {

        }

    }
}
