/*
 * Abstract base for update records, holding an ID passed to the constructor, the time of the last
 * attempt, the last successful attempt and the next attempt, a state string and an auto-update
 * flag. Every property simply stores and returns its backing field, with no validation and no
 * value derived from another, so keeping the timestamps consistent is up to the code that sets
 * them.
 */
using System;

namespace CALNORA.CatalogueVersion3.SQLite.Models.UpdaterDB
{
    public abstract class UpdateEntry
    {
        #region Fields

        private string _id;

        private DateTime _lastTry;

        private DateTime _lastSuccessfullyTry;

        private DateTime _nextTry;

        private string _updateState;

        private bool _isAutoUpdating;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// The DateTime fields start as DateTime.MinValue, UpdateState as null and IsAutoUpdating
        /// as false until assigned.
        /// </summary>
        public UpdateEntry(string entryID)
        {
            ID = entryID;
        }

        #endregion Constructors

        #region Properties

        public string ID
        {
            get { return _id; }
            set
            {
                _id = value;
            }
        }

        public DateTime LastTry
        {
            get { return _lastTry; }
            set
            {
                _lastTry = value;
            }
        }

        /// <summary>
        /// Independent of LastTry: setting either one never changes the other.
        /// </summary>
        public DateTime LastSuccessfullyTry
        {
            get { return _lastSuccessfullyTry; }
            set
            {
                _lastSuccessfullyTry = value;
            }
        }

        public DateTime NextTry
        {
            get { return _nextTry; }
            set
            {
                _nextTry = value;
            }
        }

        /// <summary>
        /// Free-form string; no set of allowed values is enforced here.
        /// </summary>
        public string UpdateState
        {
            get { return _updateState; }
            set
            {
                _updateState = value;
            }
        }

        public bool IsAutoUpdating
        {
            get { return _isAutoUpdating; }
            set
            {
                _isAutoUpdating = value;
            }
        }

        #endregion Properties
    }
}
