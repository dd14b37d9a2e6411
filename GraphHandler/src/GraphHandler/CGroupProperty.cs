/*
 * Mirrors one group object from a Graph groups response, with property names in lower camel case
 * to match the JSON keys for Newtonsoft.Json. Members typed object accept whatever JSON shape
 * arrives, which Newtonsoft.Json stores as a token or primitive. Fields absent from the JSON keep
 * their defaults.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace GraphHandler
{
    public class CGroupProperty
    {
        public string id { get; set; }
        public string deletedDateTime { get; set; }
        public string classification { get; set; }
        public string createdDateTime { get; set; }
        public object creationOptions { get; set; }
        public string description { get; set; }
        public string displayName { get; set; }
        public string expirationDateTime { get; set; }
        /// <summary>
        /// CGroup reads only the first element of this list to select "Unified" groups. It is null
        /// when the key is missing.
        /// </summary>
        public List<string> groupTypes { get; set; }
        public string isAssignableToRole { get; set; }
        public string mail { get; set; }
        public bool mailEnabled { get; set; }
        public string mailNickname { get; set; }
        public string membershipRule { get; set; }
        public string membershipRuleProcessingState { get; set; }
        public string onPremisesDomainName { get; set; }
        public string onPremisesLastSyncDateTime { get; set; }
        public string onPremisesNetBiosName { get; set; }
        public string onPremisesSamAccountName { get; set; }
        public string onPremisesSecurityIdentifier { get; set; }
        public string onPremisesSyncEnabled { get; set; }
        public string preferredDataLocation { get; set; }
        public string preferredLanguage { get; set; }
        public List<string> proxyAddresses { get; set; }
        public string renewedDateTime { get; set; }
        public object resourceBehaviorOptions { get; set; }
        public object resourceProvisioningOptions { get; set; }
        public bool securityEnabled { get; set; }
        public string securityIdentifier { get; set; }
        public string theme { get; set; }
        public string uniqueName { get; set; }
        public string visibility { get; set; }

        public object onPremisesProvisioningErrors { get; set; }
        public object serviceProvisioningErrors { get; set; }
        /// <summary>
        /// Selected is filled only if the JSON carries a matching key; otherwise it defaults to
        /// false after deserialization.
        /// </summary>
        public bool Selected { get; set; }
    }
}
