/*
 * Runs one migration job from start to finish. StartMigration reads the encrypted job type from
 * the job info XML through GetServerName and passes control to one of three Start...Migration
 * methods. Each of those methods has writeInFile ask the licensing object to write the licence
 * XML. It then reads that file back into per-module licence details, deletes it, marks the job
 * running and opens a session record. It then picks the licence entry for its module. If the
 * expiry check fails it closes the session as "License Expired"; otherwise it builds the job from
 * its factory and runs the migration class, then closes the session "Completed" unless a stop left
 * the job Aborted. Every method catches and logs its own exceptions, so none reach the caller.
 */
#region Imports

using CCommonClass;
using CLoud_Interfaces;
using ImapToImapImplementation;
using ImapToOffice365Implementation;
using LicensingInterface;
using MsgToOffice365Implementation;
using ProjectAttributes;
using ReadWriteXml;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

#endregion

namespace TorroZo
{
    /// <summary>
    /// The fields are overwritten by each Start...Migration method, so their values always belong
    /// to the latest run on this instance.
    /// </summary>
    public class CMigration
    {
        #region Local Variables

        /// <summary>
        /// Created again in every Start...Migration method before writeInFile, which writes the
        /// licence XML through it.
        /// </summary>
        private IRecoveryFixLicensing m_Licensing;
        /// <summary>
        /// Licence entries read back from the licence XML file. They are searched by module name to
        /// build the validator for the current job type.
        /// </summary>
        private List<ModuleWiseLicenseDetails> m_moduleWiseLicenseDetails = null;
        /// <summary>
        /// Must be assigned before writeInFile and GetModuleName are called, because both read
        /// module names and guids from it.
        /// </summary>
        private CProjectAttribute m_projectAttribute;
        /// <summary>
        /// Passed into the IMAP migration classes, so the migration runs with the same licence
        /// object that passed the expiry check.
        /// </summary>
        private ILicenseValidator m_licenseValidator = null;
        /// <summary>
        /// Written only when the Msg/EML destination connection fails, and then holds the
        /// connection message.
        /// </summary>
        private string m_strRemark = "";

        #endregion

        #region Migration Functions

        /// <summary>
        /// Starts the migration for the given job
        /// </summary>
        /// <param name="strProjectGuid"></param>
        /// <param name="strJobGuid"></param>
        public void StartMigration(string strProjectGuid, string strJobGuid, string strSessionId,string strBackupLogWriteOrNot)
        {
            try
            {
                string strModuleName = "";
                string strTempModule = "";
                // Returns the decrypted job type and fills strTempModule with the decrypted module
                // key. For MSGEML_To_OFFICE365 the key is not read and strTempModule stays empty.
                // On any error the result is null.
                strModuleName = GetServerName(strProjectGuid, strJobGuid, strSessionId, ref strTempModule);
                // The comparisons are exact and case-sensitive. A null or unknown job type matches
                // no branch, so the method returns without migrating or writing any status.
                if (strModuleName == "MSGEML_To_OFFICE365")
                {
                    StartMsgToOffice365Migration(strProjectGuid, strJobGuid, strSessionId, strBackupLogWriteOrNot,strTempModule);
                }
                // The IMAP jobs are licensed by their job type, as the IMAP wizard licenses them: the
                // temp module (Tmx) holds a CTempModules name such as "ImapToIMAP", which
                // GetModuleName does not know.
                else if (strModuleName == "IMAP_TO_IMAP")
                {
                    StartImapToImapMigration(strProjectGuid, strJobGuid, strSessionId, strBackupLogWriteOrNot, strModuleName);
                }
                else if (strModuleName == "IMAP_TO_OFFICE365")
                {
                    StartImapToOffice365Migration(strProjectGuid, strJobGuid, strSessionId, strBackupLogWriteOrNot, strModuleName);
                }

            }
            catch (Exception ex)
            {
                // Builds one log text from the outer message followed by every inner message,
                // joined with no separator, then "StackTrace" and the outer stack trace. e keeps
                // the outer exception because the loop moves ex down the chain. Example: outer "A"
                // with inner "B" logs "AB" + "StackTrace" + A's trace.
                string strException = ex.Message;
                Exception e = ex;
                while (ex.InnerException != null)
                {
                    strException += ex.InnerException.Message;
                    ex = ex.InnerException;

                }
                strException += "StackTrace" + e.StackTrace;
                CLogger log = CLogger.GetInstance();
                log.WriteErrorLog(strException, strProjectGuid, strJobGuid, strSessionId);
            }

        }

