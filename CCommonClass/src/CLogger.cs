/*
 * Writes the tool's text logs through one shared instance that the first GetInstance call creates.
 * The constructor fixes a single time stamp and a Log folder beside the executable, and creates an
 * empty backup log file under Log\Backup_Log. Error lines go to Log\ErrorLog, backup and migration
 * lines go to that backup file, and debug lines go to Log\Debug_Log. Two more error writers target
 * per-session files under Setting\ProjectData for a given project, job and session. The error
 * writers format the caller's file, member and line, filled in by the compiler attributes, and all
 * pass through WriteMessage. Every writer except the debug ones catches and discards its own
 * exceptions, so a failed write never reaches the caller.
 */
using ProjectAttributes;
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Forms;

namespace CCommonClass
{
    public class CLogger
    {
        #region Private members
        /// <summary>
        /// Static lock object with two roles: it guards creation of the singleton, and it
        /// serialises the WriteMigrationLog overloads across all threads of the process.
        /// </summary>
        private static readonly object m_LockMigrationFile = new object();
        private static readonly object m_LockErrorFile = new object();
        private string m_strFilePath = string.Empty;
        /// <summary>
        /// Static full path of the backup log file. Each constructor run reassigns it and creates a
        /// new empty file.
        /// </summary>
        private static string m_strMigrationLogFile;
        private static string m_messageTitle = "";
        private ProjectAttributes.CProjectAttribute m_projectAttribute;
        /// <summary>
        /// Culture-formatted creation time with slashes turned into dashes and colons into
        /// underscores. It is shared by the error, backup and debug file names, so one run of the
        /// program writes to one file of each kind.
        /// </summary>
        private string m_strDateTimeStamp = string.Empty;
        /// <summary>
        /// Set per instance and not per file, so only the first WriteMessage call made through this
        /// instance, whichever file it targets, writes the column header.
        /// </summary>
        private bool isHeaderCreatedForErrorLog = false;
        /// <summary>
        /// Lazily created singleton returned by GetInstance. It is never reset once set.
        /// </summary>
        private static CLogger LogInstance = null;
        #endregion

        #region Constructor
        private CLogger()
        {
            try
            {
                // Any exception from here on is swallowed. Fields assigned after the failing step
                // keep their defaults, so later writes can build paths from an empty folder or a
                // null file path and then fail silently.
                m_projectAttribute = CProjectAttribute.GetObject();
                m_messageTitle = m_projectAttribute.GetMessageTitle();
                m_strDateTimeStamp = DateTime.Now.ToString().Replace("/", "-").Replace(":", "_");
                m_strFilePath = Path.GetDirectoryName(Application.ExecutablePath);
                m_strFilePath = Path.Combine(m_strFilePath, "Log");
                if (!Directory.Exists(m_strFilePath))
                    Directory.CreateDirectory(m_strFilePath);
                // The variable first holds the Backup_Log folder path and is then reused for the
                // file path inside that folder.
                m_strMigrationLogFile = Path.Combine(m_strFilePath, "Backup_Log");
                if (!Directory.Exists(m_strMigrationLogFile))
                {
                    Directory.CreateDirectory(m_strMigrationLogFile);
                }
                m_strMigrationLogFile = Path.Combine(m_strMigrationLogFile, "Backup_Log_" + m_strDateTimeStamp + ".txt");
                // Creates the file at once and closes the handle, so the file exists even if
                // nothing is ever logged. Close releases the stream so that later appends can open
                // it.
                File.Create(m_strMigrationLogFile).Close();
            }
            catch (Exception ex)
            {
                string str = ex.Message;
            }
        }
        #endregion
        #region Public Methods

        /// <summary>
        /// Returns the single shared logger. The instance is created under the lock, so two threads
        /// calling this together still get the same object. It returns null only if something
        /// outside the constructor throws, since the constructor itself catches everything.
        /// </summary>
        public static CLogger GetInstance()
        {
            try
            {
                lock (m_LockMigrationFile)       //To make the singleton creation thread safe
                {
                    if (LogInstance == null)
                    {
                        LogInstance = new CLogger();
                    }
                }
                return LogInstance;
            }
            catch (Exception ex)
            {
                string str = ex.Message;
                return null;
            }
        }

