/*
 * Removes a single asset from its collection and passes the result to a
 * CreateCollectionStateDialog. At construction the collection is looked up by the asset's
 * CollectionID in the runtime's collection view. If it is found, it becomes AssignedCollection. OK
 * removes the asset, then sends Update, or Delete if nothing is left. The follow-up appears on the
 * main window when visible, else on the asset reader.
 */
#region Using Directives

using System.Collections.Generic;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using CALNORA.CatalogueVersion3.API;
using CALNORA.CatalogueVersion3.Assets;
using CALNORA.CatalogueVersion3.Core;
using CALNORA.CatalogueVersion3.UserControls;

#endregion

namespace CALNORA.CatalogueVersion3.Views.Dialogs
{
    /// <summary> Interaction logic for CollectionPublicationNotPublishedDialog.xaml </summary>
    public partial class CollectionPublicationNotPublishedDialog
    {
        #region Fields

        private Asset _assigenedAsset;
        private Collection _assignedCollection;

        #endregion

        #region Constructors and Destructors

        public CollectionPublicationNotPublishedDialog(Asset assignedAsset)
        {
            Initialize(assignedAsset);
        }

        #endregion

        #region Properties

        public override bool CanUserSaveCondition
        {
            get { return AssignedCollection != null && AssignedCollection.Name.Length > 0 && InternalAssignedCollection != null; }
        }

        public Asset AssignedAsset
        {
            get { return _assigenedAsset; }
            set { _assigenedAsset = value; }
        }

        public Collection InternalAssignedCollection
        {
            get { return _assignedCollection; }
            set { _assignedCollection = value; }
        }

        #endregion

        #region Methods

        private void Initialize(Asset assignedAsset)
        {
            InitializeComponent();
            OkClickedEvent += Enter_Click;
            AssignedAsset = assignedAsset;

            // If no collection matches, AssignedCollection is not set and CanUserSaveCondition
            // stays false.
            InternalAssignedCollection = CurrentRuntime.CollectionView.Result.Find(x => x.ID.Equals(AssignedAsset.CollectionID));

            if (InternalAssignedCollection == null) return;

            AssignedCollection = InternalAssignedCollection;
        }

        private void UpdateAndClose()
        {
            HideDialog();
            CreateCollectionStateDialog.WorkingFlag workingFlag = CreateCollectionStateDialog.WorkingFlag.Update;
            // For example, a collection holding only this asset has 0 left after the removal and
            // is sent with Delete.
            if (AssignedCollection.Assets.Count == 0) workingFlag = CreateCollectionStateDialog.WorkingFlag.Delete;
            var createCollectionStateDialog = new CreateCollectionStateDialog(AssignedCollection, workingFlag, "");
            if (CurrentRuntime.MainWindow.IsVisible)
            {
                CurrentRuntime.MainWindow.ShowUserDialog(createCollectionStateDialog);
                return;
            }
            CurrentRuntime.AssetReader.ShowUserDialog(createCollectionStateDialog);
        }

        private void Enter_Click()
        {
            AssignedCollection.Find(AssignedAsset);
            // Must run before UpdateAndClose, whose Update/Delete choice reads the remaining
            // count.
            AssignedCollection.Remove(AssignedAsset);       
            UpdateAndClose();
        }

        #endregion

    }
}
