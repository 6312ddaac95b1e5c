using log4net;
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Threading;

using CALNORA.CatalogueVersion3.API.Local;
using CALNORA.CatalogueVersion3.API.SQLite;
using CALNORA.CatalogueVersion3.API.Usage;
using CALNORA.CatalogueVersion3.API.Web;
using CALNORA.CatalogueVersion3.Core.Configuration;
using CALNORA.CatalogueVersion3.Interfaces;
using CALNORA.CatalogueVersion3.Models.Features;
using CALNORA.CatalogueVersion3.Models.Languages;
using CALNORA.CatalogueVersion3.SearchApplication;
using CALNORA.CatalogueVersion3.SQLite.Models.PersonalDB;
using CALNORA.CatalogueVersion3.ViewModels.Commands;
using CALNORA.CatalogueVersion3.Views;

namespace CALNORA.CatalogueVersion3.Core
{
    /// <summary>
    /// A static runtime collection holding only the current data, for simple and fast access.
    /// </summary>
    /// <remarks>
    /// Windows and views are kept in fields of type object: a field of a WPF type makes the whole
    /// class unloadable where WPF is missing, and the parts beneath the windows (databases,
    /// languages, inventory) are tested there.
    /// </remarks>
    public static partial class CurrentRuntime
    {
        #region Events

        /// <summary>
        /// Raised when an update starts
        /// </summary>
        public static event Action UpdateStarted;

        /// <summary>
        /// Raised when an update ends
        /// </summary>
        public static event Action UpdateFinished;

        /// <summary>
        /// Raised after the interface language has changed, on the UI thread
        /// </summary>
        public static event Action ApplicationLanguageChanged;

        /// <summary>
        /// Raised by the asset reader when the shown asset view changes
        /// </summary>
        public static event Action AssetViewChanged;

        #endregion

        #region Attributes

        /// <summary>
        /// Log4Net Logger
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger("CurrentRuntime");

        /// <summary>
        /// The built-in English language dictionary; the other languages are files in the gui
        /// ressources folder.
        /// </summary>
        private static readonly Uri EnglishLanguageDictionary = new Uri("/Ressources/Languages/English.xaml", UriKind.Relative);

        /// <summary>
        /// Currently connected Database Collection
        /// </summary>
        private static DatabaseController _databases = null;
        private static DownloadController _downloadController = null;
        /// <summary>
        /// Is an update process running
        /// </summary>
        private static bool _isUpdating = false;
        private static SolrSearchApplication _solrSearchServer = null;
        private static CatalogueFeatureList _features = null;
        private static Language _currentLanguage = null;
        private static GUILanguages _guiLanguages = null;
        private static PublicationLanguages _publicationLanguages = null;
        private static bool? _isInternalImageViewer = null;
        private static bool? _isInternalPublicationViewer = null;
        private static UsageApi _usageAPI = null;
        private static int? _collectionCount = null;
        private static DispatcherTimer _dragAndDropTimer = null;
        private static System.Timers.Timer _settingsUSBProgressbarTimer = null;
        private static IAssetView _currentAssetView = null;
        private static ContactContentCommands _contactContactCommands = null;
        /// <summary>
        /// The main window (Views.MainWindow)
        /// </summary>
        private static object _mainWindow = null;
        /// <summary>
        /// The contact view (ContactContent)
        /// </summary>
        private static object _contactContent = null;
        /// <summary>
        /// The converter's view (ConverterMasterView) and its commands
        /// </summary>
        private static object _converterView = null;
        private static ConverterViewCommands _converterViewCommands = null;

        #endregion

        #region Properties

        /// <summary>
        /// Currently connected Database Collection
        /// </summary>
        public static DatabaseController Databases
        {
            get
            {
                if (_databases == null)
                {
                    // Opens the five databases in the application's bin folder once; every later
                    // read returns the same controller.
                    _databases = new DatabaseController();
                }

                return _databases;
            }
        }

        public static DownloadController DownloadController
        {
            get
            {
                // Stays null until the start assigns it.
                return _downloadController;
            }

            set
            {
                _downloadController = value;
            }
        }

        /// <summary>
        /// Is an update process running
        /// </summary>
        public static bool IsUpdating
        {
            get
            {
                return _isUpdating;
            }

            private set
            {
                _isUpdating = value;
            }
        }

