/*
 * Code-behind for the converter topic master view. The constructor registers the view as the
 * runtime's converter view and hands `converterBigDetails` to the base class as its big view.
 * Per-topic and all-area show/hide requests are passed on to that control. After each per-topic
 * change, the view recalculates which state the base class's show/hide-all button should display.
 * On load, it shows the big view and reads the converter sort list, and it retries on later loads
 * while that list is still null.
 */
using CALNORA.CatalogueVersion3.Views.Controls.Views.Converter;
using System;
using System.Windows;

namespace CALNORA.CatalogueVersion3.Views.Controls.Views
{
    public partial class ConverterMasterView : CALNORA.CatalogueVersion3.UserControls.TopicMasterView
    {
        /// <summary>
        /// Set to true by `BigDetailView_Loaded` when the sort list could not be read yet, so that
        /// a later load tries again.
        /// </summary>
        public bool IsNotInitialized { get => _isNotInitialized; set => _isNotInitialized = value; }

        private bool _isNotInitialized = false;

        public ConverterMasterView() : base()
        {
            InitializeComponent();
            // Stores this instance globally, and each new construction replaces the stored
            // reference.
            Core.CurrentRuntime.ConverterView = this;
            IsZoomInAndOutVisible = false;
            this.BigView = converterBigDetails;
            IsButtonForShowHideAllAreasVisible = true;
            IsUnselectAllVisible = false;
            // The base class raises this event with the open/closed state requested for all areas,
            // and `OpenClosedArea` applies it to every unit.
            this.OpenCloseAreaStateChanged += OpenClosedArea;

        }

        private void ConverterMasterview_SelectionChanged(bool newState)
        {
            foreach (CALNORA.CatalogueVersion3.Converter.Topic item in SelectedItems)
            {
                Console.WriteLine(item);
            }
        }

        private void BigDetailView_Loaded(object sender, RoutedEventArgs e)
        {
            // On the first load, the view is shown and the sort list is read once, and then the
            // flag is cleared.
            if (IsFirstTab)
            {
                this.ShowBigView();
                this.SortByEntries = Core.Configuration.SortLists.SortListForConverter;
                IsFirstTab = false;
            }
            else if (this.SortByEntries == null && IsNotInitialized)
            {
                // Reached only when an earlier load ended with a null sort list, so this load
                // retries the same setup.
                this.ShowBigView();
                IsNotInitialized = false;
                this.SortByEntries = Core.Configuration.SortLists.SortListForConverter;
            }

            // If the configuration still has no list, set the flag so that the next `Loaded` event
            // tries again.
            if (SortByEntries == null)
            {
                IsNotInitialized = true;
            }
        }

        public void ShowUnits(string assigendTopicID)
        {
            converterBigDetails.ShowUnitsFromTopic(assigendTopicID);
            // Opening or closing one topic can change whether every unit is open, so the button
            // state is recalculated.
            IsShowOpenAllButton();
        }

        public void HideUnits(string assigendTopicID)
        {
            converterBigDetails.HideUnitsFromTopic(assigendTopicID);
            IsShowOpenAllButton();
        }

        private void OpenClosedArea(bool isOpen)
        {
            if (isOpen)
            {
                converterBigDetails.ShowAllUnits();
            }
            else
            {
                converterBigDetails.HideAllUnits();
            }
        }

        //To switch the button between Show all/hide all areas

        public void IsShowOpenAllButton()
        {
            // Passes false when every unit is open and true otherwise.
            if (converterBigDetails.IsAllUnitsOpen)
            {
                ShowOpenAllAreaButton(false);
            }
            else
            {
                ShowOpenAllAreaButton(true);
            }
        }
    }
}
