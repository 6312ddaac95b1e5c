/*
 * Builds a fixed tree of relative and absolute paths for the catalogue's folders, databases,
 * executables, search engine files, previews, backups and temporary folders. Public constants hold
 * the single folder and file names, and static readonly fields join them with the platform
 * directory separator, each derived field starting from a parent path whose field is declared
 * above it. Relative paths all begin with the data folder name. Absolute paths begin either from
 * the current directory, captured once when the class is initialised, or from the expanded %temp%
 * value. Every path is exposed through a getter-only static property, so callers can read these
 * strings but never change them.
 */
namespace CALNORA.CatalogueVersion3.API.Local
{
    using System;
    using System.IO;
    using System.Windows.Forms;



    #region LocalDirectories



    /// <summary>
    /// Provides relative and absolute paths to files and directories.
    /// </summary>
    public class LocalDirectories
    {
        #region Constants



        // The following constant declarations provide path names for directories and files.
        // These names should also be used in the build process by the following programs like
        // the Microsoft Installer project and the Jenkins build process.

        // Direcories

        public const string FolderNameForData = @"data";
        /// <summary>
        /// Joined only under the data folder, as data\temp inside the install tree. It is separate
        /// from FolderNameForLocalTemp, which is placed under the expanded %temp% value instead.
        /// </summary>
        public const string FolderNameForTemp = @"temp";
        /// <summary>
        /// Second level of most program paths. data\application is the parent of the bin,
        /// ressources and search folders, so renaming it moves every path below them.
        /// </summary>
        public const string FolderNameForApplication = @"application";
        /// <summary>
        /// Used twice in the tree. It gives data\application\bin for the databases, the config
        /// files and the updater, and data\application\search\bin for run.bat.
        /// </summary>
        public const string FolderNameForBin = @"bin";
        /// <summary>
        /// Used only under the search folder. It gives data\application\search\lib, which holds
        /// both search.jar and the jre7 folder.
        /// </summary>
        public const string FolderNameForLib = @"lib";
        /// <summary>
        /// Used only for data\application\search\log. It is not related to FolderNameForLogFiles,
        /// which sits under the local temp folder and differs in both spelling and case.
        /// </summary>
        public const string FolderNameForLog = @"log";
        /// <summary>
        /// Child of the application folder. It is the root of the bin, lib, log and solr folders
        /// that belong to the search engine.
        /// </summary>
        public const string FolderNameForSearch = @"search";
        /// <summary>
        /// Folder name placed under solr. The index.zip and index.bac file names are separate
        /// constants, so renaming this folder does not rename them.
        /// </summary>
        public const string FolderNameForIndex = @"index";
        /// <summary>
        /// Folder name placed under solr. The qc-dicts.bac backup name is an independent private
        /// constant, so the two names do not change together.
        /// </summary>
        public const string FolderNameForQcDicts = @"qc-dicts";
        /// <summary>
        /// Used under both search and backup. It gives data\application\search\solr for the live
        /// index and data\backup\solr for the backup files.
        /// </summary>
        public const string FolderNameForSolr = @"solr";
        /// <summary>
        /// This spelling is part of the on-disk path, so changing it moves gui, install and the
        /// install root folder together with every link and uninstaller path under them.
        /// </summary>
        public const string FolderNameForRessources = @"ressources";
        /// <summary>
        /// Joined under the ressources folder, giving data\application\ressources\gui.
        /// </summary>
        public const string FolderNameForGui = @"gui";
        /// <summary>
        /// Direct child of data, not of application. It is the parent of the images, previews and
        /// publications folders.
        /// </summary>
        public const string FolderNameForAssets = @"assets";
        public const string FolderNameForCollections = @"collections";
        public const string FolderNameForImages = @"images";
        public const string FolderNameForPreviews = @"previews";
        public const string FolderNameForPublications = @"publications";
        /// <summary>
        /// Joined only to the expanded %temp% value and never to the application directory. It is
        /// the root of every absolute path in this class that lies outside the install tree.
        /// </summary>
        public const string FolderNameForLocalTemp = @"CatalogueV3Temp";
        /// <summary>
        /// Placed under CatalogueV3Temp, giving %temp%\CatalogueV3Temp\Logfiles. It differs in case
        /// from FolderNameForLog, which is used only inside the search folder.
        /// </summary>
        public const string FolderNameForLogFiles = @"Logfiles";
        /// <summary>
        /// Used in two places: directly under data as data\backup, and under the local temp folder
        /// as CatalogueV3Temp\backup, which holds catalogue.bac.
        /// </summary>
        public const string FolderNameForBackup = @"backup";
        /// <summary>
        /// Placed under CatalogueV3Temp. That download folder is where the downloaded index.zip
        /// path points.
        /// </summary>
        public const string FolderNameForDownload = @"download";
        public const string FolderNameForExport = @"export";
        /// <summary>
        /// Sibling of Logfiles under CatalogueV3Temp, not a child of it.
        /// </summary>
        public const string FolderNameForLogfilesCopy = @"LogfilesCopy";
        /// <summary>
        /// Used as a folder name, not a file name, even though it contains spaces. The desktop
        /// link, the uninstall link and uninst.exe are all placed inside it, under the install
        /// resources folder.
        /// </summary>
        public const string FolderNameForRootFolder = @"CALNORA Digital Catalogue";
        /// <summary>
        /// Joined under the ressources folder, giving data\application\ressources\install, which is
        /// the parent of the root folder above.
        /// </summary>
        public const string FolderNameForInstallFolder = @"install";
        /// <summary>
        /// Placed inside the search lib folder, so jre7 and search.jar are siblings there.
        /// </summary>
        public const string FolderNameForJre7Folder = @"jre7";
        /// <summary>
        /// Placed under CatalogueV3Temp next to the external viewer folder. The two viewer folders
        /// differ only by this name.
        /// </summary>
        public const string FolderNameForInternalAssetViewerFolder = @"InternalAssetViewer";
        public const string FolderNameForExternalAssetViewerFolder = @"ExternalAssetViewer";

        // The file extension must be at the end of the name.
        public const string FileNameForAssetDatabase = @"AssetDB.sqlite";
        public const string FileNameForPersonalDatabase = @"PersonalDB.sqlite";
        public const string FileNameForConverterDatabase = @"ConverterDB.sqlite";
        public const string FileNameForUpdaterDatabase = @"UpdaterDB.sqlite";
        public const string FileNameForUsageDatabase = @"UsageDB.sqlite";
        public const string FileNameForUsageDatabaseUpdateScript = @"Usage_Update.sql";
        /// <summary>
        /// Each .new name is the live database file name with .new appended. The new-version path
        /// therefore sits beside the live file in the same bin folder, and the two are told apart
        /// only by that suffix.
        /// </summary>
        public const string FileNameForNewVersionAssetDatabase = @"AssetDB.sqlite.new";
        public const string FileNameForNewVersionPersonalDatabase = @"PersonalDB.sqlite.new";
        public const string FileNameForNewVersionConverterDatabase = @"ConverterDB.sqlite.new";
        public const string FileNameForNewVersionUpdaterDatabase = @"UpdaterDB.sqlite.new";
        /// <summary>
        /// Private, so code outside this class reaches this name only through the
        /// File_Solr_Index_Backup properties.
        /// </summary>
        private const string FileNameForSolrIndexBackup = @"index.bac";
        private const string FileNameForSolrQcDictsBackup = @"qc-dicts.bac";
        /// <summary>
        /// Used in two places: beside the index folder in the search solr folder, and in the local
        /// temp download folder. The two files share this name and differ only by their folder.
        /// </summary>
        private const string FileNameForSolrIndexZipFile = @"index.zip";
        /// <summary>
        /// Private, and used only for the file inside the local temp backup folder. Because of
        /// that, the catalogue.bac path exists only in absolute form.
        /// </summary>
        private const string FileNameForApplicationBackup = @"catalogue.bac";

