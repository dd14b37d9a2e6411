/*
 * Supplies the fixed prompt text and image-list indexes shown for the IMAP source side and the
 * Office 365 destination side. All four values are set when the object is created
 * (CImapToImapModuleHelper sets its own destination text) and never change afterwards, so every
 * call returns the same text or index.
 */
namespace ImapToOffice365Implementation
{
    public class CImapToO365ModuleHelper : CLoud_Interfaces.IModuleHelper
    {
        protected string SourceModuleText = "Use the 'Connect' button to add single/multiple IMAP\r\nMailbox(es) for Migration";
        protected string DestinationModuleText = "Use the 'Connect' button to add single/multiple Office 365\r\nMailbox(es) Users";
        protected int iSourceImageIndex = 0, DestinationImageIndex = 1;

        public int GetDestinationModuleImageIndex()
        {
            return DestinationImageIndex;
        }

        public string GetDestinationModuleText()
        {
            return DestinationModuleText;
        }

        public int GetSourceModuleImageIndex()
        {
            return iSourceImageIndex;
        }

        public string GetSourceModuleText()
        {
            return SourceModuleText;
        }
    }
}
