/*
 * Describes the files and folders the application expects on disk and checks that they are
 * present. RequiredApplicationStructur turns LocalDirectories paths into RequiredDocument and
 * RequiredFolder descriptors, each with a display name and a flag saying whether recovery may be
 * tried; every property read builds a new descriptor. RequirementAPI gathers the descriptors into
 * fixed lists and logs each missing entry. It creates missing folders again when they are flagged
 * as recoverable, while missing documents are only reported. It also asks Windows, through
 * AssocQueryString in Shlwapi, whether a default program is registered for PDF, JPG and e-mail
 * file types.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Collections.Generic;
using log4net;
using System.IO;

namespace CALNORA.CatalogueVersion3.API.Local.Requirements
{
    public static class RequiredApplicationStructur
    {
        #region Variables

        /// <summary>
        /// Both constants begin with a backslash, so they are appended directly to the application
        /// directory path in getSQLiteInteropDllx86 and getSQLiteInteropDllx64.
        /// </summary>
        private const String SQLiteInteropDllx86Path = @"\x86\SQLite.Interop.dll";
        private const String SQLiteInteropDllx64Path = @"\x64\SQLite.Interop.dll";
        /// <summary>
        /// The only file name kept as a constant. getAssetDB uses it as the descriptor's display
        /// name.
        /// </summary>
        private const String AssetDBFileName = "AssetDB.sqlite";

        #endregion

        #region Properties

        /// <summary>
        /// Each property calls its getter on every read, so descriptors are never cached and always
        /// carry the LocalDirectories paths of that moment. Two reads give two different objects.
        /// </summary>
        public static RequiredDocument SQLiteInteropDllx86
        {
            get
            {
                return getSQLiteInteropDllx86();
            }
        }

        public static RequiredDocument SQLiteInteropDllx64
        {
            get
            {
                return getSQLiteInteropDllx64();
            }
        }

        /// <summary>
        /// The four SQLite databases (asset, updater, personal and converter) all have recovery on,
        /// but document recovery does nothing, so they are only reported when missing.
        /// </summary>
        public static RequiredDocument AssetDatabase
        {
            get
            {
                return getAssetDB();
            }
        }

        public static RequiredDocument UpdaterDatabase
        {
            get
            {
                return getUpdaterDB();
            }
        }

        public static RequiredDocument PersonalDatabase
        {
            get
            {
                return getPersonalDB();
            }
        }

        public static RequiredDocument ConverterDatabase
        {
            get
            {
                return getConverterDB();
            }
        }

        public static RequiredDocument LogConfig
        {
            get
            {
                return getLogConfig();
            }
        }

        public static RequiredDocument UpdaterLogConfig
        {
            get
            {
                return getUpdaterLogConfig();
            }
        }

        public static RequiredDocument CALNORADigitalCatalogueUpdater
        {
            get
            {
                return getCALNORADigitalcatalogueUpdater();
            }
        }

        public static RequiredDocument CALNORADigitalCatalogueDesktopLink
        {
            get
            {
                return getCALNORADigitalCatalogueLinkDB();
            }
        }

        public static RequiredDocument CALNORADigitalCatalogueUninstallLink
        {
            get
            {
                return getUninstallLink();
            }
        }

        public static RequiredDocument CALNORADigitalCatalogueUninstallExe
        {
            get
            {
                return getUninstaller();
            }
        }

        public static RequiredDocument SolrRunBat
        {
            get
            {
                return getRunBat();
            }
        }

        public static RequiredDocument SolrSearchJar
        {
            get
            {
                return getSearchJar();
            }
        }

        public static RequiredDocument PDFPreviewPNG
        {
            get
            {
                return getPDFPreviewPNG();
            }
        }

        public static RequiredDocument PDFPreviewSmallPNG
        {
            get
            {
                return getPDFPreviewSmallPNG();
            }
        }

        public static RequiredDocument PicturePreviewPNG
        {
            get
            {
                return getPicturePreviewPNG();
            }
        }

        public static RequiredDocument PicturePreviewSmallPNG
        {
            get
            {
                return getPicturePreviewSmallPNG();
            }
        }

        /// <summary>
        /// Folder properties follow the same pattern and return RequiredFolder descriptors, and
        /// GetRequiredFolder reads every one of them.
        /// </summary>
        public static RequiredFolder DirectoryData
        {
            get
            {
                return getDirectoryData();
            }
        }

        public static RequiredFolder DirectoryApplication
        {
            get
            {
                return getDirectoryApplication();
            }
        }

        public static RequiredFolder DirectoryAssets
        {
            get
            {
                return getDirectoryAssets();
            }
        }

        public static RequiredFolder DirectoryBackup
        {
            get
            {
                return getDirectoryBackup();     
            }
        }

        public static RequiredFolder DirectoryCollections
        {
            get
            {
                return getDirectoryCollections();
            }
        }

        public static RequiredFolder DirectoryImages
        {
            get
            {
                return getDirectoryImages();
            }
        }

        public static RequiredFolder DirectoryPublications
        {
            get
            {
                return getDirectoryPublications();
            }
        }

        public static RequiredFolder DirectoryPreviews
        {
            get
            {
                return getDirectoryPreviews();
            }
        }

        public static RequiredFolder DirectoryBin
        {
            get
            {
                return getDirectoryBin();
            }
        }

        public static RequiredFolder DirectoryRessources
        {
            get
            {
                return getDirectoryRessources();
            }
        }

        public static RequiredFolder DirectorySearch
        {
            get
            {
                return getDirectorySearch();
            }
        }

        public static RequiredFolder DirectorySearchBin
        {
            get
            {
                return getDirectorySearchBin();
            }
        }
   
        public static RequiredFolder DirectoryLib
        {
            get
            {
                return getDirectoryLib();
            }
        }

        public static RequiredFolder DirectoryJre7
        {
            get
            {
                return getDirectoryJre7();
            }
        }

        public static RequiredFolder DirectoryGui
        {
            get
            {
                return getDirectoryGui();
            }
        }

        public static RequiredFolder DirectoryInstall
        {
            get
            {
                return getDirectoryInstall();
            }
        }

        public static RequiredFolder DirectoryInstallCALNORADigitalcatalogue
        {
            get
            {
                return getDirectoryCALNORADigitalCatalogue();
            }
        }
        #endregion

        #region private methods

        /// <summary>
        /// Name is a display label for log output, kept separate from the file name. This lets the
        /// x64 and x86 copies, which share a file name, be told apart.
        /// </summary>
        private static RequiredDocument getSQLiteInteropDllx64()
        {
            String Name = "SQLite.Interop.dll (x64)";
            String DirectoryPath = String.Format("{0}{1}", LocalDirectories.ApplicationDirectoryAbsolutPath, SQLiteInteropDllx64Path);
            Boolean IsRecoveryPossible = true;

            return new RequiredDocument(Name, DirectoryPath, IsRecoveryPossible);
        }

        private static RequiredDocument getSQLiteInteropDllx86()
        {
            String Name = "SQLite.Interop.dll (x86)";
            String DirectoryPath = String.Format("{0}{1}", LocalDirectories.ApplicationDirectoryAbsolutPath, SQLiteInteropDllx86Path);
            Boolean IsRecoveryPossible = true;

            return new RequiredDocument(Name, DirectoryPath, IsRecoveryPossible);
        }

        /// <summary>
        /// Folder getters pass the LocalDirectories absolute path unchanged; only the display name,
        /// the recovery flag and, for three folders, the hidden flag differ between them.
        /// </summary>
        private static RequiredFolder getDirectoryData()
        {
            String Name = "data";
            String DirectoryPath = LocalDirectories.Folder_Data_AbsolutPath;
            Boolean IsRecoveryPossible = true;

            return new RequiredFolder(Name, DirectoryPath, IsRecoveryPossible);
        }

        private static RequiredFolder getDirectoryApplication()
        {
            String Name = "application";
            String DirectoryPath = LocalDirectories.Folder_Application_AbsolutPath;
            Boolean IsRecoveryPossible = true;

            return new RequiredFolder(Name, DirectoryPath, IsRecoveryPossible);
        }

        private static RequiredFolder getDirectoryAssets()
        {
            String Name = "assets";
            String DirectoryPath = LocalDirectories.Folder_Assets_AbsolutPath;
            Boolean IsRecoveryPossible = true;

            return new RequiredFolder(Name, DirectoryPath, IsRecoveryPossible);
        }
        
        private static RequiredFolder getDirectoryCollections()
        {
            String Name = "collections";
            String DirectoryPath = LocalDirectories.Folder_Collections_AbsolutPath;
            Boolean IsRecoveryPossible = true;

            return new RequiredFolder(Name, DirectoryPath, IsRecoveryPossible);
        }

        private static RequiredFolder getDirectoryBackup()
        {
            String Name = "backup";
            String DirectoryPath = LocalDirectories.Folder_Backup_AbsolutPath;
            // Backup is the only folder with recovery off, so CheckAreRequiredFolderExsist reports
            // a missing backup folder but does not create it.
            Boolean IsRecoveryPossible = false;

            return new RequiredFolder(Name, DirectoryPath, IsRecoveryPossible);
        }

        private static RequiredFolder getDirectoryBin()
        {
            // getDirectorySearchBin uses the same display name, "bin"; the DirectoryPath is what
            // sets the two descriptors apart.
            String Name = "bin";
            String DirectoryPath = LocalDirectories.Folder_Application_Bin_AbsolutPath;
            Boolean IsRecoveryPossible = true;

            return new RequiredFolder(Name, DirectoryPath, IsRecoveryPossible);
        }

        private static RequiredFolder getDirectoryRessources()
        {
            String Name = "ressources";
            String DirectoryPath = LocalDirectories.Folder_Ressources_AbsolutPath;
            Boolean IsRecoveryPossible = true;

            return new RequiredFolder(Name, DirectoryPath, IsRecoveryPossible);
        }

        /// <summary>
        /// search, bin, lib and jre7 each point at their own LocalDirectories path. When one is
        /// missing, RecoveryRequiredFolder creates it together with any missing parent folders.
        /// </summary>
        private static RequiredFolder getDirectorySearch()
        {
            String Name = "search";
            String DirectoryPath = LocalDirectories.Folder_Search_AbsolutPath;
            Boolean IsRecoveryPossible = true;
            return new RequiredFolder(Name, DirectoryPath, IsRecoveryPossible);
        }

        private static RequiredFolder getDirectoryLib()
        {
            String Name = "lib";
            String DirectoryPath = LocalDirectories.Folder_Search_Lib_AbsolutPath;
            Boolean IsRecoveryPossible = true;
            return new RequiredFolder(Name, DirectoryPath, IsRecoveryPossible);
        }

        private static RequiredFolder getDirectorySearchBin()
        {
            String Name = "bin";
            String DirectoryPath = LocalDirectories.Folder_Search_Bin_AbsolutPath;
            Boolean IsRecoveryPossible = true;
            return new RequiredFolder(Name, DirectoryPath, IsRecoveryPossible);
        }

        /// <summary>
        /// run.bat and search.jar are documents, so when missing they are only logged.
        /// </summary>
        private static RequiredDocument getRunBat()
        {
            String Name = "run.bat";
            String DirectoryPath = LocalDirectories.File_RunBat_AbsolutPath;
            Boolean IsRecoveryPossible = true;
            return new RequiredDocument(Name, DirectoryPath, IsRecoveryPossible);
        }

        private static RequiredFolder getDirectoryJre7()
        {
            String Name = "jre7";
            String DirectoryPath = LocalDirectories.Folder_Search_Lib_jre7_AbsolutPath;
            Boolean IsRecoveryPossible = true;
            return new RequiredFolder(Name, DirectoryPath, IsRecoveryPossible);
        }

        private static RequiredDocument getSearchJar()
        {
            String Name = "search.jar";
            String DirectoryPath = LocalDirectories.File_SearchJar_AbsolutPath;
            Boolean IsRecoveryPossible = true;
            return new RequiredDocument(Name, DirectoryPath, IsRecoveryPossible);
        }

        private static RequiredFolder getDirectoryGui()
        {
            String Name = "gui";
            String DirectoryPath = LocalDirectories.Folder_Ressources_GUI_AbsolutPath;
            Boolean IsRecoveryPossible = true;
            return new RequiredFolder(Name, DirectoryPath, IsRecoveryPossible);
        }

        private static RequiredFolder getDirectoryInstall()
        {
            String Name = "install";
            String DirectoryPath = LocalDirectories.Folder_Ressources_Install_AbsolutPath;
            Boolean IsRecoveryPossible = true;
            return new RequiredFolder(Name, DirectoryPath, IsRecoveryPossible);
        }

        private static RequiredFolder getDirectoryCALNORADigitalCatalogue()
        {
            String Name = "CALNORA Digital Catalogue";
            String DirectoryPath = LocalDirectories.Folder_Ressources_Install_RootFolderName_AbsolutPath;
            Boolean IsRecoveryPossible = true;
            return new RequiredFolder(Name, DirectoryPath, IsRecoveryPossible);
        }

        private static RequiredDocument getCALNORADigitalCatalogueLinkDB()
        {
            String Name = "CALNORA Digital Catalogue.lnk";
            String DirectoryPath = LocalDirectories.File_DesktopLink_AbsolutPath;
            // The desktop link, uninstall link and uninstaller are the only documents with
            // recovery off. The flag only decides whether RecoveryRequiredDocument is called, and
            // that call changes nothing.
            Boolean IsRecoveryPossible = false;

            return new RequiredDocument(Name, DirectoryPath, IsRecoveryPossible);
        }

        private static RequiredDocument getUninstallLink()
        {
            String Name = "Uninstall.lnk";
            String DirectoryPath = LocalDirectories.File_UninstallLink_AbsolutPath;
            Boolean IsRecoveryPossible = false;

            return new RequiredDocument(Name, DirectoryPath, IsRecoveryPossible);
        }

        private static RequiredDocument getUninstaller()
        {
            String Name = "uninst.exe";
            String DirectoryPath = LocalDirectories.File_UninstallExe_AbsolutPath;
            Boolean IsRecoveryPossible = false;

            return new RequiredDocument(Name, DirectoryPath, IsRecoveryPossible);
        }

        private static RequiredDocument getAssetDB()
        {
            // The display name comes from AssetDBFileName while the path comes from
            // LocalDirectories, so changing the constant changes only the logged name, not where
            // the file is looked for.
            String Name = AssetDBFileName;
            String DirectoryPath = LocalDirectories.File_AssetDatabase_AbsolutPath;
            Boolean IsRecoveryPossible = true;

            return new RequiredDocument(Name, DirectoryPath, IsRecoveryPossible);
        }

        private static RequiredDocument getPersonalDB()
        {
            String Name = "PersonalDB.sqlite";
            String DirectoryPath = LocalDirectories.File_PersonalDatabase_AbsolutPath;
            Boolean IsRecoveryPossible = true;

            return new RequiredDocument(Name, DirectoryPath, IsRecoveryPossible);
        }

        private static RequiredDocument getConverterDB()
        {
            String Name = "ConverterDB.sqlite";
            String DirectoryPath = LocalDirectories.File_ConverterDatabase_AbsolutPath;
            Boolean IsRecoveryPossible = true;

            return new RequiredDocument(Name, DirectoryPath, IsRecoveryPossible);
        }

        private static RequiredDocument getUpdaterDB()
        {
            String Name = "UpdaterDB.sqlite";
            String DirectoryPath = LocalDirectories.File_UpdaterDatabase_AbsolutPath;
            Boolean IsRecoveryPossible = true;

            return new RequiredDocument(Name, DirectoryPath, IsRecoveryPossible);
        }

        private static RequiredDocument getUpdaterLogConfig()
        {
            String Name = "UpdateLog.config";
            String DirectoryPath = LocalDirectories.File_UpdateLog_AbsolutPath;
            // UpdateLog.config has its own LocalDirectories path separate from Log.config, and the
            // two are checked as separate documents.
            Boolean IsRecoveryPossible = true;

            return new RequiredDocument(Name, DirectoryPath, IsRecoveryPossible);
        }

        private static RequiredDocument getLogConfig()
        {
            String Name = "Log.config";
            String DirectoryPath = LocalDirectories.File_Log_AbsolutPath;
            Boolean IsRecoveryPossible = true;

            return new RequiredDocument(Name, DirectoryPath, IsRecoveryPossible);
        }

        private static RequiredDocument getCALNORADigitalcatalogueUpdater()
        {
            String Name = "CALNORA Digital Catalogue Updater.exe";
            String DirectoryPath = LocalDirectories.File_CatalogueUpdater_AbsolutPath;
            Boolean IsRecoveryPossible = true;

            return new RequiredDocument(Name, DirectoryPath, IsRecoveryPossible);
        }

        private static RequiredFolder getDirectoryImages()
        {
            String Name = "images";
            String DirectoryPath = LocalDirectories.Folder_Images_AbsolutPath;
            Boolean IsRecoveryPossible = true;
            // Images, previews and publications are the only folders built with the four-argument
            // constructor and IsHiddenPath set to true; every other folder uses the three-argument
            // one.
            Boolean IsHiddenPath = true;
            return new RequiredFolder(Name, DirectoryPath, IsRecoveryPossible, IsHiddenPath);
        }

        private static RequiredFolder getDirectoryPreviews()
        {
            String Name = "previews";
            String DirectoryPath = LocalDirectories.Folder_Previews_AbsolutPath;
            Boolean IsRecoveryPossible = true;
            Boolean IsHiddenPath = true;
            return new RequiredFolder(Name, DirectoryPath, IsRecoveryPossible, IsHiddenPath);
        }

        private static RequiredFolder getDirectoryPublications()
        {
            String Name = "publications";
            String DirectoryPath = LocalDirectories.Folder_Publications_AbsolutPath;
            Boolean IsRecoveryPossible = true;
            Boolean IsHiddenPath = true;
            return new RequiredFolder(Name, DirectoryPath, IsRecoveryPossible, IsHiddenPath);
        }

        private static RequiredDocument getPDFPreviewPNG()
        {
            String Name = "PDFPreview.png";
            String DirectoryPath = LocalDirectories.File_Previews_PDFPreview_AbsolutPath;
            // The four preview images are ordinary recoverable documents and come last in
            // GetRequiredDocuments.
            Boolean IsRecoveryPossible = true;

            return new RequiredDocument(Name, DirectoryPath, IsRecoveryPossible);
        }

        private static RequiredDocument getPDFPreviewSmallPNG()
        {
            String Name = "PDFPreviewSmall.png";
            String DirectoryPath = LocalDirectories.File_Previews_PDFPreviewSmall_AbsolutPath;
            Boolean IsRecoveryPossible = true;

            return new RequiredDocument(Name, DirectoryPath, IsRecoveryPossible);
        }

        private static RequiredDocument getPicturePreviewPNG()
        {
            String Name = "PicturePreview.png";
            String DirectoryPath = LocalDirectories.File_Previews_PicturePreview_AbsolutPath;
            Boolean IsRecoveryPossible = true;

            return new RequiredDocument(Name, DirectoryPath, IsRecoveryPossible);
        }

        private static RequiredDocument getPicturePreviewSmallPNG()
        {
            String Name = "PicturePreviewSmall.png";
            String DirectoryPath = LocalDirectories.File_Previews_PicturePreviewSmall_AbsolutPath;
            Boolean IsRecoveryPossible = true;

            return new RequiredDocument(Name, DirectoryPath, IsRecoveryPossible);
        }

        #endregion
    }

    /// <summary>
    /// Static state is limited to the logger and the association name cached in
    /// NonExistingExtension, so the class can be called from anywhere without setup.
    /// </summary>
    public static class RequirementAPI
    {
        #region Variables
        /// <summary>
        /// Used only to fill NonExistingExtension. Whatever friendly name the lookup returns for
        /// this extension is treated as the answer that means no real program.
        /// </summary>
        private const String ExtensionNameForANonExistingApplication = ".jjasdw";
        private const String ExtensionNameForPDF = ".pdf";
        private const String ExtensionNameForJPG = ".jpg";
        private const String ExtensionNameForPNG = ".png";
        private const String ExtensionNameForEML = ".eml";
        private const String ExtensionNameForMSG = ".msg";

        private static readonly ILog Log = LogManager.GetLogger("RequirementAPI");
        /// <summary>
        /// Static readonly fields are initialised in declaration order, so Log is already set when
        /// GetApplicationNameForExtension runs here and may log. The lookup runs once, on first use
        /// of the class, and its result, which may be null, is reused by every check.
        /// </summary>
        private static readonly String NonExistingExtension = GetApplicationNameForExtension(ExtensionNameForANonExistingApplication);

        #endregion

        #region Methods

        #region Check Applicaion

        /// <summary>
        /// Returns an HRESULT as uint, where 0 is S_OK and 1 is S_FALSE. nOut carries the buffer
        /// length in characters, both in and out.
        /// </summary>
        [DllImport("Shlwapi.dll", EntryPoint = "AssocQueryString", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern uint AssocQueryString(AssocF flags, AssocStr str, string pszAssoc, string pszExtra, [Out] StringBuilder sOut, [In, Out] ref uint nOut);

        /// <summary>
        /// Values follow the Win32 ASSOCF flags, where Init_ByExeName and Open_ByExeName are two
        /// names for the same bit, 0x2. Only Verify is used here.
        /// </summary>
        [Flags]
        enum AssocF
        {
            Init_NoRemapCLSID = 0x1,
            Init_ByExeName = 0x2,
            Open_ByExeName = 0x2,
            Init_DefaultToStar = 0x4,
            Init_DefaultToFolder = 0x8,
            NoUserSettings = 0x10,
            NoTruncate = 0x20,
            Verify = 0x40,
            RemapRunDll = 0x80,
            NoFixUps = 0x100,
            IgnoreBaseClass = 0x200
        }

        /// <summary>
        /// Numbering starts at 1 and counts up, so Executable is 2 and FriendlyAppName is 4,
        /// following the Win32 ASSOCSTR order.
        /// </summary>
        enum AssocStr
        {
            Command = 1,
            Executable,
            FriendlyDocName,
            FriendlyAppName,
            NoOpen,
            ShellNewValue,
            DDECommand,
            DDEIfExec,
            DDEApplication,
            DDETopic
        }

        private static Boolean CheckIfAStandardApplicationExists(String extension)
        {
            String ApplicationName = GetApplicationNameForExtension(extension);

            // False when the lookup failed, when the name equals the cached answer for the
            // unregistered extension, or when it is exactly "Mail". Example: if .pdf resolves to
            // the same friendly name as the sentinel extension, no PDF program counts as present.
            // If NonExistingExtension is null, Equals gives false and only the null check applies.
            Boolean Exists = ApplicationName != null
                        && !ApplicationName.Equals(NonExistingExtension)
                        && !"Mail".Equals(ApplicationName);

            return Exists;
        }

        private static String GetApplicationNameForExtension(String fileExtensionIncludingDot)
        {
            uint iOutSize = 0;

            try
            {
                // First of two calls. With no buffer it should return S_FALSE (1) and write the
                // needed length, terminator included, into iOutSize. Any other result means no
                // association or an error.
                if (AssocQueryString(AssocF.Verify, AssocStr.FriendlyAppName, fileExtensionIncludingDot, null, null, ref iOutSize) != 1)
                {
                    Log.Debug(String.Format("Unable to determine default app for file type: {0}", fileExtensionIncludingDot));
                    return null;
                }

                // Capacity comes from the length just reported so the second call fits; that call
                // must return S_OK (0).
                StringBuilder sOutBuilder = new StringBuilder((int)iOutSize);
                if (AssocQueryString(AssocF.Verify, AssocStr.FriendlyAppName, fileExtensionIncludingDot, null, sOutBuilder, ref iOutSize) != 0)
                {
                    Log.Debug(String.Format("Unable to determine default app for file type: {0}", fileExtensionIncludingDot));
                    return null;
                }
                else return sOutBuilder.ToString();
            }
            catch (Exception exception)
            {
                // Any exception, for example when Shlwapi.dll cannot be loaded, is logged and
                // turned into null, which callers read as no program.
                Log.Error(String.Format("Cannot check default app for extension due to: {0}", exception.Message), exception);
                return null;
            }
        }

        public static Boolean CheckIfStandardPDFApplicationeExists()
        {
            return CheckIfAStandardApplicationExists(ExtensionNameForPDF);
        }

        public static Boolean CheckIfStandardImageApplicationExists()
        {
            // Only .jpg is checked, so a program registered for other image types does not count.
            return CheckIfAStandardApplicationExists(ExtensionNameForJPG);
        }

        public static Boolean CheckIfStandardEmailApplicationExists()
        {
            // Both lookups run on every call, and a program for either .msg or .eml is enough.
            Boolean MSG = CheckIfAStandardApplicationExists(ExtensionNameForMSG);
            Boolean EML = CheckIfAStandardApplicationExists(ExtensionNameForEML);

            return EML || MSG;
        }

        #endregion

        public static List<RequiredDocument> GetRequiredDocuments()
        {
            // Builds a new list of 18 descriptors in a fixed order on each call.
            // CheckAreRequiredDocuments walks it in that order, so missing files are logged in
            // this order.
            List<RequiredDocument> requiredDocuments = new List<RequiredDocument>();

            requiredDocuments.Add(RequiredApplicationStructur.SQLiteInteropDllx86);
            requiredDocuments.Add(RequiredApplicationStructur.SQLiteInteropDllx64);
            requiredDocuments.Add(RequiredApplicationStructur.AssetDatabase);
            requiredDocuments.Add(RequiredApplicationStructur.UpdaterDatabase);
            requiredDocuments.Add(RequiredApplicationStructur.PersonalDatabase);
            requiredDocuments.Add(RequiredApplicationStructur.ConverterDatabase);
            requiredDocuments.Add(RequiredApplicationStructur.LogConfig);
            requiredDocuments.Add(RequiredApplicationStructur.UpdaterLogConfig);
            requiredDocuments.Add(RequiredApplicationStructur.CALNORADigitalCatalogueUpdater);
            requiredDocuments.Add(RequiredApplicationStructur.CALNORADigitalCatalogueDesktopLink);
            requiredDocuments.Add(RequiredApplicationStructur.CALNORADigitalCatalogueUninstallLink);
            requiredDocuments.Add(RequiredApplicationStructur.CALNORADigitalCatalogueUninstallExe);
            requiredDocuments.Add(RequiredApplicationStructur.SolrRunBat);
            requiredDocuments.Add(RequiredApplicationStructur.SolrSearchJar);
            requiredDocuments.Add(RequiredApplicationStructur.PDFPreviewPNG);
            requiredDocuments.Add(RequiredApplicationStructur.PDFPreviewSmallPNG);
            requiredDocuments.Add(RequiredApplicationStructur.PicturePreviewPNG);
            requiredDocuments.Add(RequiredApplicationStructur.PicturePreviewSmallPNG);

            return requiredDocuments;
        }

        public static List<RequiredFolder> GetRequiredFolder()
        {
            // Seventeen folders. DirectoryInfo.Create also makes missing parents, so recovery does
            // not depend on the order of this list.
            List<RequiredFolder> requiredFolders = new List<RequiredFolder>();

            requiredFolders.Add(RequiredApplicationStructur.DirectoryData);
            requiredFolders.Add(RequiredApplicationStructur.DirectoryApplication);
            requiredFolders.Add(RequiredApplicationStructur.DirectoryAssets);
            requiredFolders.Add(RequiredApplicationStructur.DirectoryBackup);
            requiredFolders.Add(RequiredApplicationStructur.DirectoryCollections);
            requiredFolders.Add(RequiredApplicationStructur.DirectoryImages);
            requiredFolders.Add(RequiredApplicationStructur.DirectoryPublications);
            requiredFolders.Add(RequiredApplicationStructur.DirectoryPreviews);
            requiredFolders.Add(RequiredApplicationStructur.DirectoryBin);
            requiredFolders.Add(RequiredApplicationStructur.DirectoryRessources);
            requiredFolders.Add(RequiredApplicationStructur.DirectorySearch);
            requiredFolders.Add(RequiredApplicationStructur.DirectorySearchBin);
            requiredFolders.Add(RequiredApplicationStructur.DirectoryLib);
            requiredFolders.Add(RequiredApplicationStructur.DirectoryJre7);
            requiredFolders.Add(RequiredApplicationStructur.DirectoryGui);
            requiredFolders.Add(RequiredApplicationStructur.DirectoryInstall);
            requiredFolders.Add(RequiredApplicationStructur.DirectoryInstallCALNORADigitalcatalogue);

            return requiredFolders;
        }

        public static Boolean CheckAreRequiredFolderExsist()
        {
            // Every folder is checked even after a miss, so all missing folders are logged and
            // recovered in one pass. The result shows the state before recovery: it is false
            // whenever any folder was missing, even if all were then created, so only a second
            // call can confirm them.
            Boolean DirectoriesAreExsisting = true;

            foreach (RequiredFolder folder in GetRequiredFolder())
            {
                if (!folder.IsDirectoryExisting)
                {
                    DirectoriesAreExsisting = false;
                    Log.Debug(String.Format("Unable to find required folder: {0}", folder.Name));

                    if (folder.IsRecoveryPossible)
                    {
                        RecoveryRequiredFolder(folder);
                    }
                }
            }

            return DirectoriesAreExsisting;
        }

        public static Boolean CheckAreRequiredDocuments()
        {
            // Same single pass as the folder check. The result is false when any document is
            // missing, whether or not its recovery flag is set.
            Boolean FilesAreExsisting = true;

            foreach (RequiredDocument document in GetRequiredDocuments())
            {
                if (!document.IsFileExisting)
                {
                    FilesAreExsisting = false;
                    Log.Debug(String.Format("Unable to find required document: {0}", document.Name));

                    if (document.IsRecoveryPossible)
                    {
                        RecoveryRequiredDocument(document);
                    }
                }
            }

            return FilesAreExsisting;
        }

        private static void RecoveryRequiredDocument(RequiredDocument document)
        {
            // Cannot recover a document
        }

        private static void RecoveryRequiredFolder(RequiredFolder requiredFolder)
        {
            try
            {
                Log.Debug("Trying to recover folder.");
                DirectoryInfo RecoverdFolder = new DirectoryInfo(requiredFolder.DirectoryPath);
                if (RecoverdFolder != null)
                {
                    // Creates the folder and any missing parents and leaves an existing folder as
                    // it is. A failure is logged and swallowed, so the caller's boolean result is
                    // the same either way.
                    RecoverdFolder.Create();
                }
            }
            catch (Exception ex)
            {
                Log.Error(String.Format("Unable to recover folder due to: {0}", ex.Message), ex);
            }
        }

        #endregion
    }
}
