/*
 * Forwards each read and write of usage data to one SQLiteAPI call, passing the arguments through
 * and returning the result unchanged, with no check, caching or error handling of its own. It
 * covers one persistent usage entry with get, insert, update and delete; client, version, session
 * and client language records; and interaction entries for documents and for the converter's
 * topics, units and calculator, each with a get by keys plus insert and update. What a lookup
 * returns when nothing matches is decided by SQLiteAPI.
 */
using CALNORA.CatalogueVersion3.SQLite.Models.UsageDB;
using CALNORA.CatalogueVersion3.Updates;

namespace CALNORA.CatalogueVersion3.API.SQLite
{
    /// <summary>
    /// Reads and writes the persistent usage record and the usage tracking entries of the usage
    /// database.
    /// </summary>
    internal class UsageDatabaseController
    {
        private SQLiteAPI _databaseAPI;

        private SQLiteAPI DatabaseAPI
        {
            get { return _databaseAPI; }
            set { _databaseAPI = value; }
        }

        /// <summary>
        /// The API is stored as given; nothing checks it for null before the first call.
        /// </summary>
        internal UsageDatabaseController(SQLiteAPI databaseAPI)
        {
            DatabaseAPI = databaseAPI;
        }

        internal PersistentUsageEntry GetPersistentUsageEntry()
        {
            return DatabaseAPI.GetPersistentUsageEntry();
        }

        internal void InsertPersistentUsageEntry(PersistentUsageEntry persistentUsageEntry)
        {
            // Forwards to InsertPersistentUsageInformation, the one call here whose name differs
            // from the wrapper's.
            DatabaseAPI.InsertPersistentUsageInformation(persistentUsageEntry);
        }

        internal void UpdatePersistentUsageEntry(PersistentUsageEntry persistentUsageEntry)
        {
            DatabaseAPI.UpdatePersistentUsageEntry(persistentUsageEntry);
        }

        internal void DeletePersistentUsageEntry(PersistentUsageEntry persistentUsageEntry)
        {
            DatabaseAPI.DeletePersistentUsageEntry(persistentUsageEntry);
        }

        internal CatalogueVersion GetCurrentApplicationVersion()
        {
            // The same version read the updater controller offers, reached here over this
            // controller's own API instance.
            return DatabaseAPI.GetCurrentApplicationVersion();
        }

        internal ClientEntry GetClientEntry()
        {
            return DatabaseAPI.GetClientEntry();
        }

        internal int InsertClientEntry(ClientEntry clientEntry)
        {
            // Returns the int the API gives back for the new row, without looking at it.
            return DatabaseAPI.InsertClientEntry(clientEntry);
        }

        internal VersionEntry GetVersionEntry(int majorVersion, int minorVersion, int patchVersion)
        {
            // A version is looked up by its three number parts, passed unchanged.
            return DatabaseAPI.GetVersionEntry(majorVersion, minorVersion, patchVersion);
        }

        internal int InsertVersionEntry(VersionEntry versionEntry)
        {
            return DatabaseAPI.InsertVersionEntry(versionEntry);
        }

        internal void InsertSessionEntry(SessionEntry sessionEntry)
        {
            // Sessions can only be inserted here; no get or update is offered.
            DatabaseAPI.InsertSessionEntry(sessionEntry);
        }

        internal ClientLanguageEntry GetLastClientLanguageEntry()
        {
            // Only the last client language entry can be read.
            return DatabaseAPI.GetLastClientLanguageEntry();
        }

        internal void InsertClientLanguageEntry(ClientLanguageEntry clientLanguageEntry)
        {
            DatabaseAPI.InsertClientLanguageEntry(clientLanguageEntry);
        }

        internal DocumentInteractionEntry GetDocumentInteractionEntry(string sessionID, string assetID, int interactionID, string lastPublishingDate, int featureTypeID)
        {
            // Lookup keys are the session, asset, interaction and feature type IDs plus the last
            // publishing date, which stays a string and is passed on unparsed.
            return DatabaseAPI.GetDocumentInteractionEntry(sessionID, assetID, interactionID, lastPublishingDate, featureTypeID);
        }

        internal void InsertDocumentInteractionEntry(DocumentInteractionEntry documentInteractionEntry)
        {
            DatabaseAPI.InsertDocumentInteractionEntry(documentInteractionEntry);
        }

        internal void UpdateDocumentInteractionEntry(DocumentInteractionEntry documentInteractionEntry)
        {
            // Update methods pass the whole entry; which stored entry they change is left to
            // SQLiteAPI.
            DatabaseAPI.UpdateDocumentInteractionEntry(documentInteractionEntry);
        }

        internal ConverterTopicInteractionEntry GetConverterTopicInteractionEntry(string sessionID, string topicID, int interactionID, int featureTypeID)
        {
            // Topic interactions are keyed like document ones, with a topic ID in place of the
            // asset ID and publishing date.
            return DatabaseAPI.GetConverterTopicInteractionEntry(sessionID, topicID, interactionID, featureTypeID);
        }

        internal void InsertConverterTopicInteractionEntry(ConverterTopicInteractionEntry converterTopicInteractionEntry)
        {
            DatabaseAPI.InsertConverterTopicInteractionEntry(converterTopicInteractionEntry);
        }

        internal void UpdateConverterTopicInteractionEntry(ConverterTopicInteractionEntry converterTopicInteractionEntry)
        {
            DatabaseAPI.UpdateConverterTopicInteractionEntry(converterTopicInteractionEntry);
        }

        internal ConverterUnitInteractionEntry GetConverterUnitInteractionEntry(string sessionID, string topicID, string unitID, int interactionID, int featureTypeID)
        {
            // Unit interactions add the unit ID to the topic keys.
            return DatabaseAPI.GetConverterUnitInteractionEntry(sessionID, topicID, unitID, interactionID, featureTypeID);
        }

        internal void InsertConverterUnitInteractionEntry(ConverterUnitInteractionEntry converterUnitInteractionEntry)
        {
            DatabaseAPI.InsertConverterUnitInteractionEntry(converterUnitInteractionEntry);
        }

        internal void UpdateConverterUnitInteractionEntry(ConverterUnitInteractionEntry converterUnitInteractionEntry)
        {
            DatabaseAPI.UpdateConverterUnitInteractionEntry(converterUnitInteractionEntry);
        }

        internal ConverterCalculatorInteractionEntry GetConverterCalculatorInteractionEntry(string sessionID, int interactionID, int featureTypeID)
        {
            // Calculator interactions have no item ID, only session, interaction and feature type.
            return DatabaseAPI.GetConverterCalculatorInteractionEntry(sessionID, interactionID, featureTypeID);
        }

        internal void InsertConverterCalculatorInteractionEntry(ConverterCalculatorInteractionEntry converterCalculatorInteractionEntry)
        {
            DatabaseAPI.InsertConverterCalculatorInteractionEntry(converterCalculatorInteractionEntry);
        }

        internal void UpdateConverterCalculatorInteractionEntry(ConverterCalculatorInteractionEntry converterCalculatorInteractionEntry)
        {
            DatabaseAPI.UpdateConverterCalculatorInteractionEntry(converterCalculatorInteractionEntry);
        }
    }
}
