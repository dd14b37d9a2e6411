/*
 * Pairs an Aspose MAPI message with a string identifier.
 */
using Aspose.Email.Mapi;

namespace ImapToOffice365Implementation
{
    public class CMapiMail
    {
        public MapiMessage mapiMessage { get; set; }

        public string Id { get; set; }
    }
}
