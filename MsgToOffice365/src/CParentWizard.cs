/*
 * The MSG/EML to Office 365 wizard that CFormAddJob opens: source (a folder tree or single files),
 * destination (tenant connection and one mailbox), filters and schedule. The constructor writes
 * and reads the licence file as the other wizards do and builds the validator of the MSG module,
 * whose trial takes up to 50 MSG/EML items a job. Next checks the page shown and moves on; on the
 * last page it fills the mapping details and job details, records the job under its project (cloud
 * service MSGEML_To_OFFICE365), writes the job file and registers the task that runs
 * TrackerEXE.exe "project,job,0".
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CCommonClass;
using CLoud_Interfaces;
using LicensingInterface;
using MsgToOffice365Implementation;
using ProjectAttributes;
using SchedulerGUI;

namespace MsgToOffice365
{
    public partial class CParentWizard : Form
    {
        private CProjectAttribute m_projectAttribute;
        private CModules m_SelectedModule;
        private CTempModules m_tempModule;
        private CProjectJobId m_projectJobId;
        public UserControl[] m_formPages;
        public int m_nPageIndex;
        /// <summary>
        /// Set just before the code itself closes the form, so FormClosing does not ask.
        /// </summary>
        public bool bisClosed = false;
        private CLicenseValidator m_licenseValidator;
        private List<ISourceObject> m_SourceObjectList = new List<ISourceObject>();
        private IDestinationCredtionals m_DestinationCredtionals;
        private IDestinationObject m_DestinationObject;
        private ISourceFilter m_SourceFilter = new CSource_FilterObject();
        private CMsgToOffice365MappingDetails m_MappingDetails = new CMsgToOffice365MappingDetails();

        public CParentWizard(string strLicenseFilePath, bool bIsLogSetting, CModules module, CTempModules tempModule, CProjectJobId projectJobId, string strTempPath)
        {
            InitializeComponent();
            m_projectAttribute = CProjectAttribute.GetObject();
            Text = m_projectAttribute.GetWizardTitle();
            m_SelectedModule = module;
            m_tempModule = tempModule;
            m_projectJobId = projectJobId;
            // The licence file is written, read back and deleted, as in the other wizards.
            new CRecoveryFixLicensing().WriteLicenseXML(new List<string> { m_projectAttribute.GetMsg_Office365ModuleName() }, m_projectAttribute.GetMessageTitle(), m_projectAttribute.GetLicenseIndex());
            string strError = "";
            List<ModuleWiseLicenseDetails> moduleWiseLicenseDetails = new ReadWriteLicenseInfo().ReadLicenseInfoFromXMLFile(strLicenseFilePath, ref strError);
            File.Delete(strLicenseFilePath);
            ModuleWiseLicenseDetails moduleLicense = moduleWiseLicenseDetails.FirstOrDefault(x => x.m_strModuleName == m_projectAttribute.GetMsg_Office365ModuleName());
            m_licenseValidator = new CLicenseValidator(moduleLicense, m_projectAttribute.GetMsg_Office365Guid());
            m_formPages = new UserControl[]
            {
                new CUserControlSourceSelection(m_projectAttribute),
                new CDestinationUserControl(),
                new CFilterUserControl(),
                new CScheduleUserControl(m_projectAttribute.GetMessageTitle())
            };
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
            Close();
        }

        private void ShowMessage(string strMessage)
        {
            MessageBox.Show(strMessage, m_projectAttribute.GetMessageTitle(), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }

        /// <summary>
        /// Runs the checks of the page shown and moves forward only when they pass; on the last
        /// page it finishes the job.
        /// </summary>
        public void Next()
        {
            try
            {
                string strMessage = string.Empty;
                if (m_nPageIndex == 0)
                {
                    if (!m_licenseValidator.CheckForExpiry(ref strMessage))
                    {
                        ShowMessage(strMessage);
                        return;
                    }
                    CUserControlSourceSelection sourceControl = (CUserControlSourceSelection)m_formPages[0];
                    if (!sourceControl.bValidate())
                        return;
                    string strRootFolderPath = string.Empty;
                    sourceControl.ReturnSelctedListObject(ref strRootFolderPath, ref m_SourceObjectList);
                    int nItemCount = sourceControl.GetSelectedItemCount();
                    if (nItemCount == 0)
                    {
                        ShowMessage("The selection holds no MSG/EML file.");
                        return;
                    }
                    // The trial takes no more items in a job than the licence allows (50).
                    if (m_licenseValidator.CheckForDemo(ref strMessage) && nItemCount > m_licenseValidator.GetRemainingMemberCount())
                    {
                        ShowMessage("The trial version migrates at most " + m_licenseValidator.GetRemainingMemberCount() + " MSG/EML items; " + nItemCount + " are selected. " + strMessage);
                        return;
                    }
                }
                else if (m_nPageIndex == 1)
                {
                    CDestinationUserControl destinationControl = (CDestinationUserControl)m_formPages[1];
                    // Both show their own message when they fail.
                    m_DestinationCredtionals = destinationControl.GetCretionals();
                    if (m_DestinationCredtionals == null || !destinationControl.GetDestinationSelectedUser(ref m_DestinationObject))
                        return;
                }
                else if (m_nPageIndex == 2)
                {
                    CFilterUserControl filterControl = (CFilterUserControl)m_formPages[2];
                    if (!filterControl.ValidateFilter(ref strMessage))
                    {
                        ShowMessage(strMessage);
                        return;
                    }
                    filterControl.GetSourceFilter(m_SourceFilter);
                }
                else
                {
                    Finish();
                    return;
                }
                m_nPageIndex++;
                LoadNewPage();
            }
            catch (Exception ex)
            {
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));
            }
        }

        /// <summary>
        /// The project's job entry and the job file are written before the task is registered; if
        /// registering fails the wizard stays open.
        /// </summary>
        private void Finish()
        {
            m_MappingDetails.setSourceObjectList(m_SourceObjectList);
            m_MappingDetails.SetDestinationCredtionals(m_DestinationCredtionals);
            m_MappingDetails.setDestinationObject(m_DestinationObject);
            CjobInformationDetails jobDetails = new CjobInformationDetails
            {
                jobType = m_SelectedModule,
                TempModuleName = m_tempModule.ToString(),
                SourceType = m_SourceObjectList[0] is CSource_FolderObject ? "Folder" : "File",
                DestinationType = "Office365",
                sourceFilter = m_SourceFilter,
                mappingDetails = m_MappingDetails,
                jobScheduleInfo = new CJobScheduleInfo
                {
                    DeleteStatus = "",
                    CreationDate = DateTime.Now.ToString("d, MMMM, yyyy hh:mm:ss tt"),
                    JobSummary = ((CScheduleUserControl)m_formPages[3]).GetSummary()
                }
            };
            new ReadWriteXml.CReadWriteProjectJobs().WriteProjectJob(m_projectJobId.m_strProjectId, new ReadWriteXml.CJobDetail
            {
                JobName = m_projectJobId.m_strJobName,
                JobGuid = m_projectJobId.m_strJobId,
                CloudService = "MSGEML_To_OFFICE365",
                DeleteStatus = ""
            });
            new CMsgToOfficeJobInfoWriter().writeXml(jobDetails, m_projectJobId);
            if (!CreateSchedule())
                return;
            // bisClosed first: a modal form starts closing as soon as DialogResult is set.
            bisClosed = true;
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Shows the current page in the panel; pages keep what was entered when shown again.
        /// </summary>
        public void LoadNewPage()
        {
            btnNext.Text = m_nPageIndex == m_formPages.Length - 1 ? "Finish" : "Next";
            m_formPages[m_nPageIndex].Dock = DockStyle.Fill;
            ParentPanel.Controls.Clear();
            ParentPanel.Controls.Add(m_formPages[m_nPageIndex]);
        }

        /// <summary>
        /// On the first page Back closes the wizard as cancelled.
        /// </summary>
        public void back()
        {
            if (m_nPageIndex == 0)
            {
                bisClosed = true;
                DialogResult = DialogResult.Cancel;
                Close();
                return;
            }
            m_nPageIndex--;
            LoadNewPage();
        }

        private void CParentWizard_Load(object sender, EventArgs e)
        {
            LoadNewPage();
        }

        /// <summary>
        /// A close the user asks for is confirmed first and reports Cancel.
        /// </summary>
        private void CParentWizard_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (bisClosed)
                return;
            if (MessageBox.Show("Do you want to close?", m_projectAttribute.GetMessageTitle(), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
            {
                e.Cancel = true;
                return;
            }
            DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Registers the task named after the job; without a trigger ("run now") it is run at once.
        /// </summary>
        private bool CreateSchedule()
        {
            try
            {
                Microsoft.Win32.TaskScheduler.Trigger trigger = ((CScheduleUserControl)m_formPages[3]).GetTrigger();
                using (Microsoft.Win32.TaskScheduler.TaskService taskService = new Microsoft.Win32.TaskScheduler.TaskService())
                {
                    Microsoft.Win32.TaskScheduler.TaskDefinition definition = taskService.NewTask();
                    definition.RegistrationInfo.Description = m_projectJobId.m_strJobId;
                    definition.Settings.ExecutionTimeLimit = TimeSpan.Zero;
                    if (trigger != null)
                        definition.Triggers.Add(trigger);
                    definition.Principal.RunLevel = Microsoft.Win32.TaskScheduler.TaskRunLevel.Highest;
                    definition.Actions.Add(Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "TrackerEXE.exe"), m_projectJobId.m_strProjectId + "," + m_projectJobId.m_strJobId + ",0", null);
                    taskService.RootFolder.RegisterTaskDefinition(m_projectJobId.m_strJobId, definition);
                    if (trigger == null)
                        taskService.FindTask(m_projectJobId.m_strJobId, true).Run();
                }
                return true;
            }
            catch (Exception ex)
            {
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));
                ShowMessage("Failed to schedule the job. " + ex.Message);
                return false;
            }
        }
    }
}
