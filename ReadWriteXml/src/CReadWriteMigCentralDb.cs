/*
 * Works out where a per-job SQLite file lives, opens it, and uses its single table of message ids
 * to check for and record messages that have already been migrated. The constructor cleans the job
 * id, user email and folder id so they can be used as file names, then builds the database path
 * for the chosen module. Callers are expected to construct, call OpenDb, call CreateTable, then
 * mix IsMessageExist and InsertMessageId calls, and finish with CloseDb. Each database step runs
 * under a named system mutex whose name comes only from the cleaned folder id. Failures are logged
 * and swallowed, so callers see only false or a missing result.
 */
using CCommonClass;
using System;
using System.IO;
using System.Windows.Forms;
using System.Data.SQLite;
using System.Threading;
using System.Linq;

namespace ReadWriteXml
{
    public class CReadWriteMigCentralDb
    {
        /// <summary>
        /// Cleaned job id; it becomes a directory level in every layout except MSGEML.
        /// </summary>
        private string m_strPstId = string.Empty;
        private string m_DbFilePath = string.Empty;
        private string m_strFileName = string.Empty;
        private string m_strUserEmailId = string.Empty;
        /// <summary>
        /// Opened by OpenDb and used by every query; it stays null until OpenDb runs.
        /// </summary>
        private SQLiteConnection m_Connection;
        private string m_strFolderPath = string.Empty;
        /// <summary>
        /// Shows whether the current method holds the mutex, so the finally block releases it only
        /// after a successful WaitOne.
        /// </summary>
        private bool m_bIsMutexAccuired;
        private Mutex m_MutexForMigrationDbFile;

        /// <summary>
        /// The module chooses the directory layout. A module not handled here leaves m_DbFilePath
        /// empty, and OpenDb would then try to open an empty data source.
        /// </summary>
        public CReadWriteMigCentralDb(string strPstId, string UserEmailId, string strFolderId, CModules modules)
        {
            m_strPstId = strPstId;
            m_strUserEmailId = UserEmailId;
            m_strFileName = strFolderId;
            // Cleaning must happen before any path is built, so the ids cannot add or break path
            // levels.
            ReplaceInvalidCharacters(ref m_strPstId, ref m_strUserEmailId, ref m_strFileName);
            // The engines pass Email (PST), Msg, IMAP_TO_OFFICE365 and IMAP_TO_Imap.
            if (modules == CModules.MigratorPstOst || modules == CModules.Email)
                GetPstOstDbPath();
            else if (modules == CModules.MigratorMsgEml || modules == CModules.Msg)
                GetMsgEmlDbPath();
            else if (modules == CModules.MigratorImapToI365Mailbox || modules == CModules.IMAP_TO_OFFICE365)
            {
                m_strFolderPath = m_strFileName;
                GetImapToO365DbPath();
            }
            else if (modules == CModules.MigratorImapToImap || modules == CModules.IMAP_TO_Imap)
                GetImapToImapDbPath();
        }

        /// <summary>
        /// Builds &lt;exe dir&gt;\DupDb\IMAPO365\&lt;job id&gt;\&lt;user&gt;\&lt;folder id&gt;.db,
        /// giving one database file per source folder.
        /// </summary>
        private void GetImapToO365DbPath()
        {
            try
            {
                string appPath = Path.GetDirectoryName(Application.ExecutablePath);
                string folderPath = Path.Combine(appPath, "DupDb", "IMAPO365", m_strPstId.ToString(), m_strUserEmailId);
                // Prefixes the folder path if it is long and creates the directory. This must come
                // before the file path is combined, so that the file path inherits any \\?\
                // prefix.
                FolderLongPath(ref folderPath);
                m_DbFilePath = Path.Combine(folderPath, m_strFileName + ".db");
                fileLongPath(ref m_DbFilePath);
            }
            catch (Exception ex)
            {
                string ExceptionMessage = ex.Message;
                // The loop ends on the innermost exception, so the stack trace that gets logged is
                // the innermost one's.
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    ExceptionMessage += ex.Message;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", ExceptionMessage, ex.StackTrace, DateTime.Now));
            }
        }

