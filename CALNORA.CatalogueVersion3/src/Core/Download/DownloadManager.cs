/*
 * Coordinates content downloads for images, publications and collections. It asks the asset
 * database which items have newer versions and wraps each one in a download package with
 * callbacks. It checks that the current download queue plus the new packages fit on disk, then
 * hands them to the runtime's download controller under a tag so they can later be removed as a
 * group. Static flags record which kinds have updates and which downloads are running:
 * CheckIfUpdatesExists refreshes the first set, and the Start and Stop methods set the second.
 * Most public methods end by asking WPF to requery command states, so bound controls re-read the
 * flags.
 */
using log4net;
using CALNORA.CatalogueVersion3.API.Local.FileSystem.Models.AvailableSpaceModel;
using CALNORA.CatalogueVersion3.API.Web;
using CALNORA.CatalogueVersion3.Assets;
using CALNORA.CatalogueVersion3.Models.Features;
using CALNORA.CatalogueVersion3.Models.Languages;
using CALNORA.CatalogueVersion3.UserControls;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;

namespace CALNORA.CatalogueVersion3.Core.Download
{
    /// <summary>
    /// All members are static, so the flags below are shared by every caller in the process.
    /// </summary>
    public static class DownloadManager
    {
        #region variables

        /// <summary>
        /// Named logger that receives the Debug traces from the start and stop methods and the
        /// Error entries from the try/catch wrappers and package callbacks.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger("DownloadManager");

        //used for availablity of loading screen and update-image in statusbar
        private static bool _existsUpdates = false;

        //saving variables for image globale updates
        private static bool _imageUpdatesAvailable = false;

        //saving variables for publication globale updates
        private static bool _publicationUpdatesAvailable = false;
        //saving variables for collection globale updates
        private static bool _collectionUpdatesAvailable = false;

        //used for availablity of button to start/stop update
        private static bool _isImageUpdateRunning = false;
        /// <summary>
        /// One flag covers all publication languages: queuing any language sets it, and stopping
        /// any single language clears it.
        /// </summary>
        private static bool _isPublicationUpdateRunning = false;
        /// <summary>
        /// Set only once collection packages have passed the disk-space check and are about to be
        /// queued.
        /// </summary>
        private static bool _isCollectionUpdateRunning = false;
        #endregion

        #region properties

        /// <summary>
        /// Global manager of every update check.
        /// </summary>
        public static bool ExistsUpdates
        {
            get
            {
                return _existsUpdates;
            }
            set
            {
                // Plain setter with no change notification; code that wants the UI to react calls
                // CommandManager.InvalidateRequerySuggested itself, as the methods below do.
                _existsUpdates = value;
            }
        }

        /// <summary>
        /// Global manager of image update checks.
        /// </summary>
        public static bool ImageUpdatesAvailable
        {
            get
            {
                return _imageUpdatesAvailable;
            }
            set
            {
                _imageUpdatesAvailable = value;
            }
        }

        /// <summary>
        /// Global manager of publication update checks.
        /// </summary>
        public static bool PublicationUpdatesAvailable
        {
            get
            {
                return _publicationUpdatesAvailable;
            }
            set
            {
                _publicationUpdatesAvailable = value;
            }
        }
        /// <summary>
        /// Global manager of publication collection update checks.
        /// </summary>
        public static bool CollectionUpdatesAvailable
        {
            get
            {
                return _collectionUpdatesAvailable;
            }
            set
            {
                _collectionUpdatesAvailable = value;
            }
        }

        /// <summary>
        /// Global manager of currently running image update.
        /// </summary>
        public static bool IsImageUpdateRunning
        {
            get
            {
                return _isImageUpdateRunning;
            }
            set
            {
                _isImageUpdateRunning = value;
            }
        }

        /// <summary>
        /// Global manager of currently running publication update.
        /// </summary>
        public static bool IsPublicationUpdateRunning
        {
            get
            {
                return _isPublicationUpdateRunning;
            }
            set
            {
                _isPublicationUpdateRunning = value;
            }
        }
        /// <summary>
        /// Global manager of currently running collection update.
        /// </summary>
        public static bool IsCollectionUpdateRunning
        {
            get
            {
                return _isCollectionUpdateRunning;
            }
            set
            {
                _isCollectionUpdateRunning = value;
            }
        }

