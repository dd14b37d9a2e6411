/*
 * Writes one named migration log for a single project, job and session, placed in that session's
 * MigrationLogs folder beside the executable. The constructor cleans the given file name and
 * builds the folder and file paths once. Each write then takes a machine-wide named mutex,
 * switches to a numbered file once the current one exceeds 10 MB, and appends a line carrying the
 * caller's file, member and line. Calls that use the same mutex name run one at a time, even
 * across processes. Failures are caught and discarded, so logging never throws to the caller.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace CCommonClass
{
    public class CMigrationLogs
    {
        /// <summary>
        /// Cleaned base name without extension. CheckFileSize also uses it to build the numbered
        /// file names.
        /// </summary>
        string m_strFIleName;
        string m_MigrationLogPath = string.Empty;
        /// <summary>
        /// Current target file. CheckFileSize reassigns it when the file grows past the limit, so
        /// later writes continue in the new file.
        /// </summary>
        string m_MigrationLogfilePath = string.Empty;
        /// <summary>
        /// Per instance, so the header is written once per CMigrationLogs object and not once per
        /// file.
        /// </summary>
        bool isHeaderCreatedForErrorLog = false;
        string m_ProjectId = string.Empty;
        string m_JobGuid = string.Empty;
        string m_SessionId = string.Empty;
        char[] m_InvalidCharacters = { ':', '/', '\\', '*', '>', '<', '?', '|', '\"', '\n', '\r', '\t' };  //Characters not allowed in file path
        public CMigrationLogs(string ProjectId, string JobGuid, string SessionId, string fileName)
        {
            m_ProjectId = ProjectId;
            m_JobGuid = JobGuid;
            m_SessionId = SessionId;
            m_strFIleName = fileName;
            // The name must be cleaned before it is joined into the path below, or a character
            // such as ':' or '\' would change the folder structure.
            ReplaceInvalidChar(ref m_strFIleName);

            //Set Path to Log
            string applicationPath = System.IO.Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath);
            m_MigrationLogPath = System.IO.Path.Combine(applicationPath, "Setting", "ProjectData",
            "Project_" + m_ProjectId, "Job_" + m_JobGuid, "JobHistory", "SessionHistory",
            "Session_" + m_SessionId, "MigrationLogs");
            ReadWriteXml.ClongFolderFilePathHandle tempPath = new ReadWriteXml.ClongFolderFilePathHandle();
            // Both path steps take their arguments by ref, so the path handle may replace the
            // folder and file paths built here.
            tempPath.FolderLongPath(ref m_MigrationLogPath, m_ProjectId, m_JobGuid, m_SessionId);
            m_MigrationLogfilePath = m_MigrationLogPath + "\\" + m_strFIleName + ".txt";
            tempPath.fileLongPath(ref m_MigrationLogfilePath, m_ProjectId, m_JobGuid, m_SessionId);
        }

        /// <summary>
        /// The mutex name joins project, job and session ids, so every writer of this session's log
        /// shares one lock. WaitOne blocks with no timeout. The mutex is released in finally only
        /// if it was acquired, so an exception before WaitOne never releases a mutex this thread
        /// does not own.
        /// </summary>
        public void WriteMigrationLogs(string ErrorMessage, [CallerFilePath] string file = "", [CallerMemberName] string member = "", [CallerLineNumber] int line = 0)
        {
            bool MutexLocked = false;
            Mutex mutex = null;
            try
            {
                if (!Mutex.TryOpenExisting("MutexForMigrationlogsFile_" + m_ProjectId + "_" + m_JobGuid + "_" + m_SessionId, out mutex))
                {
                    mutex = new Mutex(false, "MutexForMigrationlogsFile_" + m_ProjectId + "_" + m_JobGuid + "_" + m_SessionId);
                }
                try
                {
                    MutexLocked = mutex.WaitOne();
                }
                catch (AbandonedMutexException)
                {
                    MutexLocked = true;
                }
                // Runs under the mutex so that the size check, any switch to a new file, and the
                // write happen as one step. Its returned path is ignored because it updates the
                // field directly.
                CheckFileSize();
                WriteMessage(m_MigrationLogfilePath, string.Format("[{0}] [{1}_{2}({3})]  [{4}] ", DateTime.Now, Path.GetFileName(file), member, line, ErrorMessage));
            }
            catch (Exception ex)
            {
                string str = ex.Message;
            }
            finally
            {
                if (MutexLocked)
                {
                    mutex.ReleaseMutex();
                }
                if (mutex != null)
                {
                    mutex.Dispose();
                }
            }
        }

        /// <summary>
        /// Same write as WriteMigrationLogs, and it takes the same mutex, so the two never write
        /// this session's log at the same time.
        /// </summary>
        public void WriteEmptyIdLogs(string strErrorMessage, [CallerFilePath] string file = "", [CallerMemberName] string member = "", [CallerLineNumber] int line = 0)
        {
            bool MutexLocked = false;
            Mutex mutex = null;
            try
            {
                if (!Mutex.TryOpenExisting("MutexForMigrationlogsFile_" + m_ProjectId + "_" + m_JobGuid + "_" + m_SessionId, out mutex))
                {
                    mutex = new Mutex(false, "MutexForMigrationlogsFile_" + m_ProjectId + "_" + m_JobGuid + "_" + m_SessionId);
                }
                try
                {
                    MutexLocked = mutex.WaitOne();
                }
                catch (AbandonedMutexException)
                {
                    MutexLocked = true;
                }
                CheckFileSize();
                WriteMessage(m_MigrationLogfilePath, string.Format("[{0}] [{1}_{2}({3})]  [{4}] ", DateTime.Now, Path.GetFileName(file), member, line, strErrorMessage));
            }
            catch (Exception ex)
            {
                string str = ex.Message;
            }
            finally
            {
                if (MutexLocked)
                {
                    mutex.ReleaseMutex();
                }
                if (mutex != null)
                {
                    mutex.Dispose();
                }
            }
        }
        /// <summary>
        /// Check the file size is larger then 10MB then Create the new file and return tha path
        /// </summary>
        private string  CheckFileSize()
        {
            // Returns the current path, or the new one after a switch. It returns null when the
            // file does not exist yet or when an error is caught.
            try
            {
                if (File.Exists(m_MigrationLogfilePath))
                {
                    FileInfo fi = new FileInfo(m_MigrationLogfilePath);
                    // Only a size strictly greater than 10485760 bytes triggers the switch. A file
                    // of exactly that size keeps being used.
                    if (fi.Length > 10485760) // 10485760 bytes = 10 MB
                    {
                        // The counter restarts at 1 on every switch and skips names already taken.
                        // For example, if 1_<name>.txt and 2_<name>.txt exist, the new file is
                        // 3_<name>.txt. The existence test uses the plain path, before
                        // fileLongPath may change it.
                        int counter = 1;
                        while (true)
                        {
                            string fileNumber = counter.ToString() + "_" + m_strFIleName;
                            m_MigrationLogfilePath = m_MigrationLogPath + "\\" + fileNumber + ".txt";
                            if (!File.Exists(m_MigrationLogfilePath))
                            {
                                ReadWriteXml.ClongFolderFilePathHandle tempPath = new ReadWriteXml.ClongFolderFilePathHandle();
                                tempPath.fileLongPath(ref m_MigrationLogfilePath, m_ProjectId, m_JobGuid, m_SessionId);
                                break;
                            }
                            counter++;
                        }
                        // File.Create writes the note with no trailing newline, so the next
                        // appended text continues on the same line.
                        using (FileStream fs = File.Create(m_MigrationLogfilePath))
                        {
                            byte[] title = new UTF8Encoding(true).GetBytes("This is a new file created because the original file size exceeded 10 MB.");
                            fs.Write(title, 0, title.Length);
                        }
                        return m_MigrationLogfilePath;
                    }
                    else
                    {
                        return m_MigrationLogfilePath;
                    }
                }
               
            }
            catch (Exception ex)
            {
                string str = ex.Message;
            }
            return null;
        }
        /// <summary>
        /// Replace invalid char
        /// </summary>
        public void ReplaceInvalidChar(ref string strFileName)
        {
            try
            {
                foreach (char c in m_InvalidCharacters)
                {
                    strFileName = strFileName.Replace(c, '_');
                }
                for (int i = 0; i < 32; i++)
                {
                    strFileName = strFileName.Replace((char)i, '_');
                }
            }
            catch (Exception ex)
            {
                string str = ex.Message;
            }

        }

        /// <summary>
        /// Appends the message and a newline, creating the file if needed. The two-line header is
        /// written first only while this instance has not yet written it.
        /// </summary>
        private void WriteMessage(string strFile, string strMessage)
        {
            try
            {
                StringBuilder stbMessage = new StringBuilder();
                stbMessage.AppendLine(strMessage);
                using (StreamWriter sw = new StreamWriter(strFile, true))
                {
                    if (!isHeaderCreatedForErrorLog)
                    {
                        sw.WriteLine("[Date Time] , [File Name & Method Name & Line Number] , [Error Message]");
                        sw.WriteLine("============================================================================");
                        isHeaderCreatedForErrorLog = true;
                    }
                    sw.Write(stbMessage.ToString());
                    sw.Flush();
                }

            }
            catch (Exception ex)
            {
                string str = ex.Message;
            }
        }
    }
}
