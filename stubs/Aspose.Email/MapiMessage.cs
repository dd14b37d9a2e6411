/*
 * Stand-in for Aspose.Email's MAPI message model (Aspose.Email.Mapi): MapiMessage with its property bag,
 * recipients and attachments. A message is read from MIME (.eml, through MimeKit) or from Outlook .msg
 * (through MsgReader); the PST stand-in also hands over .vcf and .ics items. The property bag is keyed by
 * the MAPI tag (id << 16 | type) and each value is stored as MAPI bytes, boxed by GetValue from the type
 * (0x001F/0x001E string, 0x0040 DateTime (UTC), 0x0003 int, 0x000B bool, 0x0102 byte[]). Only the tags the
 * project reads are filled, and only from what the input holds. Named properties get tags from 0x8000 up.
 * ToMailMessage keeps the original MIME of an .eml and builds MIME for other sources; ConvertAsTnef is
 * accepted but the result is always plain MIME. SetMessageFlags replaces the flags (PR_MESSAGE_FLAGS).
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Text;
using MimeKit;
using MimeKit.Utils;
using Msg = MsgReader.Outlook.Storage.Message;

namespace Aspose.Email.Mapi
{
    public enum MapiRecipientType { MAPI_ORIG = 0, MAPI_TO = 1, MAPI_CC = 2, MAPI_BCC = 3 }
    [Flags] public enum MapiMessageFlags { MSGFLAG_READ = 1, MSGFLAG_UNMODIFIED = 2, MSGFLAG_UNSENT = 8, MSGFLAG_HASATTACH = 0x10 }
    public enum BodyContentType { PlainText, Html, Rtf }
    public class MailConversionOptions { public bool ConvertAsTnef { get; set; } }

    public class MapiPropertyDescriptor { public string Name { get; internal set; } public string CanonicalName { get; internal set; } }

    public class MapiProperty
    {
        /// <summary>
        /// Only these five tags get a descriptor name. Any other tag, including those set by
        /// SetNamed, has a null Name and CanonicalName in this stub, whereas Aspose.Email names the
        /// standard tags it knows.
        /// </summary>
        static readonly Dictionary<long, string> Canonical = new Dictionary<long, string>
        { { 0x10910040, "PidTagFlagCompleteTime" }, { 0x30070040, "PidTagCreationTime" }, { 0x30080040, "PidTagLastModificationTime" }, { 0x0E060040, "PidTagMessageDeliveryTime" }, { 0x00390040, "PidTagClientSubmitTime" } };
        public MapiProperty(long tag, byte[] data)
        {
            Tag = tag; Data = data;
            Canonical.TryGetValue(tag, out var c);
            Descriptor = new MapiPropertyDescriptor { Name = c, CanonicalName = c };
        }
        public long Tag { get; }
        public byte[] Data { get; }
        public MapiPropertyDescriptor Descriptor { get; internal set; }
        /// <summary>
        /// Property types other than these six, such as 64-bit integers, floating-point values or
        /// multi-valued properties, come back as the raw byte[] in this stub. Aspose.Email converts
        /// them to typed values.
        /// </summary>
        public object GetValue()
        {
            switch (Tag & 0xFFFF)
            {
                case 0x001F: return Encoding.Unicode.GetString(Data).TrimEnd('\0');
                case 0x001E: return Encoding.UTF8.GetString(Data).TrimEnd('\0');
                case 0x0040: return DateTime.FromFileTimeUtc(BitConverter.ToInt64(Data, 0));
                case 0x0003: return BitConverter.ToInt32(Data, 0);
                case 0x000B: return Data.Any(b => b != 0);
                default: return Data;
            }
        }
        public bool GetBoolean() => (bool)GetValue();
        public int GetInt32() => (int)GetValue();
        public string GetString() => GetValue() as string;
    }

    public class MapiPropertyCollection : Dictionary<long, MapiProperty>
    {
        public void Add(MapiProperty property) => this[property.Tag] = property;
        internal void Set(long tag, object v)
        {
            byte[] d;
            switch (v)
            {
                case string s: d = (tag & 0xFFFF) == 0x1E ? Encoding.UTF8.GetBytes(s) : Encoding.Unicode.GetBytes(s); break;
                case DateTime t: if (t.Year < 1602) return; d = BitConverter.GetBytes(t.ToFileTimeUtc()); break;
                case int i: d = BitConverter.GetBytes(i); break;
                case bool b: d = BitConverter.GetBytes((short)(b ? 1 : 0)); break;
                case byte[] a: d = a; break;
                default: return;
            }
            this[tag] = new MapiProperty(tag, d);
        }
        internal object Get(long tag) => TryGetValue(tag, out var p) ? p.GetValue() : null;
    }

    public class MapiNamedProperty { public long Tag { get; internal set; } public Guid Guid { get; internal set; } public string NameId { get; internal set; } }

    public class MapiRecipient
    {
        public string EmailAddress { get; set; }
        public string DisplayName { get; set; }
        public MapiRecipientType RecipientType { get; set; }
    }

    public class MapiAttachment
    {
        public byte[] BinaryData { get; set; }
        public string MimeTag { get; set; }
        public string DisplayName { get; set; }
        public string LongFileName { get; set; }
        public string FileName { get; set; }
        public MapiPropertyCollection Properties { get; } = new MapiPropertyCollection();
        internal MapiAttachment(string name, byte[] data, string mime, string contentId, bool inline)
        {
            DisplayName = LongFileName = FileName = name; BinaryData = data ?? new byte[0]; MimeTag = mime;
            if (!string.IsNullOrEmpty(contentId)) Properties.Set(0x3712001F, contentId);
            Properties.Set(0x7FFE000B, inline);
        }
    }

    /// <summary>What messages, contacts, calendars and tasks share.</summary>
    public class MapiMessageItemBase
    {
        public MapiPropertyCollection Properties { get; } = new MapiPropertyCollection();
        public Dictionary<long, MapiNamedProperty> NamedProperties { get; } = new Dictionary<long, MapiNamedProperty>();
        public string Subject { get; set; }
        public string Body { get; set; }
        public string BodyHtml { get; set; }
        /// <summary>
        /// Never reports Rtf in this stub, even for a .msg with an RTF body, unlike Aspose.Email,
        /// which can return BodyContentType.Rtf.
        /// </summary>
        public BodyContentType BodyType => string.IsNullOrEmpty(BodyHtml) ? BodyContentType.PlainText : BodyContentType.Html;
        public string[] Categories { get; set; }
        public List<MapiAttachment> Attachments { get; } = new List<MapiAttachment>();

        internal void SetNamed(Guid set, string nameId, int type, object v, string canonical)
        {
            long tag = ((long)(0x8000 + NamedProperties.Count) << 16) | (uint)type;
            Properties.Set(tag, v);
            if (!Properties.ContainsKey(tag)) return;
            Properties[tag].Descriptor = new MapiPropertyDescriptor { Name = canonical ?? nameId, CanonicalName = canonical };
            NamedProperties[tag] = new MapiNamedProperty { Tag = tag, Guid = set, NameId = nameId };
        }
        internal void CopyFrom(MapiMessageItemBase m)
        {
            Subject = m.Subject; Body = m.Body; BodyHtml = m.BodyHtml; Categories = m.Categories;
            Attachments.AddRange(m.Attachments);
            foreach (var p in m.Properties) Properties[p.Key] = p.Value;
            foreach (var p in m.NamedProperties) NamedProperties[p.Key] = p.Value;
        }
        internal static DateTime Date(object v) => v is DateTime d ? d : DateTime.MinValue;
    }

    public class MapiMessage : MapiMessageItemBase
    {
        internal static readonly Guid PsetidTask = new Guid("00062003-0000-0000-C000-000000000046");
        internal MimeMessage Mime;   // original MIME of an .eml
        internal byte[] MsgBytes;    // original .msg
        internal string Raw;         // original .vcf / .ics text

        public string MessageClass { get; set; } = "IPM.Note";
        public string InternetMessageId { get; set; }
        public string SenderName { get; set; }
        public string SenderSmtpAddress { get; set; }
        public string TransportMessageHeaders { get; set; }
        public NameValueCollection Headers { get; } = new NameValueCollection();
        public List<MapiRecipient> Recipients { get; } = new List<MapiRecipient>();
        public bool ReadReceiptRequested { get; set; }
        public DateTime DeliveryTime => Date(Properties.Get(0x0E060040));
        public DateTime ClientSubmitTime => Date(Properties.Get(0x00390040));
        public MapiMessageFlags Flags => (MapiMessageFlags)(Properties.Get(0x0E070003) as int? ?? 0);
        public void SetMessageFlags(MapiMessageFlags flags) => Properties.Set(0x0E070003, (int)flags);

        /// <summary>Loads an .msg (recognised by its compound-file signature) or a MIME file.</summary>
        public static MapiMessage Load(string path, LoadOptions options)
        {
            // The options argument is ignored in this stub, and the file type comes only from its
            // first bytes, while Aspose.Email applies the given load options.
            if (path.StartsWith(@"\\?\")) path = path.Substring(4);
            return FromBytes(File.ReadAllBytes(path));
        }

        public static MapiMessage FromMailMessage(MailMessage message) => FromMime(message.Mime);

        public MailMessage ToMailMessage(MailConversionOptions options) => new MailMessage(Mime ?? BuildMime());

        /// <summary>A MapiContact, MapiCalendar or MapiTask by message class; other classes return the message.</summary>
        public MapiMessageItemBase ToMapiMessageItem()
        {
            // Sticky notes, journal entries and distribution lists also come back as the
            // MapiMessage itself here. Aspose.Email maps those message classes to their own item
            // types.
            var c = (MessageClass ?? "").ToLowerInvariant();
            if (c.StartsWith("ipm.contact")) return MapiContact.From(this);
            if (c.StartsWith("ipm.appointment") || c.StartsWith("ipm.schedule.meeting")) return MapiCalendar.From(this);
            if (c.StartsWith("ipm.task")) return MapiTask.From(this);
            return this;
        }

        internal static MapiMessage FromBytes(byte[] b)
        {
            if (b.Length > 8 && b[0] == 0xD0 && b[1] == 0xCF && b[2] == 0x11 && b[3] == 0xE0) return FromMsg(b);
            using (var s = new MemoryStream(b)) return FromMime(MimeMessage.Load(s));
        }

        internal static MapiMessage FromMime(MimeMessage m)
        {
            var r = new MapiMessage { Mime = m, Subject = m.Subject, Body = m.TextBody, BodyHtml = m.HtmlBody };
            if (!string.IsNullOrEmpty(m.MessageId)) r.InternetMessageId = "<" + m.MessageId + ">";
            var from = m.From.Mailboxes.FirstOrDefault();
            r.SenderName = from?.Name; r.SenderSmtpAddress = from?.Address;
            r.AddRecipients(m.To, MapiRecipientType.MAPI_TO); r.AddRecipients(m.Cc, MapiRecipientType.MAPI_CC); r.AddRecipients(m.Bcc, MapiRecipientType.MAPI_BCC);
            r.SetHeaders(string.Concat(m.Headers.Select(h => h.ToString() + "\r\n")));
            r.Categories = m.Headers["Keywords"]?.Split(',').Select(x => x.Trim()).Where(x => x != "").ToArray();
            r.ReadReceiptRequested = m.Headers.Contains(HeaderId.DispositionNotificationTo);
            if (m.Headers.Contains(HeaderId.ReturnReceiptTo)) r.Properties.Set(0x0023000B, true);
            foreach (var e in m.BodyParts)
            {
                if (e is TextPart t && !t.IsAttachment && (t.IsPlain || t.IsHtml)) continue;
                using (var ms = new MemoryStream())
                {
                    string name = (e as MimePart)?.FileName ?? e.ContentDisposition?.FileName ?? e.ContentType.Name;
                    if (e is MessagePart mp) { mp.Message.WriteTo(ms); name = name ?? (mp.Message.Subject ?? "message") + ".eml"; }
                    else if (e is MimePart p) p.Content?.DecodeTo(ms);
                    r.Attachments.Add(new MapiAttachment(name, ms.ToArray(), e.ContentType.MimeType, e.ContentId, e.ContentDisposition?.Disposition == ContentDisposition.Inline && e.ContentId != null));
                }
            }
            var sent = m.Date.Year > 1601 ? m.Date.UtcDateTime : (DateTime?)null;
            var rec = m.Headers[HeaderId.Received];
            var delivered = rec != null && DateUtils.TryParse(rec.Substring(rec.LastIndexOf(';') + 1), out var d) ? d.UtcDateTime : sent;
            r.SetTimes(sent, delivered, sent, sent);
            int imp = m.Headers.Contains(HeaderId.Importance) ? (int)m.Importance : m.XPriority < XMessagePriority.Normal ? 2 : m.XPriority > XMessagePriority.Normal ? 0 : 1;
            r.Properties.Set(0x00170003, imp);
            r.SetMessageFlags(m.Headers["X-Unsent"] == "1" ? MapiMessageFlags.MSGFLAG_UNSENT : MapiMessageFlags.MSGFLAG_READ);
            r.Finish();
            return r;
        }

        static MapiMessage FromMsg(byte[] b)
        {
            using (var msg = new Msg(new MemoryStream(b), FileAccess.Read, false))
            {
                var r = new MapiMessage { MsgBytes = b, Subject = msg.Subject, Body = msg.BodyText, InternetMessageId = msg.Id, SenderName = msg.Sender?.DisplayName, SenderSmtpAddress = msg.Sender?.Email };
                r.MessageClass = msg.GetMapiProperty("001A") as string ?? "IPM.Note";
                r.BodyHtml = msg.BodyHtml;
                foreach (var rc in msg.Recipients)
                    r.Recipients.Add(new MapiRecipient { EmailAddress = rc.Email, DisplayName = rc.DisplayName, RecipientType = rc.Type == MsgReader.Outlook.RecipientType.Cc ? MapiRecipientType.MAPI_CC : rc.Type == MsgReader.Outlook.RecipientType.Bcc ? MapiRecipientType.MAPI_BCC : MapiRecipientType.MAPI_TO });
                r.SetHeaders(msg.TransportMessageHeaders);
                r.Categories = msg.Categories?.ToArray();
                r.ReadReceiptRequested = msg.GetMapiProperty("0029") is bool rr && rr;
                foreach (var a in msg.Attachments)
                {
                    if (a is MsgReader.Outlook.Storage.Attachment at)
                        r.Attachments.Add(new MapiAttachment(at.FileName, at.Data, at.MimeType, at.ContentId, at.IsInline));
                    else if (a is Msg em)
                        using (var ms = new MemoryStream()) { em.Save(ms); r.Attachments.Add(new MapiAttachment((em.Subject ?? "message") + ".msg", ms.ToArray(), "application/vnd.ms-outlook", null, false)); }
                }
                var sent = msg.SentOn?.UtcDateTime;
                r.SetTimes(sent, msg.ReceivedOn?.UtcDateTime ?? sent, msg.CreationTime?.UtcDateTime ?? sent, msg.LastModificationTime?.UtcDateTime ?? sent);
                if (msg.Importance != null) r.Properties.Set(0x00170003, (int)msg.Importance.Value);
                r.Properties.Set(0x0E070003, msg.GetMapiProperty("0E07") as int? ?? 0);
                if (msg.Flag?.Status != null)
                {
                    r.Properties.Set(0x10900003, msg.Flag.Status == MsgReader.Outlook.FlagStatus.Complete ? 1 : 2);
                    if (msg.Task?.CompleteTime != null) r.Properties.Set(0x10910040, msg.Task.CompleteTime.Value.UtcDateTime);
                    if (msg.Task?.StartDate != null) r.SetNamed(PsetidTask, "8104", 0x40, msg.Task.StartDate.Value.UtcDateTime, "PidLidTaskStartDate");
                    if (msg.Task?.DueDate != null) r.SetNamed(PsetidTask, "8105", 0x40, msg.Task.DueDate.Value.UtcDateTime, "PidLidTaskDueDate");
                }
                r.Finish();
                return r;
            }
        }

        /// <summary>A .vcf or .ics item of the PST stand-in; its class comes from the card kind.</summary>
        internal static MapiMessage FromCard(string text, DateTime stamp)
        {
            text = text.TrimStart((char)0xFEFF); var c = Card.Parse(text);
            var r = new MapiMessage { Raw = text, MessageClass = c.Kind == "VCARD" ? "IPM.Contact" : c.Kind == "VTODO" ? "IPM.Task" : "IPM.Appointment" };
            r.Subject = Card.Text(c["SUMMARY"] ?? c["FN"]);
            r.Body = Card.Text(c["DESCRIPTION"] ?? c["NOTE"]);
            r.Categories = c["CATEGORIES"]?.Split(',').Select(Card.Text).ToArray();
            var created = c.Date("CREATED") ?? c.Date("DTSTAMP") ?? stamp;
            r.SetTimes(null, created, created, c.Date("LAST-MODIFIED") ?? c.Date("REV") ?? created);
            r.SetMessageFlags(MapiMessageFlags.MSGFLAG_READ);
            return r;
        }

        void AddRecipients(InternetAddressList l, MapiRecipientType t)
        {
            foreach (var a in l.Mailboxes) Recipients.Add(new MapiRecipient { EmailAddress = a.Address, DisplayName = a.Name, RecipientType = t });
        }

        void SetHeaders(string text)
        {
            TransportMessageHeaders = text;
            if (string.IsNullOrEmpty(text)) return;
            using (var s = new MemoryStream(Encoding.UTF8.GetBytes(text.TrimEnd() + "\r\n\r\n")))
                foreach (var h in HeaderList.Load(s)) Headers.Add(h.Field, h.Value.Trim());
        }

        internal void SetTimes(DateTime? sent, DateTime? delivered, DateTime? created, DateTime? modified)
        {
            if (sent != null) Properties.Set(0x00390040, sent.Value);
            if (delivered != null) Properties.Set(0x0E060040, delivered.Value);
            if (created != null) Properties.Set(0x30070040, created.Value);
            if (modified != null) Properties.Set(0x30080040, modified.Value);
        }

        void Finish()
        {
            Properties.Set(0x0E1B000B, Attachments.Count > 0);
            if (Attachments.Count > 0) SetMessageFlags(Flags | MapiMessageFlags.MSGFLAG_HASATTACH);
        }

        /// <summary>
        /// Categories, importance, read-receipt requests and the stored transport headers are not
        /// carried into the built MIME. Every attachment is added as a regular attachment, so
        /// inline images lose their inline placement, unlike Aspose.Email's conversion, which keeps
        /// them linked by Content-ID.
        /// </summary>
        MimeMessage BuildMime()
        {
            var m = new MimeMessage { Subject = Subject ?? "" };
            if (!string.IsNullOrEmpty(SenderSmtpAddress)) m.From.Add(new MailboxAddress(SenderName, SenderSmtpAddress));
            foreach (var r in Recipients.Where(x => !string.IsNullOrEmpty(x.EmailAddress)))
                (r.RecipientType == MapiRecipientType.MAPI_CC ? m.Cc : r.RecipientType == MapiRecipientType.MAPI_BCC ? m.Bcc : m.To).Add(new MailboxAddress(r.DisplayName, r.EmailAddress));
            if (ClientSubmitTime.Year > 1601) m.Date = ClientSubmitTime;
            if (!string.IsNullOrEmpty(InternetMessageId)) m.MessageId = InternetMessageId.Trim('<', '>', ' ');
            if (Flags.HasFlag(MapiMessageFlags.MSGFLAG_UNSENT)) m.Headers.Add("X-Unsent", "1");
            var bb = new BodyBuilder { TextBody = Body, HtmlBody = string.IsNullOrEmpty(BodyHtml) ? null : BodyHtml };
            foreach (var a in Attachments) bb.Attachments.Add(a.LongFileName ?? "attachment", a.BinaryData, ContentType.Parse(a.MimeTag ?? "application/octet-stream"));
            m.Body = bb.ToMessageBody();
            return m;
        }
    }
}