        #endregion

        #region Check Updates

        /// <summary>
        /// Checks if a global update is available and set globale variable.
        /// </summary>
        public static void CheckIfUpdatesExists()
        {
            // Cleared first, then recomputed below as the OR of the three per-kind results, so it
            // is true exactly when at least one kind has an update.
            ExistsUpdates = false;
            // Each check returns false when its feature is null or deactivated, so a disabled
            // feature never contributes to ExistsUpdates.
            ImageUpdatesAvailable = ExistsImageUpdates();
            PublicationUpdatesAvailable = ExistsPublicationUpdates();
            CollectionUpdatesAvailable = ExistsCollectionUpdates();

            ExistsUpdates = ImageUpdatesAvailable || PublicationUpdatesAvailable || CollectionUpdatesAvailable;

            // WPF re-evaluates CanExecute on its commands here, so controls whose commands depend
            // on these flags pick up the new values.
            CommandManager.InvalidateRequerySuggested();
        }

        #endregion

        #region new manager methodes

        /// <summary>
        /// Queues image packages first, then publication packages for each activated language,
        /// checking disk space before each batch. Images go straight to the controller, so
        /// IsImageUpdateRunning is left as it was. Publications go through
        /// AddPublicationPackagesToQueue, which sets IsPublicationUpdateRunning.
        /// </summary>
        public static void AddAllNessesaryDownloadsToDownloader()
        {
            List<IDownloadPackage> allPackages = new List<IDownloadPackage>();

            //check if updates for image exists
            if (ExistsImageUpdates())
            {
                allPackages = GetAllImagePackages();
                FileSize allPackagesSize = GetPackageSize(allPackages);
                // Space is judged on what is already queued plus this batch: with 300 bytes queued
                // and a 200-byte batch, 500 bytes must fit. On failure the main window is told and
                // the whole method returns, so no publication language is processed either.
                if (!AvailableSpaceModel.IsEnoughSpaceAvailable(new FileSize(CurrentRuntime.DownloadController.PackagesList_Size().SizeInByte + allPackagesSize.SizeInByte)))
                {
                    CurrentRuntime.MainWindow.IsNotEnoughSpaceAvailable();
                    return; // stop method if not enough disk space available
                }

                CurrentRuntime.DownloadController.Add(allPackages, PackageTag.Image);
            }

            // allPackages is reused for every language. The queue size is re-read from the
            // controller for each language, so each check sees whatever earlier iterations added.
            foreach (Language language in CurrentRuntime.PublicationLanguages.Languages)
            {
                if (language.IsActivate) //only when software is activatet, add to download queue
                {
                    //get all updated packages and add it to queue
                    string languageShortCut = language.ShortCut.ToLower();
                    allPackages = GetAllPublicationPackages(languageShortCut);
                    FileSize allPackagesSize = GetPackageSize(allPackages);
                    // The space check runs before the empty-list check. An empty batch adds 0
                    // bytes, so it fails only when the existing queue alone does not fit, and that
                    // return also skips all remaining languages.
                    if (!AvailableSpaceModel.IsEnoughSpaceAvailable(new FileSize(CurrentRuntime.DownloadController.PackagesList_Size().SizeInByte + allPackagesSize.SizeInByte)))
                    {
                        CurrentRuntime.MainWindow.IsNotEnoughSpaceAvailable();
                        return; // stop method if not enough disk space available
                    }

                    if (allPackages.Count > 0)
                    {
                        AddPublicationPackagesToQueue(allPackages, languageShortCut);
                    }
                } 
            }
        }

