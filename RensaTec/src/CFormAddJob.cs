/*
 * Lets the user set up a new migration job and then passes control to the wizard for the chosen
 * migration type. The constructor preselects a migration radio button from the caller's module and
 * may hide every option except two. On load, the project combo is filled from stored project info,
 * and a map from lowercased name to GUID is kept alongside it. When Next is clicked,
 * GetProjectJobId validates or creates the project and checks that the job name is unique,
 * GetCheckModule turns the checked radio button into a parent and child module, and the parent
 * module picks which wizard opens. The shared bisClosed flag lets a finished wizard close this
 * dialog without the confirmation that FormClosing otherwise asks for.
 */
using CCommonClass;
using DrabeRa;
using MsgToOffice365;
using PstToOffice365;
using ReadWriteXml;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ProjectAttributes;

namespace RensaTec
{
    /// <summary>
    /// Most handlers wrap their work in try/catch and log failures, so an exception ends that
    /// action without reaching the message loop; FormClosing, btnCancel_Click and Dispose have no
    /// such guard.
    /// </summary>
    public class CFormAddJob : Form
    {
        /// <summary>
        /// Project GUID to preselect in the combo. CFormAddJob_Load clears it when that project is
        /// marked deleted, and the last listed project then becomes the default.
        /// </summary>
        string m_strProjectId;
        /// <summary>
        /// Maps each lowercased project name to its GUID. It is filled in Load and extended when a
        /// project is created, and the lowercasing makes name lookups in GetProjectJobId ignore
        /// case.
        /// </summary>
        Dictionary<string, string> m_dProjectDetail;
        /// <summary>
        /// Result of the last successful GetProjectJobId, read by the Show methods when they build
        /// a wizard. It stays null until Next passes validation.
        /// </summary>
        CProjectJobId m_projectJobId;
        /// <summary>
        /// This flag and the two paths below are passed unchanged to whichever wizard opens.
        /// </summary>
        Boolean m_islogSetting;
        string m_strTempPath;
        string m_strLicensePath;
        // Fetching Project Attributes
        CProjectAttribute m_projectAttribute;
        #region Create Job User Interface Method

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern bool DestroyIcon(IntPtr hIcon);
        /// <summary>
        /// InitializeComponent must run first, because the image list, radio buttons and combo it
        /// creates are used below. The designer's placeholder title is replaced by the attribute's
        /// wizard title plus a suffix.
        /// </summary>
        public CFormAddJob(string ProjectId, CModules modules, CTempModules tempModules, Boolean isLogSetting, String strTempPath, String licensePath)
        {
            InitializeComponent();
            m_strProjectId = ProjectId;
            m_islogSetting = isLogSetting;
            m_strTempPath = strTempPath;
            m_strLicensePath = licensePath;
            // Fetching Project Attributes
            m_projectAttribute = CProjectAttribute.GetObject();
            this.Text = m_projectAttribute.GetWizardTitle() + "( Create Job )";
            // The project attribute's icon index is cast to int to pick an image from
            // imageListCompanyIcon. That image is scaled to 48 by 48 and turned into the window
            // icon through a native handle.
            using (Bitmap bitmapIcon = new Bitmap(imageListCompanyIcon.Images[(int)m_projectAttribute.GetIconIndex()], new Size(48, 48)))
            {
                IntPtr intPtrIcon = bitmapIcon.GetHicon();
                using (Icon tempIcon = Icon.FromHandle(intPtrIcon))
                {
                    this.Icon = (Icon)tempIcon.Clone();
                }
                // The handle is a user32 icon only on Windows.
                if (Environment.OSVersion.Platform == PlatformID.Win32NT)
                    DestroyIcon(intPtrIcon);
            }
            m_dProjectDetail = new Dictionary<string, string>();
            // Preselection happens before ChangeUI, which only changes visibility and one location
            // and never the checked state.
            setModule(modules, tempModules);
            ChangeUI();
        }