        /// <summary>
        /// The local search server. It is started on first use, so it starts after a search index
        /// update at start has been installed: at the end of the start, when the filter entries
        /// are read from it (FilterInitializer.ReadSolrFilter), or when the installed update waits
        /// for it.
        /// </summary>
        public static SolrSearchApplication SolrSearchServer
        {
            get
            {
                if (_solrSearchServer == null)
                {
                    _solrSearchServer = new SolrSearchApplication();
                    _solrSearchServer.Start();
                }

                return _solrSearchServer;
            }
        }

        /// <summary>
        /// True when the search server has been started and answers.
        /// </summary>
        public static bool IsSolrSearchServerRunning
        {
            get
            {
                return _solrSearchServer != null && _solrSearchServer.IsRunning;
            }
        }

        /// <summary>
        /// The executable of this application
        /// </summary>
        public static FileInfo CurrentApplicationExe
        {
            get
            {
                return new FileInfo(Assembly.GetEntryAssembly().Location);
            }
        }

        /// <summary>
        /// The features of the catalogue, with their switches from the personal database
        /// </summary>
        public static CatalogueFeatureList Features
        {
            get
            {
                if (_features == null)
                {
                    _features = new CatalogueFeatureList();
                }

                return _features;
            }
        }

        public static Feature PublicationFeature
        {
            get { return GetFeature("PublicationFeatureDisplayText"); }
        }

        public static Feature ImageFeature
        {
            get { return GetFeature("ImagesFeatureDisplayText"); }
        }

        public static Feature CollectionFeature
        {
            get { return GetFeature("CollectionsFeatureDisplayText"); }
        }

        public static Feature ConverterFeature
        {
            get { return GetFeature("ConverterFeatureDisplayText"); }
        }

        /// <summary>
        /// The user's settings, read from the personal database on each access
        /// </summary>
        public static ConfigurationDatabaseEntry CatalogueConfiguration
        {
            get
            {
                return Databases.PersonalDatabase.GetCatalogueConfiguration();
            }
        }

        /// <summary>
        /// The interface language, one of GUILanguages.Languages
        /// </summary>
        public static Language CurrentLanguage
        {
            get
            {
                return _currentLanguage;
            }

            set
            {
                _currentLanguage = value;
            }
        }

        /// <summary>
        /// The interface languages: English and the language files found
        /// </summary>
        public static GUILanguages GUILanguages
        {
            get
            {
                if (_guiLanguages == null)
                {
                    _guiLanguages = new GUILanguages();
                }

                return _guiLanguages;
            }
        }

        /// <summary>
        /// The languages of the published publications
        /// </summary>
        public static PublicationLanguages PublicationLanguages
        {
            get
            {
                if (_publicationLanguages == null)
                {
                    _publicationLanguages = new PublicationLanguages();
                }

                return _publicationLanguages;
            }
        }

        /// <summary>
        /// Are images opened in the internal reader; read from the personal database until set
        /// </summary>
        public static bool? IsInternalImageViewer
        {
            get
            {
                if (_isInternalImageViewer == null)
                {
                    _isInternalImageViewer = IsInternalViewer(CatalogueConfiguration.ImageStandardViewer);
                }

                return _isInternalImageViewer;
            }

            set
            {
                _isInternalImageViewer = value;
            }
        }

        /// <summary>
        /// Are publications opened in the internal reader; read from the personal database until
        /// set
        /// </summary>
        public static bool? IsInternalPublicationViewer
        {
            get
            {
                if (_isInternalPublicationViewer == null)
                {
                    _isInternalPublicationViewer = IsInternalViewer(CatalogueConfiguration.PublicationStandardViewer);
                }

                return _isInternalPublicationViewer;
            }

            set
            {
                _isInternalPublicationViewer = value;
            }
        }

        public static MainWindow MainWindow
        {
            get
            {
                return _mainWindow as MainWindow;
            }

            set
            {
                _mainWindow = value;
            }
        }

        /// <summary>
        /// The contact view; it sets itself when it is built
        /// </summary>
        public static ContactContent ContactContent
        {
            get
            {
                return _contactContent as ContactContent;
            }

            set
            {
                _contactContent = value;
            }
        }

        /// <summary>
        /// The commands of the contact view, built for it on first use
        /// </summary>
        public static ContactContentCommands ContactContactCommands
        {
            get
            {
                if (_contactContactCommands == null)
                {
                    _contactContactCommands = new ContactContentCommands(ContactContent);
                }

                return _contactContactCommands;
            }
        }