        private void GetImapToImapDbPath()
        {
            try
            {
                string appPath = Path.GetDirectoryName(Application.ExecutablePath);
                // Same layout as the IMAP-to-Office 365 path, but under the IMAPTOIMAP branch.
                string folderPath = Path.Combine(appPath, "DupDb", "IMAPTOIMAP", m_strPstId.ToString(), m_strUserEmailId);
                FolderLongPath(ref folderPath);
                m_DbFilePath = Path.Combine(folderPath, m_strFileName + ".db");
                fileLongPath(ref m_DbFilePath);
            }
            catch (Exception ex)
            {
                string ExceptionMessage = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    ExceptionMessage += ex.Message;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", ExceptionMessage, ex.StackTrace, DateTime.Now));
            }
        }

        private void GetMsgEmlDbPath()
        {
            try
            {
                string appPath = Path.GetDirectoryName(Application.ExecutablePath);
                // No job id level is used here: every folder of one user shares the single file
                // DuplicateDb.db.
                string folderPath = Path.Combine(appPath, "DupDb", "MSGEML", m_strUserEmailId);
                FolderLongPath(ref folderPath);
                m_DbFilePath = Path.Combine(folderPath, "DuplicateDb.db");
                fileLongPath(ref m_DbFilePath);
            }
            catch (Exception ex)
            {
                string ExceptionMessage = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    ExceptionMessage += ex.Message;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", ExceptionMessage, ex.StackTrace, DateTime.Now));
            }
        }

        /// <summary>
        /// Every character that Path.GetInvalidFileNameChars reports becomes an underscore; null or
        /// empty values are left unchanged. For example, on Windows "a/b:c" becomes "a_b_c".
        /// </summary>
        private void ReplaceInvalidCharacters(ref string m_strPstId, ref string m_strUserEmailId, ref string m_strFileName)
        {
            try
            {
                if (!string.IsNullOrEmpty(m_strPstId))
                {
                    // Aggregate threads the string through one Replace per invalid character, so
                    // all of them are replaced in a single pass over the list.
                    m_strPstId = Path.GetInvalidFileNameChars().Aggregate(m_strPstId, (current, c) => current.Replace(c.ToString(), "_"));
                }
                if (!string.IsNullOrEmpty(m_strUserEmailId))
                {
                    m_strUserEmailId = Path.GetInvalidFileNameChars().Aggregate(m_strUserEmailId, (current, c) => current.Replace(c.ToString(), "_"));
                }
                if (!string.IsNullOrEmpty(m_strFileName))
                {
                    m_strFileName = Path.GetInvalidFileNameChars().Aggregate(m_strFileName, (current, c) => current.Replace(c.ToString(), "_"));
                }
            }
            catch (Exception ex)
            {
                string ExceptionMessage = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    ExceptionMessage += ex.Message;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", ExceptionMessage, ex.StackTrace, DateTime.Now));
            }
        }

        private void GetPstOstDbPath()
        {
            try
            {
                string appPath = Path.GetDirectoryName(Application.ExecutablePath);
                // PST/OST jobs get a "Pst_" prefix on the job id directory, so the layout is
                // DupDb\PSTOST\Pst_<job id>\<user>\<folder id>.db.
                string folderPath = Path.Combine(appPath, "DupDb", "PSTOST", "Pst_" + m_strPstId.ToString(), m_strUserEmailId);
                FolderLongPath(ref folderPath);
                m_DbFilePath = Path.Combine(folderPath, m_strFileName + ".db");
                fileLongPath(ref m_DbFilePath);
            }
            catch (Exception ex)
            {
                string ExceptionMessage = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    ExceptionMessage += ex.Message;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", ExceptionMessage, ex.StackTrace, DateTime.Now));
            }
        }

        /// <summary>
        /// Returns true only if the file already existed. Under the library's default settings,
        /// Open creates a missing file, so false usually means a new, empty database that still
        /// needs CreateTable; it also means the open failed.
        /// </summary>
        public bool OpenDb()
        {
            bool success = false;
            try
            {
                if (File.Exists(m_DbFilePath))
                    success = true;
                m_Connection = new SQLiteConnection("Data Source=" + m_DbFilePath);
                m_Connection.Open();
            }
            catch (Exception ex)
            {
                string ExceptionMessage = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    ExceptionMessage += ex.Message;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", ExceptionMessage, ex.StackTrace, DateTime.Now));
            }
            return success;
        }

