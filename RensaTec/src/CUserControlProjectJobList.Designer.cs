namespace RensaTec
{
    partial class CUserControlProjectJobList
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CUserControlProjectJobList));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle7 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle8 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle9 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle10 = new System.Windows.Forms.DataGridViewCellStyle();
            this.dataGridShowAllJobs = new System.Windows.Forms.DataGridView();
            this.ColumnJobName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.CloudServices = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.CreationDate = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnStatus = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ScheduleSummary = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnNextRunTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnLastRunTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel6 = new System.Windows.Forms.Panel();
            this.labelProjectName = new System.Windows.Forms.Label();
            this.panel5 = new System.Windows.Forms.Panel();
            this.btnStop = new System.Windows.Forms.Button();
            this.btnPauseResume = new System.Windows.Forms.Button();
            this.buttonAddJob = new System.Windows.Forms.Button();
            this.buttonMigrationReport = new System.Windows.Forms.Button();
            this.buttonRemoveJob = new System.Windows.Forms.Button();
            this.buttonStartJob = new System.Windows.Forms.Button();
            this.buttonRefresh = new System.Windows.Forms.Button();
            this.panel2 = new System.Windows.Forms.Panel();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.panel4 = new System.Windows.Forms.Panel();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.dataGridViewMigrationSummary = new System.Windows.Forms.DataGridView();
            this.SourcePst = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DestinationPath = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.FileCount = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.StartDate = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.EndDate = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Status = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.SummaryRemark = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewMigrationDetails = new System.Windows.Forms.DataGridView();
            this.SourcePsts = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.SourceSelectedFolder = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DestinationFolder = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.TotalItems = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ProcessedItems = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.FilteredItems = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Statuss = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Remark = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.panel7 = new System.Windows.Forms.Panel();
            this.labelMigrationSummary = new System.Windows.Forms.Label();
            this.panel3 = new System.Windows.Forms.Panel();
            this.labelLastStatus = new System.Windows.Forms.Label();
            this.timerForCurrentSummary = new System.Windows.Forms.Timer(this.components);
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.contextMenuStripJobs = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.startJobToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pauseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.stopJobToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.removeJobToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.backupReportToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.jobDetailToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.timerRefreshJobList = new System.Windows.Forms.Timer(this.components);
            this.timerForCurrentStatus = new System.Windows.Forms.Timer(this.components);
            this.imageListForBackupStatus = new System.Windows.Forms.ImageList(this.components);
            this.imageListForCurrentbackupStatus = new System.Windows.Forms.ImageList(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridShowAllJobs)).BeginInit();
            this.panel1.SuspendLayout();
            this.panel6.SuspendLayout();
            this.panel5.SuspendLayout();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.panel4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).BeginInit();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewMigrationSummary)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewMigrationDetails)).BeginInit();
            this.panel7.SuspendLayout();
            this.panel3.SuspendLayout();
            this.contextMenuStripJobs.SuspendLayout();
            this.SuspendLayout();
            // 
            // dataGridShowAllJobs
            // 
            this.dataGridShowAllJobs.AllowUserToAddRows = false;
            this.dataGridShowAllJobs.AllowUserToDeleteRows = false;
            this.dataGridShowAllJobs.AllowUserToResizeRows = false;
            this.dataGridShowAllJobs.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridShowAllJobs.BackgroundColor = System.Drawing.Color.White;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Menu;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.Padding = new System.Windows.Forms.Padding(0, 1, 0, 2);
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Menu;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridShowAllJobs.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dataGridShowAllJobs.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridShowAllJobs.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ColumnJobName,
            this.CloudServices,
            this.CreationDate,
            this.ColumnStatus,
            this.ScheduleSummary,
            this.ColumnNextRunTime,
            this.ColumnLastRunTime});
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridShowAllJobs.DefaultCellStyle = dataGridViewCellStyle2;
            this.dataGridShowAllJobs.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridShowAllJobs.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.dataGridShowAllJobs.EnableHeadersVisualStyles = false;
            this.dataGridShowAllJobs.Location = new System.Drawing.Point(0, 0);
            this.dataGridShowAllJobs.MultiSelect = false;
            this.dataGridShowAllJobs.Name = "dataGridShowAllJobs";
            this.dataGridShowAllJobs.ReadOnly = true;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridShowAllJobs.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.dataGridShowAllJobs.RowHeadersVisible = false;
            this.dataGridShowAllJobs.RowHeadersWidth = 62;
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(188)))), ((int)(((byte)(220)))), ((int)(((byte)(244)))));
            dataGridViewCellStyle4.SelectionForeColor = System.Drawing.Color.Black;
            this.dataGridShowAllJobs.RowsDefaultCellStyle = dataGridViewCellStyle4;
            this.dataGridShowAllJobs.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridShowAllJobs.Size = new System.Drawing.Size(1240, 253);
            this.dataGridShowAllJobs.TabIndex = 8;
            this.dataGridShowAllJobs.CellMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGridViewJobsList_CellMouseClick);
            this.dataGridShowAllJobs.CurrentCellChanged += new System.EventHandler(this.dataGridViewJobsList_CurrentCellChanged);
            // 
            // ColumnJobName
            // 
            this.ColumnJobName.FillWeight = 28.62944F;
            this.ColumnJobName.HeaderText = "Job Name";
            this.ColumnJobName.MinimumWidth = 8;
            this.ColumnJobName.Name = "ColumnJobName";
            this.ColumnJobName.ReadOnly = true;
            this.ColumnJobName.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // CloudServices
            // 
            this.CloudServices.FillWeight = 15F;
            this.CloudServices.HeaderText = "Cloud Services";
            this.CloudServices.MinimumWidth = 8;
            this.CloudServices.Name = "CloudServices";
            this.CloudServices.ReadOnly = true;
            this.CloudServices.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // CreationDate
            // 
            this.CreationDate.FillWeight = 15F;
            this.CreationDate.HeaderText = "Creation Date";
            this.CreationDate.MinimumWidth = 8;
            this.CreationDate.Name = "CreationDate";
            this.CreationDate.ReadOnly = true;
            this.CreationDate.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // ColumnStatus
            // 
            this.ColumnStatus.FillWeight = 10F;
            this.ColumnStatus.HeaderText = "State";
            this.ColumnStatus.MinimumWidth = 8;
            this.ColumnStatus.Name = "ColumnStatus";
            this.ColumnStatus.ReadOnly = true;
            this.ColumnStatus.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // ScheduleSummary
            // 
            this.ScheduleSummary.FillWeight = 28.62944F;
            this.ScheduleSummary.HeaderText = "Schedule Summary";
            this.ScheduleSummary.MinimumWidth = 8;
            this.ScheduleSummary.Name = "ScheduleSummary";
            this.ScheduleSummary.ReadOnly = true;
            this.ScheduleSummary.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // ColumnNextRunTime
            // 
            this.ColumnNextRunTime.FillWeight = 15F;
            this.ColumnNextRunTime.HeaderText = "Next run on";
            this.ColumnNextRunTime.MinimumWidth = 8;
            this.ColumnNextRunTime.Name = "ColumnNextRunTime";
            this.ColumnNextRunTime.ReadOnly = true;
            this.ColumnNextRunTime.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // ColumnLastRunTime
            // 
            this.ColumnLastRunTime.FillWeight = 15F;
            this.ColumnLastRunTime.HeaderText = "Last run on";
            this.ColumnLastRunTime.MinimumWidth = 8;
            this.ColumnLastRunTime.Name = "ColumnLastRunTime";
            this.ColumnLastRunTime.ReadOnly = true;
            this.ColumnLastRunTime.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.panel6);
            this.panel1.Controls.Add(this.panel5);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(1240, 32);
            this.panel1.TabIndex = 7;
            // 
            // panel6
            // 
            this.panel6.Controls.Add(this.labelProjectName);
            this.panel6.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel6.Location = new System.Drawing.Point(0, 0);
            this.panel6.Margin = new System.Windows.Forms.Padding(0);
            this.panel6.MinimumSize = new System.Drawing.Size(100, 0);
            this.panel6.Name = "panel6";
            this.panel6.Size = new System.Drawing.Size(628, 32);
            this.panel6.TabIndex = 8;
            // 
            // labelProjectName
            // 
            this.labelProjectName.AutoEllipsis = true;
            this.labelProjectName.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.labelProjectName.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.labelProjectName.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelProjectName.Location = new System.Drawing.Point(0, 6);
            this.labelProjectName.Name = "labelProjectName";
            this.labelProjectName.Size = new System.Drawing.Size(628, 26);
            this.labelProjectName.TabIndex = 0;
            this.labelProjectName.Text = "label1";
            // 
            // panel5
            // 
            this.panel5.Controls.Add(this.btnStop);
            this.panel5.Controls.Add(this.btnPauseResume);
            this.panel5.Controls.Add(this.buttonAddJob);
            this.panel5.Controls.Add(this.buttonMigrationReport);
            this.panel5.Controls.Add(this.buttonRemoveJob);
            this.panel5.Controls.Add(this.buttonStartJob);
            this.panel5.Controls.Add(this.buttonRefresh);
            this.panel5.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel5.Location = new System.Drawing.Point(628, 0);
            this.panel5.Margin = new System.Windows.Forms.Padding(0);
            this.panel5.MinimumSize = new System.Drawing.Size(612, 0);
            this.panel5.Name = "panel5";
            this.panel5.Size = new System.Drawing.Size(612, 32);
            this.panel5.TabIndex = 0;
            // 
            // btnStop
            // 
            this.btnStop.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnStop.Enabled = false;
            this.btnStop.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnStop.Image = ((System.Drawing.Image)(resources.GetObject("btnStop.Image")));
            this.btnStop.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.btnStop.Location = new System.Drawing.Point(341, 0);
            this.btnStop.Name = "btnStop";
            this.btnStop.Size = new System.Drawing.Size(75, 28);
            this.btnStop.TabIndex = 5;
            this.btnStop.Text = "Stop Job";
            this.btnStop.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnStop.UseVisualStyleBackColor = true;
            this.btnStop.Click += new System.EventHandler(this.btnStop_Click);
            // 
            // btnPauseResume
            // 
            this.btnPauseResume.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnPauseResume.Enabled = false;
            this.btnPauseResume.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnPauseResume.Image = ((System.Drawing.Image)(resources.GetObject("btnPauseResume.Image")));
            this.btnPauseResume.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.btnPauseResume.Location = new System.Drawing.Point(261, 0);
            this.btnPauseResume.Name = "btnPauseResume";
            this.btnPauseResume.Size = new System.Drawing.Size(75, 28);
            this.btnPauseResume.TabIndex = 4;
            this.btnPauseResume.Text = "Pause";
            this.btnPauseResume.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnPauseResume.UseVisualStyleBackColor = true;
            this.btnPauseResume.Click += new System.EventHandler(this.btnPauseResume_Click);
            // 
            // buttonAddJob
            // 
            this.buttonAddJob.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonAddJob.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonAddJob.Image = ((System.Drawing.Image)(resources.GetObject("buttonAddJob.Image")));
            this.buttonAddJob.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.buttonAddJob.Location = new System.Drawing.Point(6, 0);
            this.buttonAddJob.Name = "buttonAddJob";
            this.buttonAddJob.Size = new System.Drawing.Size(72, 28);
            this.buttonAddJob.TabIndex = 1;
            this.buttonAddJob.Text = "Add Job";
            this.buttonAddJob.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.buttonAddJob.UseVisualStyleBackColor = true;
            this.buttonAddJob.Click += new System.EventHandler(this.buttonAddJob_Click);
            // 
            // buttonMigrationReport
            // 
            this.buttonMigrationReport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonMigrationReport.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonMigrationReport.Image = ((System.Drawing.Image)(resources.GetObject("buttonMigrationReport.Image")));
            this.buttonMigrationReport.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.buttonMigrationReport.Location = new System.Drawing.Point(496, 0);
            this.buttonMigrationReport.Name = "buttonMigrationReport";
            this.buttonMigrationReport.Size = new System.Drawing.Size(112, 28);
            this.buttonMigrationReport.TabIndex = 7;
            this.buttonMigrationReport.Text = "Migration Report";
            this.buttonMigrationReport.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.buttonMigrationReport.UseVisualStyleBackColor = true;
            this.buttonMigrationReport.Click += new System.EventHandler(this.buttonBackupReport_Click);
            // 
            // buttonRemoveJob
            // 
            this.buttonRemoveJob.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonRemoveJob.Enabled = false;
            this.buttonRemoveJob.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonRemoveJob.Image = ((System.Drawing.Image)(resources.GetObject("buttonRemoveJob.Image")));
            this.buttonRemoveJob.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.buttonRemoveJob.Location = new System.Drawing.Point(83, 0);
            this.buttonRemoveJob.Name = "buttonRemoveJob";
            this.buttonRemoveJob.Size = new System.Drawing.Size(93, 28);
            this.buttonRemoveJob.TabIndex = 2;
            this.buttonRemoveJob.Text = "Remove Job";
            this.buttonRemoveJob.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.buttonRemoveJob.UseVisualStyleBackColor = true;
            this.buttonRemoveJob.Click += new System.EventHandler(this.buttonRemoveJob_Click);
            // 
            // buttonStartJob
            // 
            this.buttonStartJob.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonStartJob.Enabled = false;
            this.buttonStartJob.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonStartJob.Image = ((System.Drawing.Image)(resources.GetObject("buttonStartJob.Image")));
            this.buttonStartJob.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.buttonStartJob.Location = new System.Drawing.Point(181, 0);
            this.buttonStartJob.Name = "buttonStartJob";
            this.buttonStartJob.Size = new System.Drawing.Size(75, 28);
            this.buttonStartJob.TabIndex = 3;
            this.buttonStartJob.Text = "Start Job";
            this.buttonStartJob.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.buttonStartJob.UseVisualStyleBackColor = true;
            this.buttonStartJob.Click += new System.EventHandler(this.buttonStartJob_Click);
            // 
            // buttonRefresh
            // 
            this.buttonRefresh.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonRefresh.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonRefresh.Image = ((System.Drawing.Image)(resources.GetObject("buttonRefresh.Image")));
            this.buttonRefresh.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.buttonRefresh.Location = new System.Drawing.Point(421, 0);
            this.buttonRefresh.Name = "buttonRefresh";
            this.buttonRefresh.Size = new System.Drawing.Size(70, 28);
            this.buttonRefresh.TabIndex = 6;
            this.buttonRefresh.Text = "Refresh";
            this.buttonRefresh.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.buttonRefresh.UseVisualStyleBackColor = true;
            this.buttonRefresh.Click += new System.EventHandler(this.buttonRefresh_Click);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.splitContainer1);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(0, 32);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(1240, 682);
            this.panel2.TabIndex = 8;
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.dataGridShowAllJobs);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.panel4);
            this.splitContainer1.Panel2.Controls.Add(this.panel3);
            this.splitContainer1.Size = new System.Drawing.Size(1240, 682);
            this.splitContainer1.SplitterDistance = 253;
            this.splitContainer1.TabIndex = 2;
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.splitContainer2);
            this.panel4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel4.Location = new System.Drawing.Point(0, 31);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(1240, 394);
            this.panel4.TabIndex = 1;
            // 
            // splitContainer2
            // 
            this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer2.Location = new System.Drawing.Point(0, 0);
            this.splitContainer2.Name = "splitContainer2";
            this.splitContainer2.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer2.Panel1
            // 
            this.splitContainer2.Panel1.Controls.Add(this.dataGridViewMigrationSummary);
            // 
            // splitContainer2.Panel2
            // 
            this.splitContainer2.Panel2.Controls.Add(this.dataGridViewMigrationDetails);
            this.splitContainer2.Panel2.Controls.Add(this.panel7);
            this.splitContainer2.Size = new System.Drawing.Size(1240, 394);
            this.splitContainer2.SplitterDistance = 168;
            this.splitContainer2.TabIndex = 0;
            // 
            // dataGridViewMigrationSummary
            // 
            this.dataGridViewMigrationSummary.AllowUserToAddRows = false;
            this.dataGridViewMigrationSummary.AllowUserToDeleteRows = false;
            this.dataGridViewMigrationSummary.AllowUserToResizeRows = false;
            this.dataGridViewMigrationSummary.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridViewMigrationSummary.BackgroundColor = System.Drawing.Color.White;
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle5.BackColor = System.Drawing.SystemColors.Menu;
            dataGridViewCellStyle5.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle5.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle5.Padding = new System.Windows.Forms.Padding(0, 1, 0, 2);
            dataGridViewCellStyle5.SelectionBackColor = System.Drawing.SystemColors.Menu;
            dataGridViewCellStyle5.SelectionForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle5.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridViewMigrationSummary.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle5;
            this.dataGridViewMigrationSummary.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewMigrationSummary.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.SourcePst,
            this.DestinationPath,
            this.FileCount,
            this.StartDate,
            this.EndDate,
            this.Status,
            this.SummaryRemark});
            dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle6.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle6.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle6.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle6.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle6.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridViewMigrationSummary.DefaultCellStyle = dataGridViewCellStyle6;
            this.dataGridViewMigrationSummary.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridViewMigrationSummary.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.dataGridViewMigrationSummary.EnableHeadersVisualStyles = false;
            this.dataGridViewMigrationSummary.Location = new System.Drawing.Point(0, 0);
            this.dataGridViewMigrationSummary.MultiSelect = false;
            this.dataGridViewMigrationSummary.Name = "dataGridViewMigrationSummary";
            this.dataGridViewMigrationSummary.ReadOnly = true;
            dataGridViewCellStyle7.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle7.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle7.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle7.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle7.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle7.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle7.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridViewMigrationSummary.RowHeadersDefaultCellStyle = dataGridViewCellStyle7;
            this.dataGridViewMigrationSummary.RowHeadersVisible = false;
            this.dataGridViewMigrationSummary.RowHeadersWidth = 62;
            dataGridViewCellStyle8.SelectionBackColor = System.Drawing.Color.White;
            dataGridViewCellStyle8.SelectionForeColor = System.Drawing.Color.Black;
            this.dataGridViewMigrationSummary.RowsDefaultCellStyle = dataGridViewCellStyle8;
            this.dataGridViewMigrationSummary.Size = new System.Drawing.Size(1240, 168);
            this.dataGridViewMigrationSummary.TabIndex = 10;
            this.dataGridViewMigrationSummary.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewMigrationSummary_CellClick);
            // 
            // SourcePst
            // 
            this.SourcePst.FillWeight = 140F;
            this.SourcePst.HeaderText = "Selected PST/OST";
            this.SourcePst.MinimumWidth = 8;
            this.SourcePst.Name = "SourcePst";
            this.SourcePst.ReadOnly = true;
            this.SourcePst.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // DestinationPath
            // 
            this.DestinationPath.FillWeight = 105F;
            this.DestinationPath.HeaderText = "Destination User";
            this.DestinationPath.MinimumWidth = 8;
            this.DestinationPath.Name = "DestinationPath";
            this.DestinationPath.ReadOnly = true;
            this.DestinationPath.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // FileCount
            // 
            this.FileCount.FillWeight = 50F;
            this.FileCount.HeaderText = "Total Folder Count";
            this.FileCount.MinimumWidth = 8;
            this.FileCount.Name = "FileCount";
            this.FileCount.ReadOnly = true;
            this.FileCount.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // StartDate
            // 
            this.StartDate.FillWeight = 35F;
            this.StartDate.HeaderText = "Start Date";
            this.StartDate.MinimumWidth = 8;
            this.StartDate.Name = "StartDate";
            this.StartDate.ReadOnly = true;
            this.StartDate.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // EndDate
            // 
            this.EndDate.FillWeight = 35F;
            this.EndDate.HeaderText = "End Date";
            this.EndDate.MinimumWidth = 8;
            this.EndDate.Name = "EndDate";
            this.EndDate.ReadOnly = true;
            this.EndDate.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // Status
            // 
            this.Status.FillWeight = 20F;
            this.Status.HeaderText = "Status";
            this.Status.MinimumWidth = 8;
            this.Status.Name = "Status";
            this.Status.ReadOnly = true;
            this.Status.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // SummaryRemark
            // 
            this.SummaryRemark.FillWeight = 40F;
            this.SummaryRemark.HeaderText = "Remark";
            this.SummaryRemark.MinimumWidth = 8;
            this.SummaryRemark.Name = "SummaryRemark";
            this.SummaryRemark.ReadOnly = true;
            this.SummaryRemark.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // dataGridViewMigrationDetails
            // 
            this.dataGridViewMigrationDetails.AllowUserToAddRows = false;
            this.dataGridViewMigrationDetails.AllowUserToDeleteRows = false;
            this.dataGridViewMigrationDetails.AllowUserToOrderColumns = true;
            this.dataGridViewMigrationDetails.AllowUserToResizeRows = false;
            this.dataGridViewMigrationDetails.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridViewMigrationDetails.BackgroundColor = System.Drawing.Color.White;
            dataGridViewCellStyle9.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle9.BackColor = System.Drawing.SystemColors.Menu;
            dataGridViewCellStyle9.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle9.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle9.Padding = new System.Windows.Forms.Padding(0, 1, 0, 2);
            dataGridViewCellStyle9.SelectionBackColor = System.Drawing.SystemColors.Menu;
            dataGridViewCellStyle9.SelectionForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle9.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridViewMigrationDetails.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle9;
            this.dataGridViewMigrationDetails.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewMigrationDetails.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.SourcePsts,
            this.SourceSelectedFolder,
            this.DestinationFolder,
            this.TotalItems,
            this.ProcessedItems,
            this.FilteredItems,
            this.Statuss,
            this.Remark});
            this.dataGridViewMigrationDetails.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridViewMigrationDetails.EnableHeadersVisualStyles = false;
            this.dataGridViewMigrationDetails.Location = new System.Drawing.Point(0, 31);
            this.dataGridViewMigrationDetails.Name = "dataGridViewMigrationDetails";
            this.dataGridViewMigrationDetails.RowHeadersVisible = false;
            dataGridViewCellStyle10.SelectionBackColor = System.Drawing.Color.White;
            dataGridViewCellStyle10.SelectionForeColor = System.Drawing.Color.Black;
            this.dataGridViewMigrationDetails.RowsDefaultCellStyle = dataGridViewCellStyle10;
            this.dataGridViewMigrationDetails.Size = new System.Drawing.Size(1240, 191);
            this.dataGridViewMigrationDetails.TabIndex = 11;
            // 
            // SourcePsts
            // 
            this.SourcePsts.HeaderText = "Selected PST/OST";
            this.SourcePsts.Name = "SourcePsts";
            this.SourcePsts.ReadOnly = true;
            this.SourcePsts.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // SourceSelectedFolder
            // 
            this.SourceSelectedFolder.HeaderText = "Source Selected Folder";
            this.SourceSelectedFolder.Name = "SourceSelectedFolder";
            this.SourceSelectedFolder.ReadOnly = true;
            this.SourceSelectedFolder.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // DestinationFolder
            // 
            this.DestinationFolder.HeaderText = "Destination Folder";
            this.DestinationFolder.Name = "DestinationFolder";
            this.DestinationFolder.ReadOnly = true;
            this.DestinationFolder.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // TotalItems
            // 
            this.TotalItems.HeaderText = "Total Items";
            this.TotalItems.Name = "TotalItems";
            this.TotalItems.ReadOnly = true;
            this.TotalItems.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // ProcessedItems
            // 
            this.ProcessedItems.HeaderText = "Processed Items";
            this.ProcessedItems.Name = "ProcessedItems";
            this.ProcessedItems.ReadOnly = true;
            this.ProcessedItems.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // FilteredItems
            // 
            this.FilteredItems.HeaderText = "Filtered Items";
            this.FilteredItems.Name = "FilteredItems";
            this.FilteredItems.ReadOnly = true;
            this.FilteredItems.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // Statuss
            // 
            this.Statuss.HeaderText = "Status";
            this.Statuss.Name = "Statuss";
            this.Statuss.ReadOnly = true;
            this.Statuss.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // Remark
            // 
            this.Remark.HeaderText = "Remark";
            this.Remark.Name = "Remark";
            this.Remark.ReadOnly = true;
            this.Remark.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // panel7
            // 
            this.panel7.Controls.Add(this.labelMigrationSummary);
            this.panel7.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel7.Location = new System.Drawing.Point(0, 0);
            this.panel7.Name = "panel7";
            this.panel7.Size = new System.Drawing.Size(1240, 31);
            this.panel7.TabIndex = 10;
            // 
            // labelMigrationSummary
            // 
            this.labelMigrationSummary.AutoSize = true;
            this.labelMigrationSummary.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelMigrationSummary.Location = new System.Drawing.Point(0, 8);
            this.labelMigrationSummary.Name = "labelMigrationSummary";
            this.labelMigrationSummary.Size = new System.Drawing.Size(142, 15);
            this.labelMigrationSummary.TabIndex = 9;
            this.labelMigrationSummary.Text = "Current Migration Status:";
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.labelLastStatus);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel3.Location = new System.Drawing.Point(0, 0);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(1240, 31);
            this.panel3.TabIndex = 0;
            // 
            // labelLastStatus
            // 
            this.labelLastStatus.AutoSize = true;
            this.labelLastStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelLastStatus.Location = new System.Drawing.Point(0, 8);
            this.labelLastStatus.Name = "labelLastStatus";
            this.labelLastStatus.Size = new System.Drawing.Size(125, 15);
            this.labelLastStatus.TabIndex = 9;
            this.labelLastStatus.Text = "Last Migration Status:";
            // 
            // timerForCurrentSummary
            // 
            this.timerForCurrentSummary.Interval = 2000;
            this.timerForCurrentSummary.Tick += new System.EventHandler(this.timerForCurrentSummary_Tick);
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList.Images.SetKeyName(0, "pause-job.png");
            this.imageList.Images.SetKeyName(1, "resume-job.png");
            // 
            // contextMenuStripJobs
            // 
            this.contextMenuStripJobs.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.contextMenuStripJobs.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.startJobToolStripMenuItem,
            this.pauseToolStripMenuItem,
            this.stopJobToolStripMenuItem,
            this.removeJobToolStripMenuItem,
            this.backupReportToolStripMenuItem,
            this.jobDetailToolStripMenuItem});
            this.contextMenuStripJobs.Name = "contextMenuStripJobs";
            this.contextMenuStripJobs.Size = new System.Drawing.Size(173, 184);
            // 
            // startJobToolStripMenuItem
            // 
            this.startJobToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("startJobToolStripMenuItem.Image")));
            this.startJobToolStripMenuItem.Name = "startJobToolStripMenuItem";
            this.startJobToolStripMenuItem.Size = new System.Drawing.Size(172, 30);
            this.startJobToolStripMenuItem.Text = "Start Job";
            this.startJobToolStripMenuItem.Click += new System.EventHandler(this.startJobToolStripMenuItem_Click);
            // 
            // pauseToolStripMenuItem
            // 
            this.pauseToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("pauseToolStripMenuItem.Image")));
            this.pauseToolStripMenuItem.Name = "pauseToolStripMenuItem";
            this.pauseToolStripMenuItem.Size = new System.Drawing.Size(172, 30);
            this.pauseToolStripMenuItem.Text = "Pause";
            this.pauseToolStripMenuItem.Click += new System.EventHandler(this.pauseToolStripMenuItem_Click);
            // 
            // stopJobToolStripMenuItem
            // 
            this.stopJobToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("stopJobToolStripMenuItem.Image")));
            this.stopJobToolStripMenuItem.Name = "stopJobToolStripMenuItem";
            this.stopJobToolStripMenuItem.Size = new System.Drawing.Size(172, 30);
            this.stopJobToolStripMenuItem.Text = "Stop Job";
            this.stopJobToolStripMenuItem.Click += new System.EventHandler(this.stopJobToolStripMenuItem_Click);
            // 
            // removeJobToolStripMenuItem
            // 
            this.removeJobToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("removeJobToolStripMenuItem.Image")));
            this.removeJobToolStripMenuItem.Name = "removeJobToolStripMenuItem";
            this.removeJobToolStripMenuItem.Size = new System.Drawing.Size(172, 30);
            this.removeJobToolStripMenuItem.Text = "Remove Job";
            this.removeJobToolStripMenuItem.Click += new System.EventHandler(this.removeJobToolStripMenuItem_Click);
            // 
            // backupReportToolStripMenuItem
            // 
            this.backupReportToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("backupReportToolStripMenuItem.Image")));
            this.backupReportToolStripMenuItem.Name = "backupReportToolStripMenuItem";
            this.backupReportToolStripMenuItem.Size = new System.Drawing.Size(172, 30);
            this.backupReportToolStripMenuItem.Text = "Migration Report";
            this.backupReportToolStripMenuItem.Click += new System.EventHandler(this.backupReportToolStripMenuItem_Click);
            // 
            // jobDetailToolStripMenuItem
            // 
            this.jobDetailToolStripMenuItem.Name = "jobDetailToolStripMenuItem";
            this.jobDetailToolStripMenuItem.Size = new System.Drawing.Size(172, 30);
            this.jobDetailToolStripMenuItem.Text = "Job Detail";
            this.jobDetailToolStripMenuItem.Click += new System.EventHandler(this.jobDetailToolStripMenuItem_Click);
            // 
            // timerRefreshJobList
            // 
            this.timerRefreshJobList.Enabled = true;
            this.timerRefreshJobList.Interval = 20000;
            this.timerRefreshJobList.Tick += new System.EventHandler(this.timerRefreshJobList_Tick);
            // 
            // timerForCurrentStatus
            // 
            this.timerForCurrentStatus.Interval = 1000;
            this.timerForCurrentStatus.Tick += new System.EventHandler(this.timerForCurrentStatus_Tick);
            // 
            // imageListForBackupStatus
            // 
            this.imageListForBackupStatus.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListForBackupStatus.ImageStream")));
            this.imageListForBackupStatus.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListForBackupStatus.Images.SetKeyName(0, "complete.png");
            this.imageListForBackupStatus.Images.SetKeyName(1, "failed.png");
            this.imageListForBackupStatus.Images.SetKeyName(2, "abort.png");
            this.imageListForBackupStatus.Images.SetKeyName(3, "processing.png");
            this.imageListForBackupStatus.Images.SetKeyName(4, "pause.png");
            this.imageListForBackupStatus.Images.SetKeyName(5, "license-limit-exceed.png");
            this.imageListForBackupStatus.Images.SetKeyName(6, "abnormal-terminate.png");
            // 
            // imageListForCurrentbackupStatus
            // 
            this.imageListForCurrentbackupStatus.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListForCurrentbackupStatus.ImageStream")));
            this.imageListForCurrentbackupStatus.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListForCurrentbackupStatus.Images.SetKeyName(0, "complete.png");
            this.imageListForCurrentbackupStatus.Images.SetKeyName(1, "failed.png");
            this.imageListForCurrentbackupStatus.Images.SetKeyName(2, "abort.png");
            this.imageListForCurrentbackupStatus.Images.SetKeyName(3, "processing.png");
            this.imageListForCurrentbackupStatus.Images.SetKeyName(4, "pause.png");
            // 
            // CUserControlProjectJobList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
            this.Name = "CUserControlProjectJobList";
            this.Size = new System.Drawing.Size(1240, 714);
            this.Load += new System.EventHandler(this.CUserControlProjectJobList_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridShowAllJobs)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel6.ResumeLayout(false);
            this.panel5.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.panel4.ResumeLayout(false);
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).EndInit();
            this.splitContainer2.ResumeLayout(false);
            // Set once the columns are NotSortable: Mono checks this at once, not at EndInit.
            this.dataGridViewMigrationSummary.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.ColumnHeaderSelect;
            this.dataGridViewMigrationDetails.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.ColumnHeaderSelect;
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewMigrationSummary)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewMigrationDetails)).EndInit();
            this.panel7.ResumeLayout(false);
            this.panel7.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.contextMenuStripJobs.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.DataGridView dataGridShowAllJobs;
        private System.Windows.Forms.Button buttonMigrationReport;
        private System.Windows.Forms.Button buttonRefresh;
        private System.Windows.Forms.Button buttonRemoveJob;
        private System.Windows.Forms.Button buttonStartJob;
        private System.Windows.Forms.Button buttonAddJob;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.DataGridView dataGridViewMigrationSummary;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Label labelProjectName;
        private System.Windows.Forms.Label labelLastStatus;
        private System.Windows.Forms.Button btnPauseResume;
        private System.Windows.Forms.Timer timerForCurrentSummary;
        private System.Windows.Forms.ImageList imageList;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripJobs;
        private System.Windows.Forms.ToolStripMenuItem startJobToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem pauseToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem removeJobToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem backupReportToolStripMenuItem;
        private System.Windows.Forms.Button btnStop;
        private System.Windows.Forms.ToolStripMenuItem stopJobToolStripMenuItem;
        private System.Windows.Forms.Panel panel6;
        private System.Windows.Forms.Panel panel5;
        private System.Windows.Forms.Timer timerRefreshJobList;
        private System.Windows.Forms.SplitContainer splitContainer2;
        private System.Windows.Forms.Panel panel7;
        private System.Windows.Forms.Label labelMigrationSummary;
        private System.Windows.Forms.Timer timerForCurrentStatus;
        private System.Windows.Forms.ImageList imageListForBackupStatus;
        private System.Windows.Forms.ImageList imageListForCurrentbackupStatus;
        private System.Windows.Forms.ToolStripMenuItem jobDetailToolStripMenuItem;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnJobName;
        private System.Windows.Forms.DataGridViewTextBoxColumn CloudServices;
        private System.Windows.Forms.DataGridViewTextBoxColumn CreationDate;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnStatus;
        private System.Windows.Forms.DataGridViewTextBoxColumn ScheduleSummary;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnNextRunTime;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnLastRunTime;
        private System.Windows.Forms.DataGridView dataGridViewMigrationDetails;
        private System.Windows.Forms.DataGridViewTextBoxColumn SourcePst;
        private System.Windows.Forms.DataGridViewTextBoxColumn DestinationPath;
        private System.Windows.Forms.DataGridViewTextBoxColumn FileCount;
        private System.Windows.Forms.DataGridViewTextBoxColumn StartDate;
        private System.Windows.Forms.DataGridViewTextBoxColumn EndDate;
        private System.Windows.Forms.DataGridViewTextBoxColumn Status;
        private System.Windows.Forms.DataGridViewTextBoxColumn SummaryRemark;
        private System.Windows.Forms.DataGridViewTextBoxColumn SourcePsts;
        private System.Windows.Forms.DataGridViewTextBoxColumn SourceSelectedFolder;
        private System.Windows.Forms.DataGridViewTextBoxColumn DestinationFolder;
        private System.Windows.Forms.DataGridViewTextBoxColumn TotalItems;
        private System.Windows.Forms.DataGridViewTextBoxColumn ProcessedItems;
        private System.Windows.Forms.DataGridViewTextBoxColumn FilteredItems;
        private System.Windows.Forms.DataGridViewTextBoxColumn Statuss;
        private System.Windows.Forms.DataGridViewTextBoxColumn Remark;
    }
}
