/*
 * Mutable record for one client: an int ClientID, a GGUID string, a USB flag and a region string.
 * The empty constructor sets nothing, so a new entry holds 0, null, false and null.
 */
namespace CALNORA.CatalogueVersion3.SQLite.Models.UsageDB
{
    public class ClientEntry
    {
        private int _clientid;
        private string _gguid;
        private bool _isUsb;
        private string _clientRegion;

        /// <summary>
        /// ClientID is an int here, while ClientLanguageEntry, PublicationLanguageEntry and
        /// SessionEntry hold ClientID as a string, so values need converting when moved between
        /// them.
        /// </summary>
        public int ClientID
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
        
        public ClientEntry()
        {

        }

    }
}
