/*
 * Entry point that takes one comma-separated argument, checks it and runs one CMigration job.
 */
#region Imports

using System;

#endregion

namespace TorroZo
{
    internal class Program
    {
        #region Main
        private static void Main(string[] args)
        {
            string strProjectGuid = "";
            string strJobGuid = "";
            string strBackupLog = "";
            string strSessionId = "";
            try
            {
                // args[0] holds the project GUID, job GUID, session ID and backup-log flag, in
                // that order, e.g. "p,j,7,1". A missing argument throws, and the error is logged
                // with empty IDs.
                string strArguments = args[0];
                string[] strSplitInputs = strArguments.Split(',');
                if (ValidateInputs(strSplitInputs))
                {
                    strProjectGuid = strSplitInputs[0];
                    strJobGuid = strSplitInputs[1];
                    // Index 3 is the backup flag and index 2 the session ID. An input with fewer
                    // than four fields passes validation but throws here.
                    strBackupLog = strSplitInputs[3];
                    strSessionId = strSplitInputs[2];
                    CMigration migration = new CMigration();
                    migration.StartMigration(strProjectGuid, strJobGuid, strSessionId, strBackupLog);
                    // Exits with code 0 once StartMigration returns.
                    Environment.Exit(0);
                    Console.Read();
                }
            }
            catch (Exception ex)
            {
                string strException = ex.Message;
                Exception e = ex;
                while (ex.InnerException != null)
                {
                    strException += ex.InnerException.Message;
                    ex = ex.InnerException;
                    
                }
                strException = strException + "StackTrace" + e.StackTrace;
                CCommonClass.CLogger log = CCommonClass.CLogger.GetInstance();
                log.WriteErrorLog(strException, strProjectGuid, strJobGuid, strSessionId);
            }
        }

        /// <summary>
        /// To validate the inputs
        /// </summary>
        /// <param name="strSplitInputs"></param>
        /// <returns></returns>
        public static bool ValidateInputs(string[] strSplitInputs)
        {
            // Rejects the input if any field is empty, e.g. "p,,7,1". The number of fields is not
            // checked.
            foreach (string strInput in strSplitInputs)
            {
                if (strInput == "")
                    return false;
            }
            return true;
        }

        #endregion
    }
}
