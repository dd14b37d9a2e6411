/*
 * Builds authenticated Exchange Web Services clients for one mailbox from an app-only OAuth token
 * that MSAL gets with client credentials. There are two client forms: an Aspose IEWSClient and a
 * managed-API ExchangeService. Each Get method fetches a fresh token, with up to three more tries
 * on failure, and attaches the mailbox through an X-AnchorMailbox header. On success it stamps a
 * 40-minute expiry time, which callers poll through the two Check methods to know when to rebuild.
 * Failures return null and put text starting with "Error" into the ref message.
 */
using Aspose.Email.Clients.Exchange.WebService;
using System;
using System.Collections.Generic;
using System.Net;
using Microsoft.Exchange.WebServices;
using Microsoft.Exchange.WebServices.Data;
using Aspose.Email.Clients;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using Calendars_With_EWS.Helping_Repositories;
using Newtonsoft.Json.Linq;
using System.IO;
using Microsoft.Identity.Client;

namespace Calendars_With_EWS
{
    class CreateConnectionEWS
    {          
        /// <summary>
        /// The client-credentials flow asks for the resource's .default scope, which covers the
        /// application permissions already granted to the app for Exchange Online.
        /// </summary>
        const string m_strScope = "https://outlook.office365.com/.default";
        /// <summary>
        /// Despite the name, this is the EWS endpoint URL that both clients connect to, not an
        /// OAuth scope.
        /// </summary>
        const string m_strEWSScope = "https://outlook.office365.com/EWS/Exchange.asmx";

        Credentials m_Cred;

        public CreateConnectionEWS(Credentials credentials)
        {
            m_Cred = credentials;
            // MinValue makes both Check methods report expired on first use, so the first caller
            // always builds the clients.
            m_dtIEWSGetTime = DateTime.MinValue;
            m_dtEWSGetTime = DateTime.MinValue;
        }

        /// <summary>
        /// Accepts a server certificate only when the TLS handshake reported no policy errors; both
        /// Get methods install it process-wide through ServicePointManager before building a
        /// client.
        /// </summary>
        static bool ValidateServerCertificate(
      object sender,
      X509Certificate certificate,
      X509Chain chain,
      SslPolicyErrors sslPolicyErrors)
        {
            return sslPolicyErrors == SslPolicyErrors.None;
        }
        /// <summary>
        /// Builds a new confidential client on every call and blocks on the async token request.
        /// Any failure is turned into a string beginning with "Error", which callers test with
        /// StartsWith instead of catching an exception.
        /// </summary>
        private string GetTokenUsingClientValues()
        {
            try
            {
                List<string> scopes = new List<string> { m_strScope };
                string m_accessToken = ConfidentialClientApplicationBuilder
                .Create(m_Cred.ClientId)
                .WithClientSecret(m_Cred.ClientSecret)
                .WithTenantId(m_Cred.TenantId)
                .Build()
                .AcquireTokenForClient(scopes)
                .ExecuteAsync()
                .Result.AccessToken;

                return m_accessToken;
            }
            catch (Exception ex)
            {
                return "Error " + ex.ToString();
            }
        }

        /// <summary>
        /// Makes up to three more token attempts, sleeping 5000 ms (100 * 50) before each one, and
        /// returns true on the first result that does not start with "Error". On false the ref
        /// holds the last error text, after about 15 seconds of blocking.
        /// </summary>
        private bool RetryForAccessToken(ref string strAccessToken)
        {
            try
            {
                for (int i = 0; i < 3; i++)
                {
                    System.Threading.Thread.Sleep(100 * 50);
                    strAccessToken = GetTokenUsingClientValues();
                    if (!strAccessToken.StartsWith("Error"))
                        return true;
                }
            }
            catch (Exception) { }
            return false;
        }

        public IEWSClient GetAsposeEWSClient(string strMailbox, ref string strErrorMsg)
        {
            try
            {
                ServicePointManager.ServerCertificateValidationCallback =
                new RemoteCertificateValidationCallback(ValidateServerCertificate);
                // The && short-circuits, so the retry only runs when the first token attempt
                // failed.
                string strAccessToken = GetTokenUsingClientValues();
                if (strAccessToken.StartsWith("Error") && !RetryForAccessToken(ref strAccessToken))
                {
                    strErrorMsg = strAccessToken;
                    return null;
                }

                NetworkCredential netCredentials = new OAuthNetworkCredential(strMailbox, strAccessToken);
                IEWSClient clientObj = null;
                // Creating the client contacts the server, so it gets three attempts with a 5 s
                // pause after each failure. strErrorMsg keeps the last failure text even when a
                // later attempt succeeds.
                for (int i = 0; i < 3; i++)
                {
                    try
                    {
                        clientObj = EWSClient.GetEWSClient(m_strEWSScope, netCredentials);
                        break;
                    }
                    catch (Exception e)
                    {
                        System.Threading.Thread.Sleep(5000);
                        strErrorMsg = "Error " + e.ToString();
                    }
                }
                if (clientObj != null)
                {
                    // X-AnchorMailbox names the mailbox the requests are for, so Exchange Online
                    // routes them to that mailbox.
                    clientObj.AddHeader("X-AnchorMailbox", strMailbox);
                    // The stamp only moves on success, so a failed build leaves the client
                    // reported as expired and the next check triggers another attempt.
                    m_dtIEWSGetTime = System.DateTime.Now.AddMinutes(40);
                    return clientObj;
                }
            }
            catch (Exception e)
            {
                strErrorMsg = "Error " + e.ToString();
            }

            return null;
        }
        /// <summary>
        /// Time after which the Aspose client counts as expired; it stays MinValue until the first
        /// successful build.
        /// </summary>
        DateTime m_dtIEWSGetTime;

        public ExchangeService GetEWSClient(string strMailbox, ref string strErrorMsg)
        {
            try
            {
                ServicePointManager.ServerCertificateValidationCallback =
                new RemoteCertificateValidationCallback(ValidateServerCertificate);
                string strAccessToken = GetTokenUsingClientValues();
                if (strAccessToken.StartsWith("Error") && !RetryForAccessToken(ref strAccessToken))
                {
                    strErrorMsg = strAccessToken;
                    return null;
                }

                // Building the ExchangeService makes no server call. Impersonation by SMTP address
                // makes each request act on the given mailbox under the app's token.
                var service = new ExchangeService
                {
                    Url = new Uri(m_strEWSScope),
                    Credentials = new OAuthCredentials(strAccessToken),
                    ImpersonatedUserId = new ImpersonatedUserId(ConnectingIdType.SmtpAddress, strMailbox)
                };
                service.HttpHeaders.Add("X-AnchorMailbox", strMailbox);
                // Same 40-minute window as the Aspose client, but tracked in its own field.
                m_dtEWSGetTime = System.DateTime.Now.AddMinutes(40);

                return service;
            }
            catch (Exception e)
            {
                strErrorMsg = "Error " + e.ToString();
            }

            return null;
        }
        DateTime m_dtEWSGetTime;

        /// <summary>
        /// True once the current time reaches the stored expiry, which includes the case where no
        /// client has been built yet.
        /// </summary>
        public bool CheckIEWSExpired()
        {
            try
            {
                return (DateTime.Now >= m_dtIEWSGetTime);
            }
            catch (Exception) { }
            return false;
        }

        public bool CheckEWSExpired()
        {
            try
            {
                return (DateTime.Now >= m_dtEWSGetTime);
            }
            catch (Exception) { }
            return false;
        }
    }
}
