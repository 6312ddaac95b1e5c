/*
 * Runs a CollectionWorker that updates, creates or deletes one collection while showing its
 * progress, then refreshes the collection counts of matching assets in the publication and image
 * views. Initialize picks the worker and sets exactly one of three mode flags from the
 * WorkingFlag. The worker's WorkingStateChange event feeds QueueState, and QueueSize is read from
 * WorkingQueueSize before work begins. The work starts on a background task when the progress bar
 * loads. On success SaveAndClose is sent to the UI thread; on a fault the error is shown and the
 * dialog closes.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;

using CALNORA.CatalogueVersion3.Assets;
using CALNORA.CatalogueVersion3.Assets.Collections;
using CALNORA.CatalogueVersion3.Assets.Collections.Working;
using CALNORA.CatalogueVersion3.Core;
using CALNORA.CatalogueVersion3.UserControls;
using CALNORA.CatalogueVersion3.Views.XamlControls.Images.DetailViews;

namespace CALNORA.CatalogueVersion3.Views.Dialogs
{
    public partial class CreateCollectionStateDialog : CollectionGUIDialog
    {
        #region Fields

        private CollectionWorker _worker;
        private int _queueSize;
        private int _queueState;
        private bool _isUpdateCollection;
        /// <summary>
        /// Initialize sets only one of these three flags, and ProgressBar_Loaded tests them in the
        /// order create, update, delete.
        /// </summary>
        private bool _isCreateNewCollection;
        private bool _isDeleteCollection;
        private List<Asset> _assetsToAdd;

        #endregion

        public enum WorkingFlag
        {
            Update, Create, Delete
        }

        #region Properties

        public CollectionWorker Worker
        {
            get { return _worker; }
            set { _worker = value; }
        }

        public int QueueSize
        {
            get { return _queueSize; }
            set
            {
                _queueSize = value;
                // The property name is raised so that bindings on this dialog refresh.
                RaisePropertyChanged("QueueSize");
            }
        }

        public int QueueState
        {
            get { return _queueState; }
            set
            {
                _queueState = value;
                RaisePropertyChanged("QueueState");
            }
        }

        public bool IsUpdateCollection
        {
            get { return _isUpdateCollection; }
            set
            {
                _isUpdateCollection = value;
                RaisePropertyChanged("IsUpdateCollection");
            }
        }

        public bool IsCreateNewCollection
        {
            get { return _isCreateNewCollection; }
            set
            {
                _isCreateNewCollection = value;
                RaisePropertyChanged("IsCreateNewCollection");
            }
        }

        public bool IsDeleteCollection
        {
            get { return _isDeleteCollection; }
            set
            {
                _isDeleteCollection = value;
                RaisePropertyChanged("IsDeleteCollection");
            }
        }

        public List<Asset> AssetsToAdd
        {
            get { return _assetsToAdd; }
            set { _assetsToAdd = value; }
        }

        #endregion

        #region Initialize

        public CreateCollectionStateDialog()
            : base(null)
        {
            // The parameterless form passes a null collection in update mode, so the null check in
            // Initialize applies to it.
            Initialize(null, WorkingFlag.Update);
        }

        public CreateCollectionStateDialog(Collection collection, List<Asset> assetsToAdd, WorkingFlag workTyp)
            : base(collection)
        {
            Initialize(assetsToAdd, workTyp);
        }

        /// <summary>
        /// originalCollectionID is used only by the builder in create mode.
        /// </summary>
        public CreateCollectionStateDialog(Collection collection, WorkingFlag workTyp, string originalCollectionID = "")
            : base(collection, originalCollectionID)
        {
            Initialize(null, workTyp);
        }

        /// <summary>
        /// Prepares the worker that updates, creates or deletes a collection
        /// </summary>
        private void Initialize(List<Asset> assetsToAdd, WorkingFlag workTyp)
        {
            InitializeComponent();

            switch (workTyp)
            {
                case WorkingFlag.Update:
                    IsUpdateCollection = true;
                    Title = CurrentLanguage.DialogTitleForUpdatingCollection;
                    Worker = new CollectionUpdater(AssignedCollection, CurrentRuntime.Databases.AssetDatabase);
                    break;

                case WorkingFlag.Create:
                    IsCreateNewCollection = true;
                    Title = CurrentLanguage.DialogTitleForCreatingCollection;
                    Worker = new CollectionBuilder(AssignedCollection, CurrentRuntime.Databases.AssetDatabase, OriginalCollectionID);
                    break;

                case WorkingFlag.Delete:
                    IsDeleteCollection = true;
                    Title = CurrentLanguage.DialogTitleForDeletingCollection;
                    Worker = new CollectionDeleter(AssignedCollection, CurrentRuntime.Databases.AssetDatabase);
                    break;
            }

            // Only update mode checks for a missing collection. This runs inside the constructor,
            // before the dialog is ever shown.
            if (IsUpdateCollection && AssignedCollection == null)
            {
                CloseDialog();
            }

            if (Worker != null)
            {
                // The handler is subscribed once per dialog, and each worker state change becomes
                // the new QueueState.
                Worker.WorkingStateChange += WorkingStateChange;
            }

            // The create and delete constructors pass null here, which is why UpdateCollection
            // checks for null before adding assets.
            AssetsToAdd = assetsToAdd;
        }

        private void WorkingStateChange(int queueState)
        {
            QueueState = queueState;
        }
        #endregion

        #region GUI Event Handler

        /// <summary>
        /// Work begins only once the progress bar has loaded, and it runs again on each Loaded
        /// event the bar raises.
        /// </summary>
        private void ProgressBar_Loaded(object sender, RoutedEventArgs e)
        {
            if (IsCreateNewCollection)
            {
                CreateCollection();
            }
            else if (IsUpdateCollection)
            {
                UpdateCollection();
            }
            else if (IsDeleteCollection)
            {
                DeleteCollection();
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Creates a new Collection
        /// </summary>
        private void CreateCollection()
        {
            // QueueSize is fixed before Work runs, and from then on QueueState only advances
            // through worker events.
            QueueSize = Worker.WorkingQueueSize;
            QueueState = 0;

            // Work and UpdateGUIAssets run off the UI thread, and only SaveAndClose is dispatched
            // back. The OnlyOnFaulted continuation runs OnWorkFailed only when the task throws.
            Task.Run(() =>
            {
                Worker.Work();
                UpdateGUIAssets();
                // The count is raised only after both Work and UpdateGUIAssets have finished
                // without throwing.
                ++CurrentRuntime.CollectionCount;

                Dispatcher.Invoke(new Action(() => { SaveAndClose(); }));
            }).ContinueWith(OnWorkFailed, TaskContinuationOptions.OnlyOnFaulted);
        }

        /// <summary>
        /// Updates an existing Collection
        /// </summary>
        private void UpdateCollection()
        {
            // The assets are queued with AddOrUpdate before WorkingQueueSize is read, so the queue
            // size is taken after they are added.
            if (AssetsToAdd != null)
            {
                foreach (Asset asset in AssetsToAdd)
                {
                    Worker.AddOrUpdate(asset);
                }
            }

            QueueSize = Worker.WorkingQueueSize;
            QueueState = 0;

            Task.Run(() =>
            {
                Worker.Work();
                UpdateGUIAssets();
                Dispatcher.Invoke(new Action(() => { SaveAndClose(); }));
            }).ContinueWith(OnWorkFailed, TaskContinuationOptions.OnlyOnFaulted);
        }

        private void DeleteCollection()
        {
            QueueSize = Worker.WorkingQueueSize;
            QueueState = 0;

            Task.Run(() =>
            {
                Worker.Work();
                UpdateGUIAssets();
                // If Work throws, the count is not lowered; the error is shown and the dialog
                // closes.
                --CurrentRuntime.CollectionCount;

                Dispatcher.Invoke(new Action(() => { SaveAndClose(); }));
            }).ContinueWith(OnWorkFailed, TaskContinuationOptions.OnlyOnFaulted);
        }

        private void OnWorkFailed(Task task)
        {
            // The continuation is not tied to the UI thread, so the message box and closing are
            // marshalled through Dispatcher.Invoke.
            Dispatcher.Invoke(new Action(() =>
            {
                // GetBaseException unwraps the task's AggregateException, so the message is the
                // one thrown inside Work or UpdateGUIAssets.
                MessageBox.Show(task.Exception.GetBaseException().Message, Title, MessageBoxButton.OK, MessageBoxImage.Error);
                CloseDialog();
            }));
        }

        /// <summary>
        /// Update the "assigned collections" variable of the assets.
        /// </summary>
        private void UpdateGUIAssets()
        {
            // This reads the worker's collection after Work, so it reflects the membership that
            // Work produced.
            foreach (var asset in Worker.AssignedCollection.Assets)
            {
                Asset assignedGUIAsset = null;

                if (asset is PublicationAsset)
                {
                    // If the view or its result list is missing, there is nothing to refresh for
                    // this asset.
                    if (CurrentRuntime.PublicationView == null || CurrentRuntime.PublicationView.Result == null)
                    {
                        continue;
                    }

                    // Matching by ID updates the instance held in the view's Result list rather
                    // than the collection's own instance.
                    assignedGUIAsset = CurrentRuntime.PublicationView.Result.Find(x => x.ID.Equals(asset.ID));
                }
                else if (asset is ImageAsset)
                {
                    if (CurrentRuntime.ImageView == null || CurrentRuntime.ImageView.Result == null)
                    {
                        continue;
                    }

                    assignedGUIAsset = CurrentRuntime.ImageView.Result.Find(x => x.ID.Equals(asset.ID));
                }

                // Assets that are neither publications nor images, or that have no match in the
                // view, leave this null and are skipped.
                if (assignedGUIAsset != null)
                {
                    // This method runs on the background task, so the database count and the
                    // setter both run inside Dispatcher.Invoke on the UI thread.
                    Dispatcher.Invoke(() => assignedGUIAsset.AssignedCollections = CurrentRuntime.Databases.AssetDatabase.InHowManyCollectionsIsAnAsset(assignedGUIAsset));
                }
            }
        }

        #endregion
    }
}
