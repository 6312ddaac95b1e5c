/*
 * Gives the rest of the API one object through which usage-tracking data is read and written: a
 * single persistent usage entry, the client, version, session and client-language records, and
 * per-session interaction records for documents and for converter topics, units and calculator.
 * The one piece of state is the controller reference, and every method reads it again on each
 * call. Lookups take key values and return the controller's record, and writes hand a whole entry
 * object across. This class keeps no data of its own.
 */
using CALNORA.CatalogueVersion3.SQLite.Models.UsageDB;
using CALNORA.CatalogueVersion3.Updates;

namespace CALNORA.CatalogueVersion3.API.SQLite
{
    /// <summary>
    /// Thin wrapper around the usage-tracking record; each method passes the request to
    /// DatabaseController unchanged. DatabaseController must be assigned before any method is
    /// called.
    /// </summary>
    public class UsageDatabase
    {
        /// <summary>
        /// The SQL Database class that handles all database handling with SQL Connections.
        /// </summary>
        private UsageDatabaseController _dataBaseController;

        /// <summary>
        /// Setter for usage database controller
        /// </summary>
        internal UsageDatabaseController DatabaseController
        {
            // The setter does no checks, so null can be assigned again later; a replacement takes
            // effect on the next method call because no method caches the controller.
            set { _dataBaseController = value; }
            // Being internal, the getter also lets code in the same assembly call the controller
            // directly and bypass this class.
            get { return _dataBaseController; }
        }

        /// <summary>
        /// Default constructor.
        /// Attempts to initialize an empty controller
        /// </summary>
        public UsageDatabase()
        {
            // The controller starts unset, so every method throws NullReferenceException until
            // DatabaseController is assigned.
            DatabaseController = null;
        }



        //Persistent Usage entry
        public PersistentUsageEntry GetPersistentUsageEntry()
        {
            // Returns whatever the controller returns; no null check or caching happens here.
            return DatabaseController.GetPersistentUsageEntry();
        }

        /// <summary>
        /// The entry object goes to the controller as given; any field checks or key assignment
        /// happen there.
        /// </summary>
        public void InsertPersistentUsageEntry(PersistentUsageEntry persistentUsageEntry)
        {
            DatabaseController.InsertPersistentUsageEntry(persistentUsageEntry);
        }

        /// <summary>
        /// Forwards the entry as given, without validation.
        /// </summary>
        public void UpdatePersistentUsageEntry(PersistentUsageEntry persistentUsageEntry)
        {
            DatabaseController.UpdatePersistentUsageEntry(persistentUsageEntry);
        }

        /// <summary>
        /// How the row to delete is matched against the given entry is decided inside the
        /// controller, not here.
        /// </summary>
        public void DeletePersistentUsageEntry(PersistentUsageEntry persistentUsageEntry)
        {
            DatabaseController.DeletePersistentUsageEntry(persistentUsageEntry);
        }

        //Usage tracking entries
        public CatalogueVersion GetCurrentApplicationVersion()
        {
            // Sits with the usage-tracking calls and takes no arguments, so which version counts
            // as current is decided by the controller.
            return DatabaseController.GetCurrentApplicationVersion();
        }

        public ClientEntry GetClientEntry()
        {
            return DatabaseController.GetClientEntry();
        }

        /// <summary>
        /// The int result is the controller's return value passed back untouched; its meaning is
        /// set by the controller.
        /// </summary>
        public int InsertClientEntry(ClientEntry clientEntry)
        {
            return DatabaseController.InsertClientEntry(clientEntry);
        }

        public VersionEntry GetVersionEntry(int majorVersion, int minorVersion, int patchVersion)
        {
            // The three numbers are forwarded in the same order, so a lookup for 3.1.0 reaches the
            // controller as 3, 1, 0.
            return DatabaseController.GetVersionEntry(majorVersion, minorVersion, patchVersion);
        }

        public int InsertVersionEntry(VersionEntry versionEntry)
        {
            // As with InsertClientEntry, the returned int comes straight from the controller.
            return DatabaseController.InsertVersionEntry(versionEntry);
        }

