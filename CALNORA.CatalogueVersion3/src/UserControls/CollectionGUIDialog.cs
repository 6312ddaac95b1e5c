using System.ComponentModel;
using CALNORA.CatalogueVersion3.Assets;

namespace CALNORA.CatalogueVersion3.UserControls
{
    /// <summary>
    /// The base of the dialogs that work on a collection: the collection they show or change, the
    /// collection a duplicate was made from, and whether the user can save. OK can be pressed
    /// while the user can save; abort closes the dialog.
    /// </summary>
    public class CollectionGUIDialog : GUIDialog, INotifyPropertyChanged
    {
        #region Fields

        private Collection _assignedCollection;
        private string _originalCollectionID;

        #endregion

        #region Events

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Properties

        public Collection AssignedCollection
        {
            get { return _assignedCollection; }
            set
            {
                _assignedCollection = value;
                RaisePropertyChanged("AssignedCollection");
            }
        }

        /// <summary>
        /// The collection the assigned one is a copy of; empty when it is none.
        /// </summary>
        public string OriginalCollectionID
        {
            get { return _originalCollectionID; }
            set { _originalCollectionID = value; }
        }

        /// <summary>
        /// Whether OK can be pressed: a dialog tells what it needs to save.
        /// </summary>
        public virtual bool CanUserSaveCondition
        {
            get { return AssignedCollection != null; }
        }

        #endregion

        #region Constructors

        public CollectionGUIDialog()
            : this(null)
        {
        }

        public CollectionGUIDialog(Collection collection)
            : this(collection, string.Empty)
        {
        }

        public CollectionGUIDialog(Collection collection, string originalCollectionID)
        {
            AssignedCollection = collection;
            OriginalCollectionID = originalCollectionID;
            OKCondition = x => CanUserSaveCondition;
            AbortClickedEvent += CloseDialog;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Hides the dialog and asks its owner to take it away.
        /// </summary>
        public void CloseDialog()
        {
            HideDialog();
            RaiseDialogHideIsRequested();
        }

        /// <summary>
        /// Closes the dialog when its work is done; the collections area shows the collections
        /// as they are now.
        /// </summary>
        protected virtual void SaveAndClose()
        {
            CloseDialog();
            Core.CurrentRuntime.MainWindow.ReloadCollectionArea();
        }

        protected void RaisePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
