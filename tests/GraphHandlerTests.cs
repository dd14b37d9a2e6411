/*
 * GraphHandler and Calendars_With_EWS against the Office 365 stand-in (start it first with stubs/o365/start.sh),
 * called as the migration engines call them; each item is then read back from the stand-in's data folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using Aspose.Email.Mapi;
using Aspose.Email.Storage.Pst;
using Calendars_With_EWS;
using GraphHandler;
using GraphTokenGenrator;
using MimeKit;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Tests
{
    public class GraphHandlerTests
    {
        const string TenantId = "5f0c9a7e-2d41-4b8e-9c3a-71e6d2b4f850", ClientId = "b7e3f1a2-6c94-4d0b-8e25-3a9f7c1d6e42",
            Secret = "StandIn~Secret.7Qx2Lp9Vw4Rt6Yz8", Mailbox = "anna.berg@standin.example";

        static string DataDir => Environment.GetEnvironmentVariable("O365_DATA")
            ?? Path.Combine(Path.GetDirectoryName(typeof(GraphHandlerTests).Assembly.Location), "..", "stubs", "o365", "data");

        /// <summary>
        /// Adds the first 8 hex digits of a new guid, e.g. "Friends 3f9a1c2e", so every run makes
        /// new folders and Single finds only this run's item.
        /// </summary>
        static string Unique(string name) => name + " " + Guid.NewGuid().ToString("N").Substring(0, 8);

        // A Graph token by client credentials from GraphTokenGenrator, as the engines get it.
        static string Connect()
        {
            string error = "";
            var credentials = new CCredtionalInfo { TenantId = TenantId, ClientId = ClientId, ClientSecret = Secret };
            // The call reports success through its result and leaves the token in AccessToken on
            // the credentials object; on failure the assertion shows the error text.
            Assert.True(new CCreateConnection().GenrateGraphToken(credentials, ref error), error);
            return credentials.AccessToken;
        }

        // The user's id, as the PST engine looks it up before migrating (CMigrationClass.cs:230).
        static string UserId(string token)
        {
            bool present = false; string error = "";
            var user = new CUser().GetUserDetail(Mailbox, token, ref present, ref error);
            Assert.True(present, error);
            return user.id;
        }

        // One item of each kind from a PST stand-in archive, as the PST engine extracts them.
        static MapiMessage PstItem(string folder, string name, string text)
        {
            // The archive is a zip with a .pst name holding one entry, folder/name, whose text is
            // the item; Single throws unless the root shows exactly one folder with exactly one
            // item, and ExtractMessage turns that item into a MapiMessage.
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".pst");
            using (var z = ZipFile.Open(path, ZipArchiveMode.Create))
            using (var s = z.CreateEntry(folder + "/" + name).Open()) { var b = Encoding.UTF8.GetBytes(text); s.Write(b, 0, b.Length); }
            using (var pst = PersonalStorage.FromFile(path))
            {
                var f = pst.RootFolder.GetSubFolders().Single();
                return pst.ExtractMessage(f.GetContents().Single());
            }
        }

        [Fact]
        public void ListsMailboxUsersOfTenant()
        {
            string error = "";
            var users = new CUser().GetMailBoxUSer(Connect(), ref error);
            // Compared after sorting, so listing order does not matter, but a missing or extra
            // user fails the test.
            Assert.Equal(new[] { "anna.berg@standin.example", "ben.carter@standin.example", "chloe.dunn@standin.example" },
                users.Select(u => u.UserPrincipalName).OrderBy(x => x));
        }

        [Fact]
        public void MailWithLargeAttachmentLandsInNestedFolder()
        {
            string token = Connect(), userId = UserId(token), project = Unique("Projects"), name = "", error = "";
            // Inbox, then the new project folder, then Alpha; the levels below Inbox don't exist
            // yet, and name comes back as the path joined with backslashes.
            string folderId = new CEmail().GetMailFolderId(new List<string> { "Inbox", project, "Alpha" }, token, userId, ref name, ref error);
            Assert.False(string.IsNullOrEmpty(folderId), error);
            Assert.Equal(@"Inbox\" + project + @"\Alpha", name);

            // 5 MiB plus 123 bytes, more than the 3 MB Graph takes as an attachment in a single
            // request; seed 7 makes the bytes the same on each run.
            var big = new byte[5 * 1024 * 1024 + 123];
            new Random(7).NextBytes(big);
            var m = new MimeMessage { Subject = "Quarterly figures", Date = DateTimeOffset.UtcNow };
            m.From.Add(new MailboxAddress("Ben", "ben.carter@standin.example"));
            m.To.Add(new MailboxAddress("Anna", Mailbox));
            var bb = new BodyBuilder { TextBody = "See attached." };
            bb.Attachments.Add("figures.bin", big);
            bb.Attachments.Add("note.txt", Encoding.ASCII.GetBytes("small"));
            m.Body = bb.ToMessageBody();
            var eml = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".eml");
            m.WriteTo(eml);
            // The message goes through an .eml file into a MapiMessage, the type the engines hand
            // to CreateMail.
            var message = MapiMessage.Load(eml, new Aspose.Email.EmlLoadOptions());

            Assert.True(new CEmail().CreateMail(userId, token, folderId, message, 5, ref error), error);
            // Beyond the true result, error must be empty apart from whitespace.
            Assert.Equal("", error.Trim());
            var item = JObject.Parse(File.ReadAllText(Directory.GetFiles(Path.Combine(DataDir, Mailbox, "Inbox", project, "Alpha"), "*.json").Single()));
            Assert.Equal("Quarterly figures", (string)item["subject"]);
            // Both attachments must arrive byte for byte, decoded from the base64 contentBytes of
            // the stored item.
            var atts = item["attachments"].ToDictionary(a => (string)a["name"], a => Convert.FromBase64String((string)a["contentBytes"]));
            Assert.Equal("small", Encoding.ASCII.GetString(atts["note.txt"]));
            Assert.Equal(big, atts["figures.bin"]);
        }

        [Fact]
        public void ContactLandsInNewContactFolder()
        {
            string token = Connect(), userId = UserId(token), friends = Unique("Friends"), name = "", error = "";
            string folderId = new CContact().GetContactFolderId(token, userId, new List<string> { "Contacts", friends }, ref name, ref error);
            Assert.False(string.IsNullOrEmpty(folderId), error);
            Assert.Equal(@"Contacts\" + friends, name);

            // The vCard's given name, surname, internet email and cell phone must land in the
            // matching Graph contact fields; the ORG line is not checked.
            var contact = (MapiContact)PstItem("Contacts", "c.vcf", "BEGIN:VCARD\r\nVERSION:3.0\r\nFN:Jane Doe\r\nN:Doe;Jane;;;\r\n" +
                "EMAIL;TYPE=INTERNET:jane@example.com\r\nTEL;TYPE=CELL:+1 555 0199\r\nORG:Acme;Sales\r\nEND:VCARD\r\n").ToMapiMessageItem();
            Assert.True(new CContact().CreateContact(userId, token, folderId, contact, 5, ref error), error);
            var item = JObject.Parse(File.ReadAllText(Directory.GetFiles(Path.Combine(DataDir, Mailbox, "Contacts", friends), "*.json").Single()));
            Assert.Equal("Jane", (string)item["givenName"]);
            Assert.Equal("Doe", (string)item["surname"]);
            Assert.Equal("jane@example.com", (string)item["emailAddresses"][0]["address"]);
            Assert.Equal("+1 555 0199", (string)item["mobilePhone"]);
        }

        [Fact]
        public void PstO365SavesCalendarItemAndTask()
        {
            // PstO365 takes the app credentials and mailbox itself instead of a ready token.
            var pst = new PstO365(ClientId, Secret, TenantId, Mailbox);
            string trips = Unique("Trips"), chores = Unique("Chores"), name = "", error = "";
            // The bool chooses the calendar tree here and the task tree below (false); the
            // returned URI is what the migrate calls take.
            string calUri = pst.GetDesFolderUriFromSourceHierarcy(new List<string> { "Calendar", trips }, true, ref name, ref error);
            Assert.False(string.IsNullOrEmpty(calUri), error);
            Assert.Equal(@"Calendar\" + trips, name);
            var appt = PstItem("Calendar", "e.ics", "BEGIN:VCALENDAR\r\nBEGIN:VEVENT\r\nSUMMARY:Ferry to the island\r\nDTSTART:20240502T090000Z\r\n" +
                "DTEND:20240502T100000Z\r\nEND:VEVENT\r\nEND:VCALENDAR\r\n");
            Assert.True(pst.MigratePstCalendarsUsingEWS(appt, calUri, ref error), error);
            Assert.Contains("SUMMARY:Ferry to the island", File.ReadAllText(Directory.GetFiles(Path.Combine(DataDir, Mailbox, "Calendar", trips), "*.ics").Single()));

            // Reset so the task lookup doesn't start from the calendar path still held in name.
            name = "";
            string taskUri = pst.GetDesFolderUriFromSourceHierarcy(new List<string> { "Tasks", chores }, false, ref name, ref error);
            Assert.False(string.IsNullOrEmpty(taskUri), error);
            var task = PstItem("Tasks", "t.ics", "BEGIN:VCALENDAR\r\nBEGIN:VTODO\r\nSUMMARY:File report\r\nDUE:20240105T170000Z\r\nEND:VTODO\r\nEND:VCALENDAR\r\n");
            Assert.True(pst.MigratePstTasksUsingEWS(task, taskUri, ref error), error);
            string ics = File.ReadAllText(Directory.GetFiles(Path.Combine(DataDir, Mailbox, "Tasks", chores), "*.ics").Single());
            Assert.Contains("SUMMARY:File report", ics);
            // The due time must keep its UTC value unchanged.
            Assert.Contains("DUE:20240105T170000Z", ics);
        }

        [Fact]
        public void CallsWithoutValidTokenAreRefused()
        {
            string error = "", name = "";
            bool present = true;
            new CUser().GetUserDetail(Mailbox, "forged", ref present, ref error);
            Assert.False(present);
            Assert.Contains("InvalidAuthenticationToken", error);
            error = "";
            // With a null token the folder lookup returns empty instead of throwing and reports
            // the same code.
            Assert.Equal("", new CEmail().GetMailFolderId(new List<string> { Unique("Refused") }, null, Mailbox, ref name, ref error));
            Assert.Contains("InvalidAuthenticationToken", error);
        }
    }
}
