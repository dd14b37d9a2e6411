/*
 * Stand-in for Aspose.Email's Exchange Web Services client (Aspose.Email.Clients.Exchange.WebService) and the
 * types it hands out: the members the project calls, each sent as one EWS SOAP request (GetFolder, FindFolder,
 * CreateFolder, CreateItem, MoveItem) to the client's URL with the OAuth token of an OAuthNetworkCredential,
 * acting on the credential's mailbox (EWS impersonation). Folder and item URIs are "<length>:<id>".
 * Messages go as their MIME; a MapiTask goes as an iCalendar VTODO built from its fields.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml.Linq;
using Aspose.Email.Mapi;

namespace Aspose.Email.Clients
{
    /// <summary>
    /// Every public operation builds one EWS element and passes it to Call, which wraps it in a
    /// SOAP envelope, sends a bearer token for an OAuthNetworkCredential or the credential itself
    /// otherwise, adds any AddHeader values, and throws InvalidOperationException when the first
    /// ResponseMessage is not Success. GetEWSClient fills MailboxInfo right after construction with
    /// two GetFolder calls for the distinguished calendar and tasks folders. Server ids are wrapped
    /// by Uri and unwrapped by Id, so the id "AB" travels as "2:AB". Any folder or item URI passed
    /// back in must keep that form.
    /// </summary>
    public class OAuthNetworkCredential : NetworkCredential
    {
        internal readonly string AccessToken;
        public OAuthNetworkCredential(string userName, string accessToken) : base(userName, "") { AccessToken = accessToken; }
    }
}

namespace Aspose.Email.Clients.Exchange
{
    public enum ExchangeFolderType { Appointment, Task, Calendar, Tasks }

    public class ExchangeFolderInfo
    {
        public string Uri { get; internal set; }
        public string DisplayName { get; internal set; }
    }

    public class ExchangeMailboxInfo
    {
        public string CalendarUri { get; internal set; }
        public string TasksUri { get; internal set; }
    }
}

namespace Aspose.Email.Clients.Exchange.WebService
{
    public interface IEWSClient
    {
        ExchangeMailboxInfo MailboxInfo { get; }
        void AddHeader(string name, string value);
        ExchangeMailboxInfo GetMailboxInfo(string mailbox);
        ExchangeFolderInfo GetFolderInfo(string folderUri);
        bool FolderExists(string parentFolderUri, string folderName, out ExchangeFolderInfo folder);
        ExchangeFolderInfo CreateFolder(string parentFolderUri, string folderName, ExchangeFolderType folderType);
        string AppendMessage(string folderUri, MailMessage message);
        string AppendMessage(MailMessage message);
        string MoveItem(string itemUri, string destinationFolderUri);
        string CreateItem(string folderUri, MapiTask task);
    }

    public static class EWSClient
    {
        /// <summary>Connects at once: reads the mailbox's Calendar and Tasks folders, so a refused token throws here.</summary>
        public static IEWSClient GetEWSClient(string mailboxUri, NetworkCredential credentials)
        {
            var c = new Client(mailboxUri, credentials);
            c.MailboxInfo = c.GetMailboxInfo(credentials.UserName);
            return c;
        }

        class Client : IEWSClient
        {
            static readonly XNamespace S = "http://schemas.xmlsoap.org/soap/envelope/",
                M = "http://schemas.microsoft.com/exchange/services/2006/messages", T = "http://schemas.microsoft.com/exchange/services/2006/types";
            readonly string m_url;
            readonly NetworkCredential m_cred;
            readonly Dictionary<string, string> m_headers = new Dictionary<string, string>();
            public ExchangeMailboxInfo MailboxInfo { get; internal set; }

            public Client(string url, NetworkCredential credentials) { m_url = url; m_cred = credentials; }

            public void AddHeader(string name, string value) => m_headers[name] = value;

            static string Uri(string id) => id.Length + ":" + id;
            static string Id(string uri) { int c = uri.IndexOf(':'); return uri.Substring(c + 1, int.Parse(uri.Substring(0, c))); }
            static XElement FolderId(string uri) => new XElement(T + "FolderId", new XAttribute("Id", Id(uri)));

            // Posts one SOAP request as the given mailbox and returns its response message; an error answer throws.
            XElement Call(XElement operation, string mailbox = null)
            {
                mailbox = mailbox ?? m_cred.UserName;
                var env = new XElement(S + "Envelope", new XAttribute(XNamespace.Xmlns + "s", S), new XAttribute(XNamespace.Xmlns + "m", M), new XAttribute(XNamespace.Xmlns + "t", T),
                    new XElement(S + "Header", new XElement(T + "RequestServerVersion", new XAttribute("Version", "Exchange2013_SP1")),
                        string.IsNullOrEmpty(mailbox) ? null : new XElement(T + "ExchangeImpersonation", new XElement(T + "ConnectingSID", new XElement(T + "PrimarySmtpAddress", mailbox)))),
                    new XElement(S + "Body", operation));
                var req = (HttpWebRequest)WebRequest.Create(m_url);
                req.Method = "POST";
                req.ContentType = "text/xml; charset=utf-8";
                if (m_cred is OAuthNetworkCredential o) req.Headers["Authorization"] = "Bearer " + o.AccessToken;
                else req.Credentials = m_cred;
                foreach (var h in m_headers) req.Headers[h.Key] = h.Value;
                byte[] data = Encoding.UTF8.GetBytes(env.ToString(SaveOptions.DisableFormatting));
                using (Stream s = req.GetRequestStream()) s.Write(data, 0, data.Length);
                XDocument doc;
                using (var resp = req.GetResponse()) doc = XDocument.Load(resp.GetResponseStream());
                XElement msg = doc.Descendants().First(e => e.Name.LocalName.EndsWith("ResponseMessage"));
                if ((string)msg.Attribute("ResponseClass") != "Success")
                    throw new InvalidOperationException((string)msg.Element(M + "ResponseCode") + ": " + (string)msg.Element(M + "MessageText"));
                return msg;
            }

            static ExchangeFolderInfo Info(XElement folder) => new ExchangeFolderInfo
            {
                Uri = Uri((string)folder.Element(T + "FolderId").Attribute("Id")),
                DisplayName = (string)folder.Element(T + "DisplayName")
            };

            ExchangeFolderInfo GetFolder(XElement id, string mailbox = null) =>
                Info(Call(new XElement(M + "GetFolder", new XElement(M + "FolderShape", new XElement(T + "BaseShape", "Default")), new XElement(M + "FolderIds", id)), mailbox)
                    .Element(M + "Folders").Elements().First());

            public ExchangeMailboxInfo GetMailboxInfo(string mailbox) => new ExchangeMailboxInfo
            {
                CalendarUri = GetFolder(new XElement(T + "DistinguishedFolderId", new XAttribute("Id", "calendar")), mailbox).Uri,
                TasksUri = GetFolder(new XElement(T + "DistinguishedFolderId", new XAttribute("Id", "tasks")), mailbox).Uri
            };

            public ExchangeFolderInfo GetFolderInfo(string folderUri) => GetFolder(FolderId(folderUri));

            public bool FolderExists(string parentFolderUri, string folderName, out ExchangeFolderInfo folder)
            {
                var msg = Call(new XElement(M + "FindFolder", new XAttribute("Traversal", "Shallow"), new XElement(M + "FolderShape", new XElement(T + "BaseShape", "Default")),
                    new XElement(M + "ParentFolderIds", FolderId(parentFolderUri))));
                folder = msg.Descendants(T + "Folders").Elements().Select(Info).FirstOrDefault(f => string.Equals(f.DisplayName, folderName, StringComparison.OrdinalIgnoreCase));
                return folder != null;
            }

            public ExchangeFolderInfo CreateFolder(string parentFolderUri, string folderName, ExchangeFolderType folderType)
            {
                string kind = folderType == ExchangeFolderType.Appointment || folderType == ExchangeFolderType.Calendar ? "CalendarFolder" : "TasksFolder";
                var msg = Call(new XElement(M + "CreateFolder", new XElement(M + "ParentFolderId", FolderId(parentFolderUri)),
                    new XElement(M + "Folders", new XElement(T + kind, new XElement(T + "DisplayName", folderName)))));
                return new ExchangeFolderInfo { Uri = Uri((string)msg.Descendants(T + "FolderId").First().Attribute("Id")), DisplayName = folderName };
            }

            // Creates one item from its MIME content; no folder means the server's default (Drafts).
            string Create(string folderUri, string kind, byte[] mime)
            {
                var msg = Call(new XElement(M + "CreateItem", new XAttribute("MessageDisposition", "SaveOnly"),
                    folderUri == null ? null : new XElement(M + "SavedItemFolderId", FolderId(folderUri)),
                    new XElement(M + "Items", new XElement(T + kind, new XElement(T + "MimeContent", new XAttribute("CharacterSet", "UTF-8"), Convert.ToBase64String(mime))))));
                return Uri((string)msg.Descendants(T + "ItemId").First().Attribute("Id"));
            }

            static byte[] Mime(MailMessage message) { var s = new MemoryStream(); message.Save(s); return s.ToArray(); }

            public string AppendMessage(string folderUri, MailMessage message) => Create(folderUri, "Message", Mime(message));

            public string AppendMessage(MailMessage message) => Create(null, "Message", Mime(message));

            public string MoveItem(string itemUri, string destinationFolderUri) =>
                Uri((string)Call(new XElement(M + "MoveItem", new XElement(M + "ToFolderId", FolderId(destinationFolderUri)),
                    new XElement(M + "ItemIds", new XElement(T + "ItemId", new XAttribute("Id", Id(itemUri)))))).Descendants(T + "ItemId").First().Attribute("Id"));

            public string CreateItem(string folderUri, MapiTask task)
            {
                string Esc(string v) => (v ?? "").Replace("\\", "\\\\").Replace(";", "\\;").Replace(",", "\\,").Replace("\r", "").Replace("\n", "\\n");
                string Date(string name, DateTime d) => d.Year <= 1 ? "" : name + ":" + (d.Kind == DateTimeKind.Local ? d.ToUniversalTime() : d).ToString("yyyyMMdd'T'HHmmss'Z'") + "\r\n";
                var st = task.Status;
                var ics = "BEGIN:VCALENDAR\r\nVERSION:2.0\r\nPRODID:-//Aspose.Email stand-in//EN\r\nBEGIN:VTODO\r\nUID:" + Guid.NewGuid() + "\r\n"
                    + "SUMMARY:" + Esc(task.Subject) + "\r\n" + (task.Body == null ? "" : "DESCRIPTION:" + Esc(task.Body) + "\r\n")
                    + Date("DTSTART", task.StartDate) + Date("DUE", task.DueDate) + Date("COMPLETED", task.DateCompleted)
                    + "STATUS:" + (st == MapiTaskStatus.InProgress ? "IN-PROCESS" : st == MapiTaskStatus.Complete ? "COMPLETED" : st == MapiTaskStatus.Deferred ? "CANCELLED" : "NEEDS-ACTION") + "\r\n"
                    + (task.Categories == null || task.Categories.Length == 0 ? "" : "CATEGORIES:" + string.Join(",", task.Categories.Select(Esc)) + "\r\n")
                    + "END:VTODO\r\nEND:VCALENDAR\r\n";
                return Create(folderUri, "Task", Encoding.UTF8.GetBytes(ics));
            }
        }
    }
}
