/*
 * Shows a home page of image tiles under Source and Destination headings; each tile opens a modal
 * add-job dialog for a fixed pair of CModules and CTempModules values. Every tile handler goes
 * through AddJob, which builds the dialog from the most recent project, the log flag from the
 * CLogSetting given to SetIsLogSetting and the path given to SetTempPath. The host must call
 * SetIsLogSetting before the first click, and should call SetTempPath too, or null is passed on.
 * After the dialog closes, ReloadProjectNode rereads the project list and brings the second root
 * node of the shared side-menu TreeView in line with it. ChangeUi moves or hides tiles for a given
 * index, and every method logs exceptions through CLogger instead of passing them to the caller.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ReadWriteXml;
using CCommonClass;
using ProjectAttributes;

namespace RensaTec
{
    public partial class CUserControlHomePage : UserControl
    {
        /// <summary>
        /// Supplies the IsLogSetting flag that AddJob forwards to the dialog; it stays null until
        /// SetIsLogSetting runs, and a click before then throws a NullReferenceException inside
        /// AddJob that is logged, with no dialog shown.
        /// </summary>
        CLogSetting m_logSetting;
        string m_strTempPath;
        /// <summary>
        /// ReloadProjectNode edits the children of Nodes[1], so this tree must have at least two
        /// root nodes; otherwise the index throws and the error is only logged.
        /// </summary>
        TreeView m_treeViewSideMenu;
        CProjectAttribute m_projectAttribute;

        /// <summary>
        /// Keeps a reference to the host's TreeView rather than building its own, so
        /// ReloadProjectNode's edits appear directly in the host's side menu.
        /// </summary>
        public CUserControlHomePage(TreeView treeView)
        {
            InitializeComponent();
            m_treeViewSideMenu = treeView;
            m_projectAttribute = CProjectAttribute.GetObject();
        }

        /// <summary>
        /// Index 1 regrids the tiles into three rows: cloud sources at y 38 with x 6, 188, 370,
        /// 552, 734 (182 apart), file sources at y 169 on the same columns, and destinations at y
        /// 382, where pbdesgmail keeps its designer x of 558, so that row runs 3, 188, 373, 558.
        /// Index 2 hides every tile except the PST and OST sources and the pictureBox1 destination.
        /// Any other value leaves the designer layout as it is, and a later call never restores
        /// hidden tiles.
        /// </summary>
        public void ChangeUi(int iToolIndexIndex)
        {
            try
            {
                if (iToolIndexIndex==1)
                {
                    pictureBoxImaplMigration.Location = new System.Drawing.Point(6, 38);
                    Pbsrcgmail.Location = new System.Drawing.Point(188, 38);
                    pbwebmail.Location = new System.Drawing.Point(370, 38);
                    pbsrczoho.Location = new System.Drawing.Point(552, 38);
                    pbGodaddy.Location = new System.Drawing.Point(734, 38);

                    pictureBoxPstMigration.Location = new System.Drawing.Point(6, 169);
                    pictureBoxOstMigration.Location = new System.Drawing.Point(188, 169);
                    pictureBoxMsgMigration.Location = new System.Drawing.Point(370, 169);
                    pictureBoxEmlMigration.Location = new System.Drawing.Point(552, 169);

                    pictureBoxDestEmlMigration.Location = new System.Drawing.Point(3, 382);
                    pbdeszoho.Location = new System.Drawing.Point(188, 382);
                    pictureBox1.Location = new System.Drawing.Point(373, 382);
                }
                if(iToolIndexIndex==2)
                {
                    this.pictureBoxImaplMigration.Visible = false;
                    this.Pbsrcgmail.Visible = false;
                    this.pbwebmail.Visible = false;
                    this.pbsrczoho.Visible = false;
                    this.pbGodaddy.Visible = false;
                    this.pictureBoxMsgMigration.Visible = false;
                    this.pictureBoxEmlMigration.Visible = false;
                    this.pictureBoxDestEmlMigration.Visible = false;
                    this.pbdeszoho.Visible = false;
                    this.pbdesgmail.Visible = false;
                }
            }
            catch (Exception ex)
            {
                // Starts from the top message and, for each inner exception, steps down and
                // appends that exception's message; when the loop ends ex is the innermost
                // exception, so the stack trace written is that one's, followed by the current
                // local time.
                string strErrorMessage = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    strErrorMessage += ex.Message;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strErrorMessage, ex.StackTrace, System.DateTime.Now));
            }
        }

        /// <summary>
        /// Stores the object whose IsLogSetting flag AddJob hands to each dialog; it has to be set
        /// before any tile is clicked.
        /// </summary>
        public void SetIsLogSetting(CLogSetting logSetting)
        {
            try
            {
                m_logSetting = logSetting;
            }
            catch (Exception ex)
            {
                string strErrorMessage = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    strErrorMessage += ex.Message;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strErrorMessage, ex.StackTrace, System.DateTime.Now));
            }
        }

        /// <summary>
        /// Opens the add-job dialog for one tile, then refreshes the side tree. The dialog gets the
        /// project from CReadWriteProjectInfo().GetRecentProject(), so the job is attached to the
        /// most recent project, together with the tile's module pair, the log flag, m_strTempPath
        /// and the license path.
        /// </summary>
        void AddJob(CModules eModules, CTempModules
            tempModules)
        {
            try
            {
                string strLicnsePath = CPathHandle.GetLicensePath();
                CFormAddJob frmAddJob = new CFormAddJob(new CReadWriteProjectInfo().GetRecentProject(),
                    eModules, tempModules, m_logSetting.IsLogSetting, m_strTempPath, strLicnsePath);
                // ShowDialog blocks until the user closes the dialog, so the reload below only
                // runs afterwards, and it runs whatever the dialog result was, picking up anything
                // the dialog saved.
                frmAddJob.ShowDialog();
                frmAddJob.Dispose();

                ReloadProjectNode();
            }
            catch (Exception ex)
            {
                string strErrorMessage = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    strErrorMessage += ex.Message;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strErrorMessage, ex.StackTrace, System.DateTime.Now));
            }
        }

        /// <summary>
        /// Matches the children of the side menu's second root node to the saved project list by
        /// position, reusing existing nodes instead of clearing them. Example: with two child nodes
        /// and projects A (live), B (deleted), C (live), D (live), node 0 is renamed A, node 1
        /// becomes C, D is appended as a new node and nothing is removed.
        /// </summary>
        void ReloadProjectNode()
        {
            try
            {
                List<CProjectDetail> lstProject = new CReadWriteProjectInfo().ReadProjectInfo();

                // A null or empty list leaves the tree exactly as it was, including any project
                // nodes already shown.
                if (lstProject != null && lstProject.Count > 0)
                {
                    int iProjIndex = 0;

                    foreach (var start in lstProject)
                    {
                        // Only projects whose DeleteStatus is an empty string get a node; any
                        // other value, null included, skips the project without advancing
                        // iProjIndex.
                        if (start.DeleteStatus == "")
                        {
                            // Past the end of the existing children a new node is appended;
                            // otherwise the node at the same index is overwritten with this
                            // project's name and its ProjectGuid in Tag.
                            if (iProjIndex >= m_treeViewSideMenu.Nodes[1].Nodes.Count)
                            {
                                TreeNode node = new TreeNode(start.ProjectName);
                                node.Tag = start.ProjectGuid;
                                node.ImageIndex = 0;
                                node.SelectedImageIndex = 5;
                                m_treeViewSideMenu.Nodes[1].Nodes.Add(node);
                            }
                            else
                            {
                                TreeNode node = m_treeViewSideMenu.Nodes[1].Nodes[iProjIndex];
                                node.Name = start.ProjectName;
                                node.Text = start.ProjectName;
                                node.Tag = start.ProjectGuid;
                            }

                            iProjIndex++;
                        }
                    }

                    // Drops nodes left over beyond the live project count; each Remove shifts the
                    // later nodes down to iProjIndex, so the loop keeps removing at that same
                    // index until the count matches.
                    while (iProjIndex < m_treeViewSideMenu.Nodes[1].Nodes.Count)
                    {
                        m_treeViewSideMenu.Nodes[1].Nodes[iProjIndex].Remove();
                    }

                    // Expands the project node so the refreshed list is shown open after every
                    // reload.
                    m_treeViewSideMenu.Nodes[1].Expand();
                }
            }
            catch (Exception ex)
            {
                string strErrorMessage = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    strErrorMessage += ex.Message;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strErrorMessage, ex.StackTrace, System.DateTime.Now));
            }
        }

        /// <summary>
        /// Stores the path that AddJob passes unchanged to each dialog; nothing here checks it.
        /// </summary>
        public void SetTempPath( string strTempPath)
        {
            m_strTempPath = strTempPath;
        }

        /// <summary>
        /// Each tile passes the parent and child module that CFormAddJob.GetCheckModule gives for
        /// its migration type, so the dialog opens with that type chosen: Office365 for PST and
        /// OST, Msg for MSG and EML, Webmail for the sources going to Office 365, Imap for the
        /// Gmail and Zoho destinations.
        /// </summary>
        private void pictureBoxPstMigration_Click(object sender, EventArgs e)
        {
            try
            {
                AddJob(CModules.Office365, CTempModules.PstToOffice365);
            }
            catch (Exception ex)
            {
                string strErrorMessage = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    strErrorMessage += ex.Message;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strErrorMessage, ex.StackTrace, System.DateTime.Now));
            }
        }

        private void pictureBoxOstMigration_Click(object sender, EventArgs e)
        {
            try
            {
                AddJob(CModules.Office365, CTempModules.OstToOffice365);
            }
            catch (Exception ex)
            {
                string strErrorMessage = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    strErrorMessage += ex.Message;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strErrorMessage, ex.StackTrace, System.DateTime.Now));
            }
        }

        private void pictureBoxMsgMigration_Click(object sender, EventArgs e)
        {
            try
            {
                AddJob(CModules.Msg, CTempModules.MsgToOffice365);
            }
            catch (Exception ex)
            {
                string strErrorMessage = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    strErrorMessage += ex.Message;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strErrorMessage, ex.StackTrace, System.DateTime.Now));
            }
        }

        private void pictureBoxEmlMigration_Click(object sender, EventArgs e)
        {
            try
            {
                AddJob(CModules.Msg, CTempModules.EmlToOffice365);
            }
            catch (Exception ex)
            {
                string strErrorMessage = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    strErrorMessage += ex.Message;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strErrorMessage, ex.StackTrace, System.DateTime.Now));
            }
        }

        /// <summary>
        /// The first destination tile sends the same pair as the PST source tile.
        /// </summary>
        private void pictureBox1_Click(object sender, EventArgs e)
        {
            try
            {
                AddJob(CModules.Office365, CTempModules.PstToOffice365);
            }
            catch (Exception ex)
            {
                string strErrorMessage = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    strErrorMessage += ex.Message;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strErrorMessage, ex.StackTrace, System.DateTime.Now));
            }
        }

        /// <summary>
        /// The Office 365 destination of online sources opens IMAP to Office 365; pbdesgmail and
        /// pbdeszoho open Zoho to Gmail and Gmail to Zoho.
        /// </summary>
        private void pictureBoxDestEmlMigration_Click(object sender, EventArgs e)
        {
            try
            {
                AddJob(CModules.Webmail, CTempModules.ImapToOffice365);
            }
            catch (Exception ex)
            {
                string strErrorMessage = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    strErrorMessage += ex.Message;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strErrorMessage, ex.StackTrace, System.DateTime.Now));
            }
        }

        /// <summary>
        /// Online source tiles open their source's migration to Office 365.
        /// </summary>
        private void pictureBoxImaplMigration_Click(object sender, EventArgs e)
        {
            try
            {
                AddJob(CModules.Webmail, CTempModules.ImapToOffice365);
            }
            catch (Exception ex)
            {
                string strErrorMessage = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    strErrorMessage += ex.Message;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strErrorMessage, ex.StackTrace, System.DateTime.Now));
            }
        }

        private void Pbsrcgmail_Click(object sender, EventArgs e)
        {
            try
            {
                AddJob(CModules.Webmail, CTempModules.GmailToOffice365);
            }
            catch (Exception ex)
            {
                string strErrorMessage = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    strErrorMessage += ex.Message;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strErrorMessage, ex.StackTrace, System.DateTime.Now));
            }
        }

        private void pbwebmail_Click(object sender, EventArgs e)
        {
            try
            {
                AddJob(CModules.Webmail, CTempModules.WebmailToOffice365);
            }
            catch (Exception ex)
            {
                string strErrorMessage = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    strErrorMessage += ex.Message;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strErrorMessage, ex.StackTrace, System.DateTime.Now));
            }
        }

        private void pbsrczoho_Click(object sender, EventArgs e)
        {
            try
            {
                AddJob(CModules.Webmail, CTempModules.ZohoToOffice365);
            }
            catch (Exception ex)
            {
                string strErrorMessage = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    strErrorMessage += ex.Message;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strErrorMessage, ex.StackTrace, System.DateTime.Now));
            }
        }

        private void pbGodaddy_Click(object sender, EventArgs e)
        {
            try
            {
                AddJob(CModules.Webmail, CTempModules.GoDaddyWebmailToOffice365);
            }
            catch (Exception ex)
            {
                string strErrorMessage = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    strErrorMessage += ex.Message;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strErrorMessage, ex.StackTrace, System.DateTime.Now));
            }
        }

        private void pbdesgmail_Click(object sender, EventArgs e)
        {
            try
            {
                AddJob(CModules.Imap, CTempModules.ZohoToGmail);
            }
            catch (Exception ex)
            {
                string strErrorMessage = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    strErrorMessage += ex.Message;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strErrorMessage, ex.StackTrace, System.DateTime.Now));
            }
        }

        /// <summary>
        /// As in every handler here, the catch only writes to the log, so a failure leaves the page
        /// and tree as they were and shows the user no message.
        /// </summary>
        private void pbdeszoho_Click(object sender, EventArgs e)
        {
            try
            {
                AddJob(CModules.Imap, CTempModules.GmailToZoho);
            }
            catch (Exception ex)
            {
                string strErrorMessage = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    strErrorMessage += ex.Message;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strErrorMessage, ex.StackTrace, System.DateTime.Now));
            }
        }
    }
}
