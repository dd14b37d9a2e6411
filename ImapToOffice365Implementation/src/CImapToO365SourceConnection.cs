/*
 * Opens an IMAP session for a source credential, trying Chilkat first and falling back to
 * Aspose.Email only when the Chilkat attempt reports an error. The client that connected is kept
 * in a field and handed out through GetChilkatClient or GetAsposeClient. After Connect returns
 * true, callers must check which of the two is non-null.
 */
using System;

namespace ImapToOffice365Implementation
{
    public class CImapToO365SourceConnection : CLoud_Interfaces.ISourceConnection
    {

        Chilkat.Imap m_ImapChilkatCLient = null;

        Aspose.Email.Clients.Imap.ImapClient m_ImapAsposeCLient = null;

        public bool Connect(CLoud_Interfaces.ISourceCredtional iCloudCredential, ref string rstrErrMsg, int nTimeOut = 10)
        {
            bool bResult = false;
            try
            {
                string strErrMsg = string.Empty;
                // The credential is cast to CImapToO365SourceCredtional, and any other
                // implementation throws here. That exception is logged below and makes Connect
                // return false. A null port becomes 0, and a non-numeric port throws
                // FormatException with the same result.
                ImapHandler.CImapCredtional keimapCred = new ImapHandler.CImapCredtional()
                {
                    HostName = ((CImapToO365SourceCredtional)iCloudCredential).GetHostName(),
                    UserName = ((CImapToO365SourceCredtional)iCloudCredential).GetUserEmail(),
                    Password = ((CImapToO365SourceCredtional)iCloudCredential).GetPassword(),
                    Port = Convert.ToInt32(((CImapToO365SourceCredtional)iCloudCredential).GetPort()),
                };

                ImapHandler.CImapConnection imapConnection = new ImapHandler.CImapConnection();
                m_ImapChilkatCLient = imapConnection.CreateConnectionUsingChilkat(keimapCred, ref strErrMsg);

                if (!string.IsNullOrEmpty(strErrMsg))
                {
                    // The Chilkat message stays in rstrErrMsg even when the Aspose fallback then
                    // succeeds, so a true result can arrive together with a non-empty message.
                    rstrErrMsg = strErrMsg;
                    rstrErrMsg = strErrMsg;
                    strErrMsg = string.Empty;
                    m_ImapAsposeCLient = imapConnection.CreateConnectionUsingAspose(keimapCred, ref strErrMsg);
                    if (string.IsNullOrEmpty(strErrMsg))
                        bResult = true;
                    else
                        rstrErrMsg = rstrErrMsg + " " + strErrMsg;
                }
                else
                {
                    bResult = true;
                }


            }
            catch (Exception ex)
            {
                var ErrorMsg = ex.Message;
                rstrErrMsg = ErrorMsg;
                CCommonClass.CLogger CLogger = CCommonClass.CLogger.GetInstance();
                CLogger.WriteErrorLog(string.Format(" {0} {1}  {2}", ErrorMsg, ex.StackTrace, DateTime.Now));
            }
            return bResult;
        }

        public Aspose.Email.Clients.Imap.ImapClient GetAsposeClient()
        {

            return m_ImapAsposeCLient;
        }

        public Chilkat.Imap GetChilkatClient()
        {

            return m_ImapChilkatCLient;
        }
    }
}