        /// <summary>
        /// The asset view the asset reader shows
        /// </summary>
        public static IAssetView CurrentAssetView
        {
            get
            {
                return _currentAssetView;
            }

            set
            {
                _currentAssetView = value;
            }
        }

        /// <summary>
        /// The converter's view of topics; it sets itself when it is built
        /// </summary>
        public static Views.Controls.Views.ConverterMasterView ConverterView
        {
            get
            {
                return _converterView as Views.Controls.Views.ConverterMasterView;
            }

            set
            {
                _converterView = value;
            }
        }

        /// <summary>
        /// The commands of the converter's view, built for it on first use
        /// </summary>
        public static ConverterViewCommands ConverterViewCommands
        {
            get
            {
                if (_converterViewCommands == null)
                {
                    _converterViewCommands = new ConverterViewCommands(ConverterView);
                }

                return _converterViewCommands;
            }
        }

        /// <summary>
        /// Records the usage of the catalogue in the usage database
        /// </summary>
        public static UsageApi UsageAPI
        {
            get
            {
                if (_usageAPI == null)
                {
                    _usageAPI = new UsageApi(Databases.UsageDatabase);
                }

                return _usageAPI;
            }
        }

        /// <summary>
        /// The number of collections; read from the asset database until set
        /// </summary>
        public static int CollectionCount
        {
            get
            {
                if (_collectionCount == null)
                {
                    _collectionCount = Databases.AssetDatabase.CollectionCount;
                }

                return _collectionCount.Value;
            }

            set
            {
                _collectionCount = value;
            }
        }

        /// <summary>
        /// The timer that tells a press on an asset from the start of a drag; DragAndDropControl
        /// stops it before it makes a new one.
        /// </summary>
        public static DispatcherTimer DragAndDropTimer
        {
            get
            {
                if (_dragAndDropTimer == null)
                {
                    _dragAndDropTimer = new DispatcherTimer();
                }

                return _dragAndDropTimer;
            }

            set
            {
                _dragAndDropTimer = value;
            }
        }

        /// <summary>
        /// The timer that refreshes the USB drives of the disc space settings
        /// </summary>
        public static System.Timers.Timer SettingsUSBProgressbarTimer
        {
            get
            {
                if (_settingsUSBProgressbarTimer == null)
                {
                    _settingsUSBProgressbarTimer = new System.Timers.Timer();
                }

                return _settingsUSBProgressbarTimer;
            }
        }

        /// <summary>
        /// The disc space view of the settings (Views.Controls.Settings.DiscSpaceLocal); it sets
        /// itself when it is built
        /// </summary>
        private static object _discSpaceLocalView = null;
        private static DiscSpaceLocalViewCommands _discSpaceLocalViewCommands = null;

        public static Views.Controls.Settings.DiscSpaceLocal DiscSpaceLocalView
        {
            get
            {
                return _discSpaceLocalView as Views.Controls.Settings.DiscSpaceLocal;
            }

            set
            {
                _discSpaceLocalView = value;
            }
        }

        /// <summary>
        /// The commands of the disc space view, built for it on first use
        /// </summary>
        public static DiscSpaceLocalViewCommands DiscSpaceLocalViewCommands
        {
            get
            {
                if (_discSpaceLocalViewCommands == null)
                {
                    _discSpaceLocalViewCommands = new DiscSpaceLocalViewCommands(DiscSpaceLocalView);
                }

                return _discSpaceLocalViewCommands;
            }
        }

        #endregion

        #region public Methods

        public static void RaiseUpdateStarted()
        {
            // IsUpdating changes only when at least one handler is attached, and only after all
            // handlers have returned, so a handler still sees the previous value.
            if (UpdateStarted != null)
            {
                UpdateStarted();
                IsUpdating = true;
            }
        }

        public static void RaiseUpdateFinished()
        {
            if (UpdateFinished != null)
            {
                UpdateFinished();
                IsUpdating = false;
            }
        }

        public static void RaiseAssetViewChanged()
        {
            if (AssetViewChanged != null)
            {
                AssetViewChanged();
            }
        }

