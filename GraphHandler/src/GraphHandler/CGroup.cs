/*
 * Fetches all groups from the Microsoft Graph groups endpoint using a bearer token, page by page,
 * and keeps only those whose first groupTypes entry is "Unified". Each page is deserialized into
 * Grouplist, and its @odata.nextLink becomes the next request URI until no link is returned or a
 * request fails. Errors are reported through the ref string rather than thrown.
 */
using Microsoft.Identity.Client;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RestSharp;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net.NetworkInformation;

namespace GraphHandler
{
    public class CGroup
    {
        /// <summary>
        /// Returns the groups gathered so far even on failure; a service error or an exception is
        /// reported through strErrorMessage.
        /// </summary>
        public List<CGroupProperty> GetGroupMailbox(string AccessToken, ref string strErrorMessage)
        {
            List<CGroupProperty> cGroupPropertyList = new List<CGroupProperty>();
            try
            {
                string strnextLink = string.Empty;
                // An empty token skips all requests and returns an empty list without setting an
                // error message.
                if (!string.IsNullOrEmpty(AccessToken))
                {
                    // $top=999 asks for up to 999 groups per page, which reduces the number of
                    // round trips.
                    string URI = "https://graph.microsoft.com/v1.0/groups?$top=999";
                    do
                    {
                        // A new client is built each pass because the URI changes to the next-page
                        // link.
                        var client = new RestClient(URI);
                        var request = new RestRequest();
                        request.Method = Method.GET;
                        request.AddHeader("Authorization", "Bearer " + AccessToken);
                        var response = client.Execute(request);

                        if (response.IsSuccessful)
                        {
                            // Parses the Successful response into Json format
                            var jObject = Newtonsoft.Json.JsonConvert.DeserializeObject<Grouplist>(response.Content);
                            List<CGroupProperty> listcgroup = jObject.value;
                            // Getting the Groups list
                            foreach (CGroupProperty c in listcgroup)
                            {
                                // Only index 0 is inspected, so a group listing "Unified" at a
                                // later position is skipped. A null groupTypes throws, and the
                                // outer catch then returns the groups gathered so far.
                                if (c.groupTypes.Count > 0)
                                {
                                    string strUnified = c.groupTypes[0]?.ToString();
                                    if (!string.IsNullOrEmpty(strUnified))
                                    {
                                        // The comparison is ordinal and case-sensitive.
                                        if (strUnified == "Unified")
                                        {
                                            cGroupPropertyList.Add(c);
                                        }
                                    }
                                }

                            }

                            // The link is used verbatim as the next URI, query string included.
                            if (jObject.odatanextLink != null)
                            {
                                strnextLink = jObject.odatanextLink;
                                URI = strnextLink;
                            }
                            else
                            {
                                strnextLink = string.Empty;
                            }
                        }
                        else
                        {
                            // Clearing the link ends the loop after a failed page, while groups
                            // from earlier pages stay in the list.
                            strnextLink = string.Empty;
                            // Parses the unsuccessful response into Json format
                            JObject jObject = JObject.Parse(response.Content);

                            // Getting the Error code
                            string errorCode = jObject["error"]["code"].ToString();

                            // Getting the Error message
                            string errorMessage = jObject["error"]["message"].ToString();
                            // The message has the form "Error : <code>", a line break, then "Error
                            // description: <message>".
                            strErrorMessage = "Error : " + errorCode + "\r\nError description: " + errorMessage;

                        }

                    } while (!string.IsNullOrEmpty(strnextLink));
                }
            }
            catch (Exception exOuter)
            {
                // Messages from the whole inner-exception chain are concatenated with no
                // separator, followed by the stack trace of the outermost exception only.
                string exMsg = exOuter.Message;
                Exception ex = exOuter;
                while (exOuter.InnerException != null)
                {
                    exMsg += exOuter.InnerException.Message;
                    exOuter = exOuter.InnerException;
                }
                exMsg += "StackTrace" + ex.StackTrace;
                strErrorMessage = exMsg;
            }

            return cGroupPropertyList;
        }
    }
}
