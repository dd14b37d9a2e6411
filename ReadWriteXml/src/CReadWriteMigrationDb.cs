/*
 * Records the Internet Message Ids of source items already migrated in a per-job SQLite file, with
 * one single-column table each for emails, contacts, tasks and events, and answers whether a given
 * id is already there. The constructor resolves the file path from the project id, job id and file
 * name, opens a connection and creates any missing tables and indexes. That one connection then
 * serves every AddX and CheckIsExist call until CloseDb. Every method catches its own exceptions
 * and writes them to the shared logger instead of throwing, so callers see a failure only as a
 * missing row or a false result.
 */
using System;
using System.IO;
using System.Data.SQLite;
using CCommonClass;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace ReadWriteXml
{
    public class CReadWriteMigrationDb
    {
        /// <summary>
        /// Single connection opened in the constructor and shared by every query; it stays open
        /// until CloseDb is called. If OpenDb failed it is never opened, so every later query
        /// throws and is only logged.
        /// </summary>
        SQLiteConnection m_Connection;
        public string m_strProjectId = string.Empty;
        public string m_strJobId = string.Empty;
        public string m_strFileName = string.Empty;
        /// <summary>
        /// Full path of the SQLite file, built by GetDbPath from the job's database folder and
        /// m_strFileName; OpenDb reads it.
        /// </summary>
        private string m_DbFilePath = string.Empty;
        /// <summary>
        /// To read or write data to the sqlite db
        /// </summary>
        /// <param name="strProjectId"></param>
        /// <param name="strJobGuid"></param>
        /// <param name="strFileName"></param>
        public CReadWriteMigrationDb(string strProjectId, string strJobGuid, string strFileName)
        {
            m_strProjectId = strProjectId;
            m_strJobId = strJobGuid;
            m_strFileName = strFileName;
            // The path must be resolved before OpenDb, which builds the connection string from
            // m_DbFilePath; swapping these two calls would leave OpenDb without the job's path.
            GetDbPath();
            OpenDb();
        }

        private void OpenDb()
        {
            try
            {
                string strDbPath = m_DbFilePath;
                // The file path goes straight into the connection string; SQLite creates the
                // database file when it does not exist, so a job's first run starts with empty
                // tables.
                m_Connection = new SQLiteConnection("Data Source=" + strDbPath + "");
                m_Connection.Open();
                // Tables are ensured on every open, so both a new and an existing file end up with
                // all four tables.
                InitiliazeDb();
            }
            catch (Exception ex)
            {
                string strerror = ex.Message;
                // Walks down the InnerException chain; after the loop ex is the innermost
                // exception, so the stack trace logged is that one's. The same block appears in
                // every method of this class.
                while (ex.InnerException != null)
                {
                    strerror += ex.InnerException.Message;
                    ex = ex.InnerException;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strerror, ex.StackTrace, DateTime.Now));
            }
        }

        /// <summary>
        /// Creates the four tables in turn. Each Create method catches and logs its own errors, so
        /// one failing does not stop the others.
        /// </summary>
        private void InitiliazeDb()
        {
            try
            {
                CreateEmailTable();
                CreateEventTable();
                CreateTaskTable();
                CreateContactTable();
            }

            catch (Exception ex)
            {
                string strerror = ex.Message;
            }
        }

        private void CreateContactTable()
        {
            try
            {
                // IF NOT EXISTS makes this a no-op on an existing database, so running it on every
                // open keeps earlier rows. The single column has no uniqueness constraint, and
                // SQLite does not enforce the declared length of 50.
                SQLiteCommand cmd = new SQLiteCommand("Create table IF NOT EXISTS tbSourceContact ([Source Contact Internet Message Id] varchar(50))", m_Connection);
                cmd.ExecuteNonQuery();

                // The index is not unique; it only speeds up the equality lookup in CheckIsExist.
                SQLiteCommand cmd1 = new SQLiteCommand(" create index IF NOT EXISTS [Idx tbSourceContact ] on tbSourceContact([Source Contact Internet Message Id]); ", m_Connection);
                cmd1.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                string strerror = ex.Message;
                while (ex.InnerException != null)
                {
                    strerror += ex.InnerException.Message;
                    ex = ex.InnerException;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strerror, ex.StackTrace, DateTime.Now));
            }
        }

        private void CreateTaskTable()
        {
            try
            {
                // Same one-column layout and index as the contact table, holding task ids.
                SQLiteCommand cmd = new SQLiteCommand("Create table IF NOT EXISTS tbSourceTask ([Source Task Internet Message Id] varchar(50))", m_Connection);
                cmd.ExecuteNonQuery();

                SQLiteCommand cmd1 = new SQLiteCommand(" create index IF NOT EXISTS [Idx tbSourceTask ] on tbSourceTask([Source Task Internet Message Id]); ", m_Connection);
                cmd1.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                string strerror = ex.Message;
                while (ex.InnerException != null)
                {
                    strerror += ex.InnerException.Message;
                    ex = ex.InnerException;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strerror, ex.StackTrace, DateTime.Now));
            }
        }

        private void CreateEventTable()
        {
            try
            {
                // Same layout again, holding event ids.
                SQLiteCommand cmd = new SQLiteCommand("Create table IF NOT EXISTS tbSourceEvent ([Source Event Internet Message Id] varchar(50))", m_Connection);
                cmd.ExecuteNonQuery();

                SQLiteCommand cmd1 = new SQLiteCommand(" create index IF NOT EXISTS [Idx tbSourceEvent ] on tbSourceEvent([Source Event Internet Message Id]); ", m_Connection);
                cmd1.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                string strerror = ex.Message;
                while (ex.InnerException != null)
                {
                    strerror += ex.InnerException.Message;
                    ex = ex.InnerException;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strerror, ex.StackTrace, DateTime.Now));
            }
        }

        private void CreateEmailTable()
        {
            try
            {
                // Same layout again, holding email ids.
                SQLiteCommand cmd = new SQLiteCommand("Create table IF NOT EXISTS tbSourceEmail ([Source Email Internet Message Id] varchar(50))", m_Connection);
                cmd.ExecuteNonQuery();

                SQLiteCommand cmd1 = new SQLiteCommand(" create index IF NOT EXISTS [Idx tbSourceEmail] on tbSourceEmail([Source Email Internet Message Id]); ", m_Connection);
                cmd1.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                string strerror = ex.Message;
                while (ex.InnerException != null)
                {
                    strerror += ex.InnerException.Message;
                    ex = ex.InnerException;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strerror, ex.StackTrace, DateTime.Now));
            }
        }

        /// <summary>
        /// Appends one row to tbSourceEmail; a null or empty id is ignored. Nothing checks for an
        /// existing row, so adding the same id twice stores two rows, and CheckIsExist still just
        /// reports true.
        /// </summary>
        public void AddEmail(string InternetMessageId)
        {
            try
            {
                if (!string.IsNullOrEmpty(InternetMessageId))
                {
                    string strQuery = "INSERT INTO  tbSourceEmail " + " VALUES (@InternetMessageId)";
                    SQLiteCommand cmd = new SQLiteCommand(strQuery, m_Connection);
                    // The id is bound as a parameter rather than concatenated, so quotes or other
                    // SQL characters in a message id are stored as they are.
                    cmd.Parameters.AddWithValue("@InternetMessageId", InternetMessageId);
                    cmd.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                string strerror = ex.Message;
                while (ex.InnerException != null)
                {
                    strerror += ex.InnerException.Message;
                    ex = ex.InnerException;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strerror, ex.StackTrace, DateTime.Now));
            }
        }

        /// <summary>
        /// Same as AddEmail, writing to tbSourceContact.
        /// </summary>
        public void AddContact(string InternetMessageId)
        {
            try
            {
                if (!string.IsNullOrEmpty(InternetMessageId))
                {
                    string strQuery = "INSERT INTO  tbSourceContact " + " VALUES (@InternetMessageId)";
                    SQLiteCommand cmd = new SQLiteCommand(strQuery, m_Connection);
                    cmd.Parameters.AddWithValue("@InternetMessageId", InternetMessageId);
                    cmd.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                string strerror = ex.Message;
                while (ex.InnerException != null)
                {
                    strerror += ex.InnerException.Message;
                    ex = ex.InnerException;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strerror, ex.StackTrace, DateTime.Now));
            }
        }

        /// <summary>
        /// Same as AddEmail, writing to tbSourceTask.
        /// </summary>
        public void AddTask(string InternetMessageId)
        {
            try
            {
                if (!string.IsNullOrEmpty(InternetMessageId))
                {
                    string strQuery = "INSERT INTO  tbSourceTask " + " VALUES (@InternetMessageId)";
                    SQLiteCommand cmd = new SQLiteCommand(strQuery, m_Connection);
                    cmd.Parameters.AddWithValue("@InternetMessageId", InternetMessageId);
                    cmd.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                string strerror = ex.Message;
                while (ex.InnerException != null)
                {
                    strerror += ex.InnerException.Message;
                    ex = ex.InnerException;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strerror, ex.StackTrace, DateTime.Now));
            }
        }

        /// <summary>
        /// Same as AddEmail, writing to tbSourceEvent.
        /// </summary>
        public void AddEvent(string InternetMessageId)
        {
            try
            {
                if (!string.IsNullOrEmpty(InternetMessageId))
                {
                    string strQuery = "INSERT INTO  tbSourceEvent " + " VALUES (@InternetMessageId)";
                    SQLiteCommand cmd = new SQLiteCommand(strQuery, m_Connection);
                    cmd.Parameters.AddWithValue("@InternetMessageId", InternetMessageId);
                    cmd.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                string strerror = ex.Message;
                while (ex.InnerException != null)
                {
                    strerror += ex.InnerException.Message;
                    ex = ex.InnerException;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strerror, ex.StackTrace, DateTime.Now));
            }
        }

        /// <summary>
        /// Returns true when at least one row in the table for strType holds exactly this id.
        /// strType must be "Email", "Contact", "Task" or "Event", compared case-sensitively. A null
        /// or empty id returns false without running a query, and any query error is logged and
        /// also gives false.
        /// </summary>
        public bool CheckIsExist(string strType, string InternetMessageId)
        {
            bool flag = false;
            try
            {
                if (!string.IsNullOrEmpty(InternetMessageId))
                {
                    string strTableName = string.Empty;
                    string strColumnName = string.Empty;

                    // Table and column names cannot be bound as parameters, so they are picked
                    // from this fixed set and spliced into the SQL text. An unrecognised strType
                    // leaves both names unset, the SQL then fails to parse, and the caught error
                    // yields false.
                    if (strType == "Email")
                    {
                        strTableName = "tbSourceEmail";
                        strColumnName = "Source Email Internet Message Id";
                    }

                    else if (strType == "Contact")
                    {
                        strTableName = "tbSourceContact";
                        strColumnName = "Source Contact Internet Message Id";
                    }

                    else if (strType == "Task")
                    {
                        strTableName = "tbSourceTask";
                        strColumnName = "Source Task Internet Message Id";
                    }

                    else if (strType == "Event")
                    {
                        strTableName = "tbSourceEvent";
                        strColumnName = "Source Event Internet Message Id";
                    }

                    // Example for "Task": select [Source Task Internet Message Id] from
                    // tbSourceTask where [Source Task Internet Message Id] == @InternetMessageId.
                    // The brackets are needed because the column name contains spaces, and == is
                    // SQLite's equality operator.
                    string strQuery = "select " + "[" + strColumnName + "]" + " from " + strTableName + " where " + "[" + strColumnName + "]" + " == " + "@InternetMessageId";
                    SQLiteCommand cmd = new SQLiteCommand(strQuery, m_Connection);
                    cmd.Parameters.AddWithValue("@InternetMessageId", InternetMessageId);
                    SQLiteDataReader dr = cmd.ExecuteReader();
                    // Any matching row sets the flag, so duplicate rows for one id still give
                    // true.
                    while (dr.Read())
                    {
                        flag = true;
                    }
                    dr.Close();
                }
            }
            catch (Exception ex)
            {
                string strerror = ex.Message;
                while (ex.InnerException != null)
                {
                    strerror += ex.InnerException.Message;
                    ex = ex.InnerException;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strerror, ex.StackTrace, DateTime.Now));
            }
            return flag;
        }
        #region Functionality
        //Call function to read db path
        private void GetDbPath()
        {
            try
            {
                // CPathHandle supplies the job's database folder, and the file name given to the
                // constructor is joined onto it.
                string strDbPath = CPathHandle.GetDbPath(m_strProjectId, m_strJobId);
                m_DbFilePath = Path.Combine(strDbPath, m_strFileName);
            }
            catch (Exception ex)
            {
                string strerror = ex.Message;
                while (ex.InnerException != null)
                {
                    strerror += ex.InnerException.Message;
                    ex = ex.InnerException;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strerror, ex.StackTrace, DateTime.Now));
            }

        }
        #endregion

        #region close db
        /// <summary>
        /// Closes the shared connection opened by the constructor; AddX or CheckIsExist calls made
        /// after this fail and are only logged.
        /// </summary>
        public void CloseDb()
        {
            try
            {
                m_Connection.Close();

            }
            catch (Exception ex)
            {
                string strerror = ex.Message;
                while (ex.InnerException != null)
                {
                    strerror += ex.InnerException.Message;
                    ex = ex.InnerException;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strerror, ex.StackTrace, DateTime.Now));
            }
        }
        #endregion
    }
}
