/*
 * CSV row type; its column header must read "User Mailbox(es)".
 */
using CsvHelper.Configuration.Attributes;

namespace MsgToOffice365Implementation
{
    public class CImportDestinationUserHelper
    {
        [Name("User Mailbox(es)")]
        public string UserMailId { get; set; }
    }
}
