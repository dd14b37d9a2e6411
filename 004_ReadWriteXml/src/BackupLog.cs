/*
 * Defines plain record types for backup and migration sessions, live progress, per-file and
 * per-folder results and job entries, each holding its values as strings, plus a helper that puts
 * folder and file paths into Windows extended-length form. FolderLongPath and fileLongPath take
 * the path by reference and rewrite it in place. FolderLongPath also creates the folder when it is
 * missing: it tries the local prefixed form first and falls back to a UNC form built with
 * GetNetworkPathForLogPath. Every method catches its own exceptions, so a caller only ever sees
 * the path, rewritten or not.
 */
using System;
using System.Collections.Generic;
using System.IO;

using System.Xml.Serialization;

namespace ReadWriteXml
{
    /// <summary>
    /// One backup run; its counts and sizes are strings, so writers format them and readers must
    /// parse them, and any property never set stays null.
    /// </summary>
    public class CBackupSession
    {
        #region POJO
        public string StartDateTime { get; set; }

        public string EndDateTime { get; set; }

        public string BackupSessionId { get; set; }

        public string BackupStatus { get; set; }

        public string Remark { get; set; }

        public string TotalFailFileCount { get; set; }

        public string TotalSuccessFileCount { get; set; }

        public string TotalFailFolderCount { get; set; }

        public string TotalSuccessFolderCount { get; set; }

        public string TotalBackupSize { get; set; }

        public string TotalRenameCount { get; set; }

        #endregion
    }

    public class CMigrationSession
    {
        #region POJO
        public string StartDateTime { get; set; }

        public string EndDateTime { get; set; }

        public string MigrationSessionId { get; set; }

        public string MigrationStatus { get; set; }

        public string Remark { get; set; }
        #endregion
    }

    /// <summary>
    /// Both lists are null until assigned, so a caller must create them before adding folders or
    /// files.
    /// </summary>
    public class CCurrentProgressDetail
    {
        public List<CurrentProcessedFolderDetail> lCurrentProcessedFolderDetails { get; set; }
        public List<CurrentProcessedFileDetail> lCurrentProcessedFileDetails { get; set; }
    }

    public class CurrentProcessedFileDetail
    {
        public string FilePath { get; set; }

        public string FileName { get; set; }

        public string FileSize { get; set; }

        public string ProcessedSizeRead { get; set; }

        public string ProcessedSizeWrite { get; set; }
    }

    public class CurrentProcessedFolderDetail
    {
        public string FolderPath { get; set; }

        public string FolderName { get; set; }

        public string TotalFileCount { get; set; }

        public string ProcessedFileCount { get; set; }
    }

    public class CErrorDetail
    {
        public string FileName { get; set; }
        public string ErrorInfo { get; set; }
    }
    public class CFileDetail
    {
        public string SourceFileName { get; set; }
        public string DestinationFileName { get; set; }
        public string Status { get; set; }
        public string ErrorDetail { get; set; }
        public string FileId { get; set; }
    }

    /// <summary>
    /// Result for one source folder; ErrorDetails and RenameFiles are null until assigned.
    /// </summary>
    public class CFolderDetail
    {
        public string SourcePath { get; set; }
        public string DestinationPath { get; set; }
        public string SuccessFileCount { get; set; }
        public string FailFileCount { get; set; }
        public List<CErrorDetail> ErrorDetails { get; set; }
        public List<CRenameFileDetail> RenameFiles {get; set; }
        public string Status { get; set; }
        public string FolderId { get; set; }
        public string TotalSizeBackup { get; set; }
        public string FolderProcessedEndTime { get; set; }
    }

    public class CJobDetail
    {
        public string JobName { get; set; }
        public string JobGuid { get; set; }
        public string DeleteStatus { get; set; }
        public string CloudService { get; set; }
    }

    public class CJobInfo
    {
       
    }

