/*
 * Shows converter topics in the Topics list, each with a units view that registers itself in
 * UnitViews, keyed by topic ID, when it loads. Setting Result clears that registry and passes the
 * new topics to ChangeTopicEntries. The show and hide methods, for one topic or for all, act only
 * on views that have registered. Each selection change in the list raises SelectionChanged with
 * whether anything is selected.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using CALNORA.CatalogueVersion3.Converter;
using CALNORA.CatalogueVersion3.Interfaces;
using CALNORA.CatalogueVersion3.UserControls;

namespace CALNORA.CatalogueVersion3.Views.Controls.Views.Converter
{
    /// <summary>
    /// The converter's view of topics: each topic with its header and its units
    /// (ConverterUnitViewDetails), whose units are shown or hidden per topic or all at once.
    /// </summary>
    public partial class ConverterBigDetails : ConverterViewControl, IDetailView<Topic>
    {
        #region Fields

        /// <summary>
        /// The units view of each topic shown, by topic ID
        /// </summary>
        private Dictionary<string, ConverterUnitViewDetails> _unitViews = new Dictionary<string, ConverterUnitViewDetails>();

        #endregion

        #region Constructor

        public ConverterBigDetails()
        {
            InitializeComponent();
        }

        #endregion

        #region Events

        /// <summary>
        /// Raised with IsAItemSelected on every selection change of the Topics list.
        /// </summary>
        public event IDetailViewEventHandler.DetailViewSelectionChanged SelectionChanged;

        #endregion

        #region Properties

        private Dictionary<string, ConverterUnitViewDetails> UnitViews
        {
            get { return _unitViews; }
            set { _unitViews = value; }
        }

        public bool IsAItemSelected
        {
            get { return Topics.SelectedItems.Count > 0; }
        }

        /// <summary>
        /// OfType drops any selected item that is not a Topic, and the result is a new list.
        /// </summary>
        public List<Topic> SelectedItems
        {
            get { return Topics.SelectedItems.OfType<Topic>().ToList(); }
        }

        /// <summary>
        /// Write-only. Clearing first drops the views of the previous topics; the new topics' views
        /// register again as they load.
        /// </summary>
        public List<Topic> Result
        {
            set
            {
                UnitViews.Clear();
                ChangeTopicEntries(Topics, value);
            }
        }

        /// <summary>
        /// Returns the list's own selection collection rather than a copy.
        /// </summary>
        public IList SelectedListItems
        {
            get { return Topics.SelectedItems; }
        }

        public double VerticalScrollOffset { get; set; }

        /// <summary>
        /// Are the units of every topic shown
        /// </summary>
        public bool IsAllUnitsOpen
        {
            // All is true on an empty dictionary, so this reports true while no units view has
            // loaded.
            get { return UnitViews.Values.All(unitView => unitView.IsDetailVisible); }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// A topic whose view has not loaded, or an unknown ID, is ignored.
        /// </summary>
        public void ShowUnitsFromTopic(string topicID)
        {
            ConverterUnitViewDetails unitView;
            if (UnitViews.TryGetValue(topicID, out unitView))
            {
                unitView.Show();
            }
        }

        public void HideUnitsFromTopic(string topicID)
        {
            ConverterUnitViewDetails unitView;
            if (UnitViews.TryGetValue(topicID, out unitView))
            {
                unitView.Hide();
            }
        }

        /// <summary>
        /// Reaches only the views that have loaded so far.
        /// </summary>
        public void ShowAllUnits()
        {
            foreach (ConverterUnitViewDetails unitView in UnitViews.Values)
            {
                unitView.Show();
            }
        }

        public void HideAllUnits()
        {
            foreach (ConverterUnitViewDetails unitView in UnitViews.Values)
            {
                unitView.Hide();
            }
        }

        /// <summary>
        /// The selection is cleared first, so passing null leaves nothing selected.
        /// </summary>
        public void SelectListItems(IList selectedItems)
        {
            Topics.SelectedItems.Clear();
            if (selectedItems == null)
            {
                return;
            }

            foreach (object item in selectedItems)
            {
                Topics.SelectedItems.Add(item);
            }
        }

        public void MoveToFirstSelectedItem()
        {
            if (Topics.SelectedItem != null)
            {
                Topics.ScrollIntoView(Topics.SelectedItem);
            }
        }

        public void Hide()
        {
            Visibility = Visibility.Collapsed;
        }

        public void Show()
        {
            Visibility = Visibility.Visible;
        }

        public void RefreshView()
        {
            Topics.Items.Refresh();
        }

        public void ResetSelection()
        {
            Topics.UnselectAll();
        }

        public void ResetScrollBarToTop()
        {
            // An empty list is left as it is.
            if (Topics.Items.Count > 0)
            {
                Topics.ScrollIntoView(Topics.Items[0]);
            }
        }

        #endregion

        #region Event handling

        /// <summary>
        /// A topic's units view shows the topic's visible units.
        /// </summary>
        private void UnitViewDetails_Loaded(object sender, RoutedEventArgs e)
        {
            // Ignores senders that are not units views and views whose data context is not a
            // Topic.
            if (!(sender is ConverterUnitViewDetails unitView)) return;
            if (!(unitView.DataContext is Topic topic)) return;

            unitView.Result = topic.VisibleUnits;
            // The indexer overwrites, so a view that loads again for the same topic ID replaces
            // the earlier entry.
            UnitViews[topic.ID] = unitView;
        }

        private void Topics_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            SelectionChanged?.Invoke(IsAItemSelected);
        }

        #endregion
    }
}
