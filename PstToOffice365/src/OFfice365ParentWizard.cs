/*
 * Runs a four-page wizard in one form and turns the user's choices into a saved migration job and
 * a Windows scheduled task. Next and back move m_nPageIndex between the page controls in
 * m_formPages, and LoadNewPage puts the current page in the panel. The pages share state through
 * m_MappedList and m_filters: page 0 fills the mapping, page 1 enumerates the mapped files'
 * folders, page 2 records selected folders and item filters, and page 3 supplies the schedule.
 * Finish writes the job detail and project entry, then registers the task that launches the
 * tracker executable.
 */
using PstToOffice365Implementation;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CCommonClass;
using Microsoft.Win32.TaskScheduler;
using ProjectAttributes;
using ReadWriteXml;
using SchedulerGUI;

namespace PstToOffice365
{
    public partial class OFfice365ParentWizard : Form
    {
        /// <summary>
        /// Page controls, indexed by m_nPageIndex: 0 source selection, 1 source-to-target mapping,
        /// 2 folder and filter review, 3 scheduler. Next casts each slot to its concrete type, so
        /// the order here must match those casts.
        /// </summary>
        public UserControl[] m_formPages;
        System.Collections.Generic.List<CCommonClass.ModuleWiseLicenseDetails> m_moduleWiseLicenseDetails = null;
        /// <summary>
        /// Current page, kept between 0 and 3 by Next and back; LoadNewPage uses it directly as an
        /// index into m_formPages.
        /// </summary>
        public int m_nPageIndex = 0;
        bool m_bIsLogSetting = false;
        string m_strTempPath = string.Empty;
        string m_strProjectId = string.Empty;
        CProjectJobId m_projectJobId;
        /// <summary>
        /// Set before any close made by the code itself, so FParentWizard_FormClosing lets that
        /// close through without asking for confirmation.
        /// </summary>
        public bool bisClosed = false;
        string m_strLicenseFilePath = string.Empty;
        /// <summary>
        /// Mapping list created once and handed to pages 1 and 2 when they are built, so they read
        /// the entries page 0 writes into it.
        /// </summary>
        public System.Collections.Generic.List<CMapping> m_MappedList = new System.Collections.Generic.List<CMapping>();
        private LicensingInterface.IObveZaLicensing m_Licensing = null;
        /// <summary>
        /// Item-type filters that page 2 fills in; RemoveUnSelectedFolder reads them and they are
        /// stored with the job.
        /// </summary>
        private CFilters m_filters = new CFilters();
        public CJobInfoDetail m_jobInfoDetail = new CJobInfoDetail();
        CProjectAttribute m_projectAttribute;
        CModules m_SelectedModule;
        /// <summary>
        /// Created only when a licence entry's module name matches the Pst-to-Office365 module
        /// name; otherwise it stays null.
        /// </summary>
        ILicenseValidator m_licenseValidator = null;

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern bool DestroyIcon(IntPtr hIcon);
        public OFfice365ParentWizard(string strLicenseFilePath, bool bIsLogSetting, CModules m_module, CProjectJobId projectJobId, string strTempPath)
        {
            InitializeComponent();
            m_strLicenseFilePath = strLicenseFilePath;
            m_projectAttribute = CProjectAttribute.GetObject();
            this.Text = m_projectAttribute.GetWizardTitle();
            // Takes the image chosen by the project's icon index and scales it to 48x48 before
            // turning it into a window icon handle.
            using (Bitmap bitmap = new Bitmap(imageListCompanyIcon.Images[(int)m_projectAttribute.GetIconIndex()], new Size(48, 48)))
            {
                IntPtr Hicon = bitmap.GetHicon();
                using (Icon tempIcon = Icon.FromHandle(Hicon))
                {
                    this.Icon = (Icon)tempIcon.Clone();
                }
                // The handle is a user32 icon only on Windows.
                if (Environment.OSVersion.Platform == PlatformID.Win32NT)
                    DestroyIcon(Hicon);
            }

            // Pages 1 and 2 get the same m_MappedList instance that Next fills from page 0.
            m_formPages = new UserControl[] { new CSourceUserControl(m_projectAttribute),
                                          new CSourceMappingUserControl(m_MappedList),
                                          new CReviewSelectedFolderUserControl(m_MappedList),
                                          new CScheduleUserControl(m_projectAttribute.GetMessageTitle()) };
            m_SelectedModule = m_module;
            m_Licensing = new LicensingInterface.CObveZaLicensing();
            // Needs m_projectAttribute and m_Licensing already assigned, because it reads module
            // names from the first and writes through the second.
            writeInFile();
            CCommonClass.ReadWriteLicenseInfo readWriteLicenseInfo = new CCommonClass.ReadWriteLicenseInfo();
            string strMessage = "";
            // Any error text from the read comes back in strMessage, but nothing here checks it.
            m_moduleWiseLicenseDetails = readWriteLicenseInfo.ReadLicenseInfoFromXMLFile(strLicenseFilePath, ref strMessage);
            // The licence file is deleted right after it is read, so from here on the details
            // exist only in m_moduleWiseLicenseDetails.
            File.Delete(strLicenseFilePath);
            m_bIsLogSetting = bIsLogSetting;
            m_strTempPath = strTempPath;
            m_strProjectId = projectJobId.m_strProjectId;
            m_projectJobId = projectJobId;
            // Only the first entry whose module name matches is used; later duplicates are ignored
            // because of the break.
            foreach (CCommonClass.ModuleWiseLicenseDetails licenseDetail in m_moduleWiseLicenseDetails)
            {
                if (licenseDetail.m_strModuleName == m_projectAttribute.GetPst_OFfice365ModuleName())
                {
                    m_licenseValidator = new CLicenseValidator(licenseDetail, m_projectAttribute.GetPst_OFfice365ModuleGuid());
                    break;
                }
            }


        }

