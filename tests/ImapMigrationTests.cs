/*
 * The IMAP jobs end to end against dovecot (stubs/imap: user1/pass1 the source, user2/pass2 the IMAP
 * destination) and the Office 365 stand-in (stubs/o365): a job is listed by the module's enumerator,
 * saved by its job-info writer, read back by its job factory and run by its engine, as the wizard and
 * the backend do. Each test works under its own top folder; the licence is the trial (100 a folder).
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using CCommonClass;
using CLoud_Interfaces;
using ImapToImapImplementation;
using ImapToOffice365Implementation;
using MailKit;
using MailKit.Net.Imap;
using MailKit.Security;
using MimeKit;
using MimeKit.Utils;
using Newtonsoft.Json.Linq;
using ReadWriteXml;
using Xunit;

namespace Tests
{
    /// <summary>
    /// xUnit makes a new instance for each test and disposes it afterwards, so P and Prefix are per
    /// test, and Dispose removes what that test left: the project folder, DupDb files named with
    /// the prefix and the IMAP folders under it.
    /// </summary>
    public class ImapMigrationTests : IDisposable
    {
        const string TenantId = "5f0c9a7e-2d41-4b8e-9c3a-71e6d2b4f850", ClientId = "b7e3f1a2-6c94-4d0b-8e25-3a9f7c1d6e42",
            Secret = "StandIn~Secret.7Qx2Lp9Vw4Rt6Yz8", O365Mailbox = "chloe.dunn@standin.example";
        /// <summary>
        /// Folder of the running executable; Dispose builds the Setting/ProjectData and DupDb paths
        /// it cleans from here.
        /// </summary>
        static readonly string Bin = Path.GetDirectoryName(Application.ExecutablePath);
        static string O365Data => Environment.GetEnvironmentVariable("O365_DATA") ?? Path.Combine(Bin, "..", "stubs", "o365", "data");
        /// <summary>
        /// P is the project id; Prefix names this test's top IMAP folder, its job and the DupDb
        /// files Dispose deletes.
        /// </summary>
        readonly string P = Guid.NewGuid().ToString(), Prefix = "T" + Guid.NewGuid().ToString("N").Substring(0, 8);

        /// <summary>The trial edition, without the member file the real validator keeps between runs.</summary>
        class TrialLicence : ILicenseValidator
        {
            public bool CheckForExpiry(ref string rstrErr) => true;
            public bool CheckForDemo(ref string rstrErr) => true;
            /// <summary>
            /// Every member is accepted and none recorded, so repeated runs are not held back by a
            /// member count.
            /// </summary>
            public bool AddMembers(List<string> lstrMembers, ref string rstrErr) => true;
        }

        public void Dispose()
        {
            // Failures ignored: the project folder is missing if the test stopped before saving a
            // job.
            try { Directory.Delete(Path.Combine(Bin, "Setting", "ProjectData", "Project_" + P), true); } catch (Exception) { }
            // Only the two DupDb folders these jobs use (user1 to user2, user1 to the Office 365
            // mailbox), and in them only files starting with this test's prefix.
            foreach (string dir in new[] { "IMAPTOIMAP/user1/user2", "IMAPO365/user1/" + O365Mailbox }.Select(d => Path.Combine(Bin, "DupDb", d)).Where(Directory.Exists))
                foreach (string db in Directory.GetFiles(dir, Prefix + "*"))
                    File.Delete(db);
            DeleteFolders(Prefix);
        }

        /// <summary>Deletes user1's and user2's folders whose names start with prefix.</summary>
        internal static void DeleteFolders(string prefix)
        {
            // Any folder of either user whose full name starts with prefix goes, at any depth;
            // longest full names first, so a subfolder such as prefix/Sub is deleted before its
            // parent.
            foreach (string user in new[] { "user1", "user2" })
                using (ImapClient imap = Imap(user))
                    foreach (IMailFolder folder in imap.GetFolders(imap.PersonalNamespaces[0]).Where(f => f.FullName.StartsWith(prefix)).OrderByDescending(f => f.FullName.Length))
                        folder.Delete();
        }

        internal static ImapClient Imap(string user)
        {
            var imap = new ImapClient();
            imap.Connect("127.0.0.1", 143, SecureSocketOptions.None);
            // Password is "pass" plus what follows "user": user1 gives pass1, user2 gives pass2.
            imap.Authenticate(user, "pass" + user.Substring(4));
            return imap;
        }

        /// <summary>
        /// Walks path one '/'-separated level at a time from the personal namespace root; a missing
        /// level is created as a folder that can hold messages when create is true, otherwise the
        /// result turns null and stays null through the remaining levels.
        /// </summary>
        internal static IMailFolder Folder(ImapClient imap, string path, bool create = true)
        {
            IMailFolder folder = imap.GetFolder(imap.PersonalNamespaces[0]);
            foreach (string level in path.Split('/'))
                folder = folder?.GetSubfolders().FirstOrDefault(f => f.Name == level) ?? (create ? folder.Create(level, true) : null);
            return folder;
        }

        /// <summary>Appends count messages to user1's folder (made with its parents), message i dated date(i) with flags(i).</summary>
        void Seed(string path, int count, Func<int, DateTimeOffset> date, Func<int, MessageFlags> flags = null)
        {
            // Each message gets subject "<path> <i>" and a fresh Message-Id, and date(i) is both
            // its Date header and the internal date it is appended with, so date filters and
            // Messages see the same time.
            using (ImapClient imap = Imap("user1"))
            {
                IMailFolder folder = Folder(imap, path);
                for (int i = 0; i < count; i++)
                    folder.Append(new MimeMessage(new[] { new MailboxAddress("S", "s@example.org") }, new[] { new MailboxAddress("R", "r@example.org") }, path + " " + i,
                        new TextPart("plain") { Text = "Message " + i }) { Date = date(i), MessageId = MimeUtils.GenerateMessageId() }, flags?.Invoke(i) ?? MessageFlags.None, date(i));
            }
        }

        /// <summary>Message id, Date header and flags of each message of a folder, sorted; null when it does not exist.</summary>
        static List<string> Messages(string user, string path)
        {
            using (ImapClient imap = Imap(user))
            {
                IMailFolder folder = Folder(imap, path, false);
                if (folder == null) return null;
                folder.Open(FolderAccess.ReadOnly);
                // Recent is masked out because the server sets it per session, so it would differ
                // between a source message and its copy; sorting lets the lists compare regardless
                // of order.
                return folder.Fetch(0, -1, MessageSummaryItems.Envelope | MessageSummaryItems.Flags)
                    .Select(m => m.Envelope.MessageId + " " + m.Envelope.Date?.ToString("o") + " " + (m.Flags & ~MessageFlags.Recent)).OrderBy(s => s).ToList();
            }
        }

        /// <summary>
        /// Saves a job as the IMAP wizard does, with its project job entry: user1 (password given) to user2 or the
        /// Office 365 mailbox, with user1's folders under prefix as the enumerator lists them (and Trash if asked).
        /// MigrationBackendTests saves its IMAP jobs through it too. Returns the job id.
        /// </summary>
        internal static string WriteJob(string P, string prefix, string mailbox, bool bToImap, ISourceFilter filter, string strPassword = "pass1", bool bWithTrash = false, string J = null)
        {
            CImapToO365SourceCredtional sourceCred = bToImap ? new CImapToImapSourceCredtional() : new CImapToO365SourceCredtional();
            sourceCred.SetHostName("127.0.0.1"); sourceCred.SetPort("143"); sourceCred.SetUserEmail("user1"); sourceCred.SetPassword("pass1");
            ISourceObject source = bToImap ? new CImaptoImapSourceObject() : new CImaptoO365SourceObject();
            source.SetName("user1");
            source.SetSourceCredtional(sourceCred);
            IDestinationCredtionals destCred = bToImap ? new CImapToImapDestinationCredtionals() : new CImapToO365SourceCredtional();
            // For Office 365 the host, port and password fields carry the tenant id, client id and
            // secret.
            if (bToImap) { destCred.SetHostName("127.0.0.1"); destCred.SetPort("143"); destCred.SetUserEmail("user2"); destCred.SetPassword("pass2"); }
            else { destCred.SetHostName(TenantId); destCred.SetPort(ClientId); destCred.SetPassword(Secret); }
            IDestinationObject destination = new CImapToO365DestinationObject();
            destination.setUserEmailId(bToImap ? "user2" : mailbox);
            destination.SetDestinationType("Mailbox");
            destination.SetDestinationCredtional(destCred);
            IMapping mapping = new CSourceDestinationMapping(source, destination);

            string err = "";
            ISourceEnumerator enumerator = bToImap ? new CImapToImapSourceEnumeration() : new CImapToO365SourceEnumeration();
            Assert.True(enumerator.EnumrateSourceObject(null, source, null, mapping, true, new CancellationTokenSource(), ref err), err);
            // Keeps folders whose first backslash level is prefix (e.g. "<prefix>\Sub"), plus
            // Trash when asked, so user1's other folders, such as INBOX or other tests' prefixes,
            // stay out of the job.
            source.SetFolderInfo(source.GetFolderInfo().Where(f => f.getFolderPath().Split('\\')[0] == prefix || bWithTrash && f.getFolderPath() == "Trash").ToList());
            // Only now is strPassword set: the listing above logged in with pass1, so a wrong
            // password reaches the saved job but not the enumeration.
            sourceCred.SetPassword(strPassword);

            IMappingDetails details = bToImap ? new CImaptoImapMappingDetails() : new CImapToO365MappingDetails();
            details.SetMappingList(new List<IMapping> { mapping });
            // A given J reuses that job id; otherwise a new one is made.
            J = J ?? Guid.NewGuid().ToString();
            string strType = bToImap ? "IMAP_TO_IMAP" : "IMAP_TO_OFFICE365";
            // The job is first listed in the project's jobs, then its details are written under
            // the same project and job ids with a one-time schedule.
            new CReadWriteProjectJobs().WriteProjectJob(P, new CJobDetail { JobName = prefix, JobGuid = J, CloudService = strType, DeleteStatus = "" });
            IJobInfoWriter writer = bToImap ? new CImapToImapJobInfoWriter() : new CImapToO365JobInfoWriter();
            writer.writeXml(new CjobInformationDetails
            {
                jobType = bToImap ? CModules.IMAP_TO_IMAP : CModules.IMAP_TO_OFFICE365, TempModuleName = (bToImap ? CTempModules.ImapToIMAP : CTempModules.ImapToOffice365).ToString(),
                SourceType = strType, DestinationType = strType, sourceFilter = filter, mappingDetails = details,
                jobScheduleInfo = new CJobScheduleInfo { DeleteStatus = "", CreationDate = DateTime.Now.ToString(), JobSummary = "Once" }
            }, new CProjectJobId(P, J, prefix));
            return J;
        }

        /// <summary>Runs a saved job in a new session through its factory and engine, as the backend does; returns the session.</summary>
        string Run(bool bToImap, string J)
        {
            // The session id comes from the job history, and the engine gets mappings and filter
            // back from the saved files through the factory, so what runs is the stored job, not
            // the objects WriteJob built; errors stay in err and the tests read outcomes from the
            // summaries.
            string err = "", session = new CReadWriteJobHistory().GetSessionId(P, J);
            if (bToImap)
            {
                var factory = new CImapToImapJobfactory(new CProjectJobId(P, J, ""));
                new CImapToImapMigrationClass(factory.GetMappings(ref err), factory.GetSourceFilter(ref err), P, J, session, new TrialLicence()).StartMigration(ref err);
            }
            else
            {
                var factory = new CImapToO365Jobfactory(new CProjectJobId(P, J, ""));
                new CImapToO365MigrationClass(factory.GetMappings(ref err), factory.GetSourceFilter(ref err), P, J, session, new TrialLicence()).StartMigration(ref err);
            }
            return session;
        }

        Dictionary<string, CMigratingFolderDetail> Folders(string J, string session, string strDestination)
        {
            var folders = new List<CMigratingFolderDetail>();
            // One session's per-folder summary, stored as user1_<destination>.xml and keyed by
            // source folder name as the tests use it (the prefix, "Sub"); ToDictionary throws on a
            // repeated name.
            new CReadWriteMigrationSummaryDetail().ReadMigrationSummaryDetail(folders, P, J, int.Parse(session), "user1_" + strDestination + ".xml");
            return folders.ToDictionary(f => f.SourceFolder);
        }

        /// <summary>
        /// Single: a job with one mapping gives one mailbox summary.
        /// </summary>
        CMigrationSummary Mailbox(string J) => new CReadWriteMigrationSummary().ReadRunningMigrationSummary(P, J).Single();

        /// <summary>
        /// 1 + i March 2021 at 09:30 UTC+2, e.g. Day(3) is 4 March 09:30+02:00.
        /// </summary>
        static DateTimeOffset Day(int i) => new DateTimeOffset(2021, 3, 1 + i, 9, 30, 0, TimeSpan.FromHours(2));

        /// <summary>
        /// A skipped folder still reports Success, with nothing processed and each of its items
        /// counted as filtered.
        /// </summary>
        static void AssertSkipped(Dictionary<string, CMigratingFolderDetail> folders, params string[] names)
        {
            foreach (string name in names)
            {
                Assert.Equal("Success", folders[name].status);
                Assert.Equal("0", folders[name].ProcessedItems);
                Assert.Equal(folders[name].TotalItems, folders[name].FilteredItems);
            }
        }

        [Fact]
        public void ImapToImapCopiesNestedFoldersWithFlagsAndDatesThenSkipsThem()
        {
            MessageFlags[] flags = { MessageFlags.Seen, MessageFlags.Flagged | MessageFlags.Answered, MessageFlags.None, MessageFlags.Draft | MessageFlags.Seen };
            // The top folder takes the first two flag sets and Sub all four, so Draft and the
            // combined Flagged and Answered are covered.
            Seed(Prefix, 2, Day, i => flags[i]);
            Seed(Prefix + "/Sub", 4, Day, i => flags[i]);
            var filter = new CImapToImapFilter();
            filter.SetSkipIncrementalCheck(true);
            string J = WriteJob(P, Prefix, O365Mailbox, true, filter);

            // The first run must give user2 the same message ids, dates and flags (Recent aside)
            // in both folders, and report all four Sub messages processed.
            string first = Run(true, J);
            List<string> top = Messages("user1", Prefix), sub = Messages("user1", Prefix + "/Sub");
            Assert.Equal(top, Messages("user2", Prefix));
            Assert.Equal(sub, Messages("user2", Prefix + "/Sub"));
            Assert.Equal("Completed", Mailbox(J).Status);
            Assert.Equal("4", Folders(J, first, "user2")["Sub"].ProcessedItems);

            // A second run of the same job must leave user2 unchanged and report both folders
            // skipped.
            string second = Run(true, J);
            Assert.Equal(top, Messages("user2", Prefix));
            Assert.Equal(sub, Messages("user2", Prefix + "/Sub"));
            AssertSkipped(Folders(J, second, "user2"), Prefix, "Sub");
        }

        [Fact]
        public void ImapToOffice365CopiesNestedFoldersThenSkipsThem()
        {
            Seed(Prefix, 2, Day);
            Seed(Prefix + "/Sub", 3, Day);
            var filter = new CImapToO365Filter();
            filter.SetSkipIncrementalCheck(true);
            filter.SetTimeOut(2);
            string J = WriteJob(P, Prefix, O365Mailbox, false, filter);
            Func<string, IEnumerable<string>> subjects = dir => Directory.GetFiles(Path.Combine(O365Data, O365Mailbox, dir), "*.json")
                .Select(f => (string)JObject.Parse(File.ReadAllText(f))["subject"]).OrderBy(s => s);

            string first = Run(false, J);
            Assert.Equal(new[] { Prefix + " 0", Prefix + " 1" }, subjects(Prefix));
            Assert.Equal(new[] { "0", "1", "2" }.Select(i => Prefix + "/Sub " + i), subjects(Path.Combine(Prefix, "Sub")));
            Assert.Equal("Completed", Mailbox(J).Status);
            Assert.Equal("3", Folders(J, first, O365Mailbox)["Sub"].ProcessedItems);

            string second = Run(false, J);
            // Second run: counts unchanged, so nothing is copied again.
            Assert.Equal(2, subjects(Prefix).Count());
            Assert.Equal(3, subjects(Path.Combine(Prefix, "Sub")).Count());
            AssertSkipped(Folders(J, second, O365Mailbox), Prefix, "Sub");
        }

        [Fact]
        public void FolderAndDateFiltersAndTrialCapApply()
        {
            // 105 messages a minute apart, over the trial's 100 a folder.
            Seed(Prefix + "/Big", 105, i => Day(0).AddMinutes(i));
            // Dates 1 May 2019, 2021 and 2023 at noon UTC; only 2021 lies between the start and
            // end dates, so one is copied and two are filtered.
            Seed(Prefix + "/Dated", 3, i => new DateTimeOffset(2019 + 2 * i, 5, 1, 12, 0, 0, TimeSpan.Zero));
            // Seed with count 0 only creates the folder: an empty one under the prefix and Trash
            // at the root, which the job takes because bWithTrash is set.
            Seed(Prefix + "/Empty", 0, Day);
            Seed("Trash", 0, Day);
            var filter = new CImapToImapFilter();
            filter.SetDateModificationCheck(true);
            filter.SetStartDate(new DateTime(2020, 1, 1));
            filter.SetEndDate(new DateTime(2022, 1, 1));
            filter.SetEmptyFolder(true);
            filter.SetDeletdFolder(true);
            string J = WriteJob(P, Prefix, O365Mailbox, true, filter, bWithTrash: true);

            var folders = Folders(J, Run(true, J), "user2");
            // Five of the 105 are left behind with a limit remark.
            Assert.Equal(100, Messages("user2", Prefix + "/Big").Count);
            Assert.Contains("License Limit Exceeded", folders["Big"].Remark);
            Assert.Single(Messages("user2", Prefix + "/Dated"));
            Assert.Equal("2", folders["Dated"].FilteredItems);
            // The empty folder is not created on user2 at all.
            Assert.Null(Messages("user2", Prefix + "/Empty"));
            Assert.Equal("Exclude Empty folder.", folders["Empty"].Remark);
            Assert.Equal("Exclude Deleted folder.", folders["Trash"].Remark);
        }

        [Fact]
        public void WrongPasswordIsReportedInTheSummary()
        {
            Seed(Prefix, 1, Day);
            string toImap = WriteJob(P, Prefix, O365Mailbox, true, new CImapToImapFilter(), "wrong"), toO365 = WriteJob(P, Prefix, O365Mailbox, false, new CImapToO365Filter(), "wrong");
            // Both jobs run at once; each must end Failed with the authentication error in its
            // mailbox summary.
            Parallel.Invoke(() => Run(true, toImap), () => Run(false, toO365));
            foreach (string J in new[] { toImap, toO365 })
            {
                Assert.Equal("Failed", Mailbox(J).Status);
                Assert.Contains("Authentication failed", Mailbox(J).Remark);
            }
        }
    }
}
