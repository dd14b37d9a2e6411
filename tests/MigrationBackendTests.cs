/*
 * MigrationBackend.exe (TorroZo) run as a process, `mono MigrationBackend.exe "project,job,session,0"` (one run
 * through TrackerEXE, which starts it), on jobs saved by the job-info writers of its three job types, with the real
 * licence gate (trial): items land in the Office 365 stand-in and dovecot (stubs/o365, stubs/imap: user1 the
 * source, user2 the IMAP destination), the session closes "Completed", and a stop written to JobStatus.xml ends a
 * run as aborted.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Serialization;
using CCommonClass;
using CLoud_Interfaces;
using ImapToImapImplementation;
using ImapToOffice365Implementation;
using MailKit;
using MailKit.Net.Imap;
using MimeKit;
using MsgToOffice365Implementation;
using ReadWriteXml;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Each test has fresh project and job GUIDs and an Id of "B" plus 8 hex digits. Id names the
    /// temp folder, the IMAP folders and the mailbox folders it creates.
    /// </summary>
    public class MigrationBackendTests : IDisposable
    {
        const string TenantId = "5f0c9a7e-2d41-4b8e-9c3a-71e6d2b4f850", ClientId = "b7e3f1a2-6c94-4d0b-8e25-3a9f7c1d6e42",
            Secret = "StandIn~Secret.7Qx2Lp9Vw4Rt6Yz8", Mailbox = "ben.carter@standin.example";
        static string Bin => Path.GetDirectoryName(typeof(MigrationBackendTests).Assembly.Location);
        /// <summary>
        /// O365_DATA, when set, replaces the default data folder two levels from Bin.
        /// </summary>
        static string O365Data => Environment.GetEnvironmentVariable("O365_DATA") ?? Path.Combine(Bin, "..", "stubs", "o365", "data");
        readonly string P = Guid.NewGuid().ToString(), J = Guid.NewGuid().ToString(), Id = "B" + Guid.NewGuid().ToString("N").Substring(0, 8);
        string Root => Path.Combine(Path.GetTempPath(), Id);

        public void Dispose()
        {
            // Removes the project data, the temp files and the two mailbox folders for Id; any one
            // that is missing is skipped by the empty catch.
            foreach (string dir in new[] { Path.Combine(Bin, "Setting", "ProjectData", "Project_" + P), Root, Path.Combine(O365Data, Mailbox, Id), Path.Combine(O365Data, Mailbox, "tmp", Id) })
                try { Directory.Delete(dir, true); } catch (Exception) { }
            // The IMAP folders under Id are removed through the shared IMAP test helper.
            ImapMigrationTests.DeleteFolders(Id);
        }

        /// <summary>Messages in a folder of user (null when it does not exist); with count, first appends that many.</summary>
        static int? ImapCount(string user, string path, int count = 0)
        {
            using (ImapClient imap = ImapMigrationTests.Imap(user))
            {
                // The create flag is true only when appending, so a plain count on a missing
                // folder returns null.
                IMailFolder folder = ImapMigrationTests.Folder(imap, path, count > 0);
                if (folder == null) return null;
                for (int i = 0; i < count; i++)
                    folder.Append(new MimeMessage(new[] { new MailboxAddress("S", "s@example.org") }, new[] { new MailboxAddress("R", "r@example.org") }, path + " " + i, new TextPart("plain") { Text = "Message " + i }));
                // Opened after appending, so Count includes the messages just added.
                folder.Open(FolderAccess.ReadOnly);
                return folder.Count;
            }
        }

        /// <summary>Items landed in the stand-in mailbox folder at path.</summary>
        static int Landed(string path) => Directory.Exists(Path.Combine(O365Data, Mailbox, path)) ? Directory.GetFiles(Path.Combine(O365Data, Mailbox, path), "*.json").Length : 0;

        /// <summary>An MSG/EML job as the wizard saves it: count .eml files in Root/folder, the folder taken whole.</summary>
        string WriteMsgJob(string folder, int count)
        {
            string dir = Path.Combine(Root, folder);
            Directory.CreateDirectory(dir);
            // Files are named with a two-digit index, m00 to m54 for 55, each with a unique
            // Message-ID and today's date in RFC 1123 form.
            for (int i = 0; i < count; i++)
                File.WriteAllText(Path.Combine(dir, $"m{i:D2}.eml"), $"From: Ann <ann@example.com>\r\nTo: {Mailbox}\r\nSubject: {folder} {i}\r\nDate: {DateTime.Now:r}\r\nMessage-ID: <{Guid.NewGuid():N}@example.com>\r\n\r\nBody {i}\r\n");
            var source = new CSource_FolderObject();
            source.SetPath(dir);
            source.SetDownloadType(DownloadType.DownloadType_AddWhole);
            var credentials = new CDestination_CredtionalObject();
            credentials.SetTenantId(TenantId); credentials.SetClientId(ClientId); credentials.SetClientSecret(Secret);
            var connection = new CDestination_ConnectionObject();
            var users = new List<IDestinationObject>();
            string err = "";
            // Both the connect and the user enumeration must succeed, with err shown on failure.
            Assert.True(connection.Connect(credentials, ref err) && new CDestinaton_EnumeratorObject().EnumeratorObject(connection, users, null, ref err), err);
            var mapping = new CMsgToOffice365MappingDetails();
            mapping.setSourceObjectList(new List<ISourceObject> { source });
            mapping.SetDestinationCredtionals(credentials);
            // The destination is the enumerated user whose address is Mailbox; Single fails if it
            // is absent.
            mapping.setDestinationObject(users.Single(u => u.GetUserEmailId() == Mailbox));
            var filter = new CSource_FilterObject();
            // The date filter spans only today, the day the files were dated.
            filter.SetStartDate(DateTime.Today); filter.SetEndDate(DateTime.Today); filter.SetTimeOut(5); filter.SetSkipIncrementalCheck(true);
            new CReadWriteProjectJobs().WriteProjectJob(P, new CJobDetail { JobName = Id, JobGuid = J, CloudService = "MSGEML_To_OFFICE365", DeleteStatus = "" });
            new CMsgToOfficeJobInfoWriter().writeXml(new CjobInformationDetails
            {
                jobType = CModules.Msg, TempModuleName = CTempModules.EmlToOffice365.ToString(), SourceType = "Folder", DestinationType = "Office365", sourceFilter = filter,
                mappingDetails = mapping, jobScheduleInfo = new CJobScheduleInfo { DeleteStatus = "", CreationDate = DateTime.Now.ToString(), JobSummary = "Once" }
            }, new CProjectJobId(P, J, Id));
            // The path is rejoined without empty parts, dropping the leading slash:
            // "/tmp/B3fa85f64/Mail" becomes "tmp/B3fa85f64/Mail". That is the folder path Landed
            // counts under the mailbox, and Dispose removes Mailbox/tmp/Id.
            return string.Join("/", dir.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries));
        }

        /// <summary>An IMAP job as the IMAP wizard saves it: user1's folders under Id to user2 or the Office 365 mailbox.</summary>
        void WriteImapJob(bool bToImap)
        {
            // The filter type follows the destination, with a 2-second timeout.
            ISourceFilter filter = bToImap ? new CImapToImapFilter() : new CImapToO365Filter();
            filter.SetSkipIncrementalCheck(true);
            filter.SetTimeOut(2);
            // J is passed by name so the helper saves this test's job GUID.
            ImapMigrationTests.WriteJob(P, Id, Mailbox, bToImap, filter, J: J);
        }

        /// <summary>Starts MigrationBackend.exe on a new session (or TrackerEXE, which opens it); returns the session id.</summary>
        string Start(out Process process, bool bTracker = false)
        {
            // TrackerEXE opens the job's first session itself.
            string session = bTracker ? "1" : new CReadWriteJobHistory().GetSessionId(P, J);
            // The backend gets "P,J,session,0" while TrackerEXE gets "P,J,0", e.g. "P,J,3,0"
            // against "P,J,0". The executable path is quoted.
            var psi = new ProcessStartInfo("mono", $"\"{Path.Combine(Bin, bTracker ? "TrackerEXE.exe" : "MigrationBackend.exe")}\" \"{P},{J},{(bTracker ? "" : session + ",")}0\"") { UseShellExecute = false };
            // Setting EnvironmentVariables needs UseShellExecute false; MONO_IOMAP=all has Mono
            // resolve paths regardless of case and separator.
            psi.EnvironmentVariables["MONO_IOMAP"] = "all";
            process = Process.Start(psi);
            return session;
        }

        string Run(bool bTracker = false)
        {
            string session = Start(out Process process, bTracker);
            // Waits up to 300000 ms, five minutes, for the run to end.
            Assert.True(process.WaitForExit(300000));
            return session;
        }

        string SessionStatus(string session)
        {
            using (var fs = File.OpenRead(CPathHandle.GetJobHistoryPath(P, J)))
                return ((CJobHistory)new XmlSerializer(typeof(CJobHistory)).Deserialize(fs)).Sessions.Single(s => s.MigrationSessionId == session).MigrationStatus;
        }

        void AssertCompleted(string session, string strSummary)
        {
            // A finished run is checked three ways: session status, stored job state and the
            // summary status.
            Assert.Equal("Completed", SessionStatus(session));
            Assert.Equal(EnumJobState.Completed, new CReadWriteJobStatus().ReadJobStatus(P, J));
            Assert.Equal("Completed", strSummary);
        }

        /// <summary>
        /// Per-folder rows recorded for the session.
        /// </summary>
        List<CMigratingFolderDetail> MsgRows(string session) => new CReadWriteFolderMigrationSummary().ReadMigrationDeatil(P, J, Convert.ToInt32(session));

        [Fact]
        public void MsgJobMovesEveryFileThroughTracker()
        {
            // The trial's 50 MSG/EML items are counted where the wizard chooses them; files added to
            // the saved job's folder all move.
            string dest = WriteMsgJob("Mail", 55);
            // Run through TrackerEXE, which opens session "1" itself.
            string session = Run(true);
            // All 55 items land, above the 50 the trial counts at the wizard.
            Assert.Equal(55, Landed(dest));
            Assert.Equal("Success", MsgRows(session).Single().status);
            using (var fs = File.OpenRead(CPathHandle.GetMigratedSummaryPathc(P, J, session)))
                AssertCompleted(session, ((List<CMigratingFolderDetail>)new XmlSerializer(typeof(List<CMigratingFolderDetail>)).Deserialize(fs)).Single(f => string.IsNullOrEmpty(f.SourceFolder)).status);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void ImapJobMovesFolders(bool bToImap)
        {
            // Puts 2 messages in Id and 3 in Id/Sub on user1 before the job is written.
            ImapCount("user1", Id, 2);
            ImapCount("user1", Id + "/Sub", 3);
            WriteImapJob(bToImap);
            string session = Run();
            // Both folders must arrive with the same counts, 2 and 3, at either destination.
            Assert.Equal(new int?[] { 2, 3 }, bToImap ? new[] { ImapCount("user2", Id), ImapCount("user2", Id + "/Sub") } : new int?[] { Landed(Id), Landed(Id + "/Sub") });
            AssertCompleted(session, new CReadWriteMigrationSummary().ReadRunningMigrationSummary(P, J).Single().Status);
        }

        [Fact]
        public void StopRequestEndsTheRunAsAborted()
        {
            string dest = WriteMsgJob("Many", 50);
            string session = Start(out Process process);
            // Polls every 25 ms, up to 1200 times or 30 seconds, until the first item lands, so
            // the stop comes mid-run.
            for (int i = 0; i < 1200 && Landed(dest) == 0; i++) Thread.Sleep(25);
            // Aborted is written to JobStatus.xml while the backend is still running.
            new CReadWriteJobStatus().WriteOrUpdateJobStatus(EnumJobState.Aborted, P, J);
            Assert.True(process.WaitForExit(300000));
            // Between 1 and 49 items means the run stopped partway through the 50.
            Assert.InRange(Landed(dest), 1, 49);
            Assert.Equal("Aborted By User", SessionStatus(session));
            Assert.Equal(EnumJobState.Aborted, new CReadWriteJobStatus().ReadJobStatus(P, J));
        }
    }
}