        public const string CatalogueApplicationName = @"CALNORA Digital Catalogue.exe";
        /// <summary>
        /// Joined under data\application\bin for both the relative and the absolute updater paths.
        /// Like the other executable names, it contains spaces.
        /// </summary>
        public const string UpdaterApplicationName = @"CALNORA Digital Catalogue Updater.exe";
        /// <summary>
        /// The updater name with .new appended. Its paths land in the same bin folder as the live
        /// updater executable.
        /// </summary>
        public const string UpdaterNewVersionApplicationName = @"CALNORA Digital Catalogue Updater.exe.new";
        /// <summary>
        /// Placed inside the install root folder, not in bin. Its paths therefore run through
        /// ressources\install\CALNORA Digital Catalogue.
        /// </summary>
        public const string UnInstallerApplicationName = @"uninst.exe";
        public const string InstallTempFile = @"tempAfterInstallDelete.txt";

        /// <summary>
        /// Unlike search.jar, which sits in search\lib, the new-version path built from this name
        /// sits directly in the application directory.
        /// </summary>
        public const string SearchJarNewVersionName = @"search.jar.new";

        /// <summary>
        /// Placed inside the install root folder next to Uninstall.lnk and uninst.exe.
        /// </summary>
        public const string ApplicationDesktopLinkName = @"CALNORA Digital Catalogue.lnk";
        public const string ApplicationUnintstallLinkName = @"Uninstall.lnk";

        /// <summary>
        /// Placed in data\application\bin next to Log.config. The update log config and the main
        /// log config are separate files in the same folder.
        /// </summary>
        public const string FileNameForUpdateLogFile = @"UpdateLog.config";
        public const string FileNameForLogFile = @"Log.config";
        /// <summary>
        /// Placed in data\application\search\bin, not in the application bin folder, even though
        /// both folders use the same bin name.
        /// </summary>
        public const string FileNameForRunFile = @"run.bat";
        /// <summary>
        /// Placed in data\application\search\lib. Its new-version counterpart uses a different
        /// folder and a different constant.
        /// </summary>
        public const string FileNameForSearchJarFile = @"search.jar";

        /// <summary>
        /// The four preview names share the data\assets\previews folder and differ only by file
        /// name.
        /// </summary>
        public const string FileNameForPDFPreviewFile = @"PDFPreview.png";
        public const string FileNameForPDFPreviewSmallFile = @"PDFPreviewSmall.png";
        public const string FileNameForPicturePreviewFile = @"PicturePreview.png";
        public const string FileNameForPicturePreviewSmallFile = @"PicturePreviewSmall.png";

        // The following constants define local environment variables what can be used in the application.
        private const string EnviromentVariableForTemp = @"%temp%";								// Directory for temporary files in user context
        /// <summary>
        /// All three variables are expanded once during type initialisation.
        /// ExpandEnvironmentVariables leaves a reference to an undefined variable unchanged, so in
        /// that case the resulting path keeps the literal percent-sign text.
        /// </summary>
        private const string EnviromentVariableForProgramFiles = @"%ProgramFiles%";		// Directory for installed programs

        // Required Feature ¤14.3.1
        // Additional Directory - Uninstall Location
        private const string EnviromentVariableForWinDir = @"%WinDir%";


        #endregion


        #region Paramters



        // The directory separator is in correct for the current operating system.
        private static readonly char _directorySeparator = Path.DirectorySeparatorChar;

        /// <summary>
        /// Gets the localised path seperator.
        /// </summary>
        /// <value>
        /// The directory separator of the current operating system.
        /// </value>
        public static char DirectorySeparator
        {
            // This is a backslash on Windows and a slash on Unix-like systems. Every path field
            // below inserts this one character between its parts, and each path ends with a name
            // constant, so no path ends with a separator.
            get { return _directorySeparator; }
        }

        // Required Feature ¤14.1.2
        // Installation and Directories - Application Directory 
        private static string _applicationDirectoryAbsolutPath = Directory.GetCurrentDirectory();

        /// <summary>
        /// Gets the absolut storage path of the application.
        /// The absolut storage path consists of the drive letter and the complete folder pathname.
        /// </summary>
        /// <remarks>
        /// This property is only read-only.
        /// This will be initialed by the current directory.
        /// </remarks>
        /// <value>
        /// The localised path to the application in absolut form.
        /// </value>
        public static string ApplicationDirectoryAbsolutPath
        {
            // Captured by Directory.GetCurrentDirectory during type initialisation, which happens
            // no later than the first access to a static member. The absolute fields below copy
            // this value into new strings, so later changes of the process current directory do
            // not move any derived path.
            get { return _applicationDirectoryAbsolutPath; }
        }

        // These strings will be initialed by environment variables
        // using "Environment.ExpandEnvironmentVariables()"

        // Contains the path to the local temp. For the last backslash on the path.
        private static readonly string _folder_Environment_Temp = Environment.ExpandEnvironmentVariables(EnviromentVariableForTemp);
        /// <summary>
        /// Root of all the CatalogueV3Temp paths. For example, if %temp% expands to C:\Temp, then
        /// Folder_LocalTemp_AbsolutPath is C:\Temp\CatalogueV3Temp.
        /// </summary>
        public static string Folder_Environment_Temp
        {
            get { return _folder_Environment_Temp; }
        }

        // Contains the path to the local directory for installed programs. For the last backslash on the path.
        private static readonly string _folder_Environment_ProgramFiles = Environment.ExpandEnvironmentVariables(EnviromentVariableForProgramFiles);
        /// <summary>
        /// Exposed exactly as expanded. No other path field in this class is built on it.
        /// </summary>
        public static string Folder_Environment_ProgramFiles
        {
            get { return _folder_Environment_ProgramFiles; }
        }

        // Required Feature ¤14.3.1
        // Additional Directory - Uninstall Location
        // Holds the path to the windows directory.
        private static readonly string _folder_Environment_WinDir = Environment.ExpandEnvironmentVariables(EnviromentVariableForWinDir);
        /// <summary>
        /// Exposed exactly as expanded. No other path field in this class is built on it, so any
        /// path under the Windows directory has to be joined by the caller.
        /// </summary>
        public static string Folder_Environment_WinDir
        {
            get { return _folder_Environment_WinDir; }
        }

        // Folder Data - Readonly relative path -------------------------------------------------------
        private static readonly string _folder_Data_RelativePath = FolderNameForData;
        /// <summary>
        /// Equal to the bare folder name, so every relative path here starts with data and has no
        /// leading separator. File APIs resolve such a path against the process current directory
        /// at the time of the call, which can differ from the one captured at initialisation.
        /// </summary>
        public static string Folder_Data_RelativePath
        {
            get { return _folder_Data_RelativePath; }
        }

        // Folder Data - Readonly absolut path -------------------------------------------------------
        private static readonly string _folder_Data_AbsolutPath = ApplicationDirectoryAbsolutPath + DirectorySeparator + FolderNameForData;
        /// <summary>
        /// For example, a current directory of C:\App gives C:\App\data. Every absolute path inside
        /// the install tree, except search.jar.new, derives from this value.
        /// </summary>
        public static string Folder_Data_AbsolutPath
        {
            get { return _folder_Data_AbsolutPath; }
        }

        // Folder Application - Readonly relative path -------------------------------------------------
        private static readonly string _folder_Application_RelativePath = Folder_Data_RelativePath + DirectorySeparator + FolderNameForApplication;
        /// <summary>
        /// Gives data\application. Static field initialisers run in textual order, so each field
        /// must stay below the field it reads. A field moved above its parent would read null, the
        /// concatenation would drop that part, and the result would be \application.
        /// </summary>
        public static string Folder_Application_RelativePath
        {
            get { return _folder_Application_RelativePath; }
        }

        // Folder Application - Readonly absolut path --------------------------------------------------
        private static readonly string _folder_Application_AbsolutPath = Folder_Data_AbsolutPath + DirectorySeparator + FolderNameForApplication;
        /// <summary>
        /// With the current directory C:\App, this gives C:\App\data\application.
        /// </summary>
        public static string Folder_Application_AbsolutPath
        {
            get { return _folder_Application_AbsolutPath; }
        }