        /// <summary>
        /// Starts the migration of type Imap to Office365
        /// </summary>
        /// <param name="strProjectGuid"></param>
        /// <param name="strJobGuid"></param>
        /// <param name="strSessionId"></param>
        /// <param name="strBackupLogWriteOrNot"></param>
        private void StartImapToOffice365Migration(string strProjectGuid, string strJobGuid, string strSessionId, string strBackupLogWriteOrNot, string strTempModuleName)
        {
            try
            {
                string strRemark = string.Empty;
                // m_projectAttribute and m_Licensing must both be set before writeInFile, which
                // reads module names from the first and writes through the second.
                m_projectAttribute = CProjectAttribute.GetObject();
                m_Licensing = new CRecoveryFixLicensing();
                writeInFile();
                string strLicensePath = CPathHandle.GetLicensePath();
                ReadWriteLicenseInfo rdWriteLicInfo = new ReadWriteLicenseInfo();
                string strLicenseFile = "";
                // After this read the licence details exist only in m_moduleWiseLicenseDetails,
                // because the file at the licence path is deleted on the next line.
                m_moduleWiseLicenseDetails = rdWriteLicInfo.ReadLicenseInfoFromXMLFile(strLicensePath, ref strLicenseFile);
                File.Delete(strLicensePath);
                DateTime dtStartTime = DateTime.Now;
                CReadWriteJobStatus rdWrJobstatus = new CReadWriteJobStatus();
                // The job is marked running and a Running session is recorded before the licence
                // check. An expired licence therefore still leaves a session entry, which is
                // closed below.
                rdWrJobstatus.WriteOrUpdateJobStatus(EnumJobState.rsRunning, strProjectGuid, strJobGuid);
                AddSessionDetailInFile(strProjectGuid, strJobGuid, strSessionId, dtStartTime.ToString());
                string strModuleName = "", strModuleGuid = "";
                // Maps the lowercased module key to a display name and guid. Example:
                // "IMAP_TO_OFFICE365" becomes "imap_to_office365", which gives "IMAP to Office
                // 365" and the IMAP/Office 365 module guid. An unknown key leaves both values
                // empty.
                GetModuleName(strTempModuleName.ToString().ToLower(), m_projectAttribute, ref strModuleName, ref strModuleGuid);

                // Matches on the display name without regard to case and takes only the first
                // matching entry. FirstOrDefault gives null when no entry matches.
                var moduleWiseLicenseDetails = m_moduleWiseLicenseDetails.Where(x => x.m_strModuleName.ToLower() == strModuleName.ToLower()).FirstOrDefault();
                m_licenseValidator = new CLicenseValidator(moduleWiseLicenseDetails, strModuleGuid);

                // On failure the session is closed with the remark "License Expired" and the job
                // state is reset to rsNone. On success, strRemark carries the validator's remark
                // to the final session update.
                if (!m_licenseValidator.CheckForExpiry(ref strRemark))
                {
                    updateSessionDetail(strProjectGuid, strJobGuid, strSessionId, "Completed", "License Expired");
                    rdWrJobstatus.WriteOrUpdateJobStatus(EnumJobState.rsNone, strProjectGuid, strJobGuid);
                    return;
                }

                string strMessage = string.Empty;
                if (true)
                {
                    CImapToO365Jobfactory imapFactory = new CImapToO365Jobfactory(new CProjectJobId(strProjectGuid, strJobGuid, ""));
                    // The factory reads this job's mappings and then its source filter. Each call
                    // overwrites strMessage, so only the last message is kept.
                    var imapMapping = imapFactory.GetMappings(ref strMessage);
                    var sourceFilter = imapFactory.GetSourceFilter(ref strMessage);
                    CImapToO365MigrationClass imapToO365MigClass = new CImapToO365MigrationClass(imapMapping, sourceFilter, strProjectGuid, strJobGuid, strSessionId,m_licenseValidator);
                    imapToO365MigClass.StartMigration(ref strMessage);
                }

                // A stop request leaves the job Aborted and the session "Aborted By User" (written
                // by the engine), which the Completed close must not overwrite.
                if (rdWrJobstatus.ReadJobStatus(strProjectGuid, strJobGuid) != EnumJobState.Aborted)
                {
                    updateSessionDetail(strProjectGuid, strJobGuid, strSessionId, "Completed", strRemark);
                    rdWrJobstatus.WriteOrUpdateJobStatus(EnumJobState.rsNone, strProjectGuid, strJobGuid);
                }
            }
            catch (Exception ex)
            {
                // Uses the same message-chain logging as StartMigration.
                string strException = ex.Message;
                Exception e = ex;
                while (ex.InnerException != null)
                {
                    strException += ex.InnerException.Message;
                    ex = ex.InnerException;
                    
                }
                strException = strException + "StackTrace" + e.StackTrace;
                CLogger log = CLogger.GetInstance();
                log.WriteErrorLog(strException, strProjectGuid, strJobGuid, strSessionId);
                // The run ends here, so its session is closed as Failed and the job leaves the
                // running state, unless a stop already closed them.
                CReadWriteJobStatus rdWrJobstatus = new CReadWriteJobStatus();
                if (rdWrJobstatus.ReadJobStatus(strProjectGuid, strJobGuid) != EnumJobState.Aborted)
                {
                    updateSessionDetail(strProjectGuid, strJobGuid, strSessionId, "Failed", e.Message);
                    rdWrJobstatus.WriteOrUpdateJobStatus(EnumJobState.rsNone, strProjectGuid, strJobGuid);
                }
            }
            
        }


