/*
 * Stand-in for Aspose.Email's MAPI contact, calendar and task items (Aspose.Email.Mapi), made by
 * MapiMessage.ToMapiMessageItem from the item's source: a vCard (.vcf), an iCalendar VEVENT/VTODO (.ics)
 * or an Outlook .msg (through MsgReader). Card reads the vCard/iCalendar lines of the first VCARD, VEVENT
 * or VTODO (nested blocks such as VALARM are skipped). A .msg appointment is first written as ICS, so
 * MapiCalendar.Save(Ics) always writes the source calendar back, with the RRULE's UNTIL set to the date of
 * Recurrence.ClipEnd. Recurrence is read from RRULE only.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Aspose.Email.Calendar;
using Msg = MsgReader.Outlook.Storage.Message;

namespace Aspose.Email.Mapi
{
    internal class Card
    {
        public string Kind;
        public bool HasAlarm;
        public readonly List<string[]> Props = new List<string[]>(); // name, parameters, value
        public string this[string name] => Props.FirstOrDefault(p => p[0] == name)?[2];
        public IEnumerable<string[]> All(string name) => Props.Where(p => p[0] == name);
        public DateTime? Date(string name) { var p = Props.FirstOrDefault(x => x[0] == name); return p == null ? null : ParseDate(p, out _); }

        public static Card Parse(string text)
        {
            var c = new Card(); int depth = 0;
            foreach (var line in Regex.Replace(text, @"\r?\n[ \t]", "").Split('\n'))
            {
                var l = line.TrimEnd('\r'); int i = 0; bool q = false;
                for (; i < l.Length && (q || l[i] != ':'); i++) if (l[i] == '"') q = !q;
                if (i >= l.Length) continue;
                string head = l.Substring(0, i), v = l.Substring(i + 1); int s = head.IndexOf(';');
                var n = (s < 0 ? head : head.Substring(0, s)).ToUpperInvariant(); n = n.Substring(n.LastIndexOf('.') + 1);
                var u = v.Trim().ToUpperInvariant();
                if (n == "BEGIN") { if (c.Kind == null && (u == "VEVENT" || u == "VTODO" || u == "VCARD")) { c.Kind = u; depth = 1; } else if (c.Kind != null) { depth++; c.HasAlarm |= u == "VALARM"; } }
                else if (n == "END") { if (c.Kind != null && --depth == 0) break; }
                else if (depth == 1) c.Props.Add(new[] { n, s < 0 ? "" : head.Substring(s + 1), v });
            }
            return c;
        }
        public static string Param(string[] p, string key) { var m = Regex.Match(p[1], "(?:^|;)" + key + "=(\"[^\"]*\"|[^;]*)", RegexOptions.IgnoreCase); return m.Success ? m.Groups[1].Value.Trim('"') : null; }
        public static bool Has(string[] p, string type) => p[1].ToUpperInvariant().Contains(type);
        public static string Text(string v) => v == null ? null : Regex.Replace(v.Trim(), @"\\(.)", m => m.Groups[1].Value == "n" || m.Groups[1].Value == "N" ? "\n" : m.Groups[1].Value);
        public static string Esc(string v) => (v ?? "").Replace("\\", "\\\\").Replace(";", "\\;").Replace(",", "\\,").Replace("\r", "").Replace("\n", "\\n");
        public static string[] Parts(string v) => (v ?? "").Split(';').Select(x => Text(x) == "" ? null : Text(x)).Concat(new string[7]).ToArray();

        /// <summary>UTC for "...Z" or a TZID this machine knows, else as written.</summary>
        public static DateTime? ParseDate(string[] p, out bool dateOnly)
        {
            var v = p[2].Trim(); dateOnly = v.Length == 8 || v.Length == 10;
            if (!DateTime.TryParseExact(v.TrimEnd('Z'), new[] { "yyyyMMdd'T'HHmmss", "yyyyMMdd", "yyyy-MM-dd", "yyyy-MM-dd'T'HH:mm:ss" }, CultureInfo.InvariantCulture, DateTimeStyles.None, out var d)) return null;
            if (v.EndsWith("Z")) return DateTime.SpecifyKind(d, DateTimeKind.Utc);
            var tz = Param(p, "TZID");
            if (tz != null) try { return TimeZoneInfo.ConvertTimeToUtc(d, TimeZoneInfo.FindSystemTimeZoneById(tz)); } catch (Exception) { }
            return d;
        }
    }

    #region Contact
    public class MapiContactNamePropertySet
    {
        public string DisplayName { get; set; }
        public string DisplayNamePrefix { get; set; }
        public string GivenName { get; set; }
        public string MiddleName { get; set; }
        public string Surname { get; set; }
        public string Generation { get; set; }
        public string Nickname { get; set; }
        public string FileUnder { get; set; }
    }
    public class MapiContactTelephonePropertySet
    {
        public string AssistantTelephoneNumber { get; set; }
        public string BusinessTelephoneNumber { get; set; }
        public string Business2TelephoneNumber { get; set; }
        public string CallbackTelephoneNumber { get; set; }
        public string CarTelephoneNumber { get; set; }
        public string CompanyMainTelephoneNumber { get; set; }
        public string HomeTelephoneNumber { get; set; }
        public string Home2TelephoneNumber { get; set; }
        public string IsdnNumber { get; set; }
        public string MobileTelephoneNumber { get; set; }
        public string OtherTelephoneNumber { get; set; }
        public string PagerTelephoneNumber { get; set; }
        public string PrimaryTelephoneNumber { get; set; }
        public string RadioTelephoneNumber { get; set; }
        public string TelexNumber { get; set; }
        public string TtyTddPhoneNumber { get; set; }
    }
    public class MapiContactElectronicAddress
    {
        public string EmailAddress { get; set; }
        public string DisplayName { get; set; }
        public string FaxNumber { get; set; }
    }
    public class MapiContactElectronicAddressPropertySet
    {
        public MapiContactElectronicAddress Email1 { get; } = new MapiContactElectronicAddress();
        public MapiContactElectronicAddress Email2 { get; } = new MapiContactElectronicAddress();
        public MapiContactElectronicAddress Email3 { get; } = new MapiContactElectronicAddress();
        public MapiContactElectronicAddress HomeFax { get; set; }
        public MapiContactElectronicAddress BusinessFax { get; set; }
        public MapiContactElectronicAddress PrimaryFax { get; set; }
    }
    public class MapiContactPhysicalAddress
    {
        public string Street { get; set; }
        public string City { get; set; }
        public string StateOrProvince { get; set; }
        public string PostalCode { get; set; }
        public string Country { get; set; }
        internal static MapiContactPhysicalAddress Of(string street, string city, string state, string postal, string country) =>
            new[] { street, city, state, postal, country }.All(string.IsNullOrEmpty) ? null
            : new MapiContactPhysicalAddress { Street = street, City = city, StateOrProvince = state, PostalCode = postal, Country = country };
    }
    public class MapiContactPhysicalAddressPropertySet
    {
        public MapiContactPhysicalAddress HomeAddress { get; set; }
        public MapiContactPhysicalAddress WorkAddress { get; set; }
        public MapiContactPhysicalAddress OtherAddress { get; set; }
    }
    public class MapiContactPersonalInfoPropertySet
    {
        public string SpouseName { get; set; }
        public string BusinessHomePage { get; set; }
        public string InstantMessagingAddress { get; set; }
        public string FreeBusyLocation { get; set; }
    }
    public class MapiContactProfessionalPropertySet
    {
        public string Assistant { get; set; }
        public string CompanyName { get; set; }
        public string DepartmentName { get; set; }
        public string Profession { get; set; }
        public string ManagerName { get; set; }
        public string OfficeLocation { get; set; }
        public string Title { get; set; }
    }
    public class MapiContactEventPropertySet { public DateTime Birthday { get; set; } }

    public class MapiContact : MapiMessageItemBase
    {
        public MapiContactNamePropertySet NameInfo { get; } = new MapiContactNamePropertySet();
        public MapiContactTelephonePropertySet Telephones { get; } = new MapiContactTelephonePropertySet();
        public MapiContactElectronicAddressPropertySet ElectronicAddresses { get; } = new MapiContactElectronicAddressPropertySet();
        public MapiContactPhysicalAddressPropertySet PhysicalAddresses { get; } = new MapiContactPhysicalAddressPropertySet();
        public MapiContactPersonalInfoPropertySet PersonalInfo { get; } = new MapiContactPersonalInfoPropertySet();
        public MapiContactProfessionalPropertySet ProfessionalInfo { get; } = new MapiContactProfessionalPropertySet();
        public MapiContactEventPropertySet Events { get; } = new MapiContactEventPropertySet();

        internal static MapiContact From(MapiMessage m)
        {
            var c = new MapiContact(); c.CopyFrom(m);
            c.NameInfo.DisplayName = m.Subject;
            if (m.Raw != null) c.ReadVcard(Card.Parse(m.Raw));
            else if (m.MsgBytes != null) using (var msg = new Msg(new MemoryStream(m.MsgBytes), FileAccess.Read, false)) c.ReadMsg(msg.Contact);
            return c;
        }

        void ReadVcard(Card v)
        {
            var n = Card.Parts(v["N"]); var ni = NameInfo;
            ni.Surname = n[0]; ni.GivenName = n[1]; ni.MiddleName = n[2]; ni.DisplayNamePrefix = n[3]; ni.Generation = n[4];
            ni.Nickname = Card.Text(v["NICKNAME"]);
            var e = ElectronicAddresses; var mails = new[] { e.Email1, e.Email2, e.Email3 }; int k = 0;
            foreach (var p in v.All("EMAIL").Take(3)) { mails[k].EmailAddress = p[2].Trim(); mails[k++].DisplayName = ni.DisplayName; }
            var t = Telephones;
            foreach (var p in v.All("TEL"))
            {
                var num = p[2].Trim();
                if (Card.Has(p, "FAX"))
                {
                    var f = new MapiContactElectronicAddress { FaxNumber = num };
                    if (Card.Has(p, "HOME")) e.HomeFax = f; else if (Card.Has(p, "WORK")) e.BusinessFax = f; else e.PrimaryFax = f;
                }
                else if (Card.Has(p, "CELL")) t.MobileTelephoneNumber = t.MobileTelephoneNumber ?? num;
                else if (Card.Has(p, "PAGER")) t.PagerTelephoneNumber = num;
                else if (Card.Has(p, "CAR")) t.CarTelephoneNumber = num;
                else if (Card.Has(p, "ISDN")) t.IsdnNumber = num;
                else if (Card.Has(p, "HOME")) { if (t.HomeTelephoneNumber == null) t.HomeTelephoneNumber = num; else t.Home2TelephoneNumber = num; }
                else if (Card.Has(p, "WORK")) { if (t.BusinessTelephoneNumber == null) t.BusinessTelephoneNumber = num; else t.Business2TelephoneNumber = num; }
                else t.OtherTelephoneNumber = num;
            }
            var pa = PhysicalAddresses;
            foreach (var p in v.All("ADR"))
            {
                var a = Card.Parts(p[2]); var adr = MapiContactPhysicalAddress.Of(a[2], a[3], a[4], a[5], a[6]);
                if (Card.Has(p, "HOME")) pa.HomeAddress = adr; else if (Card.Has(p, "WORK")) pa.WorkAddress = adr; else pa.OtherAddress = adr;
            }
            var org = Card.Parts(v["ORG"]);
            ProfessionalInfo.CompanyName = org[0]; ProfessionalInfo.DepartmentName = org[1];
            ProfessionalInfo.Title = Card.Text(v["TITLE"]); ProfessionalInfo.Profession = Card.Text(v["ROLE"]);
            PersonalInfo.BusinessHomePage = Card.Text(v["URL"]);
            PersonalInfo.InstantMessagingAddress = Card.Text(v["IMPP"] ?? v["X-MS-IMADDRESS"]);
            Events.Birthday = v.Date("BDAY") ?? default;
        }

        void ReadMsg(MsgReader.Outlook.Storage.Contact x)
        {
            if (x == null) return;
            var ni = NameInfo;
            ni.DisplayName = x.DisplayName ?? ni.DisplayName; ni.GivenName = x.GivenName; ni.Surname = x.SurName; ni.MiddleName = x.MiddleName; ni.DisplayNamePrefix = x.Prefix; ni.Generation = x.Generation;
            var e = ElectronicAddresses;
            e.Email1.EmailAddress = x.Email1EmailAddress; e.Email1.DisplayName = x.Email1DisplayName;
            e.Email2.EmailAddress = x.Email2EmailAddress; e.Email2.DisplayName = x.Email2DisplayName;
            e.Email3.EmailAddress = x.Email3EmailAddress; e.Email3.DisplayName = x.Email3DisplayName;
            if (x.HomeFaxNumber != null) e.HomeFax = new MapiContactElectronicAddress { FaxNumber = x.HomeFaxNumber };
            if (x.BusinessFaxNumber != null) e.BusinessFax = new MapiContactElectronicAddress { FaxNumber = x.BusinessFaxNumber };
            if (x.PrimaryFaxNumber != null) e.PrimaryFax = new MapiContactElectronicAddress { FaxNumber = x.PrimaryFaxNumber };
            var t = Telephones;
            t.AssistantTelephoneNumber = x.AssistantTelephoneNumber; t.BusinessTelephoneNumber = x.BusinessTelephoneNumber; t.Business2TelephoneNumber = x.BusinessTelephoneNumber2;
            t.CallbackTelephoneNumber = x.CallbackTelephoneNumber; t.CarTelephoneNumber = x.CarTelephoneNumber; t.CompanyMainTelephoneNumber = x.CompanyMainTelephoneNumber;
            t.HomeTelephoneNumber = x.HomeTelephoneNumber; t.Home2TelephoneNumber = x.HomeTelephoneNumber2; t.IsdnNumber = x.ISDNNumber; t.MobileTelephoneNumber = x.CellularTelephoneNumber;
            t.OtherTelephoneNumber = x.OtherTelephoneNumber; t.PagerTelephoneNumber = x.BeeperTelephoneNumber; t.PrimaryTelephoneNumber = x.PrimaryTelephoneNumber;
            t.RadioTelephoneNumber = x.RadioTelephoneNumber; t.TelexNumber = x.TelexNumber; t.TtyTddPhoneNumber = x.TextTelephone;
            var pa = PhysicalAddresses;
            pa.HomeAddress = MapiContactPhysicalAddress.Of(x.HomeAddressStreet, x.HomeAddressCity, x.HomeAddressState, x.HomeAddressPostalCode, x.HomeAddressCountry);
            pa.WorkAddress = MapiContactPhysicalAddress.Of(x.BusinessAddressStreet, x.BusinessAddressCity, x.BusinessAddressState, x.BusinessAddressPostalCode, x.BusinessAddressCountry);
            pa.OtherAddress = MapiContactPhysicalAddress.Of(x.OtherAddressStreet, x.OtherAddressCity, x.OtherAddressState, x.OtherAddressPostalCode, x.OtherAddressCountry);
            var pr = ProfessionalInfo;
            pr.CompanyName = x.Company; pr.DepartmentName = x.Department; pr.Profession = x.Profession; pr.Title = x.Function; pr.Assistant = x.AssistantName;
            PersonalInfo.SpouseName = x.SpouseName; PersonalInfo.BusinessHomePage = x.BusinessHomePage; PersonalInfo.InstantMessagingAddress = x.InstantMessagingAddress;
            Events.Birthday = x.Birthday?.DateTime ?? default;
        }
    }
    #endregion

    #region Calendar and task
    public enum MapiCalendarBusyStatus { Free, Tentative, Busy, OutOfOffice }
    public enum MapiCalendarRecurrenceFrequency { None, Daily, Weekly, Monthly, Yearly }
    public enum MapiCalendarRecurrencePatternType { Day, Week, Month, MonthNth }
    public enum MapiCalendarRecurrenceEndType { NeverEnd, EndAfterDate, EndAfterNOccurrences }
    public enum MapiTaskStatus { NotStarted, InProgress, Complete, Waiting, Deferred }

    public class MapiCalendarTimeZone { public string KeyName { get; internal set; } }

    public class MapiRecurrencePattern
    {
        public MapiCalendarRecurrenceFrequency Frequency { get; set; }
        public MapiCalendarRecurrencePatternType PatternType { get; set; }
        public DayOfWeek WeekStartDay { get; set; }
        public uint Period { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public MapiCalendarRecurrenceEndType EndType { get; set; }
        public uint OccurrenceCount { get; set; }

        /// <summary>
        /// Only FREQ, INTERVAL, COUNT, UNTIL and WKST are read, and the result is always this base
        /// class. The days, month days and months of BYDAY, BYMONTHDAY or BYMONTH are not kept,
        /// except that a numbered BYDAY or a BYSETPOS picks MonthNth. Aspose.Email hands out
        /// frequency-specific pattern classes that carry those values.
        /// </summary>
        internal static MapiRecurrencePattern FromRRule(string rule, DateTime start)
        {
            if (rule == null) return null;
            var d = new Dictionary<string, string>();
            foreach (var kv in rule.Trim().Split(';').Select(x => x.Split('=')).Where(x => x.Length == 2)) d[kv[0].ToUpperInvariant()] = kv[1].ToUpperInvariant();
            string G(string k) => d.TryGetValue(k, out var x) ? x : null;
            var f = G("FREQ");
            var r = new MapiRecurrencePattern { StartDate = start, EndDate = DateTime.MaxValue.Date, Period = uint.TryParse(G("INTERVAL"), out var i) ? i : 1 };
            r.Frequency = f == "DAILY" ? MapiCalendarRecurrenceFrequency.Daily : f == "WEEKLY" ? MapiCalendarRecurrenceFrequency.Weekly : f == "MONTHLY" ? MapiCalendarRecurrenceFrequency.Monthly : f == "YEARLY" ? MapiCalendarRecurrenceFrequency.Yearly : MapiCalendarRecurrenceFrequency.None;
            r.PatternType = f == "DAILY" ? MapiCalendarRecurrencePatternType.Day : f == "WEEKLY" ? MapiCalendarRecurrencePatternType.Week
                : G("BYSETPOS") != null || Regex.IsMatch(G("BYDAY") ?? "", @"\d") ? MapiCalendarRecurrencePatternType.MonthNth : MapiCalendarRecurrencePatternType.Month;
            if (uint.TryParse(G("COUNT"), out var n)) { r.OccurrenceCount = n; r.EndType = MapiCalendarRecurrenceEndType.EndAfterNOccurrences; }
            else if (G("UNTIL") != null) { r.EndDate = Card.ParseDate(new[] { "", "", G("UNTIL") }, out _) ?? r.EndDate; r.EndType = MapiCalendarRecurrenceEndType.EndAfterDate; }
            r.WeekStartDay = (DayOfWeek)Math.Max(0, Array.IndexOf(new[] { "SU", "MO", "TU", "WE", "TH", "FR", "SA" }, G("WKST")));
            return r;
        }
        internal string Describe() => $"Occurs every {Period} {new[] { "", "day", "week", "month", "year" }[(int)Frequency]}(s) effective {StartDate:yyyy-MM-dd}"
            + (EndType == MapiCalendarRecurrenceEndType.EndAfterDate ? $" until {EndDate:yyyy-MM-dd}" : EndType == MapiCalendarRecurrenceEndType.EndAfterNOccurrences ? $" for {OccurrenceCount} occurrence(s)" : "");
    }

    public class MapiCalendarEventRecurrence
    {
        public MapiRecurrencePattern RecurrencePattern { get; set; }
        public DateTime ClipStart { get; set; }
        public DateTime ClipEnd { get; set; }
        public MapiCalendarTimeZone AppointmentTimeZoneDefinitionRecur { get; set; }
    }

    public class MapiCalendarAttendees { public List<MapiRecipient> AppointmentRecipients { get; } = new List<MapiRecipient>(); }

    public class MapiCalendar : MapiMessageItemBase
    {
        static readonly Guid PsetidAppointment = new Guid("00062002-0000-0000-C000-000000000046");
        string Ics;
        public string Location { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public bool IsAllDay { get; set; }
        public MapiCalendarTimeZone StartDateTimeZone { get; set; }
        public MapiCalendarTimeZone EndDateTimeZone { get; set; }
        public bool ReminderSet { get; set; }
        public bool AppointmentCounterProposal { get; set; }
        public MapiCalendarBusyStatus BusyStatus { get; set; }
        public MapiRecipient Organizer { get; set; }
        public MapiCalendarAttendees Attendees { get; } = new MapiCalendarAttendees();
        public MapiCalendarEventRecurrence Recurrence { get; set; }

        /// <summary>Writes the source calendar (UTF-8), its RRULE's UNTIL set to Recurrence.ClipEnd's date.</summary>
        public void Save(Stream stream, AppointmentSaveFormat format)
        {
            // Only the source calendar text is written back, with just the RRULE's UNTIL changed,
            // so changes to Location, StartDate, Attendees or other properties of this object do
            // not reach the output, and the format argument is ignored; Aspose.Email builds the
            // ICS from the item's current properties.
            var t = Ics;
            if (Recurrence != null && Recurrence.ClipEnd.Year > 1)
                t = Regex.Replace(t, @"(RRULE:[^\r\n]*UNTIL=)[0-9TZ]+", m => m.Groups[1].Value + Recurrence.ClipEnd.ToString("yyyyMMdd"));
            var b = Encoding.UTF8.GetBytes(t); stream.Write(b, 0, b.Length);
        }

        /// <summary>
        /// For an appointment that came as .msg, only subject, body, start, end, location,
        /// organizer and attendees pass through the generated ICS. Busy status, reminder, privacy
        /// and recurrence are therefore not taken from the .msg here: they come out as Busy, false,
        /// public and null. Aspose.Email reads them from the message's own properties.
        /// </summary>
        internal static MapiCalendar From(MapiMessage m)
        {
            var c = new MapiCalendar { Ics = m.Raw ?? IcsOf(m) }; c.CopyFrom(m);
            var v = Card.Parse(c.Ics);
            c.Location = Card.Text(v["LOCATION"]);
            var s = v.All("DTSTART").FirstOrDefault(); var e = v.All("DTEND").FirstOrDefault();
            bool allDay = false;
            if (s != null) { c.StartDate = Card.ParseDate(s, out allDay) ?? default; c.StartDateTimeZone = Zone(s); }
            c.IsAllDay = allDay;
            c.EndDate = (e != null ? Card.ParseDate(e, out _) : null) ?? c.StartDate; c.EndDateTimeZone = Zone(e);
            var o = v.All("ORGANIZER").FirstOrDefault();
            if (o != null) c.Organizer = Recipient(o, MapiRecipientType.MAPI_ORIG);
            foreach (var a in v.All("ATTENDEE"))
            {
                var role = Card.Param(a, "ROLE")?.ToUpperInvariant();
                c.Attendees.AppointmentRecipients.Add(Recipient(a, role == "OPT-PARTICIPANT" ? MapiRecipientType.MAPI_CC : role == "NON-PARTICIPANT" ? MapiRecipientType.MAPI_BCC : MapiRecipientType.MAPI_TO));
            }
            var busy = (v["X-MICROSOFT-CDO-BUSYSTATUS"] ?? (v["TRANSP"]?.Trim().ToUpperInvariant() == "TRANSPARENT" ? "FREE" : "BUSY")).Trim().ToUpperInvariant();
            c.BusyStatus = busy == "FREE" ? MapiCalendarBusyStatus.Free : busy == "TENTATIVE" ? MapiCalendarBusyStatus.Tentative : busy == "OOF" ? MapiCalendarBusyStatus.OutOfOffice : MapiCalendarBusyStatus.Busy;
            c.ReminderSet = v.HasAlarm;
            c.AppointmentCounterProposal = v["X-MICROSOFT-DISALLOW-COUNTER"]?.Trim().ToUpperInvariant() != "TRUE";
            var cls = v["CLASS"]?.Trim().ToUpperInvariant();
            c.Properties.Set(0x00360003, cls == "PRIVATE" ? 2 : cls == "CONFIDENTIAL" ? 3 : 0);
            var p = MapiRecurrencePattern.FromRRule(v["RRULE"], c.StartDate);
            if (p != null)
            {
                c.Recurrence = new MapiCalendarEventRecurrence { RecurrencePattern = p, ClipStart = p.StartDate, ClipEnd = p.EndDate, AppointmentTimeZoneDefinitionRecur = c.StartDateTimeZone };
                c.SetNamed(PsetidAppointment, "8232", 0x1F, p.Describe(), "PidLidRecurrencePattern");
            }
            return c;
        }

        static MapiCalendarTimeZone Zone(string[] p) { var z = p == null ? null : Card.Param(p, "TZID"); return z == null ? null : new MapiCalendarTimeZone { KeyName = z }; }
        static MapiRecipient Recipient(string[] p, MapiRecipientType t) =>
            new MapiRecipient { EmailAddress = Regex.Replace(p[2].Trim(), "^mailto:", "", RegexOptions.IgnoreCase), DisplayName = Card.Param(p, "CN"), RecipientType = t };

        /// <summary>ICS for a calendar item that came as .msg (start, end and location through MsgReader).</summary>
        static string IcsOf(MapiMessage m)
        {
            DateTimeOffset? s = null, e = null; string loc = null;
            if (m.MsgBytes != null)
                using (var msg = new Msg(new MemoryStream(m.MsgBytes), FileAccess.Read, false)) { s = msg.Appointment?.Start; e = msg.Appointment?.End; loc = msg.Appointment?.Location; }
            var sb = new StringBuilder("BEGIN:VCALENDAR\r\nVERSION:2.0\r\nPRODID:-//Aspose.Email stand-in//EN\r\nBEGIN:VEVENT\r\n");
            var hash = System.Security.Cryptography.MD5.Create().ComputeHash(m.MsgBytes ?? Encoding.UTF8.GetBytes(m.Subject ?? ""));
            sb.Append("UID:" + (m.InternetMessageId?.Trim('<', '>') ?? new Guid(hash).ToString()) + "\r\n");
            if (s != null) sb.Append("DTSTART:" + s.Value.UtcDateTime.ToString("yyyyMMdd'T'HHmmss'Z'") + "\r\n");
            if (e != null) sb.Append("DTEND:" + e.Value.UtcDateTime.ToString("yyyyMMdd'T'HHmmss'Z'") + "\r\n");
            sb.Append("SUMMARY:" + Card.Esc(m.Subject) + "\r\n");
            if (loc != null) sb.Append("LOCATION:" + Card.Esc(loc) + "\r\n");
            if (m.Body != null) sb.Append("DESCRIPTION:" + Card.Esc(m.Body) + "\r\n");
            if (!string.IsNullOrEmpty(m.SenderSmtpAddress)) sb.Append($"ORGANIZER;CN=\"{m.SenderName}\":mailto:{m.SenderSmtpAddress}\r\n");
            foreach (var r in m.Recipients)
                sb.Append($"ATTENDEE;ROLE={(r.RecipientType == MapiRecipientType.MAPI_CC ? "OPT-PARTICIPANT" : r.RecipientType == MapiRecipientType.MAPI_BCC ? "NON-PARTICIPANT" : "REQ-PARTICIPANT")};CN=\"{r.DisplayName}\":mailto:{r.EmailAddress}\r\n");
            return sb.Append("END:VEVENT\r\nEND:VCALENDAR\r\n").ToString();
        }
    }

    public class MapiTask : MapiMessageItemBase
    {
        public DateTime StartDate { get; set; }
        public DateTime DueDate { get; set; }
        public DateTime DateCompleted { get; set; }
        public bool ReminderSet { get; set; }
        public DateTime ReminderTime { get; set; }
        public MapiTaskStatus Status { get; set; }
        public MapiRecurrencePattern Recurrence { get; set; }

        /// <summary>
        /// ReminderTime is never set here. For a .msg task, ReminderSet and Recurrence also stay
        /// false and null, while Aspose.Email fills all three from the task's properties.
        /// </summary>
        internal static MapiTask From(MapiMessage m)
        {
            var t = new MapiTask(); t.CopyFrom(m);
            if (m.Raw != null)
            {
                var v = Card.Parse(m.Raw);
                t.StartDate = v.Date("DTSTART") ?? default; t.DueDate = v.Date("DUE") ?? default; t.DateCompleted = v.Date("COMPLETED") ?? default;
                var st = v["STATUS"]?.Trim().ToUpperInvariant();
                t.Status = st == "IN-PROCESS" ? MapiTaskStatus.InProgress : st == "COMPLETED" ? MapiTaskStatus.Complete : st == "CANCELLED" ? MapiTaskStatus.Deferred : MapiTaskStatus.NotStarted;
                t.ReminderSet = v.HasAlarm;
                t.Recurrence = MapiRecurrencePattern.FromRRule(v["RRULE"], t.StartDate);
            }
            else if (m.MsgBytes != null)
                using (var msg = new Msg(new MemoryStream(m.MsgBytes), FileAccess.Read, false))
                {
                    var x = msg.Task;
                    if (x == null) return t;
                    t.StartDate = x.StartDate?.UtcDateTime ?? default; t.DueDate = x.DueDate?.UtcDateTime ?? default; t.DateCompleted = x.CompleteTime?.UtcDateTime ?? default;
                    t.Status = x.Status == null ? MapiTaskStatus.NotStarted : (MapiTaskStatus)(int)x.Status.Value;
                }
            return t;
        }
    }
    #endregion
}
