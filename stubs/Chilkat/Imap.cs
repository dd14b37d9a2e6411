/*
 * Stand-in for Chilkat's IMAP client (Chilkat.Imap, Email, MessageSet, Mailboxes): the members the project
 * calls, each done through MailKit's ImapClient. Calls never throw: a failure returns false or null and
 * leaves the reason (the server's reply included) in LastErrorText. Mailbox names are full paths with the
 * server's hierarchy separator. Certificates are not checked (Chilkat's default). MIME strings are UTF-8.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using MailKit;
using MailKit.Net.Imap;
using MailKit.Search;
using MailKit.Security;
using MimeKit;
using Newtonsoft.Json.Linq;

namespace Chilkat
{
    public class Imap
    {
        readonly ImapClient m_client = new ImapClient { ServerCertificateValidationCallback = (s, c, ch, e) => true };
        IMailFolder m_folder;
        string m_separator;

        public int Port { get; set; } = 143;
        public bool Ssl { get; set; }
        public string LastErrorText { get; private set; } = "";
        /// <summary>When false, FetchSingle marks the message \Seen as a plain FETCH would.</summary>
        public bool PeekMode { get; set; }
        /// <summary>
        /// Stored but never read: FetchSingle always downloads the whole message with its
        /// attachments, whereas Chilkat fetches only the attachment information when this is false.
        /// </summary>
        public bool AutoDownloadAttachments { get; set; } = true;
        public string SeparatorChar
        {
            get => m_separator ?? (m_client.PersonalNamespaces.Count > 0 ? m_client.PersonalNamespaces[0].DirectorySeparator.ToString() : "/");
            set => m_separator = value;
        }
        public string SelectedMailbox => m_folder?.FullName ?? "";
        public int NumMessages => m_folder?.Count ?? 0;

        bool Try(Action action)
        {
            try { action(); LastErrorText = ""; return true; }
            catch (Exception ex) { LastErrorText = ex.Message; return false; }
        }

        T Try<T>(Func<T> func) where T : class
        {
            T result = null;
            Try(() => { result = func(); });
            return result;
        }

        public bool Connect(string hostname) => Try(() => m_client.Connect(hostname, Port, Ssl ? SecureSocketOptions.SslOnConnect : SecureSocketOptions.None));
        /// <summary>Plain IMAP LOGIN, one attempt (MailKit would try each SASL mechanism in turn).</summary>
        public bool Login(string login, string password) => Try(() => { m_client.AuthenticationMechanisms.Clear(); m_client.Authenticate(login, password); });
        public bool IsConnected() => m_client.IsConnected;
        public bool IsLoggedIn() => m_client.IsAuthenticated;
        public bool Disconnect() { m_folder = null; return Try(() => m_client.Disconnect(true)); }

        /// <summary>The server's capabilities as one "* CAPABILITY ..." line.</summary>
        public string Capability() => Try(() => "* CAPABILITY " + string.Join(" ", Enum.GetValues(typeof(ImapCapabilities)).Cast<ImapCapabilities>()
            .Where(c => c != ImapCapabilities.None && m_client.Capabilities.HasFlag(c)).Select(c => c.ToString().ToUpperInvariant())
            .Concat(m_client.AuthenticationMechanisms.Select(m => "AUTH=" + m))));

        public bool HasCapability(string name, string capabilityResponse) =>
            (capabilityResponse ?? "").Split(new[] { ' ', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries).Any(t => t.Equals(name, StringComparison.OrdinalIgnoreCase));

        /// <summary>GETQUOTAROOT as JSON: {"QUOTAROOT":{"mailbox":..,"root":..}}.</summary>
        public string GetQuotaRoot(string mailbox) => Try(() =>
            new JObject { ["QUOTAROOT"] = new JObject { ["mailbox"] = mailbox, ["root"] = m_client.GetFolder(mailbox).GetQuota().QuotaRoot?.FullName } }.ToString());

        /// <summary>Folders matching reference + pattern ('*' any text, '%' any text without the separator).</summary>
        public Mailboxes ListMailboxes(string reference, string wildcardedMailbox) => Try(() =>
        {
            // Unlike Chilkat, which sends an IMAP LIST, this lists only the first personal
            // namespace and matches the pattern on the client. With no personal namespace, the [0]
            // index throws and the call returns null.
            string sep = Regex.Escape(m_client.PersonalNamespaces[0].DirectorySeparator.ToString());
            var pattern = new Regex("^" + Regex.Escape(reference + wildcardedMailbox).Replace("\\*", ".*").Replace("%", "[^" + sep + "]*") + "$");
            return new Mailboxes(m_client.GetFolders(m_client.PersonalNamespaces[0]).Where(f => pattern.IsMatch(f.FullName)).ToList());
        });

        public bool SelectMailbox(string mailbox)
        {
            m_folder = null;
            return Try(() => { var folder = m_client.GetFolder(mailbox); folder.Open(FolderAccess.ReadWrite); m_folder = folder; });
        }

        /// <summary>Creates the folder, and any missing level above it, as a server's CREATE does.</summary>
        public bool CreateMailbox(string mailbox) => Try(() =>
        {
            var ns = m_client.PersonalNamespaces[0];
            string[] levels = mailbox.Split(ns.DirectorySeparator);
            IMailFolder parent = m_client.GetFolder(ns);
            for (int i = 0; i < levels.Length - 1; i++)
            {
                try { parent = m_client.GetFolder(string.Join(ns.DirectorySeparator.ToString(), levels, 0, i + 1)); }
                catch (FolderNotFoundException) { parent = parent.Create(levels[i], true); }
            }
            parent.Create(levels[levels.Length - 1], true);
        });

        /// <summary>Only "ALL" is understood; the set holds UIDs when bUid, else sequence numbers.</summary>
        public MessageSet Search(string criteria, bool bUid) => Try(() =>
        {
            // Chilkat passes the criteria on to the server's SEARCH. Here any other criteria give
            // null, with the reason in LastErrorText.
            if (!criteria.Trim().Equals("ALL", StringComparison.OrdinalIgnoreCase)) throw new NotSupportedException("Search criteria not supported: " + criteria);
            if (m_folder == null) throw new InvalidOperationException("No mailbox selected.");
            return new MessageSet(bUid ? m_folder.Search(SearchQuery.All).Select(u => u.Id).ToList() : Enumerable.Range(1, m_folder.Count).Select(n => (uint)n).ToList());
        });

        UniqueId Uid(uint id, bool bUid) => bUid ? new UniqueId(id) : m_folder.Fetch(new[] { (int)id - 1 }, MessageSummaryItems.UniqueId)[0].UniqueId;

        public Email FetchSingle(uint msgId, bool bUid) => Try(() =>
        {
            var uid = Uid(msgId, bUid);
            var email = new Email(m_folder.GetMessage(uid), uid.Id);
            if (!PeekMode) m_folder.AddFlags(uid, MessageFlags.Seen, true);
            return email;
        });

        /// <summary>The message's flags, e.g. "\Seen \Flagged", keywords after them.</summary>
        public string FetchFlags(uint msgId, bool bUid) => Try(() =>
        {
            var summary = m_folder.Fetch(new[] { Uid(msgId, bUid) }, MessageSummaryItems.Flags).FirstOrDefault() ?? throw new Exception("No such message: " + msgId);
            var flags = summary.Flags ?? MessageFlags.None;
            return string.Join(" ", new[] { MessageFlags.Seen, MessageFlags.Answered, MessageFlags.Flagged, MessageFlags.Deleted, MessageFlags.Draft }
                .Where(f => flags.HasFlag(f)).Select(f => "\\" + f).Concat(summary.Keywords));
        });

        public bool AppendMimeWithFlags(string mailbox, string mimeText, bool seen, bool flagged, bool answered, bool draft) =>
            Append(mailbox, mimeText, (seen ? MessageFlags.Seen : 0) | (flagged ? MessageFlags.Flagged : 0) | (answered ? MessageFlags.Answered : 0) | (draft ? MessageFlags.Draft : 0), null);

        public bool AppendMimeWithDate(string mailbox, string mimeText, DateTime internalDate) => Append(mailbox, mimeText, MessageFlags.None, internalDate);

        bool Append(string mailbox, string mimeText, MessageFlags flags, DateTime? date) => Try(() =>
        {
            var message = MimeMessage.Load(new MemoryStream(Encoding.UTF8.GetBytes(mimeText)));
            var folder = m_client.GetFolder(mailbox);
            if (date.HasValue) folder.Append(message, flags, new DateTimeOffset(date.Value));
            else folder.Append(message, flags);
        });
    }

    public class Email
    {
        readonly MimeMessage m_mime;
        readonly uint m_uid;
        internal Email(MimeMessage mime, uint uid) { m_mime = mime; m_uid = uid; }

        public string Subject => m_mime.Subject;
        /// <summary>The Date header in local time.</summary>
        public DateTime LocalDate => m_mime.Date.LocalDateTime;
        public uint GetImapUid() => m_uid;
        public string GetMime()
        {
            using (var stream = new MemoryStream())
            {
                m_mime.WriteTo(stream);
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }
    }

    public class MessageSet
    {
        readonly List<uint> m_ids;
        internal MessageSet(List<uint> ids) { m_ids = ids; }
        public int Count => m_ids.Count;
        public uint GetId(int index) => m_ids[index];
    }

    public class Mailboxes
    {
        readonly List<IMailFolder> m_folders;
        internal Mailboxes(List<IMailFolder> folders) { m_folders = folders; }
        public int Count => m_folders.Count;
        public string GetName(int index) => m_folders[index].FullName;
        /// <summary>False for a \Noselect or non-existent level.</summary>
        public bool IsSelectable(int index) => (m_folders[index].Attributes & (FolderAttributes.NoSelect | FolderAttributes.NonExistent)) == 0;
    }
}
