/*
 * Builds the location of each settings file under Setting\ProjectData beside the executable,
 * nesting Project_<guid>, Job_<guid> and JobHistory, and below that SessionHistory\Session_<id>,
 * JobStatus or DupDb. Each getter creates the folder it needs, never the file, and returns the
 * file path, or for a few the folder path, for callers to read or write. A null or empty id makes
 * a getter return the executable folder itself. Any exception returns the empty string, in most
 * getters after an entry in the error log. The migration-summary getters also pass their paths
 * through ClongFolderFilePathHandle, so long paths get the extended-length prefix.
 */
using System;
using System.IO;
using ProjectAttributes;
using System.Windows.Forms;

namespace ReadWriteXml
{
    public class CPathHandle
    {
        #region Project Info Path
        /// <summary>
        /// Project list file shared by all projects; it sits in the same folder as
        /// RecentProjectInfo.xml.
        /// </summary>
        public static string GetProjectInfoPath()
        {
            try
            {
                // All settings are tied to the install folder, so the process needs permission to
                // create folders there.
                string dir = Path.GetDirectoryName(Application.ExecutablePath);

                dir = Path.Combine(dir, "Setting", "ProjectData");
                
                if (!Directory.Exists(dir))
                {
                    Directory.CreateDirectory(dir);
                }

                return Path.Combine(dir, "ProjectInfo.xml");
            }
            catch (Exception ex)
            {
                // The loop moves ex down to the innermost exception, gathering each message, and
                // the failure is logged before the empty string is returned.
                var errorMessage = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    errorMessage += ex.Message;
                }
                CCommonClass.CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", errorMessage, ex.StackTrace, DateTime.Now));
                return "";
            }
        }

        #endregion

