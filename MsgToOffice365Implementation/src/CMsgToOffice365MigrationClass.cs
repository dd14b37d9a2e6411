/*
 * Loads MSG and EML files with Aspose.Email and uploads them one at a time into a single
 * destination mailbox through the CEmail folder and mail calls. StartMigration licenses Aspose and
 * starts two two-second polling timers, which drive the shared pause flag and cancellation source.
 * It then resolves the destination user and opens the per-user central database of migrated
 * InternetMessageIds. After that it hands off to the folder path (MigrateFolderInHirerachy,
 * MigrateFolder, MigrateMails) or the file path (MigrateSourcefilesObject, MigrateMailOneByOne).
 * Both paths map a source folder to a destination path list, resolve that folder, then load,
 * filter and upload each message, writing per-folder progress to the migration summary.
 */
namespace MsgToOffice365Implementation
{
    using Aspose.Email.Mapi;
    using CCommonClass;
    using CLoud_Interfaces;
    using CsvHelper;
    using CsvHelper.Configuration;
    using GraphHandler;
    using GraphTokenGenrator;
    using ReadWriteXml;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Threading;

    /// <summary>
    /// MSG to Office 365 migration class
    /// </summary>
    public class CMsgToOffice365MigrationClass
    {
        /// <summary>
        /// Entry point for one job session. It returns nothing and swallows every exception, so
        /// results show only through strErrorMessage, the migration summary and the logs.
        /// sourceType must be exactly "Folder" or "File"; any other value still resolves the user
        /// and opens the databases, but migrates nothing.
        /// </summary>
        public void StartMigration(List<ISourceObject> sourceObjectList, IDestinationConnection destinationConnectionobj, IDestinationObject destinationObjectobj, ISourceFilter sourceFilter, string sourceType, ref string strErrorMessage, string strProjectId, string strJobId, string strSessionId)
        {
            // Created before the try so the finally block can always close it; nothing else in
            // this method reads or writes it.
            CReadWriteMigrationDb writeMigrationDb = new CReadWriteMigrationDb(strProjectId, strJobId, "MigrationDbFile.Db");
            // Stays null when the destination lookup fails, which is why the finally block checks
            // it before closing.
            CReadWriteMigCentralDb writeMigCentralDb = null;
            try
            {
                // Runs first so Aspose.Email is licensed before any message is loaded in either
                // migration path.
                ValidateLicense();
                // Both timers start ticking at once (due time 0) and keep running for the whole
                // session, so a pause or abort stored while the destination is still being
                // resolved is already picked up.
                CreateTimer(strProjectId, strJobId, strSessionId);
                CreateTimerTOKillProcess(strProjectId, strJobId, strSessionId);
                
                // Receives the result of OpenDb and is passed down unchanged. Together with the
                // skip-incremental filter flag, it decides whether each message is looked up in
                // the central database before upload.
                bool IsAllReadyMigrated = false;
                bool bDestinationFound = false;
                // Must succeed before anything else. It fills the destination object's user id,
                // principal name and display name, which CreateFolder, CreateMail and the central
                // database constructor below all read.
                if (GetDestinationObjectNew(destinationConnectionobj, destinationObjectobj,ref strErrorMessage))
                {
                    bDestinationFound = true;
                    bool isSkipIncrementalCheck = ((CSource_FilterObject)sourceFilter).GetSkipIncrementalCheck();
                    // The central database is built from the user's address as just rewritten by
                    // GetDestinationObjectNew, together with CModules.Msg.
                    writeMigCentralDb = new CReadWriteMigCentralDb(String.Empty, ((CDestination_Office365Object)destinationObjectobj).GetUserEmailId(), String.Empty, CModules.Msg);
                    IsAllReadyMigrated = writeMigCentralDb.OpenDb();
                    // The result is ignored, so migration goes on even if the table could not be
                    // created; lookups and inserts then fail inside their own wrappers.
                    CreateTable(writeMigCentralDb);
                    CMigrationLogs objLogs = null;
                    // Folder mode and file mode write to separate log names, MigFolderLogs and
                    // MigFileLogs.
                    if (sourceType == "Folder")
                    {
                        objLogs = new CMigrationLogs(strProjectId, strJobId, strSessionId, "MigFolderLogs");
                        MigrateFolderInHirerachy(sourceObjectList, destinationConnectionobj, destinationObjectobj, sourceFilter, strProjectId, strJobId, strSessionId, ref strErrorMessage, objLogs, writeMigCentralDb, IsAllReadyMigrated);
                    }
                    else if (sourceType == "File")
                    {
                        objLogs = new CMigrationLogs(strProjectId, strJobId, strSessionId, "MigFileLogs");
                        MigrateSourcefilesObject(sourceObjectList, destinationConnectionobj, destinationObjectobj, sourceFilter, ref strErrorMessage, strProjectId, strJobId, strSessionId, objLogs, writeMigCentralDb,IsAllReadyMigrated);
                    }

                }
                // The timers stop with the run; one last look catches a stop written meanwhile.
                // The job row ends Completed or aborted, and the job state goes back to
                // Completed unless the run was stopped.
                m_timerToTrackPauseAndResume?.Dispose();
                m_timerToKillProcess?.Dispose();
                KillJob(strProjectId, strJobId, strSessionId);
                UpdateMigrationSummary(null, bDestinationFound ? JobEndStatus() : "Failed", strProjectId, strJobId, strSessionId);
                if (!m_cancellationTokenSource.IsCancellationRequested)
                    new CReadWriteJobStatus().WriteOrUpdateJobStatus(EnumJobState.Completed, strProjectId, strJobId);
            }
            catch (Exception ex)
            {
                // The exception text is dropped, so a failure anywhere above ends the job quietly
                // after the finally block runs.
                string strEx = ex.Message;
            }
            finally
            {
                // Both databases are closed on every exit path, including after a swallowed
                // exception.
                m_timerToTrackPauseAndResume?.Dispose();
                m_timerToKillProcess?.Dispose();
                writeMigrationDb.CloseDb();
                if (writeMigCentralDb != null)
                {
                    writeMigCentralDb.CloseDb();
                }
            }
        }

