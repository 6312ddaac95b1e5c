/*
 * Records one publication language for a client: a row ID, the client and language IDs as strings,
 * a TimeStamp and an IsRemoved flag. The empty constructor sets nothing, so TimeStamp reads as
 * DateTime.MinValue and IsRemoved as false until assigned. This is separate from PersonalDB's
 * PublicationLanguageDatabaseEntry, which pairs an int configuration ID with a culture name.
 */
using System;

namespace CALNORA.CatalogueVersion3.SQLite.Models.UsageDB
{
    public class PublicationLanguageEntry
    {
        private int _id;
        private string _clientid;
        private string _languageid;
        private DateTime _timeStamp;
        private bool _isRemoved;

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
        public DateTime TimeStamp
        {
            get
            {
                return _timeStamp;
            }

            set
            {
                _timeStamp = value;
            }
        }
        public bool IsRemoved
        {
            get
            {
                return _isRemoved;
            }

            set
            {
                _isRemoved = value;
            }
        }
        public PublicationLanguageEntry()
        {

        }

    }
}
