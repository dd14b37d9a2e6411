/*
 * Copies MAPI messages read with Aspose.Email into a mailbox through Microsoft Graph REST calls
 * made with RestSharp. GetMailFolderId resolves a folder path one name at a time. It fetches a
 * well-known first folder directly, finds other levels by listing with GetMailFolder, and creates
 * missing levels with CreateMailFolder. CreateMail then builds a JSON message through
 * CreateMailRequestBody, whose private Get helpers each fill one part of a shared CEmailProperty,
 * and posts it to the resolved folder id with timed retries. Attachments held back from that body
 * are sent afterwards by UploadLargeEmailFile through upload sessions in 4 MiB chunks. Failures
 * are returned through ref error strings and written to the CGraphLogger migration log.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Aspose.Email.Mapi;
using RestSharp;

namespace GraphHandler
{
	public class CEmail
    {
		/// <summary>
		/// Lower-case names that GetMailFolderId compares, ignoring case, against the first path
		/// name only. A match is fetched by name instead of searched for among the listed folders.
		/// Names at deeper levels are never checked against this list.
		/// </summary>
		private List<string> m_DefaultFolderList = new List<string>
            {
                { "archive" },
                { "clutter" },
                { "conflicts" },
                { "deleted items" },
                { "drafts" },
                { "inbox" },
                { "junkemail" },
                { "localfailures" },
                { "msgfolderroot" },
                { "outbox" },
                { "scheduled" },
                { "search folders" },
                { "sentitems" },
                { "serverfailures" },
                { "syncissues" },
                { "conversationhistory" },
                { "recoverableitemsdeletions" }
            };
        /// <summary>
        /// Function to Get Folder Id
        /// </summary>
        /// <param name="folderNameList">Folder Name List</param>
        /// <param name="AcessToken">Access Token</param>
        /// <param name="UserEmail">User Email ID</param>
        /// <returns>Folder ID</returns>
        public string GetMailFolderId(List<string> folderNameList, string AcessToken,
            string UserEmail, ref string strDestinationFolderName, ref string strErrorMessage)
        {
            // Holds the id of the deepest path level resolved so far, and this is what the method
            // returns. When the walk stops early, it keeps the id of the last level that
            // succeeded, or stays empty if the first level failed. For example, the list Inbox,
            // Projects, Archive yields the id of Archive under Projects under Inbox.
            var folderId = string.Empty;//Folderid
            try
            {
                // Stays 0 until the first name has been resolved. Every name handled after that is
                // treated as a child of folderId.
                int Postion = 0;
                // Set once any level has been created. A new folder has no children, so every
                // deeper level is then created directly without listing.
                bool IsFolderCreated = false;
                strErrorMessage = string.Empty;
                CMailFolderPropery mailProperty = new CMailFolderPropery();
                // Each name is one level of the path, in order from the top. An empty list returns
                // an empty id and leaves strDestinationFolderName untouched.
                foreach (var folder in folderNameList)
                {
                    try
                    {
                        if (Postion == 0)//To check wheather the folder is default folder or not
                        {
                            // Compares the whole name, ignoring case. The first match is taken,
                            // and a name not in the list yields null.
                            var Getdefaultfolder = m_DefaultFolderList.Where(x => x.ToLower() == folder.ToLower()).FirstOrDefault();
                            //Checking that is it Default Folder Or Not.
                            if (!string.IsNullOrEmpty(Getdefaultfolder))
                            {
                                // The name goes into the URL without its spaces ("deleted items"
                                // is requested as deleteditems). On a Graph error this call
                                // returns null, and the walk stops with folderId still empty.
                                mailProperty = GetDefaultFolderDetail(Getdefaultfolder.Replace(" ", ""), AcessToken,
                                    UserEmail, ref strErrorMessage);
                                if (mailProperty != null)
                                {
                                    folderId = mailProperty.id;
                                    // The destination name starts with the display name Graph
                                    // returns, not the caller's spelling.
                                    strDestinationFolderName = mailProperty.displayName;
                                }
                                else
                                {
                                    break;
                                }
                            }
                            else
                            {
                                //Getting List of Mail folder
                                strErrorMessage = string.Empty;
                                // An empty id makes GetMailFolder list the mailbox's top-level
                                // folders rather than the children of some folder.
                                var folderid = string.Empty;
                                // Matches the trimmed display name, ignoring case, and takes the
                                // first match. If listing fails partway, folders from pages read
                                // before the failure can still match.
                                mailProperty = GetMailFolder(AcessToken, UserEmail,
                                    ref folderid, ref strErrorMessage).Where(x =>
                                    x.displayName.ToLower().Trim() == folder.ToLower().Trim()).FirstOrDefault();
                                if (mailProperty != null)
                                {
                                    folderid = mailProperty.id;
                                }
                                else
                                {
                                    // A non-empty message means the listing failed, so the walk
                                    // stops here. Only an error-free listing that has no match
                                    // leads to creating the folder.
                                    if (!string.IsNullOrEmpty(strErrorMessage))
                                    {
                                        break;
                                    }
                                    else
                                    {
                                        // folderId is still empty at the first level, so the
                                        // folder is created at the mailbox root. The bool result
                                        // is not read; success is judged only by whether folderid
                                        // has been set.
                                        CreateMailFolder(UserEmail, AcessToken, folder, folderId, ref folderid, ref strErrorMessage);
                                        IsFolderCreated = true;
                                    }
                                }
                                // If creation failed, folderid is still empty, so the walk stops
                                // and folderId keeps its previous value.
                                if (folderid != string.Empty)//Check whether mail folder is null or not
                                {
                                    folderId = folderid;
                                    // For a custom top-level folder, the destination name uses the
                                    // caller's spelling of the name.
                                    strDestinationFolderName = folder;
                                }
                                else
                                {
                                    break;
                                }
                            }
                            // Reached only after the first level resolves. If an exception is
                            // thrown before this step, Postion stays 0 and the next name is also
                            // handled as a top-level name.
                            Postion++;
                        }
                        else//If mail folder is internal sub mail folder
                        {
                            var folderid = string.Empty;
                            // The parent was created during this walk, so it has no children to
                            // search. Listing is skipped and the folder is created under folderId.
                            if (IsFolderCreated)
                            {
                                CreateMailFolder(UserEmail, AcessToken, folder, folderId, ref folderid, ref strErrorMessage);
                            }
                            else
                            {
                                // folderId is passed by ref but GetMailFolder only reads it, here
                                // to list children. Unlike the top level, the error message is not
                                // checked; any unmatched name goes on to creation.
                                mailProperty = GetMailFolder(AcessToken, UserEmail, ref folderId, ref strErrorMessage).Where(
                              x => x.displayName.ToLower().Trim() == folder.ToLower().Trim()).FirstOrDefault();
                                if (mailProperty != null)
                                {
                                    folderid = mailProperty.id;
                                }
                                else
                                {
                                    CreateMailFolder(UserEmail, AcessToken, folder, folderId, ref folderid, ref strErrorMessage);
                                    IsFolderCreated = true;
                                }
                            }
                            // An empty folderid means neither lookup nor creation produced an id,
                            // so the walk stops at the parent level.
                            if (folderid != string.Empty)//Check whether mail folder is null or not
                            {
                                folderId = folderid;
                                // Levels are joined with a backslash. Inbox followed by Projects
                                // gives Inbox\Projects, with the first part taken from Graph's
                                // display name.
                                strDestinationFolderName = strDestinationFolderName + "\\" + folder;
                            }
                            else
                            {
                                break;
                            }
                        }
                    }
                    catch (Exception Ex)
                    {
                        // An exception for one name is logged and the loop moves on to the next
                        // name. The path state is left as it was before the failed step.
                        CGraphLogger gLogger = CGraphLogger.GetInstance();
                        gLogger.WriteMigrationLog(string.Format("Error Occur While Getting Email Folder Id: {0}: {1}", Ex.Message, DateTime.Now));
                    }
                }
            }
            catch (Exception Ex)
            {
                CGraphLogger gLogger = CGraphLogger.GetInstance();
                gLogger.WriteMigrationLog(string.Format("Error Occur While Getting Email Folder Id: {0}: {1}", Ex.Message, DateTime.Now));
            }
            // The id of the deepest level reached. strErrorMessage says why the walk stopped only
            // when a Graph call reported an error.
            return folderId;
        }
        /// <summary>
        /// Function to Get List of Mail Folder
        /// </summary>
        /// <param name="AcessToken"> AcessToken</param>
        /// <param name="UserId">UserId</param>
        /// <returns> List<CMailFolderPropery></returns>
        public List<CMailFolderPropery> GetMailFolder(string AcessToken, string UserId, ref string folderId, ref string strErrorMessage)
        {
            CGraphLogger gLogger = CGraphLogger.GetInstance();
            // Collects folders across every page read, so a failed later page still returns the
            // earlier pages.
            List<CMailFolderPropery> MialFolders = new List<CMailFolderPropery>();
            try
            {
                // Hidden folders are included, and up to 999 folders are asked for per page, which
                // keeps the number of pages small.
                string NextUrl = "https://graph.microsoft.com/v1.0/users/" + UserId + "/mailFolders?includeHiddenFolders=true&$top=999";
                // A non-empty id switches the request from the root folders to that folder's
                // direct children. Deeper descendants are not listed.
                if (!string.IsNullOrEmpty(folderId))
                {
                    NextUrl = "https://graph.microsoft.com/v1.0/users/" + UserId + "/mailFolders/" + folderId + "/childfolders?includeHiddenFolders=true&$top=999";
                }
                var nexturl = string.Empty;
                // Loops while Graph returns an @odata.nextLink. Each link is followed as a full
                // URL.
                do
                {
                    // A new client is built for each page, because the base URL changes from page
                    // to page.
                    var client = new RestClient(NextUrl);
                    var request = new RestRequest(Method.GET);
                    request.AddHeader("Authorization", "Bearer " + AcessToken);
                    IRestResponse response = client.Execute(request);
                    if (response.IsSuccessful)
                    {
                        var jobject = Newtonsoft.Json.Linq.JObject.Parse(response.Content);
                        // Only id and displayName are copied from each folder entry; the other
                        // fields in the response are dropped.
                        var listValue = jobject["value"].Select(userDetail => new CMailFolderPropery
                        {
                            id = (string)userDetail["id"],
                            displayName = (string)userDetail["displayName"]
                        }).ToList();

                        listValue.ForEach(userDetail =>
                        {
                            MialFolders.Add(userDetail);
                        });
                        if (jobject.ContainsKey("@odata.nextLink"))
                        {
                            nexturl = jobject["@odata.nextLink"].ToString();
                            NextUrl = nexturl;
                        }
                        else
                        {
                            nexturl = string.Empty;
                            NextUrl = string.Empty;
                        }
                    }
                    else
                    {
                        // Any failure ends paging. The parse below expects a JSON error object. A
                        // body without one throws, and the outer catch logs it without setting
                        // strErrorMessage.
                        nexturl = string.Empty;
                        NextUrl = string.Empty;
                        var jobject = Newtonsoft.Json.Linq.JObject.Parse(response.Content);
                        var Code = jobject["error"]["code"].ToString();
                        var Message = jobject["error"]["message"].ToString();
                        var StausCode = response.StatusCode.ToString();
                        var StatusDescription = response.StatusDescription?.ToString();

                        strErrorMessage = "Error Occur While Getting Email Folders \r\n Error_Code: " +
                            Code + "\r\nError_Message: " + Message + "StatusCode:" + StausCode
                            + "\r\nStatusDescription:" + StatusDescription;

                        gLogger.WriteMigrationLog(string.Format("Error Occur While Getting Email Folders: {0}: {1}", strErrorMessage, DateTime.Now));
                    }
                } while (!string.IsNullOrEmpty(nexturl));
            }
            catch (Exception Ex)
            {
                gLogger.WriteMigrationLog(string.Format("Error Occur While Getting Email Folders: {0}: {1}", Ex.Message, DateTime.Now));
            }
            // Returns whatever was gathered, which is empty if the first request failed. Callers
            // tell a failure from an empty folder only by strErrorMessage.
            return MialFolders;
        }
        /// <summary>
        /// Function to Get Default Email Folder
        /// </summary>
        /// <param name="AcessToken">AcessToken</param>
        /// <param name="UserEmail">UserEmail</param>
        /// <returns>The<CMailFolder></returns>
        public CMailFolderPropery GetDefaultFolderDetail(string folderName, string AcessToken,
            string UserEmail, ref string strErrorMessage)
        {
            // Replaced by null when the request fails, so callers can tell a failure from a folder.
            CMailFolderPropery mailFolder = new CMailFolderPropery();
            CGraphLogger gLogger = CGraphLogger.GetInstance();
            try
            {
                // The well-known name is used as a path segment on the beta endpoint, so the
                // folder is addressed directly without listing.
                var client = new RestClient("https://graph.microsoft.com/beta/users/" + UserEmail + "/mailFolders/" + folderName);
                var request = new RestRequest(Method.GET);
                request.AddHeader("Authorization", "Bearer " + AcessToken);

                IRestResponse response = client.Execute(request);
                if (response.IsSuccessful)
                {
                    // The whole JSON response is mapped onto CMailFolderPropery, so any fields
                    // that class declares are filled by matching names.
                    mailFolder = Newtonsoft.Json.JsonConvert.DeserializeObject<CMailFolderPropery>(response.Content);
                }
                else
                {
                    var jobject = Newtonsoft.Json.Linq.JObject.Parse(response.Content);
                    var Code = jobject["error"]["code"].ToString();
                    var Message = jobject["error"]["message"].ToString();
                    var StausCode = response.StatusCode.ToString();
                    var StatusDescription = response.StatusDescription?.ToString();

                    strErrorMessage = "Error Occur While Getting Email Folders \r\n Error_Code: " +
                        Code + "\r\nError_Message: " + Message + "StatusCode:" + StausCode
                        + "\r\nStatusDescription:" + StatusDescription;

                    gLogger.WriteMigrationLog(string.Format("Error Occur While Getting Email Folders: {0}: {1}", strErrorMessage, DateTime.Now));
                    // Both failure paths return null, so GetMailFolderId can stop the walk.
                    mailFolder = null;
                }
            }
            catch (Exception Ex)
            {
                mailFolder = null;
                gLogger.WriteMigrationLog(string.Format("Error Occur While Getting Email Folder Id: {0}: {1}", Ex.Message, DateTime.Now));
            }
            return mailFolder;
        }
        /// <summary>
        /// Function to Create Mail Folder
        /// </summary>
        /// <param name="userEmail">User Email ID</param>
        /// <param name="accessToken">Access Token</param>
        /// <param name="folderName">FolderName</param>
        /// <param name="parentFolderId">Parent Folder Id</param>
        /// <param name="mailfolderId">Out mail folder id </param>
        /// <returns>Is mail folder created</returns>
        public bool CreateMailFolder(string userEmail, string accessToken, string folderName, string parentFolderId, ref string mailfolderId, ref string strError)
        {
            bool IsFolderCreated = false;
            CGraphLogger gLogger = CGraphLogger.GetInstance();
            try
            {
                string Url = "https://graph.microsoft.com/v1.0/Users/" + userEmail + "/mailFolders";
                // With a parent id, the folder is posted to that folder's childFolders. Without
                // one, it goes to the mailbox root.
                if (!string.IsNullOrEmpty(parentFolderId))
                {
                    Url = "https://graph.microsoft.com/v1.0/Users/" + userEmail + "/mailFolders/" + parentFolderId + "/childFolders";
                }
                // The new folder is created visible, with the given name as its display name.
                var requestBody = "{\"displayName\": \"" + folderName + "\" ,\"isHidden\":false}";
                var client = new RestClient(Url);
                var request = new RestRequest(Method.POST);
                request.AddHeader("Authorization", "Bearer " + accessToken);
                request.AddParameter("Content-Type", "application/json");
                request.AddParameter("application/json", requestBody, ParameterType.RequestBody);
                IRestResponse response = client.Execute(request);
                if (response.IsSuccessful)
                {
                    var jobject = Newtonsoft.Json.Linq.JObject.Parse(response.Content);
                    // mailfolderId is written only on success. On failure it keeps whatever value
                    // the caller passed in, which GetMailFolderId relies on being empty.
                    mailfolderId = jobject["id"].ToString();
                    IsFolderCreated = true;
                }
                else
                {
                    // A failure response is parsed for Graph's error code and message. A body that
                    // is not such JSON throws into the catch below, which leaves strError unset.
                    var jobject = Newtonsoft.Json.Linq.JObject.Parse(response.Content);
                    var Code = jobject["error"]["code"].ToString();
                    var Message = jobject["error"]["message"].ToString();
                    var StausCode = response.StatusCode.ToString();
                    var StatusDescription = response.StatusDescription?.ToString();

                    strError = "Error Occur While Creating Email Folder +\r\n + ErrorCode: " + Code +
                        "\r\nErrorMessage: " + Message + "StatusCode:" + StausCode + "\r\nStatusDescription:" + StatusDescription;

                    gLogger.WriteMigrationLog(string.Format("Error Occur While Creating Email Folder : {0}: {1}", strError, DateTime.Now));
                }
            }
            catch (Exception Ex)
            {
                var Error = Ex.Message;
                gLogger.WriteMigrationLog(string.Format("Error Occur While Creating Email Folder : {0}: {1}", Error, DateTime.Now));
            }
            // True only when Graph accepted the folder and returned its id.
            return IsFolderCreated;
        }
        /// <summary>
        /// Function to Create Mail
        /// </summary>
        /// <param name="userEmail">User Email ID</param>
        /// <param name="accessToken">Access Token</param>
        /// <param name="mailfolderId">Mail Folder Id</param>
        /// <param name="emailMessage">Email Message</param>
        /// <returns>Is Mail Created</returns>
        public bool CreateMail(string userEmail, string accessToken, string mailfolderId,
            MapiMessage emailMessage, int UploadingTime, ref string Error)
        {
            // The result stays false unless a POST succeeds. It is false after every retry fails
            // and after any exception.
            bool IsMailCreated = false;
            bool retry = false;
            CGraphLogger gLogger = CGraphLogger.GetInstance();
            try
            {
                string requestBody = "";
                int exReqTimeOutCount = 0;
                // Filled by CreateMailRequestBody with attachments too large to embed, or without
                // a name. They can only be added once the message exists and has an id.
                List<Attachments> RemainingAttachmentlist = new List<Attachments>();

                // The JSON body is built once and reused for every attempt. If building it failed,
                // requestBody stays empty and that is what gets posted.
                CreateMailRequestBody(emailMessage, ref requestBody, RemainingAttachmentlist);
                do
                {
                    // Set to 10000 at the top of every pass, so each throttled wait is backNum * 6
                    // = 60,000 ms.
                    int backNum = 10000;
                    var client = new RestClient("https://graph.microsoft.com/v1.0/Users/" + userEmail + "/mailfolders/" + mailfolderId + "/messages");
                    var request = new RestRequest(Method.POST);
                    request.AddHeader("Authorization", "Bearer " + accessToken);
                    request.AddParameter("Content-Type", "application/json");
                    request.AddParameter("application/json", requestBody, ParameterType.RequestBody);
                    // UploadingTime is in minutes; for example, 5 gives 5 * 60,000 = 300,000 ms.
                    // Zero gives a timeout of 0, which leaves the timeout to RestSharp's default
                    // handling.
                    request.Timeout = UploadingTime * (60 * 1000);                                  //  RequestTimeOut * 60 sec * 1000;  1 min

                    IRestResponse response = client.Execute(request);
                    if (response.IsSuccessful)
                    {
                        IsMailCreated = true;
                        retry = false;
                        var jobject = Newtonsoft.Json.Linq.JObject.Parse(response.Content);
                        var Mail_Id = jobject["id"].ToString();
                        Error = string.Empty;
                        // Held-back attachments are added to the created message using its id.
                        // Their errors are appended to Error, which was cleared just above.
                        if (RemainingAttachmentlist.Count > 0)
                        {
                            UploadLargeEmailFile(accessToken, userEmail, Mail_Id, mailfolderId,
                                RemainingAttachmentlist, UploadingTime, ref Error);
                        }
                    }
                    else
                    {
                        IsMailCreated = false;
                        retry = true;
                        string ErrorCode = string.Empty;
                        // An empty body comes with responses that carry no JSON, such as timeouts
                        // or lost connections. These get a generic message.
                        if (!string.IsNullOrEmpty(response.Content))
                        {
                            var jobject = Newtonsoft.Json.Linq.JObject.Parse(response.Content);
                            var StausCode = response.StatusCode.ToString();
                            var StatusDescription = response.StatusDescription.ToString();
                            ErrorCode = jobject["error"]["code"].ToString();
                            var ErrorMessage = jobject["error"]["message"].ToString();
                            Error = "Error occurred while Creating Mail: \r\nErrorCode: " +
                                ErrorCode + "\r\nErrorMessage: " + ErrorMessage +
                                "\r\nStatusCode: " + StausCode + "\r\nStatusDescription: " + StatusDescription;
                        }
                        else
                        {
                            Error = "Unknown Error occurred while Creating Mail.";
                        }

                        // The count starts at 0 and rises after each failed try, so up to six
                        // POSTs are made, with five waits between them. After the sixth failure
                        // the method returns early, which skips the log call after the loop; Error
                        // still holds the last message.
                        if (exReqTimeOutCount >= 5)
                        {
                            retry = false;
                            return IsMailCreated;
                        }
                        else
                        {
                            // A throttled response waits 60,000 ms, and any other failure waits
                            // 10,000 ms before the next try.
                            if (ErrorCode == "ApplicationThrottled")
                            {
                                System.Threading.Thread.Sleep(backNum * 6);  // Thread.Sleep accepts parameter in millisecond
                                backNum = backNum * 2;
                            }
                            else
                            {
                                System.Threading.Thread.Sleep(10000);
                            }
                            gLogger.WriteMigrationLog(string.Format("Error Occur While Creating Email Retrying : {0}: {1}", exReqTimeOutCount.ToString(), DateTime.Now));
                        }
                        exReqTimeOutCount++;
                    }
                } while (retry);

                // Reached after a successful POST, so anything in Error here comes from the
                // attachment upload. A null Error would throw here and land in the catch.
                if (!string.IsNullOrEmpty(Error.Trim()))
                {
                    gLogger.WriteMigrationLog(string.Format("Error Occur While Creating Email : {0}: {1}", Error, DateTime.Now));
                }
            }
            catch (Exception Ex)
            {
                var Error_MSG = Ex.Message;
                gLogger.WriteMigrationLog(string.Format("Error Occur While Creating Email Catch: {0}: {1}", Error_MSG, DateTime.Now));
            }
            // True means the message exists, even if some large attachments failed; those failures
            // show only in Error.
            return IsMailCreated;
        }
        /// <summary>
        /// Function to attach large file with email
        /// </summary>
        /// <param name="AccessToken">Access Token</param>
        /// <param name="UserEmail">User Email ID</param>
        /// <param name="MessageId">MessageId</param>
        /// <param name="mailfolderId">Mail Folder ID</param>
        /// <param name="RemainingAttachmentlist">Remaining Attachmnet List</param>
        public void UploadLargeEmailFile(string AccessToken, string UserEmail,
            string MessageId, string mailfolderId, List<Attachments> RemainingAttachmentlist, int UploadingTime, ref string strErrorMessage)
        {
            // Every attachment is handled on its own. An exception for one is logged and the next
            // one is still tried.
            CGraphLogger gLogger = CGraphLogger.GetInstance();
            try
            {
                foreach (var attachment in RemainingAttachmentlist)
                {
                    try
                    {
                        string error_msg = string.Empty;
                        string fileRemainAttachmentError = string.Empty;
                        // Attachments with no name are not uploaded; a note is added to the error
                        // text instead.
                        if (!string.IsNullOrEmpty(attachment.name))
                        {
                            bool IsAttachCreated = false;
                            int reqTimeOutCount = 0;
                            // The base64 text made by GetAttachments is decoded back to bytes to
                            // get the exact size and to cut the chunks.
                            byte[] byteArray = Convert.FromBase64String(attachment.contentBytes);

                            // The session request carries only metadata: name, byte size, content
                            // id and inline flag. The bytes follow in the PUT requests.
                            var reqBodyAttachment = Newtonsoft.Json.JsonConvert.SerializeObject(new LargeAttachments
                            {
                                AttachmentItem = new LargeAttachmentsProperty()
                                {
                                    contentId = attachment.contentId,
                                    name = attachment.name,
                                    size = byteArray.Length,
                                    isInline = attachment.isInline
                                }
                            });
                            // The upload session is created on the message already stored in the
                            // folder, so the message id from CreateMail is required.
                            var client = new RestClient("https://graph.microsoft.com/v1.0/Users/" + UserEmail + "/mailfolders/" + mailfolderId + "/messages/" + MessageId + "/attachments/createUploadSession");
                            var request = new RestRequest(Method.POST);
                            request.AddHeader("Authorization", "Bearer " + AccessToken);
                            request.AddParameter("Content-Type", "application/json");
                            request.AddParameter("application/json", reqBodyAttachment, ParameterType.RequestBody);
                            request.Timeout = UploadingTime * (60 * 1000);                                  //  RequestTimeOut * 60 sec * 1000;   1 min

                            // Repeats until a session is created, or until the fourth failure sets
                            // the flag to end the loop.
                            do
                            {
                                IRestResponse response = client.Execute(request);
                                if (response.IsSuccessful)
                                {
                                    IsAttachCreated = true;
                                    var jobject = Newtonsoft.Json.Linq.JObject.Parse(response.Content);
                                    // Chunks are sent to this session URL. No Authorization header
                                    // is added to the PUTs.
                                    var uploadUrl = jobject["uploadUrl"].ToString();
                                    long startPosition = 0;
                                    // 1024 * 1024 * 4 = 4,194,304 bytes per chunk.
                                    long Max_Length = 1024 * 1024 * 4;

                                    do
                                    {
                                        byte[] bytearray;

                                        // Each chunk is 4,194,304 bytes except the last, which
                                        // takes what is left. A 10,000,000-byte file gives chunks
                                        // at 0, 4,194,304 and 8,388,608, the last one 1,611,392
                                        // bytes long.
                                        if ((byteArray.Length - startPosition) < Max_Length)
                                        {
                                            bytearray = new byte[(byteArray.Length - startPosition)];
                                        }
                                        else
                                        {
                                            bytearray = new byte[Max_Length];
                                        }
                                        Array.Copy(byteArray, startPosition, bytearray, 0, bytearray.Length);
                                        // The end offset is inclusive, so the first 4,194,304-byte
                                        // chunk ends at 4,194,303.
                                        long endPosition = (startPosition + bytearray.Length) - 1;
                                        // Produces, for the first chunk of a 10,000,000-byte file,
                                        // bytes 0-4194303/10000000.
                                        var range = "bytes " + startPosition.ToString() + "-" + endPosition.ToString() + "/" + byteArray.Length.ToString();

                                        // client and request are replaced for each chunk. The
                                        // session loop ends right after this success path, so the
                                        // replaced request is never sent as a session POST.
                                        client = new RestClient(uploadUrl);
                                        request = new RestRequest(Method.PUT);
                                        request.AddParameter("Content-Length", bytearray.Length);
                                        request.AddHeader("Content-Range", range);
                                        request.AddParameter("application/octet-stream", bytearray, ParameterType.RequestBody);
                                        // In this inner loop retry means the chunk was accepted,
                                        // the opposite of its meaning in CreateMail. The loop ends
                                        // on success or after five failed attempts.
                                        bool retry = false;
                                        int exCount = 0;
                                        int backNum = 10000;
                                        do
                                        {
                                            response = client.Execute(request);
                                            if (response.IsSuccessful)
                                            {
                                                retry = true;
                                                if (!string.IsNullOrEmpty(response.Content))
                                                {
                                                    var jsonArray = (Newtonsoft.Json.Linq.JArray)Newtonsoft.Json.Linq.JObject.Parse(response.Content)["nextExpectedRanges"];
                                                }
                                                // The start moves forward only after Graph accepts
                                                // the chunk, so a failed chunk is resent from the
                                                // same offset.
                                                startPosition = startPosition + bytearray.Length;
                                                error_msg = string.Empty;
                                            }
                                            else
                                            {
                                                // A failure with an empty body is retried at once,
                                                // with no wait.
                                                retry = false;
                                                exCount++;
                                                if (!string.IsNullOrEmpty(response.Content))
                                                {
                                                    var errorObject = Newtonsoft.Json.Linq.JObject.Parse(response.Content);
                                                    var Code = errorObject["error"]["code"].ToString();
                                                    var Message = errorObject["error"]["message"].ToString();
                                                    error_msg = "Error occur in attach file with Message \r\nErrorCode: "
                                                        + Code + "\r\nErrorMessage: " + Message;

                                                    gLogger.WriteMigrationLog(string.Format("Error Occur While Attaching file with Email: {0}: {1}", error_msg, DateTime.Now));

                                                    // A throttled chunk waits 60,000 ms, since backNum
                                                    // is reset for each chunk. Other errors with a body
                                                    // wait 20,000 ms.
                                                    if (Code == "ApplicationThrottled")
                                                    {
                                                        System.Threading.Thread.Sleep(backNum * 6);             // Thread.Sleep accepts parameter in millisecond
                                                        backNum = backNum * 2;
                                                    }
                                                    else
                                                    {
                                                        System.Threading.Thread.Sleep(20000);
                                                    }
                                                }
                                            }
                                        } while (exCount < 5 && !retry);
                                        // After five failed attempts, the rest of the file is not
                                        // sent. The loop over chunks stops and the failure is
                                        // noted for this attachment.
                                        if (!retry)
                                        {
                                            fileRemainAttachmentError = "File Failed to Upload. ";
                                            gLogger.WriteMigrationLog(string.Format("Error Occur While Attaching file with Email: {0}: {1}", error_msg, DateTime.Now));
                                            break;
                                        }
                                        else
                                        {
                                            error_msg = string.Empty;
                                        }
                                    } while (startPosition < byteArray.Length);        //endposition need to be maximum of file length 
                                }
                                else
                                {
                                    // After the fourth failed session request, the flag is set
                                    // only to leave the loop; no session was created.
                                    if (reqTimeOutCount > 2)
                                    {
                                        IsAttachCreated = true;
                                        if (!string.IsNullOrEmpty(response.Content))
                                        {
                                            var jobject = Newtonsoft.Json.Linq.JObject.Parse(response.Content);
                                            var Code = jobject["error"]["code"].ToString();
                                            var Error_Message = jobject["error"]["message"].ToString();
                                            error_msg = "Error occur while creating uploading session to attach file with Message \r\nErrorCode: " +
                                                Code + "\r\nErrorMessage: " + Error_Message;
                                        }
                                    }
                                    // Every failed session request waits 10,000 ms, including the
                                    // last one that ends the loop.
                                    System.Threading.Thread.Sleep(10000);
                                    reqTimeOutCount++;
                                }
                                // Appended after each pass of the session loop. A pass with no
                                // error adds only a space.
                                strErrorMessage = strErrorMessage + error_msg + " " + fileRemainAttachmentError;
                            } while (!IsAttachCreated);
                        }
                        else
                        {
                            strErrorMessage = strErrorMessage + "\r\nSome files in Message are without Name or Extension.";
                        }
                    }
                    catch (Exception Ex)
                    {
                        var ex_msg = Ex.Message;
                        gLogger.WriteMigrationLog(string.Format("Error Occur While Attaching file with Email: {0}: {1}", ex_msg, DateTime.Now));
                    }
                }
            }
            catch (Exception Ex)
            {
                var Catcherrormsg = Ex.Message;
                gLogger.WriteMigrationLog(string.Format("Error Occur While Attaching file with Email: {0}: {1}", Catcherrormsg, DateTime.Now));
            }
        }

        /// <summary>
        /// Function to Create Mail Request Body
        /// </summary>
        /// <param name="emailMessage">Email Message</param>
        /// <param name="requestBody">Request Body</param>
        private void CreateMailRequestBody(MapiMessage emailMessage, ref string requestBody, List<Attachments> RemainingAttachmentlist)
        {
            try
            {
                // A single CEmailProperty is passed to every helper in turn, and each one sets its
                // own fields on it.
                CEmailProperty emailRequestBody = new CEmailProperty();

                // Each helper catches and logs its own exceptions. One that fails leaves its
                // fields at their defaults, and the others still run.
                Getflag(emailMessage, emailRequestBody); //get flag

                GetProperty(emailMessage, emailRequestBody); //get Property

                GetCategories(emailMessage, emailRequestBody);//get categories

                GetImportance(emailMessage, emailRequestBody);//get importance

                // Splits the attachments: the embedded ones go into the body, and the rest into
                // RemainingAttachmentlist for CreateMail.
                GetAttachments(emailMessage, emailRequestBody, RemainingAttachmentlist);//GetAttachments 

                // Must run before setSingleExtendedProperty, which copies receivedDateTime into an
                // extended property.
                GetMessageTime(emailMessage, emailRequestBody);//getMessageTime

                GetConverstionId(emailMessage, emailRequestBody);//getconverstion id

                GetMailContentBody(emailMessage, emailRequestBody);//getmailcontectbody

                GetRemainingProperty(emailMessage, emailRequestBody);//get Remainings properties

                GetInternetMessageHeaders(emailMessage, emailRequestBody);

                setSingleExtendedProperty(emailMessage, emailRequestBody);

                GetAllTypeReciepients(emailMessage, emailRequestBody);

                // Newtonsoft writes every property of CEmailProperty, including ones no helper
                // set.
                requestBody = Newtonsoft.Json.JsonConvert.SerializeObject(emailRequestBody);
            }
            catch (Exception Ex)
            {
                // If serialization throws, requestBody keeps the value the caller passed in, which
                // CreateMail sets to an empty string.
                var errmsg = Ex.Message;
                CGraphLogger gLogger = CGraphLogger.GetInstance();
                gLogger.WriteMigrationLog(string.Format("Error Occur While Creating Email Request Body: {0}: {1}", errmsg, DateTime.Now));
            }
        }
        /// <summary>
        /// Function to Get Categories
        /// </summary>
        /// <param name="emailMessage">Email Message</param>
        /// <param name="emailRequestBody">Email Request Body</param>
        private void GetCategories(MapiMessage emailMessage, CEmailProperty emailRequestBody)
        {
            try
            {
                // A message with no categories gets an empty array rather than a null field.
                if (emailMessage.Categories != null)
                {
                    emailRequestBody.categories = new string[emailMessage.Categories.Length];
                    emailRequestBody.categories = emailMessage.Categories;
                }
                else
                {
                    emailRequestBody.categories = new string[0];
                }
            }
            catch (Exception Ex)
            {
                var errmsg = Ex.Message;
                CGraphLogger gLogger = CGraphLogger.GetInstance();
                gLogger.WriteMigrationLog(string.Format("Error Occur While getting Email Categories: {0}: {1}", errmsg, DateTime.Now));
            }
        }
        /// <summary>
        /// Function to Get Message Time
        /// </summary>
        /// <param name="emailMessage">Email Message</param>
        /// <param name="emailRequestBody">Email Request Body</param>
        private void GetMessageTime(MapiMessage emailMessage, CEmailProperty emailRequestBody)
        {
            try
            {
                // Each of the four properties is read only if present, and is cast straight to
                // DateTime; a value of another type throws, and the catch skips the remaining
                // times.
                if (emailMessage.Properties.ContainsKey(805830720))
                {
                    DateTime dateTime = (DateTime)emailMessage.Properties[805830720].GetValue();
                    // T and Z are not format specifiers here, so they are copied as they stand.
                    // The clock time is written without conversion; an hour of 14 stays 14
                    // whatever the value's kind.
                    string _dateTime = dateTime.ToString("yyyy-MM-ddTHH:mm:ssZ");
                    if (!string.IsNullOrEmpty(_dateTime))
                    {
                        emailRequestBody.lastModifiedDateTime = _dateTime;
                    }
                }

                if (emailMessage.Properties.ContainsKey(805765184))
                {
                    DateTime dateTime = (DateTime)emailMessage.Properties[805765184].GetValue();
                    string _dateTime = dateTime.ToString("yyyy-MM-ddTHH:mm:ssZ");
                    if (!string.IsNullOrEmpty(_dateTime))
                    {
                        emailRequestBody.createdDateTime = _dateTime;
                    }
                }

                if (emailMessage.Properties.ContainsKey(235274304))
                {
                    DateTime dateTime = (DateTime)emailMessage.Properties[235274304].GetValue();
                    string _dateTime = dateTime.ToString("yyyy-MM-ddTHH:mm:ssZ");
                    if (!string.IsNullOrEmpty(_dateTime))
                    {
                        emailRequestBody.receivedDateTime = _dateTime;
                    }
                }

                if (emailMessage.Properties.ContainsKey(3735616))
                {
                    DateTime dateTime = (DateTime)emailMessage.Properties[3735616].GetValue();
                    string _dateTime = dateTime.ToString("yyyy-MM-ddTHH:mm:ssZ");
                    if (!string.IsNullOrEmpty(_dateTime))
                    {
                        emailRequestBody.sentDateTime = _dateTime;
                    }
                }
            }
            catch (Exception Ex)
            {
                var errmsg = Ex.Message;
                CGraphLogger gLogger = CGraphLogger.GetInstance();
                gLogger.WriteMigrationLog(string.Format("Error Occur While getting Email Message Time: {0}: {1}", errmsg, DateTime.Now));
            }
        }
        /// <summary>
        /// Function to Get Mail Content Body
        /// </summary>
        /// <param name="emailMessage">Email Message</param>
        /// <param name="emailRequestBody">Email Request Body</param>
        private void GetMailContentBody(MapiMessage emailMessage, CEmailProperty emailRequestBody)
        {
            try
            {
                emailRequestBody.body = new ContentBody();
                // The Aspose body type name decides both the Graph content type and which body
                // text is sent.
                emailRequestBody.body.contentType = emailMessage.BodyType.ToString();
                if (emailRequestBody.body.contentType == "PlainText")
                {
                    // Plain text is sent as the Text type with the plain body.
                    emailRequestBody.body.contentType = "Text";
                    emailRequestBody.body.content = emailMessage.Body;
                }
                else if (emailRequestBody.body.contentType == "Html")
                {
                    emailRequestBody.body.content = emailMessage.BodyHtml;
                }
                else
                {
                    // Any type other than PlainText or Html sends the HTML rendering of the body.
                    emailRequestBody.body.content = emailMessage.BodyHtml;
                }
                if (emailRequestBody.body.contentType == "Rtf")
                {
                    // An Rtf body is labelled Html, to match the HTML text chosen above. Any other
                    // unknown type keeps its enum name.
                    emailRequestBody.body.contentType = "Html";
                }
            }
            catch (Exception Ex)
            {
                var errmsg = Ex.Message;
                CGraphLogger gLogger = CGraphLogger.GetInstance();
                gLogger.WriteMigrationLog(string.Format("Error Occur While getting Email Content Body: {0}: {1}", errmsg, DateTime.Now));
            }
        }
        /// <summary>
        /// Function to Get Importance
        /// </summary>
        /// <param name="emailMessage">Email Message</param>
        /// <param name="emailRequestBody">Email Request Body</param>
        private void GetImportance(MapiMessage emailMessage, CEmailProperty emailRequestBody)
        {
            try
            {
                // The stored value is cast to int; a value of another type throws, and importance
                // is left unset.
                if (emailMessage.Properties.ContainsKey(1507331))
                {
                    var Importance = (int)emailMessage.Properties[1507331].GetValue();

                    // Maps 0 to low, 1 to normal and 2 to high. Any other stored value leaves
                    // importance unset, while a missing property gives normal.
                    if (Importance == 0)
                    {
                        emailRequestBody.importance = "low";
                    }
                    else if (Importance == 1)
                    {
                        emailRequestBody.importance = "normal";
                    }
                    else if (Importance == 2)
                    {
                        emailRequestBody.importance = "high";
                    }
                }
                else
                {
                    emailRequestBody.importance = "normal";
                }
            }
            catch (Exception Ex)
            {
                var errmsg = Ex.Message;
                CGraphLogger gLogger = CGraphLogger.GetInstance();
                gLogger.WriteMigrationLog(string.Format("Error Occur While getting Email Attachments: {0}: {1}", errmsg, DateTime.Now));
            }
        }
        /// <summary>
        /// Function to get Internet Message Headers
        /// </summary>
        /// <param name="mapiMessage">Mapi Message</param>
        /// <param name="emailRequestBody">Email Request Body</param>
        private void GetInternetMessageHeaders(MapiMessage mapiMessage, CEmailProperty emailRequestBody)
        {
            try
            {
                List<InternetMessageHeaders> internetMessage = new List<InternetMessageHeaders>();
                // Only headers whose names begin with X- or x- are copied, and at most five of
                // them.
                if (mapiMessage.Headers.Count > 0)
                {
                    Dictionary<string, string> dictiBean = new Dictionary<string, string>();
                    String[] keys = new string[mapiMessage.Headers.Keys.Count];
                    keys = mapiMessage.Headers.AllKeys;
                    for (int i = 0; i < keys.Length; i++)
                    {
                        try
                        {
                            // The parsed header collection gives the names. Each value is cut out
                            // of the raw header text instead.
                            if (keys[i].StartsWith("X-") || keys[i].StartsWith("x-"))
                            {
                                var HeadersString = mapiMessage.TransportMessageHeaders;
                                // Takes the text after the first occurrence of the name and a
                                // colon. If that text is not found, IndexOf gives -1 and the cut
                                // starts at the name's length plus 1 minus 1, the start of the raw
                                // text.
                                var matchingvalue = HeadersString.Substring(HeadersString.IndexOf(keys[i] + ":") + keys[i].Length + 1);
                                string addheder = string.Empty;
                                if ((i + 1) != keys.Length)
                                {
                                    // The value runs up to where the next key appears, so this
                                    // relies on keys being in raw-text order. If the next key is
                                    // missing from the rest, Substring gets -1 and throws; the
                                    // per-key catch then skips this header.
                                    addheder = matchingvalue.Substring(0, matchingvalue.IndexOf(keys[i + 1]));
                                }
                                else
                                {
                                    addheder = matchingvalue;
                                }
                                // Values longer than 990 characters after the cut are skipped; the
                                // name is then also dropped.
                                if (addheder.Length <= 990)
                                {
                                    InternetMessageHeaders value = new InternetMessageHeaders();
                                    value.name = keys[i];
                                    value.value = addheder.Trim();
                                    internetMessage.Add(value);
                                    // Stops after the fifth header that was kept.
                                    if (internetMessage.Count >= 5)
                                    {
                                        break;
                                    }
                                }
                            }
                        }
                        catch (Exception Ex)
                        {
                            var errmsg = Ex.Message;
                            CGraphLogger gLogger = CGraphLogger.GetInstance();
                            gLogger.WriteMigrationLog(string.Format("Error Occur While getting Email Attachments: {0}: {1}", errmsg, DateTime.Now));
                        }
                    }
                    // If no X- header was kept, a single X-MS-Has-Attach header is added with yes
                    // or no, based on whether the message has any attachments.
                    if (internetMessage.Count <= 0)
                    {
                        if (mapiMessage.Attachments.Count > 0)
                        {
                            InternetMessageHeaders value = new InternetMessageHeaders();
                            value.name = "X-MS-Has-Attach";
                            value.value = "yes";
                            internetMessage.Add(value);
                        }
                        else
                        {
                            InternetMessageHeaders value = new InternetMessageHeaders();
                            value.name = "X-MS-Has-Attach";
                            value.value = "no";
                            internetMessage.Add(value);
                        }
                    }
                }
                else
                {
                    // A message with no headers at all gets the same single X-MS-Has-Attach
                    // header.
                    if (mapiMessage.Attachments.Count > 0)
                    {
                        InternetMessageHeaders value = new InternetMessageHeaders();
                        value.name = "X-MS-Has-Attach";
                        value.value = "yes";
                        internetMessage.Add(value);
                    }
                    else
                    {
                        InternetMessageHeaders value = new InternetMessageHeaders();
                        value.name = "X-MS-Has-Attach";
                        value.value = "no";
                        internetMessage.Add(value);
                    }
                }
                emailRequestBody.internetMessageHeaders = internetMessage;
            }
            catch (Exception Ex)
            {
                var errmsg = Ex.Message;
                CGraphLogger gLogger = CGraphLogger.GetInstance();
                gLogger.WriteMigrationLog(string.Format("Error Occur While getting Email Attachments: {0}: {1}", errmsg, DateTime.Now));
            }
        }
        /// <summary>
        /// Function to get Email Property
        /// </summary>
        /// <param name="mapiMessage">Mapi Message</param>
        /// <param name="emailRequestBody">Email Request Body</param>
        private void GetProperty(MapiMessage mapiMessage, CEmailProperty emailRequestBody)
        {
            try
            {
                MailConversionOptions convertOption = new MailConversionOptions();
                try
                {
                    // The message is converted to a MailMessage only to read IsDraft. If the
                    // conversion throws, isDraft is left unset, while subject and the fields below
                    // are still filled.
                    var messageValue = mapiMessage.ToMailMessage(convertOption);
                    emailRequestBody.isDraft = messageValue.IsDraft;
                }
                catch (Exception Ex)
                {
                    var errmsg = Ex.Message;
                    CGraphLogger gLogger = CGraphLogger.GetInstance();
                    gLogger.WriteMigrationLog(string.Format("Error Occur While getting Email Property: {0}: {1}", errmsg, DateTime.Now));
                }
                emailRequestBody.subject = mapiMessage.Subject;
                emailRequestBody.internetMessageId = mapiMessage.InternetMessageId;
                emailRequestBody.isReadReceiptRequested = mapiMessage.ReadReceiptRequested;
                // Flags prints as comma-separated names, such as MSGFLAG_READ, MSGFLAG_UNSENT.
                // Each one is trimmed, and isRead is set when MSGFLAG_READ appears.
                var flags = mapiMessage.Flags.ToString().Split(',').ToList();
                if (flags.Count > 0)
                {
                    foreach (var flag in flags)
                    {
                        if (flag.Trim() == "MSGFLAG_READ")
                        {
                            emailRequestBody.isRead = true;
                            break;
                        }
                    }
                }
            }
            catch (Exception Ex)
            {
                var errmsg = Ex.Message;
                CGraphLogger gLogger = CGraphLogger.GetInstance();
                gLogger.WriteMigrationLog(string.Format("Error Occur While getting Email Property: {0}: {1}", errmsg, DateTime.Now));
            }
        }
        /// <summary>
        /// Function to get Email Flag
        /// </summary>
        /// <param name="mapiMessage">Mapi Message</param>
        /// <param name="emailRequestBody">Email Request Body</param>
        private void Getflag(MapiMessage mapiMessage, CEmailProperty emailRequestBody)
        {
            try
            {
                // _flag collects status and dates and replaces emailRequestBody.flag at the end.
                // Without a status property, the body gets a Flag with no status and no dates.
                Flag _flag = new Flag();
                emailRequestBody.flag = new Flag();
                var IsFlagComplete = false;
                if (mapiMessage.Properties.ContainsKey(277872643))
                {
                    var _flagstatus = mapiMessage.Properties[277872643].GetValue();
                    if (_flagstatus != null)
                    {
                        var flag = "";
                        // Maps 1 to complete, 2 to flagged and 0 to notFlagged. Any other value
                        // stores an empty string, which still counts as non-null below.
                        if ((int)_flagstatus == 1)
                        {
                            flag = "complete";
                            IsFlagComplete = true;
                        }
                        else if ((int)_flagstatus == 2)
                        {
                            flag = "flagged";
                        }
                        else if ((int)_flagstatus == 0)
                        {
                            flag = "notFlagged";
                        }
                        _flag.flagStatus = flag;
                    }
                }

                // Dates are looked for only when some status was read. Every property is scanned
                // by canonical name.
                if (_flag.flagStatus != null)
                {
                    foreach (var p in mapiMessage.Properties)
                    {
                        var canonicalName = p.Value.Descriptor.CanonicalName?.ToString();
                        if (canonicalName != null)
                        {
                            // A completed flag takes no start or due date, only the completion
                            // time.
                            if (!IsFlagComplete)
                            {
                                if (canonicalName == "PidLidTaskStartDate")
                                {
                                    // Each date is cast to DateTime and labelled UTC without
                                    // conversion. A non-DateTime value throws, and the catch keeps
                                    // the default flag.
                                    DateTime StartDateTime = (DateTime)p.Value.GetValue();
                                    _flag.startDateTime = new DTime();
                                    _flag.startDateTime.dateTime = StartDateTime;
                                    _flag.startDateTime.timeZone = "UTC";
                                }
                                if (canonicalName == "PidLidTaskDueDate")
                                {
                                    DateTime DueDateTime = (DateTime)p.Value.GetValue();
                                    _flag.dueDateTime = new DTime();
                                    _flag.dueDateTime.dateTime = DueDateTime;
                                    _flag.dueDateTime.timeZone = "UTC";
                                }
                            }
                            // The completion time is copied for any status, not only for complete.
                            if (canonicalName == "PidTagFlagCompleteTime")
                            {
                                DateTime CompleteTIme = (DateTime)p.Value.GetValue();
                                _flag.completedDateTime = new DTime();
                                _flag.completedDateTime.dateTime = CompleteTIme;
                                _flag.completedDateTime.timeZone = "UTC";
                            }
                        }
                    }
                }
                if (_flag != null)
                {
                    emailRequestBody.flag = _flag;
                }

            }
            catch (Exception Ex)
            {
                var errmsg = Ex.Message;
                CGraphLogger gLogger = CGraphLogger.GetInstance();
                gLogger.WriteMigrationLog(string.Format("Error Occur While getting Email Flags: {0}: {1}", errmsg, DateTime.Now));
            }
        }
        /// <summary>
        /// Function to Get Emial Attachments
        /// </summary>
        /// <param name="mapiMessage">Mapi Message</param>
        /// <param name="emailRequestBody"> Email Request Body</param>
        private void GetAttachments(MapiMessage mapiMessage, CEmailProperty emailRequestBody, List<Attachments> remainingAttachmentlist)
        {
            try
            {
                List<Attachments> ListAttachments = new List<Attachments>();
                long inlineSize = 0;
                // Starts as an empty list, so a message without attachments serializes an empty
                // array.
                emailRequestBody.attachments = new List<Attachments>();
                if (mapiMessage.Attachments.Count > 0)
                {
                    foreach (var atts in mapiMessage.Attachments)
                    {
                        try
                        {
                            Attachments attachment = new Attachments();
                            // Content is base64 encoded, as the JSON body needs.
                            // UploadLargeEmailFile decodes it again for attachments held back.
                            attachment.contentBytes = Convert.ToBase64String(atts.BinaryData);
                            attachment.odatamediaContentType = atts.MimeTag;
                            attachment.name = atts.DisplayName;
                            attachment.contentType = atts.MimeTag;
                            attachment.odataType = "#microsoft.graph.fileAttachment";
                            // A missing MIME type becomes an empty string in both content type
                            // fields rather than null.
                            if (atts.MimeTag == null)
                            {
                                attachment.odatamediaContentType = "";
                                attachment.contentType = "";
                            }
                            // The content id and the inline flag each come from a tagged property
                            // when it is present and not null.
                            if (atts.Properties.ContainsKey(923926559))
                            {
                                var cotentId = atts.Properties[923926559].GetValue();
                                if (cotentId != null)
                                {
                                    attachment.contentId = cotentId.ToString();
                                }
                            }
                            if (atts.Properties.ContainsKey(2147352587))
                            {
                                var isInLine = atts.Properties[2147352587].GetValue();
                                if (isInLine != null)
                                {
                                    attachment.isInline = (bool)isInLine;
                                }
                            }
                            // The name is taken from the first non-null of DisplayName,
                            // LongFileName and FileName.
                            if (atts.DisplayName == null)
                            {
                                if (atts.LongFileName == null)
                                {
                                    if (atts.FileName != null)
                                    {
                                        attachment.name = atts.FileName;
                                    }
                                }
                                else
                                {
                                    attachment.name = atts.LongFileName;
                                }
                            }
                            else
                            {
                                attachment.name = atts.DisplayName;
                            }
                            // An attachment with no name is held back. UploadLargeEmailFile then
                            // reports it instead of uploading it.
                            if (attachment.name != null)
                            {
                                // 3145728 bytes is 3 MiB, measured before base64 encoding over
                                // all embedded attachments together. An attachment that would
                                // take them to this size or larger is uploaded in chunks after
                                // the message exists.
                                if (inlineSize + atts.BinaryData.Length < 3145728)
                                {
                                    // The total counts only the attachments kept, so a later
                                    // smaller file can still fit. For files of 2 MiB, 1.5 MiB and
                                    // 0.5 MiB, the totals go 2,097,152, then 3,670,016 is refused,
                                    // then 2,621,440 is allowed.
                                    ListAttachments.Add(attachment);
                                    inlineSize += atts.BinaryData.Length;
                                }
                                else
                                {
                                    remainingAttachmentlist.Add(attachment);
                                }
                            }
                            else
                            {
                                remainingAttachmentlist.Add(attachment);
                            }
                        }
                        catch (Exception Ex)
                        {
                            var errmsg = Ex.Message;
                            CGraphLogger gLogger = CGraphLogger.GetInstance();
                            gLogger.WriteMigrationLog(string.Format("Error Occur While getting Email Attachments: {0}: {1}", errmsg, DateTime.Now));
                        }
                    }
                    // hasAttachments is set only when something is embedded. A message whose
                    // attachments were all held back does not set it here.
                    if (ListAttachments.Count > 0)
                    {
                        emailRequestBody.attachments = ListAttachments;
                        emailRequestBody.hasAttachments = true;
                    }
                }
            }
            catch (Exception Ex)
            {
                var errmsg = Ex.Message;
                CGraphLogger gLogger = CGraphLogger.GetInstance();
                gLogger.WriteMigrationLog(string.Format("Error Occur While getting Email Attachments: {0}: {1}", errmsg, DateTime.Now));
            }
        }
        /// <summary>
        /// Function to Get Converstion ID
        /// </summary>
        /// <param name="mapiMessage"> MapiMessage</param>
        /// <param name="emailRequestBody">Email Request Body</param>
        private void GetConverstionId(MapiMessage mapiMessage, CEmailProperty emailRequestBody)
        {
            try
            {
                var v = new object(); //return object
                // The value is copied as GetValue returns it, whatever its type, and Newtonsoft
                // serializes it as it stands. Without the property, conversationId stays unset.
                if (mapiMessage.Properties.ContainsKey(806551810))
                {
                    var cid = mapiMessage.Properties[806551810].GetValue();
                    if (cid != null)
                    {
                        v = cid;
                        emailRequestBody.conversationId = v;
                    }
                }
            }
            catch (Exception Ex)
            {
                var errmsg = Ex.Message;
                CGraphLogger gLogger = CGraphLogger.GetInstance();
                gLogger.WriteMigrationLog(string.Format("Error Occur While Getting Email Conversation Id: {0}: {1}", errmsg, DateTime.Now));
            }
        }

        /// <summary>
        /// Function to set Email Extended Properties
        /// </summary>
        /// <param name="mapiMessage">MapiMessage</param>
        /// <param name="emailRequestBody">Email Request Body</param>
        private void setSingleExtendedProperty(MapiMessage mapiMessage, CEmailProperty emailRequestBody)
        {
            try
            {
                List<SingleExtendedProperty> singleExtendedPropertylist = new List<SingleExtendedProperty>();
                SingleExtendedProperty singleextendedProperty = new SingleExtendedProperty();
                // Copies the delivery time into property 0x0E06 using the same string format as
                // receivedDateTime. It is skipped when no delivery time was found.
                if (emailRequestBody.receivedDateTime != null)
                {
                    singleextendedProperty.id = "SystemTime 0x0E06";
                    singleextendedProperty.value = emailRequestBody.receivedDateTime;
                    singleExtendedPropertylist.Add(singleextendedProperty);
                }

                // An Integer 0x0E07 entry with value 4 is added for every message, whether or not
                // the delivery time was found.
                SingleExtendedProperty singleextendedProperty1 = new SingleExtendedProperty();
                singleextendedProperty1.id = "Integer 0x0E07";
                singleextendedProperty1.value = "4";
                singleExtendedPropertylist.Add(singleextendedProperty1);

                if (singleExtendedPropertylist.Count > 0)
                {
                    emailRequestBody.singleValueExtendedProperties = singleExtendedPropertylist;
                }
            }
            catch (Exception Ex)
            {
                var errmsg = Ex.Message;
                CGraphLogger gLogger = CGraphLogger.GetInstance();
                gLogger.WriteMigrationLog(string.Format("Error Occur While Getting Email Single Extended Property : {0}: {1}", errmsg, DateTime.Now));
            }
        }

        /// <summary>
        /// Function to get Email All types of reciepients
        /// </summary>
        /// <param name="mapiMessage">MapiMessage</param>
        /// <param name="emailRequestBody">Email Request Body</param>
        private void GetAllTypeReciepients(MapiMessage mapiMessage, CEmailProperty emailRequestBody)
        {
            try
            {
                // All three lists start empty, so a message with no recipients of a type still
                // sends an empty array.
                emailRequestBody.bccRecipients = new List<Recipient>();
                emailRequestBody.ccRecipients = new List<Recipient>();
                emailRequestBody.toRecipients = new List<Recipient>();
                if (mapiMessage.Recipients.Count > 0)
                {
                    List<Recipient> toRecipients = new List<Recipient>();
                    List<Recipient> bccRecipients = new List<Recipient>();
                    List<Recipient> ccRecipients = new List<Recipient>();
                    foreach (var recip in mapiMessage.Recipients)
                    {
                        EmailAdddress emailValue = new EmailAdddress();
                        emailValue.address = recip.EmailAddress;
                        emailValue.name = recip.DisplayName;
                        Recipient receptValue = new Recipient();
                        receptValue.emailAddress = emailValue;
                        // Each recipient goes to the list for its type. Types other than To, Cc
                        // and Bcc are dropped.
                        if (recip.RecipientType == MapiRecipientType.MAPI_TO)
                        {
                            toRecipients.Add(receptValue);
                        }
                        if (recip.RecipientType == MapiRecipientType.MAPI_CC)
                        {
                            ccRecipients.Add(receptValue);
                        }
                        if (recip.RecipientType == MapiRecipientType.MAPI_BCC)
                        {
                            bccRecipients.Add(receptValue);
                        }

                    }
                    if (toRecipients.Count > 0)
                    {
                        emailRequestBody.toRecipients = toRecipients;
                    }
                    if (bccRecipients.Count > 0)
                    {
                        emailRequestBody.bccRecipients = bccRecipients;
                    }
                    if (ccRecipients.Count > 0)
                    {
                        emailRequestBody.ccRecipients = ccRecipients;
                    }
                }

                // sender and from get the same address and name, taken from the message's sender
                // SMTP address and sender name.
                emailRequestBody.sender = new Recipient();
                emailRequestBody.sender.emailAddress = new EmailAdddress()
                {
                    address = mapiMessage.SenderSmtpAddress,
                    name = mapiMessage.SenderName
                };
                emailRequestBody.from = new Recipient();
                emailRequestBody.from.emailAddress = new EmailAdddress();
                emailRequestBody.from.emailAddress.address = mapiMessage.SenderSmtpAddress;
                emailRequestBody.from.emailAddress.name = mapiMessage.SenderName;
            }
            catch (Exception Ex)
            {
                var errmsg = Ex.Message;
                CGraphLogger gLogger = CGraphLogger.GetInstance();
                gLogger.WriteMigrationLog(string.Format("Error Occur While Getting Email All Type Recipients: {0}: {1}", errmsg, DateTime.Now));
            }
        }

        /// <summary>
        /// Function to Get Remaining Property
        /// </summary>
        /// <param name="emailMessage">MapiMessage</param>
        /// <param name="emailRequestBody">Email Request Body</param>
        private void GetRemainingProperty(MapiMessage emailMessage, CEmailProperty emailRequestBody)
        {
            try
            {
                // Set only when the property is present. It is cast to bool, and another type
                // throws into the catch, which leaves the field unset.
                if (emailMessage.Properties.ContainsKey(2293771))
                {
                    var IsDliveryReceiptRequested = (bool)emailMessage.Properties[2293771].GetValue();
                    emailRequestBody.isDeliveryReceiptRequested = IsDliveryReceiptRequested;
                }
            }
            catch (Exception Ex)
            {
                var errmsg = Ex.Message;
                CGraphLogger gLogger = CGraphLogger.GetInstance();
                gLogger.WriteMigrationLog(string.Format("Error Occur While Getting Email Remaining Property: {0}: {1}", errmsg, DateTime.Now));
            }
        }
    }
}
