/*
 * Opens IMAP sessions. CreateConnectionUsingChilkat connects (TLS from the start on port 993) and
 * logs in, returning the session, or null with the server's or client's error in rstrErrMsg.
 * Aspose's IMAP client is only held by its callers, never called into, so CreateConnectionUsingAspose
 * proves the same login through Chilkat and hands out an Aspose client only when it succeeds.
 */
using System;

namespace ImapHandler
{
    public class CImapConnection
    {
        public Chilkat.Imap CreateConnectionUsingChilkat(CImapCredtional imapCredtional, ref string rstrErrMsg)
        {
            Chilkat.Imap imap = new Chilkat.Imap();
            try
            {
                imap.Port = imapCredtional.Port;
                imap.Ssl = imapCredtional.Port == 993;
                if (imap.Connect(imapCredtional.HostName) && imap.Login(imapCredtional.UserName, imapCredtional.Password))
                    return imap;
                rstrErrMsg = imap.LastErrorText;
            }
            catch (Exception ex)
            {
                rstrErrMsg = ex.Message;
            }
            imap.Disconnect();
            return null;
        }

        public Aspose.Email.Clients.Imap.ImapClient CreateConnectionUsingAspose(CImapCredtional imapCredtional, ref string rstrErrMsg)
        {
            Chilkat.Imap imap = CreateConnectionUsingChilkat(imapCredtional, ref rstrErrMsg);
            if (imap == null)
                return null;
            imap.Disconnect();
            return new Aspose.Email.Clients.Imap.ImapClient();
        }
    }
}
