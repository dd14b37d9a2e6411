/*
 * Finds or creates a contact folder in a user's mailbox through Microsoft Graph REST calls, then
 * uploads Aspose MapiContact items into it. GetContactFolderId treats a list of folder names as a
 * path and resolves it one level at a time with GetDefaultFolderDetail, GetContactFolder and
 * CreateContactFolder. It returns either a folder id or the literal "contacts", which
 * CreateContact maps to the mailbox's root contacts endpoint. CreateContact has GetRequestBody run
 * a fixed chain of set* helpers that fill one CContactProperty, serializes it to JSON and posts
 * it, trying up to six times. Each method catches its own exceptions and reports through
 * CGraphLogger and ref error strings, so callers must check return values and error text rather
 * than expect exceptions.
 */
using Aspose.Email.Mapi;
using Aspose.Email.Mime;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RestSharp;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace GraphHandler
{
    /// <summary>
    /// Has no fields. Every call builds its own RestClient and uses only the token and user passed
    /// in, so an instance carries no state between calls and one instance can serve any number of
    /// users.
    /// </summary>
    public class CContact
    {
        // Getting Contact Folder Id
        public string GetContactFolderId(string AccessToken, string UserEmail, List<string> FolderNameList, ref string strDestinationFolderName, ref string strErrorMessage)
        {
            // Walks FolderNameList as a path from the top. For ["Contacts","Friends","Golf"], the
            // first name resolves to the default folder, "Friends" is looked up among that
            // folder's children or created there, and "Golf" is handled the same way under
            // Friends. strDestinationFolderName ends as "<default display name>\Friends\Golf" and
            // Golf's id is returned. A level that can be neither found nor created stops the walk,
            // and the id of the deepest level reached is returned.
            string destinationFolderID = string.Empty;
            try
            {
                int Counter = 0;
                // Set once any level has been created. After that, every deeper name is created
                // directly under the new parent without a lookup, because a folder that was just
                // created has no children to match.
                bool toCreate = false;
                // A path of exactly one name equal to contacts (any case, trimmed) takes a
                // shortcut and returns the literal "contacts" instead of an id.
                if (FolderNameList.Count == 1 && FolderNameList[0].ToLower().Trim() == "contacts")
                {
                    // Called here only so that strDestinationFolderName gets the server's display
                    // name. The id it yields is stored in destinationFolderID, but that variable
                    // is not what this branch returns.
                    CMailFolderPropery folderPropery = this.GetDefaultFolderDetail(AccessToken, UserEmail, ref strErrorMessage);
                    if (folderPropery != null)
                    {
                        destinationFolderID = folderPropery.id;
                        strDestinationFolderName = folderPropery.displayName;
                    }
                    // Callers must treat this value as a marker, not an id: CreateContact compares
                    // its folder argument against exactly "contacts" to choose the root contacts
                    // endpoint.
                    return "contacts";
                }
                // An empty list skips the loop and returns an empty string. A null list throws at
                // the Count check above, and the outer catch then also returns an empty string.
                foreach (string folder in FolderNameList)
                {
                    try
                    {
                        // Counter only separates the first name from the rest. It becomes 1 on the
                        // first pass and nothing else changes it, so every later name takes the
                        // else branch.
                        if (Counter == 0)
                        {
                            ++Counter;
                            // This comparison ignores case but not surrounding spaces, unlike the
                            // trimmed comparisons used elsewhere in this method.
                            if (folder.Equals("contacts", StringComparison.OrdinalIgnoreCase))
                            {
                                // Same default-folder lookup as above, but here the path
                                // continues: the folder's id becomes the parent for the next name
                                // and its display name starts the path string.
                                CMailFolderPropery folderPropery = this.GetDefaultFolderDetail(AccessToken, UserEmail, ref strErrorMessage);
                                // GetDefaultFolderDetail returns its freshly built instance rather
                                // than null when the request fails, so this test passes even then,
                                // and id carries whatever that new instance holds.
                                if (folderPropery != null)
                                {
                                    destinationFolderID = folderPropery.id;
                                    strDestinationFolderName = folderPropery.displayName;
                                    continue;
                                }
                                // Without a default folder the walk stops at once, and the method
                                // returns whatever destinationFolderID holds at that point.
                                break;
                            }
                            string contactFolderId = string.Empty;
                            var contactFolderList = new List<ContactFolderProperty>();
                            // destinationFolderID is still empty on this first pass, so
                            // GetContactFolder lists the user's top-level contact folders rather
                            // than the children of a folder.
                            contactFolderList = GetContactFolder(UserEmail, AccessToken, ref destinationFolderID, ref strErrorMessage);
                            // Both sides are lowercased and trimmed, so "Friends " matches a
                            // folder shown as "friends". If several folders share the name, the
                            // first one returned wins.
                            var findContactFolder = contactFolderList.Where(x => x.displayName.ToLower().Trim() == folder.ToLower().Trim()).FirstOrDefault();
                            if (findContactFolder != null)
                            {
                                contactFolderId = findContactFolder.id;
                            }
                            else if (folder.ToLower().Trim() == "contacts" && contactFolderList.Count > 0)
                            {
                                // Reached only when the name equals contacts after trimming but
                                // failed the untrimmed test above, for example " Contacts". The
                                // parentFolderId of any listed top-level folder is the folder that
                                // holds them all, and it is used as the target.
                                contactFolderId = contactFolderList[0].parentFolderId;
                            }
                            else
                            {
                                // A new first-level folder is created under the parent of the
                                // listed top-level folders. With nothing listed, the parent stays
                                // empty and CreateContactFolder posts to the user's contactFolders
                                // collection instead of a childFolders collection.
                                string strparentfolderid = string.Empty;
                                if (contactFolderList.Count > 0)
                                {
                                    strparentfolderid = contactFolderList[0].parentFolderId;
                                }
                                // The bool this call returns is not read. Success is judged
                                // instead by whether contactFolderId was filled through the ref
                                // parameter.
                                this.CreateContactFolder(UserEmail, AccessToken, strparentfolderid, ref contactFolderId, folder, ref strErrorMessage);
                                toCreate = true;
                            }
                            // An empty id means neither the lookup nor the create produced a
                            // folder. destinationFolderID was never set on this first-level path,
                            // so the break below makes the method return an empty string.
                            if (contactFolderId != string.Empty)
                            {
                                destinationFolderID = contactFolderId;
                                // The first level records the name as the caller gave it, not the
                                // server's display name, even when an existing folder was matched
                                // case-insensitively.
                                strDestinationFolderName = folder;
                                continue;
                            }
                            break;
                        }
                        else
                        {
                            string contactFolderId = string.Empty;
                            CContact cContact = new CContact();
                            // Once toCreate is set, the remaining names are created one inside
                            // another with no listing. For example, after "Friends" was created,
                            // "Golf" is posted straight to Friends' childFolders.
                            if (toCreate)
                            {
                                this.CreateContactFolder(UserEmail, AccessToken, destinationFolderID, ref contactFolderId, folder, ref strErrorMessage);
                            }
                            else
                            {
                                var contactFolderList = new List<ContactFolderProperty>();
                                // Lists only the direct children of the current level, so a folder
                                // with the same name elsewhere in the tree is not picked up.
                                contactFolderList = this.GetContactFolder(UserEmail, AccessToken, ref destinationFolderID, ref strErrorMessage);
                                var findContactFolder = contactFolderList.Where(x => x.displayName.ToLower().Trim() == folder.ToLower().Trim()).FirstOrDefault();
                                if (findContactFolder != null)
                                {
                                    contactFolderId = findContactFolder.id;
                                }
                                else
                                {
                                    this.CreateContactFolder(UserEmail, AccessToken, destinationFolderID, ref contactFolderId, folder, ref strErrorMessage);
                                    // From here on every deeper level is created rather than
                                    // searched, because the new folder cannot already contain the
                                    // next name.
                                    toCreate = true;
                                }
                            }
                            // The display path gains a backslash and the name for each resolved
                            // level, for example "Contacts" and then "Contacts\Friends".
                            if (contactFolderId != string.Empty)
                            {
                                destinationFolderID = contactFolderId;
                                strDestinationFolderName = strDestinationFolderName + "\\" + folder;
                            }
                            else
                            {
                                // A level that fails ends the walk. The returned id is then that
                                // of the last level that succeeded, which is the requested
                                // folder's would-be parent.
                                break;
                            }
                            continue;
                        }
                    }
                    catch (Exception sex)
                    {
                        // An exception on one name is logged and the loop moves on. The next name
                        // is then resolved against whatever destinationFolderID held before the
                        // failure, one level higher than the list places it.
                        string strErrorMsg = sex.Message;
                        CGraphLogger.GetInstance().WriteMigrationLog(string.Format("Error Occur While Getting Contact Folder Id:  {0} {1}  {2}", strErrorMsg, sex.StackTrace, DateTime.Now));
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures here are neither logged nor copied into strErrorMessage. The id
                // resolved so far is still returned below.
                string strErrorMessage1 = ex.Message;
            }
            return destinationFolderID;
        }
        //Getting Default Id
        public CMailFolderPropery GetDefaultFolderDetail(string AcessToken, string UserEmail, ref string strErrorMessage)
        {
            // Starts from a new instance that is returned unchanged on any failure, so a failed
            // request never yields null here. Callers see the empty instance and its unset id
            // instead.
            CMailFolderPropery MailFolderPropery = new CMailFolderPropery();
            CGraphLogger logger = CGraphLogger.GetInstance();
            try
            {
                // Uses the beta endpoint and addresses the folder by the name contacts rather than
                // by an id. The other calls in this class use v1.0.
                string uri = "https://graph.microsoft.com/beta/users/" + UserEmail + "/contactFolders/contacts";
                var client = new RestClient(uri);
                var request = new RestRequest();
                request.Method = Method.GET;
                request.AddHeader("Authorization", "Bearer " + AcessToken);

                // A single request with no retry; a failure is reported once, through
                // strErrorMessage and the log.
                IRestResponse response = client.Execute(request);
                if (response.IsSuccessful)
                {
                    // The response JSON is mapped onto CMailFolderPropery by property name. This
                    // class reads only its id and displayName.
                    MailFolderPropery = JsonConvert.DeserializeObject<CMailFolderPropery>(response.Content);
                }
                else
                {
                    // The error body is expected to hold error.code and error.message. A body
                    // without them, or one that is not JSON, throws into the catch below, which
                    // logs the exception but leaves strErrorMessage unchanged.
                    JObject joResponse = JObject.Parse(response.Content);
                    var Error_code = joResponse["error"]["code"].ToString();
                    var Error_message = joResponse["error"]["message"].ToString();
                    string strStatusCode = response.StatusCode.ToString();
                    string strStatusDescription = response.StatusDescription?.ToString();
                    strErrorMessage = "Error Occur While Getting Email Folders \r\n Error_Code: " + Error_code + "\r\nError_Message: " + Error_message + "StatusCode:" + strStatusCode + "\r\nStatusDescription:" + strStatusDescription;
                    logger.WriteMigrationLog(string.Format("Error Occur While Getting Email Folders: {0}: {1}", strErrorMessage, DateTime.Now));
                }
            }
            catch (Exception sex)
            {
                string strErrorMessage1 = sex.Message;
                logger.WriteMigrationLog(string.Format("Error Occur While Getting Email Folder Id: {0}: {1}", strErrorMessage1, DateTime.Now));
            }
            return MailFolderPropery;
        }
        //Getting Contact Folder
        public List<ContactFolderProperty> GetContactFolder(string UserEmail, string accessToken, ref string strContactfolderId, ref string Error)
        {
            // Collects the folders from every result page into one list. The list is returned even
            // after a failure, holding whatever pages arrived before it, and it is empty when the
            // first request fails.
            List<ContactFolderProperty> contactfolderinfoslist = new List<ContactFolderProperty>();
            CGraphLogger logger = CGraphLogger.GetInstance();
            try
            {
                // $top=999 asks for large pages. strContactfolderId chooses between the top-level
                // folders and the direct children of that folder. Although passed by ref, it is
                // only read, never written.
                string uri = "https://graph.microsoft.com/v1.0/users/" + UserEmail + "/contactFolders?$top=999";
                if (!string.IsNullOrEmpty(strContactfolderId))
                {
                    uri = "https://graph.microsoft.com/v1.0/users/" + UserEmail + "/contactFolders/" + strContactfolderId + "/childfolders?$top=999";
                }
                string requestnext = string.Empty;
                // Repeats while the last page carried an @odata.nextLink. That link is already a
                // full URL with the paging state built in, so it replaces uri unchanged. If the
                // server splits the result, the second request uses the first page's nextLink
                // exactly as given.
                do
                {
                    // A new RestClient is built for each page because each page has its own
                    // complete URL.
                    var client = new RestClient(uri);
                    var request = new RestRequest();
                    request.Method = Method.GET;
                    request.AddHeader("Authorization", "Bearer " + accessToken);

                    IRestResponse response = client.Execute(request);
                    if (response.IsSuccessful)
                    {
                        JObject joResponse = JObject.Parse(response.Content);
                        JArray contactfolderarry = (JArray)joResponse["value"];
                        // Only id, displayName and parentFolderId are kept. The string casts turn
                        // any field missing from a folder object into null instead of throwing.
                        var contactfolders = contactfolderarry.Select(folderDetail => new ContactFolderProperty
                        {
                            id = (string)folderDetail["id"], // Id
                            displayName = (string)folderDetail["displayName"], // Name
                            parentFolderId = (string)folderDetail["parentFolderId"], // Parent Folder Id
                        }).ToList();
                        contactfolders.ForEach(folderDetail =>
                        {
                            contactfolderinfoslist.Add(folderDetail);
                        });
                        if (joResponse.ContainsKey("@odata.nextLink"))
                        {
                            requestnext = joResponse["@odata.nextLink"].ToString();
                            uri = requestnext;
                        }
                        else
                        {
                            requestnext = string.Empty;
                            uri = "";
                        }
                    }
                    else
                    {
                        // Clearing the paging state first ends the loop on the first failed page,
                        // whether or not the error body below parses.
                        requestnext = string.Empty;
                        uri = "";
                        JObject joResponse = JObject.Parse(response.Content);
                        var strErrorCode = joResponse["error"]["code"].ToString();
                        var strErrorMessage = joResponse["error"]["message"].ToString();
                        string strStatusCode = response.StatusCode.ToString();
                        string strStatusDescription = response.StatusDescription.ToString();
                        Error = "Error Occur While Getting Contact Folders \r\n ErrorCode: " + strErrorCode + "\r\nErrorMessage: " + strErrorMessage + "StatusCode:" + strStatusCode + "\r\nStatusDescription:" + strStatusDescription;
                        logger.WriteMigrationLog(string.Format("Error Occur While Getting Contact Folders:  {0}  {1}", Error, DateTime.Now));
                    }
                } while (!string.IsNullOrEmpty(requestnext));
            }
            catch (Exception ex)
            {
                string strErrorMessage = ex.Message;
                logger.WriteMigrationLog(string.Format("Error Occur While Getting Contact Folders:  {0} {1}  {2}", strErrorMessage, ex.StackTrace, DateTime.Now));
            }
            return contactfolderinfoslist;
        }
        //Creating Contact folder
        public bool CreateContactFolder(string UserEmail, string accessToken, string strParentContactfolderId, ref string strContactFolderId, string folderName, ref string Error)
        {
            // Creates one folder named folderName and, on success, writes the new id into
            // strContactFolderId. On failure that ref value keeps its previous value, and
            // GetContactFolderId relies on this to detect a failed create.
            bool result = false;
            CGraphLogger logger = CGraphLogger.GetInstance();
            try
            {
                string uri = "https://graph.microsoft.com/v1.0/Users/" + UserEmail + "/contactFolders";
                // With a parent id the folder is created as that folder's child; with an empty one
                // it goes into the user's top contactFolders collection.
                if (!string.IsNullOrEmpty(strParentContactfolderId))
                {
                    uri = "https://graph.microsoft.com/v1.0/Users/" + UserEmail + "/contactFolders/" + strParentContactfolderId + "/childFolders";
                }
                // For folderName "Golf" the body is {"displayName":"Golf"}. Serializing rather
                // than concatenating escapes any quotes or backslashes in the name.
                string BodyContent = JsonConvert.SerializeObject(new { displayName = folderName });
                var client = new RestClient(uri);
                var request = new RestRequest(Method.POST);
                request.AddHeader("Authorization", "Bearer " + accessToken);
                request.AddParameter("Content-Type", "application/json");
                request.AddParameter("application/json", BodyContent, ParameterType.RequestBody);
                IRestResponse response = client.Execute(request);
                if (response.IsSuccessful)
                {
                    JObject joResponse = JObject.Parse(response.Content);
                    // The new folder's id is read from the id field at the top level of the
                    // response.
                    strContactFolderId = (joResponse["id"]).ToString();
                    result = true;
                }
                else
                {
                    result = false;
                    JObject joResponse = JObject.Parse(response.Content);
                    var Error_code = joResponse["error"]["code"].ToString();
                    var Error_message = joResponse["error"]["message"].ToString();
                    string strStatusCode = response.StatusCode.ToString();
                    string strStatusDescription = response.StatusDescription.ToString();
                    Error = "Error Occur While Creating Contact Folder \r\n ErrorCode: " + Error_code + "\r\nErrorMessage: " + Error_message + "StatusCode:" + strStatusCode + "\r\nStatusDescription:" + strStatusDescription;
                    logger.WriteMigrationLog(string.Format("Error Occur While Creating Contact Folder:  {0} {1}", Error, DateTime.Now));
                }
            }
            catch (Exception ex)
            {
                string strErrorMessage = ex.Message;
                logger.WriteMigrationLog(string.Format("Error Occur While Creating Contact Folder:  {0} {1}  {2}", strErrorMessage, ex.StackTrace, DateTime.Now));
            }
            return result;
        }
        //Creating Contact
        public bool CreateContact(string userEmail, string accessToken, string contactfolderId, MapiContact ContactMessage, int UploadingTime, ref string Error)
        {
            // Returns true only after a successful POST. An empty request body, six failed
            // attempts or an exception all return false. Error is cleared on success and holds the
            // last failed response's details after the retries run out.
            bool result = false;
            var logger = CGraphLogger.GetInstance();
            try
            {
                string requestBody = string.Empty;
                int Counter = 0;
                bool reprocess = false;
                // The contact is converted once, before the loop, so every retry posts exactly the
                // same body.
                GetRequestBody(ContactMessage, ref requestBody);
                // GetRequestBody leaves requestBody empty when conversion fails before
                // serializing. In that case no request is sent and Error is left as it was.
                if (!string.IsNullOrEmpty(requestBody))
                {
                    do
                    {
                        var uri = "https://graph.microsoft.com/v1.0/Users/" + userEmail + "/contactFolders/" + contactfolderId + "/contacts";
                        // The marker "contacts" returned by GetContactFolderId for a one-name
                        // default path is sent to the user's root contacts collection rather than
                        // to a folder's contacts.
                        if (contactfolderId == "contacts")
                        {
                            uri = "https://graph.microsoft.com/v1.0/Users/" + userEmail + "/contacts";
                        }
                        // A new client and request are built on every attempt, although the URI
                        // and body do not change between attempts.
                        var client = new RestClient(uri);
                        var request = new RestRequest(Method.POST);
                        request.AddHeader("Authorization", "Bearer " + accessToken);
                        request.AddParameter("Content-Type", "application/json");
                        request.AddParameter("application/json", requestBody, ParameterType.RequestBody);
                        IRestResponse response = client.Execute(request);
                        if (response.IsSuccessful)
                        {
                            result = true;
                            reprocess = false;
                            Error = string.Empty;
                            return result;
                        }
                        // Every unsuccessful status is retried the same way, whatever its code.
                        reprocess = true;
                        result = false;
                        // If the failure body is not JSON with error.code and error.message,
                        // parsing throws here. The outer catch then ends the attempts with no
                        // further retries and without filling Error from this response.
                        JObject joResponse = JObject.Parse(response.Content);
                        string strStatusCode = response.StatusCode.ToString();
                        string strStatusDescription = response.StatusDescription.ToString();
                        var strErrorCode = joResponse["error"]["code"].ToString();
                        var strErrorMessage = joResponse["error"]["message"].ToString();
                        Error = "Error Occur While Creating Contact \r\n ErrorCode: " + strErrorCode + "\r\nErrorMessage: " + strErrorMessage + "\r\nStatusCode: " + strStatusCode + "\r\nStatusDescription: " + strStatusDescription;
                        // Counter counts earlier failures: the first failure sees 0, so the sixth
                        // sees 5 and stops. That gives six POSTs in all, with five 10-second
                        // pauses, about 50 seconds of waiting before giving up.
                        if (Counter >= 5)
                        {
                            reprocess = false;
                            break;
                        }
                        // The pause blocks the calling thread, so one stubborn contact can hold it
                        // for about 50 seconds.
                        Thread.Sleep(10000);
                        logger.WriteMigrationLog(string.Format("Error Occur While Creating Contact Retrying {0}: {1}", Counter.ToString(), DateTime.Now));
                        Counter++;
                    } while (reprocess == true);
                }
                else
                {
                    return false;
                }
                // Reached only after the retries run out, since success returns early. The last
                // attempt's error is logged once here.
                if (!string.IsNullOrEmpty(Error))
                {
                    logger.WriteMigrationLog(string.Format("Error Occur While Creating Contact:  {0}  {1}", Error, DateTime.Now));
                }
            }
            catch (Exception ex)
            {
                string strErrorMessage = ex.Message;
                logger.WriteMigrationLog(string.Format("Error Occur While Creating Contact:  {0} {1}  {2}", strErrorMessage, ex.StackTrace, DateTime.Now));
            }
            return result;
        }
        //Contact Request Body
        private void GetRequestBody(MapiContact mapiContactobj, ref string requestBody)
        {
            // The setters each fill their own group of fields on one CContactProperty, and each
            // catches its own exceptions, so a failure in one group drops only that group's
            // fields. setPhoneNumbers runs before setfaxNumbers, so phone entries come first in
            // the shared extended-property list and fax entries are appended after them.
            try
            {
                CContactProperty cContactProperty = new CContactProperty();
                setPhoneNumbers(mapiContactobj, cContactProperty);
                setEmail(mapiContactobj, cContactProperty);
                setAllAddress(mapiContactobj, cContactProperty);
                setCategories(mapiContactobj, cContactProperty);
                SetNamedPersonalInfo(mapiContactobj, cContactProperty);
                setPersonalInfo(mapiContactobj, cContactProperty);
                setEvents(mapiContactobj, cContactProperty);
                setProfessionalInfo(mapiContactobj, cContactProperty);
                setfaxNumbers(mapiContactobj, cContactProperty);
                setRemainingProperty(mapiContactobj, cContactProperty);
                requestBody = JsonConvert.SerializeObject(cContactProperty);
                // The text is parsed again only so that singleValueExtendedProperties can be
                // dropped when no phone or fax entry was collected. If that list is null, the
                // Count check throws, the catch logs it, and requestBody keeps the text produced
                // on the line above.
                var jObject = JObject.Parse(requestBody);
                if (cContactProperty.singleValueExtendedProperties.Count <= 0)
                {
                    jObject.Remove("singleValueExtendedProperties");
                    requestBody = JsonConvert.SerializeObject(jObject);
                }
            }
            catch (Exception ex)
            {
                var strErrorMessage = ex.Message;
                CGraphLogger.GetInstance().WriteMigrationLog(string.Format("Error Occur While Creating Contact Request body {0}: {1}", strErrorMessage, DateTime.Now));
            }
        }
        //Contact Getting All Address
        private void setAllAddress(MapiContact mapiContactobj, CContactProperty cContactProperty)
        {
            // Copies each of the three postal addresses that is present into its own field. A
            // missing address leaves its field as it was, and postOfficeBox from the sample is not
            // filled by this method.
            try
            {
                /*
                   "businessAddress":{
                   "postOfficeBox":"92100 CEDEX",
                   "city":"Clichy",
                   "countryOrRegion":"France",
                   "postalCode":"92587",
                   "street":"Parc",
                   "state":"Clichy"
                   },
                   "homeAddress": {
                   "postOfficeBox":"92100 CEDEX",
                   "city": "Houston",
                   "countryOrRegion": "United States",
                   "postalCode": "64508",
                   "street":"222 shoreline drive",
                   "state":"Texas"
                   }, */
                if (mapiContactobj.PhysicalAddresses != null)
                {
                    // Country is copied into countryOrRegion and StateOrProvince into state; city,
                    // postal code and street keep the same names.
                    if (mapiContactobj.PhysicalAddresses.HomeAddress != null)
                    {
                        physicalAddressProperty physicalAddressProperty = new physicalAddressProperty();
                        physicalAddressProperty.city = mapiContactobj.PhysicalAddresses.HomeAddress.City;
                        physicalAddressProperty.countryOrRegion = mapiContactobj.PhysicalAddresses.HomeAddress.Country;
                        physicalAddressProperty.postalCode = mapiContactobj.PhysicalAddresses.HomeAddress.PostalCode;
                        physicalAddressProperty.street = mapiContactobj.PhysicalAddresses.HomeAddress.Street;
                        physicalAddressProperty.state = mapiContactobj.PhysicalAddresses.HomeAddress.StateOrProvince;
                        cContactProperty.homeAddress = physicalAddressProperty;
                    }
                    // The work address is sent as businessAddress.
                    if (mapiContactobj.PhysicalAddresses.WorkAddress != null)
                    {
                        physicalAddressProperty physicalAddressProperty = new physicalAddressProperty();
                        physicalAddressProperty.city = mapiContactobj.PhysicalAddresses.WorkAddress.City;
                        physicalAddressProperty.countryOrRegion = mapiContactobj.PhysicalAddresses.WorkAddress.Country;
                        physicalAddressProperty.postalCode = mapiContactobj.PhysicalAddresses.WorkAddress.PostalCode;
                        physicalAddressProperty.street = mapiContactobj.PhysicalAddresses.WorkAddress.Street;
                        physicalAddressProperty.state = mapiContactobj.PhysicalAddresses.WorkAddress.StateOrProvince;
                        cContactProperty.businessAddress = physicalAddressProperty;
                    }
                    // Any address other than home or work goes into otherAddress; this method
                    // fills no further slots.
                    if (mapiContactobj.PhysicalAddresses.OtherAddress != null)
                    {
                        physicalAddressProperty physicalAddressProperty = new physicalAddressProperty();
                        physicalAddressProperty.city = mapiContactobj.PhysicalAddresses.OtherAddress.City;
                        physicalAddressProperty.countryOrRegion = mapiContactobj.PhysicalAddresses.OtherAddress.Country;
                        physicalAddressProperty.postalCode = mapiContactobj.PhysicalAddresses.OtherAddress.PostalCode;
                        physicalAddressProperty.street = mapiContactobj.PhysicalAddresses.OtherAddress.Street;
                        physicalAddressProperty.state = mapiContactobj.PhysicalAddresses.OtherAddress.StateOrProvince;
                        cContactProperty.otherAddress = physicalAddressProperty;
                    }
                }
            }
            catch (Exception ex)
            {
                var strErrorMessage = ex.Message;
                CGraphLogger.GetInstance().WriteMigrationLog(string.Format("Error Occur While Contact Getting  All Address {0}: {1}", strErrorMessage, DateTime.Now));
            }
        }
        //Contact Getting Categories
        private void setCategories(MapiContact mapiContactobj, CContactProperty cContactProperty)
        {
            // Always assigns a list, so a contact without categories gets an empty list rather
            // than null. Categories are copied in their original order, duplicates included.
            try
            {
                /*
                    "categories":["Friends","Work","Golf"],
                 */
                var lstcategories = new List<string>();
                if (mapiContactobj.Categories != null)
                {
                    foreach (var category in mapiContactobj.Categories)
                    {
                        lstcategories.Add(category);
                    }
                }
                cContactProperty.categories = lstcategories;
            }
            catch (Exception ex)
            {
                var strErrorMessage = ex.Message;
                CGraphLogger.GetInstance().WriteMigrationLog(string.Format("Error Occur While Contact Getting  Categories {0}: {1}", strErrorMessage, DateTime.Now));
            }
        }
        //Contact Getting Email
        private void setEmail(MapiContact mapiContactobj, CContactProperty cContactProperty)
        {
            // Checks the e-mail slots in the order 1, 2, 3 and keeps each one that has an address,
            // so a contact with only Email2 and Email3 yields a two-entry list in that order.
            // emailAddresses is set to an empty list first, so it is not null afterwards even when
            // the method throws partway.
            try
            {
                /*  "emailAddresses":[
                    {
                    "address": "foobar@contoso.onmicrosoft.com",
                    "name": "Foobar Suns"
                    },
                    {
                    "address": "foobar@contoso.com",
                    "name": "Foobar Buns"
                    } */
                var lstAddress = new List<EmailAdddress>();
                cContactProperty.emailAddresses = new List<EmailAdddress>();
                // An exception on any slot, for example a slot object that is itself null, skips
                // the remaining slots and leaves emailAddresses as the empty list.
                if (mapiContactobj.ElectronicAddresses != null)
                {
                    // Only the address decides whether a slot is kept; the display name copied
                    // with it may be null.
                    if (mapiContactobj.ElectronicAddresses.Email1.EmailAddress != null)
                    {
                        EmailAdddress emailObj = new EmailAdddress();
                        emailObj.address = mapiContactobj.ElectronicAddresses.Email1.EmailAddress?.ToString();
                        emailObj.name = mapiContactobj.ElectronicAddresses.Email1.DisplayName?.ToString();
                        lstAddress.Add(emailObj);
                    }
                    if (mapiContactobj.ElectronicAddresses.Email2.EmailAddress != null)
                    {
                        EmailAdddress emailObj = new EmailAdddress();
                        emailObj.address = mapiContactobj.ElectronicAddresses.Email2.EmailAddress?.ToString();
                        emailObj.name = mapiContactobj.ElectronicAddresses.Email2.DisplayName?.ToString();
                        lstAddress.Add(emailObj);
                    }
                    if (mapiContactobj.ElectronicAddresses.Email3.EmailAddress != null)
                    {
                        EmailAdddress emailObj = new EmailAdddress();
                        emailObj.address = mapiContactobj.ElectronicAddresses.Email3.EmailAddress?.ToString();
                        emailObj.name = mapiContactobj.ElectronicAddresses.Email3.DisplayName?.ToString();
                        lstAddress.Add(emailObj);
                    }
                }
                if (lstAddress.Count > 0)
                {
                    cContactProperty.emailAddresses = lstAddress;
                }
            }
            catch (Exception ex)
            {
                var strErrorMessage = ex.Message;
                CGraphLogger.GetInstance().WriteMigrationLog(string.Format("Error Occur While Contact Getting  All Emails Address {0}: {1}", strErrorMessage, DateTime.Now));
            }
        }
        //Contact getting  normal Property.
        public void GetProperty(MapiContact mapiContactobj, CContactProperty cContactProperty)
        {
            // Reads raw MAPI properties by numeric tag. Each region copies one value only when its
            // tag is present and its text is non-empty, so an absent tag leaves the field as it
            // was. Any exception ends the whole method and skips every region after it.
            try
            {
                if (mapiContactobj.Properties != null)
                {
                    #region Display Name
                    //3001
                    if (mapiContactobj.Properties.ContainsKey(805371935))
                    {
                        string displayName = mapiContactobj.Properties[805371935]?.GetValue()?.ToString();
                        if (!string.IsNullOrEmpty(displayName))
                        {
                            cContactProperty.displayName = displayName;
                        }
                    }
                    #endregion
                    #region Generation
                    //3A05
                    if (mapiContactobj.Properties.ContainsKey(973406239))
                    {
                        string strgeneration = mapiContactobj.Properties[973406239]?.GetValue()?.ToString();
                        if (!string.IsNullOrEmpty(strgeneration))
                        {
                            cContactProperty.generation = strgeneration;
                        }
                    }
                    #endregion
                    #region Given Name
                    //3A06
                    if (mapiContactobj.Properties.ContainsKey(973471775))
                    {
                        string givenName = mapiContactobj.Properties[973471775]?.GetValue()?.ToString();
                        if (!string.IsNullOrEmpty(givenName))
                        {
                            cContactProperty.givenName = givenName;
                        }
                    }
                    #endregion
                    #region Business Phones
                    //3A08
                    cContactProperty.businessPhones = new List<string>();
                    // businessPhones is reset to an empty list just before this, discarding
                    // earlier phones, and ends with one or two entries only when the first tag
                    // holds text. The second tag is added without an emptiness check, so its entry
                    // can be null or empty.
                    if (mapiContactobj.Properties.ContainsKey(973602847))
                    {
                        var businessPhoneslist = new List<string>();
                        string businessPhones = mapiContactobj.Properties[973602847]?.GetValue()?.ToString();
                        if (!string.IsNullOrEmpty(businessPhones))
                        {
                            businessPhoneslist.Add(businessPhones);
                            //3A1B
                            if (mapiContactobj.Properties.ContainsKey(974848031))
                            {
                                businessPhones = mapiContactobj.Properties[974848031]?.GetValue()?.ToString();
                                businessPhoneslist.Add(businessPhones);
                            }
                            cContactProperty.businessPhones = businessPhoneslist;
                        }
                    }
                    #endregion
                    #region Home Phones
                    //3A09
                    cContactProperty.homePhones = new List<string>();
                    // Same shape as business phones: the list was just reset, holds the first
                    // number only when it has text, and then takes the second tag's value
                    // unchecked.
                    if (mapiContactobj.Properties.ContainsKey(973668383))
                    {
                        var homePhoneslist = new List<string>();
                        string homePhones1 = mapiContactobj.Properties[973668383]?.GetValue()?.ToString();
                        if (!string.IsNullOrEmpty(homePhones1))
                        {
                            homePhoneslist.Add(homePhones1);
                            //3A2F
                            if (mapiContactobj.Properties.ContainsKey(976158751))
                            {
                                homePhones1 = mapiContactobj.Properties[976158751]?.GetValue()?.ToString();
                                homePhoneslist.Add(homePhones1);
                            }
                            cContactProperty.homePhones = homePhoneslist;
                        }
                    }
                    #endregion
                    #region Surname
                    //3A11 
                    if (mapiContactobj.Properties.ContainsKey(974192671))
                    {
                        string surname = mapiContactobj.Properties[974192671]?.GetValue()?.ToString();
                        if (!string.IsNullOrEmpty(surname))
                        {
                            cContactProperty.surname = surname;
                        }
                    }
                    #endregion
                    #region Business Home Page
                    //3A51
                    if (mapiContactobj.Properties.ContainsKey(978386975))
                    {
                        string businessHomePage = mapiContactobj.Properties[978386975]?.GetValue()?.ToString();
                        if (!string.IsNullOrEmpty(businessHomePage))
                        {
                            cContactProperty.businessHomePage = businessHomePage;
                        }
                    }
                    #endregion
                    #region Company Name
                    //3A16
                    if (mapiContactobj.Properties.ContainsKey(974520351))
                    {
                        string companyname = mapiContactobj.Properties[974520351]?.GetValue()?.ToString();
                        if (!string.IsNullOrEmpty(companyname))
                        {
                            cContactProperty.companyName = companyname;
                        }
                    }
                    #endregion
                    #region Title
                    //3A45
                    if (mapiContactobj.Properties.ContainsKey(977600543))
                    {
                        string title = mapiContactobj.Properties[977600543]?.GetValue()?.ToString();
                        if (!string.IsNullOrEmpty(title))
                        {
                            cContactProperty.title = title;
                        }
                    }
                    #endregion
                    #region Assistanmt Name
                    //3A30
                    if (mapiContactobj.Properties.ContainsKey(976224287))
                    {
                        string assistantname = mapiContactobj.Properties[976224287]?.GetValue()?.ToString();
                        if (!string.IsNullOrEmpty(assistantname))
                        {
                            cContactProperty.assistantName = assistantname;
                        }
                    }
                    #endregion
                    #region Mobile Phone
                    //3A1C
                    if (mapiContactobj.Properties.ContainsKey(974913567))
                    {
                        string mobilePhone = mapiContactobj.Properties[974913567]?.GetValue()?.ToString();
                        if (!string.IsNullOrEmpty(mobilePhone))
                        {
                            cContactProperty.mobilePhone = mobilePhone;
                        }
                    }
                    #endregion
                    #region Office Location
                    //3a19
                    if (mapiContactobj.Properties.ContainsKey(974716959))
                    {
                        string strOfficeLocation = mapiContactobj.Properties[974716959]?.GetValue()?.ToString();
                        if (!string.IsNullOrEmpty(strOfficeLocation))
                        {
                            cContactProperty.officeLocation = strOfficeLocation;
                        }
                    }
                    #endregion
                    #region Department
                    //3A18
                    if (mapiContactobj.Properties.ContainsKey(974651423))
                    {
                        string strDepartment = mapiContactobj.Properties[974651423]?.GetValue()?.ToString();
                        if (!string.IsNullOrEmpty(strDepartment))
                        {
                            cContactProperty.department = strDepartment;
                        }
                    }
                    #endregion
                    #region Profession
                    //3A46
                    if (mapiContactobj.Properties.ContainsKey(977666079))
                    {
                        string strProfession = mapiContactobj.Properties[977666079]?.GetValue()?.ToString();
                        if (!string.IsNullOrEmpty(strProfession))
                        {
                            cContactProperty.profession = strProfession;
                        }
                    }
                    #endregion
                    #region Manager
                    //3A4E
                    if (mapiContactobj.Properties.ContainsKey(978190367))
                    {
                        string strManager = mapiContactobj.Properties[978190367]?.GetValue()?.ToString();
                        if (!string.IsNullOrEmpty(strManager))
                        {
                            cContactProperty.manager = strManager;
                        }
                    }
                    #endregion
                    #region Birthday
                    //3A42
                    if (mapiContactobj.Properties.ContainsKey(977403968))
                    {
                        var strbirthday = string.Empty;
                        // The stored value is unboxed to DateTime. A missing or non-date value
                        // throws here, which ends the method and skips all later regions. Example:
                        // 1990-05-12 09:30:00 becomes "1990-05-12T09:30:00Z"; the T and Z are
                        // literal characters of the pattern and are not computed from the value's
                        // time zone.
                        strbirthday = ((DateTime)mapiContactobj.Properties[977403968]?.GetValue()).ToString("yyyy-MM-ddTHH:mm:ssZ");
                        cContactProperty.birthday = strbirthday;
                    }
                    //3A41
                    if (mapiContactobj.Properties.ContainsKey(977338432))
                    {
                        var anniversary = ((DateTime)mapiContactobj.Properties[977338432]?.GetValue()).ToString("yyyy-MM-dd");
                    }
                    #endregion
                    #region Middle Name
                    //3A44
                    if (mapiContactobj.Properties.ContainsKey(977535007))
                    {
                        string strmiddlename = mapiContactobj.Properties[977535007]?.GetValue()?.ToString();
                        if (!string.IsNullOrEmpty(strmiddlename))
                        {
                            cContactProperty.middleName = strmiddlename;
                        }
                    }
                    #endregion
                    #region Nickname
                    //3A4F
                    if (mapiContactobj.Properties.ContainsKey(978255903))
                    {
                        string strnickname = mapiContactobj.Properties[978255903]?.GetValue()?.ToString();
                        if (!string.IsNullOrEmpty(strnickname))
                        {
                            cContactProperty.nickName = strnickname;
                        }
                    }
                    #endregion
                    #region Spouse Name
                    //3A48 
                    if (mapiContactobj.Properties.ContainsKey(977797151))
                    {
                        string spouseName = mapiContactobj.Properties[977797151]?.GetValue()?.ToString();
                        if (!string.IsNullOrEmpty(spouseName))
                        {
                            cContactProperty.spouseName = spouseName;
                        }
                    }
                    #endregion
                    #region JobTitle
                    //3A17
                    if (mapiContactobj.Properties.ContainsKey(974585887))
                    {
                        string strJobTitle = mapiContactobj.Properties[974585887]?.GetValue()?.ToString();
                        if (!string.IsNullOrEmpty(strJobTitle))
                        {
                            cContactProperty.jobTitle = strJobTitle;
                        }
                    }
                    #endregion
                    #region Yomi GivenName
                    if (mapiContactobj.Properties.ContainsKey(2148401183))
                    {
                        string stryomigivename = mapiContactobj.Properties[2148401183]?.GetValue()?.ToString();
                        if (!string.IsNullOrEmpty(stryomigivename))
                        {
                            cContactProperty.yomiGivenName = stryomigivename;
                        }
                    }
                    #endregion
                    #region Yomi Surname
                    if (mapiContactobj.Properties.ContainsKey(2148335647))
                    {
                        string stryomilastname = mapiContactobj.Properties[2148335647]?.GetValue()?.ToString();
                        if (!string.IsNullOrEmpty(stryomilastname))
                        {
                            cContactProperty.yomiSurname = stryomilastname;
                        }
                    }
                    #endregion
                    #region Yomi CompanyName
                    if (mapiContactobj.Properties.ContainsKey(2148270111))
                    {
                        var stryomicompanyname = mapiContactobj.Properties[2148270111]?.GetValue()?.ToString();
                    }
                    #endregion
                    #region IM Addresses
                    cContactProperty.imAddresses = new List<string>();
                    // imAddresses was reset just above, so it ends either empty or holding the one
                    // address taken from this property's text.
                    if (mapiContactobj.Properties.ContainsKey(2149122079))
                    {
                        var lstima = new List<string>();
                        var imaddresses = mapiContactobj.Properties[2149122079]?.GetValue();
                        if (imaddresses != null)
                        {
                            lstima.Add(imaddresses.ToString());
                            cContactProperty.imAddresses = lstima;
                        }
                    }
                    if (mapiContactobj.Properties.ContainsKey(1709310210))
                    {
                        var strchildern = mapiContactobj.Properties[1709310210]?.GetValue();
                    }
                    #endregion
                    #region FileAS
                    if (mapiContactobj.Properties.ContainsKey(2147876895))
                    {
                        string strfileas = mapiContactobj.Properties[2147876895]?.GetValue()?.ToString();
                        if (!string.IsNullOrEmpty(strfileas))
                        {
                            cContactProperty.fileAs = strfileas;
                        }
                    }
                    #endregion
                    #region Created_At
                    if (mapiContactobj.Properties.ContainsKey(805765184))
                    {
                        // Same unboxing and pattern as the birthday, so an absent or non-date
                        // value throws and skips the regions that follow.
                        DateTime dtCreatedAt = (DateTime)mapiContactobj.Properties[805765184]?.GetValue();
                        string formatstring = dtCreatedAt.ToString("yyyy-MM-ddTHH:mm:ssZ");
                        cContactProperty.createdDateTime = formatstring;
                    }
                    #endregion
                    #region Modified_At_
                    if (mapiContactobj.Properties.ContainsKey(805830720))
                    {
                        var lastModDate = ((DateTime)mapiContactobj.Properties[805830720]?.GetValue()).ToString("yyyy-MM-ddTHH:mm:ssZ");
                    }
                    #endregion
                }
            }
            catch (Exception ex)
            {
                string strErrorMessage = ex.Message;
                CGraphLogger.GetInstance().WriteMigrationLog(string.Format("Error Occur While Getting Contact Property {0}: {1}", strErrorMessage, DateTime.Now));
            }
        }
        //Contact Getting Named Info
        private void SetNamedPersonalInfo(MapiContact mapiContactobj, CContactProperty cContactProperty)
        {
            try
            {
                // When NameInfo is present, all eight fields are assigned, including nulls, so a
                // name part missing from NameInfo is sent as null. The display name prefix is
                // stored in title.
                if (mapiContactobj.NameInfo != null)
                {
                    cContactProperty.displayName = mapiContactobj.NameInfo.DisplayName?.ToString();
                    cContactProperty.title = mapiContactobj.NameInfo.DisplayNamePrefix?.ToString();
                    cContactProperty.givenName = mapiContactobj.NameInfo.GivenName?.ToString();
                    cContactProperty.fileAs = mapiContactobj.NameInfo.FileUnder?.ToString();
                    cContactProperty.surname = mapiContactobj.NameInfo.Surname?.ToString();
                    cContactProperty.generation = mapiContactobj.NameInfo.Generation?.ToString();
                    cContactProperty.nickName = mapiContactobj.NameInfo.Nickname?.ToString();
                    cContactProperty.middleName = mapiContactobj.NameInfo.MiddleName?.ToString();
                }

            }
            catch (Exception ex)
            {
                // The catch neither logs nor reports, so a failure here silently drops the name
                // fields not yet assigned.
                var strErrorMessage = ex.Message;
            }
        }
        //Contact getting Phones
        private void setPhoneNumbers(MapiContact mapiContactobj, CContactProperty cContactProperty)
        {
            try
            {
                // Splits the telephone numbers three ways: home and business numbers go into their
                // lists, the mobile number into mobilePhone, and the remaining kinds, which have
                // no dedicated contact field, become single-value extended properties, each tagged
                // with its id string.
                if (mapiContactobj.Telephones != null)
                {
                    var SingleExtendedPropertylst = new List<SingleExtendedProperty>();
                    // Each number is added only when non-empty, so the local list holds between
                    // zero and eleven entries, in the order checked below.
                    if (!string.IsNullOrEmpty(mapiContactobj.Telephones.CallbackTelephoneNumber))
                    {
                        SingleExtendedProperty sep = new SingleExtendedProperty()
                        {
                            id = "string 0x3A02",
                            value = mapiContactobj.Telephones.CallbackTelephoneNumber
                        };
                        SingleExtendedPropertylst.Add(sep);
                    }
                    if (!string.IsNullOrEmpty(mapiContactobj.Telephones.PrimaryTelephoneNumber))
                    {
                        SingleExtendedProperty sep = new SingleExtendedProperty()
                        {
                            id = "string 0x3A1A",
                            value = mapiContactobj.Telephones.PrimaryTelephoneNumber
                        };
                        SingleExtendedPropertylst.Add(sep);
                    }
                    if (!string.IsNullOrEmpty(mapiContactobj.Telephones.OtherTelephoneNumber))
                    {
                        SingleExtendedProperty sep = new SingleExtendedProperty()
                        {
                            id = "string 0x3A1F",
                            value = mapiContactobj.Telephones.OtherTelephoneNumber
                        };
                        SingleExtendedPropertylst.Add(sep);
                    }
                    if (!string.IsNullOrEmpty(mapiContactobj.Telephones.TtyTddPhoneNumber))
                    {
                        SingleExtendedProperty sep = new SingleExtendedProperty()
                        {
                            id = "string 0x3A4B",
                            value = mapiContactobj.Telephones.TtyTddPhoneNumber
                        };
                        SingleExtendedPropertylst.Add(sep);
                    }
                    if (!string.IsNullOrEmpty(mapiContactobj.Telephones.RadioTelephoneNumber))
                    {
                        SingleExtendedProperty sep = new SingleExtendedProperty()
                        {
                            id = "string 0x3A1D",
                            value = mapiContactobj.Telephones.RadioTelephoneNumber
                        };
                        SingleExtendedPropertylst.Add(sep);
                    }
                    if (!string.IsNullOrEmpty(mapiContactobj.Telephones.CompanyMainTelephoneNumber))
                    {
                        SingleExtendedProperty sep = new SingleExtendedProperty()
                        {
                            id = "string 0x3A57",
                            value = mapiContactobj.Telephones.CompanyMainTelephoneNumber
                        };
                        SingleExtendedPropertylst.Add(sep);
                    }
                    if (!string.IsNullOrEmpty(mapiContactobj.Telephones.TelexNumber))
                    {
                        SingleExtendedProperty sep = new SingleExtendedProperty()
                        {
                            id = "string 0x3A2C",
                            value = mapiContactobj.Telephones.TelexNumber
                        };
                        SingleExtendedPropertylst.Add(sep);
                    }
                    if (!string.IsNullOrEmpty(mapiContactobj.Telephones.PagerTelephoneNumber))
                    {
                        SingleExtendedProperty sep = new SingleExtendedProperty()
                        {
                            id = "string 0x3A21",
                            value = mapiContactobj.Telephones.PagerTelephoneNumber
                        };
                        SingleExtendedPropertylst.Add(sep);
                    }
                    if (!string.IsNullOrEmpty(mapiContactobj.Telephones.IsdnNumber))
                    {
                        SingleExtendedProperty sep = new SingleExtendedProperty()
                        {
                            id = "string 0x3A2D",
                            value = mapiContactobj.Telephones.IsdnNumber
                        };
                        SingleExtendedPropertylst.Add(sep);
                    }
                    if (!string.IsNullOrEmpty(mapiContactobj.Telephones.CarTelephoneNumber))
                    {
                        SingleExtendedProperty sep = new SingleExtendedProperty()
                        {
                            id = "string 0x3A1E",
                            value = mapiContactobj.Telephones.CarTelephoneNumber
                        };
                        SingleExtendedPropertylst.Add(sep);
                    }
                    if (!string.IsNullOrEmpty(mapiContactobj.Telephones.AssistantTelephoneNumber))
                    {
                        SingleExtendedProperty sep = new SingleExtendedProperty()
                        {
                            id = "string 0x3A2E",
                            value = mapiContactobj.Telephones.AssistantTelephoneNumber
                        };
                        SingleExtendedPropertylst.Add(sep);
                    }
                    // homePhones is replaced by a new list that holds up to two numbers, Home
                    // before Home2. Business phones follow the same pattern below.
                    cContactProperty.homePhones = new List<string>();
                    if (!string.IsNullOrEmpty(mapiContactobj.Telephones.HomeTelephoneNumber))
                    {
                        cContactProperty.homePhones.Add(mapiContactobj.Telephones.HomeTelephoneNumber);
                    }
                    if (!string.IsNullOrEmpty(mapiContactobj.Telephones.Home2TelephoneNumber))
                    {
                        cContactProperty.homePhones.Add(mapiContactobj.Telephones.Home2TelephoneNumber);
                    }
                    cContactProperty.businessPhones = new List<string>();
                    if (!string.IsNullOrEmpty(mapiContactobj.Telephones.BusinessTelephoneNumber))
                    {
                        cContactProperty.businessPhones.Add(mapiContactobj.Telephones.BusinessTelephoneNumber);
                    }
                    if (!string.IsNullOrEmpty(mapiContactobj.Telephones.Business2TelephoneNumber))
                    {
                        cContactProperty.businessPhones.Add(mapiContactobj.Telephones.Business2TelephoneNumber);
                    }
                    // mobilePhone is set only when the number is present; otherwise it keeps any
                    // value it already had.
                    if (!string.IsNullOrEmpty(mapiContactobj.Telephones.MobileTelephoneNumber))
                    {
                        cContactProperty.mobilePhone = mapiContactobj.Telephones.MobileTelephoneNumber;
                    }
                    // Merges with any list already on the contact: entries are appended when one
                    // exists, and otherwise the local list itself becomes the contact's list. When
                    // no number was found nothing is assigned, leaving the property as it was.
                    if (SingleExtendedPropertylst.Count > 0)
                    {
                        if (cContactProperty.singleValueExtendedProperties != null)
                        {
                            foreach (var itemresult in SingleExtendedPropertylst)
                            {
                                cContactProperty.singleValueExtendedProperties.Add(itemresult);
                            }
                        }
                        else
                        {
                            cContactProperty.singleValueExtendedProperties = new List<SingleExtendedProperty>();
                            cContactProperty.singleValueExtendedProperties = SingleExtendedPropertylst;
                        }
                    }
                }


            }
            catch (Exception ex)
            {
                // Errors are swallowed without logging. Extended entries gathered before the
                // failure are discarded, since the merge step runs last.
                var strErrorMessage = ex.Message;
            }
        }
        //Contact Getting Single Extended Property
        private void GetSingleExtendedProperty(MapiContact mapiContactobj, CContactProperty cContactProperty)
        {
            // Builds the extended-property list from raw tags instead of the Telephones and fax
            // objects. It starts by replacing the contact's list with an empty one, discarding
            // anything added earlier. An entry is added whenever its tag exists, even when its
            // text is null or empty.
            try
            {
                var lstSingleExtendedProperty = new List<SingleExtendedProperty>();
                cContactProperty.singleValueExtendedProperties = new List<SingleExtendedProperty>();
                if (mapiContactobj.Properties != null)
                {
                    #region Callback
                    // The id strings here match those that setPhoneNumbers and setfaxNumbers use
                    // for the same kinds of number, so both routes produce entries of the same
                    // shape.
                    if (mapiContactobj.Properties.ContainsKey(973209631))
                    {
                        string strcallback = mapiContactobj.Properties[973209631]?.GetValue()?.ToString();
                        var pair = new SingleExtendedProperty();
                        pair.id = "string 0x3A02";
                        pair.value = strcallback;
                        lstSingleExtendedProperty.Add(pair);
                    }
                    #endregion
                    #region PrimaryFax
                    if (mapiContactobj.Properties.ContainsKey(975372319))
                    {
                        string stroru = mapiContactobj.Properties[975372319]?.GetValue()?.ToString();
                        var pair = new SingleExtendedProperty();
                        pair.id = "string 0x3A23";
                        pair.value = stroru;
                        lstSingleExtendedProperty.Add(pair);
                    }
                    #endregion
                    #region AssistantTelephoneNumber
                    if (mapiContactobj.Properties.ContainsKey(976093215))
                    {
                        string strassistantTelephoneNumber = mapiContactobj.Properties[976093215]?.GetValue()?.ToString();

                        var pair = new SingleExtendedProperty();
                        pair.id = "string 0x3A2E";
                        pair.value = strassistantTelephoneNumber;
                        lstSingleExtendedProperty.Add(pair);
                    }
                    #endregion
                    #region BusinessFax
                    if (mapiContactobj.Properties.ContainsKey(975437855))
                    {
                        string strbusinessfax = mapiContactobj.Properties[975437855]?.GetValue()?.ToString();
                        var pair = new SingleExtendedProperty();
                        pair.id = "string 0x3A24";
                        pair.value = strbusinessfax;
                        lstSingleExtendedProperty.Add(pair);
                    }
                    #endregion
                    #region CarPhone
                    if (mapiContactobj.Properties.ContainsKey(975044639))
                    {
                        string strcarphone = mapiContactobj.Properties[975044639]?.GetValue()?.ToString();

                        var pair = new SingleExtendedProperty();
                        pair.id = "string 0x3A1E";
                        pair.value = strcarphone;
                        lstSingleExtendedProperty.Add(pair);
                    }
                    #endregion
                    #region HomeFax
                    if (mapiContactobj.Properties.ContainsKey(975503391))
                    {
                        string strprimaryfax = mapiContactobj.Properties[975503391]?.GetValue()?.ToString();

                        var pair = new SingleExtendedProperty();
                        pair.id = "string 0x3A25";
                        pair.value = strprimaryfax;
                        lstSingleExtendedProperty.Add(pair);
                    }
                    #endregion
                    #region ISDN
                    if (mapiContactobj.Properties.ContainsKey(976027679))
                    {
                        string strisdn = mapiContactobj.Properties[976027679]?.GetValue()?.ToString();
                        var pair = new SingleExtendedProperty();
                        pair.id = "string 0x3A2D";
                        pair.value = strisdn;
                        lstSingleExtendedProperty.Add(pair);
                    }
                    #endregion
                    #region Pager
                    if (mapiContactobj.Properties.ContainsKey(975241247))
                    {
                        string strpager = mapiContactobj.Properties[975241247]?.GetValue()?.ToString();

                        var pair = new SingleExtendedProperty();
                        pair.id = "string 0x3A21";
                        pair.value = strpager;
                        lstSingleExtendedProperty.Add(pair);
                    }
                    #endregion
                    #region PrimaryPhone
                    if (mapiContactobj.Properties.ContainsKey(974782495))
                    {
                        string strprimaryPhone = mapiContactobj.Properties[974782495]?.GetValue()?.ToString();

                        var pair = new SingleExtendedProperty();
                        pair.id = "string 0x3A1A";
                        pair.value = strprimaryPhone;
                        lstSingleExtendedProperty.Add(pair);
                    }
                    #endregion
                    #region RadioPhone
                    if (mapiContactobj.Properties.ContainsKey(974979103))
                    {
                        string strradioPhone = mapiContactobj.Properties[974979103]?.GetValue()?.ToString();
                        var pair = new SingleExtendedProperty();
                        pair.id = "string 0x3A1D";
                        pair.value = strradioPhone;
                        lstSingleExtendedProperty.Add(pair);
                    }
                    #endregion
                    #region Telex
                    if (mapiContactobj.Properties.ContainsKey(975962143))
                    {
                        string strtelex = mapiContactobj.Properties[975962143]?.GetValue()?.ToString();
                        var pair = new SingleExtendedProperty();
                        pair.id = "string 0x3A2C";
                        pair.value = strtelex;
                        lstSingleExtendedProperty.Add(pair);
                    }
                    #endregion
                    #region TTYTDD
                    if (mapiContactobj.Properties.ContainsKey(977993759))
                    {
                        string ttytdd = mapiContactobj.Properties[977993759]?.GetValue()?.ToString();
                        var pair = new SingleExtendedProperty();
                        pair.id = "string 0x3A4B";
                        pair.value = ttytdd;
                        lstSingleExtendedProperty.Add(pair);
                    }
                    #endregion
                    #region OtherPhone
                    if (mapiContactobj.Properties.ContainsKey(975110175))
                    {
                        string strotherphone = mapiContactobj.Properties[975110175]?.GetValue()?.ToString();
                        var pair = new SingleExtendedProperty();
                        pair.id = "string 0x3A1F";
                        pair.value = strotherphone;
                        lstSingleExtendedProperty.Add(pair);
                    }
                    #endregion
                }
                // With no matching tags, the contact keeps the empty list assigned at the start
                // rather than null.
                if (lstSingleExtendedProperty.Count > 0)
                {
                    cContactProperty.singleValueExtendedProperties = lstSingleExtendedProperty;
                }
            }
            catch (Exception ex)
            {
                var strErrorMessage = ex.Message;
                CGraphLogger.GetInstance().WriteMigrationLog(string.Format("Error Occur While Getting Contact Single Extended Property {0}: {1}", strErrorMessage, DateTime.Now));
            }
        }
        //Contact Getting personal Info
        private void setPersonalInfo(MapiContact mapiContactobj, CContactProperty cContactProperty)
        {
            try
            {
                // personalNotes takes the contact body and is set even when PersonalInfo is
                // missing; the other fields below need PersonalInfo.
                cContactProperty.personalNotes = mapiContactobj.Body?.ToString();
                if (mapiContactobj.PersonalInfo != null)
                {
                    // Spouse name and business home page are assigned as given, nulls included.
                    cContactProperty.spouseName = mapiContactobj.PersonalInfo.SpouseName?.ToString();
                    cContactProperty.businessHomePage = mapiContactobj.PersonalInfo.BusinessHomePage?.ToString();
                    // imAddresses is replaced with a list holding at most the one
                    // instant-messaging address, and is left empty when that address is empty.
                    cContactProperty.imAddresses = new List<string>();
                    if (!string.IsNullOrEmpty(mapiContactobj.PersonalInfo.InstantMessagingAddress))
                    {
                        cContactProperty.imAddresses.Add(mapiContactobj.PersonalInfo.InstantMessagingAddress);
                    }
                }
            }
            catch (Exception ex)
            {
                var strErrorMessage = ex.Message;
            }
        }
        //Contact Getting professional Info
        private void setProfessionalInfo(MapiContact mapiContactobj, CContactProperty cContactProperty)
        {
            try
            {
                // All seven work fields are assigned when ProfessionalInfo exists, nulls included.
                // The assistant's name goes to assistantName and the work Title to jobTitle.
                if (mapiContactobj.ProfessionalInfo != null)
                {
                    cContactProperty.assistantName = mapiContactobj.ProfessionalInfo.Assistant?.ToString();
                    cContactProperty.companyName = mapiContactobj.ProfessionalInfo.CompanyName?.ToString();
                    cContactProperty.department = mapiContactobj.ProfessionalInfo.DepartmentName?.ToString();
                    cContactProperty.profession = mapiContactobj.ProfessionalInfo.Profession?.ToString();
                    cContactProperty.manager = mapiContactobj.ProfessionalInfo.ManagerName?.ToString();
                    cContactProperty.officeLocation = mapiContactobj.ProfessionalInfo.OfficeLocation?.ToString();
                    cContactProperty.jobTitle = mapiContactobj.ProfessionalInfo.Title?.ToString();
                }
            }
            catch (Exception ex)
            {
                var strErrorMessage = ex.Message;
            }
        }
        //Contact getting Events
        private void setEvents(MapiContact mapiContactobj, CContactProperty cContactProperty)
        {
            try
            {
                if (mapiContactobj.Events != null)
                {
                    string strbirthday = string.Empty;
                    // The birthday is read as a DateTime value, so an unset birthday arrives as
                    // the default date rather than null.
                    DateTime dtbirthday = mapiContactobj.Events.Birthday;
                    // A Local value is converted to UTC, and a Utc or Unspecified one is taken as
                    // UTC already. For example, 1990-05-12 00:00 UTC is written as
                    // "1990-05-12T00:00:00Z", with the Z coming literally from the pattern.
                    dtbirthday = dtbirthday.Kind == DateTimeKind.Local ? dtbirthday.ToUniversalTime() : dtbirthday;
                    strbirthday = dtbirthday.ToString("yyyy-MM-ddTHH:mm:ssZ");
                    // The default DateTime formats as this string when the conversion leaves it at
                    // midnight on 0001-01-01. Only a value that formats exactly so is treated as
                    // unset and omitted.
                    if (strbirthday != "0001-01-01T00:00:00Z")
                    {
                        cContactProperty.birthday = strbirthday;
                    }
                }

            }
            catch (Exception ex)
            {
                var strErrorMessage = ex.Message;
            }
        }
        //Contact Getting Fax Numbers
        private void setfaxNumbers(MapiContact mapiContactobj, CContactProperty cContactProperty)
        {
            try
            {
                // Collects home, business and primary fax numbers as extended properties. An entry
                // is added whenever its fax object exists, so its value can be null when the
                // number itself is missing.
                var SingleExtendedPropertylst = new List<SingleExtendedProperty>();
                if (mapiContactobj.ElectronicAddresses != null)
                {
                    if (mapiContactobj.ElectronicAddresses.HomeFax != null)
                    {
                        SingleExtendedProperty sep = new SingleExtendedProperty()
                        {
                            id = "string 0x3A25",
                            value = mapiContactobj.ElectronicAddresses.HomeFax.FaxNumber?.ToString()
                        };
                        SingleExtendedPropertylst.Add(sep);
                    }
                    if (mapiContactobj.ElectronicAddresses.BusinessFax != null)
                    {
                        SingleExtendedProperty sep = new SingleExtendedProperty()
                        {
                            id = "string 0x3A24",
                            value = mapiContactobj.ElectronicAddresses.BusinessFax.FaxNumber?.ToString()
                        };
                        SingleExtendedPropertylst.Add(sep);
                    }
                    if (mapiContactobj.ElectronicAddresses.PrimaryFax != null)
                    {
                        SingleExtendedProperty sep = new SingleExtendedProperty()
                        {
                            id = "string 0x3A23",
                            value = mapiContactobj.ElectronicAddresses.PrimaryFax.FaxNumber?.ToString()
                        };
                        SingleExtendedPropertylst.Add(sep);
                    }
                }
                // Same merge as in setPhoneNumbers. Because this step runs after that one, fax
                // entries follow the phone entries in the shared list.
                if (SingleExtendedPropertylst.Count > 0)
                {
                    if (cContactProperty.singleValueExtendedProperties != null)
                    {
                        foreach (var itemresult in SingleExtendedPropertylst)
                        {
                            cContactProperty.singleValueExtendedProperties.Add(itemresult);
                        }
                    }
                    else
                    {
                        cContactProperty.singleValueExtendedProperties = new List<SingleExtendedProperty>();
                        cContactProperty.singleValueExtendedProperties = SingleExtendedPropertylst;
                    }
                }
            }
            catch (Exception ex)
            {
                var strErrorMessage = ex.Message;
            }
        }
        //Contact getting remaining property
        private void setRemainingProperty(MapiContact mapiContactobj, CContactProperty cContactProperty)
        {
            try
            {
                if (mapiContactobj.Properties != null)
                {
                    // Creation time uses the same tag and pattern as the Created_At region in
                    // GetProperty. The cast throws if the value is absent or not a date, and that
                    // skips the yomi fields below.
                    if (mapiContactobj.Properties.ContainsKey(805765184))
                    {
                        DateTime dtSentOn = (DateTime)mapiContactobj.Properties[805765184]?.GetValue();
                        var formatstring = dtSentOn.ToString("yyyy-MM-ddTHH:mm:ssZ");
                        cContactProperty.createdDateTime = formatstring;
                        //"createdDateTime": "2016-03-02T15:52:44Z",
                    }
                    #region yomiGivenName
                    if (mapiContactobj.Properties.ContainsKey(2148401183))
                    {
                        string stryomigivename = mapiContactobj.Properties[2148401183]?.GetValue()?.ToString();
                        if (!string.IsNullOrEmpty(stryomigivename))
                        {
                            cContactProperty.yomiGivenName = stryomigivename;
                        }
                    }
                    #endregion
                    #region Yomi Surname
                    if (mapiContactobj.Properties.ContainsKey(2148335647))
                    {
                        string strsurname = mapiContactobj.Properties[2148335647]?.GetValue()?.ToString();
                        if (!string.IsNullOrEmpty(strsurname))
                        {
                            cContactProperty.yomiSurname = strsurname;
                        }
                    }
                    #endregion
                    #region Yomi CompanyName
                    // Unlike the two yomi names above, the company reading is assigned even when
                    // it is null or empty.
                    if (mapiContactobj.Properties.ContainsKey(2148270111))
                    {
                        var stryomicompanyname = mapiContactobj.Properties[2148270111]?.GetValue()?.ToString();
                        cContactProperty.yomiCompanyName = stryomicompanyname;
                    }
                    #endregion
                }
            }
            catch (Exception ex)
            {
                var strErrorMessage = ex.Message;
            }
        }
        //taken in contact class but not use
        public void setFreeBusyLocation(MapiContact mapiContactobj, CContactProperty cContactProperty)
        {
            try
            {
                var SingleExtendedPropertylst = new List<SingleExtendedProperty>();
                // If PersonalInfo is null this line throws, the catch swallows it, and the contact
                // is left unchanged.
                if (!string.IsNullOrEmpty(mapiContactobj.PersonalInfo.FreeBusyLocation))
                {
                    // This entry is identified by a property-set GUID and a name instead of a
                    // numeric tag. It merges into the contact's list the same way as the phone and
                    // fax entries do.
                    SingleExtendedProperty sep = new SingleExtendedProperty()
                    {
                        id = "String {00020329-0000-0000-c000-000000000046} Name FreeBusyLocation",
                        value = mapiContactobj.PersonalInfo.FreeBusyLocation
                    };
                    SingleExtendedPropertylst.Add(sep);
                }

                if (SingleExtendedPropertylst.Count > 0)
                {
                    if (cContactProperty.singleValueExtendedProperties != null)
                    {
                        foreach (var itemresult in SingleExtendedPropertylst)
                        {
                            cContactProperty.singleValueExtendedProperties.Add(itemresult);
                        }
                    }
                    else
                    {
                        cContactProperty.singleValueExtendedProperties = new List<SingleExtendedProperty>();
                        cContactProperty.singleValueExtendedProperties = SingleExtendedPropertylst;
                    }
                }
            }
            catch (Exception ex)
            {
                var strErrorMessage = ex.Message;
            }
        }
    }
}