        public void InsertSessionEntry(SessionEntry sessionEntry)
        {
            // Returns nothing, so a caller cannot learn anything about the stored session from
            // this call.
            DatabaseController.InsertSessionEntry(sessionEntry);
        }

        public ClientLanguageEntry GetLastClientLanguageEntry()
        {
            // Which entry counts as the last one is chosen by the controller's query.
            return DatabaseController.GetLastClientLanguageEntry();
        }

        public void InsertClientLanguageEntry(ClientLanguageEntry clientLanguageEntry)
        {
            DatabaseController.InsertClientLanguageEntry(clientLanguageEntry);
        }

        public DocumentInteractionEntry GetDocumentInteractionEntry(string sessionID, string assetID, int interactionID, string lastPublishingDate, int featureTypeID)
        {
            // All five keys are forwarded unchanged; lastPublishingDate stays a string and is
            // never parsed here.
            return DatabaseController.GetDocumentInteractionEntry(sessionID, assetID, interactionID, lastPublishingDate, featureTypeID);
        }

        public void InsertDocumentInteractionEntry(DocumentInteractionEntry documentInteractionEntry)
        {
            // Choosing between insert and update is the caller's job, for example after a Get with
            // the same keys; nothing here checks whether a matching row exists.
            DatabaseController.InsertDocumentInteractionEntry(documentInteractionEntry);
        }

        public void UpdateDocumentInteractionEntry(DocumentInteractionEntry documentInteractionEntry)
        {
            DatabaseController.UpdateDocumentInteractionEntry(documentInteractionEntry);
        }

        public ConverterTopicInteractionEntry GetConverterTopicInteractionEntry(string sessionID, string topicID, int interactionID, int featureTypeID)
        {
            // Keyed by session, topic, interaction and feature type; the unit lookup below adds a
            // unit ID to these.
            return DatabaseController.GetConverterTopicInteractionEntry(sessionID, topicID, interactionID, featureTypeID);
        }

        public void InsertConverterTopicInteractionEntry(ConverterTopicInteractionEntry converterTopicInteractionEntry)
        {
            DatabaseController.InsertConverterTopicInteractionEntry(converterTopicInteractionEntry);
        }

        public void UpdateConverterTopicInteractionEntry(ConverterTopicInteractionEntry converterTopicInteractionEntry)
        {
            DatabaseController.UpdateConverterTopicInteractionEntry(converterTopicInteractionEntry);
        }

        public ConverterUnitInteractionEntry GetConverterUnitInteractionEntry(string sessionID, string topicID, string unitID, int interactionID, int featureTypeID)
        {
            // Same keys as the topic lookup plus unitID, all forwarded in order.
            return DatabaseController.GetConverterUnitInteractionEntry(sessionID, topicID, unitID, interactionID, featureTypeID);
        }

        public void InsertConverterUnitInteractionEntry(ConverterUnitInteractionEntry converterUnitInteractionEntry)
        {
            DatabaseController.InsertConverterUnitInteractionEntry(converterUnitInteractionEntry);
        }

        public void UpdateConverterUnitInteractionEntry(ConverterUnitInteractionEntry converterUnitInteractionEntry)
        {
            DatabaseController.UpdateConverterUnitInteractionEntry(converterUnitInteractionEntry);
        }

        public ConverterCalculatorInteractionEntry GetConverterCalculatorInteractionEntry(string sessionID, int interactionID, int featureTypeID)
        {
            // Keyed only by session, interaction and feature type, with no topic or unit ID.
            return DatabaseController.GetConverterCalculatorInteractionEntry(sessionID, interactionID, featureTypeID);
        }

        public void InsertConverterCalculatorInteractionEntry(ConverterCalculatorInteractionEntry converterCalculatorInteractionEntry)
        {
            DatabaseController.InsertConverterCalculatorInteractionEntry(converterCalculatorInteractionEntry);
        }

        public void UpdateConverterCalculatorInteractionEntry(ConverterCalculatorInteractionEntry converterCalculatorInteractionEntry)
        {
            // Like the other updates, the entry goes to the controller unchanged.
            DatabaseController.UpdateConverterCalculatorInteractionEntry(converterCalculatorInteractionEntry);
        }
    }
}
