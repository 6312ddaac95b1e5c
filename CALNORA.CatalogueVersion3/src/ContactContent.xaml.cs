/*
 * Shows contact information whose text size can be stepped between bounds, and packs local
 * database and log files into a zip to attach to an email. The constructor sets the text size,
 * builds the XAML tree, stores the instance on Core.CurrentRuntime and sets a view model that
 * receives the control. ZoomIn and ZoomOut change InformationTextSize by one, then copy
 * IsZoomInPossible and IsZoomOutPossible into the two visibility dependency properties.
 * CreateLogAttachment copies files into a temporary copy folder, zips that folder and deletes it
 * again.
 */
using CALNORA.CatalogueVersion3.API.Local;
using CALNORA.CatalogueVersion3.API.Local.Requirements;
using CALNORA.CatalogueVersion3.API.Zip;
using CALNORA.CatalogueVersion3.ViewModels.Views;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Shapes;

using API_AttachmentInformation = CALNORA.CatalogueVersion3.API.EMail.Attachment;
using SenderAttachment = CALNORA.CatalogueVersion3.API.EMail.Attachment;


namespace CALNORA.CatalogueVersion3
{
    /// <summary>
    /// Interaction logic for ContactContent.xaml
    /// </summary>
    public partial class ContactContent : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Defaults to true, so both zoom buttons start visible; this matches the starting size of
        /// 15, from which both directions are possible.
        /// </summary>
        public static readonly DependencyProperty IsZoomOutVisibleProperty = DependencyProperty.Register(
                                  "IsZoomOutVisible",
                                  typeof(bool),
                                  typeof(ContactContent),
                                  new UIPropertyMetadata(true, IsZoomOutVisibleChangedCallBack));

        public static readonly DependencyProperty IsZoomInVisibleProperty = DependencyProperty.Register(
                                  "IsZoomInVisible",
                                  typeof(bool),
                                  typeof(ContactContent),
                                  new UIPropertyMetadata(true, IsZoomInVisibleChangedCallBack));

        /// <summary>
        /// Backing field, written only through InformationTextSize, whose setter rejects
        /// non-positive values.
        /// </summary>
        double _informationTextSize;

        public ContactContent()
        {
            // Set before InitializeComponent so the XAML bindings first read 15, which lies inside
            // the 10 to 20 zoom range.
            this.InformationTextSize = 15;
            this.InitializeComponent();
            Core.CurrentRuntime.ContactContent = this;

            this.DataContext = new ContactContentViewModel(this);
        }

        public bool IsZoomOutVisible
        {
            set { SetValue(IsZoomOutVisibleProperty, value); }
            get { return (bool)GetValue(IsZoomOutVisibleProperty); }
        }

        public bool IsZoomInVisible
        {
            set { SetValue(IsZoomInVisibleProperty, value); }
            get { return (bool)GetValue(IsZoomInVisibleProperty); }
        }

        private void HideOrShowZoomIn()
        {
            this.IsZoomInVisible = this.IsZoomInPossible;
        }

        private void HideOrShowZoomOut()
        {
            this.IsZoomOutVisible = this.IsZoomOutPossible;
        }

        /// <summary>
        /// Upper bound is exclusive; from 15, five ZoomIn calls reach 20, where this turns false
        /// and the zoom-in button is hidden.
        /// </summary>
        public bool IsZoomInPossible
        {
            get
            {
                return InformationTextSize < 20;
            }
        }

        /// <summary>
        /// Lower bound is exclusive; from 15, five ZoomOut calls reach 10, where this turns false.
        /// </summary>
        public bool IsZoomOutPossible
        {
            get
            {
                return InformationTextSize > 10;
            }
        }

        /// <summary>
        /// Checked again on every read; the result is not cached.
        /// </summary>
        public bool IsSendPerMailPossible
        {
            get
            {
                return RequirementAPI.CheckIfStandardEmailApplicationExists();
            }
        }

        /// <summary>
        /// Searches the temp folder and all its subfolders but keeps only bare file names, so
        /// same-named logs in different subfolders appear more than once. Returns an empty list if
        /// the folder is missing.
        /// </summary>
        public List<string> GetLogFiles()
        {
            List<string> logFiles = new List<string>();

            string targetFolder = LocalDirectories.Folder_LocalTemp_AbsolutPath;

            if (Directory.Exists(targetFolder))
            {
                logFiles = Directory.EnumerateFiles(targetFolder, "*.log", SearchOption.AllDirectories).Select(System.IO.Path.GetFileName).ToList();
            }
            return logFiles;
        }

        /// <summary>
        /// Only the top level of the application bin folder is searched; names are returned without
        /// their directory.
        /// </summary>
        public List<string> GetDBFileNames()
        {
            List<string> fileNames = new List<string>();

            string targetFolder = LocalDirectories.Folder_Application_Bin_AbsolutPath;

            if (Directory.Exists(targetFolder))
            {
                fileNames = Directory.EnumerateFiles(targetFolder, "*.sqlite", SearchOption.TopDirectoryOnly).Select(System.IO.Path.GetFileName).ToList();
            }

            return fileNames;
        }