        /// <summary>
        /// When the icon index is the PST-only edition (KernelImportPstToOffice365Pro), every
        /// migration option except PST and OST is hidden.
        /// </summary>
        private void ChangeUI()
        {
            try
            {
                if (m_projectAttribute.GetIconIndex() == EnumProject.KernelImportPstToOffice365Pro)
                {
                    rbmsgOffice365.Visible = false;
                    rbemlOffice365.Visible = false;
                    rbImapto365.Visible = false;
                    rbImaptoImap.Visible = false;
                    rbWebMailtoOffice365.Visible = false;
                    rbZohoToGmail.Visible = false;
                    rbzohoToOffice365.Visible = false;
                    rbGodaddytoOffice365.Visible = false;
                    rbGmailToZoho.Visible = false;
                    rbGodaddytoOffice365.Visible = false;
                    rbGmailtoOffice365.Visible = false;
                    // The OST button moves to the first-row slot the EML button held, next to PST
                    // at (49, 97), so the two remaining choices sit side by side.
                    rbostOffice365.Location = new Point(286, 97);
                }
            }
            catch (Exception ex)
            {
                // The messages of the exception and of each inner exception are joined with no
                // separator. After the loop, ex is the innermost exception, so its stack trace is
                // the one logged, followed by the current time. Every catch block below logs the
                // same way.
                string errorMsg = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    errorMsg += ex.Message;
                }
                CLogger.GetInstance().WriteErrorLog(String.Format(" {0} {1}  {2}", errorMsg, ex.StackTrace, DateTime.Now));
            }
        }
        /// <summary>
        /// Checks the radio button that matches tempModules. All options share panel1, so checking
        /// one unchecks the others. A value with no matching branch checks PST.
        /// </summary>
        private void setModule(CModules modules, CTempModules tempModules)
        {
            try
            {
                if (tempModules == CTempModules.PstToOffice365)
                {
                    rbpstOffice365.Checked = true;
                }
                else if (tempModules == CTempModules.OstToOffice365)
                {
                    rbostOffice365.Checked = true;
                }
                else if (tempModules == CTempModules.MsgToOffice365)
                {
                    rbmsgOffice365.Checked = true;
                }
                else if (tempModules == CTempModules.EmlToOffice365)
                {
                    rbemlOffice365.Checked = true;
                }
                else if (tempModules == CTempModules.ImapToOffice365)
                {
                    rbImapto365.Checked = true;
                }
                else if (tempModules == CTempModules.ImapToIMAP)
                {
                    rbImaptoImap.Checked = true;
                }
                else if (tempModules == CTempModules.GmailToZoho)
                {
                    rbGmailToZoho.Checked = true;
                }
                else if (tempModules == CTempModules.ZohoToGmail)
                {
                    rbZohoToGmail.Checked = true;
                }
                else if (tempModules == CTempModules.WebmailToOffice365)
                {
                    rbWebMailtoOffice365.Checked = true;
                }
                else if (tempModules == CTempModules.GoDaddyWebmailToOffice365)
                {
                    rbGodaddytoOffice365.Checked = true;
                }
                else if (tempModules == CTempModules.ZohoToOffice365)
                {
                    rbzohoToOffice365.Checked = true;
                }
                else if (tempModules == CTempModules.GmailToOffice365)
                {
                    rbGmailtoOffice365.Checked = true;
                }
                else
                {
                    // Any other value (CNONE from the job list, ms_365 from the main window)
                    // shows the PST choice that GetCheckModule falls back to.
                    rbpstOffice365.Checked = true;
                }

            }
            catch (Exception ex)
            {
                string errorMsg = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    errorMsg += ex.Message;
                }
                CLogger.GetInstance().WriteErrorLog(String.Format(" {0} {1}  {2}", errorMsg, ex.StackTrace, DateTime.Now));
            }
        }
        /// <summary>
        /// Maps the checked radio button to a parent module, which selects the wizard in
        /// btnNext_Click, and a child module, which the wizard receives. PST and OST fall under
        /// Office365; MSG and EML under Msg; IMAP to IMAP, Zoho to Gmail and Gmail to Zoho under
        /// Imap; the other to-Office365 options under Webmail.
        /// </summary>
        public CSelectedModule GetCheckModule()
        {
            CSelectedModule cSelectedModule = new CSelectedModule();
            try
            {
                if (rbpstOffice365.Checked == true)
                {
                    cSelectedModule.ParentModule = CModules.Office365;
                    cSelectedModule.ChildModule = CTempModules.PstToOffice365;
                    return cSelectedModule;
                }
                else
                {
                    if (rbostOffice365.Checked == true)
                    {
                        cSelectedModule.ParentModule = CModules.Office365;
                        cSelectedModule.ChildModule = CTempModules.OstToOffice365;
                        return cSelectedModule;
                    }
                    else
                    {
                        if (rbmsgOffice365.Checked == true)
                        {
                            cSelectedModule.ParentModule = CModules.Msg;
                            cSelectedModule.ChildModule = CTempModules.MsgToOffice365;
                            return cSelectedModule;
                        }
                        else
                        {
                            if (rbemlOffice365.Checked == true)
                            {
                                cSelectedModule.ParentModule = CModules.Msg;
                                cSelectedModule.ChildModule = CTempModules.EmlToOffice365;
                                return cSelectedModule;
                            }
                            else
                            {
                                if (rbImaptoImap.Checked == true)
                                {
                                    cSelectedModule.ParentModule = CModules.Imap;
                                    cSelectedModule.ChildModule = CTempModules.ImapToIMAP;
                                    return cSelectedModule;
                                }
                                else
                                {
                                    if (rbImapto365.Checked == true)
                                    {
                                        cSelectedModule.ParentModule = CModules.Webmail;
                                        cSelectedModule.ChildModule = CTempModules.ImapToOffice365;
                                        return cSelectedModule;
                                    }
                                    else
                                    {
                                        if (rbGmailtoOffice365.Checked == true)
                                        {
                                            cSelectedModule.ParentModule = CModules.Webmail;
                                            cSelectedModule.ChildModule = CTempModules.GmailToOffice365;
                                            return cSelectedModule;
                                        }
                                        else
                                        {
                                            if (rbzohoToOffice365.Checked == true)
                                            {
                                                cSelectedModule.ParentModule = CModules.Webmail;
                                                cSelectedModule.ChildModule = CTempModules.ZohoToOffice365;
                                                return cSelectedModule;
                                            }
                                            else
                                            {
                                                if (rbWebMailtoOffice365.Checked == true)
                                                {
                                                    cSelectedModule.ParentModule = CModules.Webmail;
                                                    cSelectedModule.ChildModule = CTempModules.WebmailToOffice365;
                                                    return cSelectedModule;
                                                }
                                                else
                                                {
                                                    if (rbGodaddytoOffice365.Checked == true)
                                                    {
                                                        cSelectedModule.ParentModule = CModules.Webmail;
                                                        cSelectedModule.ChildModule = CTempModules.GoDaddyWebmailToOffice365;
                                                        return cSelectedModule;
                                                    }
                                                    else
                                                    {
                                                        if (rbZohoToGmail.Checked == true)
                                                        {
                                                            cSelectedModule.ParentModule = CModules.Imap;
                                                            cSelectedModule.ChildModule = CTempModules.ZohoToGmail;
                                                            return cSelectedModule;
                                                        }
                                                        else
                                                        {
                                                            if (rbGmailToZoho.Checked == true)
                                                            {
                                                                cSelectedModule.ParentModule = CModules.Imap;
                                                                cSelectedModule.ChildModule = CTempModules.GmailToZoho;
                                                                return cSelectedModule;
                                                            }
                                                            else
                                                            {
                                                                // Nothing is checked, for instance when setModule
                                                                // matched no branch, so PST under Office365 is used
                                                                // as the default.
                                                                cSelectedModule.ParentModule = CModules.Office365;
                                                                cSelectedModule.ChildModule = CTempModules.PstToOffice365;
                                                                return cSelectedModule;
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                string errorMsg = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    errorMsg += ex.Message;
                }
                CLogger.GetInstance().WriteErrorLog(String.Format(" {0} {1}  {2}", errorMsg, ex.StackTrace, DateTime.Now));
            }
            // Reached only after an exception. The same PST default is returned, so callers never
            // get null.
            cSelectedModule.ParentModule = CModules.Office365;
            cSelectedModule.ChildModule = CTempModules.PstToOffice365;
            return cSelectedModule;
        }
        /// <summary>
        /// Fills the project combo from ReadProjectInfo, listing only projects whose DeleteStatus
        /// is empty. If two stored names match ignoring case, Add throws on the second, the catch
        /// logs it, and no later projects are listed.
        /// </summary>
        private void CFormAddJob_Load(object sender, EventArgs e)
        {
            try
            {
                CReadWriteProjectInfo cReadWriteProjectInfo = new CReadWriteProjectInfo();
                List<CProjectDetail> lCProject = cReadWriteProjectInfo.ReadProjectInfo();
                foreach (CProjectDetail project in lCProject)
                {
                    if (project.DeleteStatus == "")
                    {
                        cbproject.Items.Add(project.ProjectName);
                        m_dProjectDetail.Add(project.ProjectName.ToLower(), project.ProjectGuid);
                        if (m_strProjectId == project.ProjectGuid)
                        {
                            // Items.Count - 1 is the index of the item just added, so the
                            // preselected project is selected as soon as it appears.
                            cbproject.SelectedIndex = cbproject.Items.Count - 1;
                        }
                    }
                    else
                    {
                        if (m_strProjectId == project.ProjectGuid)
                        {
                            // Clearing the id lets the fallback below select a project instead of
                            // leaving nothing selected.
                            m_strProjectId = "";
                        }
                    }
                }
                // With no preselected id, the last listed project is selected; on an empty list
                // this sets -1, which means no selection. An id that matches no stored project
                // keeps its value, so nothing is selected at all.
                if (m_strProjectId == null || m_strProjectId == "")
                {
                    cbproject.SelectedIndex = cbproject.Items.Count - 1;
                }

            }
            catch (Exception ex)
            {
                string errorMsg = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    errorMsg += ex.Message;
                }
                CLogger.GetInstance().WriteErrorLog(String.Format(" {0} {1}  {2}", errorMsg, ex.StackTrace, DateTime.Now));
            }
        }
        /// <summary>
        /// A new ToolTip is created on every hover to show the combo's current text. It is disposed
        /// on mouse leave, so repeated hovers do not pile up instances.
        /// </summary>
        ToolTip toolTipForCombobox;
        private void cbproject_MouseHover(object sender, EventArgs e)
        {
            try
            {

                toolTipForCombobox = new ToolTip();
                toolTipForCombobox.SetToolTip(cbproject, cbproject.Text);

            }
            catch (Exception ex)
            {
                string errorMsg = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    errorMsg += ex.Message;
                }
                CLogger.GetInstance().WriteErrorLog(String.Format(" {0} {1}  {2}", errorMsg, ex.StackTrace, DateTime.Now));
            }
        }

        private void cbproject_MouseLeave(object sender, EventArgs e)
        {
            try
            {
                if (toolTipForCombobox != null)
                {
                    toolTipForCombobox.Dispose();
                }

            }
            catch (Exception ex)
            {
                string errorMsg = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    errorMsg += ex.Message;
                }
                CLogger.GetInstance().WriteErrorLog(String.Format(" {0} {1}  {2}", errorMsg, ex.StackTrace, DateTime.Now));
            }
        }
        /// <summary>
        /// Validates the dialog's inputs and returns the project GUID, a new job GUID and the job
        /// name, or null. Null with rstrErr set means there is a validation message to show. Null
        /// with rstrErr unchanged means the user declined to create the project or an exception was
        /// logged.
        /// </summary>
        public CProjectJobId GetProjectJobId(ref string rstrErr)
        {
            try
            {
                string strProjectName = cbproject.Text.Trim();
                if (strProjectName == "")
                {
                    rstrErr = "Please enter a Project name.";
                    return null;
                }
                else
                {
                    // Example: with a stored project "Sales", typed text " sales " trims and
                    // lowercases to "sales", finds the key and reuses that GUID without asking.
                    if (m_dProjectDetail.ContainsKey(strProjectName.ToLower()) == false)
                    {
                        System.Windows.Forms.DialogResult dlgProjectNotexist = MessageBox.Show("\"" + cbproject.Text + "\" Project does not exist in your application. Do you want to create it?", m_projectAttribute.GetMessageTitle(), System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question);
                        if (dlgProjectNotexist == System.Windows.Forms.DialogResult.No)
                        {
                            return null;
                        }
                        else
                        {
                            // The new project is saved before the job name is checked. If the job
                            // name is then rejected, the project already exists, and the next
                            // click finds it in m_dProjectDetail without asking again.
                            string strProjectGuid = System.Guid.NewGuid().ToString();
                            CProjectDetail cProject = new CProjectDetail();
                            cProject.ProjectName = strProjectName;
                            cProject.ProjectGuid = strProjectGuid;
                            new CReadWriteProjectInfo().WriteProjectInfo(cProject);
                            m_dProjectDetail.Add(strProjectName.ToLower(), strProjectGuid);
                            // Adding the name to the combo makes the new project selectable from
                            // the list on later attempts.
                            cbproject.Items.Add(strProjectName); 
                        }
                    }
                    string strJobName = tbJobName.Text.Trim();
                    if (strJobName == "")
                    {
                        rstrErr = "Please enter a Job name.";
                        return null;
                    }
                    else
                    {
                        // The key is present here, either from Load or from the creation step
                        // above.
                        string strProjectId = m_dProjectDetail[strProjectName.ToLower()];
                        List<CJobDetail> lJobs = new CReadWriteProjectJobs().ReadProjectJob(strProjectId);
                        // A null job list is treated like a project with no jobs.
                        if (lJobs != null)
                        {
                            foreach (CJobDetail jobDetail in lJobs)
                            {
                                // Names are compared ignoring case, and a match blocks only when
                                // that job's DeleteStatus is empty. Names of deleted jobs can
                                // therefore be reused.
                                if (jobDetail.JobName.ToLower() == strJobName.ToLower())
                                {
                                    if (jobDetail.DeleteStatus == "")
                                    {
                                        rstrErr = "Please enter different Job name.";
                                        return null;
                                    }

                                }
                            }
                        }
                        // Each successful call creates a fresh job GUID, even for the same inputs.
                        string strJobId = System.Guid.NewGuid().ToString();
                        return new CProjectJobId(strProjectId, strJobId, strJobName);
                    }
                }
            }
            catch (Exception ex)
            {
                string errorMsg = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    errorMsg += ex.Message;
                }
                CLogger.GetInstance().WriteErrorLog(String.Format(" {0} {1}  {2}", errorMsg, ex.StackTrace, DateTime.Now));
            }
            return null;
        }

        /// <summary>
        /// Stores the validated ids in m_projectJobId before any wizard opens, because the Show
        /// methods read that field. On validation failure the dialog stays open, and a message
        /// appears only when rstrErr was filled.
        /// </summary>
        private void btnNext_Click(object sender, EventArgs e)
        {
            try
            {
                string strErr = string.Empty;
                m_projectJobId = GetProjectJobId(ref strErr);
                if (m_projectJobId == null)
                {
                    if (!string.IsNullOrEmpty(strErr))
                    {
                        MessageBox.Show(strErr, m_projectAttribute.GetMessageTitle(), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                    }
                    return;
                }
                // The parent module alone picks the wizard; a parent with no matching branch opens
                // nothing.
                CSelectedModule modules = GetCheckModule();
                if (modules.ParentModule == CModules.Office365)
                {
                    ShowPstToOffice365(modules);
                }
                else
                {
                    if (modules.ParentModule == CModules.Msg)
                    {
                        ShowMsgToOffice365(modules);
                    }
                    else
                    {
                        if (modules.ParentModule == CModules.Imap)
                        {
                            showImaptoImap(modules);
                        }
                        else
                        {
                            if (modules.ParentModule == CModules.Webmail)
                            {
                                showImaptoOffice365(modules);
                            }
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                string errorMsg = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    errorMsg += ex.Message;
                }
                CLogger.GetInstance().WriteErrorLog(String.Format(" {0} {1}  {2}", errorMsg, ex.StackTrace, DateTime.Now));
            }
        }
        /// <summary>
        /// Reached for the Webmail parent module. It builds CImapParentWizard with the same
        /// arguments as showImaptoImap; only the parent and child modules passed in differ.
        /// </summary>
        void showImaptoOffice365(CSelectedModule modules)
        {
            try
            {
                CImapParentWizard cOFfice365ParentWizard = new CImapParentWizard(m_strLicensePath, m_islogSetting, modules.ParentModule, modules.ChildModule, m_projectJobId, m_strTempPath);
                DialogResult dialogResult = cOFfice365ParentWizard.ShowDialog();
                cOFfice365ParentWizard.Dispose();
                if (dialogResult == DialogResult.OK)
                {
                    // Setting bisClosed before Close makes FormClosing skip its confirmation. On
                    // any other wizard result this dialog stays open so the user can choose again.
                    bisClosed = true;
                    this.Close();
                }
            }
            catch (Exception ex)
            {
                string errorMsg = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    errorMsg += ex.Message;
                }
                CLogger.GetInstance().WriteErrorLog(String.Format(" {0} {1}  {2}", errorMsg, ex.StackTrace, DateTime.Now));
            }
        }

        /// <summary>
        /// Reached for the Imap parent module, which covers IMAP to IMAP, Zoho to Gmail and Gmail
        /// to Zoho.
        /// </summary>
        void showImaptoImap(CSelectedModule modules)
        {
            try
            {
                CImapParentWizard cOFfice365ParentWizard = new CImapParentWizard(m_strLicensePath, m_islogSetting, modules.ParentModule, modules.ChildModule, m_projectJobId, m_strTempPath);
                DialogResult dialogResult = cOFfice365ParentWizard.ShowDialog();
                cOFfice365ParentWizard.Dispose();
                if (dialogResult == DialogResult.OK)
                {
                    bisClosed = true;
                    this.Close();
                }
            }
            catch (Exception ex)
            {
                string errorMsg = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    errorMsg += ex.Message;
                }
                CLogger.GetInstance().WriteErrorLog(String.Format(" {0} {1}  {2}", errorMsg, ex.StackTrace, DateTime.Now));
            }
        }
        /// <summary>
        /// Passes CModules.Msg explicitly, together with the child module (MSG or EML), to
        /// CParentWizard.
        /// </summary>
        private void ShowMsgToOffice365(CSelectedModule modules)
        {
            try
            {
                CParentWizard cOFfice365ParentWizard = new CParentWizard(m_strLicensePath, m_islogSetting, CModules.Msg, modules.ChildModule, m_projectJobId, m_strTempPath);
                DialogResult dialogResult = cOFfice365ParentWizard.ShowDialog();
                cOFfice365ParentWizard.Dispose();
                if (dialogResult == DialogResult.OK)
                {
                    bisClosed = true;
                    this.Close();
                }
            }
            catch (Exception ex)
            {
                string errorMsg = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    errorMsg += ex.Message;
                }
                CLogger.GetInstance().WriteErrorLog(String.Format(" {0} {1}  {2}", errorMsg, ex.StackTrace, DateTime.Now));
            }
        }
        /// <summary>
        /// OFfice365ParentWizard receives no child module, so PST and OST both open it with only
        /// CModules.Office365.
        /// </summary>
        private void ShowPstToOffice365(CSelectedModule modules)
        {
            try
            {
                OFfice365ParentWizard cOFfice365ParentWizard = new OFfice365ParentWizard(m_strLicensePath, m_islogSetting, CModules.Office365, m_projectJobId, m_strTempPath);
                DialogResult dialogResult = cOFfice365ParentWizard.ShowDialog();
                cOFfice365ParentWizard.Dispose();
                if (dialogResult == DialogResult.OK)
                {
                    bisClosed = true;
                    this.Close();
                }
            }
            catch (Exception ex)
            {
                string errorMsg = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    errorMsg += ex.Message;
                }
                CLogger.GetInstance().WriteErrorLog(String.Format(" {0} {1}  {2}", errorMsg, ex.StackTrace, DateTime.Now));
            }
        }

        /// <summary>
        /// True once closing needs no confirmation. It is set when a wizard returns OK or when the
        /// user answers Yes in FormClosing.
        /// </summary>
        bool bisClosed;
        /// <summary>
        /// Any close not already cleared by bisClosed asks for confirmation. Answering No sets
        /// e.Cancel and keeps the form open.
        /// </summary>
        private void CFormAddJob_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (bisClosed == false)
            {
                System.Windows.Forms.DialogResult dialogResult = MessageBox.Show("Do you want to close?", m_projectAttribute.GetMessageTitle(), System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question);
                if (dialogResult == System.Windows.Forms.DialogResult.No)
                {
                    e.Cancel = true;
                    return;
                }
                else
                {
                    // The flag is set before Close is called again, so this handler does not ask a
                    // second time.
                    bisClosed = true;
                    this.Close();
                }
            }
        }


        /// <summary>
        /// Closing goes through CFormAddJob_FormClosing, so the user is asked to confirm.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// components owns imageListCompanyIcon, which was created with this.components, so
        /// disposing it here releases the image list along with the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// All radio buttons are children of panel1, which makes them one mutually exclusive group.
        /// btnCancel also carries DialogResult.Cancel. The title "s" set here is replaced in the
        /// constructor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(CFormAddJob));
            this.panel2 = new Panel();
            this.btnCancel = new Button();
            this.btnNext = new Button();
            this.imageListCompanyIcon = new ImageList(this.components);
            this.panel1 = new Panel();
            this.label4 = new Label();
            this.rbGodaddytoOffice365 = new RadioButton();
            this.rbWebMailtoOffice365 = new RadioButton();
            this.rbzohoToOffice365 = new RadioButton();
            this.rbZohoToGmail = new RadioButton();
            this.rbGmailtoOffice365 = new RadioButton();
            this.rbGmailToZoho = new RadioButton();
            this.tbJobName = new TextBox();
            this.cbproject = new ComboBox();
            this.label3 = new Label();
            this.label2 = new Label();
            this.label1 = new Label();
            this.rbImapto365 = new RadioButton();
            this.rbImaptoImap = new RadioButton();
            this.rbemlOffice365 = new RadioButton();
            this.rbmsgOffice365 = new RadioButton();
            this.rbostOffice365 = new RadioButton();
            this.rbpstOffice365 = new RadioButton();
            this.panel2.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel2
            // 
            this.panel2.BackColor = Color.Transparent;
            this.panel2.Controls.Add(this.btnCancel);
            this.panel2.Controls.Add(this.btnNext);
            this.panel2.Dock = DockStyle.Bottom;
            this.panel2.Location = new Point(0, 491);
            this.panel2.Name = "panel2";
            this.panel2.Size = new Size(993, 42);
            this.panel2.TabIndex = 9;
            // 
            // btnCancel
            // 
            this.btnCancel.AutoEllipsis = true;
            this.btnCancel.BackColor = Color.Red;
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.FlatAppearance.BorderColor = Color.Red;
            this.btnCancel.FlatStyle = FlatStyle.Flat;
            this.btnCancel.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            this.btnCancel.ForeColor = Color.White;
            this.btnCancel.Location = new Point(900, 9);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 27);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.TextAlign = ContentAlignment.TopCenter;
            this.btnCancel.UseVisualStyleBackColor = false;
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            // 
            // btnNext
            // 
            this.btnNext.AutoEllipsis = true;
            this.btnNext.BackColor = SystemColors.Highlight;
            this.btnNext.FlatAppearance.BorderColor = SystemColors.Highlight;
            this.btnNext.FlatStyle = FlatStyle.Flat;
            this.btnNext.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            this.btnNext.ForeColor = Color.White;
            this.btnNext.Location = new Point(821, 9);
            this.btnNext.Name = "btnNext";
            this.btnNext.Size = new Size(75, 27);
            this.btnNext.TabIndex = 1;
            this.btnNext.Text = "Next ";
            this.btnNext.TextAlign = ContentAlignment.TopCenter;
            this.btnNext.UseVisualStyleBackColor = false;
            this.btnNext.Click += new EventHandler(this.btnNext_Click);
            // 
            // imageListCompanyIcon
            // 
            this.imageListCompanyIcon.ImageStream = ((ImageListStreamer)(resources.GetObject("imageListCompanyIcon.ImageStream")));
            this.imageListCompanyIcon.TransparentColor = Color.Transparent;
            this.imageListCompanyIcon.Images.SetKeyName(0, "Icon1.png");
            this.imageListCompanyIcon.Images.SetKeyName(1, "48x48.ico");
            this.imageListCompanyIcon.Images.SetKeyName(2, "KernelPro-favicon.ico");
            // 
            // panel1
            // 
            this.panel1.BackgroundImage = ((Image)(resources.GetObject("panel1.BackgroundImage")));
            this.panel1.Controls.Add(this.label4);
            this.panel1.Controls.Add(this.rbGodaddytoOffice365);
            this.panel1.Controls.Add(this.rbWebMailtoOffice365);
            this.panel1.Controls.Add(this.rbzohoToOffice365);
            this.panel1.Controls.Add(this.rbZohoToGmail);
            this.panel1.Controls.Add(this.rbGmailtoOffice365);
            this.panel1.Controls.Add(this.rbGmailToZoho);
            this.panel1.Controls.Add(this.tbJobName);
            this.panel1.Controls.Add(this.cbproject);
            this.panel1.Controls.Add(this.label3);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.rbImapto365);
            this.panel1.Controls.Add(this.rbImaptoImap);
            this.panel1.Controls.Add(this.rbemlOffice365);
            this.panel1.Controls.Add(this.rbmsgOffice365);
            this.panel1.Controls.Add(this.rbostOffice365);
            this.panel1.Controls.Add(this.rbpstOffice365);
            this.panel1.Dock = DockStyle.Fill;
            this.panel1.Location = new Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(993, 491);
            this.panel1.TabIndex = 13;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new Font("Microsoft Sans Serif", 11.25F, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            this.label4.ForeColor = SystemColors.Highlight;
            this.label4.Location = new Point(46, 33);
            this.label4.Name = "label4";
            this.label4.Size = new Size(154, 18);
            this.label4.TabIndex = 30;
            this.label4.Text = "Select Migration Type:";
            // 
            // rbGodaddytoOffice365
            // 
            this.rbGodaddytoOffice365.BackColor = Color.Transparent;
            this.rbGodaddytoOffice365.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            this.rbGodaddytoOffice365.Image = ((Image)(resources.GetObject("rbGodaddytoOffice365.Image")));
            this.rbGodaddytoOffice365.ImageAlign = ContentAlignment.MiddleLeft;
            this.rbGodaddytoOffice365.Location = new Point(523, 221);
            this.rbGodaddytoOffice365.Name = "rbGodaddytoOffice365";
            this.rbGodaddytoOffice365.Size = new Size(186, 39);
            this.rbGodaddytoOffice365.TabIndex = 28;
            this.rbGodaddytoOffice365.TabStop = true;
            this.rbGodaddytoOffice365.Text = "GoDaddy to Office 365";
            this.rbGodaddytoOffice365.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.rbGodaddytoOffice365.UseVisualStyleBackColor = false;
            // 
            // rbWebMailtoOffice365
            // 
            this.rbWebMailtoOffice365.BackColor = Color.Transparent;
            this.rbWebMailtoOffice365.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            this.rbWebMailtoOffice365.Image = ((Image)(resources.GetObject("rbWebMailtoOffice365.Image")));
            this.rbWebMailtoOffice365.ImageAlign = ContentAlignment.MiddleLeft;
            this.rbWebMailtoOffice365.Location = new Point(286, 221);
            this.rbWebMailtoOffice365.Name = "rbWebMailtoOffice365";
            this.rbWebMailtoOffice365.Size = new Size(178, 39);
            this.rbWebMailtoOffice365.TabIndex = 27;
            this.rbWebMailtoOffice365.TabStop = true;
            this.rbWebMailtoOffice365.Text = "WebMail to Office 365";
            this.rbWebMailtoOffice365.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.rbWebMailtoOffice365.UseVisualStyleBackColor = false;
            // 
            // rbzohoToOffice365
            // 
            this.rbzohoToOffice365.BackColor = Color.Transparent;
            this.rbzohoToOffice365.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            this.rbzohoToOffice365.Image = ((Image)(resources.GetObject("rbzohoToOffice365.Image")));
            this.rbzohoToOffice365.ImageAlign = ContentAlignment.MiddleLeft;
            this.rbzohoToOffice365.Location = new Point(523, 97);
            this.rbzohoToOffice365.Name = "rbzohoToOffice365";
            this.rbzohoToOffice365.Size = new Size(186, 39);
            this.rbzohoToOffice365.TabIndex = 29;
            this.rbzohoToOffice365.TabStop = true;
            this.rbzohoToOffice365.Text = "Zoho to Office 365";
            this.rbzohoToOffice365.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.rbzohoToOffice365.UseVisualStyleBackColor = false;
            // 
            // rbZohoToGmail
            // 
            this.rbZohoToGmail.BackColor = Color.Transparent;
            this.rbZohoToGmail.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            this.rbZohoToGmail.Image = ((Image)(resources.GetObject("rbZohoToGmail.Image")));
            this.rbZohoToGmail.ImageAlign = ContentAlignment.MiddleLeft;
            this.rbZohoToGmail.Location = new Point(768, 159);
            this.rbZohoToGmail.Name = "rbZohoToGmail";
            this.rbZohoToGmail.Size = new Size(178, 39);
            this.rbZohoToGmail.TabIndex = 24;
            this.rbZohoToGmail.TabStop = true;
            this.rbZohoToGmail.Text = "Zoho to Gmail";
            this.rbZohoToGmail.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.rbZohoToGmail.UseVisualStyleBackColor = false;
            // 
            // rbGmailtoOffice365
            // 
            this.rbGmailtoOffice365.BackColor = Color.Transparent;
            this.rbGmailtoOffice365.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            this.rbGmailtoOffice365.Image = ((Image)(resources.GetObject("rbGmailtoOffice365.Image")));
            this.rbGmailtoOffice365.ImageAlign = ContentAlignment.MiddleLeft;
            this.rbGmailtoOffice365.Location = new Point(523, 159);
            this.rbGmailtoOffice365.Name = "rbGmailtoOffice365";
            this.rbGmailtoOffice365.Size = new Size(186, 39);
            this.rbGmailtoOffice365.TabIndex = 25;
            this.rbGmailtoOffice365.TabStop = true;
            this.rbGmailtoOffice365.Text = "Gmail to Office 365";
            this.rbGmailtoOffice365.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.rbGmailtoOffice365.UseVisualStyleBackColor = false;
            // 
            // rbGmailToZoho
            // 
            this.rbGmailToZoho.BackColor = Color.Transparent;
            this.rbGmailToZoho.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            this.rbGmailToZoho.Image = ((Image)(resources.GetObject("rbGmailToZoho.Image")));
            this.rbGmailToZoho.ImageAlign = ContentAlignment.MiddleLeft;
            this.rbGmailToZoho.Location = new Point(768, 221);
            this.rbGmailToZoho.Name = "rbGmailToZoho";
            this.rbGmailToZoho.Size = new Size(178, 39);
            this.rbGmailToZoho.TabIndex = 26;
            this.rbGmailToZoho.TabStop = true;
            this.rbGmailToZoho.Text = "Gmail to Zoho     ";
            this.rbGmailToZoho.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.rbGmailToZoho.UseVisualStyleBackColor = false;
            // 
            // tbJobName
            // 
            this.tbJobName.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            this.tbJobName.Location = new Point(289, 424);
            this.tbJobName.Name = "tbJobName";
            this.tbJobName.Size = new Size(418, 21);
            this.tbJobName.TabIndex = 14;
            // 
            // cbproject
            // 
            this.cbproject.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            this.cbproject.FormattingEnabled = true;
            this.cbproject.Location = new Point(289, 381);
            this.cbproject.Name = "cbproject";
            this.cbproject.Size = new Size(418, 23);
            this.cbproject.TabIndex = 13;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.BackColor = Color.Transparent;
            this.label3.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            this.label3.Location = new Point(179, 427);
            this.label3.Name = "label3";
            this.label3.Size = new Size(67, 15);
            this.label3.TabIndex = 18;
            this.label3.Text = "Job Name:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.BackColor = Color.Transparent;
            this.label2.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            this.label2.Location = new Point(179, 384);
            this.label2.Name = "label2";
            this.label2.Size = new Size(85, 15);
            this.label2.TabIndex = 19;
            this.label2.Text = "Project Name:";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = Color.Transparent;
            this.label1.Font = new Font("Microsoft Sans Serif", 11.25F, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            this.label1.ForeColor = SystemColors.Highlight;
            this.label1.Location = new Point(46, 337);
            this.label1.Name = "label1";
            this.label1.Size = new Size(273, 18);
            this.label1.TabIndex = 15;
            this.label1.Text = "Please enter project name and job name";
            // 
            // rbImapto365
            // 
            this.rbImapto365.BackColor = Color.Transparent;
            this.rbImapto365.Font = new Font("Microsoft Sans Serif", 9F);
            this.rbImapto365.Image = ((Image)(resources.GetObject("rbImapto365.Image")));
            this.rbImapto365.ImageAlign = ContentAlignment.MiddleLeft;
            this.rbImapto365.Location = new Point(286, 159);
            this.rbImapto365.Name = "rbImapto365";
            this.rbImapto365.Size = new Size(178, 39);
            this.rbImapto365.TabIndex = 22;
            this.rbImapto365.Text = "IMAP to Office 365";
            this.rbImapto365.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.rbImapto365.UseVisualStyleBackColor = false;
            // 
            // rbImaptoImap
            // 
            this.rbImaptoImap.BackColor = Color.Transparent;
            this.rbImaptoImap.Font = new Font("Microsoft Sans Serif", 9F);
            this.rbImaptoImap.Image = ((Image)(resources.GetObject("rbImaptoImap.Image")));
            this.rbImaptoImap.ImageAlign = ContentAlignment.MiddleLeft;
            this.rbImaptoImap.Location = new Point(768, 97);
            this.rbImaptoImap.Name = "rbImaptoImap";
            this.rbImaptoImap.Size = new Size(178, 39);
            this.rbImaptoImap.TabIndex = 23;
            this.rbImaptoImap.Text = "IMAP to IMAP";
            this.rbImaptoImap.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.rbImaptoImap.UseVisualStyleBackColor = false;
            // 
            // rbemlOffice365
            // 
            this.rbemlOffice365.BackColor = Color.Transparent;
            this.rbemlOffice365.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            this.rbemlOffice365.Image = ((Image)(resources.GetObject("rbemlOffice365.Image")));
            this.rbemlOffice365.ImageAlign = ContentAlignment.MiddleLeft;
            this.rbemlOffice365.Location = new Point(286, 97);
            this.rbemlOffice365.Name = "rbemlOffice365";
            this.rbemlOffice365.Size = new Size(178, 39);
            this.rbemlOffice365.TabIndex = 21;
            this.rbemlOffice365.Text = "EML to Office 365";
            this.rbemlOffice365.TextAlign = ContentAlignment.MiddleRight;
            this.rbemlOffice365.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.rbemlOffice365.UseVisualStyleBackColor = false;
            // 
            // rbmsgOffice365
            // 
            this.rbmsgOffice365.BackColor = Color.Transparent;
            this.rbmsgOffice365.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            this.rbmsgOffice365.Image = ((Image)(resources.GetObject("rbmsgOffice365.Image")));
            this.rbmsgOffice365.ImageAlign = ContentAlignment.MiddleLeft;
            this.rbmsgOffice365.Location = new Point(49, 221);
            this.rbmsgOffice365.Name = "rbmsgOffice365";
            this.rbmsgOffice365.Size = new Size(178, 39);
            this.rbmsgOffice365.TabIndex = 20;
            this.rbmsgOffice365.Text = "MSG to Office 365";
            this.rbmsgOffice365.TextAlign = ContentAlignment.MiddleRight;
            this.rbmsgOffice365.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.rbmsgOffice365.UseVisualStyleBackColor = false;
            // 
            // rbostOffice365
            // 
            this.rbostOffice365.BackColor = Color.Transparent;
            this.rbostOffice365.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            this.rbostOffice365.Image = ((Image)(resources.GetObject("rbostOffice365.Image")));
            this.rbostOffice365.ImageAlign = ContentAlignment.MiddleLeft;
            this.rbostOffice365.Location = new Point(49, 159);
            this.rbostOffice365.Name = "rbostOffice365";
            this.rbostOffice365.Size = new Size(178, 39);
            this.rbostOffice365.TabIndex = 17;
            this.rbostOffice365.Text = "OST to Office 365";
            this.rbostOffice365.TextAlign = ContentAlignment.MiddleRight;
            this.rbostOffice365.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.rbostOffice365.UseVisualStyleBackColor = false;
            // 
            // rbpstOffice365
            // 
            this.rbpstOffice365.BackColor = Color.Transparent;
            this.rbpstOffice365.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            this.rbpstOffice365.Image = ((Image)(resources.GetObject("rbpstOffice365.Image")));
            this.rbpstOffice365.ImageAlign = ContentAlignment.MiddleLeft;
            this.rbpstOffice365.Location = new Point(49, 97);
            this.rbpstOffice365.Name = "rbpstOffice365";
            this.rbpstOffice365.Size = new Size(178, 39);
            this.rbpstOffice365.TabIndex = 16;
            this.rbpstOffice365.Text = "PST to Office 365";
            this.rbpstOffice365.TextAlign = ContentAlignment.MiddleCenter;
            this.rbpstOffice365.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.rbpstOffice365.UseVisualStyleBackColor = false;
            // 
            // CFormAddJob
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.BackColor = Color.White;
            this.ClientSize = new Size(993, 533);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.panel2);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "CFormAddJob";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "s";
            this.FormClosing += new FormClosingEventHandler(this.CFormAddJob_FormClosing);
            this.Load += new EventHandler(this.CFormAddJob_Load);
            this.panel2.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Container for components that need disposal, released in Dispose.
        /// </summary>
        private IContainer components;
        private Panel panel2;
        private Button btnCancel;
        private Button btnNext;
        private ImageList imageListCompanyIcon;
        private Panel panel1;
        private Label label4;
        private RadioButton rbGodaddytoOffice365;
        private RadioButton rbWebMailtoOffice365;
        private RadioButton rbzohoToOffice365;
        private RadioButton rbZohoToGmail;
        private RadioButton rbGmailtoOffice365;
        private RadioButton rbGmailToZoho;
        /// <summary>
        /// Its text is trimmed before use, so a name made only of spaces counts as empty.
        /// </summary>
        private TextBox tbJobName;
        /// <summary>
        /// Left at the default editable drop-down style, so the user can type a name that is not in
        /// the list, which GetProjectJobId then offers to create.
        /// </summary>
        private ComboBox cbproject;
        private Label label3;
        private Label label2;
        private Label label1;
        private RadioButton rbImapto365;
        private RadioButton rbImaptoImap;
        private RadioButton rbemlOffice365;
        private RadioButton rbmsgOffice365;
        private RadioButton rbostOffice365;
        private RadioButton rbpstOffice365;
    }
}
