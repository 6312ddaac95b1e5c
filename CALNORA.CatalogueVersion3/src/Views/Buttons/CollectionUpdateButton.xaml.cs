/*
 * Drives a button that updates an asset's collection. A click takes the bound asset and resolves
 * its master asset, then either hands a download package to the download controller when the
 * database reports an update, or updates the collection directly and refreshes the collection
 * view. The package carries callbacks for the queued, succeeded, failed and canceled outcomes.
 * Each callback runs on the UI thread through the Dispatcher, refreshes the database and views,
 * and ends by calling RaiseRemoveFromDownloadQueue on the asset. The bound asset's append and
 * remove queue events disable or enable the button and start or stop the update animation.
 */
namespace CALNORA.CatalogueVersion3.Views.Buttons
{
    using log4net;
    using CALNORA.CatalogueVersion3.API.Web;
    using CALNORA.CatalogueVersion3.Assets;
    using CALNORA.CatalogueVersion3.Core;
    using CALNORA.CatalogueVersion3.UserControls;
    using System;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media.Animation;

    /// <summary>
    /// Interaction logic for CollectionUpdateButton.xaml
    /// </summary>
    public partial class CollectionUpdateButton : UpdateCollectionAsset
    {
        private static readonly ILog Log = LogManager.GetLogger("CollectionUpdateButton");

        /// <summary>
        /// AssignedAsset Identifies the DependencyProperty dependency property.
        /// </summary>
        public static readonly DependencyProperty AssignedAssetProperty =
            DependencyProperty.Register("AssignedAsset", typeof(Asset), typeof(CollectionUpdateButton), new PropertyMetadata(null, (d, e) => AsiggendAssetChangedCallBack(d, e)));
        private Asset _internalAsset;

        /// <summary>
        /// Shadows the base class InternalAsset. The change callback writes this copy and the base
        /// one, while Button_Click writes only base.InternalAsset, which the queue handlers use, so
        /// the two can hold different assets.
        /// </summary>
        private Asset InternalAsset
        {
            get { return _internalAsset; }
            set { _internalAsset = value; base.InternalAsset = value; }
        }

        /// <summary>
        /// Reads false when no master asset is set, so only a master asset that exists and is
        /// waiting leads to a priority change.
        /// </summary>
        private bool IsMasterAssetWaitingForDownload
        {
            get
            {
                bool isWaitingForDownload = false;

                if (AssignedMasterAsset != null)
                {
                    isWaitingForDownload = AssignedMasterAsset.IsWaitingForDownload;
                }

                return isWaitingForDownload;
            }
        }

