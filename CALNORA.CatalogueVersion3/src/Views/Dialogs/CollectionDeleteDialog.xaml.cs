/*
 * Confirms deletion of a whole collection. OK is wired to SaveAndClose, which closes the dialog
 * when no collection is assigned. Otherwise it hides the dialog and opens a
 * CreateCollectionStateDialog with the Delete flag on the main window.
 */
#region Using Directives

using CALNORA.CatalogueVersion3.Assets;
using CALNORA.CatalogueVersion3.Core;
using CALNORA.CatalogueVersion3.UserControls;

#endregion

namespace CALNORA.CatalogueVersion3.Views.Dialogs
{
    /// <summary> Interaction logic for CollectionDeleteDialog.xaml </summary>
    public partial class CollectionDeleteDialog
    {
        #region Constructors and Destructors

        public CollectionDeleteDialog()
        {
            Initialize();
        }

        public CollectionDeleteDialog(Collection assignedCollection)
            : base(assignedCollection)
        {
            Initialize();
        }

        #endregion

        #region Properties

        public override bool CanUserSaveCondition
        {
            // Only the presence of a collection matters here; the name is not checked.
            get { return AssignedCollection != null; }
        }

        #endregion

        #region Methods

        private void Initialize()
        {
            InitializeComponent();
            OkClickedEvent += SaveAndClose;
        }

        protected override void SaveAndClose()
        {
            // Without a collection the dialog is closed rather than hidden, and no state dialog
            // follows.
            if (!CanUserSaveCondition)
            {
                CloseDialog();
                return;
            }
            Continue();
        }

        private void Continue()
        {
            if (!CanUserSaveCondition) return;
            HideDialog();
            var createCollectionStateDialog = new CreateCollectionStateDialog(AssignedCollection, CreateCollectionStateDialog.WorkingFlag.Delete, "");
            // Unlike the sibling dialogs, this one always targets the main window and never falls
            // back to the asset reader.
            CurrentRuntime.MainWindow.ShowUserDialog(createCollectionStateDialog);
        }

        #endregion
    }
}
