/*
 * Stores the IMAP host, login email, password and port as strings for the connection code to read
 * back. It also serves as a destination credential (same four values): an IMAP login for IMAP to
 * IMAP, or for Office 365 the tenant id as host name, client id as port and secret as password,
 * which is how the engine reads them. No value is validated. The port stays text until it goes
 * through Convert.ToInt32, where null becomes 0 and non-numeric text throws.
 */
namespace ImapToOffice365Implementation
{
    public class CImapToO365SourceCredtional : CLoud_Interfaces.ISourceCredtional, CLoud_Interfaces.IDestinationCredtionals
    {  
        string m_UserEmail, m_Hostname, m_Password;
        string m_Port;


        public string GetHostName()
        {
            return m_Hostname;
        }

        public void SetHostName(string HostName)
        {
            m_Hostname = HostName;
        }

        public string GetPassword()
        {
            return m_Password;
        }

        public void SetPassword(string Password)
        {
            m_Password = Password;
        }

        public string GetUserEmail()
        {
            return m_UserEmail;
        }

        public void SetUserEmail(string UserEmail)
        {
            m_UserEmail = UserEmail;
        }

        public string GetPort()
        {
            return m_Port;
        }

        public void SetPort(string Port)
        {
            m_Port = Port;
        }
    }
}
