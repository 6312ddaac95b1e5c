/*
 * Base for the preview converters: turns a path string into a frozen BitmapImage. A path that
 * begins with a directory separator or has a drive colon is used as given, and any other path is
 * taken as a file name in the local previews folder. If no file is found there, a default small or
 * normal preview from that folder is loaded instead; the subclass constructor names both defaults.
 * Any failure is logged and yields an empty BitmapImage.
 */
using System;
using System.IO;
using System.Net.Cache;
using CALNORA.CatalogueVersion3.API.Local;
using System.Text;
using System.Windows.Media.Imaging;
using log4net;

namespace CALNORA.CatalogueVersion3.Converter
{
    public abstract class PathToPreviewConverter
    {

        #region Members

        private const string TextForSmall = "small";

        private string _fileNameForDefaultSmallPreview;
        private string _fileNameForDefaultNormalPreview;

        private static readonly ILog Log = LogManager.GetLogger("PathToPreviewConverter");


        protected string FileNameForDefaultSmallPreview
        {
            get { return _fileNameForDefaultSmallPreview; }
            private set { _fileNameForDefaultSmallPreview = value; }
        }
        protected string FileNameForDefaultNormalPreview
        {
            get { return _fileNameForDefaultNormalPreview; }
            private set { _fileNameForDefaultNormalPreview = value; }
        }

        #endregion

        #region Constructor

        public PathToPreviewConverter(string fileNameForNormalPreview, string fileNameForSmallPreview)
        {
            FileNameForDefaultNormalPreview = fileNameForNormalPreview;
            FileNameForDefaultSmallPreview = fileNameForSmallPreview;
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// For a relative name "a_small.png" with no such file, the previews folder, a separator
        /// and the name fail File.Exists, so the folder plus the small default is loaded instead. A
        /// null path throws inside the try and also returns the empty image.
        /// </summary>
        protected BitmapImage TryToConvertPathToPreview(string path)
        {

            BitmapImage returnObject = new BitmapImage();
            try
            {
                Uri uri = IsPathARelativeOrAbsolutePath(path) ? new Uri(path) : new Uri(string.Format("{0}{1}{2}", LocalDirectories.Folder_Previews_AbsolutPath, Path.DirectorySeparatorChar, path));

                if (!File.Exists(uri.OriginalString))
                {
                    uri = AppendPreviewImageSegment(uri);
                }

                returnObject = GetFreezedBitmapImage(uri.OriginalString);
                uri = null;
            }
            catch (Exception ex)
            {
                Log.Error(string.Format("Unable to convert path to preview image due to {0}", ex.Message), ex); 
                
            }

            return returnObject;
        }

        protected bool IsPathARelativeOrAbsolutePath(string path)
        {
            // "C:\p.png" passes through the ':' at index 1, and "\p.png" passes through its
            // leading separator; "p.png" and an empty string both return false.
            if (IsPathStartsWithADirectorySeperator(path) || (IsPathAnAbsoulutPath(path)))
            {
                return true;
            }

            return false;
        }

        protected Uri AppendPreviewImageSegment(Uri uri)
        {
            StringBuilder stringBuilder = new StringBuilder(LocalDirectories.Folder_Previews_AbsolutPath);
            stringBuilder.Append(@"" + Path.DirectorySeparatorChar);
            // Contains is case-sensitive and looks at the whole string, folder part included, so
            // "Small" in a name does not match.
            if (uri.OriginalString.Contains(TextForSmall))
            {
                stringBuilder.Append(FileNameForDefaultSmallPreview);
            }
            else
            {
                stringBuilder.Append(FileNameForDefaultNormalPreview);
            }

            return new Uri(stringBuilder.ToString());
        }

        protected BitmapImage GetFreezedBitmapImage(string imagePath)
        {
            BitmapImage returnObject = new BitmapImage();
            returnObject.BeginInit();
            returnObject.UriSource = new Uri(imagePath);
            // OnLoad is the cache option still in force at EndInit, so the whole file is read now
            // and not held open. The bypass policy and IgnoreImageCache make each call read the
            // file again instead of reusing an earlier decoded copy.
            returnObject.CacheOption = BitmapCacheOption.None;
            returnObject.UriCachePolicy = new RequestCachePolicy(RequestCacheLevel.BypassCache);
            returnObject.CreateOptions = BitmapCreateOptions.IgnoreImageCache;
            returnObject.CacheOption = BitmapCacheOption.OnLoad;
            returnObject.EndInit();
            // Freezing makes the image read-only and usable from threads other than the one that
            // created it.
            returnObject.Freeze();
            return returnObject;
        } 

        #endregion

        #region Private Methods

        private bool IsPathStartsWithADirectorySeperator(string path)
        {
            return path.Length > 0 && path[0] == Path.DirectorySeparatorChar;
        }

        private bool IsPathAnAbsoulutPath(string path)
        {
            return path.Length > 1 && path[1] == Path.VolumeSeparatorChar;
        } 

        #endregion
    }
}