        /// <summary>
        /// Returns a list holding one attachment for the zip when zipping succeeds, and an empty
        /// list otherwise.
        /// </summary>
        public List<API_AttachmentInformation> CreateLogAttachment()
        {
            API_AttachmentInformation attachmentInformation = new API_AttachmentInformation("");
            List<API_AttachmentInformation> attachmentInformations = new List<API_AttachmentInformation>();

            List<string> dbFileNames = GetDBFileNames();
            List<string> logFiles = GetLogFiles();

            string sourteFolderDB = LocalDirectories.Folder_Application_Bin_AbsolutPath;
            string sourteFolderLogFiles = LocalDirectories.Folder_LocalTemp_LogFiles_AbsolutPath;
            // The zip sits beside the copy folder, not inside it, so deleting the copy folder
            // afterwards leaves the zip in place.
            string zipFilePath = string.Format("{0}\\CALNORALogfiles.zip", LocalDirectories.Folder_LocalTemp_AbsolutPath);

            // A copy folder left from an interrupted run is removed first, since File.Copy does
            // not overwrite.
            if (Directory.Exists(LocalDirectories.Folder_LocalTemp_LogfilesCopy_AbsolutPath))
            {
                Directory.Delete(LocalDirectories.Folder_LocalTemp_LogfilesCopy_AbsolutPath, true);
            }
            Directory.CreateDirectory(LocalDirectories.Folder_LocalTemp_LogfilesCopy_AbsolutPath);

            // erstelle eckopie der Datenbank Filen zum zippen
            foreach (string file in dbFileNames)
            {
                string oldFile = string.Format("{0}{1}{2}", sourteFolderDB, LocalDirectories.DirectorySeparator, file);
                string newFile = string.Format("{0}{1}{2}", LocalDirectories.Folder_LocalTemp_LogfilesCopy_AbsolutPath, LocalDirectories.DirectorySeparator, file);

                if (File.Exists(oldFile))
                {
                    // File.Copy throws if the target exists; the freshly created copy folder and
                    // the unique names within one directory keep that from happening here.
                    File.Copy(oldFile, newFile);
                }
            }

            // erstelle eine Kopie der Loging Dateien zum zippen
            foreach (string file in logFiles.Distinct())
            {
                string oldFile = string.Format("{0}{1}{2}", sourteFolderLogFiles, LocalDirectories.DirectorySeparator, file);
                string newFile = string.Format("{0}{1}{2}", LocalDirectories.Folder_LocalTemp_LogfilesCopy_AbsolutPath, LocalDirectories.DirectorySeparator, file);

                if (File.Exists(oldFile))
                {
                    // Each name is copied once, even if logs with that name exist in several
                    // subfolders.
                    File.Copy(oldFile, newFile);
                }
            }

            // kreiere neuess Logzip
            if (CatalogueZipAPI.CreateZipFile(LocalDirectories.Folder_LocalTemp_LogfilesCopy_AbsolutPath, zipFilePath))
            {
                // FilePath is filled in only after the zip exists; the attachment was built with
                // an empty path.
                attachmentInformation.FilePath = zipFilePath;
                attachmentInformations.Add(attachmentInformation);
            }

            // danach copy wieder loeschen
            if (Directory.Exists(LocalDirectories.Folder_LocalTemp_LogfilesCopy_AbsolutPath))
            {
                // The copy folder is removed whether or not zipping succeeded.
                Directory.Delete(LocalDirectories.Folder_LocalTemp_LogfilesCopy_AbsolutPath, true);
            }

            dbFileNames.Clear();
            logFiles.Clear();

            return attachmentInformations;
        }

        public double InformationTextSize
        {
            set
            {
                // Zero or negative sizes are ignored silently and raise no change event; for
                // example ZoomOut at size 1 computes 0, which leaves the size at 1.
                if (value > 0)
                {
                    _informationTextSize = value;
                    RaisePropertyChanged("InformationTextSize");
                }
            }
            get
            {
                return _informationTextSize;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        private void RaisePropertyChanged(string propertyName)
        {
            // Checked first because PropertyChanged is null while nothing is subscribed.
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Writes the new value back onto the same property; WPF sees no change in value, so the
        /// callback does not run again.
        /// </summary>
        private static void IsZoomOutVisibleChangedCallBack(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            (obj as ContactContent).IsZoomOutVisible = (bool)(args.NewValue);
        }

        private static void IsZoomInVisibleChangedCallBack(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            (obj as ContactContent).IsZoomInVisible = (bool)(args.NewValue);
        }

        /// <summary>
        /// No upper limit is enforced here, only the hidden button; calling ZoomIn directly at 20
        /// sets 21, and IsZoomInPossible stays false.
        /// </summary>
        public void ZoomIn()
        {
            this.InformationTextSize = this.InformationTextSize + 1;

            HideOrShowZoomIn();
            HideOrShowZoomOut();
        }

        public void ZoomOut()
        {
            // Visibility is updated after the size change so both flags reflect the new size; at
            // 11 this gives 10, which hides zoom-out and shows zoom-in.
            this.InformationTextSize = this.InformationTextSize - 1;

            HideOrShowZoomOut();
            HideOrShowZoomIn();
        }
    }
}
