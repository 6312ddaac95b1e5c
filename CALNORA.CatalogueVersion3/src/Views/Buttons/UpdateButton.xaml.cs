/*
 * Runs the update of a single image or publication asset from a button. A click picks a package
 * tag from the asset's type. It then either hands a new download package to the download
 * controller or, if the asset is already waiting, raises its priority. The package callbacks run
 * on the UI thread, update the asset database and the matching entry in the image or publication
 * view, and then mark the download finished. The bound asset's append and remove queue events
 * drive the button's enabled state and update animation. _downloadAsset keeps the asset the
 * package was built for, so the finish marking acts on that asset even if the binding changes.
 */
namespace CALNORA.CatalogueVersion3.Views.Buttons
{
    using log4net;
    using CALNORA.CatalogueVersion3.API.Web;
    using CALNORA.CatalogueVersion3.Assets;
    using CALNORA.CatalogueVersion3.Core;
    using CALNORA.CatalogueVersion3.UserControls;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for UpdateButton.xaml
    /// </summary>
    public partial class UpdateButton : UserControl
    {
        private static readonly ILog Log = LogManager.GetLogger("UpdateButton");

        /// <summary>
        /// AssignedAsset Identifies the DependencyProperty dependency property.
        /// </summary>
        public static readonly DependencyProperty AssignedAssetProperty =
            DependencyProperty.Register("AssignedAsset", typeof(Asset), typeof(UpdateButton), new PropertyMetadata(null, (d, e) => AsiggendAssetChangedCallBack(d, e)));
        private Asset _internalAsset;
        /// <summary>
        /// Starts as ApplicationUpdate, which makes StartDownloadInternalAsset stop. SetAssetTag
        /// overwrites it only for publication and image assets, and the value carries over between
        /// clicks.
        /// </summary>
        private PackageTag _assetTag;
        /// <summary>
        /// Replaced by a new package each time a download starts from an idle asset.
        /// </summary>
        private AssetDownloadPackage _downloadPackage;
        /// <summary>
        /// The asset the current package was built for. It is null until the first package is built
        /// and is read by MarkAssignedAssetAsUpdateFinished.
        /// </summary>
        private Asset _downloadAsset;

        /// <summary>
        /// Gets or sets the internal asset that is hosted by the user control
        /// </summary>
        /// <value>The internal asset.</value>
        public Asset InternalAsset
        {
            get { return _internalAsset; }
            set { _internalAsset = value; }
        }

        private PackageTag AssetTag
        {
            get { return _assetTag; }
            set { _assetTag = value; }
        }

        private AssetDownloadPackage DownloadPackage
        {
            get { return _downloadPackage; }
            set { _downloadPackage = value; }
        }

        private bool IsInternalAssetWaitingForDownload
        {
            get 
            {
                bool isWaitingForDownload = false;

                // Reads false when no asset is bound.
                if (InternalAsset != null)
                {
                    isWaitingForDownload = InternalAsset.IsWaitingForDownload;
                }

                return isWaitingForDownload; 
            }
        }

        /// <summary>
        /// True only when the asset is neither queued nor waiting, the one state
        /// in which a new package may be created.
        /// </summary>
        private bool IsInternalAssetNotInDownloadQueue
        {
            get
            {
                bool isNotInDownloadQueue = false;

                if (InternalAsset != null)
                {
                    // Both flags must be false. For example, queued true with waiting false gives
                    // false, and the click then does nothing.
                    isNotInDownloadQueue = InternalAsset.IsInDownloadQueue == false && InternalAsset.IsWaitingForDownload == false;
                }

                return isNotInDownloadQueue;
            }
        }

        /// <summary>
        /// Gets or sets the assigned asset.
        /// </summary>
        /// <value>The assigned asset.</value>
        public Asset AssignedAsset
        {
            get { return (Asset)GetValue(AssignedAssetProperty); }
            set { SetValue(AssignedAssetProperty, value); }
        }

