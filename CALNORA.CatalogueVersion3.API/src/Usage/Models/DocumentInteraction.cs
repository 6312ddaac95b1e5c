/*
 * Carries one document-interaction record. The DocumentInteractionEntry constructor copies six
 * values straight across. The parameterless constructor leaves the strings null, the ints 0 and
 * LastPublishingDate at DateTime.MinValue. Besides sitting in a Session's DocumentInteractions
 * list, each record carries its own SessionID string.
 */
using System;
using CALNORA.CatalogueVersion3.SQLite.Models.UsageDB;

namespace CALNORA.CatalogueVersion3.API.Usage.Models
{
    /// <summary>
    /// Class that holds the necessary information that should be transmitted to the webservice regarding DocumentInteractions
    /// </summary>
    public class DocumentInteraction
    {
        private string _sessionid;
        private string _assetid;
        private DateTime _lastpublishingdate;
        private int _interactionid;
        private int _count;
        private int _featureTypeid;
        
        /// <summary>
        /// Default constructor
        /// </summary>
        public DocumentInteraction()
        {
        }

        /// <summary>
        /// Constructor that fills all the fields in the class according to the parameter documentInteractionEntry
        /// </summary>
        public DocumentInteraction(DocumentInteractionEntry documentInteractionEntry)
        {
            // No value is checked or converted, so a null AssetID or a negative Count passes
            // through unchanged. A null documentInteractionEntry throws NullReferenceException on
            // this first read.
            SessionID = documentInteractionEntry.SessionID;
            AssetID = documentInteractionEntry.AssetID;
            LastPublishingDate = documentInteractionEntry.LastPublishingDate;
            InteractionID = documentInteractionEntry.InteractionID;
            Count = documentInteractionEntry.Count;
            FeatureTypeID = documentInteractionEntry.FeatureTypeID;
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
        
        public string AssetID
        {
            get
            {
                return _assetid;
            }
            set
            {
                _assetid = value;
            }
        }

        /// <summary>
        /// DateTime is a value type, so this property is never null and keeps the Kind the assigned
        /// value had.
        /// </summary>
        public DateTime LastPublishingDate
        {
            get
            {
                return _lastpublishingdate;
            }
            set
            {

                _lastpublishingdate = value;
            }
        }
        
        public int InteractionID
        {
            get
            {
                return _interactionid;
            }
            set
            {
                _interactionid = value;
            }
        }

        /// <summary>
        /// Count is a plain int with no range check, so 0, negative or any other value is stored as
        /// given.
        /// </summary>
        public int Count
        {
            get
            {
                return _count;
            }
            set
            {
                _count = value;
            }
        }

        public int FeatureTypeID {
            get {
                return _featureTypeid;
            }
            set {
                _featureTypeid = value;
            }
        }
    }
}
