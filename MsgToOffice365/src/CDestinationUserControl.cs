/*
 * Lets the user connect to a cloud tenant with app credentials and then choose one destination
 * mailbox. Connecting goes through m_destinationConnectionObject. Its access token is later
 * checked to confirm a connection exists before users are listed or credentials are handed out.
 * The user list in m_DestinationObjectList is filled either by a modal enumeration form or by CSV
 * import, then drawn into the grid by ShowUserList, filtered by the search box and exported back
 * to CSV with the same two headers. GetDestinationSelectedUser and GetCretionals are the public
 * ways to read the result, and credentials are kept encrypted in an XML file under the
 * executable's folder and reloaded when the control loads.
 */
using CLoud_Interfaces;
using CsvHelper;
using MsgToOffice365Implementation;
using ProjectAttributes;
using Shell32;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using CCommonClass;
using System.Globalization;

namespace MsgToOffice365
{
    public partial class CDestinationUserControl : UserControl
    {
        public CDestinationUserControl()
        {
            InitializeComponent();
        }


        /// <summary>
        /// Holds the connection state shared by Connect, the mailbox listing and GetCretionals; a
        /// non-empty access token from it is the only test used for "connected".
        /// </summary>
        private CDestination_ConnectionObject m_destinationConnectionObject = new CDestination_ConnectionObject();
        /// <summary>
        /// Full user list behind the grid; search filters a copy of it into the grid and never
        /// removes entries from it, while import and listing replace its contents.
        /// </summary>
        private List<IDestinationObject> m_DestinationObjectList = new List<IDestinationObject>();
        private int iLastSearchLength;
        /// <summary>
        /// File name only; it is always combined with the executable's folder before reading.
        /// </summary>
        private string m_htmlPath;
        private bool m_bServiceChanged = true;

        /// <summary>
        /// Help browser is built first, then any saved credentials are put into the text boxes;
        /// loading them does not connect.
        /// </summary>
        private void CDestinationUserControl_Load(object sender, EventArgs e)
        {
            SetModule();
            loadCredtionals();
        }

        private void MailBoxPanel_Paint(object sender, PaintEventArgs e)
        {
        }

        /// <summary>
        /// Both mailbox panels share the same location and size, so sending the other panel back is
        /// what brings this one into view.
        /// </summary>
        private void rblistAllMailbox_CheckedChanged(object sender, EventArgs e)
        {
            if(rblistAllMailbox.Checked)
            {
                SingleUserMailBoxPanel.SendToBack();
            }
        }

        private void rbSingleMailbox_CheckedChanged(object sender, EventArgs e)
        {
            if (rbSingleMailbox.Checked)
            {
                MultiUserMailBoxPanel.SendToBack();
            }
        }

        /// <summary>
        /// Recreated on every SetModule call and placed inside panelWebBrowser.
        /// </summary>
        private WebBrowser webBrowserHelpGuide = null;
        /// <summary>
        /// Becomes true once the help page shows a title, so a later empty title can be told apart
        /// from the first load.
        /// </summary>
        private bool m_bStopBrowserRefresh = false;
        /// <summary>
        /// Replaces any earlier help browser with a new one and feeds it the help HTML from the
        /// executable's folder as an in-memory stream; errors are only logged.
        /// </summary>
        public void SetModule()
        {
            try
            {
                m_htmlPath = "Office365HelpGuide.html";
                // Disposing the previous browser keeps repeated calls from leaving several
                // browsers behind.
                if (webBrowserHelpGuide != null && !webBrowserHelpGuide.IsDisposed)
                {
                    webBrowserHelpGuide.Dispose();
                }
                m_bStopBrowserRefresh = false;
                webBrowserHelpGuide = new WebBrowser();
                webBrowserHelpGuide.Dock = DockStyle.Fill;
                // Dock is Fill, so the panel decides the final bounds and these values do not take
                // effect.
                webBrowserHelpGuide.Location = new System.Drawing.Point(42, 261);
                webBrowserHelpGuide.Size = new System.Drawing.Size(716, 130);

                this.panelWebBrowser.Controls.Add(this.webBrowserHelpGuide);
                // File.ReadAllBytes closes the file before the browser reads the copy held in the
                // MemoryStream.
                Stream strmAutoMapping = new MemoryStream(File.ReadAllBytes(Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), m_htmlPath)));
                webBrowserHelpGuide.DocumentStream = strmAutoMapping;

