/*
 * Holds one migration target: its address, ids and type, display name, selection flag and the
 * credentials used to reach it. When CsvHelper reads or writes a mapping file, MailId is bound to
 * the CSV column whose header is given in its Name attribute.
 */
using CsvHelper.Configuration.Attributes;
using GraphTokenGenrator;

namespace PstToOffice365Implementation
{
    public class CDestination
    {
        [Name("User Mailbox(es)\\Group mail Id")]
        public string MailId { get; set; }

        public string Id { get; set; }
        public string Type { get; set; }

        public string DestinationType { get; set; }

        public bool IsSelected { get; set; }

        public string DisplayName { get; set; }

        public CCredtionalInfo CredtionalInfo { get; set; }
    }
}
