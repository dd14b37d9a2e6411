/*
 * One destination mailbox of a mapping (an Office 365 user, or an IMAP login for IMAP to IMAP):
 * its address, its type ("Mailbox") and the credential the engine signs in with.
 */
using CLoud_Interfaces;

namespace ImapToOffice365Implementation
{
    public class CImapToO365DestinationObject : IDestinationObject
    {
        string m_strUserEmailId, m_strDestinationType;
        IDestinationCredtionals m_DestinationCredtional;

        public string GetUserEmailId() { return m_strUserEmailId; }
        public void setUserEmailId(string UserEmailId) { m_strUserEmailId = UserEmailId; }
        public string GetUserName() { return m_strUserEmailId; }
        public IDestinationCredtionals GetDestinationCredtional() { return m_DestinationCredtional; }
        public void SetDestinationCredtional(IDestinationCredtionals destinationCredtional) { m_DestinationCredtional = destinationCredtional; }
        public string GetDestinationType() { return m_strDestinationType; }
        public void SetDestinationType(string DestinationType) { m_strDestinationType = DestinationType; }
    }
}