        // Folder Application -> Bin - Relative path ------------------------------
        private static readonly string _folder_Application_Bin_RelativePath = Folder_Application_RelativePath + DirectorySeparator + FolderNameForBin;
        /// <summary>
        /// Gives data\application\bin. All five database files and both log config files hang off
        /// this folder.
        /// </summary>
        public static string Folder_Application_Bin_RelativePath
        {
            get { return _folder_Application_Bin_RelativePath; }
        }

        // Folder Application -> Bin - Absolut path -------------------------------
        private static readonly string _folderApplicationBinAbsolutPath = Folder_Application_AbsolutPath + DirectorySeparator + FolderNameForBin;
        /// <summary>
        /// With the current directory C:\App, this gives C:\App\data\application\bin.
        /// </summary>
        public static string Folder_Application_Bin_AbsolutPath
        {
            get { return _folderApplicationBinAbsolutPath; }
        }

        // File AssetDatabase - Relative path -------------------------
        private static readonly string _file_AssetDatabase_RelativePath = Folder_Application_Bin_RelativePath + DirectorySeparator + FileNameForAssetDatabase;
        /// <summary>
        /// Gives data\application\bin\AssetDB.sqlite on Windows.
        /// </summary>
        public static string File_AssetDatabase_RelativePath
        {
            get { return _file_AssetDatabase_RelativePath; }
        }

        // File AssetDatabase - Absolut path -------------------------
        private static readonly string _file_AssetDatabase_AbsolutPath = Folder_Application_Bin_AbsolutPath + DirectorySeparator + FileNameForAssetDatabase;
        /// <summary>
        /// With the current directory C:\App, this gives
        /// C:\App\data\application\bin\AssetDB.sqlite.
        /// </summary>
        public static string File_AssetDatabase_AbsolutPath
        {
            get { return _file_AssetDatabase_AbsolutPath; }
        }

        // File AssetDataBase - Abosult Path - New Version --------------
        private static readonly string _file_AssetDatabase_NewVersion_AbsolutPath = Folder_Application_Bin_AbsolutPath + DirectorySeparator + FileNameForNewVersionAssetDatabase;
        /// <summary>
        /// Gives C:\App\data\application\bin\AssetDB.sqlite.new, which sits in the same folder as
        /// the live asset database.
        /// </summary>
        public static string File_AssetDatabase_NewVersion_AbsolutPath
        {
            get { return _file_AssetDatabase_NewVersion_AbsolutPath; }
        }

        // File AssetDataBase - Relative Path -  New Version
        private static readonly string _file_AssetDatabase_NewVersion_RelativePath = Folder_Application_Bin_RelativePath + DirectorySeparator + FileNameForNewVersionAssetDatabase;
        public static string File_AssetDatabase_NewVersion_RelativePath
        {
            get { return _file_AssetDatabase_NewVersion_RelativePath; }
        }

        // File PersonalDatabase - Relative path -------------------------
        private static readonly string _file_PersonalDatabase_RelativePath = Folder_Application_Bin_RelativePath + DirectorySeparator + FileNameForPersonalDatabase;
        /// <summary>
        /// Gives data\application\bin\PersonalDB.sqlite. It is built exactly like the asset
        /// database path, differing only in the file name.
        /// </summary>
        public static string File_PersonalDatabase_RelativePath
        {
            get { return _file_PersonalDatabase_RelativePath; }
        }

        // File PersonalDatabase - Absolut path -------------------------
        private static readonly string _file_PersonalDatabase_AbsolutPath = Folder_Application_Bin_AbsolutPath + DirectorySeparator + FileNameForPersonalDatabase;
        public static string File_PersonalDatabase_AbsolutPath
        {
            get { return _file_PersonalDatabase_AbsolutPath; }
        }

        // File PersonDataBase - Abosult Path - New Version --------------
        private static readonly string _file_PersonalDatabase_NewVersion_AbsolutPath = Folder_Application_Bin_AbsolutPath + DirectorySeparator + FileNameForNewVersionPersonalDatabase;
        /// <summary>
        /// Gives C:\App\data\application\bin\PersonalDB.sqlite.new, next to the live personal
        /// database.
        /// </summary>
        public static string File_PersonalDatabase_NewVersion_AbsolutPath
        {
            get { return _file_PersonalDatabase_NewVersion_AbsolutPath; }
        }

        // File PersonDatabase - Relative Path -  New Version ----------------
        private static readonly string _file_PersonalDatabase_NewVersion_RelativePath = Folder_Application_Bin_RelativePath + DirectorySeparator + FileNameForNewVersionPersonalDatabase;
        public static string File_PersonalDatabase_NewVersion_RelativePath
        {
            get { return _file_PersonalDatabase_NewVersion_RelativePath; }
        }

        // File ConverterDatabase - Relative path -------------------------
        private static readonly string _file_ConverterDatabase_RelativePath = Folder_Application_Bin_RelativePath + DirectorySeparator + FileNameForConverterDatabase;
        /// <summary>
        /// Gives data\application\bin\ConverterDB.sqlite.
        /// </summary>
        public static string File_ConverterDatabase_RelativePath
        {
            get { return _file_ConverterDatabase_RelativePath; }
        }

        // File ConverterDatabase - Absolut path -------------------------
        private static readonly string _file_ConverterDatabase_AbsolutPath = Folder_Application_Bin_AbsolutPath + DirectorySeparator + FileNameForConverterDatabase;
        public static string File_ConverterDatabase_AbsolutPath
        {
            get { return _file_ConverterDatabase_AbsolutPath; }
        }

        // File ConverterDataBase - Abosult Path - New Version --------------
        private static readonly string _file_ConverterDatabase_NewVersion_AbsolutPath = Folder_Application_Bin_AbsolutPath + DirectorySeparator + FileNameForNewVersionConverterDatabase;
        public static string File_ConverterDatabase_NewVersion_AbsolutPath
        {
            get { return _file_ConverterDatabase_NewVersion_AbsolutPath; }
        }

        // File ConverterDataBase - Relative Path -  New Version
        private static readonly string _file_ConverterDatabase_NewVersion_RelativePath = Folder_Application_Bin_RelativePath + DirectorySeparator + FileNameForNewVersionConverterDatabase;
        public static string File_ConverterDatabase_NewVersion_RelativePath
        {
            get { return _file_ConverterDatabase_NewVersion_RelativePath; }
        }

        // File UpdaterDatabase - Relative path -------------------------
        private static readonly string _file_UpdaterDatabase_RelativePath = Folder_Application_Bin_RelativePath + DirectorySeparator + FileNameForUpdaterDatabase;
        /// <summary>
        /// Gives data\application\bin\UpdaterDB.sqlite. Its new-version counterparts are declared
        /// after the live ones, relative path first.
        /// </summary>
        public static string File_UpdaterDatabase_RelativePath
        {
            get { return _file_UpdaterDatabase_RelativePath; }
        }

        // File UpdateDatabase - Absolut path -------------------------
        private static readonly string _file_UpdaterDatabase_AbsolutPath = Folder_Application_Bin_AbsolutPath + DirectorySeparator + FileNameForUpdaterDatabase;
        public static string File_UpdaterDatabase_AbsolutPath
        {
            get { return _file_UpdaterDatabase_AbsolutPath; }
        }

        // File UpdateDataBase - Relative Path -  New Version
        private static readonly string _file_UpdaterDatabase_NewVersion_RelativePath = Folder_Application_Bin_RelativePath + DirectorySeparator + FileNameForNewVersionUpdaterDatabase;
        public static string File_UpdaterDatabase_NewVersion_RelativePath
        {
            get { return _file_UpdaterDatabase_NewVersion_RelativePath; }
        }

        // File UpdateDatabase - Absolut Path -  New Version ------------------
        private static readonly string _file_UpdaterDatabase_NewVersion_AbsolutPath = Folder_Application_Bin_AbsolutPath + DirectorySeparator + FileNameForNewVersionUpdaterDatabase;
        public static string File_UpdaterDatabase_NewVersion_AbsolutPath
        {
            get { return _file_UpdaterDatabase_NewVersion_AbsolutPath; }
        }

