/*
 * A job's state (JobStatus.xml, written whole, so a reader in another process always gets a whole
 * state) and its session history (JobHistory.xml). The history's TotalMigration element holds the
 * current session id, which the job list and the summary stores below read. GetSessionId opens the
 * next session; the backend then marks it Running and closes it through WriteJobHistory and
 * UpdateSessionDetail, which store only the fields given.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using CCommonClass;

namespace ReadWriteXml
{
    public class CReadWriteJobStatus
    {
        /// <summary>
        /// A job with no state written yet, one that has never run, reads as WATING.
        /// </summary>
        public EnumJobState ReadJobStatus(string strProjectGuid, string strJobGuid)
        {
            return Enum.TryParse(CXmlFile.Load(CPathHandle.GetJobStatusPath(strProjectGuid, strJobGuid), ""), out EnumJobState state) ? state : EnumJobState.WATING;
        }

        public void WriteOrUpdateJobStatus(EnumJobState state, string strProjectGuid, string strJobGuid)
        {
            CXmlFile.Save(CPathHandle.GetJobStatusPath(strProjectGuid, strJobGuid), state.ToString());
        }
    }

    [XmlRoot("JobHistory")]
    public class CJobHistory
    {
        public string TotalMigration { get; set; } = "0";
        public List<CMigrationSession> Sessions { get; set; } = new List<CMigrationSession>();
    }

    public class CReadWriteJobHistory
    {
        /// <summary>
        /// The current session id of a job, null before its first session.
        /// </summary>
        internal static string CurrentSession(string strProjectGuid, string strJobGuid)
        {
            string s = CXmlFile.Load(CPathHandle.GetJobHistoryPath(strProjectGuid, strJobGuid), new CJobHistory()).TotalMigration;
            return s == "0" ? null : s;
        }

        /// <summary>
        /// Records a new session, numbered one above the current, with its start time; "" on failure.
        /// </summary>
        public string GetSessionId(string strProjectGuid, string strJobGuid)
        {
            string id = "";
            return CXmlFile.Update<CJobHistory>(CPathHandle.GetJobHistoryPath(strProjectGuid, strJobGuid), h =>
            {
                id = (Convert.ToInt32(h.TotalMigration) + 1).ToString();
                h.TotalMigration = id;
                h.Sessions.Add(new CMigrationSession { MigrationSessionId = id, StartDateTime = DateTime.Now.ToString() });
                return true;
            }) ? id : "";
        }

        public void WriteJobHistory(CMigrationSession session, string strProjectGuid, string strJobGuid, int sessionId)
        {
            UpdateSessionDetail(session, strProjectGuid, strJobGuid, sessionId);
        }

        /// <summary>
        /// Stores the non-empty fields of session in the entry of sessionId, adding it when missing.
        /// </summary>
        public void UpdateSessionDetail(CMigrationSession session, string strProjectGuid, string strJobGuid, int sessionId)
        {
            CXmlFile.Update<CJobHistory>(CPathHandle.GetJobHistoryPath(strProjectGuid, strJobGuid), h =>
            {
                string id = sessionId.ToString();
                var entry = h.Sessions.FirstOrDefault(s => s.MigrationSessionId == id);
                if (entry == null) h.Sessions.Add(entry = new CMigrationSession { MigrationSessionId = id });
                CXmlFile.Merge(entry, session);
                if (sessionId > Convert.ToInt32(h.TotalMigration)) h.TotalMigration = id;
                return true;
            });
        }

        /// <summary>
        /// Gives the current session status and an end time only while it is still Running;
        /// answers whether it did.
        /// </summary>
        public bool UpdateLastBackupSessionStatus(string strProjectGuid, string strJobGuid, string strStatus)
        {
            return CXmlFile.Update<CJobHistory>(CPathHandle.GetJobHistoryPath(strProjectGuid, strJobGuid), h =>
            {
                var entry = h.Sessions.FirstOrDefault(s => s.MigrationSessionId == h.TotalMigration);
                if (entry == null || entry.MigrationStatus != "Running") return false;
                entry.MigrationStatus = strStatus;
                entry.EndDateTime = DateTime.Now.ToString();
                return true;
            });
        }
    }
}
