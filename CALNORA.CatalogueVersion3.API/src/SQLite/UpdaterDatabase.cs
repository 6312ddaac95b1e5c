/*
 * Wraps the updater database controller with the update rules: properties read configuration
 * records fresh on every access, and the Change and TryTo methods read a record, change some
 * fields and write the whole record back. The general record holds the version, the update flag,
 * the auto-update switch, the chosen interval and the last application tries. The search index,
 * content and collection updates each have their own record with last try, last success and state,
 * handled by the shared GetNextUpdateTime and MarkUpdateTry. DatabaseController must be assigned
 * before any member is used.
 */
using System;
using System.Collections.Generic;
using CALNORA.CatalogueVersion3.SQLite.Models.UpdaterDB;
using CALNORA.CatalogueVersion3.Updates;
using log4net;

namespace CALNORA.CatalogueVersion3.API.SQLite
{
    /// <summary>
    /// This class read/write the update configuration from and into the updater database: the
    /// application version and its updates, the content, collection and search index updates.
    /// All times are UTC.
    /// </summary>
    public class UpdaterDatabase
    {
        /// <summary>
        /// The two state texts MarkUpdateTry writes into an entry's UpdateState.
        /// </summary>
        private const string UpdateStateSuccessful = "Successful";
        private const string UpdateStateFailed = "Failed";

        private static readonly ILog Log = LogManager.GetLogger("UpdaterDatabase");

        #region Variables

        /// <summary>
        /// Every member goes through this controller; the constructor leaves it null, so it has to
        /// be set through the internal property first.
        /// </summary>
        private UpdaterDatabaseController dataBaseController;

        #endregion

        #region Propertys

        internal UpdaterDatabaseController DatabaseController
        {
            get { return dataBaseController; }
            set { dataBaseController = value; }
        }

        public CatalogueVersion CurrentApplicationVersion
        {
            // Read from the database on each access, not cached.
            get { return DatabaseController.GetCurrentApplicationVersion(); }
        }

        public bool ExistsAnApplicationUpdate
        {
            get { return DatabaseController.ExistsAnApplicationUpdate(); }
        }

        /// <summary>
        /// Reads the whole general record for this one flag.
        /// </summary>
        public bool IsAutoApplicationUpdateActivate
        {
            get { return GetGeneralApplicationUpdateConfiguration().IsActivate; }
        }

        /// <summary>
        /// True when the last application update try was recorded as failed (or skipped).
        /// </summary>
        public bool IsLastApplicationUpdateFailed
        {
            get
            {
                // Example: a failed try stores the same time in both fields, so they match; a
                // later successful try moves only LastApplikationUpdateTry, so they differ and
                // this is false. MinValue means no failure was ever recorded.
                General configuration = GetGeneralApplicationUpdateConfiguration();
                return configuration.LastFailedApplikationUpdateTry != DateTime.MinValue
                    && configuration.LastFailedApplikationUpdateTry == configuration.LastApplikationUpdateTry;
            }
        }

        public DateTime LastApplicationUpdateTime
        {
            get { return GetGeneralApplicationUpdateConfiguration().LastApplikationUpdateTry; }
        }

        public bool IsAutoCollectionUpdateActivate
        {
            get { return DatabaseController.GetCollectionUpdateConfiguration().IsAutoUpdating; }
        }

        /// <summary>
        /// One update interval after the last successful search index update; never with the
        /// Manually interval (0 days), which updates only on request.
        /// </summary>
        public DateTime NextSolrIndexUpdateTime
        {
            get { return GetNextUpdateTime(DatabaseController.GetSolrUpdateConfiguration()); }
        }

        public bool IsSolrIndexUpdateNessesary
        {
            // Compared with UTC because MarkUpdateTry stores UTC times; with the Manually interval
            // the next time is DateTime.MaxValue, so this stays false.
            get { return NextSolrIndexUpdateTime <= DateTime.UtcNow; }
        }

        public bool IsContentUpdateNessesary
        {
            // Content uses the same interval from the general record as the search index, measured
            // from its own last success.
            get { return GetNextUpdateTime(DatabaseController.GetContentUpdateConfiguration()) <= DateTime.UtcNow; }
        }

        #endregion

        #region Public methods

        public UpdaterDatabase()
        {
            this.DatabaseController = null;
        }

        public General GetGeneralApplicationUpdateConfiguration()
        {
            return DatabaseController.GetGeneralApplicationUpdateConfiguration();
        }

        public List<IntervalsDatabaseEntry> GetUpdateIntervals()
        {
            return DatabaseController.GetUpdateIntervals();
        }

        public void ChangeUpdateInterval(IntervalsDatabaseEntry interval)
        {
            General configuration = GetGeneralApplicationUpdateConfiguration();
            // Read, change one field, write back: the other fields of the general record are
            // written with the values just read.
            configuration.CurrentInterval = interval;
            DatabaseController.UpdateGeneralApplicationUpdateConfiguration(configuration);
        }