        /// <summary>
        /// Makes the language the interface language: its dictionary replaces the language
        /// dictionary of the application (the first merged dictionary), the choice is stored in
        /// the personal database, and ApplicationLanguageChanged is raised. Runs on the UI thread.
        /// </summary>
        public static void ChangeNewCurrentLanguageXML(Language language)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                ResourceDictionary languageDictionary;
                try
                {
                    languageDictionary = LoadLanguageDictionary(language);
                }
                catch (Exception e)
                {
                    Log.Error(string.Format("Unable to load language '{0}' due to: {1}", language.Culture, e.Message), e);
                    return;
                }

                var mergedDictionaries = Application.Current.Resources.MergedDictionaries;
                if (mergedDictionaries.Count > 0)
                {
                    mergedDictionaries.RemoveAt(0);
                }
                mergedDictionaries.Insert(0, languageDictionary);

                CurrentLanguage = language;
                Databases.PersonalDatabase.UpdateSelectedGUILanguage(new ConfigurationDatabaseEntry() { SelectedGUILanguage = language.Culture });
                Log.Info(string.Format("Interface language is now '{0}'.", language.Culture));

                if (ApplicationLanguageChanged != null)
                {
                    ApplicationLanguageChanged();
                }
            });
        }

        /// <summary>
        /// Sets the interface language the personal database holds (a culture, e.g. "en"); English
        /// when none of the interface languages has it.
        /// </summary>
        public static void SetPersonalDBGUILanguage()
        {
            string storedCulture = CatalogueConfiguration.SelectedGUILanguage ?? string.Empty;
            var languages = GUILanguages.Languages;

            Language language = languages.Find(entry => entry.Culture.Equals(storedCulture, StringComparison.OrdinalIgnoreCase));
            if (language == null && storedCulture.Length >= 2)
            {
                language = languages.Find(entry => entry.Culture.StartsWith(storedCulture.Substring(0, 2), StringComparison.OrdinalIgnoreCase));
            }
            if (language == null)
            {
                language = languages.Find(entry => entry.ShortCut.Equals(LanguageFactory.Englisch.ShortCut));
            }

            ChangeNewCurrentLanguageXML(language);
        }

        /// <summary>
        /// Switches on the publication languages the personal database holds.
        /// </summary>
        public static void SetPublicationLanguageFromPersonalDB()
        {
            foreach (PublicationLanguageDatabaseEntry entry in Databases.PersonalDatabase.GetActivatedPublicationLanguages())
            {
                Language language = PublicationLanguages.Languages.Find(publicationLanguage => publicationLanguage.Culture.Equals(entry.CultureName));
                if (language != null)
                {
                    language.IsActivate = true;
                }
            }
        }

        #endregion

        #region private Methods

        private static Feature GetFeature(string languageKey)
        {
            return Features.FeatureList.Find(feature => feature.LanguageKey.Equals(languageKey));
        }

        /// <summary>
        /// The personal database stores a viewer as "internal" or "external"
        /// (Models.Settings.InternalExternalViewer).
        /// </summary>
        private static bool IsInternalViewer(string standardViewer)
        {
            return "internal".Equals(standardViewer);
        }

        /// <summary>
        /// The dictionary of a language file in the gui ressources folder, named
        /// "name.&lt;code&gt;.ext" like LanguageReader reads them; the built-in English one when no
        /// file is there for the language.
        /// </summary>
        private static ResourceDictionary LoadLanguageDictionary(Language language)
        {
            string languageFile = FindLanguageFile(language);
            if (languageFile == null)
            {
                return new ResourceDictionary() { Source = EnglishLanguageDictionary };
            }

            using (FileStream stream = File.OpenRead(languageFile))
            {
                return (ResourceDictionary)XamlReader.Load(stream);
            }
        }

        private static string FindLanguageFile(Language language)
        {
            string languageFolder = LocalDirectories.Folder_Ressources_GUI_AbsolutPath;
            if (!Directory.Exists(languageFolder))
            {
                return null;
            }

            var cultureInfo = language.CultureInfo;
            return Directory.GetFiles(languageFolder).FirstOrDefault(file =>
            {
                string[] nameParts = Path.GetFileName(file).Split('.');
                if (nameParts.Length < 2)
                {
                    return false;
                }
                string languageCode = nameParts[1];
                return languageCode.Equals(cultureInfo.Name)
                    || languageCode.Equals(cultureInfo.TwoLetterISOLanguageName)
                    || languageCode.Equals(cultureInfo.ThreeLetterISOLanguageName);
            });
        }

        #endregion
    }
}
