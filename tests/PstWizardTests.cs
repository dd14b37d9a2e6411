/*
 * The PST/OST to Office 365 wizard (015 OFfice365ParentWizard) driven page by page through its own controls and
 * handlers, under xvfb, against the Office 365 stand-in (start stubs/o365/start.sh first). A timer answers the
 * modal windows: message boxes get Yes (their texts are returned), file dialogs get the file named by the step.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CCommonClass;
using ProjectAttributes;
using PstToOffice365;
using PstToOffice365Implementation;
using ReadWriteXml;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Drives the wizard through its own handlers using reflection: F reads private fields, Click
    /// invokes private event handlers, and Press clicks a named button. Answering runs an action
    /// while a WinForms timer dismisses any message box (keeping its text) and fills any file
    /// dialog with a given path. Run shows the wizard modally and runs the steps from its Shown
    /// event, so they execute inside the modal loop; an exception thrown there is kept and rethrown
    /// once ShowDialog returns. After the wizard finishes, the test reads back the job file, the
    /// project's job entry and the task file, then polls the mailbox data folder until the uploaded
    /// mail appears.
    /// </summary>
    public class PstWizardTests
    {
        /// <summary>
        /// The mailbox that files are mapped to and whose data folder is checked for uploads.
        /// </summary>
        const string Mailbox = "anna.berg@standin.example";
        static string DataDir => Environment.GetEnvironmentVariable("O365_DATA")
            ?? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "stubs", "o365", "data");
        /// <summary>
        /// Appended to every message subject so that only this run's mail is matched in the mailbox
        /// folder.
        /// </summary>
        readonly string tag = Guid.NewGuid().ToString("N").Substring(0, 8);

        /// <summary>
        /// Reads an instance field whether public or not; passing t lets a caller reach a private
        /// field declared on a base type such as FileDialog, which GetField on the derived type
        /// does not return.
        /// </summary>
        static object F(object o, string name, Type t = null) => (t ?? o.GetType()).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);
        /// <summary>
        /// Invokes a non-public instance handler with a null sender and EventArgs.Empty, as a click
        /// would.
        /// </summary>
        static void Click(object o, string handler, Type t = null) =>
            (t ?? o.GetType()).GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(o, new object[] { null, EventArgs.Empty });
        /// <summary>
        /// The button is searched for through all nested controls, and Single fails if the name
        /// matches none or several.
        /// </summary>
        static void Press(Control page, string button) => ((Button)page.Controls.Find(button, true).Single()).PerformClick();

        static List<string> Answering(Action action, string file = null)
        {
            var shown = new List<string>();
            // A WinForms timer ticks on the UI thread, and modal dialogs keep pumping messages, so
            // ticks still run while the action is blocked inside a dialog.
            var timer = new Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                // OpenForms is copied with ToList because closing a form while iterating would
                // change the collection.
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                    if (f.GetType().Name == "MessageBoxForm") { shown.Add((string)F(f, "msgbox_text")); f.DialogResult = DialogResult.Yes; }
                    else if (f.GetType().Name == "DialogForm" && F(f, "owner") is FileDialog dialog)
                    {
                        ((ComboBox)F(dialog, "fileNameComboBox", typeof(FileDialog))).Text = file;
                        Click(dialog, "OnClickOpenSaveButton", typeof(FileDialog));
                    }
            };
            timer.Start();
            // The timer is disposed even when the action throws, so it cannot answer dialogs
            // raised by later steps.
            try { action(); } finally { timer.Dispose(); }
            return shown;
        }

        /// <summary>Opens the wizard as CFormAddJob does (ShowDialog), runs the steps once it shows, returns its result.</summary>
        static DialogResult Run(OFfice365ParentWizard wizard, Action steps)
        {
            Exception failure = null;
            wizard.Shown += (s, e) =>
            {
                try { steps(); } catch (Exception ex) { failure = ex; }
                // If the steps did not end the wizard, it is closed here so ShowDialog returns
                // instead of waiting for input.
                if (wizard.DialogResult == DialogResult.None) { wizard.bisClosed = true; wizard.Close(); }
            };
            DialogResult result = wizard.ShowDialog();
            // ExceptionDispatchInfo rethrows the failure with its original stack trace.
            if (failure != null) System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(failure).Throw();
            return result;
        }

        /// <summary>
        /// The project record is written first, then a new job GUID is paired with it; the wizard
        /// is created for the Office 365 module with the temp directory as its last argument.
        /// </summary>
        static OFfice365ParentWizard NewWizard(out CProjectJobId id)
        {
            string project = Guid.NewGuid().ToString();
            new CReadWriteProjectInfo().WriteProjectInfo(new CProjectDetail { ProjectName = "Pst " + project.Substring(0, 8), ProjectGuid = project });
            id = new CProjectJobId(project, Guid.NewGuid().ToString(), "Pst job");
            return new OFfice365ParentWizard(CPathHandle.GetLicensePath(), false, CModules.Office365, id, Path.GetTempPath());
        }

        /// <summary>
        /// Each item is "entry path|subject|year"; a .vcf entry gets a fixed vCard and needs no
        /// other fields, because only mail entries index the split parts.
        /// </summary>
        string Archive(string dir, string name, params string[] items)
        {
            string path = Path.Combine(dir, name);
            using (var zip = new ZipArchive(File.Create(path), ZipArchiveMode.Create))
                foreach (string item in items)
                    using (var w = new StreamWriter(zip.CreateEntry(item.Split('|')[0]).Open()))
                        w.Write(item.EndsWith(".vcf") ? "BEGIN:VCARD\r\nVERSION:3.0\r\nFN:Carl\r\nEND:VCARD\r\n"
                            : $"From: Sam <sam@example.org>\r\nTo: {Mailbox}\r\nSubject: {item.Split('|')[1]} {tag}\r\nDate: {new DateTime(int.Parse(item.Split('|')[2]), 3, 1, 9, 0, 0):r}\r\nMessage-ID: <{Guid.NewGuid():N}@example.org>\r\n\r\nBody\r\n");
            return path;
        }

        [Fact]
        public void NewUserMapsArchivesTrialKeepsOneAndFilteredMailReachesMailbox()
        {
            // The trial's one archive is this machine's: the first archive keeps one path, so every run
            // maps the archive the trial already counts.
            string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "pstwizard-trial")).FullName;
            // Archive a holds a 2020 and a 2024 message in Inbox, a 2024 message in Inbox/Projects
            // and one contact; b holds a single 2024 message.
            string a = Archive(dir, "a.pst", "Inbox/old.eml|Old|2020", "Inbox/new.eml|New|2024", "Inbox/Projects/plan.eml|Plan|2024", "Contacts/c.vcf");
            string b = Archive(dir, "b.pst", "Inbox/x.eml|Other|2024");
            string goodCsv = Path.Combine(dir, "good.csv"), wrongCsv = Path.Combine(dir, "wrong.csv");
            // The good CSV has a "User Name,User Principal Name" header; the wrong one has only a
            // single mailbox column and is expected to be refused.
            File.WriteAllText(goodCsv, $"User Name,User Principal Name\r\nAnna Berg,{Mailbox}\r\n");
            File.WriteAllText(wrongCsv, $"User Mailbox(es)\r\n{Mailbox}\r\n");
            var wizard = NewWizard(out CProjectJobId id);
            Assert.Equal(DialogResult.OK, Run(wizard, () =>
            {
                var source = (CSourceUserControl)wizard.m_formPages[0];
                // Next with no files added shows a message and keeps the wizard on its page.
                Assert.Contains("Please add PST/OST file(s).", Answering(wizard.Next));
                // Each call answers the file dialog with a, then b, adding two rows.
                Answering(() => Click(source, "btnAddFiles_Click"), a);
                Answering(() => Click(source, "btnAddFiles_Click"), b);
                Assert.Contains("Please connect to Office 365 first.", Answering(wizard.Next));

                ((TextBox)F(source, "tbTenant")).Text = "5f0c9a7e-2d41-4b8e-9c3a-71e6d2b4f850";
                ((TextBox)F(source, "tbClientId")).Text = "b7e3f1a2-6c94-4d0b-8e25-3a9f7c1d6e42";
                ((TextBox)F(source, "tbClientSecret")).Text = "wrong secret";
                // A wrong secret must bring up a message that contains "Invalid client secret".
                Assert.Contains(Answering(() => Press(source, "btnConnect")), m => m.Contains("Invalid client secret"));
                ((TextBox)F(source, "tbClientSecret")).Text = "StandIn~Secret.7Qx2Lp9Vw4Rt6Yz8";
                Assert.Empty(Answering(() => Press(source, "btnConnect")));

                // The tenant's users, then a CSV with a wrong header (refused, list kept), then a proper one.
                var list = (CListMailboxUserControl)F(source, "m_listMailbox");
                var users = (DataGridView)F(list, "showmbUserGroupDg");
                // Listing the tenant gives three users; the refused CSV leaves those three rows,
                // and the good CSV replaces them with one row whose third cell holds the mailbox.
                Assert.Empty(Answering(() => Click(list, "btnlistMailbox_Click")));
                Assert.Equal(3, users.Rows.Count);
                Assert.Contains("CSV file is not in proper format.", Answering(() => Click(list, "btnImportCsv_Click"), wrongCsv));
                Assert.Equal(3, users.Rows.Count);
                Assert.Empty(Answering(() => Click(list, "btnImportCsv_Click"), goodCsv));
                Assert.Equal(new[] { Mailbox }, users.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[2].Value));

                var files = (DataGridView)F(source, "dgFiles");
                // Next is refused while the files are still unmapped.
                Assert.Contains("Please map every file to a mailbox.", Answering(wizard.Next));
                // Both rows are selected and mapped to the mailbox in one press.
                files.SelectAll();
                ((ComboBox)F(source, "cbMailbox")).Text = Mailbox;
                Assert.Empty(Answering(() => Press(source, "btnMap")));
                // Two archives exceed the license limit, so Next shows the message and the page
                // index stays 0.
                Assert.Contains("Your license limit exceeded", Answering(wizard.Next));
                Assert.Equal(0, wizard.m_nPageIndex);
                // Only row 1, archive b, is removed, leaving a as the single file; the job file is
                // later expected to contain a alone.
                files.ClearSelection();
                files.Rows[1].Selected = true;
                Press(source, "btnRemoveFiles");
                // Two Next presses pass page 1 without any message and reach page 2.
                Assert.Empty(Answering(wizard.Next));
                Assert.Empty(Answering(wizard.Next));
                Assert.Equal(2, wizard.m_nPageIndex);

                // Folders with their counts; Contacts unticked, mail from 2024 on only.
                var review = (CReviewSelectedFolderUserControl)wizard.m_formPages[2];
                // A single root node with children Inbox (2) and Contacts (1); Inbox's count
                // covers only its own two messages, with Projects (1) as its child.
                TreeNode root = ((TreeView)F(review, "tvFolders")).Nodes.Cast<TreeNode>().Single();
                Assert.Equal(new[] { "Inbox (2)", "Contacts (1)" }, root.Nodes.Cast<TreeNode>().Select(n => n.Text));
                Assert.Equal("Projects (1)", root.Nodes[0].Nodes.Cast<TreeNode>().Single().Text);
                // Unticking Contacts together with the 2024 start date should leave only the two
                // 2024 messages in Inbox and Projects.
                root.Nodes[1].Checked = false;
                ((CheckBox)F(review, "cbDateFilter")).Checked = true;
                ((DateTimePicker)F(review, "dtpEnd")).Value = new DateTime(2023, 1, 1);
                ((DateTimePicker)F(review, "dtpStart")).Value = new DateTime(2024, 1, 1);
                // An end date of 2023 before a start of 2024 is rejected.
                Assert.Contains("The start date must not be later than the end date.", Answering(wizard.Next));
                ((DateTimePicker)F(review, "dtpEnd")).Value = DateTime.Today;
                // With the end moved to today, Next reaches page 3, and the last Next finishes the
                // wizard with OK.
                Assert.Empty(Answering(wizard.Next));
                Assert.Equal(3, wizard.m_nPageIndex);
                Assert.Empty(Answering(wizard.Next));
            }));

            // The job file, the project's job entry and the task, which the wizard runs at once.
            CJobInfoDetail job = null;
            // ReadJobJson fills job through the ref argument.
            new CjobInfoWriter().ReadJobJson(ref job, CPathHandle.GetJobInfoJsonPath(id.m_strProjectId, id.m_strJobId));
            CMapping mapping = job.SelectedPstInfo.Single();
            Assert.Equal((a, Mailbox), (mapping.SourceDetail.SourcePath, mapping.DestinationDetail.MailId));
            // Only the ticked folders are saved, named with backslash separators.
            Assert.Equal(new[] { "Inbox", "Inbox\\Projects" }, mapping.SourceDetail.Folders.Select(f => f.FolderName));
            Assert.Equal(new DateTime(2024, 1, 1), job.Selectedfilter.DateFilter.StartDate);
            Assert.Contains(new CReadWriteProjectJobs().ReadProjectJob(id.m_strProjectId), j => j.JobGuid == id.m_strJobId && j.CloudService == "PSTOST_To_OFFICE365");
            // The task file carries the same "project,job,0" argument that the tracker takes.
            Assert.Contains($"{id.m_strProjectId},{id.m_strJobId},0", File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Tasks", id.m_strJobId + ".task")));

            string box = Path.Combine(DataDir, Mailbox);
            // Collects which of the four subjects, followed by the tag, appear in any file below
            // the mailbox, sorted by name.
            Func<string[]> landed = () => Directory.GetFiles(box, "*", SearchOption.AllDirectories).Select(File.ReadAllText)
                .SelectMany(t => new[] { "Old", "New", "Plan", "Other" }.Where(s => t.Contains(s + " " + tag))).OrderBy(s => s).ToArray();
            // Polls every 500 ms, up to 240 times (120 seconds), until two subjects have landed.
            for (int i = 0; i < 240 && landed().Length < 2; i++) System.Threading.Thread.Sleep(500);
            // Old is removed by the date filter and Other belonged to the removed archive b, so
            // only New and Plan may arrive.
            Assert.Equal(new[] { "New", "Plan" }, landed());
        }

        [Fact]
        public void CancelSavesNothingAndReportsCancel()
        {
            var wizard = NewWizard(out CProjectJobId id);
            // The cancel handler asks for confirmation, the timer answers Yes, and the wizard
            // returns Cancel.
            Assert.Equal(DialogResult.Cancel, Run(wizard, () =>
                Assert.Contains("Do you want to close?", Answering(() => Click(wizard, "btnCancel_Click")))));
            // A cancelled wizard leaves the project with no job entries.
            Assert.Empty(new CReadWriteProjectJobs().ReadProjectJob(id.m_strProjectId));
        }
    }
}
