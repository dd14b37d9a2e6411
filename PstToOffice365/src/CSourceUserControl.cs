/*
 * First page of the PST/OST wizard. The user adds the archive files, enters the Office 365 tenant's
 * app credentials (Connect fetches a Graph token into the CCredtionalInfo that the mailbox list
 * shares), lists the tenant's users or groups or imports them from CSV in CListMailboxUserControl,
 * and maps each file to one of the ticked mailboxes. ValidateMapping checks the page and
 * GetMappedList turns every file row into a CMapping.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using CCommonClass;
using GraphTokenGenrator;
using ProjectAttributes;
using PstToOffice365Implementation;

namespace PstToOffice365
{
    public class CSourceUserControl : UserControl
    {
        /// <summary>
        /// One object for the page and the mailbox list: Connect fills its token in place, which is
        /// what the list's buttons check, and every mapping carries it to the engine.
        /// </summary>
        CCredtionalInfo m_CredtionalInfo = new CCredtionalInfo();
        CListMailboxUserControl m_listMailbox;
        string m_strMessageTitle;
        TextBox tbTenant = new TextBox { Name = "tbTenant", Location = new Point(100, 30), Width = 260 };
        TextBox tbClientId = new TextBox { Name = "tbClientId", Location = new Point(100, 60), Width = 260 };
        TextBox tbClientSecret = new TextBox { Name = "tbClientSecret", Location = new Point(100, 90), Width = 260, UseSystemPasswordChar = true };
        Button btnConnect = new Button { Name = "btnConnect", Text = "Connect", Location = new Point(260, 120), Size = new Size(100, 25) };
        Label lblStatus = new Label { Location = new Point(10, 125), AutoSize = true, Text = "Not connected" };
        /// <summary>
        /// Column 0 is the file path, column 1 the mailbox; each row's Tag holds its CDestination.
        /// </summary>
        DataGridView dgFiles = new DataGridView
        {
            Name = "dgFiles", Location = new Point(10, 282), Size = new Size(760, 195), AllowUserToAddRows = false, AllowUserToDeleteRows = false,
            ReadOnly = true, RowHeadersVisible = false, SelectionMode = DataGridViewSelectionMode.FullRowSelect,
            AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill, BackgroundColor = Color.White
        };
        ComboBox cbMailbox = new ComboBox { Name = "cbMailbox", Location = new Point(780, 370), Width = 205 };
        Button btnMap = new Button { Name = "btnMap", Text = "Map", Location = new Point(780, 400), Size = new Size(205, 25) };

        public CSourceUserControl(CProjectAttribute projectAttribute)
        {
            m_strMessageTitle = projectAttribute.GetMessageTitle();
            BackColor = Color.White;
            m_listMailbox = new CListMailboxUserControl(m_CredtionalInfo, projectAttribute) { Location = new Point(375, 8) };
            Button btnAddFiles = new Button { Name = "btnAddFiles", Text = "Add PST/OST File(s)", Location = new Point(780, 282), Size = new Size(205, 25) };
            Button btnRemoveFiles = new Button { Name = "btnRemoveFiles", Text = "Remove Selected File(s)", Location = new Point(780, 312), Size = new Size(205, 25) };
            dgFiles.Columns.Add("File", "PST/OST File");
            dgFiles.Columns.Add("Mailbox", "Office 365 Mailbox");
            Controls.AddRange(new Control[] {
                new Label { Text = "Office 365 tenant (app registration)", Location = new Point(10, 8), AutoSize = true, ForeColor = SystemColors.Highlight },
                new Label { Text = "Tenant ID", Location = new Point(10, 33), AutoSize = true },
                new Label { Text = "Client ID", Location = new Point(10, 63), AutoSize = true },
                new Label { Text = "Client Secret", Location = new Point(10, 93), AutoSize = true },
                tbTenant, tbClientId, tbClientSecret, btnConnect, lblStatus, m_listMailbox,
                new Label { Text = "PST/OST files and the mailbox each one migrates into", Location = new Point(10, 262), AutoSize = true, ForeColor = SystemColors.Highlight },
                dgFiles, btnAddFiles, btnRemoveFiles,
                new Label { Text = "Mailbox for the selected file(s):", Location = new Point(780, 350), AutoSize = true },
                cbMailbox, btnMap });
            btnConnect.Click += btnConnect_Click;
            btnAddFiles.Click += btnAddFiles_Click;
            btnRemoveFiles.Click += (s, e) => { foreach (DataGridViewRow row in dgFiles.SelectedRows) dgFiles.Rows.Remove(row); };
            btnMap.Click += btnMap_Click;
            // The ticked mailboxes are read when the box gets the focus (before its list opens), so
            // it follows the latest listing.
            cbMailbox.Enter += (s, e) =>
            {
                cbMailbox.Items.Clear();
                cbMailbox.Items.AddRange(TickedMailboxes().Select(x => (object)x.MailId).ToArray());
            };
        }

        private void btnConnect_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                string strError = "";
                m_CredtionalInfo.TenantId = tbTenant.Text.Trim();
                m_CredtionalInfo.ClientId = tbClientId.Text.Trim();
                m_CredtionalInfo.ClientSecret = tbClientSecret.Text.Trim();
                // A failed attempt must not leave the token of earlier credentials behind.
                m_CredtionalInfo.AccessToken = null;
                bool bValid = false;
                new CValidateCredtionals().ValidateCredtionals(m_CredtionalInfo.TenantId, m_CredtionalInfo.ClientId, m_CredtionalInfo.ClientSecret, ref strError, ref bValid);
                if (bValid && new CCreateConnection().GenrateGraphToken(m_CredtionalInfo, ref strError))
                {
                    lblStatus.Text = "Connected";
                    return;
                }
                lblStatus.Text = "Not connected";
                MessageBox.Show(strError, m_strMessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
                CLogger.GetInstance().WriteErrorLog(String.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        private void btnAddFiles_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dialog = new OpenFileDialog { Title = m_strMessageTitle, Multiselect = true, Filter = "PST/OST files|*.pst;*.ost|All files|*.*" })
            {
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    AddFiles(dialog.FileNames);
                }
            }
        }

        /// <summary>
        /// Adds a row per file not listed yet, still unmapped.
        /// </summary>
        public void AddFiles(IEnumerable<string> files)
        {
            foreach (string strFile in files.Select(Path.GetFullPath))
            {
                if (!dgFiles.Rows.Cast<DataGridViewRow>().Any(r => string.Equals((string)r.Cells[0].Value, strFile, StringComparison.OrdinalIgnoreCase)))
                {
                    dgFiles.Rows.Add(strFile, "");
                }
            }
        }

        private List<CDestination> TickedMailboxes()
        {
            List<CDestination> lstMailboxes = null;
            m_listMailbox.GetSelectedlist(ref lstMailboxes);
            return lstMailboxes.Where(x => x.IsSelected && !string.IsNullOrEmpty(x.MailId)).ToList();
        }

        /// <summary>
        /// Maps every selected file row to the ticked mailbox named in the box, typed or picked.
        /// </summary>
        private void btnMap_Click(object sender, EventArgs e)
        {
            CDestination destination = TickedMailboxes().FirstOrDefault(x => string.Equals(x.MailId, cbMailbox.Text.Trim(), StringComparison.OrdinalIgnoreCase));
            if (destination == null)
            {
                MessageBox.Show("Please choose one of the ticked mailboxes.", m_strMessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            foreach (DataGridViewRow row in dgFiles.SelectedRows)
            {
                row.Tag = destination;
                row.Cells[1].Value = destination.MailId;
            }
        }

        public void ValidateMapping(string strTitle, ref bool bIsValid)
        {
            string strMessage = null;
            if (dgFiles.Rows.Count == 0)
                strMessage = "Please add PST/OST file(s).";
            else if (string.IsNullOrEmpty(m_CredtionalInfo.AccessToken))
                strMessage = "Please connect to Office 365 first.";
            else if (dgFiles.Rows.Cast<DataGridViewRow>().Any(r => r.Tag == null))
                strMessage = "Please map every file to a mailbox.";
            else
                strMessage = dgFiles.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[0].Value).Where(x => !File.Exists(x)).Select(x => "File not found: " + x).FirstOrDefault();
            bIsValid = strMessage == null;
            if (!bIsValid)
            {
                MessageBox.Show(strMessage, strTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Adds to the list given (the wizard's pages share that instance). The id that counts
        /// against the licence and keys the duplicate store is the hash of the file's path.
        /// </summary>
        public void GetMappedList(ref List<CMapping> lstMapping)
        {
            foreach (DataGridViewRow row in dgFiles.Rows)
            {
                string strFile = (string)row.Cells[0].Value;
                CDestination destination = (CDestination)row.Tag;
                string strId;
                using (MD5 md5 = MD5.Create())
                {
                    strId = BitConverter.ToString(md5.ComputeHash(Encoding.UTF8.GetBytes(strFile.ToLowerInvariant()))).Replace("-", "");
                }
                lstMapping.Add(new CMapping
                {
                    SourceDetail = new CSource { SourcePath = strFile, SourcePstId = strId },
                    DestinationDetail = new CDestination { MailId = destination.MailId, DisplayName = destination.DisplayName, Type = destination.Type, IsSelected = true, CredtionalInfo = m_CredtionalInfo }
                });
            }
        }
    }
}
