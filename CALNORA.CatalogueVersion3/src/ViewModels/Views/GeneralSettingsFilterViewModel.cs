/*
 * Supplies the option lists and selected positions for the view's three update settings, and
 * writes a changed selection back to the updater database. The constructor fills the lists once.
 * Content update intervals come from the database, each localized through its translation key.
 * Both automatic update lists hold an Enable entry with value true followed by a Disable entry
 * with value false. The index properties are read from the database on every access, and their
 * numbers depend on that list order. The Change methods ignore any selection that is not a
 * FilterEntry with the expected value type and pass the value on to the database.
 */
using System.Collections.ObjectModel;
using System.Windows;
using CALNORA.CatalogueVersion3.Core;
using CALNORA.CatalogueVersion3.Models.Filtering;
using CALNORA.CatalogueVersion3.SQLite.Models.UpdaterDB;

namespace CALNORA.CatalogueVersion3.ViewModels.Views
{
    /// <summary>
    /// Represents a view model for the general settings filter view
    /// </summary>
    public class GeneralSettingsFilterViewModel
    {
        #region Private Properties

        /// <summary>
        /// Backing store to hold content update entries
        /// </summary>
        private ObservableCollection<FilterEntry> _contentUpdateEntries;

        /// <summary>
        /// Backing store to hold application update entries.
        /// </summary>
        private ObservableCollection<FilterEntry> _automaticApplicationUpdateEntries;

        /// <summary>
        /// Backing store to hold collection update entries.
        /// </summary>
        private ObservableCollection<FilterEntry> _automaticCollectionUpdateEntries;

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the content update entries.
        /// </summary>
        public ObservableCollection<FilterEntry> ContentUpdateEntries
        {
            get
            {
                return _contentUpdateEntries;
            }
            set
            {
                _contentUpdateEntries = value;
            }
        }

        /// <summary>
        /// Read-only and computed on each get, so it reflects the database's current interval
        /// rather than a value stored in this class.
        /// </summary>
        public int ContentUpdateIndex
        {
            get
            {
                return GetIntervalFilterIndex();
            }
        }

        public ObservableCollection<FilterEntry> AutomaticApplicationUpdateEntries
        {
            get
            {
                return _automaticApplicationUpdateEntries;
            }
            set
            {
                _automaticApplicationUpdateEntries = value;
            }
        }

        /// <summary>
        /// 0 selects Enable and 1 selects Disable, matching the order in which
        /// InitializeAutomaticApplicationUpdateEntries adds them.
        /// </summary>
        public int AutomaticApplicationUpdateIndex
        {
            get
            {
                return GetAutomaticApplicationUpdateFilterIndex();
            }
        }

        public ObservableCollection<FilterEntry> AutomaticCollectionUpdateEntries
        {
            get
            {
                return _automaticCollectionUpdateEntries;
            }
            set
            {
                _automaticCollectionUpdateEntries = value;
            }
        }

