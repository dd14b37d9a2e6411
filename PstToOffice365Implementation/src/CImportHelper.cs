/*
 * Maps the user-name and principal-name columns of an imported CSV onto two string properties
 * through CsvHelper header attributes.
 */
using CsvHelper.Configuration.Attributes;

namespace PstToOffice365Implementation
{
    public class CImportHelper
    {
        [Name("User Name")]
        public string UserName { get; set; }

        [Name("User Principal Name")]
        public string UserMailId { get; set; }
    }
}
