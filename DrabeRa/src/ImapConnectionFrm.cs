/*
 * Lets the user pick a saved IMAP connector or type a new one, test it against the server as a
 * migration source or destination, and keep it in a local XML file whose values are all encrypted.
 * The constructor chooses the implementation objects and the settings file path from the module
 * and the direction flag. Load builds the help browser and fills the connector combo from
 * LoadSavedCred. btnAdd_Click validates the fields, copies them into the credential object, runs
 * the connection test in a modal CImapLoadingBar, then calls SaveCredtionals; on success it stores
 * the configured object in a one-item list that the caller reads back through GetSourceObject or
 * GetDestinationObject once the dialog returns OK. The file has root CL holding ICVL, whose ICV
 * children carry ICN, IUE, IUP, IUPT and IUSN elements, each encrypted and decrypted through
 * ReadWriteLicenseInfo with the same flag.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CLoud_Interfaces;
using ProjectAttributes;
using CCommonClass;
using System.Xml.Linq;

namespace DrabeRa
{
    public partial class ImapConnectionFrm : Form
    {
        /// <summary>
        /// Singleton that supplies the message box title and the index of the window icon in
        /// imageListCompanyIcon.
        /// </summary>
        CProjectAttribute m_projectAttribute;

        #region Source Objects
        /// <summary>
        /// Source-side objects, created only when the dialog serves a source; in the destination
        /// case they stay null.
        /// </summary>
        ISourceCredtional m_SourceCredtional;
        ISourceConnection m_SourceConnection;
        ISourceObject m_SourceObject;
        #endregion

        #region Destination Objects
        /// <summary>
        /// Destination-side objects, created only for IMAP_TO_IMAP with IsImapToImap true;
        /// otherwise null, yet still passed to CImapLoadingBar in the source branch.
        /// </summary>
        IDestinationCredtionals m_DestinationCredtionals;
        IDestinationConnection m_DestinationConnection;
        IDestinationObject m_DestinationObject;
        #endregion

        #region Other Object / Vaiables
        /// <summary>
        /// Chooses the destination branch in btnAdd_Click when true and the source branch when
        /// false.
        /// </summary>
        bool m_IsImapToImap;
        /// <summary>
        /// Filled by one successful Add; the public getters read index 0, so they may only be
        /// called after the dialog closed with OK on the matching side.
        /// </summary>
        List<ISourceObject> m_SourceObjectList = new List<ISourceObject>();
        List<IDestinationObject> m_DestinationObjectList = new List<IDestinationObject>();
        #endregion


        #region Variables...

        /// <summary>
        /// Help viewer created in SetModule and disposed and rebuilt on every call.
        /// </summary>
        System.Windows.Forms.WebBrowser webBrowserHelpGuide = null;
        /// <summary>
        /// File name of the help page, resolved against the executable's folder.
        /// </summary>
        string m_htmlPath = string.Empty;
        /// <summary>
        /// Armed once a document with a title has loaded, so the title handler reloads the page at
        /// most once after the title goes empty.
        /// </summary>
        bool m_bStopBrowserRefresh = false;

        /// <summary>
        /// Full path of the XML settings file for the current module and side; stays empty unless
        /// the constructor matches one of the two modules.
        /// </summary>
        string m_CredtionalPath = string.Empty;
        /// <summary>
        /// Decrypted saved connectors that feed the combo; loaded at Load and reloaded after a
        /// remove, and searched by name when the selection changes.
        /// </summary>
        List<CCredHelper> m_CredHelpersList = new List<CCredHelper>();

        #endregion

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern bool DestroyIcon(IntPtr hIcon);

        /// <summary>
        /// Picks concrete source or destination implementations by module and direction, and makes
        /// sure the settings folder exists before any read or write of the settings file.
        /// </summary>
        public ImapConnectionFrm(CCommonClass.CModules modules, bool IsImapToImap)
        {
            InitializeComponent();
            m_projectAttribute = CProjectAttribute.GetObject();

            var strMessageTitle = m_projectAttribute.GetMessageTitle();

            // Scales the image at the project's icon index to 48x48 and turns it into the window
            // icon through an icon handle.
            using (var imgNew = new Bitmap(imageListCompanyIcon.Images[(int)m_projectAttribute.GetIconIndex()], new Size(48, 48)))
            {
                IntPtr Hicon = imgNew.GetHicon();
                using (var iconTemp = System.Drawing.Icon.FromHandle(Hicon))
                {
                    this.Icon = (System.Drawing.Icon)iconTemp.Clone();
                }
                // The handle is a user32 icon only on Windows.
                if (Environment.OSVersion.Platform == PlatformID.Win32NT)
                    DestroyIcon(Hicon);
            }

            this.Text = strMessageTitle + "( IMAP Login )";
            string sPath = Path.GetDirectoryName(Application.ExecutablePath);

            if (modules == CCommonClass.CModules.IMAP_TO_IMAP)
            {
                if (IsImapToImap)
                {
                    // The destination uses the ImapToImap connection and credentials together with
                    // CImapToO365DestinationObject.
                    m_DestinationConnection = new ImapToImapImplementation.CImapToImapDestinationConnection();
                    m_DestinationCredtionals = new ImapToImapImplementation.CImapToImapDestinationCredtionals();
                    m_DestinationObject = new ImapToOffice365Implementation.CImapToO365DestinationObject();
                    DialogHeadingLabel.Text = "Connect Destination:";
                    // Settings live under Setting\ImapToImap next to the executable; creating the
                    // folder here lets the later save write the file without further checks.
                    sPath = Path.Combine(sPath, "Setting", "ImapToImap");
                    if (!Directory.Exists(sPath))
                        Directory.CreateDirectory(sPath);
                    // Destination connectors go to IDSettings.xml and source connectors to
                    // ISSettings.xml, so each side keeps its own list in the same folder.
                    m_CredtionalPath = sPath + @"\IDSettings.xml";
                }
                else
                {
                    m_SourceConnection = new ImapToImapImplementation.CImapToImapSourceConnection();
                    m_SourceCredtional = new ImapToImapImplementation.CImapToImapSourceCredtional();
                    m_SourceObject = new ImapToImapImplementation.CImaptoImapSourceObject();

                    sPath = Path.Combine(sPath, "Setting", "ImapToImap");
                    if (!Directory.Exists(sPath))
                        Directory.CreateDirectory(sPath);
                    m_CredtionalPath = sPath + @"\ISSettings.xml";
                }
            }
            else if (modules == CCommonClass.CModules.IMAP_TO_OFFICE365)
            {
                // This module only creates source objects; IsImapToImap is not consulted here, so
                // if it is true the destination fields stay null.
                m_SourceConnection = new ImapToOffice365Implementation.CImapToO365SourceConnection();
                m_SourceCredtional = new ImapToOffice365Implementation.CImapToO365SourceCredtional();
                m_SourceObject = new ImapToOffice365Implementation.CImaptoO365SourceObject();
                sPath = Path.Combine(sPath, "Setting", "ImapToO365");
                if (!Directory.Exists(sPath))
                    Directory.CreateDirectory(sPath);
                m_CredtionalPath = sPath + @"\ISSettings.xml";
            }
            // Stored after the branch so btnAdd_Click knows which side to fill and test.
            m_IsImapToImap = IsImapToImap;

        }

        /// <summary>
        /// The help browser is built first, then the saved connectors are loaded into the cache
        /// that the combo and selection handler use.
        /// </summary>
        private void ImapConnectionFrm_Load(object sender, EventArgs e)
        {
            SetModule();
            m_CredHelpersList = LoadSavedCred();
            // With no saved connectors the combo is left empty and the fields keep their designer
            // defaults.
            if (m_CredHelpersList.Count > 0)
            {
                showCredList();
            }

        }

        /// <summary>
        /// Puts the "-Select-" placeholder at index 0 followed by the names in file order;
        /// selecting index 0 raises SelectedIndexChanged, which clears and unlocks the fields.
        /// </summary>
        private void showCredList()
        {
            try
            {
                credcb.Items.Clear();
                credcb.Items.Add("-Select-");
                foreach (var crd in m_CredHelpersList)
                {
                    credcb.Items.Add(crd.ConnectorName);

                }
                credcb.SelectedIndex = 0;
            }
            catch (Exception ex)
            {
                var log = CLogger.GetInstance();
                log.WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));
            }
        }

        /// <summary>
        /// Runs validation, the live connection test, the save and the handoff of the configured
        /// object, in that order; each later step runs only if the one before succeeded.
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            try
            {
                // Stops at the first empty field, which CheckValueNotEmpty has already reported to
                // the user.
                if (CheckValueNotEmpty())
                {
                    if (m_IsImapToImap)
                    {
                        var sErrorMessage = string.Empty;
                        // Trimmed values go to the credential object so the test uses the same
                        // text that SaveCredValue encrypts.
                        m_DestinationCredtionals.SetHostName(tbServerName.Text.Trim());
                        m_DestinationCredtionals.SetUserEmail(tbUserEmail.Text.Trim());
                        m_DestinationCredtionals.SetPassword(tbPassword.Text.Trim());
                        m_DestinationCredtionals.SetPort(tbPortNumber.Text.Trim());


                        string strConnTest = "DestinationConnection";
                        // Only the destination trio is passed and the source arguments are null;
                        // strConnTest tells the loading bar which side to test.
                        CImapLoadingBar oForm = new CImapLoadingBar(null,
                            null, null,
                             m_DestinationConnection, m_DestinationCredtionals, m_DestinationObject,
                             null, null, m_projectAttribute, strConnTest);
                        // ShowDialog blocks until the test form closes; GetError then yields an
                        // empty string on success or the failure text.
                        oForm.ShowDialog();
                        oForm.GetError(ref sErrorMessage);
                        oForm.Dispose();


                        // The server's refusal follows a generic line, and the dialog stays open
                        // for correction.
                        if (!string.IsNullOrEmpty(sErrorMessage))
                        {
                            string sValidCredentialMessage = "Please provide valid credentials.\r\n" + sErrorMessage;
                            MessageBox.Show(sValidCredentialMessage, m_projectAttribute.GetMessageTitle(),
                               MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        }
                        else
                        {
                            // SaveCredtionals returns false only when the user declines to replace
                            // a same-named connector; the dialog then stays open so another name
                            // can be given.
                            if (SaveCredtionals())
                            {
                                setDestinationObject();
                                // Setting DialogResult on a modal form closes it and hands OK to
                                // the caller, which then reads the object list.
                                DialogResult = DialogResult.OK;
                            }
                        }

                    }
                    else
                    {
                        var sErrorMessage = string.Empty;
                        m_SourceCredtional.SetHostName(tbServerName.Text.Trim());
                        m_SourceCredtional.SetUserEmail(tbUserEmail.Text.Trim());
                        m_SourceCredtional.SetPassword(tbPassword.Text.Trim());
                        m_SourceCredtional.SetPort(tbPortNumber.Text.Trim());

                        string strConnTest = "SourceConnection";
                        // The source branch passes both trios; the destination objects are null
                        // here unless the constructor created them.
                        CImapLoadingBar oForm = new CImapLoadingBar(m_SourceCredtional,
                            m_SourceConnection, m_SourceObject,
                             m_DestinationConnection, m_DestinationCredtionals, m_DestinationObject,
                             null, null, m_projectAttribute, strConnTest);
                        oForm.ShowDialog();
                        oForm.GetError(ref sErrorMessage);
                        oForm.Dispose();


                        if (!string.IsNullOrEmpty(sErrorMessage))
                        {
                            string sValidCredentialMessage = "Please provide valid credentials.\r\n" + sErrorMessage;
                            MessageBox.Show(sValidCredentialMessage, m_projectAttribute.GetMessageTitle(),
                               MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        }
                        else
                        {
                            if (SaveCredtionals())
                            {
                                setSourceObjectValue();
                                DialogResult = DialogResult.OK;
                            }
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                var log = CLogger.GetInstance();
                log.WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));
            }
        }

        /// <summary>
        /// Lowercases the host and tests a fixed set of substrings in order, the first match
        /// choosing the label; a host matching none, such as "mail.example.org", returns "Imap". A
        /// null host throws inside the try, is logged, and also yields "Imap".
        /// </summary>
        private string checkLoginModuleType(string  strHostName)
        {
            string supportType = "Imap";
            try
            {
                if (strHostName.ToLower().Contains("gmail"))
                {
                    supportType = "Gmail";
                }
                else if (strHostName.ToLower().Contains("zoho"))
                {
                    supportType = "Zoho";
                }
                else if (strHostName.ToLower().Contains("yahoo"))
                {
                    supportType = "Yahoo";
                }
                else if (strHostName.ToLower().Contains("outlook") || strHostName.ToLower().Contains("office365") || strHostName.ToLower().Contains("hotmail"))
                {
                    supportType = "Office365";
                }
            }
            catch (Exception ex)
            {
                var log = CLogger.GetInstance();
                log.WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));
            }
            return supportType;
        }

        /// <summary>
        /// Binds the tested credentials and the typed email to the destination object and records
        /// it for GetDestinationObject.
        /// </summary>
        private void setDestinationObject()
        {
            try
            {
              
                m_DestinationObject.setUserEmailId(tbUserEmail.Text.Trim());
                m_DestinationObject.SetDestinationCredtional(m_DestinationCredtionals);
                m_DestinationObjectList.Add(m_DestinationObject);
            }
            catch (Exception ex)
            {
                var log = CLogger.GetInstance();
                log.WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));
            }
        }

        /// <summary>
        /// The name is read back from the credential, so it is the trimmed email that was tested.
        /// </summary>
        private void setSourceObjectValue()
        {
            try
            {               
                m_SourceObject.SetName(m_SourceCredtional.GetUserEmail());
                m_SourceObject.SetSourceCredtional(m_SourceCredtional);
                m_SourceObjectList.Add(m_SourceObject);
            }
            catch (Exception ex)
            {
                var log = CLogger.GetInstance();
                log.WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));
            }
        }

        /// <summary>
        /// Checks the fields in on-screen order and reports only the first blank one; trimming
        /// makes whitespace-only input count as blank.
        /// </summary>
        private bool CheckValueNotEmpty()
        {
            bool flag = true;
            try
            {
                if (string.IsNullOrEmpty(tbConnectorName.Text.Trim()))
                {
                    flag = false;
                    string sConnecterValidMessage = "Please enter Connector Name.";
                    MessageBox.Show(sConnecterValidMessage, m_projectAttribute.GetMessageTitle(),
                     MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return flag;
                }
                if (string.IsNullOrEmpty(tbServerName.Text.Trim()))
                {
                    flag = false;
                    string sServerValidMessage = "Please enter Server Name.";
                    MessageBox.Show(sServerValidMessage, m_projectAttribute.GetMessageTitle(),
                     MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return flag;
                }
                if (string.IsNullOrEmpty(tbUserEmail.Text.Trim()))
                {
                    flag = false;
                    string sUserIdValidMessage = "Please enter User Email ID.";
                    MessageBox.Show(sUserIdValidMessage, m_projectAttribute.GetMessageTitle(),
                     MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return flag;
                }
                if (string.IsNullOrEmpty(tbPassword.Text.Trim()))
                {
                    flag = false;
                    string sPasswordValidMessage = "Please enter Password.";
                    MessageBox.Show(sPasswordValidMessage, m_projectAttribute.GetMessageTitle(),
                     MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return flag;
                }
                if (string.IsNullOrEmpty(tbPortNumber.Text.Trim()))
                {
                    flag = false;
                    string sPortValidMessage = "Please enter Port.";
                    MessageBox.Show(sPortValidMessage, m_projectAttribute.GetMessageTitle(),
                     MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return flag;
                }
            }
            catch (Exception ex)
            {
                var log = CLogger.GetInstance();
                log.WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));
            }
            return flag;
        }

        /// <summary>
        /// Appends the single object recorded by a successful source Add; with none recorded the
        /// list index throws.
        /// </summary>
        public void GetSourceObject(List<ISourceObject> sourceObject)
        {
            sourceObject.Add(m_SourceObjectList[0]);
        }

        /// <summary>
        /// Same rule as GetSourceObject, for the destination list.
        /// </summary>
        public void GetDestinationObject(List<IDestinationObject> DestinationObject)
        {
            DestinationObject.Add(m_DestinationObjectList[0]);
        }

        /// <summary>
        /// This handler belongs to the button captioned Cancel and closes the dialog with a Cancel
        /// result.
        /// </summary>
        private void btnCreateConnection_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        private void ImapConnectionFrm_FormClosing(object sender, FormClosingEventArgs e)
        {
           
        }

        /// <summary>
        /// When the title turns empty after a titled document has loaded, reloads the help file
        /// from disk once and disarms; a non-empty title re-arms. An empty title before any titled
        /// load changes nothing.
        /// </summary>
        void WebBrowserHelpText_DocumentTitleChanged(object sender, EventArgs e)
        {

            try
            {
                // Resolves the help file against the executable's folder on each event, as
                // SetModule does.
                string sDirName = System.IO.Path.GetDirectoryName(Application.ExecutablePath);
                string htmllHelpFilePath = System.IO.Path.Combine(sDirName, m_htmlPath);
                if (string.IsNullOrEmpty(webBrowserHelpGuide.DocumentTitle) && m_bStopBrowserRefresh)
                {
                    m_bStopBrowserRefresh = false;
                    System.IO.Stream WebStream = new System.IO.MemoryStream(System.IO.File.ReadAllBytes(htmllHelpFilePath));
                    webBrowserHelpGuide.DocumentStream = WebStream;
                }
                else if (!string.IsNullOrEmpty(webBrowserHelpGuide.DocumentTitle))
                {
                    m_bStopBrowserRefresh = true;
                }

            }
            catch (Exception ex)
            {
                var log = CLogger.GetInstance();
                log.WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));
            }
        }

        /// <summary>
        /// Rebuilds the help browser from scratch and streams ImapHelpGuide.html into it; a missing
        /// file is logged and leaves a blank browser.
        /// </summary>
        public void SetModule()
        {
            try
            {
                m_htmlPath = "ImapHelpGuide.html";

                // Disposing the previous browser keeps repeated calls from stacking controls in
                // the panel.
                if (webBrowserHelpGuide != null && !webBrowserHelpGuide.IsDisposed)
                {
                    webBrowserHelpGuide.Dispose();
                }

                // Disarms the flag so the first title change of the new document cannot trigger a
                // reload.
                m_bStopBrowserRefresh = false;
                webBrowserHelpGuide = new WebBrowser();
                // With Dock set to Fill the panel sizes the browser, so the Location and Size
                // below have no visible effect.
                webBrowserHelpGuide.Dock = DockStyle.Fill;
                webBrowserHelpGuide.Location = new Point(42, 261);
                webBrowserHelpGuide.Size = new Size(716, 130);
                panelWebBrowser.Controls.Add(webBrowserHelpGuide);

                // Reads the whole file into memory and hands the browser a stream, without
                // navigating to a file path.
                Stream WebStream = new MemoryStream(System.IO.File.ReadAllBytes(Path.Combine(Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath), m_htmlPath)));
                webBrowserHelpGuide.DocumentStream = WebStream;
                // The handler is attached after the stream is set, and its flag logic copes with
                // the events raised while the document loads.
                webBrowserHelpGuide.DocumentTitleChanged += WebBrowserHelpText_DocumentTitleChanged;

            }
            catch (Exception ex)
            {
                var log = CLogger.GetInstance();
                log.WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));
            }
        }

        /// <summary>
        /// Lets control keys such as backspace through and rejects any other non-digit keystroke
        /// with a message, so typed port text stays numeric.
        /// </summary>
        private void tbPortNumber_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (!char.IsControl(e.KeyChar) && !char.IsDigit(e.KeyChar))
            {
                e.Handled = true;
                string sNumberValidMessage = "You can only type a number here.";
                MessageBox.Show(sNumberValidMessage, m_projectAttribute.GetMessageTitle(),
                     MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// Decides between skipping the write, updating an existing record, replacing a same-named
        /// one after asking, or appending a new one; true lets btnAdd_Click finish, false keeps the
        /// dialog open.
        /// </summary>
        public bool SaveCredtionals()
        {
            try
            {

                CCommonClass.ReadWriteLicenseInfo dwl = new CCommonClass.ReadWriteLicenseInfo();
                if (File.Exists(m_CredtionalPath))
                {
                    List<CCredHelper> credHelpersList = new List<CCredHelper>();
                    credHelpersList = LoadSavedCred();
                    if (credHelpersList.Count > 0)
                    {
                        // Connector names match case-insensitively after trimming the typed name,
                        // and the first match is used.
                        var CredHelpers = credHelpersList.Where(x => (x.ConnectorName.ToLower() == tbConnectorName.Text.ToLower().Trim())).FirstOrDefault();
                        if (CredHelpers != null)
                        {
                            // When name, password, server and port all equal the stored values the
                            // file is left alone; the email is not part of this test, and the port
                            // is compared to the stored value after lowercasing it.
                            if (CredHelpers.ConnectorName.ToLower() == tbConnectorName.Text.ToLower() && CredHelpers.Password == tbPassword.Text && CredHelpers.serverName.ToLower() == tbServerName.Text.ToLower() && CredHelpers.port.ToLower() == tbPortNumber.Text)
                            {
                                return true;
                            }
                            else if (tbUserEmail.Text.Trim() == CredHelpers.userEmail)
                            {
                                // Same email but other settings: rewrites the password, port and
                                // server in place, leaving the name and email elements as they
                                // are.
                                using (FileStream fs = new FileStream(m_CredtionalPath, FileMode.Open, FileAccess.ReadWrite))
                                {
                                    XDocument savedConnection = XDocument.Load(fs);
                                    // Expects the ICVL list under the root; if it is absent the
                                    // throw lands in the catch below.
                                    List<XElement> vars = savedConnection.Root.Element("ICVL").Elements().ToList();
                                    foreach (var var in vars)
                                    {
                                        // Every record whose decrypted email matches is updated,
                                        // so several connectors sharing one email all take the new
                                        // values.
                                        var useremail = dwl.Decrypt(var.Element("IUE").Value, true);
                                        if (useremail == CredHelpers.userEmail)
                                        {
                                            var.Element("IUP").Value = dwl.Encrypt(tbPassword.Text.Trim(), true);
                                            var.Element("IUPT").Value = dwl.Encrypt(tbPortNumber.Text.Trim(), true);
                                            var.Element("IUSN").Value = dwl.Encrypt(tbServerName.Text.Trim(), true);
                                        }

                                    }
                                    // Rewinding and truncating before Save makes the new XML
                                    // replace the old bytes entirely, even when it is shorter.
                                    fs.Seek(0, SeekOrigin.Begin);
                                    fs.SetLength(0);
                                    savedConnection.Save(fs);
                                    return true;

                                }

                            }
                            else
                            {
                                // Same name but a different email: asks before overwriting; No
                                // returns false and nothing is written.
                                DialogResult connector = MessageBox.Show("Another Connector with same name already exist in the list.\r\nWould you like to replace the existing connector details with new ones?\r\nor Please provide different connector name.", m_projectAttribute.GetMessageTitle(), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                                if (connector == DialogResult.Yes)
                                {

                                    using (FileStream fs = new FileStream(m_CredtionalPath, FileMode.Open, FileAccess.ReadWrite))
                                    {
                                        XDocument savedConnection = XDocument.Load(fs);
                                        List<XElement> vars = savedConnection.Root.Element("ICVL").Elements().ToList();
                                        foreach (var var in vars)
                                        {
                                            // Records are matched by exact decrypted name, so with
                                            // "Work" stored and "work" typed the record is found
                                            // and rewritten, but its ICN keeps "Work".
                                            var credname = dwl.Decrypt(var.Element("ICN").Value, true);
                                            if (credname == CredHelpers.ConnectorName)
                                            {
                                                var.Element("IUE").Value = dwl.Encrypt(tbUserEmail.Text.Trim(), true);
                                                var.Element("IUP").Value = dwl.Encrypt(tbPassword.Text.Trim(), true);
                                                var.Element("IUPT").Value = dwl.Encrypt(tbPortNumber.Text.Trim(), true);
                                                var.Element("IUSN").Value = dwl.Encrypt(tbServerName.Text.Trim(), true);

                                            }

                                        }
                                        fs.Seek(0, SeekOrigin.Begin);
                                        fs.SetLength(0);
                                        savedConnection.Save(fs);
                                    }
                                    return true;
                                }
                                else
                                {
                                    return false;
                                }
                            }

                        }
                        else
                        {

                            // A name not yet saved is appended by SaveCredValue, which may still
                            // skip writing if the user says No; either way the Add proceeds.
                            SaveCredValue();
                            return true;
                        }
                    }
                    else
                    {

                        SaveCredValue();
                        return true;
                    }


                }
                else
                {

                    SaveCredValue();
                    return true;
                }
            }
            catch (Exception ex)
            {
                CLogger clog = CLogger.GetInstance();
                clog.WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));
            }
            // Reached only after an exception has been logged, so a failed save still lets
            // btnAdd_Click close the dialog.
            return true;
        }

        /// <summary>
        /// Asks whether to keep the connection; on Yes writes a new ICV record, either into a new
        /// CL/ICVL document or appended to the existing file.
        /// </summary>
        private void SaveCredValue()
        {
            try
            {
                CCommonClass.ReadWriteLicenseInfo dwl = new CCommonClass.ReadWriteLicenseInfo();
                DialogResult CredSaved = MessageBox.Show("Do you want to save connection \r\n detail for future migration?", m_projectAttribute.GetMessageTitle(), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (CredSaved == DialogResult.No)
                {
                    return;
                }
                // A missing file gets a new document holding only this record, saved directly to
                // the path.
                if (!File.Exists(m_CredtionalPath))
                {
                    XElement credValue = new XElement("ICV",
                                                       new XElement("ICN", dwl.Encrypt(tbConnectorName.Text.Trim(), true)),
                                                       new XElement("IUE", dwl.Encrypt(tbUserEmail.Text.Trim(), true)),
                                                       new XElement("IUP", dwl.Encrypt(tbPassword.Text.Trim(), true)),
                                                       new XElement("IUPT", dwl.Encrypt(tbPortNumber.Text.Trim(), true)),
                                                       new XElement("IUSN", dwl.Encrypt(tbServerName.Text.Trim(), true))
                                                       );
                    XDocument savedConnection = new XDocument(new XElement("CL", new XElement("ICVL", credValue)));
                    savedConnection.Save(m_CredtionalPath);
                }
                else
                {
                    using (FileStream fs = new FileStream(m_CredtionalPath, FileMode.Open, FileAccess.ReadWrite))
                    {
                        XDocument savedConnection = XDocument.Load(fs);
                        // Builds the record before touching the list so the append below is a
                        // single step.
                        XElement credValue = new XElement("ICV",
                                                       new XElement("ICN", dwl.Encrypt(tbConnectorName.Text.Trim(), true)),
                                                       new XElement("IUE", dwl.Encrypt(tbUserEmail.Text.Trim(), true)),
                                                       new XElement("IUP", dwl.Encrypt(tbPassword.Text.Trim(), true)),
                                                       new XElement("IUPT", dwl.Encrypt(tbPortNumber.Text.Trim(), true)),
                                                       new XElement("IUSN", dwl.Encrypt(tbServerName.Text.Trim(), true)));
                        // Recreates the ICVL list when the root lacks one, so the append always
                        // has a parent.
                        if (savedConnection.Root.Element("ICVL") == null)
                        {
                            XElement CrdslList = new XElement("ICVL", null);
                            savedConnection.Root.Add(CrdslList);
                        }
                        savedConnection.Root.Element("ICVL").Add(credValue);
                        // Rewinds and truncates so the saved document fully replaces the earlier
                        // contents.
                        fs.Seek(0, SeekOrigin.Begin);
                        fs.SetLength(0);
                        savedConnection.Save(fs);
                    }
                }

            }
            catch (Exception ex)
            {
                CLogger clog = CLogger.GetInstance();
                clog.WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));
            }
        }

        /// <summary>
        /// Returns every record of the settings file decrypted into a CCredHelper; the list is
        /// empty when the file is missing or cannot be parsed.
        /// </summary>
        public List<CCredHelper> LoadSavedCred()
        {
            List<CCredHelper> CredHelpers = new List<CCredHelper>();
            try
            {
                //Load Existing list
                CCommonClass.ReadWriteLicenseInfo dwl = new CCommonClass.ReadWriteLicenseInfo();
                if (File.Exists(m_CredtionalPath))
                {
                    using (FileStream fs = new FileStream(m_CredtionalPath, FileMode.Open, FileAccess.Read))
                    {
                        XDocument cls = XDocument.Load(fs);
                        // If the root lacks ICVL, calling Elements on the null element throws and
                        // the outer catch returns the still-empty list.
                        List<XElement> vars = cls.Root.Element("ICVL").Elements().ToList();
                        foreach (var var in vars)
                        {
                            // A record that lacks an element or fails to decrypt is left out, and
                            // the rest still load.
                            try
                            {
                                CCredHelper CredHelper = new CCredHelper()
                                {
                                    ConnectorName = dwl.Decrypt(var.Element("ICN").Value, true),
                                    userEmail = dwl.Decrypt(var.Element("IUE").Value, true),
                                    Password = dwl.Decrypt(var.Element("IUP").Value, true),
                                    serverName = dwl.Decrypt(var.Element("IUSN").Value, true),
                                    port = dwl.Decrypt(var.Element("IUPT").Value, true)

                                };
                                CredHelpers.Add(CredHelper);
                            }
                            catch (Exception cex)
                            {
                                string msg = cex.Message;
                                while (cex.InnerException != null)
                                {
                                    cex = cex.InnerException;
                                    msg += cex.Message;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CLogger clog = CLogger.GetInstance();
                clog.WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));
            }
            return CredHelpers;
        }

        /// <summary>
        /// The placeholder clears and unlocks the fields with the port back to the designer
        /// default; a saved name fills the fields from the cache and locks them until Edit unlocks
        /// them.
        /// </summary>
        private void credcb_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                string strConnectorName = credcb.SelectedItem.ToString();
                if (strConnectorName == "-Select-")
                {
                    tbConnectorName.Text = string.Empty;
                    tbUserEmail.Text = string.Empty;
                    tbServerName.Text = string.Empty;
                    tbPassword.Text = string.Empty;
                    tbPortNumber.Text = "993";
                    tbConnectorName.Enabled = true;
                    tbUserEmail.Enabled = true;
                    tbServerName.Enabled = true;
                    tbPassword.Enabled = true;
                    tbPortNumber.Enabled = true;

                }
                else
                {
                    // The lookup is exact and takes the first match, so a duplicated name always
                    // shows the earliest record.
                    CCredHelper CredHelper = m_CredHelpersList.Where(x => x.ConnectorName == strConnectorName).FirstOrDefault();
                    if (CredHelper != null)
                    {
                        tbConnectorName.Text = CredHelper.ConnectorName;
                        tbUserEmail.Text = CredHelper.userEmail;
                        tbServerName.Text = CredHelper.serverName;
                        tbPassword.Text = CredHelper.Password;
                        tbPortNumber.Text = CredHelper.port;

                        tbConnectorName.Enabled = false;
                        tbUserEmail.Enabled = false;
                        tbServerName.Enabled = false;
                        tbPassword.Enabled = false;
                        tbPortNumber.Enabled = false;

                    }
                }
            }
            catch (Exception ex)
            {
                var log = CLogger.GetInstance();
                log.WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));
            }

        }

        /// <summary>
        /// Moves the combo to the placeholder and unlocks every field for a new connector.
        /// </summary>
        private void btnAddNew_Click(object sender, EventArgs e)
        {
            try
            {
                // The selection event fires only when the index changes, so if the placeholder is
                // already selected the typed text is kept.
                credcb.SelectedIndex = 0;
                tbConnectorName.Enabled = true;
                tbUserEmail.Enabled = true;
                tbServerName.Enabled = true;
                tbPassword.Enabled = true;
                tbPortNumber.Enabled = true;
            }
            catch (Exception ex)
            {
                var log = CLogger.GetInstance();
                log.WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));
            }
        }

        /// <summary>
        /// Unlocks every field except the connector name, so an edited connector keeps the name it
        /// was saved under and SaveCredtionals finds its record.
        /// </summary>
        private void btnEdit_Click(object sender, EventArgs e)
        {
            try
            {
                if (!string.IsNullOrEmpty(tbConnectorName.Text.Trim()))
                {
                    // Unlocks only when the typed name is one of the combo items, compared
                    // exactly.
                    if (credcb.Items.Contains(tbConnectorName.Text.Trim()))
                    {
                        tbUserEmail.Enabled = true;
                        tbServerName.Enabled = true;
                        tbPassword.Enabled = true;
                        tbPortNumber.Enabled = true;
                    }
                }
            }
            catch (Exception ex)
            {
                var log = CLogger.GetInstance();
                log.WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));
            }
        }

        /// <summary>
        /// Deletes the named connector from the file, then clears the fields, reloads the cache and
        /// rebuilds the combo so the list matches the file.
        /// </summary>
        private void btnRemove_Click(object sender, EventArgs e)
        {
            try
            {
                if (!string.IsNullOrEmpty(tbConnectorName.Text.Trim()))
                {
                    if (credcb.Items.Contains(tbConnectorName.Text.Trim()))
                    {
                        bool bRemoved = RemoveConnector(tbConnectorName.Text.Trim());
                        if (bRemoved)
                        {
                            tbConnectorName.Text = string.Empty;
                            tbUserEmail.Text = string.Empty;
                            tbServerName.Text = string.Empty;
                            tbPassword.Text = string.Empty;
                            // The port is blanked here; rebuilding the combo resets it to the
                            // default only if the selection actually moves back to the
                            // placeholder.
                            tbPortNumber.Text = string.Empty;
                            m_CredHelpersList = LoadSavedCred();
                            showCredList();

                        }
                    }
                }
            }
            catch (Exception ex)
            {
                var log = CLogger.GetInstance();
                log.WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));
            }
        }

        /// <summary>
        /// Loads the whole file, deletes the first record whose decrypted name equals the argument
        /// exactly, and saves; the result is true whenever the file existed and the save did not
        /// throw, even when no record matched.
        /// </summary>
        private bool RemoveConnector(string CoonectrotName)
        {
            bool bret = false;
            try
            {
                CCommonClass.ReadWriteLicenseInfo dwl = new CCommonClass.ReadWriteLicenseInfo();
                XDocument cls;
                if (File.Exists(m_CredtionalPath))
                {
                    cls = XDocument.Load(@m_CredtionalPath);
                    // ToList takes a snapshot, so removing an element below does not disturb the
                    // loop.
                    List<XElement> vars = cls.Root.Element("ICVL").Elements().ToList();
                    for (int i = 0; i < vars.Count; i++)
                    {
                        var exportedConnector = dwl.Decrypt(vars[i].Element("ICN").Value, true);
                        if (exportedConnector == CoonectrotName)
                        {
                            // Detaches the record from ICVL, and the break stops the loop so only
                            // one record with that name is removed.
                            vars[i].Remove();
                            break;
                        }
                    }
                    cls.Save(@m_CredtionalPath);
                    bret = true;
                }
            }
            catch (Exception ex)
            {
                var log = CLogger.GetInstance();
                log.WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));
            }

            return bret;
        }

    }
}