        /// <summary>
        /// Uses the same mapping, 0 for Enable and 1 for Disable, but reads the collection auto
        /// update state.
        /// </summary>
        public int AutomaticCollectionUpdateIndex
        {
            get
            {
                return GetAutomaticCollectionUpdateFilterIndex();
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="GeneralSettingsFilterViewModel"/> class.
        /// </summary>
        public GeneralSettingsFilterViewModel()
        {
            // These must exist before the Initialize methods run, because those methods add to
            // them through the properties.
            ContentUpdateEntries = new ObservableCollection<FilterEntry>();
            AutomaticApplicationUpdateEntries = new ObservableCollection<FilterEntry>();
            AutomaticCollectionUpdateEntries = new ObservableCollection<FilterEntry>();

            InitializeContentUpdates();
            InitializeAutomaticApplicationUpdateEntries();
            InitializeAutomaticCollectionUpdateEntries();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Initializes the content updates.
        /// </summary>
        private void InitializeContentUpdates()
        {
            // Entries are added in the order the database returns them, and GetIntervalFilterIndex
            // depends on that order.
            foreach (IntervalsDatabaseEntry intervalOption in CurrentRuntime.Databases.UpdaterDatabase.GetUpdateIntervals())
            {
                // A missing resource gives null rather than an exception, so the translation key
                // itself becomes the display text.
                var localizedString = Application.Current.TryFindResource(intervalOption.TranslationKey);

                if (localizedString == null)
                {
                    localizedString = intervalOption.TranslationKey;
                }

                // The whole interval record is kept as the entry's value, so
                // ChangeUpdateIntervalForContent can pass it back to the database unchanged.
                FilterEntry filterEntry = new FilterEntry(localizedString.ToString(), intervalOption);
                filterEntry.LanguageKey = intervalOption.TranslationKey;

                ContentUpdateEntries.Add(filterEntry);
            }
        }

        /// <summary>
        /// Initializes the automatic application update entries.
        /// </summary>
        private void InitializeAutomaticApplicationUpdateEntries()
        {
            var localizedString = Application.Current.TryFindResource("WordForEnable");

            if (localizedString == null)
            {
                localizedString = "Enable";
            }

            // The boxed true is later read back through a bool? cast in
            // ChangeIsAutomaticApplicationUpdateEnable.
            FilterEntry enable = new FilterEntry(localizedString.ToString(), true);
            enable.LanguageKey = "WordForEnable";

            localizedString = Application.Current.TryFindResource("WordForDisable");

            if (localizedString == null)
            {
                localizedString = "Disable";
            }

            FilterEntry disable = new FilterEntry(localizedString.ToString(), false);
            disable.LanguageKey = "WordForDisable";

            // Enable must be added first and Disable second, because
            // GetAutomaticApplicationUpdateFilterIndex returns 0 when updates are active and 1
            // otherwise.
            AutomaticApplicationUpdateEntries.Add(enable);
            AutomaticApplicationUpdateEntries.Add(disable);
        }

        /// <summary>
        /// Initializes the automatic collection update entries.
        /// </summary>
        private void InitializeAutomaticCollectionUpdateEntries()
        {
            var localizedString = Application.Current.TryFindResource("WordForEnable");

            if (localizedString == null)
            {
                localizedString = "Enable";
            }

            FilterEntry enable = new FilterEntry(localizedString.ToString(), true);
            enable.LanguageKey = "WordForEnable";

            localizedString = Application.Current.TryFindResource("WordForDisable");

            if (localizedString == null)
            {
                localizedString = "Disable";
            }

            FilterEntry disable = new FilterEntry(localizedString.ToString(), false);
            disable.LanguageKey = "WordForDisable";

            // Follows the same ordering rule as the application list, which
            // GetAutomaticCollectionUpdateFilterIndex relies on.
            AutomaticCollectionUpdateEntries.Add(enable);
            AutomaticCollectionUpdateEntries.Add(disable);
        }

        /// <summary>
        /// Changes the update interval for content.
        /// </summary>
        public void ChangeUpdateIntervalForContent(object selectedItem)
        {

            // A null selection, or one of another type, ends the call without touching the
            // database.
            FilterEntry filterEntry = selectedItem as FilterEntry;

            if (filterEntry == null)
            {
                return;
            }

            // An entry whose value is not an interval record is ignored.
            IntervalsDatabaseEntry interval = filterEntry.Value as IntervalsDatabaseEntry;

            if (interval == null)
            {
                return;
            }

            CurrentRuntime.Databases.UpdaterDatabase.ChangeUpdateInterval(interval);
        }

        /// <summary>
        /// Changes the is automatic application update enable.
        /// </summary>
        public void ChangeIsAutomaticApplicationUpdateEnable(object selectedItem)
        {
            FilterEntry filterEntry = selectedItem as FilterEntry;

            if (filterEntry == null)
            {
                return;
            }

            // The as cast yields null unless the value is a boxed bool, so only the Enable and
            // Disable entries built above can change the setting.
            bool? option = filterEntry.Value as bool?;

            if (option == null)
            {
                return;
            }

            CurrentRuntime.Databases.UpdaterDatabase.ChangeAutoApplicationUpdateState((bool)option);
        }

        /// <summary>
        /// Changes the is automatic collection update enable.
        /// </summary>
        public void ChangeIsAutomaticCollectionUpdateEnable(object selectedItem)
        {
            FilterEntry filterEntry = selectedItem as FilterEntry;

            if (filterEntry == null)
            {
                return;
            }

            // The same check as the application setting: only a boxed bool value reaches the
            // database.
            bool? option = filterEntry.Value as bool?;

            if (option == null)
            {
                return;
            }

            CurrentRuntime.Databases.UpdaterDatabase.ChangeCollectionAutoUpdateState((bool)option);
        }

        /// <summary>
        /// Gets the interval filter index.
        /// </summary>
        public int GetIntervalFilterIndex()
        {
            int intervalFilterIndex = 0;
            // Parses the current interval's ID as an integer, and a failed parse leaves 0. IDs are
            // treated as 1-based and shifted to a 0-based list index, so ID "3" gives index 2,
            // while "0", "1" and unparsable IDs all give 0. A negative ID is returned unchanged.
            // The result matches the list position only when the intervals are listed in ID order
            // starting at 1.
            int.TryParse(CurrentRuntime.Databases.UpdaterDatabase.GetGeneralApplicationUpdateConfiguration().CurrentInterval.ID, out intervalFilterIndex);

            if (intervalFilterIndex > 0)
            {
                intervalFilterIndex--;
            }

            return intervalFilterIndex;
        }

        /// <summary>
        /// Gets the automatic application update filter index.
        /// </summary>
        public int GetAutomaticApplicationUpdateFilterIndex()
        {
            // Defaults to 1, the Disable entry, and switches to 0, the Enable entry, only when the
            // database reports automatic application updates as active.
            int AutomaticApplicationUpdateFilterIndex = 1;

            if (CurrentRuntime.Databases.UpdaterDatabase.IsAutoApplicationUpdateActivate)
            {
                AutomaticApplicationUpdateFilterIndex = 0;
            }

            return AutomaticApplicationUpdateFilterIndex;
        }

        /// <summary>
        /// Gets the automatic collection update filter index.
        /// </summary>
        public int GetAutomaticCollectionUpdateFilterIndex()
        {
            // Defaults to 1 (Disable) and becomes 0 (Enable) only when automatic collection
            // updates are active.
            int AutomaticCollectionUpdateFilterIndex = 1;

            if (CurrentRuntime.Databases.UpdaterDatabase.IsAutoCollectionUpdateActivate)
            {
                AutomaticCollectionUpdateFilterIndex = 0;
            }

            return AutomaticCollectionUpdateFilterIndex;
        }

        #endregion
    }
}
