/*
 * App-only access to Microsoft Graph for one tenant: a client-credentials token (scope
 * https://graph.microsoft.com/.default) from the tenant's sign-in endpoint through MSAL. The
 * token and its local expiry time are written back into the CCredtionalInfo given; a failure
 * returns false with the sign-in service's message.
 */
using System;
using Microsoft.Identity.Client;

namespace GraphTokenGenrator
{
    public class CCredtionalInfo
    {
        public string TenantId { get; set; }
        public string ClientId { get; set; }
        public string ClientSecret { get; set; }
        public string AccessToken { get; set; }
        public DateTime ExpireTime { get; set; }
    }

    public class CCreateConnection
    {
        private static readonly string[] m_strScopes = { "https://graph.microsoft.com/.default" };

        public bool GenrateGraphToken(CCredtionalInfo credtionalInfo, ref string strErrorMessage)
        {
            try
            {
                AuthenticationResult result = ConfidentialClientApplicationBuilder.Create(credtionalInfo.ClientId)
                    .WithClientSecret(credtionalInfo.ClientSecret)
                    .WithAuthority("https://login.microsoftonline.com/" + credtionalInfo.TenantId)
                    .Build()
                    .AcquireTokenForClient(m_strScopes).ExecuteAsync().GetAwaiter().GetResult();
                credtionalInfo.AccessToken = result.AccessToken;
                credtionalInfo.ExpireTime = result.ExpiresOn.LocalDateTime;
                return true;
            }
            catch (Exception ex)
            {
                strErrorMessage = ex.Message;
                return false;
            }
        }
    }

    public class CValidateCredtionals
    {
        /// <summary>
        /// The three values are valid when all are given and the tenant's sign-in endpoint issues
        /// a Graph token for them; bIsValid tells which, strError says why not.
        /// </summary>
        public void ValidateCredtionals(string strTenantId, string strClientId, string strClientSecret, ref string strError, ref bool bIsValid)
        {
            bIsValid = false;
            if (string.IsNullOrWhiteSpace(strTenantId) || string.IsNullOrWhiteSpace(strClientId) || string.IsNullOrWhiteSpace(strClientSecret))
            {
                strError = "Tenant Id, Client Id and Client Secret are required.";
                return;
            }
            CCredtionalInfo credtionalInfo = new CCredtionalInfo { TenantId = strTenantId, ClientId = strClientId, ClientSecret = strClientSecret };
            bIsValid = new CCreateConnection().GenrateGraphToken(credtionalInfo, ref strError);
        }
    }
}
