/*
 * Graph JSON shapes that CEmail, CContact and CEmailProperty use: members written from their uses,
 * names as Graph spells them (attributes where a C# name can't be the JSON name).
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace GraphHandler
{
    /// <summary>
    /// Both members are plain strings. The body kind and text the caller sets are serialized
    /// unchanged under these lowercase JSON names.
    /// </summary>
    public class ContentBody
    {
        public string contentType { get; set; }
        public string content { get; set; }
    }

    /// <summary>
    /// Holds an address and its display name. Recipient wraps this pair, but a contact's
    /// emailAddresses list holds it directly without a wrapper.
    /// </summary>
    public class EmailAdddress
    {
        public string address { get; set; }
        public string name { get; set; }
    }

    /// <summary>
    /// Graph nests each recipient one level down, so a recipient list serializes as objects of the
    /// form {"emailAddress": {"address": ..., "name": ...}}.
    /// </summary>
    public class Recipient
    {
        public EmailAdddress emailAddress { get; set; }
    }

    public class DTime
    {
        /// <summary>
        /// This is a DateTime, not text, so Newtonsoft parses and writes it in its own date format.
        /// The zone travels beside it in timeZone and is never applied to this value here.
        /// </summary>
        public DateTime dateTime { get; set; }
        public string timeZone { get; set; }
    }

    /// <summary>
    /// Every date of the flag is a DTime, so each keeps its own zone next to it. flagStatus is free
    /// text and is passed through as set.
    /// </summary>
    public class Flag
    {
        public string flagStatus { get; set; }
        public DTime startDateTime { get; set; }
        public DTime dueDateTime { get; set; }
        public DTime completedDateTime { get; set; }
    }

    public class Attachments
    {
        [JsonProperty("@odata.type")]
        public string odataType { get; set; }
        [JsonProperty("@odata.mediaContentType")]
        public string odatamediaContentType { get; set; }
        public string name { get; set; }
        public string contentType { get; set; }
        public string contentId { get; set; }
        public bool isInline { get; set; }
        /// <summary>
        /// This is a string, not a byte array, so Newtonsoft writes it as is. The caller must store
        /// the content already encoded.
        /// </summary>
        public string contentBytes { get; set; }
    }

    /// <summary>
    /// Carries only the description of a large attachment, never its content. size is a long, so
    /// lengths beyond the int range still fit.
    /// </summary>
    public class LargeAttachmentsProperty
    {
        public string name { get; set; }
        public long size { get; set; }
        public string contentId { get; set; }
        public bool isInline { get; set; }
    }

    public class LargeAttachments
    {
        /// <summary>
        /// There is no JsonProperty attribute here, so the PascalCase name is written as it stands,
        /// giving the key "AttachmentItem".
        /// </summary>
        public LargeAttachmentsProperty AttachmentItem { get; set; }
    }

    public class SingleExtendedProperty
    {
        public string id { get; set; }
        /// <summary>
        /// The value is always a string, so the caller must format any number or date before
        /// storing it.
        /// </summary>
        public string value { get; set; }
    }

    public class InternetMessageHeaders
    {
        public string name { get; set; }
        public string value { get; set; }
    }

    public class CMailFolderPropery
    {
        public string id { get; set; }
        public string displayName { get; set; }
    }

    public class ContactFolderProperty
    {
        public string id { get; set; }
        public string displayName { get; set; }
        /// <summary>
        /// parentFolderId links each folder to its parent, so a flat list of these can be rebuilt
        /// into a tree.
        /// </summary>
        public string parentFolderId { get; set; }
    }

    /// <summary>
    /// The lowercase class name never reaches the JSON; only member names are serialized.
    /// </summary>
    public class physicalAddressProperty
    {
        public string street { get; set; }
        public string city { get; set; }
        public string state { get; set; }
        public string countryOrRegion { get; set; }
        public string postalCode { get; set; }
    }

    public class CContactProperty
    {
        public string displayName { get; set; }
        public string title { get; set; }
        public string givenName { get; set; }
        public string middleName { get; set; }
        public string surname { get; set; }
        public string generation { get; set; }
        public string nickName { get; set; }
        public string fileAs { get; set; }
        public string yomiGivenName { get; set; }
        public string yomiSurname { get; set; }
        public string yomiCompanyName { get; set; }
        /// <summary>
        /// The entries are bare EmailAdddress objects, not Recipient wrappers.
        /// </summary>
        public List<EmailAdddress> emailAddresses { get; set; }
        public List<string> businessPhones { get; set; }
        public List<string> homePhones { get; set; }
        public string mobilePhone { get; set; }
        public List<string> imAddresses { get; set; }
        public physicalAddressProperty homeAddress { get; set; }
        public physicalAddressProperty businessAddress { get; set; }
        public physicalAddressProperty otherAddress { get; set; }
        public List<string> categories { get; set; }
        public string personalNotes { get; set; }
        public string spouseName { get; set; }
        /// <summary>
        /// birthday and createdDateTime are strings, so they pass through without Newtonsoft's date
        /// conversion. These lists and addresses stay null unless set, unlike
        /// singleValueExtendedProperties.
        /// </summary>
        public string birthday { get; set; }
        public string businessHomePage { get; set; }
        public string assistantName { get; set; }
        public string companyName { get; set; }
        public string department { get; set; }
        public string jobTitle { get; set; }
        public string manager { get; set; }
        public string officeLocation { get; set; }
        public string profession { get; set; }
        public string createdDateTime { get; set; }
        /// <summary>Starts empty: CContact.GetRequestBody counts it to drop the member when nothing was added.</summary>
        public List<SingleExtendedProperty> singleValueExtendedProperties { get; set; } = new List<SingleExtendedProperty>();
    }
}
