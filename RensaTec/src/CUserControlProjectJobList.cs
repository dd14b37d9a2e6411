/*
 * Shows the scheduled migration jobs of one project in a grid and lets the user add, start, pause,
 * resume, stop and remove them. The host calls SetProjectId first, which fills the grid; after
 * that a 20-second timer, the Refresh button and every action call RefreshJobs again. Each row's
 * Tag holds the job's GUID, and the job state shown comes from GetJobStatus, which combines the
 * Windows Task Scheduler entry with the stored job status. Selecting a row fills the summary and
 * detail grids for that job. While the job is not finished, two faster timers reload those grids
 * as long as labelLastStatus reads "Progress Status:".
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.Win32.TaskScheduler;
using ReadWriteXml;
using CCommonClass;
using MsgToOffice365Implementation;
using PstToOffice365Implementation;
using ImapToOffice365Implementation;
using ImapToImapImplementation;
using System.Xml.Linq;
using System.Linq;
using System.Drawing.Design;
using ProjectAttributes;

namespace RensaTec
{
    public partial class CUserControlProjectJobList : UserControl
    {
        /// <summary>
        /// GUID of the project whose jobs are listed. Set only by SetProjectId, and every read of
        /// jobs, statuses and summaries is keyed by it, so SetProjectId must run before any refresh
        /// or timer tick does useful work.
        /// </summary>
        private string m_strProjectGuid;
        private string m_strProjectName;
        /// <summary>
        /// GUID of the job in the currently selected grid row. It is set in
        /// dataGridViewJobsList_CurrentCellChanged and read by the toolbar buttons, the progress
        /// timers and the detail loaders.
        /// </summary>
        private string m_strJobId;
        private Dictionary<string, string> m_dJobRunningStatus;
        private CReadWriteJobStatus m_readWriteJobStatus;
        private CLogSetting m_logSetting;
        private string m_strTempPath;
        private TreeView m_treeViewSideMenu;
        private CProjectAttribute m_projectAttribute;
        /// <summary>
        /// GUID of the job that was selected at the last selection change. ShowAllProjectJobs uses
        /// it to select the same job again after the grid rows are rewritten, so a refresh does not
        /// lose the user's selection.
        /// </summary>
        private string m_strLastJobId;
        /// <summary>
        /// True only while the periodic refresh timer is rebuilding the list. It tells the
        /// selection handler to skip reloading per-folder progress, which the progress timers
        /// already keep current.
        /// </summary>
        bool bRefreshJobs = false;
        /// <summary>
        /// Index of the row last right-clicked, set just before the context menu opens. The context
        /// menu handlers read the row through it. It stays -1 until the first right-click.
        /// </summary>
        int nSelectedRow = -1;
        /// <summary>
        /// Guards JobDetailsArr in AddJobDetailInList, which is appended to from several
        /// thread-pool tasks at once; List&lt;T&gt; is not safe for concurrent Add.
        /// </summary>
        object threadlock = new object();

        /// <summary>
        /// Takes the application's side-menu tree so ReloadProjectNode can rebuild its project
        /// branch after a job is added.
        /// </summary>
        public CUserControlProjectJobList(TreeView treeView)
        {
            InitializeComponent();

            // Shared project attributes object; here it only supplies the title used on
            // confirmation message boxes.
            m_projectAttribute = CProjectAttribute.GetObject();

            m_readWriteJobStatus = new CReadWriteJobStatus();
            m_treeViewSideMenu = treeView;
            m_strLastJobId = "";
        }

        /// <summary>
        /// Switches the control to another project. It records the project identity, log setting
        /// and temp path, which the add-job form needs later, then empties all three grids and
        /// loads the job list from scratch.
        /// </summary>
        public void SetProjectId(string strProjectGuid, string strProjectName, CLogSetting logSetting, string strTempPath)
        {
            try
            {
                m_strProjectGuid = strProjectGuid;

                m_strProjectName = strProjectName;

                labelProjectName.Text = "Project: " + m_strProjectName;

                m_logSetting = logSetting;

                m_strTempPath = strTempPath;

                m_dJobRunningStatus = new Dictionary<string, string>();

                // The grids are cleared first so rows from the previous project are never reused
                // by the in-place row update in ShowAllProjectJobs.
                dataGridShowAllJobs.Rows.Clear();
                dataGridViewMigrationSummary.Rows.Clear();
                dataGridViewMigrationDetails.Rows.Clear();

                RefreshJobs();

                // Clearing the current cell raises CurrentCellChanged with no selected row, which
                // returns at once, so no job starts out selected and no progress timer is running.
                dataGridShowAllJobs.CurrentCell = null;

                // Reset after the refresh so later refreshes do not select a job again from an
                // earlier project.
                m_strLastJobId = "";
            }
            catch (Exception ex)
            {
                // The same error pattern appears in every method. It collects messages while
                // walking down the InnerException chain, then logs them with the innermost
                // exception's stack trace and the current time. Nothing is rethrown and no message
                // is shown, so a failure here only leaves the UI as it was.
                var strMsg = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    strMsg += ex.Message;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strMsg, ex.StackTrace, DateTime.Now));

            }

        }

        /// <summary>
        /// Decides the state shown for a job: the one stored in JobStatus.xml, which the backends
        /// write and read. Task Scheduler only tells whether a run is alive (it has no Completed
        /// state): when the stored state still says Running or Paused but the job's task no longer
        /// runs, the run ended without closing its session, so CheckLastSessionStatus marks that
        /// session and the state it then stores is shown. If anything throws, Completed is
        /// reported.
        /// </summary>
        private EnumJobState GetJobStatus(string strProjectId, string strJobId)
        {
            try
            {
                CReadWriteJobStatus readWriteJobStatus = new CReadWriteJobStatus();
                EnumJobState state = readWriteJobStatus.ReadJobStatus(m_strProjectGuid, strJobId);
                if ((state == EnumJobState.Running || state == EnumJobState.Paused) && !IsTaskRunning(strJobId))
                {
                    TrackUnExpectedCondition.CLastExe trackLastExe = new TrackUnExpectedCondition.CLastExe();
                    trackLastExe.CheckLastSessionStatus(m_strProjectGuid, strJobId);
                    state = readWriteJobStatus.ReadJobStatus(m_strProjectGuid, strJobId);
                }
                return state;
            }
            catch (Exception ex)
            {
                var strMsg = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    strMsg += ex.Message;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strMsg, ex.StackTrace, DateTime.Now));

            }
            return EnumJobState.Completed;
        }

        /// <summary>
        /// True while the job's scheduled task (named by the job GUID) has a run in progress.
        /// </summary>
        private bool IsTaskRunning(string strJobId)
        {
            using (TaskService ts = new TaskService())
            {
                using (Microsoft.Win32.TaskScheduler.Task task = ts.FindTask(strJobId, false))
                {
                    return task != null && task.State == TaskState.Running;
                }
            }
        }

        /// <summary>
        /// A job with no run to pause or stop: Completed, or stopped (Aborted) or waiting (never run)
        /// once its task has ended. The buttons and menu items take the finished layout for it:
        /// Start and Remove.
        /// </summary>
        private bool IsJobFinished(EnumJobState state, string strJobId)
        {
            return state == EnumJobState.Completed || ((state == EnumJobState.Aborted || state == EnumJobState.WATING) && !IsTaskRunning(strJobId));
        }

        /// <summary>
        /// The State column's text. The engines' spellings share the state values, so the enum's
        /// own name would be any of them ("InProgress", "PAUSE"); LicenseLimitExceed is shown as a
        /// missing internet connection.
        /// </summary>
        private static string GetStatusText(EnumJobState state)
        {
            switch (state)
            {
                case EnumJobState.Running: return "Running";
                case EnumJobState.Paused: return "Paused";
                case EnumJobState.Aborted: return "Stopped";
                case EnumJobState.LicenseLimitExceed: return "There is no internet connection.";
                default: return state == EnumJobState.Completed ? "Completed" : "Waiting";
            }
        }

        /// <summary>
        /// Brings the second top-level node of the side tree (Nodes[1]) into line with the projects
        /// that are not deleted. Existing child nodes are reused by position, missing ones are
        /// appended, and extra ones are removed. For example, with 3 live projects and 5 child
        /// nodes, nodes 0–2 are updated and nodes 3 and 4 removed. If the project list is null or
        /// empty, the tree is left untouched.
        /// </summary>
        private void ReloadProjectNode()
        {
            try
            {
                CReadWriteProjectInfo readWriteProjectInfo = new CReadWriteProjectInfo();
                List<CProjectDetail> readProjectInfoList = readWriteProjectInfo.ReadProjectInfo();
                if (readProjectInfoList != null && readProjectInfoList.Count > 0)
                {
                    int count = 0;
                    foreach (CProjectDetail readProjectInfo in readProjectInfoList)
                    {
                        // Only projects with an empty DeleteStatus count. Deleted projects neither
                        // take a position nor advance count.
                        if (readProjectInfo.DeleteStatus == "")
                        {
                            // count is the position of this live project among the child nodes.
                            // Past the end, a new node is created with image 0 and selected image
                            // 5; otherwise the existing node at that position is renamed and
                            // retagged with this project's name and GUID.
                            if (count >= m_treeViewSideMenu.Nodes[1].Nodes.Count)
                            {
                                TreeNode node = new TreeNode(readProjectInfo.ProjectName);
                                node.Tag = readProjectInfo.ProjectGuid;
                                node.ImageIndex = 0;
                                node.SelectedImageIndex = 5;
                                m_treeViewSideMenu.Nodes[1].Nodes.Add(node);
                            }
                            else
                            {
                                TreeNode node = m_treeViewSideMenu.Nodes[1].Nodes[count];
                                node.Name = readProjectInfo.ProjectName;
                                node.Text = readProjectInfo.ProjectName;
                                node.Tag = readProjectInfo.ProjectGuid;
                            }
                            count++;

                        }
                    }

                    // Removing the node at position count shifts later nodes down into that slot,
                    // so the loop keeps removing at the same index until only count nodes remain.
                    while (count < m_treeViewSideMenu.Nodes[1].Nodes.Count)
                    {
                        m_treeViewSideMenu.Nodes[1].Nodes[count].Remove();
                    }
                    m_treeViewSideMenu.Nodes[1].Expand();
                }

            }
            catch (Exception ex)
            {
                var strMsg = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    strMsg += ex.Message;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strMsg, ex.StackTrace, DateTime.Now));

            }
        }

        /// <summary>
        /// Context-menu pause/resume for the right-clicked row. It first refreshes the row's State
        /// cell, then does nothing for finished or license-limited jobs. A running job is marked
        /// Paused, and any other state is marked Resumed. The only action is a write to the stored
        /// job status.
        /// </summary>
        private void pauseToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // nSelectedRow was set by the right-click handler before the menu opened; if no
                // right-click happened yet, index -1 throws and is logged.
                string strTask = dataGridShowAllJobs.Rows[nSelectedRow].Tag.ToString();

                var readStatus = GetJobStatus(m_strProjectGuid, strTask);
                var strJobStatus = GetStatusText(readStatus);

                // LicenseLimitExceed is shown to the user as a missing internet connection here
                // and in every other place that refreshes the State cell.
                if (readStatus == EnumJobState.LicenseLimitExceed)
                {
                    strJobStatus = "There is no internet connection.";
                }

                dataGridShowAllJobs.Rows[nSelectedRow].Cells[3].Value = strJobStatus;

                if (IsJobFinished(readStatus, strTask) || readStatus == EnumJobState.LicenseLimitExceed)
                {
                    return;
                }

                // Column 3 is the State column. It is set straight to the new label so the user
                // sees the change before the next refresh. The write goes to the right-clicked
                // row's job, which need not be the selected one.
                if (readStatus == EnumJobState.Running)
                {
                    new CReadWriteJobStatus().WriteOrUpdateJobStatus(EnumJobState.Paused, m_strProjectGuid, strTask);
                    dataGridShowAllJobs.Rows[nSelectedRow].Cells[3].Value = GetStatusText(EnumJobState.Paused);
                }
                else
                {
                    new CReadWriteJobStatus().WriteOrUpdateJobStatus(EnumJobState.Resumed, m_strProjectGuid, strTask);
                    dataGridShowAllJobs.Rows[nSelectedRow].Cells[3].Value = GetStatusText(EnumJobState.Running);
                }
            }
            catch (Exception ex)
            {
                var strMsg = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    strMsg += ex.Message;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strMsg, ex.StackTrace, DateTime.Now));

            }
        }

        /// <summary>
        /// Context-menu removal of the right-clicked row; confirmation, scheduler deletion and
        /// record removal all happen in RemoveJob.
        /// </summary>
        private void removeJobToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                var row = dataGridShowAllJobs.Rows[nSelectedRow];
                RemoveJob(row);

            }
            catch (Exception ex)
            {
                var strMsg = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    strMsg += ex.Message;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strMsg, ex.StackTrace, DateTime.Now));

            }
        }

        /// <summary>
        /// Context-menu stop of the right-clicked row. After the user confirms, an unfinished job is
        /// marked Aborted in the stored status; a finished job is left alone.
        /// </summary>
        private void stopJobToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                DialogResult dialogResult = MessageBox.Show("Do you want to stop?", m_projectAttribute.GetMessageTitle(), MessageBoxButtons.YesNo, MessageBoxIcon.Question);

                if (dialogResult == DialogResult.No)
                {
                    return;
                }

                // nSelectedRow is the row right-clicked before the menu opened.
                string strTask = dataGridShowAllJobs.Rows[nSelectedRow].Tag.ToString();
                var readStatus = GetJobStatus(m_strProjectGuid, strTask);

                dataGridShowAllJobs.Rows[nSelectedRow].Cells[3].Value = GetStatusText(readStatus);

                if (!IsJobFinished(readStatus, strTask))
                {
                    new CReadWriteJobStatus().WriteOrUpdateJobStatus(EnumJobState.Aborted, m_strProjectGuid, strTask);
                }

            }
            catch (Exception ex)
            {
                var strMsg = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    strMsg += ex.Message;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strMsg, ex.StackTrace, DateTime.Now));

            }
        }

        /// <summary>
        /// Clears the current cell once the control loads so no row starts selected and no
        /// selection handler loads details before a project is set.
        /// </summary>
        private void CUserControlProjectJobList_Load(object sender, EventArgs e)
        {
            try
            {

                dataGridShowAllJobs.CurrentCell = null;
            }
            catch (Exception ex)
            {
                var strMsg = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    strMsg += ex.Message;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strMsg, ex.StackTrace, DateTime.Now));

            }
        }

        /// <summary>
        /// Fires every 20 seconds (timerRefreshJobList, enabled from the start). bRefreshJobs is
        /// held true around the refresh so the selection handler it triggers skips the per-folder
        /// reload; the flag is reset only if RefreshJobs returns, and RefreshJobs catches its own
        /// errors.
        /// </summary>
        private void timerRefreshJobList_Tick(object sender, EventArgs e)
        {
            try
            {
                bRefreshJobs = true;
                RefreshJobs();
                bRefreshJobs = false;
            }
            catch (Exception ex)
            {
                var strMsg = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    strMsg += ex.Message;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strMsg, ex.StackTrace, DateTime.Now));

            }
        }

        /// <summary>
        /// Fires every second while enabled. labelLastStatus reads "Progress Status:" only after a
        /// loader has found the selected job unfinished, so the label serves as the "job is in
        /// progress" flag and finished jobs are never polled.
        /// </summary>
        private void timerForCurrentStatus_Tick(object sender, EventArgs e)
        {
            try
            {
                if (labelLastStatus.Text == "Progress Status:")
                {
                    ShowCurrentMigrationDetails();
                }
            }
            catch (Exception ex)
            {
                var strMsg = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    strMsg += ex.Message;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strMsg, ex.StackTrace, DateTime.Now));

            }
        }

        /// <summary>
        /// Fires every two seconds while enabled and reloads the live data for the selected job.
        /// PST/OST jobs reload the running per-mailbox summary, and MSG/EML jobs reload the running
        /// per-folder list. Other services, including both IMAP kinds, get nothing from this tick.
        /// </summary>
        private void timerForCurrentSummary_Tick(object sender, EventArgs e)
        {
            try
            {
                if (labelLastStatus.Text == "Progress Status:")
                {
                    string strCloudService = GetJobCloudService(m_strProjectGuid, m_strJobId);
                    if (strCloudService == "PSTOST_To_OFFICE365")
                    {
                        CReadWriteMigrationSummary readWriteMigrationSummary = new CReadWriteMigrationSummary();
                        List<CMigrationSummary> migrationSummaryList = new List<CMigrationSummary>();
                        migrationSummaryList = readWriteMigrationSummary.ReadRunningMigrationSummary(m_strProjectGuid, m_strJobId);

                        ShowJobMigrationSummary(migrationSummaryList);
                    }
                    else if (strCloudService == "MSGEML_To_OFFICE365")
                    {
                        List<CMigratingFolderDetail> migratingFolderDetailsList = new List<CMigratingFolderDetail>();
                        migratingFolderDetailsList = new CReadWriteFolderMigrationSummary().ReadRunningMigrationDetails(m_strProjectGuid, m_strJobId);

                        showFolderMigration(migratingFolderDetailsList);
                    }

                }
            }
            catch (Exception ex)
            {
                var strMsg = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    strMsg += ex.Message;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strMsg, ex.StackTrace, DateTime.Now));

            }
        }

        /// <summary>
        /// Runs whenever the current cell of the job grid changes, and ShowAllProjectJobs also
        /// calls it directly after it selects a job again. It refreshes the selected row's State
        /// cell, records the job in m_strJobId, stops both progress timers, and reloads the lower
        /// grids for the job's service. The loaders restart the timers if the job is still in
        /// progress.
        /// </summary>
        private void dataGridViewJobsList_CurrentCellChanged(object sender, EventArgs e)
        {
            try
            {
                // Clearing the current cell (SetProjectId, Load, ShowAllProjectJobs) also raises
                // this event. With no current row there is no job to show. The current row, not
                // the selection, is read: Mono raises this event before it moves the selection.
                if (dataGridShowAllJobs.CurrentRow == null)
                {
                    return;
                }

                m_strJobId = dataGridShowAllJobs.CurrentRow.Tag.ToString();
                var readStatus = GetJobStatus(m_strProjectGuid, m_strJobId);
                var strJobStatus = GetStatusText(readStatus);
                if (readStatus == EnumJobState.LicenseLimitExceed)
                {
                    strJobStatus = "There is no internet connection.";
                }

                dataGridShowAllJobs.CurrentRow.Cells[3].Value = strJobStatus;

                // GetJobCloudService returns null for a job missing from the project's job list,
                // which matches none of the branches below, so the lower grids are left as they
                // were.
                var strCloudService = GetJobCloudService(m_strProjectGuid, m_strJobId);

                // Both timers stop before any loading so a timer started for the previous job
                // cannot poll the new one. ReadjobMigrationSummary or ReadjobMigrationDetails
                // start them again when needed.
                timerForCurrentSummary.Stop();
                timerForCurrentStatus.Stop();

                // During a timer-driven refresh the per-folder grid is not reloaded here; the
                // one-second status timer handles that for in-progress jobs.
                if (bRefreshJobs == false)
                {
                    if (strCloudService == "PSTOST_To_OFFICE365" || strCloudService == "IMAP_TO_OFFICE365" || strCloudService == "IMAP_TO_IMAP")
                    {
                        ShowCurrentMigrationDetails();
                    }
                }

                // PST/OST and both IMAP services share the summary-plus-details layout. Headers
                // are set before the rows are filled so the columns carry the right names for this
                // service.
                if (strCloudService == "PSTOST_To_OFFICE365" || strCloudService == "IMAP_TO_OFFICE365" || strCloudService == "IMAP_TO_IMAP")
                {
                    ChangeDetailGridHeaderText(strCloudService);

                    List<CMigrationSummary> migrationSummaryList = new List<CMigrationSummary>();
                    migrationSummaryList = ReadjobMigrationSummary(m_strProjectGuid, m_strJobId);

                    ShowJobMigrationSummary(migrationSummaryList);
                }
                else if (strCloudService == "MSGEML_To_OFFICE365")
                {
                    // MSG/EML jobs have no per-mailbox summary; ChangeDetailGridHeaderText
                    // collapses that pane and only the per-folder list is shown.
                    ChangeDetailGridHeaderText(strCloudService);

                    List<CMigratingFolderDetail> migratingFolderDetailsList = new List<CMigratingFolderDetail>();
                    migratingFolderDetailsList = ReadjobMigrationDetails(m_strProjectGuid, m_strJobId);

                    showFolderMigration(migratingFolderDetailsList);
                }

                // Remembered so the next refresh can put the selection back on this job.
                m_strLastJobId = m_strJobId;
            }
            catch (Exception ex)
            {
                var strMsg = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    strMsg += ex.Message;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strMsg, ex.StackTrace, DateTime.Now));

            }
        }

        /// <summary>
        /// Renames the columns of the lower grids to match what each service stores. The MSG/EML
        /// headers follow the column order that showFolderMigration writes: source folder,
        /// destination folder, destination user. The other services follow the order of
        /// ShowJobMigrationSummaryDetails: source, source folder, destination folder. An unknown
        /// service leaves the headers unchanged.
        /// </summary>
        private void ChangeDetailGridHeaderText(string cloudService)
        {
            try
            {
                if (cloudService == "PSTOST_To_OFFICE365")
                {
                    labelLastStatus.Visible = true;
                    splitContainer2.Panel1Collapsed = false;

                    dataGridViewMigrationSummary.Columns[0].HeaderText = "Selected PST/OST";
                    dataGridViewMigrationSummary.Columns[1].HeaderText = "Destination Mailbox";
                    dataGridViewMigrationDetails.Columns[0].HeaderText = "Selected PST/OST";
                    dataGridViewMigrationDetails.Columns[1].HeaderText = "Source Selected folder";
                    dataGridViewMigrationDetails.Columns[2].HeaderText = "Destination folder";
                }
                else if (cloudService == "IMAP_TO_OFFICE365" || cloudService == "IMAP_TO_IMAP")
                {
                    labelLastStatus.Visible = true;
                    splitContainer2.Panel1Collapsed = false;

                    dataGridViewMigrationSummary.Columns[0].HeaderText = "Selected Mailbox";
                    dataGridViewMigrationSummary.Columns[1].HeaderText = "Destination Mailbox";
                    dataGridViewMigrationDetails.Columns[0].HeaderText = "Selected Mailbox";
                    dataGridViewMigrationDetails.Columns[1].HeaderText = "Source Selected folder";
                    dataGridViewMigrationDetails.Columns[2].HeaderText = "Destination folder";
                }
                else if (cloudService == "MSGEML_To_OFFICE365")
                {
                    // The status label is hidden and the summary pane collapsed because MSG/EML
                    // jobs fill only the details grid.
                    labelLastStatus.Visible = false;
                    splitContainer2.Panel1Collapsed = true;

                    dataGridViewMigrationDetails.Columns[0].HeaderText = "Source MSG/EML folder";
                    dataGridViewMigrationDetails.Columns[1].HeaderText = "Destination folder";
                    dataGridViewMigrationDetails.Columns[2].HeaderText = "Destination User";
                }
            }
            catch (Exception ex)
            {
                var strMsg = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    strMsg += ex.Message;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strMsg, ex.StackTrace, DateTime.Now));

            }
        }
        /// <summary>
        /// Rebuilds the details grid for MSG/EML jobs from scratch on every call, so a two-second
        /// timer tick replaces all rows. Each row keeps its source object in Tag.
        /// </summary>
        private void showFolderMigration(List<CMigratingFolderDetail> migratingFolderDetailsList)
        {
            try
            {
                dataGridViewMigrationDetails.Rows.Clear();

                foreach (var migratingFolderDetail in migratingFolderDetailsList)
                {
                    // The order must match the column order set by ChangeDetailGridHeaderText for
                    // MSG/EML: three path columns, then total, processed and filtered counts,
                    // status and remark.
                    var rowDetail = new string[] {
                        migratingFolderDetail.SourceFolder,
                        migratingFolderDetail.destinationFolder,
                        migratingFolderDetail.destinationUser,
                        migratingFolderDetail.TotalItems,
                        migratingFolderDetail.ProcessedItems,
                        migratingFolderDetail.FilteredItems,
                        migratingFolderDetail.status,
                        migratingFolderDetail.Remark
                    };

                    int rowIndex = dataGridViewMigrationDetails.Rows.Add(rowDetail);

                    dataGridViewMigrationDetails.Rows[rowIndex].Tag = migratingFolderDetail;
                }
            }
            catch (Exception ex)
            {
                var strMsg = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    strMsg += ex.Message;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strMsg, ex.StackTrace, DateTime.Now));

            }
        }

        /// <summary>
        /// Loads the per-folder list for an MSG/EML job and sets the buttons and labels to match
        /// its state. A finished job shows the last run's details and allows Start and Remove. An
        /// unfinished job shows the running details, starts the two-second summary timer and allows
        /// Stop, with Pause/Resume chosen by state. The parameters share the fields' names, so
        /// inside this method those names refer to the arguments.
        /// </summary>
        private List<CMigratingFolderDetail> ReadjobMigrationDetails(string m_strProjectGuid, string m_strJobId)
        {
            List<CMigratingFolderDetail> migratingFolderDetailsList = new List<CMigratingFolderDetail>();
            try
            {
                CReadWriteMigrationSummary readWriteMigrationSummary = new CReadWriteMigrationSummary();
                var readStatus = GetJobStatus(m_strProjectGuid, m_strJobId);

                CReadWriteFolderMigrationSummary readWriteFolderMigrationSummary = new CReadWriteFolderMigrationSummary();
                // GetJobStatus returns Completed for a job with no scheduled task, so such a job
                // also gets the finished layout.
                if (IsJobFinished(readStatus, m_strJobId))
                {
                    migratingFolderDetailsList = readWriteFolderMigrationSummary.ReadLastMigrationSummaryDetails(m_strProjectGuid, m_strJobId);

                    labelLastStatus.Text = "Last Migration Status:";
                    labelMigrationSummary.Text = "Last Migration Summary:";
                    btnPauseResume.Text = "Pause";
                    btnPauseResume.Enabled = false;
                    btnPauseResume.Image = imageList.Images[0];

                    buttonRemoveJob.Enabled = true;
                    buttonStartJob.Enabled = true;
                    btnStop.Enabled = false;
                }
                else
                {
                    // Only the summary timer is started for MSG/EML. Its tick reloads the running
                    // folder list, and the one-second status timer is not used for this service.
                    timerForCurrentSummary.Start();

                    labelLastStatus.Text = "Progress Status:";
                    labelMigrationSummary.Text = "Current Migration Summary:";
                    migratingFolderDetailsList = readWriteFolderMigrationSummary.ReadRunningMigrationDetails(m_strProjectGuid, m_strJobId);
                    btnPauseResume.Enabled = true;
                    // Running offers Pause. A license-limited job shows Pause but disabled. Every
                    // other unfinished state, for example Paused, offers Resume with image 1 from
                    // imageList.
                    if (readStatus == EnumJobState.Running)
                    {
                        btnPauseResume.Text = "Pause";
                        btnPauseResume.Image = imageList.Images[0];
                    }
                    else if (readStatus == EnumJobState.LicenseLimitExceed)
                    {
                        btnPauseResume.Text = "Pause";
                        btnPauseResume.Image = imageList.Images[0];
                        btnPauseResume.Enabled = false;
                    }
                    else
                    {
                        btnPauseResume.Text = "Resume";
                        btnPauseResume.Image = imageList.Images[1];
                    }
                    // While a job is in progress it cannot be started again or removed, only
                    // stopped.
                    buttonRemoveJob.Enabled = false;
                    buttonStartJob.Enabled = false;
                    btnStop.Enabled = true;
                }

            }
            catch (Exception ex)
            {
                var strMsg = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    strMsg += ex.Message;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strMsg, ex.StackTrace, DateTime.Now));

            }
            return migratingFolderDetailsList;
        }

        /// <summary>
        /// On a right-click on a data row, the row is stored for the context menu, its State cell
        /// is refreshed, and the menu items are enabled the same way the toolbar buttons are for
        /// that state. The menu then opens at the mouse position. Left clicks and header clicks
        /// (RowIndex -1) are ignored.
        /// </summary>
        private void dataGridViewJobsList_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            try
            {
                if (e.Button == MouseButtons.Right && e.RowIndex > -1)
                {
                    nSelectedRow = e.RowIndex;
                    string strTask = dataGridShowAllJobs.Rows[nSelectedRow].Tag.ToString();

                    var readStatus = GetJobStatus(m_strProjectGuid, strTask);
                    var strJobStatus = GetStatusText(readStatus);

                    if (readStatus == EnumJobState.LicenseLimitExceed)
                    {
                        strJobStatus = "There is no internet connection.";
                    }

                    dataGridShowAllJobs.Rows[nSelectedRow].Cells[3].Value = strJobStatus;

                    // A finished job can be started or removed, but not paused or stopped.
                    if (IsJobFinished(readStatus, strTask))
                    {
                        pauseToolStripMenuItem.Text = "Pause";
                        pauseToolStripMenuItem.Enabled = false;
                        pauseToolStripMenuItem.Image = imageList.Images[0];
                        removeJobToolStripMenuItem.Enabled = true;
                        startJobToolStripMenuItem.Enabled = true;
                        stopJobToolStripMenuItem.Enabled = false;
                    }
                    else
                    {
                        pauseToolStripMenuItem.Enabled = true;
                        // The stored status is read again to choose between Pause and Resume. Only
                        // a stored Running gives Pause; LicenseLimitExceed disables the item;
                        // anything else gives Resume.
                        var readPauseStatus = new CReadWriteJobStatus().ReadJobStatus(m_strProjectGuid, strTask);

                        if (readPauseStatus == EnumJobState.Running)
                        {
                            pauseToolStripMenuItem.Text = "Pause";
                            pauseToolStripMenuItem.Image = imageList.Images[0];
                        }
                        else if (readStatus == EnumJobState.LicenseLimitExceed)
                        {
                            pauseToolStripMenuItem.Text = "Pause";
                            pauseToolStripMenuItem.Image = imageList.Images[0];
                            pauseToolStripMenuItem.Enabled = false;
                        }
                        else
                        {
                            pauseToolStripMenuItem.Text = "Resume";
                            pauseToolStripMenuItem.Image = imageList.Images[1];
                        }
                        removeJobToolStripMenuItem.Enabled = false;
                        startJobToolStripMenuItem.Enabled = false;
                        stopJobToolStripMenuItem.Enabled = true;
                    }

                    // The menu opens only after every item's text and enabled state have been set,
                    // so it reflects the status just read.
                    contextMenuStripJobs.Show(Cursor.Position);
                }

            }
            catch (Exception ex)
            {
                var strMsg = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    strMsg += ex.Message;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strMsg, ex.StackTrace, DateTime.Now));

            }


        }

        /// <summary>
        /// Opens the add-job dialog for the most recently used project, passing the log setting and
        /// temp path stored by SetProjectId and the license path. ShowDialog blocks until the
        /// dialog closes.
        /// </summary>
        private void buttonAddJob_Click(object sender, EventArgs e)
        {
            try
            {
                string strLicensePath = CPathHandle.GetLicensePath();
                CFormAddJob formAddJob = new CFormAddJob(new CReadWriteProjectInfo().GetRecentProject(), CModules.CNONE, CTempModules.CNONE, m_logSetting.IsLogSetting, m_strTempPath, strLicensePath);
                formAddJob.ShowDialog();
                formAddJob.Dispose();
                // After the dialog closes, the project tree and the job list are both rebuilt so
                // anything it saved appears without waiting for the 20-second timer.
                ReloadProjectNode();
                RefreshJobs();
            }
            catch (Exception ex)
            {
                var strMsg = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    strMsg += ex.Message;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strMsg, ex.StackTrace, DateTime.Now));

            }

        }

        /// <summary>
        /// Manual refresh; same as a timer tick except bRefreshJobs stays false, so the selected
        /// job's per-folder details are reloaded too.
        /// </summary>
        private void buttonRefresh_Click(object sender, EventArgs e)
        {
            try
            {
                RefreshJobs();
            }
            catch (Exception ex)
            {
                var strMsg = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    strMsg += ex.Message;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strMsg, ex.StackTrace, DateTime.Now));

            }


        }

        /// <summary>
        /// Toolbar pause/resume for the selected job. It refreshes the State cell, then either
        /// adjusts the buttons for finished or license-limited jobs and returns, or toggles the
        /// job. A running job is stored as Paused and the button flips to Resume; any other state
        /// is stored as Resumed and the button flips to Pause.
        /// </summary>
        private void btnPauseResume_Click(object sender, EventArgs e)
        {
            try
            {
                // Both checks are needed: the grid can have rows with no selection after a refresh
                // cleared the current cell.
                if (dataGridShowAllJobs.Rows.Count == 0 || dataGridShowAllJobs.SelectedRows.Count == 0)
                {
                    return;
                }

                var readStatus = GetJobStatus(m_strProjectGuid, m_strJobId);
                var strJobStatus = GetStatusText(readStatus);
                if (readStatus == EnumJobState.LicenseLimitExceed)
                {
                    strJobStatus = "There is no internet connection.";
                }

                dataGridShowAllJobs.SelectedRows[0].Cells[3].Value = strJobStatus;

                // A job that finished since the buttons were last set gets the finished layout
                // instead of a pause or resume write.
                if (IsJobFinished(readStatus, m_strJobId))
                {
                    btnPauseResume.Text = "Pause";
                    btnPauseResume.Image = imageList.Images[0];
                    btnPauseResume.Enabled = false;
                    btnStop.Enabled = false;
                    buttonStartJob.Enabled = true;
                    return;
                }

                // A license-limited job can still be stopped but not paused, resumed or started.
                if (readStatus == EnumJobState.LicenseLimitExceed)
                {
                    btnPauseResume.Text = "Pause";
                    btnPauseResume.Image = imageList.Images[0];
                    btnPauseResume.Enabled = false;
                    btnStop.Enabled = true;
                    buttonStartJob.Enabled = false;
                    return;
                }

                // The button text names the next action, so after pausing it reads Resume and
                // shows image 1; the State cell shows the new state.
                if (readStatus == EnumJobState.Running)
                {
                    btnPauseResume.Text = "Resume";
                    btnPauseResume.Image = imageList.Images[1];

                    new CReadWriteJobStatus().WriteOrUpdateJobStatus(EnumJobState.Paused, m_strProjectGuid, m_strJobId);
                    dataGridShowAllJobs.SelectedRows[0].Cells[3].Value = GetStatusText(EnumJobState.Paused);
                }
                else
                {
                    btnPauseResume.Text = "Pause";
                    btnPauseResume.Image = imageList.Images[0];
                    new CReadWriteJobStatus().WriteOrUpdateJobStatus(EnumJobState.Resumed, m_strProjectGuid, m_strJobId);
                    dataGridShowAllJobs.SelectedRows[0].Cells[3].Value = GetStatusText(EnumJobState.Running);
                }

            }
            catch (Exception ex)
            {
                var strMsg = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    strMsg += ex.Message;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strMsg, ex.StackTrace, DateTime.Now));

            }
        }

        /// <summary>
        /// Toolbar stop for the selected job. After the user confirms, an unfinished job is stored
        /// as Aborted. Either way the buttons then switch to the finished layout: only Start stays
        /// enabled.
        /// </summary>
        private void btnStop_Click(object sender, EventArgs e)
        {
            try
            {
                if (dataGridShowAllJobs.Rows.Count == 0 || dataGridShowAllJobs.SelectedRows.Count == 0)
                {
                    return;
                }
                DialogResult dialogResult = MessageBox.Show("Do you want to stop?", m_projectAttribute.GetMessageTitle(), MessageBoxButtons.YesNo, MessageBoxIcon.Question);

                if (dialogResult == DialogResult.No)
                {
                    return;
                }

                var readStatus = GetJobStatus(m_strProjectGuid, m_strJobId);
                var strJobStatus = GetStatusText(readStatus);
                if (readStatus == EnumJobState.LicenseLimitExceed)
                {
                    strJobStatus = "There is no internet connection.";
                }

                dataGridShowAllJobs.SelectedRows[0].Cells[3].Value = strJobStatus;

                // A finished job is not marked Aborted, which keeps its final state as it was.
                if (!IsJobFinished(readStatus, m_strJobId))
                {
                    new CReadWriteJobStatus().WriteOrUpdateJobStatus(EnumJobState.Aborted, m_strProjectGuid, m_strJobId);
                }

                btnPauseResume.Text = "Pause";
                btnPauseResume.Image = imageList.Images[0];
                btnPauseResume.Enabled = false;
                btnStop.Enabled = false;
                buttonStartJob.Enabled = true;

            }
            catch (Exception ex)
            {
                var strMsg = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    strMsg += ex.Message;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strMsg, ex.StackTrace, DateTime.Now));

            }
        }

        /// <summary>
        /// Removes the selected job after the checks; RemoveJob asks for confirmation and refreshes
        /// the list.
        /// </summary>
        private void buttonRemoveJob_Click(object sender, EventArgs e)
        {
            try
            {
                if (dataGridShowAllJobs.Rows.Count == 0 || dataGridShowAllJobs.SelectedRows.Count == 0)
                {
                    return;
                }
                var row = dataGridShowAllJobs.SelectedRows[0];
                RemoveJob(row);
            }
            catch (Exception ex)
            {
                var strMsg = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    strMsg += ex.Message;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strMsg, ex.StackTrace, DateTime.Now));

            }
        }

        /// <summary>
        /// Starts the selected job's scheduled task now, whatever its schedule says.
        /// </summary>
        private void buttonStartJob_Click(object sender, EventArgs e)
        {
            try
            {
                if (dataGridShowAllJobs.Rows.Count == 0 || dataGridShowAllJobs.SelectedRows.Count == 0)
                {
                    return;
                }

                var row = dataGridShowAllJobs.SelectedRows[0];
                StartJob(row);
            }
            catch (Exception ex)
            {
                var strMsg = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    strMsg += ex.Message;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strMsg, ex.StackTrace, DateTime.Now));

            }
        }

        /// <summary>
        /// Opens the session report for the selected job; needs a selected row because it reads the
        /// row's GUID from Tag.
        /// </summary>
        private void buttonBackupReport_Click(object sender, EventArgs e)
        {
            try
            {
                if (dataGridShowAllJobs.SelectedRows.Count == 0)
                {
                    return;
                }

                CFormJobSessionReport JobSessionReport = new CFormJobSessionReport();
                JobSessionReport.ShowSessionDetails(m_strProjectGuid, dataGridShowAllJobs.SelectedRows[0].Tag.ToString());

            }
            catch (Exception ex)
            {
                var strMsg = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    strMsg += ex.Message;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strMsg, ex.StackTrace, DateTime.Now));

            }
        }

        /// <summary>
        /// Asks for confirmation, deletes the job's scheduled task from the scheduler's root
        /// folder, removes the job from the project's job records and refreshes the list. The
        /// scheduler deletion comes first: if it throws, for example because the task does not
        /// exist, the record is kept and the list is not refreshed.
        /// </summary>
        private void RemoveJob(DataGridViewRow row)
        {
            try
            {
                DialogResult dialogResult = MessageBox.Show("Do you want to remove job?", m_projectAttribute.GetMessageTitle(), MessageBoxButtons.YesNo, MessageBoxIcon.Question);

                if (dialogResult == DialogResult.No)
                {
                    return;
                }

                // DeleteTask with true throws when no task of that name exists, so a job without a
                // task cannot be removed through this path.
                var service = new TaskService();
                service.RootFolder.DeleteTask(row.Tag.ToString(), true);

                CReadWriteProjectJobs readWriteProject = new CReadWriteProjectJobs();
                readWriteProject.RemoveJob(m_strProjectGuid, row.Tag.ToString());

                // A removed job has no scheduled task, so GetAllProjectJobs leaves it out and its
                // row is dropped.
                RefreshJobs();
            }
            catch (Exception ex)
            {
                var strMsg = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    strMsg += ex.Message;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strMsg, ex.StackTrace, DateTime.Now));

            }
        }

        /// <summary>
        /// Context-menu start of the right-clicked row.
        /// </summary>
        private void startJobToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                var row = dataGridShowAllJobs.Rows[nSelectedRow];
                StartJob(row);
            }
            catch (Exception ex)
            {
                var strMsg = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    strMsg += ex.Message;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strMsg, ex.StackTrace, DateTime.Now));

            }
        }

        /// <summary>
        /// Runs the job's scheduled task immediately through Task Scheduler. FindTask with true
        /// searches every folder for a task named by the job GUID. If none is found, the call on
        /// the null result throws and is only logged.
        /// </summary>
        private void StartJob(DataGridViewRow row)
        {
            try
            {
                TaskService service = new TaskService();
                var task = service.FindTask(row.Tag.ToString(), true);
                var runningTask = service.FindTask(row.Tag.ToString(), true);
                runningTask.Run();

            }
            catch (Exception ex)
            {
                var strMsg = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    strMsg += ex.Message;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strMsg, ex.StackTrace, DateTime.Now));

            }
        }

        /// <summary>
        /// Disables the four job-action buttons, then rebuilds the job list. A job that is selected
        /// again enables the right buttons through the selection handler; if none is, they stay
        /// disabled until the user selects one.
        /// </summary>
        private void RefreshJobs()
        {
            try
            {
                buttonRemoveJob.Enabled = false;
                btnPauseResume.Enabled = false;
                buttonStartJob.Enabled = false;
                btnStop.Enabled = false;

                ShowAllProjectJobs();
            }
            catch (Exception ex)
            {
                var strMsg = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    strMsg += ex.Message;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strMsg, ex.StackTrace, DateTime.Now));

            }
        }

        /// <summary>
        /// Writes the current job list into the grid without clearing it. Existing rows are
        /// overwritten in order, new rows are appended and extra rows removed; for example, 4 rows
        /// and 2 jobs leaves 2 rewritten rows. The row whose GUID matches m_strLastJobId becomes
        /// current again. If no row matches, the selection, summary grid and progress timers are
        /// cleared.
        /// </summary>
        public void ShowAllProjectJobs()
        {
            try
            {
                var JobDetailsArr = new List<jobListDetail>();
                JobDetailsArr = GetAllProjectJobs();

                // An empty list empties the grid through the same loops, so the last removed job
                // leaves no row behind.
                if (JobDetailsArr != null)
                {
                    int row = 0;
                    bool bSelectionFlag = false;

                    // SuspendLayout holds layout work until all rows are written.
                    dataGridShowAllJobs.SuspendLayout();

                    foreach (var jobRowDetail in JobDetailsArr)
                    {
                        // Reusing rows keeps the grid's scroll position and row objects between
                        // the periodic refreshes.
                        if (row < dataGridShowAllJobs.Rows.Count)
                        {
                            dataGridShowAllJobs.Rows[row].SetValues(jobRowDetail.jobDetail);
                        }
                        else
                        {
                            dataGridShowAllJobs.Rows.Add(jobRowDetail.jobDetail);
                        }

                        // The GUID in Tag is how every handler identifies a row's job; rows carry
                        // no other job key.
                        dataGridShowAllJobs.Rows[row].Tag = jobRowDetail.jobGuid;

                        // Setting CurrentCell raises CurrentCellChanged only when the cell
                        // actually changes, so the handler is also called directly to reload the
                        // details when the same row was already current.
                        if (jobRowDetail.jobGuid == m_strLastJobId)
                        {
                            dataGridShowAllJobs.CurrentCell = dataGridShowAllJobs.Rows[row].Cells[0];
                            bSelectionFlag = true;
                            dataGridViewJobsList_CurrentCellChanged(this, new EventArgs());
                        }

                        row++;
                    }
                    // Removing at the same index shifts later rows into it, so the loop ends when
                    // the grid holds exactly row rows.
                    while (row < dataGridShowAllJobs.Rows.Count)
                    {
                        dataGridShowAllJobs.Rows.RemoveAt(row);
                    }

                    // The previously selected job is gone, for example removed. The summary grids
                    // are emptied and polling stops so nothing keeps showing or reading that job.
                    if (bSelectionFlag == false)
                    {
                        dataGridShowAllJobs.CurrentCell = null;
                        dataGridViewMigrationSummary.Rows.Clear();
                        dataGridViewMigrationDetails.Rows.Clear();
                        timerForCurrentSummary.Stop();
                        timerForCurrentStatus.Stop();
                    }
                    dataGridShowAllJobs.ResumeLayout();
                }
            }
            catch (Exception ex)
            {
                var strMsg = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    strMsg += ex.Message;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strMsg, ex.StackTrace, DateTime.Now));

            }
        }

        /// <summary>
        /// Builds the job list entries for the project's jobs that are not deleted and have a
        /// scheduled task. The run times and scheduler state are read on the UI thread. Building
        /// each entry, which reads status and job info files, runs on the thread pool with at most
        /// two jobs at a time. The method blocks until every task has finished, and the entries are
        /// then put back in the stored job order.
        /// </summary>
        public List<jobListDetail> GetAllProjectJobs()
        {
            Semaphore SemaphoreForJobViewControl;
            List<jobListDetail> JobDetailsArr = new List<jobListDetail>();
            try
            {
                List<System.Threading.Tasks.Task> TaskList = new List<System.Threading.Tasks.Task>();
                CReadWriteProjectJobs jobs = new CReadWriteProjectJobs();
                List<CJobDetail> jobList = new List<CJobDetail>();
                jobList = jobs.ReadProjectJob(m_strProjectGuid);

                if (jobList.Count > 0)
                {
                    int semaphoreCount = 0, semaphoreMaxCount = 0;

                    // A single job needs only one slot; otherwise two entries are built at a time.
                    if (jobList.Count == 1)
                    {
                        semaphoreCount = 1; semaphoreMaxCount = 1;

                    }
                    else
                    {
                        semaphoreCount = 2; semaphoreMaxCount = 2;
                    }

                    // The count starts at the maximum, so the first one or two WaitOne calls pass
                    // at once and each later call waits until a task releases its slot.
                    SemaphoreForJobViewControl = new Semaphore(semaphoreCount, semaphoreMaxCount);

                    foreach (var job in jobList)
                    {
                        try
                        {
                            // Deleted jobs are skipped before the scheduler is queried.
                            if (job.DeleteStatus != "")
                            {
                                continue;
                            }
                            DateTime nextRunTime = DateTime.Now, lastRunTime = DateTime.Now;
                            string strTaskState = "";
                            bool bTaskFound = false;

                            // The task's next and last run times and its state are copied into
                            // locals before the task and service are disposed, because the worker
                            // task uses them after this block.
                            using (TaskService ts = new TaskService())
                            {
                                using (Microsoft.Win32.TaskScheduler.Task task = ts.FindTask(job.JobGuid, false))
                                {

                                    if (task != null)
                                    {
                                        nextRunTime = task.NextRunTime;
                                        lastRunTime = task.LastRunTime;
                                        strTaskState = task.State.ToString();
                                        bTaskFound = true;
                                    }
                                }
                            }

                            // Jobs with no scheduled task get no entry, so they disappear from the
                            // grid.
                            if (bTaskFound)
                            {
                                // WaitOne runs on the calling thread, the UI thread for timer and
                                // button refreshes, so the loop stalls there while both slots are
                                // busy.
                                SemaphoreForJobViewControl.WaitOne();

                                // The lambda captures job and the per-iteration locals. Both are
                                // fresh on every pass of the loop, so each task sees its own job's
                                // values.
                                TaskList.Add(System.Threading.Tasks.Task.Run(() =>
                                {
                                    try
                                    {
                                        var strTaskStates = strTaskState;
                                        AddJobDetailInList(JobDetailsArr, job, nextRunTime, lastRunTime, strTaskStates);
                                        return;
                                    }
                                    catch (Exception ex)
                                    {
                                        var strMsg = ex.Message;
                                        while (ex.InnerException != null)
                                        {
                                            ex = ex.InnerException;
                                            strMsg += ex.Message;
                                        }
                                        CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strMsg, ex.StackTrace, DateTime.Now));

                                    }
                                    finally
                                    {
                                        // Releasing in finally returns the slot even when building
                                        // the entry fails. Without it, a failing job would leave
                                        // WaitOne blocked on a later iteration.
                                        SemaphoreForJobViewControl.Release();
                                    }

                                }));
                            }

                        }
                        catch (Exception ex)
                        {
                            var strMsg = ex.Message;
                            while (ex.InnerException != null)
                            {
                                ex = ex.InnerException;
                                strMsg += ex.Message;
                            }
                            CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strMsg, ex.StackTrace, DateTime.Now));

                        }
                    }

                    // Waits for all entry builders before the list is returned to
                    // ShowAllProjectJobs for display, in the stored job order, so rows keep their
                    // places from one refresh to the next.
                    System.Threading.Tasks.Task.WhenAll(TaskList).Wait();
                    JobDetailsArr = JobDetailsArr.OrderBy(d => jobList.FindIndex(j => j.JobGuid == d.jobGuid)).ToList();
                }
            }
            catch (Exception ex)
            {
                var strMsg = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    strMsg += ex.Message;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strMsg, ex.StackTrace, DateTime.Now));

            }

            // Returns whatever entries were built, possibly none, even after an error was logged.
            return JobDetailsArr;

        }

        /// <summary>
        /// Builds one grid row for a job and appends it to the shared list under threadlock. The
        /// seven cells match the job grid's columns: job name, service display name, creation date,
        /// state, schedule summary, next run and last run. PST/OST jobs read creation date and
        /// summary from the job info JSON file. MSG/EML and IMAP jobs get them from a job factory
        /// for that service.
        /// </summary>
        private void AddJobDetailInList(List<jobListDetail> jobDetailsArr, CJobDetail job, DateTime nextRunTime, DateTime lastRunTime, string strTaskState)
        {
            try
            {
                CLoud_Interfaces.IJobFactory jobFactory = null;
                var readStatus = GetJobStatus(m_strProjectGuid, job.JobGuid);
                var strJobStatus = GetStatusText(readStatus);

                var module = job.JobName;
                var jobModule = string.Empty;
                // The format gives the day without a leading zero, the full month name, the
                // four-digit year and a 12-hour clock with an AM/PM marker, using the current
                // culture's names.
                string nextRun = nextRunTime.ToString("d, MMMM, yyyy hh:mm:ss tt");
                string lastRun = lastRunTime.ToString("d, MMMM, yyyy hh:mm:ss tt");

                var readState = GetJobStatus(m_strProjectGuid, job.JobGuid);

                // The scheduler state passed in is replaced by GetJobStatus, so the State column
                // shows the same status that the selection and button handlers use.
                strTaskState = GetStatusText(readState);
                // new DateTime(1, 1, 1) equals DateTime.MinValue, the value read from the task
                // when it has no next run, and it is shown as "Never".
                if (nextRunTime == new DateTime(1, 01, 01))
                {
                    nextRun = "Never";
                }

                // A last run time equal to this fixed value is also shown as "Never".
                if (lastRunTime == new DateTime(1999, 11, 30))
                {
                    lastRun = "Never";
                }


                var strTempCloudServiceName = job.CloudService;
                // The PST/OST row is finished in this branch and returns early; it never reaches
                // the job factory code below.
                if (job.CloudService == "PSTOST_To_OFFICE365")
                {
                    jobModule = "PST/OST to Office 365";
                    CjobInfoWriter jobInfoWriter = new CjobInfoWriter(null);
                    CJobInfoDetail jobSummary = new CJobInfoDetail();
                    string strInfoJsonFilePath = CPathHandle.GetJobInfoJsonPath(m_strProjectGuid, job.JobGuid);
                    jobInfoWriter.ReadJobJson(ref jobSummary, strInfoJsonFilePath);
                    string strScheduleTime = jobSummary.jobSummary.CreationDate;
                    string strScheduleSummary = jobSummary.jobSummary.JobSummary;
                    // The array order must stay in step with the column order of
                    // dataGridShowAllJobs, because ShowAllProjectJobs writes it with SetValues or
                    // Rows.Add by position.
                    var jobRowDetail = new string[] { module, jobModule, strScheduleTime, strTaskState, strScheduleSummary, nextRun, lastRun };

                    var jobDetailObject = new jobListDetail();
                    jobDetailObject.jobGuid = job.JobGuid;
                    jobDetailObject.jobDetail = jobRowDetail;
                    // This lock and the one below both use threadlock, so both services' branches
                    // serialize their appends to the same list.
                    lock (threadlock)
                    {
                        jobDetailsArr.Add(jobDetailObject);
                    }
                    return;
                }
                else if (job.CloudService == "MSGEML_To_OFFICE365")
                {
                    jobModule = "MSG/EML to Office 365";
                    // MSG/EML uses a fixed display name; the IMAP services ask their factory for a
                    // module name and map it in GetModuleName.
                    jobFactory = new CMsgToOffice365JobFactory(new CProjectJobId(m_strProjectGuid, job.JobGuid, job.JobName));
                }
                else if (job.CloudService == "IMAP_TO_IMAP")
                {
                    jobFactory = new CImapToImapJobfactory(new CProjectJobId(m_strProjectGuid, job.JobGuid, job.JobName));
                    // The factory's module name is lowercased to match the lowercased keys in
                    // GetModuleName.
                    GetModuleName(jobFactory.GetJobModuleName().ToLower(), ref jobModule);
                }
                else if (job.CloudService == "IMAP_TO_OFFICE365")
                {
                    jobFactory = new CImapToO365Jobfactory(new CProjectJobId(m_strProjectGuid, job.JobGuid, job.JobName));
                    GetModuleName(jobFactory.GetJobModuleName().ToLower(), ref jobModule);
                }

                var strJobInfoPath = string.Empty;
                var jobInfoPath = CPathHandle.GetJobInfoPath(m_strProjectGuid, job.JobGuid);

                // GetJobScheduleInfo is called twice, once for each field; both calls receive
                // strJobInfoPath by reference.
                var strScheduleTimes = jobFactory.GetJobScheduleInfo(ref strJobInfoPath).CreationDate;
                var strScheduleSummarys = jobFactory.GetJobScheduleInfo(ref strJobInfoPath).JobSummary;
                var jobRowDetails = new string[] { module, jobModule, strScheduleTimes, strTaskState, strScheduleSummarys, nextRun, lastRun };

                var jobDetailObjects = new jobListDetail();
                jobDetailObjects.jobGuid = job.JobGuid;
                jobDetailObjects.jobDetail = jobRowDetails;
                lock (threadlock)
                {
                    jobDetailsArr.Add(jobDetailObjects);
                }
            }
            catch (Exception ex)
            {
                var strMsg = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    strMsg += ex.Message;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strMsg, ex.StackTrace, DateTime.Now));

            }


        }

        /// <summary>
        /// Turns a lowercased module key into the label shown in the Cloud Services column. Each
        /// key is compared against a constant lowercased the same way, so the mixed case in some
        /// constants does not matter. An unknown key leaves ModuleName as the caller passed it.
        /// </summary>
        private void GetModuleName(string stringTempModule, ref string ModuleName)
        {
            try
            {
                if (stringTempModule == "IMAP_TO_OFFICE365".ToLower())
                {
                    ModuleName = "IMAP to Office 365";
                }
                else if (stringTempModule == "IMAP_TO_IMAP".ToLower())
                {
                    ModuleName = "IMAP to IMAP";
                }
                else if (stringTempModule == "GMAIL_TO_ZOHO".ToLower())
                {
                    ModuleName = "Gmail to Zoho";
                }
                else if (stringTempModule == "ZOHO_TO_GMAIL".ToLower())
                {
                    ModuleName = "Zoho to Gmail";
                }
                else if (stringTempModule == "ZOHO_TO_OFFICE365".ToLower())
                {
                    ModuleName = "Zoho to Office 365";
                }
                else if (stringTempModule == "GMAIL_To_OFFICE365".ToLower())
                {
                    ModuleName = "Gmail to Office 365";
                }
                else if (stringTempModule == "WEBMAIL_TO_OFFICE365".ToLower())
                {
                    ModuleName = "Webmail to Office 365";
                }
                else if (stringTempModule == "GODADDY_To_OFFICE365".ToLower())
                {
                    ModuleName = "GoDaddy to Office 365";
                }
            }
            catch (Exception ex)
            {
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));
            }
        }

        /// <summary>
        /// Loads the per-mailbox summary for a PST/OST or IMAP job and sets the labels and buttons
        /// for its state. A finished job shows the last run's summary and allows Start and Remove.
        /// An unfinished job shows the running summary, starts both progress timers and allows
        /// Stop, with Pause/Resume chosen by state.
        /// </summary>
        public List<CMigrationSummary> ReadjobMigrationSummary(string strProjectId, string strjobId)
        {
            List<CMigrationSummary> migrationSummaryList = new List<CMigrationSummary>();
            try
            {
                CReadWriteMigrationSummary readWriteMigrationSummary = new CReadWriteMigrationSummary();
                // GetJobStatus returns Completed when the job has no scheduled task, so such a job
                // gets the finished layout.
                var readStatus = GetJobStatus(m_strProjectGuid, m_strJobId);
                if (IsJobFinished(readStatus, m_strJobId))
                {
                    migrationSummaryList = readWriteMigrationSummary.ReadLastMigrationSummary(strProjectId, strjobId);

                    labelLastStatus.Text = "Last Migration Status:";
                    labelMigrationSummary.Text = "Last Migration Summary:";
                    btnPauseResume.Text = "Pause";
                    btnPauseResume.Enabled = false;
                    btnPauseResume.Image = imageList.Images[0];

                    buttonRemoveJob.Enabled = true;
                    buttonStartJob.Enabled = true;
                    btnStop.Enabled = false;
                }
                else
                {
                    // Both timers start here: one reloads the running summary every two seconds,
                    // the other the per-folder progress every second. Both keep running until the
                    // selection changes or a finished-state click stops them.
                    timerForCurrentSummary.Start();
                    timerForCurrentStatus.Start();

                    labelLastStatus.Text = "Progress Status:";
                    labelMigrationSummary.Text = "Current Migration Summary:";
                    migrationSummaryList = readWriteMigrationSummary.ReadRunningMigrationSummary(strProjectId, strjobId);
                    btnPauseResume.Enabled = true;
                    if (readStatus == EnumJobState.Running)
                    {
                        btnPauseResume.Text = "Pause";
                        btnPauseResume.Image = imageList.Images[0];
                    }
                    else if (readStatus == EnumJobState.LicenseLimitExceed)
                    {
                        btnPauseResume.Text = "Pause";
                        btnPauseResume.Image = imageList.Images[0];
                        btnPauseResume.Enabled = false;
                    }
                    else
                    {
                        btnPauseResume.Text = "Resume";
                        btnPauseResume.Image = imageList.Images[1];
                    }
                    buttonRemoveJob.Enabled = false;
                    buttonStartJob.Enabled = false;
                    btnStop.Enabled = true;
                }

            }
            catch (Exception ex)
            {
                var strMsg = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    strMsg += ex.Message;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strMsg, ex.StackTrace, DateTime.Now));

            }
            return migrationSummaryList;

        }
        /// <summary>
        /// Rebuilds the summary grid from scratch, one row per source with destination, folder
        /// count, start and end times, status and remark.
        /// </summary>
        private void ShowJobMigrationSummary(List<CMigrationSummary> migrationSummaryList)
        {
            try
            {
                dataGridViewMigrationSummary.Rows.Clear();

                foreach (var migrationSummary in migrationSummaryList)
                {
                    int rowIndex = dataGridViewMigrationSummary.Rows.Add(new string[] {
                                                                        migrationSummary.SelectedPstPath,
                                                                        migrationSummary.DestinationUser,
                                                                        migrationSummary.SelectedFolderCount,
                                                                        migrationSummary.StartDateTime,
                                                                        migrationSummary.EndDateTime,
                                                                        migrationSummary.Status,
                                                                        migrationSummary.Remark
                                                                        });
                    // The row keeps its CMigrationSummary in Tag;
                    // dataGridViewMigrationSummary_CellClick reads its MigrationPstDetailPath to
                    // load that source's folder details.
                    dataGridViewMigrationSummary.Rows[rowIndex].Tag = migrationSummary;

                }
            }
            catch (Exception ex)
            {
                var strMsg = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    strMsg += ex.Message;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strMsg, ex.StackTrace, DateTime.Now));

            }

        }

        /// <summary>
        /// Reads the current session number of a job from its history XML, taken as the text of the
        /// root's TotalMigration element. If the file does not exist, SessionId is left as the
        /// caller passed it. A missing element makes Element return null, and reading its Value
        /// throws, which is logged here.
        /// </summary>
        public void GetSessionId(ref string SessionId, string strProjectId, string strjobId)
        {
            try
            {
                string strJobHistoryPath = CPathHandle.GetJobHistoryPath(strProjectId, strjobId);
                if (File.Exists(strJobHistoryPath))
                {
                    XDocument xmlDoc = XDocument.Load(strJobHistoryPath);
                    SessionId = xmlDoc.Root.Element("TotalMigration").Value;
                }
            }
            catch (Exception ex)
            {
                var strMsg = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    strMsg += ex.Message;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strMsg, ex.StackTrace, DateTime.Now));

            }


        }

        /// <summary>
        /// Fills the per-folder grid for PST/OST and IMAP jobs by overwriting existing rows in
        /// order, appending new ones and removing extras. The grid's rows are therefore reused
        /// across the one-second ticks. For example, 5 existing rows and 3 folders give 3 rewritten
        /// rows, and rows 3 and 4 are removed. Unlike showFolderMigration, rows get no Tag.
        /// </summary>
        private void ShowJobMigrationSummaryDetails(List<CMigratingFolderDetail> migratingFolderDetailsList)
        {
            try
            {
                int row = 0;
                foreach (var migratingFolderDetail in migratingFolderDetailsList)
                {
                    // row counts the rows written so far; both branches advance it, so it ends
                    // equal to the number of folder entries.
                    if (row < dataGridViewMigrationDetails.Rows.Count)
                    {
                        dataGridViewMigrationDetails.Rows[row++].SetValues(new string[] {
                                                                        migratingFolderDetail.SourcePstPath,
                                                                        migratingFolderDetail.SourceFolder,
                                                                        migratingFolderDetail.destinationFolder,
                                                                        migratingFolderDetail.TotalItems,
                                                                        migratingFolderDetail.ProcessedItems,
                                                                        migratingFolderDetail.FilteredItems,
                                                                        migratingFolderDetail.status,
                                                                        migratingFolderDetail.Remark
                                                                        });
                    }
                    else
                    {
                        dataGridViewMigrationDetails.Rows.Add(new string[] {
                                                                        migratingFolderDetail.SourcePstPath,
                                                                        migratingFolderDetail.SourceFolder,
                                                                        migratingFolderDetail.destinationFolder,
                                                                        migratingFolderDetail.TotalItems,
                                                                        migratingFolderDetail.ProcessedItems,
                                                                        migratingFolderDetail.FilteredItems,
                                                                        migratingFolderDetail.status,
                                                                        migratingFolderDetail.Remark
                                                                        });
                        row++;
                    }

                }
                // RemoveAt at a fixed index shifts the following rows down until only the written
                // rows remain.
                while (row < dataGridViewMigrationDetails.Rows.Count)
                {
                    dataGridViewMigrationDetails.Rows.RemoveAt(row);
                }

            }
            catch (Exception ex)
            {
                var strMsg = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    strMsg += ex.Message;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strMsg, ex.StackTrace, DateTime.Now));

            }

        }

        /// <summary>
        /// Reads the stored per-folder details of one source in one finished session, named by
        /// strFileName, into a new list; on error, whatever was read before the exception is
        /// returned.
        /// </summary>
        public List<CMigratingFolderDetail> GetMigrationDetails(string strProjectId, string strJobId, int strSessionId, string strFileName)
        {
            List<CMigratingFolderDetail> migratingFolderDetailsList = new List<CMigratingFolderDetail>();
            try
            {
                CReadWriteMigrationSummaryDetail readWriteMigrationSummaryDetail = new CReadWriteMigrationSummaryDetail();
                readWriteMigrationSummaryDetail.ReadMigrationSummaryDetail(migratingFolderDetailsList, strProjectId, strJobId, strSessionId, strFileName);
            }
            catch (Exception ex)
            {
                var strMsg = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    strMsg += ex.Message;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strMsg, ex.StackTrace, DateTime.Now));

            }
            return migratingFolderDetailsList;

        }

        /// <summary>
        /// Reads the per-folder progress written during a running session into a new list; on
        /// error, whatever was read before the exception is returned.
        /// </summary>
        public List<CMigratingFolderDetail> GetTempMigrationDetails(string strProjectId, string strJobId, int strSessionId)
        {
            List<CMigratingFolderDetail> migratingFolderDetailsList = new List<CMigratingFolderDetail>();
            try
            {
                CReadWriteTempMigrationSummaryDetails readWriteTempMigrationSummaryDetails = new CReadWriteTempMigrationSummaryDetails();
                readWriteTempMigrationSummaryDetails.ReadTempMigrationSummaryDetails(migratingFolderDetailsList, strProjectId, strJobId, strSessionId);
            }
            catch (Exception ex)
            {
                var strMsg = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    strMsg += ex.Message;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strMsg, ex.StackTrace, DateTime.Now));

            }
            return migratingFolderDetailsList;

        }
        /// <summary>
        /// Clicking a summary row loads that source's folder details into the lower grid. For a
        /// finished, paused or aborted job it reads the session's stored detail file and stops
        /// polling; for a running job it reads the live progress and keeps both timers on.
        /// </summary>
        private void dataGridViewMigrationSummary_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                int rowIndex = e.RowIndex;
                string SessionId = string.Empty;
                // The session number comes from the job history and is converted with
                // Convert.ToInt32 below; text that is not a number throws there and is logged,
                // leaving the details grid unchanged.
                GetSessionId(ref SessionId, m_strProjectGuid, m_strJobId);

                // A click on the column header gives RowIndex -1; indexing Rows with it throws and
                // ends in the catch.
                var migrationSummary = (CMigrationSummary)dataGridViewMigrationSummary.Rows[rowIndex].Tag;
                List<CMigratingFolderDetail> migratingFolderDetailsList = new List<CMigratingFolderDetail>();
                CReadWriteMigrationSummary readWriteMigrationSummary = new CReadWriteMigrationSummary();
                switch (GetJobStatus(m_strProjectGuid, m_strJobId))
                {

                    // These three states read the details file named by the clicked row's
                    // MigrationPstDetailPath and stop both timers, so polling does not overwrite
                    // the stored details with live progress.
                    case EnumJobState.Completed:
                    case EnumJobState.Paused:
                    case EnumJobState.Aborted:
                        migratingFolderDetailsList = GetMigrationDetails(m_strProjectGuid, m_strJobId, Convert.ToInt32(SessionId), migrationSummary.MigrationPstDetailPath);
                        timerForCurrentStatus.Stop();
                        timerForCurrentSummary.Stop();
                        break;
                    // Running reads the live progress for the whole session rather than for the
                    // clicked source, and it restarts both timers.
                    case EnumJobState.Running:
                        migratingFolderDetailsList = GetTempMigrationDetails(m_strProjectGuid, m_strJobId, Convert.ToInt32(SessionId));
                        timerForCurrentStatus.Start();
                        timerForCurrentSummary.Start();
                        break;
                }
                // Any other state, LicenseLimitExceed for example, leaves the list empty, so
                // ShowJobMigrationSummaryDetails removes every row.
                ShowJobMigrationSummaryDetails(migratingFolderDetailsList);

            }
            catch (Exception ex)
            {
                var strMsg = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    strMsg += ex.Message;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strMsg, ex.StackTrace, DateTime.Now));

            }
        }

        /// <summary>
        /// Loads the live per-folder progress of the selected job's current session into the
        /// details grid. The selection handler calls it for PST/OST and IMAP jobs, and the
        /// one-second timer calls it while the job is in progress.
        /// </summary>
        public void ShowCurrentMigrationDetails()
        {
            try
            {
                string SessionId = string.Empty;
                GetSessionId(ref SessionId, m_strProjectGuid, m_strJobId);


                List<CMigratingFolderDetail> migratingFolderDetailsList = new List<CMigratingFolderDetail>();
                migratingFolderDetailsList = GetTempMigrationDetails(m_strProjectGuid, m_strJobId, Convert.ToInt32(SessionId));

                ShowJobMigrationSummaryDetails(migratingFolderDetailsList);

            }
            catch (Exception ex)
            {
                var strMsg = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    strMsg += ex.Message;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strMsg, ex.StackTrace, DateTime.Now));

            }

        }

        /// <summary>
        /// Opens the detail form for the right-clicked job, passing the job's service so the form
        /// knows which kind of job it shows.
        /// </summary>
        private void jobDetailToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                string strCloudService = GetJobCloudService(m_strProjectGuid, dataGridShowAllJobs.Rows[nSelectedRow].Tag.ToString());

                CJobInfoDetail jobInitialRow = new CJobInfoDetail();

                CJobDetailForm jobDetailForm = new CJobDetailForm(m_strProjectGuid, dataGridShowAllJobs.Rows[nSelectedRow].Tag.ToString(), strCloudService);
                jobDetailForm.ShowDialog();
                jobDetailForm.Dispose();
            }
            catch (Exception ex)
            {
                var strMsg = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    strMsg += ex.Message;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strMsg, ex.StackTrace, DateTime.Now));

            }
        }

        /// <summary>
        /// Opens the session report for the right-clicked job; same as the toolbar report button,
        /// but keyed by nSelectedRow.
        /// </summary>
        private void backupReportToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                CFormJobSessionReport JobSessionReport = new CFormJobSessionReport();
                JobSessionReport.ShowSessionDetails(m_strProjectGuid, dataGridShowAllJobs.Rows[nSelectedRow].Tag.ToString());
            }
            catch (Exception ex)
            {
                var strMsg = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    strMsg += ex.Message;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strMsg, ex.StackTrace, DateTime.Now));

            }
        }

        /// <summary>
        /// Looks up a job's service identifier (for example "PSTOST_To_OFFICE365") by scanning all
        /// of the project's job records for a matching GUID. Each call rereads the records, and the
        /// first match wins.
        /// </summary>
        public string GetJobCloudService(string projectId, string JobId)
        {
            try
            {
                var readWriteProjectJob = new CReadWriteProjectJobs();
                List<CJobDetail> projectJobList = readWriteProjectJob.ReadProjectJob(projectId);
                foreach (var jobSummmery in projectJobList)
                {
                    if (jobSummmery.JobGuid == JobId)
                    {
                        return jobSummmery.CloudService;
                    }
                }


            }
            catch (Exception ex)
            {
                var strMsg = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    strMsg += ex.Message;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strMsg, ex.StackTrace, DateTime.Now));

            }
            // Reached when no job matches or reading failed; callers compare the result with fixed
            // service strings, so null selects none of their branches.
            return null;
        }

    }
}
