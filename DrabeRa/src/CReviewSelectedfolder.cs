/*
 * The IMAP wizard's folder review page: one tree per mapped mailbox, its folders nested by their
 * backslash paths, each with a check box (checking a node checks the folders under it), and the
 * filter options of ISourceFilter that the IMAP engines apply: a date range, skipping items an
 * earlier run copied, leaving out empty folders and the deleted items folder, a separate top
 * folder at the destination and the upload time-out. The wizard shares its mapping list with this
 * page: showMailboxes draws it, ValidateSelectedFolder writes the ticks back into the folders,
 * ValidateFilters checks the options and GetSourceFilter copies them into the job's filter.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using CLoud_Interfaces;

namespace DrabeRa
{
    public class CReviewSelectedfolder : UserControl
    {
        List<IMapping> m_SourceDestinationMapping;
        TreeView tvFolders = new TreeView { Name = "tvFolders", Location = new Point(15, 35), Size = new Size(600, 440), CheckBoxes = true };
        CheckBox chkDateFilter = new CheckBox { Name = "chkDateFilter", Text = "Migrate only items dated between:", Location = new Point(15, 25), AutoSize = true };
        DateTimePicker dtpStartDate = new DateTimePicker { Name = "dtpStartDate", Location = new Point(80, 52), Size = new Size(130, 21), Format = DateTimePickerFormat.Short, Value = DateTime.Today.AddYears(-1), Enabled = false };
        DateTimePicker dtpEndDate = new DateTimePicker { Name = "dtpEndDate", Location = new Point(80, 79), Size = new Size(130, 21), Format = DateTimePickerFormat.Short, Value = DateTime.Today, Enabled = false };
        CheckBox chkSkipIncremental = new CheckBox { Name = "chkSkipIncremental", Text = "Skip items an earlier run of this job migrated", Location = new Point(15, 115), AutoSize = true, Checked = true };
        CheckBox chkEmptyFolder = new CheckBox { Name = "chkEmptyFolder", Text = "Leave out empty folders", Location = new Point(15, 140), AutoSize = true };
        CheckBox chkDeletedFolder = new CheckBox { Name = "chkDeletedFolder", Text = "Leave out the deleted items folder (Trash, Bin)", Location = new Point(15, 165), AutoSize = true };
        CheckBox chkSeparateFolder = new CheckBox { Name = "chkSeparateFolder", Text = "Migrate into a separate top folder named:", Location = new Point(15, 195), AutoSize = true };
        TextBox tbSeparateFolder = new TextBox { Name = "tbSeparateFolder", Location = new Point(35, 220), Size = new Size(245, 21), Enabled = false };
        NumericUpDown nudTimeOut = new NumericUpDown { Name = "nudTimeOut", Location = new Point(200, 253), Size = new Size(60, 21), Minimum = 1, Maximum = 60, Value = 5 };

        public CReviewSelectedfolder(string strMessageTitle, List<IMapping> sourceDestinationMapping)
        {
            m_SourceDestinationMapping = sourceDestinationMapping;
            BackColor = Color.FromArgb(244, 248, 249);
            Size = new Size(994, 488);
            Font = new Font("Microsoft Sans Serif", 9F);
            GroupBox gbFilters = new GroupBox { Text = "Filters", Location = new Point(630, 10), Size = new Size(350, 465) };
            gbFilters.Controls.AddRange(new Control[]
            {
                chkDateFilter, new Label { Text = "From:", Location = new Point(35, 55), AutoSize = true }, dtpStartDate,
                new Label { Text = "To:", Location = new Point(35, 82), AutoSize = true }, dtpEndDate,
                chkSkipIncremental, chkEmptyFolder, chkDeletedFolder, chkSeparateFolder, tbSeparateFolder,
                new Label { Text = "Upload time-out (minutes):", Location = new Point(15, 255), AutoSize = true }, nudTimeOut
            });
            Controls.AddRange(new Control[] { new Label { Text = "Select the folders to migrate:", Location = new Point(15, 12), AutoSize = true }, tvFolders, gbFilters });
            chkDateFilter.CheckedChanged += (sender, e) => dtpStartDate.Enabled = dtpEndDate.Enabled = chkDateFilter.Checked;
            chkSeparateFolder.CheckedChanged += (sender, e) => tbSeparateFolder.Enabled = chkSeparateFolder.Checked;
            // Only the user's own ticks spread down; the ticks set here raise the event again with
            // an unknown action and stop.
            tvFolders.AfterCheck += (sender, e) => { if (e.Action != TreeViewAction.Unknown) CheckChildren(e.Node.Nodes, e.Node.Checked); };
        }

        private static void CheckChildren(TreeNodeCollection nodes, bool bChecked)
        {
            foreach (TreeNode node in nodes)
            {
                node.Checked = bChecked;
                CheckChildren(node.Nodes, bChecked);
            }
        }

        /// <summary>
        /// Draws a mailbox node per mapping and its folders under it, ticked as the folders are
        /// selected (the enumerator selects them all).
        /// </summary>
        public void showMailboxes()
        {
            tvFolders.BeginUpdate();
            tvFolders.Nodes.Clear();
            foreach (IMapping mapping in m_SourceDestinationMapping)
            {
                TreeNode mailboxNode = tvFolders.Nodes.Add(mapping.GetSourceObject().GetName() + "  >>  " + mapping.GetDestinationObject().GetUserEmailId());
                mailboxNode.Checked = true;
                Dictionary<string, TreeNode> folderNodes = new Dictionary<string, TreeNode>();
                // In path order a parent comes before its subfolders.
                foreach (IFolderInfo folder in (mapping.GetSourceObject().GetFolderInfo() ?? new List<IFolderInfo>()).OrderBy(x => x.getFolderPath(), StringComparer.Ordinal))
                {
                    string strPath = folder.getFolderPath();
                    int nParent = strPath.LastIndexOf('\\');
                    TreeNode parentNode = nParent > 0 && folderNodes.ContainsKey(strPath.Substring(0, nParent)) ? folderNodes[strPath.Substring(0, nParent)] : mailboxNode;
                    TreeNode folderNode = parentNode.Nodes.Add(folder.getFolderName() + " (" + folder.getFolderItemCount() + ")");
                    folderNode.Tag = folder;
                    folderNode.Checked = folder.getselected();
                    folderNodes[strPath] = folderNode;
                }
            }
            tvFolders.ExpandAll();
            tvFolders.EndUpdate();
        }

        /// <summary>
        /// Writes each folder's tick into its folder info; true when at least one folder is ticked.
        /// </summary>
        public bool ValidateSelectedFolder()
        {
            bool bSelected = false;
            foreach (TreeNode mailboxNode in tvFolders.Nodes)
                bSelected |= SetSelected(mailboxNode.Nodes);
            return bSelected;
        }

        private static bool SetSelected(TreeNodeCollection nodes)
        {
            bool bSelected = false;
            foreach (TreeNode node in nodes)
            {
                ((IFolderInfo)node.Tag).setselected(node.Checked);
                bSelected |= node.Checked;
                bSelected |= SetSelected(node.Nodes);
            }
            return bSelected;
        }

        public void ValidateFilters(ref string strError)
        {
            if (chkDateFilter.Checked && dtpStartDate.Value.Date > dtpEndDate.Value.Date)
                strError = "The start date must not be later than the end date.";
            else if (chkSeparateFolder.Checked && tbSeparateFolder.Text.Trim() == "")
                strError = "Please enter the name of the separate folder.";
            else if (chkSeparateFolder.Checked && tbSeparateFolder.Text.IndexOfAny(new[] { '\\', '/' }) >= 0)
                strError = "The separate folder name must not contain \\ or /.";
        }

        /// <summary>
        /// The options the page does not offer are set off and empty, so the job file holds no
        /// unset values.
        /// </summary>
        public void GetSourceFilter(ISourceFilter sourceFilter)
        {
            sourceFilter.SetDateModificationCheck(chkDateFilter.Checked);
            sourceFilter.SetStartDate(dtpStartDate.Value.Date);
            sourceFilter.SetEndDate(dtpEndDate.Value.Date);
            sourceFilter.SetSkipIncrementalCheck(chkSkipIncremental.Checked);
            sourceFilter.SetEmptyFolder(chkEmptyFolder.Checked);
            sourceFilter.SetDeletdFolder(chkDeletedFolder.Checked);
            sourceFilter.SetwithfolderSeparateCheckCheck(chkSeparateFolder.Checked);
            sourceFilter.SetFullHirerachySepratefolder(chkSeparateFolder.Checked ? tbSeparateFolder.Text.Trim() : "");
            sourceFilter.SetwithoutfolderSeparateCheckCheck(false);
            sourceFilter.SetWithoutFullHirerachySepratefolder("");
            sourceFilter.SetIsAllMailSeprateFolderCheck(false);
            sourceFilter.GetIsAllMailSeprateFolderName("");
            sourceFilter.SetTimeOut((int)nudTimeOut.Value);
        }
    }
}
