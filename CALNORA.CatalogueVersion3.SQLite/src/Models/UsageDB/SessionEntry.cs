/*
 * Describes one session: a row ID, the session's string ID, the client ID as a string, a Version
 * string, and start and end times. The string SessionID is the same type the interaction entries
 * use for their own SessionID. Version is free text here, unlike the CatalogueVersion objects in
 * PersistentUsageEntry and General and the three ints in VersionEntry.
 */
using System;

namespace CALNORA.CatalogueVersion3.SQLite.Models.UsageDB
{
    public class SessionEntry
    {
        private int _id;
        private string _sessionId;
        private string _clientid;
        private string _version;
        private DateTime _sessionstart;
        private DateTime _sessionend;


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
        public string SessionID
        {
            get
            {
                return _sessionId;
            }

            set
            {
                _sessionId = value;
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
        public string Version
        {
            get
            {
                return _version;
            }

            set
            {
                _version = value;
            }
        }
        public DateTime SessionStart
        {
            get
            {
                return _sessionstart;
            }

            set
            {
                _sessionstart = value;
            }
        }
        /// <summary>
        /// Unset, SessionEnd reads as DateTime.MinValue, which is earlier than any real start time.
        /// Subtracting SessionStart from it for a session with no end set gives a negative
        /// TimeSpan.
        /// </summary>
        public DateTime SessionEnd
        {
            get
            {
                return _sessionend;
            }

            set
            {
                _sessionend = value;
            }
        }
        public SessionEntry()
        {

        }

    }
}
