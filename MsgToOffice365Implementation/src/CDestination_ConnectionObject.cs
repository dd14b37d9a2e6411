/*
 * Gets a Graph access token from tenant credentials and keeps it for reuse. Connect copies the
 * client id, secret and tenant id into a CCredtionalInfo, asks CCreateConnection for a token, and
 * stores the token with its expiry time. GetAccessToken returns the stored token, and calls
 * Connect again with the saved credentials once that expiry has passed. Connect must therefore
 * succeed once before any token is requested.
 */
using CLoud_Interfaces;
using GraphTokenGenrator;
using System;

namespace MsgToOffice365Implementation
{
   public class CDestination_ConnectionObject:IDestinationConnection
    {
        /// <summary>
        /// Kept so GetAccessToken can reconnect without the caller passing the credentials again.
        /// </summary>
        CDestination_CredtionalObject CredtionalsObj;
        string m_AccessToken;
        DateTime m_ExpireTime;
        public bool Connect(IDestinationCredtionals destinationCredtionals, ref string strErrMessage, int nTimeOut = 10)
        {
            bool bRet = false;
            try
            {
                // The cast requires this concrete credential type. Any other
                // IDestinationCredtionals throws InvalidCastException, which the catch turns into
                // a false result.
                CredtionalsObj = (CDestination_CredtionalObject)destinationCredtionals;
                CCredtionalInfo cCredtionalInfo = new CCredtionalInfo();
                cCredtionalInfo.ClientId = CredtionalsObj.GetClientId();
                cCredtionalInfo.ClientSecret = CredtionalsObj.GetClientSecret();
                cCredtionalInfo.TenantId = CredtionalsObj.GetTenantId();
                CCreateConnection cCreateConnection = new CCreateConnection();
                if (cCreateConnection.GenrateGraphToken(cCredtionalInfo ,ref strErrMessage))
                {
                    m_AccessToken = cCredtionalInfo.AccessToken;
                    m_ExpireTime = cCredtionalInfo.ExpireTime;
                    bRet = true;
                }
                else
                {
                    bRet = false;
                }
            }
            catch (Exception Ex)
            {
                string strExMessage = Ex.Message;
                strErrMessage = strExMessage;
            }
            return bRet;
        }

        public string GetAccessToken(ref string strErrorMessage)
        {
            // Before the first Connect, m_ExpireTime holds DateTime.MinValue, so this branch runs.
            // An empty string return means the reconnect failed.
            if (DateTime.Now > m_ExpireTime)
            {
                if (Connect(CredtionalsObj, ref strErrorMessage, 10))
                {
                    return m_AccessToken;
                }
                else
                {
                    return string.Empty;
                }
            }
            else
                return m_AccessToken;
        }
    }
}
