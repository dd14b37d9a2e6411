/*
 * The main window's own parts (005 RensaTec), under xvfb: the add-project dialog's handler, and the job list's
 * Pause/Resume/Stop buttons and State column against JobStatus.xml, with a job whose task (stand-in Task
 * Scheduler) runs a plain `sleep` in place of TrackerEXE. Message boxes are answered Yes by a timer.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using CCommonClass;
using Microsoft.Win32.TaskScheduler;
using PstToOffice365Implementation;
using ReadWriteXml;
using RensaTec;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Each test uses fresh project and job GUIDs; their first 8 characters name the project, e.g.
    /// "Jobs 3fa85f64".
    /// </summary>
    public class MainWindowTests
    {
        readonly string project = Guid.NewGuid().ToString(), job = Guid.NewGuid().ToString();

        /// <summary>
        /// Searches every descendant by Name; Single fails on no match or on more than one.
        /// </summary>
        static T Find<T>(Control parent, string name) where T : Control => (T)parent.Controls.Find(name, true).Single();

        [Fact]
        public void AddProjectRefusesEmptyAndTakenNames()
        {
            // The form is never shown: AddProject is called directly, returning null and setting
            // err when it refuses.
            var form = new CFormAddBackupProject();
            TextBox name = Find<TextBox>(form, "textBoxProjectName");
            string err = "", projectName = "Project " + project.Substring(0, 8);

            // A name of only spaces is refused as empty.
            name.Text = "  ";
            Assert.Null(form.AddProject(ref err));
            Assert.Equal("Please enter a Project name.", err);

            name.Text = projectName;
            CProjectDetail added = form.AddProject(ref err);
            // The stored project list must hold exactly one project with the returned GUID, the
            // typed name and an empty DeleteStatus.
            Assert.Single(new CReadWriteProjectInfo().ReadProjectInfo(), p => p.ProjectGuid == added.ProjectGuid && p.ProjectName == projectName && p.DeleteStatus == "");

            err = "";
            // The same name in upper case is refused, so the duplicate check ignores case.
            name.Text = projectName.ToUpper();
            Assert.Null(form.AddProject(ref err));
            Assert.Contains("already exists", err);
        }

        [Fact]
        public void ProjectNodesShowTheirProjectsAfterAddJob()
        {
            new CReadWriteProjectInfo().WriteProjectInfo(new CProjectDetail { ProjectName = "Nodes " + project.Substring(0, 8), ProjectGuid = project });
            var tree = new TreeView();
            tree.Nodes.Add("NodeHome", "Home");
            // A child under the Projects node that no longer exists must be gone afterwards,
            // because the check requires the children to equal the stored projects exactly.
            tree.Nodes.Add("NodeMigrationProjects", "Projects").Nodes.Add("A project since deleted");
            var list = new CUserControlProjectJobList(tree);
            list.SetProjectId(project, "Nodes", new CLogSetting { IsLogSetting = true }, Path.GetTempPath());
            var timer = new Timer { Interval = 200 };
            bool bClosed = false;
            // Every message box is answered Yes, and the first CFormAddJob is closed once. bClosed
            // stops a second close while that form is still listed as open.
            timer.Tick += (s, e) => Application.OpenForms.Cast<Form>().ToList().ForEach(f =>
            {
                if (f.GetType().Name == "MessageBoxForm") f.DialogResult = DialogResult.Yes;
                else if (f is CFormAddJob && !bClosed) { bClosed = true; f.BeginInvoke((Action)f.Close); }
            });
            timer.Start();
            // PerformClick returns only after the add-job dialog closes; the finally disposes the
            // timer even if the click throws.
            try { Find<Button>(list, "buttonAddJob").PerformClick(); } finally { timer.Dispose(); }
            // After the add-job dialog, the Projects node's children must match the names of all
            // non-deleted projects, in stored order.
            Assert.Equal(new CReadWriteProjectInfo().ReadProjectInfo().Where(p => p.DeleteStatus == "").Select(p => p.ProjectName), tree.Nodes[1].Nodes.Cast<TreeNode>().Select(n => n.Text));
        }

        /// <summary>
        /// A PST job as its wizard saves it, whose task runs `sleep` when started.
        /// </summary>
        void WriteJob()
        {
            // The project, job info, job entry and task are written in turn, so the job list finds
            // the job and a task of the same name.
            new CReadWriteProjectInfo().WriteProjectInfo(new CProjectDetail { ProjectName = "Jobs " + project.Substring(0, 8), ProjectGuid = project });
            new CjobInfoWriter().WriteJobJson(new CJobInfoDetail { jobSummary = new CJobScheduleInfo { DeleteStatus = "", CreationDate = DateTime.Now.ToString(), JobSummary = "Run once" } },
                new CProjectJobId(project, job, "PST job"));
            new CReadWriteProjectJobs().WriteProjectJob(project, new CJobDetail { JobName = "PST job", JobGuid = job, CloudService = "PSTOST_To_OFFICE365", DeleteStatus = "" });
            using (var ts = new TaskService())
            {
                TaskDefinition td = ts.NewTask();
                // A 20-second sleep keeps the task in the Running state long enough for the checks
                // that follow.
                td.Actions.Add("/bin/sleep", "20", null);
                // The task is registered under the job GUID, which is the name FindTask looks for.
                ts.RootFolder.RegisterTaskDefinition(job, td);
            }
        }

        /// <summary>
        /// Shows the job list for the project in a window, selects the job's row and runs the steps.
        /// </summary>
        void WithJobList(Action<CUserControlProjectJobList, DataGridView> steps)
        {
            var timer = new Timer { Interval = 200 };
            // Answers every open message box Yes, e.g. the confirmations behind Pause and Stop.
            timer.Tick += (s, e) => Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList().ForEach(f => f.DialogResult = DialogResult.Yes);
            var list = new CUserControlProjectJobList(new TreeView()) { Dock = DockStyle.Fill };
            using (var form = new Form { Width = 1200, Height = 700 })
            {
                form.Controls.Add(list);
                // The list is shown in a sized window so the grid creates and lays out its rows.
                form.Show();
                list.SetProjectId(project, "Jobs", new CLogSetting { IsLogSetting = true }, Path.GetTempPath());
                DataGridView grid = Find<DataGridView>(list, "dataGridShowAllJobs");
                // Each row's Tag holds its job GUID. Making a cell of that row current makes it
                // the CurrentRow the buttons act on.
                grid.CurrentCell = grid.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Tag == job).Cells[0];
                timer.Start();
                // The timer is disposed even if a step throws; the window closes when the using
                // block ends.
                try { steps(list, grid); } finally { timer.Dispose(); }
            }
        }

        /// <summary>
        /// Reads the state stored in JobStatus.xml for this project and job.
        /// </summary>
        EnumJobState Stored() => new CReadWriteJobStatus().ReadJobStatus(project, job);

        [Fact]
        public void PauseResumeAndStopWriteTheStatesTheEnginesRead()
        {
            WriteJob();
            // The task is started and the state set to running, so the list sees a job that is
            // both scheduled-running and stored as running.
            using (var ts = new TaskService()) ts.FindTask(job).Run();
            new CReadWriteJobStatus().WriteOrUpdateJobStatus(EnumJobState.rsRunning, project, job);

            WithJobList((list, grid) =>
            {
                Button pause = Find<Button>(list, "btnPauseResume"), stop = Find<Button>(list, "btnStop");
                // Column 3 of the grid is the State shown for the row.
                Assert.Equal("Running", grid.CurrentRow.Cells[3].Value);
                // Pause writes PAUSE and relabels the button Resume; a second click writes
                // Resumed.
                pause.PerformClick();
                Assert.Equal(EnumJobState.PAUSE, Stored());
                Assert.Equal("Resume", pause.Text);
                pause.PerformClick();
                Assert.Equal(EnumJobState.Resumed, Stored());
                stop.PerformClick();
                Assert.Equal(EnumJobState.Stopped, Stored());
                // After Stop is stored, the Stop button is disabled.
                Assert.False(stop.Enabled);
            });
            using (var ts = new TaskService()) ts.RootFolder.DeleteTask(job);
        }

        [Fact]
        public void JobNeverRunIsShownWaitingAndStartRunsIt()
        {
            WriteJob();
            WithJobList((list, grid) =>
            {
                // With no state ever written and the task never run, the row shows Waiting and
                // both Pause and Stop start disabled.
                Assert.Equal("Waiting", grid.CurrentRow.Cells[3].Value);
                Assert.False(Find<Button>(list, "btnPauseResume").Enabled || Find<Button>(list, "btnStop").Enabled);
                Find<Button>(list, "buttonStartJob").PerformClick();
            });
            using (var ts = new TaskService())
            {
                // The click has started the task, which is still running its sleep when checked.
                Assert.Equal(TaskState.Running, ts.FindTask(job).State);
                ts.RootFolder.DeleteTask(job);
            }
        }

        [Fact]
        public void StatusShownComesFromJobStatusAndARunThatDiedIsMarkedStopped()
        {
            WriteJob();
            var history = new CReadWriteJobHistory();
            // GetSessionId opens a new session; the id is converted to int for
            // UpdateSessionDetail.
            int session = Convert.ToInt32(history.GetSessionId(project, job));
            // The session is marked Running, so the stored run never closed it.
            history.UpdateSessionDetail(new CMigrationSession { MigrationSessionId = session.ToString(), MigrationStatus = "Running" }, project, job, session);
            new CReadWriteJobStatus().WriteOrUpdateJobStatus(EnumJobState.Paused, project, job);

            WithJobList((list, grid) =>
            {
                // The task never ran, so the stored Paused is a run that ended without closing its session.
                Assert.Equal("Stopped", grid.CurrentRow.Cells[3].Value);
                // Loading the list rewrote the stored state to Aborted and re-enabled Start.
                Assert.Equal(EnumJobState.Aborted, Stored());
                Assert.True(Find<Button>(list, "buttonStartJob").Enabled);

                // After the state file is changed, Refresh rereads it and the row follows.
                new CReadWriteJobStatus().WriteOrUpdateJobStatus(EnumJobState.Completed, project, job);
                Find<Button>(list, "buttonRefresh").PerformClick();
                Assert.Equal("Completed", grid.CurrentRow.Cells[3].Value);
            });
            using (var fs = File.OpenRead(CPathHandle.GetJobHistoryPath(project, job)))
                Assert.Equal("Abnormally Terminated", ((CJobHistory)new XmlSerializer(typeof(CJobHistory)).Deserialize(fs)).Sessions.Single().MigrationStatus);
            using (var ts = new TaskService()) ts.RootFolder.DeleteTask(job);
        }
    }
}
