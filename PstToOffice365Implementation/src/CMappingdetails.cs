/*
 * One row of the mapping CSV. CsvHelper binds each property to the column whose header text is in
 * its Name attribute, giving the source file path, the target mailbox, and the tenant, client id
 * and client secret used for modern authentication.
 */
using CsvHelper.Configuration.Attributes;

namespace PstToOffice365Implementation
{
    public class CMappingdetails
    {
        [Name("Source PST/OST File(s)(Applicable only for Import PST/OST to Office 365)")]
        public string SourceFilePath { get; set; }

        [Name("Office 365 Mailbox (targetuser@onmicrosoft.com)")]
        public string Mailbox { get; set; }

        [Name("Tenant name for modern auth")]
        public string destinationTenant { get; set; }

        [Name("Client ID for modern auth")]
        public string destinationClientId { get; set; }

        [Name("Client Secret for modern auth")]
        public string destinationClientSecret { get; set; }
    }
}
