/*
 * One saved IMAP connector as ImapConnectionFrm reads it back from its settings file, decrypted:
 * the name it is listed under, the login, password, server and port.
 */
namespace DrabeRa
{
    public class CCredHelper
    {
        public string ConnectorName { get; set; }
        public string userEmail { get; set; }
        public string Password { get; set; }
        public string serverName { get; set; }
        public string port { get; set; }
    }
}
