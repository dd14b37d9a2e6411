/*
 * The MSG/EML to Office 365 wizard (011 CParentWizard) driven page by page through its own controls and handlers,
 * under xvfb, against the Office 365 stand-in (start stubs/o365/start.sh first). Message boxes are answered Yes and
 * the folder picker is given the source folder by a timer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CCommonClass;
using CLoud_Interfaces;
using MsgToOffice365;
using MsgToOffice365Implementation;
using ReadWriteXml;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Each test builds its own wizard with a new project and job. Modal windows are answered by
    /// Answering, and the test steps run inside the wizard's own modal loop through Run.
    /// </summary>
    public class MsgWizardTests
    {
        /// <summary>
        /// The credentials that connect. PickMailbox first tries a different secret and expects
        /// that attempt to be refused.
        /// </summary>
        const string TenantId = "5f0c9a7e-2d41-4b8e-9c3a-71e6d2b4f850", ClientId = "b7e3f1a2-6c94-4d0b-8e25-3a9f7c1d6e42",
            Secret = "StandIn~Secret.7Qx2Lp9Vw4Rt6Yz8";

        /// <summary>
        /// Same data folder rule as in the migration tests, but relative to the application base
        /// directory.
        /// </summary>
        static string DataDir => Environment.GetEnvironmentVariable("O365_DATA")
            ?? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "stubs", "o365", "data");

        /// <summary>
        /// Reads a public or non-public instance field by name. A wrong name makes GetField return
        /// null, so the call fails with a NullReferenceException.
        /// </summary>
        static object F(object o, string name) => o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);
        /// <summary>
        /// Invokes an instance method by name. Any exception the method throws arrives wrapped in a
        /// TargetInvocationException.
        /// </summary>
        static object Call(object o, string name, params object[] args) => o.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(o, args);
        /// <summary>
        /// Calls an event handler with a null sender and EventArgs.Empty, the (object, EventArgs)
        /// shape that the WinForms handlers take.
        /// </summary>
        static void Click(object o, string handler) => Call(o, handler, null, EventArgs.Empty);

        /// <summary>
        /// Runs the action answering the modal windows it opens: message boxes get Yes and their texts are returned,
        /// the folder picker gets the folder given, other dialogs are cancelled; the wait windows close themselves.
        /// </summary>
        static List<string> Answering(Action action, string folder = null)
        {
            var shown = new List<string>();
            // A WinForms Timer ticks on the UI thread's message loop, which keeps running inside
            // any modal loop that action opens, so the tick can answer dialogs while action is
            // blocked.
            var timer = new Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                // Forms are matched by type name. OpenForms is copied first because setting
                // DialogResult closes forms and changes the collection. When no folder is given,
                // the folder picker falls through to the last branch and is cancelled.
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                    if (f.GetType().Name == "MessageBoxForm") { shown.Add((string)F(f, "msgbox_text")); f.DialogResult = DialogResult.Yes; }
                    else if (folder != null && f.GetType().Name == "DialogForm" && F(f, "owner") is FolderBrowserDialog picker)
                    { picker.SelectedPath = folder; f.DialogResult = DialogResult.OK; }
                    else if (f.Modal && !(f is CLoadingFormBase) && !(f is CParentWizard)) f.DialogResult = DialogResult.Cancel;
            };
            timer.Start();
            // The timer is disposed even when action throws, so it cannot answer dialogs in a
            // later step.
            try { action(); } finally { timer.Dispose(); }
            // The texts come back in the order the message boxes appeared.
            return shown;
        }

        static CParentWizard NewWizard(out CProjectJobId id)
        {
            string project = Guid.NewGuid().ToString();
            // The wizard is given a project that exists in the project info file, with a fresh
            // GUID each time.
            new CReadWriteProjectInfo().WriteProjectInfo(new CProjectDetail { ProjectName = "Msg " + project.Substring(0, 8), ProjectGuid = project });
            id = new CProjectJobId(project, Guid.NewGuid().ToString(), "Msg job");
            // The job id is new for each wizard; the tests later look up the saved job through
            // this same id.
            return new CParentWizard(CPathHandle.GetLicensePath(), false, CModules.Msg, CTempModules.MsgToOffice365, id, Path.GetTempPath());
        }

        /// <summary>
        /// Opens the wizard as CFormAddJob does (ShowDialog), runs the steps once it shows and returns its result.
        /// </summary>
        static DialogResult Run(CParentWizard wizard, Action steps)
        {
            Exception failure = null;
            // The steps run once the dialog is showing, inside ShowDialog's modal loop, so every
            // control and handler they touch is live.
            wizard.Shown += (s, e) =>
            {
                // An exception thrown here would be raised inside the event, so it is kept and
                // rethrown after ShowDialog returns.
                try { steps(); }
                catch (Exception ex) { failure = ex; }
                // If the steps did not end the wizard, it is closed here so ShowDialog returns
                // instead of waiting forever.
                if (wizard.DialogResult == DialogResult.None) { wizard.bisClosed = true; wizard.Close(); }
            };
            DialogResult result = wizard.ShowDialog();
            // ExceptionDispatchInfo rethrows the failure with its original stack trace.
            if (failure != null) System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(failure).Throw();
            return result;
        }

        static string Mail(string folder, string name, string subject)
        {
            Directory.CreateDirectory(folder);
            string path = Path.Combine(folder, name);
            // Unlike the migration tests' helper, this check is case-sensitive. Every name passed
            // in is lowercase, so each ".msg" goes through MsgKit and each ".eml" is written as
            // text with a fixed Date header.
            if (name.EndsWith(".msg"))
                using (var e = new MsgKit.Email(new MsgKit.Sender("ann@example.com", "Ann"), subject))
                {
                    e.Recipients.AddTo("bob@example.com", "Bob");
                    e.BodyText = "Body of " + subject;
                    e.Save(path);
                }
            else
                File.WriteAllText(path, $"From: Ann <ann@example.com>\r\nTo: Bob <bob@example.com>\r\nSubject: {subject}\r\nMessage-ID: <{Guid.NewGuid()}@example.com>\r\nDate: Mon, 2 Jun 2025 10:00:00 +0000\r\n\r\nBody of {subject}\r\n");
            return path;
        }

        /// <summary>
        /// Connects the destination page (a wrong secret first, which is refused), lists the mailboxes and picks one.
        /// </summary>
        static void PickMailbox(CParentWizard wizard, string mailbox)
        {
            // Page 1 of the wizard is the destination page.
            var destination = (CDestinationUserControl)wizard.m_formPages[1];
            ((TextBox)F(destination, "tbTenant")).Text = TenantId;
            ((TextBox)F(destination, "tbClientId")).Text = ClientId;
            ((TextBox)F(destination, "tbClientSecret")).Text = "wrong secret";
            // Connecting with the wrong secret shows a failure message, and Next is then refused,
            // so the wizard stays on page 1.
            Assert.Contains(Answering(() => Click(destination, "btnCreateConnection_Click")), m => m.StartsWith("Failed to create connection."));
            Assert.Contains(Answering(wizard.Next), m => m.StartsWith("Please create connection first."));
            Assert.Equal(1, wizard.m_nPageIndex);

            ((TextBox)F(destination, "tbClientSecret")).Text = Secret;
            Assert.Contains("Connection created successfully.", Answering(() => Click(destination, "btnCreateConnection_Click")));
            Assert.Empty(Answering(() => Click(destination, "btnlistMailbox_Click")));
            var grid = (DataGridView)F(destination, "showmbUserGroupDg");
            // Column 1 holds the mailbox address; Single throws unless exactly one row matches.
            grid.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells[1].Value == mailbox).Selected = true;
            // Next with a row selected raises no message and moves to page 2.
            Assert.Empty(Answering(wizard.Next));
            Assert.Equal(2, wizard.m_nPageIndex);
        }

        [Fact]
        public void FolderJobMovesMailIntoMailboxKeepingFolders()
        {
            // A unique folder named Mail under a random temp folder. The final assertions check
            // the folder paths ending in /Mail.
            string root = Path.Combine(Path.GetTempPath(), "msgwizard-" + Guid.NewGuid().ToString("N").Substring(0, 8), "Mail");
            Mail(root, "top.eml", "Top");
            Mail(Path.Combine(root, "Inbox"), "a.msg", "In A");
            Mail(Path.Combine(root, "Inbox", "Sub"), "b.eml", "In B");
            Mail(Path.Combine(root, "Projects"), "c.eml", "In C");
            var wizard = NewWizard(out CProjectJobId id);
            // The separate folder name is "Msg " plus the first 8 characters of the job id, so it
            // differs for every run.
            string separate = "Msg " + id.m_strJobId.Substring(0, 8);
            Assert.Equal(DialogResult.OK, Run(wizard, () =>
            {
                // Source: the picked folder tree, its root ticked.
                var source = (CUserControlSourceSelection)wizard.m_formPages[0];
                // The picker is given root, so the tree shows root as its only top node.
                Assert.Empty(Answering(() => Click(source, "btnBrowseFolder_Click"), root));
                TreeNode rootNode = ((TreeView)F(source, "SourceFolderTreeview")).Nodes.Cast<TreeNode>().Single();
                // Only the text before the first space is compared. Inbox/Sub is not a direct
                // child, so it is not listed here.
                Assert.Equal(new[] { "Inbox", "Projects" }, rootNode.Nodes.Cast<TreeNode>().Select(n => n.Text.Split(' ')[0]).OrderBy(n => n));
                rootNode.Checked = true;
                // The handler is given a Timer whose Tag holds the node just ticked, as that
                // handler expects.
                Call(source, "TimerEventProcessor", new Timer { Tag = rootNode }, EventArgs.Empty);
                // Browsing again and cancelling keeps the tree and its ticks.
                Assert.Empty(Answering(() => Click(source, "btnBrowseFolder_Click")));
                // Assert.Same checks that the same node object is still in the tree and not a
                // rebuilt one.
                Assert.Same(rootNode, ((TreeView)F(source, "SourceFolderTreeview")).Nodes.Cast<TreeNode>().Single());
                Assert.Empty(Answering(wizard.Next));
                Assert.Equal(1, wizard.m_nPageIndex);

                PickMailbox(wizard, "ben.carter@standin.example");

                var filter = (CFilterUserControl)wizard.m_formPages[2];
                ((CheckBox)F(filter, "m_chkSeparate")).Checked = true;
                ((TextBox)F(filter, "m_tbFolderName")).Text = separate;
                // Next from the filter page reaches page 3; Next on page 3 finishes the wizard,
                // which gives the OK result checked at 357.
                Assert.Empty(Answering(wizard.Next));
                Assert.Equal(3, wizard.m_nPageIndex);
                Assert.Empty(Answering(wizard.Next));
            }));

            // The job file, the project's job entry and the task that runs it now.
            var factory = new CMsgToOffice365JobFactory(id);
            string err = "";
            Assert.Equal("Folder", factory.GetSourceType(ref err));
            // Three source objects are saved for the ticked tree.
            Assert.Equal(3, factory.GetSourceObjectList(ref err).Count);
            Assert.Equal("ben.carter@standin.example", factory.GetDestinationObject(ref err).GetUserEmailId());
            ISourceFilter saved = factory.GetSourceFilter(ref err);
            Assert.True(saved.GetFullHirerachySeparateCheck());
            Assert.Equal(separate, saved.GetFullHirerachySepratefolder());
            Assert.Contains(new CReadWriteProjectJobs().ReadProjectJob(id.m_strProjectId), j => j.JobGuid == id.m_strJobId && j.CloudService == "MSGEML_To_OFFICE365");
            // The task file that runs the job holds a line starting with the project id and the
            // job id.
            Assert.Contains($"{id.m_strProjectId},{id.m_strJobId},0", File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Tasks", id.m_strJobId + ".task")));

            // The run puts the four items into the mailbox under the separate folder, each in its own folder.
            string box = Path.Combine(DataDir, "ben.carter@standin.example", separate);
            // The run happens outside the test, so the test polls up to 120 times, 500 ms apart
            // (60 s in all), until four message files exist under the separate folder.
            for (int i = 0; i < 120 && (!Directory.Exists(box) || Directory.GetFiles(box, "*.json", SearchOption.AllDirectories).Length < 4); i++)
                System.Threading.Thread.Sleep(500);
            // Backslashes are turned into '/' so the EndsWith checks below hold on any platform.
            var folders = Directory.GetFiles(box, "*.json", SearchOption.AllDirectories).Select(f => Path.GetDirectoryName(f).Replace('\\', '/')).ToList();
            Assert.Equal(4, folders.Count);
            Assert.Single(folders, f => f.EndsWith("/Mail"));
            Assert.Single(folders, f => f.EndsWith("/Mail/Inbox"));
            Assert.Single(folders, f => f.EndsWith("/Mail/Inbox/Sub"));
            // Each of the four messages sits in its own folder, named by its source path from Mail
            // down.
            Assert.Single(folders, f => f.EndsWith("/Mail/Projects"));
        }

        [Fact]
        public void FileJobIsSavedForTheChosenFiles()
        {
            string dir = Path.Combine(Path.GetTempPath(), "msgwizard-" + Guid.NewGuid().ToString("N").Substring(0, 8));
            var wizard = NewWizard(out CProjectJobId id);
            Assert.Equal(DialogResult.OK, Run(wizard, () =>
            {
                var source = (CUserControlSourceSelection)wizard.m_formPages[0];
                ((RadioButton)F(source, "filesrb")).Checked = true;
                Assert.Contains(Answering(wizard.Next), m => m.StartsWith("Please select atleast one MSG/EML file"));
                // Files are added straight to the page's selection list, the list the wizard saves
                // as sources.
                Action<IEnumerable<string>> choose = paths =>
                {
                    foreach (string path in paths)
                    {
                        var file = new CSource_FileObject();
                        file.SetName(Path.GetFileName(path));
                        file.SetPath(path);
                        source.m_SelectedObjectPathList.Add(file);
                    }
                };
                // The trial takes at most 50 items a job.
                choose(Enumerable.Range(0, 51).Select(i => Mail(dir, $"bulk{i}.eml", "Bulk " + i)));
                Assert.Contains(Answering(wizard.Next), m => m.StartsWith("The trial version migrates at most"));
                // Clearing the list removes all 51 entries before the two real files are added.
                Click(source, "btnDelAllSrc_Click");
                choose(new[] { Mail(dir, "one.msg", "One"), Mail(dir, "two.eml", "Two") });
                Assert.Empty(Answering(wizard.Next));
                PickMailbox(wizard, "chloe.dunn@standin.example");
                // The first Next leaves the filter page with its defaults, and the second finishes
                // the wizard.
                Assert.Empty(Answering(wizard.Next));
                Assert.Empty(Answering(wizard.Next));
            }));

            var factory = new CMsgToOffice365JobFactory(id);
            string err = "";
            Assert.Equal("File", factory.GetSourceType(ref err));
            // The saved sources keep the order in which the files were added.
            Assert.Equal(new[] { "one.msg", "two.eml" }, factory.GetSourceObjectList(ref err).Select(s => Path.GetFileName(s.GetPath())));
            Assert.Equal("chloe.dunn@standin.example", factory.GetDestinationObject(ref err).GetUserEmailId());
            Assert.True(File.Exists(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Tasks", id.m_strJobId + ".task")));
        }

        [Fact]
        public void CancelSavesNothingAndReportsCancel()
        {
            var wizard = NewWizard(out CProjectJobId id);
            Assert.Equal(DialogResult.Cancel, Run(wizard, () =>
                Assert.Contains("Do you want to close?", Answering(() => Click(wizard, "btnCancel_Click")))));
            // The project has no job entry afterwards, so cancelling saved no job.
            Assert.Empty(new CReadWriteProjectJobs().ReadProjectJob(id.m_strProjectId));
        }
    }
}
