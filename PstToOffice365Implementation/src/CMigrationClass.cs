using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Aspose.Email.Storage.Pst;
using ReadWriteXml;
using GraphTokenGenrator;
using System.IO;
using System.Diagnostics;
using System.Management;
using System.Runtime.InteropServices;
using Aspose.Email.Mapi;
using static CCommonClass.CEnumClass;
using System.Threading;
using CsvHelper;
using CsvHelper.Configuration;
using System.Globalization;
using CCommonClass;
using System.Text.RegularExpressions;
using GraphHandler;
using Calendars_With_EWS;
using System.Collections.Concurrent;
using System.Runtime.Remoting;
using System.Data.SQLite;
using System.Configuration.Install;

namespace PstToOffice365Implementation
{
    /// <summary>
    /// Holds the job-wide control state that every worker thread shares: the volatile pause flag
    /// that Tracker sets, the cancellation source that KillJob cancels, the two timer references
    /// that keep the polling callbacks alive, and the license validator that decides whether the
    /// 50-items-per-folder trial limit applies. Nothing in this class replaces the cancellation
    /// source, so once a job is cancelled every later check on this instance sees the cancellation.
    /// startMigration sets the validator and starts the timers before any folder work, and the
    /// public per-folder methods rely on both having been set first.
    /// </summary>
    public class CMigrationClass
    {
        #region Properties

        /// <summary>
        /// It is a flag field which is set to true if pause button is pressed, else it is set false.
        /// </summary>
        private volatile bool m_bIsPaused = false;


        /// <summary>
        /// It is used as token to cancel the operation if asked by user.
        /// </summary>
        private volatile CancellationTokenSource m_cancellationTokenSource = new CancellationTokenSource();

        /// <summary>
        /// It is used to check whether job is paused or not.
        /// </summary>
        private Timer m_timerToTrackPauseAndResume = null;

        /// <summary>
        /// It is used to Kill the jobs if discarded.
        /// </summary>
        private Timer m_timerToKillProcess = null;

        /// <summary>
        /// It is used to validate license.
        /// </summary>
        private ILicenseValidator m_licenseValidator = null;
        #endregion Properties

        #region Public methods

        /// <summary>
        /// This function selectively migrate the Pst files which are checked to Office 365
        /// </summary>
        public void startMigration(string jobFilePath, ref string Error, string m_strProjectId, string m_strJobId, string m_strSessionId, ILicenseValidator licenseValidator)
        {
            // Reads the job file, starts the pause and stop polling timers, then launches one
            // EnumeratePstAndMigrate task per selected mapping and blocks until all of them finish
            // before marking the job Completed. Every exception is caught and dropped, so a caller
            // learns nothing through the return value or the Error parameter; progress and
            // failures show up only in the summary files and logs.
            try
            {
                // Stored in a field because the reader and upload loops on other threads query it
                // for each item through CheckForDemo; it has to be assigned before any task
                // starts.
                m_licenseValidator = licenseValidator;
                List<Task> listoftask = new List<Task>();

                // The document-library license is applied before any PST is opened, so all
                // extraction below runs under it.
                CAsposeLicenseHandler.ValidateLicense();

                CjobInfoWriter jobInfoWriter = new CjobInfoWriter(null);
                CJobInfoDetail jobInfoDetailObj = new CJobInfoDetail();
                // ReadJobJson fills jobInfoDetailObj in place from the JSON file at jobFilePath;
                // the selected mappings and the single filter object read here are shared by every
                // task launched below.
                jobInfoWriter.ReadJobJson(ref jobInfoDetailObj, jobFilePath);

                // When the job has no selected mappings nothing runs, no timers start and no
                // Completed row is written.
                if (jobInfoDetailObj != null && jobInfoDetailObj.SelectedPstInfo.Count > 0)
                {
                    // Container classes accepted for ordinary folders, compared lowercased in
                    // EnumeratePstAndMigrate. The empty entry admits folders with no container
                    // class, and MigrateData sends those down the mail path.
                    List<string> FolderTypeList = new List<string>() { "ipf.note", "ipf.imap", "ipf.task", "ipf.contact", "ipf.appointment", "ipf.contact.moc.quickcontacts", "ipf.post", "ipm.note.groupmailbox.welcomeemail", "" };
                    // Both timers fire immediately and then every 2 seconds, so a pause or stop
                    // written to the job status store takes effect within about two seconds, at
                    // the next JobPaused or cancellation check in a worker.
                    CreateTimer(m_strProjectId, m_strJobId, m_strSessionId);

                    CreateTimerTOKillProcess(m_strProjectId, m_strJobId, m_strSessionId);

                    int MinThreadCount = 0;
                    int MaxThreadCount = 0;

                    // Semaphore sizing: with one mapping the initial and maximum counts are both
                    // 1; with N mappings where N is above 1, the initial count is 2 and the
                    // maximum is N. For example 5 mappings start with 2 free slots, so at most two
                    // PSTs migrate at the same time while the others wait in the launch loop.
                    if (jobInfoDetailObj.SelectedPstInfo.Count == 1)
                    {
                        MinThreadCount = 1;
                        MaxThreadCount = 1;
                    }
                    else
                    {
                        MinThreadCount = 2;
                        MaxThreadCount = jobInfoDetailObj.SelectedPstInfo.Count;
                    }

                    // The semaphore is acquired on this thread before each task is launched and
                    // released in that task's finally block, so the launch loop itself waits
                    // whenever every slot is busy.
                    Semaphore SemaphoreForPSTControl = new Semaphore(MinThreadCount, MaxThreadCount);

                    foreach (CMapping Pst in jobInfoDetailObj.SelectedPstInfo)
                    {
                        try
                        {
                            // Log file name built from the PST file name without extension and the
                            // destination mail ID; for example archive.pst with mail ID box1 gives
                            // archive_box1.txt. The same pair with .xml names the per-PST detail
                            // file in the summaries.
                            string strLogFilePath = Path.GetFileNameWithoutExtension(Pst.SourceDetail.SourcePath) + "_" + Pst.DestinationDetail.MailId + ".txt";
                            CMigrationLogs migrationLogsObj = new CMigrationLogs(m_strProjectId, m_strJobId, m_strSessionId, strLogFilePath);


                            // Checked before waiting for a slot, so once the job is cancelled no
                            // further mappings are started; mappings already running notice the
                            // cancellation through their own checks.
                            if (!m_cancellationTokenSource.IsCancellationRequested)
                            {
                                // WaitOne blocks this loop until a running mapping's finally block
                                // calls Release.
                                SemaphoreForPSTControl.WaitOne();
                                // The lambda captures Pst from the foreach variable, which C#
                                // scopes per iteration, so each task works on its own mapping and
                                // its own log object.
                                listoftask.Add(Task.Run(() => EnumeratePstAndMigrate(Pst, jobInfoDetailObj.Selectedfilter, m_strProjectId, m_strJobId, m_strSessionId, FolderTypeList, SemaphoreForPSTControl, migrationLogsObj)));
                            }
                        }
                        catch (Exception e)
                        {
                            // A failure while preparing one mapping only skips that mapping; the
                            // loop goes on with the next one.
                            string strErrorMessage = e.Message;
                        }
                    }

                    // Waits for every launched task; a task finishes only after its finally block
                    // has disposed the storage and released its slot.
                    Task t = Task.WhenAll(listoftask);
                    t.Wait();

                    // Job-level row with no PST path, marking the whole job Completed once every
                    // mapping has returned, whatever the outcome of the individual mappings.
                    updateMigrationSummary(null, m_strProjectId, m_strJobId, m_strSessionId, string.Empty, "Completed", string.Empty, string.Empty);

                    m_timerToTrackPauseAndResume?.Dispose();
                    m_timerToKillProcess?.Dispose();
                }
            }
            catch (Exception e)
            {
                string strErrorMessage = e.Message;

            }

        }

        #endregion Public methods

        #region Private methods

        /// <summary>
        /// Migrates one mapping end to end on a worker thread. The order matters: credentials and
        /// the destination user are resolved first, the predefined folders are migrated next and
        /// removed from the selected folder list, and only then are the remaining selected folders
        /// processed, so no folder is migrated twice. Each failure stage writes a Failed PST row
        /// whose remark holds the error text gathered so far, and the finally block always disposes
        /// the storage and releases the semaphore slot.
        /// </summary>
        private void EnumeratePstAndMigrate(CMapping Pst, CFilters selectedfilter, string m_strProjectId, string m_strJobId, string m_strSessionId, List<string> folderTypeList, Semaphore SemaphoreForPSTControl, CMigrationLogs migrationLogsObj)
        {
            // Created before the try so the finally block has an object to dispose; LoadFile below
            // replaces it through ref with the opened PST.
            PersonalStorage personalStorageinfo = new PersonalStorage();
            try
            {
                string strQuery = string.Empty;
                string Error = string.Empty;
                // Writes the Running PST summary row before any validation, so a mapping that
                // fails on credentials still has a row for the Failed update to change.
                WriteMigrationSummary(m_strProjectId, m_strJobId, m_strSessionId, Pst);
                // A job paused before this mapping starts waits here, before any network call is
                // made.
                JobPaused(m_strProjectId, m_strJobId, m_strSessionId, 0, null, null, null, Pst.SourceDetail.SourcePath);

                // validateAndCreateConnection fills AccessToken on
                // Pst.DestinationDetail.CredtionalInfo in place; every Graph call below reads the
                // token from that same object, and CheckTokenExpireElseRenew refreshes it there.
                if (validateAndCreateConnection(Pst.DestinationDetail.CredtionalInfo,ref strQuery))
                {
                    CUser objuser = new CUser();
                    CUserProperty UserInfoObj = new CUserProperty();
                    bool ifpresent = false;
                    // Looks up the destination user by the lowercased mail ID; ifpresent reports
                    // whether the user exists and strQuery receives any error text, used as the
                    // Failed remark further down.
                    UserInfoObj = objuser.GetUserDetail(Pst.DestinationDetail.MailId.ToLower(),Pst.DestinationDetail.CredtionalInfo.AccessToken,ref ifpresent,ref strQuery); 
                    
                    if (ifpresent)
                    {
                        // Stores the user's ID on the mapping; mail and contact uploads address
                        // the mailbox by this ID, so it must be set before any folder is migrated.
                        Pst.DestinationDetail.Id = UserInfoObj.id;
                        Pst.DestinationDetail.Type = "User";
                        CEnumeratingPst enumeratingPstObj = new CEnumeratingPst();
                        string strSourcePstId = string.Empty;
                        // LoadFile opens the PST into personalStorageinfo and reports through
                        // strSourcePstId; only an empty value together with a non-null storage
                        // object lets migration continue, and any other value becomes the remark
                        // of the Failed row.
                        enumeratingPstObj.LoadFile(Pst.SourceDetail.SourcePath, ref personalStorageinfo, ref strSourcePstId);
                        
                        if (string.IsNullOrEmpty(strSourcePstId) && personalStorageinfo != null)
                        {
                            migrationLogsObj.WriteMigrationLogs("Start Pst Migration:" + Pst.SourceDetail.SourcePath);
                            JobPaused(m_strProjectId, m_strJobId, m_strSessionId, 0, null, null, null, Pst.SourceDetail.SourcePath);

                            // Must run before the loop below: it migrates the predefined folders,
                            // removes them from Pst.SourceDetail.Folders, and sets
                            // FolderDefaultName on their selected subfolders, which the per-folder
                            // path builders then use as the first path segment.
                            MigrateDefaultFolder(Pst, selectedfilter, personalStorageinfo, m_strProjectId, m_strJobId, m_strSessionId, migrationLogsObj);

                            // Iterates what is left of the selected folders after
                            // MigrateDefaultFolder removed the predefined ones.
                            foreach (CfolderDetails items in Pst.SourceDetail.Folders)
                            {
                                try
                                {
                                    // A pause blocks here between folders; the cancellation check
                                    // right after it covers a stop that arrives while the job is
                                    // paused.
                                    JobPaused(m_strProjectId, m_strJobId, m_strSessionId, 0, null, null, null, Pst.SourceDetail.SourcePath);
                                    if (!m_cancellationTokenSource.IsCancellationRequested)
                                    {
                                        FolderInfo folderDetailObj = new FolderInfo();
                                        string strError = string.Empty;
                                        // Locates the folder by the entry ID stored in the job;
                                        // strError is non-empty when the folder cannot be opened,
                                        // and that folder is then skipped with a Running PST row.
                                        enumeratingPstObj.getFolderInfo(personalStorageinfo, items.EntryId, ref folderDetailObj, ref strError);
                                        if (string.IsNullOrEmpty(strError))
                                        {
                                            //Check whether token has expired.
                                            CheckTokenExpireElseRenew(Pst.DestinationDetail.CredtionalInfo);

                                            // Folders whose container class is not in
                                            // folderTypeList are skipped without any summary row.
                                            string strType = folderDetailObj.ContainerClass.ToLower();
                                            if (folderTypeList.Exists(x => x.ToLower() == strType))
                                            {
                                                MessageInfoCollection messageInfos = new MessageInfoCollection();
                                                // ListfolderMessages fills messageInfos with the
                                                // folder's item headers only; the items themselves
                                                // are extracted later, one at a time, by the reader
                                                // or the calendar loop.
                                                enumeratingPstObj.ListfolderMessages(ref messageInfos, folderDetailObj);
                                                migrationLogsObj.WriteMigrationLogs("Going for folder: " + items.FolderName + "Type of Folder: " + strType + "Total Items Count: " + messageInfos.Count.ToString());
                                                // strError is passed by ref, but the per-type
                                                // migrators keep their own error text and report it
                                                // through the folder's summary rows rather than
                                                // through this variable.
                                                MigrateData(messageInfos, selectedfilter, folderDetailObj, items, ref strError, personalStorageinfo, Pst, m_strProjectId, m_strJobId, m_strSessionId, migrationLogsObj);
                                            }
                                            
                                        }
                                        else
                                        {
                                            strQuery = "Error in loading Folder.\r\n" + strError;
                                            Error = string.Empty;
                                            updateMigrationSummary(Pst.SourceDetail.SourcePath, m_strProjectId, m_strJobId, m_strSessionId, strQuery, "Running","Running", Error);
                                        }
                                    }
                                    else
                                    {
                                        // On cancellation every remaining folder iteration
                                        // rewrites the PST row as cancelled, stamped with the
                                        // current time as end time.
                                        Error = DateTime.Now.ToString();
                                        updateMigrationSummary(Pst.SourceDetail.SourcePath, m_strProjectId, m_strJobId, m_strSessionId, "", "Completed", "Cancelled by User.", Error);
                                    }
                                }
                                catch (Exception e)
                                {
                                    string strErrorMessage = e.Message;
                                }
                            }

                            // After the folder loop the PST row gets PstStatus Completed (Cancelled
                            // by User. after a stop) with the current time as end time; per-folder
                            // outcomes are kept in the detail rows.
                            Error = DateTime.Now.ToString();
                            updateMigrationSummary(Pst.SourceDetail.SourcePath, m_strProjectId, m_strJobId, m_strSessionId, "", "Running", m_cancellationTokenSource.IsCancellationRequested ? "Cancelled by User." : "Completed", Error);


                        }
                        else
                        {
                            // Reached when LoadFile reported text in strSourcePstId or produced no
                            // storage object.
                            Error = DateTime.Now.ToString();
                            updateMigrationSummary(Pst.SourceDetail.SourcePath, m_strProjectId, m_strJobId, m_strSessionId, strSourcePstId, "Running", "Failed", Error);
                        }
                    }
                    else
                    {
                        // The destination user was not found; strQuery holds the lookup error.
                        Error = DateTime.Now.ToString();
                        updateMigrationSummary(Pst.SourceDetail.SourcePath, m_strProjectId, m_strJobId, m_strSessionId, strQuery, "Running", "Failed", Error);
                    }
                }
                else
                {
                    // Credential validation or token generation failed; strQuery holds the error
                    // text returned by validateAndCreateConnection.
                    Error = DateTime.Now.ToString();
                    updateMigrationSummary(Pst.SourceDetail.SourcePath, m_strProjectId, m_strJobId, m_strSessionId, strQuery, "Running", "Failed", Error);
                }
            }
            catch (Exception e)
            {
                string strErrorMessage = e.Message;
            }
            finally
            {
                // Runs on every exit path, so the PST file is released and a semaphore slot is
                // returned, which lets startMigration launch the next waiting mapping.
                personalStorageinfo?.Dispose();
                SemaphoreForPSTControl.Release();
            }
        }
        /// <summary>
        /// Routes one ordinary folder to the migrator for its container class, but only when the
        /// matching item type is enabled in ItemFilter. Before migrating it writes both the final
        /// detail row and the temporary progress row with the folder's item count, because the
        /// migrators later update the final row and delete the temporary row by folder entry ID. A
        /// folder whose item type is disabled gets no rows at all.
        /// </summary>
        private void MigrateData(MessageInfoCollection messageInfos, CFilters selectedfilter, FolderInfo folderInfo, CfolderDetails folder, ref string strErrorMessage, PersonalStorage personalStorageinfo, CMapping pst, string m_strProjectId, string m_strJobId, string m_strSessionId, CMigrationLogs migrationLogsObj)
        {
            try
            {
                string FolderTypeName = folderInfo.ContainerClass;
                // Mail branch: notes, IMAP, posts, group welcome mail, folders with no container
                // class, and any class containing ipf.note. Classes are lowercased before
                // comparison except in the Contains test, which uses the original casing.
                if (FolderTypeName.ToLower() == "ipf.note" || FolderTypeName.ToLower() == "" || FolderTypeName.ToLower() == "ipf.imap" || FolderTypeName.Contains("ipf.note") || FolderTypeName.ToLower() == "ipf.post" || FolderTypeName.ToLower() == "ipm.note.groupmailbox.welcomeemail")
                {
                    if (selectedfilter.ItemFilter.Email == true)
                    {
                        WriteMigrationSummaryDetail(folder, m_strProjectId, m_strJobId, m_strSessionId, pst, messageInfos.Count.ToString());
                        WriteTempMigrationSummaryDetail(folder, m_strProjectId, m_strJobId, m_strSessionId, pst, messageInfos.Count.ToString());
                        MigrateMails(messageInfos, selectedfilter, folderInfo, personalStorageinfo, pst, m_strProjectId, m_strJobId, m_strSessionId, folder, ref strErrorMessage, migrationLogsObj);
                    }
                }
                else if (FolderTypeName.ToLower() == "ipf.task")
                {
                    if (selectedfilter.ItemFilter.Task == true)
                    {
                        WriteMigrationSummaryDetail(folder, m_strProjectId, m_strJobId, m_strSessionId, pst, messageInfos.Count.ToString());
                        WriteTempMigrationSummaryDetail(folder, m_strProjectId, m_strJobId, m_strSessionId, pst, messageInfos.Count.ToString());
                        MigrateTasks(messageInfos, selectedfilter, folderInfo, personalStorageinfo, pst, m_strProjectId, m_strJobId, m_strSessionId, folder, ref strErrorMessage, migrationLogsObj);
                    }
                }
                else if (FolderTypeName.ToLower() == "ipf.appointment")
                {
                    if (selectedfilter.ItemFilter.Calendar == true)
                    {
                        WriteMigrationSummaryDetail(folder, m_strProjectId, m_strJobId, m_strSessionId, pst, messageInfos.Count.ToString());
                        WriteTempMigrationSummaryDetail(folder, m_strProjectId, m_strJobId, m_strSessionId, pst, messageInfos.Count.ToString());
                        MigrateCalendar(messageInfos, selectedfilter, folderInfo, personalStorageinfo, pst, m_strProjectId, m_strJobId, m_strSessionId, folder, ref strErrorMessage, migrationLogsObj);
                    }
                }
                else if (FolderTypeName.ToLower() == "ipf.contact" || FolderTypeName.ToLower() == "ipf.contact.moc.quickcontacts")
                {
                    if (selectedfilter.ItemFilter.Contact == true)
                    {
                        WriteMigrationSummaryDetail(folder, m_strProjectId, m_strJobId, m_strSessionId, pst, messageInfos.Count.ToString());
                        WriteTempMigrationSummaryDetail(folder, m_strProjectId, m_strJobId, m_strSessionId, pst, messageInfos.Count.ToString());
                        MigrateContacts(messageInfos, selectedfilter, folderInfo, personalStorageinfo, pst, m_strProjectId, m_strJobId, m_strSessionId, folder, ref strErrorMessage,migrationLogsObj);
                    }
                }
            }
            catch (Exception e)
            {
                string strErrorMessage1 = e.Message;
            }
        }

