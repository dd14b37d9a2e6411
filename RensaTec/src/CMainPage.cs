/*
 * Builds the application's main window, keeps its side tree of migration projects in step with the
 * stored project list, and swaps the right-hand content panel between the home page and a
 * project's job list. The constructor picks a visual theme from the project attribute's icon index
 * and then loads the project nodes. Tree selection, focus and right-click events drive what is
 * shown and which node the context menus act on. Toolbar buttons, menu items and context-menu
 * items funnel into a few shared routines for creating and removing projects, creating jobs and
 * generating or activating licences. Every handler catches its own exceptions and writes them to
 * the error log instead of letting them reach the message loop.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CCommonClass;
using System.IO;
using ReadWriteXml;
using System.Diagnostics;
using ExitCode;
using LicensingInterface;
using System.Xml.Linq;
using System.Xml.XPath;
using kernel_EMail_Migrator;
using ProjectAttributes;
using RensaTec.Properties;
using System.Reflection;
using System.Runtime.Remoting.Messaging;


namespace RensaTec
{
    public partial class CMainPage : Form
    {
        /// <summary>
        /// Home page control created once in the constructor and re-shown whenever the Home or
        /// Migration Projects node is selected.
        /// </summary>
        private CUserControlHomePage m_homePage;
        /// <summary>
        /// Add-project dialog kept for the life of the window, so each CreateProject call reopens
        /// the same instance.
        /// </summary>
        private CFormAddBackupProject m_AddBackupProject;
        /// <summary>
        /// Job list control shared by all project nodes; selecting a project re-targets it through
        /// SetProjectId instead of building a new control.
        /// </summary>
        private CUserControlProjectJobList m_ProjectJobList;
        /// <summary>
        /// Logging switch handed to the home page, the job list and the add-job dialog; the Log
        /// Settings menu item flips it.
        /// </summary>
        private CLogSetting m_logSetting;
        /// <summary>
        /// Temp folder passed to the job list and the add-job dialog; starts as the executable's
        /// folder and changes only when the Temp Path dialog returns OK.
        /// </summary>
        private string m_strTempPath;
        private int nLastSelctedNodeIndex = -1;
        /// <summary>
        /// Node last right-clicked, set in treeViewSideMenu_NodeMouseClick; the context-menu Add
        /// Job and Remove Project items act on it.
        /// </summary>
        private TreeNode m_currentNode;
        /// <summary>
        /// Project node currently drawn in bold, so the next selection can set its font back to
        /// regular.
        /// </summary>
        private TreeNode m_CurrentSelectedNode;
        private CProjectAttribute m_projectAttribute;

        private CAddTempPath m_AddtempPath;
        private string m_TempPath;
        /// <summary>
        /// Node from the latest AfterSelect, read by the focus handlers to swap its selected image.
        /// </summary>
        TreeNode lastSelectedNode;
        /// <summary>
        /// Theme index taken from the project attribute; 0, 1 and 2 are the values the branches
        /// below handle.
        /// </summary>
        int nIndex;
        /// <summary>
        /// Licensing object that writes the licence XML, shows licence details and creates or
        /// activates licence requests.
        /// </summary>
        IObveZaLicensing m_Licensing;
        /// <summary>
        /// Set before any close that should skip the exit confirmation, so CMainPage_FormClosing
        /// returns at once.
        /// </summary>
        bool b_isClosed;
        /// <summary>
        /// Builds the window, applies the theme for the icon index, shows the home page, fills the
        /// licence status label and loads the project nodes, in that order.
        /// </summary>
        public CMainPage()
        {
            InitializeComponent();
            m_logSetting = new CLogSetting();
            m_projectAttribute = CProjectAttribute.GetObject();
            this.Text = m_projectAttribute.GetProjectTitle();
            labelSizeMenu.Text = m_projectAttribute.GetProjectTitle();
            aboutToolStripMenuItem.Text = "About "+ m_projectAttribute.GetProjectTitle();
            m_AddtempPath = new CAddTempPath();


            // The temp folder defaults to the directory holding the running executable.
            m_strTempPath = Path.GetDirectoryName(Application.ExecutablePath);
            m_Licensing = new CObveZaLicensing();
            // Scales the theme's icon to 48 by 48 so it can become the form icon through an icon
            // handle.
            Bitmap orgImage = new Bitmap(imageListCompanyIcon.Images[(int)m_projectAttribute.GetIconIndex()], new Size(48, 48));
            IntPtr intPtr = orgImage.GetHicon();
            this.Icon = System.Drawing.Icon.FromHandle(intPtr); ;
            // Replaces slot 2 of the tree image list with a 16 by 16 copy of the same icon, so the
            // Home node shows the theme icon.
            imageList.Images[2] = new Bitmap(imageListCompanyIcon.Images[(int)m_projectAttribute.GetIconIndex()], new Size(16, 16));
            // The Home root is node 0 and Migration Projects is node 1; other methods also rely on
            // this order.
            treeViewSideMenu.Nodes[0].ImageIndex = 2;
            treeViewSideMenu.Nodes[0].SelectedImageIndex = 2;
            // The same index drives image lists, panel colours, the home page layout and the
            // window size below.
            nIndex = (int)m_projectAttribute.GetIconIndex();
            // All three branches do the same work; an index outside 0 to 2 leaves m_homePage null,
            // and the later ShowUserControl call then throws inside its own catch and is logged.
            if (nIndex == 0)
            {
                treeViewSideMenu.ImageList = imageList;
                m_homePage = new CUserControlHomePage(treeViewSideMenu);
                m_homePage.SetIsLogSetting(m_logSetting);
                m_homePage.SetTempPath(m_strTempPath);
            }
            else if (nIndex == 1)
            {
                treeViewSideMenu.ImageList = imageList;
                m_homePage = new CUserControlHomePage(treeViewSideMenu);
                m_homePage.SetIsLogSetting(m_logSetting);
                m_homePage.SetTempPath(m_strTempPath);
            }
            else if (nIndex == 2)
            {
                treeViewSideMenu.ImageList = imageList;
                m_homePage = new CUserControlHomePage(treeViewSideMenu);
                m_homePage.SetIsLogSetting(m_logSetting);
                m_homePage.SetTempPath(m_strTempPath);
            }
            // These run after nIndex is set because each one picks its image list or colours from
            // it.
            ChangeToolStripImage();
            ChangeMenuImagesList();
            ChangeContextMenuStrip();
            ChangePanelColour();
            // The add-project dialog and job list are made once here and reused for every project.
            m_AddBackupProject = new CFormAddBackupProject();
            m_ProjectJobList = new CUserControlProjectJobList(treeViewSideMenu);
            // Logging starts switched on, which matches the tick image the designer puts on the
            // Log Settings item.
            m_logSetting.IsLogSetting = true;
            logSettingsToolStripMenuItem.Checked = true;

            // ChangeUi gets the theme index so the home page can adjust its own layout before it
            // is placed in the content panel.
            if (nIndex == 0)
            {
                m_homePage.ChangeUi(0);
                ShowUserControl(m_homePage);
            }
            else if (nIndex == 1)
            {
                m_homePage.ChangeUi(1);
                ShowUserControl(m_homePage);
            }
            else if (nIndex == 2)
            {
                m_homePage.ChangeUi(2);
                ShowUserControl(m_homePage);
            }

            // GetSoftwareVersion regenerates and reads the licence file, so the status label shows
            // the current edition or trial days when the window opens.
            labelLicenseStatus.Text = GetSoftwareVersion();
            // Theme index 2 gets a sized window; every other index starts maximised.
            if (nIndex == 2)
            {
                Rectangle workingRectangle = Screen.PrimaryScreen.WorkingArea;
                // The window takes 80 percent of the primary screen's working area, truncated to
                // whole pixels; a 1920 by 1040 working area gives 1536 by 832.
                int nWidth = (int)(workingRectangle.Width * 0.8);
                int nHeight = (int)(workingRectangle.Height * 0.8);
                this.Size = new System.Drawing.Size(nWidth, nHeight);
            }
            else
            {
                // The bounds fit the window to the screen where no window manager maximises it
                // (an X display without one).
                this.Bounds = Screen.PrimaryScreen.WorkingArea;
                this.WindowState = FormWindowState.Maximized;
            }
            // Loading projects last means the tree is filled after the image list and theme are in
            // place.
            ReloadProjectNode();
        }
        /// <summary>
        /// Applies theme colours to the side and top panels and decides whether the picture box or
        /// the title label shows in the side header.
        /// </summary>
        private void ChangePanelColour()
        {
            try
            {
                // Index 1 switches the header panels and status bar to a light blue background
                // with dark text and hides the title label, leaving the picture box in view.
                if (nIndex == 1)
                {
                    panel4.BackColor = Color.FromArgb(230, 239, 251);
                    panel5.BackColor = Color.FromArgb(230, 239, 251);
                    panelTool.BackColor = Color.FromArgb(230, 239, 251);
                    labelSizeMenu.ForeColor = Color.Black;
                    labelMainSection.ForeColor = Color.Black;
                    linkLabelVisitSoftwareHomePage.LinkColor = Color.Navy;
                    labelLicenseStatus.ForeColor = Color.Black;
                    labelSizeMenu.Visible = false;
                }
                else
                    pbcomImage.Visible = false;
            }
            catch (Exception ex)
            {
                // Each catch in this class follows one pattern: it walks down the InnerException
                // chain and logs the text it builds, the stack trace of the innermost exception
                // reached and the current time.
                string strErrorMessageVariable = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    strErrorMessageVariable += ex.Message;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strErrorMessageVariable, ex.StackTrace, DateTime.Now));
            }
        }
        /// <summary>
        /// Sets the three context-menu item images from the theme's context-menu image list.
        /// </summary>
        private void ChangeContextMenuStrip()
        {
            try
            {
                // Only indexes 0 and 1 replace this empty list; for any other index the first
                // Images access throws, the catch logs it and the designer images stay.
                ImageList imageListContextMenustrip = new ImageList();
                if (nIndex == 0)
                    imageListContextMenustrip = KContextMenuStripImagelist;
                else if (nIndex == 1)
                    imageListContextMenustrip = RContextMenustripImagelist;

                // Positions 0, 1 and 2 of the list are add project, add job and remove project, as
                // keyed in the designer.
                addProjectToolStripMenuItem1.Image = imageListContextMenustrip.Images[0];
                addJobToolStripMenuItem1.Image = imageListContextMenustrip.Images[1];
                removeProjectToolStripMenuItem.Image = imageListContextMenustrip.Images[2];
            }
            catch (Exception ex)
            {
                string strErrorMessageVariable = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    strErrorMessageVariable += ex.Message;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strErrorMessageVariable, ex.StackTrace, DateTime.Now));
            }
        }
        /// <summary>
        /// Sets all seven toolbar button images from the theme's toolbar image list.
        /// </summary>
        private void ChangeToolStripImage()
        {
            try
            {
                // As with the context menu, an index other than 0 or 1 leaves this list empty, so
                // the first assignment throws and the designer images remain.
                ImageList imageListToolStrip = new ImageList();
                if (nIndex == 0)
                    imageListToolStrip = KToolStripImageList;
                else if (nIndex == 1)
                    imageListToolStrip = RtoolStripImageList;

                // Toolbar item positions follow the designer order: add project, remove project,
                // add job, generate licence, activate licence, purchase, help; list slots 0 to 6
                // are keyed to match.
                toolStrip.Items[0].Image = imageListToolStrip.Images[0];
                toolStrip.Items[1].Image = imageListToolStrip.Images[1];
                toolStrip.Items[2].Image = imageListToolStrip.Images[2];
                toolStrip.Items[3].Image = imageListToolStrip.Images[3];
                toolStrip.Items[4].Image = imageListToolStrip.Images[4];
                toolStrip.Items[5].Image = imageListToolStrip.Images[5];
                toolStrip.Items[6].Image = imageListToolStrip.Images[6];
            }
            catch (Exception ex)
            {
                string strErrorMessageVariable = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    strErrorMessageVariable += ex.Message;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strErrorMessageVariable, ex.StackTrace, DateTime.Now));
            }
        }
        /// <summary>
        /// Sets the main menu item images from the theme's menu image list.
        /// </summary>
        private void ChangeMenuImagesList()
        {
            try
            {
                // An index other than 0 or 1 leaves this list empty; the first assignment then
                // throws and is logged, and the designer images stay.
                ImageList imageListMenuStrip = new ImageList();
                if (nIndex == 0)
                    imageListMenuStrip = KMenuStripImageList;
                else if (nIndex == 1)
                    imageListMenuStrip = RMenuStripimageList;
                // Slots follow the designer keys: 0 add project, 1 add job, 2 exit, 3 tick, 4
                // report, 5 help, 6 to 8 licence actions, 9 home, 10 about, 11 buy.
                addProjectToolStripMenuItem.Image = imageListMenuStrip.Images[0];
                addJobToolStripMenuItem.Image = imageListMenuStrip.Images[1];
                exitToolStripMenuItem.Image = imageListMenuStrip.Images[2];
                statusBarToolStripMenuItem.Image = imageListMenuStrip.Images[3];
                reportsToolStripMenuItem.Image = imageListMenuStrip.Images[4];
                helpToolStripMenuItem.Image = imageListMenuStrip.Images[5];
                // Log Settings reuses the tick in slot 3, the same mark the status bar item shows,
                // because both items are on/off toggles.
                logSettingsToolStripMenuItem.Image = imageListMenuStrip.Images[3];
                generateLicenseCodeToolStripMenuItem.Image = imageListMenuStrip.Images[6];
                activateLicenseToolStripMenuItem.Image = imageListMenuStrip.Images[7];
                viewLicenseToolStripMenuItem.Image = imageListMenuStrip.Images[8];
                visitSoftwareHomepageToolStripMenuItem.Image = imageListMenuStrip.Images[9];
                aboutToolStripMenuItem.Image = imageListMenuStrip.Images[10];
                purchaseNowToolStripMenuItem.Image = imageListMenuStrip.Images[11];
            }
            catch (Exception ex)
            {
                string strErrorMessageVariable = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    strErrorMessageVariable += ex.Message;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strErrorMessageVariable, ex.StackTrace, DateTime.Now));
            }
        }
        /// <summary>
        /// File menu Add Job; shares CreateJob with the toolbar button, so it targets the most
        /// recent project rather than a selected node.
        /// </summary>
        private void addJobToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                CreateJob();
            }
            catch (Exception ex)
            {
                string strErrorMessageVariable = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    strErrorMessageVariable += ex.Message;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strErrorMessageVariable, ex.StackTrace, DateTime.Now));
            }
        }
        /// <summary>
        /// Opens the help link from the project attribute with the shell's default handler; a
        /// failure to launch is only logged.
        /// </summary>
        private void helpToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                Process.Start(m_projectAttribute.GetHelpLink());
            }
            catch (Exception ex)
            {
                string strErrorMessageVariable = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    strErrorMessageVariable += ex.Message;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strErrorMessageVariable, ex.StackTrace, DateTime.Now));
            }
        }
        /// <summary>
        /// Shows the About dialog modally; GetSoftwareVersion runs again here, so the licence file
        /// is regenerated and read each time the dialog opens.
        /// </summary>
        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                CFormAbout formAbout = new CFormAbout();
                formAbout.SetSoftwareVersion(GetSoftwareVersion());
                formAbout.ShowDialog();
                formAbout.Dispose();
            }
            catch (Exception ex)
            {
                string strErrorMessageVariable = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    strErrorMessageVariable += ex.Message;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strErrorMessageVariable, ex.StackTrace, DateTime.Now));
            }
        }
        /// <summary>
        /// Toolbar Add Job; same path as the File menu item.
        /// </summary>
        private void AddJobTool_Click(object sender, EventArgs e)
        {
            try
            {
                CreateJob();
            }
            catch (Exception ex)
            {
                string strErrorMessageVariable = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    strErrorMessageVariable += ex.Message;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strErrorMessageVariable, ex.StackTrace, DateTime.Now));
            }
        }
        /// <summary>
        /// Toolbar Help; same link and handling as the Help menu item.
        /// </summary>
        private void HelpTool_Click(object sender, EventArgs e)
        {
            try
            {
                Process.Start(m_projectAttribute.GetHelpLink());
            }
            catch (Exception ex)
            {
                string strErrorMessageVariable = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    strErrorMessageVariable += ex.Message;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strErrorMessageVariable, ex.StackTrace, DateTime.Now));
            }
        }
        /// <summary>
        /// Toolbar Activate License; shares ActivateLicense with the Help menu item.
        /// </summary>
        private void ActivateLicenseTool_Click(object sender, EventArgs e)
        {
            try
            {
                // The toolbar is disabled while activation runs so no second toolbar action can
                // start; ActivateLicense catches its own errors, so the line that re-enables it is
                // always reached unless the application restarts first.
                toolStrip.Enabled = false;
                ActivateLicense();
                toolStrip.Enabled = true;
            }
            catch (Exception ex)
            {
                string strErrorMessageVariable = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    strErrorMessageVariable += ex.Message;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strErrorMessageVariable, ex.StackTrace, DateTime.Now));
            }
        }
        /// <summary>
        /// Toolbar Generate License Code; same path as the Help menu item.
        /// </summary>
        private void GenerateLicenseTool_Click(object sender, EventArgs e)
        {
            try
            {
                // Disables the toolbar for the length of the request; GenerateLicense traps its
                // own exceptions, so the toolbar is re-enabled afterwards.
                toolStrip.Enabled = false;
                GenerateLicense();
                toolStrip.Enabled = true;
            }
            catch (Exception ex)
            {
                string strErrorMessageVariable = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    strErrorMessageVariable += ex.Message;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strErrorMessageVariable, ex.StackTrace, DateTime.Now));
            }
        }
        /// <summary>
        /// Picks what the content panel shows for the selected node and moves the bold highlight
        /// onto the selected project node.
        /// </summary>
        private void treeViewSideMenu_AfterSelect(object sender, TreeViewEventArgs e)
        {
            try
            {
                // Recorded for the focus handlers, which change this node's selected image.
                lastSelectedNode = e.Node;
                // Home and Migration Projects both show the home page; only a project node under
                // Migration Projects shows the job list.
                if (e.Node.Name == "NodeHome")
                {
                    // Leaving a project returns its bold font to the regular 8.25 point font the
                    // designer uses.
                    if (m_CurrentSelectedNode != null)
                        m_CurrentSelectedNode.NodeFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
                    m_homePage.SetIsLogSetting(m_logSetting);
                    ShowUserControl(m_homePage);
                }
                else if (e.Node.Name == "NodeMigrationProjects")
                {
                    if (m_CurrentSelectedNode != null)
                        m_CurrentSelectedNode.NodeFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
                    m_homePage.SetIsLogSetting(m_logSetting);
                    ShowUserControl(m_homePage);
                }
                else if (e.Node.Parent.Name == "NodeMigrationProjects")
                {
                    if (m_CurrentSelectedNode != null)
                        m_CurrentSelectedNode.NodeFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
                    // Bold marks the open project, since the regular font is restored on the next
                    // selection.
                    e.Node.NodeFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
                    // Changing Text makes the tree redraw the node at its new bold width; the next
                    // ReloadProjectNode sets Text back to the stored project name, which drops the
                    // space again.
                    e.Node.Text = e.Node.Text.TrimEnd() + " "; //To avoid flickering while loadin programamtically 
                    // Stored so the next selection can return this node to the regular font.
                    m_CurrentSelectedNode = e.Node;
                    // The Tag holds the project GUID set in ReloadProjectNode; the name passed on
                    // has the added space trimmed off.
                    LoadJobsDetails(e.Node.Tag.ToString(), e.Node.Text.TrimEnd());
                    // The shared job list is re-targeted first and then placed in the content
                    // panel.
                    ShowUserControl(m_ProjectJobList);
                }
            }
            catch (Exception ex)
            {
                string strErrorMessageVariable = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    strErrorMessageVariable += ex.Message;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strErrorMessageVariable, ex.StackTrace, DateTime.Now));
            }
        }
        /// <summary>
        /// While the tree is unfocused, a selected project node shows image 0, which the designer
        /// keys as the normal project image.
        /// </summary>
        private void treeViewSideMenu_LostFocus(object sender, EventArgs e)
        {
            try
            {
                // Nothing has been selected yet, so there is no node to restyle.
                if (lastSelectedNode == null)
                    return;
                // Home keeps its own image; Migration Projects keeps image 1 whether the tree is
                // focused or not.
                if (lastSelectedNode.Name == "NodeHome")
                {
                }
                else if (lastSelectedNode.Name == "NodeMigrationProjects")
                    lastSelectedNode.SelectedImageIndex = 1;
                else if (lastSelectedNode.Parent.Name == "NodeMigrationProjects")
                    lastSelectedNode.SelectedImageIndex = 0;
            }
            catch (Exception ex)
            {
                string strErrorMessageVariable = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    strErrorMessageVariable += ex.Message;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strErrorMessageVariable, ex.StackTrace, DateTime.Now));
            }
        }
        /// <summary>
        /// When the tree regains focus, a selected project node switches to image 5, keyed in the
        /// designer as the active project image, which matches the selected image ReloadProjectNode
        /// gives new nodes.
        /// </summary>
        private void treeViewSideMenu_GotFocus(object sender, EventArgs e)
        {
            try
            {
                if (lastSelectedNode == null)
                    return;
                if (lastSelectedNode.Name == "NodeHome")
                {
                }
                else if (lastSelectedNode.Name == "NodeMigrationProjects")
                    lastSelectedNode.SelectedImageIndex = 1;
                else if (lastSelectedNode.Parent.Name == "NodeMigrationProjects")
                    lastSelectedNode.SelectedImageIndex = 5;
            }
            catch (Exception ex)
            {
                string strErrorMessageVariable = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    strErrorMessageVariable += ex.Message;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strErrorMessageVariable, ex.StackTrace, DateTime.Now));
            }
        }
        /// <summary>
        /// Builds the full list of ten module names and has the licensing object write the licence
        /// XML that GetSoftwareVersion then reads.
        /// </summary>
        private void writeInFile()
        {
            List<string> lIModule = new List<string>();
            lIModule.Add(m_projectAttribute.GetPst_OFfice365ModuleName());
            lIModule.Add(m_projectAttribute.GetMsg_Office365ModuleName());
            lIModule.Add(m_projectAttribute.GetImap_Office365ModuleName());
            lIModule.Add(m_projectAttribute.GetImap_ImapModuleName());
            lIModule.Add(m_projectAttribute.GetZoho_GmailModuleName());
            lIModule.Add(m_projectAttribute.GetGmail_ZohoModuleName());
            lIModule.Add(m_projectAttribute.GetGmail_Office365ModuleName());
            lIModule.Add(m_projectAttribute.GetZoho_Office365ModuleName());
            lIModule.Add(m_projectAttribute.GetWebmail_Office365ModuleName());
            lIModule.Add(m_projectAttribute.GetGoddady_Office365ModuleName());
            // The message title and licence index from the project attribute are passed through
            // unchanged.
            m_Licensing.WriteLicenseXML(lIModule, m_projectAttribute.GetMessageTitle(), m_projectAttribute.GetLicenseIndex());
        }
        /// <summary>
        /// Points the shared job list at one project, passing the logging switch and the current
        /// temp folder so later temp-path changes reach the job list.
        /// </summary>
        private void LoadJobsDetails(String strProjectGuid, string strProjectName)
        {
            try
            {
                m_ProjectJobList.SetProjectId(strProjectGuid, strProjectName, m_logSetting, m_strTempPath);
            }
            catch (Exception ex)
            {
                string strErrorMessageVariable = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    strErrorMessageVariable += ex.Message;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strErrorMessageVariable, ex.StackTrace, DateTime.Now));
            }
        }
        /// <summary>
        /// Makes the given control the only child of the content panel, filling it.
        /// </summary>
        private void ShowUserControl(UserControl userControl)
        {
            try
            {
                userControl.Dock = DockStyle.Fill;
                // Removing the old child here does not dispose it, so the home page and job list
                // keep their state and can be shown again.
                m_panelMainContent.Controls.Clear();
                m_panelMainContent.Controls.Add(userControl);
                userControl.Show();
            }
            catch (Exception ex)
            {
                string strErrorMessageVariable = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    strErrorMessageVariable += ex.Message;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strErrorMessageVariable, ex.StackTrace, DateTime.Now));
            }
        }
        /// <summary>
        /// Status-bar link; opens the same home-page link as the Help menu item.
        /// </summary>
        private void linkLabelVisitSoftwareHomePage_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                Process.Start(m_projectAttribute.GetHomePageLink());
            }
            catch (Exception ex)
            {
                string strErrorMessageVariable = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    strErrorMessageVariable += ex.Message;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strErrorMessageVariable, ex.StackTrace, DateTime.Now));
            }
        }
        /// <summary>
        /// Asks for confirmation before the window closes unless a close has already been approved.
        /// </summary>
        private void CMainPage_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                // A close already confirmed here, or one started by ActivateLicense's restart,
                // goes through without asking again.
                if (b_isClosed)
                    return;
                // Answering No sets e.Cancel, so the window stays open.
                DialogResult dialogResultMessageBox = MessageBox.Show("Do you want to exit?", m_projectAttribute.GetMessageTitle(), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (dialogResultMessageBox == DialogResult.No)
                {
                    e.Cancel = true;
                    return;
                }
                // The flag is set before Close so the FormClosing raised by that call returns at
                // once instead of asking again.
                b_isClosed = true;
                Close();
            }
            catch (Exception ex)
            {
                string strErrorMessageVariable = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    strErrorMessageVariable += ex.Message;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strErrorMessageVariable, ex.StackTrace, DateTime.Now));
            }
        }
        /// <summary>
        /// Exit goes through Close, so it gets the same confirmation as the window's close button.
        /// </summary>
        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                Close();
            }
            catch (Exception ex)
            {
                string strErrorMessageVariable = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    strErrorMessageVariable += ex.Message;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strErrorMessageVariable, ex.StackTrace, DateTime.Now));
            }
        }
        /// <summary>
        /// Toggles the bottom status bar panel and shows the tick on the menu item only while the
        /// panel is visible.
        /// </summary>
        private void statusBarToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (panelTool.Visible)
                {
                    panelTool.Hide();
                    statusBarToolStripMenuItem.Image = null;
                }
                else
                {
                    panelTool.Show();
                    // Slot 3 of the tree image list is the tick image, used as the checked mark.
                    statusBarToolStripMenuItem.Image = imageList.Images[3];
                }
            }
            catch (Exception ex)
            {
                string strErrorMessageVariable = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    strErrorMessageVariable += ex.Message;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strErrorMessageVariable, ex.StackTrace, DateTime.Now));
            }
        }
        private void visitSoftwareHomepagesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                Process.Start(m_projectAttribute.GetHomePageLink());
            }
            catch (Exception ex)
            {
                string strErrorMessageVariable = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    strErrorMessageVariable += ex.Message;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strErrorMessageVariable, ex.StackTrace, DateTime.Now));
            }
        }
        /// <summary>
        /// Builds a session report form and hands control to showSessionDetails.
        /// </summary>
        private void reportsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                CFormJobSessionReport formJobSessionReport = new CFormJobSessionReport();
                formJobSessionReport.showSessionDetails();
            }
            catch (Exception ex)
            {
                string strErrorMessageVariable = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    strErrorMessageVariable += ex.Message;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strErrorMessageVariable, ex.StackTrace, DateTime.Now));
            }
        }
        /// <summary>
        /// Toggles the shared logging switch and shows the tick only while logging is on.
        /// </summary>
        private void logSettingsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // The tick tracks the flag, so the menu image and m_logSetting.IsLogSetting stay
                // in step from the true value set in the constructor.
                if (m_logSetting.IsLogSetting)
                {
                    logSettingsToolStripMenuItem.Image = null;
                    m_logSetting.IsLogSetting = false;
                }
                else
                {
                    logSettingsToolStripMenuItem.Image = imageList.Images[3];
                    m_logSetting.IsLogSetting = true;
                }
                // The check mark shows the state where the tick image is a blank placeholder.
                logSettingsToolStripMenuItem.Checked = m_logSetting.IsLogSetting;

            }
            catch (Exception ex)
            {
                string strErrorMessageVariable = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    strErrorMessageVariable += ex.Message;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strErrorMessageVariable, ex.StackTrace, DateTime.Now));
            }
        }
        /// <summary>
        /// Shows licence details through the licensing object under the message title.
        /// </summary>
        private void viewLicenseToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                m_Licensing.ShowLicense(m_projectAttribute.GetMessageTitle());
            }
            catch (Exception ex)
            {
                string strErrorMessageVariable = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    strErrorMessageVariable += ex.Message;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strErrorMessageVariable, ex.StackTrace, DateTime.Now));
            }
        }
        /// <summary>
        /// Help menu Generate License Code; same path and toolbar lock as the toolbar button.
        /// </summary>
        private void generateLicenseCodeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                toolStrip.Enabled = false;
                GenerateLicense();
                toolStrip.Enabled = true;
            }
            catch (Exception ex)
            {
                string strErrorMessageVariable = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    strErrorMessageVariable += ex.Message;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strErrorMessageVariable, ex.StackTrace, DateTime.Now));
            }
        }
        /// <summary>
        /// Help menu Activate License; same path and toolbar lock as the toolbar button.
        /// </summary>
        private void activateLicenseToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                toolStrip.Enabled = false;
                ActivateLicense();
                toolStrip.Enabled = true;
            }
            catch (Exception ex)
            {
                string strErrorMessageVariable = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    strErrorMessageVariable += ex.Message;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strErrorMessageVariable, ex.StackTrace, DateTime.Now));
            }
        }
        /// <summary>
        /// Runs licence activation and then restarts the application so the new licence state is
        /// read from scratch.
        /// </summary>
        private void ActivateLicense()
        {
            try
            {
                string strReqFile = "";

                // strReqFile is filled by reference but not read afterwards. A refused activation
                // has told the user why and leaves the window as it is.
                if (!m_Licensing.ActivateLicense(m_projectAttribute.GetMessageTitle(), m_projectAttribute.GetLicenseIndex(), ref strReqFile))
                    return;

                // Set before the restart so the closing prompt is skipped.
                b_isClosed = true;
                Application.Restart();
            }
            catch (Exception ex)
            {
                string strErrorMessageVariable = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    strErrorMessageVariable += ex.Message;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strErrorMessageVariable, ex.StackTrace, DateTime.Now));
            }
        }
        /// <summary>
        /// Collects the module names the current edition covers and asks the licensing object to
        /// create a licence activation request file.
        /// </summary>
        private void GenerateLicense()
        {
            try
            {
                List<string> lIModule = new List<string>();

                // Two EnumProject values get all ten modules, in a different order from
                // writeInFile; the third value handled below gets only the PST module; any other
                // value sends an empty list.
                if (m_projectAttribute.GetIconIndex() == EnumProject.KernelEmailMigrator || m_projectAttribute.GetIconIndex() == EnumProject.JalratiaMailboxMigration)
                {
                    lIModule.Add(m_projectAttribute.GetPst_OFfice365ModuleName());
                    lIModule.Add(m_projectAttribute.GetMsg_Office365ModuleName());
                    lIModule.Add(m_projectAttribute.GetImap_Office365ModuleName());
                    lIModule.Add(m_projectAttribute.GetGmail_Office365ModuleName());
                    lIModule.Add(m_projectAttribute.GetZoho_Office365ModuleName());
                    lIModule.Add(m_projectAttribute.GetWebmail_Office365ModuleName());
                    lIModule.Add(m_projectAttribute.GetGoddady_Office365ModuleName());
                    lIModule.Add(m_projectAttribute.GetImap_ImapModuleName());
                    lIModule.Add(m_projectAttribute.GetGmail_ZohoModuleName());
                    lIModule.Add(m_projectAttribute.GetZoho_GmailModuleName());
                    
                }
                else if (m_projectAttribute.GetIconIndex() == EnumProject.KernelImportPstToOffice365Pro)
                {
                    lIModule.Add(m_projectAttribute.GetPst_OFfice365ModuleName());
                }

                string strReqFile = "";
                // The request file name comes from the project attribute, and strReqFile comes
                // back by reference with either a file result or error text.
                Boolean b_return = m_Licensing.CreateLicenseActivationRequestFile(lIModule, m_projectAttribute.GetMessageTitle(), m_projectAttribute.GetRequestFileName(), m_projectAttribute.GetLicenseIndex(), ref strReqFile);

                // An error message is shown only when the call returns false and strReqFile holds
                // something other than "Failed"; a "Failed" result ends silently.
                if (b_return == false && strReqFile != "Failed")
                {
                    MessageBox.Show("Error while Generating License Request file\nError:" + strReqFile, m_projectAttribute.GetMessageTitle(), MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk);
                }
            }
            catch (Exception ex)
            {
                string strErrorMessageVariable = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    strErrorMessageVariable += ex.Message;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strErrorMessageVariable, ex.StackTrace, DateTime.Now));
            }
        }
        /// <summary>
        /// Context-menu Add Job; opens the add-job dialog for the right-clicked project instead of
        /// the most recent one.
        /// </summary>
        private void addJobToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            try
            {
                // m_currentNode is the project node set on right-click, and its Tag holds the
                // project GUID.
                String sProjectGuid = m_currentNode.Tag.ToString();
                CFormAddJob formAddJob = new CFormAddJob(sProjectGuid,CModules.PST_To_Office365_Migration, CTempModules.ms_365, m_logSetting.IsLogSetting, m_strTempPath, ReadWriteXml.CPathHandle.GetLicensePath());
                formAddJob.ShowDialog();
                formAddJob.Dispose();
                // Reloading after the dialog closes brings project names and order back in line
                // with storage, whatever the dialog result.
                ReloadProjectNode();
            }
            catch (Exception ex)
            {
                string strErrorMessageVariable = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    strErrorMessageVariable += ex.Message;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strErrorMessageVariable, ex.StackTrace, DateTime.Now));
            }
        }
        /// <summary>
        /// Right-click on the tree records the clicked node and shows the matching context menu at
        /// the cursor.
        /// </summary>
        private void treeViewSideMenu_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            try
            {
                // Left clicks are ignored here; selection is handled by AfterSelect.
                if (e.Button == System.Windows.Forms.MouseButtons.Right)
                {
                    // The Migration Projects root gets the menu that adds a project; a project
                    // node gets the menu with Add Job and Remove Project.
                    if (e.Node.Name == "NodeMigrationProjects")
                    {
                        m_currentNode = e.Node;
                        contextMenuStripBackupProjects.Show(Cursor.Position);
                    }
                    else if (e.Node.Parent.Name == "NodeMigrationProjects")
                    {
                        m_currentNode = e.Node;
                        contextMenuStripProject.Show(Cursor.Position);
                    }
                }
            }
            catch (Exception ex)
            {
                string strErrorMessageVariable = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    strErrorMessageVariable += ex.Message;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strErrorMessageVariable, ex.StackTrace, DateTime.Now));
            }
        }

        /// <summary>
        /// Regenerates the licence XML, reads it back, deletes it and turns the first module's
        /// software version into the status text; returns an empty string if any step throws.
        /// </summary>
        private string GetSoftwareVersion()
        {
            try
            {
                string softwareStatus ="";
                // The file has to be written first because it is deleted right after each read.
                writeInFile();
                ReadWriteLicenseInfo m_ReadWriteLicenseInfo = new ReadWriteLicenseInfo();
                string strGSuitelicociobo = "";

                // strGSuitelicociobo is passed by reference but not used after the call.
                List<ModuleWiseLicenseDetails> li = m_ReadWriteLicenseInfo.ReadLicenseInfoFromXMLFile(ReadWriteXml.CPathHandle.GetLicensePath(), ref strGSuitelicociobo);
                // The file is removed after reading, so each call starts from a fresh write.
                System.IO.File.Delete(ReadWriteXml.CPathHandle.GetLicensePath());
                // Only the first module's entry decides the text; an empty list makes li[0] throw
                // and the method returns an empty string.
                if (li[0].m_iSoftwareVersion == 3)
                {
                    softwareStatus = "Professional Edition.";
                }
                else if (li[0].m_iSoftwareVersion == 1)
                {
                    // Version 1 with 12 days left gives "You are using Trial version of the
                    // software (12 days remaining)".
                    softwareStatus = "You are using Trial version of the software (" + li[0].m_iExpiryDaysRemaining + " days remaining)";
                }
                else
                    softwareStatus = "Demo Version Expired.";
                return softwareStatus;
            }
            catch (Exception ex)
            {
                string strErrorMessageVariable = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    strErrorMessageVariable += ex.Message;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strErrorMessageVariable, ex.StackTrace, DateTime.Now));
                // An empty status leaves the label or About dialog with no edition text when the
                // licence could not be read.
                return "";
            }
        }
        /// <summary>
        /// Lets the user choose the temp folder through a dialog that is kept between uses.
        /// </summary>
        private void tempPathToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // The first time, or whenever the dialog holds an empty path, it is seeded with
                // the current temp folder.
                if (m_AddtempPath.GetTempPath() == "")
                    m_AddtempPath.SetTempPath(m_strTempPath);
                // Only OK changes the folder; the home page is given the new path here, while
                // the job list and add-job dialog read m_strTempPath on each later use.
                if (m_AddtempPath.ShowDialog() == DialogResult.OK)
                {
                    m_strTempPath = m_AddtempPath.GetTempPath();
                    m_homePage.SetTempPath(m_strTempPath);
                }
            }
            catch (Exception ex)
            {
                string strErrorMessageVariable = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    strErrorMessageVariable += ex.Message;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strErrorMessageVariable, ex.StackTrace, DateTime.Now));
            }
        }
     
        private void button1_Click(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// Opens the add-job dialog for the most recently created project and then reloads the
        /// project nodes.
        /// </summary>
        public void CreateJob()
        {
            try
            {
                // The project GUID comes from CReadWriteProjectInfo.GetRecentProject, and the
                // module and temp-module values are fixed; the licence path is the same one
                // GetSoftwareVersion writes and deletes.
                CFormAddJob formAddJob = new CFormAddJob(new CReadWriteProjectInfo().GetRecentProject(),CModules.PST_To_Office365_Migration, CTempModules.ms_365, m_logSetting.IsLogSetting, m_strTempPath, ReadWriteXml.CPathHandle.GetLicensePath());
                formAddJob.ShowDialog();
                formAddJob.Dispose();
                ReloadProjectNode();
            }
            catch (Exception ex)
            {
                string strErrorMessageVariable = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    strErrorMessageVariable += ex.Message;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strErrorMessageVariable, ex.StackTrace, DateTime.Now));
            }
        }
        /// <summary>
        /// Toolbar Add Project; shares CreateProject with both menu entries.
        /// </summary>
        private void AddProjectTool_Click(object sender, EventArgs e)
        {
            try
            {
                CreateProject();
            }
            catch (Exception ex)
            {
                string strErrorMessageVariable = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    strErrorMessageVariable += ex.Message;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strErrorMessageVariable, ex.StackTrace, DateTime.Now));
            }
        }
        /// <summary>
        /// Toolbar Remove Project acts on the tree's current selection rather than on the
        /// right-clicked node.
        /// </summary>
        private void RemoveProjectTool_Click(object sender, EventArgs e)
        {
            try
            {
                TreeNode node = treeViewSideMenu.SelectedNode;
                // No selection or a root node returns quietly, so only nodes with a parent, the
                // project nodes, reach RemoveProject.
                if (node == null || node.Parent == null)
                    return;
                RemoveProject(node);
            }
            catch (Exception ex)
            {
                string strErrorMessageVariable = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    strErrorMessageVariable += ex.Message;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strErrorMessageVariable, ex.StackTrace, DateTime.Now));
            }
        }
        /// <summary>
        /// File menu Add Project.
        /// </summary>
        private void addProjectToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                CreateProject();
            }
            catch (Exception ex)
            {
                string strErrorMessageVariable = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    strErrorMessageVariable += ex.Message;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strErrorMessageVariable, ex.StackTrace, DateTime.Now));
            }
        }
        /// <summary>
        /// Migration Projects context-menu Add Project.
        /// </summary>
        private void addProjectToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            try
            {
                CreateProject();
            }
            catch (Exception ex)
            {
                string strErrorMessageVariable = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    strErrorMessageVariable += ex.Message;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strErrorMessageVariable, ex.StackTrace, DateTime.Now));
            }
        }
        /// <summary>
        /// Context-menu Remove Project, acting on the node recorded at right-click.
        /// </summary>
        private void removeProjectToolStripMenuItem_Click_1(object sender, EventArgs e)  //Deleting project in main TreeNode 
        {
            try
            {
                RemoveProject(m_currentNode);      //m_currentNode is being globalized in treeViewSideMenu_NodeMouseClick function
            }
            catch (Exception ex)
            {
                string strErrorMessageVariable = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    strErrorMessageVariable += ex.Message;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strErrorMessageVariable, ex.StackTrace, DateTime.Now));
            }
        }
        /// <summary>
        /// Shows the shared add-project dialog and reloads the tree only when it returns OK.
        /// </summary>
        private void CreateProject()
        {
            try
            {
                if (m_AddBackupProject.ShowDialog() == DialogResult.OK)
                    ReloadProjectNode();
            }
            catch (Exception ex)
            {
                string strErrorMessageVariable = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    strErrorMessageVariable += ex.Message;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strErrorMessageVariable, ex.StackTrace, DateTime.Now));
            }
        }
        /// <summary>
        /// Syncs the project nodes under Migration Projects with the stored project list, reusing
        /// existing nodes by position, adding missing ones and removing surplus ones.
        /// </summary>
        private void ReloadProjectNode()
        {
            try
            {
                List<CProjectDetail> Projects = new CReadWriteProjectInfo().ReadProjectInfo();
                // When the stored list is null or empty, the tree is left as it was.
                if (Projects != null && Projects.Count > 0)
                {
                    // i counts the non-deleted projects placed so far and is also the position of
                    // the next child node to fill.
                    int i = 0;
                    foreach (CProjectDetail nProjectInfo in Projects)
                    {
                        // Only projects whose DeleteStatus is an empty string are shown; any other
                        // value skips the entry without taking a position.
                        if (nProjectInfo.DeleteStatus == "")
                        {
                            // A new node gets the normal image 0 and active image 5 and the GUID
                            // as its Tag.
                            if (i >= treeViewSideMenu.Nodes[1].Nodes.Count)
                            {
                                TreeNode tmpNode = new TreeNode(nProjectInfo.ProjectName);
                                tmpNode.Tag = nProjectInfo.ProjectGuid;
                                tmpNode.ImageIndex = 0;
                                tmpNode.SelectedImageIndex = 5;
                                treeViewSideMenu.Nodes[1].Nodes.Add(tmpNode);
                            }
                            else
                            {
                                // A reused node keeps its images and takes the project's name and
                                // GUID, which also clears the space AfterSelect adds to its Text.
                                TreeNode tmpNode = treeViewSideMenu.Nodes[1].Nodes[i];
                                tmpNode.Name = nProjectInfo.ProjectName;
                                tmpNode.Text = nProjectInfo.ProjectName;
                                tmpNode.Tag = nProjectInfo.ProjectGuid;
                            }
                            i++;
                        }
                    }

                    // Each Remove shifts the rest down, so removing at index i repeatedly deletes
                    // every leftover node; with 3 nodes and 2 shown projects, index 2 is removed
                    // once and the loop ends.
                    while (i < treeViewSideMenu.Nodes[1].Nodes.Count)
                    {
                        treeViewSideMenu.Nodes[1].Nodes[i].Remove();
                    }
                    // Expanding keeps the project list visible after every reload.
                    treeViewSideMenu.Nodes[1].Expand();
                }
            }
            catch (Exception ex)
            {

                string strErrorMessageVariable = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    strErrorMessageVariable += ex.Message;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strErrorMessageVariable, ex.StackTrace, DateTime.Now));
            }
        }
        /// <summary>
        /// Confirms, refuses if the project still has jobs not marked deleted, then deletes it from
        /// storage, reloads the tree and selects Home.
        /// </summary>
        private void RemoveProject(TreeNode projectNode)
        {
            try
            {
                // No returns before anything is read or changed.
                DialogResult dialogResultProjectRemove = MessageBox.Show("Do you want to remove project?", m_projectAttribute.GetMessageTitle(), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (dialogResultProjectRemove == DialogResult.No)
                    return;

                CReadWriteProjectJobs projectJobRemove = new CReadWriteProjectJobs();
                CReadWriteProjectInfo projectRemove = new CReadWriteProjectInfo();
                // Jobs are looked up by the project GUID stored in the node's Tag.
                List<CJobDetail> Jobs = projectJobRemove.ReadProjectJob(projectNode.Tag.ToString());
                // A null job list skips the check, so the project is removed; an empty list passes
                // CanProjectDelete as well.
                if (Jobs != null && !CanProjectDelete(Jobs))
                {
                    MessageBox.Show("Please remove all jobs first", m_projectAttribute.GetMessageTitle(), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }

                // Only storage is changed here; the tree follows through ReloadProjectNode.
                projectRemove.RemoveProject(projectNode.Tag.ToString());

               ReloadProjectNode();
               // Selecting Home raises AfterSelect, which shows the home page in place of the
               // removed project's job list.
               treeViewSideMenu.SelectedNode = treeViewSideMenu.Nodes[0];
            }
            catch (Exception ex)
            {
                string strErrorMessageVariable = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    strErrorMessageVariable += ex.Message;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strErrorMessageVariable, ex.StackTrace, DateTime.Now));
            }
        }
        /// <summary>
        /// Returns true only when every job's DeleteStatus is exactly "Deleted"; an empty list
        /// returns true.
        /// </summary>
        private bool CanProjectDelete(List<CJobDetail> Jobs)
        {
            try
            {
                foreach (CJobDetail nJob in Jobs)
                {
                    if (nJob.DeleteStatus != "Deleted")
                        return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                string strErrorMessageVariable = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    strErrorMessageVariable += ex.Message;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strErrorMessageVariable, ex.StackTrace, DateTime.Now));
                // Any failure while checking counts as not deletable, so RemoveProject stops.
                return false;
            }
        }

        #region "Not using Code"
        private void AddProjectTool_MouseHover(object sender, EventArgs e)
        {
        }
        private void treeViewSideMenu_BeforeSelect(object sender, TreeViewCancelEventArgs e)
        {
        }
        #endregion

        /// <summary>
        /// Toolbar Purchase; opens the buy link from the project attribute.
        /// </summary>
        private void buyNowtoolstripbtn_Click(object sender, EventArgs e)
        {
            try
            {
                Process.Start(m_projectAttribute.GetBuyLink());
            }
            catch (Exception ex)
            {
                string strErrorMessageVariable = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    strErrorMessageVariable += ex.Message;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strErrorMessageVariable, ex.StackTrace, DateTime.Now));
            }
        }

        /// <summary>
        /// Help menu Purchase; same link as the toolbar button.
        /// </summary>
        private void purchaseNowToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                Process.Start(m_projectAttribute.GetBuyLink());
            }
            catch (Exception ex)
            {
                string strErrorMessageVariable = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    strErrorMessageVariable += ex.Message;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strErrorMessageVariable, ex.StackTrace, DateTime.Now));
            }
        }
        /// <summary>
        /// Turns on TreeView's non-public DoubleBuffered property through reflection so the side
        /// tree redraws with less flicker.
        /// </summary>
        public void treeviewDoublebuff()
        {
            try
            {
                // SetProperty with NonPublic and Instance flags reaches the protected property on
                // this tree instance; a reflection failure is only logged.
                typeof(TreeView).InvokeMember("DoubleBuffered", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.SetProperty, null, treeViewSideMenu, new object[] { true });
            }
            catch (Exception ex)
            {
                string strErrorMessageVariable = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    strErrorMessageVariable += ex.Message;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strErrorMessageVariable, ex.StackTrace, DateTime.Now));
            }
        }
    }
}
