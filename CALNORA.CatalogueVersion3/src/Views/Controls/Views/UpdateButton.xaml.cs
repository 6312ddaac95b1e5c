/*
 * A button control that queues a publication or image asset for download at Priority.Instand, and
 * shows the asset's queue state through its enabled state and an icon animation. The asset arrives
 * through the AssignedAsset dependency property, whose change callback stores it in InternalAsset
 * and subscribes the control to the asset's append and remove queue events. A click builds an
 * AssetDownloadPackage with callbacks for queued, success, cancel and failure, each run on the UI
 * thread through Dispatcher.Invoke. The success, cancel and failure callbacks update the matching
 * entry in the publication or image result view and then raise the asset's remove event, whose
 * handler re-enables the button and stops the animation.
 */
namespace CALNORA.CatalogueVersion3.Views.Controls.Views
{
    using System;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using log4net;
    using CALNORA.CatalogueVersion3.API.Web;
    using CALNORA.CatalogueVersion3.Assets;
    using CALNORA.CatalogueVersion3.Core;
    using CALNORA.CatalogueVersion3.Core.GUI;
    using CALNORA.CatalogueVersion3.Exceptions;

    public partial class UpdateButton : UserControl
    {
        /// <summary>
        /// Registers AssignedAsset with a null default, and every change of value, including the
        /// first binding, runs AsiggendAssetChangedCallBack.
        /// </summary>
        public static readonly DependencyProperty AssignedAssetProperty = DependencyProperty.Register("AssignedAsset", typeof(Asset), typeof(UpdateButton), new PropertyMetadata(null, AsiggendAssetChangedCallBack));

        private static readonly ILog Log = LogManager.GetLogger("UpdateButton");

        /// <summary>
        /// The asset that clicks and queue handlers act on; the change callback sets it for each
        /// non-null assigned asset.
        /// </summary>
        private Asset _internalAsset;

        public Asset InternalAsset
        {
            get
            {
                return this._internalAsset;
            }

            set
            {
                this._internalAsset = value;
            }

        }

        /// <summary>
        /// Handles the asset's RemoveFromDownloadQueue event by clearing both queue flags,
        /// re-enabling the button and stopping the animation. Dispatcher.Invoke runs these steps on
        /// the control's thread and blocks the caller until they finish, so the event can be raised
        /// from any thread.
        /// </summary>
        private void Value_RemoveFromDownloadQueue()
        {
            try
            {
                this.Dispatcher.Invoke(
                () =>
                {
                    this.StartUpdate.IsEnabled = true;
                    this.InternalAsset.IsInDownloadQueue = false;
                    this.InternalAsset.IsWaitingForDownload = false;
                    CatalogueAnimations.StopUpdateAnimation(this.UpdateIcon);
                });
            }
            catch (Exception ex)
            {
                // The exception is logged and not rethrown, so a failed view update does not reach
                // whoever raised the event.
                Log.Error(string.Format("Unable update view due to: {0}", ex.Message), ex);
            }
        }

        /// <summary>
        /// Handles AppendToDownloadQueue by setting IsInDownloadQueue, disabling the button and
        /// starting the animation; IsWaitingForDownload is left as it is.
        /// </summary>
        private void AssignedAsset_AppendToDownloadQueue()
        {
            try
            {
                this.Dispatcher.Invoke(
                    () =>
                    {
                        this.InternalAsset.IsInDownloadQueue = true;
                        this.StartUpdate.IsEnabled = false;
                        CatalogueAnimations.StartUpdateAnimation(this.UpdateIcon);
                    });
            }
            catch (Exception ex)
            {
                Log.Error(string.Format("Unable update view due to: {0}", ex.Message), ex);
            }
        }

        public Asset AssignedAsset
        {
            get
            {
                return (Asset)GetValue(AssignedAssetProperty);
            }

            set
            {
                this.SetValue(AssignedAssetProperty, value);
            }
        }