        // File Usage Database - Relative path -------------------------
        private static readonly string _file_UsageDatabase_RelativePath = Folder_Application_Bin_RelativePath + DirectorySeparator + FileNameForUsageDatabase;
        /// <summary>
        /// Gives data\application\bin\UsageDB.sqlite. Unlike the other four databases, no .new
        /// variant is declared for it.
        /// </summary>
        public static string File_UsageDatabase_RelativePath
        {
            get { return _file_UsageDatabase_RelativePath; }
        }

        // File Usage Database - Absolut path -------------------------
        private static readonly string _file_UsageDatabase_AbsolutPath = Folder_Application_Bin_AbsolutPath + DirectorySeparator + FileNameForUsageDatabase;
        public static string File_UsageDatabase_AbsolutPath
        {
            get { return _file_UsageDatabase_AbsolutPath; }
        }

        // File UsageDatabaseUpdateScript - Relative path -------------------------
        private static readonly string _file_UsageDatabaseUpdateScript_RelativePath = Folder_Application_Bin_RelativePath + DirectorySeparator + FileNameForUsageDatabaseUpdateScript;
        /// <summary>
        /// Gives data\application\bin\Usage_Update.sql, which sits in the same folder as the usage
        /// database it is named after.
        /// </summary>
        public static string File_UsageDatabaseUpdateScript_RelativePath
        {
            get { return _file_UsageDatabaseUpdateScript_RelativePath; }
        }

        // File UsageDatabaseUpdateScript - Absolut path -------------------------
        private static readonly string _file_UsageDatabaseUpdateScript_AbsolutPath = Folder_Application_Bin_AbsolutPath + DirectorySeparator + FileNameForUsageDatabaseUpdateScript;
        public static string File_UsageDatabaseUpdateScript_AbsolutPath
        {
            get { return _file_UsageDatabaseUpdateScript_AbsolutPath; }
        }

        // File Catalogue Updater - Absoulte Path -------------------------

        private static readonly string _file_CatalogueUpdater_AbsolutPath = Folder_Application_Bin_AbsolutPath
            + DirectorySeparator
            + UpdaterApplicationName;

        /// <summary>
        /// With the current directory C:\App, this gives C:\App\data\application\bin\CALNORA
        /// Digital Catalogue Updater.exe, a path containing spaces.
        /// </summary>
        public static string File_CatalogueUpdater_AbsolutPath
        {
            get { return _file_CatalogueUpdater_AbsolutPath; }
        }

        // File Catalogue Updater APPLICATION NAME - Relative Path -------------------------

        private static readonly string _file_CatalogueUpdater_RelativePath = Folder_Application_Bin_RelativePath
            + DirectorySeparator
            + UpdaterApplicationName;

        public static string File_CatalogueUpdater_RelativePath
        {
            get { return _file_CatalogueUpdater_RelativePath; }
        }

        // File Catalogue Updater - New Version APPLICATION NAME - Relative Path -------------------------

        private static readonly string _file_CatalogueUpdaterNewversion_RelativePath = Folder_Application_Bin_RelativePath
            + DirectorySeparator
            + UpdaterNewVersionApplicationName;

        /// <summary>
        /// Gives data\application\bin\CALNORA Digital Catalogue Updater.exe.new, which sits beside
        /// the live updater.
        /// </summary>
        public static string File_CatalogueUpdaterNewversion_RelativePath
        {
            get { return _file_CatalogueUpdaterNewversion_RelativePath; }
        }

        // File Catalogue Updater - New Version APPLICATION NAME - Absolut Path -------------------------

        private static readonly string _file_CatalogueUpdaterNewversion_AbsolutPath = Folder_Application_Bin_AbsolutPath
            + DirectorySeparator
            + UpdaterNewVersionApplicationName;

        public static string File_CatalogueUpdaterNewversion_AbsolutPath
        {
            get { return _file_CatalogueUpdaterNewversion_AbsolutPath; }
        }

        // File search.jar - New Version - Absolut Path -------------------------

        private static readonly string _file_SearchJarNewversion_AbsolutPath = ApplicationDirectoryAbsolutPath
+ DirectorySeparator
            + SearchJarNewVersionName;

        /// <summary>
        /// Built on the application directory itself, not on data. With C:\App this gives
        /// C:\App\search.jar.new, while the live jar is
        /// C:\App\data\application\search\lib\search.jar. No relative form is declared.
        /// </summary>
        public static string File_SearchJarNewversion_AbsolutPath
        {
            get { return _file_SearchJarNewversion_AbsolutPath; }
        }

        // Folder Ressources - Readonly relative path ---------------------------
        private static readonly string _folder_Ressources_RelativePath = Folder_Application_RelativePath + DirectorySeparator + FolderNameForRessources;
        /// <summary>
        /// Gives data\application\ressources. It is the parent of the gui and install folders.
        /// </summary>
        public static string Folder_Ressources_RelativePath
        {
            get { return _folder_Ressources_RelativePath; }
        }

        // Folder Ressources - Readonly absolut path ----------------------------
        private static readonly string _folder_Ressources_AbsolutPath = Folder_Application_AbsolutPath + DirectorySeparator + FolderNameForRessources;
        public static string Folder_Ressources_AbsolutPath
        {
            get { return _folder_Ressources_AbsolutPath; }
        }

        // Folder Ressources - GUI - Readonly relative path --------------------
        private static readonly string _folder_Ressources_GUI_RelativePath = Folder_Ressources_RelativePath + DirectorySeparator + FolderNameForGui;
        /// <summary>
        /// Gives data\application\ressources\gui.
        /// </summary>
        public static string Folder_Ressources_GUI_RelativePath
        {
            get { return _folder_Ressources_GUI_RelativePath; }
        }

        // Folder Ressources - GUI - Readonly absolut path --------------------
        private static readonly string _folder_Ressources_GUI_AbsolutPath = Folder_Ressources_AbsolutPath + DirectorySeparator + FolderNameForGui;
        public static string Folder_Ressources_GUI_AbsolutPath
        {
            get { return _folder_Ressources_GUI_AbsolutPath; }
        }

        // Folder Ressources - Install - Readonly relative path --------------------
        private static readonly string _folder_Ressources_Install_RelativePath = Folder_Ressources_RelativePath + DirectorySeparator + FolderNameForInstallFolder;
        /// <summary>
        /// Gives data\application\ressources\install. It is the parent of the folder named by
        /// FolderNameForRootFolder.
        /// </summary>
        public static string Folder_Ressources_Install_RelativePath
        {
            get { return _folder_Ressources_Install_RelativePath; }
        }

        // Folder Ressources - Install - Readonly absolut path --------------------
        private static readonly string _folder_Ressources_Install_AbsolutPath = Folder_Ressources_AbsolutPath + DirectorySeparator + FolderNameForInstallFolder;
        public static string Folder_Ressources_Install_AbsolutPath
        {
            get { return _folder_Ressources_Install_AbsolutPath; }
        }

        // Ressources Install - Application RootFolderNAme - Relative Path

        private static readonly string _folder_Ressources_Install_RootFolderName_RelativePath = Folder_Ressources_Install_RelativePath
            + DirectorySeparator
            + FolderNameForRootFolder;

        /// <summary>
        /// Gives data\application\ressources\install\CALNORA Digital Catalogue, a path containing
        /// spaces.
        /// </summary>
        public static string Folder_Ressources_Install_RootFolderName_RelativePath
        {
            get { return _folder_Ressources_Install_RootFolderName_RelativePath; }
        }

        // Ressources Install - Application RootFolderNAme - Absolut Path

        private static readonly string _folder_Ressources_Install_RootFolderName_AbsolutPath = Folder_Ressources_Install_AbsolutPath
            + DirectorySeparator
            + FolderNameForRootFolder;