        /// <summary>
        /// Acts only when the updater database reports a content update is due. Images and
        /// publications are tried first and their outcome is reported back. Collections follow only
        /// if auto collection update is enabled, and their outcome is reported separately.
        /// </summary>
        public static void StartAutoContentUpdate()
        {
            var updaterDatabase = CurrentRuntime.Databases.UpdaterDatabase;

            if (updaterDatabase.IsContentUpdateNessesary)
            {
                // This path reads the cached availability flags instead of querying the database,
                // so CheckIfUpdatesExists must have run beforehand for anything to be queued.
                bool updatingSucceeded = TryToUpdateImagesAndPublications();
                updaterDatabase.TryToUpdateContentIsDone(updatingSucceeded);

                if (updaterDatabase.IsAutoCollectionUpdateActivate)
                {
                    updatingSucceeded = TryToUpdateCollection();
                    updaterDatabase.TryToUpdateCollectionsIsDone(updatingSucceeded);
                }
            }
        }

        /// <summary>
        /// Returns true unless a start method throws. Finding nothing to download, skipping because
        /// a download is already running, or stopping on low disk space all still count as success,
        /// since those paths return without an exception.
        /// </summary>
        private static bool TryToUpdateImagesAndPublications()
        {
            bool updatingSucceeded = false;
            try
            {
                // Publications are started before images. Each kind is skipped while its running
                // flag is set, so an in-progress download is not queued a second time.
                if (!IsPublicationUpdateRunning && PublicationUpdatesAvailable)
                {
                    StartPublicationDownload();
                }

                if (!IsImageUpdateRunning && ImageUpdatesAvailable)
                {
                    StartImageDownload();
                }

                updatingSucceeded = true;
            }
            catch (Exception ex)
            {
                Log.Error($"Unable to update images and publications due to: {ex.Message}", ex);
            }

            return updatingSucceeded;
        }

        /// <summary>
        /// Same pattern as the image and publication wrapper: any exception from
        /// StartCollectionDownload is logged and turned into a false result.
        /// </summary>
        private static bool TryToUpdateCollection()
        {
            bool updatingSucceeded = false;
            try
            {
                if (!IsCollectionUpdateRunning && CollectionUpdatesAvailable)
                {
                    StartCollectionDownload();
                }

                updatingSucceeded = true;
            }
            catch (Exception ex)
            {
                Log.Error($"Unable to update collections due to: {ex.Message}", ex);
            }

            return updatingSucceeded;
        }

        /// <summary>
        /// Builds image packages from the asset database's image update list and queues them under
        /// the image tag after the disk-space check.
        /// </summary>
        public static void StartImageDownload()
        {
            Log.Debug("Starting image download.");
            List<IDownloadPackage> packages = new List<IDownloadPackage>();
            // The update list is counted here and fetched again inside GetAllImagePackages; only
            // this first count decides whether the running flag is set at the end.
            int numberOfAssetsToDownload = CurrentRuntime.Databases.AssetDatabase.GetImageUpdateList().Count;
            if (ExistsImageUpdates())
            {
                packages = GetAllImagePackages();
            }

            // Nothing to download, either because the image feature is off or the update list is
            // empty. The running flag is cleared so it does not stay set from an earlier run.
            if (packages.Count == 0)
            {
                IsImageUpdateRunning = false;
                return;
            }

            FileSize allPackagesSize = GetPackageSize(packages);
            if (!AvailableSpaceModel.IsEnoughSpaceAvailable(new FileSize(CurrentRuntime.DownloadController.PackagesList_Size().SizeInByte + allPackagesSize.SizeInByte)))
            {
                CurrentRuntime.MainWindow.IsNotEnoughSpaceAvailable();
                // On low disk space the method returns with IsImageUpdateRunning unchanged and
                // without a command requery.
                return; // stop method if not enough disk space available
            }

            CurrentRuntime.DownloadController.Add(packages, PackageTag.Image);
            CommandManager.InvalidateRequerySuggested();
            // Packages have already been added at this point; the flag is raised only if the
            // earlier count was above zero.
            if (numberOfAssetsToDownload > 0)
            {
                IsImageUpdateRunning = true;
            }
        }

