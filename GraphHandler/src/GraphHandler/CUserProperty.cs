/*
 * Holds one directory user as read from Microsoft Graph, filled either field by field from JSON or
 * by deserializing it by property name.
 */
using System.Collections.Generic;

namespace GraphHandler
{
    public class CUserProperty
    {
        public string DisplayName { get; set; }

        public string GivenName { get; set; }

        public List<string> lBussinessPhones { get; set; }

        public string JobTitle { get; set; }

        public string Mail { get; set; }

        public string MobilePhone { get; set; }

        public string OfficeLocation { get; set; }

        public string PreferredLanguage { get; set; }

        public string Surname { get; set; }

        public string UserPrincipalName { get; set; }

        public string id { get; set; }

        /// <summary>
        /// No Graph field fills this, so it stays false unless set after loading.
        /// </summary>
        public bool Selected { get; set; }
    }
}