        /// <summary>
        /// Handles an explicit list of files, each on its own. The folder that contains a file is
        /// the unit of progress, so several files from one folder add up in the same summary row.
        /// The destination folder is resolved again for every file, which means one GetMailFolderId
        /// call per file.
        /// </summary>
        private void MigrateSourcefilesObject(List<ISourceObject> sourceObjectList, IDestinationConnection destinationConnectionobj, IDestinationObject destinationObjectobj, ISourceFilter sourceFilter,ref string strErrorMessage,
            string strProjectId, string strJobId, string strSessionId, CMigrationLogs objLogs, CReadWriteMigCentralDb writeMigCentralDb, bool isAllReadyMigrated)
        {
            try
            {
                // Holds the folder of the file being looked at when cancellation was found;
                // ModifyAllfolderStatus uses it to mark that folder's row as aborted.
                string lastFolderStart = string.Empty;
                var sourceFilterobj = (CSource_FilterObject)sourceFilter;
                int nTimeOut = sourceFilterobj.GetTimeOut();
                objLogs.WriteMigrationLogs("Total msg/eml to migrate:" + sourceObjectList.Count.ToString());
                foreach (ISourceObject fileObject in sourceObjectList)
                {
                    try
                    {
                        // The cast expects every entry in file mode to be a CSource_FileObject.
                        // Any other type throws here and is logged by the per-file catch, and the
                        // loop moves on to the next entry.
                        string filePath = ((CSource_FileObject)fileObject).GetPath();
                        string strSourceFolder = Path.GetDirectoryName(filePath);
                        List<string> lstFolderPath = new List<string>();
                        if (!m_cancellationTokenSource.IsCancellationRequested)
                        {
                            string strError = string.Empty;
                            string strDestinationUserEmailId = string.Empty;
                            string strDestinationFolderName = string.Empty;
                            // These counters start at zero for each file. They are then passed by
                            // reference to CheckFolderExist, so whatever the summary returns for
                            // this folder becomes the base that this file adds to.
                            int nProcessedCount = 0;
                            int nFilterItems = 0;
                            int nTotalItems = 0;
                            // Computed from the file's folder, so all files of one folder map to
                            // the same destination path.
                            lstFolderPath = GetFolderPathList(strSourceFolder, sourceFilter);
                            // Only the first file of a folder creates its summary row. For
                            // example, with two files in one folder, the first finds no row,
                            // writes one and ends with TotalItems 1; the second reads that row
                            // back and ends with TotalItems 2.
                            if (!CheckFolderExist(strSourceFolder, ref nProcessedCount, ref nFilterItems, ref nTotalItems, strProjectId, strJobId, strSessionId))
                            {
                                WriteMigrationSummary(new CMigratingFolderDetail { SourceFolder = strSourceFolder, destinationUser = ((CDestination_Office365Object)destinationObjectobj).GetUserEmailId(), StartDateTime = DateTime.Now.ToString(), status = "Running" }, strProjectId, strJobId, strSessionId);
                            }
                            // Blocks here while the job is paused. Its return value is not
                            // checked, so work on this file goes on once the wait ends.
                            JobPaused(strProjectId, strJobId, strSessionId, new CMigratingFolderDetail { SourceFolder = strSourceFolder });
                            // strDestinationUserEmailId receives the folder id returned by
                            // CreateFolder, and that id is what MigrateMailOneByOne passes to
                            // CreateMail as the target folder.
                            if (CreateFolder(lstFolderPath, destinationConnectionobj, destinationObjectobj, ref strDestinationUserEmailId, ref strDestinationFolderName, ref strError))
                            {
                                objLogs.WriteMigrationLogs("Folder created:" + strDestinationFolderName);
                                UpdateMigrationSummary(new CMigratingFolderDetail { SourceFolder = strSourceFolder, destinationFolder = strDestinationFolderName }, "Running", strProjectId, strJobId, strSessionId);
                                string userId = string.Empty;
                                string strAccessToken = string.Empty;
                                userId = ((CDestination_Office365Object)destinationObjectobj).GetUserId();
                                // Every file counts as one item of its folder, whether it is later
                                // uploaded, filtered or fails.
                                nTotalItems++;

                                // A fresh token is requested per file. An empty token or user id
                                // skips the upload and stores strError as the folder's remark.
                                strAccessToken = ((CDestination_ConnectionObject)destinationConnectionobj).GetAccessToken(ref strError);
                                if (strAccessToken != string.Empty && userId != string.Empty)
                                {
                                        // True covers both an upload and a date-filtered file. An
                                        // already-migrated skip, a failed upload and an
                                        // unsupported message class return false, and strError is
                                        // then stored as the remark.
                                        if (MigrateMailOneByOne(userId, strAccessToken, strDestinationUserEmailId, filePath, nTimeOut, strProjectId, strJobId, strSessionId, ref nProcessedCount, ref nFilterItems, filePath, sourceFilter, ref strError, objLogs, writeMigCentralDb, isAllReadyMigrated))
                                     {
                                         UpdateMigrationSummary(new CMigratingFolderDetail { SourceFolder = strSourceFolder, FilteredItems = nFilterItems.ToString(), ProcessedItems = nProcessedCount.ToString(), TotalItems = nTotalItems.ToString(), EndDateTime = DateTime.Now.ToString().ToString() }, "Running", strProjectId, strJobId, strSessionId);
                                    }
                                    else
                                    {
                                        UpdateMigrationSummary(new CMigratingFolderDetail { SourceFolder = strSourceFolder, destinationFolder = strDestinationFolderName, FilteredItems = nFilterItems.ToString(), ProcessedItems = nProcessedCount.ToString(), TotalItems = nTotalItems.ToString(), EndDateTime = DateTime.Now.ToString().ToString(), Remark = strError }, "Running", strProjectId, strJobId, strSessionId);
                                    }
                                }
                                else
                                {
                                    UpdateMigrationSummary(new CMigratingFolderDetail { SourceFolder = strSourceFolder, destinationFolder = strDestinationFolderName, FilteredItems = nFilterItems.ToString(), ProcessedItems = nProcessedCount.ToString(), TotalItems = nTotalItems.ToString(), EndDateTime = DateTime.Now.ToString().ToString(), Remark = strError }, "Running", strProjectId, strJobId, strSessionId);
                                }
                            }
                            else
                            {
                                // The file still counts as an item of its folder, so the row
                                // reflects it even though no destination folder exists for it.
                                nTotalItems++;
                                objLogs.WriteMigrationLogs("Failed to Create Folder Source folder Name:" + strSourceFolder + "Error:" + strError);
                                UpdateMigrationSummary(new CMigratingFolderDetail { SourceFolder = strSourceFolder, FilteredItems = nFilterItems.ToString(), ProcessedItems = nProcessedCount.ToString(), TotalItems = nTotalItems.ToString(), EndDateTime = DateTime.Now.ToString().ToString(), Remark = strError }, "Running", strProjectId, strJobId, strSessionId);
                            }

                        }
                        else
                        {
                            // Once cancelled, lastFolderStart is overwritten for every remaining
                            // file, so it ends up holding the folder of the last file in the list.
                            lastFolderStart = strSourceFolder;
                        }
                    }
                    catch (Exception ex)
                    {
                        string strException = ex.Message;
                        // A failure in one file is logged and the loop continues with the next
                        // file.
                        objLogs.WriteMigrationLogs(ex.Message);
                    }
                }
                // Runs after the loop, also after cancellation, and recomputes every row's final
                // status from its stored counters.
                ModifyAllfolderStatus(strProjectId, strJobId, strSessionId, lastFolderStart);
            }
            catch (Exception ex)
            {
                string strException = ex.Message;
                objLogs.WriteMigrationLogs(ex.Message);
            }
        }

        /// <summary>
        /// Loads one file, applies the message class, date and incremental filters, and uploads the
        /// message to the folder id in strFolderId. It returns true when the message was uploaded
        /// or excluded by the date range, and false for every other outcome. nProcessedCount or
        /// nFilterItems is raised by reference. The SourceFolder parameter is not read.
        /// </summary>
        private  bool MigrateMailOneByOne(string userId, string accessToken,  string strFolderId,string strFilePath, int nTimeOut,string strProjectId, string strJobId,
        string strSessionId,ref int nProcessedCount, ref int nFilterItems,string SourceFolder, ISourceFilter sourceFilter,ref string strError, CMigrationLogs objLogs, CReadWriteMigCentralDb writeMigCentralDb, bool isAllReadyMigrated)
        {
            bool bCreate = false;
            try
            {
                // GetMapiMessage replaces this object on success. On a load failure it sets it to
                // null and puts the exception text into strError.
                Aspose.Email.Mapi.MapiMessage mapiMessageObj = new Aspose.Email.Mapi.MapiMessage();
                GetMapiMessage(ref mapiMessageObj, strFilePath, ref strError);
                if (mapiMessageObj != null)
                {
                    objLogs.WriteMigrationLogs("Migrate Message: " + mapiMessageObj.InternetMessageId?.ToString());
                    // Only notes, posts, group welcome mails and messages with an empty class are
                    // uploaded. The class is lower-cased before comparing, so IPM.Note and
                    // ipm.note both pass. Anything else is logged as skipped and returns false.
                    if (((mapiMessageObj.MessageClass == "") || (mapiMessageObj.MessageClass.ToLower() == "ipm.note") || (mapiMessageObj.MessageClass.ToLower() == "ipm.post")) || (mapiMessageObj.MessageClass.ToLower() == "ipm.note.groupmailbox.welcomeemail"))
                    {
                        if (((CSource_FilterObject)sourceFilter).GetDateModificationCheck())
                        {
                            // Both bounds are inclusive and compare only calendar dates. A message
                            // delivered late in the evening of the end date still passes; one
                            // delivered on the following day is filtered.
                            if (mapiMessageObj.DeliveryTime.Date >= ((CSource_FilterObject)sourceFilter).GetStartDate().Date && ((CSource_FilterObject)sourceFilter).GetEndDate().Date >= mapiMessageObj.DeliveryTime.Date)
                            {
                            }
                            else
                            {
                                nFilterItems++;
                                objLogs.WriteMigrationLogs("Date Time filtered applied" + mapiMessageObj.InternetMessageId?.ToString());
                                // Returning true for a filtered message lets the caller write its
                                // counters through the success branch, with no remark.
                                return true;
                            }
                        }
                        // When this flag is set and the central database reported as existing,
                        // each message id is looked up first and duplicates count as filtered. In
                        // every other case the message is uploaded without a lookup.
                        if (((CSource_FilterObject)sourceFilter).GetSkipIncrementalCheck())
                        {
                            CEmail emailObj = new CEmail();
                            if (isAllReadyMigrated)
                            {
                                if (!IsMessageExist(writeMigCentralDb, mapiMessageObj.InternetMessageId?.ToString()) )
                                {
                                    if (emailObj.CreateMail(userId, accessToken, strFolderId, mapiMessageObj, nTimeOut, ref strError))
                                    {
                                        objLogs.WriteMigrationLogs("(Success)Mail Created" + mapiMessageObj.InternetMessageId?.ToString());
                                        // The id is recorded only after a successful upload, so a
                                        // failed message is tried again in a later incremental
                                        // run.
                                        InsertMessageId(writeMigCentralDb, mapiMessageObj.InternetMessageId?.ToString());
                                        nProcessedCount++;
                                        bCreate = true;
                                    }
                                    else
                                    {
                                        objLogs.WriteMigrationLogs("(failed)Mail failed to create" + mapiMessageObj.InternetMessageId?.ToString() + "Error:" + strError);
                                    }
                                }
                                else
                                {
                                    // An already-migrated message counts as filtered but leaves
                                    // bCreate false, so the caller writes its remark branch.
                                    nFilterItems++;
                                    objLogs.WriteMigrationLogs("Filtered Already migrated." + mapiMessageObj.InternetMessageId?.ToString());
                                }
                            }
                            else
                            {
                                if (emailObj.CreateMail(userId, accessToken, strFolderId, mapiMessageObj, nTimeOut, ref strError))
                                {
                                    objLogs.WriteMigrationLogs("(Success)Mail Created" + mapiMessageObj.InternetMessageId?.ToString());
                                    InsertMessageId(writeMigCentralDb, mapiMessageObj.InternetMessageId?.ToString());
                                    nProcessedCount++;
                                    bCreate = true;
                                }
                                else
                                {
                                    objLogs.WriteMigrationLogs("(failed)Mail failed to create" + mapiMessageObj.InternetMessageId?.ToString() + "Error:" + strError);

                                }

                            }

                        }
                        else
                        {
                            // Without the incremental flag no lookup happens, but the id is still
                            // inserted, so a later run with the flag set can skip this message.
                            CEmail emailObj = new CEmail();
                            if (emailObj.CreateMail(userId, accessToken, strFolderId, mapiMessageObj, nTimeOut, ref strError))
                            {
                                InsertMessageId(writeMigCentralDb, mapiMessageObj.InternetMessageId?.ToString());
                                objLogs.WriteMigrationLogs("(Success)Mail Created" + mapiMessageObj.InternetMessageId?.ToString());
                                nProcessedCount++;
                                bCreate = true;
                            }
                            else
                            {
                                objLogs.WriteMigrationLogs("(failed)Mail failed to create" + mapiMessageObj.InternetMessageId?.ToString() + "Error:" + strError);
                            }
                        }
                    }
                    else
                    {
                        objLogs.WriteMigrationLogs("(Skip)Mail Skip to create Type of MSG|EML is different: " + mapiMessageObj.MessageClass?.ToString() + "Error:" + strError);
                        // strError is overwritten with the class so the caller stores it as the
                        // folder's remark.
                        strError = "Type of MSG| EML is different: " + mapiMessageObj.MessageClass?.ToString();
                    }                    
                }
                else
                {
                    objLogs.WriteMigrationLogs("(Skip)Mail Skip to create Type of MSG|EML is different: " + mapiMessageObj?.MessageClass?.ToString() + "Error:" + strError);
                    strError = "Type of MSG| EML is different: " + mapiMessageObj?.MessageClass?.ToString();
                }
            }
            catch (Exception ex)
            {
                // Any exception from loading or uploading is logged. The method then returns false
                // unless an upload had already succeeded.
                string strEx = ex.Message;
                objLogs.WriteMigrationLogs(ex.Message);
            }
            return bCreate;
        }