        /// <summary>
        /// This is a folder named "CALNORA Digital Catalogue" inside the install resources folder.
        /// For example, "C:\App\data\application\ressources\install\CALNORA Digital Catalogue".
        /// </summary>
        public static string Folder_Ressources_Install_RootFolderName_AbsolutPath
        {
            get { return _folder_Ressources_Install_RootFolderName_AbsolutPath; }
        }

        // Application Desktop Link name - Relative Path

        private static readonly string _file_DesktopLink_RelativePath = Folder_Ressources_Install_RootFolderName_RelativePath
            + DirectorySeparator
            + ApplicationDesktopLinkName;

        /// <summary>
        /// Gives data\application\ressources\install\CALNORA Digital Catalogue\CALNORA Digital
        /// Catalogue.lnk. The folder and the link share their stem but come from separate
        /// constants.
        /// </summary>
        public static string File_DesktopLink_RelativePath
        {
            get { return _file_DesktopLink_RelativePath; }
        }

        // Application Desktop Link name - Absolut Path

        private static readonly string _file_DesktopLink_AbsolutPath = Folder_Ressources_Install_RootFolderName_AbsolutPath
            + DirectorySeparator
            + ApplicationDesktopLinkName;

        public static string File_DesktopLink_AbsolutPath
        {
            get { return _file_DesktopLink_AbsolutPath; }
        }

        // Application Uninstall Link name - Relative Path

        private static readonly string _file_UninstallLink_RelativePath = Folder_Ressources_Install_RootFolderName_RelativePath
            + DirectorySeparator
            + ApplicationUnintstallLinkName;

        /// <summary>
        /// Gives data\application\ressources\install\CALNORA Digital Catalogue\Uninstall.lnk, which
        /// sits in the same folder as the desktop link.
        /// </summary>
        public static string File_UninstallLink_RelativePath
        {
            get { return _file_UninstallLink_RelativePath; }
        }

        // Application Uninstall Link name - Absolut Path

        private static readonly string _file_UninstallLink_AbsolutPath = Folder_Ressources_Install_RootFolderName_AbsolutPath
            + DirectorySeparator
            + ApplicationUnintstallLinkName;

        public static string File_UninstallLink_AbsolutPath
        {
            get { return _file_UninstallLink_AbsolutPath; }
        }

        // Folder Ressources - Install - Uninstall.Exe - Relative path --------------------
        private static readonly string _file_UninstallExe_RelativePath = Folder_Ressources_Install_RootFolderName_RelativePath
+ DirectorySeparator + UnInstallerApplicationName;
        public static string File_UninstallExe_RelativePath
        {
            get { return _file_UninstallExe_RelativePath; }
        }

        // Folder Ressources - Install - Uninstall.Exe - absolut path --------------------
        private static readonly string _file_UninstallExe_AbsolutPath = Folder_Ressources_Install_RootFolderName_AbsolutPath
+ DirectorySeparator + UnInstallerApplicationName;
        public static string File_UninstallExe_AbsolutPath
        {
            get { return _file_UninstallExe_AbsolutPath; }
        }

        // (Post-Release R1) REQUIREMENT <SRS.REFP2.617>
        // Folder search - Readonly relative path ------------------
        // Folder RelationalSearch - Readonly relative path	-------------------------
        private static readonly string _folder_Search_RelativePath = Folder_Application_RelativePath
            + DirectorySeparator + FolderNameForSearch;

        /// <summary>
        /// Gives data\application\search. The bin, lib, log and solr paths of the search engine all
        /// derive from it.
        /// </summary>
        public static string Folder_Search_RelativePath
        {
            get { return _folder_Search_RelativePath; }
        }

        // Folder search - Readonly absolut path -----------------
        // Folder RelationalSearch - Readonly absolut path	(Post-Release R1)

        private static readonly string _folder_Search_AbsolutPath = Folder_Application_AbsolutPath
            + DirectorySeparator
            + FolderNameForSearch;

        /// <summary>
        /// With the current directory C:\App, this gives C:\App\data\application\search.
        /// </summary>
        public static string Folder_Search_AbsolutPath
        {
            get { return _folder_Search_AbsolutPath; }
        }

        // Folder Search -> Bin - Relative path -------------------------
        private static readonly string _folder_Search_Bin_RelativePath
            = Folder_Search_RelativePath
            + DirectorySeparator
            + FolderNameForBin;

        /// <summary>
        /// Gives data\application\search\bin. This is a different folder from data\application\bin,
        /// although both use FolderNameForBin.
        /// </summary>
        public static string Folder_Search_Bin_RelativePath
        {
            get { return _folder_Search_Bin_RelativePath; }
        }

        // Folder Search -> Bin - Absolut path -------------------------
        private static readonly string _folder_Search_Bin_AbsolutPath
            = Folder_Search_AbsolutPath
            + DirectorySeparator
            + FolderNameForBin;

        public static string Folder_Search_Bin_AbsolutPath
        {
            get { return _folder_Search_Bin_AbsolutPath; }
        }

        // File run.bat - Relative path -------------------------
        private static readonly string _file_RunBat_RelativePath = Folder_Search_Bin_RelativePath 
            + DirectorySeparator 
            + FileNameForRunFile;
        /// <summary>
        /// Gives data\application\search\bin\run.bat.
        /// </summary>
        public static string File_RunBat_RelativePath
        {
            get { return _file_RunBat_RelativePath; }
        }

        // File run.bat - Absolut path -------------------------
        private static readonly string _file_RunBat_AbsolutPath = Folder_Search_Bin_AbsolutPath
            + DirectorySeparator
            + FileNameForRunFile;
        /// <summary>
        /// With the current directory C:\App, this gives
        /// C:\App\data\application\search\bin\run.bat.
        /// </summary>
        public static string File_RunBat_AbsolutPath
        {
            get { return _file_RunBat_AbsolutPath; }
        }

        // Folder Search-Lib Relative path -------------------------
        private static readonly string _folder_Search_Lib_RelativePath = Folder_Search_RelativePath
            + DirectorySeparator
            + FolderNameForLib;

        /// <summary>
        /// Gives data\application\search\lib, which holds both search.jar and the jre7 folder.
        /// </summary>
        public static string Folder_Search_Lib_RelativePath
        {
            get { return _folder_Search_Lib_RelativePath; }
        }

        // Folder Search-Lib Absolut path -------------------------
        private static readonly string _folder_Search_Lib_AbsolutPath = Folder_Search_AbsolutPath
            + DirectorySeparator
            + FolderNameForLib;

        public static string Folder_Search_Lib_AbsolutPath
        {
            get { return _folder_Search_Lib_AbsolutPath; }
        }

        // File search.jar - Relative path -------------------------
        private static readonly string _file_SearchJar_RelativePath = Folder_Search_Lib_RelativePath
            + DirectorySeparator
            + FileNameForSearchJarFile;

        /// <summary>
        /// Gives data\application\search\lib\search.jar.
        /// </summary>
        public static string File_SearchJart_RelativePath
        {
            get { return _file_SearchJar_RelativePath; }
        }

        // File search.jar - Absolut path -------------------------
        private static readonly string _file_SearchJar_AbsolutPath = Folder_Search_Lib_AbsolutPath
            + DirectorySeparator
            + FileNameForSearchJarFile;

        /// <summary>
        /// With the current directory C:\App, this gives
        /// C:\App\data\application\search\lib\search.jar.
        /// </summary>
        public static string File_SearchJar_AbsolutPath
        {
            get { return _file_SearchJar_AbsolutPath; }
        }

        // Folder Search->log - Relative path ------------------
        private static readonly string _folder_Search_Log_RelativePath = Folder_Search_RelativePath
            + DirectorySeparator
            + FolderNameForLog;

        /// <summary>
        /// Gives data\application\search\log.
        /// </summary>
        public static string Folder_Search_Log_RelativePath
        {
            get { return _folder_Search_Log_RelativePath; }
        }

        // Folder Search->log - Absolut path ------ -------------------------
        private static readonly string _folder_Search_Log_AbsolutPath = Folder_Search_AbsolutPath
            + DirectorySeparator
            + FolderNameForLog;

