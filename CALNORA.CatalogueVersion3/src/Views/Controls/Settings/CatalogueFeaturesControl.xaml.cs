/*
 * Lists the catalogue features in a collapsible settings panel and saves each feature's on/off
 * state to the personal database. The constructor binds the grid to the runtime's feature list and
 * hooks the ActiveStateChange event of each feature that exists to a handler that saves that one
 * flag. A click in the state column toggles the row's feature through ChangeActiveState, and that
 * event then drives the save. The state column is found by its header text, so the language
 * handler must keep that header current. The panel opens and closes through the Open and Close
 * buttons, or through a debounced mouse press on text boxes wired by TextBox_Loaded.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.ComponentModel;
using CALNORA.CatalogueVersion3.Models.Features;
using CALNORA.CatalogueVersion3.SQLite.Models.PersonalDB;
using CALNORA.CatalogueVersion3.Core;

namespace CALNORA.CatalogueVersion3.Views.Controls.Settings
{
    public partial class CatalogueFeaturesView : UserControl, INotifyPropertyChanged
    {
        #region Properties

        /// <summary>
        /// Set once in the constructor from CurrentRuntime.Features and also used as the root
        /// DataContext.
        /// </summary>
        private CatalogueFeatureList _features;
        /// <summary>
        /// Timestamp in milliseconds of the last press that Click_MouseLeftButtonDown accepted;
        /// starting at 0 lets the first press through once input time passes 100.
        /// </summary>
        private int _clickTimeStamp = 0;
        /// <summary>
        /// Set by OpenFeature and CloseFeature; unlike Features, its setter raises no
        /// PropertyChanged.
        /// </summary>
        private bool _isAreaVisible;

        public event PropertyChangedEventHandler PropertyChanged;
        public delegate void PublicationStateChangedHandler(object sender);

        public CatalogueFeatureList Features
        {
            get
            {
                return _features;
            }

            set
            {
                _features = value;
                RaisePropertyChanged("Features");
            }
        }

        public int ClickTimeStamp
        {
            get
            {
                return _clickTimeStamp;
            }
            set
            {
                _clickTimeStamp = value;
            }
        }

        public bool IsAreaVisible
        {
            get
            {
                return _isAreaVisible;
            }
            set
            {
                _isAreaVisible = value;
            }
        }

        #endregion
        
        public CatalogueFeaturesView()
        {
            InitializeComponent();

            
            this.Features = CurrentRuntime.Features;
            
            
            // The DataGrid's ItemsSource is "{Binding FeatureList}", so every feature becomes a row.
            root.DataContext = Features;
            
            // Renames the columns when the language changes, which also keeps the state-column
            // test in CheckAndChangeFeatureActivation matching.
            CurrentRuntime.ApplicationLanguageChanged += CurrentRuntime_ApplicationLanguageChanged;

            // Subscribe to active state change for all Features
            // If any changes in state, then it will update that in the database.
            if(CurrentRuntime.PublicationFeature != null)
                CurrentRuntime.PublicationFeature.ActiveStateChange += this.UpdateIsFeaturePublication;

            if (CurrentRuntime.ImageFeature != null)
                CurrentRuntime.ImageFeature.ActiveStateChange += this.UpdateIsFeatureImage;

            if (CurrentRuntime.CollectionFeature != null)
                CurrentRuntime.CollectionFeature.ActiveStateChange += this.UpdateIsFeatureCollection;

            if (CurrentRuntime.ConverterFeature != null)
                CurrentRuntime.ConverterFeature.ActiveStateChange += this.UpdateIsFeatureConverter;
        }
        #region State Changed Update Actions

        /// <summary>
        /// Builds a fresh entry with only the image flag set, so its other fields keep their
        /// defaults, and passes it to the image-specific update; the next three handlers do the
        /// same with their own flag and update method.
        /// </summary>
        private void UpdateIsFeatureImage(Boolean state)
        {
            ConfigurationDatabaseEntry configEntry = new ConfigurationDatabaseEntry();
            configEntry.IsActivateImageFeature = state;
            CurrentRuntime.Databases.PersonalDatabase.UpdateIsImageFeatureActivated(configEntry);
        }

        private void UpdateIsFeaturePublication(Boolean state)
        {
            ConfigurationDatabaseEntry configEntry = new ConfigurationDatabaseEntry();
            configEntry.IsActivatePublicationFeature = state;
            CurrentRuntime.Databases.PersonalDatabase.UpdateIsPublicationFeatureActivated(configEntry);
        }

        private void UpdateIsFeatureCollection(Boolean state)
        {
            ConfigurationDatabaseEntry configEntry = new ConfigurationDatabaseEntry();
            configEntry.IsActivateCollectionFeature = state;
            CurrentRuntime.Databases.PersonalDatabase.UpdateIsCollectionFeatureActivated(configEntry);
        }

        private void UpdateIsFeatureConverter(Boolean state)
        {
            ConfigurationDatabaseEntry configEntry = new ConfigurationDatabaseEntry();
            configEntry.IsActivateConverterFeature = state;
            CurrentRuntime.Databases.PersonalDatabase.UpdateIsConverterFeatureActivated(configEntry);
        }

        #endregion

        /// <summary>
        /// check and change activation, collection, converter, image and publication.
        /// </summary>
        /// <param name="selectedCell"></param>
        private void CheckAndChangeFeatureActivation(DataGridCellInfo selectedCell)
        {
            // Only clicks in the state column toggle a feature; this works because the language
            // handler rewrites Columns[3].Header to CurrentLanguage.WordForState, so after a
            // language switch the header and this word still agree.
            if (selectedCell.Column.Header.Equals(CurrentLanguage.WordForState) == true)
            {
                (selectedCell.Item as Feature).ChangeActiveState();
            }
        }

        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            // The CheckBox binds IsActivate one way, so ticking it never writes back. The state
            // changes only through ChangeActiveState on the row of the current cell, and
            // ActiveStateChange then persists it.
            DataGridCellInfo selectedCell = FeatureList.CurrentCell;
            CheckAndChangeFeatureActivation(selectedCell);
        }

        private void RaisePropertyChanged(String propertyName)
        {
            if (this.PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private void TextBox_Loaded(object sender, RoutedEventArgs e)
        {
            TextBox textBox = sender as TextBox;
            if (textBox != null)
            {
                // handledEventsToo is true because TextBox marks MouseLeftButtonDown as handled
                // itself; without it Click_MouseLeftButtonDown would never run for these boxes.
                textBox.AddHandler(TextBox.MouseLeftButtonDownEvent, new MouseButtonEventHandler(Click_MouseLeftButtonDown), true);
                textBox.UndoLimit = 0;
            }
        }

        private void TextBox_UnLoaded(object sender, RoutedEventArgs e)
        {
            TextBox textBox = sender as TextBox;
            if (textBox != null)
            {
                // A new delegate for the same method and instance equals the one added in
                // TextBox_Loaded, so this detaches it.
                textBox.RemoveHandler(TextBox.MouseLeftButtonDownEvent, new MouseButtonEventHandler(Click_MouseLeftButtonDown));
            }
        }

        /// <summary>
        /// update language on change
        /// </summary>
        private void CurrentRuntime_ApplicationLanguageChanged()
        {
            // Feature names are refreshed first, then the headers of columns 0, 2 and 3; the
            // header of column 1 is not changed here.
            this.Features.UpdateFeatureNames();


            FeatureList.Columns[0].Header = CurrentLanguage.WordForCatalogueFeature;
            FeatureList.Columns[2].Header = CurrentLanguage.WordForSize;
            FeatureList.Columns[3].Header = CurrentLanguage.WordForState;
        }

        private void FeatureList_SizeChanged(object sender, SizeChangedEventArgs e)
        {
        }
        private void Close_Clicked(object sender, RoutedEventArgs e)
        {
            CloseFeature();
            // Runs after the visibility change, so subscribers already see the new IsAreaVisible
            // value.
            ViewVisibleStateChange();
        }

        private void Open_Clicked(object sender, RoutedEventArgs e)
        {
            OpenFeature();
            ViewVisibleStateChange();
        }
        public void CloseFeature()
        {
            // Hides the grid and both text boxes and swaps the buttons so only Open shows;
            // OpenFeature mirrors this, and Click_MouseLeftButtonDown reads the visibility of
            // Close to tell which state the panel is in.
            FeatureList.Visibility = Visibility.Collapsed;
            txtboxSize.Visibility = Visibility.Collapsed;
            txtboxState.Visibility = Visibility.Collapsed;
            Open.Visibility = Visibility.Visible;
            Close.Visibility = Visibility.Collapsed;
            
            IsAreaVisible = false;
            

        }
        public void OpenFeature()
        {
            FeatureList.Visibility = Visibility.Visible;
            txtboxSize.Visibility = Visibility.Visible;
            txtboxState.Visibility = Visibility.Visible;
            Open.Visibility = Visibility.Collapsed;
            Close.Visibility = Visibility.Visible;

            IsAreaVisible = true;
            

        }

        public event Action ViewVisibleStateChange;
        protected void RaiseViewVisibleStateChange()
        {
            ViewVisibleStateChange?.Invoke();
        }

        ///<summary>
        ///  Click on the box and toggles the switch on / off
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Click_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // A press counts only if it comes more than 100 ms after the last accepted one. For
            // example, with the last press at 5000, a press at 5080 is ignored because 5080 > 5100
            // fails, and one at 5150 toggles the panel and becomes the new mark.
            if (e.Timestamp > ClickTimeStamp + 100)
            {
                ClickTimeStamp = e.Timestamp;
                // If Close is collapsed the panel is closed, so the press opens it; otherwise the
                // press closes it. Unlike the button handlers, this path does not invoke
                // ViewVisibleStateChange.
                if ( Close.Visibility == Visibility.Collapsed )
                {
                    OpenFeature();
                }
                else
                {
                    CloseFeature();
                }
            }
        }
    }
}
