/*
 * Looks up directory users through Microsoft Graph v1.0 REST calls made with RestSharp and a
 * bearer token. GetUsers reads the whole user list page by page. GetMailBoxUSer takes that list
 * and keeps only the users whose mailboxSettings request succeeds. GetUserDetail fetches one user
 * and uses ValidateUser for the same mailbox probe. Failures are not thrown: they come back
 * through the ref error string, the migration log or both, along with whatever partial or empty
 * result was built.
 */
using Microsoft.Exchange.WebServices.Data;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RestSharp;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GraphHandler
{
    public class CUser
    {
        /// <summary>
        /// Returns the users that have a reachable mailbox, costing one Graph request per user
        /// after the listing. A failed probe is logged and skipped, and the loop moves on to the
        /// next user. strErorMessage may already hold a paging error from GetUsers while users from
        /// the earlier pages are still checked.
        /// </summary>
        public List<CUserProperty> GetMailBoxUSer(string AccessToken, ref string strErorMessage)
        {
            List<CUserProperty> lMailUsers = new List<CUserProperty>();
            try
            {
                List<CUserProperty> users = GetUsers(AccessToken, ref strErorMessage);
                // The token is checked only after GetUsers has run; an empty token yields an empty
                // list.
                if (users.Count > 0 && !string.IsNullOrEmpty(AccessToken))
                {
                    // Users whose mail field came back null get no request and are dropped.
                    var activeUser = users.Where(x => x.Mail != null).ToList();
                    foreach (CUserProperty userProperty in activeUser)
                    {
                        try
                        {
                            if (!string.IsNullOrEmpty(userProperty.UserPrincipalName))
                            {
                                // The user principal name is concatenated into the path as is.
                                var client = new RestClient("https://graph.microsoft.com/v1.0/users/" + userProperty.UserPrincipalName + "/mailboxSettings");
                                var request = new RestRequest();
                                request.Method = Method.GET;
                                request.AddHeader("Authorization", "Bearer " + AccessToken);
                                IRestResponse response = client.Execute(request);
                                if (response.IsSuccessful)
                                {
                                    lMailUsers.Add(userProperty);
                                }
                                else
                                {
                                    // A failed response is expected to carry Graph's error JSON. A
                                    // body that is not JSON, or has no error.code or
                                    // error.message, throws into the per-user catch, so only that
                                    // user is lost.
                                    JObject jCoverObj = JObject.Parse(response.Content);
                                    string errorcode = jCoverObj["error"]["code"].ToString();
                                    string messageErrorCode = jCoverObj["error"]["message"].ToString();

                                    // Both branches write the same log line, so a missing mailbox
                                    // and any other failure are recorded alike, and neither one
                                    // sets strErorMessage.
                                    if (errorcode == "MailboxNotEnabledForRESTAPI" || errorcode == "Request_ResourceNotFound")
                                    {
                                        string error = "Error_Code: " + errorcode + "\r\n" + "Error_Message: " + messageErrorCode;
                                        CGraphLogger.GetInstance().WriteMigrationLog("Error Occur While checking user have mailbox or not : " + messageErrorCode + " User: " + userProperty.UserPrincipalName + DateTime.Now.ToString()); 
                                    }
                                    else
                                    {
                                        CGraphLogger.GetInstance().WriteMigrationLog("Error Occur While checking user have mailbox or not : " + messageErrorCode + " User: " + userProperty.UserPrincipalName + DateTime.Now.ToString());
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            string err = ex.Message;
                            // The outer exception is kept because ex is reassigned while walking
                            // the inner-exception chain. The log text is every message in the
                            // chain, followed by the outermost stack trace.
                            Exception exception = ex;
                            while (ex.InnerException != null) { err = err + ex.InnerException.Message; ex = ex.InnerException; }
                            err = err + "StackTrace" + exception.StackTrace;

                            CGraphLogger.GetInstance().WriteMigrationLog(string.Format("Error Occur While checking user have mailbox or not : {0}: {1}", err, DateTime.Now));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Only failures outside the per-user loop reach this catch and set strErorMessage.
                strErorMessage = ex.Message;
                string err = ex.Message;
                Exception exception = ex;
                while (ex.InnerException != null) { err = err + ex.InnerException.Message; ex = ex.InnerException; }
                err = err + "StackTrace" + exception.StackTrace;

                CGraphLogger.GetInstance().WriteMigrationLog(string.Format("Error Occur While Getting Retrieving mailbox user: {0}: {1}", err, DateTime.Now));
            }
            return lMailUsers;
        }

        /// <summary>
        /// Pages through all users, requesting 999 per page. A failure on a later page stops the
        /// loop but keeps what was already read. For example, page one succeeds with 999 users and
        /// page two fails: the method returns those 999 users and sets strErorMessage.
        /// </summary>
        public List<CUserProperty> GetUsers(string AccessToken, ref string strErorMessage)
        {
            List<CUserProperty> lUserDetails = new List<CUserProperty>();
            try
            {
                string odatanextlink = string.Empty;
                string url = "https://graph.microsoft.com/v1.0/users?$top=999";
                do
                {
                    var client = new RestClient(url);
                    var request = new RestRequest();
                    request.Method = Method.GET;
                    // With a null token no request is sent, so odatanextlink stays empty. The loop
                    // runs once and returns an empty list with no error message.
                    if (AccessToken != null)
                    {
                        request.AddHeader("Authorization", "Bearer " + AccessToken);

                        IRestResponse response = client.Execute(request);
                        if (response.IsSuccessful)
                        {
                            JObject jCoverObj = JObject.Parse(response.Content);
                            // Each element of "value" becomes a CUserProperty. A missing or null
                            // JSON field casts to a null string.
                            jCoverObj["value"]
                            .Select(userDetail => new CUserProperty
                            {
                                DisplayName = (string)userDetail["displayName"],
                                GivenName = (string)userDetail["givenName"],
                                JobTitle = (string)userDetail["jobTitle"],
                                Mail = (string)userDetail["mail"],
                                MobilePhone = (string)userDetail["mobilePhone"],
                                PreferredLanguage = (string)userDetail["preferredLanguage"],
                                OfficeLocation = (string)userDetail["officeLocation"],
                                UserPrincipalName = (string)userDetail["userPrincipalName"],
                                Surname = (string)userDetail["surname"],
                                id = (string)userDetail["id"]
                            })
                            .ToList()
                            .ForEach(userDetail => { lUserDetails.Add(userDetail); });

                            // nextLink is a complete URL that already carries the paging token, so
                            // it becomes the next request URL unchanged. Its absence ends the
                            // loop.
                            if (jCoverObj.ContainsKey("@odata.nextLink"))
                            {
                                odatanextlink = jCoverObj["@odata.nextLink"].ToString();

                                url = odatanextlink;
                            }
                            else
                            {
                                odatanextlink = string.Empty;
                                url = "";
                            }
                        }
                        else
                        {
                            // Clearing nextLink here ends paging after the first failed page.
                            odatanextlink = string.Empty;
                            JObject jCoverObj = JObject.Parse(response.Content);
                            string errorcode = jCoverObj["error"]["code"].ToString();
                            string messageErrorCode = jCoverObj["error"]["message"].ToString();
                            strErorMessage = "Error: " + errorcode + "\r\n" + "Error description: " + messageErrorCode;
                        }
                    }
                } while (!string.IsNullOrEmpty(odatanextlink));
            }
            catch (Exception ex)
            {
                strErorMessage = ex.Message;
                string err = ex.Message;
                Exception exception = ex;
                while (ex.InnerException != null) { err = err + ex.InnerException.Message; ex = ex.InnerException; }
                err = err + "StackTrace" + exception.StackTrace;

                CGraphLogger.GetInstance().WriteMigrationLog(string.Format("Error Occur While Getting Retrieving users: {0}: {1}", err, DateTime.Now));
            }
            return lUserDetails;
        }

        /// <summary>
        /// Returns a new empty CUserProperty, never null, when the lookup fails.
        /// IsMailboxEnabledUser is set true only when both the user fetch and the mailbox probe
        /// succeed. It is set false on a failed fetch and left at the caller's value when the fetch
        /// succeeds but the probe fails.
        /// </summary>
        public CUserProperty GetUserDetail(string UserId, string AccessToken, ref bool IsMailboxEnabledUser, ref string strErorMessage)
        {
            CUserProperty oUserDetail = new CUserProperty();
            try
            {
                var client = new RestClient("https://graph.microsoft.com/v1.0/users/" + UserId);
                var request = new RestRequest();
                request.Method = Method.GET;
                request.AddHeader("Authorization", "Bearer " + AccessToken);
                IRestResponse response = client.Execute(request);
                if (response.IsSuccessful)
                {
                    // Newtonsoft matches JSON fields to properties by name. Fields that do not
                    // appear in the response, such as Selected, keep their defaults.
                    oUserDetail = JsonConvert.DeserializeObject<CUserProperty>(response.Content);

                    // ValidateUser writes strErorMessage itself when the probe fails.
                    if (ValidateUser(UserId, AccessToken, ref strErorMessage))
                    {
                        IsMailboxEnabledUser = true;
                    }
                }
                else
                {
                    IsMailboxEnabledUser = false;
                    JObject jCoverObj = JObject.Parse(response.Content);
                    string errorcode = jCoverObj["error"]["code"].ToString();
                    string messageErrorCode = jCoverObj["error"]["message"].ToString();
                    strErorMessage = "ErrorCode:" + errorcode + "\r\n" + "Error description: " + messageErrorCode;
                }
            }
            catch (Exception ex)
            {
                strErorMessage = ex.Message;
                string err = ex.Message;
                Exception exception = ex;
                while (ex.InnerException != null) { err = err + ex.InnerException.Message; ex = ex.InnerException; }
                err = err + "StackTrace" + exception.StackTrace;

                CGraphLogger.GetInstance().WriteMigrationLog(string.Format("Error Occur While Validating user: {0}: {1}", err, DateTime.Now));
            }
            return oUserDetail;
        }

        /// <summary>
        /// Reports true only for a successful mailboxSettings response. Every other path falls
        /// through to return false, with strErorMessage describing why.
        /// </summary>
        private bool ValidateUser(string UserId, string AccessToken, ref string strErorMessage)
        {
            try
            {
                var client = new RestClient("https://graph.microsoft.com/v1.0/users/" + UserId + "/mailboxSettings");
                var request = new RestRequest();
                request.Method = Method.GET;
                request.AddHeader("Authorization", "Bearer " + AccessToken);
                IRestResponse response = client.Execute(request);
                if (response.IsSuccessful)
                {
                    return true;
                }
                else
                {
                    JObject jCoverObj = JObject.Parse(response.Content);
                    string errorcode = jCoverObj["error"]["code"].ToString();
                    string messageErrorCode = jCoverObj["error"]["message"].ToString();

                    // These two codes keep Graph's error code in the message, while any other code
                    // is reported as a generic "Failed" with only the description.
                    if (errorcode == "MailboxNotEnabledForRESTAPI" || errorcode == "Request_ResourceNotFound")
                    {
                        strErorMessage = "Error_Code: " + errorcode + "\r\n" + "Error_Message: " + messageErrorCode;
                    }
                    else
                    {
                        strErorMessage = "Error: Failed" + "\r\n" + "Error description: " + messageErrorCode;
                    }
                }
            }
            catch (Exception ex)
            {
                strErorMessage = ex.Message;
                string err = ex.Message;
                Exception exception = ex;
                while (ex.InnerException != null) { err = err + ex.InnerException.Message; ex = ex.InnerException; }
                err = err + "StackTrace" + exception.StackTrace;

                CGraphLogger.GetInstance().WriteMigrationLog(string.Format("Error Occur While Validating  MAILBOX user: {0}: {1}", err, DateTime.Now));
            }
            return false;
        }
    }
}
