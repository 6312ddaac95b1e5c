/*
 * Holds the updater's general settings and application-update status in one mutable object: an ID,
 * two on/off flags, the current interval entry, a catalogue version, an update-available flag and
 * two attempt timestamps. Every property is a plain get/set pair without validation. The
 * constructor sets Version to CatalogueVersion(3, 0, 0) and CurrentInterval to null. Everything
 * else keeps its language default, so the bools start false and the DateTimes start at
 * DateTime.MinValue.
 */
using System;
using CALNORA.CatalogueVersion3.Updates;

namespace CALNORA.CatalogueVersion3.SQLite.Models.UpdaterDB
{
    public class General
    {
        private string _id;
        private bool _isActivate;
        private bool _isManually;
        /// <summary>
        /// Null means no interval is set, which is what the constructor assigns, so readers must
        /// check for null before dereferencing it.
        /// </summary>
        private IntervalsDatabaseEntry _currentInterval;

        private CatalogueVersion _version;
        
        private bool _isAnApplikationUpdateAvailable;
        /// <summary>
        /// The constructor does not initialise this field, so an unset value reads as
        /// DateTime.MinValue. PersistentUsageEntry uses a 1 January 1970 default for its own
        /// transfer dates instead.
        /// </summary>
        private DateTime _lastApplikationUpdateTry;
        private DateTime _lastFailedApplikationUpdateTry;

        public string ID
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

        public bool IsActivate
        {
            get
            {
                return _isActivate;
            }

            set
            {
                _isActivate = value;
            }
        }

        public bool IsManually
        {
            get
            {
                return _isManually;
            }

            set
            {
                _isManually = value;
            }
        }

        public IntervalsDatabaseEntry CurrentInterval
        {
            get
            {
                return _currentInterval;
            }

            set
            {
                _currentInterval = value;
            }
        }

        public CatalogueVersion Version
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

        public bool IsAnApplikationUpdateAvailable
        {
            get
            {
                return _isAnApplikationUpdateAvailable;
            }

            set
            {
                _isAnApplikationUpdateAvailable = value;
            }
        }

        public DateTime LastApplikationUpdateTry
        {
            get
            {
                return _lastApplikationUpdateTry;
            }

            set
            {
                _lastApplikationUpdateTry = value;
            }
        }

        public DateTime LastFailedApplikationUpdateTry
        {
            get
            {
                return _lastFailedApplikationUpdateTry;
            }

            set
            {
                _lastFailedApplikationUpdateTry = value;
            }
        }

        public General()
        {
            CurrentInterval = null;
            Version = new CatalogueVersion(3,0,0);
        }
    }

}
