/*
 * Gathers one client's usage data into a tree of objects. The ClientEntry constructor copies the
 * client's identifying fields and starts three empty lists. The parameterless constructor leaves
 * every field at its default, so the three lists are null until assigned. Sessions holds Session
 * objects, which in turn hold DocumentInteraction lists, making Client the root of the nested
 * data.
 */
using System.Collections.Generic;
using CALNORA.CatalogueVersion3.SQLite.Models.UsageDB;

namespace CALNORA.CatalogueVersion3.API.Usage.Models
{
    /// <summary>
    /// Class that holds the necessary information that should be transmitted to the webservice
    /// </summary>
    public class Client
    {
        private string _gguid;
        private bool _isUsb;
        private List<ClientLanguage> _clientLanguages;
        private List<PublicationLanguage> _publicationLanguages;
        private List<Session> _sessions;
        private string _clientRegion;

        /// <summary>
        /// Default constructor
        /// </summary>
        public Client()
        {
        }

        /// <summary>
        /// Constructor that fills all the fields in the class according to the parameter clientEntry
        /// </summary>
        public Client(ClientEntry clientEntry)
        {
            // The lists are created before any value of clientEntry is read, so a null clientEntry
            // fails with NullReferenceException at the GGUID copy. No language,
            // publication-language or session rows are copied from the entry here, so all three
            // lists start empty.
            ClientLanguages = new List<ClientLanguage>();
            PublicationLanguages = new List<PublicationLanguage>();
            Sessions = new List<Session>();

            GGUID = clientEntry.GGUID;
            IsUsb = clientEntry.IsUsb;
            ClientRegion = clientEntry.ClientRegion;
        }

        public string GGUID
        {
            get
            {
                return _gguid;
            }
            set
            {
                _gguid = value;
            }
        }

        public bool IsUsb
        {
            get
            {
                return _isUsb;
            }
            set
            {
                _isUsb = value;
            }
        }

        /// <summary>
        /// The setter stores the caller's list reference as given, not a copy, so later changes to
        /// that list show through this property.
        /// </summary>
        public List<ClientLanguage> ClientLanguages
        {
            get
            {
                return _clientLanguages;
            }
            set
            {
                _clientLanguages = value;
            }
        }

        public List<PublicationLanguage> PublicationLanguages
        {
            get
            {
                return _publicationLanguages;
            }
            set
            {
                _publicationLanguages = value;
            }
        }

        public List<Session> Sessions
        {
            get
            {
                return _sessions;
            }
            set
            {
                _sessions = value;
            }
        }

        public string ClientRegion
        {
            get
            {
                return _clientRegion;
            }
            set
            {
                _clientRegion = value;
            }
        }
    }
}
