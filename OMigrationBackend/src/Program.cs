/*
 * The PST/OST to Office 365 backend that TrackerEXE starts with one argument "project,job,session,flag". It builds
 * the PST module's licence validator as MigrationBackend does, marks the job running and the session Running, runs
 * CMigrationClass.startMigration on the job's JobInfo.json and closes the session as Completed, or as Aborted By
 * User after a stop request. It exits with 0; a bad argument or a failure is logged and exits with 1,
 * which TrackerEXE records as an abnormally terminated session.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CCommonClass;
using LicensingInterface;
using ProjectAttributes;
using PstToOffice365Implementation;
using ReadWriteXml;

namespace OMigrationBackend
{
    internal class Program
    {
        private static int Main(string[] args)
        {
            string strProjectGuid = "", strJobGuid = "", strSessionId = "";
            try
            {
                string[] strSplitInputs = args[0].Split(',');
                if (strSplitInputs.Length < 4 || strSplitInputs.Contains(""))
                    throw new ArgumentException("OMigrationBackend should get \"project,job,session,flag\", not \"" + args[0] + "\"");
                strProjectGuid = strSplitInputs[0];
                strJobGuid = strSplitInputs[1];
                strSessionId = strSplitInputs[2];
                int nSessionId = Convert.ToInt32(strSessionId);

                // The licence as MigrationBackend builds it: written for every module, read back, deleted.
                CProjectAttribute projectAttribute = CProjectAttribute.GetObject();
                new CRecoveryFixLicensing().WriteLicenseXML(new List<string> { projectAttribute.GetPst_OFfice365ModuleName(), projectAttribute.GetMsg_Office365ModuleName(),
                    projectAttribute.GetImap_Office365ModuleName(), projectAttribute.GetImap_ImapModuleName(), projectAttribute.GetZoho_GmailModuleName(),
                    projectAttribute.GetGmail_ZohoModuleName(), projectAttribute.GetGmail_Office365ModuleName(), projectAttribute.GetZoho_Office365ModuleName(),
                    projectAttribute.GetWebmail_Office365ModuleName(), projectAttribute.GetGoddady_Office365ModuleName() },
                    projectAttribute.GetMessageTitle(), projectAttribute.GetLicenseIndex());
                string strLicensePath = CPathHandle.GetLicensePath(), strRemark = "";
                List<ModuleWiseLicenseDetails> licenseDetails = new ReadWriteLicenseInfo().ReadLicenseInfoFromXMLFile(strLicensePath, ref strRemark);
                File.Delete(strLicensePath);

                CReadWriteJobStatus jobStatus = new CReadWriteJobStatus();
                CReadWriteJobHistory jobHistory = new CReadWriteJobHistory();
                jobStatus.WriteOrUpdateJobStatus(EnumJobState.rsRunning, strProjectGuid, strJobGuid);
                jobHistory.WriteJobHistory(new CMigrationSession { MigrationSessionId = strSessionId, StartDateTime = DateTime.Now.ToString(), EndDateTime = "", MigrationStatus = "Running" }, strProjectGuid, strJobGuid, nSessionId);

                ILicenseValidator licenseValidator = new CLicenseValidator(licenseDetails.First(x => x.m_strModuleName.ToLower() == projectAttribute.GetPst_OFfice365ModuleName().ToLower()), projectAttribute.GetPst_OFfice365ModuleGuid());
                if (licenseValidator.CheckForExpiry(ref strRemark))
                {
                    string strError = "";
                    new CMigrationClass().startMigration(CPathHandle.GetJobInfoJsonPath(strProjectGuid, strJobGuid), ref strError, strProjectGuid, strJobGuid, strSessionId, licenseValidator);
                }
                else
                    strRemark = "License Expired";

                // A stop request leaves the job Aborted (the job list's value for Stopped) and the session Aborted By User.
                bool bStopped = jobStatus.ReadJobStatus(strProjectGuid, strJobGuid) == EnumJobState.Stopped;
                jobHistory.UpdateSessionDetail(new CMigrationSession { MigrationSessionId = strSessionId, EndDateTime = DateTime.Now.ToString(), MigrationStatus = bStopped ? "Aborted By User" : "Completed", Remark = strRemark }, strProjectGuid, strJobGuid, nSessionId);
                if (!bStopped)
                    jobStatus.WriteOrUpdateJobStatus(EnumJobState.rsNone, strProjectGuid, strJobGuid);
                return 0;
            }
            catch (Exception ex)
            {
                string strException = ex.Message;
                for (Exception e = ex.InnerException; e != null; e = e.InnerException)
                    strException += e.Message;
                CLogger.GetInstance().WriteErrorLog(strException + "StackTrace" + ex.StackTrace, strProjectGuid, strJobGuid, strSessionId);
                return 1;
            }
        }
    }
}