        /// <summary>
        /// Removes every queued package carrying the image tag from the controller and clears the
        /// running flag, whether or not anything was queued.
        /// </summary>
        public static void StopImageDownload()
        {
            Log.Debug("Stopping image download.");
            CurrentRuntime.DownloadController.Remove(PackageTag.Image);

            IsImageUpdateRunning = false;
            CommandManager.InvalidateRequerySuggested();
        }

        /// <summary>
        /// Queues each activated language separately, so each language gets its own tag and its own
        /// disk-space check against the growing queue.
        /// </summary>
        public static void StartPublicationDownload()
        {
            Log.Debug("Starting publication download.");

            foreach (Language language in CurrentRuntime.PublicationLanguages.Languages)
            {
                if (language.IsActivate) //only when software is activatet, start update
                {
                    AddPublicationLanguageToDownloadQueue(language);
                }
            }

            CommandManager.InvalidateRequerySuggested();
        }

        /// <summary>
        /// Single-language overload; unlike the loop above, it does not check IsActivate, so the
        /// caller decides whether the language qualifies.
        /// </summary>
        public static void StartPublicationDownload(Language publicationLanguage)
        {
            Log.Debug($"Starting publication download for language: {publicationLanguage.ShortCut.ToLower()}");

            AddPublicationLanguageToDownloadQueue(publicationLanguage);

            CommandManager.InvalidateRequerySuggested();
        }

        /// <summary>
        /// Resolves one language to its packages and queues them under that language's tag.
        /// </summary>
        private static void AddPublicationLanguageToDownloadQueue(Language publicationLanguage)
        {
            string languageShortCut = publicationLanguage.ShortCut.ToLower();
            List<IDownloadPackage> packages = GetAllPublicationPackages(languageShortCut);

            // No newer publications for this language, so the global flags are recomputed, which
            // turns ExistsUpdates off once no kind has updates left. The running flag is not
            // touched on this path.
            if (packages.Count == 0)
            {
                CheckIfUpdatesExists();
                return;
            }

            FileSize allPackagesSize = GetPackageSize(packages);
            if (!AvailableSpaceModel.IsEnoughSpaceAvailable(new FileSize(CurrentRuntime.DownloadController.PackagesList_Size().SizeInByte + allPackagesSize.SizeInByte)))
            {
                CurrentRuntime.MainWindow.IsNotEnoughSpaceAvailable();
                return; // stop method if not enough disk space available
            }

            AddPublicationPackagesToQueue(packages, languageShortCut);
        }

        /// <summary>
        /// The tag is the Publication tag, an underscore and the language tag; for example,
        /// shortcut "EN" yields a tag ending in "_en". The running flag is set before the packages
        /// reach the controller.
        /// </summary>
        private static void AddPublicationPackagesToQueue(List<IDownloadPackage> packages, string languageTag)
        {
            string publicationTag = $"{PackageTag.Publication}_{languageTag}";
            IsPublicationUpdateRunning = true;
            CurrentRuntime.DownloadController.Add(packages, publicationTag);
        }

        /// <summary>
        /// Stops each activated language through the same per-language removal, then requeries
        /// commands once at the end.
        /// </summary>
        public static void StopPublicationDownload()
        {
            Log.Debug("Stopping publication download.");
            foreach (Language language in CurrentRuntime.PublicationLanguages.Languages)
            {
                if (language.IsActivate) //only when software is activatet, stop update
                {
                    StopPublicationDownloadForLanguage(language);
                }
            }

            CommandManager.InvalidateRequerySuggested();
        }

        public static void StopPublicationDownload(Language publicationLanguage)
        {
            Log.Debug($"Stopping publication download for language: {publicationLanguage.ShortCut.ToLower()}");
            StopPublicationDownloadForLanguage(publicationLanguage);
            CommandManager.InvalidateRequerySuggested();
        }