                this.webBrowserHelpGuide.DocumentTitleChanged += new EventHandler(WebBrowserHelpText_DocumentTitleChanged);
            }
            catch (Exception ex)
            {
                CLogger objCLogger = CLogger.GetInstance();
                objCLogger.WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));
            }
        }

        /// <summary>
        /// Reloads the help page when the browser leaves it. Example: the page loads with a title,
        /// so the flag becomes true; if the title later turns empty, the file is fed in again and
        /// the flag is reset to false until the title reappears.
        /// </summary>
        private void WebBrowserHelpText_DocumentTitleChanged(object sender, EventArgs e)
        {
            try
            {
                string strPath = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), m_htmlPath);
                if (string.IsNullOrEmpty(webBrowserHelpGuide.DocumentTitle) && m_bStopBrowserRefresh)
                {
                    m_bStopBrowserRefresh = false;
                    Stream strmAutoMapping = new MemoryStream(File.ReadAllBytes(strPath));
                    webBrowserHelpGuide.DocumentStream = strmAutoMapping;
                }
                else if (!string.IsNullOrEmpty(webBrowserHelpGuide.DocumentTitle))
                {
                    m_bStopBrowserRefresh = true;
                }
            }
            catch (Exception ex)
            {
                CLogger objCLogger = CLogger.GetInstance();
                objCLogger.WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));
            }
        }

        /// <summary>
        /// Checks tenant, client ID and secret in that order and puts the message for the first
        /// empty one into strError. Text is trimmed, so a box holding only spaces counts as empty.
        /// Returns true only when all three have content.
        /// </summary>
        private bool bvalidaateValue(ref string strError)
        {
            bool bsuccess = false;
            try
            {
                string strTenantId = tbTenant.Text.Trim();
                string strClientId = tbClientId.Text.Trim();
                string strClientSecret = tbClientSecret.Text.Trim();
                if (!string.IsNullOrEmpty(strTenantId))
                {
                    if (!string.IsNullOrEmpty(strClientId))
                    {
                        if (!string.IsNullOrEmpty(strClientSecret))
                        {
                            bsuccess = true;
                        }
                        else
                        {
                            strError = "Please enter Client Secret.";
                        }
                    }
                    else
                    {
                        strError = "Please enter Client ID.";
                    }
                }
                else
                {
                    strError = "Please enter Tenant ID.";
                }
            }
            catch (Exception ex)
            {
                CLogger objCLogger = CLogger.GetInstance();
                objCLogger.WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));
            }
            return bsuccess;
        }


        /// <summary>
        /// Validation, then Connect, then the optional save; each failure shows its message and
        /// stops the chain.
        /// </summary>
        private void btnCreateConnection_Click(object sender, EventArgs e)
        {
            try
            {
                string strError = string.Empty;
                if(bvalidaateValue(ref strError))
                {
                    if(GenrateAccessToken(ref strError))
                    {
                        MessageBox.Show("Connection created successfully.", CProjectAttribute.GetObject().GetMessageTitle(), MessageBoxButtons.OK, MessageBoxIcon.Information);
                        // Runs only after a successful connection, so saved credentials have
                        // connected at least once.
                        SaveCredtionals();
                    }
                    else
                    {
                        MessageBox.Show("Failed to create connection." + strError, CProjectAttribute.GetObject().GetMessageTitle(), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
                else
                {
                    MessageBox.Show(strError, CProjectAttribute.GetObject().GetMessageTitle(), MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            catch (Exception ex)
            {
                CLogger objCLogger = CLogger.GetInstance();
                objCLogger.WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));
            }
        }

         /// <summary>
         /// Packs the trimmed text-box values into a credential object and asks the shared
         /// connection object to connect; on failure Connect's own text is left in strError for the
         /// caller's message.
         /// </summary>
         private bool GenrateAccessToken(ref string strError)
        {
            bool bSuccess = true;
            try
            {
                string strTenantId = tbTenant.Text.Trim();
                string strClientId = tbClientId.Text.Trim();
                string strClientSecret = tbClientSecret.Text.Trim();
                CDestination_CredtionalObject objCD_CredtionalObject = new CDestination_CredtionalObject();
                objCD_CredtionalObject.SetClientId(strClientId);
                objCD_CredtionalObject.SetClientSecret(strClientSecret);
                objCD_CredtionalObject.SetTenantId(strTenantId);
                if (m_destinationConnectionObject.Connect(objCD_CredtionalObject, ref strError))
                {
                    bSuccess = true;
                }
                else
                {
                    bSuccess = false;
                }
            }
            catch (Exception ex)
            {
                bSuccess = false;
                CLogger objCLogger = CLogger.GetInstance();
                objCLogger.WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));
            }
            return bSuccess;
        }

        /// <summary>
        /// Opens the modal loading form, which enumerates users over the existing connection, then
        /// shows the returned list if no error came back.
        /// </summary>
        private void btnlistMailbox_Click(object sender, EventArgs e)
        {
            try
            {
                string strError = string.Empty;
                // An empty token is taken to mean no connection was made yet, and the user is sent
                // back to press Connect.
                if (!string.IsNullOrEmpty(m_destinationConnectionObject.GetAccessToken(ref strError)))
                {
                    // GetAccessToken may have written into strError, so it is cleared before the
                    // loading form reports its own error.
                    strError = string.Empty;
                    IDestinationEnumerator objIAccountEnumeratorObject = new CDestinaton_EnumeratorObject();

                    var objIADLoadingForm = new CDestinationLoadingForm(m_destinationConnectionObject, objIAccountEnumeratorObject);
                    objIADLoadingForm.ShowDialog();
                    // ShowDialog blocks until the form closes, so the error and result are read
                    // only after enumeration ends.
                    objIADLoadingForm.ReturnError(ref strError);
                    if (string.IsNullOrEmpty(strError))
                    {
                        // The field is passed by ref, so the form can put a different list in its
                        // place.
                        objIADLoadingForm.ReturnUserMailbox(ref m_DestinationObjectList);
                        ShowUserList();
                    }
                    else
                    {
                        MessageBox.Show("Error Occur while Enumerating Users." + strError, CProjectAttribute.GetObject().GetMessageTitle(), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    objIADLoadingForm.Dispose();
                }
                else
                {
                    MessageBox.Show("Please create connection first." + strError, CProjectAttribute.GetObject().GetMessageTitle(), MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            catch (Exception ex)
            {
                CLogger objCLogger = CLogger.GetInstance();
                objCLogger.WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));
            }
        }

        /// <summary>
        /// Replaces the user list with rows from a chosen CSV file that has UserName and
        /// UserEmailID columns, then redraws the grid.
        /// </summary>
        private void btnImportCsv_Click(object sender, EventArgs e)
        {
            try
            {
                using (OpenFileDialog ofd = new OpenFileDialog())
                {
                    ofd.Filter = "CSV files(*.csv)|*.csv";
                    ofd.Title = "Select your O365 User data file";
                    if (ofd.ShowDialog() == DialogResult.OK)
                    {
                        String strPath = ofd.FileName;
                        string[] expectedHeaders = { "UserName", "UserEmailID" };
                        using (var reader = new StreamReader(strPath))
                        using (var csvReader = new CsvReader(reader, CultureInfo.InvariantCulture))
                        {
                            // CsvHelper needs Read and then ReadHeader before HeaderRecord holds
                            // the header row.
                            csvReader.Read();
                            csvReader.ReadHeader();
                            string[] actualHeaders = csvReader.HeaderRecord;

                            // Header names must match exactly, case included, and extra columns
                            // are allowed. Example: "UserName,UserEmailID,Dept" passes, while
                            // "username,UserEmailID" fails.
                            bool allHeadersExist = expectedHeaders.All(h => actualHeaders.Contains(h));
                            if (!allHeadersExist)
                            {
                                // A file with wrong headers ends the import with no message, and
                                // the current list is left untouched.
                                return;
                            }
                            // Clearing happens only after the headers pass, so a rejected file
                            // keeps the earlier list.
                            m_DestinationObjectList.Clear();
                            var records = csvReader.GetRecords<dynamic>();
                            foreach (var item in records)
                            {
                                try
                                {
                                    string strUserName = string.Empty;
                                    // Dynamic records expose each column as a property named after
                                    // its header, and Convert.ToString turns a null cell into an
                                    // empty string.
                                    strUserName = Convert.ToString(item.UserName);

                                    string strEmailId = string.Empty;
                                    strEmailId = Convert.ToString(item.UserEmailID);
                                    // Rows whose name or address is blank after trimming are
                                    // skipped; trimming is used only for this test.
                                    if (! string.IsNullOrEmpty(strUserName.Trim()) && !string.IsNullOrEmpty(strEmailId.Trim()) )
                                    {
                                        CDestination_Office365Object objDOO = new CDestination_Office365Object();
                                        // The stored values are the raw cell text, not the trimmed
                                        // copies.
                                        objDOO.SetUserName(item.UserName);
                                        objDOO.setUserEmailId(item.UserEmailID);

                                        m_DestinationObjectList.Add(objDOO);
                                    }

                                }
                                catch (Exception ex2)
                                {
                                    // A failing row is logged and skipped, and the loop goes on
                                    // with the next row.
                                    string str = ex2.Message;
                                    while (ex2.InnerException != null)
                                    {
                                        str += ex2.InnerException.Message;
                                        ex2 = ex2.InnerException;
                                    }
                                    CLogger objCLogger = CLogger.GetInstance();
                                    objCLogger.WriteErrorLog(string.Format(" {0} {1}  {2}", str, ex2.StackTrace, DateTime.Now));
                                }
                            }

                            // Grid is cleared and redrawn only from rows that passed, so it is
                            // left empty when none did.
                            showmbUserGroupDg.Rows.Clear();
                            ShowUserList();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors outside a single row, such as an unreadable file, show this message and
                // are logged.
                MessageBox.Show("Failed to Import CSV.", CProjectAttribute.GetObject().GetMessageTitle(), MessageBoxButtons.OK, MessageBoxIcon.Information);
                CLogger objCLogger = CLogger.GetInstance();
                objCLogger.WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));
            }
        }

        /// <summary>
        /// Returns true and sets the ref argument when a target was chosen; otherwise it shows a
        /// message and returns false. In list mode the selected grid row supplies the object, and
        /// in single mode a new object is built with only the typed address.
        /// </summary>
        public bool GetDestinationSelectedUser(ref IDestinationObject m_SelectedDestinationObject)
        {
            bool berror = false;
            try
            {
                if (rblistAllMailbox.Checked)
                {
                    if (m_DestinationObjectList.Count > 0)
                    {
                        // The grid allows one selected row at most, and grid rebuilds clear the
                        // selection, so the user must have clicked a row.
                        var acUserList = showmbUserGroupDg.SelectedRows;
                        if (acUserList.Count > 0)
                        {
                            // Each row's Tag holds the list object that row was drawn from, set in
                            // ShowUserList and in the search handler.
                            m_SelectedDestinationObject = (IDestinationObject)acUserList[0].Tag;
                            return      berror = true;
                        }
                        else
                        {
                            MessageBox.Show("Please select one Mailbox user.", CProjectAttribute.GetObject().GetMessageTitle(), MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                    }
                    else
                    {
                        MessageBox.Show("Please list all Mailbox(es).", CProjectAttribute.GetObject().GetMessageTitle(), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
                else if(rbSingleMailbox.Checked)
                {
                    string strEmailId = tbSingleMailbox.Text.Trim();
                    if (!string.IsNullOrEmpty(strEmailId))
                    {
                        // Only the e-mail address is set; no user name is given for a typed
                        // mailbox.
                        IDestinationObject objDestinationObject = new CDestination_Office365Object();
                        objDestinationObject.setUserEmailId(strEmailId);
                        m_SelectedDestinationObject = objDestinationObject;
                        berror = true;
                    }
                    else
                    {
                        MessageBox.Show("Please provide Mailbox Mail ID.", CProjectAttribute.GetObject().GetMessageTitle(), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
            }
            catch (Exception ex)
            {
                CLogger objCLogger = CLogger.GetInstance();
                objCLogger.WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));
            }
            return berror;
        }

        /// <summary>
        /// Writes the current user list to O365ExportedUser.csv in a chosen folder, using the same
        /// headers the import expects, so the file can be imported again.
        /// </summary>
        private void btnExportUser_Click(object sender, EventArgs e)
        {
            try
            {
                Shell32.Shell shl = new Shell32.Shell();
                // Returns null when the folder dialog is cancelled, which ends the handler.
                Shell32.Folder objfolder = shl.BrowseForFolder((int)this.Handle, "Select local drive or network drive", 81, 0);
                if (objfolder == null) return;
                string path = "";
                // Self gives the chosen folder as an item whose Path is the file-system path.
                Shell32.FolderItem items = (objfolder as Shell32.Folder3).Self;
                path = items.Path;

                if (!string.IsNullOrEmpty(path))
                {
                    List<dynamic> records = new List<dynamic>();
                    if (m_DestinationObjectList.Count > 0)
                    {
                        foreach (var item in m_DestinationObjectList)
                        {
                            // The anonymous property names become the CSV headers.
                            records.Add(new
                            {
                                UserName = item.GetUserName(),
                                UserEmailID = item.GetUserEmailId()
                            });
                        }

                        // An existing file of this name in the folder is overwritten.
                        using (var writer = new StreamWriter(Path.Combine(path, "O365ExportedUser.csv")))
                        using (var csv = new CsvWriter(writer, CultureInfo.InvariantCulture))
                        {
                            csv.WriteRecords(records);
                        }

                        MessageBox.Show("CSV Exported Successfully.", CProjectAttribute.GetObject().GetMessageTitle(), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    else
                    {
                        MessageBox.Show("Please list all Mailbox(es) to export CSV.", CProjectAttribute.GetObject().GetMessageTitle(), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
            }
            catch (Exception ex)
            {
                CLogger objCLogger = CLogger.GetInstance();
                objCLogger.WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));
            }
        }

        /// <summary>
        /// Rebuilds the grid from the full user list, tagging each row with its object. When the
        /// list is empty nothing is done and the grid keeps its rows.
        /// </summary>
        public void ShowUserList()
        {
            try
            {
                if (m_DestinationObjectList.Count > 0)
                {
                    // Clearing first means a rebuild never leaves rows from an earlier list.
                    showmbUserGroupDg.Rows.Clear();
                    foreach (IDestinationObject objVasion in m_DestinationObjectList)
                    {
                        try
                        {
                            int rowid = showmbUserGroupDg.Rows.Add(objVasion.GetUserName(), objVasion.GetUserEmailId());
                            // The Tag link is what lets GetDestinationSelectedUser get the object
                            // back from a selected row.
                            showmbUserGroupDg.Rows[rowid].Tag = objVasion;
                        }
                        catch (Exception ex)
                        {
                            CLogger objCLogger = CLogger.GetInstance();
                            objCLogger.WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));
                        }
                    }
                    // Rows.Add can leave a row selected; clearing makes sure the user's own click
                    // decides the target.
                    ClearSelectection();
                }
            }
            catch (Exception ex)
            {
                CLogger objCLogger = CLogger.GetInstance();
                objCLogger.WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));
            }
        }

        /// <summary>
        /// Returns a new credential object built from the text boxes at call time, or null with a
        /// message when a box is empty or no token exists yet.
        /// </summary>
        public IDestinationCredtionals GetCretionals()
        {
            CDestination_CredtionalObject objCDestination_CredtionalObject = null;
            try
            {
                string strError = string.Empty;
                if (bvalidaateValue(ref strError))
                {
                    if (!string.IsNullOrEmpty(m_destinationConnectionObject.GetAccessToken(ref strError)))
                    {
                        objCDestination_CredtionalObject = new CDestination_CredtionalObject();
                        string strTenantId = tbTenant.Text.Trim();
                        string strClientId = tbClientId.Text.Trim();
                        string strClientSecret = tbClientSecret.Text.Trim();
                        objCDestination_CredtionalObject.SetClientId(strClientId);
                        objCDestination_CredtionalObject.SetClientSecret(strClientSecret);
                        objCDestination_CredtionalObject.SetTenantId(strTenantId);
                    }
                    else
                    {
                        MessageBox.Show("Please create connection first." + strError, CProjectAttribute.GetObject().GetMessageTitle(), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
                else
                {
                    MessageBox.Show(strError, CProjectAttribute.GetObject().GetMessageTitle(), MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            catch (Exception ex)
            {
                CLogger objCLogger = CLogger.GetInstance();
                objCLogger.WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));
            }
            return objCDestination_CredtionalObject;
        }

        /// <summary>
        /// Last filter text typed into the search box.
        /// </summary>
        private string strLastSearch = "";
        /// <summary>
        /// Gray text marks the placeholder, so entering the box clears it and switches to normal
        /// text; the Click handler does the same.
        /// </summary>
        private void Searchboxtb_Enter(object sender, EventArgs e)
        {
            if (Searchboxtb.ForeColor == Color.Gray)
            {
                Searchboxtb.Text = "";
                Searchboxtb.ForeColor = Color.Black;
            }
        }

        /// <summary>
        /// An empty box gets the placeholder and gray color back.
        /// </summary>
        private void Searchboxtb_Leave(object sender, EventArgs e)
        {
            if (String.IsNullOrEmpty(Searchboxtb.Text))
            {
                Searchboxtb.ForeColor = Color.Gray;
                Searchboxtb.Text = "Search by Username or User Principal Name";
            }
        }

        /// <summary>
        /// Filters the full user list into the grid, ignoring case, on every change. Typing "jo"
        /// shows every user whose name or address contains "jo".
        /// </summary>
        private void Searchboxtb_TextChanged(object sender, EventArgs e)
        {
            try
            {
                showmbUserGroupDg.SuspendLayout();
                // Setting the placeholder text also raises this event, and this test keeps it from
                // being used as a filter.
                if (Searchboxtb.Text != "Search by Username or User Principal Name")
                {
                    iLastSearchLength = Searchboxtb.Text.Length;
                    strLastSearch = Searchboxtb.Text;
                    // An empty string is contained in every value, so clearing the box, as the
                    // Enter handler does, shows all users again.
                    var acGroupUsers = m_DestinationObjectList.Where(x => x.GetUserEmailId().ToLower().Contains(strLastSearch.ToLower()) || x.GetUserName().ToLower().Contains(strLastSearch.ToLower())).ToList();
                    if (acGroupUsers.Count > 0)
                    {
                        showmbUserGroupDg.Rows.Clear();
                        foreach (var acMails in acGroupUsers)
                        {
                            int rowid = showmbUserGroupDg.Rows.Add(acMails.GetUserName(), acMails.GetUserEmailId());
                            showmbUserGroupDg.Rows[rowid].Tag = acMails;
                        }
                        ClearSelectection();
                    }
                    else
                    {
                        // With no match the grid is left empty, while the full list is still kept
                        // for the next search.
                        showmbUserGroupDg.Rows.Clear();
                    }
                }
                showmbUserGroupDg.ResumeLayout();
            }
            catch (Exception ex)
            {
                CLogger objCLogger = CLogger.GetInstance();
                objCLogger.WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));
            }
        }

        private void Searchboxtb_Click(object sender, EventArgs e)
        {
            if (Searchboxtb.ForeColor == Color.Gray)
            {
                Searchboxtb.Text = "";
                Searchboxtb.ForeColor = Color.Black;
            }
        }


        /// <summary>
        /// Keeps the three values encrypted in Setting/MsgToOffice365/Setting.xml under the
        /// executable's folder. It asks first and writes only when the user agrees and the values
        /// differ from those stored, or when no file exists yet. A missing element or unreadable
        /// file is only logged and nothing is saved.
        /// </summary>
        public void SaveCredtionals()
        {
            try
            {
                ReadWriteLicenseInfo objReadWriteLicenseInfo = new ReadWriteLicenseInfo();
                string m_LicensePath = Path.GetDirectoryName(Application.ExecutablePath);
                m_LicensePath = Path.Combine(m_LicensePath, "Setting", "MsgToOffice365");
                if (!Directory.Exists(m_LicensePath))
                {
                    Directory.CreateDirectory(m_LicensePath);
                }
                // Same path as loadCredtionals builds; the two must stay in step.
                m_LicensePath = Path.Combine(m_LicensePath, "Setting.xml");
                
                // Raw, untrimmed text is stored. The element "Tix" carries the tenant text and
                // "Cix" the client ID, and loadCredtionals reads them back the same way.
                string CIX = tbTenant.Text;
                string TIX = tbClientId.Text;
                string CSX = tbClientSecret.Text;

                if (File.Exists(m_LicensePath))
                {
                    var doc1 = XDocument.Load(m_LicensePath);
                    var restor_cix = objReadWriteLicenseInfo.Decrypt(doc1.Root.Element("Tix").Value, true);
                    var restor_tix = objReadWriteLicenseInfo.Decrypt(doc1.Root.Element("Cix").Value, true);
                    var restor_csx = objReadWriteLicenseInfo.Decrypt(doc1.Root.Element("Csx").Value, true);
                    // When all three match, the method ends with no prompt and no write.
                    if (CIX == restor_cix &&
                        TIX == restor_tix &&
                        CSX == restor_csx)
                    {
                    }
                    else
                    {
                        var result = MessageBox.Show("Do you want to save connection \r\n detail for future migration?", CProjectAttribute.GetObject().GetMessageTitle(), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                        if (result == System.Windows.Forms.DialogResult.No)
                        {
                            return;
                        }

                        // The old file is removed before the new root element is saved to the same
                        // path.
                        if (File.Exists(m_LicensePath))
                        {
                            File.Delete(m_LicensePath);
                        }
                        XElement root = new XElement("DestinationCredential",
                          new XElement("Tix", objReadWriteLicenseInfo.Encrypt(CIX, true)
                          ),
                          new XElement("Cix", objReadWriteLicenseInfo.Encrypt(TIX, true)
                          ),
                          new XElement("Csx", objReadWriteLicenseInfo.Encrypt(CSX, true)
                          ));
                        root.Save(m_LicensePath);
                    }
                }
                else
                {
                    var result = MessageBox.Show("Do you want to save connection \r\n detail for future migration?", CProjectAttribute.GetObject().GetMessageTitle(), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    if (result == System.Windows.Forms.DialogResult.No)
                    {
                        return;
                    }

                    if (File.Exists(m_LicensePath))
                    {
                        File.Delete(m_LicensePath);
                    }
                    XElement root = new XElement("DestinationCredential",
                      new XElement("Tix", objReadWriteLicenseInfo.Encrypt(CIX, true)
                      ),
                      new XElement("Cix", objReadWriteLicenseInfo.Encrypt(TIX, true)
                      ),
                      new XElement("Csx", objReadWriteLicenseInfo.Encrypt(CSX, true)
                      ));
                    root.Save(m_LicensePath);
                }
            }
            catch (Exception ex)
            {
                CLogger objCLogger = CLogger.GetInstance();
                objCLogger.WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));
            }
        }

        /// <summary>
        /// Puts decrypted saved values into the three boxes when the settings file exists; errors,
        /// such as a missing element, are only logged.
        /// </summary>
        private void loadCredtionals()
        {
            try
            {
                ReadWriteLicenseInfo objReadWriteLicenseInfo = new ReadWriteLicenseInfo();
                string m_LicensePath = Path.GetDirectoryName(Application.ExecutablePath);
                m_LicensePath = Path.Combine(m_LicensePath, "Setting", "MsgToOffice365");
                if (!Directory.Exists(m_LicensePath))
                {
                    Directory.CreateDirectory(m_LicensePath);
                }
                m_LicensePath = Path.Combine(m_LicensePath, "Setting.xml");
                if (File.Exists(m_LicensePath))
                {
                    var doc = XDocument.Load(m_LicensePath);

                    tbTenant.Text = objReadWriteLicenseInfo.Decrypt(doc.Root.Element("Tix").Value, true);
                    tbClientId.Text = objReadWriteLicenseInfo.Decrypt(doc.Root.Element("Cix").Value, true);
                    tbClientSecret.Text = objReadWriteLicenseInfo.Decrypt(doc.Root.Element("Csx").Value, true);
                }
            }
            catch (Exception ex)
            {
                CLogger objCLogger = CLogger.GetInstance();
                objCLogger.WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));
            }
        }

        private void showmbUserGroupDg_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            try
            {
                if (showmbUserGroupDg.CurrentCell.ColumnIndex == 0)
                {
                }
            }
            catch (Exception ex)
            {
                CLogger objCLogger = CLogger.GetInstance();
                objCLogger.WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));
            }
        }

        /// <summary>
        /// Called after each grid rebuild so that no row counts as chosen until the user picks one.
        /// </summary>
        internal void ClearSelectection()
        {
            showmbUserGroupDg.ClearSelection();
        }

        /// <summary>
        /// Writes SampleO365User.csv with two example rows under the headers the import expects, so
        /// the user can fill it in and import it.
        /// </summary>
        private void exportSampleCsvbtn_Click(object sender, EventArgs e)
        {
            Shell32.Shell shl = new Shell32.Shell();
            Shell32.Folder objfolder = shl.BrowseForFolder((int)this.Handle, "Select local drive or network drive", 81, 0);
            if (objfolder == null) return;
            string path = "";
            Shell32.FolderItem items = (objfolder as Shell32.Folder3).Self;
            path = items.Path;

            if (!string.IsNullOrEmpty(path))
            {
                List<dynamic> records = new List<dynamic>();
                records.Add(
                new
                {
                    UserName = "John",
                    UserEmailID = "john.doe@onmicrosoft.com",
                });
                records.Add(
                new
                {
                    UserName = "Smith",
                    UserEmailID = "Smith.Alice@onmicrosoft.com",
                });
                // An existing sample file in the chosen folder is overwritten.
                using (var writer = new StreamWriter(Path.Combine(path, "SampleO365User.csv")))
                using (var csv = new CsvWriter(writer, CultureInfo.InvariantCulture))
                {
                    csv.WriteRecords(records);
                }

                MessageBox.Show("Sample CSV downloaded Successfully.", CProjectAttribute.GetObject().GetMessageTitle(), MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

    }
}
