/*
 * Builds authenticated clients for one Exchange Online mailbox: an Aspose.Email IEWSClient and an
 * EWS Managed API ExchangeService. Both builders first get an app-only token through MSAL's
 * client-credentials flow and retry up to three times when that fails. Each then stamps its own
 * deadline 40 minutes ahead, and callers poll CheckIEWSExpired or CheckEWSExpired to decide when
 * to rebuild. Failures never surface as exceptions: they come back as null clients with text
 * starting with "Error" in the ref message. The certificate callback is assigned to
 * ServicePointManager, so it applies to every HTTPS connection in the process, not just these
 * clients.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using Aspose.Email.Clients;
using Microsoft.Exchange.WebServices.Data;
using Calendars_With_EWS.Helping_Repositories;
using Microsoft.Identity.Client;

namespace Calendars_With_EWS
{
    class CreateConnectionEWS
    {
        /// <summary>
        /// The scope sent to the token endpoint; the .default suffix asks for the application
        /// permissions already granted to the app in the tenant.
        /// </summary>
        private const string m_strScope = "https://outlook.office365.com/.default";
        /// <summary>
        /// Despite the name, this is the EWS endpoint URL that both client builders connect to, not
        /// a token scope.
        /// </summary>
        private const string m_strEWSScope = "https://outlook.office365.com/EWS/Exchange.asmx";
        Credentials m_Cred;
        /// <summary>
        /// Moment after which the Aspose client counts as expired; starting at MinValue makes
        /// CheckIEWSExpired true until the first client is built.
        /// </summary>
        DateTime m_dtIEWSGetTime;
        /// <summary>
        /// Same deadline for the ExchangeService client, checked by CheckEWSExpired and also true
        /// until the first build.
        /// </summary>
        DateTime m_dtEWSGetTime;

        //Initializing credentials values
        public CreateConnectionEWS(Credentials credentials)
        {
            m_Cred = credentials;
            m_dtIEWSGetTime = DateTime.MinValue;
            m_dtEWSGetTime = DateTime.MinValue;
        }

        //Accept server certificates only when they validate without errors
        private static bool ValidateServerCertificate(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            // Any SSL policy error, such as a name mismatch or a broken chain, makes this return
            // false and the connection is refused.
            return sslPolicyErrors == SslPolicyErrors.None;
        }

        //Get OAuth token using client credentials of same tanant
        private string GetTokenUsingClientValues()
        {
            // Errors are returned as a string beginning with "Error" instead of being thrown, and
            // every caller tells success from failure with StartsWith("Error").
            try
            {
                List<string> strScopes = new List<string> { m_strScope };

                // Create a confidential client app
                var app = ConfidentialClientApplicationBuilder
                    .Create(m_Cred.ClientId)
                    .WithClientSecret(m_Cred.ClientSecret)
                    .WithTenantId(m_Cred.TenantId)
                    .Build();

                // Acquire a token using client credentials
                var result = app.AcquireTokenForClient(strScopes).ExecuteAsync().Result;

                // The acquisition above blocks on .Result, so this method runs synchronously and
                // an MSAL failure reaches the catch below wrapped in an exception.
                return result.AccessToken;
            }
            catch (Exception ex)
            {
                return "Error " + ex.ToString();
            }
        }

        //Retry 3 times, if fail to get token
        private bool RetryForAccessToken(ref string strAccessToken)
        {
            try
            {
                // Each of the three tries waits 5 seconds before asking, so a full failure costs
                // about 15 seconds, and strAccessToken is left holding the last error text.
                for (int i = 0; i < 3; i++)
                {
                    Thread.Sleep(5000);
                    strAccessToken = GetTokenUsingClientValues();
                    if (!strAccessToken.StartsWith("Error"))
                        return true;
                }
            }
            catch (Exception)
            {

            }
            return false;
        }

        //Create Aspose EWS client
        public Aspose.Email.Clients.Exchange.WebService.IEWSClient GetAsposeEWSClient(string strMailbox, ref string strErrorMsg)
        {
            try
            {
                //Set SSL certificate for Aspose email
                ServicePointManager.ServerCertificateValidationCallback = ValidateServerCertificate;

                //Generate OAuth key using client credentials
                string strToken = GetTokenUsingClientValues();

                //Retry for 3 times, if fail to get generate OAuth
                if (strToken.StartsWith("Error"))
                {
                    // When every retry fails, the error text from the last try becomes the
                    // caller's message.
                    if (RetryForAccessToken(ref strToken) == false)
                    {
                        strErrorMsg = strToken;
                        return null;
                    }
                }

                //Assign OAuth token to Aspose credentials object
                NetworkCredential credentials = new OAuthNetworkCredential(strMailbox, strToken);

                //create or get EWSClient instance
                Aspose.Email.Clients.Exchange.WebService.IEWSClient client = null;

                //Retry 3 times if fail to create aspose EWS client
                for (int i = 0; i < 3; i++)
                {
                    // Up to three tries, with a 5-second pause after each failure; if all three
                    // fail, client stays null and strErrorMsg holds the last exception.
                    try
                    {
                        //create or get EWSClient instance
                        client =
                        Aspose.Email.Clients.Exchange.WebService.EWSClient.GetEWSClient(m_strEWSScope, credentials);
                        break;
                    }
                    catch (Exception ex)
                    {
                        Thread.Sleep(5000);
                        strErrorMsg = "Error " + ex.ToString();
                    }
                }

                //Set header in case of delegate or impersonation access
                if (client != null)
                {
                    // The anchor header routes requests to the target mailbox. The 40-minute
                    // deadline is set only after a successful build, so a failure leaves
                    // CheckIEWSExpired true and the next check rebuilds.
                    client.AddHeader("X-AnchorMailbox", strMailbox);
                    m_dtIEWSGetTime = DateTime.Now.AddMinutes(40);
                    return client;
                }
            }
            catch (Exception ex)
            {
                strErrorMsg = "Error " + ex.ToString();
            }
            // Reached when all creation tries failed or setup threw; strErrorMsg then holds the
            // cause.
            return null;
        }

        //GetEWSClient
        public ExchangeService GetEWSClient(string strMailbox, ref string strErrorMsg)
        {
            try
            {
                //Set SSL certificate for Aspose email
                ServicePointManager.ServerCertificateValidationCallback = ValidateServerCertificate;

                //Generate OAuth key using client credentials
                string strToken = GetTokenUsingClientValues();

                //Retry for 3 times, if fail to get generate OAuth
                if (strToken.StartsWith("Error"))
                {
                    if (RetryForAccessToken(ref strToken) == false)
                    {
                        strErrorMsg = strToken;
                        return null;
                    }
                }

                ExchangeService exchangeService = new ExchangeService();
                exchangeService.Url = new Uri(m_strEWSScope);
                exchangeService.Credentials = new OAuthCredentials(strToken);
                // Impersonation by SMTP address makes every request act on strMailbox, because the
                // token belongs to the app rather than to a signed-in user.
                exchangeService.ImpersonatedUserId = new ImpersonatedUserId(ConnectingIdType.SmtpAddress, strMailbox);
                exchangeService.HttpHeaders.Add("X-AnchorMailbox", strMailbox);
                // Unlike the Aspose builder, there is no retry around client construction here,
                // since no network call is made until the client is first used.
                m_dtEWSGetTime = DateTime.Now.AddMinutes(40);
                return exchangeService;
            }
            catch (Exception ex)
            {
                strErrorMsg = "Error " + ex.ToString();
            }
            return null;
        }

        //Check aspose EWS token expired
        public bool CheckIEWSExpired()
        {
            try
            {
                // Compares the local clock with the stored deadline, so the first call before any
                // build always reports expired.
                if (DateTime.Now >= m_dtIEWSGetTime)
                    return true;
            }
            catch (Exception)
            {
            }
            return false;
        }
        
        // Check whether EWS access token expired
        public bool CheckEWSExpired()
        {
            try
            {
                // Same check for the ExchangeService deadline; true until GetEWSClient has
                // succeeded at least once.
                if (DateTime.Now >= m_dtEWSGetTime)
                    return true;
            }
            catch (Exception)
            {              
            }
            return false;
        }
    }
}
