using System.Windows;
using System.Windows.Controls;
using log4net;
using CALNORA.CatalogueVersion3.Core;
using CALNORA.CatalogueVersion3.Interfaces;
using CALNORA.CatalogueVersion3.Models.Features;

namespace CALNORA.CatalogueVersion3.Views
{
    /// <summary>
    /// The main window: one area for each feature of the catalogue, the search box, the overview
    /// of the running downloads, and a layer over everything for user dialogs and the locked
    /// screen.
    /// </summary>
    public partial class MainWindow : Window
    {
        #region Fields

        private static readonly ILog Log = LogManager.GetLogger("MainWindow");

        /// <summary>
        /// Is a download running; the overview of the running downloads shows while it is.
        /// </summary>
        public static readonly DependencyProperty IsDownloadRunningProperty = DependencyProperty.Register(
                                  "IsDownloadRunning",
                                  typeof(bool),
                                  typeof(MainWindow),
                                  new PropertyMetadata(false));

        #endregion

        #region Properties

        public bool IsDownloadRunning
        {
            get { return (bool)GetValue(IsDownloadRunningProperty); }
            set { SetValue(IsDownloadRunningProperty, value); }
        }

        public Feature PublicationsFeature
        {
            get { return CurrentRuntime.PublicationFeature; }
        }

        public Feature ImagesFeature
        {
            get { return CurrentRuntime.ImageFeature; }
        }

        public Feature CollectionsFeature
        {
            get { return CurrentRuntime.CollectionFeature; }
        }

        public Feature ConverterFeature
        {
            get { return CurrentRuntime.ConverterFeature; }
        }

        #endregion

        #region Constructor

        public MainWindow()
        {
            InitializeComponent();
            CurrentRuntime.MainWindow = this;

            // A download may already run when the window opens (the start queues the search
            // index), and the overview only hears of the next start.
            IsDownloadRunning = CurrentRuntime.DownloadController != null && CurrentRuntime.DownloadController.IsDownloading;

            JoinPublicationsAndImages();
            InitializeConverterAndCalculatorAreas();
            JoinCollections();
            JoinSearch();
        }

        /// <summary>
        /// Hosts the publication and image areas and starts the automatic content update
        /// (MainWindow.PublicationsAndImages.cs).
        /// </summary>
        partial void JoinPublicationsAndImages();

        /// <summary>
        /// Hosts the collections area (MainWindow.Collections.cs).
        /// </summary>
        partial void JoinCollections();

        /// <summary>
        /// Hosts the search box and the publication and image filters, which start the first
        /// search of their areas (MainWindow.Search.cs).
        /// </summary>
        partial void JoinSearch();

        #endregion

        #region Public methods

        /// <summary>
        /// Shows the dialog over the window until it asks to be hidden (IModualDialog) or
        /// HideCurrentDialogScreen is called. A dialog shown before is replaced.
        /// </summary>
        public void ShowUserDialog(UserControl dialog)
        {
            DialogLayer.ShowUserDialog(dialog);
        }

        /// <summary>
        /// Locks the window while the catalogue hands work to another program (mail, printer).
        /// </summary>
        public void ShowApplicationLockedScreen()
        {
            DialogLayer.ShowApplicationLockedScreen();
        }

        /// <summary>
        /// Hides the dialog layer: the user dialog and the locked screen.
        /// </summary>
        public void HideCurrentDialogScreen()
        {
            DialogLayer.HideCurrentDialogScreen();
        }

        /// <summary>
        /// Tells the user that the disk has not enough space for what was asked: the settings
        /// area shows the disk space used and available.
        /// </summary>
        public void IsNotEnoughSpaceAvailable()
        {
            Log.Warn("Not enough disk space available.");
            Dispatcher.Invoke(() =>
            {
                FeatureAreas.SelectedItem = SettingsTab;
            });
        }

        public void OpenCollectionArea()
        {
            Dispatcher.Invoke(() =>
            {
                FeatureAreas.SelectedItem = CollectionsTab;
            });
        }

        #endregion

        #region Converter and calculator

        /// <summary>
        /// The filter of the converter area: topic group and decimal places
        /// </summary>
        public Controls.Filter.ConverterFilter FilterForConverterArea
        {
            get { return ConverterFilterArea.Content as Controls.Filter.ConverterFilter; }
        }

        /// <summary>
        /// The calculator in the tools area
        /// </summary>
        private Controls.Calculator.Calculator Calculator
        {
            get { return CalculatorArea.Content as Controls.Calculator.Calculator; }
        }

        /// <summary>
        /// Reads the converter's topics from the converter database into its view: all of them,
        /// or the topic of the filter's topic entry (its value is the topic ID; the first entry,
        /// "all groups", has none), and with a search text those whose name holds it. The decimal
        /// places chosen in the filter apply to them.
        /// </summary>
        public void StartConverterSearch(string searchText, Models.Filtering.FilterEntry topicEntry)
        {
            System.Collections.Generic.List<Converter.Topic> topics = CurrentRuntime.Databases.ConverterDatabase.GetConverterTopics();

            string topicID = topicEntry?.Value as string;
            if (topicID != null)
            {
                topics = topics.FindAll(topic => topic.ID.Equals(topicID));
            }
            if (!string.IsNullOrEmpty(searchText))
            {
                topics = topics.FindAll(topic => topic.Name.IndexOf(searchText, System.StringComparison.CurrentCultureIgnoreCase) >= 0);
            }

            CurrentRuntime.ConverterView.ReadingResult(topics);

            Models.Filtering.FilterEntry decimalPlacesEntry = FilterForConverterArea?.DecimalPlaces.SelectedItem as Models.Filtering.FilterEntry;
            if (decimalPlacesEntry != null)
            {
                ChangeConverterDecimalPlaces(decimalPlacesEntry);
            }
        }

        /// <summary>
        /// Shows the converter's topics with the decimal places of the entry (its value); the
        /// first entry, which has none, sets the topics' default back.
        /// </summary>
        public void ChangeConverterDecimalPlaces(Models.Filtering.FilterEntry decimalPlacesEntry)
        {
            System.Collections.Generic.List<Converter.Topic> topics = CurrentRuntime.ConverterView?.Result;
            if (topics == null)
            {
                return;
            }

            foreach (Converter.Topic topic in topics)
            {
                if (decimalPlacesEntry.Value is int)
                {
                    topic.ChangeDecimalPlaces((int)decimalPlacesEntry.Value);
                }
                else
                {
                    topic.ResetDecimalPlaces();
                }
            }
        }

        /// <summary>
        /// Places the converter's view, toolbar and filter (whose start reads the topics) and the
        /// calculator in their areas; the keys the window receives go to the calculator (Ctrl+V
        /// pastes into it while the mouse is over it).
        /// </summary>
        private void InitializeConverterAndCalculatorAreas()
        {
            // The view registers itself in CurrentRuntime; the toolbar's commands and the
            // filter's search work on it. It is the only tab of its area, so it opens in its big
            // view when it is first shown.
            Controls.Views.ConverterMasterView converterView = new Controls.Views.ConverterMasterView();
            converterView.IsFirstTab = true;
            ConverterViewArea.Content = converterView;
            ConverterToolbarArea.Content = new Controls.Toolbars.ConverterToolbar();
            ConverterFilterArea.Content = new Controls.Filter.ConverterFilter();

            CalculatorArea.Content = new Controls.Calculator.Calculator();

            PreviewKeyDown += ConverterAndCalculator_PreviewKeyDown;
        }

        private void ConverterAndCalculator_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            Calculator.CalculatorApplicationKeyHandler(e);
        }

        #endregion
    }
}