        /// <summary>
        /// With the current directory C:\App, this gives C:\App\data\application\search\log.
        /// </summary>
        public static string Folder_SearchLog_AbsolutPath
        {
            get { return _folder_Search_Log_AbsolutPath; }
        }

        // Folder Search->Solr - Readonly relative path -------------------------
        private static readonly string _folder_Search_Solr_RelativePath = Folder_Search_RelativePath
            + DirectorySeparator
            + FolderNameForSolr;

        /// <summary>
        /// Gives data\application\search\solr, the parent of the index and qc-dicts folders and of
        /// index.zip.
        /// </summary>
        public static string Folder_Search_Solr_RelativePath
        {
            get { return _folder_Search_Solr_RelativePath; }
        }

        // Folder Search->Solr - Readonly absolut path -------------------------
        private static readonly string _folder_Search_Solr_AbsolutPath = Folder_Search_AbsolutPath
            + DirectorySeparator
            + FolderNameForSolr;

        public static string Folder_Search_Solr_AbsolutPath
        {
            get { return _folder_Search_Solr_AbsolutPath; }
        }

        // Folder Search->Solr->Index - Relative path -------------------------
        private static readonly string _folder_Search_Solr_Index_RelativePath = Folder_Search_Solr_RelativePath
            + DirectorySeparator
            + FolderNameForIndex;

        /// <summary>
        /// Gives data\application\search\solr\index.
        /// </summary>
        public static string Folder_Search_Solr_Index_RelativePath
        {
            get { return _folder_Search_Solr_Index_RelativePath; }
        }

        // Folder Search->Solr->Index - Absolut path -------------------------
        private static readonly string _folder_Search_Solr_Index_AbsolutPath = Folder_Search_Solr_AbsolutPath
            + DirectorySeparator
            + FolderNameForIndex;

        public static string Folder_Search_Solr_Index_AbsolutPath
        {
            get { return _folder_Search_Solr_Index_AbsolutPath; }
        }

        // Folder Search->Solr->QcDicts - Relative path -------------------------
        private static readonly string _folder_Search_Solr_QcDicts_RelativePath = Folder_Search_Solr_RelativePath
            + DirectorySeparator
            + FolderNameForQcDicts;

        /// <summary>
        /// Gives data\application\search\solr\qc-dicts.
        /// </summary>
        public static string Folder_Search_Solr_QcDicts_RelativePath
        {
            get { return _folder_Search_Solr_QcDicts_RelativePath; }
        }

        // Folder Search->Solr->QcDicts - Absolut path ------------------------
        private static readonly string _folder_Search_Solr_QcDicts_AbsolutPath = Folder_Search_Solr_AbsolutPath
            + DirectorySeparator
            + FolderNameForQcDicts;

        public static string Folder_Search_Solr_QcDicts_AbsolutPath
        {
            get { return _folder_Search_Solr_QcDicts_AbsolutPath; }
        }

        // File Search -> Solr -> Index.zip - Relative path -------------------------
        private static readonly string _file_Solr_Index_Zip_RelativePath = Folder_Search_Solr_RelativePath
            + DirectorySeparator
            + FileNameForSolrIndexZipFile;

        /// <summary>
        /// The zip sits in the solr folder beside the index folder, not inside it, giving
        /// data\application\search\solr\index.zip.
        /// </summary>
        public static string File_Solr_Index_Zip_RelativePath
        {
            get { return _file_Solr_Index_Zip_RelativePath; }
        }

        // File Search -> Solr -> Index.zip - Absolut path -------------------------
        private static readonly string _file_Search_Solr_Index_AbsolutPath = Folder_Search_Solr_AbsolutPath
             + DirectorySeparator
             + FileNameForSolrIndexZipFile;

        /// <summary>
        /// With the current directory C:\App, this gives
        /// C:\App\data\application\search\solr\index.zip. The downloaded copy has the same file
        /// name but lives in the local temp download folder.
        /// </summary>
        public static string File_Solr_Index_Zip_AbsolutPath
        {
            get { return _file_Search_Solr_Index_AbsolutPath; }
        }

        // Folder jre7 - Relative path -------------------------
        private static readonly string _folder_Search_Lib_jre7_RelativePath = Folder_Search_Lib_RelativePath
            + DirectorySeparator
            + FolderNameForJre7Folder;

        /// <summary>
        /// Gives data\application\search\lib\jre7, a sibling of search.jar.
        /// </summary>
        public static string Folder_Search_Lib_jre7_RelativePath
        {
            get { return _folder_Search_Lib_jre7_RelativePath; }
        }

        // Folder jre7 - Absolut path -------------------------
        private static readonly string _folder_Search_Lib_jre7_AbsolutPath = Folder_Search_Lib_AbsolutPath
            + DirectorySeparator
            + FolderNameForJre7Folder;

        public static string Folder_Search_Lib_jre7_AbsolutPath
        {
            get { return _folder_Search_Lib_jre7_AbsolutPath; }
        }

        // Folder Assets - Readonly relative path -------------------------
        private static readonly string _folder_Assets_RelativePath = Folder_Data_RelativePath + DirectorySeparator + FolderNameForAssets;
        /// <summary>
        /// Gives data\assets, directly under data rather than under application.
        /// </summary>
        public static string Folder_Assets_RelativePath
        {
            get { return _folder_Assets_RelativePath; }
        }

        // Folder Assets - Readonly absolut path -------------------------
        private static readonly string _folder_Assets_AbsolutPath = Folder_Data_AbsolutPath + DirectorySeparator + FolderNameForAssets;
        public static string Folder_Assets_AbsolutPath
        {
            get { return _folder_Assets_AbsolutPath; }
        }

        // Folder Images - Readonly relative path --------------------
        private static readonly string _folder_Images_RelativePath = Folder_Assets_RelativePath + DirectorySeparator + FolderNameForImages;
        /// <summary>
        /// Gives data\assets\images.
        /// </summary>
        public static string Folder_Images_RelativePath
        {
            get { return _folder_Images_RelativePath; }
        }

        // Folder Images - Readonly absolut path -------------------------
        private static readonly string _folder_Images_AbsolutPath = Folder_Assets_AbsolutPath + DirectorySeparator + FolderNameForImages;
        public static string Folder_Images_AbsolutPath
        {
            get { return _folder_Images_AbsolutPath; }
        }

        // Folder Previews - Readonly relative path --------------------
        private static readonly string _folder_Previews_RelativePath = Folder_Assets_RelativePath + DirectorySeparator + FolderNameForPreviews;
        /// <summary>
        /// Gives data\assets\previews, the shared folder of all four preview image files.
        /// </summary>
        public static string Folder_Previews_RelativePath
        {
            get { return _folder_Previews_RelativePath; }
        }

        // Folder Previews - Readonly absolut path -------------------------
        private static readonly string _folder_Previews_AbsolutPath = Folder_Assets_AbsolutPath + DirectorySeparator + FolderNameForPreviews;
        public static string Folder_Previews_AbsolutPath
        {
            get { return _folder_Previews_AbsolutPath; }
        }

        // File Previews - PDF preview - Readonly relative path --------------------
        private static readonly string _file_Previews_PDFPreview_RelativePath = Folder_Previews_RelativePath + DirectorySeparator + FileNameForPDFPreviewFile;
        /// <summary>
        /// Gives data\assets\previews\PDFPreview.png.
        /// </summary>
        public static string File_Previews_PDFPreview_RelativePath
        {
            get { return _file_Previews_PDFPreview_RelativePath; }
        }

        // File Previews - PDF preview - Readonly absolut path -------------------------
        private static readonly string _file_Previews_PDFPreview_AbsolutPath = Folder_Previews_AbsolutPath + DirectorySeparator + FileNameForPDFPreviewFile;
        public static string File_Previews_PDFPreview_AbsolutPath
        {
            get { return _file_Previews_PDFPreview_AbsolutPath; }
        }

