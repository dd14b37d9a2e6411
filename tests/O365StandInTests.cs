/*
 * Tests of the Office 365 stand-in (stubs/o365; start it first with stubs/o365/start.sh): sign-in through MSAL as
 * the project does it, token checks on Graph, and an EWS folder and appointment made through the Aspose.Email and
 * EWS Managed API stand-ins landing as a file in the data folder ($O365_DATA or stubs/o365/data).
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using Aspose.Email.Clients;
using Aspose.Email.Clients.Exchange;
using Aspose.Email.Clients.Exchange.WebService;
using Microsoft.Exchange.WebServices.Data;
using Microsoft.Identity.Client;
using Xunit;

namespace Tests
{
    public class O365StandInTests
    {
        // The test tenant of stubs/o365/tenants.json.
        const string TenantId = "5f0c9a7e-2d41-4b8e-9c3a-71e6d2b4f850", ClientId = "b7e3f1a2-6c94-4d0b-8e25-3a9f7c1d6e42",
            Secret = "StandIn~Secret.7Qx2Lp9Vw4Rt6Yz8", Mailbox = "ben.carter@standin.example",
            GraphScope = "https://graph.microsoft.com/.default", EwsScope = "https://outlook.office365.com/.default",
            EwsUrl = "https://outlook.office365.com/EWS/Exchange.asmx";

        static string DataDir => Environment.GetEnvironmentVariable("O365_DATA")
            ?? Path.Combine(Path.GetDirectoryName(typeof(O365StandInTests).Assembly.Location), "..", "stubs", "o365", "data");

        static string Token(string secret, string scope) =>
            ConfidentialClientApplicationBuilder.Create(ClientId).WithClientSecret(secret).WithTenantId(TenantId).Build()
                .AcquireTokenForClient(new[] { scope }).ExecuteAsync().Result.AccessToken;

        static HttpStatusCode Get(string url, string token)
        {
            var req = (HttpWebRequest)WebRequest.Create(url);
            if (token != null) req.Headers["Authorization"] = "Bearer " + token;
            try { using (var r = (HttpWebResponse)req.GetResponse()) return r.StatusCode; }
            catch (WebException e) when (e.Response is HttpWebResponse r) { return r.StatusCode; }
        }

        [Fact]
        public void TokenOnlyForRegisteredApp()
        {
            Assert.False(string.IsNullOrEmpty(Token(Secret, GraphScope)));
            var ex = Assert.Throws<AggregateException>(() => Token("wrong secret", GraphScope));
            Assert.Equal("invalid_client", Assert.IsType<MsalServiceException>(ex.InnerException).ErrorCode);
        }

        [Fact]
        public void GraphRefusesCallsWithoutValidToken()
        {
            const string url = "https://graph.microsoft.com/v1.0/users?$top=999";
            Assert.Equal(HttpStatusCode.Unauthorized, Get(url, null));
            Assert.Equal(HttpStatusCode.Unauthorized, Get(url, "forged"));
            Assert.Equal(HttpStatusCode.Unauthorized, Get(url, Token(Secret, EwsScope)));
            Assert.Equal(HttpStatusCode.OK, Get(url, Token(Secret, GraphScope)));
        }

        [Fact]
        public void EwsAppointmentLandsInDataFolder()
        {
            string token = Token(Secret, EwsScope), name = "Trips " + Guid.NewGuid().ToString("N").Substring(0, 8);
            IEWSClient client = EWSClient.GetEWSClient(EwsUrl, new OAuthNetworkCredential(Mailbox, token));
            client.AddHeader("X-AnchorMailbox", Mailbox);
            ExchangeFolderInfo folder = client.CreateFolder(client.MailboxInfo.CalendarUri, name, ExchangeFolderType.Appointment);
            Assert.True(client.FolderExists(client.MailboxInfo.CalendarUri, name, out _));

            var service = new ExchangeService { Url = new Uri(EwsUrl), Credentials = new OAuthCredentials(token),
                ImpersonatedUserId = new ImpersonatedUserId(ConnectingIdType.SmtpAddress, Mailbox) };
            var appt = new Appointment(service) { MimeContent = new MimeContent("UTF-8", Encoding.UTF8.GetBytes(
                "BEGIN:VCALENDAR\r\nVERSION:2.0\r\nBEGIN:VEVENT\r\nUID:1\r\nDTSTART:20240501T090000Z\r\nSUMMARY:Ferry to the island\r\nEND:VEVENT\r\nEND:VCALENDAR\r\n")) };
            appt.SetExtendedProperty(new ExtendedPropertyDefinition(0x1080, MapiPropertyType.Integer), 0x401);
            appt.Save(new FolderId(folder.Uri.Substring(folder.Uri.IndexOf(':') + 1)), SendInvitationsMode.SendToNone);

            string file = Directory.GetFiles(Path.Combine(DataDir, Mailbox, "Calendar", name), "*.ics").Single();
            Assert.Contains("SUMMARY:Ferry to the island", File.ReadAllText(file));
        }
    }
}
