/*
 * Records the state of one migration run, identified by project, job and session, by building
 * record objects and handing them to the ReadWriteXml writers. The run summary, the per-folder
 * details and the temporary per-folder entries each have a write method, which builds a record
 * from the mapping and folder, and an update method, which passes only the changed fields. The job
 * state has its own writer, keyed by project and job. Every method catches all exceptions and logs
 * them through CLogger, so a failed write never reaches the caller.
 */
using System;
using CLoud_Interfaces;
using ReadWriteXml;
using CCommonClass;

namespace ImapToOffice365Implementation
{
    public class CImapToO365ReadWriteMigrationDetail
    {
        /// <summary>
        /// These identifiers are set once by the constructor and passed to every writer; the
        /// session id is kept as text and parsed on each call.
        /// </summary>
        private volatile string m_strJobId = "";
        private volatile string m_strProjectId = "";
        private volatile string m_strSessionId = "";

        public CImapToO365ReadWriteMigrationDetail(string strProjectId,
                                                   string  strJobID, string StrSessionId)
        {
            m_strJobId = strJobID;
            m_strProjectId = strProjectId;
            m_strSessionId = StrSessionId;
        }
       
        /// <summary>
        /// Creates the run summary with status Running and the current local start time;
        /// updateMigrationSummary later passes the status and end time for the same session.
        /// </summary>
        public void WriteMigrationSummary(IMapping Mapping)
        {
            try
            {
                CMigrationSummary obj = new CMigrationSummary();
                obj.SelectedPstPath = Mapping.GetSourceObject().GetName();
                // The folder count comes from the source folder list and is stored as text, like
                // the other summary fields.
                obj.SelectedFolderCount = (Mapping.GetSourceObject().GetFolderInfo().Count).ToString();
                obj.StartDateTime = DateTime.Now.ToString();
               
                obj.DestinationUser = Mapping.GetDestinationObject().GetUserEmailId();
                obj.DestinationUserType = "MailboxUser";
                obj.DestinationType = Mapping.GetDestinationObject().GetDestinationType();
                obj.MigrationPstDetailPath = System.IO.Path.GetFileNameWithoutExtension(Mapping.GetSourceObject().GetName()) + "_" + Mapping.GetDestinationObject().GetUserEmailId() + ".xml";
                obj.Status = "Running";
                CReadWriteMigrationSummary objData = new CReadWriteMigrationSummary();
                // Convert.ToInt32 throws FormatException for a non-numeric session id, so the
                // catch below runs and no summary is written; every method except updateJobStatus
                // depends on this parse.
                objData.WriteMigrationSummary(m_strProjectId, m_strJobId, Convert.ToInt32(m_strSessionId), obj);

            }
            catch (Exception ex)
            {
                // Failures are only logged, as message, stack trace and local time; the caller
                // gets no signal, so a missing record shows up only in the error log.
                string strError = ex.Message;
                CLogger objLogger = CLogger.GetInstance();
                objLogger.WriteErrorLog(" " + strError + " " + ex.StackTrace + "  " + DateTime.Now + "");
            }
        }

        /// <summary>
        /// Passes the remark, statuses and end time as text to the summary writer, together with
        /// the source name and the stored identifiers.
        /// </summary>
        public void updateMigrationSummary(string strSourceName,string Remark,string Status,string PstStatus,string EndTime)
        {
            try
            {
                CReadWriteMigrationSummary objData = new CReadWriteMigrationSummary();
                objData.UpdateMigrationSummary(m_strProjectId, m_strJobId, Convert.ToInt32(m_strSessionId), strSourceName, Remark, Status, PstStatus, EndTime);
            }
            catch (Exception ex)
            {
                string strError = ex.Message;
                CLogger objLogger = CLogger.GetInstance();
                objLogger.WriteErrorLog(" " + strError + " " + ex.StackTrace + "  " + DateTime.Now + "");
            }
        }

        /// <summary>
        /// Adds one detail record per source folder with its id, name and total item count;
        /// progress fields are filled in later by UpdateMigrationSummaryDetail.
        /// </summary>
        public void WriteMigrationSummaryDetail(IFolderInfo folderInfo, IMapping Mapping)
        {
            try
            {
                CMigratingFolderDetail obj = new CMigratingFolderDetail();

                obj.SourcePstPath = Mapping.GetSourceObject().GetName();
                obj.SourceFolder = folderInfo.getFolderName();
                obj.SourceFolderId = folderInfo.getFolderId();
                 obj.TotalItems = folderInfo.getFolderItemCount().ToString();
                obj.destinationUser = Mapping.GetDestinationObject().GetUserEmailId();

                CReadWriteMigrationSummaryDetail objData = new CReadWriteMigrationSummaryDetail();
                objData.WriteMigrationSummaryDetail(m_strProjectId, m_strJobId, Convert.ToInt32(m_strSessionId), obj);
            }
            catch (Exception ex)
            {
                string strError = ex.Message;
                CLogger objLogger = CLogger.GetInstance();
                objLogger.WriteErrorLog(" " + strError + " " + ex.StackTrace + "  " + DateTime.Now + "");

            }
        }
    

