/*
 * Stand-in for Aspose.Email's PST/OST reader (Aspose.Email.Storage.Pst). No served package reads PST, so
 * PersonalStorage.FromFile opens a plain archive instead: a ZIP file whose directories are the folders
 * (nested as deep as wanted; entries at the top are the root folder's items) and whose files are the items:
 *   *.eml  a MIME mail (message class IPM.Note)
 *   *.msg  an Outlook item, read through MsgReader (message class from the file)
 *   *.vcf  a vCard contact (IPM.Contact)
 *   *.ics  an iCalendar VEVENT (IPM.Appointment) or VTODO (IPM.Task)
 * Other files are ignored. A folder's ContainerClass follows the name of its top-level folder: Calendar ->
 * IPF.Appointment, Contacts -> IPF.Contact, Tasks -> IPF.Task, anything else (and the root) -> IPF.Note.
 * GetPredefinedFolder finds the top-level folder named as Outlook names it (Inbox, Outbox, Deleted Items,
 * Drafts, Calendar, Contacts, Tasks, Notes, Journal, RSS Feeds), ignoring case, or returns null.
 * EntryIdString is the hex of the UTF-8 path inside the archive ("/" for the root, "Inbox/Sub/" for a
 * folder, "Inbox/a.eml" for an item), so it is the same each time the archive is opened.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using Aspose.Email.Mapi;

namespace Aspose.Email.Storage.Pst
{
    public enum StandardIpmFolder { Unspecified, Inbox, Outbox, DeletedItems, Drafts, Appointments, Contacts, Tasks, Notes, JournalEntries, RssFeeds }

    public class FolderInfoCollection : List<FolderInfo> { }
    public class MessageInfoCollection : List<MessageInfo> { }

    public class MessageInfo
    {
        internal string Path;
        public string EntryIdString => PersonalStorage.Hex(Path);
    }

    public class FolderInfo
    {
        internal PersonalStorage Pst;
        internal string Path = ""; // "" for the root, else "Inbox/Sub" (no trailing slash)

        public string DisplayName => Path == "" ? Pst.Name : Path.Substring(Path.LastIndexOf('/') + 1);
        public string EntryIdString => PersonalStorage.Hex(Path + "/");
        public string ContainerClass
        {
            get
            {
                var top = Path.Split('/')[0].ToLowerInvariant();
                return top == "calendar" ? "IPF.Appointment" : top == "contacts" ? "IPF.Contact" : top == "tasks" ? "IPF.Task" : "IPF.Note";
            }
        }
        public int ContentCount => GetContents().Count;
        public bool HasSubFolders => GetSubFolders().Count > 0;

        public FolderInfoCollection GetSubFolders()
        {
            var r = new FolderInfoCollection();
            var prefix = Path == "" ? "" : Path + "/";
            foreach (var name in Pst.Names.Where(n => n.StartsWith(prefix, StringComparison.Ordinal) && n.IndexOf('/', prefix.Length) > prefix.Length)
                                       .Select(n => n.Substring(prefix.Length, n.IndexOf('/', prefix.Length) - prefix.Length)).Distinct())
                r.Add(new FolderInfo { Pst = Pst, Path = prefix + name });
            return r;
        }

        public MessageInfoCollection GetContents()
        {
            var r = new MessageInfoCollection();
            var prefix = Path == "" ? "" : Path + "/";
            foreach (var n in Pst.Names.Where(n => n.StartsWith(prefix, StringComparison.Ordinal) && n.IndexOf('/', prefix.Length) < 0 && PersonalStorage.ItemTypes.Contains(System.IO.Path.GetExtension(n).ToLowerInvariant())))
                r.Add(new MessageInfo { Path = n });
            return r;
        }
    }

    public class PersonalStorage : IDisposable
    {
        internal static readonly string[] ItemTypes = { ".eml", ".msg", ".vcf", ".ics" };
        static readonly Dictionary<StandardIpmFolder, string> Predefined = new Dictionary<StandardIpmFolder, string>
        {
            { StandardIpmFolder.Inbox, "Inbox" }, { StandardIpmFolder.Outbox, "Outbox" }, { StandardIpmFolder.DeletedItems, "Deleted Items" },
            { StandardIpmFolder.Drafts, "Drafts" }, { StandardIpmFolder.Appointments, "Calendar" }, { StandardIpmFolder.Contacts, "Contacts" },
            { StandardIpmFolder.Tasks, "Tasks" }, { StandardIpmFolder.Notes, "Notes" }, { StandardIpmFolder.JournalEntries, "Journal" }, { StandardIpmFolder.RssFeeds, "RSS Feeds" }
        };
        ZipArchive zip;
        readonly Dictionary<string, ZipArchiveEntry> entries = new Dictionary<string, ZipArchiveEntry>();
        internal List<string> Names = new List<string>();
        internal string Name;

        public FolderInfo RootFolder { get; private set; }

        public static PersonalStorage FromFile(string path)
        {
            var p = new PersonalStorage { zip = ZipFile.OpenRead(path), Name = System.IO.Path.GetFileNameWithoutExtension(path) };
            foreach (var e in p.zip.Entries) { var n = e.FullName.Replace('\\', '/'); p.Names.Add(n); p.entries[n] = e; }
            p.RootFolder = new FolderInfo { Pst = p };
            return p;
        }

        public FolderInfo GetFolderById(string entryId)
        {
            var path = Encoding.UTF8.GetString(FromHex(entryId)).TrimEnd('/');
            if (path != "" && !Names.Any(n => n.StartsWith(path + "/", StringComparison.Ordinal))) throw new ArgumentException("No folder with entry id " + entryId);
            return new FolderInfo { Pst = this, Path = path };
        }

        public FolderInfo GetPredefinedFolder(StandardIpmFolder folder) =>
            Predefined.TryGetValue(folder, out var name) ? RootFolder.GetSubFolders().FirstOrDefault(f => string.Equals(f.DisplayName, name, StringComparison.OrdinalIgnoreCase)) : null;

        public MapiMessage ExtractMessage(MessageInfo info)
        {
            byte[] data; DateTime stamp;
            lock (zip)
            {
                var e = entries[info.Path];
                using (var s = e.Open()) using (var ms = new MemoryStream()) { s.CopyTo(ms); data = ms.ToArray(); }
                stamp = e.LastWriteTime.UtcDateTime;
            }
            var ext = System.IO.Path.GetExtension(info.Path).ToLowerInvariant();
            var m = ext == ".vcf" || ext == ".ics" ? MapiMessage.FromCard(Encoding.UTF8.GetString(data), stamp) : MapiMessage.FromBytes(data);
            m.Properties.Set(0x0FFF0102, Encoding.UTF8.GetBytes(info.Path));
            return m;
        }

        public void Dispose() => zip?.Dispose();

        internal static string Hex(string s) => BitConverter.ToString(Encoding.UTF8.GetBytes(s)).Replace("-", "");
        static byte[] FromHex(string h) => Enumerable.Range(0, h.Length / 2).Select(i => Convert.ToByte(h.Substring(i * 2, 2), 16)).ToArray();
    }
}