        // File Previews - small PDF preview - Readonly relative path --------------------
        private static readonly string _file_Previews_PDFPreviewSmall_RelativePath = Folder_Previews_RelativePath + DirectorySeparator + FileNameForPDFPreviewSmallFile;
        /// <summary>
        /// Gives data\assets\previews\PDFPreviewSmall.png. It differs from the full-size PDF
        /// preview only by its file name.
        /// </summary>
        public static string File_Previews_PDFPreviewSmall_RelativePath
        {
            get { return _file_Previews_PDFPreviewSmall_RelativePath; }
        }

        // File Previews - small PDF preview - Readonly absolut path -------------------------
        private static readonly string _file_Previews_PDFPreviewSmall_AbsolutPath = Folder_Previews_AbsolutPath + DirectorySeparator + FileNameForPDFPreviewSmallFile;
        public static string File_Previews_PDFPreviewSmall_AbsolutPath
        {
            get { return _file_Previews_PDFPreviewSmall_AbsolutPath; }
        }

        // File Previews - picture preview - Readonly relative path --------------------
        private static readonly string _file_Previews_PicturePreview_RelativePath = Folder_Previews_RelativePath + DirectorySeparator + FileNameForPicturePreviewFile;
        public static string File_Previews_PicturePreview_RelativePath
        {
            get { return _file_Previews_PicturePreview_RelativePath; }
        }

        // File Previews - picture preview - Readonly absolut path -------------------------
        private static readonly string _file_Previews_PicturePreview_AbsolutPath = Folder_Previews_AbsolutPath + DirectorySeparator + FileNameForPicturePreviewFile;
        public static string File_Previews_PicturePreview_AbsolutPath
        {
            get { return _file_Previews_PicturePreview_AbsolutPath; }
        }

        /// <summary>
        /// Gives data\assets\previews\PicturePreviewSmall.png, in the same folder as the other
        /// three preview files.
        /// </summary>
        private static readonly string _file_Previews_PicturePreviewSmall_RelativePath = Folder_Previews_RelativePath + DirectorySeparator + FileNameForPicturePreviewSmallFile;
        public static string File_Previews_PicturePreviewSmall_RelativePath
        {
            get { return _file_Previews_PicturePreviewSmall_RelativePath; }
        }

        // File Previews - small picture preview - Readonly absolut path -------------------------
        private static readonly string _file_Previews_PicturePreviewSmall_AbsolutPath = Folder_Previews_AbsolutPath + DirectorySeparator + FileNameForPicturePreviewSmallFile;
        public static string File_Previews_PicturePreviewSmall_AbsolutPath
        {
            get { return _file_Previews_PicturePreviewSmall_AbsolutPath; }
        }

        // Folder Publications - Readonly relative path --------------------
        private static readonly string _folder_Publications_RelativePath = Folder_Assets_RelativePath + DirectorySeparator + FolderNameForPublications;
        /// <summary>
        /// Gives data\assets\publications.
        /// </summary>
        public static string Folder_Publications_RelativePath
        {
            get { return _folder_Publications_RelativePath; }
        }

        // Folder Publications - Readonly absolut path -------------------------
        private static readonly string _folder_Publications_AbsolutPath = Folder_Assets_AbsolutPath + DirectorySeparator + FolderNameForPublications;
        public static string Folder_Publications_AbsolutPath
        {
            get { return _folder_Publications_AbsolutPath; }
        }

        // Folder Backup - Readonly relative path
        private static readonly string _folder_Backup_RelativePath = Folder_Data_RelativePath 
            + DirectorySeparator 
            + FolderNameForBackup;

        /// <summary>
        /// Gives data\backup. It sits directly under data, so it is a sibling of the application
        /// folder rather than a child of it.
        /// </summary>
        public static string Folder_Backup_RelativePath
        {
            get { return _folder_Backup_RelativePath; }
        }

        // Folder Backup - Readonly absolut path
        private static readonly string _folder_Backup_AbsolutPath =  Folder_Data_AbsolutPath
            + DirectorySeparator 
            + FolderNameForBackup;

        public static string Folder_Backup_AbsolutPath
        {
            get { return _folder_Backup_AbsolutPath; }
        }

        // Folder Backup->Solr - Readonly relative path
        private static readonly string _folder_Backup_Solr_RelativePath = Folder_Backup_RelativePath
            + DirectorySeparator
            + FolderNameForSolr;

        /// <summary>
        /// Gives data\backup\solr, which mirrors the solr folder name used under search.
        /// </summary>
        public static string Folder_Backup_Solr_RelativePath
        {
            get { return _folder_Backup_Solr_RelativePath; }
        }

        // Folder Backup->Solr - Readonly absolut path
        private static readonly string _folder_Backup_Solr_AbsolutPath = Folder_Backup_AbsolutPath
            + DirectorySeparator
            + FolderNameForSolr;

        public static string Folder_Backup_Solr_AbsolutPath
        {
            get { return _folder_Backup_Solr_AbsolutPath; }
        }

        // File Solr-Index backup - Readonly relative path
        private static readonly string _file_Solr_Index_Backup_RelativePath = Folder_Backup_Solr_RelativePath
            + DirectorySeparator
            + FileNameForSolrIndexBackup;

        /// <summary>
        /// Gives data\backup\solr\index.bac. The backup is a single file, even though the live
        /// index is a folder.
        /// </summary>
        public static string File_Solr_Index_Backup_RelativePath
        {
            get { return _file_Solr_Index_Backup_RelativePath; }
        }

        // File Solr-Index backup - Readonly absolut path
        private static readonly string _file_Solr_Index_Backup_AbsolutPath = Folder_Backup_Solr_AbsolutPath
            + DirectorySeparator
            + FileNameForSolrIndexBackup;

        public static string File_Solr_Index_Backup_AbsolutPath
        {
            get { return _file_Solr_Index_Backup_AbsolutPath; }
        }

        // File Solr-Qcdicts backup - Readonly relative path
        private static readonly string _file_Solr_QcDicts_Backup_RelativePath = Folder_Backup_Solr_RelativePath
            + DirectorySeparator
            + FileNameForSolrQcDictsBackup;

        /// <summary>
        /// Gives data\backup\solr\qc-dicts.bac.
        /// </summary>
        public static string File_Solr_QcDicts_Backup_RelativePath
        {
            get { return _file_Solr_QcDicts_Backup_RelativePath; }
        }

        // File Solr-Qcdicts backup - Readonly absolut path
        private static readonly string _file_Solr_QcDicts_Backup_AbsolutPath = Folder_Backup_AbsolutPath
            + DirectorySeparator
            + FileNameForSolrQcDictsBackup;

        public static string File_Solr_QcDicts_Backup_AbsolutPath
        {
            get { return _file_Solr_QcDicts_Backup_AbsolutPath; }
        }

        // Folder Collections - Readonly relative path --------------------
        private static readonly string _folder_Collections_RelativePath = Folder_Data_RelativePath + DirectorySeparator + FolderNameForCollections;
        /// <summary>
        /// Gives data\collections.
        /// </summary>
        public static string Folder_Collections_RelativePath
        {
            get { return _folder_Collections_RelativePath; }
        }

        // Folder Collections - Readonly absolut path -------------------------
        private static readonly string _folder_Collections_AbsolutPath = Folder_Data_AbsolutPath + DirectorySeparator + FolderNameForCollections;
        public static string Folder_Collections_AbsolutPath
        {
            get { return _folder_Collections_AbsolutPath; }
        }

        // Folder Data\Temp -------------------------

        private static readonly string _folder_Data_Temp_RelativePath = Folder_Data_RelativePath + DirectorySeparator + FolderNameForTemp;
        public static string Folder_Data_Temp_RelativePath
        {
            get { return _folder_Data_Temp_RelativePath; }
        }

        /// <summary>
        /// With the current directory C:\App, this gives C:\App\data\temp. This folder is inside
        /// the install tree and is not the CatalogueV3Temp folder under %temp%.
        /// </summary>
        private static readonly string _folder_Data_Temp_AbsolutPath = Folder_Data_AbsolutPath + DirectorySeparator + FolderNameForTemp;
        public static string Folder_Data_Temp_AbsolutPath
        {
            get { return _folder_Data_Temp_AbsolutPath; }
        }