        /// <summary>
        /// Migrates one ordinary mail folder and closes out its summary rows. An excluded folder is
        /// closed as Success with the exclusion reason as remark and zero processed items.
        /// Otherwise the destination folder path is resolved, the reader/writer pipeline runs, and
        /// the final status comes from GetFolderStatus comparing processed plus filtered items with
        /// the folder's item count. When the destination folder cannot be resolved no items are
        /// processed, and the status follows from those zero counts.
        /// </summary>
        private void MigrateMails(MessageInfoCollection messageInfos, CFilters selectedfilter, FolderInfo folderInfo, PersonalStorage personalStorageinfo, CMapping Pst, string m_strProjectId, string m_strJobId, string m_strSessionId, CfolderDetails folder, ref string strErrorMessage1, CMigrationLogs migrationLogsObj)
        {
            try
            {
                // Counters start at zero for each folder; MailMigratinMthd adds onto them through
                // ref.
                int filteredItems = 0;
                int iProcessedItems = 0;
                string strStatus = string.Empty;
                string strFolderId = string.Empty;
                string strErrorMessage = string.Empty;
                string strDestinationfolderName = string.Empty;
                // Detail file name with the same base as MigrationPstDetailPath in the PST
                // summary, passed so the final update goes to the matching detail file.
                string strFileName = Path.GetFileNameWithoutExtension(Pst.SourceDetail.SourcePath) + "_" + Pst.DestinationDetail.MailId + ".xml";

                // On exclusion strErrorMessage holds the reason text, which becomes the remark of
                // a Success row with zero processed items.
                if (CheckFolderFilter(folder.FolderName.ToLower(), messageInfos, selectedfilter,ref strErrorMessage))
                {
                    strStatus = "Success";
                    migrationLogsObj.WriteMigrationLogs(strErrorMessage);
                    UpdateMigrationSummaryDetail(Pst.SourceDetail.SourcePath, m_strProjectId, m_strJobId, m_strSessionId, strErrorMessage, strStatus, strFileName, iProcessedItems, folder, strDestinationfolderName, filteredItems.ToString());
                    RemoveTempMigrationSummaryDetail(m_strProjectId, m_strJobId, m_strSessionId, folder.EntryId);
                    return;
                }

                // Fills strFolderId, strDestinationfolderName and strErrorMessage; the upload runs
                // only when an ID came back and no error text was set.
                CreateMessageFolder(folder, Pst.DestinationDetail, ref strFolderId, ref strErrorMessage, ref strDestinationfolderName, selectedfilter, migrationLogsObj);

                if (strFolderId != string.Empty && strErrorMessage == string.Empty)
                {
                    MailMigratinMthd(strFolderId, Pst, messageInfos, ref strErrorMessage, personalStorageinfo, ref iProcessedItems, m_strProjectId, m_strJobId, m_strSessionId, strDestinationfolderName, folder.EntryId, selectedfilter, ref filteredItems, migrationLogsObj);
                }

                //Get folder status
                GetFolderStatus(messageInfos.Count, iProcessedItems, filteredItems, ref strStatus, m_cancellationTokenSource);

                //Update job history 
                UpdateMigrationSummaryDetail(Pst.SourceDetail.SourcePath, m_strProjectId, m_strJobId, m_strSessionId, strErrorMessage, strStatus, strFileName, iProcessedItems, folder, strDestinationfolderName, filteredItems.ToString());
                // Deletes the temporary progress row after the final detail row is written, on
                // both the normal and the excluded path.
                RemoveTempMigrationSummaryDetail(m_strProjectId, m_strJobId, m_strSessionId, folder.EntryId);
            }
            catch (Exception e)
            {
                string strErrorMessage = e.Message;
            }
        }


        /// <summary>
        /// Builds the destination folder path as a list of segments from the backslash-separated
        /// source path and asks CEmail for the matching mail folder ID, returning it, the
        /// destination name and any error through the ref parameters. SeparateFolder, when set, is
        /// always added first. Example with source Top\Inbox\Projects: skipFolderHirerachy gives
        /// [Projects]; skipFirtstFolderHirerachy with skipLevel 1 gives [Inbox, Projects] and with
        /// skipLevel 3 gives [Projects]; with neither option all three segments are kept.
        /// </summary>
        private void CreateMessageFolder(CfolderDetails folder, CDestination destinationDetail, ref string FolderId, ref string Error, ref string destinationFolderName, CFilters selectedfilter, CMigrationLogs migrationLogsObj)
        {
            try
            {
                // The token is renewed first because GetMailFolderId below reads AccessToken
                // directly.
                CheckTokenExpireElseRenew(destinationDetail.CredtionalInfo);
                migrationLogsObj.WriteMigrationLogs("Going for retrieving folderId :" + folder.FolderName);

                List<string> newfolderlist = new List<string>();
                // Source path segments split on backslash; a path without backslashes gives a
                // single segment.
                List<string> tempnewfolderlist = folder.FolderName.Split('\\').ToList();
                if (!string.IsNullOrEmpty(selectedfilter.SeparateFolder))
                {
                    // SeparateFolder, when set, becomes the outermost destination folder.
                    newfolderlist.Add(selectedfilter.SeparateFolder);
                }

                if (selectedfilter.skipFolderHirerachy)
                {
                    // Flattened hierarchy: only the leaf folder name is kept, under the separate
                    // folder if one is set.
                    newfolderlist.Add(tempnewfolderlist.Last());
                }
                else if (selectedfilter.skipFirtstFolderHirerachy)
                {
                    // A single-segment path, or a skip level that would leave nothing, falls back
                    // to the last segment so the list never ends up without a folder name;
                    // otherwise GetRange(skipLevel, count - skipLevel) keeps the tail of the path.
                    if (tempnewfolderlist.Count == 1 || (selectedfilter.skipLevel >= tempnewfolderlist.Count))
                    {
                        newfolderlist.Add(tempnewfolderlist.Last());
                    }
                    else
                    {
                        newfolderlist.AddRange(tempnewfolderlist.GetRange(selectedfilter.skipLevel, (tempnewfolderlist.Count - selectedfilter.skipLevel)));
                    }
                }
                else
                {
                    foreach (string items in tempnewfolderlist)
                    {
                        newfolderlist.Add(items);
                        // When the folder sits under a predefined folder, ChangeFolderName stored
                        // that folder's standard name, and it replaces the first entry of the list
                        // being built, so the destination root matches the default folder that
                        // MigrateDefaultFolder used.
                        if (!string.IsNullOrEmpty(folder.FolderDefaultName))
                        {
                            newfolderlist[0] = folder.FolderDefaultName;
                        }
                    }
                }

                CEmail mailObj = new CEmail();
                // Returns the destination folder ID; destinationFolderName and Error come back
                // through ref, and a non-empty Error makes MigrateMails skip the upload.
                FolderId = mailObj.GetMailFolderId(newfolderlist, destinationDetail.CredtionalInfo.AccessToken, destinationDetail.MailId, ref destinationFolderName, ref Error);
                if (!string.IsNullOrEmpty(Error))
                {
                    migrationLogsObj.WriteMigrationLogs("Error occur while retrieving folder ID:" + folder.FolderName + "\r\n" + Error);
                }
                else
                {
                    migrationLogsObj.WriteMigrationLogs("folder Id Retrieved:" + destinationFolderName);
                }
            }
            catch (Exception e)
            {
                string strErrorMessage = e.Message;
            }

        }

        /// <summary>
        /// Runs one producer task and one consumer task over a queue of at most 50 extracted
        /// messages: MessageReaderMthd extracts, filters and enqueues, and MailMessageWriterMthd
        /// uploads each message and records its key in the folder's ID store. The calling thread
        /// waits for both, then adds their counts and error text onto the ref arguments. The ID
        /// store is keyed by source PST ID, destination mail ID and folder entry ID, and is closed
        /// in finally whatever happened.
        /// </summary>
        public void MailMigratinMthd(string strFolderId, CMapping PstDetail, MessageInfoCollection messageInfos, ref string error, PersonalStorage personalStorageinfo, ref int iProcessedItems, string m_strProjectId, string m_strJobId, string m_strSessionId, string destinationFolderName, string folderEntryId, CFilters selectedfilter, ref int filteredItems, CMigrationLogs migrationLogsObj)
        {
            // Declared outside the try so the finally block can close it.
            CReadWriteMigCentralDb writeMigCentralDbObj = null;
            try
            {
                //Declaring variables...
                bool IsAllreadyMigrated = false;

                // OpenDb returning true is taken to mean this folder was migrated before, which is
                // what enables the duplicate check in the reader when SkipIncremental is set.
                writeMigCentralDbObj = new CReadWriteMigCentralDb(PstDetail.SourceDetail.SourcePstId, PstDetail.DestinationDetail.MailId, folderEntryId, CCommonClass.CModules.Email);
                if (writeMigCentralDbObj.OpenDb())
                {
                    IsAllreadyMigrated = true;
                }

                // Creates the ID table; called whether or not the store already existed, and its
                // result is not checked.
                CreateTable(writeMigCentralDbObj);

                // Shared with both tasks and read back only after both have finished, so the sums
                // added to the ref arguments are complete.
                int iItemCount = 0;
                int iFilteredItems = 0;
                string strErrorReader = "";
                string strErrorWriter = "";
                CMapiQueue Queue = new CMapiQueue();

                // Bounded at 50, so Add blocks in the reader once 50 extracted messages are
                // waiting, which limits how many MAPI messages are held in memory at once.
                BlockingCollection<MapiMessage> MapiList = new BlockingCollection<MapiMessage>(50);

                //Creating tasks...
                List<Task> lstTaskReader = new List<Task>();
                List<Task> lstTaskWriter = new List<Task>();


                migrationLogsObj.WriteMigrationLogs("start migrating mails: \r\n + Total mail Count: " + messageInfos.Count.ToString());

                // The Task.Run lambdas capture these locals, and the ref arguments inside them
                // refer to the captured variables, so counts and error strings written by the
                // tasks are visible here after the waits.
                lstTaskReader.Add(Task.Run(() =>
                {
                    try
                    {
                        // iItemCount is passed to both tasks by ref: the writer increments it per
                        // upload and the reader only reads it for its progress and pause rows, so
                        // those rows show the writer's current count.
                        MessageReaderMthd(messageInfos, personalStorageinfo, PstDetail, MapiList, writeMigCentralDbObj, folderEntryId, destinationFolderName, selectedfilter, m_strProjectId, m_strJobId, m_strSessionId, IsAllreadyMigrated, migrationLogsObj, ref iItemCount, ref iFilteredItems, ref strErrorReader);
                    }
                    catch (Exception e)
                    {
                        string strErrorMessage = e.Message;
                    }
                    finally
                    {
                        // CompleteAdding in finally ends the writer's consuming loop whether the
                        // reader finishes, stops at the trial limit or throws; without it the
                        // writer would wait for more items indefinitely.
                        MapiList.CompleteAdding();
                    }
                }));

                lstTaskWriter.Add(Task.Run(() =>
                {
                    try
                    {
                        MailMessageWriterMthd(PstDetail, MapiList, writeMigCentralDbObj, strFolderId, folderEntryId, destinationFolderName, selectedfilter, m_strProjectId, m_strJobId, m_strSessionId, migrationLogsObj, ref iItemCount, ref strErrorWriter);
                    }
                    catch (Exception e)
                    {
                        string strErrorMessage = e.Message;
                    }
                })
                    );
                var readertask = Task.WhenAll(lstTaskReader);
                // The reader is awaited before the writer; the writer ends only after the queue
                // has been marked complete and drained.
                readertask.Wait();
                var writertask = Task.WhenAll(lstTaskWriter);
                writertask.Wait();

                // Reader and writer errors are joined with a newline and appended to the caller's
                // error; iProcessedItems now holds successful uploads and filteredItems the date
                // and duplicate skips.
                iProcessedItems = iProcessedItems + iItemCount;
                filteredItems = filteredItems + iFilteredItems;
                strErrorReader = strErrorReader.Trim() + "\n" + strErrorWriter.Trim();

                error = error + strErrorReader;
                // Gives a pause that arrived after the last item a chance to block here before the
                // folder is closed out.
                JobPaused(m_strProjectId, m_strJobId, m_strSessionId, iProcessedItems, folderEntryId, destinationFolderName, error, PstDetail.SourceDetail.SourcePath);

                //add this block to handle cacel of job.
                if (m_cancellationTokenSource.IsCancellationRequested)
                {
                    // Marks the temporary row cancelled; MigrateMails then derives Cancelled by
                    // User. from the same token for the final row and deletes the temporary row.
                    UpdateTempMigrationSummaryDetail(m_strProjectId, m_strJobId, m_strSessionId, error, "Cancelled by User.", iProcessedItems, folderEntryId, destinationFolderName,null);
                }
            }
            catch (Exception e)
            {
                string strErrorMessage = e.Message;
            }
            finally
            {
                //Close database connection.
                try
                {
                    // The store is closed even after exceptions, and a failure while closing is
                    // swallowed so it cannot stop the caller's close-out.
                    if (writeMigCentralDbObj != null)
                    {
                        writeMigCentralDbObj.CloseDb();
                    }
                }
                catch (Exception ex)
                {
                    string strErrorMessage = ex.Message;
                }
            }
        }


        /// <summary>
        /// Consumer side of the mail pipeline: takes messages until the reader completes the queue,
        /// uploads each to the destination folder through CEmail.CreateMail, and on success counts
        /// it and records its key for later incremental runs. CreateMail can succeed and still
        /// return text in strError; that text is appended to error as a warning. Failed uploads are
        /// logged and appended but not counted, so GetFolderStatus later sees fewer processed
        /// items. Cancellation stops consumption at once and leaves any queued messages unsent.
        /// </summary>
        public void MailMessageWriterMthd(CMapping mapping, BlockingCollection<MapiMessage> mapiMessageList, CReadWriteMigCentralDb writeMigCentralDbObj, string DestinationFolderId, string folderEntryId, string DestinationFolderName, CFilters filters, string strProjectId, string strjobId, string sessionId, CMigrationLogs migrationLogs, ref int iProcessedItems, ref string error)
        {
            try
            {

                // GetConsumingEnumerable removes each message as it is taken and blocks while the
                // queue is empty but not yet marked complete.
                foreach (MapiMessage message in mapiMessageList.GetConsumingEnumerable())
                {
                    try
                    {
                        // A pause blocks here between uploads; the Paused row uses the count
                        // reached so far.
                        JobPaused(strProjectId, strjobId, sessionId, iProcessedItems, folderEntryId, DestinationFolderName, error, mapping.SourceDetail.SourcePath);
                        if (!m_cancellationTokenSource.IsCancellationRequested)
                        {
                            //Check whether token has expired.
                            CheckTokenExpireElseRenew(mapping.DestinationDetail.CredtionalInfo);

                            // A null entry is passed over without counting or logging.
                            if (message != null)
                            {
                                string strError = string.Empty;
                                CEmail objMail = new CEmail();
                                // UploadingTime from the filter is handed to CreateMail with every
                                // message; what it does is decided inside CEmail.
                                if (objMail.CreateMail(mapping.DestinationDetail.Id, mapping.DestinationDetail.CredtionalInfo.AccessToken, DestinationFolderId, message, filters.UploadingTime, ref strError))
                                {
                                    iProcessedItems = iProcessedItems + 1;
                                    // The key is computed with GetMessageId so it matches what
                                    // MessageReaderMthd checks on the next incremental run.
                                    string messageId = GetMessageId(message);
                                    InsertMessageID(writeMigCentralDbObj, messageId);
                                    migrationLogs.WriteMigrationLogs("(SUCCESS)Migrate message" + message.InternetMessageId);
                                    if (!string.IsNullOrEmpty(strError.Trim()))
                                    {
                                        error = error + "\r\n" + strError;
                                        migrationLogs.WriteMigrationLogs("(ERROR)Message Migrated but some error occured" + message.InternetMessageId + "\r\n" + strError);
                                    }
                                }
                                else
                                {
                                    if (!string.IsNullOrEmpty(strError.Trim()))
                                    {
                                        error = error + "\r\n" + strError;
                                    }
                                    migrationLogs.WriteMigrationLogs("(ERROR FAIL)Migrate message" + message.InternetMessageId + "\r\n" + strError);

                                }
                                // The progress row is updated after every message, success or
                                // failure, with the running count and the accumulated error text.
                                UpdateTempMigrationSummaryDetail(strProjectId, strjobId, sessionId, error, "Running", iProcessedItems, folderEntryId, DestinationFolderName, null);
                            }
                        }
                        else
                        {
                            migrationLogs.WriteMigrationLogs("Cancelled by User.");
                            UpdateTempMigrationSummaryDetail(strProjectId, strjobId, sessionId, error, "Cancelled by User.", iProcessedItems, folderEntryId, DestinationFolderName, null);
                            // break leaves the consuming loop; the reader is not signalled here
                            // and stops queuing only when it sees the same cancellation.
                            break;
                        }
                    }
                    catch (Exception e)
                    {
                        // A per-message exception is logged and the loop continues with the next
                        // message.
                        string strErrorMessage = e.ToString();
                        migrationLogs.WriteMigrationLogs("(ERROR FAIL)Migrate message" + message.InternetMessageId + "\r\n" + strErrorMessage);
                    }
                }

            }
            catch (Exception e)
            {
                string strErrorMessage = e.ToString();
                migrationLogs.WriteMigrationLogs("(ERROR)" + strErrorMessage);
            }
        }
        /// <summary>
        /// Builds the key stored in and checked against the migrated-ID store. It prefers the
        /// message's InternetMessageId, then the string value of the MAPI property with the tag
        /// tested below, and finally a key made from subject and creation time in which every run
        /// of non-alphanumeric characters becomes one underscore. Every step is guarded, so the
        /// worst case is an empty string rather than an exception.
        /// </summary>
        private string GetMessageId(MapiMessage mapiMessage)
        {
            string strMessageId = "";
            try
            {
                if (!string.IsNullOrEmpty(mapiMessage.InternetMessageId))
                {
                    strMessageId = mapiMessage.InternetMessageId;
                }

                // Reached only when no InternetMessageId was present.
                if (string.IsNullOrEmpty(strMessageId))
                {
                    try
                    {
                        // Fallback to a raw MAPI property read by numeric tag; a value that is
                        // missing, empty or not a string leaves strMessageId empty.
                        if (mapiMessage.Properties.ContainsKey(268370178L))
                        {
                            string internetMessageId = "";
                            try
                            {
                                internetMessageId = (string)(mapiMessage.Properties[(long)268370178L].GetValue());
                                if (!string.IsNullOrEmpty(internetMessageId))
                                {
                                    strMessageId = internetMessageId;
                                }
                            }
                            catch (Exception ex)
                            {
                                string strErrorMessage = ex.Message;
                            }
                        }

                    }
                    catch (Exception ex)
                    {
                        string strErrorMessage = ex.Message;
                    }
                }

                // Last resort: subject plus creation time. Two messages with the same subject and
                // creation time get the same key, so an incremental run treats the second one as
                // already migrated.
                if (string.IsNullOrEmpty(strMessageId))
                {
                    string strSubject = "";
                    string strCreationTime = "";
                    try
                    {
                        // Reading Subject can throw on a damaged item; that case is treated as
                        // having no subject.
                        strSubject = mapiMessage.Subject;
                    }
                    catch (Exception e)
                    {
                            string strErrorMessage = e.Message;
                    }

                    if (string.IsNullOrEmpty(strSubject))
                    {
                        // A missing subject is replaced by a fixed placeholder so the key always
                        // has a subject part.
                        strSubject = "KernelTemp";
                    }

                    try
                    {
                        // The creation time is read from a MAPI property by numeric tag and cast
                        // to DateTime; a value of any other type throws into the catch below.
                        if (mapiMessage.Properties.ContainsKey(805765184))
                        {
                            DateTime creationTime = (DateTime)(mapiMessage.Properties[805765184].GetValue());
                            // Formatted with a fixed pattern so the same creation time always
                            // gives the same text before sanitizing.
                            string formattedCreationTime = creationTime.ToString("yyyy-MM-ddTHH:mm:ssZ");
                            if (!string.IsNullOrEmpty(formattedCreationTime))
                                strCreationTime = formattedCreationTime;
                        }
                    }
                    catch (Exception ex)
                    {
                        // A read or cast failure uses the same fixed placeholder as a missing
                        // time.
                        strCreationTime = "KernelCreationDate";
                        string error = ex.Message;
                    }

                    if (string.IsNullOrEmpty(strCreationTime))
                    {
                        strCreationTime = "KernelCreationDate";
                    }
                    strMessageId = strSubject + strCreationTime;
                    string input = strMessageId;
                    string pattern = "[^a-zA-Z0-9]";
                    string replacement = "_";

                    // Example: a subject of Re: Q&A! becomes Re__Q_A_ after the first replace and
                    // Re_Q_A_ after runs of underscores are collapsed; the time text is treated
                    // the same way, its dashes and colons becoming underscores.
                    var sanitized = Regex.Replace(input, pattern, replacement);
                    strMessageId = Regex.Replace(sanitized, @"_+", "_");
                }
            }
            catch(Exception ex)
            {
                string strErrorMessage = ex.ToString();
            }
            // Returned even after an unexpected exception, in which case it may be empty.
            return strMessageId;
        }

