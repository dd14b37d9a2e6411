/*
 * Takes one comma-separated argument holding a project id, a job id and a server value. It first
 * resumes any interrupted session, then reads the session id and the job's cloud service. Based on
 * that service, it starts one of two backend executables from the launcher's own folder and blocks
 * until the backend ends. An exit code of 1 makes UpdateSesssionAndFolderDetail record the session
 * as abnormally terminated, set the job to Stuck and flag the last run's folders. Each method
 * catches its own exceptions and logs them through CLogger with
 * whatever ids are known at that point.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using ReadWriteXml;
using PstToOffice365Implementation;
using TrackUnExpectedCondition;
using System.Diagnostics;
using CCommonClass;
 
namespace TrackerEXE
{
    internal class Program
    {
        private static void Main(string[] args)
        {
            // With no argument the launcher ends silently, without logging anything.
            if (args.Length == 0)
                return;

            string strProjectGuid = "", strJobGuid = "", strServer = "";

            string strSessionId = "";

            try
            {
                // Only args[0] is read, for example "P1,J1,S1" splits into three parts. Input with
                // fewer than three parts still passes validation, then throws when indexed below
                // and ends in the catch that logs it.
                string[] strSplitInputs = args[0].Split(',');

                // The three id strings are still empty here, so they only label a log entry
                // written inside ValidateInputs.
                bool Result = ValidateInputs(strSplitInputs,strProjectGuid,strJobGuid,strSessionId);

                if (Result)
                {
                    strProjectGuid = strSplitInputs[0];

                    strJobGuid = strSplitInputs[1];

                    strServer = strSplitInputs[2];

                    //this method resume last session if it is stoped unexpectedly
                    CLastExe LastExe = new CLastExe();
                    // Runs before the session id is fetched, so the lookup below comes after any
                    // resume handling.
                    LastExe.CheckLastSessionStatus(strSplitInputs[0], strSplitInputs[1]);

                    //getting destination path of this exe file
                    string exeDestinationPath = Path.GetDirectoryName(Application.ExecutablePath);

                    CReadWriteJobHistory CJobHistory = new CReadWriteJobHistory();

                    //getting session id
                    strSessionId = CJobHistory.GetSessionId(strSplitInputs[0], strSplitInputs[1]);

                    //launching the migration backend for the job's cloud service
                    if (strSessionId != "")
                    {
                        // Each GetJobCloudService call re-reads the project's job list, so this
                        // chain may read it up to four times. A null result, from an unknown job
                        // or a failed read, matches no branch and no backend starts.
                        if(GetJobCloudService(strProjectGuid, strJobGuid)=="PSTOST_To_OFFICE365")
                        {
                            // The backend is looked up next to this launcher and receives
                            // "project,job,session,server" as a single comma-joined argument.
                            Process proc = Process.Start(Path.Combine(exeDestinationPath, "OMigrationBackend.exe")
                            , strSplitInputs[0] + "," 
                            + strSplitInputs[1] + "," 
                            + strSessionId + "," 
                            + strSplitInputs[2]);

                            // WaitForExit without a timeout blocks until the backend ends, so
                            // HasExited is true below and the update always runs.
                            proc.WaitForExit();

                            //write on the file
                            if (proc.HasExited)
                            {
                                // The exit code and the exit time as text are handed on; only code
                                // 1 leads to any record being written.
                                UpdateSesssionAndFolderDetail(strSplitInputs[0], strSplitInputs[1]
                                    , strSessionId, proc.ExitCode, proc.ExitTime.ToString());
                            }
                        }
                        else if (GetJobCloudService(strProjectGuid, strJobGuid) == "MSGEML_To_OFFICE365" ||
                                 GetJobCloudService(strProjectGuid, strJobGuid) == "IMAP_TO_OFFICE365" ||
                                 GetJobCloudService(strProjectGuid, strJobGuid) == "IMAP_TO_IMAP")
                        {
                            Process proc = Process.Start(Path.Combine(exeDestinationPath, "MigrationBackend.exe")
                                , strSplitInputs[0] + "," 
                                + strSplitInputs[1] + "," 
                                + strSessionId + "," 
                                + strSplitInputs[2]);

                            proc.WaitForExit();

                            if (proc.HasExited)
                            {
                                UpdateSesssionAndFolderDetail(strSplitInputs[0], strSplitInputs[1]
                                    , strSessionId, proc.ExitCode, proc.ExitTime.ToString());
                            }
                        }

                        // Ends the process with code 1 after either branch, and also when no
                        // branch matched.
                        System.Environment.Exit(1);

                        System.Console.Read();
                    }
                }
                else
                {
                    // Reached when any comma-separated part is empty, for example "P1,,S1"; the
                    // ids logged here are still empty strings.
                    CLogger.GetInstance().WriteErrorLog("Intermediate Exe Should not Get Right Input", strProjectGuid, strJobGuid, strSessionId);
                }

            }
            catch (Exception ex)
            {
                // Joins the outer message and every inner message with no separator, so "A"
                // wrapping "B" is logged as "AB".
                string InnerMessages = ex.Message;

                while (ex.InnerException != null)
                {
                    InnerMessages += ex.InnerException.Message;

                    ex = ex.InnerException;
                }

                CLogger.GetInstance().WriteErrorLog(InnerMessages, strProjectGuid, strJobGuid, strSessionId);
            }
           
        }

        /// <summary>
        /// Returns false at the first empty part and true otherwise, including when the catch has
        /// logged an exception; the number of parts is not checked. The id parameters are used only
        /// for the log entry.
        /// </summary>
        public static bool ValidateInputs(string[] strSplitInputs, string strProjectGuid,
                string strJobGuid, string strSessionId)
        {
            try
            {
                foreach (string strValue in strSplitInputs)
                {
                    if (strValue == "")
                        return false;
                }
            }
            catch (Exception ex)
            {
                string InnerMessages = ex.Message;

                while (ex.InnerException != null)
                {
                    InnerMessages += ex.InnerException.Message;

                    ex = ex.InnerException;
                }

                CLogger.GetInstance().WriteErrorLog(InnerMessages, strProjectGuid, strJobGuid, strSessionId);
            }
            return true;
        }

        /// <summary>
        /// Does nothing unless exitCode is exactly 1, so a code of 0 or any other value leaves
        /// history, status and folders unchanged.
        /// </summary>
        public static void UpdateSesssionAndFolderDetail(string strProjectGuid, string strJobGuid,
                            string strSessionId, int exitCode, string strExitTime)
        {
            try
            {
                if (exitCode == 1)
                {
                    // write session detail
                    CReadWriteJobHistory cJobHistory = new CReadWriteJobHistory();

                    // Convert.ToInt32 requires a numeric session id; a non-numeric one throws
                    // here, and since the job status and folder updates come after, they are
                    // skipped and only the log entry is written.
                    cJobHistory.UpdateSessionDetail(new CMigrationSession
                    {
                        MigrationSessionId = strSessionId,
                        MigrationStatus = "Abnormally Terminated",
                        EndDateTime = strExitTime,
                        Remark = ""
                    }, strProjectGuid, strJobGuid, Convert.ToInt32(strSessionId));

                    //update job status
                    CReadWriteJobStatus CJobStatus = new CReadWriteJobStatus();
                    // Set only after the session record has been written, so a Stuck job here
                    // always follows a completed session update.
                    CJobStatus.WriteOrUpdateJobStatus(EnumJobState.Stuck, strProjectGuid, strJobGuid);

                    //write folder detail while crash
                    CReadWriteBackupSummary CBackupSummary = new CReadWriteBackupSummary();
                    // Marks the folders of the job's most recent run with this status text.
                    CBackupSummary.UpdateFolderStatusOfLastRun(strProjectGuid, strJobGuid,
                                        "Abnormally Stop while Processing");
                }
            }
            catch (Exception ex)
            {
                string InnerMessages = ex.Message;

                while (ex.InnerException != null)
                {
                    InnerMessages += ex.InnerException.Message;

                    ex = ex.InnerException;
                }

                CLogger.GetInstance().WriteErrorLog(InnerMessages, strProjectGuid, strJobGuid, strSessionId);
            }
        }
        /// <summary>
        /// Returns the CloudService of the first job whose JobGuid equals JobId exactly, using
        /// ordinal case-sensitive comparison. It returns null when no job matches or when the read
        /// throws, and in that case the exception is logged first.
        /// </summary>
        public static string GetJobCloudService(String projectId, string JobId)
        {
            try
            {
                CReadWriteProjectJobs obj_ProjectJobs = new CReadWriteProjectJobs();

            List<CJobDetail> obj_CJobDetails = obj_ProjectJobs.ReadProjectJob(projectId);

            foreach (var objJob in obj_CJobDetails)
            {
                if (objJob.JobGuid == JobId)
                    return objJob.CloudService;
            }
            }
            catch (Exception ex)
            {
                string Exceptionmessage = ex.Message;

                while (ex.InnerException != null)
                {
                    Exceptionmessage += ex.InnerException.Message;

                    ex = ex.InnerException;
                }

                CLogger.GetInstance().WriteErrorLog(Exceptionmessage, projectId, JobId, "");
            }
            return null;
        }

        /// <summary>
        /// Reads the job info JSON into cJobInfoDetail. It returns "PstToOffice365" only for source
        /// "Pst/Ost" with destination "Office365", an empty string for any other pair, and null
        /// after logging a failure.
        /// </summary>
        private static string GetServerName(string strProjectGuid, string strJobGuid, string strSessionId)
        {
            try
            {
                string strJobPath = CPathHandle.GetJobInfoPath(strProjectGuid, strJobGuid);

                CjobInfoWriter CJobInfoWriterObj = new CjobInfoWriter(null);

                CJobInfoDetail cJobInfoDetail = new CJobInfoDetail();

                CJobInfoWriterObj.ReadJobJson(ref cJobInfoDetail, strJobPath);

                string serverName = "";

                if (cJobInfoDetail != null)
                {
                    string source = cJobInfoDetail.SourceName;
                    string destination = cJobInfoDetail.DestinationName;

                    if (source == "Pst/Ost" && destination == "Office365")
                        serverName = "PstToOffice365";
                }

                return serverName;
            }
            catch (Exception ex)
            {
                string InnerMessages = ex.Message;

                Exception outerException = ex;

                while (ex.InnerException != null)
                {
                    InnerMessages += ex.InnerException.Message;

                    ex = ex.InnerException;
                }

                // This handler also adds the outer exception's stack trace after the literal
                // "StackTrace", with no separator before it.
                InnerMessages = InnerMessages + "StackTrace" + outerException.StackTrace;

                CLogger.GetInstance().WriteErrorLog(InnerMessages, strProjectGuid, strJobGuid, strSessionId);
            }
            return null;
        }
    }
}
