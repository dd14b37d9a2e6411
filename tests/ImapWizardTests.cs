/*
 * The IMAP wizard (002 DrabeRa) driven through its own controls, as the main window opens it (parent
 * module Webmail or Imap), against dovecot (stubs/imap: user1/pass1 the source, user2/pass2 the IMAP
 * destination) and the Office 365 stand-in. A timer answers the modal windows in turn, as a user
 * would: the IMAP connection dialog and the message boxes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CCommonClass;
using DrabeRa;
using ReadWriteXml;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Each test gets fresh project and job GUIDs and a connector name made for the run, so the
    /// saved credential, job files and task it checks belong to that run alone.
    /// </summary>
    public class ImapWizardTests : IDisposable
    {
        /// <summary>
        /// The tests read and clean the Setting and Tasks folders under this executable folder.
        /// </summary>
        static readonly string Bin = Path.GetDirectoryName(Application.ExecutablePath);
        /// <summary>
        /// Connector is "wiz" plus the first 8 hex digits of a GUID, e.g. "wiz3fa85f64" for
        /// 3fa85f64-…. The IMAP-to-IMAP destination login appends "d", so the lookup by Connector
        /// alone matches only the source login.
        /// </summary>
        readonly string P = Guid.NewGuid().ToString(), J = Guid.NewGuid().ToString(), Connector = "wiz" + Guid.NewGuid().ToString("N").Substring(0, 8);
        /// <summary>The saved-connection files as they were, put back afterwards.</summary>
        readonly Dictionary<string, byte[]> m_Settings = new[] { "ImapToO365", "ImapToImap" }.SelectMany(d => new[] { "ISSettings.xml", "IDSettings.xml" }
            .Select(f => Path.Combine(Bin, "Setting", d, f))).ToDictionary(f => f, f => File.Exists(f) ? File.ReadAllBytes(f) : null);

        /// <summary>
        /// Puts back the four snapshotted settings files (two folders times two file names), then
        /// removes the project folder and task file this run created.
        /// </summary>
        public void Dispose()
        {
            // A null snapshot means the file did not exist before the test, so a file the test
            // created is deleted rather than left in place.
            foreach (var setting in m_Settings)
                if (setting.Value != null) File.WriteAllBytes(setting.Key, setting.Value); else if (File.Exists(setting.Key)) File.Delete(setting.Key);
            // The folder may be absent if the test failed early, and any delete error is swallowed
            // so the task-file cleanup below still runs.
            try { Directory.Delete(Path.Combine(Bin, "Setting", "ProjectData", "Project_" + P), true); } catch (Exception) { }
            if (File.Exists(Path.Combine(Bin, "Tasks", J + ".task"))) File.Delete(Path.Combine(Bin, "Tasks", J + ".task"));
        }

        /// <summary>
        /// Runs queued steps, each on the first top window it fits, one a tick, after that window's
        /// own work; the texts of the message boxes answered are kept.
        /// </summary>
        class Robot : IDisposable
        {
            /// <summary>
            /// Steps are taken strictly in queue order, and only the head is tried against the top
            /// window. A step whose window never appears holds back every later step, and Dispose
            /// then fails on the leftovers.
            /// </summary>
            readonly Queue<Tuple<Func<Form, bool>, Action<Form>>> m_Steps = new Queue<Tuple<Func<Form, bool>, Action<Form>>>();
            /// <summary>
            /// This is a Windows Forms timer, so Tick runs on the UI thread, including inside the
            /// modal loops of dialogs and message boxes that a pressed button opens.
            /// </summary>
            readonly Timer m_Timer = new Timer { Interval = 250 };
            /// <summary>
            /// Entries are added in the order boxes are answered, so Messages[0] is the first
            /// message box's text.
            /// </summary>
            public readonly List<string> Messages = new List<string>();

            /// <summary>
            /// The timer starts at construction, so steps chained right after with Then and Answer
            /// are picked up on later ticks.
            /// </summary>
            public Robot() { m_Timer.Tick += (s, e) => Tick(); m_Timer.Start(); }

            public Robot Then<T>(Action<T> act) where T : Form { m_Steps.Enqueue(Tuple.Create<Func<Form, bool>, Action<Form>>(f => f is T, f => act((T)f))); return this; }

            /// <summary>
            /// The step fits only a window whose runtime type name is MessageBoxForm. It reads the
            /// private msgbox_text field by reflection before clicking the button whose Name or
            /// Text equals strButton, e.g. "OK".
            /// </summary>
            public Robot Answer(string strButton)
            {
                m_Steps.Enqueue(Tuple.Create<Func<Form, bool>, Action<Form>>(f => f.GetType().Name == "MessageBoxForm",
                    f => { Messages.Add((string)f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f)); Press(f, strButton); }));
                return this;
            }

            void Tick()
            {
                // The last visible entry of Application.OpenForms is taken as the top window, the
                // one a just-opened modal dialog would be.
                Form top = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible);
                // If the head step does not fit the current top window, the tick does nothing and
                // the step waits for a later tick.
                if (top != null && m_Steps.Count > 0 && m_Steps.Peek().Item1(top))
                {
                    // The step is dequeued before it is posted, so a tick firing while the
                    // invocation is still pending cannot run it a second time.
                    Action<Form> act = m_Steps.Dequeue().Item2;
                    // BeginInvoke posts the action behind the window's pending messages, so the
                    // window has finished showing before its fields are filled. A press inside it
                    // that opens another modal window nests a loop in which the timer keeps
                    // ticking.
                    top.BeginInvoke((Action)(() => act(top)));
                }
            }

            /// <summary>
            /// The timer is stopped first, then any step still queued fails the test, e.g. an
            /// expected message box that never appeared.
            /// </summary>
            public void Dispose() { m_Timer.Dispose(); Assert.Empty(m_Steps); }
        }

        /// <summary>
        /// Depth-first: direct children are matched by Name or Text before recursing into each
        /// child in turn, so a button can be given as "btnAdd" or as its caption "Yes". Null means
        /// nothing matched.
        /// </summary>
        static Control Find(Control parent, string strNameOrText) =>
            parent.Controls.Cast<Control>().FirstOrDefault(c => c.Name == strNameOrText || c.Text == strNameOrText) ??
            parent.Controls.Cast<Control>().Select(c => Find(c, strNameOrText)).FirstOrDefault(c => c != null);

        /// <summary>
        /// Throws if nothing matches or the match is not a Button, which fails the step or test at
        /// that point.
        /// </summary>
        static void Press(Control parent, string strButton) => ((Button)Find(parent, strButton)).PerformClick();

        /// <summary>
        /// Builds a step that fills the connection dialog for the local IMAP server on port 143 and
        /// presses btnAdd. The Answer queued after it replies to whatever box that press raises.
        /// </summary>
        static Action<ImapConnectionFrm> Login(string strConnector, string strUser, string strPassword) => frm =>
        {
            Find(frm, "tbConnectorName").Text = strConnector;
            Find(frm, "tbServerName").Text = "127.0.0.1";
            Find(frm, "tbUserEmail").Text = strUser;
            Find(frm, "tbPassword").Text = strPassword;
            Find(frm, "tbPortNumber").Text = "143";
            Press(frm, "btnAdd");
        };

        /// <summary>
        /// The Webmail parent opens the wizard toward Office 365 and the Imap parent toward IMAP;
        /// strCloudService is the service name the saved job must carry.
        /// </summary>
        [Theory]
        [InlineData(CModules.Webmail, CTempModules.ImapToOffice365, "IMAP_TO_OFFICE365")]
        [InlineData(CModules.Imap, CTempModules.ImapToIMAP, "IMAP_TO_IMAP")]
        public void WizardSavesTheJobAndRegistersItsTask(CModules parentModule, CTempModules tempModule, string strCloudService)
        {
            bool bImapToImap = strCloudService == "IMAP_TO_IMAP";
            // The queue mirrors the dialogs in the order the wizard raises them. First a login
            // that is refused, answered OK. Then the retried login with the right password,
            // answered Yes, which the later check finds saved. In the IMAP-to-IMAP case a
            // destination login follows, answered No.
            Robot robot = new Robot().Then(Login(Connector, "user1", "wrong")).Answer("OK").Then(Login(Connector, "user1", "pass1")).Answer("Yes");
            if (bImapToImap)
                robot.Then(Login(Connector + "d", "user2", "pass2")).Answer("No");
            using (robot)
            using (CImapParentWizard wizard = new CImapParentWizard(CPathHandle.GetLicensePath(), false, parentModule, tempModule, new CProjectJobId(P, J, "WizardJob"), Path.GetTempPath()))
            {
                // Show, not ShowDialog, keeps the test thread in charge of pressing the wizard's
                // buttons. The modal windows those presses open are answered by the robot's timer.
                wizard.Show();
                Control source = wizard.m_formPages[0];
                // PerformClick returns only once the modal connection dialogs it opened have
                // closed, so both login attempts and their boxes are done here.
                Press(source, "btnSourceConnect");
                // The wrong password was refused with the server's own answer.
                Assert.Contains("Authentication failed", robot.Messages[0]);
                if (bImapToImap)
                    Press(source, "btnDestinationConnect");
                else
                {
                    // The Office 365 path needs tenant, client and secret filled before connecting
                    // the destination, and a mailbox added before Next.
                    Find(source, "tbTenantId").Text = "5f0c9a7e-2d41-4b8e-9c3a-71e6d2b4f850";
                    Find(source, "tbClientId").Text = "b7e3f1a2-6c94-4d0b-8e25-3a9f7c1d6e42";
                    Find(source, "tbClientSecret").Text = "StandIn~Secret.7Qx2Lp9Vw4Rt6Yz8";
                    Press(source, "btnDestinationConnect");
                    Find(source, "cbMailbox").Text = "chloe.dunn@standin.example";
                    Press(source, "btnAddMailbox");
                }
                Press(wizard, "btnNext");
                // Both paths must end on page index 2. The IMAP path gets there with one Next and
                // the Office 365 path with two.
                if (!bImapToImap)
                    Press(wizard, "btnNext");
                Assert.Equal(2, wizard.m_nPageIndex);
                Control review = wizard.m_formPages[2];
                // The review page's tree must list, under its first root node, a folder whose name
                // starts with INBOX, read from the source server.
                Assert.Contains(((TreeView)Find(review, "tvFolders")).Nodes[0].Nodes.Cast<TreeNode>(), n => n.Text.StartsWith("INBOX"));
                ((CheckBox)Find(review, "chkDeletedFolder")).Checked = true;
                // Checking chkDeletedFolder is what the later check for <BDfx>true</BDfx> in the
                // job info file depends on.
                Press(wizard, "btnNext");
                ((RadioButton)Find(wizard.m_formPages[3], "Run the job once at:")).Checked = true;
                Press(wizard, "btnNext");
                // The last Next finishes the wizard; DialogResult OK is checked without a modal
                // loop, since the wizard was opened with Show.
                Assert.Equal(DialogResult.OK, wizard.DialogResult);
            }

            // The good login is kept encrypted and offered again.
            CCredHelper saved = new ImapConnectionFrm(bImapToImap ? CModules.IMAP_TO_IMAP : CModules.IMAP_TO_OFFICE365, false).LoadSavedCred().Single(c => c.ConnectorName == Connector);
            Assert.Equal("pass1", saved.Password);
            // The first key containing the folder name is its ISSettings.xml, since each folder's
            // keys were built in the order ISSettings.xml then IDSettings.xml.
            Assert.DoesNotContain(Connector, File.ReadAllText(m_Settings.Keys.First(k => k.Contains(bImapToImap ? "ImapToImap" : "ImapToO365"))));

            Assert.Equal(strCloudService, new CReadWriteProjectJobs().ReadProjectJob(P).Single(x => x.JobGuid == J).CloudService);
            Assert.Contains("<BDfx>true</BDfx>", File.ReadAllText(CPathHandle.GetJobInfoPath(P, J)));
            string strTask = File.ReadAllText(Path.Combine(Bin, "Tasks", J + ".task"));
            // The task's arguments are the project GUID, the job GUID and 0, joined by commas,
            // e.g. "Arguments=P,J,0", and it runs TrackerEXE.exe.
            Assert.Contains("Arguments=" + P + "," + J + ",0", strTask);
            Assert.Contains("TrackerEXE.exe", strTask);
            // The scheduler finds the task under the job GUID as its name.
            Assert.True(new Microsoft.Win32.TaskScheduler.TaskService().FindTask(J).NextRunTime > DateTime.Now);
        }

        [Fact]
        public void CancelledWizardDoesNotReportOk()
        {
            // Both steps wait until the wizard itself is the top window. The first Cancel is
            // answered No so the wizard stays open; the second is answered Yes and closes it.
            using (Robot robot = new Robot().Then<CImapParentWizard>(w => Press(w, "btnCancel")).Answer("No")
                .Then<CImapParentWizard>(w => Press(w, "btnCancel")).Answer("Yes"))
            using (CImapParentWizard wizard = new CImapParentWizard(CPathHandle.GetLicensePath(), false, CModules.Imap, CTempModules.ImapToIMAP, new CProjectJobId(P, J, "WizardJob"), Path.GetTempPath()))
            {
                // ShowDialog runs its own modal loop, in which the timer drives both Cancel
                // presses.
                Assert.Equal(DialogResult.Cancel, wizard.ShowDialog());
                // Each Cancel asked once.
                Assert.Equal(2, robot.Messages.Count);
            }
            // A cancelled wizard leaves no job info file for this project and job.
            Assert.False(File.Exists(CPathHandle.GetJobInfoPath(P, J)));
        }
    }
}
