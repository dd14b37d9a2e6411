/*
 * Recreates saved MAPI messages in a user's mailbox through Microsoft Graph REST calls made with
 * RestSharp. GetMailFolderId walks a folder path one segment at a time, reusing well-known or
 * existing folders and creating the rest, and returns the id of the deepest one. CreateMail then
 * posts one message into that folder. Before the post, CreateMailRequestBody runs a fixed chain of
 * helpers that each fill part of a shared CEmailProperty, and it sets aside the attachments that
 * UploadLargeEmailFile later sends in chunks once the message exists. Errors are logged through
 * the CGraphLogger singleton and handed back through ref strings rather than thrown, and failed
 * posts and uploads are retried with waits on the calling thread.
 */
using Aspose.Email.Mapi;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RestSharp;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;

namespace GraphHandler
{
    /// <summary>
    /// Keeps no per-call state: the only field is a fixed name table, and every Graph call builds
    /// its own client and request.
    /// </summary>
    public class CEmail
    {
        /// <summary>
        /// Lower-case names tried only for the first path segment. A match has its spaces removed
        /// to form the name put in the URL, so "msg folder root" is requested as msgfolderroot. The
        /// comparison lowercases both sides but keeps spaces, so "Sent Items" does not match
        /// "sentitems".
        /// </summary>
        private List<string> m_DefaultFolderList = new List<string>() { "archive", "clutter", "conflicts", "deleteditems", "drafts", "sentitems", "inbox", "junkemail", "syncissues", "outbox", "local failures", "msg folder root", "search folders", "scheduled", "server failures","conversation history", "recoverable items deletions" };
        /// <summary>
        /// Resolves folderNameList as a path from the mailbox root, for example [Inbox, Projects,
        /// Alpha], and returns the Graph id of the last segment. It returns an empty string when a
        /// folder cannot be created or an exception occurs. strDestinationFolderName is rebuilt as
        /// the backslash-joined path actually used, such as Inbox\Projects\Alpha, and on failure it
        /// keeps whatever prefix was reached. folderId also serves as the parent id for the next
        /// segment, so segments must arrive in root-to-leaf order.
        /// </summary>
        public string GetMailFolderId(List<string> folderNameList, string AcessToken, string UserEmail,ref string strDestinationFolderName, ref string strErrorMessage)
        {
            // Stays empty until the first segment resolves, which is what makes the first listing
            // and creation target the mailbox root.
            string folderId = string.Empty;
            try
            {
                // Counts resolved segments. Only level 0 gets the well-known name check and the
                // top-level listing.
                int level = 0;
                // Once any folder has been created, every deeper segment is created directly
                // without listing children, since a new folder starts with none.
                bool IsFolderCreated = false;
                CMailFolderPropery currentFolder = new CMailFolderPropery();
                foreach (string foldername in folderNameList)
                {
                    try
                    {
                        if (level == 0)
                        {
                            // Case-insensitive exact match against the table, spaces included. The
                            // first segment only, so a well-known name deeper in the path is
                            // treated as an ordinary folder.
                            string strDefaultFolder = m_DefaultFolderList.Where(x => x.ToLower() == foldername.ToLower()).FirstOrDefault();
                            if (!string.IsNullOrEmpty(strDefaultFolder))
                            {
                                string strFolderId = string.Empty;
                                strFolderId = strDefaultFolder.Replace(" ", "");
                                // On success the server's display name, not the caller's spelling,
                                // starts the destination path.
                                currentFolder = GetDefaultFolderDetail(strFolderId, AcessToken, UserEmail, ref strErrorMessage);
                                if(currentFolder != null)
                                {
                                    folderId = currentFolder.id;
                                    strDestinationFolderName = currentFolder.displayName;
                                    level++;
                                    continue;
                                }
                            }

                            // Clears any message left by a failed well-known lookup so that it
                            // does not survive a later success.
                            strErrorMessage = string.Empty;
                            string All_MailFolder_Id = string.Empty;
                            // folderId is still empty at this point, so GetMailFolder lists the
                            // top-level folders.
                            List<CMailFolderPropery> list = GetMailFolder(AcessToken, UserEmail, ref All_MailFolder_Id, ref strErrorMessage);
                            if (list != null)
                            {
                                // Matches on display name, ignoring case and surrounding spaces.
                                // When several folders share a name, the first one returned wins.
                                currentFolder=list.Where(x => x.displayName.ToLower().Trim() == foldername.ToLower().Trim()).FirstOrDefault();
                                if (currentFolder!=null)
                                {
                                    All_MailFolder_Id = currentFolder.id;
                                    if (All_MailFolder_Id != string.Empty)
                                    {
                                        folderId = All_MailFolder_Id;
                                        strDestinationFolderName = foldername;
                                        level++;
                                        continue;
                                    }
                                }
                            }

                            strErrorMessage = string.Empty;
                            string mailfolderId = string.Empty;
                            // folderId is still empty here, so the segment is created at the root.
                            // A failure ends the walk with an empty id and leaves the reason in
                            // strErrorMessage.
                            if (!CreateMailFolder(UserEmail, AcessToken, foldername, folderId, ref mailfolderId, ref strErrorMessage))
                            {
                                folderId = string.Empty;
                                break;
                            }
                            folderId = mailfolderId;
                            strDestinationFolderName = foldername;
                            IsFolderCreated = true;
                            level++;
                            continue;
                        }
                        else
                        {
                            string FolderID = string.Empty;
                            // After a creation, lookups are skipped: the parent was just made and
                            // has no children to find.
                            if (IsFolderCreated)
                            {
                                if (!CreateMailFolder(UserEmail, AcessToken, foldername, folderId, ref FolderID, ref strErrorMessage))
                                {
                                    folderId = string.Empty;
                                    break;
                                }
                                // An empty id from a successful creation leaves folderId on the
                                // parent, so the next segment would nest there instead.
                                if (FolderID != string.Empty)
                                {
                                    folderId = FolderID;
                                    strDestinationFolderName = strDestinationFolderName+ "\\" + foldername;
                                }


                            }
                            else
                            {
                                // Lists only the children of the folder resolved for the previous
                                // segment. folderId is passed by ref, but GetMailFolder does not
                                // change it.
                                List<CMailFolderPropery> list = GetMailFolder(AcessToken, UserEmail, ref folderId, ref strErrorMessage);
                                if (list != null)
                                {
                                    currentFolder = list.Where(x => x.displayName.ToLower().Trim() == foldername.ToLower().Trim()).FirstOrDefault();
                                    if (currentFolder!=null)
                                    {
                                        FolderID = currentFolder.id;
                                        if (FolderID != string.Empty)
                                        {
                                            folderId = FolderID;
                                            strDestinationFolderName = strDestinationFolderName + "\\" + foldername;

                                        }
                                        // level is already above 0, so moving on without
                                        // incrementing it keeps later segments in this branch.
                                        continue;
                                    }
                                    else
                                    {
                                        // No child has this name, so it is created under the
                                        // current parent, and every later segment will be created
                                        // as well.
                                        if (!CreateMailFolder(UserEmail, AcessToken, foldername, folderId, ref FolderID, ref strErrorMessage))
                                        {
                                            folderId = string.Empty;
                                            break;
                                        }
                                        if (FolderID != string.Empty)
                                        {
                                            folderId = FolderID;
                                            strDestinationFolderName = strDestinationFolderName + "\\" + foldername;

                                        }
                                        // Switches the remaining segments to direct creation.
                                        IsFolderCreated=true;


                                    }
                                }
                                else
                                {
                                    if (!CreateMailFolder(UserEmail, AcessToken, foldername, folderId, ref FolderID, ref strErrorMessage))
                                    {
                                        folderId = string.Empty;
                                        break;
                                    }
                                    if (FolderID != string.Empty)
                                    {
                                        folderId = FolderID;
                                        strDestinationFolderName = strDestinationFolderName + "\\" + foldername;

                                    }
                                    IsFolderCreated = true;
                                }


                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // An exception in any segment abandons the whole path and returns an empty
                        // id, even when earlier segments resolved.
                        folderId = string.Empty;
                        strErrorMessage = ex.Message;
                        CGraphLogger.GetInstance().WriteMigrationLog(string.Format("Error Occur While Getting Email Folder Id: {0}: {1}", strErrorMessage, DateTime.Now));
                        break;
                    }
                }

            }
            catch (Exception ex)
            {
                folderId = string.Empty;
                strErrorMessage = ex.Message;
                CGraphLogger.GetInstance().WriteMigrationLog(string.Format("Error Occur While Getting Email Folder Id: {0}: {1}", strErrorMessage, DateTime.Now));
            }
            return folderId;
        }

        /// <summary>
        /// Fetches one folder by its space-free well-known name, such as deleteditems, from the
        /// Graph beta endpoint. On success it returns the deserialized folder with id and
        /// displayName. On an error response it builds strErrorMessage from the Graph error code
        /// and message and the HTTP status, logs it and returns null, which sends GetMailFolderId
        /// on to its listing and create fallbacks.
        /// </summary>
        public CMailFolderPropery GetDefaultFolderDetail(string folderName, string AcessToken, string UserEmail, ref string strErrorMessage)
        {
            CMailFolderPropery mailFolder = new CMailFolderPropery();
            CGraphLogger objCGraphLogger = CGraphLogger.GetInstance();
            try
            {
                var Folderclient = new RestClient("https://graph.microsoft.com/beta/users/" + UserEmail + "/mailFolders/" + folderName);
                var Folderrequest = new RestRequest();
                Folderrequest.Method = RestSharp.Method.GET;
                // The bearer token is attached to each request as given and is never checked or
                // refreshed here.
                Folderrequest.AddHeader("Authorization", "Bearer " + AcessToken);

                var Folderresponse = Folderclient.Execute(Folderrequest);
                if (Folderresponse.IsSuccessful)
                {
                    // Json.NET fills whichever CMailFolderPropery members match the response
                    // fields; GetMailFolderId reads only id and displayName.
                    mailFolder =JsonConvert.DeserializeObject<CMailFolderPropery>(Folderresponse.Content);

                }
                else
                {
                    // Expects a Graph error body with error.code and error.message. A body that is
                    // not JSON throws and is caught below.
                    var json_Folderresponse = JObject.Parse(Folderresponse.Content);
                    var Error_Code = json_Folderresponse["error"]["code"].ToString();
                    var Error_Message = json_Folderresponse["error"]["message"].ToString();
                    string strStatusCode = Folderresponse.StatusCode.ToString();
                    string strStatusDescription = Folderresponse.StatusDescription?.ToString();
                    strErrorMessage = "Error Occur While Getting Email Folders " + "\r\n Error_Code: " + Error_Code + "\r\nError_Message: " + Error_Message+ "StatusCode:" + strStatusCode + "\r\nStatusDescription:" + strStatusDescription;
                    objCGraphLogger.WriteMigrationLog(string.Format("Error Occur While Getting Email Folders: {0}: {1}", strErrorMessage, DateTime.Now));
                    mailFolder = null;
                }
            }
            catch (Exception ex)
            {
                var ErrorMessage = ex.Message;
                mailFolder = null;
                objCGraphLogger.WriteMigrationLog(string.Format("Error Occur While Getting Email Folder Id: {0}: {1}", ErrorMessage, DateTime.Now));
            }

            return mailFolder;
        }

        public List<CMailFolderPropery> GetMailFolder(string AcessToken, string UserId, ref string folderId, ref string strErrorMessage)
        {
            CGraphLogger objCGraphLogger = CGraphLogger.GetInstance();
            List<CMailFolderPropery> MialFolders = new List<CMailFolderPropery>();
            try
            {
                // includeHiddenFolders makes folders with isHidden set count as existing, so a
                // hidden folder with a matching name is reused rather than duplicated.
                var url = "https://graph.microsoft.com/v1.0/users/" + UserId + "/mailFolders?includeHiddenFolders=true&$top=999";
                if (!string.IsNullOrEmpty(folderId))
                {
                    url = "https://graph.microsoft.com/v1.0/users/" + UserId + "/mailFolders/" + folderId + "/childfolders?includeHiddenFolders=true&$top=999";
                }

                string strNextLink = string.Empty;

                do
                {

                    var Folderclient = new RestClient(url);
                    var Folderrequest = new RestRequest();
                    Folderrequest.Method = RestSharp.Method.GET;
                    Folderrequest.AddHeader("Authorization", "Bearer " + AcessToken);

                    var Folderresponse = Folderclient.Execute(Folderrequest);
                    if (Folderresponse.IsSuccessful)
                    {
                        JObject responseObj = JObject.Parse(Folderresponse.Content);
                        // Only id and displayName are kept from each entry; other folder fields
                        // are dropped.
                        var FolderList = responseObj["value"].Select(userDetail => new CMailFolderPropery

                        { id = (string)userDetail["id"], displayName = (string)userDetail["displayName"] }).ToList();
                        FolderList.ForEach(userDetail => { MialFolders.Add(userDetail); });


                        if (responseObj.ContainsKey("@odata.nextLink"))
                        {
                            // The next link is a complete URL that carries the paging state, so it
                            // replaces url unchanged.
                            strNextLink = responseObj["@odata.nextLink"].ToString();
                            url = strNextLink;
                        }
                        else
                        {
                            strNextLink = string.Empty;
                            url = "";
                        }
                    }
                    else
                    {
                        // Clearing the link ends the do-while after this failed page, keeping the
                        // pages already read.
                        strNextLink = string.Empty;
                        url = "";
                        var json_Folderresponse = JObject.Parse(Folderresponse.Content);
                        var Error_Code = json_Folderresponse["error"]["code"].ToString();
                        var Error_Message = json_Folderresponse["error"]["message"].ToString();
                        string strStatusCode = Folderresponse.StatusCode.ToString();
                        string strStatusDescription = Folderresponse.StatusDescription?.ToString();
                        strErrorMessage = "Error Occur While Getting Email Folders " + "\r\n Error_Code: " + Error_Code + "\r\nError_Message: " + Error_Message + "StatusCode:"+ strStatusCode + "\r\nStatusDescription:" + strStatusDescription;
                        objCGraphLogger.WriteMigrationLog(string.Format("Error Occur While Getting Email Folders: {0}: {1}", strErrorMessage, DateTime.Now));
                    }
                }

                while (!string.IsNullOrEmpty(strNextLink));

            }
            catch (Exception ex)
            {
                var ErrorMessage = ex.Message;
                objCGraphLogger.WriteMigrationLog(string.Format("Error Occur While Getting Email Folders: {0}: {1}", ErrorMessage, DateTime.Now));
            }

            return MialFolders;
        }

        /// <summary>
        /// Creates a visible folder named folderName at the mailbox root, or as a child of
        /// parentFolderId when one is given, and returns its id through mailfolderId. Returns true
        /// only on a successful response. On an error response strError gets the Graph code and
        /// message and the HTTP status. On an exception strError and the log get the message, and
        /// mailfolderId keeps its incoming value. Existing folders with the same name are not
        /// checked here; GetMailFolderId does that first.
        /// </summary>
        public bool CreateMailFolder(string userEmail, string accessToken, string folderName, string parentFolderId, ref string mailfolderId, ref string strError)
        {
            bool IsSucessfull = false;
            CGraphLogger objCGraphLogger = CGraphLogger.GetInstance();
            try
            {
                // A root-level folder is posted to the mailFolders collection itself; a nested one
                // goes to its parent's childFolders collection.
                var url = "https://graph.microsoft.com/v1.0/Users/" + userEmail + "/mailFolders";
                if (!string.IsNullOrEmpty(parentFolderId))
                {
                    url = "https://graph.microsoft.com/v1.0/Users/" + userEmail + "/mailFolders/" + parentFolderId + "/childFolders";
                }

                // JsonConvert.ToString produces a quoted, escaped JSON string, so a name
                // containing quotes or backslashes is escaped instead of breaking the body.
                var MialfolderBody = "{\"displayName\": " + JsonConvert.ToString(folderName) + " ,\"isHidden\":false}";

                var mfclient = new RestClient(url);
                var mfrequest = new RestRequest(Method.POST);
                mfrequest.AddHeader("Authorization", "Bearer " + accessToken);
                mfrequest.AddParameter("Content-Type", "application/json");
                mfrequest.AddParameter("application/json", MialfolderBody, ParameterType.RequestBody);
                var mfresponse = mfclient.Execute(mfrequest);
                if (mfresponse.IsSuccessful)
                {
                    JObject responseObj = JObject.Parse(mfresponse.Content);
                    // The new folder's id comes from the created resource in the response body.
                    mailfolderId = responseObj["id"].ToString();
                    IsSucessfull = true;
                }
                else
                {
                    var json_Folderresponse = JObject.Parse(mfresponse.Content);
                    var Error_Code = json_Folderresponse["error"]["code"].ToString();
                    var Error_Message = json_Folderresponse["error"]["message"].ToString();
                    string strStatusCode = mfresponse.StatusCode.ToString();
                    string strStatusDescription = mfresponse.StatusDescription?.ToString();
                    strError = "Error Occur While Creating Email Folder +\r\n + ErrorCode: " + Error_Code + "\r\nErrorMessage: " + Error_Message + "StatusCode:" + strStatusCode + "\r\nStatusDescription:" + strStatusDescription;
                    objCGraphLogger.WriteMigrationLog(string.Format("Error Occur While Creating Email Folder : {0}: {1}", strError, DateTime.Now));
                }
            }
            catch (Exception ex)
            {
                var ErrorMessage = ex.Message;
                strError = ex.Message;
                objCGraphLogger.WriteMigrationLog(string.Format("Error Occur While Creating Email Folder : {0}: {1}", ErrorMessage, DateTime.Now));
            }
            return IsSucessfull;
        }
        /// <summary>
        /// Posts emailMessage as a new message in mailfolderId and returns true once Graph accepts
        /// it. Attachments under the inline limit travel in the body, and larger ones are uploaded
        /// afterwards through UploadLargeEmailFile, whose failures only add text to Error and leave
        /// the result true. UploadingTime is in minutes and becomes the per-request timeout, so 5
        /// gives 5 * 60 * 1000 = 300000 ms. Error ends empty after a clean run and otherwise holds
        /// the last failure text.
        /// </summary>
        public bool CreateMail(string userEmail, string accessToken, string mailfolderId, MapiMessage emailMessage, int UploadingTime, ref string Error)
        {
            bool IsSucessfull = false;
            bool isRecall = false;
            CGraphLogger objCGraphLogger = CGraphLogger.GetInstance();
            try
            {
                var mailBody = "";
                int errorCount = 0;
                List<Attachments> RemainingAttachmentlist = new List<Attachments>();
                // The body is serialized once and sent unchanged on every retry.
                // RemainingAttachmentlist receives the attachments kept out of it.
                CreateMailRequestBody(emailMessage, ref mailBody, RemainingAttachmentlist);
                // Base unit for throttling waits. It doubles after each throttled attempt and is
                // not reset by other kinds of failure.
                int settimeout = 10000;
                do
                {
                    // The message is created directly inside the target folder, so no move step
                    // follows.
                    var client = new RestClient("https://graph.microsoft.com/v1.0/Users/" + userEmail + "/mailfolders/" + mailfolderId + "/messages");
                    var request = new RestRequest(Method.POST);
                    request.AddHeader("Authorization", "Bearer " + accessToken);
                    request.AddParameter("Content-Type", "application/json");
                    request.AddParameter("application/json", mailBody, ParameterType.RequestBody);
                    request.Timeout = UploadingTime * 60 * 1000;
                    var response = client.Execute(request);
                    if (response.IsSuccessful)
                    {
                        IsSucessfull = true;
                        isRecall = false;
                        JObject responseObj = JObject.Parse(response.Content);
                        string messageId = "";
                        messageId = responseObj["id"].ToString();
                        // Clears text left by earlier failed attempts, so a retried success
                        // reports nothing unless the upload below adds to it.
                        Error = string.Empty;

                        if (RemainingAttachmentlist.Count > 0)
                        {
                            // Upload sessions need the new message id, so large attachments can
                            // only be sent after this POST succeeds.
                            UploadLargeEmailFile(accessToken, userEmail, messageId, mailfolderId, RemainingAttachmentlist, UploadingTime, ref Error);
                        }
                    }
                    else
                    {
                        isRecall = true;
                        string ErrorCode = string.Empty;
                        string statusCode = "";
                        statusCode = response.StatusCode.ToString();
                        string statusDescription = "";
                        statusDescription = response.StatusDescription?.ToString();
                        // If the error body is not Graph JSON, the parse failure is logged,
                        // ErrorCode stays empty and Error keeps its earlier text, so the attempt
                        // counts as a non-throttling failure.
                        if (!string.IsNullOrEmpty(response.Content))
                        {
                            try
                            {
                                JObject json_response = JObject.Parse(response.Content);
                                ErrorCode = json_response["error"]["code"].ToString();
                                var Error_Message = json_response["error"]["message"].ToString();
                                Error = "Error occurred while Creating Mail: \r\n" + "ErrorCode: " + ErrorCode + "\r\nErrorMessage: " + Error_Message + "\r\nStatusCode: " + statusCode + "\r\nStatusDescription: " + statusDescription;
                            }
                            catch(Exception ex)
                            {
                                objCGraphLogger.WriteMigrationLog(string.Format("Error Occur While parsing response : {0}: {1}", ex.ToString(), DateTime.Now));
                            }
                        }
                        else
                        {
                            // An empty error body gives only the HTTP status code and description
                            // to report.
                            Error = "Unknown Error occurred while Creating Mail." + statusCode + " " + statusDescription;
                        }


                        // errorCount is checked before it is incremented, so failures at counts 0
                        // through 4 are retried and the failure at count 5 returns false. That
                        // makes six posts at most.
                        if (errorCount >= 5)
                        {
                            isRecall = false;
                            return IsSucessfull;
                        }
                        // Throttled attempts wait six times the current unit: 60 s, then 120 s,
                        // 240 s, 480 s and 960 s. Every other failure waits a flat 10 s.
                        if (ErrorCode == "ApplicationThrottled")
                        {
                            System.Threading.Thread.Sleep(settimeout * 6);
                            settimeout = settimeout * 2;
                        }
                        else
                        {
                            System.Threading.Thread.Sleep(10000);
                        }
                        // The logged text ends with the attempt number, starting at 0.
                        objCGraphLogger.WriteMigrationLog(string.Format("Error Occur While Creating Email Retrying : {0}: {1}", Error + errorCount.ToString(), DateTime.Now));
                        errorCount++;

                    }
                } while (isRecall);
                // Logs a final error when one remains, which includes upload errors after a
                // successful post.
                if (!string.IsNullOrEmpty(Error.Trim()))
                {
                    objCGraphLogger.WriteMigrationLog(string.Format("Error Occur While Creating Email : {0}: {1}", Error, DateTime.Now));
                }
            }
            catch (Exception ex)
            {
                var ErrorMessage = ex.Message;
                objCGraphLogger.WriteMigrationLog(string.Format("Error Occur While Creating Email Catch: {0}: {1}", ErrorMessage, DateTime.Now));
            }
            return IsSucessfull;
        }
        /// <summary>
        /// Attaches each entry of RemainingAttachmentlist to the already created message MessageId
        /// through a Graph upload session, sending the bytes in PUTs of up to 4 MiB. Failures never
        /// stop the remaining attachments: they are logged and appended to strErrorMessage, which
        /// is the Error text CreateMail reports. Entries without a name are skipped with a note.
        /// UploadingTime, in minutes, sets the timeout only for the POST that opens the session.
        /// </summary>
        public void UploadLargeEmailFile(string AccessToken, string UserEmail, string MessageId, string mailfolderId, List<Attachments> RemainingAttachmentlist, int UploadingTime, ref string strErrorMessage)
        {
            CGraphLogger objCGraphLogger = CGraphLogger.GetInstance();
            try
            {
                foreach (var attachment in RemainingAttachmentlist)
                {
                    try
                    {
                        string errorMessage = string.Empty;
                        string strfinalError = string.Empty;
                        // An unnamed attachment is never uploaded; only a note is added below.
                        if (!string.IsNullOrEmpty(attachment.name))
                        {
                            var flag = false;
                            var errorCount = 0;

                            // contentBytes was base64-encoded when the body was built, so it is
                            // decoded back to raw bytes. Their length is the declared size and the
                            // total in every Content-Range.
                            var filecontent = Convert.FromBase64String(attachment.contentBytes);

                            // The session request declares the name, size, contentId and isInline
                            // flag up front; the bytes follow in separate PUTs.
                            LargeAttachments largeattachment = new LargeAttachments
                            {
                                AttachmentItem = new LargeAttachmentsProperty
                                {
                                    contentId = attachment.contentId,
                                    name = attachment.name,
                                    size = filecontent.Length,
                                    isInline = attachment.isInline
                                }
                            };
                            var json = JsonConvert.SerializeObject(largeattachment);
                            var client1 = new RestClient("https://graph.microsoft.com/v1.0/Users/" + UserEmail + "/mailfolders/" + mailfolderId + "/messages/" + MessageId + "/attachments/createUploadSession");
                            var request1 = new RestRequest(Method.POST);
                            request1.AddHeader("Authorization", "Bearer " + AccessToken);
                            request1.AddParameter("Content-Type", "application/json");
                            request1.AddParameter("application/json", json, ParameterType.RequestBody);
                            request1.Timeout = UploadingTime * 60 * 1000;
                            // Session loop: flag turns true once a session opens, or on the
                            // failure at errorCount 3. That allows four attempts at most, each
                            // failure followed by a 10 s wait.
                            do
                            {
                                //get response (upload sessions url)
                                var response1 = client1.Execute(request1);

                                if (response1.IsSuccessful)
                                {
                                    flag = true;
                                    JObject uploadSessionsObj = JObject.Parse(response1.Content);
                                    // The upload URL returned by the session is where every chunk
                                    // for this attachment is sent.
                                    var uploadurl = uploadSessionsObj["uploadUrl"].ToString();

                                    long lastposition = 0;
                                    // 4 * 1024 * 1024 = 4194304 bytes per PUT, except for a
                                    // shorter final chunk.
                                    int maxSliceSize = 4 * 1024 * 1024;

                                    // Chunk loop, traced for a 10485760-byte file: the PUTs cover
                                    // 0-4194303, 4194304-8388607 and 8388608-10485759, the last
                                    // being 2097152 bytes because fewer than maxSliceSize remain.
                                    do
                                    {
                                        byte[] nextChunk = null;

                                        // Takes whatever remains when it is less than a full
                                        // slice. This keeps the final copy inside the array.
                                        if (filecontent.Length - lastposition < maxSliceSize)
                                        {
                                            nextChunk = new byte[filecontent.Length - lastposition];
                                        }
                                        else
                                        {
                                            nextChunk = new byte[maxSliceSize];
                                        }
                                        Array.Copy(filecontent, lastposition, nextChunk, 0, nextChunk.Length);
                                        // next is the inclusive end offset, hence the -1. The
                                        // header reads bytes start-end/total, for example bytes
                                        // 0-4194303/10485760.
                                        var next = lastposition + nextChunk.Length - 1;
                                        var contentRange = "bytes " + lastposition.ToString() + "-" + next.ToString() + "/" + filecontent.Length.ToString();

                                        //here and below in '.Execute' it takes the file URL
                                        client1 = new RestClient(uploadurl);
                                        // Each chunk is sent with PUT to the session's uploadUrl
                                        // without the Authorization header. This client and
                                        // request replace the ones used for the session POST,
                                        // which is never sent again once a session has opened.
                                        request1 = new RestRequest(Method.PUT);

                                        request1.AddParameter("Content-Length", nextChunk.Length);
                                        request1.AddHeader("Content-Range", contentRange);
                                        request1.AddParameter("application/octet-stream", nextChunk, ParameterType.RequestBody);
                                        var InnerFlag = false;
                                        int InnerErrorCount = 0;
                                        // Throttling backoff starts over at this unit for every
                                        // chunk.
                                        int settimeout = 10000;
                                        //start uploading 
                                        do
                                        {
                                            // Chunk retry allows five attempts. A throttled error
                                            // waits 60 s, then 120 s and so on; another error with
                                            // a body waits 20 s; an error with an empty body is
                                            // retried at once.
                                            response1 = client1.Execute(request1);

                                            if (response1.IsSuccessful)
                                            {
                                                InnerFlag = true;
                                                if (!string.IsNullOrEmpty(response1.Content))
                                                {
                                                    JObject responseObj1 = JObject.Parse(response1.Content);
                                                    JArray resParam = (JArray)responseObj1["nextExpectedRanges"];
                                                    
                                                }
                                                // The offset advances by exactly the bytes sent in
                                                // this chunk.
                                                lastposition = lastposition + nextChunk.Length;
                                                errorMessage = string.Empty;
                                            }
                                            else
                                            {
                                                // The same request object is executed again
                                                // unchanged on the next attempt.
                                                InnerFlag = false;
                                                InnerErrorCount++;
                                                if (!string.IsNullOrEmpty(response1.Content))
                                                {
                                                    JObject json_response = JObject.Parse(response1.Content);
                                                    var ErrorCode = json_response["error"]["code"].ToString();
                                                    var ErrorMessage = json_response["error"]["message"].ToString();
                                                    errorMessage = "Error occur in attach file with Message " + "\r\nErrorCode: " + ErrorCode + "\r\nErrorMessage: " + ErrorMessage;
                                                    objCGraphLogger.WriteMigrationLog(string.Format("Error Occur While Attaching file with Email: {0}: {1}", errorMessage, DateTime.Now));
                                                    if (ErrorCode == "ApplicationThrottled")
                                                    {
                                                        System.Threading.Thread.Sleep(settimeout * 6);
                                                        settimeout = settimeout * 2;
                                                    }
                                                    else
                                                    {
                                                        System.Threading.Thread.Sleep(20000);
                                                    }
                                                }
                                            }
                                        } while (InnerErrorCount < 5 && !InnerFlag);

                                        // A chunk that fails five times gives up on the rest of
                                        // this file, and the loop moves on to the next attachment.
                                        if (!InnerFlag)
                                        {
                                            strfinalError = "File Failed to Upload. ";
                                            objCGraphLogger.WriteMigrationLog(string.Format("Error Occur While Attaching file with Email: {0}: {1}", errorMessage, DateTime.Now));
                                            break;
                                        }
                                        errorMessage = string.Empty;
                                    } while (lastposition < filecontent.Length);
                                }
                                else
                                {
                                    // Only the failure at errorCount 3, the fourth in a row,
                                    // records the Graph error and stops retrying. Earlier failures
                                    // just wait and try again.
                                    if (errorCount > 2)
                                    {
                                        flag = true;
                                        if (!string.IsNullOrEmpty(response1.Content))
                                        {
                                            JObject json_response = JObject.Parse(response1.Content);
                                            var ErrorCode = json_response["error"]["code"].ToString();
                                            var ErrorMessage = json_response["error"]["message"].ToString();
                                            errorMessage = "Error occur while creating uploading session to attach file with Message " + "\r\nErrorCode: " + ErrorCode + "\r\nErrorMessage: " + ErrorMessage;
                                        }
                                    }
                                    System.Threading.Thread.Sleep(10000);
                                    errorCount++;
                                }
                                // Runs once for each session attempt, so strErrorMessage gains the
                                // current errorMessage and any final-failure note every time
                                // round.
                                strErrorMessage = strErrorMessage + errorMessage + " " + strfinalError;
                            } while (!flag);
                        }
                        else
                        {
                            // Nameless attachments arrive here because GetAttachments routes every
                            // one of them to this list, whatever its size.
                            strErrorMessage = strErrorMessage + "\r\nSome files in Message are without Name or Extension.";
                        }
                    }
                    catch (Exception ex)
                    {
                        var ErrorMessage1 = ex.Message;
                        objCGraphLogger.WriteMigrationLog(string.Format("Error Occur While Attaching file with Email: {0}: {1}", ErrorMessage1, DateTime.Now));

                    }
                }
            }
            catch (Exception ex)
            {
                var ErrorMessage2 = ex.Message;
                objCGraphLogger.WriteMigrationLog(string.Format("Error Occur While Attaching file with Email: {0}: {1}", ErrorMessage2, DateTime.Now));
            }
        }


        /// <summary>
        /// Builds the Graph message JSON from emailMessage. Each helper fills its part of one
        /// CEmailProperty, and the result is serialized with Json.NET. Every helper catches and
        /// logs its own exceptions, so a bad property leaves only its own fields unset. Order
        /// matters in one place: setSingleExtendedProperty reads receivedDateTime, which GetMessageTime
        /// must already have set. RemainingAttachmentlist receives the attachments kept out of the
        /// body. If serialization throws, requestBody keeps its incoming value.
        /// </summary>
        private void CreateMailRequestBody(MapiMessage emailMessage, ref string requestBody, List<Attachments> RemainingAttachmentlist)
        {
            try
            {
                CEmailProperty emailRequestBody = new CEmailProperty();
                Getflag(emailMessage, emailRequestBody);
                GetProperty(emailMessage, emailRequestBody);
                GetCategories(emailMessage, emailRequestBody);
                GetImportance(emailMessage, emailRequestBody);
                GetAttachments(emailMessage, emailRequestBody, RemainingAttachmentlist);
                GetMessageTime(emailMessage, emailRequestBody);
                GetConverstionId(emailMessage, emailRequestBody);
                GetMailContentBody(emailMessage, emailRequestBody);
                GetRemainingProperty(emailMessage, emailRequestBody);
                GetInternetMessageHeaders(emailMessage, emailRequestBody);
                setSingleExtendedProperty(emailMessage, emailRequestBody);
                GetAllTypeReciepients(emailMessage, emailRequestBody);
                requestBody = JsonConvert.SerializeObject(emailRequestBody);
            }
            catch (Exception ex)
            {
                var ErrorMessage = ex.Message;
                CGraphLogger.GetInstance().WriteMigrationLog(string.Format("Error Occur While Creating Email Request Body: {0}: {1}", ErrorMessage, DateTime.Now));
            }
        }

        /// <summary>
        /// Copies the message categories, or an empty array when there are none, so the JSON always
        /// carries a categories array instead of null.
        /// </summary>
        private void GetCategories(MapiMessage emailMessage, CEmailProperty emailRequestBody)
        {
            try
            {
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
            catch (Exception ex)
            {
                var ErrorMessage = ex.Message;
                CGraphLogger.GetInstance().WriteMigrationLog(string.Format("Error Occur While getting Email Categories: {0}: {1}", ErrorMessage, DateTime.Now));
            }
        }

        /// <summary>
        /// Copies four timestamps, each read as a DateTime from the property keyed 805830720,
        /// 805765184, 235274304 or 3735616, into lastModifiedDateTime, createdDateTime,
        /// receivedDateTime and sentDateTime respectively. A missing key leaves its field unset. A
        /// value that is not a DateTime throws, and every timestamp after it is skipped.
        /// </summary>
        private void GetMessageTime(MapiMessage emailMessage, CEmailProperty emailRequestBody)
        {
            try
            {
                if (emailMessage.Properties.ContainsKey(805830720L))
                {
                    var ModifiedDate = (DateTime)emailMessage.Properties[805830720L].GetValue();
                    // In this custom format, T and Z are not format specifiers and are copied
                    // literally. The string has whole seconds and always ends in Z.
                    var LastModified = ModifiedDate.ToString("yyyy-MM-ddTHH:mm:ssZ");
                    if (!string.IsNullOrEmpty(LastModified))
                    {
                        emailRequestBody.lastModifiedDateTime = LastModified;
                    }
                }
                if (emailMessage.Properties.ContainsKey(805765184L))
                {
                    var CreateDate = (DateTime)emailMessage.Properties[805765184L].GetValue();
                    var CreatedDate = CreateDate.ToString("yyyy-MM-ddTHH:mm:ssZ");
                    if (!string.IsNullOrEmpty(CreatedDate))
                    {
                        emailRequestBody.createdDateTime = CreatedDate;
                    }
                }
                if (emailMessage.Properties.ContainsKey(235274304L))
                {
                    var SendDate = (DateTime)emailMessage.Properties[235274304L].GetValue();
                    var SentDate = SendDate.ToString("yyyy-MM-ddTHH:mm:ssZ");
                    if (!string.IsNullOrEmpty(SentDate))
                    {
                        emailRequestBody.receivedDateTime = SentDate;
                    }

                }

                if (emailMessage.Properties.ContainsKey(3735616L))
                {
                    var RecevivedDate = (DateTime)emailMessage.Properties[3735616L].GetValue();
                    var ReceivedDate = RecevivedDate.ToString("yyyy-MM-ddTHH:mm:ssZ");
                    if (!string.IsNullOrEmpty(ReceivedDate))
                    {
                        emailRequestBody.sentDateTime = ReceivedDate;
                    }
                }
            }
            catch (Exception ex)
            {
                var ErrorMessage = ex.Message;
                CGraphLogger.GetInstance().WriteMigrationLog(string.Format("Error Occur While getting Email Message Time: {0}: {1}", ErrorMessage, DateTime.Now));
            }
        }
        /// <summary>
        /// Chooses the body text and its Graph content type from the name of BodyType. PlainText
        /// becomes Text with the plain Body. Html, Rtf and any other kind take BodyHtml, and Rtf is
        /// relabelled Html afterwards. Any other enum name passes through unchanged as the content
        /// type.
        /// </summary>
        private void GetMailContentBody(MapiMessage emailMessage, CEmailProperty emailRequestBody)
        {
            try
            {
                emailRequestBody.body = new ContentBody();
                emailRequestBody.body.contentType = emailMessage.BodyType.ToString();
                if (emailRequestBody.body.contentType == "PlainText")
                {
                    emailRequestBody.body.contentType = "Text";
                    emailRequestBody.body.content = emailMessage.Body;
                }
                else if (emailRequestBody.body.contentType == "Html")
                {
                    emailRequestBody.body.content = emailMessage.BodyHtml;
                }
                else
                {
                    emailRequestBody.body.content = emailMessage.BodyHtml;
                }
                // Runs after the content has been chosen, so Rtf has already taken BodyHtml and
                // only its label changes here.
                if(emailRequestBody.body.contentType == "Rtf")
                {
                    emailRequestBody.body.contentType = "Html";
                }

            }
            catch (Exception ex)
            {
                var ErrorMessage = ex.Message;
                CGraphLogger.GetInstance().WriteMigrationLog(string.Format("Error Occur While getting Email Content Body: {0}: {1}", ErrorMessage, DateTime.Now));
            }
        }
        /// <summary>
        /// Maps the integer in the property keyed 1507331 to Graph importance: 0 low, 1 normal, 2
        /// high. Any other value leaves importance unset, and a missing key means normal.
        /// </summary>
        private void GetImportance(MapiMessage emailMessage, CEmailProperty emailRequestBody)
        {
            try
            {
                if (emailMessage.Properties.ContainsKey(1507331L))
                {
                    var Priority = (int)emailMessage.Properties[1507331L].GetValue();
                    if (Priority == 0)
                    {
                        emailRequestBody.importance = "low";
                    }
                    else if (Priority == 1)
                    {
                        emailRequestBody.importance = "normal";
                    }
                    else if (Priority == 2)
                    {
                        emailRequestBody.importance = "high";
                    }
                }
                else
                {
                    emailRequestBody.importance = "normal";
                }
            }
            catch (Exception ex)
            {
                var ErrorMessage = ex.Message;
                CGraphLogger.GetInstance().WriteMigrationLog(string.Format("Error Occur While getting Email Attachments: {0}: {1}", ErrorMessage, DateTime.Now));
            }
        }

        /// <summary>
        /// Copies up to five X- headers into internetMessageHeaders, taking each value from the raw
        /// TransportMessageHeaders text. When none qualifies, or the message has no headers at all,
        /// a single X-MS-Has-Attach header is added instead, set to yes or no by whether the
        /// message has attachments. Headers without the X- prefix are never copied.
        /// </summary>
        private void GetInternetMessageHeaders(MapiMessage mapiMessage, CEmailProperty emailRequestBody)
        {
            try
            {
                List<InternetMessageHeaders> internetMessageHeaders = new List<InternetMessageHeaders>();

                if (mapiMessage.Headers.Count > 0)
                {
                    Dictionary<string, string> headers = new Dictionary<string, string>();
                    String[] Allkeys = new String[mapiMessage.Headers.Keys.Count];
                    // Keys are used in the order AllKeys returns them, and the slicing below
                    // depends on that order.
                    Allkeys = mapiMessage.Headers.AllKeys;
                    for (int i = 0; i < Allkeys.Length; i++)
                    {
                        try
                        {
                            // Only custom headers starting with X- or x- are taken.
                            if (Allkeys[i].StartsWith("X-") || Allkeys[i].StartsWith("x-"))
                            {
                                var allHeaders = mapiMessage.TransportMessageHeaders;
                                // The value begins right after the first occurrence of the header
                                // name followed by a colon in the raw header text.
                                var value = allHeaders.Substring(allHeaders.IndexOf(Allkeys[i] + ":") + Allkeys[i].Length + 1);
                                var v = string.Empty;
                                if ((i + 1) != Allkeys.Length)
                                {
                                    // The value ends where the next key first appears. Example:
                                    // raw text X-A: 1, a line break, then X-B: 2, with keys X-A
                                    // and X-B, gives a space, 1 and the line break, which trims to
                                    // 1. The last key takes everything to the end of the text.
                                    v = value.Substring(0, value.IndexOf(Allkeys[i + 1]));
                                }
                                else
                                {
                                    v = value;
                                }
                                // Values longer than 990 characters are dropped rather than cut
                                // short. Only kept headers count toward the five.
                                if (v.Length <= 990)
                                {
                                    InternetMessageHeaders emailMH = new InternetMessageHeaders();
                                    emailMH.name = Allkeys[i];
                                    emailMH.value = v.Trim();
                                    internetMessageHeaders.Add(emailMH);

                                    // Stops at five kept headers, leaving any later X- headers
                                    // out.
                                    if (internetMessageHeaders.Count >= 5)
                                    {
                                        break;
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // A header whose slice throws is logged and skipped, and the loop
                            // continues with the next key.
                            var ErrorMessage = ex.Message;
                            CGraphLogger.GetInstance().WriteMigrationLog(string.Format("Error Occur While getting Email Attachments: {0}: {1}", ErrorMessage, DateTime.Now));
                        }
                    }

                    // The X-MS-Has-Attach fallback is used only when no X- header was kept, so it
                    // never appears beside copied headers.
                    if (internetMessageHeaders.Count <= 0)
                    {
                        if (mapiMessage.Attachments.Count > 0)
                        {
                            InternetMessageHeaders Attachments = new InternetMessageHeaders();
                            Attachments.name = "X-MS-Has-Attach";
                            Attachments.value = "yes";
                            internetMessageHeaders.Add(Attachments);
                        }
                        else
                        {
                            InternetMessageHeaders Attachments = new InternetMessageHeaders();
                            Attachments.name = "X-MS-Has-Attach";
                            Attachments.value = "no";
                            internetMessageHeaders.Add(Attachments);
                        }
                    }
                }
                else if (mapiMessage.Attachments.Count > 0)
                {
                    // Message with no headers at all: the same fallback, chosen by attachment
                    // count.
                    InternetMessageHeaders Attachments = new InternetMessageHeaders();
                    Attachments.name = "X-MS-Has-Attach";
                    Attachments.value = "yes";
                    internetMessageHeaders.Add(Attachments);
                }
                else
                {
                    InternetMessageHeaders Attachments = new InternetMessageHeaders();
                    Attachments.name = "X-MS-Has-Attach";
                    Attachments.value = "no";
                    internetMessageHeaders.Add(Attachments);
                }
                emailRequestBody.internetMessageHeaders = internetMessageHeaders;
            }
            catch (Exception ex)
            {
                var ErrorMessage = ex.Message;
                CGraphLogger.GetInstance().WriteMigrationLog(string.Format("Error Occur While getting Email Attachments: {0}: {1}", ErrorMessage, DateTime.Now));
            }

        }
        /// <summary>
        /// Fills subject, internetMessageId, isReadReceiptRequested, isRead and isDraft. isDraft
        /// comes from converting the message to an Aspose MailMessage; if that conversion throws,
        /// isDraft keeps its default and the other fields are still set. isRead is only ever set to
        /// true, when the read flag appears among the message flags; otherwise it keeps its
        /// default.
        /// </summary>
        private void GetProperty(MapiMessage mapiMessage, CEmailProperty emailRequestBody)
        {
            try
            {
                // Default conversion options; the converted message is used only to read IsDraft.
                MailConversionOptions opts = new MailConversionOptions();
                try
                {
                    Aspose.Email.MailMessage mm = mapiMessage.ToMailMessage(opts);
                    emailRequestBody.isDraft = mm.IsDraft;
                }
                catch (Exception ex)
                {
                    var ErrorMessage = ex.Message;
                    CGraphLogger.GetInstance().WriteMigrationLog(string.Format("Error Occur While getting Email Property: {0}: {1}", ErrorMessage, DateTime.Now));
                }
                emailRequestBody.subject = mapiMessage.Subject;
                emailRequestBody.internetMessageId = mapiMessage.InternetMessageId;
                emailRequestBody.isReadReceiptRequested = mapiMessage.ReadReceiptRequested;
                // A flags enum value prints as names joined by comma and space, so each piece is
                // trimmed before it is compared.
                var curentFlags = mapiMessage.Flags.ToString().Split(',').ToList();
                if (curentFlags.Count > 0)
                {
                    foreach (string flag in curentFlags)
                    {
                        if (flag.Trim() == "MSGFLAG_READ")
                        {
                            emailRequestBody.isRead = true;
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                var ErrorMessage = ex.Message;
                CGraphLogger.GetInstance().WriteMigrationLog(string.Format("Error Occur While getting Email Property: {0}: {1}", ErrorMessage, DateTime.Now));
            }
        }
        /// <summary>
        /// Builds the follow-up flag from the integer in the property keyed 277872643: 1 is
        /// complete, 2 flagged and 0 notFlagged. When a status was found, all properties are
        /// scanned by canonical name. Task start and due dates are taken only when the flag is not
        /// complete, and the completion time is taken in any state. Each date is tagged with
        /// timeZone UTC. Without that property, flag is still set, as an empty Flag.
        /// </summary>
        private void Getflag(MapiMessage mapiMessage, CEmailProperty emailRequestBody)
        {
            try
            {
                emailRequestBody.flag = new Flag();
                var flag = new Flag();
                var IsComplete = false;
                // The property's presence alone is not enough; a null value also leaves flagStatus
                // unset and skips the date scan.
                if (mapiMessage.Properties.ContainsKey(277872643))
                {
                    var flagstatus = mapiMessage.Properties[277872643].GetValue();
                    if (flagstatus != null)
                    {
                        var iscompleted = "";
                        if ((int)flagstatus == 1)
                        {
                            iscompleted = "complete";
                            IsComplete = true;
                        }
                        else if ((int)flagstatus == 2)
                        {
                            iscompleted = "flagged";
                        }
                        else if ((int)flagstatus == 0)
                        {
                            iscompleted = "notFlagged";
                        }
                        flag.flagStatus = iscompleted;
                    }
                }
                if (flag.flagStatus != null)
                {
                    // Properties are matched by canonical name rather than numeric key. A property
                    // with no canonical name is skipped.
                    foreach (KeyValuePair<long, MapiProperty> entry in mapiMessage.Properties)
                    {
                        var dkdek = entry.Value.Descriptor.CanonicalName?.ToString();
                        if (dkdek != null)
                        {
                            // A completed flag carries only its completion time; start and due
                            // dates are left out.
                            if (!IsComplete)
                            {
                                if (dkdek == "PidLidTaskStartDate")
                                {
                                    var taskstart = (DateTime)entry.Value.GetValue();
                                    flag.startDateTime = new DTime();
                                    flag.startDateTime.dateTime = taskstart;
                                    flag.startDateTime.timeZone = "UTC";
                                }
                                if (dkdek == "PidLidTaskDueDate")
                                {
                                    var taskdue = (DateTime)entry.Value.GetValue();
                                    flag.dueDateTime = new DTime();
                                    flag.dueDateTime.dateTime = taskdue;
                                    flag.dueDateTime.timeZone = "UTC";
                                }
                            }
                            if (dkdek == "PidTagFlagCompleteTime")
                            {
                                var taskcomplete = (DateTime)entry.Value.GetValue();
                                flag.completedDateTime = new DTime();
                                flag.completedDateTime.dateTime = taskcomplete;
                                flag.completedDateTime.timeZone = "UTC";
                            }
                        }
                    }
                }
                if (flag != null)
                {
                    emailRequestBody.flag = flag;
                }
            }
            catch (Exception ex)
            {
                var ErrorMessage = ex.Message;
                CGraphLogger.GetInstance().WriteMigrationLog(string.Format("Error Occur While getting Email Flags: {0}: {1}", ErrorMessage, DateTime.Now));
            }
        }
        /// <summary>
        /// Turns each MAPI attachment into a Graph fileAttachment with base64 content, MIME type,
        /// contentId and isInline flag. Named attachments go into the body while their combined
        /// size stays under 3 MiB; the rest and unnamed ones go to remainingAttachmentlist for
        /// upload after the message exists.
        /// hasAttachments is set to true only when at least one attachment stays in the body. An
        /// attachment that throws is logged and left out of both lists.
        /// </summary>
        private void GetAttachments(MapiMessage mapiMessage, CEmailProperty emailRequestBody, List<Attachments> remainingAttachmentlist)
        {
            try
            {
                List<Attachments> allAttachments = new List<Attachments>();
                long inlineSize = 0;
                emailRequestBody.attachments = new List<Attachments>();
                if (mapiMessage.Attachments.Count > 0)
                {
                    foreach (var attachment in mapiMessage.Attachments)
                    {
                        try
                        {
                            Attachments eAttachment = new Attachments();
                            //convert binary data to base 64
                            eAttachment.contentBytes = Convert.ToBase64String(attachment.BinaryData);
                            eAttachment.odatamediaContentType = attachment.MimeTag;
                            eAttachment.name = attachment.DisplayName;
                            eAttachment.contentType = attachment.MimeTag;
                            eAttachment.odataType = "#microsoft.graph.fileAttachment";
                            // A missing MIME tag becomes empty strings rather than null in both
                            // content type fields.
                            if (attachment.MimeTag == null)
                            {
                                eAttachment.odatamediaContentType = "";
                                eAttachment.contentType = "";
                            }
                            // A present but null value in the property keyed 923926559 leaves
                            // contentId unset; otherwise its text becomes contentId.
                            if (attachment.Properties.ContainsKey(923926559))
                            {
                                var val = attachment.Properties[923926559].GetValue();
                                if (val != null)
                                {
                                    eAttachment.contentId = val.ToString();
                                }
                            }
                            // The property keyed 2147352587 must hold a boolean when present,
                            // since a non-null value of another type throws and drops the
                            // attachment.
                            if (attachment.Properties.ContainsKey(2147352587))
                            {
                                var val = attachment.Properties[2147352587].GetValue();
                                if (val != null)
                                {
                                    eAttachment.isInline = (bool)val;
                                }
                            }

                            // Name fallback: DisplayName, else LongFileName, else FileName. When
                            // all three are null, the name stays null.
                            if (attachment.DisplayName == null)
                            {
                                if (attachment.LongFileName == null)
                                {
                                    if (attachment.FileName != null)
                                    {
                                        eAttachment.name = attachment.FileName;
                                    }
                                }
                                else
                                {
                                    eAttachment.name = attachment.LongFileName;
                                }
                            }
                            else
                            {
                                eAttachment.name = attachment.DisplayName;
                            }

                            if (eAttachment.name != null)
                            {
                                // The limit of 3 * 1024 * 1024 = 3145728 applies to the raw bytes
                                // of all inline attachments together.
                                // Base64 grows them by 4/3, so an attachment just under the limit
                                // adds almost 4194304 characters to the body.
                                if (inlineSize + attachment.BinaryData.Length < (3 * 1024 * 1024))
                                {
                                    allAttachments.Add(eAttachment);
                                    inlineSize += attachment.BinaryData.Length;
                                }
                                else
                                {
                                    remainingAttachmentlist.Add(eAttachment);
                                }

                            }
                            else
                            {
                                // A nameless attachment is routed to the upload list, where
                                // UploadLargeEmailFile skips it and adds a note to the error text.
                                remainingAttachmentlist.Add(eAttachment);
                            }
                        }
                        catch (Exception ex)
                        {
                            var ErrorMessage = ex.Message;
                            CGraphLogger.GetInstance().WriteMigrationLog(string.Format("Error Occur While getting Email Attachments: {0}: {1}", ErrorMessage, DateTime.Now));
                        }

                    }
                    // With no small attachment, attachments stays the empty list set above and
                    // hasAttachments keeps its default.
                    if (allAttachments.Count > 0)
                    {
                        emailRequestBody.attachments = allAttachments;
                        emailRequestBody.hasAttachments = true;
                    }
                }
            }
            catch (Exception ex)
            {
                var ErrorMessage = ex.Message;
                CGraphLogger.GetInstance().WriteMigrationLog(string.Format("Error Occur While getting Email Attachments: {0}: {1}", ErrorMessage, DateTime.Now));
            }
        }
        /// <summary>
        /// Passes the raw value of the property keyed 806551810 into conversationId as an object,
        /// so Json.NET serializes it in whatever form that object takes. A missing or null value
        /// leaves the field unset.
        /// </summary>
        private void GetConverstionId(MapiMessage mapiMessage, CEmailProperty emailRequestBody)
        {
            try
            {
                object convid = new object();
                if (mapiMessage.Properties.ContainsKey(806551810))
                {
                    var conversationId = mapiMessage.Properties[806551810].GetValue();
                    if (conversationId != null)
                    {
                        convid = conversationId;
                        emailRequestBody.conversationId = convid;
                    }
                }
            }
            catch (Exception ex)
            {
                var ErrorMessage = ex.Message;
                CGraphLogger.GetInstance().WriteMigrationLog(string.Format("Error Occur While Getting Email Conversation Id: {0}: {1}", ErrorMessage, DateTime.Now));
            }
        }
        /// <summary>
        /// Adds single-value extended properties. "SystemTime 0x0E06" carries the already formatted
        /// receivedDateTime when GetMessageTime set one, and "Integer 0x0E07" is always added with the
        /// value 4. Must run after GetMessageTime.
        /// </summary>
        private void setSingleExtendedProperty(MapiMessage mapiMessage, CEmailProperty emailRequestBody)
        {
            try
            {
                List<SingleExtendedProperty> singleProperty = new List<SingleExtendedProperty>();
                SingleExtendedProperty val = new SingleExtendedProperty();
                if (emailRequestBody.receivedDateTime != null)
                {
                    // Reuses the string written by GetMessageTime, so both places carry the same
                    // seconds-precision timestamp ending in Z.
                    val.id = "SystemTime 0x0E06";
                    val.value = emailRequestBody.receivedDateTime;
                    singleProperty.Add(val);
                }

                SingleExtendedProperty val1 = new SingleExtendedProperty();
                val1.id = "Integer 0x0E07";
                val1.value = "4";
                singleProperty.Add(val1);
                if (singleProperty.Count > 0)
                {
                    emailRequestBody.singleValueExtendedProperties = singleProperty;
                }
            }
            catch (Exception ex)
            {
                var ErrorMessage = ex.Message;
                CGraphLogger.GetInstance().WriteMigrationLog(string.Format("Error Occur While Getting Email Single Extended Property : {0}: {1}", ErrorMessage, DateTime.Now));
            }
        }
        /// <summary>
        /// Sorts recipients into to, cc and bcc lists by MAPI recipient type, each entry holding an
        /// address and a display name. Recipients of any other type are dropped. The three lists
        /// start empty, so the JSON always carries arrays. sender and from both take
        /// SenderSmtpAddress and SenderName.
        /// </summary>
        private void GetAllTypeReciepients(MapiMessage mapiMessage, CEmailProperty emailRequestBody)
        {
            try
            {
                
                emailRequestBody.bccRecipients=new List<Recipient>();
                emailRequestBody.ccRecipients=new List<Recipient>();
                emailRequestBody.toRecipients = new List<Recipient>();
                // With no recipients, the three empty lists set above are sent as they are.
                if (mapiMessage.Recipients.Count > 0)
                {
                    List<Recipient> To = new List<Recipient>();
                    List<Recipient> Bcc = new List<Recipient>();
                    List<Recipient> Cc = new List<Recipient>();
                    foreach (MapiRecipient recepient in mapiMessage.Recipients)
                    {
                        EmailAdddress emailadddress = new EmailAdddress();
                        emailadddress.address = recepient.EmailAddress;
                        emailadddress.name = recepient.DisplayName;
                        Recipient recipient = new Recipient();
                        recipient.emailAddress = emailadddress;

                        // The three checks are independent, but a recipient has one type and so
                        // lands in at most one list.
                        if (recepient.RecipientType == MapiRecipientType.MAPI_TO)
                        {
                            To.Add(recipient);
                        }
                        if (recepient.RecipientType == MapiRecipientType.MAPI_CC)
                        {
                            Cc.Add(recipient);
                        }
                        if (recepient.RecipientType == MapiRecipientType.MAPI_BCC)
                        {
                            Bcc.Add(recipient);
                        }
                    }
                    if (To.Count > 0)
                    {
                        emailRequestBody.toRecipients = To;
                    }
                    if (Bcc.Count > 0)
                    {
                        emailRequestBody.bccRecipients = Bcc;
                    }
                    if (Cc.Count > 0)
                    {
                        emailRequestBody.ccRecipients = Cc;
                    }

                }
                // Set even when the sender fields are null, so the JSON always contains sender and
                // from objects.
                emailRequestBody.sender = new Recipient();
                emailRequestBody.sender.emailAddress = new EmailAdddress
                {
                    address=mapiMessage.SenderSmtpAddress,
                    name=mapiMessage.SenderName
                };
                emailRequestBody.from = new Recipient();
                emailRequestBody.from.emailAddress=new EmailAdddress();
                emailRequestBody.from.emailAddress.address = mapiMessage.SenderSmtpAddress;
                emailRequestBody.from.emailAddress.name = mapiMessage.SenderName;
            }
            catch (Exception ex)
            {
                var ErrorMessage = ex.Message;
                CGraphLogger.GetInstance().WriteMigrationLog(string.Format("Error Occur While Getting Email All Type Recipients: {0}: {1}", ErrorMessage, DateTime.Now));
            }
        }

        /// <summary>
        /// Copies the boolean in the property keyed 2293771 into isDeliveryReceiptRequested. A
        /// missing key leaves it at its default, and a non-boolean value throws and is logged.
        /// </summary>
        private void GetRemainingProperty(MapiMessage emailMessage, CEmailProperty emailRequestBody)
        {
            try
            {
                if (emailMessage.Properties.ContainsKey(2293771L))
                {
                    var DeliveryReceited = (bool)emailMessage.Properties[2293771L].GetValue();
                    emailRequestBody.isDeliveryReceiptRequested = DeliveryReceited;
                }
            }
            catch (Exception ex)
            {
                var ErrorMessage = ex.Message;
                CGraphLogger.GetInstance().WriteMigrationLog(string.Format("Error Occur While Getting Email Remaining Property: {0}: {1}", ErrorMessage, DateTime.Now));
            }
        }
    }
}
