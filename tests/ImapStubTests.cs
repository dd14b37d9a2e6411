/*
 * The Chilkat stand-in (stubs/Chilkat) against the dovecot stand-in (start stubs/imap/start.sh first;
 * user3/pass3 from stubs/imap/users): login errors, folders, append with flags and date, search, fetch, quota.
 */
using System;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Tests
{
    public class ImapStubTests
    {
        static Chilkat.Imap Open(string user = "user3", string password = "pass3")
        {
            var imap = new Chilkat.Imap { Port = 143, Ssl = false };
            Assert.True(imap.Connect("127.0.0.1"), imap.LastErrorText);
            imap.Login(user, password);
            return imap;
        }

        const string Mime = "From: a@example.com\r\nTo: b@example.com\r\nSubject: {0}\r\nDate: Mon, 15 Jan 2024 10:30:00 +0000\r\nMessage-ID: <{0}@example.com>\r\n\r\nBody {0}\r\n";

        [Fact]
        public void WrongPasswordFailsWithServerReason()
        {
            var imap = Open(password: "wrong");
            Assert.False(imap.IsLoggedIn());
            Assert.Contains("Authentication failed", imap.LastErrorText);
        }

        [Fact]
        public void AppendsListsSearchesAndFetchesWithFlags()
        {
            var imap = Open();
            string box = "T" + Guid.NewGuid().ToString("N").Substring(0, 8), sub = box + imap.SeparatorChar + "Sub";
            Assert.True(imap.CreateMailbox(sub), imap.LastErrorText);
            var list = imap.ListMailboxes("", "*");
            var names = Enumerable.Range(0, list.Count).Select(list.GetName).ToList();
            Assert.Contains("INBOX", names);
            Assert.Contains(sub, names);
            Assert.Equal(1, imap.ListMailboxes(box + "/", "%").Count);

            Assert.True(imap.AppendMimeWithFlags(sub, string.Format(Mime, "first"), true, true, false, false), imap.LastErrorText);
            Assert.True(imap.AppendMimeWithDate(sub, string.Format(Mime, "second"), new DateTime(2024, 1, 15)), imap.LastErrorText);
            Assert.False(imap.SelectMailbox(box + "/Missing"));
            Assert.NotEmpty(imap.LastErrorText);
            Assert.True(imap.SelectMailbox(sub), imap.LastErrorText);
            Assert.Equal(sub, imap.SelectedMailbox);
            Assert.Equal(2, imap.NumMessages);

            var set = imap.Search("ALL", true);
            Assert.Equal(2, set.Count);
            Assert.Contains("\\Flagged", imap.FetchFlags(set.GetId(0), true));
            imap.PeekMode = true;
            var email = imap.FetchSingle(set.GetId(1), true);
            Assert.Equal("second", email.Subject);
            Assert.Equal(set.GetId(1), email.GetImapUid());
            Assert.Equal(new DateTimeOffset(2024, 1, 15, 10, 30, 0, TimeSpan.Zero).LocalDateTime, email.LocalDate);
            Assert.Contains("Message-ID: <second@example.com>", email.GetMime());
            Assert.DoesNotContain("\\Seen", imap.FetchFlags(set.GetId(1), true));
            imap.PeekMode = false;
            imap.FetchSingle(set.GetId(1), true);
            Assert.Contains("\\Seen", imap.FetchFlags(set.GetId(1), true));
            Assert.Null(imap.FetchSingle(set.GetId(1) + 100, true));
            imap.Disconnect();
            Assert.False(imap.IsConnected());
        }

        [Fact]
        public void ReportsQuotaRoot()
        {
            var imap = Open();
            Assert.True(imap.HasCapability("QUOTA", imap.Capability()));
            Assert.Equal("User quota", (string)JObject.Parse(imap.GetQuotaRoot("Inbox"))["QUOTAROOT"]["root"]);
        }
    }
}