        /// <summary>
        /// Both queue handlers are attached to every newly bound asset. They are detached from the
        /// previously bound asset, so it no longer toggles this button.
        /// </summary>
        private static void AsiggendAssetChangedCallBack(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            UpdateButton button = d as UpdateButton;
            
            if (button == null)
            {
                return;
            }

            Asset oldAsset = e.OldValue as Asset;

            if (oldAsset != null)
            {
                oldAsset.AppendToDownloadQueue -= button.AppendAssignedAssetToDownloadQueue;
                oldAsset.RemoveFromDownloadQueue -= button.RemoveAssignedAssetFromDownloadQueue;
            }

            Asset newAsset = e.NewValue as Asset;

            if (newAsset != null)
            {
                // A null new value leaves InternalAsset holding the previous asset, whose handlers
                // were just detached.
                button.InternalAsset = newAsset;
                newAsset.AppendToDownloadQueue += button.AppendAssignedAssetToDownloadQueue;
                newAsset.RemoveFromDownloadQueue += button.RemoveAssignedAssetFromDownloadQueue;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UpdateButton"/> class.
        /// </summary>
        public UpdateButton()
        {
            this.InitializeComponent();

            this.AssetTag = PackageTag.ApplicationUpdate;            
        }

        private void RemoveAssignedAssetFromDownloadQueue()
        {
            try
            {
                // Queue events may be raised off the UI thread. Dispatcher.Invoke runs the changes
                // on the control's thread and blocks until they finish, and exceptions from them
                // surface here and are logged.
                this.Dispatcher.Invoke(() =>
                {
                    this.StartUpdate.IsEnabled = true;
                    this.InternalAsset.IsInDownloadQueue = false;
                    this.InternalAsset.IsWaitingForDownload = false;
                    CALNORA.CatalogueVersion3.Core.GUI.CatalogueAnimations.StopUpdateAnimation(this.UpdateIcon);
                });
            }
            catch (Exception ex)
            {
                Log.Error(string.Format("Unable to remove assigned asset from download queue", ex.Message), ex);
            }
        }

        private void AppendAssignedAssetToDownloadQueue()
        {
            try
            {
                this.Dispatcher.Invoke(() =>
                {
                    // Only the queued flag is set. IsWaitingForDownload keeps its value.
                    this.InternalAsset.IsInDownloadQueue = true;
                    this.StartUpdate.IsEnabled = false;
                    CALNORA.CatalogueVersion3.Core.GUI.CatalogueAnimations.StartUpdateAnimation(this.UpdateIcon);
                });
            }
            catch (Exception ex)
            {
                Log.Error(string.Format("Unable to add assigned asset from download queue", ex.Message), ex);
            }
        }

        private void StartDownloadInternalAsset()
        {
            if (this.InternalAsset == null)
            {
                return;
            }

            this.SetAssetTag();

            // An asset of any type other than PublicationAsset or ImageAsset keeps the stored tag,
            // so it stops here while that tag is still ApplicationUpdate.
            if (this.AssetTag == PackageTag.ApplicationUpdate)
            {
                return;
            }

            // For an idle asset, a package is built, given its callbacks and handed to the
            // controller. For a waiting asset, the existing entry's priority is raised. For an
            // asset that is queued but not waiting, nothing happens, so no second package is
            // added.
            if (this.IsInternalAssetNotInDownloadQueue)
            {
                this.InitializeDownloadPackage();
                // Callbacks are set on the package before StartDownload hands it to the
                // controller, so they are in place whenever the controller invokes them.
                this.AddActionsToDownloadPackage();

                this.StartDownload();
            }
            else if (this.IsInternalAssetWaitingForDownload)
            {
                this.ChangeDownloadPriorityForAssignedAssetToHigh();
            }
        }

        private void SetAssetTag()
        {
            // The types are checked in this order, and the first match decides the tag.
            if (this.InternalAsset is PublicationAsset)
            {
                this.AssetTag = PackageTag.Publication;
            }
            else if (this.InternalAsset is ImageAsset)
            {
                this.AssetTag = PackageTag.Image;
            }
        }

        private void InitializeDownloadPackage()
        {
            // _downloadAsset is captured here so that the finish marking later acts on this asset,
            // even if AssignedAsset changes during the download.
            this._downloadAsset = this.InternalAsset;
            this.DownloadPackage = new AssetDownloadPackage(this.InternalAsset);
            // Every new package subscribes the main window's RefreshViewResult to its
            // EmptyFileEvent.
            this.DownloadPackage.EmptyFileEvent += CurrentRuntime.MainWindow.RefreshViewResult;
        }

        private void AddActionsToDownloadPackage()
        {
            this.AddActionToDownloadPackageForIsAddToDownloadQueue();
            this.AddActionToDownloadPackageForDownloadProccessIsSuccessfully();
            this.AddActionToDownloadPackageForDownloadCanceled();
            this.AddActionToDownloadPackageForProcessFailed();
        }

        private void StartDownload()
        {
            this.AddDownloadPackageToDownloadController();
            // The button stays disabled until RemoveAssignedAssetFromDownloadQueue runs, so
            // repeated clicks cannot queue another package.
            this.StartUpdate.IsEnabled = false;
        }

        private void ChangeDownloadPriorityForAssignedAssetToHigh()
        {
            this.ChangeDownloadPriority();
            this.StartUpdate.IsEnabled = false;
        }

        private void ChangeDownloadPriority()
        {
            // The queued entry is addressed by the asset's ID and the tag that SetAssetTag just
            // stored.
            CurrentRuntime.DownloadController.ChangePriority(this.InternalAsset.ID, this.AssetTag, Priority.Instand);
        }

        private void AddDownloadPackageToDownloadController()
        {
            CurrentRuntime.DownloadController.Add(this.DownloadPackage, this.AssetTag, Priority.Instand);
        }

        private void AddActionToDownloadPackageForIsAddToDownloadQueue()
        {
            //done later because we can update only gui controll thats created in STA Thread
            this.DownloadPackage.ActionAfterPackageAddToDownloadQueue = () =>
            {
                // This callback has no try/catch, so an exception from Invoke propagates to
                // whatever calls the action.
                this.Dispatcher.Invoke(() =>
                {
                    // Waiting is cleared and queued is set before the event is raised, so
                    // listeners see the queued state.
                    this.InternalAsset.IsWaitingForDownload = false;
                    this.InternalAsset.IsInDownloadQueue = true;
                    this.InternalAsset.RaiseIsInDownloadQueue();
                });
            };
        }

        private void AddActionToDownloadPackageForDownloadProccessIsSuccessfully()
        {
            //done later because we can update only gui controll thats created in STA Thread
            this.DownloadPackage.ActionAfterProcessSuccessfully = () =>
            {
                this.UpdateSuccessfully();
            };
        }

        private void AddActionToDownloadPackageForProcessFailed()
        {
            //done later because we can update only gui controll thats created in STA Thread
            this.DownloadPackage.ActionAfterProcessFailed = () =>
            {
                this.UpdateFailed();
            };
        }

        private void AddActionToDownloadPackageForDownloadCanceled()
        {
            //done later because we can update only gui controll thats created in STA Thread
            this.DownloadPackage.ActionAfterCanceled = () =>
            {
                // Cancellation reuses the failure path: the view entry's newer-version flag is
                // cleared, no preview refresh is raised, and the asset is marked finished.
                this.UpdateFailed();
            };
        }

        private void UpdateSuccessfully()
        {
            try
            {
                this.Dispatcher.Invoke(() =>
                {
                    // These steps run synchronously on the UI thread in this order: database, view
                    // entry, then the finish marking.
                    this.UpdateDatabaseForSuccessfullyUpdatedAsset();
                    this.UpdateImageAndPublicationViewForSuccessfullyUpdaded();
                    this.MarkAssignedAssetAsUpdateFinished();
                });
            }
            catch (Exception ex)
            {
                // If a step throws, the later ones are skipped, including the finish marking, and
                // only this log entry remains.
                Log.Error(string.Format("Updating publication asset failed due to: {0}", ex.Message), ex);
            }
        }

        private void UpdateFailed()
        {
            try
            {
                this.Dispatcher.Invoke(() =>
                {
                    this.UpdateImageAndPublicationViewForFailedUpdaded();
                    this.MarkAssignedAssetAsUpdateFinished();
                });
            }
            catch (Exception ex)
            {
                Log.Error(string.Format("Unable to update view after failed asset update due to: {0}", ex.Message), ex);
            }
        }

        private void UpdateDatabaseForSuccessfullyUpdatedAsset()
        {
            // Both database calls take InternalAsset, which is the asset bound when the callback
            // runs.
            CurrentRuntime.Databases.AssetDatabase.UpdateAkamaiSize(this.InternalAsset);
            CurrentRuntime.Databases.AssetDatabase.MarkAssetAsUpdated(this.InternalAsset);
        }

        private void UpdateImageAndPublicationViewForSuccessfullyUpdaded()
        {
            this.UpdateAssignedAssetInImageAndPublicationViews(true);
        }

        private void UpdateImageAndPublicationViewForFailedUpdaded()
        {
            this.UpdateAssignedAssetInImageAndPublicationViews(false);
        }

        private void UpdateAssignedAssetInImageAndPublicationViews(bool updateSuccessfully)
        {
            // The empty list covers a null Result and an asset of neither type. In those cases the
            // Count check below is false and nothing is changed.
            IEnumerable<Asset> assignedAssetInImageAndPublication = new List<Asset>();

            if (this.InternalAsset is PublicationAsset)
            {
                // The size-change notice is raised even when the view holds no matching entry.
                CurrentRuntime.MainWindow.PublicationsFeature.RaiseSizeChange();

                //Update publication asset
                if (CurrentRuntime.PublicationView.Result != null)
                {
                    // Entries are matched by ID. The query is deferred and runs when Count() and
                    // FirstOrDefault enumerate it.
                    assignedAssetInImageAndPublication = CurrentRuntime.PublicationView.Result.Where(item => item.ID.Equals(this.InternalAsset.ID));
                }
            }
            else if (this.InternalAsset is ImageAsset)
            {
                CurrentRuntime.MainWindow.ImagesFeature.RaiseSizeChange();
                
                //Update image asset
                if (CurrentRuntime.ImageView.Result != null)
                {
                    assignedAssetInImageAndPublication = CurrentRuntime.ImageView.Result.Where(item => item.ID.Equals(this.InternalAsset.ID));
                }
            }

            if (assignedAssetInImageAndPublication.Count() > 0)
            {
                // Only the first entry with the ID is changed. For example, if two entries share
                // the ID, the second is left untouched.
                Asset asset = assignedAssetInImageAndPublication.FirstOrDefault();
                // The newer-version flag is cleared after both success and failure. The preview
                // event is raised only after success.
                asset.AssetDocument.IsExistNewerVersion = false;
                
                if (updateSuccessfully == true)
                {
                    asset.RaisePreviewUpdated();                    
                }
            }
        }

        private void MarkAssignedAssetAsUpdateFinished()
        {
            // _downloadAsset is set in InitializeDownloadPackage, which runs before the callbacks
            // that lead here are attached.
            this._downloadAsset.AssetDocument.IsExistNewerVersion = false;
            this._downloadAsset.RaiseRemoveFromDownloadQueue();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Unlike CollectionUpdateButton, the click makes no database check for an available
            // update and goes straight to the download path.
            this.StartDownloadInternalAsset();
        }
    }
}
