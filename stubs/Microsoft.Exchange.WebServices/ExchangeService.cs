/*
 * Stands in for the EWS Managed API (Microsoft.Exchange.WebServices.Data): only the members the project calls.
 * ExchangeService holds the endpoint, the OAuth token, the impersonated mailbox and extra HTTP headers;
 * Appointment.Save sends an EWS CreateItem SOAP request (MIME content plus extended properties) to that endpoint
 * and throws when the server refuses it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml.Linq;

namespace Microsoft.Exchange.WebServices.Data
{
    public enum ConnectingIdType { SmtpAddress }
    public enum SendInvitationsMode { SendToNone }
    public enum MapiPropertyType { Integer, String }
    public enum DefaultExtendedPropertySet { Appointment }

    public abstract class ExchangeCredentials { }

    public class OAuthCredentials : ExchangeCredentials
    {
        internal string Token;
        public OAuthCredentials(string token) { Token = token; }
    }

    public class ImpersonatedUserId
    {
        internal string Id;
        public ImpersonatedUserId(ConnectingIdType idType, string id) { Id = id; }
    }

    public class FolderId
    {
        internal string Id;
        public FolderId(string uniqueId) { Id = uniqueId; }
    }

    public class MimeContent
    {
        internal string CharacterSet; internal byte[] Content;
        public MimeContent(string characterSet, byte[] content) { CharacterSet = characterSet; Content = content; }
    }

    public class ExtendedPropertyDefinition
    {
        internal XAttribute[] Uri;
        public ExtendedPropertyDefinition(DefaultExtendedPropertySet set, int id, MapiPropertyType type)
        {
            Uri = new[] { new XAttribute("DistinguishedPropertySetId", set), new XAttribute("PropertyId", id), new XAttribute("PropertyType", type) };
        }
        public ExtendedPropertyDefinition(int tag, MapiPropertyType type)
        {
            Uri = new[] { new XAttribute("PropertyTag", "0x" + tag.ToString("x4")), new XAttribute("PropertyType", type) };
        }
    }

    public class ExchangeService
    {
        internal static readonly XNamespace S = "http://schemas.xmlsoap.org/soap/envelope/",
            M = "http://schemas.microsoft.com/exchange/services/2006/messages", T = "http://schemas.microsoft.com/exchange/services/2006/types";
        public Uri Url { get; set; }
        public ExchangeCredentials Credentials { get; set; }
        public ImpersonatedUserId ImpersonatedUserId { get; set; }
        public IDictionary<string, string> HttpHeaders { get; } = new Dictionary<string, string>();

        // Posts one SOAP request and returns its response message; a non-success answer throws.
        internal XElement Call(XElement operation)
        {
            // The server version is fixed at Exchange2013_SP1. In the library, the version comes
            // from the ExchangeVersion the service was constructed with.
            var env = new XElement(S + "Envelope", new XAttribute(XNamespace.Xmlns + "s", S), new XAttribute(XNamespace.Xmlns + "m", M), new XAttribute(XNamespace.Xmlns + "t", T),
                new XElement(S + "Header", new XElement(T + "RequestServerVersion", new XAttribute("Version", "Exchange2013_SP1")),
                    ImpersonatedUserId == null ? null : new XElement(T + "ExchangeImpersonation", new XElement(T + "ConnectingSID", new XElement(T + "PrimarySmtpAddress", ImpersonatedUserId.Id)))),
                new XElement(S + "Body", operation));
            var req = (HttpWebRequest)WebRequest.Create(Url);
            req.Method = "POST";
            req.ContentType = "text/xml; charset=utf-8";
            if (Credentials is OAuthCredentials o) req.Headers["Authorization"] = "Bearer " + o.Token;
            foreach (var h in HttpHeaders) req.Headers[h.Key] = h.Value;
            byte[] data = Encoding.UTF8.GetBytes(env.ToString(SaveOptions.DisableFormatting));
            using (Stream s = req.GetRequestStream()) s.Write(data, 0, data.Length);
            XDocument doc;
            using (var resp = req.GetResponse()) doc = XDocument.Load(resp.GetResponseStream());
            XElement msg = doc.Descendants().First(e => e.Name.LocalName.EndsWith("ResponseMessage"));
            // A refused request throws a plain Exception with the response code and text, where
            // the library throws a ServiceResponseException.
            if ((string)msg.Attribute("ResponseClass") != "Success")
                throw new Exception((string)msg.Element(M + "ResponseCode") + ": " + (string)msg.Element(M + "MessageText"));
            return msg;
        }
    }

    public class Appointment
    {
        readonly ExchangeService m_service;
        readonly List<KeyValuePair<ExtendedPropertyDefinition, object>> m_props = new List<KeyValuePair<ExtendedPropertyDefinition, object>>();
        public Appointment(ExchangeService service) { m_service = service; }
        public MimeContent MimeContent { get; set; }

        public void SetExtendedProperty(ExtendedPropertyDefinition definition, object value)
        {
            m_props.RemoveAll(p => p.Key == definition);
            m_props.Add(new KeyValuePair<ExtendedPropertyDefinition, object>(definition, value));
        }

        public void Save(FolderId parentFolderId, SendInvitationsMode sendInvitationsMode)
        {
            XNamespace M = ExchangeService.M, T = ExchangeService.T;
            var item = new XElement(T + "CalendarItem",
                MimeContent == null ? null : new XElement(T + "MimeContent", new XAttribute("CharacterSet", MimeContent.CharacterSet), Convert.ToBase64String(MimeContent.Content)),
                m_props.Select(p => new XElement(T + "ExtendedProperty", new XElement(T + "ExtendedFieldURI", p.Key.Uri),
                    new XElement(T + "Value", Convert.ToString(p.Value, CultureInfo.InvariantCulture)))));
            m_service.Call(new XElement(M + "CreateItem", new XAttribute("MessageDisposition", "SaveOnly"), new XAttribute("SendMeetingInvitations", sendInvitationsMode),
                new XElement(M + "SavedItemFolderId", new XElement(T + "FolderId", new XAttribute("Id", parentFolderId.Id))), new XElement(M + "Items", item)));
        }
    }
}
