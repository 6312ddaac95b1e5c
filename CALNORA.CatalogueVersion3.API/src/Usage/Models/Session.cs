/*
 * Holds one session. The SessionEntry constructor copies SessionID, Version, SessionStart and
 * SessionEnd. Neither constructor creates DocumentInteractions, so that list stays null until a
 * caller assigns it. Client.Sessions holds these objects, and each carries its interactions in
 * that nested list.
 */
using System;
using System.Collections.Generic;
using CALNORA.CatalogueVersion3.SQLite.Models.UsageDB;

namespace CALNORA.CatalogueVersion3.API.Usage.Models
{
    /// <summary>
    /// Class that holds the necessary information that should be transmitted to the webservice regarding Sessions
    /// </summary>
    public class Session
    {
        private string _sessionid;
        private string _version;
        private DateTime _sessionstart;
        private DateTime _sessionend;
        private List<DocumentInteraction> _documentInteractions;

        /// <summary>
        /// Default constructor
        /// </summary>
        public Session()
        {
        }

        /// <summary>
        /// Constructor that fills all the fields in the class according to the parameter sessionEntry
        /// </summary>
        public Session(SessionEntry sessionEntry)
        {
            // A null sessionEntry throws NullReferenceException here. Values are copied without
            // checks, so a SessionEnd earlier than SessionStart is stored as given.
            SessionID = sessionEntry.SessionID;
            Version = sessionEntry.Version;
            SessionStart = sessionEntry.SessionStart;
            SessionEnd = sessionEntry.SessionEnd;
        }

        public string SessionID
        {
            get
            {
                return _sessionid;
            }
            set
            {
                _sessionid = value;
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

        /// <summary>
        /// With the parameterless constructor, SessionStart and SessionEnd stay at
        /// DateTime.MinValue until set.
        /// </summary>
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

        /// <summary>
        /// The setter keeps the caller's list reference rather than a copy, so the same list is
        /// shared with whatever code built it.
        /// </summary>
        public List<DocumentInteraction> DocumentInteractions
        {
            get
            {
                return _documentInteractions;
            }
            set
            {
                _documentInteractions = value;
            }
        }
    }
}
