using System.IO;


namespace CALNORA.CatalogueVersion3.API.Local
{
    /// <summary>
    /// Alle alten Datein die gelöscht oder Verschoben werden müssen
    /// </summary>
    public static class OldFiles
    {
        /// <summary>
        /// Directory separator
        /// </summary>
        private readonly static char _directorySeparator = Path.DirectorySeparatorChar;

        /// <summary>
        /// Absoluter Pfad für den Application Ordner
        /// </summary>
        private static string _applicationDirectoryAbsolutPath = Directory.GetCurrentDirectory();

        /// <summary>
        /// Der 'relative Pfad' des Document Ordners
        /// </summary>
        private readonly static string _folder_Documents_RelativePath = "documents";

        /// <summary>
        /// Der 'absolute Pfad' des Document-Ordners. Dieser Ordner wird nicht mehr vom DigitalCatalogue benutzt! Wird für den Upgrade benötigt, weil der Inhalt verschoben wird nach Root/documents
        /// </summary>
        private readonly static string _folder_Documents_AbsolutPath = string.Format("{0}{1}{2}", ApplicationDirectoryAbsolutPath, DirectorySeparator, OldFiles.FolderNameForDocuments);

        /// <summary>
        /// Der 'relative Pfad' des Backup-Ordners
        /// </summary>
        private readonly static string _folder_Backup_RelativePath = "backup";

        /// <summary>
        /// Der 'absolute Pfad' des Backup-Ordners.
        /// </summary>
        private readonly static string _folder_Backup_AbsolutPath = string.Format("{0}{1}{2}", ApplicationDirectoryAbsolutPath, DirectorySeparator, OldFiles.FolderNameForBackup);

        /// <summary>
        /// Der 'relative Pfad' der Datei 'Read me.txt'
        /// </summary>
        private readonly static string _file_ReadMe_RelativePath = string.Format("{0}{1}{2}", ApplicationDirectoryAbsolutPath, DirectorySeparator, OldFiles.FileNameForReadMe);

        /// <summary>
        /// Der 'absolute Pfad' der Datei 'Read me.txt'
        /// </summary>
        private readonly static string _file_ReadMe_AbsolutPath = string.Format("{0}{1}{2}", ApplicationDirectoryAbsolutPath, DirectorySeparator, OldFiles.FileNameForReadMe);

        /// <summary>
        /// Der 'relative Pfad' der Datei 'current.db.sqlite'
        /// </summary>
        private readonly static string _file_CurrentDB_RelativePath = string.Format("{0}{1}{2}", ApplicationDirectoryAbsolutPath, DirectorySeparator, OldFiles.FileNameForCurrentDB);

        /// <summary>
        /// Der 'absolute Pfad' der Datei 'current.db.sqlite'
        /// </summary>
        private readonly static string _file_CurrentDB_AbsolutPath = string.Format("{0}{1}{2}", ApplicationDirectoryAbsolutPath, DirectorySeparator, OldFiles.FileNameForCurrentDB);

        /// <summary>
        /// Der 'relative Pfad' der Datei 'FAQ'
        /// </summary>
        private readonly static string _file_FAQLink_RelativePath = string.Format("{0}{1}{2}", ApplicationDirectoryAbsolutPath, DirectorySeparator, OldFiles.FileNameForFAQLink);

        /// <summary>
        /// Der 'absolute Pfad' der Datei 'FAQ'
        /// </summary>
        private readonly static string _file_FAQLink_AbsolutPath = string.Format("{0}{1}{2}", ApplicationDirectoryAbsolutPath, DirectorySeparator, OldFiles.FileNameForFAQLink);

        /// <summary>
        /// Der 'relative Pfad' der alten Exe-Datei
        /// </summary>
        private readonly static string _file_OldExe_RelativePath = string.Format("{0}{1}{2}", ApplicationDirectoryAbsolutPath, DirectorySeparator, OldFiles.FileNameForOldExe);