        /// <summary>
        /// Rebuilds the exact tag used when queuing and removes it from the controller. It then
        /// clears the shared publication flag even if other languages still have packages queued.
        /// </summary>
        private static void StopPublicationDownloadForLanguage(Language publicationLanguage)
        {
            string languageShortCut = publicationLanguage.ShortCut.ToLower();
            string publicationTag = $"{PackageTag.Publication}_{languageShortCut}";
            CurrentRuntime.DownloadController.Remove(publicationTag);
            IsPublicationUpdateRunning = false;
        }

        /// <summary>
        /// Builds collection packages only when the collection feature is active and reports an
        /// update, then queues them under the collection tag.
        /// </summary>
        public static void StartCollectionDownload()
        {
            Log.Debug("Starting collection download.");

            List<IDownloadPackage> packages = new List<IDownloadPackage>();
            if (ExistsCollectionUpdates())
            {
                packages = GetAllCollectionPackages();
            }

            // An empty list returns without touching IsCollectionUpdateRunning or requerying
            // commands.
            if (packages.Count == 0)
            {
                return;
            }
            FileSize allPackagesSize = GetPackageSize(packages);
            if (!AvailableSpaceModel.IsEnoughSpaceAvailable(new FileSize(CurrentRuntime.DownloadController.PackagesList_Size().SizeInByte + allPackagesSize.SizeInByte)))
            {
                CurrentRuntime.MainWindow.IsNotEnoughSpaceAvailable();
                return; // stop method if not enough disk space available
            }

            // Reached only after the space check passes, so a low-disk return leaves the flag as
            // it was.
            IsCollectionUpdateRunning = true;
            CurrentRuntime.DownloadController.Add(packages, PackageTag.Collection);
            CommandManager.InvalidateRequerySuggested();
        }

        /// <summary>
        /// Removes all packages with the collection tag and clears the flag; the flag is cleared
        /// even when nothing was queued.
        /// </summary>
        public static void StopCollectionDownload()
        {
            Log.Debug("Stopping collection download");
            CurrentRuntime.DownloadController.Remove(PackageTag.Collection);
            IsCollectionUpdateRunning = false;
            CommandManager.InvalidateRequerySuggested();
        }

        #endregion

        #region GetAllPackages_Methods

        /// <summary>
        /// Single-package overload that wraps the package in a one-element list and reuses the list
        /// sum.
        /// </summary>
        private static FileSize GetPackageSize(IDownloadPackage package)
        {
            List<IDownloadPackage> packages = new List<IDownloadPackage>() { package };
            return GetPackageSize(packages);
        }

        /// <summary>
        /// Sums byte sizes in a long; an empty list yields 0, and packages of 100 and 250 bytes
        /// give 350.
        /// </summary>
        private static FileSize GetPackageSize(List<IDownloadPackage> packages)
        {
            long packagesSize = 0;
            packages.ForEach(package => packagesSize += package.Size.SizeInByte);
            return new FileSize(packagesSize);
        }

        /// <summary>
        /// Gets all image package which are newly update.
        /// </summary>
        /// <returns>Returns a list with IDownloadPackages. <seealso cref="IDownloadPackage"/>.</returns>
        private static List<IDownloadPackage> GetAllImagePackages()
        {
            // One package per entry of the image update list, in the list's order, each built by
            // the shared image/publication factory.
            List<IDownloadPackage> packages = new List<IDownloadPackage>();

            var imageUpdateList = CurrentRuntime.Databases.AssetDatabase.GetImageUpdateList();

            for (int i = 0; i < imageUpdateList.Count(); i++)
            {
                packages.Add(CreateAssetDownloadPackage(imageUpdateList[i]));
            }

            return packages;
        }

        /// <summary>
        /// Gets all packages of collection assets which have a newer version.
        /// </summary>
        /// <returns>Returns a list with IDownloadPackages. <seealso cref="IDownloadPackage"/>.</returns>
        private static List<IDownloadPackage> GetAllCollectionPackages()
        {
            List<IDownloadPackage> packages = new List<IDownloadPackage>();
            // Only assets whose document reports a newer version are packaged, so a collection on
            // the update list may contribute all, some or none of its assets.
            List<Collection> collectionUpdateList = CurrentRuntime.Databases.AssetDatabase.GetCollectionUpdateList();

            foreach (Collection collection in collectionUpdateList)
            {
                foreach (Asset asset in collection.Assets.FindAll(asset => asset.AssetDocument.IsExistNewerVersion))
                {
                    packages.Add(CreateCollectionAssetDownloadPackage(asset));
                }
            }

            return packages;
        }

