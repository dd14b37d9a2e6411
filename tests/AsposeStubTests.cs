using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using Aspose.Email;
using Aspose.Email.Calendar;
using Aspose.Email.Mapi;
using Aspose.Email.Storage.Pst;
using MimeKit;
using Xunit;

namespace Tests
{
    public class AsposeStubTests
    {
        static readonly DateTimeOffset Sent = new DateTimeOffset(2023, 5, 4, 10, 30, 0, TimeSpan.FromHours(2));

        static byte[] Eml(string subject)
        {
            var m = new MimeMessage { Subject = subject, Date = Sent, MessageId = "id1@example.com" };
            m.From.Add(new MailboxAddress("Ann", "ann@example.com"));
            m.To.Add(new MailboxAddress("Bob", "bob@example.com"));
            m.Cc.Add(new MailboxAddress("Cid", "cid@example.com"));
            var bb = new BodyBuilder { TextBody = "Hello body" };
            bb.Attachments.Add("a.txt", Encoding.ASCII.GetBytes("data"), new ContentType("text", "plain"));
            m.Body = bb.ToMessageBody();
            using (var ms = new MemoryStream()) { m.WriteTo(ms); return ms.ToArray(); }
        }

        static string Temp(string ext, byte[] data) { var p = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ext); File.WriteAllBytes(p, data); return p; }

        [Fact]
        public void EmlLoadsSubjectBodyRecipientsAttachmentAndDates()
        {
            var m = MapiMessage.Load(Temp(".eml", Eml("Eml subject")), new EmlLoadOptions { PreserveTnefAttachments = true });
            Assert.Equal("Eml subject", m.Subject);
            Assert.Equal("Hello body", m.Body.Trim());
            Assert.Equal("<id1@example.com>", m.InternetMessageId);
            Assert.Equal("ann@example.com", m.SenderSmtpAddress);
            Assert.Equal(new[] { "bob@example.com:MAPI_TO", "cid@example.com:MAPI_CC" }, m.Recipients.Select(r => r.EmailAddress + ":" + r.RecipientType));
            Assert.Equal("a.txt", m.Attachments.Single().DisplayName);
            Assert.Equal("data", Encoding.ASCII.GetString(m.Attachments[0].BinaryData));
            Assert.Equal(Sent.UtcDateTime, m.ClientSubmitTime);
            Assert.Equal(Sent.UtcDateTime, (DateTime)m.Properties[0x30070040].GetValue());
            Assert.Contains("MSGFLAG_READ", m.Flags.ToString());
            Assert.False(m.ToMailMessage(new MailConversionOptions()).IsDraft);
        }

        [Fact]
        public void MsgLoadsSubjectBodyRecipientsAttachmentAndDates()
        {
            string path;
            using (var e = new MsgKit.Email(new MsgKit.Sender("ann@example.com", "Ann"), "Msg subject"))
            {
                e.Recipients.AddTo("bob@example.com", "Bob");
                e.Recipients.AddCc("cid@example.com", "Cid");
                e.BodyText = "Msg body";
                e.SentOn = Sent.UtcDateTime;
                e.Attachments.Add(new MemoryStream(Encoding.ASCII.GetBytes("data")), "a.txt");
                using (var ms = new MemoryStream()) { e.Save(ms); path = Temp(".msg", ms.ToArray()); }
            }
            var m = MapiMessage.Load(path, new MsgLoadOptions());
            Assert.Equal("Msg subject", m.Subject);
            Assert.Equal("Msg body", m.Body.Trim());
            Assert.Equal("IPM.Note", m.MessageClass);
            Assert.Equal(new[] { "bob@example.com:MAPI_TO", "cid@example.com:MAPI_CC" }, m.Recipients.Select(r => r.EmailAddress + ":" + r.RecipientType));
            Assert.Equal("data", Encoding.ASCII.GetString(m.Attachments.Single().BinaryData));
            Assert.Equal("a.txt", m.Attachments[0].LongFileName);
            Assert.Equal(Sent.UtcDateTime, m.ClientSubmitTime);
        }