        /// <summary>
        /// Only non-null assets are subscribed, and the previous asset's handlers are detached
        /// first, so a reused control reacts only to events from its current asset.
        /// </summary>
        private static void AsiggendAssetChangedCallBack(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The callback is static, so the control is recovered from d, and any other object
            // type is ignored.
            UpdateButton updateButton = d as UpdateButton;
            if (updateButton == null)
            {
                return;
            }

            Asset oldValue = e.OldValue as Asset;
            if (oldValue != null)
            {
                oldValue.AppendToDownloadQueue -= updateButton.AssignedAsset_AppendToDownloadQueue;
                oldValue.RemoveFromDownloadQueue -= updateButton.Value_RemoveFromDownloadQueue;
            }

            Asset newValue = e.NewValue as Asset;
            if (newValue != null)
            {
                updateButton.InternalAsset = newValue;
                newValue.AppendToDownloadQueue += updateButton.AssignedAsset_AppendToDownloadQueue;
                newValue.RemoveFromDownloadQueue += updateButton.Value_RemoveFromDownloadQueue;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UpdateButton"/> class.
        /// Constructor
        /// </summary>
        public UpdateButton()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Does nothing when no asset has been assigned yet.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
           
            if (this.InternalAsset == null)
            {
                return;
            }
            
            // ApplicationUpdate acts as the unsupported-type marker here: only PublicationAsset
            // and ImageAsset change it, so any other asset type keeps it and the method returns
            // before anything is queued.
            PackageTag packageTag = PackageTag.ApplicationUpdate;
            
            if (this.InternalAsset is PublicationAsset)
            {
                packageTag = PackageTag.Publication;
            }
            else if (this.InternalAsset is ImageAsset)
            {
                packageTag = PackageTag.Image;
            }

            if (packageTag == PackageTag.ApplicationUpdate)
            {
                return;
            }

            // Three cases follow: with neither flag set a new package is queued; with
            // IsWaitingForDownload set the existing entry is only raised in priority; with the
            // asset already in the queue and not waiting, the click does nothing.
            if (!this.InternalAsset.IsInDownloadQueue && !this.InternalAsset.IsWaitingForDownload)
            {
                Asset queuedAsset = this.InternalAsset;
                AssetDownloadPackage packageDescription = new AssetDownloadPackage(this.InternalAsset);
                packageDescription.EmptyFileEvent += CurrentRuntime.MainWindow.RefreshViewResult;
                // Runs once the controller has accepted the package, switching the asset from
                // waiting to queued on the UI thread.
                packageDescription.ActionAfterPackageAddToDownloadQueue = delegate
                {
                    this.Dispatcher.Invoke(
                        () =>
                        {
                            this.InternalAsset.IsWaitingForDownload = false;
                            this.InternalAsset.IsInDownloadQueue = true;
                            this.InternalAsset.RaiseIsInDownloadQueue();
                        });
                };

                // On success the database size and updated mark are written first, the preview
                // state is reset next, and the remove event is raised last, so the button
                // re-enables only after the views reflect the new version.
                packageDescription.ActionAfterProcessSuccessfully = delegate
                    {
                        this.Dispatcher.Invoke(
                            () =>
                        {
                            CurrentRuntime.Databases.AssetDatabase.UpdateAkamaiSize(this.InternalAsset);
                            CurrentRuntime.Databases.AssetDatabase.MarkAssetAsUpdated(this.InternalAsset);

                            #region Update lifecycle status in preview logic
                            // Starts empty so that the check below finds nothing when the asset is
                            // neither a publication nor an image document, or when the matching
                            // result view is null.
                            System.Collections.Generic.IEnumerable<Asset> assets = new System.Collections.Generic.List<Asset>();

                            if (this.InternalAsset.AssetDocument.IsAPublicationDocument)
                            {
                                // Update publication title size
                                CurrentRuntime.MainWindow.PublicationsFeature.RaiseSizeChange();

                                if (CurrentRuntime.PublicationView.Result != null)
                                {
                                    // Search Asset with its ID and set IsExistNewerVersion to false
                                    assets = CurrentRuntime.PublicationView.Result.Where(item => item.ID.Equals(this.InternalAsset.ID));
                                }
                            }
                            else if (this.InternalAsset.AssetDocument.IsAImageDocument)
                            {
                                // Update image title size
                                CurrentRuntime.MainWindow.ImagesFeature.RaiseSizeChange();

                                if (CurrentRuntime.ImageView.Result != null)
                                {
                                    // Search Asset with its ID and set IsExistNewerVersion to false
                                    assets = CurrentRuntime.ImageView.Result.Where(item => item.ID.Equals(this.InternalAsset.ID));
                                }
                            }

                            // Count() runs the Where query. The newer-version flag is cleared on
                            // the first result-list entry whose ID matches, not on InternalAsset
                            // itself, and RaisePreviewUpdated is raised on that entry.
                            if (assets.Count() > 0)
                            {
                                Asset updatedAsset = assets.FirstOrDefault();
                                updatedAsset.AssetDocument.IsExistNewerVersion = false;
                                updatedAsset.RaisePreviewUpdated();
                            }                            
                            #endregion

                            // Goes through the asset captured when the package was queued, so
                            // it reaches that asset even if the bound asset has changed.
                            queuedAsset.RaiseRemoveFromDownloadQueue();
                        });
                    };

                // The cancel path makes the same size refresh and newer-version reset as success,
                // but writes nothing to the database and raises no preview update. It raises the
                // remove event on InternalAsset, not on the asset captured at queue time.
                packageDescription.ActionAfterCanceled = delegate
                {
                    this.Dispatcher.Invoke(
                        () =>
                        {
                            #region Update lifecycle status in preview logic
                            // Empty by default for the same reason as in the success callback, so
                            // no entry is touched when nothing matches.
                            var assets = new System.Collections.Generic.List<Asset>().AsEnumerable<Asset>();
                            
                            if (this.InternalAsset.AssetDocument.IsAPublicationDocument)
                            {
                                // Update publication title size
                                CurrentRuntime.MainWindow.PublicationsFeature.RaiseSizeChange();

                                if (CurrentRuntime.PublicationView.Result != null)
                                {
                                    // Search Asset with its ID and set IsExistNewerVersion to false
                                    assets = CurrentRuntime.PublicationView.Result.Where(item => item.ID.Equals(this.InternalAsset.ID));
                                }
                            }
                            else if (this.InternalAsset.AssetDocument.IsAImageDocument)
                            {
                                // Update image title size
                                CurrentRuntime.MainWindow.ImagesFeature.RaiseSizeChange();

                                if (CurrentRuntime.ImageView.Result != null)
                                {
                                    // Search Asset with its ID and set IsExistNewerVersion to false
                                    assets = CurrentRuntime.ImageView.Result.Where(item => item.ID.Equals(this.InternalAsset.ID));
                                }
                            }

                            // Only the first matching entry is changed.
                            if (assets.Count() > 0)
                            {
                                assets.FirstOrDefault().AssetDocument.IsExistNewerVersion = false;
                            }

                            this.InternalAsset.RaiseRemoveFromDownloadQueue();
                            #endregion
                        });
                };

                // The failure path does exactly what the cancel path does.
                packageDescription.ActionAfterProcessFailed = delegate
                {
                    this.Dispatcher.Invoke(
                        () =>
                        {
                            #region Update lifecycle status in preview logic
                            System.Collections.Generic.IEnumerable<Asset> assets = new System.Collections.Generic.List<Asset>();

                            if (this.InternalAsset.AssetDocument.IsAPublicationDocument)
                            {
                                // Update publication title size
                                CurrentRuntime.MainWindow.PublicationsFeature.RaiseSizeChange();

                                if (CurrentRuntime.PublicationView.Result != null)
                                {
                                    // Search Asset with its ID and set IsExistNewerVersion to false
                                    assets = CurrentRuntime.PublicationView.Result.Where(item => item.ID.Equals(this.InternalAsset.ID));
                                }
                            }
                            else if (this.InternalAsset.AssetDocument.IsAImageDocument)
                            {
                                // Update image title size
                                CurrentRuntime.MainWindow.ImagesFeature.RaiseSizeChange();

                                if (CurrentRuntime.ImageView.Result != null)
                                {
                                    // Search Asset with its ID and set IsExistNewerVersion to false
                                    assets = CurrentRuntime.ImageView.Result.Where(item => item.ID.Equals(this.InternalAsset.ID));
                                }
                            }

                            if (assets.Count() > 0)
                            {
                                assets.FirstOrDefault().AssetDocument.IsExistNewerVersion = false;
                            }

                            // Raising this event runs Value_RemoveFromDownloadQueue through the
                            // subscription, which clears the queue flags and re-enables the
                            // button.
                            this.InternalAsset.RaiseRemoveFromDownloadQueue();
                            #endregion
                        });
                };

                // The button is disabled at once because the queue flags are set only later, in
                // the callback, and a second click before then would find neither flag set and
                // queue the same asset again.
                CurrentRuntime.DownloadController.Add(packageDescription, packageTag, Priority.Instand);
                this.StartUpdate.IsEnabled = false;
            }
            else if (this.InternalAsset.IsWaitingForDownload)
            {
                // An asset already waiting gets no new package; the controller is asked to move
                // its existing entry, found by ID and tag, to Priority.Instand.
                CurrentRuntime.DownloadController.ChangePriority(this.InternalAsset.ID, packageTag, Priority.Instand);
                this.StartUpdate.IsEnabled = false;
            }
        }
    }
}
