/*
 * PST/OST to Office 365 end to end: a job written as the PST wizard writes it (folders listed by CEnumeratingPst,
 * JobInfo.json through CjobInfoWriter, the project's job entry), run as `mono TrackerEXE.exe "project,job,0"`
 * against the Office 365 stand-in (start it first with stubs/o365/start.sh). The archive is a PST stand-in (zip).
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading;
using System.Xml.Serialization;
using CCommonClass;
using GraphTokenGenrator;
using PstToOffice365Implementation;
using ReadWriteXml;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Builds a job the way the wizard would, runs the tracker process on it, and checks both what
    /// reached the mailbox data folders and what the job's history, status and summary files
    /// record. WriteJob enumerates the zip archive's folders, keeps only the ticked ones, and
    /// writes the job file and the project's job entry under this instance's project and job ids.
    /// Run and Tracker then launch TrackerEXE.exe with the "project,job,0" argument. Landed counts
    /// only files whose text carries this instance's tag, so items left by other runs in the same
    /// mailbox are ignored. Sessions and Session read the history XML the tracker writes, and xUnit
    /// gives each test a fresh instance, so tests share no ids.
    /// </summary>
    public class PstMigrationTests
    {
        /// <summary>
        /// Every mapping targets this mailbox, and its name is the directory under DataDir where
        /// Landed looks for delivered items.
        /// </summary>
        const string Mailbox = "chloe.dunn@standin.example";
        /// <summary>
        /// TrackerEXE.exe is expected to sit beside the test assembly in this directory.
        /// </summary>
        static string Bin => Path.GetDirectoryName(typeof(PstMigrationTests).Assembly.Location);
        /// <summary>
        /// O365_DATA overrides the location; otherwise it is resolved relative to Bin.
        /// </summary>
        static string DataDir => Environment.GetEnvironmentVariable("O365_DATA") ?? Path.Combine(Bin, "..", "stubs", "o365", "data");
        /// <summary>
        /// The tag is the first 8 hex characters of a GUID and goes into every subject, test folder
        /// and job name, which lets Landed tell this run's items apart; project and job are full
        /// GUIDs that name the job's files.
        /// </summary>
        readonly string tag = Guid.NewGuid().ToString("N").Substring(0, 8), project = Guid.NewGuid().ToString(), job = Guid.NewGuid().ToString();

        /// <summary>
        /// CRLF line endings throughout; the "r" format gives an RFC 1123 date, so year 2024 yields
        /// "Fri, 01 Mar 2024 09:00:00 GMT", and each call gets a new Message-ID so no two messages
        /// share one.
        /// </summary>
        static string Eml(string subject, int year) =>
            $"From: Ann <ann@example.com>\r\nTo: {Mailbox}\r\nSubject: {subject}\r\nDate: {new DateTime(year, 3, 1, 9, 0, 0):r}\r\nMessage-ID: <{Guid.NewGuid():N}@example.com>\r\n\r\nBody of {subject}\r\n";

        /// <summary>
        /// Each dictionary key becomes a zip entry path, so "Inbox/Projects x/p.eml" puts p.eml two
        /// levels down; the assertions later expect these folders as backslash-separated names such
        /// as "Inbox\Bulk x".
        /// </summary>
        static string Archive(string name, Dictionary<string, string> items)
        {
            string path = Path.Combine(Path.GetTempPath(), name + ".pst");
            // Disposing the archive also disposes the file stream, so the zip is complete on disk
            // before the path is returned.
            using (var zip = new ZipArchive(File.Create(path), ZipArchiveMode.Create))
                foreach (var item in items)
                    using (var w = new StreamWriter(zip.CreateEntry(item.Key).Open())) w.Write(item.Value);
            return path;
        }

        /// <summary>What the wizard's Finish writes: JobInfo.json and the project's job entry.</summary>
        void WriteJob(string archive, Func<CfolderDetails, bool> ticked)
        {
            // A single mapping from the archive to Mailbox as a User destination, carrying the
            // tenant credentials the tracker connects with.
            var mapping = new CMapping
            {
                SourceDetail = new CSource { SourcePath = archive, SourcePstId = Guid.NewGuid().ToString("N") },
                DestinationDetail = new CDestination { MailId = Mailbox, DestinationType = "User", IsSelected = true, CredtionalInfo = new CCredtionalInfo
                    { TenantId = "5f0c9a7e-2d41-4b8e-9c3a-71e6d2b4f850", ClientId = "b7e3f1a2-6c94-4d0b-8e25-3a9f7c1d6e42", ClientSecret = "StandIn~Secret.7Qx2Lp9Vw4Rt6Yz8" } }
            };
            var mapped = new List<CMapping> { mapping };
            // EnumeratePst fills SourceDetail.Folders from the archive, so the tick predicate can
            // only be applied after this call.
            new CEnumeratingPst().EnumeratePst(mapped);
            // Each folder is flagged by the predicate and then only flagged folders are kept, so
            // the job file lists just the selected folders.
            mapping.SourceDetail.Folders.ForEach(f => f.bIncluded = ticked(f));
            mapping.SourceDetail.Folders = mapping.SourceDetail.Folders.Where(f => f.bIncluded).ToList();
            // The 2020–2030 window drops the 2010 message, all four item kinds are selected, and
            // ExcludeDeletedFolder is what the "Exclude Deleted folders" remark checked later
            // comes from.
            var filters = new CFilters
            {
                DateFilter = new CDate { StartDate = new DateTime(2020, 1, 1), EndDate = new DateTime(2030, 1, 1) },
                ItemFilter = new Citems { Email = true, Contact = true, Calendar = true, Task = true },
                SeparateFolder = "", UploadingTime = 5, SkipIncremental = true, ExcludeDeletedFolder = true
            };
            // The job file and the project entry use the same name and job GUID, so both records
            // describe one job.
            new CjobInfoWriter().WriteJobJson(new CJobInfoDetail { SourceName = "Pst/Ost", DestinationName = "Office365", SelectedPstInfo = mapped, Selectedfilter = filters,
                jobSummary = new CJobScheduleInfo { DeleteStatus = "", CreationDate = DateTime.Now.ToString(), JobSummary = "Once" } }, new CProjectJobId(project, job, "PST " + tag));
            new CReadWriteProjectJobs().WriteProjectJob(project, new CJobDetail { JobName = "PST " + tag, JobGuid = job, CloudService = "PSTOST_To_OFFICE365", DeleteStatus = "" });
        }

        /// <summary>
        /// The argument is wrapped in double quotes so it reaches the tracker as one argv entry
        /// even when empty, and no shell is involved.
        /// </summary>
        static Process Tracker(string arg)
        {
            var psi = new ProcessStartInfo("mono", Path.Combine(Bin, "TrackerEXE.exe") + " \"" + arg + "\"") { UseShellExecute = false };
            // MONO_IOMAP=all makes Mono map paths case-insensitively and accept backslash
            // separators.
            psi.EnvironmentVariables["MONO_IOMAP"] = "all";
            return Process.Start(psi);
        }

        /// <summary>
        /// The tracker gets up to 300000 ms (5 minutes); if it is still running, the assertion
        /// fails but the process is left alive.
        /// </summary>
        void Run() => Assert.True(Tracker(project + "," + job + ",0").WaitForExit(300000));

        /// <summary>
        /// A missing folder counts as 0; otherwise only files containing the tag are counted, and
        /// folder may contain "/" to reach a subfolder.
        /// </summary>
        int Landed(string folder) => Directory.Exists(Path.Combine(DataDir, Mailbox, folder))
            ? Directory.GetFiles(Path.Combine(DataDir, Mailbox, folder)).Count(f => File.ReadAllText(f).Contains(tag)) : 0;

        /// <summary>
        /// Returns an empty list until the tracker creates the history file, so callers can poll
        /// before the first session exists.
        /// </summary>
        List<CMigrationSession> Sessions()
        {
            string path = CPathHandle.GetJobHistoryPath(project, job);
            if (!File.Exists(path)) return new List<CMigrationSession>();
            // ReadWrite and Delete sharing let this read proceed while the tracker holds the file
            // open or replaces it.
            using (var fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete))
                return ((CJobHistory)new XmlSerializer(typeof(CJobHistory)).Deserialize(fs)).Sessions;
        }

        /// <summary>
        /// Ids are compared as strings, so 1 matches "1"; Single throws when the session is absent
        /// or appears twice.
        /// </summary>
        CMigrationSession Session(int id) => Sessions().Single(s => s.MigrationSessionId == id.ToString());

        [Fact]
        public void MigratesMailContactsCalendarAndTasksOnceWithFiltersAndTrialCap()
        {
            // Inbox has two 2024 messages plus a 2010 one for the date filter, Projects adds a
            // Received header, Unticked is left out by the predicate, and Deleted Items should be
            // excluded; one contact, event and task cover the other item kinds.
            var items = new Dictionary<string, string>
            {
                ["Inbox/new1.eml"] = Eml("Fresh one " + tag, 2024), ["Inbox/new2.eml"] = Eml("Fresh two " + tag, 2024),
                ["Inbox/old.eml"] = Eml("Too old " + tag, 2010),
                [$"Inbox/Projects {tag}/p.eml"] = "Received: from mx; Fri, 01 Mar 2024 09:05:00 GMT\r\n" + Eml("Project " + tag, 2024),
                [$"Inbox/Unticked {tag}/u.eml"] = Eml("Unticked " + tag, 2024),
                ["Deleted Items/d.eml"] = Eml("Deleted " + tag, 2024),
                ["Contacts/c.vcf"] = $"BEGIN:VCARD\r\nVERSION:3.0\r\nFN:Dana {tag}\r\nN:{tag};Dana;;;\r\nEMAIL:dana@example.com\r\nREV:20240301T090000Z\r\nEND:VCARD\r\n",
                ["Calendar/e.ics"] = $"BEGIN:VCALENDAR\r\nVERSION:2.0\r\nBEGIN:VEVENT\r\nUID:{tag}\r\nDTSTAMP:20240301T090000Z\r\nDTSTART:20240305T090000Z\r\nDTEND:20240305T100000Z\r\nSUMMARY:Meeting {tag}\r\nEND:VEVENT\r\nEND:VCALENDAR\r\n",
                ["Tasks/t.ics"] = $"BEGIN:VCALENDAR\r\nVERSION:2.0\r\nBEGIN:VTODO\r\nUID:t{tag}\r\nDTSTAMP:20240301T090000Z\r\nDUE:20240310T090000Z\r\nSUMMARY:Task {tag}\r\nEND:VTODO\r\nEND:VCALENDAR\r\n",
            };
            // 51 messages, one more than the 50 the assertions expect to land, which exercises the
            // trial cap.
            for (int i = 0; i < 51; i++) items[$"Inbox/Bulk {tag}/{i}.eml"] = Eml($"Bulk {i} " + tag, 2024);
            // Only folders whose backslash-separated name starts with "Inbox\Unticked" are
            // unticked.
            WriteJob(Archive(tag, items), f => !f.FolderName.StartsWith("Inbox\\Unticked"));

            Run();
            // Expected counts by position: Inbox 2 (the 2010 message filtered), Projects 1, Bulk
            // 50 of 51, Unticked 0, Deleted Items 0, then one contact, one event and one task.
            string[] destination = { "Inbox", $"Inbox/Projects {tag}", $"Inbox/Bulk {tag}", $"Inbox/Unticked {tag}", "Deleted Items", "Contacts", "Calendar", "Tasks" };
            int[] landed = destination.Select(Landed).ToArray();
            Assert.Equal(new[] { 2, 1, 50, 0, 0, 1, 1, 1 }, landed);
            // Sent is the Date header's time, received the delivery (Received header) time.
            Assert.Contains("\"sentDateTime\": \"2024-03-01T09:00:00Z\", \"receivedDateTime\": \"2024-03-01T09:05:00Z\"",
                File.ReadAllText(Directory.GetFiles(Path.Combine(DataDir, Mailbox, $"Inbox/Projects {tag}")).Single(f => File.ReadAllText(f).Contains(tag))));

            // The first run is recorded as session 1.
            CMigrationSession session = Session(1);
            Assert.Equal("Completed", session.MigrationStatus);
            Assert.False(string.IsNullOrEmpty(session.EndDateTime));
            Assert.Equal(EnumJobState.Completed, new CReadWriteJobStatus().ReadJobStatus(project, job));
            // There is exactly one summary row, matching the single archive mapping.
            CMigrationSummary pst = new CReadWriteMigrationSummary().ReadLastMigrationSummary(project, job).Single();
            Assert.Equal("Completed", pst.Status);
            var folders = new List<CMigratingFolderDetail>();
            new CReadWriteMigrationSummaryDetail().ReadMigrationSummaryDetail(folders, project, job, 1, pst.MigrationPstDetailPath);
            Assert.Equal("50", folders.Single(f => f.SourceFolder == $"Inbox\\Bulk {tag}").ProcessedItems);
            CMigratingFolderDetail inbox = folders.Single(f => f.SourceFolder == "Inbox");
            // Inbox processed 2 items and filtered 1, the 2010 message.
            Assert.Equal(("Success", "2", "1"), (inbox.status, inbox.ProcessedItems, inbox.FilteredItems));
            Assert.Equal("Exclude Deleted folders", folders.Single(f => f.SourceFolder == "Deleted Items").Remark);
            var temp = new List<CMigratingFolderDetail>();
            // After a completed session, no temporary per-folder progress entries remain.
            new CReadWriteTempMigrationSummaryDetails().ReadTempMigrationSummaryDetails(temp, project, job, 1);
            Assert.Empty(temp);

            // A second run must leave every folder count unchanged, so nothing is uploaded twice,
            // while still recording session 2 as Completed.
            Run();
            Assert.Equal(landed, destination.Select(Landed));
            Assert.Equal("Completed", Session(2).MigrationStatus);
        }

        [Fact]
        public void PauseResumeAndStopReachTheBackend()
        {
            var items = new Dictionary<string, string>();
            // 180 messages split into four subfolders by i / 45 (0 to 3, 45 each), so the run
            // lasts long enough to be paused.
            for (int i = 0; i < 180; i++) items[$"Stop {tag}/{i / 45}/{i}.eml"] = Eml($"Stop {i} " + tag, 2024);
            WriteJob(Archive(tag, items), f => true);
            var status = new CReadWriteJobStatus();
            // Status of the first running summary row, or null when there is none yet.
            Func<string> pstStatus = () => new CReadWriteMigrationSummary().ReadRunningMigrationSummary(project, job).FirstOrDefault()?.Status;
            // Polls every 50 ms for up to 60 seconds, then checks the condition once more so that
            // a timeout fails the test.
            Action<Func<bool>> wait = cond => { var sw = Stopwatch.StartNew(); while (!cond() && sw.Elapsed.TotalSeconds < 60) Thread.Sleep(50); Assert.True(cond()); };

            Process tracker = Tracker(project + "," + job + ",0");
            // Pausing waits until a session is Running, so the status change is made while the
            // tracker is live.
            wait(() => Sessions().Any(s => s.MigrationStatus == "Running"));
            // Pause, resume, pause again, then abort while paused; each step waits for the summary
            // row to show the new state.
            status.WriteOrUpdateJobStatus(EnumJobState.Paused, project, job);
            wait(() => pstStatus() == "Paused");
            status.WriteOrUpdateJobStatus(EnumJobState.Resumed, project, job);
            wait(() => pstStatus() == "Running");
            status.WriteOrUpdateJobStatus(EnumJobState.Paused, project, job);
            wait(() => pstStatus() == "Paused");
            status.WriteOrUpdateJobStatus(EnumJobState.Aborted, project, job);
            // Aborting from the paused state must still end the process within 120 seconds.
            Assert.True(tracker.WaitForExit(120000));

            Assert.Equal("Aborted By User", Session(1).MigrationStatus);
            Assert.Equal(EnumJobState.Aborted, status.ReadJobStatus(project, job));
            Assert.Equal("Cancelled by User.", pstStatus());
            // Fewer than all 180 items across the four subfolders shows that the abort stopped the
            // upload before the end.
            Assert.True(Enumerable.Range(0, 4).Sum(i => Landed($"Stop {tag}/{i}")) < 180);
        }

        [Fact]
        public void EmptyOrMalformedArgumentIsLoggedAndStartsNothing()
        {
            // With no usable ids the log path is built from empty project, job and session parts,
            // hence "Project_", "Job_" and "Session_".
            string log = Path.Combine(Bin, "Setting", "ProjectData", "Project_", "Job_", "JobHistory", "SessionHistory", "Session_", "ErrorLog.txt");
            // Both an empty argument and one with an empty middle field ("project,,job") must be
            // refused.
            foreach (string arg in new[] { "", project + ",," + job })
            {
                // The line count taken before the run means only lines this run appends are
                // examined.
                int before = File.Exists(log) ? File.ReadAllLines(log).Length : 0;
                Process tracker = Tracker(arg);
                Assert.True(tracker.WaitForExit(60000));
                // The last appended line must hold the refusal; the ?? "" makes a run that appends
                // nothing fail the Contains instead of passing null.
                Assert.Contains("Intermediate Exe Should not Get Right Input", File.ReadAllLines(log).Skip(before).LastOrDefault() ?? "");
            }
            // Even though the second argument carried the project id, no project directory may be
            // created for it.
            Assert.False(Directory.Exists(Path.Combine(Bin, "Setting", "ProjectData", "Project_" + project)));
        }
    }
}