        [Fact]
        public void PstArchiveListsFoldersAndExtractsEachKind()
        {
            var zipPath = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".pst");
            using (var z = ZipFile.Open(zipPath, ZipArchiveMode.Create))
            {
                void Add(string name, byte[] data) { using (var s = z.CreateEntry(name).Open()) s.Write(data, 0, data.Length); }
                Add("Inbox/a.eml", Eml("Mail one"));
                Add("Inbox/Projects/b.eml", Eml("Mail two"));
                Add("Contacts/c.vcf", Encoding.UTF8.GetBytes("BEGIN:VCARD\r\nVERSION:3.0\r\nFN:Jane Doe\r\nN:Doe;Jane;;;\r\nEMAIL;TYPE=INTERNET:jane@example.com\r\nTEL;TYPE=CELL:+1 555\r\nORG:Acme;Sales\r\nBDAY:1990-05-12\r\nEND:VCARD\r\n"));
                Add("Calendar/e.ics", Encoding.UTF8.GetBytes("BEGIN:VCALENDAR\r\nBEGIN:VEVENT\r\nSUMMARY:Standup\r\nDTSTART:20240102T090000Z\r\nDTEND:20240102T091500Z\r\nRRULE:FREQ=WEEKLY;INTERVAL=1;UNTIL=20240301T090000Z\r\nATTENDEE;CN=Bob;ROLE=OPT-PARTICIPANT:mailto:bob@example.com\r\nBEGIN:VALARM\r\nDESCRIPTION:x\r\nEND:VALARM\r\nEND:VEVENT\r\nEND:VCALENDAR\r\n"));
                Add("Tasks/t.ics", Encoding.UTF8.GetBytes("BEGIN:VCALENDAR\r\nBEGIN:VTODO\r\nSUMMARY:File report\r\nDUE:20240105T170000Z\r\nSTATUS:IN-PROCESS\r\nEND:VTODO\r\nEND:VCALENDAR\r\n"));
            }
            string inboxId;
            using (var pst = PersonalStorage.FromFile(zipPath))
            {
                var top = pst.RootFolder.GetSubFolders();
                Assert.Equal(new[] { "Inbox", "Contacts", "Calendar", "Tasks" }, top.Select(f => f.DisplayName));
                Assert.Equal(new[] { "IPF.Note", "IPF.Contact", "IPF.Appointment", "IPF.Task" }, top.Select(f => f.ContainerClass));
                Assert.Equal(0, pst.RootFolder.ContentCount);
                var inbox = pst.GetPredefinedFolder(StandardIpmFolder.Inbox);
                Assert.True(inbox.HasSubFolders);
                Assert.Equal("Projects", inbox.GetSubFolders().Single().DisplayName);
                Assert.Null(pst.GetPredefinedFolder(StandardIpmFolder.Outbox));
                inboxId = inbox.EntryIdString;
                Assert.Equal("Mail one", pst.ExtractMessage(inbox.GetContents().Single()).Subject);

                var contactMsg = pst.ExtractMessage(pst.GetPredefinedFolder(StandardIpmFolder.Contacts).GetContents()[0]);
                Assert.Equal("IPM.Contact", contactMsg.MessageClass);
                var contact = (MapiContact)contactMsg.ToMapiMessageItem();
                Assert.Equal("Jane", contact.NameInfo.GivenName);
                Assert.Equal("jane@example.com", contact.ElectronicAddresses.Email1.EmailAddress);
                Assert.Equal("+1 555", contact.Telephones.MobileTelephoneNumber);
                Assert.Equal("Sales", contact.ProfessionalInfo.DepartmentName);
                Assert.Equal(new DateTime(1990, 5, 12), contact.Events.Birthday);

                var calMsg = pst.ExtractMessage(pst.GetPredefinedFolder(StandardIpmFolder.Appointments).GetContents()[0]);
                Assert.Equal("IPM.Appointment", calMsg.MessageClass);
                var cal = (MapiCalendar)calMsg.ToMapiMessageItem();
                Assert.Equal(new DateTime(2024, 1, 2, 9, 0, 0, DateTimeKind.Utc), cal.StartDate);
                Assert.Equal(MapiCalendarRecurrenceFrequency.Weekly, cal.Recurrence.RecurrencePattern.Frequency);
                Assert.Equal(MapiRecipientType.MAPI_CC, cal.Attendees.AppointmentRecipients.Single().RecipientType);
                Assert.True(cal.ReminderSet);
                cal.Recurrence.ClipEnd = cal.Recurrence.RecurrencePattern.EndDate;
                var ms = new MemoryStream();
                cal.Save(ms, AppointmentSaveFormat.Ics);
                Assert.Contains(";UNTIL=20240301\r\n", Encoding.UTF8.GetString(ms.ToArray()));

                var task = (MapiTask)pst.ExtractMessage(pst.GetPredefinedFolder(StandardIpmFolder.Tasks).GetContents()[0]).ToMapiMessageItem();
                Assert.Equal("File report", task.Subject);
                Assert.Equal(MapiTaskStatus.InProgress, task.Status);
                Assert.Equal(new DateTime(2024, 1, 5, 17, 0, 0, DateTimeKind.Utc), task.DueDate);
            }
            using (var pst = PersonalStorage.FromFile(zipPath))
                Assert.Equal("Inbox", pst.GetFolderById(inboxId).DisplayName);
        }
    }
}
