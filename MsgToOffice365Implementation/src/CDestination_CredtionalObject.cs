/*
 * Holds the tenant id, client id and client secret. CDestination_ConnectionObject passes these on
 * to get a Graph token, and the job factory fills them from the saved job. Values are stored as
 * given, with no checks. Each getter returns null until its matching setter has run.
 */
using CLoud_Interfaces;
using System;

namespace MsgToOffice365Implementation
{
    public class CDestination_CredtionalObject:IDestinationCredtionals
    {
        string m_ClientId;
        string m_ClientSecret;
        string m_TenantId;
        public string GetClientId()
        {
            return m_ClientId;
        }

        public void SetClientId(string strClientId)
        {
            m_ClientId = strClientId;
        }

        public string GetClientSecret()
        {
            return m_ClientSecret;
        }

        public void SetClientSecret(string strClientSecret)
        {
            m_ClientSecret = strClientSecret;
        }

        public string GetTenantId()
        {
            return m_TenantId;
        }

        public void SetTenantId(string strTenantId)
        {
            m_TenantId = strTenantId;
        }

        /// <summary>
        /// Host name, password, user email and port belong to the shared credential interface but
        /// have no storage here. Every such getter and setter throws NotSupportedException, so
        /// callers must use only the tenant, client id and secret members.
        /// </summary>
        public string GetHostName()
        {
            throw new NotSupportedException();
        }

        public void SetHostName(string HostName)
        {
            throw new NotSupportedException();
        }

        public string GetPassword()
        {
            throw new NotSupportedException();
        }

        public void SetPassword(string Password)
        {
            throw new NotSupportedException();
        }

        public string GetUserEmail()
        {
            throw new NotSupportedException();
        }

        public void SetUserEmail(string UserEmail)
        {
            throw new NotSupportedException();
        }

        public string GetPort()
        {
            throw new NotSupportedException();
        }

        public void SetPort(string Port)
        {
            throw new NotSupportedException();
        }
    }
}