        /// <summary>
        /// Builds a partial folder record that holds the progress fields plus the folder id and
        /// name, and hands it to the detail writer with FileName. Callers that leave out the
        /// trailing values keep the stored destination and total (null) and pass 0 filtered.
        /// </summary>
        public void UpdateMigrationSummaryDetail(string strRemark, string strStatus, string FileName, int iProcessedItems, IFolderInfo FolderInfo, string strDestinationFolder = null, int FilteredItems = 0, string iTotalItems = null)
        {
            try
            {
                CMigratingFolderDetail obj = new CMigratingFolderDetail();
                obj.Remark = strRemark;
                obj.status = strStatus;
                // All counts are stored as text: the processed and filtered counts arrive as ints,
                // while the total arrives already as a string.
                obj.ProcessedItems = iProcessedItems.ToString();
                obj.destinationFolder = strDestinationFolder;
                // Name is also given the destination folder, so both fields hold the same value.
                obj.Name = strDestinationFolder;
                obj.SourceFolderId = FolderInfo.getFolderId();
                obj.FilteredItems = FilteredItems.ToString();
                obj.SourceFolder = FolderInfo.getFolderName();
                // A null total stays null; any other value is passed through unchanged.
                obj.TotalItems = iTotalItems != null ? iTotalItems.ToString() : null;
                CReadWriteMigrationSummaryDetail objData = new CReadWriteMigrationSummaryDetail();
                objData.UpdateMigrationSummaryDetail(m_strProjectId, m_strJobId, Convert.ToInt32(m_strSessionId), obj, FileName);
            }
            catch (Exception ex)
            {
                string strError = ex.Message;
                CLogger objLogger = CLogger.GetInstance();
                objLogger.WriteErrorLog(" " + strError + " " + ex.StackTrace + "  " + DateTime.Now + "");
            }

        }

        /// <summary>
        /// Writes a temporary entry for a folder; it carries the same fields as the detail record
        /// except the item total.
        /// </summary>
        public void WriteTempMigrationSummaryDetail(IFolderInfo folderInfo, IMapping mapping)
        {
            try
            {
                CMigratingFolderDetail obj = new CMigratingFolderDetail();
                obj.SourcePstPath = mapping.GetSourceObject().GetName();
                obj.SourceFolder = folderInfo.getFolderName();
                obj.SourceFolderId = folderInfo.getFolderId();
                obj.destinationUser = mapping.GetDestinationObject().GetUserEmailId();

                CReadWriteTempMigrationSummaryDetails objData = new CReadWriteTempMigrationSummaryDetails();
                objData.WriteTempMigrationSummaryDetails(m_strProjectId, m_strJobId, Convert.ToInt32(m_strSessionId), obj);
            }
            catch (Exception ex)
            {
                string strError = ex.Message;
                CLogger objLogger = CLogger.GetInstance();
                objLogger.WriteErrorLog(" " + strError + " " + ex.StackTrace + "  " + DateTime.Now + "");
            }
        }

        /// <summary>
        /// Updates the temporary entry identified by entryId and forwards all counts unchanged as
        /// text; a total left out (null) keeps the stored one.
        /// </summary>
        public void UpdateTempMigrationSummaryDetail(string strRemark, string strStatus, string iProcessedItems, string entryId, string strDestinationFolder,string FilteredItems,string totalitem = null)
        {
            try
            {
                CReadWriteTempMigrationSummaryDetails objData = new CReadWriteTempMigrationSummaryDetails();
                objData.UpdateTempMigrationSummaryDetail(m_strProjectId, m_strJobId, Convert.ToInt32(m_strSessionId), entryId, strStatus, iProcessedItems, strRemark, strDestinationFolder, FilteredItems, totalitem);
            }
            catch (Exception ex)
            {
                string strError = ex.Message;
                CLogger objLogger = CLogger.GetInstance();
                objLogger.WriteErrorLog(" " + strError + " " + ex.StackTrace + "  " + DateTime.Now + "");
            }
        }

        /// <summary>
        /// Deletes the temporary entry with the given folder id.
        /// </summary>
        public void RemoveTempMigrationSummaryDetail(string strfolderId)
        {
            try
            {
                CReadWriteTempMigrationSummaryDetails objData = new CReadWriteTempMigrationSummaryDetails();
                objData.DeleteTempMigrationSummaryDetailNode(m_strProjectId, m_strJobId, Convert.ToInt32(m_strSessionId), strfolderId);
            }
            catch (Exception ex)
            {
                string strError = ex.Message;
                CLogger objLogger = CLogger.GetInstance();
                objLogger.WriteErrorLog(" " + strError + " " + ex.StackTrace + "  " + DateTime.Now + "");
            }
        }
        /// <summary>
        /// The job state is written by project and job only, with no session parse, so a
        /// non-numeric session id does not block this write.
        /// </summary>
        public void updateJobStatus(EnumJobState enumJobState)
        {
            try
            {
                CReadWriteJobStatus ObjReadWriteJobStatus = new CReadWriteJobStatus();
                ObjReadWriteJobStatus.WriteOrUpdateJobStatus(enumJobState, m_strProjectId, m_strJobId);
                
            }
            catch (Exception ex)
            {
                string strError = ex.Message;
                CLogger objLogger = CLogger.GetInstance();
                objLogger.WriteErrorLog(" " + strError + " " + ex.StackTrace + "  " + DateTime.Now + "");
            }

        }
    }
}
