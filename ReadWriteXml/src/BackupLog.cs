/*
 * Defines plain record types for backup and migration sessions, live progress, per-file and
 * per-folder results and job entries, each holding its values as strings. The helper that puts
 * folder and file paths into Windows extended-length form, ClongFolderFilePathHandle, stands in
 * CCommonClass. FolderLongPath and fileLongPath take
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
}
