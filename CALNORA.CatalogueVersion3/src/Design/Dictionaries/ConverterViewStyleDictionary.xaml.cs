using CALNORA.CatalogueVersion3.Converter;
using CALNORA.CatalogueVersion3.Core;
using System.Windows;
using System.Windows.Controls;

namespace CALNORA.CatalogueVersion3.Design.Dictionaries
{
    public partial class ConverterViewStyleDictionary
    {
        /// <summary>
        /// Each topic of the converter's view merges a dictionary of its own (ConverterBigDetails),
        /// so the fields below keep the state of that topic.
        /// </summary>
        public ConverterViewStyleDictionary()
        {
            InitializeComponent();
        }

        /// <summary>
        /// AssignedTopicID, Open and Close each hold a single value, overwritten by every Loaded
        /// event of the matching element.
        /// </summary>
        private string _assignedTopicID;

        public string AssignedTopicID
        {
            get { return _assignedTopicID; }
            set { _assignedTopicID = value; }
        }

        private Button _open;

        public Button Open
        {
            get { return _open; }
            set { _open = value; }
        }

        private Button _close;

        public Button Close
        {
            get { return _close; }
            set { _close = value; }
        }

        private void AssignedTopic_Loaded(object sender, RoutedEventArgs e)
        {
            // Expects Button → ListBoxItem → Topic through DataContext; any other shape is
            // ignored.
            if (!(sender is Button button)) return;
            if (!(button.DataContext is ListBoxItem listItem)) return;
            if (!(listItem.DataContext is Topic selectedTopic)) return;

            AssignedTopicID = selectedTopic.ID;
        }

        private void Close_Click(object sender, RoutedEventArgs e)
        {
            if (!(sender is Button button)) return;
            if (!(button.DataContext is ListBoxItem listItem)) return;
            if (!(listItem.DataContext is Topic topic)) return;

            // Hides the units
            CurrentRuntime.ConverterView.HideUnits(topic.ID);
            // Open and Close must both have loaded before a click, otherwise these references are
            // null. The swap keeps exactly one of them visible.
            Open.Visibility = Visibility.Visible;
            Close.Visibility = Visibility.Collapsed;
        }

        private void Open_Click(object sender, RoutedEventArgs e)
        {
            if (!(sender is Button button)) return;
            if (!(button.DataContext is ListBoxItem listItem)) return;
            if (!(listItem.DataContext is Topic topic)) return;

            // Shows the units
            CurrentRuntime.ConverterView.ShowUnits(AssignedTopicID);
            Open.Visibility = Visibility.Collapsed;
            Close.Visibility = Visibility.Visible;
        }

        private void Open_Loaded(object sender, RoutedEventArgs e)
        {
            // Stores null when the sender is not a Button.
            Open = (sender as Button);
        }

        private void Close_Loaded(object sender, RoutedEventArgs e)
        {
            Close = (sender as Button);
        }

    }
}
