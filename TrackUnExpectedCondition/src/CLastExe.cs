/*
 * Marks a job's last session, when it is still running, as abnormally ended by writing the job
 * history, a stopped job state and the migration summary in turn; any exception is logged, not
 * rethrown.
 */
using System;
using CCommonClass;
using ReadWriteXml;

namespace TrackUnExpectedCondition
{
    public class CLastExe
    {
      public void CheckLastSessionStatus(string strProjectId,string strJobId)
        {
            // The three writes run in order, so if one throws, the later ones are skipped.
            try
            {
                CReadWriteJobHistory wjHistery = new CReadWriteJobHistory();
                // Only a last session still Running ended abnormally; otherwise nothing is marked.
                if (!wjHistery.UpdateLastBackupSessionStatus(strProjectId, strJobId, "Abnormally Terminated")) return;

                CReadWriteJobStatus wStatus = new CReadWriteJobStatus();
                wStatus.WriteOrUpdateJobStatus(EnumJobState.eStop,strProjectId,strJobId);

                 CReadWriteMigrationSummary wSummary = new CReadWriteMigrationSummary();
                 wSummary.updateLastMigrationSummary(strProjectId, strJobId, "Abnormally stop while processing ");
            }
            catch (Exception x)
            {

                string strError = x.Message;
                // Keeps the outermost exception, because the loop below moves x down to the
                // innermost one.
                Exception innerEx = x;

                while (x.InnerException != null)
                {
                    strError = strError + x.InnerException.Message;
                    x = x.InnerException;
                }
                strError = strError + "StackTrace" + innerEx.StackTrace;

                // Logs the joined messages, the outer stack trace, the innermost stack trace and
                // the current time.
                CLogger.GetInstance().WriteErrorLog(String.Format(" {0} {1}  {2}", strError, x.StackTrace, DateTime.Now));
               
            }
        }
    }
}