        /// <summary>
        /// Der 'absolute Pfad' der alten Exe-Datei
        /// </summary>
        private readonly static string _file_OldExe_AbsolutPath = string.Format("{0}{1}{2}", ApplicationDirectoryAbsolutPath, DirectorySeparator, OldFiles.FileNameForOldExe);

        /// <summary>
        /// Der 'absolute Pfad' der alten Updater-Exe-Datei
        /// </summary>
        private readonly static string _file_Old_UpdaterExe_AbsolutPath = string.Format("{0}{1}{2}", ApplicationDirectoryAbsolutPath, DirectorySeparator, OldFiles.FileNameForOldUpdaterExe);

        /// <summary>
        /// Der 'absolute Pfad' der alten UpdateChecker-Exe-Datei
        /// </summary>
        private readonly static string _file_Old_UpdateCheckerExe_AbsolutPath = string.Format("{0}{1}{2}", ApplicationDirectoryAbsolutPath, DirectorySeparator, OldFiles.FileNameForOldUpdateCheckerExe);

        #region Dateinamen
        /// <summary>
        /// Backup Readme  Datei von der Version v5.
        /// </summary>
        public const string FileNameForReadMe = "Read me.txt";

        /// <summary>
        /// Alte Datenbank Datei
        /// </summary>
        public const string FileNameForCurrentDB = "current.db.sqlite";

        /// <summary>
        /// Same name as the fallback in CurrentRuntime.TryToStartCatalogueApplication; keep both in
        /// step.
        /// </summary>
        public const string FileNameForOldExe = "calnora_lubrication_catalogue.exe";

        /// <summary>
        /// Alter Updater
        /// </summary>
        public const string FileNameForOldUpdaterExe = "calnora_lubrication_catalogue_updater.exe";

        /// <summary>
        /// Alter UpdateChecker
        /// </summary>
        public const string FileNameForOldUpdateCheckerExe = "calnora_lubrication_catalogue_updatechecker.exe";

        /// <summary>
        /// Has no extension, so the path built from it ends in exactly 'FAQ'.
        /// </summary>
        public const string FileNameForFAQLink = "FAQ";
        #endregion

        #region Foldernames
        /// <summary>
        /// Der neue Document-Ordner. Muss hinter '..\documents' umbenennt werden.
        /// </summary>
        public const string FolderNameForDocuments = "documents";


        /// <summary>
        /// Foldername für die alte Backup-Daten
        /// </summary>
        public const string FolderNameForBackup = "backup";
        #endregion

        #region Getter
        /// <summary>
        /// Directopry separator
        /// </summary>
        public static char DirectorySeparator
        {
            // Path.DirectorySeparatorChar, '\' on Windows; all paths of this class are joined with
            // it by string formatting, not Path.Combine.
            get
            {
                return _directorySeparator;
            }
        }
        /// <summary>
        /// Der 'absolute Pfad' des Application-Ordner. 
        /// </summary>
        public static string ApplicationDirectoryAbsolutPath
        {
            // The current directory is read once, when the type is initialized, and never
            // refreshed, so all paths here follow the working directory at that moment, not later
            // changes to it. Static field initializers run in declaration order: the fields
            // returned here and by DirectorySeparator must stay declared above the path fields
            // that read them, or those paths would be built from null and '\0'. The constants are
            // compile-time values and do not depend on this order.
            get
            {
                return _applicationDirectoryAbsolutPath;
            }
        }
        /// <summary>
        /// Der 'relative Pfad' des Document Ordners. 
        /// </summary>
        public static string Folder_Documents_RelativePath
        {
            // A bare folder name with no separator, relative to the application directory.
            get
            {
                return _folder_Documents_RelativePath;
            }
        }

