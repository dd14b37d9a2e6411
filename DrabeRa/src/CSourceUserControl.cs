/*
 * The IMAP wizard's first page: pairs source IMAP mailboxes with destination mailboxes. Source
 * mailboxes come through ImapConnectionFrm (tested and optionally saved there). Destinations are
 * IMAP logins through the same dialog (IMAP to IMAP), or Office 365 mailboxes: the tenant id,
 * client id and secret are tested by getting a Graph token, then a mailbox of that tenant is picked.
 * Each row of the grid pairs the first source without a destination with the next destination
 * added, in order. CSV import and export go through ISourceCsvHelper; an imported row is tested like
 * a typed one. For IMAP to IMAP the CSV's tenant, client and secret columns hold the destination's
 * server, port and password, as the destination credential stores them. GetMapping hands the pairs
 * to the wizard.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using CCommonClass;
using CLoud_Interfaces;
using GraphHandler;
using GraphTokenGenrator;
using ImapToImapImplementation;
using ImapToOffice365Implementation;
using ProjectAttributes;

namespace DrabeRa
{
    public class CSourceUserControl : UserControl
    {
        /// <summary>
        /// One grid row; either side stays null until a mailbox is added for it.
        /// </summary>
        class CMappingRow
        {
            public ISourceObject Source;
            public IDestinationObject Destination;
        }

        string m_strMessageTitle;
        CModules m_Module;
        /// <summary>
        /// The same CSV helper is used for both modules; for IMAP to IMAP the destination's server,
        /// port and password travel in its tenant, client and secret fields.
        /// </summary>
        ISourceCsvHelper m_CsvHelper = new CImapToO365CsvHelper();
        List<CMappingRow> m_Rows = new List<CMappingRow>();
        /// <summary>
        /// The Office 365 tenant last tested, and its mailboxes; null until Connect succeeds.
        /// </summary>
        CImapToO365SourceCredtional m_TenantCredtional;
        /// <summary>
        /// Starts empty so that a mailbox check made before any tenant test matches nothing; it is
        /// replaced, not merged, on each successful Connect.
        /// </summary>
        List<string> m_lstTenantMailboxes = new List<string>();

        Button btnSourceConnect = new Button { Text = "Connect", Location = new Point(395, 15), Size = new Size(85, 27) };
        Button btnDestinationConnect = new Button { Text = "Connect", Location = new Point(895, 15), Size = new Size(85, 27) };
        Button btnSampleCsv = new Button { Text = "Sample CSV", Location = new Point(15, 85), Size = new Size(95, 27) };
        Button btnImportCsv = new Button { Text = "Import CSV", Location = new Point(115, 85), Size = new Size(95, 27) };
        Button btnExportCsv = new Button { Text = "Export CSV", Location = new Point(215, 85), Size = new Size(95, 27) };
        Button btnRemove = new Button { Text = "Remove", Location = new Point(395, 85), Size = new Size(85, 27) };
        TextBox tbTenantId = new TextBox { Location = new Point(600, 55), Size = new Size(285, 21) };
        TextBox tbClientId = new TextBox { Location = new Point(600, 82), Size = new Size(285, 21) };
        TextBox tbClientSecret = new TextBox { Location = new Point(600, 109), Size = new Size(285, 21), PasswordChar = '*' };
        ComboBox cbMailbox = new ComboBox { Location = new Point(600, 136), Size = new Size(285, 21), Enabled = false };
        Button btnAddMailbox = new Button { Text = "Add", Location = new Point(895, 134), Size = new Size(85, 27), Enabled = false };
        DataGridView dgvMapping = new DataGridView
        {
            Location = new Point(15, 170), Size = new Size(965, 305), ReadOnly = true, AllowUserToAddRows = false, AllowUserToDeleteRows = false,
            RowHeadersVisible = false, SelectionMode = DataGridViewSelectionMode.FullRowSelect, MultiSelect = false,
            AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill, BackgroundColor = Color.White
        };

        public CSourceUserControl(string strMessageTitle, IModuleHelper moduleHelper, CModules module, int iIconIndex)
        {
            m_strMessageTitle = strMessageTitle;
            m_Module = module;
            BackColor = Color.FromArgb(244, 248, 249);
            Size = new Size(994, 488);
            Font = new Font("Microsoft Sans Serif", 9F);
            btnSourceConnect.Name = "btnSourceConnect";
            btnDestinationConnect.Name = "btnDestinationConnect";
            btnAddMailbox.Name = "btnAddMailbox";
            tbTenantId.Name = "tbTenantId";
            tbClientId.Name = "tbClientId";
            tbClientSecret.Name = "tbClientSecret";
            cbMailbox.Name = "cbMailbox";
            dgvMapping.Name = "dgvMapping";
            // ShowMapping fills these three columns by position, so their order must match the
            // values it passes for each row.
            dgvMapping.Columns.Add("SourceMailbox", "Source Mailbox");
            dgvMapping.Columns.Add("SourceServer", "Source Server");
            dgvMapping.Columns.Add("DestinationMailbox", "Destination Mailbox");
            // The module helper supplies both heading texts, so the same control serves IMAP to
            // IMAP and IMAP to Office 365 with only the tenant fields added below.
            Controls.AddRange(new Control[]
            {
                new Label { Text = moduleHelper.GetSourceModuleText(), Location = new Point(15, 15), Size = new Size(375, 40) },
                new Label { Text = "Or import the mapping from a CSV file:", Location = new Point(15, 65), AutoSize = true },
                new Label { Text = moduleHelper.GetDestinationModuleText(), Location = new Point(500, 15), Size = new Size(390, 40) },
                btnSourceConnect, btnDestinationConnect, btnSampleCsv, btnImportCsv, btnExportCsv, btnRemove, dgvMapping
            });
            // In IMAP to IMAP the tenant text boxes, mailbox box and Add button are never added to
            // Controls, so they stay hidden and unused.
            if (m_Module == CModules.IMAP_TO_OFFICE365)
            {
                // The tenant is filled in first and Connect tests it, so Connect sits beside it.
                btnDestinationConnect.Location = new Point(895, 106);
                Controls.AddRange(new Control[]
                {
                    new Label { Text = "Tenant Id:", Location = new Point(500, 58), AutoSize = true },
                    new Label { Text = "Client Id:", Location = new Point(500, 85), AutoSize = true },
                    new Label { Text = "Client Secret:", Location = new Point(500, 112), AutoSize = true },
                    new Label { Text = "Mailbox:", Location = new Point(500, 139), AutoSize = true },
                    tbTenantId, tbClientId, tbClientSecret, cbMailbox, btnAddMailbox
                });
            }
            btnSourceConnect.Click += btnSourceConnect_Click;
            btnDestinationConnect.Click += btnDestinationConnect_Click;
            btnAddMailbox.Click += btnAddMailbox_Click;
            btnSampleCsv.Click += btnSampleCsv_Click;
            btnImportCsv.Click += btnImportCsv_Click;
            btnExportCsv.Click += btnExportCsv_Click;
            btnRemove.Click += btnRemove_Click;
        }

        /// <summary>
        /// Adds one mapping per row; if a row lacks a side, says so and adds none, so the wizard
        /// stays on this page.
        /// </summary>
        public void GetMapping(List<IMapping> sourceDestinationMapping)
        {
            // All or nothing: an empty grid or any half-filled row shows the message and leaves
            // the caller's list untouched.
            if (m_Rows.Count == 0 || m_Rows.Any(x => x.Source == null || x.Destination == null))
            {
                MessageBox.Show("Please give every source mailbox a destination mailbox (or remove the row).", m_strMessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            // Mappings are added in grid order, one per row, each pairing that row's source and
            // destination objects.
            sourceDestinationMapping.AddRange(m_Rows.Select(x => (IMapping)new CSourceDestinationMapping(x.Source, x.Destination)));
        }

        private void AddSource(ISourceObject sourceObject)
        {
            // Fills the earliest row still lacking a source. For example, with rows (null, X) and
            // (null, Y), a new source A goes into the first row, giving (A, X).
            CMappingRow row = m_Rows.FirstOrDefault(x => x.Source == null);
            // With no gap to fill, a new row is appended that has only a source until a
            // destination arrives.
            if (row == null)
                m_Rows.Add(row = new CMappingRow());
            row.Source = sourceObject;
            ShowMapping();
        }

        private void AddDestination(IDestinationObject destinationObject)
        {
            // Mirrors AddSource for the destination side, so sources and destinations added in
            // turns pair off in the order added.
            CMappingRow row = m_Rows.FirstOrDefault(x => x.Destination == null);
            if (row == null)
                m_Rows.Add(row = new CMappingRow());
            row.Destination = destinationObject;
            ShowMapping();
        }

        private void ShowMapping()
        {
            // The grid is rebuilt from m_Rows on every change, so grid row i is always m_Rows[i],
            // which btnRemove_Click relies on.
            dgvMapping.Rows.Clear();
            foreach (CMappingRow row in m_Rows)
                dgvMapping.Rows.Add(row.Source?.GetName(), row.Source?.GetSourceCredtional().GetHostName(), row.Destination?.GetUserEmailId());
        }

        private void btnSourceConnect_Click(object sender, EventArgs e)
        {
            try
            {
                using (ImapConnectionFrm connectionFrm = new ImapConnectionFrm(m_Module, false))
                {
                    // A cancelled dialog adds nothing; on OK the dialog hands back its source
                    // objects and only the first is used.
                    if (connectionFrm.ShowDialog(this) == DialogResult.OK)
                    {
                        List<ISourceObject> sourceObjects = new List<ISourceObject>();
                        connectionFrm.GetSourceObject(sourceObjects);
                        // An empty list from the dialog throws here, and the catch below logs the
                        // exception without adding a row.
                        AddSource(sourceObjects[0]);
                    }
                }
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
        }

        /// <summary>
        /// IMAP to IMAP: the connection dialog for a destination login. Office 365: tests the
        /// tenant typed in and lists its mailboxes for the Mailbox box.
        /// </summary>
        private void btnDestinationConnect_Click(object sender, EventArgs e)
        {
            try
            {
                if (m_Module == CModules.IMAP_TO_IMAP)
                {
                    // The true argument opens the dialog for a destination login, unlike the
                    // source button's false.
                    using (ImapConnectionFrm connectionFrm = new ImapConnectionFrm(m_Module, true))
                    {
                        if (connectionFrm.ShowDialog(this) == DialogResult.OK)
                        {
                            List<IDestinationObject> destinationObjects = new List<IDestinationObject>();
                            connectionFrm.GetDestinationObject(destinationObjects);
                            // The same destination type that DestinationObject sets for Office 365
                            // mailboxes.
                            destinationObjects[0].SetDestinationType("Mailbox");
                            AddDestination(destinationObjects[0]);
                        }
                    }
                    return;
                }
                // All three tenant fields must be non-blank after trimming before any connection
                // is tried.
                if (tbTenantId.Text.Trim() == "" || tbClientId.Text.Trim() == "" || tbClientSecret.Text.Trim() == "")
                {
                    MessageBox.Show("Please enter Tenant Id, Client Id and Client Secret.", m_strMessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }
                // A tenant-level credential with no user; a mailbox is chosen later and gets its
                // own credential in btnAddMailbox_Click.
                CImapToO365SourceCredtional tenantCredtional = TenantCredtional(tbTenantId.Text.Trim(), tbClientId.Text.Trim(), tbClientSecret.Text.Trim(), null);
                CO365TenantConnection tenantConnection = new CO365TenantConnection();
                // The tenant connection object is passed in so that, after a successful test, its
                // mailbox list can be read below.
                string strError = TestConnection("DestinationConnection", null, null, tenantConnection, tenantCredtional);
                // On failure the earlier tenant, its mailbox list and the combo box contents all
                // stay as they were.
                if (!string.IsNullOrEmpty(strError))
                {
                    MessageBox.Show("Please provide valid tenant details.\r\n" + strError, m_strMessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }
                // Stored only after success; later Add clicks copy their tenant id, client id and
                // secret from it.
                m_TenantCredtional = tenantCredtional;
                m_lstTenantMailboxes = tenantConnection.m_lstMailboxes;
                cbMailbox.Items.Clear();
                cbMailbox.Items.AddRange(m_lstTenantMailboxes.ToArray());
                // An empty mailbox list leaves nothing selected, but the box and Add button are
                // still enabled.
                if (cbMailbox.Items.Count > 0)
                    cbMailbox.SelectedIndex = 0;
                cbMailbox.Enabled = btnAddMailbox.Enabled = true;
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
        }

        /// <summary>
        /// Adds the chosen mailbox of the tested tenant as the next destination.
        /// </summary>
        private void btnAddMailbox_Click(object sender, EventArgs e)
        {
            // The combo box text is checked, so a typed name works too, but only when it matches a
            // listed mailbox ignoring case.
            string strMailbox = cbMailbox.Text.Trim();
            if (!m_lstTenantMailboxes.Any(x => string.Equals(x, strMailbox, StringComparison.OrdinalIgnoreCase)))
            {
                MessageBox.Show("Please choose a mailbox of the tenant.", m_strMessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            // Each added mailbox gets a fresh credential copied from the stored tenant with the
            // mailbox as user, so rows added before a reconnect to another tenant keep their old
            // tenant details.
            AddDestination(DestinationObject(TenantCredtional(m_TenantCredtional.GetHostName(), m_TenantCredtional.GetPort(), m_TenantCredtional.GetPassword(), strMailbox)));
        }

        private void btnRemove_Click(object sender, EventArgs e)
        {
            // The index check guards against a grid row with no backing row; removing a row drops
            // both of its sides.
            if (dgvMapping.CurrentRow != null && dgvMapping.CurrentRow.Index < m_Rows.Count)
            {
                m_Rows.RemoveAt(dgvMapping.CurrentRow.Index);
                ShowMapping();
            }
        }

        private void btnSampleCsv_Click(object sender, EventArgs e)
        {
            string strError = string.Empty;
            // Errors come back only through the ref string and are shown when it is non-empty.
            m_CsvHelper.DownloadSampleCsv(m_strMessageTitle, ref strError);
            ShowError(strError);
        }

        private void btnExportCsv_Click(object sender, EventArgs e)
        {
            // Only rows with both sides are exported; half-filled rows are skipped without notice,
            // and passwords and secrets are written as held in the credentials.
            List<CMappingDetail> mappingDetails = m_Rows.Where(x => x.Source != null && x.Destination != null).Select(x => new CMappingDetail
            {
                SourceHostName = x.Source.GetSourceCredtional().GetHostName(),
                SourceUserEmail = x.Source.GetSourceCredtional().GetUserEmail(),
                SourcePassword = x.Source.GetSourceCredtional().GetPassword(),
                SourcePort = x.Source.GetSourceCredtional().GetPort(),
                DestinationUserEmail = x.Destination.GetUserEmailId(),
                DestinationTenantId = x.Destination.GetDestinationCredtional().GetHostName(),
                DestinationClientId = x.Destination.GetDestinationCredtional().GetPort(),
                DestinationClientSecretValue = x.Destination.GetDestinationCredtional().GetPassword()
            }).ToList();
            // Also reached when every row is half-filled, not just when the grid is empty.
            if (mappingDetails.Count == 0)
            {
                MessageBox.Show("There is no mapping to export.", m_strMessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            string strError = string.Empty;
            m_CsvHelper.ExportCsv(m_strMessageTitle, mappingDetails, ref strError);
            ShowError(strError);
        }

        /// <summary>
        /// Each row's source login and destination are tested; rows that pass become mappings, the
        /// others are listed with the reason.
        /// </summary>
        private void btnImportCsv_Click(object sender, EventArgs e)
        {
            try
            {
                string strError = string.Empty;
                List<CMappingDetail> mappingDetails = m_CsvHelper.ImportCsv(m_strMessageTitle, ref strError);
                // An import error is shown, then the loop still runs over whatever list was
                // returned.
                ShowError(strError);
                string strRejected = string.Empty;
                foreach (CMappingDetail detail in mappingDetails)
                {
                    // For IMAP to IMAP the IMAP credential type is used; the assignment to this
                    // variable requires it to derive from the Office 365 one.
                    CImapToO365SourceCredtional sourceCredtional = m_Module == CModules.IMAP_TO_IMAP ? new CImapToImapSourceCredtional() : new CImapToO365SourceCredtional();
                    sourceCredtional.SetHostName(detail.SourceHostName?.Trim());
                    sourceCredtional.SetUserEmail(detail.SourceUserEmail?.Trim());
                    sourceCredtional.SetPassword(detail.SourcePassword);
                    sourceCredtional.SetPort(detail.SourcePort?.Trim());
                    // For Office 365 this credential carries the tenant details and the mailbox as
                    // user; for IMAP to IMAP it carries the destination login.
                    CImapToO365SourceCredtional destinationCredtional = TenantCredtional(detail.DestinationTenantId?.Trim(), detail.DestinationClientId?.Trim(), detail.DestinationClientSecretValue, detail.DestinationUserEmail?.Trim());
                    CO365TenantConnection tenantConnection = new CO365TenantConnection();
                    // The tenant connection is always created, but it serves as the destination
                    // test only for Office 365; for IMAP to IMAP its empty mailbox list is never
                    // consulted.
                    IDestinationConnection destinationConnection = m_Module == CModules.IMAP_TO_IMAP ? new CImapToImapDestinationConnection() : (IDestinationConnection)tenantConnection;
                    // The source is tested first and the destination only if that passes, so a row
                    // reports the first test that failed.
                    strError = TestConnection("SourceConnection", sourceCredtional, new CImapToO365SourceConnection(), null, null);
                    if (string.IsNullOrEmpty(strError))
                        strError = TestConnection("DestinationConnection", null, null, destinationConnection, destinationCredtional);
                    // Passing the tenant test is not enough for Office 365: the row's mailbox must
                    // be among the tenant's mailboxes, compared ignoring case after trimming.
                    if (string.IsNullOrEmpty(strError) && m_Module != CModules.IMAP_TO_IMAP && !tenantConnection.m_lstMailboxes.Any(x => string.Equals(x, detail.DestinationUserEmail?.Trim(), StringComparison.OrdinalIgnoreCase)))
                        strError = "the tenant has no mailbox " + detail.DestinationUserEmail;
                    if (!string.IsNullOrEmpty(strError))
                    {
                        strRejected += detail.SourceUserEmail + " to " + detail.DestinationUserEmail + ": " + strError + "\r\n";
                        continue;
                    }
                    // The source object is named by the login's user e-mail, which the grid's
                    // first column shows.
                    ISourceObject sourceObject = m_Module == CModules.IMAP_TO_IMAP ? new CImaptoImapSourceObject() : new CImaptoO365SourceObject();
                    sourceObject.SetName(sourceCredtional.GetUserEmail());
                    sourceObject.SetSourceCredtional(sourceCredtional);
                    // Imported pairs are appended as complete rows; they never fill the gaps in
                    // half-filled rows already in the grid.
                    m_Rows.Add(new CMappingRow { Source = sourceObject, Destination = DestinationObject(destinationCredtional) });
                }
                // The grid is redrawn once after the whole file, then all rejected rows are
                // reported in one message.
                ShowMapping();
                if (strRejected != string.Empty)
                    MessageBox.Show("These rows were not added:\r\n" + strRejected, m_strMessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
        }

        /// <summary>
        /// The credential the engines read a destination through: for Office 365 the tenant id as
        /// host, client id as port and secret as password; for IMAP the login itself.
        /// </summary>
        private CImapToO365SourceCredtional TenantCredtional(string strHost, string strPort, string strPassword, string strUser)
        {
            // For IMAP to IMAP a destination credential type is created, held in a variable of the
            // Office 365 type that it must derive from.
            CImapToO365SourceCredtional credtional = m_Module == CModules.IMAP_TO_IMAP ? new CImapToImapDestinationCredtionals() : new CImapToO365SourceCredtional();
            credtional.SetHostName(strHost);
            credtional.SetPort(strPort);
            credtional.SetPassword(strPassword);
            // Null for the tenant-level credential built by the Connect button; a mailbox or login
            // otherwise.
            credtional.SetUserEmail(strUser);
            return credtional;
        }

        private IDestinationObject DestinationObject(IDestinationCredtionals credtional)
        {
            // The same destination object type is built for both modules, with its e-mail taken
            // from the credential's user.
            IDestinationObject destinationObject = new CImapToO365DestinationObject();
            destinationObject.setUserEmailId(credtional.GetUserEmail());
            destinationObject.SetDestinationCredtional(credtional);
            destinationObject.SetDestinationType("Mailbox");
            return destinationObject;
        }

        private string TestConnection(string strType, ISourceCredtional sourceCredtional, ISourceConnection sourceConnection, IDestinationConnection destinationConnection, IDestinationCredtionals destinationCredtionals)
        {
            string strError = string.Empty;
            // strType selects which test runs, and only the arguments for that side are given, the
            // others being null.
            using (CImapLoadingBar loadingBar = new CImapLoadingBar(sourceCredtional, sourceConnection, null, destinationConnection, destinationCredtionals, null, null, null, CProjectAttribute.GetObject(), strType))
            {
                // The dialog is modal, so this returns only after it closes; its error text is
                // then read, and callers treat an empty string as success.
                loadingBar.ShowDialog(this);
                loadingBar.GetError(ref strError);
            }
            return strError;
        }

        private void ShowError(string strError)
        {
            if (!string.IsNullOrEmpty(strError))
                MessageBox.Show(strError, m_strMessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }

        private static void LogError(Exception ex)
        {
            // Logs message, stack trace and local time; nothing is shown to the user, so a failed
            // click can end silently.
            CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));
        }
    }

    /// <summary>
    /// Tests an Office 365 tenant (tenant id in the credential's host name, client id in its port,
    /// secret in its password) by getting a Graph token, and lists the tenant's mailboxes.
    /// </summary>
    public class CO365TenantConnection : IDestinationConnection
    {
        /// <summary>
        /// Replaced on each Connect that gets a token; the control reads it after a test to fill
        /// the mailbox list or check an imported row.
        /// </summary>
        public List<string> m_lstMailboxes = new List<string>();

        public bool Connect(IDestinationCredtionals destinationCredtionals, ref string strErrMessage, int nTimeOut = 10)
        {
            CCredtionalInfo credtionalInfo = new CCredtionalInfo { TenantId = destinationCredtionals.GetHostName(), ClientId = destinationCredtionals.GetPort(), ClientSecret = destinationCredtionals.GetPassword() };
            // The same info object is passed to the token call, and its AccessToken is read
            // afterwards to list the mailboxes.
            if (!new CCreateConnection().GenrateGraphToken(credtionalInfo, ref strErrMessage))
                return false;
            // Only user principal names are kept, in the order the call returns them.
            m_lstMailboxes = new CUser().GetMailBoxUSer(credtionalInfo.AccessToken, ref strErrMessage).Select(x => x.UserPrincipalName).ToList();
            // A listing error makes the test fail even though the token was obtained and the list
            // has been assigned.
            return string.IsNullOrEmpty(strErrMessage);
        }
    }
}
