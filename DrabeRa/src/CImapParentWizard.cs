/*
 * Runs a four-page wizard (source, type selection, folder review, schedule) that builds a list of
 * source-to-destination mailbox mappings, saves it as a job and registers that job as a Windows
 * scheduled task. The constructor first settles licensing: it writes the licence XML, reads the
 * module-wise details from the given path, deletes that file and builds a validator for the chosen
 * module. It then picks the module-specific helper, filter, enumerator, job writer and mapping
 * objects, all of them for either IMAP to Office 365 or IMAP to IMAP. The same
 * m_SourceDestinationMapping list is handed to pages 1 and 2, so they see what page 0 put in it.
 * Next moves forward through m_nPageIndex, and on the last page it prunes the mappings, writes the
 * project and job records and creates the task.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CCommonClass;
using CLoud_Interfaces;
using ImapToImapImplementation;
using ImapToOffice365Implementation;
using LicensingInterface;
using ProjectAttributes;
using SchedulerGUI;

namespace DrabeRa
{
    public partial class CImapParentWizard : Form
    {
        private CProjectAttribute m_projectAttribute;
        private CModules m_SelectedModule;
        /// <summary>
        /// Pages in step order; an entry's index is the value m_nPageIndex takes while that page is
        /// shown (0 to 3).
        /// </summary>
        public UserControl[] m_formPages;
        public int m_nPageIndex;
        private CProjectJobId m_projectJobId;
        private ISourceFilter m_SourceFilter;
        private ISourceEnumerator m_SourceEnumerator;
        private IJobInfoWriter m_jobInfoWriter;
        private IMappingDetails m_MappingDetails;
        private IRecoveryFixLicensing m_Licensing;
        private CTempModules m_tempModule;
        /// <summary>
        /// Set to true just before any Close the code itself calls, so that
        /// CImapParentWizard_FormClosing lets the form close without asking.
        /// </summary>
        public bool bisClosed = false;
        private IModuleHelper m_ModuleHelper = null;
        /// <summary>
        /// The constructor gives this same list instance to pages 1 and 2. RemoveUnselectedfolder
        /// replaces the field with a new list, and after that the pages still hold the earlier
        /// instance.
        /// </summary>
        private List<IMapping> m_SourceDestinationMapping = new List<IMapping>();
        private CjobInformationDetails m_informationDetails = new CjobInformationDetails();
        private List<ModuleWiseLicenseDetails> m_moduleWiseLicenseDetails = null;
        private ILicenseValidator m_licenseValidator = null;
        private string m_strLicenseFilePath = string.Empty;

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern bool DestroyIcon(IntPtr hIcon);
        public CImapParentWizard(string strLicenseFilePath, bool bIsLogSetting, CModules m_module, CTempModules tempModule, CProjectJobId projectJobId, string strTempPath)
        {
            InitializeComponent();
            m_projectAttribute = CProjectAttribute.GetObject();
            this.Text = m_projectAttribute.GetWizardTitle();
            // Takes the image list entry chosen by the project's icon index and scales it to
            // 48x48; GetHicon makes a native icon handle, which becomes the form icon.
            using (Bitmap iconBitmap = new Bitmap(imageListCompanyIcon.Images[(int)m_projectAttribute.GetIconIndex()], new Size(48, 48)))
            {
                IntPtr hIcon = iconBitmap.GetHicon();
                using (Icon tempIcon = Icon.FromHandle(hIcon))
                {
                    Icon = (Icon)tempIcon.Clone();
                }
                // The handle is a user32 icon only on Windows.
                if (Environment.OSVersion.Platform == PlatformID.Win32NT)
                    DestroyIcon(hIcon);
            }
            // The main window passes Imap (IMAP to IMAP and its kin) or Webmail (the to-Office 365
            // kinds); the wizard, the connection dialog and TrackerEXE speak the job type names.
            m_SelectedModule = m_module == CModules.Imap ? CModules.IMAP_TO_IMAP : m_module == CModules.Webmail ? CModules.IMAP_TO_OFFICE365 : m_module;
            m_tempModule = tempModule;
            m_projectJobId = projectJobId;
            m_strLicenseFilePath = strLicenseFilePath;
            m_Licensing = new CRecoveryFixLicensing();
            // Must come after m_Licensing is created on the line above. The licence XML is written
            // before the file at strLicenseFilePath is read.
            writeInFile();
            ReadWriteLicenseInfo licenseInfoReader = new ReadWriteLicenseInfo();
            string strError = "";
            m_moduleWiseLicenseDetails = licenseInfoReader.ReadLicenseInfoFromXMLFile(strLicenseFilePath, ref strError);
            // The licence file is deleted once it has been read, so a second wizard built with the
            // same path will not find it.
            File.Delete(strLicenseFilePath);
            string strTempModuleName = "";
            string strModuleGuid = "";
            // The job type name is lowercased and mapped to the licence's display name and module GUID.
            // If nothing matches, both stay empty strings.
            GetModuleName(m_SelectedModule.ToString().ToLower(), m_projectAttribute, ref strTempModuleName, ref strModuleGuid);
            // Case-insensitive match on the display name. FirstOrDefault yields null when no entry
            // matches, and the validator is then built with null.
            ModuleWiseLicenseDetails moduleLicense = m_moduleWiseLicenseDetails.Where(x => x.m_strModuleName.ToLower() == strTempModuleName.ToLower()).FirstOrDefault();
            m_licenseValidator = new CLicenseValidator(moduleLicense, strModuleGuid);

            // Only these two modules get helpers. For any other CModules value every
            // module-specific field stays null.
            if (m_SelectedModule == CModules.IMAP_TO_OFFICE365)
            {
                m_ModuleHelper = new CImapToO365ModuleHelper();
                m_SourceFilter = new CImapToO365Filter();
                m_SourceEnumerator = new CImapToO365SourceEnumeration();
                m_jobInfoWriter = new CImapToO365JobInfoWriter();
                m_MappingDetails = new CImapToO365MappingDetails();
            }
            else if (m_SelectedModule == CModules.IMAP_TO_IMAP)
            {
                m_ModuleHelper = new CImapToImapModuleHelper();
                m_SourceFilter = new CImapToImapFilter();
                m_SourceEnumerator = new CImapToImapSourceEnumeration();
                m_jobInfoWriter = new CImapToImapJobInfoWriter();
                m_MappingDetails = new CImaptoImapMappingDetails();
            }

            // Pages 1 and 2 share m_SourceDestinationMapping by reference; page 0 fills it later
            // through GetMapping.
            m_formPages = new UserControl[]
            {
                new CSourceUserControl(m_projectAttribute.GetMessageTitle(), m_ModuleHelper, m_SelectedModule, (int)m_projectAttribute.GetIconIndex()),
                new TypeSelectionUserControl(m_projectAttribute.GetMessageTitle(), m_SourceDestinationMapping),
                new CReviewSelectedfolder(m_projectAttribute.GetMessageTitle(), m_SourceDestinationMapping),
                new CScheduleUserControl(m_projectAttribute.GetMessageTitle())
            };
        }

        /// <summary>
        /// Each literal is lowercased before the compare, so the input has to be lowercase too, as
        /// the constructor passes it. For example, "IMAP_TO_IMAP" becomes "imap_to_imap", which
        /// gives "IMAP to IMAP" and the IMAP-IMAP GUID. When no branch matches, both ref outputs
        /// keep their incoming values.
        /// </summary>
        private void GetModuleName(string stringTempModule, CProjectAttribute m_projectAttribute, ref string ModuleName, ref string strModuleGuid)
        {
            try
            {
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
                    ModuleName = "GoDaddy to Office 365";
                    strModuleGuid = m_projectAttribute.GetGoddady_Office365ModuleGuid();
                }
            }
            catch (Exception ex)
            {
                CLogger logger = CLogger.GetInstance();
                logger.WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));
            }
        }

        /// <summary>
        /// Passes the ten module names, in this fixed order, to WriteLicenseXML together with the
        /// message title and the licence index.
        /// </summary>
        private void writeInFile()
        {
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

        private void btnNext_Click(object sender, EventArgs e)
        {
            Next();
        }

        private void btnBack_Click(object sender, EventArgs e)
        {
            back();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Cancel();
        }

        /// <summary>
        /// Each press runs the checks for the current page and moves forward only when they pass.
        /// Otherwise the wizard stays on the same page, sometimes after showing a message. Any
        /// exception is logged and the page does not change.
        /// </summary>
        public void Next()
        {
            try
            {
                if (m_nPageIndex == 0)
                {
                    string strMessage = string.Empty;
                    // An expired or invalid licence stops the wizard on page 0, and the
                    // validator's message is shown.
                    if (!m_licenseValidator.CheckForExpiry(ref strMessage))
                    {
                        MessageBox.Show(strMessage, m_projectAttribute.GetMessageTitle(), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }
                    else
                    {
                        CSourceUserControl sourceControl = (CSourceUserControl)m_formPages[0];
                        // The list is cleared before page 0 fills it again, so going back to page
                        // 0 and pressing Next does not add duplicate mappings.
                        m_SourceDestinationMapping.Clear();
                        sourceControl.GetMapping(m_SourceDestinationMapping);
                        // With no mappings, nothing happens and no message is shown.
                        if (m_SourceDestinationMapping.Count > 0)
                        {
                            if (m_SelectedModule == CModules.IMAP_TO_OFFICE365)
                            {
                                TypeSelectionUserControl typeSelection = (TypeSelectionUserControl)m_formPages[1];
                                typeSelection.ShowMapping();
                                m_nPageIndex++;
                                LoadNewPage();
                            }
                            else if (m_SelectedModule == CModules.IMAP_TO_IMAP)
                            {
                                // IMAP to IMAP skips the type selection page. It enumerates
                                // folders here and jumps straight to index 2.
                                EnumerateMailboxes();
                                bool bHasFolders = false;
                                foreach (IMapping mapping in m_SourceDestinationMapping)
                                {
                                    if (mapping.GetSourceObject().GetFolderInfo().Count > 0)
                                    {
                                        bHasFolders = true;
                                        break;
                                    }
                                }
                                // If no source mailbox has any folder, the wizard stays on page 0.
                                // Any enumeration error was already shown by EnumerateMailboxes.
                                if (bHasFolders)
                                {
                                    CReviewSelectedfolder reviewFolder = (CReviewSelectedfolder)m_formPages[2];
                                    reviewFolder.showMailboxes();
                                    m_nPageIndex = 2;
                                    LoadNewPage();
                                }
                            }
                        }
                    }
                }
                else if (m_nPageIndex == 1)
                {
                    // Page 1 is reached only in the IMAP to Office 365 flow. A null folder list is
                    // skipped here, not counted.
                    EnumerateMailboxes();
                    bool bHasFolders = false;
                    foreach (IMapping mapping in m_SourceDestinationMapping)
                    {
                        if (mapping.GetSourceObject().GetFolderInfo() != null)
                        {
                            if (mapping.GetSourceObject().GetFolderInfo().Count > 0)
                            {
                                bHasFolders = true;
                                break;
                            }
                        }
                    }
                    if (bHasFolders)
                    {
                        CReviewSelectedfolder reviewFolder = (CReviewSelectedfolder)m_formPages[2];
                        reviewFolder.showMailboxes();
                        m_nPageIndex++;
                        LoadNewPage();
                    }
                }
                else if (m_nPageIndex == 2)
                {
                    string strFilterError = string.Empty;
                    CReviewSelectedfolder reviewFolder = (CReviewSelectedfolder)m_formPages[2];
                    // Folder selection is checked before the filters. Filter errors stop the step,
                    // and only valid filters are copied into m_SourceFilter.
                    bool bFolderSelected = reviewFolder.ValidateSelectedFolder();
                    if (bFolderSelected)
                    {
                        reviewFolder.ValidateFilters(ref strFilterError);
                        if (!string.IsNullOrEmpty(strFilterError))
                        {
                            MessageBox.Show(strFilterError, m_projectAttribute.GetMessageTitle(), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            return;
                        }
                        reviewFolder.GetSourceFilter(m_SourceFilter);
                        m_nPageIndex++;
                        LoadNewPage();
                    }
                    else
                    {
                        MessageBox.Show("Please select atleast one folder to migrate.", m_projectAttribute.GetMessageTitle(), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }
                }
                else if (m_nPageIndex == 3)
                {
                    // The finish sequence runs in order: prune the unselected folders, hand the
                    // pruned list to m_MappingDetails, build the job details, record the job under
                    // its project, write the job XML, then register the task. If CreateSchedule
                    // fails, the wizard stays open, but the project and job records have already
                    // been written.
                    RemoveUnselectedfolder();
                    m_MappingDetails.SetMappingList(m_SourceDestinationMapping);
                    CjobInformationDetails jobDetails = new CjobInformationDetails();
                    setJobDetails(jobDetails);
                    CReadWriteProjectJobs();
                    m_jobInfoWriter.writeXml(jobDetails, m_projectJobId);
                    if (!CreateSchedule())
                    {
                        return;
                    }
                    // bisClosed is set first: Mono raises the closing event as soon as a modal
                    // form's DialogResult is set, and the handler must not ask for confirmation.
                    bisClosed = true;
                    DialogResult = DialogResult.OK;
                    Close();
                }
            }
            catch (Exception ex)
            {
                CLogger logger = CLogger.GetInstance();
                logger.WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));
            }
        }

        /// <summary>
        /// Records the job's name, GUID and module enum name under m_projectJobId.m_strProjectId.
        /// Failures are only logged, so Next goes on to the job XML and the schedule anyway.
        /// </summary>
        private void CReadWriteProjectJobs()
        {
            try
            {
                ReadWriteXml.CJobDetail jobDetail = new ReadWriteXml.CJobDetail()
                {
                    JobName = m_projectJobId.m_strJobName,
                    JobGuid = m_projectJobId.m_strJobId,
                    CloudService = m_SelectedModule.ToString(),
                    DeleteStatus = ""
                };
                ReadWriteXml.CReadWriteProjectJobs projectJobs = new ReadWriteXml.CReadWriteProjectJobs();
                projectJobs.WriteProjectJob(m_projectJobId.m_strProjectId, jobDetail);
            }
            catch (Exception ex)
            {
                CLogger logger = CLogger.GetInstance();
                logger.WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));
            }
        }

        /// <summary>
        /// Fills the given object in place. The creation date uses the format "d, MMMM, yyyy
        /// hh:mm:ss tt": day without a leading zero, full month name, and 12-hour time with an
        /// AM/PM designator.
        /// </summary>
        private void setJobDetails(CjobInformationDetails informationDetails)
        {
            try
            {
                CScheduleUserControl scheduleControl = (CScheduleUserControl)m_formPages[3];
                CJobScheduleInfo scheduleInfo = new CJobScheduleInfo()
                {
                    DeleteStatus = "",
                    CreationDate = DateTime.Now.ToString("d, MMMM, yyyy hh:mm:ss tt"),
                    JobSummary = scheduleControl.GetSummary()
                };
                // SourceType and DestinationType both get the module enum name, for example
                // "IMAP_TO_IMAP".
                informationDetails.SourceType = m_SelectedModule.ToString();
                informationDetails.DestinationType = m_SelectedModule.ToString();
                informationDetails.sourceFilter = m_SourceFilter;
                informationDetails.jobScheduleInfo = scheduleInfo;
                informationDetails.jobType = m_SelectedModule;
                informationDetails.TempModuleName = m_tempModule.ToString();
                informationDetails.mappingDetails = m_MappingDetails;
            }
            catch (Exception ex)
            {
                CLogger logger = CLogger.GetInstance();
                logger.WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));
            }
        }

        /// <summary>
        /// This works in two passes. The first drops every mapping whose source has a null or empty
        /// folder list. The second keeps only the selected folders in each remaining mapping. For
        /// example, a mailbox with Inbox selected and Sent unselected ends up with just Inbox. A
        /// mailbox with folders but none selected survives the first pass, so it stays in the list
        /// with an empty folder list.
        /// </summary>
        private void RemoveUnselectedfolder()
        {
            try
            {
                // The field now points to a new list, which m_MappingDetails receives next.
                m_SourceDestinationMapping = m_SourceDestinationMapping.Where(x => x.GetSourceObject().GetFolderInfo() != null && x.GetSourceObject().GetFolderInfo().Count > 0).ToList();
                foreach (IMapping mapping in m_SourceDestinationMapping)
                {
                    List<IFolderInfo> selectedFolders = mapping.GetSourceObject().GetFolderInfo().Where(x => x.getselected()).ToList();
                    mapping.GetSourceObject().SetFolderInfo(selectedFolders);
                }
            }
            catch (Exception ex)
            {
                CLogger logger = CLogger.GetInstance();
                logger.WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));
            }
        }

        private void EnumerateMailboxes()
        {
            try
            {
                // The loading bar is given the shared mapping list and the module's enumerator.
                // ShowDialog blocks until the work ends, and the callers then read the folder
                // lists from that list.
                CImapLoadingBar loadingBar = new CImapLoadingBar(null, null, null, null, null, null, m_SourceDestinationMapping, m_SourceEnumerator, m_projectAttribute, "EnumerateMailboxes");
                loadingBar.ShowDialog();
                string strError = string.Empty;
                loadingBar.GetError(ref strError);
                loadingBar.Dispose();
                if (!string.IsNullOrEmpty(strError))
                {
                    // The error is only shown; the caller still goes on to check the folders.
                    MessageBox.Show(strError, m_projectAttribute.GetMessageTitle(), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
            catch (Exception ex)
            {
                CLogger logger = CLogger.GetInstance();
                logger.WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));
            }
        }

        /// <summary>
        /// Shows exactly one page: the panel is emptied and the current page is docked into it.
        /// Controls.Clear does not dispose the removed pages, so each page keeps its entered state
        /// when it is shown again.
        /// </summary>
        public void LoadNewPage()
        {
            try
            {
                // Index 3 is the last page, so the button reads "Finish" there.
                if (m_nPageIndex == 3)
                {
                    btnNext.Text = "Finish";
                }
                else
                {
                    btnNext.Text = "Next";
                }
                m_formPages[m_nPageIndex].Dock = DockStyle.Fill;
                ParentPanel.Controls.Clear();
                ParentPanel.Controls.Add(m_formPages[m_nPageIndex]);
                m_formPages[m_nPageIndex].Show();
            }
            catch (Exception ex)
            {
                CLogger logger = CLogger.GetInstance();
                logger.WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));
            }
        }

        /// <summary>
        /// On page 0, Back closes the wizard with DialogResult.Cancel and no prompt. On the other
        /// pages it steps back one page, or two when IMAP to IMAP is on page 2.
        /// </summary>
        public void back()
        {
            try
            {
                if (m_nPageIndex == 0)
                {
                    bisClosed = true;
                    DialogResult = DialogResult.Cancel;
                    Close();
                    return;
                }
                if (!(m_nPageIndex > 2))
                {
                    btnNext.Text = "Next";
                }
                if (m_SelectedModule == CModules.IMAP_TO_IMAP)
                {
                    // This mirrors Next skipping page 1 for IMAP to IMAP. From index 2 the index
                    // drops twice, to 0. From index 3 it drops once, to 2.
                    if (m_nPageIndex == 2)
                    {
                        m_nPageIndex--;
                    }
                }
                m_nPageIndex--;
                LoadNewPage();
            }
            catch (Exception ex)
            {
                CLogger logger = CLogger.GetInstance();
                logger.WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));
            }
        }

        /// <summary>
        /// bisClosed is still false here, so the closing handler asks the user to confirm.
        /// </summary>
        public void Cancel()
        {
            try
            {
                Close();
            }
            catch (Exception ex)
            {
                CLogger logger = CLogger.GetInstance();
                logger.WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));
            }
        }

        /// <summary>
        /// Shows page 0, since m_nPageIndex starts at 0.
        /// </summary>
        private void CParentWizard_Load(object sender, EventArgs e)
        {
            LoadNewPage();
        }

        /// <summary>
        /// Programmatic closes set bisClosed first and pass straight through. A user-initiated
        /// close asks "Do you want to close?" and cancels the close on No. On Yes it sets bisClosed
        /// before calling Close again, so the nested closing event returns at once.
        /// </summary>
        private void CImapParentWizard_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                if (bisClosed)
                {
                    return;
                }
                DialogResult result = MessageBox.Show("Do you want to close?", m_projectAttribute.GetMessageTitle(), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (result == DialogResult.No)
                {
                    e.Cancel = true;
                    return;
                }
                bisClosed = true;
                DialogResult = DialogResult.Cancel;
                Close();
            }
            catch (Exception ex)
            {
                CLogger logger = CLogger.GetInstance();
                logger.WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));
            }
        }

        /// <summary>
        /// Returns true only when the task registers without an exception. A failure is logged and
        /// returns false, which keeps the wizard open.
        /// </summary>
        private bool CreateSchedule()
        {
            try
            {
                // A null trigger means no schedule was chosen. The task is then registered without
                // a trigger and run once right away.
                Microsoft.Win32.TaskScheduler.Trigger trigger = ((CScheduleUserControl)m_formPages[3]).GetTrigger();
                using (Microsoft.Win32.TaskScheduler.TaskService taskService = new Microsoft.Win32.TaskScheduler.TaskService())
                {
                    Microsoft.Win32.TaskScheduler.TaskDefinition definition = taskService.NewTask();
                    definition.RegistrationInfo.Description = m_projectJobId.m_strJobId;
                    // TimeSpan.Zero removes the task's execution time limit, so a long migration
                    // is not stopped by Task Scheduler.
                    definition.Settings.ExecutionTimeLimit = TimeSpan.Zero;
                    if (trigger != null)
                    {
                        definition.Triggers.Add(trigger);
                    }
                    definition.Principal.RunLevel = Microsoft.Win32.TaskScheduler.TaskRunLevel.Highest;
                    bool bRunFlag = false;
                    // Runs TrackerEXE.exe from the application's own folder. The argument is
                    // "projectId,jobId,flag", and the flag is always "0" because bRunFlag is
                    // false. For project P1 and job J1 it is "P1,J1,0".
                    definition.Actions.Add(Path.GetDirectoryName(Application.ExecutablePath) + "\\TrackerEXE.exe", m_projectJobId.m_strProjectId + "," + m_projectJobId.m_strJobId + "," + (bRunFlag ? "1" : "0"), null);
                    // The task is named after the job ID, and the description holds the same ID.
                    taskService.RootFolder.RegisterTaskDefinition(m_projectJobId.m_strJobId, definition);
                    if (trigger == null)
                    {
                        // Finds the task just registered by the job ID and starts it now, because
                        // without a trigger it would never run.
                        taskService.FindTask(m_projectJobId.m_strJobId, true).Run();
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                CLogger logger = CLogger.GetInstance();
                logger.WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));
                return false;
            }
        }
    }
}