        /// <summary>
        /// Resolves the destination user by enumerating the connection's users and matching the
        /// address with case-sensitive string equality. On a match it copies the id, address and
        /// name onto destinationObjectobj. It returns false with no message of its own when the
        /// token or the enumeration fails, and with a message when no user matches.
        /// </summary>
        private bool GetDestinationObject(IDestinationConnection destinationConnectionobj, IDestinationObject destinationObjectobj,ref string strErrorMessage)
        {
            try 
            {
                string strAccessToken = string.Empty;
                strAccessToken = ((CDestination_ConnectionObject)destinationConnectionobj).GetAccessToken(ref strErrorMessage);
                if (strAccessToken != string.Empty)
                {
                    List<IDestinationObject> destinationObjectList = new List<IDestinationObject>();
                    CDestinaton_EnumeratorObject enObj = new CDestinaton_EnumeratorObject();
                    // The enumeration fills destinationObjectList with the "User" objects that the
                    // connection returns.
                    if (enObj.EnumeratorObject(destinationConnectionobj, destinationObjectList, destinationObjectobj, ref strErrorMessage, "User"))
                    {
                        // FirstOrDefault keeps the first match if several users report the same
                        // address.
                        IDestinationObject destinationObjList = destinationObjectList.Where(x => x.GetUserEmailId() == destinationObjectobj.GetUserEmailId() ).FirstOrDefault();
                        if (destinationObjList != null)
                        {
                            ((CDestination_Office365Object)destinationObjectobj).SetUserid(((CDestination_Office365Object)destinationObjList).GetUserId());
                            ((CDestination_Office365Object)destinationObjectobj).setUserEmailId(((CDestination_Office365Object)destinationObjList).GetUserEmailId());
                            ((CDestination_Office365Object)destinationObjectobj).SetUserName(((CDestination_Office365Object)destinationObjList).GetUserName());                            
                            return true;
                        }
                        else
                        {
                            strErrorMessage = "Mailbox User is not available in Destination.";
                            return false;
                        }
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                string strEx = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Looks up one user directly by address through CUser.GetUserDetail and accepts them only
        /// if the lookup reports an enabled mailbox. It then overwrites the destination object's
        /// id, its address (with the user principal name) and its display name. Every failure
        /// returns false, and an exception leaves strErrorMessage unchanged.
        /// </summary>
        private bool GetDestinationObjectNew(IDestinationConnection destinationConnectionobj, IDestinationObject destinationObjectobj, ref string strErrorMessage)
        {
            try
            {
                string strAccessToken = string.Empty;
                strAccessToken = ((CDestination_ConnectionObject)destinationConnectionobj).GetAccessToken(ref strErrorMessage);
                if (strAccessToken != string.Empty)
                {
                    bool isMailboxEnable = false;
                    CUser userObj = new CUser();
                    // isMailboxEnable is set by the lookup through its ref argument and is read
                    // only when a user object came back.
                    CUserProperty objUserProperty = userObj.GetUserDetail(destinationObjectobj.GetUserEmailId(), strAccessToken,ref isMailboxEnable, ref strErrorMessage);
                    if (objUserProperty != null)
                    {                                
                        if (isMailboxEnable)
                        {
                            ((CDestination_Office365Object)destinationObjectobj).SetUserid(objUserProperty.id);
                            ((CDestination_Office365Object)destinationObjectobj).setUserEmailId(objUserProperty.UserPrincipalName);
                            ((CDestination_Office365Object)destinationObjectobj).SetUserName(objUserProperty.DisplayName);
                            return true;
                        }
                        else
                        {
                            // Appends rather than assigns, so any text already placed in
                            // strErrorMessage by the token request or the lookup stays in front.
                            strErrorMessage += "Mailbox is not enabled for user: " + destinationObjectobj.GetUserEmailId() ;
                            return false;
                        }                                
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
            catch (Exception err)
            {
                string strEx = err.Message;
                return false;
            }
        }

        /// <summary>
        /// Runs MigrateFolder for each selected folder in list order. Whether subfolders are
        /// included is decided inside MigrateFolder by each folder's download type. A failure in
        /// one folder is logged and the next folder still runs.
        /// </summary>
        private void MigrateFolderInHirerachy(List<ISourceObject> sourceObjectList, IDestinationConnection destinationConnectionobj, IDestinationObject destinationObjectobj, ISourceFilter sourceFilter, string strProjectId, string strJobId, string strSessionId, ref string strErrorMessage, CMigrationLogs objLogs, CReadWriteMigCentralDb writeMigCentralDb, bool isAllReadyMigrated)
        {
            try 
            {
                foreach (ISourceObject sourceObject in sourceObjectList)
                {
                    try
                    {
                        // An explicit cast throws on a wrong type rather than yielding null. The
                        // check below therefore only filters null entries, and the throw is caught
                        // per folder.
                        CSource_FolderObject folderObject = (CSource_FolderObject)sourceObject;
                        if (folderObject != null)
                        {
                            MigrateFolder(folderObject, destinationConnectionobj, destinationObjectobj, sourceFilter, strProjectId, strJobId, strSessionId, objLogs, writeMigCentralDb, isAllReadyMigrated);
                        }
                    }
                    catch (Exception ex)
                    {
                        string strException = ex.Message;
                        objLogs.WriteMigrationLogs(strException);
                    }
                }
            }
            catch (Exception ex)
            {
                string strException = ex.Message;
                objLogs.WriteMigrationLogs(strException);
            }
        }

        /// <summary>
        /// Migrates the MSG and EML files directly inside one folder to a matching destination
        /// folder. For DownloadType_AddWhole (a folder ticked with all below it on the source page)
        /// it then recurses into each immediate subfolder
        /// that holds mail somewhere below it. A folder with no mail files of its own gets no
        /// summary row and no destination folder, though its subfolders are still visited.
        /// </summary>
        private void MigrateFolder(CSource_FolderObject folderObject, IDestinationConnection destinationConnectionobj, IDestinationObject destinationObjectobj, ISourceFilter sourceFilter,
      string strProjectId, string strJobId, string strSessionId, CMigrationLogs objLogs, CReadWriteMigCentralDb writeMigCentralDb, bool isAllReadyMigrated)
        {
            try
            {
                // Local to each folder and starting empty, which CreateFolder needs, since it
                // treats any non-empty error text as failure.
                string strErrorMessage = "";
                // Extensions are compared without the dot and in lower case, so a.MSG and b.Eml
                // are both picked up.
                List<string> mailExt = new List<string> { "msg", "eml" };
                string strSourceFolder = folderObject.GetPath();
                objLogs.WriteMigrationLogs("Start folder:" + strSourceFolder);
                // Checked once per folder, including each recursive call, so no further folders
                // start after an abort.
                if (!m_cancellationTokenSource.IsCancellationRequested)
                {
                    string strDestinationUserEmailId = string.Empty;
                    string strDestinationFolderName = string.Empty;
                    List<string> folderPathList = new List<string>();
                    List<string> filesSource = new List<string>();
                    folderPathList = GetFolderPathList(strSourceFolder, sourceFilter);
                    // EnumerateFiles with this pattern lists only the top directory; subfolders
                    // are handled by the recursion below.
                    filesSource = Directory.EnumerateFiles(strSourceFolder, "*.*").Where(s => mailExt.Contains(Path.GetExtension(s).TrimStart('.').ToLowerInvariant())).ToList();
                    if (filesSource.Count > 0)
                    {
                        // The row is written before the destination folder is resolved, so a
                        // failed CreateFolder still leaves a row, which the update below marks as
                        // Failed.
                        WriteMigrationSummary(new CMigratingFolderDetail { SourceFolder = folderObject.GetPath(), TotalItems = filesSource.Count.ToString(), destinationUser = ((CDestination_Office365Object)destinationObjectobj).GetUserEmailId(), status = "Running", StartDateTime = DateTime.Now.ToString() }, strProjectId, strJobId, strSessionId);
                        if (CreateFolder(folderPathList, destinationConnectionobj, destinationObjectobj, ref strDestinationUserEmailId, ref strDestinationFolderName, ref strErrorMessage))
                        {
                            objLogs.WriteMigrationLogs("Folder Created: " + strDestinationFolderName);
                            // Adds the destination folder name to the row now that it is known;
                            // the per-message counters are added by MigrateMails.
                            UpdateMigrationSummary(new CMigratingFolderDetail { SourceFolder = folderObject.GetPath(), TotalItems = filesSource.Count.ToString(), destinationFolder = strDestinationFolderName, status = "Running" }, "Running", strProjectId, strJobId, strSessionId);
                            var sourceFilterobj = (CSource_FilterObject)sourceFilter;
                            int nTimeOut = sourceFilterobj.GetTimeOut();
                            // nTimeOut comes from the filter and is passed to each CreateMail
                            // call.
                            MigrateMails(filesSource, strDestinationUserEmailId, destinationConnectionobj, destinationObjectobj, folderObject.GetPath(), strProjectId, strJobId, strSessionId, ref strErrorMessage, nTimeOut, sourceFilter, objLogs, writeMigCentralDb, isAllReadyMigrated);
                        }
                        else
                        {
                            objLogs.WriteMigrationLogs("failed to create folder :" + strSourceFolder + " Error: " + strErrorMessage);
                            UpdateMigrationSummary(new CMigratingFolderDetail { SourceFolder = folderObject.GetPath(), TotalItems = filesSource.Count.ToString(), Remark = strErrorMessage, status = "Failed" }, "Running", strProjectId, strJobId, strSessionId);
                        }
                    }
                    // Only this download type walks subfolders. Every child created here carries
                    // the same type, so the whole tree below is visited depth-first.
                    if (folderObject.GetDownloadType() == DownloadType.DownloadType_AddWhole)
                    {
                        List<string> directories = Directory.EnumerateDirectories(folderObject.GetPath(), "*", SearchOption.TopDirectoryOnly).ToList();
                        if (directories != null)
                        {
                            foreach (var subFolder in directories)
                            {
                                try
                                {
                                    // Searches the entire subtree. A subfolder holding only empty
                                    // folders is skipped, while one whose mail sits several levels
                                    // deeper is entered to reach it.
                                    if (CSource_FolderObjectEnumrator.CountMail(subFolder, SearchOption.AllDirectories) > 0)
                                    {
                                        CSource_FolderObject subFolderObj = new CSource_FolderObject();
                                        subFolderObj.SetPath(subFolder);
                                        subFolderObj.SetDownloadType(DownloadType.DownloadType_AddWhole);
                                        MigrateFolder(subFolderObj, destinationConnectionobj, destinationObjectobj, sourceFilter, strProjectId, strJobId, strSessionId, objLogs, writeMigCentralDb, isAllReadyMigrated);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // An error in one subfolder is logged and the next sibling is
                                    // still tried.
                                    string strException = ex.Message;
                                    objLogs.WriteMigrationLogs(strException);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                string strException = ex.Message;
                objLogs.WriteMigrationLogs(strException);
            }
        }
        
        /// <summary>
        /// Migrates the top-level mail files of each listed folder in the same way as
        /// MigrateFolder, without recursion. At the end it marks the whole job Completed through a
        /// summary update with no folder detail. When cancellation is seen, it writes Aborted by
        /// User. for each remaining folder instead of migrating it, and still writes Completed at
        /// the end.
        /// </summary>
        private void MigrateSourceFolderObject(List<ISourceObject> sourceObjectList, IDestinationConnection destinationConnectionobj, IDestinationObject destinationObjectobj, ISourceFilter sourceFilter, string strProjectId,
            string strJobId, string strSessionId, ref string strErrorMessage, CMigrationLogs objLogs, CReadWriteMigCentralDb writeMigCentralDb, bool isAllReadyMigrated)
        {
            try 
            {
                List<string> mailExt = new List<string> { "msg", "eml" };
                foreach (ISourceObject folderObject in sourceObjectList)
                {
                    try
                    {
                        // Cleared for each folder because CreateFolder fails on any leftover error
                        // text. Without this, one failed folder would make every later folder fail
                        // as well.
                        strErrorMessage = string.Empty;
                        string strSourceFolder = ((CSource_FolderObject)folderObject).GetPath();
                        objLogs.WriteMigrationLogs("Start folder:" + strSourceFolder);
                        if (!m_cancellationTokenSource.IsCancellationRequested)
                        {
                            string strDestinationUserEmailId = string.Empty;
                            string strDestinationFolderName = string.Empty;
                            List<string> folderPathList = new List<string>();
                            List<string> filesSource = new List<string>();
                            folderPathList = GetFolderPathList(strSourceFolder, sourceFilter);
                            filesSource = Directory.EnumerateFiles(strSourceFolder, "*.*").Where(s => mailExt.Contains(Path.GetExtension(s).TrimStart('.').ToLowerInvariant())).ToList();
                            if (filesSource.Count > 0)
                            {
                                WriteMigrationSummary(new CMigratingFolderDetail { SourceFolder = ((CSource_FolderObject)folderObject).GetPath(), TotalItems = filesSource.Count.ToString(), destinationUser = ((CDestination_Office365Object)destinationObjectobj).GetUserEmailId(), status = "Running", StartDateTime = DateTime.Now.ToString() }, strProjectId, strJobId, strSessionId);
                                if (CreateFolder(folderPathList, destinationConnectionobj, destinationObjectobj, ref strDestinationUserEmailId, ref strDestinationFolderName, ref strErrorMessage))
                                {
                                    objLogs.WriteMigrationLogs("Folder Created: " + strDestinationFolderName);
                                    UpdateMigrationSummary(new CMigratingFolderDetail { SourceFolder = ((CSource_FolderObject)folderObject).GetPath(), TotalItems = filesSource.Count.ToString(), destinationFolder = strDestinationFolderName, status = "Running" }, "Running", strProjectId, strJobId, strSessionId);
                                    var sourceFilterobj = (CSource_FilterObject)sourceFilter;
                                    int nTimeOut = sourceFilterobj.GetTimeOut();
                                    MigrateMails(filesSource, strDestinationUserEmailId, destinationConnectionobj, destinationObjectobj, ((CSource_FolderObject)folderObject).GetPath(), strProjectId, strJobId, strSessionId, ref strErrorMessage, nTimeOut, sourceFilter, objLogs, writeMigCentralDb, isAllReadyMigrated);
                                }
                                else
                                {
                                    objLogs.WriteMigrationLogs("failed to create folder :" + strSourceFolder + " Error: " + strErrorMessage);
                                    UpdateMigrationSummary(new CMigratingFolderDetail { SourceFolder = ((CSource_FolderObject)folderObject).GetPath(), TotalItems = filesSource.Count.ToString(), Remark = strErrorMessage, status = "Failed" }, "Running", strProjectId, strJobId, strSessionId);
                                }
                            }
                        }
                        else
                        {
                            // A null detail updates only the job status, not any folder row.
                            UpdateMigrationSummary(null, "Aborted by User.", strProjectId, strJobId, strSessionId);
                        }
                    }
                    catch (Exception ex)
                    {
                        // The exception is dropped without logging and the loop continues with the
                        // next folder.
                        string strException = ex.Message;
                    }
                }
                UpdateMigrationSummary(null, JobEndStatus(), strProjectId, strJobId, strSessionId);
            }
            catch (Exception ex)
            {
                string strException = ex.Message;
            }
        }



        /// <summary>
        /// Uploads the given files in order into the destination folder id in strFolderId. It
        /// writes the folder's counters after each item and its final status after the loop.
        /// Filtered items count toward success. Unsupported classes, read errors, token failures
        /// and upload failures count in neither counter, which lowers the final status. Failure
        /// text builds up in the caller's strErrorMessage, one line per failure.
        /// </summary>
        private void MigrateMails(List<string> MailsList, string strFolderId, IDestinationConnection destinationConnectionobj, IDestinationObject destinationObjectobj, string strSourceFolder,
            string strProjectId, string strJobId, string strSessionId, ref string strErrorMessage, int nTimeOut, ISourceFilter sourceFilter, CMigrationLogs objLogs, CReadWriteMigCentralDb writeMigCentralDb, bool isAllReadyMigrated)
        {
            // Taken from the list before any filtering, so it is the denominator for
            // GetFolderStatus.
            int nTotalCount = MailsList.Count;
            int nProcessedCount = 0;
            int nFilteredItems = 0;
            try
            {

                string userId = string.Empty;
                string strAccessToken = string.Empty;
                userId = ((CDestination_Office365Object)destinationObjectobj).GetUserId();
                objLogs.WriteMigrationLogs("Total mails in folder: " + nTotalCount.ToString());
                foreach (string mailPath in MailsList)
                {
                    try
                    {
                        // The pause wait runs before the cancellation check, so an abort that
                        // arrives while paused is seen at once and ends the loop.
                        JobPaused(strProjectId, strJobId, strSessionId, new CMigratingFolderDetail { SourceFolder = strSourceFolder });
                        if (!m_cancellationTokenSource.IsCancellationRequested)
                        {

                            string strError = string.Empty;
                            // A token is requested before every message, so each upload uses
                            // whatever the connection returns at that moment rather than one token
                            // fetched for the whole folder.
                            strAccessToken = ((CDestination_ConnectionObject)destinationConnectionobj).GetAccessToken(ref strError);
                            if (strAccessToken != string.Empty)
                            {
                                string strMailPath = mailPath;
                                MapiMessage mapiMessageObj = new MapiMessage();
                                GetMapiMessage(ref mapiMessageObj, strMailPath, ref strError);
                                if (mapiMessageObj != null)
                                {
                                    if ((mapiMessageObj.MessageClass == "") || (mapiMessageObj.MessageClass.ToLower() == "ipm.note") || (mapiMessageObj.MessageClass.ToLower() == "ipm.post") || (mapiMessageObj.MessageClass.ToLower() == "ipm.note.groupmailbox.welcomeemail"))
                                    {
                                        objLogs.WriteMigrationLogs("Migrate Message: " + mapiMessageObj.InternetMessageId?.ToString());
                                        if (((CSource_FilterObject)sourceFilter).GetDateModificationCheck())
                                        {
                                            if (mapiMessageObj.DeliveryTime.Date >= ((CSource_FilterObject)sourceFilter).GetStartDate().Date && ((CSource_FilterObject)sourceFilter).GetEndDate().Date >= mapiMessageObj.DeliveryTime.Date)
                                            {

                                            }
                                            else
                                            {
                                                nFilteredItems++;
                                                objLogs.WriteMigrationLogs("filtered Message: " + mapiMessageObj.InternetMessageId?.ToString());
                                                UpdateMigrationSummary(new CMigratingFolderDetail { SourceFolder = strSourceFolder, ProcessedItems = nProcessedCount.ToString(), FilteredItems = nFilteredItems.ToString(), Remark = strErrorMessage, status = "Running" }, "Running", strProjectId, strJobId, strSessionId);
                                                // Skips the upload and moves to the next file; the
                                                // counters for this filtered item have already been
                                                // written.
                                                continue;
                                            }
                                        }
                                        if (((CSource_FilterObject)sourceFilter).GetSkipIncrementalCheck())
                                        {
                                            CEmail emailObj = new CEmail();
                                            if (isAllReadyMigrated)
                                            {
                                                // A null InternetMessageId is passed through to the
                                                // lookup as null.
                                                if (!IsMessageExist(writeMigCentralDb, mapiMessageObj.InternetMessageId?.ToString()))
                                                {
                                                    if (emailObj.CreateMail(userId, strAccessToken, strFolderId, mapiMessageObj, nTimeOut, ref strError))
                                                    {
                                                        nProcessedCount++;
                                                        InsertMessageId(writeMigCentralDb, mapiMessageObj.InternetMessageId?.ToString());

                                                        objLogs.WriteMigrationLogs("(SUCESS)Migrate message: " + mapiMessageObj.InternetMessageId?.ToString());
                                                        UpdateMigrationSummary(new CMigratingFolderDetail { SourceFolder = strSourceFolder, ProcessedItems = nProcessedCount.ToString(), status = "Running" }, "Running", strProjectId, strJobId, strSessionId);
                                                    }
                                                    else
                                                    {
                                                        objLogs.WriteMigrationLogs("(Failed)Migrate message: " + mapiMessageObj.InternetMessageId?.ToString() + "Error:" + strError);
                                                        // Each failure appends a CRLF and its text to the
                                                        // shared error string, which is then written as the
                                                        // remark, so the remark grows with every failed
                                                        // message in the folder.
                                                        strErrorMessage += "\r\n" + strError;
                                                        UpdateMigrationSummary(new CMigratingFolderDetail { SourceFolder = strSourceFolder, ProcessedItems = nProcessedCount.ToString(), Remark = strErrorMessage, status = "Running" }, "Running", strProjectId, strJobId, strSessionId);
                                                    }
                                                }
                                                else
                                                {
                                                    nFilteredItems++;
                                                    objLogs.WriteMigrationLogs("filtered Already Migrated Message: " + mapiMessageObj.InternetMessageId?.ToString());
                                                    UpdateMigrationSummary(new CMigratingFolderDetail { SourceFolder = strSourceFolder, ProcessedItems = nProcessedCount.ToString(), FilteredItems = nFilteredItems.ToString(), Remark = strErrorMessage, status = "Running" }, "Running", strProjectId, strJobId, strSessionId);
                                                }

                                            }
                                            else
                                            {
                                                if (emailObj.CreateMail(userId, strAccessToken, strFolderId, mapiMessageObj, nTimeOut, ref strError))
                                                {
                                                    nProcessedCount++;
                                                    objLogs.WriteMigrationLogs("(SUCESS)Migrate message: " + mapiMessageObj.InternetMessageId?.ToString());
                                                    UpdateMigrationSummary(new CMigratingFolderDetail { SourceFolder = strSourceFolder, ProcessedItems = nProcessedCount.ToString(), status = "Running" }, "Running", strProjectId, strJobId, strSessionId);
                                                    InsertMessageId(writeMigCentralDb, mapiMessageObj.InternetMessageId?.ToString());
                                                }
                                                else
                                                {
                                                    objLogs.WriteMigrationLogs("(Failed)Migrate message: " + mapiMessageObj.InternetMessageId?.ToString() + "Error:" + strError);
                                                    strErrorMessage += "\r\n" + strError;
                                                    UpdateMigrationSummary(new CMigratingFolderDetail { SourceFolder = strSourceFolder, ProcessedItems = nProcessedCount.ToString(), Remark = strErrorMessage, status = "Running" }, "Running", strProjectId, strJobId, strSessionId);
                                                }
                                            }

                                        }
                                        else
                                        {
                                            CEmail emailObj = new CEmail();
                                            if (emailObj.CreateMail(userId, strAccessToken, strFolderId, mapiMessageObj, nTimeOut, ref strError))
                                            {
                                                nProcessedCount++;
                                                InsertMessageId(writeMigCentralDb, mapiMessageObj.InternetMessageId?.ToString());
                                                objLogs.WriteMigrationLogs("(SUCESS)Migrate message: " + mapiMessageObj.InternetMessageId?.ToString());
                                                UpdateMigrationSummary(new CMigratingFolderDetail { SourceFolder = strSourceFolder, ProcessedItems = nProcessedCount.ToString(), status = "Running" }, "Running", strProjectId, strJobId, strSessionId);
                                            }
                                            else
                                            {
                                                objLogs.WriteMigrationLogs("(Failed)Migrate message: " + mapiMessageObj.InternetMessageId?.ToString() + "Error:" + strError);
                                                strErrorMessage += "\r\n" + strError;
                                                UpdateMigrationSummary(new CMigratingFolderDetail { SourceFolder = strSourceFolder, ProcessedItems = nProcessedCount.ToString(), Remark = strErrorMessage, status = "Running" }, "Running", strProjectId, strJobId, strSessionId);
                                            }
                                        }

                                    }
                                    else
                                    {
                                        objLogs.WriteMigrationLogs("Skip type of MSG|EML is different: " + mapiMessageObj.MessageClass?.ToString());
                                        // This skip counts as neither processed nor filtered, so a
                                        // folder containing such a message ends as Partially
                                        // Success or Failed.
                                        UpdateMigrationSummary(new CMigratingFolderDetail { SourceFolder = strSourceFolder, ProcessedItems = nProcessedCount.ToString(), Remark = "Type of MSG | EML is different: "+ mapiMessageObj.MessageClass?.ToString(), status = "Running" }, "Running", strProjectId, strJobId, strSessionId);
                                    }
                                }
                                else
                                {
                                    // Reached only when the loaded message is null; the error text
                                    // is appended just as for an upload failure.
                                    strErrorMessage += "\r\n" + strError;
                                    objLogs.WriteMigrationLogs("Error occured while reading file : " + mapiMessageObj?.InternetMessageId?.ToString() + "Error:" + strError);
                                    UpdateMigrationSummary(new CMigratingFolderDetail { SourceFolder = strSourceFolder, ProcessedItems = nProcessedCount.ToString(), Remark = "Error occured while reading file " + strError, status = "Running" }, "Running", strProjectId, strJobId, strSessionId);
                                }

                            }
                            else
                            {
                                strErrorMessage += "\r\n" + strError;
                                objLogs.WriteMigrationLogs("failed to create Connection: " + strError);
                                UpdateMigrationSummary(new CMigratingFolderDetail { SourceFolder = strSourceFolder, ProcessedItems = nProcessedCount.ToString(), Remark = "Type of Message is different", status = "Running" }, "Running", strProjectId, strJobId, strSessionId);
                            }
                        }
                        else
                        {
                            objLogs.WriteMigrationLogs("Aborted by User.");
                            UpdateMigrationSummary(new CMigratingFolderDetail { SourceFolder = strSourceFolder, ProcessedItems = nProcessedCount.ToString(), Remark = "Aborted by User.", status = "Running" }, "Running", strProjectId, strJobId, strSessionId);
                            // Stops the loop. The status written below then becomes Cancelled by
                            // User., because GetFolderStatus checks cancellation first.
                            break;
                        }
                    }
                    catch (Exception ex)
                    {
                        string strEx = ex.Message;
                        // An exception on one file is logged and the next file is still processed.
                        objLogs.WriteMigrationLogs(ex.Message);
                    }
                }
                // This final write also sets the folder's EndDateTime.
                string strFolderStatus = GetFolderStatus(nTotalCount, nProcessedCount, nFilteredItems);
                UpdateMigrationSummary(new CMigratingFolderDetail { SourceFolder = strSourceFolder, status = strFolderStatus, EndDateTime = DateTime.Now.ToString() }, "Running", strProjectId, strJobId, strSessionId);
            }
            catch (Exception ex)
            {
                string strEx = ex.Message;
                objLogs.WriteMigrationLogs(ex.Message);
            }
        }

        /// <summary>
        /// Derives a folder's final status from its counters, and cancellation takes priority. With
        /// a total of 10: 7 processed and 3 filtered give Success; 0 and 0 give Failed; 5 and 2
        /// give Partially Success. An empty folder with total 0 gives Success, and a sum above the
        /// total gives null.
        /// </summary>
        private string GetFolderStatus(int nTotalCount, int nProcessedCount, int nFilteredItems)
        {
            try
            {
                if (m_cancellationTokenSource.IsCancellationRequested)
                {
                    return "Cancelled by User.";
                }
                if (nTotalCount == (nProcessedCount + nFilteredItems))
                {
                    return "Success";
                }
                else if ((nProcessedCount + nFilteredItems) == 0 && nTotalCount > 0)
                {
                    return "Failed";
                }
                else if (nTotalCount > (nProcessedCount + nFilteredItems))
                {
                    return "Partially Success";
                }
                else
                {
                    return null;
                }
            }
            catch (Exception exception)
            {
                string strException = exception.Message;
                return null;
            }
        }
        /// <summary>
        /// Loads an MSG or EML file into a MapiMessage with Aspose.Email, choosing load options by
        /// extension. On success the ref argument is replaced. On any exception strErrorMessage
        /// gets the message text and the ref argument is left as it was. Extensions are matched
        /// as .msg and .eml in any case (A.MSG too); for any other extension the ref argument
        /// receives a new empty MapiMessage and no error is set.
        /// </summary>
        public void GetMapiMessage(ref MapiMessage mapiMessageObj, string strPath, ref string strErrorMessage)
        {
            try
            {
                string strExtension = Path.GetExtension(strPath);
                int nlength = strPath.Length;
                // Paths of 260 characters or more get the Windows extended-length prefix, so the
                // file can be opened beyond the classic MAX_PATH limit.
                if (nlength >= 260)
                {
                    string strPrefix = @"\\?\";
                    strPath = strPrefix + strPath;
                }
                MapiMessage mapiMessageObj1 = new MapiMessage();

                if (strExtension.ToLowerInvariant() == ".msg")
                {
                    Aspose.Email.MsgLoadOptions loadOptions = new Aspose.Email.MsgLoadOptions();
                    mapiMessageObj1 = MapiMessage.Load((string)strPath, loadOptions);
                }
                else if (strExtension.ToLowerInvariant() == ".eml")
                {
                    Aspose.Email.EmlLoadOptions loadOptions = new Aspose.Email.EmlLoadOptions();
                    // Tells Aspose to preserve TNEF attachments when loading EML files.
                    loadOptions.PreserveTnefAttachments = true;
                    mapiMessageObj1 = MapiMessage.Load((string)strPath, loadOptions);

                }
                mapiMessageObj = mapiMessageObj1;
            }
            catch (Exception exception)
            {
                strErrorMessage = exception.Message;
                mapiMessageObj = null;
                return;
            }
        }
        /// <summary>
        /// Resolves the destination folder path given by folderPathList in the user's mailbox
        /// through CEmail.GetMailFolderId. It returns the folder's id in strfolderId and its name
        /// in DestinationName. It reports success only when an id came back and Error is still
        /// empty, so callers must pass an empty Error. A missing token or user id, or any
        /// exception, returns false.
        /// </summary>
        private bool CreateFolder(List<string> folderPathList, IDestinationConnection destinationConnectionobj, IDestinationObject destinationObjectobj, ref string strfolderId, ref string DestinationName, ref string Error)
        {
            try 
            {
                string userId = string.Empty;
                string strAccessToken = string.Empty;
                userId = ((CDestination_Office365Object)destinationObjectobj).GetUserId();
                strAccessToken = ((CDestination_ConnectionObject)destinationConnectionobj).GetAccessToken(ref Error);
                if (strAccessToken != string.Empty && userId != string.Empty)
                {
                    CEmail emailObj = new CEmail();
                    strfolderId = emailObj.GetMailFolderId(folderPathList, strAccessToken, userId, ref DestinationName, ref Error);
                    if (strfolderId != string.Empty && Error == string.Empty)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }

            }
            catch (Exception ex)
            {
                string strEx = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Get Folderpath list
        /// </summary>
        private List<string> GetFolderPathList(string strFolderPath, ISourceFilter sourceFilter)
        {
            try
            {
                // Removes the drive root and splits on either separator, so C:\Mail\2020\Inbox
                // (or /Mail/2020/Inbox) becomes Mail, 2020, Inbox.
                string pathRoot = Directory.GetDirectoryRoot(strFolderPath);
                strFolderPath = strFolderPath.Substring(pathRoot.Length);
                List<string> lstPath = strFolderPath.Split(new[] { '\\', '/' }, StringSplitOptions.RemoveEmptyEntries).ToList();
                CSource_FilterObject sourceFilterObject = (CSource_FilterObject)sourceFilter;
                // The three layout options are applied in this order, and each one works on the
                // result of the one before.
                bool IsFullHirerachy = sourceFilterObject.GetFullHirerachySeparateCheck();
                if (IsFullHirerachy)
                {
                    string folderPath = sourceFilterObject.GetFullHirerachySepratefolder();
                    // With the full hierarchy option, the chosen folder name is put in front, for
                    // example Imported, Mail, 2020, Inbox.
                    lstPath.Insert(0, folderPath);
                }
                bool IsAllMailSeprateFolder = sourceFilterObject.GetIsAllMailSeprateFolderCheck();
                if (IsAllMailSeprateFolder)
                {
                    string folderPath = sourceFilterObject.GetIsAllMailSeprateFolderName();
                    // Replaces the whole path with one folder, so every source folder maps to the
                    // same destination folder.
                    lstPath.Clear();
                    lstPath.Add(folderPath);
                }
                bool WithoutFullHirerachySeparate = sourceFilterObject.GetWithoutFullHirerachySeparateCheck();
                if (WithoutFullHirerachySeparate)
                {
                    string folderPath = sourceFilterObject.GetWithoutFullHirerachySepratefolder();
                    // The loop leaves lastfolderPath at the final element, the same value as this
                    // indexed read. The result is the chosen folder followed by the source
                    // folder's own name, for example Imported, Inbox.
                    string lastfolderPath = lstPath[lstPath.Count() - 1];
                    foreach (string folder in lstPath)
                    {
                        lastfolderPath = folder;
                    }
                    lstPath.Clear();
                    lstPath.Add(folderPath);
                    lstPath.Add(lastfolderPath);
                }
                return lstPath;
            }
            catch (Exception ex)
            {
                // Any failure yields null, and CreateFolder then passes that null list on to
                // GetMailFolderId.
                string strEx = ex.Message;
                return null;
            }
        }

        /// <summary>
        /// Finalizes file-mode progress. It reads every summary row of the session and writes each
        /// one back with a status recomputed from its stored counters, along with the job status
        /// Completed. Only the row whose SourceFolder equals folderPath is marked Aborted by User.,
        /// and only when cancellation was requested. On a normal run folderPath is empty and every
        /// row gets its computed status.
        /// </summary>
        private void ModifyAllfolderStatus(string strProjectId, string strJobId, string strSessionId, string folderPath)
        {
            List<CMigratingFolderDetail> migratingFolderDetails = new List<CMigratingFolderDetail>();
            try
            {
                CReadWriteFolderMigrationSummary folderMigrationSummaryObj = new CReadWriteFolderMigrationSummary();
                migratingFolderDetails = folderMigrationSummaryObj.ReadMigrationDeatil(strProjectId, strJobId, Convert.ToInt32(strSessionId));
                if (migratingFolderDetails.Count > 0)
                {
                    foreach (var item in migratingFolderDetails)
                    {
                        // Convert.ToInt32 turns a null counter into 0, so a row missing a counter
                        // is judged as if it were zero.
                        int nTotalItems = Convert.ToInt32(item.TotalItems);
                        int nProcessedItems = Convert.ToInt32(item.ProcessedItems);
                        int nFilteredItems = Convert.ToInt32(item.FilteredItems);
                        string status = GetFolderFileStatus(nTotalItems, nProcessedItems, nFilteredItems);
                        if (item.SourceFolder == folderPath && m_cancellationTokenSource.IsCancellationRequested)
                        {
                            item.status = "Aborted by User.";
                        }
                        else
                        {
                            item.status = status;
                        }
                        UpdateMigrationSummary(new CMigratingFolderDetail { SourceFolder = item.SourceFolder, status = item.status }, JobEndStatus(), strProjectId, strJobId, strSessionId);
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure on any row ends the pass; rows after it keep their previous status.
                string strException = ex.Message;
            }
        }

        /// <summary>
        /// Applies the same counter rules as GetFolderStatus but without the cancellation check, so
        /// rows are judged only by their numbers; aborted rows are handled by the caller.
        /// </summary>
        private string GetFolderFileStatus(int nTotalCount, int nProcessedCount, int nFilteredItems)
        {
            try
            {
                
                if (nTotalCount == (nProcessedCount + nFilteredItems))
                {
                    return "Success";
                }
                else if ((nProcessedCount + nFilteredItems) == 0 && nTotalCount > 0)
                {
                    return "Failed";
                }
                else if (nTotalCount > (nProcessedCount + nFilteredItems))
                {
                    return "Partially Success";
                }
                else
                {
                    return null;
                }
            }
            catch (Exception exception)
            {
                string strException = exception.Message;
                return null;
            }
        }

        /// <summary>
        /// Adds a new row for a source folder to the session's folder summary. The session id must
        /// be numeric, since Convert.ToInt32 throws otherwise. That exception, like any write
        /// failure, is swallowed and no row appears.
        /// </summary>
        public void WriteMigrationSummary(CMigratingFolderDetail migratingFolder, string strProjectId, string StrJobId, string strSessionId)
        {
            try
            {

                CReadWriteFolderMigrationSummary folderMigrationSummaryObj = new CReadWriteFolderMigrationSummary();
                folderMigrationSummaryObj.WriteMigrationDeatil(strProjectId, StrJobId, Convert.ToInt32(strSessionId), migratingFolder);

            }
            catch (Exception ex)
            {
                string strEx = ex.Message;
            }
        }

        /// <summary>
        /// Updates a folder row and the job status in the session summary, using a new
        /// CReadWriteFolderMigrationSummary on each call. Callers fill only SourceFolder and the
        /// fields they mean to change, and pass null to change only the job status. Failures are
        /// swallowed.
        /// </summary>
        public void UpdateMigrationSummary(CMigratingFolderDetail migratingFolder, string strJobStatus, string strProjectId, string StrJobId, string strSessionId)
        {
            try
            {
                CReadWriteFolderMigrationSummary folderMigrationSummaryObj = new CReadWriteFolderMigrationSummary();
                folderMigrationSummaryObj.UpdateMigrationDeatil(strProjectId, StrJobId, Convert.ToInt32(strSessionId), migratingFolder, strJobStatus);
            }
            catch (Exception ex)
            {
                string strEx = ex.Message;
            }
        }
        /// <summary>
        /// Asks the summary whether a row for this source folder exists. The three counters are
        /// passed by reference to CheckSourceFolderExist, so whatever it writes back becomes the
        /// caller's starting counts. Returns false on any exception, which makes the caller write a
        /// new row.
        /// </summary>
        public bool CheckFolderExist(string SourceFolderName, ref int nProcessedCount, ref int nFilterdItems, ref int nTotalItems, string strProjectId, string StrJobId, string strSessionId)
        {
            bool folderExist = false;
            try
            {
                CReadWriteFolderMigrationSummary folderMigrationSummaryObj = new CReadWriteFolderMigrationSummary();
                folderExist = folderMigrationSummaryObj.CheckSourceFolderExist(strProjectId, StrJobId, strSessionId, SourceFolderName, ref nProcessedCount, ref nFilterdItems, ref nTotalItems);

            }
            catch (Exception ex)
            {
                string strEx = ex.Message;
            }
            return folderExist;
        }




        /// <summary>
        /// Check If Job is Paused then Update file status push it to Hold state poll for Status for Resume
        /// </summary>
        public bool JobPaused(string m_strProjectId, string m_strJobId, string m_strSessionId, CMigratingFolderDetail migratingFolder)
        {
            try
            {
                // Returns false straight away when not paused, so a call between items costs only
                // a flag read.
                if (m_bIsPaused)
                {
                    string strErrorMessage = string.Empty;
                    // Polls every two seconds and rewrites the Paused status each time. The loop
                    // ends when the tracker clears the flag on Resume or the kill timer cancels
                    // the source.
                    while (m_bIsPaused && !m_cancellationTokenSource.IsCancellationRequested)
                    {
                        migratingFolder.status = "Paused";
                        UpdateMigrationSummary(migratingFolder, "Paused", m_strProjectId, m_strJobId, m_strSessionId);
                        Thread.Sleep(2000);
                    }
                    // After a resume, the row and the job go back to Running. After an abort, the
                    // status stays Paused and true is returned, the only case that returns true.
                    if (!m_cancellationTokenSource.IsCancellationRequested)
                    {
                        migratingFolder.status = "Running";
                        UpdateMigrationSummary(migratingFolder, "Running", m_strProjectId, m_strJobId, m_strSessionId);
                    }
                    else
                    {
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                string strEx = ex.Message;
            }
            return false;
        }
        /// <summary>
        /// Starts a System.Threading.Timer that runs Tracker on a thread-pool thread at once and
        /// then every 2000 ms. A failure to create the timer is swallowed, and the job then runs
        /// without pause tracking.
        /// </summary>
        private void CreateTimer(string strProjectGuid, string strJobGuid, string strSessionId)
        {
            try
            {
                m_timerToTrackPauseAndResume = new Timer(e => Tracker(strProjectGuid, strJobGuid, strSessionId), null, 0, 2000);
            }
            catch (Exception ex)
            {
                string strexbuilder = ex.Message;
                var ex2 = ex;
                while (ex.InnerException != null)
                {
                    strexbuilder = strexbuilder + ex.InnerException.Message;
                    ex = ex.InnerException;
                }
                strexbuilder = strexbuilder + "StackTrace" + ex2.StackTrace;
            }
        }

        /// <summary>
        /// Runs on the kill timer. When the stored job state is Abort, it cancels the shared
        /// source, which every migration loop checks, and closes the session history with an end
        /// time and Aborted By User.
        /// </summary>
        private void KillJob(string strProjectGuid, string strJobGuid, string strSessionId)
        {
            try
            {
                CReadWriteJobStatus writeJobStatusObj = new CReadWriteJobStatus();
                EnumJobState eJobSatus = writeJobStatusObj.ReadJobStatus(strProjectGuid, strJobGuid);
                // Abort and Aborted share one value; the stop is acted on once.
                if (eJobSatus == EnumJobState.Abort && !m_cancellationTokenSource.IsCancellationRequested)
                {
                    m_cancellationTokenSource.Cancel();
                    CReadWriteJobHistory jobHistoryObj = new CReadWriteJobHistory();
                    // Convert.ToInt32 needs a numeric session id; otherwise the history update
                    // throws and is swallowed after the cancellation has already taken effect.
                    jobHistoryObj.UpdateSessionDetail(new CMigrationSession { MigrationSessionId = strSessionId, EndDateTime = DateTime.Now.ToString(), MigrationStatus = "Aborted By User" }, strProjectGuid, strJobGuid, Convert.ToInt32(strSessionId));

                }
            }
            catch (Exception ex)
            {
                string strexbuilder = ex.Message;
                var ex2 = ex;
                while (ex.InnerException != null)
                {
                    strexbuilder = strexbuilder + ex.InnerException.Message;
                    ex = ex.InnerException;
                }
                strexbuilder = strexbuilder + "StackTrace" + ex2.StackTrace;
            }
        }

        /// <summary>
        /// Starts a second timer that runs KillJob at once and then every 2000 ms. It runs apart
        /// from the pause timer, so an abort is noticed even while the worker thread is blocked in
        /// JobPaused.
        /// </summary>
        private void CreateTimerTOKillProcess(string strProjectGuid, string strJobGuid, string strSessionId)
        {
            try
            {
                m_timerToKillProcess = new Timer(e => KillJob(strProjectGuid, strJobGuid, strSessionId), null, 0, 2000);
            }
            catch (Exception ex)
            {
                string strexbuilder = ex.Message;
                var ex2 = ex;
                while (ex.InnerException != null)
                {
                    strexbuilder = strexbuilder + ex.InnerException.Message;
                    ex = ex.InnerException;
                }
                strexbuilder = strexbuilder + "StackTrace" + ex2.StackTrace;
            }
        }

        /// <summary>
        /// Maps the stored job state onto m_bIsPaused: Pause sets it, and Resume (or Running)
        /// clears it. Any other state leaves the flag as it is, so a pause stays in effect until
        /// Resume is stored.
        /// </summary>
        private void Tracker(string strProjectGuid, string strJobGuid, string strSessionId)
        {
            //state is 2 Pause 3 Reusme
            try
            {
                CReadWriteJobStatus writeJobStatusObj = new CReadWriteJobStatus();
                EnumJobState eJobSatus = writeJobStatusObj.ReadJobStatus(strProjectGuid, strJobGuid);
                if (eJobSatus == EnumJobState.Pause)
                {
                    m_bIsPaused = true;
                }
                else if (eJobSatus == EnumJobState.Resume)
                {
                    // Resume and Running share one value, so nothing is written back: a write here
                    // could overwrite a stop stored in the meantime.
                    m_bIsPaused = false;
                }
            }
            catch (Exception ex)
            {
                string strexbuilder = ex.Message;
                var ex2 = ex;
                while (ex.InnerException != null)
                {
                    strexbuilder = strexbuilder + ex.InnerException.Message;
                    ex = ex.InnerException;
                }
                strexbuilder = strexbuilder + "StackTrace" + ex2.StackTrace;
            }
        }
        /// <summary>
        /// Written by the tracker timer's thread and read by the migration thread in JobPaused;
        /// volatile makes each read see the latest write.
        /// </summary>
        private volatile bool m_bIsPaused = false;
        /// <summary>
        /// Only its cancellation flag is used. KillJob is the one place that calls Cancel, and the
        /// migration loops, JobPaused, GetFolderStatus and ModifyAllfolderStatus read it.
        /// </summary>
        private volatile CancellationTokenSource m_cancellationTokenSource = new CancellationTokenSource();
        /// <summary>
        /// Kept in fields so both timers stay referenced for the life of this instance.
        /// </summary>
        private Timer m_timerToTrackPauseAndResume = null;
        private Timer m_timerToKillProcess = null;
        /// <summary>
        /// The job row's final status.
        /// </summary>
        private string JobEndStatus()
        {
            return m_cancellationTokenSource.IsCancellationRequested ? "Aborted by User." : "Completed";
        }

        /// <summary>
        /// Validate License
        /// </summary>
        public void ValidateLicense()
        {
            try 
            {
                Aspose.Email.License license = new Aspose.Email.License();
                // The license is read from this in-memory XML string rather than from a file on
                // disk.
                string data = "<?xml version=\"1.0\"?>\n<License>\n <Data>\n    <LicensedTo>Example Licensee</LicensedTo>\n    " +
                    "<EmailTo>licensing@licensee.example</EmailTo>\n    <LicenseType>Developer OEM</LicenseType>\n    <LicenseNote>One Developer And Unlimited Deployment Locations" +
                    "</LicenseNote>\n    <OrderID>YOUR_ORDER_ID</OrderID>\n    <UserID>YOUR_USER_ID</UserID>\n    <OEM>This is a redistributable license</OEM>\n   " +
                    " <Products>\n      <Product>Aspose.Total for .NET</Product>\n    </Products>\n    <EditionType>Professional</EditionType>\n   " +
                    " <SerialNumber>YOUR_SERIAL_NUMBER</SerialNumber>\n    <SubscriptionExpiry>20211221</SubscriptionExpiry>\n   " +
                    " <LicenseVersion>3.0</LicenseVersion>\n    <LicenseInstructions>https://purchase.aspose.com/policies/use-license" +
                    "</LicenseInstructions>\n  </Data>\n<Signature>YOUR_LICENSE_SIGNATURE</Signature>\n</License>";
                // The UTF-8 bytes of the XML are wrapped in a MemoryStream for SetLicense. If it
                // throws, the exception is swallowed and migration goes on regardless.
                Stream stream = new MemoryStream(Encoding.UTF8.GetBytes(data));
                license.SetLicense(stream);

            }
            catch(Exception ex) 
            {
                string strEx = ex.ToString();
            }
        }

        /// <summary>
        /// Wraps the central database's CreateTable and returns false on failure or exception;
        /// StartMigration does not check the result.
        /// </summary>
        public bool CreateTable(CReadWriteMigCentralDb writeMigCentralDb)
        {
            try
            {
                if (writeMigCentralDb.CreateTable())
                {
                    return true;
                }
            }
            catch (Exception exception)
            {
                string strException = exception.Message;
            }
            return false;
        }
        /// <summary>
        /// Returns true only when the central database confirms the id. An exception yields false,
        /// so the message is treated as new and uploaded.
        /// </summary>
        public bool IsMessageExist(CReadWriteMigCentralDb writeMigCentralDb, string InternetMessageId)
        {
            try
            {
                if (writeMigCentralDb.IsMessageExist(InternetMessageId))
                {
                    return true;

                }
            }
            catch (Exception ex)
            {
                string strEx = ex.Message;
            }
            return false;
        }
        /// <summary>
        /// Records a migrated message id and returns false on failure or exception. Callers ignore
        /// the result, so an id that fails to insert is not skipped in a later incremental run.
        /// </summary>
        public bool InsertMessageId(CReadWriteMigCentralDb writeMigCentralDb, string InternetMessageId)
        {
            try
            {
                if(writeMigCentralDb.InsertMessageId(InternetMessageId))
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                string strEx = ex.Message;
            }
            return false;
        }

    }


}