        /// <summary>
        /// Producer side shared by the mail, contact and task pipelines: walks the folder's item
        /// headers in order, extracts each message, drops those outside the date range or already
        /// in the ID store, and adds the rest to the bounded queue for the writer. iProcessedItems
        /// is only read here for progress rows, while iFilterItems counts every skip. The trial
        /// limit is applied per folder and ends the loop with a message in error.
        /// </summary>
        public void MessageReaderMthd(MessageInfoCollection messageInfolist, PersonalStorage personalStorage, CMapping mapping, BlockingCollection<MapiMessage> mapiMessagesList, CReadWriteMigCentralDb writeMigCentralDbObj, string folderEntryId, string DestinationFolderName, CFilters filters, string strProjectId, string strjobId, string sessionId, bool IsAlreadyMigrated, CMigrationLogs migrationLogs, ref int iProcessedItems, ref int iFilterItems, ref string error)
        {
            try
            {
                // A null collection queues nothing; the caller's finally still completes the
                // queue.
                if (messageInfolist != null)
                {
                    // The trial counter counts queued items and duplicate skips but not
                    // date-filter skips. When the validator reports a demo license the loop stops
                    // once the counter reaches 50: the check runs at the top of each iteration, so
                    // the header after the 50th counted one triggers the break.
                    int iTrialCounter = 0;
                    int iSkipCount = 50;
                    foreach (MessageInfo message in messageInfolist)
                    {
                        try
                        {
                            string Error1 = "";
                            // The demo check comes before the pause and cancellation checks, so
                            // the limit is applied even while the job is pausing or stopping.
                            if (m_licenseValidator.CheckForDemo(ref Error1))
                            {
                                if (iSkipCount == iTrialCounter)
                                {
                                    error = "License Limit Exceeded.You have limit of 50 items per folder to migrate in trial version.";
                                    break;
                                }
                            }
                            // Pause check before each extraction. Once the job is cancelled, the
                            // remaining headers are still iterated, but nothing is extracted or
                            // queued.
                            JobPaused(strProjectId, strjobId, sessionId, iProcessedItems, folderEntryId, DestinationFolderName, error, mapping.SourceDetail.SourcePath);
                            if (!m_cancellationTokenSource.IsCancellationRequested)
                            {
                                MapiMessage mailMessage = null;

                                try
                                {
                                    // An extraction failure leaves mailMessage null and the item
                                    // is skipped silently, counted neither as processed nor as
                                    // filtered.
                                    mailMessage = personalStorage.ExtractMessage(message);
                                }
                                catch (Exception e)
                                {
                                    string strErrorMessage = e.Message;
                                }
                                if (mailMessage != null)
                                {
                                    if (filters.DateFilter != null)
                                    {
                                        // Inclusive on both ends against DeliveryTime, so an item
                                        // delivered exactly at StartDate or at EndDate is kept.
                                        // Out-of-range items count as filtered and are reported at
                                        // once.
                                        if (mailMessage.DeliveryTime >= filters.DateFilter.StartDate && filters.DateFilter.EndDate >= mailMessage.DeliveryTime)
                                        {
                                        }
                                        else
                                        {
                                            iFilterItems = iFilterItems + 1;
                                            migrationLogs.WriteMigrationLogs("Skip message date filter Applied " + mailMessage.InternetMessageId);
                                            UpdateTempMigrationSummaryDetail(strProjectId, strjobId, sessionId, error, "Running", iProcessedItems, folderEntryId, DestinationFolderName, iFilterItems.ToString());
                                            continue;
                                        }
                                    }

                                    // The duplicate check runs only when SkipIncremental is set
                                    // and the ID store already existed before this folder started;
                                    // on a first run every in-range message is queued.
                                    if (filters.SkipIncremental)
                                    {
                                        if (IsAlreadyMigrated)
                                        {
                                            string messageId = GetMessageId(mailMessage);
                                            if (!CheckMessageMigrated(writeMigCentralDbObj, messageId))
                                            {
                                                //Add current message in the blocking collection so that the writer can write it to the destination file.
                                                mapiMessagesList.Add(mailMessage);

                                                iTrialCounter++;
                                            }
                                            else
                                            {
                                                // A duplicate counts as filtered, so GetFolderStatus
                                                // treats it as accounted for, and it also counts
                                                // toward the trial limit.
                                                iFilterItems = iFilterItems + 1;
                                                iTrialCounter++;
                                                migrationLogs.WriteMigrationLogs("Skip already migrated" + mailMessage.InternetMessageId);
                                                UpdateTempMigrationSummaryDetail(strProjectId, strjobId, sessionId, error, "Running", iProcessedItems, folderEntryId, DestinationFolderName, iFilterItems.ToString());
                                            }
                                        }
                                        else
                                        {
                                            // No store existed before this folder, so every
                                            // in-range message is queued.
                                            mapiMessagesList.Add(mailMessage);
                                            iTrialCounter++;
                                        }
                                    }
                                    else
                                    {
                                        //Add current message in the blocking collection so that the writer can write it to the destination file.
                                        mapiMessagesList.Add(mailMessage);
                                        iTrialCounter++;
                                    }
                                }

                            }
                        }
                        catch (Exception e)
                        {
                            // A per-item failure is logged; the message is neither queued nor
                            // counted.
                            string strErrorMessage = e.ToString();
                            migrationLogs.WriteMigrationLogs("Error Occur while Enqueue Message:" + strErrorMessage);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                string strErrorMessage = e.ToString();
                migrationLogs.WriteMigrationLogs("Error Occur in Main Catch MessageReaderMthd:" + strErrorMessage);
            }
        }

        /// <summary>
        /// Returns true when a folder should be skipped as a whole, with the reason in Status. The
        /// empty-folder test has priority: when ExcludeEmptyFolder is set, the deleted-folder test
        /// is not evaluated at all and a non-empty folder returns false. Any exception also returns
        /// false, so the folder is migrated.
        /// </summary>
        public bool CheckFolderFilter(string StrFolderName, MessageInfoCollection messageInfos, CFilters filters,ref string Status)
        {
            try
            {
                if (filters.ExcludeEmptyFolder == true)
                {
                    if (messageInfos.Count == 0)
                    {
                        Status = "Exclude Empty folders";
                        return true;
                    }
                }
                else if (filters.ExcludeDeletedFolder == true)
                {
                    // Expects a lowercased path; both callers pass FolderName.ToLower().
                    if (CheckIsDeletedFolder(StrFolderName) == true)
                    {
                        Status = "Exclude Deleted folders";
                        return true;
                    }
                }
                return false;
            }
            catch (Exception e)
            {
                string strErrorMessage = e.Message;
                return false;
            }
        }

        /// <summary>
        /// Same close-out sequence as MigrateMails for contact folders: skip with a Success row
        /// when excluded, otherwise resolve the destination contact folder, run the contact
        /// pipeline, and derive the status from the counts.
        /// </summary>
        private void MigrateContacts(MessageInfoCollection messageInfos, CFilters selectedfilter, FolderInfo folderInfo, PersonalStorage personalStorageinfo, CMapping Pst, string m_strProjectId, string m_strJobId, string m_strSessionId, CfolderDetails folder, ref string strErrorMessage1,CMigrationLogs migrationLogsObj)
        {
            try
            {
                int filteredItems = 0;
                int iProcessedItems = 0;
                string strStatus = string.Empty;
                string strFolderId = string.Empty;
                string strErrorMessage = string.Empty;
                string strDestinationfolderName = string.Empty;
                string strFileName = Path.GetFileNameWithoutExtension(Pst.SourceDetail.SourcePath) + "_" + Pst.DestinationDetail.MailId + ".xml";

                if (CheckFolderFilter(folder.FolderName.ToLower(), messageInfos, selectedfilter,ref strErrorMessage))
                {
                    strStatus = "Success";
                    migrationLogsObj.WriteMigrationLogs(strErrorMessage);
                    UpdateMigrationSummaryDetail(Pst.SourceDetail.SourcePath, m_strProjectId, m_strJobId, m_strSessionId, strErrorMessage, strStatus, strFileName, iProcessedItems, folder, strDestinationfolderName,filteredItems.ToString());
                    RemoveTempMigrationSummaryDetail(m_strProjectId, m_strJobId, m_strSessionId, folder.EntryId);
                    return;
                }

                // The destination folder is resolved by CreatecontactFolder, which addresses the
                // mailbox by the user ID set in EnumeratePstAndMigrate.
                CreatecontactFolder(folder, Pst.DestinationDetail, selectedfilter, ref strFolderId, ref strErrorMessage, ref strDestinationfolderName, migrationLogsObj);

                if (strFolderId != string.Empty && string.IsNullOrEmpty(strErrorMessage))
                {
                    ContactMigratinMthd(strFolderId, Pst, messageInfos, ref strErrorMessage, personalStorageinfo, ref iProcessedItems, m_strProjectId, m_strJobId, m_strSessionId, strDestinationfolderName, folder.EntryId, selectedfilter, ref filteredItems,migrationLogsObj);
                }

                //Get folder status
                GetFolderStatus(messageInfos.Count, iProcessedItems, filteredItems, ref strStatus, m_cancellationTokenSource);

                //Update job history 
                UpdateMigrationSummaryDetail(Pst.SourceDetail.SourcePath, m_strProjectId, m_strJobId, m_strSessionId, strErrorMessage, strStatus, strFileName, iProcessedItems, folder, strDestinationfolderName,filteredItems.ToString());
                RemoveTempMigrationSummaryDetail(m_strProjectId, m_strJobId, m_strSessionId, folder.EntryId);
            }
            catch (Exception e)
            {
                string strErrorMessage = e.Message;
            }
        }

        /// <summary>
        /// Builds the destination contact folder path like the mail version but without
        /// SeparateFolder: the first segment is replaced by FolderDefaultName before any trimming,
        /// then the hierarchy options choose the segments. Example: Contacts\Friends\Work with
        /// skipFirtstFolderHirerachy and skipLevel 1 gives [Friends, Work]. An empty ID from
        /// GetContactFolderId is logged together with the error text.
        /// </summary>
        private void CreatecontactFolder(CfolderDetails folder, CDestination destinationDetail, CFilters selectedfilter, ref string strFolderId, ref string error, ref string destinationfolderName,CMigrationLogs migrationLogsObj)
        {
            try
            {
                CheckTokenExpireElseRenew(destinationDetail.CredtionalInfo);
                migrationLogsObj.WriteMigrationLogs("Going for retrieving Contact folder id:" + folder.FolderName);

                // Split source path; its first segment is the source root.
                List<string> newfolderlist = folder.FolderName.Split('\\').ToList();
                List<string> tempnewfolderlist = new List<string>();
                // Because index 0 is replaced before the skip options, the default name survives
                // with skipLevel 0, while any skip level of 1 or more drops it.
                if (newfolderlist.Count > 0)
                {
                    if (!string.IsNullOrEmpty(folder.FolderDefaultName))
                    {
                        newfolderlist[0] = folder.FolderDefaultName;
                    }
                }

                if (selectedfilter.skipFolderHirerachy)
                {
                    tempnewfolderlist.Add(newfolderlist.Last());
                }
                else if (selectedfilter.skipFirtstFolderHirerachy)
                {
                    if (newfolderlist.Count == 1 || (selectedfilter.skipLevel >= newfolderlist.Count))
                    {
                        tempnewfolderlist.Add(newfolderlist.Last());
                    }
                    else
                    {
                        tempnewfolderlist.AddRange(newfolderlist.GetRange(selectedfilter.skipLevel, (newfolderlist.Count - selectedfilter.skipLevel)));
                    }
                }
                else
                {
                    foreach (string items in newfolderlist)
                    {
                        tempnewfolderlist.Add(items);
                    }
                }

                CContact objcontact = new CContact();
                // Here an empty ID alone triggers the log line, and the error text is included in
                // it.
                strFolderId = objcontact.GetContactFolderId(destinationDetail.CredtionalInfo.AccessToken, destinationDetail.Id, tempnewfolderlist, ref destinationfolderName, ref error);
                if (string.IsNullOrEmpty(strFolderId))
                {
                    migrationLogsObj.WriteMigrationLogs("Error while retrieving Contact folder id:" + folder.FolderName + "\r\n" + "Error" + error);

                }
            }
            catch (Exception e)
            {
                string strErrorMessage = e.Message;
            }
        }
        /// <summary>
        /// Contact counterpart of MailMigratinMthd: the same 50-message queue, the same
        /// MessageReaderMthd producer and ID store, with ContactWriterMthd as consumer. Counts and
        /// error text are merged into the ref arguments after both tasks end.
        /// </summary>
        public void ContactMigratinMthd(string strContactFolderId, CMapping PstDetail, MessageInfoCollection messageInfos, ref string error, PersonalStorage personalStorageinfo, ref int iProcessedItems, string m_strProjectId, string m_strJobId, string m_strSessionId, string destinationFolderName, string folderEntryId, CFilters selectedfilter, ref int iFilteredItemsCount,CMigrationLogs migrationLogsObj)
        {
            CReadWriteMigCentralDb writeMigCentralDbObj = null;
            try
            {
                string Error1 = string.Empty;
                bool IsAllreadyMigrated = false;

                // The store key includes the folder entry ID, so each contact folder has its own
                // set of recorded keys.
                writeMigCentralDbObj = new CReadWriteMigCentralDb(PstDetail.SourceDetail.SourcePstId, PstDetail.DestinationDetail.MailId, folderEntryId, CCommonClass.CModules.Email);
                if (writeMigCentralDbObj.OpenDb())
                {
                    IsAllreadyMigrated = true;
                }

                CreateTable(writeMigCentralDbObj);
                migrationLogsObj.WriteMigrationLogs("Start Migrating Contacts: Total Count: " + messageInfos.Count.ToString());


                int iItemCount = 0;
                int iFilteredItems = 0;
                string strErrorReader = "";
                string strErrorWriter = "";
                CMapiQueue Queue = new CMapiQueue();

                // Same 50-message bound as the mail pipeline, limiting how many extracted contacts
                // are held at once.
                BlockingCollection<MapiMessage> MapiList = new BlockingCollection<MapiMessage>(50);

                //Creating tasks...
                List<Task> lstTaskReader = new List<Task>();
                List<Task> lstTaskWriter = new List<Task>();

                lstTaskReader.Add(Task.Run(() =>
                {
                    try
                    {
                        MessageReaderMthd(messageInfos, personalStorageinfo, PstDetail, MapiList, writeMigCentralDbObj, folderEntryId, destinationFolderName, selectedfilter, m_strProjectId, m_strJobId, m_strSessionId, IsAllreadyMigrated, migrationLogsObj, ref iItemCount, ref iFilteredItems, ref strErrorReader);
                    }
                    catch (Exception e)
                    {
                        string strErrorMessage = e.Message;
                    }
                    finally
                    {
                        // Completing the queue in finally ends ContactWriterMthd's loop however
                        // the reader exits.
                        MapiList.CompleteAdding();
                    }
                }));

                lstTaskWriter.Add(Task.Run(() =>
                {
                    try
                    {
                        ContactWriterMthd(PstDetail, MapiList, writeMigCentralDbObj, strContactFolderId, folderEntryId, destinationFolderName, selectedfilter, m_strProjectId, m_strJobId, m_strSessionId, migrationLogsObj, ref iItemCount, ref strErrorWriter);
                    }
                    catch (Exception e)
                    {
                        string strErrorMessage = e.Message;
                    }
                })
                    );
                var readertask = Task.WhenAll(lstTaskReader);
                readertask.Wait();
                var writertask = Task.WhenAll(lstTaskWriter);
                writertask.Wait();

                // Merged only after both tasks end, so no count written by a task is missed.
                iProcessedItems = iProcessedItems + iItemCount;
                iFilteredItemsCount = iFilteredItemsCount + iFilteredItems;
                strErrorReader = strErrorReader.Trim() + "\n" + strErrorWriter.Trim();

                error = error + strErrorReader;
                JobPaused(m_strProjectId, m_strJobId, m_strSessionId, iProcessedItems, folderEntryId, destinationFolderName, error, PstDetail.SourceDetail.SourcePath);

                //add this block to handle cacel of job.
                if (m_cancellationTokenSource.IsCancellationRequested)
                {
                    UpdateTempMigrationSummaryDetail(m_strProjectId, m_strJobId, m_strSessionId, error, "Cancelled by User.", iProcessedItems, folderEntryId, destinationFolderName,null);
                }
            }
            catch (Exception e)
            {
                string strErrorMessage = e.Message;
            }
            finally
            {
                if (writeMigCentralDbObj != null)
                {
                    writeMigCentralDbObj.CloseDb();
                }
            }
        }

        /// <summary>
        /// Consumer side of the contact pipeline. Only messages whose class lowercases to
        /// ipm.contact are converted to MapiContact and uploaded with CContact.CreateContact;
        /// anything else is reported in error and not counted. For example, a folder of 10 items
        /// with one of another class ends Partially Success when the other 9 upload. Successful
        /// uploads are counted and their keys stored for incremental runs.
        /// </summary>
        public void ContactWriterMthd(CMapping mapping, BlockingCollection<MapiMessage> mapiMessageList, CReadWriteMigCentralDb writeMigCentralDbObj, string DestinationFolderId, string folderEntryId, string DestinationFolderName, CFilters filters, string strProjectId, string strjobId, string sessionId, CMigrationLogs migrationLogs, ref int iProcessedItems, ref string error)
        {
            try
            {
                foreach (MapiMessage message in mapiMessageList.GetConsumingEnumerable())
                {
                    try
                    {
                        JobPaused(strProjectId, strjobId, sessionId, iProcessedItems, folderEntryId, DestinationFolderName, error, mapping.SourceDetail.SourcePath);
                        if (!m_cancellationTokenSource.IsCancellationRequested)
                        {
                            //Check whether token has expired.
                            CheckTokenExpireElseRenew(mapping.DestinationDetail.CredtionalInfo);

                            if (message != null)
                            {
                                if (message.MessageClass.ToLower() == "ipm.contact")
                                {
                                    // The cast relies on ToMapiMessageItem returning a MapiContact
                                    // for the class checked above; an invalid cast lands in the
                                    // per-message catch and is only logged.
                                    MapiContact curcontact = (MapiContact)message.ToMapiMessageItem();
                                    string strError = string.Empty;
                                    CContact objcontact = new CContact();
                                    if (objcontact.CreateContact(mapping.DestinationDetail.Id, mapping.DestinationDetail.CredtionalInfo.AccessToken, DestinationFolderId, curcontact, filters.UploadingTime, ref strError))
                                    {
                                        iProcessedItems = iProcessedItems + 1;
                                        string messageId = GetMessageId(message);
                                        InsertMessageID(writeMigCentralDbObj, messageId);
                                        migrationLogs.WriteMigrationLogs("(SUCCESS)Migrate Contact" + message.InternetMessageId);

                                        if (!string.IsNullOrEmpty(strError.Trim()))
                                        {
                                            error = error + "\r\n" + strError;
                                            migrationLogs.WriteMigrationLogs("(ERROR)Contact Migrated but some error occured" + message.InternetMessageId + "\r\n" + strError);

                                        }
                                    }
                                    else
                                    {
                                        if (!string.IsNullOrEmpty(strError.Trim()))
                                        {
                                            error = error + "\r\n" + strError;
                                        }
                                        migrationLogs.WriteMigrationLogs("(ERROR FAIL)Migrate Contact" + message.InternetMessageId + "\r\n" + strError);
                                    }
                                    UpdateTempMigrationSummaryDetail(strProjectId, strjobId, sessionId, error, "Running", iProcessedItems, folderEntryId, DestinationFolderName,null);
                                }
                                else
                                {
                                    // A non-contact item adds a line to error and updates the
                                    // temporary row, but is never uploaded or counted.
                                    error = error + "\r\nType of Contact is different: " + message.MessageClass;
                                    UpdateTempMigrationSummaryDetail(strProjectId, strjobId, sessionId, error, "Running", iProcessedItems, folderEntryId, DestinationFolderName,null);
                                }

                            }
                        }
                        else
                        {
                            migrationLogs.WriteMigrationLogs("Cancelled by User.");
                            UpdateTempMigrationSummaryDetail(strProjectId, strjobId, sessionId, error, "Cancelled by User.", iProcessedItems, folderEntryId, DestinationFolderName,null);
                            break;
                        }
                    }
                    catch (Exception e)
                    {
                        string strErrorMessage = e.ToString();
                        migrationLogs.WriteMigrationLogs("(ERROR FAIL)Migrate message" + message.InternetMessageId + "\r\n" + strErrorMessage);
                    }
                }
            }
            catch (Exception e)
            {
                string strErrorMessage = e.Message;
            }
        }

        /// <summary>
        /// Closes out one calendar folder. It repeats the exclusion tests inline instead of calling
        /// CheckFolderFilter, so here both tests apply independently: an empty folder is skipped
        /// when ExcludeEmptyFolder is set, and a folder whose path starts with deleted items is
        /// skipped when ExcludeDeletedFolder is set. Calendar items are then created one by one by
        /// CreateAppointment rather than through the queued pipeline.
        /// </summary>
        private void MigrateCalendar(MessageInfoCollection messageInfos, CFilters selectedfilter, FolderInfo folderInfo, PersonalStorage personalStorageinfo, CMapping Pst, string m_strProjectId, string m_strJobId, string m_strSessionId, CfolderDetails folder, ref string strErrorMessage1, CMigrationLogs migrationLogsObj)
        {
            try
            {
                int filteredItems = 0;
                int iProcessedItems = 0;
                string strStatus = string.Empty;
                string strFolderId = string.Empty;
                string Error = string.Empty;
                string strDestinationfolderName = string.Empty;
                string strFileName = Path.GetFileNameWithoutExtension(Pst.SourceDetail.SourcePath) + "_" + Pst.DestinationDetail.MailId + ".xml";

                //For exclude empty folder.
                if (selectedfilter.ExcludeEmptyFolder == true && messageInfos.Count == 0)
                {
                    // The status computed here is overwritten with Success right after; only the
                    // remark marks the folder as excluded.
                    GetFolderStatus(messageInfos.Count, iProcessedItems, filteredItems, ref strStatus, m_cancellationTokenSource);
                    strStatus = "Success";
                    Error = "Exclude Empty folders";
                    migrationLogsObj.WriteMigrationLogs("EXCLUDE EMPTY FOLDER");
                    UpdateMigrationSummaryDetail(Pst.SourceDetail.SourcePath, m_strProjectId, m_strJobId, m_strSessionId, Error, strStatus, strFileName, iProcessedItems, folder, strDestinationfolderName, filteredItems.ToString());
                    RemoveTempMigrationSummaryDetail(m_strProjectId, m_strJobId, m_strSessionId, folder.EntryId);
                    return;
                }

                //For exclude deleted folder
                if (selectedfilter.ExcludeDeletedFolder == true)
                {
                    // The path is lowercased because CheckIsDeletedFolder compares exactly.
                    if (CheckIsDeletedFolder(folder.FolderName.ToLower()) == true)
                    {
                        GetFolderStatus(messageInfos.Count, iProcessedItems, filteredItems, ref strStatus, m_cancellationTokenSource);
                        strStatus = "Success";
                        Error = "Exclude Deleted folders";
                        migrationLogsObj.WriteMigrationLogs("EXCLUDE DELETED FOLDER");
                        UpdateMigrationSummaryDetail(Pst.SourceDetail.SourcePath, m_strProjectId, m_strJobId, m_strSessionId, Error, strStatus, strFileName, iProcessedItems, folder, strDestinationfolderName, filteredItems.ToString());
                        RemoveTempMigrationSummaryDetail(m_strProjectId, m_strJobId, m_strSessionId, folder.EntryId);
                        return;
                    }
                }

                //Create appointment calendar
                CreateCalendar(folder, Pst.DestinationDetail, selectedfilter, ref strFolderId, ref Error, ref strDestinationfolderName, migrationLogsObj);

                //Add Message in appointment calendar.
                if (!string.IsNullOrEmpty(strFolderId) && string.IsNullOrEmpty(Error))
                {
                    // Runs only when a calendar ID came back and the lookup set no error text.
                    CreateAppointment(strFolderId, Pst, messageInfos, ref Error, personalStorageinfo, ref iProcessedItems, m_strProjectId, m_strJobId, m_strSessionId, strDestinationfolderName, folder.EntryId, selectedfilter, ref filteredItems,migrationLogsObj);
                }

                //Get folder status
                GetFolderStatus(messageInfos.Count, iProcessedItems, filteredItems, ref strStatus, m_cancellationTokenSource);
                //Update job history 
                UpdateMigrationSummaryDetail(Pst.SourceDetail.SourcePath, m_strProjectId, m_strJobId, m_strSessionId, Error, strStatus, strFileName, iProcessedItems, folder, strDestinationfolderName,filteredItems.ToString());
                RemoveTempMigrationSummaryDetail(m_strProjectId, m_strJobId, m_strSessionId, folder.EntryId);
            }
            catch (Exception e)
            {
                string strErrorMessage = e.Message;
            }
        }

        /// <summary>
        /// Builds the destination calendar path with the same root replacement and skip options as
        /// the contact version and resolves it through PstO365.GetDesFolderUriFromSourceHierarcy
        /// with the flag true, where the task path passes false. PstO365 is built from the client
        /// ID, secret, tenant and mail ID rather than from the cached Graph token, and no token
        /// renewal happens here.
        /// </summary>
        private void CreateCalendar(CfolderDetails folder, CDestination destinationDetail, CFilters selectedfilter, ref string strCalendarId, ref string error, ref string destinationFolderName, CMigrationLogs migrationLogsObj)
        {
            try {
                migrationLogsObj.WriteMigrationLogs("Going for retreving Calendar folder Id");

                List<string> newfolderlist = folder.FolderName.Split('\\').ToList();
                List<string> tempnewfolderlist = new List<string>();
                if (newfolderlist.Count > 0)
                {
                    if (!string.IsNullOrEmpty(folder.FolderDefaultName))
                    {
                        newfolderlist[0] = folder.FolderDefaultName;
                    }
                }

                if (selectedfilter.skipFolderHirerachy)
                {
                    tempnewfolderlist.Add(newfolderlist.Last());
                }
                else if (selectedfilter.skipFirtstFolderHirerachy)
                {
                    if (newfolderlist.Count == 1)
                    {
                        tempnewfolderlist.Add(newfolderlist.Last());
                    }
                    else
                    {
                        // Skip levels at or beyond the segment count fall back to the last
                        // segment; for [Calendar, Team] with skipLevel 2 the result is [Team].
                        if (selectedfilter.skipLevel >= newfolderlist.Count)
                        {
                            tempnewfolderlist.Add(newfolderlist.Last());
                        }
                        else
                        {
                            tempnewfolderlist.AddRange(newfolderlist.GetRange(selectedfilter.skipLevel, (newfolderlist.Count - selectedfilter.skipLevel)));
                        }
                    }
                }
                else
                {
                    foreach (string items in newfolderlist)
                    {
                        tempnewfolderlist.Add(items);
                    }
                }

                PstO365 calendarObj = new PstO365(destinationDetail.CredtionalInfo.ClientId, destinationDetail.CredtionalInfo.ClientSecret, destinationDetail.CredtionalInfo.TenantId, destinationDetail.MailId);
                // Returns the destination calendar ID, or empty; the destination name and any
                // error come back through ref.
                strCalendarId = calendarObj.GetDesFolderUriFromSourceHierarcy(tempnewfolderlist, true, ref destinationFolderName, ref error);
                        
                if (!string.IsNullOrEmpty(strCalendarId))
                {
                }
                else
                {
                    migrationLogsObj.WriteMigrationLogs("Failed to retrive Calendar folder id" + folder.FolderName);
                }
                }
            catch (Exception e)
            {
                    string strErrorMessage = e.Message;
            }
        }

        /// <summary>
        /// Uploads calendar items one at a time on the calling thread. For each header it applies
        /// the trial limit, then the pause and cancel checks, renews the token, extracts the
        /// message and accepts only class ipm.appointment. It then applies the inclusive date
        /// filter and, when SkipIncremental is set on a folder whose ID store already existed, the
        /// duplicate check. MigratePstCalendarsUsingEWS returns success and places any failure text
        /// in uid, which is appended to error. Successful items are counted and their keys stored.
        /// </summary>
        private void CreateAppointment(string strCalendarId, CMapping PstDetail, MessageInfoCollection messageInfos, ref string error, PersonalStorage personalStorageinfo, ref int iProcessedItems, string m_strProjectId, string m_strJobId, string m_strSessionId, string destinationFolderName, string folderEntryId, CFilters selectedfilter, ref int ifilteredItems, CMigrationLogs migrationLogsObj)
        {
            CReadWriteMigCentralDb migMessageID = null;
            try
            {
                // Trial limit of 50 per folder, counted over successful uploads and duplicate
                // skips; date skips, failures and items of other classes do not count, so under a
                // demo license failing items let the loop run past 50 headers.
                int iSkipCount = 50;
                int iTrialCounter = 0;

                string Error1 = "";
                bool IsAllreadyMigrated = false;

                migMessageID = new CReadWriteMigCentralDb(PstDetail.SourceDetail.SourcePstId, PstDetail.DestinationDetail.MailId, folderEntryId, CCommonClass.CModules.Email);
                if (migMessageID.OpenDb())
                {
                    IsAllreadyMigrated = true;
                }

                CreateTable(migMessageID);
                // One PstO365 instance serves the whole folder.
                PstO365 M365Calendar = new PstO365(PstDetail.DestinationDetail.CredtionalInfo.ClientId, PstDetail.DestinationDetail.CredtionalInfo.ClientSecret, PstDetail.DestinationDetail.CredtionalInfo.TenantId, PstDetail.DestinationDetail.MailId);
                migrationLogsObj.WriteMigrationLogs("Start migrating Calendar: Total item count" + messageInfos.Count.ToString());

                foreach (MessageInfo message in messageInfos)
                {
                    try
                    {
                        if (m_licenseValidator.CheckForDemo(ref Error1))
                        {
                            if (iSkipCount == iTrialCounter)
                            {
                                error = "License Limit Exceeded.You have limit of 50 items per folder to migrate in trial version.";
                                break;
                            }
                        }
                        JobPaused(m_strProjectId, m_strJobId, m_strSessionId, iProcessedItems, folderEntryId, destinationFolderName, error, PstDetail.SourceDetail.SourcePath);
                        if (!m_cancellationTokenSource.IsCancellationRequested)
                        {
                            string uid = string.Empty;
                            //Check whether token has expired.
                            CheckTokenExpireElseRenew(PstDetail.DestinationDetail.CredtionalInfo);
                            // Unlike the queued reader, an extraction failure here throws into the
                            // per-item catch, which logs it and moves on to the next header.
                            var mailMessage = personalStorageinfo.ExtractMessage(message);
                            
                            migrationLogsObj.WriteMigrationLogs("Migrate Calendar:" + mailMessage.InternetMessageId);
                            // Items of any other class in a calendar folder are reported in error
                            // and never counted.
                            if (mailMessage.MessageClass.ToLower() == "ipm.appointment")
                            {

                                string messageId = "";
                                // The key is computed before the filters, so the same value is
                                // used for the duplicate check and for recording after upload.
                                messageId = GetMessageId(mailMessage);

                                if (selectedfilter.DateFilter != null)
                                {
                                    if (mailMessage.DeliveryTime >= selectedfilter.DateFilter.StartDate && selectedfilter.DateFilter.EndDate >= mailMessage.DeliveryTime)
                                    {

                                    }
                                    else
                                    {
                                        ifilteredItems = ifilteredItems + 1;
                                        migrationLogsObj.WriteMigrationLogs("SKIP  Calendar date filter");
                                        UpdateTempMigrationSummaryDetail(m_strProjectId, m_strJobId, m_strSessionId, error, "Running", iProcessedItems, folderEntryId, destinationFolderName, ifilteredItems.ToString());
                                        continue;
                                    }
                                }

                                if (selectedfilter.SkipIncremental)
                                {
                                    if (IsAllreadyMigrated)
                                    {
                                        if (!CheckMessageMigrated(migMessageID, messageId))
                                        {

                                           
                                            // Reached only when the item's key is not yet in the
                                            // store.
                                            if (M365Calendar.MigratePstCalendarsUsingEWS(mailMessage, strCalendarId, ref uid))
                                            {
                                                iProcessedItems = iProcessedItems + 1;
                                                iTrialCounter = iTrialCounter + 1;
                                                InsertMessageID(migMessageID, messageId);
                                                migrationLogsObj.WriteMigrationLogs("Sucesss Created Calender appointment");

                                            }
                                            else
                                            {

                                                // uid carries the failure text when the upload
                                                // returns false.
                                                error = error + "\r\n" + uid;
                                                migrationLogsObj.WriteMigrationLogs("failed to Create" + uid);
                                            }
                                            UpdateTempMigrationSummaryDetail(m_strProjectId, m_strJobId, m_strSessionId, error, "Running", iProcessedItems, folderEntryId, destinationFolderName, null);
                                        }
                                        else
                                        {
                                            ifilteredItems = ifilteredItems + 1;
                                            iTrialCounter = iTrialCounter + 1;
                                            migrationLogsObj.WriteMigrationLogs("SKIP Already migrated Calendar");
                                            UpdateTempMigrationSummaryDetail(m_strProjectId, m_strJobId, m_strSessionId, error, "Running", iProcessedItems, folderEntryId, destinationFolderName, ifilteredItems.ToString());
                                        }
                                    }
                                    else
                                    {
                                        if (M365Calendar.MigratePstCalendarsUsingEWS(mailMessage, strCalendarId, ref uid))
                                        {
                                            iProcessedItems = iProcessedItems + 1;
                                            iTrialCounter = iTrialCounter + 1;
                                            InsertMessageID(migMessageID, messageId);
                                            migrationLogsObj.WriteMigrationLogs("Sucesss Created Calender appointment");
                                        }
                                        else
                                        {

                                            error = error + "\r\n" + uid;
                                            migrationLogsObj.WriteMigrationLogs("failed to Create" + uid);

                                        }
                                        UpdateTempMigrationSummaryDetail(m_strProjectId, m_strJobId, m_strSessionId, error, "Running", iProcessedItems, folderEntryId, destinationFolderName, null);
                                    }
                                }
                                else
                                {
                                    if (M365Calendar.MigratePstCalendarsUsingEWS(mailMessage, strCalendarId, ref uid))
                                    {
                                        iProcessedItems = iProcessedItems + 1;
                                        iTrialCounter = iTrialCounter + 1;
                                        InsertMessageID(migMessageID, messageId);
                                        migrationLogsObj.WriteMigrationLogs("Sucess Created Calender appointment");

                                    }
                                    else
                                    {

                                        error = error + "\r\n" + uid;
                                        migrationLogsObj.WriteMigrationLogs("failed to Create" + uid);

                                    }
                                    UpdateTempMigrationSummaryDetail(m_strProjectId, m_strJobId, m_strSessionId, error, "Running", iProcessedItems, folderEntryId, destinationFolderName, null);
                                }
                            }
                            else {
                                error = error + "\r\n" + "Type of Calender event is different: " + mailMessage.MessageClass;
                                UpdateTempMigrationSummaryDetail(m_strProjectId, m_strJobId, m_strSessionId, error, "Running", iProcessedItems, folderEntryId, destinationFolderName, null);
                                    }
                        }
                        else
                        {
                            // A cancellation seen here writes the cancelled temporary row and
                            // leaves the loop; MigrateCalendar then derives Cancelled by User.
                            // from the token.
                            UpdateTempMigrationSummaryDetail(m_strProjectId, m_strJobId, m_strSessionId, error, "Cancelled by User.", iProcessedItems, folderEntryId, destinationFolderName,null);
                            break;
                        }
                    }
                    catch (Exception e)
                    {
                        string strErrorMessage = e.Message;
                        migrationLogsObj.WriteMigrationLogs("Error Occured" + strErrorMessage);
                    }
                }
            }
            catch (Exception e)
            {
                string strErrorMessage = e.Message;
                migrationLogsObj.WriteMigrationLogs("Error Occured" + strErrorMessage);
            }
            finally
            {
                // The store is closed on every exit path of the loop.
                if (migMessageID != null)
                {
                    migMessageID.CloseDb();
                }
            }
        }

        /// <summary>
        /// Closes out one task folder: inline empty and deleted exclusions, destination task list
        /// resolved by CreateTodoList, items uploaded through the reader/writer pipeline in
        /// TasksMigratinMthd, then the status and final row. The upload is attempted whenever a
        /// list ID came back, even if the lookup also produced error text.
        /// </summary>
        private void MigrateTasks(MessageInfoCollection messageInfos, CFilters selectedfilter, FolderInfo folderInfo, PersonalStorage personalStorageinfo, CMapping Pst, string m_strProjectId, string m_strJobId, string m_strSessionId, CfolderDetails folder, ref string strErrorMessage1, CMigrationLogs migrationLogsObj)
        {
            try
            {
                int filteredItems = 0;
                int iProcessedItems = 0;
                string strStatus = string.Empty;
                string strListId = string.Empty;
                string strErrorMessage = string.Empty;
                string strDestinationfolderName = string.Empty;
                string strFileName = Path.GetFileNameWithoutExtension(Pst.SourceDetail.SourcePath) + "_" + Pst.DestinationDetail.MailId + ".xml";

                //For exclude empty folder.
                if (selectedfilter.ExcludeEmptyFolder == true && messageInfos.Count == 0)
                {
                    GetFolderStatus(messageInfos.Count, iProcessedItems, filteredItems, ref strStatus, m_cancellationTokenSource);
                    strStatus = "Success";
                    strErrorMessage = "Exclude Empty folders";
                    UpdateMigrationSummaryDetail(Pst.SourceDetail.SourcePath, m_strProjectId, m_strJobId, m_strSessionId, strErrorMessage, strStatus, strFileName, iProcessedItems, folder, strDestinationfolderName, filteredItems.ToString());
                    RemoveTempMigrationSummaryDetail(m_strProjectId, m_strJobId, m_strSessionId, folder.EntryId);
                    return;
                }

                //For exclude deleted folder
                if (selectedfilter.ExcludeDeletedFolder == true)
                {
                    if (CheckIsDeletedFolder(folder.FolderName.ToLower()) == true)
                    {
                        GetFolderStatus(messageInfos.Count, iProcessedItems, filteredItems, ref strStatus, m_cancellationTokenSource);
                        strStatus = "Success";
                        strErrorMessage = "Exclude Deleted folders";
                        UpdateMigrationSummaryDetail(Pst.SourceDetail.SourcePath, m_strProjectId, m_strJobId, m_strSessionId, strErrorMessage, strStatus, strFileName, iProcessedItems, folder, strDestinationfolderName, filteredItems.ToString());
                        RemoveTempMigrationSummaryDetail(m_strProjectId, m_strJobId, m_strSessionId, folder.EntryId);
                        return;
                    }
                }

                //Create Task list
                CreateTodoList(folder, Pst.DestinationDetail, selectedfilter, ref strListId, ref strErrorMessage, ref strDestinationfolderName, migrationLogsObj);

                //Add Tasks in the task list.
                if (strListId != string.Empty)
                {
                    // Only the list ID is checked here, so a lookup error with a valid ID still
                    // lets items upload, and that error text ends up in the final remark.
                    TasksMigratinMthd(strListId, Pst, messageInfos, ref strErrorMessage, personalStorageinfo, ref iProcessedItems, m_strProjectId, m_strJobId, m_strSessionId, strDestinationfolderName, folder.EntryId, selectedfilter, ref filteredItems, migrationLogsObj);
                }

                //Get folder status
                GetFolderStatus(messageInfos.Count, iProcessedItems, filteredItems, ref strStatus, m_cancellationTokenSource);

                //Update job history 
                UpdateMigrationSummaryDetail(Pst.SourceDetail.SourcePath, m_strProjectId, m_strJobId, m_strSessionId, strErrorMessage, strStatus, strFileName, iProcessedItems, folder, strDestinationfolderName, filteredItems.ToString());
                RemoveTempMigrationSummaryDetail(m_strProjectId, m_strJobId, m_strSessionId, folder.EntryId);
            }
            catch (Exception e)
            {
                string strErrorMessage = e.Message;
            }
        }

        /// <summary>
        /// Same path construction as CreateCalendar, resolved with the flag false where the
        /// calendar path passes true. An empty result is logged, and an exception is logged with
        /// its message.
        /// </summary>
        private void CreateTodoList(CfolderDetails folder, CDestination destinationDetail, CFilters selectedfilter, ref string strListId, ref string error, ref string destinationFolderName, CMigrationLogs migrationLogsObj)
        {
            try
            {
                migrationLogsObj.WriteMigrationLogs("Going for retreving Task folder Id");

                List<string> newfolderlist = folder.FolderName.Split('\\').ToList();
                List<string> tempnewfolderlist = new List<string>();
                if (newfolderlist.Count > 0)
                {
                    if (!string.IsNullOrEmpty(folder.FolderDefaultName))
                    {
                        newfolderlist[0] = folder.FolderDefaultName;
                    }
                }

                if (selectedfilter.skipFolderHirerachy)
                {
                    tempnewfolderlist.Add(newfolderlist.Last());
                }
                else if (selectedfilter.skipFirtstFolderHirerachy)
                {
                    if (newfolderlist.Count == 1)
                    {
                        tempnewfolderlist.Add(newfolderlist.Last());
                    }
                    else
                    {
                        if (selectedfilter.skipLevel >= newfolderlist.Count)
                        {
                            tempnewfolderlist.Add(newfolderlist.Last());
                        }
                        else
                        {
                            tempnewfolderlist.AddRange(newfolderlist.GetRange(selectedfilter.skipLevel, (newfolderlist.Count - selectedfilter.skipLevel)));
                        }
                    }
                }
                else
                {
                    foreach (string items in newfolderlist)
                    {
                        tempnewfolderlist.Add(items);
                    }
                }

                PstO365 calendarObj = new PstO365(destinationDetail.CredtionalInfo.ClientId, destinationDetail.CredtionalInfo.ClientSecret, destinationDetail.CredtionalInfo.TenantId, destinationDetail.MailId);
                strListId = calendarObj.GetDesFolderUriFromSourceHierarcy(tempnewfolderlist, false, ref destinationFolderName, ref error);

                
                if (!string.IsNullOrEmpty(strListId))
                    {
                    }
                    else
                    {
                    migrationLogsObj.WriteMigrationLogs("Failed to retrive Tasks folder id" + folder.FolderName);
                }
            }
            catch (Exception e)
            {
                string strErrorMessage = e.Message;
                migrationLogsObj.WriteMigrationLogs("Catch Failed to retrive Tasks folder id" + strErrorMessage);
            }
        }

        /// <summary>
        /// Task counterpart of MailMigratinMthd with TasksWriterMthd as consumer: the same
        /// 50-message queue, the same shared counter passed by ref to both tasks, and an ID store
        /// opened for the folder and closed in finally.
        /// </summary>
        private void TasksMigratinMthd(string strTaskListId, CMapping PstDetail, MessageInfoCollection messageInfos, ref string error, PersonalStorage personalStorageinfo, ref int iProcessedItems, string m_strProjectId, string m_strJobId, string m_strSessionId, string destinationFolderName, string folderEntryId, CFilters selectedfilter, ref int iFilteredItemsCount, CMigrationLogs migrationLogsObj)
        {
            CReadWriteMigCentralDb writeMigCentralDbObj = null;
            try
            {
                bool IsAllreadyMigrated = false;

                writeMigCentralDbObj = new CReadWriteMigCentralDb(PstDetail.SourceDetail.SourcePstId, PstDetail.DestinationDetail.MailId, folderEntryId, CCommonClass.CModules.Email);
                if (writeMigCentralDbObj.OpenDb())
                {
                    IsAllreadyMigrated = true;
                }
                CreateTable(writeMigCentralDbObj);
                migrationLogsObj.WriteMigrationLogs("Start Migrating Tasks: Total item count:" + messageInfos.Count.ToString());


                int iItemCount = 0;
                int iFilteredItems = 0;
                string strErrorReader = "";
                string strErrorWriter = "";
                CMapiQueue mapiQueueObj = new CMapiQueue();

                BlockingCollection<MapiMessage> MapiList = new BlockingCollection<MapiMessage>(50);

                //Creating tasks...
                List<Task> lstTaskReader = new List<Task>();
                List<Task> lstTaskWriter = new List<Task>();

                lstTaskReader.Add(Task.Run(() =>
                {
                    try
                    {
                        MessageReaderMthd(messageInfos, personalStorageinfo, PstDetail, MapiList, writeMigCentralDbObj, folderEntryId, destinationFolderName, selectedfilter, m_strProjectId, m_strJobId, m_strSessionId, IsAllreadyMigrated, migrationLogsObj, ref iItemCount, ref iFilteredItems, ref strErrorReader);
                    }
                    catch (Exception e)
                    {
                        string strErrorMessage = e.Message;
                    }
                    finally
                    {
                        // Completing the queue in finally ends TasksWriterMthd's loop however the
                        // reader exits.
                        MapiList.CompleteAdding();
                    }
                }));

                lstTaskWriter.Add(Task.Run(() =>
                {
                    try
                    {
                        TasksWriterMthd(PstDetail, MapiList, writeMigCentralDbObj, strTaskListId, folderEntryId, destinationFolderName, selectedfilter, m_strProjectId, m_strJobId, m_strSessionId, migrationLogsObj, ref iItemCount, ref strErrorWriter);
                    }
                    catch (Exception e)
                    {
                        string strErrorMessage = e.Message;
                    }
                })
                    );
                var readertask = Task.WhenAll(lstTaskReader);
                readertask.Wait();
                var writertask = Task.WhenAll(lstTaskWriter);
                writertask.Wait();

                // Merged only after both tasks end, so the final counts include every upload and
                // skip.
                iProcessedItems = iProcessedItems + iItemCount;
                iFilteredItemsCount = iFilteredItemsCount + iFilteredItems;
                strErrorReader = strErrorReader.Trim() + "\n" + strErrorWriter.Trim();

                error = error + strErrorReader;
                JobPaused(m_strProjectId, m_strJobId, m_strSessionId, iProcessedItems, folderEntryId, destinationFolderName, error, PstDetail.SourceDetail.SourcePath);

                //add this block to handle cacel of job.
                if (m_cancellationTokenSource.IsCancellationRequested)
                {
                    UpdateTempMigrationSummaryDetail(m_strProjectId, m_strJobId, m_strSessionId, error, "Cancelled by User.", iProcessedItems, folderEntryId, destinationFolderName,null);
                }
            }
            catch (Exception e)
            {
                string strErrorMessage = e.Message;
                migrationLogsObj.WriteMigrationLogs("(FAILED)Error occured in catch" + strErrorMessage);
            }
            finally
            {
                if (writeMigCentralDbObj != null)
                {
                    writeMigCentralDbObj.CloseDb();
                }
            }
        }

        /// <summary>
        /// Consumer side of the task pipeline. Only messages whose class lowercases to ipm.task are
        /// uploaded; other classes are reported in error and not counted. On success the item is
        /// counted and its GetMessageId key stored; a non-empty uid after success is kept as a
        /// warning, and after failure as the error.
        /// </summary>
        public void TasksWriterMthd(CMapping mapping, BlockingCollection<MapiMessage> mapiMessageList, CReadWriteMigCentralDb writeMigCentralDbObj, string DestinationFolderId, string folderEntryId, string DestinationFolderName, CFilters filters, string strProjectId, string strjobId, string sessionId, CMigrationLogs migrationLogs, ref int iProcessedItems, ref string error)
        {
            try
            {
                // Built once per folder, outside the loop, and reused for every upload.
                PstO365 M365Task = new PstO365(mapping.DestinationDetail.CredtionalInfo.ClientId, mapping.DestinationDetail.CredtionalInfo.ClientSecret, mapping.DestinationDetail.CredtionalInfo.TenantId, mapping.DestinationDetail.MailId);

                foreach (MapiMessage message in mapiMessageList.GetConsumingEnumerable())
                {
                    try
                    {
                        JobPaused(strProjectId, strjobId, sessionId, iProcessedItems, folderEntryId, DestinationFolderName, error, mapping.SourceDetail.SourcePath);
                        if (!m_cancellationTokenSource.IsCancellationRequested)
                        {
                            //Check whether token has expired.
                            CheckTokenExpireElseRenew(mapping.DestinationDetail.CredtionalInfo);

                            if (message != null)
                            {
                                if (message.MessageClass.ToLower() == "ipm.task")
                                {
                                    string uid = string.Empty;
                                    // uid receives any message text from the upload; whether it is
                                    // a warning or an error depends on the return value.
                                    if (M365Task.MigratePstTasksUsingEWS(message, DestinationFolderId, ref uid))
                                    {
                                        iProcessedItems = iProcessedItems + 1;
                                        string messageId = GetMessageId(message);
                                        InsertMessageID(writeMigCentralDbObj, messageId);
                                        migrationLogs.WriteMigrationLogs("(SUCCESS)Migrate task" + message.InternetMessageId);
                                        if (!string.IsNullOrEmpty(uid.Trim()))
                                        {
                                            error = error + "\r\n" + uid;
                                            migrationLogs.WriteMigrationLogs("(ERROR)task Migrated but some error occured" + message.InternetMessageId + "\r\n" + uid);
                                        }
                                    }
                                    else
                                    {
                                        if (!string.IsNullOrEmpty(uid.Trim()))
                                        {
                                            error = error + "\r\n" + uid;
                                        }
                                        migrationLogs.WriteMigrationLogs("(ERROR FAIL)Migrate task" + message.InternetMessageId + "\r\n" + uid);

                                    }
                                    UpdateTempMigrationSummaryDetail(strProjectId, strjobId, sessionId, error, "Running", iProcessedItems, folderEntryId, DestinationFolderName, null);
                                }
                                else
                                {
                                    // A non-task item adds a line to error and updates the
                                    // temporary row but is never uploaded or counted.
                                    error = error + "\r\nType of task is different: " + message.MessageClass;
                                    UpdateTempMigrationSummaryDetail(strProjectId, strjobId, sessionId, error, "Running", iProcessedItems, folderEntryId, DestinationFolderName, null);
                                }
                            }
                        }
                        else
                        {
                            migrationLogs.WriteMigrationLogs("Cancelled by User.");
                            UpdateTempMigrationSummaryDetail(strProjectId, strjobId, sessionId, error, "Cancelled by User.", iProcessedItems, folderEntryId, DestinationFolderName, null);
                            break;
                        }
                    }
                    catch (Exception e)
                    {
                        string strErrorMessage = e.ToString();
                        migrationLogs.WriteMigrationLogs("(ERROR FAIL)Migrate task" + message.InternetMessageId + "\r\n" + strErrorMessage);
                    }
                }
            }
            catch (Exception e)
            {
                string strErrorMessage = e.ToString();
                migrationLogs.WriteMigrationLogs("(ERROR FAIL)Migrate task" + "\r\n" + strErrorMessage);
            }
        }

        /// <summary>
        /// True when the first backslash-separated segment equals deleted items exactly; the
        /// comparison is case-sensitive, so callers lowercase the path first. Example: deleted
        /// items\old returns true and archive\deleted items returns false. A null path throws
        /// inside the try and returns false.
        /// </summary>
        public bool CheckIsDeletedFolder(string strfolderName)
        {
            try
            {
                string[] folerlist = strfolderName.Split('\\');
                if (folerlist[0] == "deleted items")
                {
                    return true;
                }
            }
            catch (Exception e)
            {
                string strErrorMessage = e.Message;
                return false;
            }
            return false;
        }
        /// <summary>
        /// Migrates the PST's predefined folders before the general folder loop and removes them
        /// from the selected folder list so that loop does not see them again. For each predefined
        /// folder present, the selected entry with the same entry ID is migrated when its item type
        /// is enabled, and is removed either way. ChangeFolderName then stamps the destination root
        /// name onto every selected subfolder, so their paths are rebuilt under the mailbox's own
        /// default folder. A cancellation returns before the next predefined folder.
        /// </summary>
        public void MigrateDefaultFolder(CMapping PstFile, CFilters selectedfilter, PersonalStorage personalStorageinfo, string m_strProjectId, string m_strJobId, string m_strSessionId, CMigrationLogs migrationLogsObj)
        {
            try
            {
                //List of folder type
                List<string> FolderTypeList = new List<string>() { "ipf.note", "ipf.imap", "ipf.task", "ipf.contact", "ipf.appointment", "ipf.contact.moc.quickcontacts", "ipf.post","ipm.note.groupmailbox.welcomeemail",""};
                
                // Predefined folders visited, in this order. Each is looked up with
                // GetPredefinedFolder, and a null result means the PST lacks it. item.ToString()
                // gives the enum member name, such as Inbox or DeletedItems, which becomes the
                // destination root name and is what the default-folder methods compare with
                // DeletedItems.
                List<StandardIpmFolder> lstfolders = new List<StandardIpmFolder>() { StandardIpmFolder.Appointments, StandardIpmFolder.Contacts, StandardIpmFolder.DeletedItems, StandardIpmFolder.Drafts, StandardIpmFolder.JournalEntries, StandardIpmFolder.Notes, StandardIpmFolder.Outbox, StandardIpmFolder.Inbox, StandardIpmFolder.Tasks, StandardIpmFolder.Unspecified, StandardIpmFolder.RssFeeds };
                migrationLogsObj.WriteMigrationLogs("Going for Migrating Default folder");
                foreach (StandardIpmFolder item in lstfolders) 
                {
                    try
                    {
                        if (!m_cancellationTokenSource.IsCancellationRequested)
                        {
                            FolderInfo folderDetailObj = personalStorageinfo.GetPredefinedFolder(item);
                            if (folderDetailObj != null)
                            {
                                string FolderTypeName = folderDetailObj.ContainerClass;
                                // GetContents loads the folder's item headers once here, and the
                                // same collection feeds both the migrator and the counts written
                                // to the summary rows.
                                MessageInfoCollection messageInfos = folderDetailObj.GetContents();

                                // A predefined folder whose container class is not in the list is
                                // not migrated, removed or renamed; the general loop checks the
                                // same list and skips it too.
                                if (FolderTypeList.Contains(FolderTypeName.ToLower()))
                                {
                                    if (FolderTypeName.ToLower() == "ipf.note" || FolderTypeName.ToLower() == "" || FolderTypeName.ToLower() == "ipf.imap" || FolderTypeName.Contains("ipf.note") || FolderTypeName.ToLower() == "ipf.post" || FolderTypeName.ToLower() =="ipm.note.groupmailbox.welcomeemail")
                                    {
                                        // A predefined folder counts as selected only when an
                                        // entry with its entry ID is in the job's folder list; an
                                        // unselected predefined folder is not migrated, but its
                                        // selected subfolders are still stamped below.
                                        var foldersObj = PstFile.SourceDetail.Folders.Where(x => x.EntryId == folderDetailObj.EntryIdString).FirstOrDefault();
                                        if (foldersObj != null)
                                        {
                                            if (selectedfilter.ItemFilter.Email == true)
                                            {
                                                migrationLogsObj.WriteMigrationLogs("Going for folder: " + foldersObj.FolderName + " Item Count:" + messageInfos.Count.ToString());
                                                WriteMigrationSummaryDetail(foldersObj, m_strProjectId, m_strJobId, m_strSessionId, PstFile, messageInfos.Count.ToString());
                                                WriteTempMigrationSummaryDetail(foldersObj, m_strProjectId, m_strJobId, m_strSessionId, PstFile, messageInfos.Count.ToString());
                                                MigrateDefaultFolderMail(PstFile, foldersObj, folderDetailObj, messageInfos, personalStorageinfo, selectedfilter, m_strProjectId, m_strJobId, m_strSessionId, migrationLogsObj, item.ToString());

                                            }
                                            // Removal happens whether or not Email is enabled, so
                                            // a predefined mail folder is never handled again by
                                            // the general loop.
                                            PstFile.SourceDetail.Folders.Remove(foldersObj);
                                        }
                                        // With SeparateFolder set, mail subfolders keep their
                                        // source root, and CreateMessageFolder puts the separate
                                        // folder in front of their full source path.
                                        if (string.IsNullOrEmpty(selectedfilter.SeparateFolder))
                                        {
                                            ChangeFolderName(PstFile, folderDetailObj, item.ToString());
                                        }

                                    }
                                    else if (FolderTypeName.ToLower() == "ipf.contact" || FolderTypeName.ToLower() == "ipf.contact.moc.quickcontacts")
                                    {
                                        var foldersObj = PstFile.SourceDetail.Folders.Where(x => x.EntryId == folderDetailObj.EntryIdString).FirstOrDefault();
                                        if (foldersObj != null)
                                        {
                                            if (selectedfilter.ItemFilter.Contact == true)
                                            {
                                                migrationLogsObj.WriteMigrationLogs("Going for folder: " + foldersObj.FolderName + " Item Count:" + messageInfos.Count.ToString());
                                                WriteMigrationSummaryDetail(foldersObj, m_strProjectId, m_strJobId, m_strSessionId, PstFile, messageInfos.Count.ToString());
                                                WriteTempMigrationSummaryDetail(foldersObj, m_strProjectId, m_strJobId, m_strSessionId, PstFile, messageInfos.Count.ToString());
                                                MigrateDefaultFolderContact(PstFile, foldersObj, folderDetailObj, messageInfos, personalStorageinfo, selectedfilter, m_strProjectId, m_strJobId, m_strSessionId, migrationLogsObj, item.ToString());

                                            }
                                            PstFile.SourceDetail.Folders.Remove(foldersObj);
                                        }
                                        // Contact subfolders are always stamped with the enum
                                        // name, whatever SeparateFolder holds.
                                        ChangeFolderName(PstFile, folderDetailObj, item.ToString());
                                    }
                                    else if (FolderTypeName.ToLower() == "ipf.task")
                                    {
                                        var foldersObj = PstFile.SourceDetail.Folders.Where(x => x.EntryId == folderDetailObj.EntryIdString).FirstOrDefault();
                                        if (foldersObj != null)
                                        {
                                            if (selectedfilter.ItemFilter.Task == true)
                                            {
                                                migrationLogsObj.WriteMigrationLogs("Going for folder: " + foldersObj.FolderName + " Item Count:" + messageInfos.Count.ToString());
                                                WriteMigrationSummaryDetail(foldersObj, m_strProjectId, m_strJobId, m_strSessionId, PstFile, messageInfos.Count.ToString());
                                                WriteTempMigrationSummaryDetail(foldersObj, m_strProjectId, m_strJobId, m_strSessionId, PstFile, messageInfos.Count.ToString());
                                                MigrateDefaultFolderTask(PstFile, foldersObj, folderDetailObj, messageInfos, personalStorageinfo, selectedfilter, m_strProjectId, m_strJobId, m_strSessionId, migrationLogsObj, item.ToString());

                                            }
                                            PstFile.SourceDetail.Folders.Remove(foldersObj);
                                        }
                                        ChangeFolderName(PstFile, folderDetailObj, item.ToString());
                                    }
                                    else if (FolderTypeName.ToLower() == "ipf.appointment")
                                    {
                                        var foldersObj = PstFile.SourceDetail.Folders.Where(x => x.EntryId == folderDetailObj.EntryIdString).FirstOrDefault();
                                        string FolderName = "Calendar"; //The default calendar folder is always named Calendar at the destination
                                        if (foldersObj != null)
                                        {
                                            if (selectedfilter.ItemFilter.Calendar == true)
                                            {
                                                migrationLogsObj.WriteMigrationLogs("Going for folder: " + foldersObj.FolderName + " Item Count:" + messageInfos.Count.ToString());
                                                WriteMigrationSummaryDetail(foldersObj, m_strProjectId, m_strJobId, m_strSessionId, PstFile, messageInfos.Count.ToString());
                                                WriteTempMigrationSummaryDetail(foldersObj, m_strProjectId, m_strJobId, m_strSessionId, PstFile, messageInfos.Count.ToString());
                                                MigrateDefaultFolderCalendar(PstFile, foldersObj, folderDetailObj, messageInfos, personalStorageinfo, selectedfilter, m_strProjectId, m_strJobId, m_strSessionId, migrationLogsObj, FolderName);

                                            }
                                            PstFile.SourceDetail.Folders.Remove(foldersObj);
                                        }
                                        // Calendar subfolders are all placed under the fixed
                                        // Calendar name rather than the enum name.
                                        ChangeFolderName(PstFile, folderDetailObj, FolderName);
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Cancellation ends the predefined-folder pass;
                            // EnumeratePstAndMigrate's loop then writes a cancelled row for each
                            // remaining folder.
                            return;
                        }
                    }
                    catch (Exception e)
                    {
                        string strErrorMessage = e.Message;
                    }
                }
            }
            catch (Exception e)
            {
                string strErrorMessage = e.Message;
            }
        }
        /// <summary>
        /// Migrates the predefined calendar folder under the given destination root name. The
        /// deleted-folder exclusion compares that root name with DeletedItems, so it applies only
        /// when called with that name; MigrateDefaultFolder passes Calendar here. The first source
        /// path segment is replaced by strFolderName before the calendar is resolved, and the items
        /// then go through CreateAppointment, with the folder's entry ID string as the store key.
        /// </summary>
        private void MigrateDefaultFolderCalendar(CMapping pstFile, CfolderDetails foldersObj, FolderInfo folderDetailObj, MessageInfoCollection messageInfos, PersonalStorage personalStorageinfo, CFilters selectedfilter, string m_strProjectId, string m_strJobId, string m_strSessionId, CMigrationLogs migrationLogsObj, string strFolderName)
        {
            try
            {
                int filteredItems = 0;
                int iProcessedItems = 0;
                string strStatus = string.Empty;
                string strListId = string.Empty;
                string Error = string.Empty;
                string strDestinationfolderName = string.Empty;
                List<string> folderlist = new List<string>();
                string strFileName = Path.GetFileNameWithoutExtension(pstFile.SourceDetail.SourcePath) + "_" + pstFile.DestinationDetail.MailId + ".xml";
                //For exclude empty folder.
                if (selectedfilter.ExcludeEmptyFolder == true && messageInfos.Count == 0)
                {
                    GetFolderStatus(messageInfos.Count, iProcessedItems, filteredItems, ref strStatus, m_cancellationTokenSource);
                    strStatus = "Success";
                    Error = "Exclude Empty folders";
                    migrationLogsObj.WriteMigrationLogs("EXCLUDE EMPTY FOLDER");
                    UpdateMigrationSummaryDetail(pstFile.SourceDetail.SourcePath, m_strProjectId, m_strJobId, m_strSessionId, Error, strStatus, strFileName, iProcessedItems, foldersObj, strDestinationfolderName,filteredItems.ToString());
                    RemoveTempMigrationSummaryDetail(m_strProjectId, m_strJobId, m_strSessionId, foldersObj.EntryId);
                    return;
                }

                //For exclude deleted folder
                if (selectedfilter.ExcludeDeletedFolder == true)
                {
                    if (strFolderName == "DeletedItems")
                    {
                        GetFolderStatus(messageInfos.Count, iProcessedItems, filteredItems, ref strStatus, m_cancellationTokenSource);
                        strStatus = "Success";
                        Error = "Exclude Deleted folders";
                        migrationLogsObj.WriteMigrationLogs("EXCLUDE DELETED FOLDER");
                        UpdateMigrationSummaryDetail(pstFile.SourceDetail.SourcePath, m_strProjectId, m_strJobId, m_strSessionId, Error, strStatus, strFileName, iProcessedItems, foldersObj, strDestinationfolderName,filteredItems.ToString());
                        RemoveTempMigrationSummaryDetail(m_strProjectId, m_strJobId, m_strSessionId, foldersObj.EntryId);
                        return;
                    }
                }
                // Split the source path so its first segment can be swapped for the destination
                // root name on the next line.
                folderlist = foldersObj.FolderName.Split('\\').ToList();

                //Replace the root folder name with the default folder name
                folderlist[0] = strFolderName;


                CheckTokenExpireElseRenew(pstFile.DestinationDetail.CredtionalInfo);

                PstO365 calendarObj = new PstO365(pstFile.DestinationDetail.CredtionalInfo.ClientId, pstFile.DestinationDetail.CredtionalInfo.ClientSecret, pstFile.DestinationDetail.CredtionalInfo.TenantId, pstFile.DestinationDetail.MailId);

                migrationLogsObj.WriteMigrationLogs("Get Calendar folder id for " + foldersObj.FolderName);

                // The flag true selects the calendar lookup, as in CreateCalendar.
                strListId = calendarObj.GetDesFolderUriFromSourceHierarcy(folderlist, true, ref strDestinationfolderName, ref Error);
                if (!string.IsNullOrEmpty(strListId))
                {
                    migrationLogsObj.WriteMigrationLogs("folder id Retrieved ");
                    // Keyed by folderDetailObj.EntryIdString, which equals foldersObj.EntryId
                    // because MigrateDefaultFolder matched the two on that value.
                    CreateAppointment(strListId, pstFile, messageInfos, ref Error, personalStorageinfo, ref iProcessedItems, m_strProjectId, m_strJobId, m_strSessionId, strDestinationfolderName, folderDetailObj.EntryIdString, selectedfilter, ref filteredItems, migrationLogsObj);
                }
                else
                {
                    migrationLogsObj.WriteMigrationLogs("error in retrieving Calendar folder id: " + Error);
                }

                //Get folder status
                GetFolderStatus(messageInfos.Count, iProcessedItems, filteredItems, ref strStatus, m_cancellationTokenSource);

                //Update job history 
                UpdateMigrationSummaryDetail(pstFile.SourceDetail.SourcePath, m_strProjectId, m_strJobId, m_strSessionId, Error, strStatus, strFileName, iProcessedItems, foldersObj, strDestinationfolderName,filteredItems.ToString());
                RemoveTempMigrationSummaryDetail(m_strProjectId, m_strJobId, m_strSessionId, foldersObj.EntryId);
            }
            catch (Exception e)
            {
                string strErrorMessage = e.Message;
            }

        }
        /// <summary>
        /// Contact counterpart of MigrateDefaultFolderCalendar: the path root becomes the
        /// predefined folder's enum name, the contact folder ID is looked up through CContact using
        /// the user ID, and the items run through ContactMigratinMthd.
        /// </summary>
        private void MigrateDefaultFolderContact(CMapping pstFile, CfolderDetails foldersObj, FolderInfo folderDetailObj, MessageInfoCollection messageInfos, PersonalStorage personalStorageinfo, CFilters selectedfilter, string m_strProjectId, string m_strJobId, string m_strSessionId, CMigrationLogs migrationLogsObj, string strFolderName)
        {
            try
            {
                int filteredItems = 0;
                int iProcessedItems = 0;
                string strStatus = string.Empty;
                string strListId = string.Empty;
                string Error = string.Empty;
                string strDestinationfolderName = string.Empty;
                List<string> folderlist = new List<string>();
                string strFileName = Path.GetFileNameWithoutExtension(pstFile.SourceDetail.SourcePath) + "_" + pstFile.DestinationDetail.MailId + ".xml";
                //For exclude empty folder.
                if (selectedfilter.ExcludeEmptyFolder == true && messageInfos.Count == 0)
                {
                    GetFolderStatus(messageInfos.Count, iProcessedItems, filteredItems, ref strStatus, m_cancellationTokenSource);
                    strStatus = "Success";
                    Error = "Exclude Empty folders";
                    migrationLogsObj.WriteMigrationLogs("EXCLUDE EMPTY FOLDER");
                    UpdateMigrationSummaryDetail(pstFile.SourceDetail.SourcePath, m_strProjectId, m_strJobId, m_strSessionId, Error, strStatus, strFileName, iProcessedItems, foldersObj, strDestinationfolderName,filteredItems.ToString());
                    RemoveTempMigrationSummaryDetail(m_strProjectId, m_strJobId, m_strSessionId, foldersObj.EntryId);
                    return;
                }

                //For exclude deleted folder
                if (selectedfilter.ExcludeDeletedFolder == true)
                {
                    if (strFolderName == "DeletedItems")
                    {
                        GetFolderStatus(messageInfos.Count, iProcessedItems, filteredItems, ref strStatus, m_cancellationTokenSource);
                        strStatus = "Success";
                        Error = "Exclude Deleted folders";
                        migrationLogsObj.WriteMigrationLogs("EXCLUDE DELETED FOLDER");
                        UpdateMigrationSummaryDetail(pstFile.SourceDetail.SourcePath, m_strProjectId, m_strJobId, m_strSessionId, Error, strStatus, strFileName, iProcessedItems, foldersObj, strDestinationfolderName,filteredItems.ToString());
                        RemoveTempMigrationSummaryDetail(m_strProjectId, m_strJobId, m_strSessionId, foldersObj.EntryId);
                        return;
                    }
                }
                folderlist = foldersObj.FolderName.Split('\\').ToList();

                //Replace the root folder name with the default folder name
                folderlist[0] = strFolderName;


                CheckTokenExpireElseRenew(pstFile.DestinationDetail.CredtionalInfo);

                CContact contactObj = new CContact();
                migrationLogsObj.WriteMigrationLogs("Get Contact folder id for " + foldersObj.FolderName);

                // Addresses the mailbox by the user ID set in EnumeratePstAndMigrate.
                strListId = contactObj.GetContactFolderId(pstFile.DestinationDetail.CredtionalInfo.AccessToken, pstFile.DestinationDetail.Id, folderlist, ref strDestinationfolderName, ref Error);
                if (!string.IsNullOrEmpty(strListId))
                {
                    migrationLogsObj.WriteMigrationLogs("folder id Retrieved ");
                    ContactMigratinMthd(strListId, pstFile, messageInfos, ref Error, personalStorageinfo, ref iProcessedItems, m_strProjectId, m_strJobId, m_strSessionId, strDestinationfolderName, folderDetailObj.EntryIdString, selectedfilter, ref filteredItems, migrationLogsObj);
                }
                else
                {
                    migrationLogsObj.WriteMigrationLogs("error in retrieving Contact folder id: " + Error);
                }

                //Get folder status
                GetFolderStatus(messageInfos.Count, iProcessedItems, filteredItems, ref strStatus, m_cancellationTokenSource);

                //Update job history 
                UpdateMigrationSummaryDetail(pstFile.SourceDetail.SourcePath, m_strProjectId, m_strJobId, m_strSessionId, Error, strStatus, strFileName, iProcessedItems, foldersObj, strDestinationfolderName,filteredItems.ToString());
                RemoveTempMigrationSummaryDetail(m_strProjectId, m_strJobId, m_strSessionId, foldersObj.EntryId);
            }
            catch (Exception e)
            {
                string strErrorMessage = e.Message;
            }
        }
        /// <summary>
        /// Mail counterpart for the predefined mail folders. With SeparateFolder set the whole
        /// source path is kept and the separate folder is inserted in front, so a source path
        /// Inbox\Sub becomes [separate folder, Inbox, Sub]. Otherwise the first segment is replaced
        /// by the enum name, so a source root named Received that is the predefined inbox becomes
        /// Inbox.
        /// </summary>
        private void MigrateDefaultFolderMail(CMapping pstFile, CfolderDetails foldersObj, FolderInfo folderDetailObj, MessageInfoCollection messageInfos, PersonalStorage personalStorageinfo, CFilters selectedfilter, string m_strProjectId, string m_strJobId, string m_strSessionId, CMigrationLogs migrationLogsObj, string strFolderName)
        {
            try
            {
                int filteredItems = 0;
                int iProcessedItems = 0;
                string strStatus = string.Empty;
                string strListId = string.Empty;
                string Error = string.Empty;
                string strDestinationfolderName = string.Empty;
                List<string> folderlist = new List<string>();
                string strFileName = Path.GetFileNameWithoutExtension(pstFile.SourceDetail.SourcePath) + "_" + pstFile.DestinationDetail.MailId + ".xml";
                //For exclude empty folder.
                if (selectedfilter.ExcludeEmptyFolder == true && messageInfos.Count == 0)
                {
                    GetFolderStatus(messageInfos.Count, iProcessedItems, filteredItems, ref strStatus, m_cancellationTokenSource);
                    strStatus = "Success";
                    Error = "Exclude Empty folders";
                    migrationLogsObj.WriteMigrationLogs("EXCLUDE EMPTY FOLDER");
                    UpdateMigrationSummaryDetail(pstFile.SourceDetail.SourcePath, m_strProjectId, m_strJobId, m_strSessionId, Error, strStatus, strFileName, iProcessedItems, foldersObj, strDestinationfolderName,filteredItems.ToString());
                    RemoveTempMigrationSummaryDetail(m_strProjectId, m_strJobId, m_strSessionId, foldersObj.EntryId);
                    return;
                }

                //For exclude deleted folder
                if (selectedfilter.ExcludeDeletedFolder == true)
                {
                    if (strFolderName == "DeletedItems")
                    {
                        GetFolderStatus(messageInfos.Count, iProcessedItems, filteredItems, ref strStatus, m_cancellationTokenSource);
                        strStatus = "Success";
                        Error = "Exclude Deleted folders";
                        migrationLogsObj.WriteMigrationLogs("EXCLUDE DELETED FOLDER");
                        UpdateMigrationSummaryDetail(pstFile.SourceDetail.SourcePath, m_strProjectId, m_strJobId, m_strSessionId, Error, strStatus, strFileName, iProcessedItems, foldersObj, strDestinationfolderName,filteredItems.ToString());
                        RemoveTempMigrationSummaryDetail(m_strProjectId, m_strJobId, m_strSessionId, foldersObj.EntryId);
                        return;
                    }
                }
                if (!string.IsNullOrEmpty(selectedfilter.SeparateFolder))
                {
                    folderlist = foldersObj.FolderName.Split('\\').ToList();
                    folderlist.Insert(0, selectedfilter.SeparateFolder);
                }
                else
                {
                    folderlist = foldersObj.FolderName.Split('\\').ToList();
                    folderlist[0] = strFolderName;
                }

                CheckTokenExpireElseRenew(pstFile.DestinationDetail.CredtionalInfo);

                CEmail mailObj = new CEmail();
                migrationLogsObj.WriteMigrationLogs("Get Mail folder id for " + foldersObj.FolderName);
                // Passes the user ID as mailbox identifier; the resulting ID and destination name
                // feed MailMigratinMthd.
                strListId = mailObj.GetMailFolderId(folderlist, pstFile.DestinationDetail.CredtionalInfo.AccessToken, pstFile.DestinationDetail.Id, ref strDestinationfolderName, ref Error);
                if (!string.IsNullOrEmpty(strListId))
                {
                    migrationLogsObj.WriteMigrationLogs("Mail folder id Retrieved ");
                    MailMigratinMthd(strListId, pstFile, messageInfos, ref Error, personalStorageinfo, ref iProcessedItems, m_strProjectId, m_strJobId, m_strSessionId, strDestinationfolderName, folderDetailObj.EntryIdString, selectedfilter, ref filteredItems, migrationLogsObj);
                }
                else
                {
                    migrationLogsObj.WriteMigrationLogs("error in retrieving Mail folder id: " + Error);
                }

                //Get folder status
                GetFolderStatus(messageInfos.Count, iProcessedItems, filteredItems, ref strStatus, m_cancellationTokenSource);

                //Update job history 
                UpdateMigrationSummaryDetail(pstFile.SourceDetail.SourcePath, m_strProjectId, m_strJobId, m_strSessionId, Error, strStatus, strFileName, iProcessedItems, foldersObj, strDestinationfolderName,filteredItems.ToString());
                RemoveTempMigrationSummaryDetail(m_strProjectId, m_strJobId, m_strSessionId, foldersObj.EntryId);
            }
            catch (Exception e)
            {
                string strErrorMessage = e.Message;
            }
        }

        /// <summary>
        /// Task counterpart: the path root is replaced by the enum name, the task list is resolved
        /// through GetDesFolderUriFromSourceHierarcy with the flag false, and items are migrated
        /// through TasksMigratinMthd.
        /// </summary>
        private void MigrateDefaultFolderTask(CMapping pstFile, CfolderDetails foldersObj, FolderInfo folderDetailObj, MessageInfoCollection messageInfos, PersonalStorage personalStorageinfo, CFilters selectedfilter, string m_strProjectId, string m_strJobId, string m_strSessionId, CMigrationLogs migrationLogsObj, string strFolderName)
        {
            try
            {
                int filteredItems = 0;
                int iProcessedItems = 0;
                string strStatus = string.Empty;
                string strListId = string.Empty;
                string Error = string.Empty;
                string strDestinationfolderName = string.Empty;
                List<string> folderlist = new List<string>();

                string strFileName = Path.GetFileNameWithoutExtension(pstFile.SourceDetail.SourcePath) + "_" + pstFile.DestinationDetail.MailId + ".xml";
                //For exclude empty folder.
                if (selectedfilter.ExcludeEmptyFolder == true && messageInfos.Count == 0)
                {
                    GetFolderStatus(messageInfos.Count, iProcessedItems, filteredItems, ref strStatus, m_cancellationTokenSource);
                    strStatus = "Success";
                    Error = "Exclude Empty folders";
                    migrationLogsObj.WriteMigrationLogs("EXCLUDE EMPTY FOLDER");
                    UpdateMigrationSummaryDetail(pstFile.SourceDetail.SourcePath, m_strProjectId, m_strJobId, m_strSessionId, Error, strStatus, strFileName, iProcessedItems, foldersObj, strDestinationfolderName,filteredItems.ToString());
                    RemoveTempMigrationSummaryDetail(m_strProjectId, m_strJobId, m_strSessionId, foldersObj.EntryId);
                    return;
                }

                //For exclude deleted folder
                if (selectedfilter.ExcludeDeletedFolder == true)
                {
                    if (strFolderName == "DeletedItems")
                    {
                        GetFolderStatus(messageInfos.Count, iProcessedItems, filteredItems, ref strStatus, m_cancellationTokenSource);
                        strStatus = "Success";
                        Error = "Exclude Deleted folders";
                        migrationLogsObj.WriteMigrationLogs("EXCLUDE DELETED FOLDER");
                        UpdateMigrationSummaryDetail(pstFile.SourceDetail.SourcePath, m_strProjectId, m_strJobId, m_strSessionId, Error, strStatus, strFileName, iProcessedItems, foldersObj, strDestinationfolderName,filteredItems.ToString());
                        RemoveTempMigrationSummaryDetail(m_strProjectId, m_strJobId, m_strSessionId, foldersObj.EntryId);
                        return;
                    }
                }
                folderlist = foldersObj.FolderName.Split('\\').ToList();

                //Replace the root folder name with the default folder name
                folderlist[0] = strFolderName;


                CheckTokenExpireElseRenew(pstFile.DestinationDetail.CredtionalInfo);

                PstO365 calendarObj = new PstO365(pstFile.DestinationDetail.CredtionalInfo.ClientId, pstFile.DestinationDetail.CredtionalInfo.ClientSecret, pstFile.DestinationDetail.CredtionalInfo.TenantId, pstFile.DestinationDetail.MailId);

                migrationLogsObj.WriteMigrationLogs("Get Task folder id for " + foldersObj.FolderName);

                strListId = calendarObj.GetDesFolderUriFromSourceHierarcy(folderlist, false, ref strDestinationfolderName, ref Error);
                if (!string.IsNullOrEmpty(strListId))
                {
                    migrationLogsObj.WriteMigrationLogs("Task folder id Retrieved ");
                    // Keyed by the predefined folder's entry ID string, the same value as the
                    // selected entry's EntryId.
                    TasksMigratinMthd(strListId, pstFile, messageInfos, ref Error, personalStorageinfo, ref iProcessedItems, m_strProjectId, m_strJobId, m_strSessionId, strDestinationfolderName, folderDetailObj.EntryIdString, selectedfilter, ref filteredItems, migrationLogsObj);
                }
                else
                {
                    migrationLogsObj.WriteMigrationLogs("error in retrieving task folder id: " + Error);
                }

                //Get folder status
                GetFolderStatus(messageInfos.Count, iProcessedItems, filteredItems, ref strStatus, m_cancellationTokenSource);

                //Update job history 
                UpdateMigrationSummaryDetail(pstFile.SourceDetail.SourcePath, m_strProjectId, m_strJobId, m_strSessionId, Error, strStatus, strFileName, iProcessedItems, foldersObj, strDestinationfolderName,filteredItems.ToString());
                RemoveTempMigrationSummaryDetail(m_strProjectId, m_strJobId, m_strSessionId, foldersObj.EntryId);
            }
            catch (Exception e)
            {
                string strErrorMessage = e.Message;
            }
        }
        /// <summary>
        /// Walks every subfolder below folderDetailObj recursively and, for each one found in the
        /// job's selected folder list, sets FolderDefaultName to the given name. Unselected
        /// subfolders are still descended into, so deeper selected folders are stamped as well.
        /// Example: under the predefined inbox, selected folders Inbox\A and Inbox\A\B both get
        /// Inbox, which the folder path builders then put in place of their first segment.
        /// </summary>
        public void ChangeFolderName(CMapping PstFile, FolderInfo folderDetailObj, string FolderName)
        {
            try
            {
                FolderInfoCollection folders = folderDetailObj.GetSubFolders();
                if (folders.Count > 0)
                {
                    foreach (FolderInfo items in folders)
                    {
                        var foldersObj = PstFile.SourceDetail.Folders.Where(x => x.EntryId == items.EntryIdString).FirstOrDefault();
                        if (foldersObj != null)
                        {
                            foldersObj.FolderDefaultName = FolderName;
                        }
                        // Recursion depth equals the folder nesting depth below the predefined
                        // folder.
                        ChangeFolderName(PstFile, items, FolderName);
                    }
                }
            }
            catch (Exception e)
            {
                string strErrorMessage = e.Message;
            }

        }
        /// <summary>
        /// Returns true only when CValidateCredtionals reports the tenant ID, client ID and secret
        /// as valid and GenrateGraphToken then leaves a non-null AccessToken on credtionalInfo.
        /// error carries the text from whichever step failed; after an exception the method returns
        /// whatever doesExist held at that moment.
        /// </summary>
        private bool validateAndCreateConnection(CCredtionalInfo credtionalInfo,ref string error)
        {
            bool doesExist = false;
            try
            {
                
                CValidateCredtionals objValidateCred = new CValidateCredtionals();
                objValidateCred.ValidateCredtionals(credtionalInfo.TenantId, credtionalInfo.ClientId, credtionalInfo.ClientSecret, ref error, ref doesExist);
                if (doesExist)
                {
                    CCreateConnection objcreateconnection = new CCreateConnection();
                    objcreateconnection.GenrateGraphToken(credtionalInfo, ref error);

                    if (credtionalInfo.AccessToken != null)
                    {
                        doesExist = true;
                    }
                    else
                    {
                        doesExist = false;
                    }
                }
            }
            catch (Exception e)
            {
                string strErrorMessage = e.Message;
            }
            return doesExist;
        }

        /// <summary>
        /// Regenerates the Graph token in place on credtionalInfo once the local clock has passed
        /// ExpireTime. Callers pass the mapping's credential object, the same object whose
        /// AccessToken later calls read. ExpireTime is compared against local time, and renewal
        /// errors are discarded.
        /// </summary>
        private void CheckTokenExpireElseRenew(CCredtionalInfo credtionalInfo)
        {
            try
            {
                if (DateTime.Now > credtionalInfo.ExpireTime)
                {

                    string error = string.Empty;
                    CCreateConnection objcreateconnection = new CCreateConnection();
                    objcreateconnection.GenrateGraphToken(credtionalInfo, ref error);
                }
            }
            catch (Exception e)
            {
                string strErrorMessage = e.Message;
            }
        }

        /// <summary>
        /// Writes the Running row for one PST, recording the selected folder count at this moment,
        /// before MigrateDefaultFolder removes entries from the list. The session ID must be
        /// numeric: Convert.ToInt32 throws on any other text, and the row is then silently not
        /// written.
        /// </summary>
        public void WriteMigrationSummary(string strProjectId, string strJobGuid, string strSessionId, CMapping Pst)
        {
            try
            {
                // StartDateTime is the current local time in the default string format;
                // DestinationUserType comes from the mapping as loaded, since this runs before the
                // user lookup sets Type.
                CMigrationSummary MigrationSummaryObj = new CMigrationSummary()
                {
                    SelectedPstPath = Pst.SourceDetail.SourcePath,
                    SelectedFolderCount = Pst.SourceDetail.Folders.Count.ToString(),
                    StartDateTime = DateTime.Now.ToString(),
                    DestinationUser = Pst.DestinationDetail.MailId,
                    DestinationUserType = Pst.DestinationDetail.Type,
                    DestinationType = Pst.DestinationDetail.DestinationType,
                    MigrationPstDetailPath = Path.GetFileNameWithoutExtension(Pst.SourceDetail.SourcePath) + "_" + Pst.DestinationDetail.MailId + ".xml",
                    Status = "Running"
                };

                CReadWriteMigrationSummary migSummarObj = new CReadWriteMigrationSummary();
                migSummarObj.WriteMigrationSummary(strProjectId, strJobGuid, Convert.ToInt32(strSessionId), MigrationSummaryObj);
            }
            catch (Exception e)
            {
                string strErrorMessage = e.Message;
            }
        }
        /// <summary>
        /// Updates one PST row, or the job row when the path is null, with remark, job status, PST
        /// status and end time. Callers pass the end time last, as an empty string while the PST is
        /// still running.
        /// </summary>
        public void updateMigrationSummary(string strPstPath, string strProjectId, string strJobGuid, string strSessionId, string Remark, string Status, string PstStatus, string EndTime)
        {
            try
            {
                CReadWriteMigrationSummary migSummarObj = new CReadWriteMigrationSummary();
                migSummarObj.UpdateMigrationSummary(strProjectId, strJobGuid, Convert.ToInt32(strSessionId), strPstPath, Remark, Status, PstStatus, EndTime);
            }
            catch (Exception e)
            {
                string strErrorMessage = e.Message;
            }
        }
        /// <summary>
        /// Adds the final detail row for a folder with its total item count;
        /// UpdateMigrationSummaryDetail later fills in status and counts for the same
        /// SourceFolderId.
        /// </summary>
        public void WriteMigrationSummaryDetail(CfolderDetails folderInfo, string strProjectId, string strJobGuid, string strSessionId, CMapping Pst, string strTotalItems)
        {
            try
            {
                CMigratingFolderDetail MigratingFolderDetailObj = new CMigratingFolderDetail()
                {
                    SourcePstPath = Pst.SourceDetail.SourcePath,
                    SourceFolder = folderInfo.FolderName,
                    SourceFolderId = folderInfo.EntryId,
                    TotalItems = strTotalItems,
                    destinationUser = Pst.DestinationDetail.MailId

                };
                CReadWriteMigrationSummaryDetail summaryDetailObj = new CReadWriteMigrationSummaryDetail();
                summaryDetailObj.WriteMigrationSummaryDetail(strProjectId, strJobGuid, Convert.ToInt32(strSessionId), MigratingFolderDetailObj);
            }
            catch (Exception e)
            {
                string strErrorMessage = e.Message;
            }
        }
        /// <summary>
        /// Closes out a folder's detail row. The destination folder name is written as both
        /// destinationFolder and Name, and FileName is the same base name that
        /// WriteMigrationSummary stored as MigrationPstDetailPath.
        /// </summary>
        public void UpdateMigrationSummaryDetail(string strPstPath, string strProjectId, string strJobGuid, string strSessionId, string strRemark, string strStatus, string FileName, int iProcessedItems, CfolderDetails FolderInfo, string strDestinationFolder, string FilteredItems)
        {
            try
            {
                CMigratingFolderDetail MigratingFolderDetailObj = new CMigratingFolderDetail()
                {
                    Remark = strRemark,
                    status = strStatus,
                    ProcessedItems = iProcessedItems.ToString(),
                    destinationFolder = strDestinationFolder,
                    Name = strDestinationFolder,
                    SourceFolderId = FolderInfo.EntryId,
                    FilteredItems = FilteredItems,
                    SourceFolder = FolderInfo.FolderName
                };

                CReadWriteMigrationSummaryDetail summaryDetailObj = new CReadWriteMigrationSummaryDetail();
                summaryDetailObj.UpdateMigrationSummaryDetail(strProjectId, strJobGuid, Convert.ToInt32(strSessionId), MigratingFolderDetailObj, FileName);
            }
            catch (Exception e)
            {
                string strErrorMessage = e.Message;
            }
        }
        /// <summary>
        /// Adds the temporary progress row that the writers and the pause logic update while the
        /// folder runs, and that RemoveTempMigrationSummaryDetail deletes at close-out.
        /// </summary>
        public void WriteTempMigrationSummaryDetail(CfolderDetails folderInfo, string strProjectId, string strJobGuid, string strSessionId, CMapping Pst, string strTotalItems)
        {
            try
            {
                CMigratingFolderDetail MigratingFolderDetailObj = new CMigratingFolderDetail()
                {
                    SourcePstPath = Pst.SourceDetail.SourcePath,
                    SourceFolder = folderInfo.FolderName,
                    SourceFolderId = folderInfo.EntryId,
                    TotalItems = strTotalItems,
                    destinationUser = Pst.DestinationDetail.MailId

                };
                CReadWriteTempMigrationSummaryDetails summaryDetailObj = new CReadWriteTempMigrationSummaryDetails();
                summaryDetailObj.WriteTempMigrationSummaryDetails(strProjectId, strJobGuid, Convert.ToInt32(strSessionId), MigratingFolderDetailObj);
            }
            catch (Exception e)
            {
                string strErrorMessage = e.Message;
            }
        }
        /// <summary>
        /// Updates the temporary row for entryId with status, processed count, accumulated error
        /// and, when not null, the filtered count; callers pass null when only the processed count
        /// changed.
        /// </summary>
        public void UpdateTempMigrationSummaryDetail(string strProjectId, string strJobGuid, string strSessionId, string strRemark, string strStatus, int iProcessedItems, string entryId, string strDestinationFolder, string FilteredItems)
        {
            try
            {
                CReadWriteTempMigrationSummaryDetails summaryDetailObj = new CReadWriteTempMigrationSummaryDetails();
                summaryDetailObj.UpdateTempMigrationSummaryDetail(strProjectId, strJobGuid, Convert.ToInt32(strSessionId), entryId, strStatus, iProcessedItems.ToString(), strRemark, strDestinationFolder, FilteredItems,null);
            }
            catch (Exception e)
            {
                string strErrorMessage = e.Message;
            }
        }
        /// <summary>
        /// Deletes the temporary row for a folder once its final row has been written.
        /// </summary>
        public void RemoveTempMigrationSummaryDetail(string strProjectId, string strJobGuid, string strSessionId, string strfolderId)
        {
            try
            {
                CReadWriteTempMigrationSummaryDetails summaryDetailObj = new CReadWriteTempMigrationSummaryDetails();
                summaryDetailObj.DeleteTempMigrationSummaryDetailNode(strProjectId, strJobGuid, Convert.ToInt32(strSessionId), strfolderId);
            }
            catch (Exception e)
            {
                string strErrorMessage = e.Message;
            }
        }

        /// <summary>
        /// Derives the folder status from counts, tested in this order: cancellation gives
        /// Cancelled by User.; processed plus filtered equal to the total gives Success; neither
        /// with a non-zero total gives Failed; no processed items or a zero total gives Success; a
        /// smaller sum gives Partially Success. Examples with a total of 10: 7 processed and 3
        /// filtered is Success, 0 and 0 is Failed, 0 and 4 is Success, 6 and 2 is Partially
        /// Success. A sum above the total with some items processed matches no branch and leaves
        /// strStatus as passed in.
        /// </summary>
        public void GetFolderStatus(int totalItemsCount, int iProcessedCount, int iFilteredItems, ref string strStatus, CancellationTokenSource m_cancellationTokenSource)
        {
            try
            {
                // Cancellation is tested first, so a folder stopped partway is never reported as
                // Success or Failed.
                if (m_cancellationTokenSource.IsCancellationRequested)
                {
                    strStatus = "Cancelled by User.";
                    return;
                }
                if ((iProcessedCount + iFilteredItems) == totalItemsCount)
                {
                    strStatus = "Success";
                }
                else if (((iProcessedCount) + (iFilteredItems) == 0) && (totalItemsCount > 0))
                {
                    strStatus = "Failed";
                }
                else if (iProcessedCount == 0 || totalItemsCount == 0)
                {
                    strStatus = "Success";
                }
                else if ((iProcessedCount + iFilteredItems) < totalItemsCount)
                {
                    strStatus = "Partially Success";
                }
            }
            catch (Exception e)
            {
                string strErrorMessage = e.Message;
                string strError = e.Message;
                while (e.InnerException != null)
                {
                    strError = strError + e.Message;
                    e = e.InnerException;
                }
            }
        }
        /// <summary>
        /// Blocks the calling worker while the shared pause flag is set, polling every 2 seconds.
        /// On entry it marks the PST row and the folder's temporary row Paused, and when the flag
        /// clears it marks both Running again. It returns true only if cancellation arrived during
        /// the pause; callers ignore the value and check the token themselves. When several workers
        /// pause together, each writes its own Paused and Running rows.
        /// </summary>
        public bool JobPaused(string m_strProjectId, string m_strJobId, string m_strSessionId, int ProcessedCount, string folderId, string DestinationfolderName, string Error, string PstPath)
        {
            try
            {
                if (m_bIsPaused)
                {
                    string strQuery = string.Empty;
                    // The end time is empty here because the PST has not finished.
                    updateMigrationSummary(PstPath, m_strProjectId, m_strJobId, m_strSessionId, "", "Paused", "Paused", strQuery);
                    UpdateTempMigrationSummaryDetail(m_strProjectId, m_strJobId, m_strSessionId, Error, "Paused", ProcessedCount, folderId, DestinationfolderName,null);

                    // Cancellation also ends the wait, so a stopped job does not stay blocked
                    // behind a pause.
                    while (m_bIsPaused && !m_cancellationTokenSource.IsCancellationRequested)
                    {
                        // The 2-second sleep matches the Tracker period, so a resume is noticed up
                        // to about four seconds after the stored status changes: up to 2 seconds
                        // for Tracker to clear the flag and up to 2 more for this loop to wake.
                        Thread.Sleep(2000);
                    }

                    if (!m_cancellationTokenSource.IsCancellationRequested)
                    {
                        updateMigrationSummary(PstPath, m_strProjectId, m_strJobId, m_strSessionId, "", "Running", "Running", strQuery);
                        UpdateTempMigrationSummaryDetail(m_strProjectId, m_strJobId, m_strSessionId, Error, "Running", ProcessedCount, folderId, DestinationfolderName,null);
                    }
                    else
                    {
                        return true;
                    }
                }
            }
            catch (Exception e)
            {
                string strErrorMessage = e.Message;
            }
            return false;
        }

        /// <summary>
        /// Starts the pause and resume poller: Tracker runs immediately and then every 2000 ms on a
        /// thread-pool thread. The timer is held in a field so it is not garbage-collected while
        /// the job runs.
        /// </summary>
        private void CreateTimer(string strProjectGuid, string strJobGuid, string strSessionId)
        {
            try
            {
                m_timerToTrackPauseAndResume = new Timer((e) =>
                {
                    Tracker(strProjectGuid, strJobGuid, strSessionId);
                }, null, 0, 2000);
            }
            catch (Exception e)
            {
                string strError = e.Message;
                Exception outerException = e;
                while (e.InnerException != null)
                {
                    strError += e.InnerException.Message;
                    e = e.InnerException;
                }
                strError += "StackTrace" + outerException.StackTrace;
            }
        }

        /// <summary>
        /// Stop poller body: when the stored job status is Stopped, it cancels the shared token,
        /// sets the stored status to Idle so later ticks do not act again, and records the session
        /// end time with status Aborted By User.
        /// </summary>
        private void KillJob(string strProjectGuid, string strJobGuid, string strSessionId)
        {
            try
            {
                CReadWriteJobStatus readWriteJobStatus = new CReadWriteJobStatus();
                var status = readWriteJobStatus.ReadJobStatus(strProjectGuid, strJobGuid);
                if (status == CCommonClass.EnumJobState.Stopped)
                {
                    m_cancellationTokenSource.Cancel();
                    readWriteJobStatus.WriteOrUpdateJobStatus(CCommonClass.EnumJobState.Idle, strProjectGuid, strJobGuid);
                    //Update End Date time into the job history file.
                    CReadWriteJobHistory historyWriteObj = new CReadWriteJobHistory();
                    historyWriteObj.UpdateSessionDetail(new CMigrationSession { MigrationSessionId = strSessionId, EndDateTime = DateTime.Now.ToString(), MigrationStatus = "Aborted By User" }, strProjectGuid, strJobGuid, Convert.ToInt32(strSessionId));
                }
            }
            catch (Exception e)
            {
                string strError = e.Message;
                Exception outerException = e;
                while (e.InnerException != null)
                {
                    strError += e.InnerException.Message;
                    e = e.InnerException;
                }
                strError += "StackTrace" + outerException.StackTrace;

            }
        }

        /// <summary>
        /// Starts the stop poller with the same immediate first tick and 2-second period as the
        /// pause poller.
        /// </summary>
        private void CreateTimerTOKillProcess(string strProjectGuid, string strJobGuid, string strSessionId)
        {
            try
            {
                m_timerToKillProcess = new Timer((e) =>
                {
                    KillJob(strProjectGuid, strJobGuid, strSessionId);
                }, null, 0, 2000);
            }
            catch (Exception e)
            {
                string strError = e.Message;
                Exception outerException = e;
                while (e.InnerException != null)
                {
                    strError += e.InnerException.Message;
                    e = e.InnerException;
                }
                strError += "StackTrace" + outerException.StackTrace;
            }
        }

        /// <summary>
        /// Maps the stored job status onto the pause flag. Paused sets it; Running (Resumed and
        /// InProgress share its value) clears it. Any other status leaves the flag unchanged. The
        /// status is not written back, so a pause or stop the job list writes between this read
        /// and a write cannot be lost.
        /// </summary>
        private void Tracker(string strProjectGuid, string strJobGuid, string strSessionId)
        {
            try
            {
                CReadWriteJobStatus readWriteJobStatus = new CReadWriteJobStatus();
                var status = readWriteJobStatus.ReadJobStatus(strProjectGuid, strJobGuid);
                if (status == CCommonClass.EnumJobState.Paused)
                {
                    m_bIsPaused = true;
                }
                else if (status == CCommonClass.EnumJobState.Running)
                {
                    m_bIsPaused = false;
                }
            }
            catch (Exception e)
            {
                string strErrorMessage = e.Message;
            }
        }
        /// <summary>
        /// Thin wrapper returning the store's CreateTable result, or false on any exception.
        /// </summary>
        public bool CreateTable(CReadWriteMigCentralDb migCentralDb)
        {
            try
            {
                if (migCentralDb.CreateTable())
                {
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                string strErrorMessage = ex.Message;
                return false;
            }
        }
        /// <summary>
        /// True only when the store reports the key; any exception reads as not migrated, so the
        /// item is uploaded again rather than skipped.
        /// </summary>
        public bool CheckMessageMigrated(CReadWriteMigCentralDb migCentralDb, string MessageId)
        {
            try
            {
                if (migCentralDb.IsMessageExist(MessageId))
                {
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                string strErrorMessage = ex.Message;
                return false;
            }
        }
        /// <summary>
        /// Records an uploaded item's key. Failures return false and callers ignore the result, so
        /// an unrecorded item is uploaded again on the next incremental run.
        /// </summary>
        public bool InsertMessageID(CReadWriteMigCentralDb migCentralDb, string MessageId)
        {
            try
            {

                if (migCentralDb.InsertMessageId(MessageId))
                {
                    return true;
                }

            }
            catch (Exception ex)
            {
                string strErrorMessage = ex.Message;
            }
            return false;
        }

        /// <summary>
        /// Replaces the tenant ID, client ID and secret on credtionalInfo with their decrypted
        /// values in place; if one decryption throws, the fields already replaced stay replaced.
        /// </summary>
        private void DecryptCredtional(CCredtionalInfo credtionalInfo)
        {
            try
            {
                ReadWriteLicenseInfo writeObj = new ReadWriteLicenseInfo();
                credtionalInfo.TenantId = writeObj.Decrypt(credtionalInfo.TenantId, true);
                credtionalInfo.ClientId = writeObj.Decrypt(credtionalInfo.ClientId, true);
                credtionalInfo.ClientSecret = writeObj.Decrypt(credtionalInfo.ClientSecret, true);
            }
            catch (Exception e)
            {
                string strErrorMessage = e.Message;
            }
        }
        /// <summary>
        /// Returns true when the two credential sets name the same tenant ID. The ?. yields null
        /// when the stored tenant ID is null, so the comparison is then true only if the other
        /// tenant ID is null as well.
        /// </summary>
        private bool CheckExistingDestination(CCredtionalInfo tempcredtionalInfo, CCredtionalInfo credtionalInfo)
        {
            bool doesExist = false;
            try
            {
                if (credtionalInfo.TenantId == tempcredtionalInfo.TenantId?.ToString())
                {
                    tempcredtionalInfo = credtionalInfo;
                    doesExist = true;
                }
                else
                {
                    tempcredtionalInfo = credtionalInfo;
                    doesExist = false;
                }
            }
            catch (Exception e)
            {
                string strErrorMessage = e.Message;
            }
            return doesExist;
        }

        /// <summary>
        /// Appends one CDestination per mailbox user returned by GetMailBoxUSer, typed UserMailbox
        /// with the user principal name as mail ID; the list passed in is not cleared first.
        /// </summary>
        private void GetDestinationList(CCredtionalInfo credtionalInfo, List<CDestination> destinationUserGrplist, ref string Error)
        {
            try
            {
                CUser obj = new CUser();
                List<CUserProperty> lstusersAndGroups = obj.GetMailBoxUSer(credtionalInfo.AccessToken, ref Error);
                if (lstusersAndGroups.Count > 0)
                {
                    foreach (CUserProperty item in lstusersAndGroups)
                    {
                        CDestination destination = new CDestination() { DisplayName = item.DisplayName, Id = item.id, MailId = item.UserPrincipalName, Type = "UserMailbox" };
                        destinationUserGrplist.Add(destination);
                    }
                }
            }
            catch (Exception e)
            {
                string strErrorMessage = e.Message;
            }
        }

        /// <summary>
        /// Sequential mail upload loop: extraction, date filter, duplicate check and upload all
        /// happen on the calling thread, one item at a time. The ID store is opened only when
        /// SkipIncremental is set, and its key here is the message's InternetMessageId rather than
        /// the GetMessageId key used by the queued writer. The same 50-item trial limit applies,
        /// counting uploads and duplicate skips.
        /// </summary>
        private void CreateMessages(string strFolderId, CMapping PstDetail, MessageInfoCollection messageInfos, ref string error, PersonalStorage personalStorageinfo, ref int iProcessedItems, string m_strProjectId, string m_strJobId, string m_strSessionId, string destinationFolderName,string folderEntryId, CFilters selectedfilter, ref int filteredItems,CMigrationLogs migrationLogsObj)
        {
            CReadWriteMigCentralDb migMessageID = null;
            try
            {
                //Creating object of class
                CEmail mailObj = new CEmail();

                //Declaring variables
                string strError = "";
                int iTrialCounter = 0;
                int iSkipCount = 50;
                bool IsAllreadyMigrated = false;


                if (selectedfilter.SkipIncremental)
                {

                    migMessageID = new CReadWriteMigCentralDb(PstDetail.SourceDetail.SourcePstId, PstDetail.DestinationDetail.MailId, folderEntryId, CCommonClass.CModules.Email);
                    if (migMessageID.OpenDb())
                    {
                        IsAllreadyMigrated = true;
                    }

                    CreateTable(migMessageID);
                }
                migrationLogsObj.WriteMigrationLogs("start migrating mails: \r\n + Total mail Count: " + messageInfos.Count.ToString());

                foreach (MessageInfo message in messageInfos)
                {
                    try
                    {
                        if (m_licenseValidator.CheckForDemo(ref strError))
                        {
                            if (iSkipCount == iTrialCounter)
                            {
                                error = "License Limit Exceeded.You have limit of 50 items per folder to migrate in trial version.";
                                break;
                            }
                        }
                        JobPaused(m_strProjectId, m_strJobId, m_strSessionId, iProcessedItems, folderEntryId, destinationFolderName, error, PstDetail.SourceDetail.SourcePath);
                        if (!m_cancellationTokenSource.IsCancellationRequested)
                        {
                            string uid = string.Empty;
                            //Check whether token has expired.
                            CheckTokenExpireElseRenew(PstDetail.DestinationDetail.CredtionalInfo);

                            MapiMessage mailMessage = null;
                            // An extraction failure throws into the per-item catch, which logs it
                            // and continues with the next header.
                            mailMessage = personalStorageinfo.ExtractMessage(message);

                            migrationLogsObj.WriteMigrationLogs("Migrate message " + mailMessage.InternetMessageId);

                            //Check whether to apply date filter or not.
                            if (selectedfilter.DateFilter != null)
                            {
                                if (mailMessage.DeliveryTime >= selectedfilter.DateFilter.StartDate && selectedfilter.DateFilter.EndDate >= mailMessage.DeliveryTime)
                                {

                                }
                                else
                                {
                                    filteredItems = filteredItems + 1;
                                    migrationLogsObj.WriteMigrationLogs("Skip message date filter Applied " + mailMessage.InternetMessageId);
                                    UpdateTempMigrationSummaryDetail(m_strProjectId, m_strJobId, m_strSessionId, error, "Running", iProcessedItems, folderEntryId, destinationFolderName, filteredItems.ToString());
                                    continue;
                                }
                            }

                            if (selectedfilter.SkipIncremental)
                            {
                                if (IsAllreadyMigrated)
                                {
                                    if (!CheckMessageMigrated(migMessageID, mailMessage.InternetMessageId))
                                    {
                                        if (mailObj.CreateMail(PstDetail.DestinationDetail.Id, PstDetail.DestinationDetail.CredtionalInfo.AccessToken, strFolderId, mailMessage, selectedfilter.UploadingTime, ref uid))
                                        {
                                            InsertMessageID(migMessageID, mailMessage.InternetMessageId);
                                            iProcessedItems = iProcessedItems + 1;
                                            iTrialCounter = iTrialCounter + 1;
                                            migrationLogsObj.WriteMigrationLogs("(SUCCESS)Migrate message" + mailMessage.InternetMessageId);
                                        }
                                        else
                                        {
                                            error = string.Concat(error, "\r\n", uid);
                                            migrationLogsObj.WriteMigrationLogs("(ERROR FAIL)Migrate message" + mailMessage.InternetMessageId + "\r\n" + uid);
                                        }
                                        UpdateTempMigrationSummaryDetail(m_strProjectId, m_strJobId, m_strSessionId, error, "Running", iProcessedItems, folderEntryId, destinationFolderName,null);
                                    }
                                    else
                                    {
                                        filteredItems = filteredItems + 1;
                                        iTrialCounter = iTrialCounter + 1;
                                        migrationLogsObj.WriteMigrationLogs("Skip message Already Migrated" + mailMessage.InternetMessageId);
                                        UpdateTempMigrationSummaryDetail(m_strProjectId, m_strJobId, m_strSessionId, error, "Running", iProcessedItems, folderEntryId, destinationFolderName, filteredItems.ToString());
                                    }

                                }
                                else
                                {
                                    if (mailObj.CreateMail(PstDetail.DestinationDetail.Id, PstDetail.DestinationDetail.CredtionalInfo.AccessToken, strFolderId, mailMessage, selectedfilter.UploadingTime, ref uid))
                                    {
                                        InsertMessageID(migMessageID, mailMessage.InternetMessageId);
                                        iProcessedItems = iProcessedItems + 1;
                                        iTrialCounter = iTrialCounter + 1;
                                        migrationLogsObj.WriteMigrationLogs("(SUCCESS)Migrate message" + mailMessage.InternetMessageId);
                                    }
                                    else
                                    {
                                        error = string.Concat(error, "\r\n", uid);
                                        migrationLogsObj.WriteMigrationLogs("(ERROR FAIL)Migrate message" + mailMessage.InternetMessageId + "\r\n" + uid);
                                    }
                                    UpdateTempMigrationSummaryDetail(m_strProjectId, m_strJobId, m_strSessionId, error, "Running", iProcessedItems, folderEntryId, destinationFolderName,null);
                                }
                            }
                            else
                            {
                                if (mailObj.CreateMail(PstDetail.DestinationDetail.Id, PstDetail.DestinationDetail.CredtionalInfo.AccessToken, strFolderId, mailMessage, selectedfilter.UploadingTime, ref uid))
                                {
                                    iProcessedItems = iProcessedItems + 1;
                                    iTrialCounter = iTrialCounter + 1;
                                    migrationLogsObj.WriteMigrationLogs("(SUCCESS)Migrate message" + mailMessage.InternetMessageId);
                                    // In the non-incremental branch, text in uid after a
                                    // successful upload is kept as a warning.
                                    if (!string.IsNullOrEmpty(uid))
                                    {
                                        error = string.Concat(error, "\r\n", uid);
                                        migrationLogsObj.WriteMigrationLogs("(ERROR)Migrate message" + mailMessage.InternetMessageId + "\r\n" + uid);
                                    }
                                }
                                else
                                {
                                    error = string.Concat(error, "\r\n", uid);
                                    migrationLogsObj.WriteMigrationLogs("(ERROR FAIL)Migrate message" + mailMessage.InternetMessageId + "\r\n" + uid);
                                }
                                UpdateTempMigrationSummaryDetail(m_strProjectId, m_strJobId, m_strSessionId, error, "Running", iProcessedItems, folderEntryId, destinationFolderName,null);
                            }

                        }
                        else
                        {
                            UpdateTempMigrationSummaryDetail(m_strProjectId, m_strJobId, m_strSessionId, error, "Cancelled by User.", iProcessedItems, folderEntryId, destinationFolderName,null);
                            break;
                        }
                    }
                    catch (Exception e)
                    {
                        string strErrorMessage = e.Message;
                        migrationLogsObj.WriteMigrationLogs("(ERROR)while iterating Message" + strErrorMessage);
                    }
                }
            }
            catch (Exception e)
            {
                string strErrorMessage = e.Message;
                migrationLogsObj.WriteMigrationLogs("(ERROR)while iterating Message" + strErrorMessage);
            }
            finally
            {
                if (migMessageID != null)
                {
                    migMessageID.CloseDb();
                }
            }
        }
        /// <summary>
        /// Sequential task upload loop with the same structure as CreateAppointment, accepting only
        /// ipm.task items and keying the ID store by InternetMessageId. The store is opened on
        /// every run, so uploads are recorded even when SkipIncremental is off.
        /// </summary>
        private void CreateTasks(string strListId, CMapping PstDetail, MessageInfoCollection messageInfos, ref string strErrorMessage, PersonalStorage personalStorageinfo, ref int iProcessedItems, string m_strProjectId, string m_strJobId, string m_strSessionId, string destinationFolderName, string folderEntryId, CFilters selectedfilter, ref int ifilteredItems, CMigrationLogs migrationLogsObj)
        {
            CReadWriteMigCentralDb migMessageID = null;
            try
            {
                int iSkipCount = 50;
                int iTrialCounter = 0;
                string Error1 = "";
                bool IsAllreadyMigrated = false;
                migMessageID = new CReadWriteMigCentralDb(PstDetail.SourceDetail.SourcePstId, PstDetail.DestinationDetail.MailId, folderEntryId, CCommonClass.CModules.Email);
                if (migMessageID.OpenDb())
                {
                    IsAllreadyMigrated = true;
                }
                CreateTable(migMessageID);
                PstO365 M365Task = new PstO365(PstDetail.DestinationDetail.CredtionalInfo.ClientId, PstDetail.DestinationDetail.CredtionalInfo.ClientSecret, PstDetail.DestinationDetail.CredtionalInfo.TenantId, PstDetail.DestinationDetail.MailId);
                migrationLogsObj.WriteMigrationLogs("Start Migrating Tasks: Total item count:" + messageInfos.Count.ToString());
                foreach (MessageInfo message in messageInfos)
                {
                    try
                    {
                        if (m_licenseValidator.CheckForDemo(ref Error1))
                        {
                            if (iSkipCount == iTrialCounter)
                            {
                                strErrorMessage = "License Limit Exceeded.You have limit of 50 items per folder to migrate in trial version.";
                                break;
                            }
                        }
                        JobPaused(m_strProjectId, m_strJobId, m_strSessionId, iProcessedItems, folderEntryId, destinationFolderName, strErrorMessage, PstDetail.SourceDetail.SourcePath);
                        if (!m_cancellationTokenSource.IsCancellationRequested)
                        {
                            string uid = string.Empty;
                            //Check whether token has expired.
                            CheckTokenExpireElseRenew(PstDetail.DestinationDetail.CredtionalInfo);
                            var mailMessage = personalStorageinfo.ExtractMessage(message);
                            migrationLogsObj.WriteMigrationLogs("Migrate Tasks" + mailMessage.InternetMessageId);
                            // Items of any other class are reported in error and never counted or
                            // recorded.
                            if (mailMessage.MessageClass.ToLower() == "ipm.task")
                            {
                                if (selectedfilter.DateFilter != null)
                                {
                                    if (mailMessage.DeliveryTime >= selectedfilter.DateFilter.StartDate && selectedfilter.DateFilter.EndDate >= mailMessage.DeliveryTime)
                                    {

                                    }
                                    else
                                    {
                                        ifilteredItems = ifilteredItems + 1;
                                        migrationLogsObj.WriteMigrationLogs("filtered Tasks date filter");
                                        UpdateTempMigrationSummaryDetail(m_strProjectId, m_strJobId, m_strSessionId, strErrorMessage, "Running", iProcessedItems, folderEntryId, destinationFolderName, ifilteredItems.ToString());
                                        continue;
                                    }
                                }
                                if (selectedfilter.SkipIncremental)
                                {
                                    if (IsAllreadyMigrated)
                                    {
                                        if (!CheckMessageMigrated(migMessageID, mailMessage.InternetMessageId))
                                        {

                                            

                                            if (M365Task.MigratePstTasksUsingEWS(mailMessage, strListId, ref uid))
                                            {
                                                iTrialCounter = iTrialCounter + 1;
                                                iProcessedItems = iProcessedItems + 1;
                                                InsertMessageID(migMessageID, mailMessage.InternetMessageId);
                                                migrationLogsObj.WriteMigrationLogs("(SUCESSS)Migrate Tasks" + mailMessage.InternetMessageId);
                                            }
                                            else
                                            {
                                                strErrorMessage = string.Concat(strErrorMessage, "\r\n", uid);
                                                migrationLogsObj.WriteMigrationLogs("(FAILED)Migrate Tasks" + uid);
                                            }
                                            UpdateTempMigrationSummaryDetail(m_strProjectId, m_strJobId, m_strSessionId, strErrorMessage, "Running", iProcessedItems, folderEntryId, destinationFolderName, null);
                                        }
                                        else
                                        {
                                            iTrialCounter = iTrialCounter + 1;
                                            ifilteredItems = ifilteredItems + 1;
                                            migrationLogsObj.WriteMigrationLogs("Skip Already migrated tasks");
                                            UpdateTempMigrationSummaryDetail(m_strProjectId, m_strJobId, m_strSessionId, strErrorMessage, "Running", iProcessedItems, folderEntryId, destinationFolderName, ifilteredItems.ToString());
                                        }

                                    }
                                    else
                                    {
                                        if (M365Task.MigratePstTasksUsingEWS(mailMessage, strListId, ref uid))
                                        {
                                            iProcessedItems = iProcessedItems + 1;
                                            iTrialCounter = iTrialCounter + 1;
                                            InsertMessageID(migMessageID, mailMessage.InternetMessageId);
                                            migrationLogsObj.WriteMigrationLogs("(SUCESSS)Migrate Tasks" + mailMessage.InternetMessageId);
                                        }
                                        else
                                        {
                                            strErrorMessage = string.Concat(strErrorMessage, "\r\n", uid);
                                            migrationLogsObj.WriteMigrationLogs("(FAILED)Migrate Tasks" + uid);
                                        }
                                        UpdateTempMigrationSummaryDetail(m_strProjectId, m_strJobId, m_strSessionId, strErrorMessage, "Running", iProcessedItems, folderEntryId, destinationFolderName, null);
                                    }
                                }
                                else
                                {
                                    if (M365Task.MigratePstTasksUsingEWS(mailMessage, strListId, ref uid))
                                    {
                                        iProcessedItems = iProcessedItems + 1;
                                        iTrialCounter = iTrialCounter + 1;
                                        InsertMessageID(migMessageID, mailMessage.InternetMessageId);
                                        migrationLogsObj.WriteMigrationLogs("(SUCESSS)Migrate Tasks" + mailMessage.InternetMessageId);
                                    }
                                    else
                                    {
                                        strErrorMessage = string.Concat(strErrorMessage, "\r\n", uid);
                                        migrationLogsObj.WriteMigrationLogs("(FAILED)Migrate Tasks" + uid);
                                    }
                                    UpdateTempMigrationSummaryDetail(m_strProjectId, m_strJobId, m_strSessionId, strErrorMessage, "Running", iProcessedItems, folderEntryId, destinationFolderName, null);

                                }
                            }
                            else
                            {
                                strErrorMessage = string.Concat(strErrorMessage, "\r\nType of Task is different: ", mailMessage.MessageClass);
                                UpdateTempMigrationSummaryDetail(m_strProjectId, m_strJobId, m_strSessionId, strErrorMessage, "Running", iProcessedItems, folderEntryId, destinationFolderName, null);
                            }

                        }
                        else
                        {
                            migrationLogsObj.WriteMigrationLogs("Cancelled by user");
                            UpdateTempMigrationSummaryDetail(m_strProjectId, m_strJobId, m_strSessionId, strErrorMessage, "Cancelled by User.", iProcessedItems, folderEntryId, destinationFolderName,null);
                            break;
                        }
                    }
                    catch (Exception e)
                    {
                        string strErrorMessage1 = e.Message;
                        migrationLogsObj.WriteMigrationLogs("(FAILED)Error occured in catch" + strErrorMessage1);
                    }
                }
            }
            catch (Exception e)
            {
                string strErrorMessage1 = e.Message;
                migrationLogsObj.WriteMigrationLogs("(FAILED)Error occured in catch" + strErrorMessage1);
            }
            finally
            {
                if (migMessageID != null)
                {
                    migMessageID.CloseDb();
                }
            }
        }
        /// <summary>
        /// Sequential contact upload loop: ipm.contact items are converted and uploaded through
        /// CContact.CreateContact under the same trial limit, pause and cancel checks. The ID store
        /// is opened only when SkipIncremental is set and is keyed by InternetMessageId.
        /// </summary>
        private void CreateContacts(string strContactFolderId, CMapping PstDetail, MessageInfoCollection messageInfos, ref string error, PersonalStorage personalStorageinfo, ref int iProcessedItems, string m_strProjectId, string m_strJobId, string m_strSessionId, string destinationFolderName, string folderEntryId, CFilters selectedfilter, ref int iFilteredItems, CMigrationLogs migrationLogsObj)
        {
            CReadWriteMigCentralDb migMessageID = null;
            try
            {
                int iSkipCount = 50;
                int iTrialCounter = 0;
                string Error1 = string.Empty;
                bool IsAllreadyMigrated = false;

                if (selectedfilter.SkipIncremental)
                {
                    migMessageID = new CReadWriteMigCentralDb(PstDetail.SourceDetail.SourcePstId, PstDetail.DestinationDetail.MailId, folderEntryId, CCommonClass.CModules.Email);
                    if (migMessageID.OpenDb())
                    {
                        IsAllreadyMigrated = true;
                    }
                    CreateTable(migMessageID);
                }
                migrationLogsObj.WriteMigrationLogs("Start Migrating Contacts: Total Count: " + messageInfos.Count.ToString());
                foreach (MessageInfo message in messageInfos)
                {
                    try
                    {
                        if (m_licenseValidator.CheckForDemo(ref Error1))
                        {
                            if (iSkipCount == iTrialCounter)
                            {
                                error = "License Limit Exceeded.You have limit of 50 items per folder to migrate in trial version.";
                                break;
                            }
                        }
                        JobPaused(m_strProjectId, m_strJobId, m_strSessionId, iProcessedItems, folderEntryId, destinationFolderName, error, PstDetail.SourceDetail.SourcePath);
                        if (!m_cancellationTokenSource.IsCancellationRequested)
                        {
                            string uid = string.Empty;
                            //Check whether token has expired.
                            CheckTokenExpireElseRenew(PstDetail.DestinationDetail.CredtionalInfo);
                            var mailMessage = personalStorageinfo.ExtractMessage(message);
                            migrationLogsObj.WriteMigrationLogs("Migrate Contacts:" + mailMessage.InternetMessageId);
                            if (mailMessage.MessageClass.ToLower() == "ipm.contact")
                            {
                                // Converted before the date filter, so a contact skipped by date
                                // is still converted first.
                                MapiContact curcontact = (MapiContact)mailMessage.ToMapiMessageItem();
                                CContact objcontact = new CContact();
                                if (selectedfilter.DateFilter != null)
                                {
                                    if (mailMessage.DeliveryTime >= selectedfilter.DateFilter.StartDate && selectedfilter.DateFilter.EndDate >= mailMessage.DeliveryTime)
                                    {

                                    }
                                    else
                                    {
                                        iFilteredItems = iFilteredItems + 1;
                                        migrationLogsObj.WriteMigrationLogs("Skip Contacts date filter:" + mailMessage.InternetMessageId);
                                        UpdateTempMigrationSummaryDetail(m_strProjectId, m_strJobId, m_strSessionId, error, "Running", iProcessedItems, folderEntryId, destinationFolderName, iFilteredItems.ToString());
                                        continue;
                                    }
                                }
                                if (selectedfilter.SkipIncremental)
                                {
                                    if (IsAllreadyMigrated)
                                    {
                                        if (!CheckMessageMigrated(migMessageID, mailMessage.InternetMessageId))
                                        {
                                            if (objcontact.CreateContact(PstDetail.DestinationDetail.Id, PstDetail.DestinationDetail.CredtionalInfo.AccessToken, strContactFolderId, curcontact, selectedfilter.UploadingTime, ref uid))
                                            {
                                                iProcessedItems = iProcessedItems + 1;
                                                iTrialCounter = iTrialCounter + 1;
                                                InsertMessageID(migMessageID, mailMessage.InternetMessageId);
                                                migrationLogsObj.WriteMigrationLogs("(SUCCESS)Migrate Contacts" + mailMessage.InternetMessageId);
                                            }
                                            else
                                            {
                                                error = string.Concat(error, "\r\n", uid);
                                                migrationLogsObj.WriteMigrationLogs("(FAILED)Migrate ContactsError:" + uid);
                                            }
                                            UpdateTempMigrationSummaryDetail(m_strProjectId, m_strJobId, m_strSessionId, error, "Running", iProcessedItems, folderEntryId, destinationFolderName,null);
                                        }
                                        else
                                        {
                                            iFilteredItems = iFilteredItems + 1;
                                            iTrialCounter = iTrialCounter + 1;
                                            migrationLogsObj.WriteMigrationLogs("(SKIP)Already migrated contact" + mailMessage.InternetMessageId);
                                            UpdateTempMigrationSummaryDetail(m_strProjectId, m_strJobId, m_strSessionId, error, "Running", iProcessedItems, folderEntryId, destinationFolderName, iFilteredItems.ToString());
                                        }
                                    }
                                    else
                                    {
                                        if (objcontact.CreateContact(PstDetail.DestinationDetail.Id, PstDetail.DestinationDetail.CredtionalInfo.AccessToken, strContactFolderId, curcontact, selectedfilter.UploadingTime, ref uid))
                                        {
                                            iProcessedItems = iProcessedItems + 1;
                                            iTrialCounter = iTrialCounter + 1;
                                            InsertMessageID(migMessageID, mailMessage.InternetMessageId);
                                            migrationLogsObj.WriteMigrationLogs("(SUCCESS)Migrate Contacts" + mailMessage.InternetMessageId);
                                        }
                                        else
                                        {
                                            error = string.Concat(error, "\r\n", uid);
                                            migrationLogsObj.WriteMigrationLogs("(FAILED)Migrate ContactsError:" + uid);
                                        }
                                        UpdateTempMigrationSummaryDetail(m_strProjectId, m_strJobId, m_strSessionId, error, "Running", iProcessedItems, folderEntryId, destinationFolderName, null);
                                    }
                                }
                                else
                                {
                                    // Uploads in this branch are counted but not recorded in the
                                    // store, since it was never opened.
                                    if (objcontact.CreateContact(PstDetail.DestinationDetail.Id, PstDetail.DestinationDetail.CredtionalInfo.AccessToken, strContactFolderId, curcontact, selectedfilter.UploadingTime, ref uid))
                                    {
                                        iProcessedItems = iProcessedItems + 1;
                                        iTrialCounter = iTrialCounter + 1;
                                        migrationLogsObj.WriteMigrationLogs("(SUCCESS)Migrate Contacts" + mailMessage.InternetMessageId);
                                    }
                                    else
                                    {
                                        error = string.Concat(error, "\r\n", uid);
                                        migrationLogsObj.WriteMigrationLogs("(FAILED)Migrate ContactsError:" + uid);
                                    }
                                    UpdateTempMigrationSummaryDetail(m_strProjectId, m_strJobId, m_strSessionId, error, "Running", iProcessedItems, folderEntryId, destinationFolderName, null);
                                }
                            }
                            else
                            {
                                error = string.Concat(error, "\r\nType of Contact is different: ", mailMessage.MessageClass);
                                UpdateTempMigrationSummaryDetail(m_strProjectId, m_strJobId, m_strSessionId, error, "Running", iProcessedItems, folderEntryId, destinationFolderName, null);
                            }
                        }
                        else
                        {
                            migrationLogsObj.WriteMigrationLogs("Cancelled by User.");
                            UpdateTempMigrationSummaryDetail(m_strProjectId, m_strJobId, m_strSessionId, error, "Cancelled by User.", iProcessedItems, folderEntryId, destinationFolderName,null);
                            break;
                        }
                    }
                    catch (Exception e)
                    {
                        string strErrorMessage1 = e.Message;
                        migrationLogsObj.WriteMigrationLogs("(FAILED)Migrate ContactsError:" + strErrorMessage1);
                    }
                }
            }
            catch (Exception e)
            {
                string strErrorMessage1 = e.Message;
                migrationLogsObj.WriteMigrationLogs("(FAILED)Migrate ContactsError:" + strErrorMessage1);
            }
            finally
            {
                if (migMessageID != null)
                {
                    migMessageID.CloseDb();
                }
            }
        }

        #endregion Private methods
    }

}
