/*
 * Holds one user to import, with a name, a mail address and a selection flag.
 */
namespace PstToOffice365Implementation
{
    public class CImportUser
    {
        public string UserName { get; set; }
        public string UserMailId { get; set; }
        public bool bSelected { get; set; }
    }
}
