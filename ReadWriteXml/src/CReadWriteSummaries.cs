/*
 * The per-session summaries that the engines write and the job list reads, each a list in a file
 * of the session folder. MigrationSummary.xml holds one row per source (PST/OST file or IMAP
 * mailbox) and a job row with no source path; MigratedSummary.xml holds the MSG/EML engine's rows
 * per source folder and a job row with no folder; TempMigrationSummaryDetail.xml holds the live
 * progress of the folders being migrated, keyed by folder id, each row deleted when its folder is
 * done. Readers of "running" and "last" summaries read the job's current session.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ReadWriteXml
{
    public class CMigrationSummary
    {
        public string SelectedPstPath { get; set; }
        public string SelectedFolderCount { get; set; }
        public string StartDateTime { get; set; }
        public string EndDateTime { get; set; }
        public string DestinationUser { get; set; }
        public string DestinationUserType { get; set; }
        public string DestinationType { get; set; }
        public string MigrationPstDetailPath { get; set; }
        public string Status { get; set; }
        public string Remark { get; set; }
    }

    public class CReadWriteMigrationSummary
    {
        static string Path(string p, string j, string s) => CPathHandle.GetMigratedSummaryPath(p, j, s);

        public void WriteMigrationSummary(string strProjectGuid, string strJobGuid, int sessionId, CMigrationSummary summary)
        {
            CXmlFile.Update<List<CMigrationSummary>>(Path(strProjectGuid, strJobGuid, sessionId.ToString()), l =>
            {
                l.RemoveAll(m => m.SelectedPstPath == summary.SelectedPstPath && m.DestinationUser == summary.DestinationUser);
                l.Add(summary);
                return true;
            });
        }

        /// <summary>
        /// Sets the job row's status, and the remark, status and end time of the source row, or of
        /// the job row when strSourcePath is null or empty. Empty arguments keep stored values.
        /// </summary>
        public void UpdateMigrationSummary(string strProjectGuid, string strJobGuid, int sessionId, string strSourcePath, string strRemark, string strJobStatus, string strSourceStatus, string strEndTime)
        {
            CXmlFile.Update<List<CMigrationSummary>>(Path(strProjectGuid, strJobGuid, sessionId.ToString()), l =>
            {
                var job = Row(l, "");
                CXmlFile.Merge(job, new CMigrationSummary { Status = strJobStatus });
                if (string.IsNullOrEmpty(strSourcePath))
                    CXmlFile.Merge(job, new CMigrationSummary { Remark = strRemark, EndDateTime = strEndTime });
                else
                    CXmlFile.Merge(Row(l, strSourcePath), new CMigrationSummary { Remark = strRemark, Status = strSourceStatus, EndDateTime = strEndTime });
                return true;
            });
        }

        static CMigrationSummary Row(List<CMigrationSummary> l, string source)
        {
            var row = l.FirstOrDefault(m => (m.SelectedPstPath ?? "") == source);
            if (row == null) l.Add(row = new CMigrationSummary { SelectedPstPath = source });
            return row;
        }

        public List<CMigrationSummary> ReadRunningMigrationSummary(string strProjectGuid, string strJobGuid)
        {
            string s = CReadWriteJobHistory.CurrentSession(strProjectGuid, strJobGuid);
            return CXmlFile.Load(Path(strProjectGuid, strJobGuid, s), new List<CMigrationSummary>()).Where(m => !string.IsNullOrEmpty(m.SelectedPstPath)).ToList();
        }

        public List<CMigrationSummary> ReadLastMigrationSummary(string strProjectGuid, string strJobGuid)
        {
            return ReadRunningMigrationSummary(strProjectGuid, strJobGuid);
        }

        /// <summary>
        /// Rows of the current session still Running or Paused become Abnormally Terminated with
        /// the remark and an end time.
        /// </summary>
        public void updateLastMigrationSummary(string strProjectGuid, string strJobGuid, string strRemark)
        {
            string s = CReadWriteJobHistory.CurrentSession(strProjectGuid, strJobGuid);
            CXmlFile.Update<List<CMigrationSummary>>(Path(strProjectGuid, strJobGuid, s), l =>
            {
                var open = l.Where(m => m.Status == "Running" || m.Status == "Paused").ToList();
                open.ForEach(m => { m.Status = "Abnormally Terminated"; m.Remark = strRemark; m.EndDateTime = DateTime.Now.ToString(); });
                return open.Count > 0;
            });
        }
    }

    public class CReadWriteTempMigrationSummaryDetails
    {
        static string Path(string p, string j, int s) => CPathHandle.GetTempMigratedSummaryDetailPath(p, j, s.ToString());

        public void WriteTempMigrationSummaryDetails(string strProjectGuid, string strJobGuid, int sessionId, CMigratingFolderDetail folder)
        {
            CXmlFile.Update<List<CMigratingFolderDetail>>(Path(strProjectGuid, strJobGuid, sessionId), l =>
            {
                l.RemoveAll(f => f.SourceFolderId == folder.SourceFolderId);
                l.Add(folder);
                return true;
            });
        }

        /// <summary>
        /// Updates the row of strFolderId; a null argument keeps the stored value.
        /// </summary>
        public void UpdateTempMigrationSummaryDetail(string strProjectGuid, string strJobGuid, int sessionId, string strFolderId, string strStatus, string strProcessedItems, string strRemark, string strDestinationFolder, string strFilteredItems, string strTotalItems)
        {
            CXmlFile.Update<List<CMigratingFolderDetail>>(Path(strProjectGuid, strJobGuid, sessionId), l =>
            {
                var f = l.FirstOrDefault(x => x.SourceFolderId == strFolderId);
                if (f == null) return false;
                f.status = strStatus ?? f.status;
                f.ProcessedItems = strProcessedItems ?? f.ProcessedItems;
                f.Remark = strRemark ?? f.Remark;
                f.destinationFolder = strDestinationFolder ?? f.destinationFolder;
                f.FilteredItems = strFilteredItems ?? f.FilteredItems;
                f.TotalItems = strTotalItems ?? f.TotalItems;
                return true;
            });
        }

        public void DeleteTempMigrationSummaryDetailNode(string strProjectGuid, string strJobGuid, int sessionId, string strFolderId)
        {
            CXmlFile.Update<List<CMigratingFolderDetail>>(Path(strProjectGuid, strJobGuid, sessionId), l => l.RemoveAll(f => f.SourceFolderId == strFolderId) > 0);
        }

        public void ReadTempMigrationSummaryDetails(List<CMigratingFolderDetail> folders, string strProjectGuid, string strJobGuid, int sessionId)
        {
            folders.AddRange(CXmlFile.Load(Path(strProjectGuid, strJobGuid, sessionId), new List<CMigratingFolderDetail>()));
        }
    }

    public class CReadWriteFolderMigrationSummary
    {
        static string Path(string p, string j, string s) => CPathHandle.GetMigratedSummaryPathc(p, j, s);

        public void WriteMigrationDeatil(string strProjectGuid, string strJobGuid, int sessionId, CMigratingFolderDetail folder)
        {
            CXmlFile.Update<List<CMigratingFolderDetail>>(Path(strProjectGuid, strJobGuid, sessionId.ToString()), l =>
            {
                l.RemoveAll(f => f.SourceFolder == folder.SourceFolder);
                l.Add(folder);
                return true;
            });
        }

        /// <summary>
        /// Sets the job row's status and the given (non-empty) fields of the row of
        /// folder.SourceFolder; a null folder changes only the job status.
        /// </summary>
        public void UpdateMigrationDeatil(string strProjectGuid, string strJobGuid, int sessionId, CMigratingFolderDetail folder, string strJobStatus)
        {
            CXmlFile.Update<List<CMigratingFolderDetail>>(Path(strProjectGuid, strJobGuid, sessionId.ToString()), l =>
            {
                CXmlFile.Merge(Row(l, ""), new CMigratingFolderDetail { status = strJobStatus });
                if (folder != null) CXmlFile.Merge(Row(l, folder.SourceFolder), folder);
                return true;
            });
        }

        static CMigratingFolderDetail Row(List<CMigratingFolderDetail> l, string folder)
        {
            var row = l.FirstOrDefault(f => (f.SourceFolder ?? "") == (folder ?? ""));
            if (row == null) l.Add(row = new CMigratingFolderDetail { SourceFolder = folder ?? "" });
            return row;
        }

        public List<CMigratingFolderDetail> ReadMigrationDeatil(string strProjectGuid, string strJobGuid, int sessionId)
        {
            return Read(strProjectGuid, strJobGuid, sessionId.ToString());
        }

        static List<CMigratingFolderDetail> Read(string p, string j, string s)
        {
            return CXmlFile.Load(Path(p, j, s), new List<CMigratingFolderDetail>()).Where(f => !string.IsNullOrEmpty(f.SourceFolder)).ToList();
        }

        /// <summary>
        /// Answers whether the session has a row for strSourceFolder and, if so, hands back its counts.
        /// </summary>
        public bool CheckSourceFolderExist(string strProjectGuid, string strJobGuid, string strSessionId, string strSourceFolder, ref int nProcessedItems, ref int nFilteredItems, ref int nTotalItems)
        {
            var f = Read(strProjectGuid, strJobGuid, strSessionId).FirstOrDefault(x => x.SourceFolder == strSourceFolder);
            if (f == null) return false;
            int.TryParse(f.ProcessedItems, out nProcessedItems);
            int.TryParse(f.FilteredItems, out nFilteredItems);
            int.TryParse(f.TotalItems, out nTotalItems);
            return true;
        }

        public List<CMigratingFolderDetail> ReadRunningMigrationDetails(string strProjectGuid, string strJobGuid)
        {
            return Read(strProjectGuid, strJobGuid, CReadWriteJobHistory.CurrentSession(strProjectGuid, strJobGuid));
        }

        public List<CMigratingFolderDetail> ReadLastMigrationSummaryDetails(string strProjectGuid, string strJobGuid)
        {
            return ReadRunningMigrationDetails(strProjectGuid, strJobGuid);
        }
    }

    public class CReadWriteBackupSummary
    {
        /// <summary>
        /// Gives the folders of the current session that are still Running or Paused, in the
        /// MSG/EML folder summary and the live progress, the status strStatus.
        /// </summary>
        public void UpdateFolderStatusOfLastRun(string strProjectGuid, string strJobGuid, string strStatus)
        {
            string s = CReadWriteJobHistory.CurrentSession(strProjectGuid, strJobGuid);
            Func<List<CMigratingFolderDetail>, bool> mark = l =>
            {
                var open = l.Where(f => !string.IsNullOrEmpty(f.SourceFolder) && (f.status == "Running" || f.status == "Paused")).ToList();
                open.ForEach(f => f.status = strStatus);
                return open.Count > 0;
            };
            CXmlFile.Update(CPathHandle.GetMigratedSummaryPathc(strProjectGuid, strJobGuid, s), mark);
            CXmlFile.Update(CPathHandle.GetTempMigratedSummaryDetailPath(strProjectGuid, strJobGuid, s), mark);
        }
    }
}