        #region Project Job Path
        /// <summary>
        /// When the guid is null or empty, the executable folder is returned rather than a file, so
        /// a caller must check for this before opening the result as a file.
        /// </summary>
        public static string GetProjectJobPath(string strGuid)
        {
            try
            {
                string dir = Path.GetDirectoryName(Application.ExecutablePath);

                if (strGuid == null || strGuid == "" ) return dir;
                
                dir = Path.Combine(dir, "Setting", "ProjectData", "Project_" + strGuid );

                if (!Directory.Exists(dir))
                {
                    Directory.CreateDirectory(dir);
                }

                return Path.Combine(dir, "ProjectJob.xml");
            }
            catch (Exception ex)
            {
                var errorMessage = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    errorMessage += ex.Message;
                }
                CCommonClass.CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", errorMessage, ex.StackTrace, DateTime.Now));
                return "";
            }
        }


        #endregion

        #region Job Info Path

        /// <summary>
        /// Both ids are required. For example, project A and job B give &lt;exe
        /// folder&gt;\Setting\ProjectData\Project_A\Job_B\JobInfo.json, the same folder that
        /// GetJobInfoPath uses for JobInfo.xml.
        /// </summary>
        public static string GetJobInfoJsonPath(string strProjectGuid, string strJobGuid)
        {
            try
            {
                string dir = Path.GetDirectoryName(Application.ExecutablePath);
                
                if (strProjectGuid == null || strProjectGuid == "" || strJobGuid == null || strJobGuid == "") return dir;
                
                dir = Path.Combine(dir, "Setting", "ProjectData", "Project_" + strProjectGuid, "Job_" + strJobGuid);

                if (!Directory.Exists(dir))
                {
                    Directory.CreateDirectory(dir);
                }

                return Path.Combine(dir, "JobInfo.json");
            }
            catch (Exception ex)
            {
                var errorMessage = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    errorMessage += ex.Message;
                }
                // By this point ex has been moved to the innermost exception, so the stack trace
                // written is that exception's, followed by the local time.
                CCommonClass.CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", errorMessage, ex.StackTrace, DateTime.Now));
                return "";
            }
        }

        public static string GetJobInfoPath(string strProjectGuid, string strJobGuid)
        {
            try
            {
                string dir = Path.GetDirectoryName(Application.ExecutablePath);
                
                if (strProjectGuid == null || strProjectGuid == "" || strJobGuid == null || strJobGuid == "") return dir;
                
                dir = Path.Combine(dir, "Setting", "ProjectData", "Project_" + strProjectGuid, "Job_" + strJobGuid);

                if (!Directory.Exists(dir))
                {
                    Directory.CreateDirectory(dir);
                }

                return Path.Combine(dir, "JobInfo.xml");
            }
            catch (Exception ex)
            {
                var errorMessage = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    errorMessage += ex.Message;
                }
                CCommonClass.CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", errorMessage, ex.StackTrace, DateTime.Now));
                return "";
            }
        }

        #endregion

        #region Job History Path

        /// <summary>
        /// JobHistory holds JobHistory.xml and is the parent of the SessionHistory, JobStatus and
        /// DupDb folders used by the getters below.
        /// </summary>
        public static string GetJobHistoryPath(string strProjectGuid, string strJobGuid)
        {
            try
            {
                string dir = Path.GetDirectoryName(Application.ExecutablePath);
                
                if (strProjectGuid == null || strProjectGuid == "" || strJobGuid == null || strJobGuid == "") return dir;
                
                dir = Path.Combine(dir, "Setting", "ProjectData", "Project_" + strProjectGuid, "Job_" + strJobGuid, "JobHistory");

                if (!Directory.Exists(dir))
                {
                    Directory.CreateDirectory(dir);
                }

                return Path.Combine(dir, "JobHistory.xml");
            }
            catch (Exception ex)
            {
                var errorMessage = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    errorMessage += ex.Message;
                }
                CCommonClass.CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", errorMessage, ex.StackTrace, DateTime.Now));
                return "";
            }
        }

        /// <summary>
        /// Uses the same Session_&lt;id&gt; folder as GetBackupLogPath and GetMigratedSummaryPath,
        /// with no long-path handling. The file here is MigratedSummary.xml, while
        /// GetMigratedSummaryPath returns MigrationSummary.xml, so the two getters name different
        /// files.
        /// </summary>
        public static string GetMigratedSummaryPathc(string strProjectGuid, string strJobGuid, string strSessionId)
        {
            try
            {
                string dir = Path.GetDirectoryName(Application.ExecutablePath);
                
                if (strProjectGuid == null || strProjectGuid == "" || strJobGuid == null || strJobGuid == "" || strSessionId == null || strSessionId == "") return dir;
                
                dir = Path.Combine(dir, "Setting", "ProjectData", "Project_" + strProjectGuid, "Job_" + strJobGuid, "JobHistory", "SessionHistory", "Session_" + strSessionId);

                if (!Directory.Exists(dir))
                {
                    Directory.CreateDirectory(dir);
                }

                return Path.Combine(dir, "MigratedSummary.xml");
            }
            catch (Exception ex)
            {
                var errorMessage = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    errorMessage += ex.Message;
                }
                CCommonClass.CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", errorMessage, ex.StackTrace, DateTime.Now));
                return "";
            }
        }

        /// <summary>
        /// Gives one XML per FileName inside MigratedSummaryDetail; ".xml" is appended as given, so
        /// "a.pst" gives a.pst.xml and a null FileName gives a file named .xml. The three-argument
        /// overload uses a different folder, MigratedSummaryDetails.
        /// </summary>
        public static string GetMigratedSummaryDetailPath(string strProjectGuid, string strJobGuid, string strSessionId, string FileName)
        {
            try
            {
                string dir = Path.GetDirectoryName(Application.ExecutablePath);
                
                if (strProjectGuid == null || strProjectGuid == "" || strJobGuid == null || strJobGuid == "" || strSessionId == null || strSessionId == "") return dir;
                
                dir = Path.Combine(dir, "Setting", "ProjectData", "Project_" + strProjectGuid, "Job_" + strJobGuid, "JobHistory", "SessionHistory", "Session_" + strSessionId, "MigratedSummaryDetail");

                if (!Directory.Exists(dir))
                {
                    Directory.CreateDirectory(dir);
                }

                return Path.Combine(dir, FileName + ".xml");
            }
            catch (Exception ex)
            {
                var errorMessage = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    errorMessage += ex.Message;
                }
                CCommonClass.CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", errorMessage, ex.StackTrace, DateTime.Now));
                return "";
            }
        }

        /// <summary>
        /// BackupLog.xml goes in the per-session folder, next to the migration summaries.
        /// </summary>
        public static string GetBackupLogPath(string strProjectGuid, string strJobGuid, string strSessionId)
        {
            try
            {
                string dir = Path.GetDirectoryName(Application.ExecutablePath);
                
                if (strProjectGuid == null || strProjectGuid == "" || strJobGuid == null || strJobGuid == "" || strSessionId == null || strSessionId == "") return dir;
                
                dir = Path.Combine(dir, "Setting", "ProjectData", "Project_" + strProjectGuid, "Job_" + strJobGuid, "JobHistory", "SessionHistory", "Session_" + strSessionId);

                if (!Directory.Exists(dir))
                {
                    Directory.CreateDirectory(dir);
                }

                return Path.Combine(dir, "BackupLog.xml");
            }
            catch (Exception ex)
            {
                var errorMessage = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    errorMessage += ex.Message;
                }
                CCommonClass.CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", errorMessage, ex.StackTrace, DateTime.Now));
                return "";
            }
        }

        /// <summary>
        /// Per-FileName XML files inside the session's MigratedPst folder, named the same way as in
        /// GetMigratedSummaryDetailPath.
        /// </summary>
        public static string GetMigratedPstDetailPath(string strProjectGuid, string strJobGuid, string strSessionId, string FileName)
        {
            try
            {
                string dir = Path.GetDirectoryName(Application.ExecutablePath);
                
                if (strProjectGuid == null || strProjectGuid == "" || strJobGuid == null || strJobGuid == "" || strSessionId == null || strSessionId == "") return dir;
                
                dir = Path.Combine(dir, "Setting", "ProjectData", "Project_" + strProjectGuid, "Job_" + strJobGuid, "JobHistory", "SessionHistory", "Session_" + strSessionId, "MigratedPst");

                if (!Directory.Exists(dir))
                {
                    Directory.CreateDirectory(dir);
                }

                return Path.Combine(dir, FileName + ".xml");
            }
            catch (Exception ex)
            {
                var errorMessage = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    errorMessage += ex.Message;
                }
                CCommonClass.CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", errorMessage, ex.StackTrace, DateTime.Now));
                return "";
            }
        }
        #endregion

        #region Job Status
        /// <summary>
        /// JobStatus.xml, ProgressStatus.xml and CurrentProgressDetail.xml all live in
        /// JobHistory\JobStatus, so these three getters create the same folder.
        /// </summary>
        public static string GetJobStatusPath(string strProjectGuid, string strJobGuid)
        {
            try
            {
                string dir = Path.GetDirectoryName(Application.ExecutablePath);
                
                if (strProjectGuid == null || strProjectGuid == "" || strJobGuid == null || strJobGuid == "") return dir;
                
                dir = Path.Combine(dir, "Setting", "ProjectData", "Project_" + strProjectGuid, "Job_" + strJobGuid, "JobHistory", "JobStatus");

                if (!Directory.Exists(dir))
                {
                    Directory.CreateDirectory(dir);
                }

                return Path.Combine(dir, "JobStatus.xml");
            }
            catch (Exception ex)
            {
                var errorMessage = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    errorMessage += ex.Message;
                }
                CCommonClass.CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", errorMessage, ex.StackTrace, DateTime.Now));
                return "";
            }
        }

        #endregion

        #region Progress Status
        public static string GetProgressStatusPath(string strProjectGuid, string strJobGuid)
        {
            try
            {
                string dir = Path.GetDirectoryName(Application.ExecutablePath);
                
                if (strProjectGuid == null || strProjectGuid == "" || strJobGuid == null || strJobGuid == "") return dir;
                
                dir = Path.Combine(dir, "Setting", "ProjectData", "Project_" + strProjectGuid, "Job_" + strJobGuid, "JobHistory", "JobStatus");

                if (!Directory.Exists(dir))
                {
                    Directory.CreateDirectory(dir);
                }

                return Path.Combine(dir, "ProgressStatus.xml");
            }
            catch (Exception ex)
            {
                var errorMessage = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    errorMessage += ex.Message;
                }
                CCommonClass.CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", errorMessage, ex.StackTrace, DateTime.Now));
                return "";
            }
        }
        #endregion

        #region License Path
        /// <summary>
        /// This file lives outside the executable folder, in the machine-wide application-data
        /// folder, under a subfolder named after the title from CProjectAttribute: title T gives
        /// &lt;CommonApplicationData&gt;\T\T.xml. Unlike the other getters, it creates no folder,
        /// so a writer must create it first.
        /// </summary>
        public static string GetLicensePath()
        {
            try
            {
                string dir;

                dir = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);

                var messageTitle = CProjectAttribute.GetObject().GetMessageTitle();
                return Path.Combine(dir, messageTitle, messageTitle + ".xml");
            }
            catch (Exception ex)
            {
                var errorMessage = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    errorMessage += ex.Message;
                }
                CCommonClass.CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", errorMessage, ex.StackTrace, DateTime.Now));
                return "";
            }
        }

        #endregion

        #region RecentProject Info Path
        /// <summary>
        /// Like GetProjectInfoPath, a failure is logged before the empty string is returned.
        /// </summary>
        public static string GetRecentProjectInfoPath()
        {
            try
            {
                string dir = Path.GetDirectoryName(Application.ExecutablePath);

                dir = Path.Combine(dir, "Setting", "ProjectData");


                if (!Directory.Exists(dir))
                {
                    Directory.CreateDirectory(dir);
                }

                return Path.Combine(dir, "RecentProjectInfo.xml");
            }
            catch (Exception ex)
            {
                var errorMessage = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    errorMessage += ex.Message;
                }
                CCommonClass.CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", errorMessage, ex.StackTrace, DateTime.Now));
                return "";
            }
        }

        #endregion
        #region  Current Progreess Detail
        /// <summary>
        /// Both ids are needed; otherwise the executable folder is returned.
        /// </summary>
        public static string GetCurrentProgreesDetailPath(string strProjectGuid, string strJobGuid)
        {
            try
            {
                string dir = Path.GetDirectoryName(Application.ExecutablePath);
                if (strProjectGuid == null || strProjectGuid == "" || strJobGuid == null || strJobGuid == "") return dir;

                dir = Path.Combine(dir, "Setting", "ProjectData", "Project_" + strProjectGuid, "Job_" + strJobGuid, "JobHistory", "JobStatus");

                if (!Directory.Exists(dir))
                {
                    Directory.CreateDirectory(dir);
                }

                return Path.Combine(dir, "CurrentProgressDetail.xml");
            }
            catch (Exception ex)
            {
                var errorMessage = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    errorMessage += ex.Message;
                }
                CCommonClass.CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", errorMessage, ex.StackTrace, DateTime.Now));
                return "";
            }
        }
        #endregion

        #region Migrated Summary Path

        /// <summary>
        /// Unlike the plain getters, this one sends the folder through FolderLongPath, which
        /// prefixes it at 248 characters or more and creates it when missing. The file path then
        /// goes through fileLongPath for the 260-character limit. Because FolderLongPath prefixes
        /// any folder it has to create, the first call for a new session returns
        /// \\?\C:\...\MigrationSummary.xml and later calls return C:\...\MigrationSummary.xml; both
        /// name the same file.
        /// </summary>
        public static string GetMigratedSummaryPath(string strProjectGuid, string strJobGuid, string strSessionId)
        {
            try
            {
                string dir = Path.GetDirectoryName(Application.ExecutablePath);

                if (String.IsNullOrEmpty(strProjectGuid) || String.IsNullOrEmpty(strJobGuid) || String.IsNullOrEmpty(strSessionId)) return dir;

                dir = Path.Combine(dir, "Setting", "ProjectData", "Project_" + strProjectGuid, "Job_" + strJobGuid, "JobHistory", "SessionHistory", "Session_" + strSessionId);

                ClongFolderFilePathHandle clongFolderFilePathHandle = new ClongFolderFilePathHandle();

                clongFolderFilePathHandle.FolderLongPath(ref dir, strProjectGuid, strJobGuid, strSessionId);

                // Normally already true after FolderLongPath; if that call failed silently,
                // creation is tried again here, and a throw returns the empty string.
                if (!Directory.Exists(dir))
                {
                    Directory.CreateDirectory(dir);
                }

                string MigratedSummaryDetailTempPath = Path.Combine(dir, "MigrationSummary.xml");

                clongFolderFilePathHandle.fileLongPath(ref MigratedSummaryDetailTempPath, strProjectGuid, strJobGuid, strSessionId);

                return MigratedSummaryDetailTempPath;
            }
            catch (Exception ex)
            {
                var errorMessage = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    errorMessage += ex.Message;
                }
                CCommonClass.CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", errorMessage, ex.StackTrace, DateTime.Now));
                return "";
            }
        }

        #endregion

        #region Temp Migrated Summary Path

        /// <summary>
        /// Follows the same long-path steps as GetMigratedSummaryPath, for
        /// TempMigrationSummaryDetail.xml in the same session folder.
        /// </summary>
        public static string GetTempMigratedSummaryDetailPath(string strProjectGuid, string strJobGuid, string strSessionId)
        {
            try
            {
                string dir = Path.GetDirectoryName(Application.ExecutablePath);

                if (String.IsNullOrEmpty(strProjectGuid) || String.IsNullOrEmpty(strJobGuid) || String.IsNullOrEmpty(strSessionId)) return dir;

                dir = Path.Combine(dir, "Setting", "ProjectData", "Project_" + strProjectGuid, "Job_" + strJobGuid, "JobHistory", "SessionHistory", "Session_" + strSessionId);

                ClongFolderFilePathHandle clongFolderFilePathHandle = new ClongFolderFilePathHandle();

                clongFolderFilePathHandle.FolderLongPath(ref dir, strProjectGuid, strJobGuid, strSessionId);

                if (!Directory.Exists(dir))
                {
                    Directory.CreateDirectory(dir);
                }

                string MigratedSummaryDetailTempPath = Path.Combine(dir, "TempMigrationSummaryDetail.xml");

                clongFolderFilePathHandle.fileLongPath(ref MigratedSummaryDetailTempPath, strProjectGuid, strJobGuid, strSessionId);
 
                return MigratedSummaryDetailTempPath;
            }
            catch (Exception ex)
            {
                var errorMessage = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    errorMessage += ex.Message;
                }
                CCommonClass.CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", errorMessage, ex.StackTrace, DateTime.Now));
                return "";
            }
        }

        #endregion

        #region Migrated Summary Detail Path

        /// <summary>
        /// Returns a folder, not a file: MigratedSummaryDetails, which is distinct from the
        /// MigratedSummaryDetail folder of the four-argument overload. This folder may carry the
        /// \\?\ prefix when it had to be created.
        /// </summary>
        public static string GetMigratedSummaryDetailPath(string strProjectGuid, string strJobGuid, string strSessionId)
        {
            try
            {
                string dir = Path.GetDirectoryName(Application.ExecutablePath);

                if (String.IsNullOrEmpty(strProjectGuid) || String.IsNullOrEmpty(strJobGuid) || String.IsNullOrEmpty(strSessionId)) return dir;

                dir = Path.Combine(dir, "Setting", "ProjectData", "Project_" + strProjectGuid, "Job_" + strJobGuid, "JobHistory", "SessionHistory", "Session_" + strSessionId,"MigratedSummaryDetails");

                ClongFolderFilePathHandle clongFolderFilePathHandle = new ClongFolderFilePathHandle();

                clongFolderFilePathHandle.FolderLongPath(ref dir, strProjectGuid, strJobGuid, strSessionId);

                if (!Directory.Exists(dir))
                {
                    Directory.CreateDirectory(dir);
                }

                // Path.Combine with a single argument returns it as is, so the result is the
                // folder path.
                return Path.Combine(dir);
            }
            catch (Exception ex)
            {
                var errorMessage = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    errorMessage += ex.Message;
                }
                CCommonClass.CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", errorMessage, ex.StackTrace, DateTime.Now));
                return "";
            }
        }

        #endregion

        #region Migrated Summary Db Path

        /// <summary>
        /// Returns the JobHistory\DupDb folder path rather than a file, so callers add their own
        /// file names.
        /// </summary>
        public static string GetDbPath(string strProjectGuid, string strJobGuid)
        {
            try
            {
                string dir = Path.GetDirectoryName(Application.ExecutablePath);

                if (String.IsNullOrEmpty(strProjectGuid) || String.IsNullOrEmpty(strJobGuid)) return dir;

                dir = Path.Combine(dir, "Setting", "ProjectData", "Project_" + strProjectGuid, "Job_" + strJobGuid, "JobHistory", "DupDb");

                if (!Directory.Exists(dir))
                {
                    Directory.CreateDirectory(dir);
                }


                return Path.Combine(dir);
            }
            catch (Exception ex)
            {
                // The failure is walked and logged before the empty string is returned.
                var errorMessage = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    errorMessage += ex.Message;
                }
                CCommonClass.CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", errorMessage, ex.StackTrace, DateTime.Now));
                return "";
            }
        }

        #endregion
    }
}
