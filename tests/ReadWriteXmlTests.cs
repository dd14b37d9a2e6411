/*
 * Exercises the ReadWriteXml classes directly against files under the application directory:
 * project and job lists with soft delete, job status written by another process, session history
 * with the last-session check, summaries and per-folder progress, and the duplicate message store.
 * Each test instance uses fresh P and J ids, and Dispose removes the project directory and the
 * duplicate-store directories named after them. Session reads the raw history XML so elements can
 * be checked without the reader classes.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using CCommonClass;
using ReadWriteXml;
using TrackUnExpectedCondition;
using Xunit;

namespace Tests
{
    public class ReadWriteXmlTests : IDisposable
    {
        /// <summary>
        /// The directory that the cleanup paths are relative to and where the compiled writer
        /// program is placed.
        /// </summary>
        static readonly string Bin = Path.GetDirectoryName(Application.ExecutablePath);
        readonly string P = Guid.NewGuid().ToString(), J = Guid.NewGuid().ToString();

        public void Dispose()
        {
            // Deletion errors are ignored because not every test creates every one of these
            // directories; the MSGEML entry uses the same P + "@x" name given to the store.
            foreach (var d in new[] { "Setting/ProjectData/Project_" + P, "DupDb/PSTOST/Pst_" + J, "DupDb/IMAPO365/" + J, "DupDb/IMAPTOIMAP/" + J, "DupDb/MSGEML/" + P + "@x" })
                try { Directory.Delete(Path.Combine(Bin, d), true); } catch (Exception) { }
        }

        /// <summary>
        /// Returns the first session element whose MigrationSessionId equals id, and throws if none
        /// exists.
        /// </summary>
        XElement Session(string id) => XDocument.Load(CPathHandle.GetJobHistoryPath(P, J)).Root.Element("Sessions").Elements()
            .First(s => s.Element("MigrationSessionId").Value == id);

        [Fact]
        public void ProjectAndJobsAreWrittenReadAndSoftRemoved()
        {
            var info = new CReadWriteProjectInfo();
            info.WriteProjectInfo(new CProjectDetail { ProjectName = "Proj " + P, ProjectGuid = P });
            // A newly written project has an empty DeleteStatus and becomes the recent project.
            Assert.Equal("", info.ReadProjectInfo().Single(p => p.ProjectGuid == P).DeleteStatus);
            Assert.Equal(P, info.GetRecentProject());

            var jobs = new CReadWriteProjectJobs();
            // The first job sets no DeleteStatus, yet both jobs read back with an empty one, in
            // the order they were written.
            jobs.WriteProjectJob(P, new CJobDetail { JobName = "a", JobGuid = "j1", CloudService = "IMAP_TO_IMAP" });
            jobs.WriteProjectJob(P, new CJobDetail { JobName = "b", JobGuid = "j2", CloudService = "PSTOST_To_OFFICE365", DeleteStatus = "" });
            Assert.Equal(new[] { "IMAP_TO_IMAP", "PSTOST_To_OFFICE365" }, jobs.ReadProjectJob(P).Select(j => j.CloudService));
            Assert.All(jobs.ReadProjectJob(P), j => Assert.Equal("", j.DeleteStatus));

            // RemoveJob marks the job "Deleted" instead of dropping it, and the other job is left
            // unchanged.
            jobs.RemoveJob(P, "j1");
            Assert.Equal(new[] { "Deleted", "" }, jobs.ReadProjectJob(P).Select(j => j.DeleteStatus));
            jobs.RemoveJob(P, "j2");
            Assert.All(jobs.ReadProjectJob(P), j => Assert.Equal("Deleted", j.DeleteStatus));

            // The removed project stays in the list marked "Deleted" and is no longer the recent
            // project.
            info.RemoveProject(P);
            Assert.Equal("Deleted", info.ReadProjectInfo().Single(p => p.ProjectGuid == P).DeleteStatus);
            Assert.NotEqual(P, info.GetRecentProject());
            // An empty project id yields no jobs.
            Assert.Empty(jobs.ReadProjectJob(""));
        }

        [Fact]
        public void JobStatusWrittenByAnotherProcessIsReadWhole()
        {
            // Naming the source and executable after J keeps concurrent runs from overwriting each
            // other's files.
            string src = Path.Combine(Path.GetTempPath(), J + ".cs"), exe = Path.Combine(Bin, "JobStatusWriter" + J + ".exe");
            // The writer program alternates Paused and Running 300 times and then writes Aborted,
            // for the project and job passed as arguments.
            File.WriteAllText(src, "class W { static void Main(string[] a) { var s = new ReadWriteXml.CReadWriteJobStatus();"
                + " for (int i = 0; i < 300; i++) s.WriteOrUpdateJobStatus(i % 2 == 0 ? CCommonClass.EnumJobState.Paused : CCommonClass.EnumJobState.Running, a[0], a[1]);"
                + " s.WriteOrUpdateJobStatus(CCommonClass.EnumJobState.Aborted, a[0], a[1]); } }");
            try
            {
                // Compiles the writer with mcs against the two project assemblies and waits for
                // the compile to finish.
                Process.Start(new ProcessStartInfo("mcs", $"-out:\"{exe}\" -r:\"{Bin}/ReadWriteXml.dll\" -r:\"{Bin}/CCommonClass.dll\" \"{src}\"") { UseShellExecute = false }).WaitForExit();
                var status = new CReadWriteJobStatus();
                // Running is written first so the status file exists before reading begins.
                status.WriteOrUpdateJobStatus(EnumJobState.Running, P, J);
                var writer = Process.Start(new ProcessStartInfo("mono", $"\"{exe}\" {P} {J}") { UseShellExecute = false });
                int reads = 0;
                // Every read made while the writer runs must decode to one of the three states it
                // writes; a partially written file would fail this.
                while (!writer.HasExited)
                {
                    Assert.Contains(status.ReadJobStatus(P, J), new[] { EnumJobState.Paused, EnumJobState.Running, EnumJobState.Aborted });
                    reads++;
                }
                Assert.Equal(0, writer.ExitCode);
                Assert.True(reads > 0);
                Assert.Equal(EnumJobState.Aborted, status.ReadJobStatus(P, J));
                // No leftover .tmp files may remain in the job status directory.
                Assert.Empty(Directory.GetFiles(Path.GetDirectoryName(CPathHandle.GetJobStatusPath(P, J)), "*.tmp"));
            }
            finally { File.Delete(src); File.Delete(exe); }
        }

        [Fact]
        public void SessionIsMarkedAbnormallyEndedOnlyWhileRunning()
        {
            var history = new CReadWriteJobHistory();
            // The first session id is "1", and the history's TotalMigration is set to the same
            // value.
            string s1 = history.GetSessionId(P, J);
            Assert.Equal("1", s1);
            Assert.Equal(s1, XDocument.Load(CPathHandle.GetJobHistoryPath(P, J)).Root.Element("TotalMigration").Value);
            history.WriteJobHistory(new CMigrationSession { MigrationSessionId = s1, StartDateTime = "start", EndDateTime = "", MigrationStatus = "Running" }, P, J, 1);
            // Updating only the Remark leaves the status and start time as they were written.
            history.UpdateSessionDetail(new CMigrationSession { Remark = "half way" }, P, J, 1);
            Assert.Equal("Running", Session(s1).Element("MigrationStatus").Value);
            Assert.Equal("start", Session(s1).Element("StartDateTime").Value);
            new CReadWriteMigrationSummary().WriteMigrationSummary(P, J, 1, new CMigrationSummary { SelectedPstPath = "a.pst", Status = "Running" });

            // A session still Running is marked "Abnormally Terminated" with its remark kept, the
            // job status becomes eStop, and the summary row is marked the same way.
            new CLastExe().CheckLastSessionStatus(P, J);
            Assert.Equal("Abnormally Terminated", Session(s1).Element("MigrationStatus").Value);
            Assert.Equal("half way", Session(s1).Element("Remark").Value);
            Assert.Equal(EnumJobState.eStop, new CReadWriteJobStatus().ReadJobStatus(P, J));
            Assert.Equal("Abnormally Terminated", new CReadWriteMigrationSummary().ReadLastMigrationSummary(P, J).Single().Status);

            // The next id is "2"; once this session ends Completed with the job status Completed,
            // the check changes neither.
            string s2 = history.GetSessionId(P, J);
            Assert.Equal("2", s2);
            history.WriteJobHistory(new CMigrationSession { MigrationSessionId = s2, MigrationStatus = "Running" }, P, J, 2);
            history.UpdateSessionDetail(new CMigrationSession { MigrationStatus = "Completed", EndDateTime = "end" }, P, J, 2);
            new CReadWriteJobStatus().WriteOrUpdateJobStatus(EnumJobState.Completed, P, J);
            new CLastExe().CheckLastSessionStatus(P, J);
            Assert.Equal("Completed", Session(s2).Element("MigrationStatus").Value);
            Assert.Equal(EnumJobState.Completed, new CReadWriteJobStatus().ReadJobStatus(P, J));
        }

        [Fact]
        public void SummariesAndProgressAreWrittenUpdatedAndReadAsTheJobListReadsThem()
        {
            int s = Convert.ToInt32(new CReadWriteJobHistory().GetSessionId(P, J));
            var summary = new CReadWriteMigrationSummary();
            summary.WriteMigrationSummary(P, J, s, new CMigrationSummary { SelectedPstPath = "C:\\a.pst", DestinationUser = "u@x", StartDateTime = "t0", Status = "Running", MigrationPstDetailPath = "a_u@x.xml" });
            // After both updates the row reads end time t1 and status Completed, with the
            // destination, start time and detail path kept from the first write.
            summary.UpdateMigrationSummary(P, J, s, "C:\\a.pst", "", "Running", "Completed", "t1");
            summary.UpdateMigrationSummary(P, J, s, null, "", "Completed", "", "");
            var row = summary.ReadRunningMigrationSummary(P, J).Single();
            Assert.Equal(new[] { "u@x", "t0", "t1", "Completed", "a_u@x.xml" }, new[] { row.DestinationUser, row.StartDateTime, row.EndDateTime, row.Status, row.MigrationPstDetailPath });

            var temp = new CReadWriteTempMigrationSummaryDetails();
            // The update sets status Running, processed 4 and filtered 1, while the total of 10
            // and the folder name are kept.
            temp.WriteTempMigrationSummaryDetails(P, J, s, new CMigratingFolderDetail { SourceFolderId = "f1", SourceFolder = "Inbox", TotalItems = "10" });
            temp.UpdateTempMigrationSummaryDetail(P, J, s, "f1", "Running", "4", null, "Inbox", "1", null);
            var list = new System.Collections.Generic.List<CMigratingFolderDetail>();
            temp.ReadTempMigrationSummaryDetails(list, P, J, s);
            Assert.Equal(new[] { "Inbox", "10", "4", "1", "Running" }, new[] { list[0].SourceFolder, list[0].TotalItems, list[0].ProcessedItems, list[0].FilteredItems, list[0].status });
            // Deleting by folder id removes the entry, so a fresh read returns nothing.
            temp.DeleteTempMigrationSummaryDetailNode(P, J, s, "f1");
            list.Clear();
            temp.ReadTempMigrationSummaryDetails(list, P, J, s);
            Assert.Empty(list);

            var folders = new CReadWriteFolderMigrationSummary();
            folders.WriteMigrationDeatil(P, J, s, new CMigratingFolderDetail { SourceFolder = "/msg/a", TotalItems = "1", destinationUser = "u@x", status = "Running" });
            int processed = 0, filtered = 0, total = 0;
            // An unknown folder returns false; a known one returns true and fills total (1 here)
            // through the ref arguments.
            Assert.False(folders.CheckSourceFolderExist(P, J, s.ToString(), "/msg/b", ref processed, ref filtered, ref total));
            Assert.True(folders.CheckSourceFolderExist(P, J, s.ToString(), "/msg/a", ref processed, ref filtered, ref total));
            Assert.Equal(1, total);
            // The row read back has total 2, processed 1 and status Running, and still carries the
            // destination user from the first write.
            folders.UpdateMigrationDeatil(P, J, s, new CMigratingFolderDetail { SourceFolder = "/msg/a", TotalItems = "2", ProcessedItems = "1" }, "Running");
            folders.UpdateMigrationDeatil(P, J, s, null, "Completed");
            var f = folders.ReadRunningMigrationDetails(P, J).Single();
            Assert.Equal(new[] { "u@x", "2", "1", "Running" }, new[] { f.destinationUser, f.TotalItems, f.ProcessedItems, f.status });
            // The status given here replaces the folder status of the last run.
            new CReadWriteBackupSummary().UpdateFolderStatusOfLastRun(P, J, "Abnormally Stop while Processing");
            Assert.Equal("Abnormally Stop while Processing", folders.ReadLastMigrationSummaryDetails(P, J).Single().status);
        }

        [Theory]
        [InlineData(CModules.Email)]
        [InlineData(CModules.Msg)]
        [InlineData(CModules.IMAP_TO_OFFICE365)]
        [InlineData(CModules.IMAP_TO_Imap)]
        public void DuplicateStoreAnswersAlreadyMigratedForARecordedId(CModules module)
        {
            // Each module uses its own store, keyed by job, user name and folder.
            var db = new CReadWriteMigCentralDb(J, P + "@x", "folder1", module);
            db.OpenDb();
            // A message id is absent before insertion and present after it, while any other id
            // stays absent.
            Assert.True(db.CreateTable());
            Assert.False(db.IsMessageExist("<m1@x>"));
            Assert.True(db.InsertMessageId("<m1@x>"));
            Assert.True(db.IsMessageExist("<m1@x>"));
            Assert.False(db.IsMessageExist("<m2@x>"));
            db.CloseDb();
            // A new instance opened with the same keys still finds the id, so the record persists
            // after CloseDb.
            var again = new CReadWriteMigCentralDb(J, P + "@x", "folder1", module);
            Assert.True(again.OpenDb());
            Assert.True(again.IsMessageExist("<m1@x>"));
            again.CloseDb();
        }
    }
}
