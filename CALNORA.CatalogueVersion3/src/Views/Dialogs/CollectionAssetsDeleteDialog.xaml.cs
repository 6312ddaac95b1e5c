/*
 * Removes a group of assets from the collection they belong to, then hands the changed collection
 * to a CreateCollectionStateDialog. At construction the collection is looked up from the first
 * asset's CollectionID in the runtime's collection view and stored both internally and as
 * AssignedCollection. When OK is clicked, every listed asset is removed and UpdateAndClose picks
 * Update, or Delete if the collection is left empty. The follow-up dialog is shown on the main
 * window when it is visible, otherwise on the asset reader.
 */
#region Using Directives

using System.Collections.Generic;
using System.Linq;
using System.Windows;
using CALNORA.CatalogueVersion3.Assets;
using CALNORA.CatalogueVersion3.Core;
using CALNORA.CatalogueVersion3.UserControls;

#endregion

namespace CALNORA.CatalogueVersion3.Views.Dialogs
{
    /// <summary> Interaction logic for CollectionAssetsDeleteDialog.xaml </summary>
    public partial class CollectionAssetsDeleteDialog
    {
        #region Fields

        private List<Asset> _assigenedAssets;
        private Collection _assignedCollection;

        #endregion

        #region Constructors and Destructors

        public CollectionAssetsDeleteDialog(List<Asset> assignedAssets)
        {
            Initialize(assignedAssets);
        }

        #endregion

        #region Properties

        public override bool CanUserSaveCondition
        {
            // Also requires the lookup in Initialize to have succeeded, so an empty asset list or
            // an unknown CollectionID keeps this false.
            get { return AssignedCollection != null && AssignedCollection.Name.Length > 0 && InternalAssignedCollection != null; }
        }

        public List<Asset> AssignedAssets
        {
            get { return _assigenedAssets; }
            set { _assigenedAssets = value; }
        }

        public Collection InternalAssignedCollection
        {
            get { return _assignedCollection; }
            set { _assignedCollection = value; }
        }

        #endregion

        #region Methods

        private void Initialize(List<Asset> assignedAssets)
        {
            InitializeComponent();
            OkClickedEvent += Enter_Click;
            AssignedAssets = assignedAssets;

            // Only the first asset decides which collection is used; an empty list returns here
            // with both collection properties left unset.
            Asset firstAsset = AssignedAssets.FirstOrDefault();
            if (firstAsset == null) return;

            // Find yields null when no collection in the view has a matching ID, and
            // AssignedCollection is then not assigned.
            InternalAssignedCollection = CurrentRuntime.CollectionView.Result.Find(x => x.ID.Equals(firstAsset.CollectionID));
            if (InternalAssignedCollection == null) return;

            AssignedCollection = InternalAssignedCollection;
        }

        private void UpdateAndClose()
        {
            HideDialog();
            CreateCollectionStateDialog.WorkingFlag workingFlag = CreateCollectionStateDialog.WorkingFlag.Update;
            // The count is read after the removal in Enter_Click: for example, a collection of 3
            // assets with all 3 removed has 0 left and is sent with Delete instead of Update.
            if (AssignedCollection.Assets.Count == 0) workingFlag = CreateCollectionStateDialog.WorkingFlag.Delete;
            var createCollectionStateDialog = new CreateCollectionStateDialog(AssignedCollection, workingFlag, "");
            // Shows the state dialog on whichever host is usable: the main window if visible, else
            // the asset reader.
            if (CurrentRuntime.MainWindow.IsVisible)
            {
                CurrentRuntime.MainWindow.ShowUserDialog(createCollectionStateDialog);
                return;
            }
            CurrentRuntime.AssetReader.ShowUserDialog(createCollectionStateDialog);
        }

        private void Enter_Click()
        {
            // Removal must come before UpdateAndClose, because its Update/Delete choice depends on
            // the remaining asset count.
            AssignedCollection.Remove(AssignedAssets);
            UpdateAndClose();
        }

        #endregion
    }
}
