/*
 * Keeps a list of destination mailboxes (CDestination entries, each with a tick flag) and mirrors
 * it in a three-column grid of tick, name and address. The list comes from one of three sources: a
 * modal loading form that fetches user mailboxes, one that fetches group mailboxes, or a CSV file.
 * Each source clears the list and then rebuilds both the list and the grid. The grid's tick
 * column, the Select All box and the search box all write back into the list by matching the
 * address column case-insensitively. The bChecked flag stops code-driven changes to Select All
 * from acting as user clicks, and GetSelectedlist hands the whole list to the caller.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GraphTokenGenrator;
using GraphHandler;
using PstToOffice365Implementation;
using ProjectAttributes;
using CCommonClass;
using System.Globalization;
using CsvHelper;
using CsvHelper.Configuration;
using CsvHelper.TypeConversion;

namespace PstToOffice365
{
    public partial class CListMailboxUserControl : UserControl
    {
        /// <summary>
        /// Set to the search text's length on each filtering pass in Searchboxtb_TextChanged.
        /// </summary>
        private int iLastSearchLength;
        /// <summary>
        /// Title for message boxes and the open-file dialog; stays null when no project attribute
        /// is given.
        /// </summary>
        private string m_strMessageTitle;
        /// <summary>
        /// Passed on unchanged to every loading form this control opens.
        /// </summary>
        private CProjectAttribute m_projectAttribute;

        /// <summary>
        /// Both fetch buttons read AccessToken from this, and every CDestination built here carries
        /// this same reference.
        /// </summary>
        CCredtionalInfo m_CredtionalInfo = null;
        /// <summary>
        /// Holds the full set of listed mailboxes, ticked or not. The grid may show only a filtered
        /// subset of it, so this list, not the grid, holds the real tick state.
        /// </summary>
        List<CDestination> m_SelectedMailboxes = new List<CDestination>();
        /// <summary>
        /// Raised around every code-driven change to cbSelectAll.Checked so that
        /// cbSelectAll_CheckedChanged returns without touching the rows or the list.
        /// </summary>
        bool bChecked = false;
        /// <summary>
        /// Both arguments are optional; without a project attribute the message title stays null.
        /// </summary>
        public CListMailboxUserControl(CCredtionalInfo CredtionalInfo = null, CProjectAttribute projectAttribute = null)
        {
            InitializeComponent();
            m_CredtionalInfo = CredtionalInfo;
            if (projectAttribute != null)
            {
                m_strMessageTitle = projectAttribute.GetMessageTitle();
                m_projectAttribute = projectAttribute;

            }

        }

        /// <summary>
        /// Fetches user mailboxes only when an access token is present. An error string from the
        /// loading form is shown to the user; an empty result leaves the current list and grid as
        /// they were.
        /// </summary>
        private void btnlistMailbox_Click(object sender, EventArgs e)
        {
            try
            {
                if ((!string.IsNullOrEmpty(m_CredtionalInfo.AccessToken)))
                {
                    string strType = "UserMailbox";
                    string strErrors = "";
                    Cloadingform objloadingform = new Cloadingform(strType, m_CredtionalInfo, null, m_projectAttribute);
                    // ShowDialog blocks until the loading form closes, so the error and result
                    // reads below see its final state.
                    objloadingform.ShowDialog();
                    objloadingform.ReturnError(ref strErrors);
                    if (string.IsNullOrEmpty(strErrors))
                    {
                        List<CUserProperty> lstUserMailboxUsers = new List<CUserProperty>();
                        objloadingform.ReturnUserMailbox(ref lstUserMailboxUsers);

                        if (lstUserMailboxUsers.Count > 0)
                        {

                            // The list is cleared here because showMailboxUser only appends to it.
                            m_SelectedMailboxes.Clear();
                            showMailboxUser(lstUserMailboxUsers);

                        }
                    }
                    else
                    {
                        MessageBox.Show(strErrors, m_strMessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }
                    objloadingform.Dispose();
                }
                else
                {
                    MessageBox.Show("Please Connect first", m_strMessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                }

            }
            catch (Exception ex)
            {
                CLogger objCLogs = CLogger.GetInstance();
                objCLogs.WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));


            }
        }
        /// <summary>
        /// Rebuilds the grid from fetched users and appends one ticked CDestination per user, with
        /// the UPN as its address. Callers clear m_SelectedMailboxes first, so the list and the
        /// grid hold the same entries in the same order.
        /// </summary>
        private void showMailboxUser(List<CUserProperty> mailboxUserlist)
        {
            try
            {

                showmbUserGroupDg.Rows.Clear();
                // Select All is set with bChecked raised, so the handler skips its row loop; it
                // matches every new row starting ticked.
                bChecked = true;
                cbSelectAll.Checked = true;
                bChecked = false;

                // Column 0 is the tick, 1 the name and 2 the address; the other handlers find list
                // entries through column 2.
                showmbUserGroupDg.Columns[1].Visible = true;
                showmbUserGroupDg.Columns[1].HeaderText = "User Name";

                showmbUserGroupDg.Columns[2].HeaderText = "User Principal Name";

                foreach (CUserProperty user in mailboxUserlist)
                {
                    CDestination cDestination = new CDestination()
                    {
                        MailId = user.UserPrincipalName,
                        DisplayName = user.DisplayName,
                        Type = "UserMailbox",
                        CredtionalInfo = m_CredtionalInfo,
                        IsSelected = true
                    };

                    m_SelectedMailboxes.Add(cDestination);

                    showmbUserGroupDg.Rows.Add(new object[] { true, user.DisplayName,  user.UserPrincipalName });

                }
            }
            catch (Exception ex)
            {
                CLogger objCLogs = CLogger.GetInstance();
                objCLogs.WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));

            }
        }
        /// <summary>
        /// Same flow as the user button, but it passes "GroupMailbox" to the loading form and reads
        /// groups back through ReturnGroupMailbox.
        /// </summary>
        private void btnGroupList_Click(object sender, EventArgs e)
        {
            try
            {
                if ((!string.IsNullOrEmpty(m_CredtionalInfo.AccessToken)))
                {
                    string strType = "GroupMailbox";
                    string strErrors = "";
                    Cloadingform objloadingform = new Cloadingform(strType, m_CredtionalInfo, null, m_projectAttribute);
                    objloadingform.ShowDialog();
                    objloadingform.ReturnError(ref strErrors);
                    if (string.IsNullOrEmpty(strErrors))
                    {

                        List<CGroupProperty> lstGroupMailboxUsers = new List<CGroupProperty>();
                        objloadingform.ReturnGroupMailbox(ref lstGroupMailboxUsers);

                        if (lstGroupMailboxUsers.Count > 0)
                        {

                            // Cleared first because showGroupMailBox only appends.
                            m_SelectedMailboxes.Clear();
                            showGroupMailBox(lstGroupMailboxUsers);

                        }
                    }
                    else
                    {
                        MessageBox.Show(strErrors, m_strMessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }
                    objloadingform.Dispose();
                }
                else
                {
                    MessageBox.Show("Please Connect first", m_strMessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                }

            }
            catch (Exception ex)
            {
                CLogger objCLogs = CLogger.GetInstance();
                objCLogs.WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));


            }
        }

        /// <summary>
        /// Same as showMailboxUser, but it fills the columns from the group's displayName and mail.
        /// </summary>
        private void showGroupMailBox(List<CGroupProperty> mailboxGrouprlist)
        {
            try
            {

                showmbUserGroupDg.Rows.Clear();
                bChecked = true;
                cbSelectAll.Checked = true;
                bChecked = false;

                showmbUserGroupDg.Columns[1].Visible = true;
                showmbUserGroupDg.Columns[1].HeaderText = "group name";

                showmbUserGroupDg.Columns[2].HeaderText = "group mail ID";

                foreach (CGroupProperty user in mailboxGrouprlist)
                {
                    // The stored Type is "Group", not the "GroupMailbox" string passed to the
                    // loading form.
                    CDestination cDestination = new CDestination()
                    {
                        MailId = user.mail,
                        DisplayName = user.displayName,
                        Type = "Group",
                        CredtionalInfo = m_CredtionalInfo,
                        IsSelected=true
                    };

                    m_SelectedMailboxes.Add(cDestination);

                    showmbUserGroupDg.Rows.Add(new object[] { true, user.displayName, user.mail });

                }
            }
            catch (Exception ex)
            {
                CLogger objCLogs = CLogger.GetInstance();
                objCLogs.WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));

            }
        }

        /// <summary>
        /// Runs only on user clicks (bChecked false). It copies the box's state into every row now
        /// in the grid and into the matching list entry. With a search filter active, only the
        /// visible rows change; entries hidden by the filter keep their ticks.
        /// </summary>
        private void cbSelectAll_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (!bChecked)
                {

                    foreach (DataGridViewRow r in showmbUserGroupDg.Rows)
                    {
                        // The tick cell is looked up by the designer's column name "SelectUser";
                        // the address is read from index 2.
                        DataGridViewCheckBoxCell chkCell = (DataGridViewCheckBoxCell)r.Cells["SelectUser"];

                        if (chkCell.ReadOnly == false)
                        {
                            chkCell.Value = cbSelectAll.Checked;
                        }
                        string tempUserEmail = r.Cells[2]?.Value.ToString();
                        if (tempUserEmail != null)
                        {
                            // If two entries share an address, FirstOrDefault takes the first one.
                            var objCUserMailbox = m_SelectedMailboxes.Where(x => x.MailId.ToLower() == tempUserEmail.ToLower()).FirstOrDefault();
                            objCUserMailbox.IsSelected = cbSelectAll.Checked;
                        }

                    }
                }

            }
            catch (Exception ex)
            {
                CLogger objCLogs = CLogger.GetInstance();
                objCLogs.WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));

            }
        }
        /// <summary>
        /// Assigns the field's own list object, not a copy, so later ticks in this control show up
        /// in the caller's list. Unticked entries are included, and the caller must check
        /// IsSelected.
        /// </summary>
        public void GetSelectedlist(ref List<CDestination> SelectedMailboxList)
        {
            try
            {
                SelectedMailboxList = m_SelectedMailboxes;

            }
            catch (Exception ex)
            {
                CLogger objCLogs = CLogger.GetInstance();
                objCLogs.WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));


            }
        }

        /// <summary>
        /// Holds the text of the last filtering pass and is read inside the filter lambda.
        /// </summary>
        string strLastSearch = "";
        private void Searchboxtb_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // Layout is suspended while rows are cleared and re-added, and resumed after the
                // branch.
                showmbUserGroupDg.SuspendLayout();
                // Skips the placeholder text, which Searchboxtb_Leave writes back and which fires
                // this handler. Empty text passes the check, and since every string contains "",
                // clearing the box shows the full list again.
                if (Searchboxtb.Text != "Search by Username or User Principal Name")
                {
                    iLastSearchLength = Searchboxtb.Text.Length;
                    strLastSearch = Searchboxtb.Text;
                    List<CDestination> lstSearchuser = m_SelectedMailboxes.Where(x => (x.MailId.ToLower().Contains(strLastSearch.ToLower()) || (x.DisplayName.ToLower().Contains(strLastSearch.ToLower())))).ToList<CDestination>();

                    if (lstSearchuser.Count > 0)
                    {
                        // The grid is emptied in both branches, so a search with no matches leaves
                        // an empty grid.
                        showmbUserGroupDg.Rows.Clear();

                        foreach (CDestination objMailboxuser in lstSearchuser)
                        {
                            showmbUserGroupDg.Rows.Add(new object[] { objMailboxuser.IsSelected, objMailboxuser.DisplayName, objMailboxuser.MailId});
                        }
                    }
                    else
                    {
                        showmbUserGroupDg.Rows.Clear();
                    }

                    // Select All reflects the whole list, not just the filtered rows: it is ticked
                    // only when every entry is ticked. An empty list counts 0 == 0 and ticks it.
                    var listoftrue = m_SelectedMailboxes.Where(x => x.IsSelected).ToList<CDestination>();

                    if (listoftrue.Count() == m_SelectedMailboxes.Count())
                    {
                        // bChecked is raised so this assignment does not push the value back into
                        // every row.
                        bChecked = true;
                        cbSelectAll.Checked = true;
                        bChecked = false;
                    }
                    else
                    {
                        bChecked = true;
                        cbSelectAll.Checked = false;
                        bChecked = false;
                    }
                }
                showmbUserGroupDg.ResumeLayout();
            }
            catch (Exception ex)
            {
                CLogger objCLogs = CLogger.GetInstance();
                objCLogs.WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));

            }
        }

        /// <summary>
        /// A gray fore colour marks the placeholder. Clearing it fires TextChanged with empty text,
        /// which lists every entry.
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
        /// Mirrors the Enter handler, so a click also clears the placeholder.
        /// </summary>
        private void Searchboxtb_Click(object sender, EventArgs e)
        {
            if (Searchboxtb.ForeColor == Color.Gray)
            {
                Searchboxtb.Text = "";
                Searchboxtb.ForeColor = Color.Black;
            }
        }

        private void CListMailboxUserControl_VisibleChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Restores the gray placeholder when the box is left empty; the TextChanged this fires is
        /// skipped by the placeholder check.
        /// </summary>
        private void Searchboxtb_Leave(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(Searchboxtb.Text))
            {
                Searchboxtb.ForeColor = Color.Gray;
                Searchboxtb.Text = "Search by Username or User Principal Name";
            }

        }

        /// <summary>
        /// Fires as soon as a cell becomes dirty, before the edit is committed. CommitEdit pushes
        /// the new tick into the cell, so Value holds the state just chosen rather than the old
        /// one.
        /// </summary>
        private void showmbUserGroupDg_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            try
            {
                // Only the tick column reacts here; the name and address columns are read-only in
                // the designer.
                if (showmbUserGroupDg.CurrentCell.ColumnIndex == 0)
                {
                    this.showmbUserGroupDg.CommitEdit(DataGridViewDataErrorContexts.Commit);

                    // The cast relies on every row being added with a bool in column 0, which all
                    // the Rows.Add calls in this control do.
                    bool bSelected = (bool)showmbUserGroupDg.CurrentCell.Value;

                    int selectrow = showmbUserGroupDg.CurrentCell.RowIndex;
                    string strTemp = showmbUserGroupDg.Rows[selectrow].Cells[2]?.Value.ToString();

                    // The matching entry is found by the row's address, ignoring case, as in the
                    // Select All handler.
                    var objCUserMailbox = m_SelectedMailboxes.Where(x => x.MailId.ToLower() == strTemp.ToLower()).FirstOrDefault();
                    objCUserMailbox.IsSelected = bSelected;

                    // Select All is recalculated across the whole list after each single tick,
                    // with bChecked raised around the change.
                    var listoftrue = m_SelectedMailboxes.Where(x => x.IsSelected).ToList<CDestination>();

                    if (listoftrue.Count() == m_SelectedMailboxes.Count())
                    {
                        bChecked = true;
                        cbSelectAll.Checked = true;
                        bChecked = false;
                    }
                    else
                    {
                        bChecked = true;
                        cbSelectAll.Checked = false;
                        bChecked = false;
                    }
                }
            }
            catch (Exception ex)
            {
                CLogger objCLogs = CLogger.GetInstance();
                objCLogs.WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));

            }
        }

        /// <summary>
        /// Writes a CSV holding only the header import expects ("User Name", "User Principal Name")
        /// into a folder the user picks.
        /// The file name carries a UTC timestamp down to seconds, so repeated clicks make separate
        /// files.
        /// </summary>
        private void btnDownloadSampleCsv_Click(object sender, EventArgs e)
        {
            try
            {
                using (var dialog = new FolderBrowserDialog())
                {
                    var result = dialog.ShowDialog();

                    if (result == DialogResult.OK && !string.IsNullOrWhiteSpace(dialog.SelectedPath))
                    {
                        string folderpath = dialog.SelectedPath;
                        string filename = "SampleCsv_" + DateTime.UtcNow.ToString("yyyy_MM_dd_HH_mm_ss").ToString() + ".csv";


                        string saveFilePath = Path.Combine(folderpath, filename);

                        // Comma delimiter and invariant culture, so the output does not depend on
                        // the machine's list separator.
                        var sourceconf = new CsvConfiguration(CultureInfo.InvariantCulture)
                        {
                            Delimiter = ",",
                        };
                        // Disposing the writers at the end of the using blocks flushes the row to
                        // disk.
                        using (var mystreamwriter = new StreamWriter(saveFilePath))
                        using (var csv = new CsvWriter(mystreamwriter, sourceconf))
                        {

                            csv.WriteField("User Name");
                            csv.WriteField("User Principal Name");

                            csv.NextRecord();

                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CLogger objCLogs = CLogger.GetInstance();
                objCLogs.WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));

            }
        }

        /// <summary>
        /// Imports mailboxes from a CSV file whose first row must be the header "User Principal
        /// Name" / "User Name", compared after lower-casing. Each later row becomes a ticked user
        /// mailbox. A header mismatch or a header-only file changes nothing.
        /// </summary>
        private void btnImportCsv_Click(object sender, EventArgs e)
        {
            try
            {
                OpenFileDialog openFileDialogExcel = new OpenFileDialog();
                openFileDialogExcel.Title = this.m_strMessageTitle;
                openFileDialogExcel.InitialDirectory = "";
                openFileDialogExcel.Filter = "All files|*.*|csv(*.csv);|*.csv";
                // FilterIndex is 1-based, so 2 selects the csv entry of the filter.
                openFileDialogExcel.FilterIndex = 2;
                openFileDialogExcel.RestoreDirectory = true;

                openFileDialogExcel.DefaultExt = "csv";
                if (openFileDialogExcel.ShowDialog() == DialogResult.OK)
                {
                    if (openFileDialogExcel.FileNames.Count<string>() > 0)
                    {
                        // Only the extension is checked, so the "All files" filter still ends in
                        // this message for other file types.
                        string strExtension = Path.GetExtension(openFileDialogExcel.FileName).ToLower();

                        if (strExtension != ".csv")
                        {
                            MessageBox.Show("Only (.csv) extension is accepted.", this.m_strMessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                        else
                        {
                            List<CImportHelper> records = new List<CImportHelper>();
                            // Without a header record the header row comes back as record 0 and is
                            // checked by hand below. With MissingFieldFound set to null, short
                            // rows do not throw.
                            var csvconfig = new CsvConfiguration(CultureInfo.InvariantCulture)
                            {
                                HasHeaderRecord = false,
                                MissingFieldFound = null
                            };

                            using (var readFilestream = new StreamReader(openFileDialogExcel.FileName))
                            using (var csv = new CsvReader(readFilestream, csvconfig))

                            {

                                // ToList reads the whole file before the stream closes; which
                                // column feeds which property is set by CImportHelper.
                                records = csv.GetRecords<CImportHelper>().ToList<CImportHelper>();
                            }

                            if (records.Count > 0)
                            {
                                List<CImportUser> lstimportuser = new List<CImportUser>();
                                // i marks the first row and becomes 1 after the first pass.
                                int i = 0;
                                foreach (var user in records)
                                {
                                    if (i > 0)
                                    {
                                        CImportUser objCImportUser = new CImportUser();
                                        objCImportUser.bSelected = true;
                                        objCImportUser.UserMailId = user.UserMailId;
                                        objCImportUser.UserName = user.UserName;
                                        lstimportuser.Add(objCImportUser);

                                    }
                                    else
                                    {
                                        if (user.UserMailId?.ToLower() != "user principal name")
                                        {
                                            MessageBox.Show("CSV file is not in proper format.", this.m_strMessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                                            // Breaking on a bad header leaves lstimportuser empty,
                                            // so the current list is kept.
                                            break;

                                        }
                                        if (user.UserName?.ToLower() != "user name")
                                        {

                                            MessageBox.Show("CSV file is not in proper format.", this.m_strMessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                                            break;
                                        }


                                    }
                                    i = 1;
                                }
                                if (lstimportuser.Count > 0)
                                {
                                    // Cleared first because showImportedUser only appends.
                                    m_SelectedMailboxes.Clear();
                                    showImportedUser(lstimportuser);
                                }
                            }
                        }

                    }
                }

            }
            catch (Exception ex)
            {
                CLogger objCLogs = CLogger.GetInstance();
                objCLogs.WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));

            }
        }
        /// <summary>
        /// Builds ticked UserMailbox entries from the imported rows, like showMailboxUser. The
        /// column headers are left as the last listing set them.
        /// </summary>
        private void showImportedUser(List<CImportUser> m_ImportedMailboxUser)
        {
            try
            {
                showmbUserGroupDg.Rows.Clear();
                bChecked = true;
                cbSelectAll.Checked = true;
                bChecked = false;

                foreach (CImportUser user in m_ImportedMailboxUser)
                {
                    CDestination cDestination = new CDestination()
                    {
                        MailId = user.UserMailId,
                        DisplayName = user.UserName,
                        Type = "UserMailbox",
                        CredtionalInfo = m_CredtionalInfo,
                        IsSelected = true

                    };

                    m_SelectedMailboxes.Add(cDestination);

                    showmbUserGroupDg.Rows.Add(new object[] { true, user.UserName, user.UserMailId  });

                }
            }
            catch (Exception ex)
            {
                CLogger objCLogs = CLogger.GetInstance();
                objCLogs.WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));

            }

        }

        /// <summary>
        /// Runs only when the list has entries. It writes a header taken from CImportHelper, then
        /// one row per entry, ticked or not, with its display name and address. The file name uses
        /// local time down to seconds.
        /// </summary>
        private void btnExportUser_Click(object sender, EventArgs e)
        {
            try
            {
                if (m_SelectedMailboxes.Count > 0)
                {
                    using (var dialog = new FolderBrowserDialog())
                    {
                        var result = dialog.ShowDialog();

                        if (result == DialogResult.OK && !string.IsNullOrWhiteSpace(dialog.SelectedPath))
                        {
                            string folderpath = dialog.SelectedPath;
                            string filename = "Contoso_MailboxUserExported_Csv_" + DateTime.Now.ToString("yyyy_MM_dd_HH_mm_ss").ToString() + ".csv";


                            string saveFilePath = Path.Combine(folderpath, filename);



                            using (var writer = new StreamWriter(saveFilePath))
                            using (var csvWriter = new CsvWriter(writer, CultureInfo.InvariantCulture))
                            {
                                // WriteHeader leaves its row open, so NextRecord ends it before
                                // the data rows.
                                csvWriter.WriteHeader<CImportHelper>();
                                csvWriter.NextRecord();
                                List<CImportHelper> lstimportuser = new List<CImportHelper>();
                                foreach (CDestination mailbox in m_SelectedMailboxes)
                                {
                                    CImportHelper objCImportUser = new CImportHelper();
                                    objCImportUser.UserName = mailbox.DisplayName;
                                    objCImportUser.UserMailId = mailbox.MailId;

                                    lstimportuser.Add(objCImportUser);
                                }
                                // All rows are written in one call after the list is built, in the
                                // order of m_SelectedMailboxes.
                                csvWriter.WriteRecords(lstimportuser);

                            }
                        }
                    }
                }
                else
                {
                    MessageBox.Show("Please list all Mailbox(es) to export CSV.", m_strMessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                }

            }
            catch (Exception ex)
            {
                // Any failure ends here without a message box or a log entry.
                string strmsg = ex.Message;
            }
        }
    }
}