        /// <summary>
        /// True only when the master asset is neither queued nor waiting, which
        /// is the state in which a new package may be built and added.
        /// </summary>
        private bool IsMasterAssetNotInDownloadQueue
        {
            get
            {
                // Also false when no master asset is set.
                bool isNotInDownloadQueue = false;

                if (AssignedMasterAsset != null)
                {
                    isNotInDownloadQueue = AssignedMasterAsset.IsInDownloadQueue == false && AssignedMasterAsset.IsWaitingForDownload == false;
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
        /// Each new asset gets both queue handlers attached. Handlers on the previous asset are
        /// detached, so a button rebound to another asset no longer reacts to the old one's queue
        /// events.
        /// </summary>
        private static void AsiggendAssetChangedCallBack(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            CollectionUpdateButton button = d as CollectionUpdateButton;

            if (button == null)
            {
                return;
            }

            Asset newAsset = e.NewValue as Asset;
            Asset oldAsset = e.OldValue as Asset;

            if (oldAsset != null)
            {
                oldAsset.AppendToDownloadQueue -= button.AppendAssignedAssetToDownloadQueue;
                oldAsset.RemoveFromDownloadQueue -= button.RemoveAssignedAssetFromDownloadQueue;
            }

            if (newAsset != null)
            {
                // The shadowing setter updates both copies. A null new value leaves them holding
                // the previous asset.
                button.InternalAsset = newAsset;
                newAsset.AppendToDownloadQueue += button.AppendAssignedAssetToDownloadQueue;
                newAsset.RemoveFromDownloadQueue += button.RemoveAssignedAssetFromDownloadQueue;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CollectionUpdateButton"/> class.
        /// </summary>
        public CollectionUpdateButton()
        {
            this.InitializeComponent();

            // ApplicationUpdate is the starting tag. StartDownloadInternalAsset stops unless
            // SetAssetTag replaces it.
            this.AssetTag = PackageTag.ApplicationUpdate;
        }

        private void RemoveAssignedAssetFromDownloadQueue()
        {
            try
            {
                // Queue events may arrive off the UI thread. Dispatcher.Invoke runs the changes on
                // the control's thread and blocks the caller until they finish, and any exception
                // from the delegate comes back out of Invoke and is logged below.
                this.Dispatcher.Invoke(() =>
                {
                    this.StartUpdate.IsEnabled = true;
                    // Both flags are cleared on base.InternalAsset, which is the asset the click
                    // and the package callbacks work with.
                    base.InternalAsset.IsInDownloadQueue = false;
                    base.InternalAsset.IsWaitingForDownload = false;
                    CALNORA.CatalogueVersion3.Core.GUI.CatalogueAnimations.StopUpdateAnimation(this.UpdateIcon);
                });
            }
            catch (Exception ex)
            {
                Log.Error(string.Format("Unable to remove assigned asset from download queue due to: {0}", ex.Message), ex);
            }
        }

        private void AppendAssignedAssetToDownloadQueue()
        {
            try
            {
                this.Dispatcher.Invoke(() =>
                {
                    // Only the queued flag is set here. IsWaitingForDownload keeps its current
                    // value.
                    base.InternalAsset.IsInDownloadQueue = true;
                    this.StartUpdate.IsEnabled = false;
                    CALNORA.CatalogueVersion3.Core.GUI.CatalogueAnimations.StartUpdateAnimation(this.UpdateIcon);
                });
            }
            catch (Exception ex)
            {
                Log.Error(string.Format("Unable to add asset to download queue due to: {0}", ex.Message), ex);
            }
        }

        private void StartDownloadInternalAsset()
        {
            if (this.AssignedMasterAsset == null)
            {
                return;
            }

            this.SetAssetTag();

            // If the tag is still ApplicationUpdate after SetAssetTag, the method returns before
            // any package is built or any priority is changed.
            if (this.AssetTag == PackageTag.ApplicationUpdate)
            {
                return;
            }

            // The master asset is in one of three states. If it is neither queued nor waiting, a
            // new package is built and added. If it is waiting, the existing entry's priority is
            // raised. If it is queued but not waiting, nothing happens, so no second package is
            // added.
            if (this.IsMasterAssetNotInDownloadQueue)
            {
                this.InitializeDownloadPackage();
                // Callbacks are attached before StartDownload hands the package to the controller,
                // so they are in place whenever the controller invokes them.
                this.AddActionsToDownloadPackage();

                this.StartDownload();
            }
            else if (this.IsMasterAssetWaitingForDownload)
            {
                this.ChangeDownloadPriorityForAssignedAssetToHigh();
            }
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
            // The button stays disabled until RemoveAssignedAssetFromDownloadQueue re-enables it,
            // which stops another click from adding a second package in the meantime.
            this.StartUpdate.IsEnabled = false;
        }

        private void ChangeDownloadPriorityForAssignedAssetToHigh()
        {
            this.ChangeDownloadPriority();
            this.StartUpdate.IsEnabled = false;
        }

        private void ChangeDownloadPriority()
        {
            // The queued entry is addressed by base.InternalAsset's ID together with the current
            // tag.
            CurrentRuntime.DownloadController.ChangePriority(base.InternalAsset.ID, this.AssetTag, Priority.Instand);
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
                try
                {
                    this.Dispatcher.Invoke(() =>
                    {
                        // The waiting flag is cleared and the queued flag set before the event is
                        // raised, so listeners read the new state.
                        base.InternalAsset.IsWaitingForDownload = false;
                        base.InternalAsset.IsInDownloadQueue = true;
                        base.InternalAsset.RaiseIsInDownloadQueue();
                    });
                }
                catch (Exception ex)
                {
                    Log.Error(string.Format("Unable to add a package to download queue due to: {0}", ex.Message), ex);
                }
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
                // A canceled download takes the same path as a failed one: views are refreshed as
                // failed and the asset is still marked finished.
                this.UpdateFailed();
            };
        }

        private void UpdateSuccessfully()
        {
            try
            {
                this.Dispatcher.Invoke(() =>
                {
                    // These steps run as one synchronous block on the UI thread, in this order:
                    // database, collection asset, views, then the finish marking. The views are
                    // refreshed as successful whatever TryUpdateCollectionAsset returns.
                    this.UpdateDatabaseForSuccessfullyUpdatedAsset();
                    this.TryUpdateCollectionAsset();
                    this.UpdateImagePublicationAndCollectionViewForSuccessfullyUpdaded();
                    this.MarkAssignedAssetAsUpdateFinished();
                });
            }
            catch (Exception ex)
            {
                // If any step throws, the remaining ones are skipped, including the finish
                // marking.
                Log.Error(string.Format("Update of collection failed due to: {0}", ex.Message), ex);
            }
        }

        private void UpdateFailed()
        {
            try
            {
                this.Dispatcher.Invoke(() =>
                {
                    this.UpdateImagePublicationAndCollectionViewForFailedUpdaded();
                    this.MarkAssignedAssetAsUpdateFinished();
                });
            }
            catch (Exception ex)
            {
                Log.Error(string.Format("Unable to update view after failed update due to: {0}", ex.Message), ex);
            }
        }

        private void UpdateImagePublicationAndCollectionViewForSuccessfullyUpdaded()
        {
            this.UpdateAssignedAssetInImagePublicationAndCollectionViews(true);
        }

        private void UpdateImagePublicationAndCollectionViewForFailedUpdaded()
        {
            this.UpdateAssignedAssetInImagePublicationAndCollectionViews(false);
        }

        private void UpdateAssignedAssetInImagePublicationAndCollectionViews(bool updateSuccessfully)
        {
            // The image and publication views are refreshed before the collection view, both with
            // the same outcome flag.
            this.UpdateImageAndPublicationView(updateSuccessfully);
            this.UpdateCollectionView(updateSuccessfully);
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            base.InternalAsset = this.AssignedAsset;

            // The click does nothing when there is no asset or when IsEmptyAssetField reports its
            // CollectionID as empty.
            if (base.InternalAsset == null || base.InternalAsset.CollectionID.IsEmptyAssetField())
            {
                return;
            }

            // AssignedMasterAsset is read only after InitializeMasterAsset runs. A null result
            // ends the click with no download and no collection update.
            this.InitializeMasterAsset();

            if (this.AssignedMasterAsset == null)
            {
                return;
            }

            // When the database reports an update, the download path runs and finishing is left to
            // the package callbacks. Otherwise the collection is updated at once and only the
            // collection view is refreshed with the result. That path raises no queue events and
            // leaves the newer-version flag unchanged.
            if (CurrentRuntime.Databases.AssetDatabase.ExistAnUpdateForAsset(base.InternalAsset))
            {
                //It is neccesary to check if asset exist.
                this.StartDownloadInternalAsset();
            }
            else
            {
                bool updateSuccessfuly = this.TryUpdateCollectionAsset();
                this.UpdateCollectionView(updateSuccessfuly);
            }
        }

        private void MarkAssignedAssetAsUpdateFinished()
        {
            // This runs last on both the success and failure paths, and the flag is cleared before
            // the remove notification is raised.
            base.InternalAsset.AssetDocument.IsExistNewerVersion = false;
            base.InternalAsset.RaiseRemoveFromDownloadQueue();
        }
    }
}
