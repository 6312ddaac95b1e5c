/*
 * Records how the catalogue is used in the usage database: per-session counters for actions on
 * documents, converter topics and units and the calculator, plus the client's GUI language. Every
 * counter follows one pattern. It looks up the row of the current session with the same keys, then
 * either inserts a row with Count 1 or increments Count and updates the row. The session row is
 * created on first access through CurrentSession, which in turn creates the client row and the
 * version row when the database lacks them. Each public method ends in a try/catch that logs the
 * exception instead of passing it to the caller.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using CALNORA.CatalogueVersion3.Assets;
using CALNORA.CatalogueVersion3.Converter;
using CALNORA.CatalogueVersion3.SQLite.Models.UsageDB;
using CALNORA.CatalogueVersion3.Updates;
using Action = CALNORA.CatalogueVersion3.SQLite.Models.UsageDB.Action;
// ReSharper disable once CheckNamespace

namespace CALNORA.CatalogueVersion3.API.Usage
{
    public partial class UsageApi
    {
        /// <summary>
        /// Null until first use; after that every record written by this instance shares its
        /// SessionID.
        /// </summary>
        private SessionEntry _currentSession;

        /// <summary>
        /// The session all interactions of this UsageApi are recorded in. It is written with the
        /// first record.
        /// </summary>
        private SessionEntry CurrentSession
        {
            get
            {
                // If StartSession throws, the field stays null and the next access tries to create
                // the session again.
                if (_currentSession == null)
                {
                    _currentSession = StartSession();
                }
                return _currentSession;
            }
        }

        /// <summary>
        /// Builds and inserts a session keyed by a new GUID string; ClientID and Version hold
        /// integer IDs written as strings. The first session can therefore write up to three rows:
        /// client, version and session.
        /// </summary>
        private SessionEntry StartSession()
        {
            SessionEntry session = new SessionEntry();
            session.SessionID = Guid.NewGuid().ToString();
            session.ClientID = GetOrCreateClient().ClientID.ToString();
            session.Version = GetVersionID().ToString();
            // DateTime.Now is local time, not UTC.
            session.SessionStart = DateTime.Now;
            UsageDatabase.InsertSessionEntry(session);
            return session;
        }

        /// <summary>
        /// Shared by StartSession and SetSelectedApplicationLanguage, so recording a language can
        /// create the client row before any session exists. A new client gets a new GUID and the
        /// current region's two-letter code, for example "DE".
        /// </summary>
        private ClientEntry GetOrCreateClient()
        {
            ClientEntry client = UsageDatabase.GetClientEntry();
            if (client == null)
            {
                client = new ClientEntry();
                client.GGUID = Guid.NewGuid().ToString();
                client.ClientRegion = RegionInfo.CurrentRegion.TwoLetterISORegionName;
                // The ID returned by the insert is stored on the entry so callers can use
                // client.ClientID without reading the row again.
                client.ClientID = UsageDatabase.InsertClientEntry(client);
            }
            return client;
        }

        /// <summary>
        /// The Version row of the application version the updater database holds; it is written
        /// the first time a session runs with that version.
        /// </summary>
        private int GetVersionID()
        {
            CatalogueVersion version = UsageDatabase.GetCurrentApplicationVersion();
            // Matched on the exact major, minor and patch numbers. Version 3.1.2 inserts a row on
            // its first run, and later sessions with 3.1.2 reuse that row's ID.
            VersionEntry versionEntry = UsageDatabase.GetVersionEntry(version.MajorVersion, version.MinorVersion, version.PatchVersion);
            if (versionEntry != null)
            {
                return versionEntry.VersionID;
            }

            versionEntry = new VersionEntry();
            versionEntry.MajorVersion = version.MajorVersion;
            versionEntry.MinorVersion = version.MinorVersion;
            versionEntry.PatchVersion = version.PatchVersion;
            versionEntry.Introduced = DateTime.Now;
            // The insert's return value is used as the VersionID; the new entry's own VersionID
            // field is not set here.
            return UsageDatabase.InsertVersionEntry(versionEntry);
        }
    }

    public partial class UsageApi
    {
        /// <summary>
        /// These six methods differ only in the Action they pass. An asset listed twice in one call
        /// is counted twice, because the second lookup finds the row inserted by the first.
        /// </summary>
        public void InternalViewDocument(List<Asset> assets, FeatureType featureType)
        {
            TrackDocuments(assets, Action.Internal, featureType);
        }

        public void ExternalViewDocument(List<Asset> assets, FeatureType featureType)
        {
            TrackDocuments(assets, Action.External, featureType);
        }

        public void MailDocument(List<Asset> assets, FeatureType featureType)
        {
            TrackDocuments(assets, Action.Mail, featureType);
        }

        public void PrintDocument(List<Asset> assets, FeatureType featureType)
        {
            TrackDocuments(assets, Action.Print, featureType);
        }

        public void AddDocumentToCollection(List<Asset> assets, FeatureType featureType)
        {
            TrackDocuments(assets, Action.Add, featureType);
        }

        public void CreateCollectionWithDocument(List<Asset> assets, FeatureType featureType)
        {
            TrackDocuments(assets, Action.Create, featureType);
        }

        /// <summary>
        /// The three topic methods count the topic and then each of its units.
        /// </summary>
        public void DeleteTopicWithUnits(Topic topic, FeatureType featureType)
        {
            TrackTopicWithUnits(topic, Action.Delete, featureType);
        }

        public void EditTopicWithUnits(Topic topic, FeatureType featureType)
        {
            TrackTopicWithUnits(topic, Action.Edit, featureType);
        }

        public void DublicateTopicWithUnits(Topic topic, FeatureType featureType)
        {
            TrackTopicWithUnits(topic, Action.Copy, featureType);
        }

        public void ApplyCalculator(FeatureType featureType)
        {
            try
            {
                // CurrentSession is read inside the try, so a failure to start the session is
                // logged as well.
                ConverterCalculatorInteractionEntry entry = UsageDatabase.GetConverterCalculatorInteractionEntry(CurrentSession.SessionID, (int)Action.Apply, (int)featureType);
                if (entry == null)
                {
                    entry = new ConverterCalculatorInteractionEntry();
                    entry.SessionID = CurrentSession.SessionID;
                    entry.InteractionID = (int)Action.Apply;
                    entry.Count = 1;
                    entry.FeatureTypeID = (int)featureType;
                    UsageDatabase.InsertConverterCalculatorInteractionEntry(entry);
                }
                else
                {
                    // The loaded row is incremented and written back: the third Apply in a session
                    // turns Count 2 into 3.
                    entry.Count++;
                    UsageDatabase.UpdateConverterCalculatorInteractionEntry(entry);
                }
            }
            catch (Exception ex)
            {
                Log.Error(string.Format("Unable to record the calculator usage due to: {0}", ex.Message), ex);
            }
        }

        /// <summary>
        /// Records the GUI language of the given culture ("de-DE" gives DE) unless it is the
        /// language recorded last.
        /// </summary>
        public void SetSelectedApplicationLanguage(string culture)
        {
            try
            {
                // The first two characters are parsed ignoring case, so "de-DE" gives "de" and
                // then DE. A null or one-character culture, or an unknown name, throws and is
                // logged.
                Language language = (Language)Enum.Parse(typeof(Language), culture.Substring(0, 2), true);
                // Stored as the enum's number in string form and compared as a string with the
                // last entry.
                string languageID = ((int)language).ToString();
                ClientLanguageEntry lastEntry = UsageDatabase.GetLastClientLanguageEntry();
                // Only the most recent row is compared. Choosing DE, EN, DE writes three rows,
                // while choosing DE twice writes one.
                if (lastEntry != null && lastEntry.LanguageID == languageID)
                {
                    return;
                }

                ClientLanguageEntry entry = new ClientLanguageEntry();
                entry.ClientID = GetOrCreateClient().ClientID.ToString();
                entry.LanguageID = languageID;
                entry.Selected = DateTime.Now;
                UsageDatabase.InsertClientLanguageEntry(entry);
            }
            catch (Exception ex)
            {
                Log.Error(string.Format("Unable to record the application language {0} due to: {1}", culture, ex.Message), ex);
            }
        }
    }

    public partial class UsageApi
    {
        /// <summary>
        /// Counts the action once for each asset: a row of this session with the same asset,
        /// publishing date, action and feature gets Count + 1, otherwise a row with Count 1 is
        /// added.
        /// </summary>
        private void TrackDocuments(List<Asset> assets, Action action, FeatureType featureType)
        {
            try
            {
                foreach (Asset asset in assets)
                {
                    // The key includes the publishing date as a tick string. When a republished
                    // asset is opened, it has a new date, so it gets a new row with Count 1
                    // instead of incrementing the old one.
                    DocumentInteractionEntry entry = UsageDatabase.GetDocumentInteractionEntry(CurrentSession.SessionID, asset.ID, (int)action, asset.LastPublishingDate.Ticks.ToString(), (int)featureType);
                    if (entry == null)
                    {
                        entry = new DocumentInteractionEntry();
                        entry.SessionID = CurrentSession.SessionID;
                        entry.AssetID = asset.ID;
                        entry.LastPublishingDate = asset.LastPublishingDate;
                        entry.InteractionID = (int)action;
                        entry.Count = 1;
                        entry.FeatureTypeID = (int)featureType;
                        UsageDatabase.InsertDocumentInteractionEntry(entry);
                    }
                    else
                    {
                        entry.Count++;
                        UsageDatabase.UpdateDocumentInteractionEntry(entry);
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception stops the loop, so assets before the failing one stay recorded and
                // the rest are not.
                Log.Error(string.Format("Unable to record the document usage {0} due to: {1}", action, ex.Message), ex);
            }
        }

        private void TrackTopicWithUnits(Topic topic, Action action, FeatureType featureType)
        {
            try
            {
                // The topic is counted before its units. If a unit fails, the topic's increment
                // remains and the remaining units are skipped.
                TrackTopic(topic, action, featureType);
                foreach (Unit unit in topic.Units)
                {
                    TrackUnit(topic, unit, action, featureType);
                }
            }
            catch (Exception ex)
            {
                Log.Error(string.Format("Unable to record the converter usage {0} due to: {1}", action, ex.Message), ex);
            }
        }

        private void TrackTopic(Topic topic, Action action, FeatureType featureType)
        {
            // Keyed by session, topic ID, action and feature type.
            ConverterTopicInteractionEntry entry = UsageDatabase.GetConverterTopicInteractionEntry(CurrentSession.SessionID, topic.ID, (int)action, (int)featureType);
            if (entry == null)
            {
                entry = new ConverterTopicInteractionEntry();
                entry.SessionID = CurrentSession.SessionID;
                entry.TopicID = topic.ID;
                entry.InteractionID = (int)action;
                entry.Count = 1;
                entry.FeatureTypeID = (int)featureType;
                UsageDatabase.InsertConverterTopicInteractionEntry(entry);
            }
            else
            {
                entry.Count++;
                UsageDatabase.UpdateConverterTopicInteractionEntry(entry);
            }
        }

        /// <summary>
        /// Unit.Name reads the WPF application resources, so units are recorded apart from their
        /// topic.
        /// </summary>
        private void TrackUnit(Topic topic, Unit unit, Action action, FeatureType featureType)
        {
            // The key includes the topic ID, so the same unit under two topics is counted in two
            // rows.
            ConverterUnitInteractionEntry entry = UsageDatabase.GetConverterUnitInteractionEntry(CurrentSession.SessionID, topic.ID, unit.ID, (int)action, (int)featureType);
            if (entry == null)
            {
                entry = new ConverterUnitInteractionEntry();
                entry.SessionID = CurrentSession.SessionID;
                entry.TopicID = topic.ID;
                entry.UnitID = unit.ID;
                // Name and Gauge are written only when the row is inserted; later increments keep
                // the values stored first.
                entry.Name = unit.Name;
                entry.Gauge = unit.Gauge;
                entry.InteractionID = (int)action;
                entry.Count = 1;
                entry.FeatureTypeID = (int)featureType;
                UsageDatabase.InsertConverterUnitInteractionEntry(entry);
            }
            else
            {
                entry.Count++;
                UsageDatabase.UpdateConverterUnitInteractionEntry(entry);
            }
        }
    }
}
