/*
 * Third page of the PST/OST wizard: a tree of each mapped file's folders with their item counts and
 * check boxes (ticking a node ticks everything under it), and the job's filters: item kinds, a
 * date range, a separate destination folder, incremental runs, empty and deleted folders, folder
 * hierarchy and the upload time-out. ReadTreeNode writes the ticks back into the folder details
 * and GetSelectedFilters copies the filters into the job's CFilters.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using PstToOffice365Implementation;

namespace PstToOffice365
{
    /// <summary>
    /// Page that lists each mapped file's folders as a tick tree and collects the job filters.
    /// showEnumeratedList must run after the mappings' Folders are filled. bValidate and
    /// ValidateFilter check the page. ReadTreeNode and GetSelectedFilters then copy the user's
    /// choices out.
    /// </summary>
    public class CReviewSelectedFolderUserControl : UserControl
    {
        /// <summary>
        /// This holds the caller's list object itself, not a copy, so mappings added to it after
        /// construction still appear when showEnumeratedList runs.
        /// </summary>
        List<CMapping> m_MappedList;
        /// <summary>
        /// Folder nodes carry their CfolderDetails in Tag; the one top node per file has no Tag,
        /// and every check below skips it by testing the Tag type.
        /// </summary>
        TreeView tvFolders = new TreeView { Name = "tvFolders", Location = new Point(10, 35), Size = new Size(490, 440), CheckBoxes = true };
        CheckBox cbEmail = new CheckBox { Name = "cbEmail", Text = "Mail", Checked = true, Location = new Point(520, 35), AutoSize = true };
        CheckBox cbContact = new CheckBox { Name = "cbContact", Text = "Contacts", Checked = true, Location = new Point(600, 35), AutoSize = true };
        CheckBox cbCalendar = new CheckBox { Name = "cbCalendar", Text = "Calendar", Checked = true, Location = new Point(700, 35), AutoSize = true };
        CheckBox cbTask = new CheckBox { Name = "cbTask", Text = "Tasks", Checked = true, Location = new Point(800, 35), AutoSize = true };
        /// <summary>
        /// Unticked by default, so dtpStart and dtpEnd are ignored by validation and by
        /// GetSelectedFilters until the user ticks it.
        /// </summary>
        CheckBox cbDateFilter = new CheckBox { Name = "cbDateFilter", Text = "Only items dated from", Location = new Point(520, 72), AutoSize = true };
        DateTimePicker dtpStart = new DateTimePicker { Name = "dtpStart", Format = DateTimePickerFormat.Short, Location = new Point(690, 70), Width = 110 };
        DateTimePicker dtpEnd = new DateTimePicker { Name = "dtpEnd", Format = DateTimePickerFormat.Short, Location = new Point(835, 70), Width = 110 };
        /// <summary>
        /// The text box is read only while this box is ticked; its text is otherwise neither
        /// validated nor stored.
        /// </summary>
        CheckBox cbSeparateFolder = new CheckBox { Name = "cbSeparateFolder", Text = "Migrate into a separate folder:", Location = new Point(520, 107), AutoSize = true };
        TextBox tbSeparateFolder = new TextBox { Name = "tbSeparateFolder", Location = new Point(735, 105), Width = 210 };
        CheckBox cbSkipIncremental = new CheckBox { Name = "cbSkipIncremental", Text = "Skip items an earlier run migrated (incremental)", Checked = true, Location = new Point(520, 142), AutoSize = true };
        CheckBox cbExcludeEmpty = new CheckBox { Name = "cbExcludeEmpty", Text = "Exclude empty folders", Location = new Point(520, 172), AutoSize = true };
        CheckBox cbExcludeDeleted = new CheckBox { Name = "cbExcludeDeleted", Text = "Exclude the Deleted Items folder", Location = new Point(520, 202), AutoSize = true };
        CheckBox cbSkipHierarchy = new CheckBox { Name = "cbSkipHierarchy", Text = "Put every folder at the top level", Location = new Point(520, 232), AutoSize = true };
        CheckBox cbSkipLevels = new CheckBox { Name = "cbSkipLevels", Text = "Skip the first folder levels:", Location = new Point(520, 262), AutoSize = true };
        /// <summary>
        /// Range 1 to 10; read only when cbSkipLevels is ticked, otherwise the filter's skipLevel
        /// is 0.
        /// </summary>
        NumericUpDown nudSkipLevel = new NumericUpDown { Name = "nudSkipLevel", Minimum = 1, Maximum = 10, Location = new Point(735, 260), Width = 50 };
        /// <summary>
        /// Minutes, 1 to 60, starting at 5; copied as an int into UploadingTime.
        /// </summary>
        NumericUpDown nudUploadTime = new NumericUpDown { Name = "nudUploadTime", Minimum = 1, Maximum = 60, Value = 5, Location = new Point(735, 295), Width = 50 };

        public CReviewSelectedFolderUserControl(List<CMapping> MappedList)
        {
            m_MappedList = MappedList;
            BackColor = Color.White;
            Controls.AddRange(new Control[] {
                new Label { Text = "Select the folders to migrate", Location = new Point(10, 10), AutoSize = true, ForeColor = SystemColors.Highlight },
                new Label { Text = "Filters", Location = new Point(520, 10), AutoSize = true, ForeColor = SystemColors.Highlight },
                new Label { Text = "to", Location = new Point(810, 74), AutoSize = true },
                new Label { Text = "Upload time-out (minutes):", Location = new Point(520, 297), AutoSize = true },
                tvFolders, cbEmail, cbContact, cbCalendar, cbTask, cbDateFilter, dtpStart, dtpEnd, cbSeparateFolder, tbSeparateFolder,
                cbSkipIncremental, cbExcludeEmpty, cbExcludeDeleted, cbSkipHierarchy, cbSkipLevels, nudSkipLevel, nudUploadTime });
            // Only the user's own ticks spread down; the ticks set here come back as Unknown.
            tvFolders.AfterCheck += (s, e) => { if (e.Action != TreeViewAction.Unknown) SetChecked(e.Node.Nodes, e.Node.Checked); };
        }

        /// <summary>
        /// Depth-first, it ticks or unticks every descendant. Each assignment raises AfterCheck
        /// with Action Unknown, which the handler ignores, so the descent happens only here and not
        /// once per event.
        /// </summary>
        static void SetChecked(TreeNodeCollection nodes, bool bChecked)
        {
            foreach (TreeNode node in nodes)
            {
                node.Checked = bChecked;
                SetChecked(node.Nodes, bChecked);
            }
        }

        /// <summary>
        /// Flattens the tree lazily in pre-order, each node before its children, across all top
        /// nodes.
        /// </summary>
        static IEnumerable<TreeNode> AllNodes(TreeNodeCollection nodes)
        {
            return nodes.Cast<TreeNode>().SelectMany(x => new[] { x }.Concat(AllNodes(x.Nodes)));
        }

        /// <summary>
        /// One ticked top node per mapped file; each folder goes under the node of its parent path
        /// (the enumeration lists parents first) and carries its CfolderDetails in Tag.
        /// </summary>
        public void showEnumeratedList()
        {
            // Clearing first lets the page be shown again without duplicate nodes; every node is
            // rebuilt ticked, so earlier unticks are lost.
            tvFolders.Nodes.Clear();
            foreach (CMapping mapping in m_MappedList)
            {
                TreeNode root = tvFolders.Nodes.Add(Path.GetFileName(mapping.SourceDetail.SourcePath) + " -> " + mapping.DestinationDetail.MailId);
                root.Checked = true;
                root.ImageIndex = root.SelectedImageIndex = mapping.SourceDetail.IImageIndex;
                // Keyed by full folder path and rebuilt per file, so the same path in two files
                // never attaches to the wrong tree.
                Dictionary<string, TreeNode> nodes = new Dictionary<string, TreeNode>();
                foreach (CfolderDetails folder in mapping.SourceDetail.Folders)
                {
                    int nSlash = folder.FolderName.LastIndexOf('\\');
                    // For "Inbox\Sub", nSlash is 5 and the parent key is "Inbox". A name with no
                    // backslash (-1), one starting with one (0), or a parent not yet added falls
                    // back to the file's top node.
                    TreeNode parent = nSlash > 0 && nodes.ContainsKey(folder.FolderName.Substring(0, nSlash)) ? nodes[folder.FolderName.Substring(0, nSlash)] : root;
                    // Shows only the last path segment plus the count: "Inbox\Sub" with 12 items
                    // becomes "Sub (12)". With nSlash -1, Substring(0) keeps the whole name.
                    TreeNode node = parent.Nodes.Add(folder.FolderName.Substring(nSlash + 1) + " (" + folder.itemCount + ")");
                    node.Tag = folder;
                    node.Checked = true;
                    node.ImageIndex = node.SelectedImageIndex = folder.iImageIndex;
                    // Registered under the full path so later children find it; a repeated path
                    // overwrites the entry, and later children attach to the newer node.
                    nodes[folder.FolderName] = node;
                }
            }
            tvFolders.ExpandAll();
        }

        public bool bValidate()
        {
            // True only when at least one folder node is ticked; ticked top nodes alone do not
            // count.
            return AllNodes(tvFolders.Nodes).Any(x => x.Tag is CfolderDetails && x.Checked);
        }

        /// <summary>
        /// Checks run in order and the first failure sets strMessage and returns false. On success
        /// strMessage is left untouched. Dates compare by day only, so a range starting and ending
        /// on the same day passes.
        /// </summary>
        public bool ValidateFilter(ref string strMessage)
        {
            if (!cbEmail.Checked && !cbContact.Checked && !cbCalendar.Checked && !cbTask.Checked)
                strMessage = "Please select at least one item type.";
            else if (cbDateFilter.Checked && dtpStart.Value.Date > dtpEnd.Value.Date)
                strMessage = "The start date must not be later than the end date.";
            else if (cbSeparateFolder.Checked && string.IsNullOrWhiteSpace(tbSeparateFolder.Text))
                strMessage = "Please enter the name of the separate folder.";
            else if (cbSkipHierarchy.Checked && cbSkipLevels.Checked)
                strMessage = "Please choose either to put every folder at the top level or to skip folder levels.";
            else
                return true;
            return false;
        }

        public void ReadTreeNode()
        {
            // Tag holds the same CfolderDetails object as the mapping's Folders list, so setting
            // bIncluded here changes the mapping directly. Each node is read on its own, so a
            // ticked child under an unticked parent stays included.
            foreach (TreeNode node in AllNodes(tvFolders.Nodes).Where(x => x.Tag is CfolderDetails))
            {
                ((CfolderDetails)node.Tag).bIncluded = node.Checked;
            }
        }

        /// <summary>
        /// The date range covers the whole end day; without the date filter DateFilter stays null,
        /// which the engine reads as "every date".
        /// </summary>
        public void GetSelectedFilters(CFilters filters)
        {
            filters.ItemFilter = new Citems { Email = cbEmail.Checked, Contact = cbContact.Checked, Calendar = cbCalendar.Checked, Task = cbTask.Checked };
            // The end picker's date at midnight plus one day minus one tick gives 23:59:59.9999999
            // of the chosen end day.
            filters.DateFilter = cbDateFilter.Checked ? new CDate { StartDate = dtpStart.Value.Date, EndDate = dtpEnd.Value.Date.AddDays(1).AddTicks(-1) } : null;
            // Trimmed here; null when the box is unticked, even if text was typed.
            filters.SeparateFolder = cbSeparateFolder.Checked ? tbSeparateFolder.Text.Trim() : null;
            filters.UploadingTime = (int)nudUploadTime.Value;
            filters.SkipIncremental = cbSkipIncremental.Checked;
            filters.ExcludeEmptyFolder = cbExcludeEmpty.Checked;
            filters.ExcludeDeletedFolder = cbExcludeDeleted.Checked;
            filters.skipFolderHirerachy = cbSkipHierarchy.Checked;
            filters.skipFirtstFolderHirerachy = cbSkipLevels.Checked;
            // Zero when level skipping is off, so the NumericUpDown's minimum of 1 never reaches
            // the filter in that case.
            filters.skipLevel = cbSkipLevels.Checked ? (int)nudSkipLevel.Value : 0;
        }
    }
}
