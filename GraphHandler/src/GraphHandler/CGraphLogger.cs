/*
 * Provides a lazily created, process-wide logger that writes text logs in a Log folder beside the
 * executable. Per run it writes a migration log and an error log, and it writes a debug log only
 * when a Debug_Log folder already exists. It also writes per-session error files under
 * Setting\ProjectData. The private constructor fixes the timestamp and paths that every writer
 * shares, so callers go through GetInstance first. Most writers swallow their own exceptions, so a
 * failed write is silent to the caller.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;

namespace GraphHandler
{
    public class CGraphLogger
    {
        /// <summary>
        /// This lock serves two purposes: it guards creation of the singleton in GetInstance and
        /// every append to the migration log.
        /// </summary>
        private static readonly object m_LockMigrationFile = new object();
        /// <summary>
        /// Guards error log writes and the header flag.
        /// </summary>
        private static readonly object m_LockErrorFile = new object();
        private static string m_strMigrationLogFile;

        /// <summary>
        /// This is the root Log folder. If the constructor fails it stays empty, and the
        /// Path.Combine calls that use it then produce paths relative to the working directory.
        /// </summary>
        private string m_strFilePath = string.Empty;
        /// <summary>
        /// This stamp is shared by the migration, error and debug file names, so each run gets one
        /// file of each kind.
        /// </summary>
        private string m_strDateTimeStamp = string.Empty;
        private static CGraphLogger LogInstance = null;
        /// <summary>
        /// There is one flag for all error files, so the column header goes only to whichever error
        /// file is written first in the process. Later session or destination files get no header.
        /// </summary>
        private bool isHeaderCreatedForErrorLog;

        private CGraphLogger()
        {
            try
            {
                // Only '/' and ':' are replaced to make the culture-formatted DateTime.Now string
                // usable in a file name.
                m_strDateTimeStamp = DateTime.Now.ToString().Replace("/", "-").Replace(":", "_");
                m_strFilePath = System.IO.Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath);
                m_strFilePath = Path.Combine(m_strFilePath, "Log");
                if (!System.IO.Directory.Exists(m_strFilePath))
                {
                    System.IO.Directory.CreateDirectory(m_strFilePath);
                }

                m_strMigrationLogFile = Path.Combine(m_strFilePath, "Migration_LogForGraphHandler");
                if (!System.IO.Directory.Exists(m_strMigrationLogFile))
                {
                    System.IO.Directory.CreateDirectory(m_strMigrationLogFile);
                }

                m_strMigrationLogFile = Path.Combine(m_strMigrationLogFile, "Migration_LogForGraphHandler" + m_strDateTimeStamp + ".txt");
                // Create followed by Close leaves an empty file, or truncates an existing one, so
                // the file exists before the first write.
                System.IO.File.Create(m_strMigrationLogFile).Close();

            }
            catch (Exception ex)
            {
                // The exception is discarded, and the instance keeps whatever fields were set
                // before the failure.
                ex.ToString();
            }
        }

        public static CGraphLogger GetInstance()
        {
            try
            {
                // The lock is taken on every call, not only the first, so concurrent first callers
                // cannot build two instances.
                lock (m_LockMigrationFile)
                {
                    if (LogInstance == null)
                    {
                        LogInstance = new CGraphLogger();
                    }
                }

                return LogInstance;
            }
            catch (Exception ex)
            {
                ex.ToString();
                return null;
            }
        }

        public void WriteErrorLog(string message, [System.Runtime.CompilerServices.CallerFilePath] string file = "", [System.Runtime.CompilerServices.CallerMemberName] string member = "", [System.Runtime.CompilerServices.CallerLineNumber] int line = 0)
        {
            try
            {
                string strErrorFilePath = Path.Combine(this.m_strFilePath, "ErrorLog");
                if (!Directory.Exists(strErrorFilePath))
                {
                    Directory.CreateDirectory(strErrorFilePath);
                }
                string strFileName = Path.Combine(strErrorFilePath, "ErrorLog_" + this.m_strDateTimeStamp + ".txt");
                this.WriteMessage(strFileName, "[" + DateTime.Now.ToString() + "] " + "[" + Path.GetFileName(file) + "_" + member + "(" + line + ")]" + " " + " [" + message + "] ");
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
        }

        /// <summary>
        /// All error writers funnel through this method. Because the lock is static, writes to
        /// different error files are also serialized.
        /// </summary>
        private void WriteMessage(string strFile, string strMessage)
        {
            try
            {
                StringBuilder sb = new StringBuilder();
                sb.AppendLine(strMessage);
                // The lock covers opening, writing and disposing the writer, so two entries never
                // interleave or open the file at the same time.
                lock (m_LockErrorFile)
                using (StreamWriter wr = new StreamWriter(strFile, true))
                {
                    if (!isHeaderCreatedForErrorLog)
                    {
                        wr.WriteLine("[Date Time] , [File Name & Method Name & Line Number] , [Error Message]");
                        wr.WriteLine("============================================================================");
                        isHeaderCreatedForErrorLog = true;
                    }
                    wr.Write(sb.ToString());
                    wr.Flush();
                }
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
        }


        /// <summary>
        /// Produces one record: "[time] , [source] , [destination] , [status]", an optional
        /// error-detail line, then a blank line.
        /// </summary>
        public void WriteMigrationLog(string source, string destination, string status, string errorDetail, DateTime dateTime)
        {
            try
            {
                lock (m_LockMigrationFile)
                {
                    FileStream fs = new FileStream(m_strMigrationLogFile, FileMode.Append);
                    StreamWriter wr = new StreamWriter(fs);

                    wr.Write(String.Format("[{0}] , ", dateTime));
                    wr.Write("[" + source + "] , ");
                    wr.Write("[" + destination + "] , ");
                    wr.Write("[" + status + "]");

                    // This compares against "" only. A null errorDetail passes the test and writes
                    // "[ Error Detail :  ]".
                    if (errorDetail != "")
                    {
                        wr.WriteLine();
                        wr.WriteLine("[ Error Detail : " + errorDetail + " ]");
                    }

                    // The first WriteLine ends the record line and the second leaves a blank
                    // separator line before the next record.
                    wr.WriteLine();
                    wr.WriteLine();
                    wr.Close();
                    fs.Close();
                }
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
        }
        /// <summary>
        /// Returns null if the constructor failed before building the path.
        /// </summary>
        public string GetMigrationLogFilePath()
        {
            return m_strMigrationLogFile;
        }

        /// <summary>
        /// Unlike the overload above, this writes without separators.
        /// </summary>
        public void WriteMigrationLog(DateTime dateTime, string message)
        {
            try
            {
                lock (m_LockMigrationFile)
                using (StreamWriter wr = new StreamWriter(m_strMigrationLogFile, true))
                {
                    // No space follows the bracket, so a message of "Done" is written as
                    // "[<time>]Done".
                    wr.Write(String.Format("[{0}]", dateTime));
                    wr.Write(message);
                    wr.WriteLine();
                    wr.Flush();
                }
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
        }

        /// <summary>
        /// Writes the message exactly as given, with no timestamp, under the same lock as the other
        /// migration writers.
        /// </summary>
        public void WriteMigrationLog(string message)
        {
            try
            {
                lock (m_LockMigrationFile)
                using (StreamWriter wr = new StreamWriter(m_strMigrationLogFile, true))
                {
                    wr.Write(message);
                    wr.WriteLine();
                    wr.Flush();
                }
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
        }

        /// <summary>
        /// Write only in case of debug
        /// </summary>
        public void WriteDebugLog(string strMessage)
        {
            string strFileName;
            string strDebugFilePath;
            // Debug logging is opt-in: nothing here creates Debug_Log, so writes happen only if
            // someone made that folder under Log. There is no lock or try/catch, and I/O errors
            // reach the caller.
            strDebugFilePath = Path.Combine(this.m_strFilePath, "Debug_Log");

            if (!Directory.Exists(strDebugFilePath))
            {
                return;
            }

            strFileName = Path.Combine(strDebugFilePath, "Debug_Log_" + this.m_strDateTimeStamp + ".txt");
            using (FileStream destfs = new FileStream(strFileName, FileMode.Append))
            {
                using (StreamWriter deststr = new StreamWriter(destfs))
                {
                    deststr.WriteLine(DateTime.Now.ToString() + " " + strMessage);
                }
            }
        }

        /// <summary>
        /// A one-argument call binds to the overload above, because C# prefers a candidate that
        /// needs no default arguments. This overload runs only when option is passed explicitly,
        /// and it writes to a fixed absolute path.
        /// </summary>
        public void WriteDebugLog(string strMessage, int option = 1)
        {
            using (FileStream destfs = new FileStream(Path.Combine("D:\\GUIDEBUG.txt"), FileMode.Append))
            {
                using (StreamWriter deststr = new StreamWriter(destfs))
                {
                    deststr.WriteLine(DateTime.Now.ToString() + " " + strMessage);
                }
            }
        }
        /// <summary>
        /// Writes an error message to the error log of the given session
        /// </summary>
        public void WriteErrorLog(string message, string strProjectGuid, string strJobGuid, string strSessionId, [System.Runtime.CompilerServices.CallerFilePath] string file = "", [System.Runtime.CompilerServices.CallerMemberName] string member = "", [System.Runtime.CompilerServices.CallerLineNumber] int line = 0)
        {
            try
            {
                //Path for ErrorLog.txt file
                string strPath = System.IO.Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath);
                // Gives <exe
                // dir>\Setting\ProjectData\Project_<guid>\Job_<guid>\JobHistory\SessionHistory\Session_<id>.
                // The identifiers are used unchecked, so an empty GUID yields "Project_".
                strPath = Path.Combine(strPath, "Setting", "ProjectData", "Project_" + strProjectGuid, "Job_" + strJobGuid, "JobHistory", "SessionHistory", "Session_" + strSessionId);

                strPath = Path.Combine(strPath, "ErrorLog.txt");
                // CreateDirectory builds every missing folder in the chain in one call.
                if (!Directory.Exists(Path.GetDirectoryName(strPath)))
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(strPath));
                }
                this.WriteMessage(strPath, "[" + DateTime.Now.ToString() + "] " + "[" + Path.GetFileName(file) + "_" + member + "(" + line + ")]" + " " + " [" + message + "] ");
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
        }

        public void WriteErrorLogForDestination(string message, string strProjectGuid, string strJobGuid, string strSessionId, [System.Runtime.CompilerServices.CallerFilePath] string file = "", [System.Runtime.CompilerServices.CallerMemberName] string member = "", [System.Runtime.CompilerServices.CallerLineNumber] int line = 0)
        {
            try
            {
                //Path for ErrorLogForDestination.txt file
                string strPath = System.IO.Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath);
                // This path matches WriteErrorLog except for the file name, so source and
                // destination errors of one session sit side by side.
                strPath = Path.Combine(strPath, "Setting", "ProjectData", "Project_" + strProjectGuid, "Job_" + strJobGuid, "JobHistory", "SessionHistory", "Session_" + strSessionId);
                strPath = Path.Combine(strPath, "ErrorLogForDestination.txt");
                if (!Directory.Exists(Path.GetDirectoryName(strPath)))
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(strPath));
                }
                this.WriteMessage(strPath, "[" + DateTime.Now.ToString() + "] " + "[" + Path.GetFileName(file) + "_" + member + "(" + line + ")]" + " " + " [" + message + "] ");
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
        }
    }
}