        public void ChangeAutoApplicationUpdateState(bool isActivate)
        {
            General configuration = GetGeneralApplicationUpdateConfiguration();
            configuration.IsActivate = isActivate;
            DatabaseController.UpdateGeneralApplicationUpdateConfiguration(configuration);
        }

        public void ChangeExistsAnApplicationUpdateState(bool existsAnUpdate)
        {
            General configuration = GetGeneralApplicationUpdateConfiguration();
            configuration.IsAnApplikationUpdateAvailable = existsAnUpdate;
            DatabaseController.UpdateGeneralApplicationUpdateConfiguration(configuration);
        }

        public void ChangeCurrentApplicationVersion(CatalogueVersion version)
        {
            General configuration = GetGeneralApplicationUpdateConfiguration();
            configuration.Version = version;
            DatabaseController.UpdateGeneralApplicationUpdateConfiguration(configuration);
        }

        public void ChangeCollectionAutoUpdateState(bool isAutoUpdating)
        {
            // Collection auto-updating lives in the collection record, apart from the general
            // auto-update switch.
            CollectionUpdateEntry configuration = DatabaseController.GetCollectionUpdateConfiguration();
            configuration.IsAutoUpdating = isAutoUpdating;
            DatabaseController.UpdateCollectionUpdateConfiguration(configuration);
        }

        /// <summary>
        /// Records an application update try. A successful one clears the update flag; a failed
        /// one is remembered, so the catalogue starts the updater at most once a day after it.
        /// </summary>
        public void TryToUpdateApplicationIsDone(bool isSuccessful)
        {
            // Errors are logged and swallowed, so the caller is not told when the try could not be
            // recorded.
            try
            {
                General configuration = GetGeneralApplicationUpdateConfiguration();
                // Set first so the failed-try time copied below is the identical value
                // IsLastApplicationUpdateFailed compares against.
                configuration.LastApplikationUpdateTry = DateTime.UtcNow;
                if (isSuccessful)
                    configuration.IsAnApplikationUpdateAvailable = false;
                else
                    configuration.LastFailedApplikationUpdateTry = configuration.LastApplikationUpdateTry;
                DatabaseController.UpdateGeneralApplicationUpdateConfiguration(configuration);
            }
            catch (Exception e)
            {
                Log.Error(string.Format("Unable to record the application update due to: {0}", e.Message), e);
            }
        }

        /// <summary>
        /// A skipped update counts as a failed try of today.
        /// </summary>
        public void TryToSkippedUpdate()
        {
            TryToUpdateApplicationIsDone(false);
        }

        public void TryToUpdateSolrIndexIsDone(bool isSuccessful)
        {
            try
            {
                SolrUpdateEntry configuration = DatabaseController.GetSolrUpdateConfiguration();
                // Changes the entry in memory only; nothing is stored until the write on the next
                // line.
                MarkUpdateTry(configuration, isSuccessful);
                DatabaseController.UpdateSolrUpdateConfiguration(configuration);
            }
            catch (Exception e)
            {
                Log.Error(string.Format("Unable to record the search index update due to: {0}", e.Message), e);
            }
        }

        public void TryToUpdateContentIsDone(bool isSuccessful)
        {
            try
            {
                ContentUpdateEntry configuration = DatabaseController.GetContentUpdateConfiguration();
                MarkUpdateTry(configuration, isSuccessful);
                DatabaseController.UpdateContentUpdateConfiguration(configuration);
            }
            catch (Exception e)
            {
                Log.Error(string.Format("Unable to record the content update due to: {0}", e.Message), e);
            }
        }

        public void TryToUpdateCollectionsIsDone(bool isSuccessful)
        {
            try
            {
                CollectionUpdateEntry configuration = DatabaseController.GetCollectionUpdateConfiguration();
                MarkUpdateTry(configuration, isSuccessful);
                DatabaseController.UpdateCollectionUpdateConfiguration(configuration);
            }
            catch (Exception e)
            {
                Log.Error(string.Format("Unable to record the collection update due to: {0}", e.Message), e);
            }
        }

        #endregion

        #region Private methods

        private DateTime GetNextUpdateTime(UpdateEntry entry)
        {
            // The interval comes from the general record for every entry kind, not from the entry
            // itself.
            int intervalInDays = GetGeneralApplicationUpdateConfiguration().CurrentInterval.IntervalInDays;
            if (intervalInDays == 0)
                return DateTime.MaxValue;
            // Example: last success at time T and a 7-day interval give T plus 7 days; an entry
            // holding DateTime.MinValue gives a time long past, so the update counts as due.
            return entry.LastSuccessfullyTry.AddDays(intervalInDays);
        }

        private void MarkUpdateTry(UpdateEntry entry, bool isSuccessful)
        {
            // On success LastSuccessfullyTry gets the same value as LastTry; on failure it keeps
            // the old success time, so GetNextUpdateTime still measures from it and the update
            // stays due.
            entry.LastTry = DateTime.UtcNow;
            entry.UpdateState = isSuccessful ? UpdateStateSuccessful : UpdateStateFailed;
            if (isSuccessful)
                entry.LastSuccessfullyTry = entry.LastTry;
        }

        #endregion
    }
}