        // Folder "%temp%/CatalogueV3Temp" -------------------------
        private static readonly string _folder_LocalTemp_AbsolutPath = Folder_Environment_Temp
            + DirectorySeparator
            + FolderNameForLocalTemp;

        /// <summary>
        /// Only an absolute form exists because the folder lies outside the application directory.
        /// Every path from here down to the asset viewer folders derives from it.
        /// </summary>
        public static string Folder_LocalTemp_AbsolutPath
        {
            get { return _folder_LocalTemp_AbsolutPath; }
        }

        // Folder "%temp%/CatalogueV3Temp/backup" -------------------------
        private static readonly string _folder_LocalTemp_Backup_AbsolutPath = Folder_LocalTemp_AbsolutPath
            + DirectorySeparator
            + FolderNameForBackup;

        /// <summary>
        /// With %temp% expanded to C:\Temp, this gives C:\Temp\CatalogueV3Temp\backup, which is
        /// separate from data\backup.
        /// </summary>
        public static string Folder_LocalTemp_Backup_AbsolutPath
        {
            get { return _folder_LocalTemp_Backup_AbsolutPath; }
        }

        // File "%temp%/CatalogueV3Temp/backup/catalogue.bac" -------------------------
        private static readonly string _file_LocalTemp_ApplicationBackup_AbsolutPath = Folder_LocalTemp_Backup_AbsolutPath
            + DirectorySeparator
            + FileNameForApplicationBackup;

        /// <summary>
        /// With %temp% expanded to C:\Temp, this gives
        /// C:\Temp\CatalogueV3Temp\backup\catalogue.bac.
        /// </summary>
        public static string File_LocalTemp_ApplicationBackup_AbsolutPath
        {
            get { return _file_LocalTemp_ApplicationBackup_AbsolutPath; }
        }

        // Folder "%temp%/CatalogueV3Temp/download" -------------------------
        private static readonly string _folder_LocalTemp_Download_AbsolutPath = Folder_LocalTemp_AbsolutPath
            + DirectorySeparator
            + FolderNameForDownload;

        /// <summary>
        /// With %temp% expanded to C:\Temp, this gives C:\Temp\CatalogueV3Temp\download.
        /// </summary>
        public static string Folder_LocalTemp_Download_AbsolutPath
        {
            get { return _folder_LocalTemp_Download_AbsolutPath; }
        }

        // File "%temp%/CatalogueV3Temp/download/index.zip" -------------------------

        private static readonly string _file_LocalTemp_SolIndex_AbsolutPath = Folder_LocalTemp_Download_AbsolutPath
            + DirectorySeparator
            + FileNameForSolrIndexZipFile;


        /// <summary>
        /// The downloaded index, "...\CatalogueV3Temp\download\index.zip". It uses the same file
        /// name as the index.zip in the solr folder, so the two are told apart only by their
        /// folder.
        /// </summary>
        public static string File_LocalTemp_SolIndex_AbsolutPath
        {
            get { return _file_LocalTemp_SolIndex_AbsolutPath; }
        }

        // Folder "%temp%/CatalogueV3Temp/export" -------------------------
        private static readonly string _folder_LocalTemp_Export_AbsolutPath = Folder_LocalTemp_AbsolutPath
            + DirectorySeparator
            + FolderNameForExport;

        /// <summary>
        /// With %temp% expanded to C:\Temp, this gives C:\Temp\CatalogueV3Temp\export.
        /// </summary>
        public static string Folder_LocalTemp_Export_AbsolutPath
        {
            get { return _folder_LocalTemp_Export_AbsolutPath; }
        }

        // Folder "%temp%/CatalogueV3Temp/Logfiles" -------------------------
        private static readonly string _folder_LocalTemp_LogFiles_AbsolutPath = Folder_LocalTemp_AbsolutPath
            + DirectorySeparator
            + FolderNameForLogFiles;

        /// <summary>
        /// With %temp% expanded to C:\Temp, this gives C:\Temp\CatalogueV3Temp\Logfiles.
        /// </summary>
        public static string Folder_LocalTemp_LogFiles_AbsolutPath
        {
            get { return _folder_LocalTemp_LogFiles_AbsolutPath; }
        }


        // New Reported Feature - Additional Diagnostic System
        // Folder "%temp%/CatalogueV3Temp/LogfilesCopy" -------------------------

        private static readonly string _folder_LocalTemp_LogfilesCopy_AbsolutPath = Folder_LocalTemp_AbsolutPath
            + DirectorySeparator
            + FolderNameForLogfilesCopy;

        /// <summary>
        /// Gives C:\Temp\CatalogueV3Temp\LogfilesCopy when %temp% is C:\Temp. This folder is a
        /// sibling of Logfiles, not nested inside it.
        /// </summary>
        public static string Folder_LocalTemp_LogfilesCopy_AbsolutPath
        {
            get { return _folder_LocalTemp_LogfilesCopy_AbsolutPath; }
        }

        // Folder "%temp%/CatalogueV3Temp/InternalAssetViewer" -------------------------
        private static readonly string _folder_LocalTemp_InternalAssetviewer_AbsolutPath = Folder_LocalTemp_AbsolutPath
            + DirectorySeparator
            + FolderNameForInternalAssetViewerFolder;

        /// <summary>
        /// Gives C:\Temp\CatalogueV3Temp\InternalAssetViewer when %temp% is C:\Temp.
        /// </summary>
        public static string Folder_LocalTemp_InternalAssetviewer_AbsolutPath
        {
            get { return _folder_LocalTemp_InternalAssetviewer_AbsolutPath; }
        }

        // Folder "%temp%/CatalogueV3Temp/ExternalAssetViewer" -------------------------
        private static readonly string _folder_LocalTemp_ExternalAssetviewer_AbsolutPath = Folder_LocalTemp_AbsolutPath
            + DirectorySeparator
            + FolderNameForExternalAssetViewerFolder;

        /// <summary>
        /// Gives C:\Temp\CatalogueV3Temp\ExternalAssetViewer when %temp% is C:\Temp. It sits beside
        /// the internal viewer folder.
        /// </summary>
        public static string Folder_LocalTemp_ExternalAssetviewer_AbsolutPath
        {
            get { return _folder_LocalTemp_ExternalAssetviewer_AbsolutPath; }
        }

        // File UpdateLog.config - Relative path -------------------------
        private static readonly string _file_UpdateLog_RelativePath = Folder_Application_Bin_RelativePath
            + DirectorySeparator
            + FileNameForUpdateLogFile;

        /// <summary>
        /// Gives data\application\bin\UpdateLog.config, next to the databases and the updater
        /// executable.
        /// </summary>
        public static string File_UpdateLog_RelativePath
        {
            get { return _file_UpdateLog_RelativePath; }
        }

        // File UpdateLog.config - Absolut path -------------------------
        private static readonly string _file_UpdateLog_AbsolutPath = Folder_Application_Bin_AbsolutPath
            + DirectorySeparator
            + FileNameForUpdateLogFile;

        public static string File_UpdateLog_AbsolutPath
        {
            get { return _file_UpdateLog_AbsolutPath; }
        }


        // File Log.config - Relative path -------------------------
        private static readonly string _file_Log_RelativePath = Folder_Application_Bin_RelativePath
            + DirectorySeparator
            + FileNameForLogFile;

        /// <summary>
        /// Gives data\application\bin\Log.config, in the same folder as UpdateLog.config.
        /// </summary>
        public static string File_Log_RelativePath
        {
            get { return _file_Log_RelativePath; }
        }

        // File Log.config - Absolut path -------------------------
        private static readonly string _file_Log_AbsolutPath = Folder_Application_Bin_AbsolutPath
            + DirectorySeparator
            + FileNameForLogFile;

        /// <summary>
        /// With the current directory C:\App, this gives C:\App\data\application\bin\Log.config.
        /// </summary>
        public static string File_Log_AbsolutPath
        {
            get { return _file_Log_AbsolutPath; }
        }

        #endregion
    }



    #endregion
}
