/*
 * Code-behind for a collapsible general-settings panel: it binds the language combo box to the
 * runtime's GUI language list and the settings grid to a new filter view model, but only when the
 * GUI resources folder exists. The refresh-rate, collection-update and application-update combo
 * boxes pass their selected item to that view model. Picking a language switches the runtime's
 * current language and reports its culture name to the usage API. The panel can be opened and
 * closed with its Open and Close buttons, which raise ViewVisibleStateChange, or by clicking any
 * text box that registers this control's loaded handler, which toggles the panel without raising
 * the event.
 */
using CALNORA.CatalogueVersion3.API.Local;
using CALNORA.CatalogueVersion3.Core;
using CALNORA.CatalogueVersion3.Core.Configuration;
using CALNORA.CatalogueVersion3.Models.Languages;
using CALNORA.CatalogueVersion3.UserControls;
using CALNORA.CatalogueVersion3.ViewModels.Views;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.IO;

namespace CALNORA.CatalogueVersion3.Views.Controls.Settings
{
    public partial class GeneralConfiguration : UserControl
    {
        GeneralSettingsFilterViewModel _viewModel;
        public GeneralSettingsFilterViewModel ViewModel
        {
            get { return _viewModel; }
            set { _viewModel = value; }
        }

        /// <summary>
        /// Timestamp, in milliseconds, of the last left click that toggled the panel; used to
        /// ignore clicks that follow it too quickly.
        /// </summary>
        private int _clickTimeStamp;
        public int ClickTimeStamp
        {
            get { return _clickTimeStamp; }
            set { _clickTimeStamp = value; }
        }

        public GUILanguages CurrentGUILanguages;
        public event System.Action ViewVisibleStateChange;

        private bool _isAreaVisible;
        public bool IsAreaVisible
        {
            get { return _isAreaVisible; }
            set { _isAreaVisible = value; }
        }

        public GeneralConfiguration()
        {
            InitializeComponent();

            // The data contexts and ViewModel are set only when the GUI resources folder is
            // present; otherwise they stay unset.
            if (Directory.Exists(LocalDirectories.Folder_Ressources_GUI_AbsolutPath))
            {
                CurrentGUILanguages = CurrentRuntime.GUILanguages;
                ComboBoxLanguage.DataContext = CurrentGUILanguages;
                ViewModel = new GeneralSettingsFilterViewModel();
                GridGeneralConfiguration.DataContext = ViewModel;
            }
        }

        private void Close_Clicked(object sender, RoutedEventArgs e)
        {
            CloseGeneralConfiguration();
            // Subscribers are notified only after the grid, buttons and IsAreaVisible reflect the
            // new state.
            ViewVisibleStateChange();
        }

        private void Open_Clicked(object sender, RoutedEventArgs e)
        {
            OpenGeneralConfiguration();
            ViewVisibleStateChange();
        }

        /// <summary>
        /// Hides the settings grid and swaps the buttons so that only Open shows;
        /// Click_MouseLeftButtonDown reads Close's visibility to decide which way to toggle.
        /// </summary>
        public void CloseGeneralConfiguration()
        {
            GridGeneralConfiguration.Visibility = Visibility.Collapsed;
            Open.Visibility = Visibility.Visible;
            Close.Visibility = Visibility.Collapsed;

            IsAreaVisible = false;
        }

        public void OpenGeneralConfiguration()
        {
            GridGeneralConfiguration.Visibility = Visibility.Visible;
            Open.Visibility = Visibility.Collapsed;
            Close.Visibility = Visibility.Visible;

            IsAreaVisible = true;
        }

        private void ComboRefreshRate_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox combo = sender as ComboBox;
            if (combo == null)
                return;
            ViewModel.ChangeUpdateIntervalForContent(combo.SelectedItem);
        }

        private void ComboCollectionUpdate_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox combo = sender as ComboBox;
            if (combo == null)
                return;
            ViewModel.ChangeIsAutomaticCollectionUpdateEnable(combo.SelectedItem);
        }

        private void ComboApplicationUpdate_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox combo = sender as ComboBox;
            if (combo == null)
                return;
            ViewModel.ChangeIsAutomaticApplicationUpdateEnable(combo.SelectedItem);
        }

        /// <summary>
        /// IsLoaded keeps selection changes made before the control has loaded from switching or
        /// reporting a language.
        /// </summary>
        private void LanguageList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (IsLoaded)
            {
                Language language = ComboBoxLanguage.SelectedItem as Language;
                CurrentRuntime.ChangeNewCurrentLanguageXML(language);
                CurrentRuntime.UsageAPI.SetSelectedApplicationLanguage(language.CultureInfo.ToString());
            }
        }

        private void TextBox_Loaded(object sender, RoutedEventArgs e)
        {
            TextBox _textBox = sender as TextBox;
            if (_textBox == null)
                return;
            // Passing true for handledEventsToo makes Click_MouseLeftButtonDown run even after the
            // TextBox has marked the mouse-down as handled. UndoLimit 0 keeps no undo history.
            _textBox.AddHandler(UIElement.MouseLeftButtonDownEvent, new MouseButtonEventHandler(Click_MouseLeftButtonDown), true);
            _textBox.UndoLimit = 0;
        }

        private void TextBox_UnLoaded(object sender, RoutedEventArgs e)
        {
            TextBox _textBox = sender as TextBox;
            if (_textBox == null)
                return;
            // A new delegate for the same instance method compares equal, so this removes the
            // handler added in TextBox_Loaded.
            _textBox.RemoveHandler(UIElement.MouseLeftButtonDownEvent, new MouseButtonEventHandler(Click_MouseLeftButtonDown));
        }

        private void LanguageList_Loaded(object sender, RoutedEventArgs e)
        {
            ComboBoxLanguage.SelectedItem = CurrentRuntime.CurrentLanguage;
        }

        /// <summary>
        /// Debounces the toggle: with a stored 5000, a click at 5080 is ignored, while one at 5150
        /// is stored and flips the panel. A collapsed Close button means the panel is shut, so it
        /// opens; otherwise it closes. ViewVisibleStateChange is not raised here.
        /// </summary>
        private void Click_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.Timestamp > (ClickTimeStamp + 100))
            {
                ClickTimeStamp = e.Timestamp;
                if (Close.Visibility == Visibility.Collapsed)
                    OpenGeneralConfiguration();
                else
                    CloseGeneralConfiguration();
            }
        }

        protected void RaiseViewVisibleStateChange()
        {
            // Unlike the button handlers, the null-conditional call does nothing when there are no
            // subscribers.
            ViewVisibleStateChange?.Invoke();
        }
    }
}