        /// <summary>
        /// Wraps the asset in an UpdateCollectionAsset and runs its setup steps in this order;
        /// DownloadPackage is read only after InitializeDownloadPackage has run. Every callback
        /// wired below catches and logs its own exceptions, so a failing view or database update
        /// does not propagate out of the callback.
        /// </summary>
        public static AssetDownloadPackage CreateCollectionAssetDownloadPackage(Asset asset)
        {
            UpdateCollectionAsset updateCollectionAsset = new UpdateCollectionAsset();

            updateCollectionAsset.InternalAsset = asset;
            updateCollectionAsset.InitializeMasterAsset();
            updateCollectionAsset.SetAssetTag();
            updateCollectionAsset.InitializeDownloadPackage();

            // EmptyFileEvent is routed to the main window's result refresh.
            updateCollectionAsset.DownloadPackage.EmptyFileEvent += CurrentRuntime.MainWindow.RefreshViewResult;
            // When queued, the collection's own asset object is marked as queued and no longer
            // waiting, and raises its queue notification.
            updateCollectionAsset.DownloadPackage.ActionAfterPackageAddToDownloadQueue = () =>
            {
                try
                {
                    updateCollectionAsset.InternalAsset.IsWaitingForDownload = false;
                    updateCollectionAsset.InternalAsset.IsInDownloadQueue = true;
                    updateCollectionAsset.InternalAsset.RaiseIsInDownloadQueue();
                }
                catch (Exception ex)
                {
                    Log.Error($"Unable to add a package to download queue due to: {ex.Message}", ex);
                }
            };

            // The success path updates the database record first, then the collection asset, and
            // then refreshes both views with true.
            updateCollectionAsset.DownloadPackage.ActionAfterProcessSuccessfully = () =>
            {
                try
                {
                    updateCollectionAsset.UpdateDatabaseForSuccessfullyUpdatedAsset();
                    updateCollectionAsset.TryUpdateCollectionAsset();
                    updateCollectionAsset.UpdateImageAndPublicationView(true);
                    updateCollectionAsset.UpdateCollectionView(true);
                }
                catch (Exception ex)
                {
                    Log.Error($"Update of collection failed due to: {ex.Message}", ex);
                }
            };

            // Failure makes no database change and only refreshes both views with false.
            updateCollectionAsset.DownloadPackage.ActionAfterProcessFailed = () =>
            {
                try
                {
                    updateCollectionAsset.UpdateImageAndPublicationView(false);
                    updateCollectionAsset.UpdateCollectionView(false);
                }
                catch (Exception ex)
                {
                    Log.Error($"Unable to update view after failed update due to: {ex.Message}", ex);
                }
            };

            // Cancellation is handled exactly like failure: both views are refreshed with false.
            updateCollectionAsset.DownloadPackage.ActionAfterCanceled = () =>
            {
                try
                {
                    updateCollectionAsset.UpdateImageAndPublicationView(false);
                    updateCollectionAsset.UpdateCollectionView(false);
                }
                catch (Exception ex)
                {
                    Log.Error($"Unable to update view after failed update due to: {ex.Message}", ex);
                }
            };

            return updateCollectionAsset.DownloadPackage;
        }
        
        /// <summary>
        /// Filters the publication update list by a substring match on the lowercased Language, so
        /// tag "de" matches both "de" and "de-de". Results are sorted by title, so packages are
        /// queued alphabetically.
        /// </summary>
        private static List<IDownloadPackage> GetAllPublicationPackages(string languageTag)
        {
            List<IDownloadPackage> packages = new List<IDownloadPackage>();

            foreach (PublicationAsset asset in CurrentRuntime.Databases.AssetDatabase.GetPublicationUpdateList().Where(pub => pub.Language.ToLower().Contains(languageTag)).OrderBy(pub => pub.Title))
            {
                packages.Add(CreateAssetDownloadPackage(asset));
            }

            return packages;
        }

