/*
 * Shows one image asset in a viewer tab, with dragging to pan and the wheel to zoom. The
 * constructor installs a ScaleTransform as the render transform of the image's content control. It
 * then copies the asset's document file to a temp viewer location and decodes that copy into the
 * Image element. Collection assets use a per-collection subfolder and a separate target path.
 * Zooming changes only the shared ScaleTransform, panning changes the content control's Canvas
 * offsets, and FitImage resets both. The action flags report availability only while an image
 * source is set.
 */
using log4net;
using CALNORA.CatalogueVersion3.API.Local;
using CALNORA.CatalogueVersion3.API.Local.Requirements;
using CALNORA.CatalogueVersion3.Assets;
using CALNORA.CatalogueVersion3.Core;
using CALNORA.CatalogueVersion3.Interfaces;
using CALNORA.Extensions;
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace CALNORA.CatalogueVersion3.Views.Controls.Viewer
{
    /// <summary>
    /// Interaktionslogik für PictureViewer.xaml
    /// </summary>
    public partial class PictureViewer : UserControl, IAssetView
    {
        #region Private Fields

        /// <summary>
        /// The single scale transform shared by the wheel handler, ZoomIn, ZoomOut and FitImage. In
        /// this class ScaleX and ScaleY always change together.
        /// </summary>
        private ScaleTransform myScale;
        #endregion Private Fields

        #region Public Constructors

        public PictureViewer(ImageAsset image, bool isFromCollection = false)
        {
            this.InitializeComponent();
            // The transform must exist before either load route runs, because loading ends with
            // FitImage writing to it.
            this.myScale = new ScaleTransform();
            this.ImageContentControl.RenderTransform = this.myScale;
            this.Image = image;

            if (isFromCollection)
            {
                this.LoadImageFromCollections(image);
            }
            else
            {
                this.LoadImageFromImages(image);
            }

            this.IsVisibleChanged += PictureViewer_IsVisibleChanged;
        }

        #endregion Public Constructors

        #region Public Properties

        public string PictureSource { get; private set; }
        public bool IsShowAImage => true;
        public bool IsShowAPDF => false;

        public void CloseContent()
        {
        }

        public void CloseView()
        {
            CurrentRuntime.AssetReader.RemoveCurrentTab();
        }
        public ImageAsset Image { get; private set; }
        private static readonly ILog Log = LogManager.GetLogger("PictureView");
        public Asset LoadedAsset { get { return this.Image; } }
        #endregion Public Properties

        #region Public Methods

        #region Event handling

        /// <summary>
        /// Adds the thumb's drag delta to the content control's Canvas position. FitImage sets both
        /// offsets to 0 after a load, which gives this handler numbers to add to. Dragging 15 right
        /// and 10 up from (0,0) gives Left 15 and Top -10.
        /// </summary>
        private void ImageThumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            double offset_Left = Canvas.GetLeft(this.ImageContentControl);
            double offset_Top = Canvas.GetTop(this.ImageContentControl);

            Canvas.SetLeft(this.ImageContentControl, offset_Left + e.HorizontalChange);
            Canvas.SetTop(this.ImageContentControl, offset_Top + e.VerticalChange);
        }

        /// <summary>
        /// The scale center is set to the pointer position inside the content control, so the image
        /// grows or shrinks around the spot under the cursor. A positive Delta zooms in, and zero
        /// or a negative Delta zooms out.
        /// </summary>
        private void ImageThumb_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            int rotatation = e.Delta;

            this.myScale.CenterX = e.GetPosition(this.ImageContentControl).X;
            this.myScale.CenterY = e.GetPosition(this.ImageContentControl).Y;

            // change the zoomlevel in respect to the wheel of the mouse button
            if (rotatation > 0)
            {
                this.ZoomIn();
            }
            else
            {
                this.ZoomOut();
            }
        }

        /// <summary>
        /// The bound is checked before the step, so a scale just above 0.8 still drops by a further
        /// 0.1.
        /// </summary>
        public void ZoomOut()
        {
            if (this.myScale.ScaleX > 0.8)
            {
                this.myScale.ScaleX = this.myScale.ScaleX - 0.1;
                this.myScale.ScaleY = this.myScale.ScaleY - 0.1;
            }
        }

        /// <summary>
        /// Each call adds 0.1 to both axes while ScaleX is below 5, so the largest scale ends up
        /// less than 0.1 above 5.
        /// </summary>
        public void ZoomIn()
        {
            if (this.myScale.ScaleX < 5)
            {
                this.myScale.ScaleX = this.myScale.ScaleX + 0.1;
                this.myScale.ScaleY = this.myScale.ScaleY + 0.1;
            }
        }

        /// <summary>
        /// Resets the zoom to 1 and moves the content control back to the Canvas origin. The scale
        /// center stays where the last wheel event put it.
        /// </summary>
        public void FitImage()
        {
            this.myScale.ScaleX = 1;
            this.myScale.ScaleY = 1;

            Canvas.SetLeft(this.ImageContentControl, 0);
            Canvas.SetTop(this.ImageContentControl, 0);
        }

        /// <summary>
        /// Returns without a picture if the source file is missing. Otherwise it ensures the viewer
        /// temp root exists, refreshes the temp copy and decodes that copy. Exceptions from the
        /// copy or the decode are not caught in this class and reach whoever constructed the
        /// viewer.
        /// </summary>
        private void LoadImageFromImages(Asset asset)
        {
            string targetfile = asset.GetLocalTempInternalViewerPath();
            string sourcefile = asset.GetLocalDocumentFilePath();

            if (!File.Exists(sourcefile))
            {
                return;
            }

            if (!Directory.Exists(LocalDirectories.Folder_LocalTemp_InternalAssetviewer_AbsolutPath))
            {
                Directory.CreateDirectory(LocalDirectories.Folder_LocalTemp_InternalAssetviewer_AbsolutPath);
            }

            this.TryToDeleteExistedFileAndCreatNewFile(sourcefile, targetfile);

            if (File.Exists(targetfile))
            {
                BitmapImage bitmap = new BitmapImage();
                FileStream fileStream = File.OpenRead(targetfile);

                bitmap.BeginInit();
                // OnLoad makes EndInit read the whole stream into the bitmap, which is why the
                // file stream can be closed right afterwards without losing the picture.
                bitmap.CacheOption = BitmapCacheOption.OnLoad;
                bitmap.StreamSource = fileStream;
                bitmap.EndInit();

                this.ImageObject.Source = bitmap;

                fileStream.Close();
                fileStream.Dispose();

                this.FitImage();
            }
        }

        /// <summary>
        /// A target with the source's byte length is left untouched. Otherwise the target is
        /// deleted and the source copied again, and a missing target is simply copied. File errors
        /// propagate to the caller.
        /// </summary>
        private void TryToDeleteExistedFileAndCreatNewFile(string sourceFile, string destinationFile)
        {
            if (File.Exists(destinationFile))
            {
                FileInfo targetFile = new FileInfo(destinationFile);
                FileInfo fromfile = new FileInfo(sourceFile);

                if (targetFile.Length != fromfile.Length)
                {
                    File.Delete(destinationFile);
                }
                else
                {
                    return;
                }
            }

            File.Copy(sourceFile, destinationFile);
        }

        /// <summary>
        /// The target comes from the collection-specific viewer path, and a subfolder named after
        /// the asset's CollectionID is created under the temp root before copying. The rest matches
        /// the non-collection load, including the OnLoad decode and the FitImage reset.
        /// </summary>
        private void LoadImageFromCollections(Asset asset)
        {
            string targetfile = asset.GetLocalTempInternalViewerCollectionPath();
            string sourcefile = asset.GetLocalDocumentFilePath();

            if (!File.Exists(sourcefile))
            {
                return;
            }

            string collectionFolderForViewingPath = $"{LocalDirectories.Folder_LocalTemp_InternalAssetviewer_AbsolutPath}\\{asset.CollectionID}";

            if (!Directory.Exists(collectionFolderForViewingPath))
            {
                Directory.CreateDirectory(collectionFolderForViewingPath);
            }

            this.TryToDeleteExistedFileAndCreatNewFile(sourcefile, targetfile);

            if (File.Exists(targetfile))
            {
                BitmapImage bitmap = new BitmapImage();
                FileStream fileStream = File.OpenRead(targetfile);

                bitmap.BeginInit();
                bitmap.CacheOption = BitmapCacheOption.OnLoad;
                bitmap.StreamSource = fileStream;
                bitmap.EndInit();

                this.ImageObject.Source = bitmap;
                fileStream.Close();
                fileStream.Dispose();

                this.FitImage();
            }
        }

        #endregion Event handling

        public bool IsPictureLoaded()
        {
            return this.ImageObject.Source != null;
        }

        /// <summary>
        /// Adding requires the collection feature, at least one collection and a loaded picture.
        /// Creating a collection needs only the feature and a picture, and mailing needs a default
        /// mail application and a picture.
        /// </summary>
        public bool IsAddToCollectionPossible
        {
            get
            {
                return (CurrentRuntime.CollectionFeature.IsActivate &&
                       CurrentRuntime.CollectionCount > 0 && this.IsPictureLoaded());
            }
        }
        public bool IsCreateANewCollectionPossible
        {
            get
            {
                return (CurrentRuntime.CollectionFeature.IsActivate && this.IsPictureLoaded());
            }
        }

        public bool IsSendPerMailPossible
        {
            get
            {
                return (RequirementAPI.CheckIfStandardEmailApplicationExists() && this.IsPictureLoaded());
            }
        }

        /// <summary>
        /// A NewValue that fails to convert counts as hidden. On becoming visible, the control
        /// takes keyboard focus.
        /// </summary>
        private void PictureViewer_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            bool isVisible = false;

            try
            {
                isVisible = Convert.ToBoolean(e.NewValue);
            }
            catch (Exception exception)
            {
                Log.Error($"Unable to convert value to boolean due to: {exception.Message}", exception);
                isVisible = false;
            }

            if (!isVisible)
            {
                return;
            }

            this.Focusable = true;
            Keyboard.Focus(this);
        }
        #endregion Public Methods
    }
}
