/*
 * The MSG/EML job end to end against the Office 365 stand-in (stubs/o365): the job is built as the
 * wizard builds it (source objects, mapping details, filter, CMsgToOfficeJobInfoWriter) and run as
 * MigrationBackend does it (licence gate, CMsgToOffice365JobFactory, connection, StartMigration,
 * session closed unless the run was stopped). Each test works under its own temp folder, which the
 * engine keeps as the destination path (tmp/<id>/...) in anna.berg's mailbox.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using CCommonClass;
using CLoud_Interfaces;
using LicensingInterface;
using MsgToOffice365Implementation;
using Newtonsoft.Json.Linq;
using ProjectAttributes;
using ReadWriteXml;
using Xunit;

namespace Tests
{
    /// <summary>
    /// xUnit makes a new instance of this class for each test and disposes it afterwards, so every
    /// test gets fresh P, J and Id values. Each test also gets its own source tree and its own
    /// mailbox folders, and nothing carries over between tests.
    /// </summary>
    public class MsgMigrationTests : IDisposable
    {
        const string Mailbox = "anna.berg@standin.example";
        /// <summary>
        /// Folder of the running executable. Project data lives under Setting\ProjectData here, and
        /// the mailbox data folder is found relative to it when O365_DATA is unset.
        /// </summary>
        static readonly string Bin = Path.GetDirectoryName(Application.ExecutablePath);
        /// <summary>
        /// Each mailbox is a subfolder of this data folder, and each migrated message is a .json
        /// file in the folder matching its destination path; Landed reads the "subject" field of
        /// those files.
        /// </summary>
        static string O365Data => Environment.GetEnvironmentVariable("O365_DATA") ?? Path.Combine(Bin, "..", "stubs", "o365", "data");
        /// <summary>
        /// P and J are the project and job GUIDs. Id is "M" plus the first 8 hex digits of a GUID
        /// (for example "M3f9a1c2b"); it names the temp source root and every separate destination
        /// folder.
        /// </summary>
        readonly string P = Guid.NewGuid().ToString(), J = Guid.NewGuid().ToString(), Id = "M" + Guid.NewGuid().ToString("N").Substring(0, 8);
        readonly string Root;

        /// <summary>
        /// Root is the system temp path joined with Id, so it is unique per test instance.
        /// </summary>
        public MsgMigrationTests() { Root = Path.Combine(Path.GetTempPath(), Id); }

        /// <summary>
        /// Cleanup swallows every exception, so a folder that was never created (for example a
        /// separate folder in a run without that option) does not fail the test.
        /// </summary>
        public void Dispose()
        {
            try { Directory.Delete(Path.Combine(Bin, "Setting", "ProjectData", "Project_" + P), true); } catch (Exception) { }
            // The source tree, the mailbox folder that Dest paths fall under when the temp path is
            // /tmp/ (tmp/<Id>), and the folder the separate-folder options create at the mailbox
            // root (<Id>).
            foreach (string dir in new[] { Root, Path.Combine(O365Data, Mailbox, "tmp", Id), Path.Combine(O365Data, Mailbox, Id) })
                try { Directory.Delete(dir, true); } catch (Exception) { }
        }

        /// <summary>Writes a .msg (MsgKit) or .eml (text) named name under Root\folder; its subject is its name.</summary>
        string Mail(string folder, string name)
        {
            // The folder argument may hold '/' (as in "Root/Sub/Deep"); Path.Combine keeps it, and
            // CreateDirectory builds every missing level.
            string dir = Path.Combine(Root, folder), path = Path.Combine(dir, name);
            Directory.CreateDirectory(dir);
            // The extension check ignores case, so "C.MSG" and "e.msg" are built with MsgKit; any
            // other name, including "d.EML", is written as a plain-text RFC 822 message.
            if (name.ToLower().EndsWith(".msg"))
                using (var e = new MsgKit.Email(new MsgKit.Sender("ann@example.com", "Ann"), name))
                {
                    e.Recipients.AddTo(Mailbox);
                    e.BodyText = "Body " + name;
                    // A fresh Message-ID each time, so two runs of Mail never produce messages
                    // with the same identity.
                    e.InternetMessageId = $"<{Guid.NewGuid():N}@example.com>";
                    e.SentOn = DateTime.UtcNow;
                    e.Save(path);
                }
            else
                File.WriteAllText(path, $"From: Ann <ann@example.com>\r\nTo: {Mailbox}\r\nSubject: {name}\r\nDate: {DateTime.Now:r}\r\nMessage-ID: <{Guid.NewGuid():N}@example.com>\r\n\r\nBody {name}\r\n");
            // The full path is returned so callers can wrap the same file in a source file object
            // with File_.
            return path;
        }

        /// <summary>Subjects landed in the mailbox folder at the given path (segments joined by '/').</summary>
        static List<string> Landed(string path)
        {
            // path uses '/' separators, as Dest produces; Path.Combine appends it below the
            // mailbox folder.
            string dir = Path.Combine(O365Data, Mailbox, path);
            // Subjects are sorted ordinally, so uppercase comes before lowercase ("Y.EML" before
            // "x.msg"). A folder that does not exist yields an empty list, which lets Assert.Empty
            // check that nothing landed.
            return Directory.Exists(dir) ? Directory.GetFiles(dir, "*.json").Select(f => (string)JObject.Parse(File.ReadAllText(f))["subject"]).OrderBy(s => s, StringComparer.Ordinal).ToList() : new List<string>();
        }

        /// <summary>The destination path of a source folder: the whole folder path from the root.</summary>
        string Dest(string folder) => string.Join("/", Path.Combine(Root, folder).Split(new[] { '/', '\\' }, StringSplitOptions.RemoveEmptyEntries));

        /// <summary>
        /// The download type decides how much of the folder is taken. With DownloadType_Default
        /// only the folder's own items land (Root gives a.msg and b.eml); with
        /// DownloadType_AddWhole the folder and every subfolder land (Sub gives Sub and Deep).
        /// </summary>
        static CSource_FolderObject Folder(string path, DownloadType type)
        {
            var folder = new CSource_FolderObject();
            folder.SetPath(path);
            folder.SetDownloadType(type);
            return folder;
        }

        static CSource_FileObject File_(string path)
        {
            var file = new CSource_FileObject();
            // The name is only the file name; the path is the full location that the engine reads.
            file.SetName(Path.GetFileName(path));
            file.SetPath(path);
            return file;
        }

        /// <summary>What the wizard's Finish writes: the project's job entry and the job file.</summary>
        void WriteJob(List<ISourceObject> sources, Action<CSource_FilterObject> filter = null)
        {
            // The same credentials go into the mapping details, so Run's factory can read them
            // back and reconnect.
            var credentials = new CDestination_CredtionalObject();
            credentials.SetTenantId("5f0c9a7e-2d41-4b8e-9c3a-71e6d2b4f850");
            credentials.SetClientId("b7e3f1a2-6c94-4d0b-8e25-3a9f7c1d6e42");
            credentials.SetClientSecret("StandIn~Secret.7Qx2Lp9Vw4Rt6Yz8");
            var connection = new CDestination_ConnectionObject();
            string err = "";
            // Connect must succeed before users can be enumerated; on failure err holds the
            // reason, which becomes the assertion message.
            Assert.True(connection.Connect(credentials, ref err), err);
            var users = new List<IDestinationObject>();
            Assert.True(new CDestinaton_EnumeratorObject().EnumeratorObject(connection, users, null, ref err), err);
            var mapping = new CMsgToOffice365MappingDetails();
            mapping.setSourceObjectList(sources);
            mapping.SetDestinationCredtionals(credentials);
            // Single throws unless the enumeration lists exactly one user with the Mailbox
            // address.
            mapping.setDestinationObject(users.Single(u => u.GetUserEmailId() == Mailbox));
            var sourceFilter = new CSource_FilterObject();
            // Start and end date are both today.
            sourceFilter.SetStartDate(DateTime.Today);
            sourceFilter.SetEndDate(DateTime.Today);
            sourceFilter.SetTimeOut(5);
            sourceFilter.SetSkipIncrementalCheck(true);
            // All three separate-folder names are set to Id, including the one whose setter is
            // called GetIsAllMailSeprateFolderName. Whichever option a test switches on, its
            // folder is therefore <Id> at the mailbox root.
            foreach (var set in new Action<string>[] { sourceFilter.SetFullHirerachySepratefolder, sourceFilter.SetWithoutFullHirerachySepratefolder, sourceFilter.GetIsAllMailSeprateFolderName })
                set(Id);
            // Runs after the defaults, so a test's callback can override any of them; a null
            // callback keeps the defaults as set above.
            filter?.Invoke(sourceFilter);
            // The project's job entry; its CloudService value is the key Run's doc comment ties to
            // the backend path.
            new CReadWriteProjectJobs().WriteProjectJob(P, new CJobDetail { JobName = "MSG " + Id, JobGuid = J, CloudService = "MSGEML_To_OFFICE365", DeleteStatus = "" });
            // SourceType comes from the first source object only: "Folder" when it is a folder
            // object, otherwise "File".
            new CMsgToOfficeJobInfoWriter().writeXml(new CjobInformationDetails
            {
                jobType = CModules.Msg, TempModuleName = CTempModules.MsgToOffice365.ToString(), SourceType = sources[0] is CSource_FolderObject ? "Folder" : "File",
                DestinationType = "Office365", sourceFilter = sourceFilter, mappingDetails = mapping,
                jobScheduleInfo = new CJobScheduleInfo { DeleteStatus = "", CreationDate = DateTime.Now.ToString(), JobSummary = "Once" }
            }, new CProjectJobId(P, J, "MSG " + Id));
        }

        /// <summary>One session as MigrationBackend runs an MSGEML_To_OFFICE365 job; returns the session id.</summary>
        string Run()
        {
            CProjectAttribute pa = CProjectAttribute.GetObject();
            // The session id comes from the job history and is later passed through
            // Convert.ToInt32, so it must be numeric.
            string err = "", session = new CReadWriteJobHistory().GetSessionId(P, J);
            // A licence file for the MSG to Office 365 module is written and read back. It is
            // deleted once read, so only the in-memory record is used from here on.
            new CRecoveryFixLicensing().WriteLicenseXML(new List<string> { pa.GetMsg_Office365ModuleName() }, pa.GetMessageTitle(), pa.GetLicenseIndex());
            // First throws if no record in the file carries the module's name.
            var licence = new ReadWriteLicenseInfo().ReadLicenseInfoFromXMLFile(CPathHandle.GetLicensePath(), ref err).First(x => x.m_strModuleName == pa.GetMsg_Office365ModuleName());
            File.Delete(CPathHandle.GetLicensePath());
            // Status and history are set to Running before the migration starts, so the engine and
            // the check on the next step see a running session.
            new CReadWriteJobStatus().WriteOrUpdateJobStatus(EnumJobState.rsRunning, P, J);
            new CReadWriteJobHistory().WriteJobHistory(new CMigrationSession { MigrationSessionId = session, MigrationStatus = "Running" }, P, J, Convert.ToInt32(session));
            var gate = new CLicenseValidator(licence, pa.GetMsg_Office365Guid());
            Assert.True(gate.CheckForExpiry(ref err), err);

            // The factory reads the job file that WriteJob saved for P and J; the job name is not
            // needed to read it.
            var factory = new CMsgToOffice365JobFactory(new CProjectJobId(P, J, ""));
            IDestinationConnection connection = new CDestination_ConnectionObject();
            Assert.True(connection.Connect(factory.GetDestinationCredtionals(ref err), ref err, 10), err);
            // Errors from the getters and from the migration accumulate in err, which is stored as
            // the session remark below.
            new CMsgToOffice365MigrationClass().StartMigration(factory.GetSourceObjectList(ref err), connection, factory.GetDestinationObject(ref err),
                factory.GetSourceFilter(ref err), factory.GetSourceType(ref err), ref err, P, J, session);
            // A run that ends in the Aborted status keeps its session as it is; any other run is
            // marked Completed with the current time.
            if (new CReadWriteJobStatus().ReadJobStatus(P, J) != EnumJobState.Aborted)
                new CReadWriteJobHistory().UpdateSessionDetail(new CMigrationSession { MigrationSessionId = session, EndDateTime = DateTime.Now.ToString(), MigrationStatus = "Completed", Remark = err }, P, J, Convert.ToInt32(session));
            return session;
        }

        /// <summary>
        /// The per-folder summary rows of one session; the session id is parsed as an integer here
        /// as well.
        /// </summary>
        List<CMigratingFolderDetail> Rows(string session) => new CReadWriteFolderMigrationSummary().ReadMigrationDeatil(P, J, Convert.ToInt32(session));

        string JobRow(string session)
        {
            // Reads the session's summary file directly and returns the status of the single row
            // whose SourceFolder is empty; Single throws if there is none or more than one.
            using (var fs = File.OpenRead(CPathHandle.GetMigratedSummaryPathc(P, J, session)))
                return ((List<CMigratingFolderDetail>)new XmlSerializer(typeof(List<CMigratingFolderDetail>)).Deserialize(fs)).Single(f => string.IsNullOrEmpty(f.SourceFolder)).status;
        }

        string SessionStatus(string session)
        {
            // Reads the job history file and returns the status of the one session with this id.
            using (var fs = File.OpenRead(CPathHandle.GetJobHistoryPath(P, J)))
                return ((CJobHistory)new XmlSerializer(typeof(CJobHistory)).Deserialize(fs)).Sessions.Single(s => s.MigrationSessionId == session).MigrationStatus;
        }

        [Fact]
        public void FolderTreeKeepsLayoutAndRerunSkipsWhatWasCopied()
        {
            // Six items: two in Root, one in Sub, two in Deep, one in Other. The mixed-case
            // extensions exercise the case-insensitive handling of .msg and .eml.
            Mail("Root", "a.msg"); Mail("Root", "b.eml");
            Mail("Root/Sub", "C.MSG"); Mail("Root/Sub/Deep", "d.EML"); Mail("Root/Sub/Deep", "e.msg");
            Mail("Root/Other", "f.eml");
            // The source page's choice: the root ticked for its own items, Sub ticked with all below it, Other unticked.
            var enumerated = new List<ISourceObject>();
            string err = "";
            // The counts 2, 1 and 1 fit Root with its two items plus its direct children Sub and
            // Other with one item each. Deep (two items) does not appear at this level.
            Assert.True(new CSource_FolderObjectEnumrator().EnumrateSourceObject(null, Folder(Path.Combine(Root, "Root"), DownloadType.DownloadType_Default), enumerated, null, true, null, ref err), err);
            Assert.Equal(new[] { 2, 1, 1 }, enumerated.Select(o => o.GetItemCount()).OrderByDescending(n => n));
            // Root is taken for its own items only and Sub with everything below it; Other is not
            // in the job, so f.eml must not land.
            WriteJob(new List<ISourceObject> { Folder(Path.Combine(Root, "Root"), DownloadType.DownloadType_Default), Folder(Path.Combine(Root, "Root", "Sub"), DownloadType.DownloadType_AddWhole) });

            string session = Run();
            Assert.Equal(new[] { "a.msg", "b.eml" }, Landed(Dest("Root")));
            Assert.Equal(new[] { "C.MSG" }, Landed(Dest("Root/Sub")));
            Assert.Equal(new[] { "d.EML", "e.msg" }, Landed(Dest("Root/Sub/Deep")));
            Assert.Empty(Landed(Dest("Root/Other")));
            // Three rows, one each for Root, Sub and Deep.
            Assert.Equal(3, Rows(session).Count);
            Assert.All(Rows(session), r => Assert.Equal("Success", r.status));
            Assert.Equal("Completed", JobRow(session));
            Assert.Equal("Completed", SessionStatus(session));
            Assert.Equal(EnumJobState.Completed, new CReadWriteJobStatus().ReadJobStatus(P, J));

            // A second session of the same job, writing into the same mailbox folders as the
            // first.
            session = Run();
            // Deep still holds exactly two subjects, so the rerun created no duplicates.
            Assert.Equal(new[] { "d.EML", "e.msg" }, Landed(Dest("Root/Sub/Deep")));
            // The filtered counts across the rows add up to 2 + 1 + 2 = 5, which is every item the
            // first run copied.
            Assert.Equal(5, Rows(session).Sum(r => Convert.ToInt32(r.FilteredItems)));
            Assert.All(Rows(session), r => Assert.Equal("Success", r.status));
        }

        [Fact]
        public void UnreadableFileAndUncreatableFolderAreNotReportedAsSuccess()
        {
            Mail("Root", "a.msg");
            // A .msg file whose content is plain text, so it cannot be read as a message.
            File.WriteAllText(Path.Combine(Root, "Root", "bad.msg"), "not a message");
            WriteJob(new List<ISourceObject> { Folder(Path.Combine(Root, "Root"), DownloadType.DownloadType_Default) });
            string session = Run();
            Assert.Equal(new[] { "a.msg" }, Landed(Dest("Root")));
            // Root is the only source, so exactly one row is expected; Single throws otherwise.
            Assert.Contains("Error occured while reading file", Rows(session).Single().Remark);
            Assert.NotEqual("Success", Rows(session).Single().status);

            // A folder the mailbox refuses to create (a blank name): its file counts, and fails.
            WriteJob(new List<ISourceObject> { File_(Mail("Root/ ", "c.msg")) });
            // The job file written just above is read by this new session.
            session = Run();
            // The tuple compares both fields at once: one item counted, and the row marked Failed.
            Assert.Equal(("1", "Failed"), (Rows(session).Single().TotalItems, Rows(session).Single().status));
        }

        [Theory]
        [InlineData("none")]
        [InlineData("full")]
        [InlineData("without")]
        [InlineData("all")]
        public void FileListLandsPerSeparateFolderOption(string option)
        {
            // Two files in sibling folders A and B. Exactly one separate-folder check is switched
            // on, except for "none", where all three stay off.
            WriteJob(new List<ISourceObject> { File_(Mail("Root/A", "x.msg")), File_(Mail("Root/B", "Y.EML")) }, f =>
            {
                f.SetwithfolderSeparateCheckCheck(option == "full");
                f.SetwithoutfolderSeparateCheckCheck(option == "without");
                f.SetIsAllMailSeprateFolderCheck(option == "all");
            });
            string session = Run();
            // With no option, each file lands under its full source path (for a temp path of
            // /tmp/, tmp/<Id>/Root/A).
            string a = Dest("Root/A"), b = Dest("Root/B");
            // "full" puts the whole source path under the <Id> folder, for example
            // <Id>/tmp/<Id>/Root/A.
            if (option == "full") { a = Id + "/" + a; b = Id + "/" + b; }
            // "without" keeps only the last folder of the path under <Id>, giving <Id>/A and
            // <Id>/B.
            if (option == "without") { a = Id + "/A"; b = Id + "/B"; }
            // "all" puts both messages straight into <Id>, so a and b are the same path.
            if (option == "all") a = b = Id;
            // When both messages share a folder, the ordinal sort in Landed puts "Y.EML" before
            // "x.msg".
            Assert.Equal(a == b ? new[] { "Y.EML", "x.msg" } : new[] { "x.msg" }, Landed(a));
            Assert.Contains("Y.EML", Landed(b));
            Assert.All(Rows(session), r => Assert.Equal("Success", r.status));
            Assert.Equal("Completed", SessionStatus(session));
        }
    }
}