        private void btnBack_Click(object sender, EventArgs e)
        {
            this.back();
        }

        private void btnNext_Click(object sender, EventArgs e)
        {


            this.Next();
        }

        /// <summary>
        /// Closing from here still goes through FParentWizard_FormClosing, which asks the user to
        /// confirm because bisClosed is still false.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            Cancel();
        }

        /// <summary>
        /// Moves forward one page after that page's checks pass. A failed check shows a message and
        /// returns with m_nPageIndex unchanged. Any exception is logged and also leaves the wizard
        /// on the current page.
        /// </summary>
        public void Next()
        {
            try
            {

                if (m_nPageIndex == 0)
                {
                    string strMessage = string.Empty;
                    // Licence expiry is checked every time Next is pressed on the first page,
                    // before the mapping is validated.
                    if (!m_licenseValidator.CheckForExpiry(ref strMessage))
                    {
                        MessageBox.Show(strMessage, m_projectAttribute.GetMessageTitle(), MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return;
                    }
                    CSourceUserControl sourceUserControl = (CSourceUserControl)m_formPages[0];
                    bool isValidate = false;
                    sourceUserControl.ValidateMapping(m_projectAttribute.GetMessageTitle(), ref isValidate);
                    if (isValidate)
                    {
                        // The list is emptied in place rather than replaced, because pages 1 and 2
                        // hold this same instance.
                        m_MappedList.Clear();
                        sourceUserControl.GetMappedList(ref m_MappedList);
                        CSourceMappingUserControl sourceMappingUser = (CSourceMappingUserControl)m_formPages[1];
                        sourceMappingUser.ShowMappedList();
                        List<string> lstSelectedIds = new List<string>();
                        GetIdList(lstSelectedIds, m_MappedList);
                        // Registers the source file ids with the licence validator; if it refuses
                        // them, the wizard stays on page 0.
                        if (!m_licenseValidator.AddMembers(lstSelectedIds, ref strMessage))
                        {
                            MessageBox.Show(strMessage, m_projectAttribute.GetMessageTitle(), MessageBoxButtons.OK, MessageBoxIcon.Information);
                            return;
                        }
                        m_nPageIndex = m_nPageIndex + 1;
                        this.LoadNewPage();
                    }
                }
                else if (m_nPageIndex == 1)
                {
                    CReviewSelectedFolderUserControl reviewSelectedFoldreUser = (CReviewSelectedFolderUserControl)m_formPages[2];
                    // The loading form runs modally, so enumeration of the mapped files finishes
                    // before page 2 shows its list.
                    Cloadingform loadingForm = new Cloadingform("EnumeratePst", null, m_MappedList, m_projectAttribute);
                    loadingForm.ShowDialog();
                    loadingForm.Dispose();
                    reviewSelectedFoldreUser.showEnumeratedList();
                    m_nPageIndex = m_nPageIndex + 1;
                    this.LoadNewPage();
                }
                else if (m_nPageIndex == 2)
                {
                    CReviewSelectedFolderUserControl reviewSelectedFoldreUser = (CReviewSelectedFolderUserControl)m_formPages[2];
                    // bValidate gates on folder selection; ValidateFilter then checks the filter
                    // choices and supplies its own message on failure.
                    bool isValidate = reviewSelectedFoldreUser.bValidate();
                    if (isValidate)
                    {
                        string strMessage = "";
                        if (reviewSelectedFoldreUser.ValidateFilter(ref strMessage))
                        {
                            // The tree selections are read before the filters are copied into
                            // m_filters. Both must happen before Finish, because
                            // RemoveUnSelectedFolder relies on them.
                            reviewSelectedFoldreUser.ReadTreeNode();
                            reviewSelectedFoldreUser.GetSelectedFilters(m_filters);
                            // The last page's button reads "Finish"; back resets it to "Next".
                            btnNext.Text = "Finish";
                            m_nPageIndex = m_nPageIndex + 1;
                            this.LoadNewPage();
                        }
                        else
                        {
                            MessageBox.Show(strMessage, m_projectAttribute.GetMessageTitle(), MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }

                    }
                    else
                    {
                        MessageBox.Show("Please select any folder", m_projectAttribute.GetMessageTitle(), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
                else if (m_nPageIndex == 3)
                {
                    CScheduleUserControl schedulerUserControl = (CScheduleUserControl)m_formPages[3];
                    CJobScheduleInfo jobScheduleInfo = new CJobScheduleInfo()
                    {
                        DeleteStatus = "",
                        CreationDate = DateTime.Now.ToString("d, MMMM, yyyy hh:mm:ss tt"),
                        JobSummary = schedulerUserControl.GetSummary()
                    };
                    CreateJobInfo(jobScheduleInfo);
                    CjobInfoWriter jobInfoWriter = new CjobInfoWriter((CProjectJobId)null);
                    // Prunes folders after CreateJobInfo and before WriteJobJson.
                    RemoveUnSelectedFolder();
                    jobInfoWriter.WriteJobJson(m_jobInfoDetail, m_projectJobId);
                    var jobDetail = new CJobDetail
                    {
                        JobName = m_projectJobId.m_strJobName,
                        JobGuid = m_projectJobId.m_strJobId,
                        CloudService = "PSTOST_To_OFFICE365",
                        DeleteStatus = "",
                    };
                    var readWriteProjectJob = new CReadWriteProjectJobs();
                    // The project's job list gets an entry keyed by the job guid and name, with
                    // the selected module as the cloud service.
                    readWriteProjectJob.WriteProjectJob(m_projectJobId.m_strProjectId, jobDetail);
                    // If the task cannot be registered, the form stays open on the Finish page.
                    if (!CreateSchedule())
                    {
                        return;
                    }
                    // bisClosed is set first so this programmatic close skips the confirmation
                    // prompt.
                    bisClosed = true;
                    this.DialogResult = DialogResult.OK;
                    this.Close();
                }


            }
            catch (Exception ex)
            {
                CLogger cLogger = CLogger.GetInstance();
                cLogger.WriteErrorLog(String.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));
            }
        }

        void EncryptCredtional()
        {
            try
            {
                foreach (var item in m_jobInfoDetail.SelectedPstInfo)
                {
                    try
                    {
                        CCommonClass.ReadWriteLicenseInfo readWriteLicenseInfo = new CCommonClass.ReadWriteLicenseInfo();
                        item.DestinationDetail.CredtionalInfo.TenantId = readWriteLicenseInfo.Encrypt(item.DestinationDetail.CredtionalInfo.TenantId, true);
                        item.DestinationDetail.CredtionalInfo.ClientId = readWriteLicenseInfo.Encrypt(item.DestinationDetail.CredtionalInfo.ClientId, true);
                        item.DestinationDetail.CredtionalInfo.ClientSecret = readWriteLicenseInfo.Encrypt(item.DestinationDetail.CredtionalInfo.ClientSecret, true);
                    }
                    catch (Exception ex1)
                    {
                        CLogger cLogger1 = CLogger.GetInstance();
                        cLogger1.WriteErrorLog(String.Format(" {0} {1}  {2}", ex1.Message, ex1.StackTrace, DateTime.Now));
                    }
                }
            }
            catch (Exception ex)
            {
                CLogger cLogger = CLogger.GetInstance();
                cLogger.WriteErrorLog(String.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));
            }
        }


        /// <summary>
        /// Appends each mapping's source file id to selectedPstIds in list order. An exception
        /// partway through is logged and leaves the ids gathered so far in the list.
        /// </summary>
        private void GetIdList(List<string> selectedPstIds, List<CMapping> m_MappedList)
        {
            try
            {
                foreach (var user in m_MappedList)
                {
                    selectedPstIds.Add(user.SourceDetail.SourcePstId);
                }
            }
            catch (Exception ex)
            {
                CLogger cLogger = CLogger.GetInstance();
                cLogger.WriteErrorLog(String.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));
            }
        }

        /// <summary>
        /// Keeps only included folders, then drops folders whose item type is switched off in
        /// m_filters. A folder whose type fits none of the four groups is always removed.
        /// </summary>
        void RemoveUnSelectedFolder()
        {
            try
            {
                List<String> EmailType = new List<string>() {"ipf.note","ipf.imap","ipf.post",
                    "ipm.note.groupmailbox.welcomeemail","" /*Default Type [Email type] return empty*/};
                List<String> contacttype = new List<string>() { "ipf.contact", "ipf.contact.moc.quickcontacts" };
                List<String> taskType = new List<string>() { "ipf.task" };
                List<String> calendarType = new List<string>() { "ipf.appointment" };
                foreach (CMapping pst in this.m_MappedList)
                {
                    if (pst.SourceDetail.Folders.Count > 0)
                    {

                        // Unticked folders are dropped first, so the type checks below run only
                        // over included folders.
                        pst.SourceDetail.Folders = pst.SourceDetail.Folders.Where(x => x.bIncluded == true).ToList();
                        for (int count = 0; count < pst.SourceDetail.Folders.Count; count++)
                        {
                            // A folder counts as a type when some list entry contains its
                            // lowercased type. For example, "IPF.Contact" becomes "ipf.contact",
                            // matches no email entry, and matches the contact list.
                            var bResult = EmailType.Exists(x => x.Contains(pst.SourceDetail.Folders[count].FolderType.ToLower()));
                            if (bResult)
                            {
                                if (!m_filters.ItemFilter.Email)
                                {
                                    pst.SourceDetail.Folders.Remove(pst.SourceDetail.Folders[count]);
                                    // After a removal the next folder shifts down into this index,
                                    // so count is stepped back. For example, with [Inbox, Tasks]
                                    // and Email off, Inbox is removed at 0, count becomes -1, the
                                    // loop raises it to 0, and Tasks is checked there.
                                    count = count - 1;
                                }
                                continue;
                            }

                            bResult = contacttype.Exists(x => x.Contains(pst.SourceDetail.Folders[count].FolderType.ToLower()));
                            if (bResult)
                            {
                                if (!m_filters.ItemFilter.Contact)
                                {
                                    pst.SourceDetail.Folders.Remove(pst.SourceDetail.Folders[count]);
                                    count = count - 1;
                                }
                                continue;
                            }
                            bResult = taskType.Exists(x => x.Contains(pst.SourceDetail.Folders[count].FolderType.ToLower()));
                            if (bResult)
                            {
                                if (!m_filters.ItemFilter.Task)
                                {
                                    pst.SourceDetail.Folders.Remove(pst.SourceDetail.Folders[count]);
                                    count = count - 1;
                                }
                                continue;
                            }

                            bResult = calendarType.Exists(x => x.Contains(pst.SourceDetail.Folders[count].FolderType.ToLower()));
                            if (bResult)
                            {
                                if (!m_filters.ItemFilter.Calendar)
                                {
                                    pst.SourceDetail.Folders.Remove(pst.SourceDetail.Folders[count]);
                                    count = count - 1;
                                }
                                continue;
                            }
                            // Falls through only when no group matched, so unknown folder types
                            // are never migrated.
                            pst.SourceDetail.Folders.Remove(pst.SourceDetail.Folders[count]);
                            count = count - 1;
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                CLogger cLogger = CLogger.GetInstance();
                cLogger.WriteErrorLog(String.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));
            }
        }

        void CreateJobInfo(CJobScheduleInfo jobScheduleInfo)
        {
            try
            {

                if (m_MappedList.Count > 0)
                {
                    int nMappedListCount = m_MappedList.Count;
                    for (int nCount = 0; nCount < m_MappedList.Count; nCount++)
                    {
                        m_MappedList[nCount].SourceDetail.Folders = m_MappedList[nCount].SourceDetail.Folders.Where(x => x.bIncluded == true).ToList();
                        if (m_MappedList[nCount].SourceDetail.Folders.Count == 0)
                        {
                            m_MappedList.Remove(m_MappedList[nCount--]);
                        }


                    }
                }
                // The source and destination labels are fixed text. The mapped list, schedule
                // summary and filters collected by the pages are attached to the job detail that
                // Next writes as JSON.
                m_jobInfoDetail.SourceName = "Pst/Ost";
                m_jobInfoDetail.DestinationName = "Office365";
                m_jobInfoDetail.SelectedPstInfo = m_MappedList;
                m_jobInfoDetail.jobSummary = jobScheduleInfo;
                m_jobInfoDetail.Selectedfilter = m_filters;

            }
            catch (Exception ex)
            {
                CLogger cLogger = CLogger.GetInstance();
                cLogger.WriteErrorLog(String.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));
            }
        }

        /// <summary>
        /// Goes back one page. On the first page it closes the wizard with Cancel instead, setting
        /// bisClosed first so no confirmation is asked.
        /// </summary>
        public void back()
        {
            try
            {
                if (m_nPageIndex == 0)
                {
                    bisClosed = true;
                    this.DialogResult = DialogResult.Cancel;
                    this.Close();
                    return;
                }
                if (m_nPageIndex <= 3)
                {
                    // Undoes the "Finish" label that Next sets when it enters the last page.
                    btnNext.Text = "Next";
                }
                m_nPageIndex = m_nPageIndex - 1;
                this.LoadNewPage();
            }
            catch (Exception ex)
            {
                CLogger cLogger = CLogger.GetInstance();
                cLogger.WriteErrorLog(String.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));
            }
        }

        public void Cancel()
        {
            try
            {
                this.Close();
            }
            catch (Exception ex)
            {
                CLogger cLogger = CLogger.GetInstance();
                cLogger.WriteErrorLog(String.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));
            }

        }

        /// <summary>
        /// Shows page 0 once the form loads; m_nPageIndex starts at 0.
        /// </summary>
        private void FParentWizard_Load(object sender, EventArgs e)
        {
            try
            {
                this.LoadNewPage();
            }
            catch (Exception ex)
            {
                CLogger cLogger = CLogger.GetInstance();
                cLogger.WriteErrorLog(String.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));
            }
        }