        public bool IsMessageExist(string strInternetMessageId)
        {
            bool success = false;
            try
            {
                // The named mutex is shared by every process that uses the same folder id. If none
                // exists yet, one is created without an initial owner.
                if (!Mutex.TryOpenExisting("MutexForMigrationDbFile_" + m_strFileName, out m_MutexForMigrationDbFile))
                { m_MutexForMigrationDbFile = new Mutex(false, "MutexForMigrationDbFile_" + m_strFileName); }
                // WaitOne has no timeout, so this call blocks until the other holder releases the
                // mutex.
                try { m_bIsMutexAccuired = m_MutexForMigrationDbFile.WaitOne(); }
                catch (AbandonedMutexException) { m_bIsMutexAccuired = true; }
                using (SQLiteCommand sql_cmd = new SQLiteCommand("select [Source Item Internet Message Id] from SourceFolderMessages where [Source Item Internet Message Id] == @MessageId", m_Connection))
                {
                    // A null id is looked up as the empty string.
                    sql_cmd.Parameters.AddWithValue("@MessageId", strInternetMessageId ?? string.Empty);
                    using (SQLiteDataReader Reader = sql_cmd.ExecuteReader())
                    {
                        // Any returned row means the id is already recorded.
                        while (Reader.Read())
                        {
                            success = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                string ExceptionMessage = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    ExceptionMessage += ex.Message;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", ExceptionMessage, ex.StackTrace, DateTime.Now));
            }
            finally
            {
                // The release happens in finally, so an error in the query still frees the mutex
                // for other processes.
                if (m_bIsMutexAccuired)
                {
                    m_bIsMutexAccuired = false; m_MutexForMigrationDbFile.ReleaseMutex();
                }
                if (m_MutexForMigrationDbFile != null)
                    m_MutexForMigrationDbFile.Dispose();
            }
            return success;
        }

        /// <summary>
        /// Returns true once the insert statement runs, even when the id was already present and
        /// ignored. Returns false for a null or empty id, which still takes the mutex but never
        /// touches the database.
        /// </summary>
        public bool InsertMessageId(string strInternetMessageId)
        {
            try
            {
                if (!Mutex.TryOpenExisting("MutexForMigrationDbFile_" + m_strFileName, out m_MutexForMigrationDbFile))
                { m_MutexForMigrationDbFile = new Mutex(false, "MutexForMigrationDbFile_" + m_strFileName); }
                try { m_bIsMutexAccuired = m_MutexForMigrationDbFile.WaitOne(); }
                catch (AbandonedMutexException) { m_bIsMutexAccuired = true; }
                if (!string.IsNullOrEmpty(strInternetMessageId))
                {
                    // OR IGNORE relies on the UNIQUE column created by CreateTable, so a duplicate
                    // id does nothing and does not throw.
                    SQLiteCommand sql_cmd = new SQLiteCommand("INSERT OR IGNORE INTO SourceFolderMessages VALUES (@MessageId)", m_Connection);
                    sql_cmd.Parameters.AddWithValue("@MessageId", strInternetMessageId);
                    sql_cmd.ExecuteNonQuery();
                    // Returning from inside try still runs the finally block, so the mutex is
                    // released.
                    return true;
                }
            }
            catch (Exception ex)
            {
                string ExceptionMessage = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    ExceptionMessage += ex.Message;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", ExceptionMessage, ex.StackTrace, DateTime.Now));
            }
            finally
            {
                if (m_bIsMutexAccuired)
                {
                    m_bIsMutexAccuired = false;
                    m_MutexForMigrationDbFile.ReleaseMutex();
                }
                if (m_MutexForMigrationDbFile != null)
                    m_MutexForMigrationDbFile.Dispose();
            }
            return false;
        }

        /// <summary>
        /// Both statements use IF NOT EXISTS, so it is safe to call this on every run against an
        /// existing file. Returns false if either statement fails.
        /// </summary>
        public bool CreateTable()
        {
            try
            {
                if (!Mutex.TryOpenExisting("MutexForMigrationDbFile_" + m_strFileName, out m_MutexForMigrationDbFile))
                { m_MutexForMigrationDbFile = new Mutex(false, "MutexForMigrationDbFile_" + m_strFileName); }
                try { m_bIsMutexAccuired = m_MutexForMigrationDbFile.WaitOne(); }
                catch (AbandonedMutexException) { m_bIsMutexAccuired = true; }
                SQLiteCommand sql_cmd = new SQLiteCommand("Create table IF NOT EXISTS  SourceFolderMessages "
                    + "([Source Item Internet Message Id] TEXT UNIQUE)", m_Connection);
                sql_cmd.ExecuteNonQuery();
                sql_cmd = new SQLiteCommand("Create index IF NOT EXISTS [Idx SourceFolderMessages] on SourceFolderMessages "
                                         + "([Source item Internet Message Id]); ", m_Connection);
                sql_cmd.ExecuteNonQuery();
                return true;
            }
            catch (Exception Ex)
            {
                string ExceptionMessage = Ex.Message;
                while (Ex.InnerException != null)
                {
                    Ex = Ex.InnerException;
                    ExceptionMessage += Ex.Message;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", ExceptionMessage, Ex.StackTrace, DateTime.Now));
            }
            finally
            {
                if (m_bIsMutexAccuired)
                {
                    m_bIsMutexAccuired = false;
                    m_MutexForMigrationDbFile.ReleaseMutex();
                }
                if (m_MutexForMigrationDbFile != null)
                    m_MutexForMigrationDbFile.Dispose();
            }
            return false;
        }

        /// <summary>
        /// If OpenDb never ran, m_Connection is null; the resulting exception is logged and not
        /// rethrown.
        /// </summary>
        public void CloseDb()
        {
            try
            {
                m_Connection.Close();
            }
            catch (Exception ex)
            {
                string ExceptionMessage = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    ExceptionMessage += ex.Message;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", ExceptionMessage, ex.StackTrace, DateTime.Now));
            }
        }

        /// <summary>
        /// Once a directory path reaches 248 characters, adds the extended-length prefix: local
        /// paths get \\?\ and \\server\share paths become \\?\UNC\server\share. Then creates the
        /// directory if it is missing. Every error is swallowed without logging.
        /// </summary>
        public void FolderLongPath(ref string strLongPath)
        {
            try
            {
                bool LocalPath = false;
                bool NetworkPath = false;
                if (strLongPath.Length >= 248)
                {
                    // Substring(0, 4) is safe here because the length check guarantees at least
                    // 248 characters.
                    if (strLongPath.Substring(0, 4) != @"\\?\")
                    {
                        if (strLongPath.Substring(0, 2) == @"\\")
                        {
                            if (!strLongPath.Contains(@"\\?\UNC\"))
                            {
                                if (!NetworkPath && !LocalPath)
                                {
                                    // Drops the leading two backslashes so that, for example,
                                    // \\srv\share\x becomes \\?\UNC\srv\share\x rather than
                                    // \\?\UNC\\srv.
                                    strLongPath = strLongPath.Substring(2);
                                    strLongPath = @"\\?\UNC\" + strLongPath;
                                    NetworkPath = true;
                                }
                            }
                        }
                        else if (!LocalPath)
                        {
                            strLongPath = @"\\?\" + strLongPath;
                            LocalPath = true;
                        }
                    }
                }
                // Directory creation runs for short paths too, so every caller ends up with an
                // existing folder.
                if (!Directory.Exists(strLongPath))
                {
                    Directory.CreateDirectory(strLongPath);
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Applies the same prefixing at 260 characters for file paths but creates nothing. A path
        /// built on a folder that FolderLongPath already prefixed starts with \\?\ and is left
        /// unchanged.
        /// </summary>
        public void fileLongPath(ref string FilePath)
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
                                string Path1 = FilePath.Substring(2);
                                Path1 = @"\\?\UNC\" + Path1;
                                FilePath = Path1;
                            }
                        }
                        else
                        {
                            string Path2 = @"\\?\" + FilePath;
                            FilePath = Path2;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