        /// <summary>
        /// Gets the module name and module guid for the given module key
        /// </summary>
        /// <param name="stringTempModule"></param>
        /// <param name="m_projectAttribute"></param>
        /// <param name="ModuleName"></param>
        /// <param name="strModuleGuid"></param>
        private void GetModuleName(string stringTempModule, CProjectAttribute m_projectAttribute, ref string ModuleName, ref string strModuleGuid)
        {
            try
            {
                // stringTempModule arrives lowercased, so each literal is lowercased too, which
                // makes the key match case-insensitive. If nothing matches, ModuleName and
                // strModuleGuid keep their incoming values.
                if (stringTempModule == "IMAP_TO_OFFICE365".ToLower())
                {
                    ModuleName = "IMAP to Office 365";
                    strModuleGuid = m_projectAttribute.GetImap_Office365ModuleGuid();
                }
                else if (stringTempModule == "IMAP_TO_IMAP".ToLower())
                {
                    ModuleName = "IMAP to IMAP";
                    strModuleGuid = m_projectAttribute.GetImap_ImapModuleGuid();
                }
                else if (stringTempModule == "GMAIL_TO_ZOHO".ToLower())
                {
                    ModuleName = "Gmail to Zoho";
                    strModuleGuid = m_projectAttribute.GetGmail_ZohoModuleName();
                }
                else if (stringTempModule == "ZOHO_TO_GMAIL".ToLower())
                {
                    ModuleName = "Zoho to Gmail";
                    strModuleGuid = m_projectAttribute.GetZoho_GmailModuleName();
                }
                else if (stringTempModule == "ZOHO_TO_OFFICE365".ToLower())
                {
                    ModuleName = "Zoho to Office 365";
                    strModuleGuid = m_projectAttribute.GetZoho_Office365ModuleGuid();
                }
                else if (stringTempModule == "GMAIL_To_OFFICE365".ToLower())
                {
                    ModuleName = "Gmail to Office 365";
                    strModuleGuid = m_projectAttribute.GetGmail_Office365ModuleGuid();
                }
                else if (stringTempModule == "WEBMAIL_TO_OFFICE365".ToLower())
                {
                    ModuleName = "Webmail to Office 365";
                    strModuleGuid = m_projectAttribute.GetWebmail_Office365ModuleGuid();
                }
                else if (stringTempModule == "GODADDY_To_OFFICE365".ToLower())
                {
                    ModuleName = "Godaddy to Office 365";
                    strModuleGuid = m_projectAttribute.GetGoddady_Office365ModuleGuid();
                }
            }
            catch (Exception ex)
            {
                // Logged without project, job or session IDs. The ref values keep whatever was
                // assigned before the failure.
                CLogger log = CLogger.GetInstance();
                log.WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));
            }

        }


        /// <summary>
        /// Starts the migration of type Imap to Imap
        /// </summary>
        /// <param name="strProjectGuid"></param>
        /// <param name="strJobGuid"></param>
        /// <param name="strSessionId"></param>
        /// <param name="strBackupLogWriteOrNot"></param>
        private void StartImapToImapMigration(string strProjectGuid, string strJobGuid, string strSessionId, string strBackupLogWriteOrNot, string strTempModuleName)
        {
            try
            {
                string strRemark = string.Empty;
                // Follows the same setup order as the IMAP to Office 365 path. Project attributes
                // and the licensing object come first, then writeInFile, then the licence file is
                // read and deleted.
                m_projectAttribute = CProjectAttribute.GetObject();
                m_Licensing = new CRecoveryFixLicensing();
                writeInFile();
                string strLicensePath = CPathHandle.GetLicensePath();
                ReadWriteLicenseInfo rdWriteLicInfo = new ReadWriteLicenseInfo();
                string strLicenseFile = "";
                m_moduleWiseLicenseDetails = rdWriteLicInfo.ReadLicenseInfoFromXMLFile(strLicensePath, ref strLicenseFile);
                File.Delete(strLicensePath);
                DateTime dtStartTime = DateTime.Now;
                CReadWriteJobStatus rdWrJobstatus = new CReadWriteJobStatus();
                rdWrJobstatus.WriteOrUpdateJobStatus(EnumJobState.rsRunning, strProjectGuid, strJobGuid);
                AddSessionDetailInFile(strProjectGuid, strJobGuid, strSessionId, dtStartTime.ToString());

                string strModuleName = "", strModuleGuid = "";
                // Example: "IMAP_TO_IMAP" resolves to "IMAP to IMAP" and the IMAP/IMAP module
                // guid, which the next lines use to find the licence entry.
                GetModuleName(strTempModuleName.ToString().ToLower(), m_projectAttribute, ref strModuleName, ref strModuleGuid);

                var moduleWiseLicenseDetails = m_moduleWiseLicenseDetails.Where(x => x.m_strModuleName.ToLower() == strModuleName.ToLower()).FirstOrDefault();
                m_licenseValidator = new CLicenseValidator(moduleWiseLicenseDetails, strModuleGuid);

                // An expired licence ends the run here with a "License Expired" session and job
                // state rsNone, just as in the IMAP to Office 365 path.
                if (!m_licenseValidator.CheckForExpiry(ref strRemark))
                {
                    updateSessionDetail(strProjectGuid, strJobGuid, strSessionId, "Completed", "License Expired");
                    rdWrJobstatus.WriteOrUpdateJobStatus(EnumJobState.rsNone, strProjectGuid, strJobGuid);
                    return;
                }
                
                string strMessage = string.Empty;
                if (true)
                {
                    CImapToImapJobfactory imapFactory = new CImapToImapJobfactory(new CProjectJobId(strProjectGuid, strJobGuid, ""));
                    var imapMapping = imapFactory.GetMappings(ref strMessage);
                    var sourceFilter = imapFactory.GetSourceFilter(ref strMessage);
                    // The validator is handed to the migration class together with the mappings
                    // and the source filter.
                    CImapToImapMigrationClass imapToImapClass = new CImapToImapMigrationClass(imapMapping, sourceFilter, strProjectGuid, strJobGuid, strSessionId,m_licenseValidator);
                    imapToImapClass.StartMigration(ref strMessage);
                }

                // A stop request leaves the job Aborted and the session "Aborted By User" (written
                // by the engine), which the Completed close must not overwrite.
                if (rdWrJobstatus.ReadJobStatus(strProjectGuid, strJobGuid) != EnumJobState.Aborted)
                {
                    updateSessionDetail(strProjectGuid, strJobGuid, strSessionId, "Completed", strRemark);
                    rdWrJobstatus.WriteOrUpdateJobStatus(EnumJobState.rsNone, strProjectGuid, strJobGuid);
                }
            }
            catch (Exception ex)
            {
                // Uses the same message-chain logging as StartMigration.
                string strException = ex.Message;
                Exception e = ex;
                while (ex.InnerException != null)
                {
                    strException += ex.InnerException.Message;
                    ex = ex.InnerException;
                    
                }
                strException = strException + "StackTrace" + e.StackTrace;
                CLogger log = CLogger.GetInstance();
                log.WriteErrorLog(strException, strProjectGuid, strJobGuid, strSessionId);
                // The run ends here, so its session is closed as Failed and the job leaves the
                // running state, unless a stop already closed them.
                CReadWriteJobStatus rdWrJobstatus = new CReadWriteJobStatus();
                if (rdWrJobstatus.ReadJobStatus(strProjectGuid, strJobGuid) != EnumJobState.Aborted)
                {
                    updateSessionDetail(strProjectGuid, strJobGuid, strSessionId, "Failed", e.Message);
                    rdWrJobstatus.WriteOrUpdateJobStatus(EnumJobState.rsNone, strProjectGuid, strJobGuid);
                }
            }

        }

        /// <summary>
        /// Starts the migration of type Msg/Eml to Office365
        /// </summary>
        /// <param name="strProjectGuid"></param>
        /// <param name="strJobGuid"></param>
        /// <param name="strSessionId"></param>
        /// <param name="strBackupLogWriteOrNot"></param>
        private void StartMsgToOffice365Migration(string strProjectGuid, string strJobGuid, string strSessionId, string strBackupLogWriteOrNot, string strTempModuleName)
        {
            try
            {
                string strRemark = string.Empty;
                m_projectAttribute = CProjectAttribute.GetObject();
                m_Licensing = new CRecoveryFixLicensing();
                writeInFile();
                string strLicensePath = CPathHandle.GetLicensePath();
                ReadWriteLicenseInfo rdWriteLicInfo = new ReadWriteLicenseInfo();
                string strLicenseFile = "";
                m_moduleWiseLicenseDetails = rdWriteLicInfo.ReadLicenseInfoFromXMLFile(strLicensePath, ref strLicenseFile);
                File.Delete(strLicensePath);
                DateTime dtStartTime = DateTime.Now;
                CReadWriteJobStatus rdWrJobstatus = new CReadWriteJobStatus();
                rdWrJobstatus.WriteOrUpdateJobStatus(EnumJobState.rsRunning, strProjectGuid, strJobGuid);
                AddSessionDetailInFile(strProjectGuid, strJobGuid, strSessionId, dtStartTime.ToString());

                // Unlike the IMAP paths, the entry is found by an exact, case-sensitive match on
                // the Msg/Office 365 module name, and the guid comes from GetMsg_Office365Guid.
                // The loop stops at the first match.
                foreach (var item in m_moduleWiseLicenseDetails)
                {
                    if (item.m_strModuleName == m_projectAttribute.GetMsg_Office365ModuleName())
                    {
                        m_licenseValidator = new CLicenseValidator(item, m_projectAttribute.GetMsg_Office365Guid());
                        break;
                    }
                }

                // An expired licence ends the run with a "License Expired" session and job state
                // rsNone.
                if (!m_licenseValidator.CheckForExpiry(ref strRemark))
                {
                    updateSessionDetail(strProjectGuid, strJobGuid, strSessionId, "Completed", "License Expired");
                    rdWrJobstatus.WriteOrUpdateJobStatus(EnumJobState.rsNone, strProjectGuid, strJobGuid);
                    return;
                }

                string strMessage = string.Empty;
                if (true)
                {
                    CMsgToOffice365JobFactory msgFactory = new CMsgToOffice365JobFactory(new CProjectJobId(strProjectGuid, strJobGuid, ""));
                    IDestinationCredtionals destCreds = new CDestination_CredtionalObject();
                    // The object created on the line above is replaced by whatever the factory
                    // returns.
                    destCreds = msgFactory.GetDestinationCredtionals(ref strMessage);

                    // The migration goes ahead only when the factory returns a
                    // CDestination_CredtionalObject. Any other result, null included, closes the
                    // session as Failed.
                    if (destCreds is CDestination_CredtionalObject)
                    {
                        IDestinationConnection destConnObj = new CDestination_ConnectionObject();
                        // The connection must succeed before the source type, source list,
                        // destination folders and filter are fetched. Each fetch overwrites
                        // strMessage.
                        if (destConnObj.Connect(destCreds, ref strMessage, 10))
                        {
                            string strSourceObjectType = msgFactory.GetSourceType(ref strMessage);
                            List<ISourceObject> sourcePathDetails = msgFactory.GetSourceObjectList(ref strMessage);
                            IDestinationObject destFoldersObject = msgFactory.GetDestinationObject(ref strMessage);
                            ISourceFilter sourceFilter = msgFactory.GetSourceFilter(ref strMessage);

                            CMsgToOffice365MigrationClass msgToOfficeClass = new CMsgToOffice365MigrationClass();

                            // The connected destination object is passed in, so the migration
                            // class works through this connection.
                            msgToOfficeClass.StartMigration(sourcePathDetails, destConnObj, destFoldersObject, sourceFilter, strSourceObjectType, ref strMessage, strProjectGuid, strJobGuid, strSessionId);

                            // The remark is the last strMessage set by any factory, connection or
                            // migration call. A stop leaves the session "Aborted By User", which
                            // stays.
                            if (rdWrJobstatus.ReadJobStatus(strProjectGuid, strJobGuid) != EnumJobState.Aborted)
                                updateSessionDetail(strProjectGuid, strJobGuid, strSessionId, "Completed", strMessage);
                        }
                        else
                        {
                            // Keeps the connection message and records it as the remark of a
                            // Failed session.
                            this.m_strRemark = strMessage;
                            updateSessionDetail(strProjectGuid, strJobGuid, strSessionId, "Failed", strMessage);
                            rdWrJobstatus.WriteOrUpdateJobStatus(EnumJobState.rsNone, strProjectGuid, strJobGuid);
                        }
                    }
                    else
                    {
                        // The job file gave no destination credentials: the session fails with
                        // the factory's message.
                        updateSessionDetail(strProjectGuid, strJobGuid, strSessionId, "Failed", strMessage);
                        rdWrJobstatus.WriteOrUpdateJobStatus(EnumJobState.rsNone, strProjectGuid, strJobGuid);
                    }
                }
            }
            catch (Exception ex)
            {
                // Uses the same message-chain logging as StartMigration.
                string strException = ex.Message;
                Exception e = ex;
                while (ex.InnerException != null)
                {
                    strException += ex.InnerException.Message;
                    ex = ex.InnerException;
                    
                }
                strException = strException + "StackTrace" + e.StackTrace;
                CLogger log = CLogger.GetInstance();
                log.WriteErrorLog(strException, strProjectGuid, strJobGuid, strSessionId);
                // The run ends here, so its session is closed as Failed and the job leaves the
                // running state, unless a stop already closed them.
                CReadWriteJobStatus rdWrJobstatus = new CReadWriteJobStatus();
                if (rdWrJobstatus.ReadJobStatus(strProjectGuid, strJobGuid) != EnumJobState.Aborted)
                {
                    updateSessionDetail(strProjectGuid, strJobGuid, strSessionId, "Failed", e.Message);
                    rdWrJobstatus.WriteOrUpdateJobStatus(EnumJobState.rsNone, strProjectGuid, strJobGuid);
                }
            }

        }

        #endregion

        #region Session Tracer
        /// <summary>
        /// Write in file
        /// </summary>
        void writeInFile()
        {
            // Collects every module name the project attributes define, not only the current one.
            // It passes them, with the message title and licence index, to WriteLicenseXML.
            // m_projectAttribute and m_Licensing must already be set, otherwise the exception
            // reaches the calling method's catch.
            List<string> moduleNames = new List<string>();
            moduleNames.Add(m_projectAttribute.GetPst_OFfice365ModuleName());
            moduleNames.Add(m_projectAttribute.GetMsg_Office365ModuleName());
            moduleNames.Add(m_projectAttribute.GetImap_Office365ModuleName());
            moduleNames.Add(m_projectAttribute.GetImap_ImapModuleName());
            moduleNames.Add(m_projectAttribute.GetZoho_GmailModuleName());
            moduleNames.Add(m_projectAttribute.GetGmail_ZohoModuleName());
            moduleNames.Add(m_projectAttribute.GetGmail_Office365ModuleName());
            moduleNames.Add(m_projectAttribute.GetZoho_Office365ModuleName());
            moduleNames.Add(m_projectAttribute.GetWebmail_Office365ModuleName());
            moduleNames.Add(m_projectAttribute.GetGoddady_Office365ModuleName());

            m_Licensing.WriteLicenseXML(moduleNames, m_projectAttribute.GetMessageTitle(), m_projectAttribute.GetLicenseIndex());
        }

        /// <summary>
        /// Closes a session by stamping the current time as its end time and writing the status and
        /// remark through UpdateSessionDetail.
        /// </summary>
        void updateSessionDetail(string strProjectGuid, string strJobGuid, string strSessionId, string strStatus,string strRemark)
        {
            try
            {
                CReadWriteJobHistory rdWrJobHistory = new CReadWriteJobHistory();
                CMigrationSession session = new CMigrationSession();
                session.EndDateTime = DateTime.Now.ToString();
                session.MigrationSessionId = strSessionId;
                session.MigrationStatus = strStatus;
                session.Remark = strRemark;
                // The session ID must parse as an int. Example: "7" works, while "abc" throws
                // FormatException, which is logged below and not rethrown.
                rdWrJobHistory.UpdateSessionDetail(session, strProjectGuid, strJobGuid, Convert.ToInt32(strSessionId));
            }
            catch (Exception ex)
            {
                // Uses the same message-chain logging as StartMigration.
                string strException = ex.Message;
                Exception e = ex;
                while (ex.InnerException != null)
                {
                    strException += ex.InnerException.Message;
                    ex = ex.InnerException;
                    
                }
                strException = strException + "StackTrace" + e.StackTrace;
                CLogger log = CLogger.GetInstance();
                log.WriteErrorLog(strException, strProjectGuid, strJobGuid, strSessionId);
            }
        }

        /// <summary>
        /// Opens a session record with the given start text, an empty end time and status Running.
        /// Both this method and updateSessionDetail key the record by the integer session ID, so
        /// they must receive the same ID string.
        /// </summary>
        void AddSessionDetailInFile(string strProjectGuid, string strJobGuid, string strSessionId, string strSatrtTime)
        {
            try
            {
                CReadWriteJobHistory rdWrJobHistory = new CReadWriteJobHistory();
                CMigrationSession session = new CMigrationSession();
                session.StartDateTime = strSatrtTime;
                session.EndDateTime = "";
                session.MigrationSessionId = strSessionId;
                session.MigrationStatus = "Running";
                // Convert.ToInt32 throws on a non-numeric session ID. The record is then not
                // written, and the error is logged below.
                rdWrJobHistory.WriteJobHistory(session, strProjectGuid, strJobGuid, Convert.ToInt32(strSessionId));
            }
            catch (Exception ex)
            {
                // Uses the same message-chain logging as StartMigration.
                string strException = ex.Message;
                Exception e = ex;
                while (ex.InnerException != null)
                {
                    strException += ex.InnerException.Message;
                    ex = ex.InnerException;
                    
                }
                strException = strException + "StackTrace" + e.StackTrace;
                CLogger log = CLogger.GetInstance();
                log.WriteErrorLog(strException, strProjectGuid, strJobGuid, strSessionId);
            }
        }
        #endregion

        #region To Get Module Name
        /// <summary>
        /// To get the module Name
        /// </summary>
        /// <returns></returns>
        private static string GetServerName(string strProjectGuid, string strJobGuid, string strSessionId, ref string strTempModuleName)
        {            
            string strXmlFilePath = "";
            string strDecSourceServerName="";

            try
            {

                ReadWriteLicenseInfo obj = new ReadWriteLicenseInfo();


                // Loads the job info XML for this project and job. The job type is the decrypted
                // value of the root's Jtx element.
                strXmlFilePath = CPathHandle.GetJobInfoPath(strProjectGuid, strJobGuid);
                XDocument doc = XDocument.Load(strXmlFilePath);
                strDecSourceServerName = obj.Decrypt(doc.Root.Element("Jtx").Value, true);

                // The Tmx module key is read only for jobs other than MSGEML_To_OFFICE365. For
                // those jobs the ref argument keeps its incoming value.
                if (strDecSourceServerName != "MSGEML_To_OFFICE365")
                {
                    strTempModuleName = obj.Decrypt(doc.Root.Element("Tmx").Value, true);
                }

                return strDecSourceServerName;

            }
            catch (Exception ex)
            {
                // Uses the same message-chain logging as StartMigration.
                string strException = ex.Message;
                Exception e = ex;
                while (ex.InnerException != null)
                {
                    strException += ex.InnerException.Message;
                    ex = ex.InnerException;

                }
                strException = strException + "StackTrace" + e.StackTrace;
                CLogger log = CLogger.GetInstance();
                log.WriteErrorLog(strException, strProjectGuid, strJobGuid, strSessionId);
                // A missing file or element ends up here. Returning null makes StartMigration run
                // no branch.
                return null;

            }
        }

        #endregion

        }
}