        /// <summary>
        /// Shared factory for image and publication packages. The callbacks look up the item with
        /// the same ID in the current image or publication view result and update that displayed
        /// object, not the asset passed in.
        /// </summary>
        public static AssetDownloadPackage CreateAssetDownloadPackage(Asset asset)
        {
            AssetDownloadPackage package = new AssetDownloadPackage(asset);

            package.EmptyFileEvent += CurrentRuntime.MainWindow.RefreshViewResult;

            // The type is tested once here. An asset that is neither an image nor a publication
            // gets callbacks that touch no view and raise no feature size change.
            bool isAImage = asset is ImageAsset;
            bool isAPublication = asset is PublicationAsset;
            // One captured variable is shared by all four callbacks; each callback assigns it,
            // uses it and resets it to null before returning.
            IEnumerable<Asset> searchResult = null;

            package.ActionAfterPackageAddToDownloadQueue = () =>
            {
                if (isAImage && CurrentRuntime.ImageView.Result != null)
                {
                    // Where is deferred, so the filter runs against the view's Result when Count()
                    // is evaluated below.
                    searchResult = CurrentRuntime.ImageView.Result.Where(item => item.ID.Equals(asset.ID));
                }
                else if (isAPublication && CurrentRuntime.PublicationView.Result != null)
                {
                    searchResult = CurrentRuntime.PublicationView.Result.Where(item => item.ID.Equals(asset.ID));
                }

                if (searchResult != null)
                {
                    if (searchResult.Count() > 0)
                    {
                        // Only the first matching item is updated when several share the ID.
                        Asset result = searchResult.FirstOrDefault();

                        result.IsInDownloadQueue = true;
                        result.IsWaitingForDownload = false;

                        result.RaiseIsInDownloadQueue();
                    }
                }
                searchResult = null;
            };

            package.ActionAfterProcessSuccessfully = () =>
            {
                // The stored size and the updated mark are written to the database before any view
                // is touched, so they happen even when no view currently shows the asset.
                CurrentRuntime.Databases.AssetDatabase.UpdateAkamaiSize(asset);

                //update database
                CurrentRuntime.Databases.AssetDatabase.MarkAssetAsUpdated(asset);

                if (isAImage)
                {
                    // Lets the image feature announce that its size has changed after this asset's
                    // content was replaced.
                    CurrentRuntime.ImageFeature.RaiseSizeChange();
                }

                if (isAPublication)
                {
                    CurrentRuntime.PublicationFeature.RaiseSizeChange();
                }

                //set image as up-to-date
                if (isAImage && CurrentRuntime.ImageView.Result != null)
                {
                    searchResult = CurrentRuntime.ImageView.Result.Where(item => item.ID.Equals(asset.ID));
                }
                else if (isAPublication && CurrentRuntime.PublicationView.Result != null)
                {
                    searchResult = CurrentRuntime.PublicationView.Result.Where(item => item.ID.Equals(asset.ID));
                }

                if (searchResult != null)
                {
                    if (searchResult.Count() > 0)
                    {
                        Asset result = searchResult.FirstOrDefault();
                        // The displayed item is marked as current, taken out of the queue state
                        // and asked to refresh its preview.
                        result.AssetDocument.IsExistNewerVersion = false;
                        result.IsWaitingForDownload = false;
                        result.IsInDownloadQueue = false;
                        result.RaisePreviewUpdated();
                    }
                }

                searchResult = null;
            };

            package.ActionAfterProcessFailed = () =>
            {
                //set image as up-to-date
                if (isAImage && CurrentRuntime.ImageView.Result != null)
                {
                    searchResult = CurrentRuntime.ImageView.Result.Where(item => item.ID.Equals(asset.ID));
                }
                else if (isAPublication && CurrentRuntime.PublicationView.Result != null)
                {
                    searchResult = CurrentRuntime.PublicationView.Result.Where(item => item.ID.Equals(asset.ID));
                }

                if (searchResult != null)
                {
                    if (searchResult.Count() > 0)
                    {
                        Asset result = searchResult.FirstOrDefault();
                        // Same field changes as on success, but RaiseRemoveFromDownloadQueue is
                        // raised instead of the preview refresh, and no database write or size
                        // change happens.
                        result.AssetDocument.IsExistNewerVersion = false;
                        result.IsWaitingForDownload = false;
                        result.IsInDownloadQueue = false;
                        result.RaiseRemoveFromDownloadQueue();
                    }
                }

                searchResult = null;
            };

            package.ActionAfterCanceled = () =>
            {
                //set image as up-to-date
                if (isAImage && CurrentRuntime.ImageView.Result != null)
                {
                    searchResult = CurrentRuntime.ImageView.Result.Where(item => item.ID.Equals(asset.ID));
                }
                else if (isAPublication && CurrentRuntime.PublicationView.Result != null)
                {
                    searchResult = CurrentRuntime.PublicationView.Result.Where(item => item.ID.Equals(asset.ID));
                }

                if (searchResult != null)
                {
                    if (searchResult.Count() > 0)
                    {
                        Asset result = searchResult.FirstOrDefault();
                        // Cancellation mirrors the failure callback field for field.
                        result.AssetDocument.IsExistNewerVersion = false;
                        result.IsWaitingForDownload = false;
                        result.IsInDownloadQueue = false;
                        result.RaiseRemoveFromDownloadQueue();
                    }
                }

                searchResult = null;
            };

            return package;
        }