        /// <summary>
        /// Appends one line to Log\ErrorLog\ErrorLog_&lt;stamp&gt;.txt, formatted as "[time]
        /// [File.cs_Member(line)]  [message]". The compiler fills file, member and line from the
        /// call site unless the caller passes them.
        /// </summary>
        public void WriteErrorLog(string message, [CallerFilePath] string file = "", [CallerMemberName] string member = "", [CallerLineNumber] int line = 0)
        {
            try
            {
                string strMainDirectoryPath = System.IO.Path.Combine(m_strFilePath, "ErrorLog");
                if (!Directory.Exists(strMainDirectoryPath))
                    Directory.CreateDirectory(strMainDirectoryPath);
                string strLogFileName = System.IO.Path.Combine(strMainDirectoryPath, "ErrorLog_" + m_strDateTimeStamp + ".txt");
                WriteMessage(strLogFileName, string.Format("[{0}] [{1}_{2}({3})]  [{4}] ", DateTime.Now, Path.GetFileName(file), member, line, message));
            }
            catch (Exception ex)
            {
                string str = ex.Message;
            }
        }

        /// <summary>
        /// Shared by all error writers. It opens the file in append mode, which creates the file if
        /// it is missing, and writes the message followed by a newline. Before that, if this
        /// instance has not yet written one, it writes the two-line header.
        /// </summary>
        private void WriteMessage(string strFile, string strMessage)
        {
            try
            {
                StringBuilder stbMessage = new StringBuilder();
                stbMessage.AppendLine(strMessage);
                lock (m_LockErrorFile)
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


        /// <summary>
        /// Appends one backup record as "[time] , [source] , [destination] , [status]". When
        /// errorDetail is non-empty it adds a separate "[ Error Detail : ... ]" line, and a blank
        /// line always follows the record. A null errorDetail is not equal to "", so it produces an
        /// empty detail line.
        /// </summary>
        public void WriteMigrationLog(string source, string destination, string status, string errorDetail, DateTime dateTime)
        {
            try
            {
                // All WriteMigrationLog overloads take the same lock before appending to the file.
                lock (m_LockMigrationFile)
                {
                    // FileMode.Append creates the file if it is missing and positions at its end.
                    // Closing the writer flushes the buffered text before the stream is closed.
                    using (FileStream fileStream = new FileStream(m_strMigrationLogFile, FileMode.Append))
                    using (StreamWriter streamWriter = new StreamWriter(fileStream))
                    {
                    streamWriter.Write(string.Format("[{0}] , ", dateTime));
                    streamWriter.Write("[" + source + "] , ");
                    streamWriter.Write("[" + destination + "] , ");
                    streamWriter.Write("[" + status + "]");
                    if (errorDetail != "")
                    {
                        streamWriter.WriteLine();
                        streamWriter.WriteLine("[ Error Detail : " + errorDetail + " ]");
                    }
                    streamWriter.WriteLine();
                    streamWriter.WriteLine();
                    streamWriter.Close();
                    fileStream.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                string str = ex.Message;
            }
        }

        /// <summary>
        /// Exposes the backup log path fixed by the constructor. It is null if the constructor
        /// failed before assigning it.
        /// </summary>
        public string GetMigrationLogFilePath()
        {
            return m_strMigrationLogFile;
        }

        /// <summary>
        /// Appends "[time]" immediately followed by the message, with no separator, and then a
        /// newline.
        /// </summary>
        public void WriteMigrationLog(DateTime dateTime, string message)
        {
            try
            {
                lock (m_LockMigrationFile)
                using (StreamWriter sw = new StreamWriter(m_strMigrationLogFile, true))
                {
                    sw.Write(string.Format("[{0}]", dateTime));
                    sw.Write(message);
                    sw.WriteLine();
                    sw.Flush();
                }
            }
            catch (Exception ex)
            {
                string str = ex.Message;
            }
        }

        /// <summary>
        /// Appends the message as given plus a newline, with no time stamp.
        /// </summary>
        public void WriteMigrationLog(string message)
        {
            try
            {
                lock (m_LockMigrationFile)
                using (StreamWriter sw = new StreamWriter(m_strMigrationLogFile, true))
                {
                    sw.Write(message);
                    sw.WriteLine();
                    sw.Flush();
                }
            }
            catch (Exception ex)
            {
                string str = ex.Message;
            }
        }

        /// <summary>
        /// Adds a culture-formatted time and a space in front of the message. It has no try block,
        /// so IO failures propagate to the caller.
        /// </summary>
        public void WriteDebugLog(string strMessage)
        {
            string path = Path.Combine(m_strFilePath, "Debug_Log");
            //Debug logging is enabled only when the folder exists.
            if (!Directory.Exists(path))
            {
                return;
            }
            string strFile = Path.Combine(path, "Debug_Log_" + m_strDateTimeStamp + ".txt");

            using (FileStream fileStream = new FileStream(strFile, FileMode.Append))
            {
                using (StreamWriter streamWriter = new StreamWriter(fileStream))
                {
                    streamWriter.WriteLine(DateTime.Now.ToString() + " " + strMessage);
                }
            }
        }
        /// <summary>
        /// When a call passes only a string, C# resolves it to the one-parameter overload above.
        /// This method is reached only when option is given explicitly. It always appends to the
        /// fixed file D:\GUIDEBUG.txt, and exceptions propagate.
        /// </summary>
        public void WriteDebugLog(string strMessage, int option = 1)
        {
            string savePath = Path.Combine(@"D:\GUIDEBUG.txt");
            using (FileStream fileStream = new FileStream(savePath, FileMode.Append))
            {
                using (StreamWriter streamWriter = new StreamWriter(fileStream))
                {
                    streamWriter.WriteLine(DateTime.Now.ToString() + " " + strMessage);
                }
            }
        }
        /// <summary>
        /// Error log for backup process
        /// </summary>
        public void WriteErrorLog(string message, string strProjectGuid, string strJobGuid, string strSessionId, [CallerFilePath] string file = "", [CallerMemberName] string member = "", [CallerLineNumber] int line = 0)
        {
            // The target path is <exe
            // folder>\Setting\ProjectData\Project_<project>\Job_<job>\JobHistory\SessionHistory\Session_<session>\ErrorLog.txt.
            // The session folder is created if it is missing, and the line format matches the
            // application-wide WriteErrorLog.
            try
            {
                string strApplicationDirectoryPath = Path.GetDirectoryName(Application.ExecutablePath);
                strApplicationDirectoryPath = System.IO.Path.Combine(strApplicationDirectoryPath, "Setting", "ProjectData", "Project_" + strProjectGuid,
                    "Job_" + strJobGuid, "JobHistory",
                    "SessionHistory", "Session_" + strSessionId);
                strApplicationDirectoryPath = System.IO.Path.Combine(strApplicationDirectoryPath, "ErrorLog.txt");

                if (!Directory.Exists(Path.GetDirectoryName(strApplicationDirectoryPath)))
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(strApplicationDirectoryPath));
                }
                WriteMessage(strApplicationDirectoryPath, string.Format("[{0}] [{1}_{2}({3})]  [{4}] ", DateTime.Now, Path.GetFileName(file), member, line, message));
            }
            catch (Exception ex)
            {
                string str = ex.Message;
            }
        }
        /// <summary>
        /// Same session folder layout and line format as the per-session WriteErrorLog, but writes
        /// to ErrorLogForDestination.txt in that folder.
        /// </summary>
        public void WriteErrorLogForDestination(string message, string strProjectGuid, string strJobGuid, string strSessionId, [CallerFilePath] string file = "", [CallerMemberName] string member = "", [CallerLineNumber] int line = 0)
        {
            try
            {
                string strApplicationDirectoryPath = Path.GetDirectoryName(Application.ExecutablePath);
                strApplicationDirectoryPath = System.IO.Path.Combine(strApplicationDirectoryPath, "Setting", "ProjectData", "Project_" + strProjectGuid,
                    "Job_" + strJobGuid, "JobHistory",
                    "SessionHistory", "Session_" + strSessionId);
                strApplicationDirectoryPath = System.IO.Path.Combine(strApplicationDirectoryPath, "ErrorLogForDestination.txt");

                if (!Directory.Exists(Path.GetDirectoryName(strApplicationDirectoryPath)))
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(strApplicationDirectoryPath));
                }
                WriteMessage(strApplicationDirectoryPath, string.Format("[{0}] [{1}_{2}({3})]  [{4}] ", DateTime.Now, Path.GetFileName(file), member, line, message));
            }
            catch (Exception ex)
            {
                string str = ex.Message;
            }
        }

        #endregion
    }
}
