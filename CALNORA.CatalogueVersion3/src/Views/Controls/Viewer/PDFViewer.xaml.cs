/*
 * Shows one publication asset as a PDF inside a viewer tab. The constructor copies the asset's
 * stored document to a temp viewer path, reads that copy into memory and opens it in the MoonPdf
 * panel. If the source is missing or loading fails, the panel stays without a source. The flags
 * for adding to a collection, creating a collection and mailing all require IsPdfLoaded, so they
 * read false until a document has opened. The panel's Loaded and SizeChanged handlers zoom the
 * page to the panel height, and becoming visible moves keyboard focus to the control.
 */
using log4net;
using CALNORA.CatalogueVersion3.API.Local;
using CALNORA.CatalogueVersion3.API.Local.Requirements;
using CALNORA.CatalogueVersion3.Assets;
using CALNORA.CatalogueVersion3.Core;
using CALNORA.CatalogueVersion3.Interfaces;
using CALNORA.CatalogueVersion3.Logging;
using CALNORA.Extensions;
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace CALNORA.CatalogueVersion3.Views.Controls.Viewer
{
    /// <summary>
    /// Interaktionslogik für PDFViewer.xaml
    /// </summary>
    public partial class PDFViewer : UserControl, IAssetView
    {

        #region Public Constructors

        public bool IsShowAImage => false;
        public bool IsShowAPDF => true;

        public void CloseContent()
        {
        }

        public void CloseView()
        {
            // No reference to this control is passed, so the asset reader decides which tab counts
            // as current.
            CurrentRuntime.AssetReader.RemoveCurrentTab();
        }

        public PublicationAsset CurrentAsset { get; private set; }

        private static readonly ILog Log = LogManager.GetLogger("PDFViewer");

        /// <summary>
        /// isFromCollection picks between the two load routes, and both end in LoadPDF with the
        /// same asset. The visibility handler is attached only after loading has been tried.
        /// </summary>
        public PDFViewer(PublicationAsset asset, bool isFromCollection = false)
        {
            InitializeComponent();

            this.CurrentAsset = asset;

            if (isFromCollection)
            {
                this.LoadPDFFromCollection(asset);
            }
            else
            {
                this.LoadPDFFromPublication(asset);
            }

            this.IsVisibleChanged += PDFViewer_IsVisibleChanged;
        }

        #endregion Public Constructors

        #region Public Properties

        public Asset LoadedAsset { get { return this.CurrentAsset; } }
        #endregion Public Properties

        /// <summary>
        /// Gives other code in the assembly direct access to the MoonPdf panel declared in the
        /// XAML.
        /// </summary>
        internal MoonPdfLib.MoonPdfPanel PdfPanel { get { return PDFViewerPanel; } }

        #region Private Methods

        private void LoadPDFFromPublication(Asset asset)
        {
            this.LoadPDF(asset);
        }

        private void LoadPDFFromCollection(Asset asset)
        {
            this.LoadPDF(asset);
        }

        /// <summary>
        /// The source is the asset's stored document and the target is its temp viewer path. A
        /// missing source returns quietly with nothing opened. The copy is read fully into a
        /// MemorySource, so the panel works from bytes in memory rather than keeping the temp file
        /// open. Any exception from folder creation, reading or opening is logged with the asset ID
        /// and swallowed, which leaves IsPdfLoaded false.
        /// </summary>
        private void LoadPDF(Asset asset)
        {
            string targetfile = asset.GetLocalTempInternalViewerPath();
            string sourcefile = asset.GetLocalDocumentFilePath();

            if (!File.Exists(sourcefile))
            {
                return;
            }

            try
            {
                CreateDirectoryIfNotExists(asset);
                TryToDeleteExistedFileAndCreatNewFile(sourcefile, targetfile);

                // The copy step logs and swallows its own failures, so the target can still be
                // absent here, and then nothing is opened.
                if (File.Exists(targetfile))
                {
                    MoonPdfLib.MuPdf.MemorySource mpSource = new MoonPdfLib.MuPdf.MemorySource(File.ReadAllBytes(targetfile));

                    PDFViewerPanel.Open(mpSource);
                }
            }
            catch (Exception ex)
            {
                Log.Error($"Unable to open of publication with asset id '{asset.ID}' due to: {ex.Message}", ex);
            }
        }

        /// <summary>
        /// Ensures a folder named after the asset's collection ID exists under the internal viewer
        /// temp root. With a null asset or ID, the name part is empty and the path names the root
        /// itself.
        /// </summary>
        private void CreateDirectoryIfNotExists(Asset asset)
        {
            var collectionId = asset?.CollectionID;
            string collectionFolderForViewingPath = $"{LocalDirectories.Folder_LocalTemp_InternalAssetviewer_AbsolutPath}\\{collectionId}";

            if (!Directory.Exists(collectionFolderForViewingPath))
            {
                Directory.CreateDirectory(collectionFolderForViewingPath);
            }
        }

        /// <summary>
        /// An existing target with the same byte length as the source is kept as it is. A target of
        /// a different length is deleted and recopied, and a missing one is copied fresh. For
        /// example, a 2048-byte source leaves a 2048-byte target untouched but replaces a 2000-byte
        /// one. Errors are logged and not rethrown.
        /// </summary>
        private void TryToDeleteExistedFileAndCreatNewFile(string sourceFile, string destinationFile)
        {
            try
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
            catch (Exception e)
            {
                Log.Error($"Unable to recreate file due to: {e.Message}", e);
            }
        }

        #endregion Private Methods

        /// <summary>
        /// Adding needs the collection feature on, at least one existing collection and an opened
        /// PDF. Creating a new collection below drops the count check.
        /// </summary>
        public bool IsAddToCollectionPossible
        {
            get
            {
                return (CurrentRuntime.CollectionFeature.IsActivate &&
                       CurrentRuntime.CollectionCount > 0 && this.IsPdfLoaded());
            }
        }
        public bool IsCreateANewCollectionPossible
        {
            get
            {
                return (CurrentRuntime.CollectionFeature.IsActivate && this.IsPdfLoaded());
            }
        }
        internal bool IsPdfLoaded()
        {
            return this.PDFViewerPanel.CurrentSource != null;
        }

        public bool IsSendPerMailPossible
        {
            get
            {
                return (RequirementAPI.CheckIfStandardEmailApplicationExists() && this.IsPdfLoaded());
            }
        }

        private void PDFViewerPanel_Loaded(object sender, RoutedEventArgs e)
        {
            this.ZoomPDFToHeight();
        }

        private void PDFViewerPanel_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            this.ZoomPDFToHeight();
        }

        /// <summary>
        /// Zoom failures are logged here rather than allowed to escape the Loaded and SizeChanged
        /// handlers.
        /// </summary>
        private void ZoomPDFToHeight()
        {
            try
            {
                this.PDFViewerPanel.ZoomToHeight();
            }
            catch (Exception ex)
            {
                Log.Error($"Unable to zoom to height of the pdf due to: {ex.Message}", ex);
            }
        }

        /// <summary>
        /// A NewValue that cannot convert to bool counts as hidden. When the control is shown, it
        /// is made focusable and given keyboard focus so that key input reaches this viewer.
        /// </summary>
        private void PDFViewer_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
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
    }
}
