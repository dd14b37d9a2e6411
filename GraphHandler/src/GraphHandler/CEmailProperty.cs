/*
 * Holds one mail message with property names in lower camel case to match JSON keys, so a default
 * Newtonsoft.Json mapping can bind them without attributes. Timestamps stay as raw strings.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace GraphHandler
{
    public class CEmailProperty
    {
        public ContentBody body { get; set; }
        /// <summary>
        /// This is a public field, not a property. Newtonsoft.Json still reads and writes public
        /// fields by default, but code that reflects only over properties will not see it.
        /// </summary>
        public string[] categories;

        public List<Recipient> toRecipients { get; set; }
        public List<Recipient> ccRecipients { get; set; }
        public List<Recipient> bccRecipients { get; set; }

        public Recipient sender { get; set; }
        public Recipient from { get; set; }
        /// <summary>
        /// These four timestamps are unparsed strings, so any comparison or sorting must parse them
        /// first.
        /// </summary>
        public string sentDateTime { get; set; }
        public string receivedDateTime { get; set; }
        public string lastModifiedDateTime { get; set; }
        public string createdDateTime { get; set; }
        public bool isRead { get; set; }
        public bool isDraft { get; set; }
        public bool isReadReceiptRequested { get; set; }
        public bool isDeliveryReceiptRequested { get; set; }
        public bool hasAttachments { get; set; }
        public string importance { get; set; }
        public string internetMessageId { get; set; }
        public List<InternetMessageHeaders> internetMessageHeaders { get; set; }
        public string subject { get; set; }
        public List<Attachments> attachments { get; set; }
        public List<SingleExtendedProperty> singleValueExtendedProperties { get; set; }

        public Flag flag { get; set; }

        public object conversationId { get; set; }
    }
}
