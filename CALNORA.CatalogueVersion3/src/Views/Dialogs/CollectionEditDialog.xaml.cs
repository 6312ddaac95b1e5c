/*
 * Edits an existing collection or fills in a new one, including the order of its assets and their
 * removal. The createNewCollection flag sets the title and decides whether OK sends the collection
 * to CreateCollectionStateDialog with Create, forwarding OriginalCollectionID, or with Update.
 * Both paths require a non-empty name, hide this dialog, and show the follow-up on the main window
 * if it is visible, else on the asset reader. The per-row buttons carry their asset in Tag.
 * ContainsMoreThanOneAsset is recomputed at start and after every removal, and raises a change
 * notification each time.
 */
#region Using Directives

using System.Windows;
using System.Windows.Controls;
using CALNORA.CatalogueVersion3.Assets;
using CALNORA.CatalogueVersion3.Core;
using CALNORA.CatalogueVersion3.UserControls;

#endregion

namespace CALNORA.CatalogueVersion3.Views.Dialogs
{
    /// <summary> Interaction logic for CollectionEditDialog.xaml </summary>
    public partial class CollectionEditDialog
    {
        #region Fields

        /// <summary>
        /// Set once in Initialize; SaveAndClose reads it to choose between the Create and Update
        /// paths.
        /// </summary>
        private bool _isCreatingNewCollection;
                           
        private bool _containsMoreThanOneAsset;
        
        #endregion

        #region Constructors and Destructors

        public CollectionEditDialog()
        {
            Initialize();
        }

        /// <summary>
        /// originalCollectionID is handed to the base; Continue later reads OriginalCollectionID
        /// from there for the Create case.
        /// </summary>
        public CollectionEditDialog(Collection assignedCollection, bool createNewCollection = false, string originalCollectionID = "")
            : base(assignedCollection, originalCollectionID)
        {
            Initialize(createNewCollection, originalCollectionID);
        }

        #endregion

        #region Properties

        public override bool CanUserSaveCondition
        {
            // For example, a collection whose name is "" fails this check, so both save paths
            // return without hiding the dialog.
            get { return AssignedCollection != null && AssignedCollection.Name.Length > 0; }
        }

        private bool IsCreatingNewCollection
        {
            get { return _isCreatingNewCollection; }
            set { _isCreatingNewCollection = value; }
        }

        /// <summary>
        /// Every assignment raises PropertyChanged, even when the value is unchanged.
        /// </summary>
        public bool ContainsMoreThanOneAsset
        {
            get { return _containsMoreThanOneAsset; }
            set
            {
                _containsMoreThanOneAsset = value;
                RaisePropertyChanged("ContainsMoreThanOneAsset");
            }
        }

        #endregion

        #region Methods

        private void Initialize(bool createNewCollection = false, string originalCollectionID = "")
        {
            InitializeComponent();
            OkClickedEvent += SaveAndClose;
            IsCreatingNewCollection = createNewCollection;
            // For example, 1 asset gives false and 2 assets give true.
            ContainsMoreThanOneAsset = AssignedCollection.Assets.Count > 1;
            if (createNewCollection)
            {
                Title = CurrentLanguage.DialogTitleForNewCollection;
                return;
            }
            Title = CurrentLanguage.DialogTitleForEditCollection;
        }

        /// <summary>
        /// Neither branch checks CanUserSaveCondition here; Continue and UpdateAndClose each check
        /// it themselves.
        /// </summary>
        protected override void SaveAndClose()
        {
            if (!IsCreatingNewCollection)
            {
                UpdateAndClose();
                return;
            }
            Continue();
        }

       
        private void Continue()
        {
            if (!CanUserSaveCondition) return;
            HideDialog();
            // Only the create path forwards OriginalCollectionID; UpdateAndClose passes an empty
            // string instead.
            var createCollectionStateDialog = new CreateCollectionStateDialog(AssignedCollection, CreateCollectionStateDialog.WorkingFlag.Create, OriginalCollectionID);
            if (CurrentRuntime.MainWindow.IsVisible)
            {
                CurrentRuntime.MainWindow.ShowUserDialog(createCollectionStateDialog);
                return;
            }
            CurrentRuntime.AssetReader.ShowUserDialog(createCollectionStateDialog);
        }

        private void UpdateAndClose()
        {
            if (!CanUserSaveCondition) return;
            HideDialog();
            var createCollectionStateDialog = new CreateCollectionStateDialog(AssignedCollection, CreateCollectionStateDialog.WorkingFlag.Update, "");
            if (CurrentRuntime.MainWindow.IsVisible)
            {
                CurrentRuntime.MainWindow.ShowUserDialog(createCollectionStateDialog);
                return;
            }
            CurrentRuntime.AssetReader.ShowUserDialog(createCollectionStateDialog);
        }

        private void MoveDown(object sender, RoutedEventArgs e)
        {
            // A sender that is not a Button, or a Tag that is not an Asset, makes the click do
            // nothing.
            var clickedButton = sender as Button;
            if (clickedButton == null) return;
            var selectedAsset = clickedButton.Tag as Asset;
            if (selectedAsset == null) return;

            // Both the stored order number and the displayed list are moved, so the two stay in
            // the same order.
            AssignedCollection.MoveDownAssetOrderNumber(selectedAsset);
            AssignedCollection.AssetGUIListMoveDown(selectedAsset);
        }

        private void MoveUp(object sender, RoutedEventArgs e)
        {
            var clickedButton = sender as Button;
            if (clickedButton == null) return;
            var selectedAsset = clickedButton.Tag as Asset;
            if (selectedAsset == null) return;

            AssignedCollection.MoveUPAssetOrderNumber(selectedAsset);
            AssignedCollection.AssetGUIListMoveUp(selectedAsset);
        }

        private void Remove(object sender, RoutedEventArgs e)
        {
            var clickedButton = sender as Button;
            if (clickedButton == null) return;
            var selectedAsset = clickedButton.Tag as Asset;
            if (selectedAsset == null) return;

            AssignedCollection.Remove(selectedAsset);

            // Recomputed after each removal: for example, removing one asset from 2 leaves 1, so
            // the value becomes false.
            ContainsMoreThanOneAsset = AssignedCollection.Assets.Count > 1;
        }

        #endregion
    }
}
