/*
 * Lets the user pick one existing collection from a dropdown and then adds the given assets to it
 * by opening a CreateCollectionStateDialog in update mode. Initialize fills Names with a
 * placeholder entry followed by every collection sorted by name, then selects the placeholder, so
 * saving stays disabled until a real collection is chosen. Clicking OK runs Close, which either
 * just closes the dialog or calls Continue to hide this dialog and show the progress dialog.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using CALNORA.CatalogueVersion3.Assets;
using CALNORA.CatalogueVersion3.Core;
using CALNORA.CatalogueVersion3.Models.Filtering;
using CALNORA.CatalogueVersion3.UserControls;

namespace CALNORA.CatalogueVersion3.Views.Dialogs
{
    public partial class AddToCollectionDialog : CollectionGUIDialog
    {
        #region Fields

        private List<Asset> _assignedAssets;
        private ObservableCollection<FilterEntry> _names;

        #endregion

        #region Properties

        public override bool CanUserSaveCondition
        {
            get
            {
                // Index 0 is always the placeholder added first in InitializeNames, so a real
                // collection must be chosen; for example, picking the first collection by name
                // gives index 1. The parameterless constructor passes an empty list, so Count is 0
                // and saving stays disabled.
                return CollectionList.SelectedIndex > 0 && AssignedAssets.Count > 0;
            }
        }

        private List<Asset> AssignedAssets
        {
            get { return _assignedAssets; }
            set { _assignedAssets = value; }
        }

        public ObservableCollection<FilterEntry> Names
        {
            get { return _names; }
            set { _names = value; }
        }

        #endregion

        #region Initialize

        public AddToCollectionDialog()
        {
            Initialize(new List<Asset>());
        }

        public AddToCollectionDialog(List<Asset> assets)
        {
            Initialize(assets);
        }

        /// <summary>
        /// Initializes the AddToCollection-Dialog
        /// </summary>
        private void Initialize(List<Asset> assets)
        {
            Names = new ObservableCollection<FilterEntry>();

            InitializeNames();
            InitializeComponent();

            // This must come after InitializeComponent, which creates CollectionList; index 0
            // selects the placeholder.
            CollectionList.SelectedIndex = 0;
            AssignedAssets = assets;

            // OK is routed through Close, which decides whether any work is done.
            OkClickedEvent += Close;
        }

        /// <summary>
        /// Initializes the Dropdown with the names of all Collections.
        /// </summary>
        private void InitializeNames()
        {
            // The placeholder has no value, so if it were ever passed on, Continue would stop at
            // the Collection cast.
            Names.Add(new FilterEntry(CurrentLanguage.WordForSelectACollection));

            foreach (Collection c in CurrentRuntime.Databases.AssetDatabase.GetAllCollections().OrderBy(collection => collection.Name))
            {
                Names.Add(new FilterEntry(c.Name, c));
            }
        }
        #endregion

        #region Methods

        private void Close()
        {
            // If no collection is chosen or there are no assets, the dialog closes without
            // changing anything.
            if (!CanUserSaveCondition)
            {
                CloseDialog();
                return;
            }

            Continue();
        }

        /// <summary>
        /// Adding the selected assets to the Collection
        /// </summary>
        private void Continue()
        {
            if (!CanUserSaveCondition)
            {
                return;
            }

            var item = CollectionList.SelectedItem as FilterEntry;

            if (item == null)
            {
                return;
            }

            var collection = item.Value as Collection;

            if (collection == null)
            {
                return;
            }

            // This dialog is hidden rather than closed before the progress dialog takes over the
            // update.
            HideDialog();

            var dialog = new CreateCollectionStateDialog(collection, AssignedAssets, CreateCollectionStateDialog.WorkingFlag.Update);

            // The progress dialog is shown on the main window when it is visible, and otherwise on
            // the asset reader.
            if (CurrentRuntime.MainWindow.IsVisible)
            {
                CurrentRuntime.MainWindow.ShowUserDialog(dialog);
            }
            else
            {
                CurrentRuntime.AssetReader.ShowUserDialog(dialog);
            }
        }
        #endregion
    }
}
