using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Controls;
using CALNORA.CatalogueVersion3.Assets;

namespace CALNORA.CatalogueVersion3.Views.Controls.Views.Collections
{
    /// <summary>
    /// The header row of a collections view: the collections found, one of them selected. The
    /// view's asset list shows the assets of the selected collection.
    /// </summary>
    public partial class CollectionHeader : UserControl, INotifyPropertyChanged
    {
        #region Fields

        private List<Collection> _assignedCollections;

        #endregion

        #region Events

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raised with the index of the newly selected collection.
        /// </summary>
        public event Action<int> SelectedIndexChanged;

        #endregion

        #region Properties

        /// <summary>
        /// The collections to choose from; the first one is selected.
        /// </summary>
        public List<Collection> AssignedCollections
        {
            get { return _assignedCollections; }
            set
            {
                _assignedCollections = value;
                CollectionList.ItemsSource = value;
                CollectionList.SelectedIndex = (value != null && value.Count > 0) ? 0 : -1;
            }
        }

        public int SelectedIndex
        {
            get { return CollectionList.SelectedIndex; }
            set { CollectionList.SelectedIndex = value; }
        }

        public Collection SelectedCollection
        {
            get { return CollectionList.SelectedItem as Collection; }
        }

        #endregion

        public CollectionHeader()
        {
            InitializeComponent();
        }

        #region Event Handler

        private void CollectionList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            RaisePropertyChanged("SelectedCollection");
            if (SelectedIndexChanged != null)
                SelectedIndexChanged(SelectedIndex);
        }

        #endregion

        private void RaisePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