        /// <summary>
        /// Der 'absolute Pfad' des Document Ordners. Dieser Ordner wird nicht mehr vom DigitalCatalogue benutzt! Wird für den Upgrade benötigt, weil der Inhalt verschoben wird nach Root/documents
        /// </summary>
        public static string Folder_Documents_AbsolutPath
        {
            // E.g. application directory 'C:\App' gives 'C:\App\documents'.
            get
            {
                return _folder_Documents_AbsolutPath;
            }
        }

        /// <summary>
        /// Der 'relative Pfad' des Backup-Ordners
        /// </summary>
        public static string Folder_Backup_RelativePath
        {
            get
            {
                return _folder_Backup_RelativePath;
            }
        }

        /// <summary>
        /// Der 'Absolute Pfad' des Backup-Ordners.
        /// </summary>
        public static string Folder_Backup_AbsolutPath
        {
            // E.g. 'C:\App' gives 'C:\App\backup'.
            get
            {
                return _folder_Backup_AbsolutPath;
            }
        }

        /// <summary>
        /// Der 'Relative Pfad' der Datei 'Read me.txt'
        /// </summary>
        public static string File_ReadMe_RelativePath
        {
            get
            {
                return _file_ReadMe_RelativePath;
            }
        }

        /// <summary>
        /// Der 'Absolute Pfad' der Datei 'Read me.txt'
        /// </summary>
        public static string File_ReadMe_AbsolutPath
        {
            // E.g. 'C:\App' gives 'C:\App\Read me.txt'; the space is part of the name, so the path
            // needs quoting when passed on a command line.
            get
            {
                return _file_ReadMe_AbsolutPath;
            }
        }

        /// <summary>
        /// Der 'Relative Pfad' der Datei 'current.db.sqlite'
        /// </summary>
        public static string File_CurrentDB_RelativePath
        {
            get
            {
                return _file_CurrentDB_RelativePath;
            }
        }

        /// <summary>
        /// Der 'Absolute Pfad' der Datei 'current.db.sqlite'
        /// </summary>
        public static string File_CurrentDB_AbsolutPath
        {
            // E.g. 'C:\App' gives 'C:\App\current.db.sqlite'.
            get
            {
                return _file_CurrentDB_AbsolutPath;
            }
        }

        /// <summary>
        /// Der 'Relative Pfad' der Datei 'FAQ'
        /// </summary>
        public static string File_FAQLink_RelativePath
        {
            get
            {
                return _file_FAQLink_RelativePath;
            }
        }

        /// <summary>
        /// Der 'Absolute Pfad' der Datei 'FAQ'
        /// </summary>
        public static string File_FAQLink_AbsolutPath
        {
            // E.g. 'C:\App' gives 'C:\App\FAQ'.
            get
            {
                return _file_FAQLink_AbsolutPath;
            }
        }

        /// <summary>
        /// Der 'Relative Pfad' der alten Exe-Datei
        /// </summary>
        public static string File_OldExe_RelativePath
        {
            get
            {
                return _file_OldExe_RelativePath;
            }
        }

        /// <summary>
        /// Der 'Absolute Pfad' der alten Exe-Datei
        /// </summary>
        public static string File_OldExe_AbsolutPath
        {
            // E.g. 'C:\App' gives 'C:\App\calnora_lubrication_catalogue.exe'.
            get
            {
                return _file_OldExe_AbsolutPath;
            }
        }

        /// <summary>
        /// Der 'Absolute Pfad' der alten Updater-Exe-Datei
        /// </summary>
        public static string File_Old_UpdaterExe_AbsolutPath
        {
            get
            {
                return _file_Old_UpdaterExe_AbsolutPath;
            }
        }

        /// <summary>
        /// Der 'Absolute Pfad' der alten UpdateChecker-Exe-Datei
        /// </summary>
        public static string File_Old_UpdateCheckerExe_AbsolutPath
        {
            get
            {
                return _file_Old_UpdateCheckerExe_AbsolutPath;
            }
        }
        #endregion
    }
}