        /// <summary>
        /// Docks the current page to fill the panel and swaps it in. Clearing the panel only
        /// detaches the previous page, and the instance stays in m_formPages, so a page keeps its
        /// state across Back and Next.
        /// </summary>
        public void LoadNewPage()
        {
            try
            {
                m_formPages[m_nPageIndex].Dock = DockStyle.Fill;
                this.ParentPanel.Controls.Clear();
                this.ParentPanel.Controls.Add(m_formPages[m_nPageIndex]);
                m_formPages[m_nPageIndex].Show();
            }
            catch (Exception ex)
            {
                CLogger cLogger = CLogger.GetInstance();
                cLogger.WriteErrorLog(String.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));
            }
        }

        private void FParentWizard_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                // Closes made by the code set bisClosed first and pass straight through.
                if (bisClosed)
                {
                    return;
                }
                DialogResult result = MessageBox.Show("Do you want to close?", m_projectAttribute.GetMessageTitle(), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (result == DialogResult.No)
                {
                    // Answering No cancels the close and keeps the wizard open on its current
                    // page.
                    e.Cancel = true;
                    return;
                }
                // Answering Yes lets the close go ahead with DialogResult set to Cancel and
                // bisClosed set.
                bisClosed = true;
                this.DialogResult = DialogResult.Cancel;
                this.Close();
            }
            catch (Exception ex)
            {

                CLogger cLogger = CLogger.GetInstance();
                cLogger.WriteErrorLog(String.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));
            }
        }

        /// <summary>
        /// Registers a Task Scheduler task named after the job id, using the trigger from the
        /// scheduler page. It returns false after logging any exception, so Next keeps the wizard
        /// open.
        /// </summary>
        private bool CreateSchedule()
        {
            try
            {
                CScheduleUserControl schedulerUserControl = (CScheduleUserControl)m_formPages[3];
                var trigger = schedulerUserControl.GetTrigger();
                using (TaskService ts = new TaskService())
                {
                    TaskDefinition td = ts.NewTask();
                    td.RegistrationInfo.Description = m_projectJobId.m_strJobId;
                    // A zero execution time limit means Task Scheduler never stops the task for
                    // running too long.
                    td.Settings.ExecutionTimeLimit = TimeSpan.Zero;
                    if (trigger != null)
                    {
                        td.Triggers.Add(trigger);
                    }
                    td.Principal.RunLevel = TaskRunLevel.Highest;
                    bool bShow = false;
                    // Runs TrackerEXE.exe from the application's folder with arguments
                    // "projectId,jobId,0"; the last field is "0" because bShow is false.
                    td.Actions.Add(Path.GetDirectoryName(Application.ExecutablePath) + "\\TrackerEXE.exe", m_projectJobId.m_strProjectId + "," + m_projectJobId.m_strJobId + "," + (bShow ? "1" : "0"), null);
                    ts.RootFolder.RegisterTaskDefinition(m_projectJobId.m_strJobId, td);
                    // With no trigger the task has nothing to start it, so it is found by name and
                    // run at once.
                    if (trigger == null)
                    {
                        ts.FindTask(m_projectJobId.m_strJobId, true).Run();
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                CLogger cLogger = CLogger.GetInstance();
                cLogger.WriteErrorLog(String.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));
                return false;
            }
        }

        /// <summary>
        /// Lists the module names of every product variant and passes them, with the message title
        /// and licence index, to WriteLicenseXML. It has no try block, so a failure here propagates
        /// out of the constructor.
        /// </summary>
        void writeInFile()
        {
            List<string> lstProductNames = new List<string>();
            lstProductNames.Add(m_projectAttribute.GetPst_OFfice365ModuleName());
            lstProductNames.Add(m_projectAttribute.GetMsg_Office365ModuleName());
            lstProductNames.Add(m_projectAttribute.GetImap_Office365ModuleName());
            lstProductNames.Add(m_projectAttribute.GetImap_ImapModuleName());
            lstProductNames.Add(m_projectAttribute.GetZoho_GmailModuleName());
            lstProductNames.Add(m_projectAttribute.GetGmail_ZohoModuleName());
            lstProductNames.Add(m_projectAttribute.GetGmail_Office365ModuleName());
            lstProductNames.Add(m_projectAttribute.GetZoho_Office365ModuleName());
            lstProductNames.Add(m_projectAttribute.GetWebmail_Office365ModuleName());
            lstProductNames.Add(m_projectAttribute.GetGoddady_Office365ModuleName());
            m_Licensing.WriteLicenseXML(lstProductNames, m_projectAttribute.GetMessageTitle(), m_projectAttribute.GetLicenseIndex());
        }
    }
}