    /// <summary>
    /// Has no fields, so a fresh instance per call, as CPathHandle creates, behaves like any other.
    /// </summary>
    public class ClongFolderFilePathHandle
    {
        #region Long Folder Handle
        /// <summary>
        /// When the path is 248 characters or longer (the .NET Framework limit for a directory
        /// name), it is rewritten. A path starting with a backslash becomes \\?\UNC\ plus the path
        /// without its first two characters, and any other path gets \\?\ in front. Paths already
        /// in either form are left alone. s keeps the original text so the creation step below can
        /// build its prefix from the unprefixed path.
        /// </summary>
        public void FolderLongPath(ref string strLongPath, string strProjectGuid, string strJobGuid, string strSessionId)
        {
            string s = string.Empty;
            try
            {
                s = strLongPath;
                bool bArg = false;
                bool bNetSpc = false;

                if (strLongPath.Length >= 248)
                {
                    bool ispath = IsNetworkPathForLogPathExist(strLongPath, strProjectGuid, strJobGuid, strSessionId.ToString());
                    if (ispath == true)
                    {
                        if (strLongPath.Substring(0, 4) != @"\\?\" && !strLongPath.Contains(@"\\?\UNC\"))
                        {
                            if (bNetSpc == false && bArg == false)
                            {
                                strLongPath = strLongPath.Substring(2);
                                strLongPath = @"\\?\UNC\" + strLongPath;
                                bNetSpc = true;
                            }
                        }
                    }
                    else if (bArg == false)
                    {
                        strLongPath = @"\\?\" + strLongPath;
                        bArg = true;
                    }
                }

                // A missing folder is created as \\?\ plus the original path, whatever its length,
                // and that form is handed back. So a missing C:\App\Setting comes back as
                // \\?\C:\App\Setting, while the same folder on a later call, once it exists, comes
                // back unprefixed.
                if (!Directory.Exists(strLongPath))
                {
                    try
                    {
                        string longPathForCreateDirectory = @"\\?\" + s;
                        Directory.CreateDirectory(longPathForCreateDirectory);
                        s = longPathForCreateDirectory;
                        strLongPath = s;
                    }
                    catch (Exception ex)
                    {
                        // Reached when creating the local form throws; the path is rebuilt as a
                        // UNC long path, so \\server\share\dir becomes \\?\UNC\server\share\dir.
                        // If this creation also throws, the outer catch leaves strLongPath as it
                        // stood after the length step.
                        s = @"\\?\UNC\" + GetNetworkPathForLogPath(s);
                        Directory.CreateDirectory(s);
                        strLongPath = s;
                        var innerErrorMessage = ex.Message;
                    }
                }
            }
            catch (Exception ex)
            {
                var errorMessage = ex.Message;
            }
        }

        /// <summary>
        /// The same rewrite for a file path, using 260 characters as the threshold; nothing on disk
        /// is checked or created. For example, a 270-character \\srv\share\...\a.xml becomes
        /// \\?\UNC\srv\share\...\a.xml, and D:\...\a.xml becomes \\?\D:\...\a.xml. Shorter paths,
        /// and paths already starting with \\?\, come back unchanged.
        /// </summary>
        public void fileLongPath(ref string FilePath, string strProjectGuid, string strJobGuid, string strSessionId)
        {
            try
            {
                if (FilePath.Length >= 260)
                {
                    if (FilePath.Substring(0, 4) != @"\\?\")
                    {
                        if (FilePath.Substring(0, 2) == @"\\")
                        {
                            if (!FilePath.Contains(@"\\?\UNC\"))
                            {
                                string MStr_PathTemp = FilePath.Substring(2);
                                MStr_PathTemp = @"\\?\UNC\" + MStr_PathTemp;
                                FilePath = MStr_PathTemp;
                            }
                        }
                        else
                        {
                            string strPath = @"\\?\" + FilePath;
                            FilePath = strPath;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                var errorMessage = ex.Message;
            }
        }

        #region IsNetworkPathForLogPathExist
        /// <summary>
        /// Returns true when the path begins with at least one backslash, as UNC and
        /// already-prefixed paths do; the stripped copy is not returned. An empty string makes
        /// Substring throw, and the catch answers false. A string of only backslashes throws once
        /// emptied but still answers true.
        /// </summary>
        public bool IsNetworkPathForLogPathExist(string strLongPath, string strProjectGuid, string strJobGuid, string strSessionId)
        {
            bool ispath = false;
            try
            {
                while (String.Compare(strLongPath.Substring(0, 1), "\\", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    strLongPath = strLongPath.Substring(1);
                    ispath = true;
                }
            }
            catch (Exception ex)
            {
                var errorMessage = ex.Message;
            }
            return ispath;
        }
        #endregion

        #region GetNetworkPathForLogPath
        /// <summary>
        /// Removes every leading backslash, so \\server\share\dir gives server\share\dir, ready to
        /// follow \\?\UNC\. An empty input, or one made only of backslashes, makes Substring throw,
        /// and the catch returns what was left, the empty string.
        /// </summary>
        public string GetNetworkPathForLogPath(string strLongPath)
        {
            string finalPath = strLongPath;
            try
            {
                while (String.Compare(strLongPath.Substring(0, 1), "\\", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    strLongPath = strLongPath.Substring(1);
                }
                finalPath = strLongPath;
            }
            catch (Exception ex)
            {
                var errorMessage = ex.Message;
                finalPath = strLongPath;
            }
            return finalPath;
        }
        #endregion
        #endregion
    }
}