        #endregion

        #region methods

        /// <summary>
        /// Checks if an update exists for publications. If Publication-Feature is not deactivatet or publications update available.
        /// </summary>
        /// <returns></returns>
        private static bool ExistsPublicationUpdates()
        {
            // Returns true as soon as one activated language reports an update. It returns false
            // when the feature is null or off, or when no language is activated.
            bool value = false;

            var pFeature = CurrentRuntime.PublicationFeature;
            if (pFeature != null && pFeature.IsActivate)
            {
                foreach (Language language in CurrentRuntime.PublicationLanguages.Languages)
                {
                    if (!language.IsActivate) //only activated languages are checked for updates
                    {
                        continue;
                    }
                    
                    // The Culture is cut to its first two characters, so "de-DE" becomes "de";
                    // cultures of two characters or fewer pass unchanged. This check uses Culture,
                    // whereas queuing uses ShortCut.
                    var languageTag = language.Culture;                    
                    if (languageTag.Length > 2)
                    {
                        languageTag = languageTag.Substring(0, 2);
                    }

                    value = CurrentRuntime.Databases.AssetDatabase.ExistsAPublicationUpdate(languageTag);

                    // shortcut, once we found one language with update we can break, and don't need to look up the other languages
                    if (value)
                    {
                        break;
                    }                    
                }         
            }
            
            return value;
        }

        /// <summary>
        /// Checks if an update exists for images. If image-Feature is not deactivatet or image update available.
        /// </summary>
        /// <returns></returns>
        private static bool ExistsImageUpdates()
        {
            bool value = false;

            Feature feature = CurrentRuntime.ImageFeature;
            if (feature != null && feature.IsActivate)
            {
                // The database is asked only when the image feature exists and is activated.
                value = CurrentRuntime.Databases.AssetDatabase.ExistsAnImageUpdate();
            }

            return value;
        }

        /// <summary>
        /// Checks if an update exists for collection. If collection-Feature is not deactivatet or collection update available.
        /// </summary>
        /// <returns></returns>
        private static bool ExistsCollectionUpdates()
        {
            bool value = false;

            Feature feature = CurrentRuntime.CollectionFeature;
            if (feature != null && feature.IsActivate)
            {
                // The database is asked only when the collection feature exists and is activated.
                value = CurrentRuntime.Databases.AssetDatabase.ExistACollectionUpdate();
            }

            return value;
        }

        #endregion
        
    }
}
