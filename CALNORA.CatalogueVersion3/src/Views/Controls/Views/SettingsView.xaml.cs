/*
 * Code-behind for the settings panel. It gathers three list areas under a header row that offers
 * open-all and close-all. Header events open or close all three areas. Each area raises
 * `ViewVisibleStateChange`, and on that event the header recalculates whether to offer open-all.
 * Mouse-wheel input is turned into a scaled scroll offset.
 */
using System;
using System.Windows.Controls;
using System.Windows.Input;

namespace CALNORA.CatalogueVersion3.Views.Controls.Views
{
    /// <summary>
    /// Interaction logic for SettingsView.xaml
    /// </summary>
    public partial class SettingsView : UserControl
    {
        public SettingsView()
        {
            InitializeComponent();
            // The header starts with open-all inactive. It is only recalculated once one of the
            // areas raises `ViewVisibleStateChange`.
            ViewHeaderRow.IsOpenActive = false;
            SubscribeViewOpenCloseEvents();
        }

        private void SubscribeViewOpenCloseEvents()
        {
            FeatureListView.ViewVisibleStateChange += IsShowOpenAllButton;
            PublicationlanguageListView.ViewVisibleStateChange += IsShowOpenAllButton;
            GeneralConfigurationView.ViewVisibleStateChange += IsShowOpenAllButton;
        }

        private void LayoutRoot_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Moves the view by one fifth of the wheel delta, using integer division. For example,
            // a delta of 120 at offset 100 scrolls to 76.
            SettingsScrollViewer.ScrollToVerticalOffset(SettingsScrollViewer.ContentVerticalOffset - e.Delta / 5);
        }

        public void CloseAllLists()
        {
            this.FeatureListView.CloseFeature();
            this.PublicationlanguageListView.ClosePublicationLanguage();
            this.GeneralConfigurationView.CloseGeneralConfiguration();
        }
        
        public void OpenAllLists()
        {
            this.FeatureListView.OpenFeature();
            this.PublicationlanguageListView.OpenPublicationLanguage();
            this.GeneralConfigurationView.OpenGeneralConfiguration();
        }

        private void ViewHeaderRow_OpenAllAreasEvent(object sender, EventArgs e)
        {
            OpenAllLists();
        }

        private void ViewHeaderRow_CloseAllAreasEvent(object sender, EventArgs e)
        {
            CloseAllLists();
        }

        private void IsShowOpenAllButton()
        {
            // The value is true only if all three areas are visible. If any one area is closed,
            // open-all becomes active.
            var isOpen = FeatureListView.IsAreaVisible && PublicationlanguageListView.IsAreaVisible && GeneralConfigurationView.IsAreaVisible;

            ViewHeaderRow.IsOpenActive = !isOpen;
        }
    }
}
