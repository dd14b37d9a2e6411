/*
 * Copies mail between IMAP servers: StartMigration runs up to two mailbox mappings at once, and
 * each mailbox runs up to two folders at once. For each folder, a reader task fetches source
 * messages into a BlockingCollection while a writer on the calling thread appends them to the
 * destination. Two timers poll the stored job status every two seconds, setting a shared pause
 * flag or cancelling a shared token, and every worker loop checks both before each unit of work.
 * Folder and message filters decide what is skipped, and a per-folder database of copied UIDs
 * drives incremental reruns. Progress, counts and errors go to a shared summary writer, and failed
 * connections pass through retry helpers that wait for the network.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Aspose.Email;
using CLoud_Interfaces;
using ImapHandler;
using Newtonsoft.Json.Linq;
using ReadWriteXml;

namespace ImapToImapImplementation
{
    /// <summary>
    /// One instance holds the job identifiers plus the pause and cancel state for a run, and every
    /// task started by StartMigration reads those same fields.
    /// </summary>
    public class CImapToImapMigrationClass
    {
        #region Member Variables
        /// <summary>
        /// Source-to-destination pairs, which StartMigration walks in list order, starting each
        /// admitted one as its own task.
        /// </summary>
        private List<IMapping> m_MappingList;
        /// <summary>
        /// Supplies the deleted-folder, empty-folder, date, incremental and hierarchy options that
        /// the folder filter, the reader, the writer and folder creation consult.
        /// </summary>
        private ISourceFilter m_ImapO365filter;
        #endregion

        #region Public Variables

        /// <summary>
        /// Set and cleared only by Tracker on a timer thread and read by every worker through
        /// JobPaused; volatile so workers see the change without locking.
        /// </summary>
        private volatile bool m_bIsPaused = false;
        /// <summary>
        /// Cancelled only by KillJob; the mailbox, folder, reader and writer loops check it before
        /// each unit of work and stop early once it is set.
        /// </summary>
        private volatile CancellationTokenSource m_cancellationTokenSource = new CancellationTokenSource();
        /// <summary>
        /// Drives Tracker every two seconds once StartMigration has created it; held in a field so
        /// the timer stays referenced for the whole run.
        /// </summary>
        private System.Threading.Timer m_timerToTrackPauseAndResume = null;
        /// <summary>
        /// Drives KillJob every two seconds once StartMigration has created it.
        /// </summary>
        private System.Threading.Timer m_timerToKillProcess = null;

        /// <summary>
        /// Identify the job status, summary and log files for this run; set once in the constructor
        /// and read from timer threads as well as workers.
        /// </summary>
        private volatile string m_strProjectId = string.Empty;
        private volatile string m_strJobId = string.Empty;
        private volatile string m_strSessionId = string.Empty;

        /// <summary>
        /// Admits mailboxes through AddMembers and reports trial mode through CheckForDemo.
        /// </summary>
        private volatile CCommonClass.ILicenseValidator m_licenseValidator = null;

        /// <summary>
        /// Lock taken whenever iFilteredCount is raised, because the reader task and the writer
        /// thread of one folder both increment that same counter.
        /// </summary>
        private object m_filterInc = new object();

        #endregion



        #region Member Method
        /// <summary>
        /// Only stores its arguments; no connection, timer or file work starts until StartMigration
        /// is called.
        /// </summary>
        public CImapToImapMigrationClass(List<IMapping> mappingList, ISourceFilter ImapO365filter, string strProjectId, string strJobId, string strSessionId, CCommonClass.ILicenseValidator licenseValidator)
        {
            m_MappingList = mappingList;
            m_ImapO365filter = ImapO365filter;
            m_strProjectId = strProjectId;
            m_strJobId = strJobId;
            m_strSessionId = strSessionId;

            m_licenseValidator = licenseValidator;
        }

        /// <summary>
        /// Runs the whole job on the calling thread and returns only after every started mailbox
        /// task has ended.
        /// </summary>
        public void StartMigration(ref string strErrorMessage)
        {
            try
            {
                // Both timers fire at once and then every 2000 ms on thread-pool threads, so the
                // pause flag and the cancellation token can change at any point after these calls.
                CreateTimer();
                CreateTimerTOKillProcess();

                // Loads the Aspose.Email license before any mailbox starts.
                ValidateLicense();

                List<Task> MigrationTask = new List<Task>();

                // An empty mapping list skips everything, including the final Completed summary
                // update.
                if (m_MappingList.Count > 0)
                {
                    int iparallelThread = 0;
                    int iparallelCaseMax = 0;

                    // One mapping gets a single slot and any larger list gets two, so at most two
                    // mailboxes migrate at once while the walk waits at WaitOne for the rest.
                    if (m_MappingList.Count == 1)
                    {
                        iparallelThread = 1;
                        iparallelCaseMax = 1;
                    }
                    else
                    {
                        iparallelThread = 2;
                        iparallelCaseMax = 2;
                    }

                    // The initial count is the number of mailboxes allowed to run together; each
                    // task releases its slot in finally, so the slot comes back even when the
                    // mailbox throws.
                    Semaphore SemaphoreForImapControl = new Semaphore(iparallelThread, iparallelCaseMax);

                    // One summary writer is shared by every mailbox task and every folder task of
                    // this run.
                    CImapToImapReadWriteMigrationDetail migrationDetailObj = new CImapToImapReadWriteMigrationDetail(m_strProjectId, m_strJobId, m_strSessionId);


                    foreach (IMapping mailbox in m_MappingList)
                    {
                        try
                        {
                            // Checked before each mapping, so a kill request stops new mailboxes
                            // from starting while those already running follow their own
                            // cancellation path.
                            if (!m_cancellationTokenSource.IsCancellationRequested)
                            {
                                string strErroCpMsg = string.Empty;

                                // The source name is the unit the license validator counts.
                                List<string> lstemailid = new List<string>() { mailbox.GetSourceObject().GetName() };
                                // The summary row is written before licensing, so a refused
                                // mailbox still appears and is then marked Failed below.
                                migrationDetailObj.WriteMigrationSummary(mailbox);

                                // AddMembers decides whether this mailbox may run; when it
                                // refuses, its message goes into the summary and no task is
                                // started.
                                if (m_licenseValidator.AddMembers(lstemailid, ref strErroCpMsg))
                                {


                                    // The log file name joins the source name and the destination
                                    // email, each with its last dot suffix removed by
                                    // GetFileNameWithoutExtension; for example, source 'a.b' and
                                    // destination 'c.d' give 'a_c.txt'.
                                    string migrationLogFileName = Path.GetFileNameWithoutExtension(mailbox.GetSourceObject().GetName()) + "_" + Path.GetFileNameWithoutExtension(mailbox.GetDestinationObject().GetUserEmailId()) + ".txt";
                                    CCommonClass.CMigrationLogs cMigrationLogs = new CCommonClass.CMigrationLogs(m_strProjectId, m_strJobId, m_strSessionId, migrationLogFileName);

                                    // Blocks the walking thread until a slot frees, so later
                                    // mappings are not even licensed or logged until an earlier
                                    // mailbox ends.
                                    SemaphoreForImapControl.WaitOne();

                                    // mailbox is a per-iteration foreach variable and
                                    // cMigrationLogs is declared inside the loop body, so each
                                    // task captures its own mapping and log.
                                    MigrationTask.Add(Task.Run(() =>
                                    {
                                        try
                                        {
                                            MigrateImapMailbox(mailbox, migrationDetailObj, cMigrationLogs);
                                        }
                                        catch (Exception ex)
                                        {
                                            cMigrationLogs.WriteMigrationLogs("Error occurred in catch thread while migrating mailbox.\r\n" + ex.ToString());
                                        }
                                        finally
                                        {
                                            SemaphoreForImapControl.Release();
                                        }
                                    }
                                  ));
                                }
                                else
                                {
                                    // A refused mailbox is closed with status Failed and the
                                    // validator's message; no log file or task is created for it.
                                    migrationDetailObj.updateMigrationSummary(mailbox.GetSourceObject().GetName(), strErroCpMsg, "Running", "Failed", DateTime.Now.ToString());
                                }
                            }
                            else
                            {
                                // Once cancelled, the remaining mappings are not summarised at
                                // all.
                                break;
                            }
                        }
                        catch (Exception ex)
                        {
                            string strError2 = ex.Message;
                        }

                    }

                    // Waits for every started mailbox; each task catches its own exceptions, so
                    // the wait does not rethrow them.
                    Task taskk = Task.WhenAll(MigrationTask);
                    taskk.Wait();

                    // Unlike the per-mailbox updates, this call carries no source name or error,
                    // and it also runs after the walk was stopped by cancellation.
                    migrationDetailObj.updateMigrationSummary(string.Empty, string.Empty, "Completed", string.Empty, string.Empty);
                }
            }
            catch (Exception ex)
            {
                string strError = ex.Message;
            }
            finally
            {
                // The job is over: nothing is left to pause or abort, and the polls must not write
                // its state again.
                m_timerToTrackPauseAndResume?.Dispose();
                m_timerToKillProcess?.Dispose();
            }
        }

        /// <summary>
        /// migrate single imap to imap mailbox
        /// </summary>
        private void MigrateImapMailbox(IMapping mailbox, CImapToImapReadWriteMigrationDetail migrationDetailObj, CCommonClass.CMigrationLogs cMigrationLogs)
        {
            // Mailbox-level connections, disconnected in finally whichever path is taken; folder
            // tasks open their own clients.
            Chilkat.Imap ImapClientObj_src = null;
            Chilkat.Imap ImapClientObj_des = null;
            try
            {
                string strErrorMessage = string.Empty;
                ISourceObject sourceObjt = mailbox.GetSourceObject();
                IDestinationObject DestinationObjet = mailbox.GetDestinationObject();


                // Ports go through Convert.ToInt32, so a non-numeric port throws here and the
                // mailbox ends in the outer catch with only a log entry.
                CImapCredtional srcObj = new CImapCredtional()
                {
                    HostName = sourceObjt.GetSourceCredtional().GetHostName(),
                    Port = Convert.ToInt32(sourceObjt.GetSourceCredtional().GetPort()),
                    UserName = sourceObjt.GetSourceCredtional().GetUserEmail(),
                    Password = sourceObjt.GetSourceCredtional().GetPassword()
                };
                CImapCredtional destObj = new CImapCredtional()
                {
                    HostName = DestinationObjet.GetDestinationCredtional().GetHostName(),
                    Port = Convert.ToInt32(DestinationObjet.GetDestinationCredtional().GetPort()),
                    UserName = DestinationObjet.GetDestinationCredtional().GetUserEmail(),
                    Password = DestinationObjet.GetDestinationCredtional().GetPassword()
                };



                // Both logins are tried before any folder work; if the source or destination
                // cannot connect, the mailbox is marked Failed with the connection error and no
                // folder row is written.
                ImapClientObj_src = checkImapConnection(ImapClientObj_src, srcObj, ref strErrorMessage);

                if (ImapClientObj_src != null)
                {

                    ImapClientObj_des = checkImapConnection(ImapClientObj_des, destObj, ref strErrorMessage);

                    if (ImapClientObj_des != null)
                    {


                        // An empty folder list still marks the mailbox Completed, through the else
                        // branch below.
                        List<IFolderInfo> lstSourceFolderInf = sourceObjt.GetFolderInfo();
                        string strDestinationMailbox = DestinationObjet.GetUserEmailId();

                        if (lstSourceFolderInf.Count > 0)
                        {
                            int iparallelThread = 0;
                            int iparallelCaseMax = 0;

                            // One folder gets one slot and more folders get two concurrent slots;
                            // the maximum count is simply set to the folder count.
                            if (lstSourceFolderInf.Count == 1)
                            {
                                iparallelThread = 1;
                                iparallelCaseMax = 1;
                            }
                            else
                            {
                                iparallelThread = 2;
                                iparallelCaseMax = lstSourceFolderInf.Count;
                            }


                            List<Task> Tasklist = new List<Task>();



                            // Limits how many folders of this mailbox copy at once; with two
                            // mailboxes running, up to four folder transfers can be active, each
                            // holding its own source and destination connections.
                            Semaphore SemaphoreForImapfolderControl = new Semaphore(iparallelThread, iparallelCaseMax);


                            // '/' is the fallback separator if listing on the destination fails;
                            // separator and quota root are read once per mailbox and passed to
                            // every folder creation.
                            string strSeparator = "/";
                            string strQuotaRoot = string.Empty;
                            GetSeparatorandQuota(ImapClientObj_des, ref strSeparator, ref strQuotaRoot);


                            foreach (IFolderInfo item in lstSourceFolderInf)
                            {
                                try
                                {

                                    // Reset per folder, so the mailbox's closing summary carries
                                    // only the last folder's creation error, if any.
                                    strErrorMessage = string.Empty;
                                    if (!m_cancellationTokenSource.IsCancellationRequested)
                                    {

                                        // A permanent and a temporary detail row are written for
                                        // every folder, including those later skipped or failed,
                                        // and each outcome path below removes the temporary one.
                                        migrationDetailObj.WriteMigrationSummaryDetail(item, mailbox);
                                        migrationDetailObj.WriteTempMigrationSummaryDetail(item, mailbox);


                                        // Name of the detail file that the summary updates for
                                        // this pair refer to; MigrateFoldersMessages and
                                        // WriteImapMessages build the same name from the same
                                        // parts.
                                        string migotherinfoname = Path.GetFileNameWithoutExtension(mailbox.GetSourceObject().GetName()) + "_" + mailbox.GetDestinationObject().GetUserEmailId() + ".xml";
                                        string strDestinationFolderId = string.Empty;
                                        string strDestinationfolderName = string.Empty;
                                        string strStatus = string.Empty;

                                        cMigrationLogs.WriteMigrationLogs("Going for folder:" + item.getFolderPath());

                                        // True means the folder passed the deleted and empty
                                        // filters and should be copied; false comes back with a
                                        // reason in strStatus.
                                        bool IsFilterExceed = CheckFolderFilters(srcObj, item, cMigrationLogs, ref strStatus);


                                        if (IsFilterExceed)
                                        {
                                            // Makes sure every level of the mapped path exists on
                                            // the destination, and returns the server-side path
                                            // and a backslash display name through the ref
                                            // arguments.
                                            bool IsFolderCreated = CheckFolderElseCreate(destObj, item.getFolderPath(), ref strDestinationFolderId, ref strDestinationfolderName, strSeparator, strQuotaRoot, ref strErrorMessage);


                                            if (IsFolderCreated)
                                            {
                                                // Blocks here while the job is paused, before a slot
                                                // is taken, so a paused job starts no new folder.
                                                JobPaused(item.getFolderId(), strErrorMessage, mailbox.GetSourceObject().GetName(), migrationDetailObj);

                                                // Re-checked after the pause wait because a kill
                                                // request can arrive during it.
                                                if (!m_cancellationTokenSource.IsCancellationRequested)
                                                {

                                                    // Taken before Task.Run and released in the task's
                                                    // finally, so the folder walk waits whenever all
                                                    // slots are busy.
                                                    SemaphoreForImapfolderControl.WaitOne();

                                                    try
                                                    {
                                                        // item is a per-iteration foreach variable and the
                                                        // destination id and name are declared inside the
                                                        // loop body, so each task sees its own folder and
                                                        // target.
                                                        Tasklist.Add(Task.Run(() =>
                                                        {
                                                            try
                                                            {
                                                                MigrateFoldersMessages(item, sourceObjt.GetName(), srcObj, strDestinationMailbox, strDestinationFolderId, destObj, migrationDetailObj, strDestinationfolderName, cMigrationLogs);
                                                            }
                                                            catch (Exception ex)
                                                            {
                                                                string strErrormesssageHere = ex.Message;
                                                                cMigrationLogs.WriteMigrationLogs("Error occurred in catch thread for MigrateFoldersMessagesMTHD.\r\n" + ex.ToString());
                                                            }
                                                            finally
                                                            {
                                                                SemaphoreForImapfolderControl.Release();
                                                            }
                                                        }
                                                   ));
                                                    }
                                                    catch (Exception ex)
                                                    {
                                                        string strErrormesssageHere = ex.Message;
                                                        cMigrationLogs.WriteMigrationLogs("Error occurred in catchd thread for MigrateFoldersMessagesMTHD.\r\n" + ex.ToString());
                                                    }
                                                }
                                                else
                                                {
                                                    // On cancellation the current folder is marked
                                                    // cancelled and the walk stops, but folder tasks
                                                    // already running are still awaited below.
                                                    migrationDetailObj.UpdateMigrationSummaryDetail(strErrorMessage, "Cancelled by User.", migotherinfoname, 0, item, strDestinationfolderName, 0, null);
                                                    migrationDetailObj.RemoveTempMigrationSummaryDetail(item.getFolderId());
                                                    break;
                                                }
                                            }
                                            else
                                            {
                                                cMigrationLogs.WriteMigrationLogs("Error In Folder Creation or findings" + item.getFolderPath() + "Error:" + strErrorMessage);


                                                // A folder whose destination path could not be made
                                                // is marked Failed with the creation error, and the
                                                // walk moves on to the next folder.
                                                migrationDetailObj.UpdateMigrationSummaryDetail(strErrorMessage, "Failed", migotherinfoname, 0, item, null, 0, null);
                                                migrationDetailObj.RemoveTempMigrationSummaryDetail(item.getFolderId());

                                            }

                                        }
                                        else
                                        {
                                            cMigrationLogs.WriteMigrationLogs("Skip by Folder Filter" + item.getFolderPath());


                                            // A filtered folder counts as Success, with the
                                            // filter's reason as its message.
                                            migrationDetailObj.UpdateMigrationSummaryDetail(strStatus, "Success", migotherinfoname, 0, item, null, 0, null);
                                            migrationDetailObj.RemoveTempMigrationSummaryDetail(item.getFolderId());
                                        }
                                    }
                                    else
                                    {
                                        break;
                                    }
                                }
                                catch (Exception ex)
                                {
                                    string strError = ex.Message;
                                }



                            }

                            // Waits for every folder task before the mailbox is closed, so the
                            // Completed update and the disconnects in finally come after all
                            // folders are done.
                            Task MigrationTask = Task.WhenAll(Tasklist);
                            MigrationTask.Wait();

                            // Completed is written even when individual folders failed; per-folder
                            // outcomes are kept in the detail rows.
                            migrationDetailObj.updateMigrationSummary(mailbox.GetSourceObject().GetName(), strErrorMessage, "Running", "Completed", DateTime.Now.ToString());
                        }
                        else
                            migrationDetailObj.updateMigrationSummary(mailbox.GetSourceObject().GetName(), strErrorMessage, "Running", "Completed", DateTime.Now.ToString());
                    }
                    else
                    {
                        migrationDetailObj.updateMigrationSummary(mailbox.GetSourceObject().GetName(), strErrorMessage, "Running", "Failed", DateTime.Now.ToString());
                    }
                }
                else
                {
                    migrationDetailObj.updateMigrationSummary(mailbox.GetSourceObject().GetName(), strErrorMessage, "Running", "Failed", DateTime.Now.ToString());
                }
            }
            catch (Exception ex)
            {
                string strError1 = ex.Message;
                cMigrationLogs.WriteMigrationLogs("Error occurred in catch .\r\n" + ex.ToString());
            }
            finally
            {
                // Runs after all folder tasks have been awaited, and those tasks use separate
                // clients, so closing these connections does not affect them.
                if (ImapClientObj_src != null)
                {
                    ImapClientObj_src.Disconnect();
                }

                if (ImapClientObj_des != null)
                {
                    ImapClientObj_des.Disconnect();
                }
            }
        }


        /// <summary>
        /// Reads the destination's hierarchy separator and quota root into the ref arguments; on
        /// any failure the caller's values stay, and both feed CheckFolderElseCreate for every
        /// folder of the mailbox.
        /// </summary>
        private void GetSeparatorandQuota(Chilkat.Imap imapChlktClientDes, ref string strSeparator, ref string strQuotaRoot)
        {
            try
            {
                // The separator is read only after a listing has returned, so the caller's '/'
                // survives when listing fails.
                Chilkat.Mailboxes mailboxes = imapChlktClientDes.ListMailboxes("", "*");

                if (mailboxes != null)
                {
                    strSeparator = imapChlktClientDes.SeparatorChar;
                }

                bool hasQuota = false;
                string strQuotaData = string.Empty;
                string strcapability = string.Empty;

                // The quota root is kept only if the capability list reports QUOTA; otherwise it
                // is cleared below even when a root was parsed.
                strcapability = imapChlktClientDes.Capability();
                if (imapChlktClientDes.HasCapability("QUOTA", strcapability))
                {
                    hasQuota = true;
                }
                // The Inbox quota root comes back as JSON and its QUOTAROOT.root value is taken. A
                // missing root sets null, which CheckFolderElseCreate treats like empty. A missing
                // QUOTAROOT node throws and is caught, leaving the value unchanged.
                strQuotaData = imapChlktClientDes.GetQuotaRoot("Inbox");
                if (!string.IsNullOrEmpty(strQuotaData))
                {
                    try
                    {
                        JObject jObject = JObject.Parse(strQuotaData);
                        if (jObject != null)
                        {
                            strQuotaRoot = jObject["QUOTAROOT"]["root"]?.ToString();
                        }
                    }
                    catch (Exception ex)
                    {
                        string strErrrrorMsg = ex.Message;
                    }
                }

                // Example: a server that returns a root but does not list QUOTA ends with an empty
                // root, so no 'Inbox' prefix is added when folders are created.
                if (!hasQuota)
                {
                    strQuotaRoot = string.Empty;
                }
            }
            catch (Exception ex)
            {

                string strErrorMsg = ex.Message;
            }
        }

        /// <summary>
        /// Decides whether a source folder should be copied, returning true to copy or false with a
        /// reason in strStatus. An error or a failed connection leaves the result true, so when in
        /// doubt the folder is copied.
        /// </summary>
        private bool CheckFolderFilters(CImapCredtional imapCredtional, IFolderInfo item, CCommonClass.CMigrationLogs cMigrationLogs, ref string strStatus)
        {
            bool IsFilterPass = true;
            Chilkat.Imap imapChlktClient = null;

            try
            {


                if (m_ImapO365filter.GetDeletedFolder())
                {
                    List<string> lstcheckdelreything = new List<string>();
                    // Source paths separate levels with a backslash, and only the top level is
                    // compared, case-insensitively. For example, 'Trash\Old' is excluded but
                    // 'Inbox\Trash' is not.
                    lstcheckdelreything = item.getFolderPath().Split(new char[] { '\\' }).ToList();

                    if ((lstcheckdelreything[0].ToLower() == "deleted items") || (lstcheckdelreything[0].ToLower() == "bin") || (lstcheckdelreything[0].ToLower() == "trash"))
                    {
                        IsFilterPass = false;
                        strStatus = "Exclude Deleted folder.";

                        return IsFilterPass;
                    }
                }


                if (m_ImapO365filter.GetEmptyFolder())
                {
                    string strErrorMessage = string.Empty;
                    // The empty check opens its own source connection, closed in finally, separate
                    // from the mailbox-level one.
                    imapChlktClient = checkImapConnection(imapChlktClient, imapCredtional, ref strErrorMessage);
                    if (imapChlktClient != null)
                    {
                        try
                        {
                            // If the folder cannot be selected, it is still passed as copyable and
                            // the failure is only logged.
                            if (!setImapFolder(imapChlktClient, item.getFolderId(), ref strErrorMessage))
                            {
                                cMigrationLogs.WriteMigrationLogs("(ChckFolFilsMthd)Error occurred in setImapFolderMthd.\r\n" + strErrorMessage);
                                return IsFilterPass;
                            }
                            else
                            {
                                // A UID search for every message; a count of zero excludes the
                                // folder as empty, while a null result throws on Count and the
                                // folder passes.
                                Chilkat.MessageSet messageSetObj = imapChlktClient.Search("ALL", true);

                                int icount = messageSetObj.Count;

                                if (icount == 0)
                                {
                                    IsFilterPass = false;
                                    strStatus = "Exclude Empty folder.";
                                    return IsFilterPass;
                                }
                                else
                                {
                                    return IsFilterPass;
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            string strError = ex.Message;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                string strError = ex.Message;
            }
            finally
            {
                if (imapChlktClient != null)
                {
                    imapChlktClient.Disconnect();
                }
            }
            // Reached when neither filter is enabled, or a check could not complete.
            return IsFilterPass;
        }

        /// <summary>
        /// migrates folder messages imap to imap
        /// </summary>
        /// <param name="item"></param>
        /// <param name="strSourceImapUser"></param>
        /// <param name="imapCredtionalSrc"></param>
        /// <param name="strDestinationMailbox"></param>
        /// <param name="strDestinationFolderId"></param>
        /// <param name="imapCredtionalDes"></param>
        /// <param name="migrationDetailObj"></param>
        /// <param name="strDestinationfolderName"></param>
        /// <param name="cMigrationLogs"></param>
        private void MigrateFoldersMessages(IFolderInfo item, string strSourceImapUser, CImapCredtional imapCredtionalSrc, string strDestinationMailbox, string strDestinationFolderId, CImapCredtional imapCredtionalDes, CImapToImapReadWriteMigrationDetail migrationDetailObj, string strDestinationfolderName, CCommonClass.CMigrationLogs cMigrationLogs)
        {
            // This source client is handed to the reader task; the calling thread does not use it
            // while the reader runs, because its own writing goes through a separate destination
            // client.
            Chilkat.Imap imapChlktClientsrc = null;
            Chilkat.Imap imapChlktClientdes = null;
            try
            {

                // Counters passed by ref to both the reader and the writer. The filtered count
                // includes date and incremental skips; the processed count holds only successful
                // appends.
                int iFilteredCount = 0;
                int iProcessedCount = 0;
                bool IsAlreadyMigrated = false;
                // Opens the UID database for this source user, destination and folder path.
                // IsAlreadyMigrated reports what OpenDb returned, which turns on incremental
                // skipping in the reader.
                CReadWriteMigCentralDb ReadWriteMigDbObj = CreateDbPath(strSourceImapUser, strDestinationMailbox, item.getFolderPath(), CCommonClass.CModules.IMAP_TO_Imap, ref IsAlreadyMigrated);

                string orightmigrationotherInfoFile = Path.GetFileNameWithoutExtension(strSourceImapUser) + "_" + strDestinationMailbox + ".xml";

                string strErrorMessage = string.Empty;

                imapChlktClientsrc = checkImapConnection(imapChlktClientsrc, imapCredtionalSrc, ref strErrorMessage);

                if (imapChlktClientsrc != null)
                {
                    try
                    {
                        int itotalCount = 0;
                        // A folder that cannot be selected is marked Failed with the client's last
                        // error, and no messages are read.
                        if (setImapFolder(imapChlktClientsrc, item.getFolderId(), ref strErrorMessage))
                        {
                            bool IsChecking = false;

                            int iCyclicCount = 0;

                            // Retries a search that returns null, waiting on checkNetwork each
                            // time. After four null results the folder is closed with the last
                            // error; itotalCount is still zero then, so GetFolderStatus yields
                            // Success unless the job was cancelled.
                            do
                            {
                                Chilkat.MessageSet messageSetObj = imapChlktClientsrc.Search("ALL", true);

                                if (messageSetObj != null)
                                {
                                    IsChecking = true;

                                    if (messageSetObj.Count > 0)
                                    {

                                        // The UID set is taken once, so messages arriving in the
                                        // folder later are not copied in this run.
                                        itotalCount = messageSetObj.Count;


                                        // Producer-consumer hand-off: the reader task adds fetched
                                        // mails and the writer below takes them in order, so
                                        // fetching and appending overlap.
                                        BlockingCollection<CImapMail> m_MapiMessageList = new BlockingCollection<CImapMail>();
                                        // Set by the reader when the trial cap stops it and read
                                        // in the writer's finally; when the writer drains the
                                        // collection normally, the reader's CompleteAdding has
                                        // already run, so the flag is final by then.
                                        bool IsLicenseLimitExceed = false;
                                        // for source read into list from mails

                                        cMigrationLogs.WriteMigrationLogs("Gouing for Read");
                                        // Both rows move to Running with the folder total before
                                        // any message is copied.
                                        migrationDetailObj.UpdateMigrationSummaryDetail(null, "Running", orightmigrationotherInfoFile, 0, item, strDestinationfolderName, 0, itotalCount.ToString());
                                        migrationDetailObj.UpdateTempMigrationSummaryDetail(null, "Running", "0", item.getFolderId(), strDestinationfolderName, "0", itotalCount.ToString());

                                        // The reader task is not awaited; the writer's enumeration
                                        // ends when the reader calls CompleteAdding, which its
                                        // finally does even after an exception.
                                        Task.Run(() =>
                                        {
                                            try
                                            {
                                                ReadImapMessages(m_MapiMessageList, imapChlktClientsrc, messageSetObj, imapCredtionalSrc, cMigrationLogs, migrationDetailObj, strDestinationfolderName, item.getFolderId(), strSourceImapUser, ref IsLicenseLimitExceed, ReadWriteMigDbObj, IsAlreadyMigrated, ref iFilteredCount, ref iProcessedCount);
                                            }
                                            catch (Exception ex)
                                            {
                                                cMigrationLogs.WriteMigrationLogs("Error occurred in catch thread while calling readMessageMthd.\r\n" + ex.ToString());
                                            }
                                            finally
                                            {
                                                m_MapiMessageList.CompleteAdding();
                                            }
                                        }
                                        );
                                        // for destination write into imap from list 
                                        cMigrationLogs.WriteMigrationLogs("Gouing for Write");
                                        // Runs on this thread and returns once the collection is
                                        // completed and drained, or when cancellation stops the
                                        // loop.
                                        WriteImapMessages(m_MapiMessageList, imapCredtionalDes, strDestinationFolderId, strSourceImapUser, strDestinationMailbox, migrationDetailObj, strDestinationfolderName, item, itotalCount, cMigrationLogs, ref IsLicenseLimitExceed, ReadWriteMigDbObj, ref iFilteredCount, ref iProcessedCount);
                                    }
                                    else
                                    {
                                        // itotalCount is still 0 here, so an empty folder reports
                                        // Success unless the job was cancelled.
                                        string Status = GetFolderStatus(itotalCount, 0, 0, m_cancellationTokenSource);

                                        migrationDetailObj.UpdateMigrationSummaryDetail(null, Status, orightmigrationotherInfoFile, 0, item, strDestinationfolderName, 0, itotalCount.ToString());


                                    }

                                }
                                else
                                {
                                    checkNetwork();
                                    if (iCyclicCount > 2)
                                    {
                                        string Status = GetFolderStatus(itotalCount, 0, 0, m_cancellationTokenSource);

                                        migrationDetailObj.UpdateMigrationSummaryDetail(imapChlktClientsrc.LastErrorText, Status, orightmigrationotherInfoFile, 0, item, strDestinationfolderName, 0, itotalCount.ToString());
                                        break;
                                    }
                                    else
                                    {
                                        iCyclicCount++;
                                    }
                                }

                            } while (!IsChecking);


                        }
                        else
                        {


                            string Status = "Failed";

                            migrationDetailObj.UpdateMigrationSummaryDetail(imapChlktClientsrc.LastErrorText, Status, orightmigrationotherInfoFile, 0, item, strDestinationfolderName, 0, itotalCount.ToString());
                        }
                    }
                    catch (Exception ex)
                    {

                        cMigrationLogs.WriteMigrationLogs("Error occurred in child catch.\r\n" + ex.ToString());
                    }
                }
                else
                {
                    // If the source connection fails, both the temporary and the permanent rows
                    // are marked Failed with the connection error.
                    migrationDetailObj.UpdateTempMigrationSummaryDetail(strErrorMessage, "Failed", "0", item.getFolderId(), strDestinationMailbox, "0", null);
                    migrationDetailObj.UpdateMigrationSummaryDetail(strErrorMessage, "Failed", orightmigrationotherInfoFile, 0, item, strDestinationMailbox, 0, null);
                }
            }
            catch (Exception ex)
            {
                string strError = ex.Message;
                cMigrationLogs.WriteMigrationLogs("Error occurred in catch .\r\n" + ex.ToString());
            }
            finally
            {
                if (imapChlktClientsrc != null)
                {
                    imapChlktClientsrc.Disconnect();
                }

                if (imapChlktClientdes != null)
                {
                    imapChlktClientdes.Disconnect();
                }

                // Always drops the folder's temporary row, whatever path ended the copy.
                migrationDetailObj.RemoveTempMigrationSummaryDetail(item.getFolderId());
            }
        }


        /// <summary>
        /// Maps counts to a status, tested in order: cancellation, all items accounted for, nothing
        /// done, nothing processed, then a shortfall. For 10 items: 7 processed plus 3 filtered
        /// gives Success; none gives Failed; 0 processed with 4 filtered gives Success via the
        /// third test; 5 processed with 2 filtered gives Partially Success. When processed plus
        /// filtered exceeds the total, no test matches and an empty string returns.
        /// </summary>
        private string GetFolderStatus(int itotalCount, int iProcessedCount, int iFilteredCount, CancellationTokenSource m_cancellationTokenSource)
        {
            string status = string.Empty;
            try
            {
                if (m_cancellationTokenSource.IsCancellationRequested)
                {
                    status = "Cancelled by User.";
                    return status;
                }
                else
                {

                    if ((iProcessedCount + iFilteredCount) == itotalCount)
                    {
                        status = "Success";
                        return status;
                    }
                    else if ((iProcessedCount + iFilteredCount) == 0 && itotalCount > 0)
                    {
                        status = "Failed";
                        return status;
                    }
                    else if (iProcessedCount == 0 || itotalCount == 0)
                    {
                        status = "Success";
                        return status;
                    }
                    else if ((iProcessedCount + iFilteredCount) < itotalCount)
                    {
                        status = "Partially Success";
                        return status;
                    }
                }
            }
            catch (Exception ex)
            {
                string strErrorMessage = ex.Message;
            }

            return status;
        }

        /// <summary>
        /// write messages in imap
        /// </summary>
        /// <param name="m_EmailMessageList"></param>
        /// <param name="destcredtInfoObj"></param>
        /// <param name="strDestinationFolderId"></param>
        /// <param name="strSourceImapUser"></param>
        /// <param name="strDestinationMailbox"></param>
        /// <param name="migrationDetailObj"></param>
        /// <param name="strDestinationfolderName"></param>
        /// <param name="item"></param>
        /// <param name="itotalCount"></param>
        /// <param name="cMigrationLogs"></param>
        /// <param name="isLicenseLimitExceed"></param>
        /// <param name="readWriteMigDbObj"></param>
        private void WriteImapMessages(
            BlockingCollection<CImapMail> m_EmailMessageList,
            CImapCredtional destcredtInfoObj, string strDestinationFolderId,
            string strSourceImapUser,
            string strDestinationMailbox,
            CImapToImapReadWriteMigrationDetail migrationDetailObj,
            string strDestinationfolderName,
            IFolderInfo item,
            int itotalCount,
            CCommonClass.CMigrationLogs cMigrationLogs,
            ref bool isLicenseLimitExceed,
            CReadWriteMigCentralDb readWriteMigDbObj,
            ref int iFilteredCount,
            ref int iProcessedCount)
        {
            // Numbers each failed or error-carrying message in the accumulated error text.
            int iErrorCount = 0;

            // Collects every per-message error for the folder's final detail row.
            string strErrorMessage = string.Empty;

            Chilkat.Imap repeatImapClientObj = null;
            try
            {
                // Blocks until the reader adds a mail or completes the collection, and ends once
                // the collection is completed and empty.
                foreach (CImapMail msgnow in m_EmailMessageList.GetConsumingEnumerable())
                {
                    try
                    {
                        string strErroMessage = string.Empty;

                        cMigrationLogs.WriteMigrationLogs("Migrate Message: " + msgnow.ChlktEmail.GetImapUid().ToString());

                        // The destination connection is reused across messages and re-created only
                        // when it is no longer connected and logged in.
                        repeatImapClientObj = checkImapConnection(repeatImapClientObj, destcredtInfoObj, ref strErroMessage);
                        if (repeatImapClientObj != null)
                        {
                            // Blocks here while paused; the token is checked right after because a
                            // kill can arrive during the wait.
                            JobPaused(item.getFolderId(), strErroMessage, strSourceImapUser, migrationDetailObj);

                            if (!m_cancellationTokenSource.IsCancellationRequested)
                            {
                                // The date filter runs at write time on each message's LocalDate
                                // and compares whole days, with both the start day and the end day
                                // included, so a message dated on the end day is kept and one a
                                // day later is counted as filtered.
                                if (m_ImapO365filter.GetDateModificationCheck())
                                {
                                    if (msgnow.ChlktEmail.LocalDate.Date >= m_ImapO365filter.GetStartDate().Date && m_ImapO365filter.GetEndDate().Date >= msgnow.ChlktEmail.LocalDate.Date)
                                    {
                                    }
                                    else
                                    {
                                        // The reader raises the same counter for incremental
                                        // skips, hence the shared lock.
                                        lock (m_filterInc)
                                        {
                                            iFilteredCount++;
                                        }

                                        cMigrationLogs.WriteMigrationLogs("Skip by Date filter: " + msgnow.ChlktEmail.GetImapUid().ToString());
                                        migrationDetailObj.UpdateTempMigrationSummaryDetail(strErroMessage, "Running", iProcessedCount.ToString(), item.getFolderId(), strDestinationfolderName, iFilteredCount.ToString(), null);
                                        continue;
                                    }
                                }

                                // MigrateMail appends with flags, falls back to an append that
                                // keeps the date, and retries with reconnection itself.
                                bool IsMigratedMessage = MigrateMail(msgnow, strDestinationFolderId, strDestinationMailbox, repeatImapClientObj, destcredtInfoObj, cMigrationLogs, ref strErroMessage);
                                if (IsMigratedMessage)
                                {
                                    // Only this writer increments the processed count; the reader
                                    // reads it just for progress updates.
                                    iProcessedCount++;

                                    if (!string.IsNullOrEmpty(strErroMessage.Trim()))
                                    {
                                        iErrorCount++;
                                        string strcurerrorinfo = iErrorCount + " Message Subject: " + msgnow.ChlktEmail.Subject + " Error occurred: " + strErroMessage + "\r\n";
                                        strErroMessage = strcurerrorinfo;
                                    }

                                    // Recording the UID after a successful append is what lets a
                                    // later incremental run skip this message.
                                    readWriteMigDbObj.InsertMessageId(msgnow.ChlktEmail.GetImapUid().ToString());

                                    migrationDetailObj.UpdateTempMigrationSummaryDetail(strErroMessage, "Running", iProcessedCount.ToString(), item.getFolderId(), strDestinationfolderName, iFilteredCount.ToString(), null);
                                }
                                else
                                {
                                    iErrorCount++;
                                    // Example entry: '2 Message Subject: <subject> Error occurred:
                                    // <error>' followed by a line break.
                                    string strcurerrorinfo = iErrorCount + " Message Subject: " + msgnow.ChlktEmail.Subject + " Error occurred: " + strErroMessage + "\r\n";
                                    strErroMessage = strcurerrorinfo;

                                    migrationDetailObj.UpdateTempMigrationSummaryDetail(strErroMessage, "Running", iProcessedCount.ToString(), item.getFolderId(), strDestinationfolderName, iFilteredCount.ToString(), null);

                                    cMigrationLogs.WriteMigrationLogs("Failed to Migrate:" + msgnow.ChlktEmail.GetImapUid().ToString() + "Error:" + strErroMessage);
                                }

                                // Both the failure text and any error text left after a success
                                // are added to the folder's running error text.
                                if (!string.IsNullOrEmpty(strErroMessage.Trim()))
                                {
                                    strErrorMessage += strErroMessage;
                                }
                            }
                            else
                            {
                                // On cancellation the temporary row is marked cancelled and the
                                // loop stops; the finally still writes the final detail row.
                                migrationDetailObj.UpdateTempMigrationSummaryDetail(strErroMessage, "Cancelled by User.", iProcessedCount.ToString(), item.getFolderId(), strDestinationfolderName, iFilteredCount.ToString(), null);
                                break;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        cMigrationLogs.WriteMigrationLogs("Error occurred in child catch while writing messages in WriteImapMessagesMthd\r\n" + ex.ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                cMigrationLogs.WriteMigrationLogs("Error occurred in main catch while writing messages in WriteImapMessagesMthd\r\n" + ex.ToString());
            }
            finally
            {
                // Same detail file name as the one built in MigrateFoldersMessages for this pair.
                string migrationotherInfoFile = Path.GetFileNameWithoutExtension(strSourceImapUser) + "_" + strDestinationMailbox + ".xml";

                // A folder stopped by the trial cap reports Success with the cap notice appended,
                // whatever the counts are.
                if (isLicenseLimitExceed)
                {
                    if (string.IsNullOrEmpty(strErrorMessage.Trim()))
                    {
                        strErrorMessage = "License Limit Exceeded.You have limit of 100 items per folder to migrate in trial version.";
                    }
                    else
                    {
                        strErrorMessage = strErrorMessage + "\r\nLicense Limit Exceeded.You have limit of 100 items per folder to migrate in trial version.";
                    }

                    string Status = "Success";

                    migrationDetailObj.UpdateMigrationSummaryDetail(strErrorMessage, Status, migrationotherInfoFile, iProcessedCount, item, strDestinationfolderName, iFilteredCount, null);
                }
                else
                {
                    // Otherwise the status comes from the shared counters, which by now include
                    // the reader's incremental skips.
                    string Status = GetFolderStatus(itotalCount, iProcessedCount, iFilteredCount, m_cancellationTokenSource);

                    migrationDetailObj.UpdateMigrationSummaryDetail(strErrorMessage, Status, migrationotherInfoFile, iProcessedCount, item, strDestinationfolderName, iFilteredCount, null);
                }



                migrationDetailObj.RemoveTempMigrationSummaryDetail(item.getFolderId());

                if (repeatImapClientObj != null)
                {
                    repeatImapClientObj.Disconnect();
                }

                if (readWriteMigDbObj != null)
                {
                    // The UID database is closed here, after the last insert, rather than in
                    // MigrateFoldersMessages.
                    readWriteMigDbObj.CloseDb();
                }
            }
        }

        /// <summary>
        /// Creates database to manage incremental filter
        /// </summary>
        /// <param name="strSourceImapUser"></param>
        /// <param name="strDestinationMailbox"></param>
        /// <param name="strfolderpath"></param>
        /// <param name="iMAP_TO_Imap"></param>
        /// <param name="IsAlreadyMigrated"></param>
        /// <returns></returns>
        private CReadWriteMigCentralDb CreateDbPath(string strSourceImapUser, string strDestinationMailbox, string strfolderpath, CCommonClass.CModules iMAP_TO_Imap, ref bool IsAlreadyMigrated)
        {
            // If the constructor throws, null returns and IsAlreadyMigrated stays false. If OpenDb
            // throws, the object still returns with the flag unchanged. If only CreateTable
            // throws, the flag keeps OpenDb's answer.
            CReadWriteMigCentralDb readWriteMigDbObj = null;
            try
            {
                // The store takes a file name: the folder levels are joined with '_' as Windows' file
                // name cleaning would, so a nested folder does not name a directory that is not there.
                readWriteMigDbObj = new CReadWriteMigCentralDb(strSourceImapUser, strDestinationMailbox, strfolderpath.Replace('\\', '_'), iMAP_TO_Imap);
                IsAlreadyMigrated = readWriteMigDbObj.OpenDb();
                // CreateTable runs after OpenDb on every run, whether or not OpenDb reported
                // existing state.
                readWriteMigDbObj.CreateTable();
            }
            catch (Exception ex)
            {
                string strError = ex.Message;
            }

            return readWriteMigDbObj;
        }

        /// <summary>
        /// Imap Messages read or write messages imap to imap
        /// </summary>
        /// <param name="m_MapiMessageList"></param>
        /// <param name="imapChlktClient"></param>
        /// <param name="messageSetObj"></param>
        /// <param name="imapCredtional"></param>
        /// <param name="cMigrationLogs"></param>
        /// <param name="migrationDetailObj"></param>
        /// <param name="strDestinationfolderName"></param>
        /// <param name="strSourcefolderId"></param>
        /// <param name="strSourceImapUser"></param>
        /// <param name="isLicenseLimitExceed"></param>
        /// <param name="readWriteMigDbObj"></param>
        private void ReadImapMessages(BlockingCollection<CImapMail> m_MapiMessageList, Chilkat.Imap imapChlktClient, Chilkat.MessageSet messageSetObj, CImapCredtional imapCredtional, CCommonClass.CMigrationLogs cMigrationLogs, CImapToImapReadWriteMigrationDetail migrationDetailObj, string strDestinationfolderName, string strSourcefolderId, string strSourceImapUser, ref bool isLicenseLimitExceed, CReadWriteMigCentralDb readWriteMigDbObj, bool isAlreadyMigrated, ref int iFilteredCount, ref int iProcessedCount)
        {
            try
            {
                // Index into the UID set. It advances only after a UID has been handled, so a
                // failed connection or an exception before the increment makes the next pass retry
                // the same index.
                int icnt = 0;


                int itotalCount = messageSetObj.Count;
                while (icnt < itotalCount)
                {
                    try
                    {
                        string strMessage = string.Empty;

                        // In trial mode the loop stops at index 100, that is after 100 UIDs
                        // including skipped ones, and sets the flag that the writer turns into the
                        // cap notice.
                        int iTrialLicenseLimit = 100;

                        if (m_licenseValidator.CheckForDemo(ref strMessage))
                        {
                            if (iTrialLicenseLimit == icnt)
                            {
                                isLicenseLimitExceed = true;
                                break;
                            }
                        }

                        string strErrorMessage = string.Empty;

                        // Reconnects only when the client is no longer connected and logged in,
                        // and keeps the new client in this method's local reference.
                        imapChlktClient = checkImapConnection(imapChlktClient, imapCredtional, ref strErrorMessage);

                        // Waits here while paused, passing no error text to the status updates.
                        JobPaused(strSourcefolderId, null, strSourceImapUser, migrationDetailObj);

                        if (imapChlktClient != null)
                        {
                            // Re-selects the folder on every pass; setImapFolder returns at once
                            // when the folder is already selected, so on the normal path this
                            // costs only a property read.
                            setImapFolder(imapChlktClient, strSourcefolderId, ref strErrorMessage);

                            if (!m_cancellationTokenSource.IsCancellationRequested)
                            {
                                // Read by position; the search was made with UIDs requested, so
                                // these are UIDs rather than sequence numbers.
                                uint uid = messageSetObj.GetId(icnt);

                                try
                                {
                                    // Incremental skipping needs both the option and a database
                                    // that OpenDb reported as existing; otherwise every UID is
                                    // fetched.
                                    if (m_ImapO365filter.GetSkipIncrementalCheck())
                                    {
                                        if (isAlreadyMigrated)
                                        {
                                            // Example: on a rerun, a UID inserted by the writer
                                            // last time is found here, counted as filtered and
                                            // never fetched.
                                            if (!readWriteMigDbObj.IsMessageExist(uid.ToString()))
                                            {
                                                FetchImapMessage(uid, imapChlktClient, imapCredtional, strSourcefolderId, m_MapiMessageList, cMigrationLogs);

                                            }
                                            else
                                            {
                                                lock (m_filterInc)
                                                {
                                                    iFilteredCount++;

                                                    cMigrationLogs.WriteMigrationLogs("Skip by Incremental filter: " + uid.ToString());
                                                    migrationDetailObj.UpdateTempMigrationSummaryDetail(strErrorMessage, "Running", iProcessedCount.ToString(), strSourcefolderId, strDestinationfolderName, iFilteredCount.ToString(), null);
                                                }
                                            }
                                        }
                                        else
                                        {
                                            FetchImapMessage(uid, imapChlktClient, imapCredtional, strSourcefolderId, m_MapiMessageList, cMigrationLogs);

                                        }
                                    }
                                    else
                                    {
                                        FetchImapMessage(uid, imapChlktClient, imapCredtional, strSourcefolderId, m_MapiMessageList, cMigrationLogs);

                                    }
                                }
                                catch (Exception ex)
                                {
                                    cMigrationLogs.WriteMigrationLogs("Error occurred in catch while calling ReadImapMessagesMthd.\r\n Uid:" + uid.ToString() + "\r\n" + ex.ToString());
                                }

                                // An exception in the fetch path is logged and the index still
                                // moves on, so one bad message does not stall the folder.
                                icnt++;
                            }
                            else
                            {
                                break;
                            }
                        }
                        else
                        {
                            cMigrationLogs.WriteMigrationLogs("Error occurred while checking connection ReadImapMessagesMthd.\r\n" + strErrorMessage);
                            if (m_cancellationTokenSource.IsCancellationRequested)
                            {
                                break;
                            }
                        }

                    }
                    catch (Exception ex)
                    {
                        cMigrationLogs.WriteMigrationLogs("Error occurred in child catch ReadImapMessagesMthd.\r\n" + ex.ToString());
                    }
                }

            }
            catch (Exception ex)
            {
                cMigrationLogs.WriteMigrationLogs("Error occurred in  main catch ReadImapMessagesMthd.\r\n" + ex.ToString());
            }
        }

        /// <summary>
        /// Returns the given client unchanged while it is connected and logged in; otherwise
        /// returns a fresh client from GenrateImapConnection, which may be null. Callers assign the
        /// result back to their own reference.
        /// </summary>
        private Chilkat.Imap checkImapConnection(Chilkat.Imap imapChlktClient, CImapCredtional imapCredtional, ref string strErrorMessage)
        {
            Chilkat.Imap checkImapClient = null;

            try
            {
                if (imapChlktClient != null)
                {
                    if (imapChlktClient.IsConnected() && imapChlktClient.IsLoggedIn())
                    {
                        return imapChlktClient;
                    }
                    else
                    {
                        checkImapClient = GenrateImapConnection(imapCredtional, ref strErrorMessage);
                    }
                }
                else
                {
                    checkImapClient = GenrateImapConnection(imapCredtional, ref strErrorMessage);
                }
            }
            catch (Exception ex)
            {
                strErrorMessage = ex.Message;
            }

            return checkImapClient;
        }

        /// <summary>
        /// Connects with IMAP server
        /// </summary>
        /// <param name="imapCredtional"></param>
        /// <param name="strErrorMessage"></param>
        /// <returns></returns>
        public Chilkat.Imap GenrateImapConnection(CImapCredtional imapCredtional, ref string strErrorMessage)
        {
            // Makes up to three connection attempts through CImapConnection, counting an attempt
            // as a success only if a client came back with no error text. Example: the first and
            // second failures raise icount to 1 and 2, wait for the network and sleep; the third
            // raises it to 3 and returns whatever that attempt produced.
            Chilkat.Imap imapChlktClient = null;
            try
            {

                ImapHandler.CImapConnection objImapLib = new CImapConnection();
                bool bIsLoogedInNow = false;
                int icount = 0;

                do
                {
                    try
                    {
                        // Cleared on each attempt, so only the latest failure's text is returned.
                        strErrorMessage = string.Empty;
                        imapChlktClient = objImapLib.CreateConnectionUsingChilkat(imapCredtional, ref strErrorMessage);
                        if (imapChlktClient != null && string.IsNullOrEmpty(strErrorMessage))
                        {
                            bIsLoogedInNow = true;
                        }
                        else
                        {
                            // checkNetwork itself sleeps ten seconds once the network is up, so
                            // each failed attempt waits about twenty seconds in total.
                            checkNetwork();
                            icount++;
                            if (icount > 2)
                            {
                                return imapChlktClient;
                            }
                            Thread.Sleep(10000);
                        }
                    }
                    catch (Exception ex)
                    {
                        strErrorMessage = ex.Message;
                    }
                } while (!bIsLoogedInNow);
            }
            catch (Exception ex)
            {
                strErrorMessage = ex.Message;
            }

            return imapChlktClient;
        }

        /// <summary>
        /// Sets the selected folder
        /// </summary>
        /// <param name="imapChlktClient"></param>
        /// <param name="strSourceFolderId"></param>
        /// <param name="strErrorMessage"></param>
        /// <returns></returns>
        public bool setImapFolder(Chilkat.Imap imapChlktClient, string strSourceFolderId, ref string strErrorMessage)
        {
            // Selects a folder on the given client, skipping the server round trip when that
            // folder is already selected by a case-insensitive match.
            bool IsDone = false;

            try
            {
                int icnt = 0;

                if (imapChlktClient != null)
                {
                    string strSelectedBox = string.Empty;

                    strSelectedBox = imapChlktClient.SelectedMailbox;
                    if (!string.IsNullOrEmpty(strSelectedBox))
                    {
                        if (strSelectedBox.ToLower() == strSourceFolderId.ToLower())
                        {
                            IsDone = true;
                            return IsDone;
                        }
                    }

                    // Makes up to four SelectMailbox calls, with checkNetwork waiting after each
                    // failure; on the fourth failure icnt is already 3, so the loop stops and the
                    // client's last error is returned. A null client returns false with no error
                    // text.
                    icnt = 0;
                    do
                    {
                        strErrorMessage = string.Empty;
                        IsDone = imapChlktClient.SelectMailbox(strSourceFolderId);
                        if (!IsDone)
                        {
                            checkNetwork();

                            if (icnt > 2)
                            {
                                strErrorMessage = imapChlktClient.LastErrorText;
                                break;
                            }
                            icnt++;
                        }
                    }
                    while (!IsDone);
                }
            }
            catch (Exception ex)
            {
                strErrorMessage = ex.Message;
            }

            return IsDone;
        }

        /// <summary>
        /// Fetches specific IMAP Messages
        /// </summary>
        /// <param name="uid"></param>
        /// <param name="imapChlktClient"></param>
        /// <param name="imapCredtional"></param>
        /// <param name="strSourcefolderId"></param>
        /// <param name="m_MapiMessageList"></param>
        /// <param name="cMigrationLogs"></param>
        private void FetchImapMessage(uint uid, Chilkat.Imap imapChlktClient, CImapCredtional imapCredtional, string strSourcefolderId, BlockingCollection<CImapMail> m_MapiMessageList, CCommonClass.CMigrationLogs cMigrationLogs)
        {
            // Fetches one UID with its attachments and queues it with its flags. On a null result
            // it reconnects and reselects, trying three times with ten-second pauses before
            // logging and giving up on that UID.
            try
            {
                int icnt = 0;
                bool isload = true;
                do
                {
                    try
                    {
                        if (imapChlktClient != null)
                        {
                            imapChlktClient.AutoDownloadAttachments = true;
                            // Peek mode keeps the fetch from marking the source message as seen,
                            // so the read state captured below is the message's own.
                            imapChlktClient.PeekMode = true;

                            // The second argument true makes the number a UID.
                            Chilkat.Email chlktEmail = imapChlktClient.FetchSingle(uid, true);

                            if (chlktEmail != null)
                            {
                                CImapMail imapChkltMail = new CImapMail();

                                // Flags are matched as lower-case substrings, so '\Seen',
                                // '\Flagged', '\Draft' and '\Answered' in any case set the
                                // matching field.
                                string flags = imapChlktClient.FetchFlags(uid, true);
                                if (flags.ToLower().Contains("\\seen"))
                                {
                                    imapChkltMail.isRead = true;
                                }

                                if (flags.ToLower().Contains("\\flagged"))
                                {
                                    imapChkltMail.isFlagged = true;
                                }

                                if (flags.ToLower().Contains("\\draft"))
                                {
                                    imapChkltMail.isdraft = true;
                                }

                                if (flags.ToLower().Contains("\\answered"))
                                {
                                    imapChkltMail.isAnswered = true;
                                }

                                imapChkltMail.ChlktEmail = chlktEmail;


                                isload = false;

                                // The collection was created unbounded, so reading can run ahead
                                // of writing while fetched mails wait in memory.
                                m_MapiMessageList.Add(imapChkltMail);
                            }
                            else
                            {
                                string strErrorMsg1 = imapChlktClient.LastErrorText;

                                string strErrorMessage = string.Empty;

                                checkNetwork();

                                // The reconnected client exists only in this call;
                                // ReadImapMessages re-checks its own connection through
                                // checkImapConnection on its next index.
                                imapChlktClient = checkImapConnection(imapChlktClient, imapCredtional, ref strErrorMessage);

                                if (imapChlktClient != null)
                                {
                                    strErrorMessage = string.Empty;

                                    if (!setImapFolder(imapChlktClient, strSourcefolderId, ref strErrorMessage))
                                    {
                                        cMigrationLogs.WriteMigrationLogs("Error occurred in while setImapFolderMthd.\r\n" + strErrorMessage);
                                    }
                                }

                                icnt++;

                                // Example: three null fetches raise icnt to 1, 2 and 3, and the
                                // third stops the loop without the final sleep.
                                if (icnt >= 3)
                                {
                                    isload = false;

                                    cMigrationLogs.WriteMigrationLogs("Error occurred in while FetchImapMessageMthd.\r\n" + strErrorMsg1 + "\r\n" + strErrorMessage);
                                    break;
                                }

                                Thread.Sleep(10000);
                            }
                        }
                        else
                        {
                            isload = false;
                            cMigrationLogs.WriteMigrationLogs("Error occurred imapclient is null");
                        }
                    }
                    catch (Exception ex)
                    {
                        cMigrationLogs.WriteMigrationLogs("Error occurred in child catch FetchImapMessageMthd.\r\n" + ex.ToString());
                    }

                } while (isload);
            }
            catch (Exception ex)
            {
                cMigrationLogs.WriteMigrationLogs("Error occurred in  main catch FetchImapMessageMthd.\r\n" + ex.ToString());
            }
        }

        /// <summary>
        /// Migrate Mail Creation and Updation
        /// </summary>
        /// <param name="ChlktEmailObj"></param>
        /// <param name="strDestinationFolderId"></param>
        /// <param name="strDestinationMailbox"></param>
        /// <param name="imapChlktClientDes"></param>
        /// <param name="strErrorMessage"></param>
        /// <returns></returns>
        private bool MigrateMail(CImapMail ChlktEmailObj, string strDestinationFolderId, string strDestinationMailbox, Chilkat.Imap imapChlktClientDes, CImapCredtional destcredtInfoObj, CCommonClass.CMigrationLogs cMigrationLogs, ref string strErrorMessage)
        {
            // Tries AppendMimeWithFlags to keep the read, flagged, answered and draft states; if
            // that fails, AppendMimeWithDate stores the message with its date but without those
            // flags.
            bool IS_Done = false;

            try
            {
                int icnt = 0;

                string strDestImapHOst = destcredtInfoObj.HostName;

                do
                {
                    // Cleared each round, so only errors from the last round survive.
                    strErrorMessage = string.Empty;

                    if (imapChlktClientDes.AppendMimeWithFlags(strDestinationFolderId, ChlktEmailObj.ChlktEmail.GetMime(), ChlktEmailObj.isRead, ChlktEmailObj.isFlagged, ChlktEmailObj.isAnswered, ChlktEmailObj.isdraft))
                    {
                        IS_Done = true;
                    }
                    else
                    {
                        if (imapChlktClientDes.AppendMimeWithDate(strDestinationFolderId, ChlktEmailObj.ChlktEmail.GetMime(), ChlktEmailObj.ChlktEmail.LocalDate))
                        {
                            IS_Done = true;
                        }
                        else
                        {
                            // Each round in which both appends fail waits for the network and
                            // reconnects; a failed reconnect returns false at once, and the fourth
                            // failed round (icnt 4) returns false with the client's last error.
                            icnt++;
                            checkNetwork();


                            // The new client replaces only this method's reference;
                            // WriteImapMessages checks its own client again before the next
                            // message.
                            imapChlktClientDes = checkImapConnection(imapChlktClientDes, destcredtInfoObj, ref strErrorMessage);
                            if (imapChlktClientDes == null)
                            {
                                break;
                            }

                            if (icnt > 3)
                            {
                                strErrorMessage = imapChlktClientDes.LastErrorText;
                                break;
                            }
                        }
                    }
                } while (!IS_Done);
            }
            catch (Exception ex)
            {
                cMigrationLogs.WriteMigrationLogs("Error occur while creating mail MigrateMailMthd\r\n" + ex.ToString());
            }
            return IS_Done;
        }

        /// <summary>
        /// Walks the mapped folder path level by level on a fresh destination connection, selecting
        /// or creating each level. The deepest path is returned as the id to append into and, with
        /// backslashes, as the display name. Returns false as soon as any level cannot be made.
        /// </summary>
        private bool CheckFolderElseCreate(CImapCredtional imapCredtionalDes, string SourceFolderName, ref string strDestinationFolderId, ref string strDestinationfolderName, string strseparatorre, string strQuotaRoot, ref string strErrorMessage)
        {
            bool IS_Done = false;

            Chilkat.Imap imapChlktClient = null;

            try
            {
                // Names treated as reserved: when creating a level fails and that level's name is
                // contained, case-insensitively, in one of these, a variant with a trailing
                // underscore is tried instead.
                List<string> lstnotDel = new List<string>() { "Inbox", "Spam", "Draft", "Drafts", "Sent", "Outbox", "Trash", "Templates", "Snoozed" };
                List<string> lstmaindeleme = new List<string>();
                imapChlktClient = checkImapConnection(imapChlktClient, imapCredtionalDes, ref strErrorMessage);
                if (imapChlktClient != null)
                {
                    string strseparator = string.Empty;
                    strseparator = imapChlktClient.SeparatorChar;
                    // The separator read once per mailbox wins over whatever this new client
                    // reports, and is also pushed into the client.
                    if (strseparatorre != strseparator)
                    {
                        strseparator = strseparatorre;
                        imapChlktClient.SeparatorChar = strseparatorre;
                    }

                    // to create a fresh new folder hirerachy
                    if (m_ImapO365filter.GetFullHirerachySeparateCheck())
                    {
                        // With the hierarchy option on, the whole tree goes under one chosen top
                        // folder; for example, source 'Work\Projects' with top folder 'Migrated'
                        // and separator '.' gives 'Migrated.Work.Projects'.
                        string strfullhirerseparate = m_ImapO365filter.GetFullHirerachySepratefolder();
                        SourceFolderName = SourceFolderName.Replace("\\", strseparator);
                        SourceFolderName = strfullhirerseparate + strseparator + SourceFolderName;
                    }
                    else
                    {
                        SourceFolderName = SourceFolderName.Replace("\\", strseparator);
                    }




                    if (!string.IsNullOrEmpty(strQuotaRoot))
                    {
                        // A quota root containing 'Mailbox' places everything under Inbox, so
                        // 'Work/Projects' becomes 'Inbox/Work/Projects'.
                        if (strQuotaRoot.Contains("Mailbox"))
                        {
                            SourceFolderName = "Inbox" + strseparator + SourceFolderName;
                        }
                    }

                    // Splitting on the separator's characters yields the levels, and doFolderName
                    // grows by one level per pass: 'Inbox', then 'Inbox/Work', then
                    // 'Inbox/Work/Projects'.
                    string[] allfolders = SourceFolderName.Split(strseparator.ToCharArray());
                    string doFolderName = "";

                    foreach (var folder in allfolders)
                    {
                        string strfinefolder = folder.Trim();
                        // The first level keeps its untrimmed text; later levels are trimmed
                        // before they are joined.
                        doFolderName = string.IsNullOrEmpty(doFolderName) ? folder : doFolderName + strseparator + strfinefolder;
                        do
                        {
                            try
                            {
                                IS_Done = false;
                                // A level that already exists is selected and kept as it is; only
                                // missing levels are created.
                                if (!imapChlktClient.SelectMailbox(doFolderName))
                                {
                                    int icount = 0;

                                    IS_Done = false;
                                    do
                                    {
                                        IS_Done = imapChlktClient.CreateMailbox(doFolderName);


                                        if (!IS_Done)
                                        {
                                            checkNetwork();
                                            // Example: creating 'Sent' fails and 'Sent' is in the
                                            // list, so 'Sent_' is tried by select; if that fails,
                                            // the next round tries to create 'Sent_'. Matching is
                                            // by containment, so a level named 'box' also matches
                                            // 'Inbox' and 'Outbox'.
                                            if (lstnotDel.Exists(x => x.ToLower().Contains(folder.ToLower())))
                                            {
                                                if (!doFolderName.EndsWith("_"))
                                                {
                                                    doFolderName = doFolderName + "_";

                                                    if (imapChlktClient.SelectMailbox(doFolderName))
                                                    {
                                                        IS_Done = true;

                                                        strDestinationfolderName = doFolderName;
                                                        strDestinationFolderId = doFolderName;
                                                    }
                                                }
                                            }


                                            // Creation stops after four failed attempts, keeping
                                            // the client's last error.
                                            if (icount > 2)
                                            {
                                                strErrorMessage = imapChlktClient.LastErrorText;
                                                break;
                                            }

                                            icount++;
                                        }
                                        else
                                        {
                                            strDestinationfolderName = doFolderName;
                                            strDestinationFolderId = doFolderName;
                                        }
                                    }
                                    while (!IS_Done);



                                    if (!IS_Done)
                                    {

                                        // Leaves this level's retry loop; the check below then
                                        // ends the walk, so deeper levels are never tried under a
                                        // missing parent.
                                        break;

                                    }

                                }
                                else
                                {
                                    IS_Done = true;

                                    strDestinationfolderName = doFolderName;
                                    strDestinationFolderId = doFolderName;
                                }
                            }
                            catch (Exception ex)
                            {
                                string strError = ex.Message;
                            }
                        }
                        while (!IS_Done);

                        if (!IS_Done)
                        {
                            break;
                        }
                    }

                    if (IS_Done)
                    {
                        // Only the display name goes back to backslashes; strDestinationFolderId
                        // keeps the server separator for appends.
                        strDestinationfolderName = strDestinationfolderName.Replace(strseparator, "\\");
                    }

                }
            }
            catch (Exception ex)
            {
                string strError = ex.Message;
            }
            finally
            {
                if (imapChlktClient != null)
                {
                    imapChlktClient.Disconnect();
                }
            }

            return IS_Done;
        }



        #region Kill Job And Track Job
        /// <summary>
        /// Starts Tracker at once and then every two seconds on a thread-pool thread, for as long
        /// as the instance keeps the timer.
        /// </summary>
        private void CreateTimer()
        {
            try
            {
                m_timerToTrackPauseAndResume = new System.Threading.Timer((e) =>
                {
                    Tracker();
                }, null, 0, 2000);
            }
            catch (Exception ex)
            {
                string strERROMesssage = ex.Message;

                while (ex.InnerException != null)
                {
                    strERROMesssage += ex.InnerException.Message;
                    ex = ex.InnerException;
                }

                strERROMesssage = strERROMesssage + "StackTrace" + ex.StackTrace;
            }
        }

        /// <summary>
        /// On a Kill_Job status, cancels the shared token, rewrites the status as Abort so later
        /// ticks no longer see Kill_Job, and closes the session as aborted. The session id must
        /// parse as an integer; otherwise Convert.ToInt32 throws and the history update is lost,
        /// after cancellation has already happened.
        /// </summary>
        private void KillJob(string strProjectGuid, string strJobGuid, string strSessionId)
        {
            try
            {
                CReadWriteJobStatus Job_Status_ReadWriteObj = new CReadWriteJobStatus();
                CCommonClass.EnumJobState ReadStatus = Job_Status_ReadWriteObj.ReadJobStatus(strProjectGuid, strJobGuid);
                if (ReadStatus == CCommonClass.EnumJobState.Kill_Job)
                {
                    m_cancellationTokenSource.Cancel();
                    Job_Status_ReadWriteObj.WriteOrUpdateJobStatus(CCommonClass.EnumJobState.Abort, strProjectGuid, strJobGuid);

                    CReadWriteJobHistory ReadWriteJobHistoryObj = new CReadWriteJobHistory();
                    ReadWriteJobHistoryObj.UpdateSessionDetail(new CMigrationSession() { MigrationSessionId = strSessionId, EndDateTime = DateTime.Now.ToString(), MigrationStatus = "Aborted By User" }, strProjectGuid, strJobGuid, Convert.ToInt32(strSessionId));
                }
            }
            catch (Exception ex)
            {
                string strERROMesssage = ex.Message;

                while (ex.InnerException != null)
                {
                    strERROMesssage += ex.InnerException.Message;
                    ex = ex.InnerException;
                }

                strERROMesssage = strERROMesssage + "StackTrace" + ex.StackTrace;

            }
        }

        /// <summary>
        /// Runs KillJob at once and then every two seconds, using the identifiers stored by the
        /// constructor.
        /// </summary>
        private void CreateTimerTOKillProcess()
        {
            try
            {
                m_timerToKillProcess = new System.Threading.Timer((e) =>
                {
                    KillJob(m_strProjectId, m_strJobId, m_strSessionId);
                }, null, 0, 2000);
            }
            catch (Exception ex)
            {
                string strERROMesssage = ex.Message;

                while (ex.InnerException != null)
                {
                    strERROMesssage += ex.InnerException.Message;
                    ex = ex.InnerException;
                }

                strERROMesssage = strERROMesssage + "StackTrace" + ex.StackTrace;
            }
        }

        /// <summary>
        /// Turns the stored status into the pause flag: Paused sets it, while Resume clears it and
        /// writes Running back, so a Resume request is acted on once. Other statuses leave the flag
        /// as it is.
        /// </summary>
        private void Tracker()
        {
            try
            {
                ReadWriteXml.CReadWriteJobStatus Job_Status_ReadWriteObj = new ReadWriteXml.CReadWriteJobStatus();
                CCommonClass.EnumJobState ReadStatus = Job_Status_ReadWriteObj.ReadJobStatus(m_strProjectId, m_strJobId);
                if (ReadStatus == CCommonClass.EnumJobState.Paused)
                {
                    m_bIsPaused = true;
                }
                else
                {
                    if (ReadStatus == CCommonClass.EnumJobState.Resume)
                    {
                        m_bIsPaused = false;
                        Job_Status_ReadWriteObj.WriteOrUpdateJobStatus(CCommonClass.EnumJobState.Running, m_strProjectId, m_strJobId);
                    }
                }
            }
            catch (Exception ex)
            {
                string strERROMesssage = ex.Message;

                while (ex.InnerException != null)
                {
                    strERROMesssage += ex.InnerException.Message;
                    ex = ex.InnerException;
                }

                strERROMesssage = strERROMesssage + "StackTrace" + ex.StackTrace;
            }
        }

        /// <summary>
        /// Blocks the calling worker while the pause flag is set, polling every two seconds, and
        /// marks the mailbox and folder Paused on entry and Running on exit. Returns true only when
        /// cancellation ended the wait; callers in this class re-check the token themselves
        /// afterwards.
        /// </summary>
        public bool JobPaused(string folderId, string Error, string SourcePath, CImapToImapReadWriteMigrationDetail migrationDetailObj)
        {
            try
            {
                if (m_bIsPaused)
                {
                    string completedDatetImE = string.Empty;
                    migrationDetailObj.updateMigrationSummary(SourcePath, Error, "Paused", "Paused", completedDatetImE);
                    migrationDetailObj.UpdateTempMigrationSummaryDetail(Error, "Paused", null, folderId, null, null, null);
                    // Exits on resume or kill; without the token check, a kill arriving during a
                    // pause would never release the waiting workers.
                    while (m_bIsPaused && !m_cancellationTokenSource.IsCancellationRequested)
                    {
                        Thread.Sleep(2000);
                    }

                    if (!m_cancellationTokenSource.IsCancellationRequested)
                    {
                        migrationDetailObj.updateMigrationSummary(SourcePath, Error, "Running", "Running", completedDatetImE);
                        migrationDetailObj.UpdateTempMigrationSummaryDetail(Error, "Running", null, folderId, null, null, null);
                    }
                    else
                    {
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                string strERROMesssage = ex.Message;
            }

            return false;
        }
        #endregion

        /// <summary>
        /// Validate License
        /// </summary>
        /// <returns></returns>
        public bool ValidateLicense()
        {
            // Applies the Aspose.Email license from a UTF-8 stream over the embedded license text,
            // returning false if SetLicense throws.
            bool Status = false;

            try
            {
                Aspose.Email.License license = new Aspose.Email.License();

                string licensedata = "ASPOSE_LICENSE_XML_PLACEHOLDER";

                MemoryStream streamsa = new MemoryStream(Encoding.UTF8.GetBytes(licensedata));

                license.SetLicense(streamsa);
                Status = true;
            }
            catch (Exception ex)
            {
                var strError = ex.ToString();
            }

            return Status;
        }

        /// <summary>
        /// Waits while no network interface is available, polling every five seconds and writing
        /// the NetWork job status each time; a kill breaks the wait. Once the network is up, it
        /// writes Running and sleeps ten seconds, so every call costs at least ten seconds even
        /// when the network never dropped.
        /// </summary>
        public void checkNetwork()
        {
            try
            {
                bool IsNetAvailable = false;
                string strErroMessage = string.Empty;
                while (!(IsNetAvailable = CheckNetAvailability()))
                {
                    Thread.Sleep(5000);

                    CCommonClass.EnumJobState eMigrationState = CCommonClass.EnumJobState.NetWork;

                    // A new summary writer is built for each status write, separate from the one
                    // the mailbox tasks share.
                    CImapToImapReadWriteMigrationDetail migrationDetailObj = new CImapToImapReadWriteMigrationDetail(m_strProjectId, m_strJobId, m_strSessionId);

                    migrationDetailObj.updateJobStatus(eMigrationState);

                    if (m_cancellationTokenSource.IsCancellationRequested)
                    {

                        break;

                    }
                }

                // Skipped when the wait ended by cancellation, so the NetWork status stays in
                // place.
                if (IsNetAvailable)
                {
                    CCommonClass.EnumJobState eMigrationState = CCommonClass.EnumJobState.Running;

                    CImapToImapReadWriteMigrationDetail migrationDetailObj = new CImapToImapReadWriteMigrationDetail(m_strProjectId, m_strJobId, m_strSessionId);

                    migrationDetailObj.updateJobStatus(eMigrationState);

                    Thread.Sleep(10000);
                }
            }
            catch (Exception ex)
            {
                string strError = ex.Message;
            }
        }

        /// <summary>
        /// If Net connection is available
        /// </summary>
        /// <returns></returns>
        public bool CheckNetAvailability()
        {
            // GetIsNetworkAvailable reports only whether some interface other than loopback is up,
            // not whether either IMAP server can be reached. A machine with no interface but
            // loopback can only reach servers on itself, so it has no network to wait for; nor does
            // one whose interfaces cannot be read (an exception).
            try
            {
                return NetworkInterface.GetIsNetworkAvailable() || NetworkInterface.GetAllNetworkInterfaces().All(n => n.NetworkInterfaceType == NetworkInterfaceType.Loopback);
            }
            catch
            {
                return true;
            }
        }

        #endregion
    }
}
