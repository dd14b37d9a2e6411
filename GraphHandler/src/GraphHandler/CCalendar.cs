/*
 * Copies calendar items read through Aspose.Email's MapiCalendar into a mailbox over the Microsoft
 * Graph REST API, using RestSharp for HTTP and Json.NET for JSON. GetCalenderFolderId joins a list
 * of folder names into one calendar name. It looks that name up among the user's calendars with
 * GetCalendar and creates the calendar with CreateCalendar when it is absent. CreateAppointment
 * asks GetRequestBody for a JSON event body and a list of file attachments; GetRequestBody runs a
 * chain of private Get* helpers that each fill part of one shared CEventProperty.
 * CreateAppointment then posts the event and hands the new event id to AttachFiles. Every method
 * catches its own exceptions, so failures show up as ref error strings, entries in the
 * CGraphLogger singleton's migration log, or empty results.
 */
using Aspose.Email.Mapi;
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
    /// Holds no fields. Every request gets a new RestClient and RestRequest built from the method's
    /// arguments, so nothing carries over between calls except what the caller passes in and the
    /// shared logger instance.
    /// </summary>
    public class CCalendar
    {
        /// <summary>
        /// Returns the id of the calendar named after folderNameList, finding it or creating it.
        /// Returns an empty string when listing fails, creation fails or an exception is caught.
        /// strDestinationFolderName is written only when an id is obtained. strErrorMessage is
        /// written from GetCalendar or CreateCalendar, never by this method's own catch.
        /// </summary>
        public string GetCalenderFolderId(List<string> folderNameList, string AcessToken, string UserEmail, ref string strDestinationFolderName, ref string strErrorMessage)
        {
            string CalenderId = string.Empty;
            try
            {
                string FolderName = string.Empty;

                // The first entry is the base name and each later entry is appended in
                // parentheses. For example, ["Calendar", "Work", "Team"] becomes "Calendar (Work)
                // (Team)". An empty list leaves FolderName as an empty string, which is then
                // matched or created as is.
                for (int i = 0; i < folderNameList.Count; i++)
                {
                    if (i == 0)
                    {
                        FolderName = folderNameList[i];
                    }
                    else
                    {
                        FolderName = FolderName + " (" + folderNameList[i] + ")";
                    }

                }

                bool bCreated = false;
                string strListError = string.Empty;
                // Any listing error returns at once with an empty id, and the partial list is
                // dropped. Without this early return, a failed listing would look like an empty
                // mailbox, and CreateCalendar would be called for a calendar that may already
                // exist.
                List<CCalendarProperty> calendarList = GetCalendar(UserEmail, AcessToken, ref strListError);
                if (!string.IsNullOrEmpty(strListError))
                {
                    strErrorMessage = strListError;
                    return CalenderId;
                }
                // Both sides are lower-cased and trimmed, so " Work (A) " matches "work (a)". When
                // several calendars share a name, the first one in Graph's returned order wins.
                CCalendarProperty objCalendarProperty = calendarList.Where(x => x.name.ToLower().Trim() == FolderName.ToLower().Trim()).FirstOrDefault();
                if (objCalendarProperty != null)
                {
                    CalenderId = objCalendarProperty.id;
                }
                else
                {
                    // "User" selects the /calendars endpoint. On failure, CalenderId stays empty
                    // and strErrorMessage holds the text that CreateCalendar formatted.
                    CreateCalendar(UserEmail, AcessToken, FolderName, ref bCreated, ref CalenderId, "User", ref strErrorMessage);
                }

                // The destination name is reported only on success, so on failure the caller's
                // value of strDestinationFolderName is left as it was.
                if (!string.IsNullOrEmpty(CalenderId))
                {
                    strDestinationFolderName = FolderName;
                }
            }
            catch (Exception ex)
            {
                // The exception is only logged. strErrorMessage is not set here, so the caller
                // sees an empty id with whatever error text was already there.
                string Error = ex.Message;
                CGraphLogger.GetInstance().WriteMigrationLog(string.Format("Error Occur While Getting Calendar Id:  {0} {1}  {2}", Error, ex.StackTrace, DateTime.Now));
            }

            return CalenderId;
        }
        public List<CCalendarProperty> GetCalendar(string UserId, string AcessToken, ref string strErrorMessage)
        {
            List<CCalendarProperty> Calendarlist = new List<CCalendarProperty>();
            try
            {
                String cEventURL = "";
                // $top=999 asks Graph for up to 999 calendars per page. UserId is placed into the
                // path without escaping.
                cEventURL = "https://graph.microsoft.com/v1.0/users/" + UserId + "/calendars?$top=999";

                string nextlink = string.Empty;

                // A do-while is used so that the first page is always requested. Later pages are
                // fetched only while nextlink is non-empty.
                do
                {
                    // A new client is built for each page because each next link is a complete
                    // absolute URL and replaces cEventURL.
                    var client = new RestClient(cEventURL);
                    var request = new RestRequest();
                    request.Method = RestSharp.Method.GET;
                    request.AddHeader("Authorization", "Bearer " + AcessToken);
                    IRestResponse response = client.Execute(request);

                    if (response.IsSuccessful == true)
                    {
                        var commentsObject = JObject.Parse(response.Content);
                        JEnumerable<JToken> Jsondata = commentsObject["value"].Children();
                        // Each element of "value" is projected into a CCalendarProperty. The bool
                        // casts and the owner lookups need those fields to be present. If one is
                        // missing, the cast throws into the catch, which reports the message and
                        // returns the pages gathered so far. allowedOnlineMeetingProviders is read
                        // as a JSON array and converted to a list of strings.
                        Jsondata.Select(userDetail =>
                        new CCalendarProperty
                        {
                            id = (string)userDetail["id"],
                            name = (string)userDetail["name"],
                            color = (string)userDetail["color"],
                            hexColor = (string)userDetail["hexColor"],
                            isDefaultCalendar = (bool)userDetail["isDefaultCalendar"],
                            changeKey = (string)userDetail["changeKey"],
                            canShare = (bool)userDetail["canShare"],
                            canViewPrivateItems = (bool)userDetail["canViewPrivateItems"],
                            canEdit = (bool)userDetail["canEdit"],
                            isTallyingResponses = (bool)userDetail["isTallyingResponses"],
                            isRemovable = (bool)userDetail["isRemovable"],
                            defaultOnlineMeetingProvider = (string)userDetail["defaultOnlineMeetingProvider"],
                            owner = new OwnerProperty { name = (string)userDetail["owner"]["name"], address = (string)userDetail["owner"]["address"] },
                            allowedOnlineMeetingProviders = JArray.Parse(userDetail["allowedOnlineMeetingProviders"].Value<JArray>().ToString()).ToObject<List<string>>()
                        }).ToList().ForEach(CalDetail =>
                        {
                            Calendarlist.Add(CalDetail);
                        });


                        // The next link already carries Graph's paging token, so it is used
                        // unchanged as the next request URL. Its absence ends the loop.
                        if (commentsObject.ContainsKey("@odata.nextLink"))
                        {
                            nextlink = (commentsObject["@odata.nextLink"]).ToString();
                            cEventURL = nextlink;
                        }
                        else
                        {
                            nextlink = string.Empty;
                            cEventURL = "";
                        }
                    }
                    else
                    {
                        // The error text is the response body when there is one, otherwise the
                        // status code name, such as "Unauthorized". Clearing nextlink stops paging
                        // after the first failed page.
                        strErrorMessage = !string.IsNullOrEmpty(response.Content) ? response.Content : response.StatusCode.ToString();
                        nextlink = string.Empty;
                        cEventURL = "";
                    }
                }
                while (!string.IsNullOrEmpty(nextlink));


            }
            catch (Exception ex)
            {
                string Error = ex.Message;
                // Parse errors, missing fields and transport exceptions all report ex.Message to
                // the caller, in addition to the log entry.
                strErrorMessage = Error;
                CGraphLogger.GetInstance().WriteMigrationLog(string.Format("Error Occur While Getting Calendars List:  {0} {1}  {2}", Error, ex.StackTrace, DateTime.Now));
            }

            return Calendarlist;

        }
        /// <summary>
        /// Pages through the user's calendar groups in the same way as GetCalendar, but keeps only
        /// id, name and changeKey for each group. It has no error parameter and its catch neither
        /// logs nor reports, so an empty list can mean either no groups or a failure.
        /// </summary>
        public List<CCalendarProperty> GetGroupCalendar(string UserId, string AcessToken)
        {
            List<CCalendarProperty> Calendarlist = new List<CCalendarProperty>();
            try
            {
                String cEventURL = "";
                cEventURL = "https://graph.microsoft.com/v1.0/users/" + UserId + "/calendarGroups?$top=999";

                string nextlink = string.Empty;

                do
                {
                    var client = new RestClient(cEventURL);
                    var request = new RestRequest();
                    request.Method = RestSharp.Method.GET;
                    request.AddHeader("Authorization", "Bearer " + AcessToken);
                    IRestResponse response = client.Execute(request);

                    // A failed response clears nextlink, which ends the loop.
                    if (response.IsSuccessful == true)
                    {
                        // A non-JSON body or a missing "value" array throws, which ends paging
                        // through the catch.
                        var commentsObject = JObject.Parse(response.Content);
                        JEnumerable<JToken> Jsondata = commentsObject["value"].Children();
                        Jsondata.Select(userDetail =>
                        new CCalendarProperty
                        {
                            id = (string)userDetail["id"],
                            name = (string)userDetail["name"],
                            changeKey = (string)userDetail["changeKey"],
                        }).ToList().ForEach(CalDetail =>
                        {
                            Calendarlist.Add(CalDetail);
                        });


                        // Follows Graph's paging link in the same way as GetCalendar. A missing
                        // link ends the loop.
                        if (commentsObject.ContainsKey("@odata.nextLink"))
                        {
                            nextlink = (commentsObject["@odata.nextLink"]).ToString();
                            cEventURL = nextlink;
                        }
                        else
                        {
                            nextlink = string.Empty;
                            cEventURL = "";
                        }
                    }
                    else
                    {
                        nextlink = string.Empty;
                        cEventURL = "";
                    }
                }
                while (!string.IsNullOrEmpty(nextlink));


            }
            catch (Exception ex)
            {

                // The exception is dropped. Groups collected from earlier pages are still
                // returned.
                string Error = ex.Message;
            }

            return Calendarlist;

        }
        /// <summary>
        /// Posts a body of {"name": CalendarName}. A Type of "User" targets /calendars and any
        /// other value targets /calendarGroups. On success, CalendarId receives the new id and
        /// bCreated becomes true. Neither ref value is reset at the start, so on failure both keep
        /// whatever the caller passed in.
        /// </summary>
        public void CreateCalendar(string userEmail, string AccessToken, string CalendarName, ref bool bCreated, ref string CalendarId, string Type, ref string strErrorMessage)
        {
            CGraphLogger CGraphLogger = CGraphLogger.GetInstance();
            try
            {
                string url = "";
                if (Type == "User")
                {
                    url = "https://graph.microsoft.com/v1.0/Users/" + userEmail + "/calendars";
                }
                else
                {
                    url = "https://graph.microsoft.com/v1.0/Users/" + userEmail + "/calendarGroups";
                }

                // Json.NET produces, for example, {"name":"Calendar (Work)"} and escapes quotes or
                // control characters inside the name.
                string requestBody = JsonConvert.SerializeObject(new { name = CalendarName });
                var client = new RestClient(url);
                var request = new RestRequest(Method.POST);
                request.AddHeader("Authorization", "Bearer " + AccessToken);
                request.AddParameter("Content-Type", "application/json");
                // For a RequestBody parameter, RestSharp uses the parameter name as the body's
                // content type, so the JSON is sent as application/json.
                request.AddParameter("application/json", requestBody, ParameterType.RequestBody);
                IRestResponse response = client.Execute(request);

                if (response.IsSuccessful == true)
                {
                    var commentsObject = JObject.Parse(response.Content);
                    // The id of the created resource comes back in the response body and is
                    // returned through the ref argument.
                    CalendarId = (commentsObject["id"]).ToString();
                    bCreated = true;
                }
                else
                {
                    // A failed call is expected to return Graph's error object with error.code and
                    // error.message. If the body is empty or has another shape, parsing or
                    // indexing throws. The catch then only logs, and strErrorMessage stays
                    // unchanged.
                    var commentsObject = JObject.Parse(response.Content);
                    string statusCode = response.StatusCode.ToString();
                    string statusDescription = response.StatusDescription.ToString();
                    string ErrorCode = (commentsObject["error"]["code"]).ToString();
                    string ErrorMessage = (commentsObject["error"]["message"]).ToString();
                    // Produces four CRLF-separated lines, for example "ErrorCode: X",
                    // "ErrorMessage: Y", "StatusCode: Conflict", "StatusDescription: Conflict".
                    strErrorMessage = "ErrorCode: " + ErrorCode + "\r\nErrorMessage: " + ErrorMessage + "\r\nStatusCode: " + statusCode + "\r\nStatusDescription: " + statusDescription;
                    CGraphLogger.WriteMigrationLog(string.Format("Error Occur While Creating Calendar:  {0} {1}", strErrorMessage, DateTime.Now));
                }

            }
            catch (Exception ex)
            {
                string Error = ex.Message;
                CGraphLogger.WriteMigrationLog(string.Format("Error Occur While Creating Calendar:  {0} {1}  {2}", Error, ex.StackTrace, DateTime.Now));
            }
        }
        /// <summary>
        /// Returns true once the event itself is created. Attachment failures do not change the
        /// result but are appended to Error. Returns false when no body could be built, when every
        /// attempt fails, or when an exception is caught before success.
        /// </summary>
        public bool CreateAppointment(string userEmail, string accessToken, string calendarfolderId, MapiCalendar calendarMessage, int UploadingTime, ref string Error)
        {
            bool bIsImported = false;
            CGraphLogger CGraphLogger = CGraphLogger.GetInstance();

            try
            {

                string RequestBody = string.Empty;

                List<Attachments> Attachments = new List<Attachments>();
                // Attachments is filled in place. RequestBody stays empty only when
                // GetRequestBody's own catch fires before the body is serialized.
                GetRequestBody(calendarMessage, ref RequestBody, Attachments, ref Error);
                int count = 0;
                // This flag controls the retry loop and is not tied to attachments. Success clears
                // it, and so does a failure once count has reached 5.
                bool sendAttachment = true;


                if (RequestBody != string.Empty)
                {
                    do
                    {
                        // The event goes into the calendar named by calendarfolderId, not into the
                        // mailbox's default calendar.
                        var client = new RestClient("https://graph.microsoft.com/v1.0/Users/" + userEmail + "/calendars/" + calendarfolderId + "/events");
                        var request = new RestRequest(Method.POST);
                        request.AddHeader("Authorization", "Bearer " + accessToken);
                        request.AddParameter("Content-Type", "application/json");
                        request.AddParameter("application/json", RequestBody, ParameterType.RequestBody);
                        IRestResponse response = client.Execute(request);

                        if (response.IsSuccessful == true)
                        {
                            bIsImported = true;
                            sendAttachment = false;
                            // Clearing Error drops the text left by earlier failed attempts. After
                            // success, Error therefore holds only what AttachFiles appends.
                            Error = string.Empty;

                            if (Attachments.Count > 0)
                            {
                                // Attachments can only be posted against an existing event, so the
                                // new event's id is read from the response. This happens only when
                                // there is something to attach.
                                var commentsObject = JObject.Parse(response.Content);
                                string appointmentId = (commentsObject["id"]).ToString();

                                AttachFiles(userEmail, accessToken, calendarfolderId, appointmentId, Attachments, UploadingTime, ref Error);
                            }
                        }
                        else
                        {
                            bIsImported = false;
                            // If a failure body is not Graph's JSON error object, this parse
                            // throws. That leaves the loop through the catch with no further
                            // retries, and false is returned.
                            var commentsObject = JObject.Parse(response.Content);
                            string statusCode = response.StatusCode.ToString();
                            string statusDescription = response.StatusDescription.ToString();
                            string ErrorCode = (commentsObject["error"]["code"]).ToString();
                            string ErrorMessage = (commentsObject["error"]["message"]).ToString();
                            Error = "ErrorCode: " + ErrorCode + "\r\nErrorMessage: " + ErrorMessage + "\r\nStatusCode: " + statusCode + "\r\nStatusDescription: " + statusDescription;
                            CGraphLogger.WriteMigrationLog(string.Format("Error Occur While Creating Calendar Appointment:  {0}   {1}", Error, DateTime.Now));
                            // count is checked before it is incremented. Failures at count 0
                            // through 4 retry, and the failure at count 5 stops the loop, so there
                            // are at most six POST attempts.
                            if (count >= 5)
                            {
                                sendAttachment = false;
                            }
                            // Blocks the calling thread for 10 seconds after every failed attempt,
                            // including the last one. Six failures therefore take at least 60
                            // seconds of waiting.
                            Thread.Sleep(10000);
                            CGraphLogger.WriteMigrationLog(string.Format("Error Occur While Creating Contact Retrying {0}: {1}", count.ToString(), DateTime.Now));
                            count++;
                        }


                    } while (sendAttachment);
                }
                else
                {
                    return false;
                }

            }
            catch (Exception ex)
            {
                // Logged only. If the exception comes after a successful POST, for example while
                // reading the event id, bIsImported is already true and true is returned even
                // though no attachments were sent.
                string errorMessage = ex.Message;
                CGraphLogger.WriteMigrationLog(string.Format("Error Occur While Creating Calendar Appointment:  {0} {1}  {2}", errorMessage, ex.StackTrace, DateTime.Now));
            }
            return bIsImported;
        }

        /// <summary>
        /// Posts each attachment one at a time to the event's attachments collection, with no
        /// retry. HTTP failures are appended to Error. An exception on one attachment is logged and
        /// the loop moves on to the next. The accumulated Error is logged once at the end.
        /// </summary>
        private void AttachFiles(string userEmail, string accessToken, string calendarfolderId, string appointmentId, List<Attachments> attachmentsList, int uploadingTime, ref string Error)
        {
            CGraphLogger CGraphLogger = CGraphLogger.GetInstance();

            try
            {
                foreach (Attachments attachment in attachmentsList)
                {
                    try
                    {
                        
                        string statusDescription;
                        // The whole Attachments object is serialized as the JSON body of the
                        // request, so its property names become the JSON field names.
                        var attachmentJson = JsonConvert.SerializeObject(attachment);
                        var client = new RestClient("https://graph.microsoft.com/v1.0/Users/" + userEmail + "/calendars/" + calendarfolderId + "/events/" + appointmentId + "/attachments");
                        var request = new RestRequest(Method.POST);
                        request.AddHeader("Authorization", "Bearer " + accessToken);
                        request.AddParameter("Content-Type", "application/json");
                        // uploadingTime is in minutes and RestSharp's Timeout is in milliseconds.
                        // For example, 5 becomes 5 × 60 × 1000 = 300000 ms. Large uploads can take
                        // longer than the default timeout.
                        request.Timeout = uploadingTime * 60 * 1000;
                        request.AddParameter("application/json", attachmentJson, ParameterType.RequestBody);
                        IRestResponse response = client.Execute(request);
                        if (!response.IsSuccessful)
                        {
                            // A failure with an empty body has no Graph error object to parse, so
                            // a fixed message is appended instead.
                            if (!String.IsNullOrEmpty(response.Content))
                            {
                                var commentsObject = JObject.Parse(response.Content);
                                string ErrorCode = (commentsObject["error"]["code"]).ToString();
                                string ErrorMessage = (commentsObject["error"]["message"]).ToString();
                                statusDescription = "ErrorCode: " + ErrorCode + "\r\nErrorMessage: " + ErrorMessage;
                                // Every failure adds a leading CRLF. Two failures give
                                // "\r\nErrorCode: A\r\nErrorMessage: …\r\nErrorCode:
                                // B\r\nErrorMessage: …".
                                Error = Error + "\r\n" + statusDescription;
                            }
                            else
                            {
                                Error = Error + "\r\n Unknown Error Occured While Attaching file with Appintmnets.";
                            }

                        }
                    }
                    catch (Exception ex)
                    {
                        string Err = ex.Message;
                        CGraphLogger.WriteMigrationLog(string.Format("Error Occur While Attaching file with  Appointment:  {0} {1}  {2}", Err, ex.StackTrace, DateTime.Now));

                    }

                }

                // One summary log entry per event rather than one per attachment. It also covers
                // text already present in Error when the method was called.
                if (!string.IsNullOrEmpty(Error))
                {
                    CGraphLogger.WriteMigrationLog(string.Format("Error Occur While Attaching file with Appointment: {0} {1}", Error, DateTime.Now));
                }
            }
            catch (Exception ex)
            {
                string err = ex.Message;
                CGraphLogger.WriteMigrationLog(string.Format("Error Occur While Attaching file with Appointment:  {0} {1}  {2}", err, ex.StackTrace, DateTime.Now));
            }
        }
        /// <summary>
        /// Builds the Graph event JSON from the MAPI item and fills attachmentsList separately.
        /// Each helper catches its own exceptions, so a failure leaves only that helper's fields at
        /// their defaults and the chain continues. requestBody keeps its incoming value only if
        /// this method's catch fires before serialization.
        /// </summary>
        private void GetRequestBody(MapiCalendar mapiCalendarobjtobj, ref string requestBody, List<Attachments> attachmentsList, ref string strerrorMessage)
        {
            CGraphLogger CGraphLogger = CGraphLogger.GetInstance();
            try
            {
                CEventProperty eventPropertyobj = new CEventProperty();
                // Every event built here is marked as a draft.
                eventPropertyobj.isDraft = true;
                eventPropertyobj.subject = mapiCalendarobjtobj.Subject;
                eventPropertyobj.isReminderOn = mapiCalendarobjtobj.ReminderSet;
                eventPropertyobj.allowNewTimeProposals = mapiCalendarobjtobj.AppointmentCounterProposal;
                GetAllTime(mapiCalendarobjtobj, eventPropertyobj);
                GetProperty(mapiCalendarobjtobj, eventPropertyobj);
                GetOrganizar(mapiCalendarobjtobj, eventPropertyobj);
                GetAttendees(mapiCalendarobjtobj, eventPropertyobj);
                GetLocations(mapiCalendarobjtobj, eventPropertyobj);
                GetShowStatus(mapiCalendarobjtobj, eventPropertyobj);
                GetImportance(mapiCalendarobjtobj, eventPropertyobj);
                GetRecurrence(mapiCalendarobjtobj, eventPropertyobj);
                GetCalendarBody(mapiCalendarobjtobj, eventPropertyobj);
                GetResposneStatus(mapiCalendarobjtobj, eventPropertyobj);
                GetSingleExtendedProperty(mapiCalendarobjtobj, eventPropertyobj);
                // Attachments are collected into their own list rather than the event body,
                // because they are posted only after the event exists and has an id.
                GetAttachments(attachmentsList, mapiCalendarobjtobj);

                GetCategories(mapiCalendarobjtobj, eventPropertyobj);
                requestBody = JsonConvert.SerializeObject(eventPropertyobj);
                // Reparsing into a JObject makes it possible to delete properties that would
                // otherwise be serialized with empty or null values.
                JObject jsonBody = JObject.Parse(requestBody);
                // Both timestamps are removed when either one is missing, so they are sent
                // together or not at all.
                if(eventPropertyobj.lastModifiedDateTime == null || eventPropertyobj.createdDateTime == null)
                    {
                    jsonBody.Remove("lastModifiedDateTime");
                    jsonBody.Remove("createdDateTime");
                    requestBody = JsonConvert.SerializeObject(jsonBody);
                }
                // This removal works on the same jsonBody, so the re-serialized text also keeps
                // the earlier timestamp removals. If singleValueExtendedProperties is null, Count
                // throws into the catch, and requestBody keeps the last text assigned to it.
                if(eventPropertyobj.singleValueExtendedProperties.Count<=0)
                {
                    jsonBody.Remove("singleValueExtendedProperties");
                    requestBody = JsonConvert.SerializeObject(jsonBody);
                }
                
               
            }
            catch (Exception ex)
            {
                string Error = ex.Message;
                CGraphLogger.WriteMigrationLog(string.Format("Error Occur While Creating Appointment RequestBody:  {0} {1}  {2}", Error, ex.StackTrace, DateTime.Now));
            }
        }

        /// <summary>
        /// A null category array becomes an empty array, so the JSON carries [] instead of null.
        /// Otherwise the event gets the array that Categories returns.
        /// </summary>
        private void GetCategories(MapiCalendar mapiCalendarobjtobj, CEventProperty eventPropertyobj)
        {
            try
            {
                if (mapiCalendarobjtobj.Categories != null)
                {
                    eventPropertyobj.categories = new string[mapiCalendarobjtobj.Categories.Length];
                    eventPropertyobj.categories = mapiCalendarobjtobj.Categories;
                }
                else
                {
                    eventPropertyobj.categories = new string[] { };
                }
            }
            catch (Exception ex)
            {
                string Error = ex.Message;
                CGraphLogger.GetInstance().WriteMigrationLog(string.Format("Error Occur While Getting Appointment Categories:  {0} {1}  {2}", Error, ex.StackTrace, DateTime.Now));

            }
        }
        /// <summary>
        /// Fills the created and modified timestamps, the original time zone names, and the start
        /// and end times. Timed items are sent in UTC, and all-day items are sent as dates at
        /// midnight with isAllDay set.
        /// </summary>
        private void GetAllTime(MapiCalendar mapiCalendarobjtobj, CEventProperty eventPropertyobj)
        {
            try
            {

                // The value under this tag is written to lastModifiedDateTime, and the value under
                // 0x30070040 is written to createdDateTime. When a tag is absent, the field stays
                // null and GetRequestBody later strips both timestamps.
                if (mapiCalendarobjtobj.Properties.ContainsKey(0x30080040))
                {
                    DateTime localTime = (DateTime)mapiCalendarobjtobj.Properties[0x30080040].GetValue();
                    // In a .NET custom format, 'Z' is copied literally. The clock values are used
                    // without conversion, so 14:30:05 gives a string ending in "T14:30:05Z"
                    // whatever the value's Kind.
                    string globalTime = localTime.ToString("yyyy-MM-ddTHH:mm:ssZ");
                    eventPropertyobj.lastModifiedDateTime = globalTime;

                }
                if (mapiCalendarobjtobj.Properties.ContainsKey(0x30070040))
                {
                    DateTime localTime = (DateTime)mapiCalendarobjtobj.Properties[0x30070040].GetValue();
                    string globalTime = localTime.ToString("yyyy-MM-ddTHH:mm:ssZ");
                    eventPropertyobj.createdDateTime = globalTime;
                }
                // start first holds the start date and is later reused for the end date in both
                // branches.
                DateTime start = mapiCalendarobjtobj.StartDate;
                // The time zone key names are recorded as originalStartTimeZone and
                // originalEndTimeZone only when a zone and its key name are both present.
                if (mapiCalendarobjtobj.StartDateTimeZone != null && mapiCalendarobjtobj.StartDateTimeZone.KeyName != null)
                {
                    string time = "";
                    time = mapiCalendarobjtobj.StartDateTimeZone.KeyName;
                    eventPropertyobj.originalStartTimeZone = time;
                }
                if (mapiCalendarobjtobj.EndDateTimeZone != null && mapiCalendarobjtobj.EndDateTimeZone.KeyName != null)
                {
                    string time = "";
                    time = mapiCalendarobjtobj.EndDateTimeZone.KeyName;
                    eventPropertyobj.originalEndTimeZone = time;
                }
                if (!mapiCalendarobjtobj.IsAllDay)
                {
                    DTime ResultStartTimeProperty = new DTime();
                    DTime ResultEndTimeProperty = new DTime();
                    // Times are sent in UTC. A value of unspecified kind is taken as UTC already.
                    ResultStartTimeProperty.dateTime = ToUtc(mapiCalendarobjtobj.StartDate);
                    ResultStartTimeProperty.timeZone = "UTC";
                    start = mapiCalendarobjtobj.EndDate;
                    // Example: a Local end time of 10:00 on a machine at UTC+2 becomes 08:00 UTC,
                    // while a Utc value is passed through unchanged.
                    ResultEndTimeProperty.dateTime = ToUtc(start);
                    ResultEndTimeProperty.timeZone = "UTC";
                    eventPropertyobj.start = ResultStartTimeProperty;
                    eventPropertyobj.end = ResultEndTimeProperty;
                }
                else
                {
                    DTime ResultStartTimeProperty = new DTime();
                    DTime ResultEndTimeProperty = new DTime();
                    // ToLocalTime leaves a Local value unchanged and treats Utc or Unspecified
                    // values as UTC. At UTC+2, a Utc start of 23:00 becomes 01:00 on the next
                    // local day, so the date sent at midnight moves forward by one day.
                    ResultStartTimeProperty.dateTime = start.ToLocalTime().ToString("yyyy-MM-ddT00:00:00");
                    ResultStartTimeProperty.timeZone = "UTC";
                    start = mapiCalendarobjtobj.EndDate;
                    ResultEndTimeProperty.dateTime = start.ToLocalTime().ToString("yyyy-MM-ddT00:00:00");
                    ResultEndTimeProperty.timeZone = "UTC";
                    eventPropertyobj.start = ResultStartTimeProperty;
                    eventPropertyobj.end = ResultEndTimeProperty;
                    // isAllDay is set only in this branch, so timed events leave it at the
                    // CEventProperty default.
                    eventPropertyobj.isAllDay = true;
                }
            }
            catch (Exception ex)
            {
                string Error = ex.Message;
                CGraphLogger.GetInstance().WriteMigrationLog(string.Format("Error Occur While Getting Appointment Times:  {0} {1}  {2}", Error, ex.StackTrace, DateTime.Now));
            }
        }

        /// <summary>
        /// A Local value is converted to UTC. A Utc value, or an Unspecified one, is only relabeled
        /// as Utc with its clock time unchanged. For example, Unspecified 09:00 stays 09:00 with
        /// Kind Utc.
        /// </summary>
        private DateTime ToUtc(DateTime value)
        {
            return value.Kind == DateTimeKind.Local ? value.ToUniversalTime() : DateTime.SpecifyKind(value, DateTimeKind.Utc);
        }
        /// <summary>
        /// Maps the MAPI body format to Graph's contentType values. PlainText becomes "Text" with
        /// the plain body. Html and every other format take BodyHtml, and Rtf is then relabeled
        /// "Html". Any other format keeps its enum name as the content type.
        /// </summary>
        private void GetCalendarBody(MapiCalendar mapiCalendarobjtobj, CEventProperty eventPropertyobj)
        {
            try
            {

                ContentBody contentBodyObjtArray = new ContentBody();
                contentBodyObjtArray.contentType = mapiCalendarobjtobj.BodyType.ToString();

                if (contentBodyObjtArray.contentType == "PlainText")
                {
                    contentBodyObjtArray.contentType = "Text";
                    contentBodyObjtArray.content = mapiCalendarobjtobj.Body;
                }
                else if (contentBodyObjtArray.contentType == "Html")
                {
                    contentBodyObjtArray.content = mapiCalendarobjtobj.BodyHtml;
                }
                else
                {
                    contentBodyObjtArray.content = mapiCalendarobjtobj.BodyHtml;
                }
                // This runs after the content was chosen, so an Rtf item sends its HTML rendering
                // labeled as "Html".
                if (contentBodyObjtArray.contentType == "Rtf")
                {
                    contentBodyObjtArray.contentType = "Html";
                }
                eventPropertyobj.body = contentBodyObjtArray;
            }
            catch (Exception ex)
            {
                string Error = ex.Message;
                CGraphLogger.GetInstance().WriteMigrationLog(string.Format("Error Occur While Getting Appointment Body:  {0} {1}  {2}", Error, ex.StackTrace, DateTime.Now));
            }
        }
        /// <summary>
        /// Maps the integer under tag 0x170003 as 0 to low, 1 to normal and 2 to high. Other values
        /// leave importance as an empty string, and a missing tag gives normal. A value that is not
        /// a boxed int fails the cast and is only logged.
        /// </summary>
        private void GetImportance(MapiCalendar mapiCalendarobjtobj, CEventProperty eventPropertyobj)
        {
            try
            {
                string ResultImportance = string.Empty;

                if (mapiCalendarobjtobj.Properties.ContainsKey(0x170003))
                {
                    int priority = (int)mapiCalendarobjtobj.Properties[0x170003].GetValue();
                    if (priority == 0)
                    {
                        ResultImportance = "low";
                    }
                    else if (priority == 1)
                    {
                        ResultImportance = "normal";
                    }
                    else if (priority == 2)
                    {
                        ResultImportance = "high";
                    }
                }
                else
                {
                    ResultImportance = "normal";
                }
                eventPropertyobj.importance = ResultImportance;
            }
            catch (Exception ex)
            {
                string Error = ex.Message;
                CGraphLogger.GetInstance().WriteMigrationLog(string.Format("Error Occur While Getting Appointment Importance:  {0} {1}  {2}", Error, ex.StackTrace, DateTime.Now));
            }
        }
        /// <summary>
        /// Always assigns a Recipient. When the item has no organizer, that recipient has no
        /// emailAddress.
        /// </summary>
        private void GetOrganizar(MapiCalendar mapiCalendarobjtobj, CEventProperty eventPropertyobj)
        {
            try
            {
                Recipient RecipientProperty = new Recipient();
                if (mapiCalendarobjtobj.Organizer != null)
                {
                    EmailAdddress emaiProperty = new EmailAdddress();
                    emaiProperty.address = mapiCalendarobjtobj.Organizer.EmailAddress;
                    emaiProperty.name = mapiCalendarobjtobj.Organizer.DisplayName;
                    RecipientProperty.emailAddress = emaiProperty;
                }
                eventPropertyobj.organizer = RecipientProperty;
            }
            catch (Exception ex)
            {
                string Error = ex.Message;
                CGraphLogger.GetInstance().WriteMigrationLog(string.Format("Error Occur While Getting Appointment Oragnizer:  {0} {1}  {2}", Error, ex.StackTrace, DateTime.Now));
            }
        }
        /// <summary>
        /// Builds one Graph attendee for each appointment recipient. A null Attendees collection
        /// gives an empty list, which is still assigned.
        /// </summary>
        private void GetAttendees(MapiCalendar mapiCalendarobjtobj, CEventProperty eventPropertyobj)
        {
            try
            {
                List<AttendeesProperty> Attendees = new List<AttendeesProperty>();
                if (mapiCalendarobjtobj.Attendees != null)
                {
                    foreach (MapiRecipient attendee in mapiCalendarobjtobj.Attendees.AppointmentRecipients)
                    {
                        EmailAdddress emaiProperty = new EmailAdddress();
                        emaiProperty.address = attendee.EmailAddress;
                        emaiProperty.name = attendee.DisplayName;
                        AttendeesProperty attendeeData = new AttendeesProperty();
                        // Recipient types are compared by enum name. TO maps to required, CC to
                        // optional and BCC to resource. Any other type leaves attendeeData.type
                        // unset.
                        if (attendee.RecipientType.ToString() == "MAPI_TO")
                        {
                            attendeeData.type = "required";
                        }
                        else if (attendee.RecipientType.ToString() == "MAPI_CC")
                        {
                            attendeeData.type = "optional";
                        }
                        else if (attendee.RecipientType.ToString() == "MAPI_BCC")
                        {
                            attendeeData.type = "resource";
                        }
                        attendeeData.emailAddress = emaiProperty;
                        Attendees.Add(attendeeData);
                    }
                }
                eventPropertyobj.attendees = Attendees;
            }
            catch (Exception ex)
            {
                string Error = ex.Message;
                CGraphLogger.GetInstance().WriteMigrationLog(string.Format("Error Occur While Getting Appointment Attendees:  {0} {1}  {2}", Error, ex.StackTrace, DateTime.Now));
            }
        }
        /// <summary>
        /// Maps the busy status enum name to Graph's showAs values. Names not listed below become
        /// "unknown".
        /// </summary>
        private void GetShowStatus(MapiCalendar mapiCalendarobjtobj, CEventProperty eventPropertyobj)
        {
            try
            {
                string Status = string.Empty;
                string OutlookStatus = mapiCalendarobjtobj.BusyStatus.ToString();
                if (OutlookStatus == "Free")
                {
                    Status = "free";
                }
                else if (OutlookStatus == "Tentative")
                {
                    Status = "tentative";
                }
                else if (OutlookStatus == "Busy")
                {
                    Status = "busy";
                }
                else if (OutlookStatus == "OutOfOffice")
                {
                    Status = "oof";
                }
                else if (OutlookStatus == "4")
                {
                    Status = "workingElsewhere";
                }
                else
                {
                    Status = "unknown";
                }

                eventPropertyobj.showAs = Status;
            }
            catch (Exception ex)
            {
                string Error = ex.Message;
                CGraphLogger.GetInstance().WriteMigrationLog(string.Format("Error Occur While Getting Appointment Status:  {0} {1}  {2}", Error, ex.StackTrace, DateTime.Now));
            }
        }

        /// <summary>
        /// Copies responseRequested, hasAttachments and sensitivity from fixed property tags. It
        /// then scans all properties for a few named ones: HideAttendeeList, EventClientId and the
        /// change key.
        /// </summary>
        private void GetProperty(MapiCalendar mapiCalendarobjtobj, CEventProperty eventPropertyobj)
        {
            try
            {
                string resultSensitivity = string.Empty;
                if (mapiCalendarobjtobj.Properties.ContainsKey(0x0063000B))
                {
                    bool ResponseRequested = mapiCalendarobjtobj.Properties[0x0063000B].GetBoolean();
                    eventPropertyobj.responseRequested = ResponseRequested;
                }
                // The tag written as 0x0e1b000b here and as 0x0E1B000B on the next line is the
                // same number; the letter case of the hex digits does not matter.
                if (mapiCalendarobjtobj.Properties.ContainsKey(0x0e1b000b))
                {
                    bool hasAttachments = mapiCalendarobjtobj.Properties[0x0E1B000B].GetBoolean();
                    eventPropertyobj.hasAttachments = hasAttachments;
                }
                // The sensitivity value is compared as text: 0 is normal, 1 personal, 2 private
                // and 3 confidential. Any other value leaves an empty string, and a missing tag
                // gives normal.
                if (mapiCalendarobjtobj.Properties.ContainsKey(0x00360003))
                {
                    string Sensitivity = mapiCalendarobjtobj.Properties[0x00360003].GetValue().ToString();
                    if (Sensitivity == "0")
                    {
                        resultSensitivity = "normal";
                    }
                    else if (Sensitivity == "1")
                    {
                        resultSensitivity = "personal";
                    }
                    else if (Sensitivity == "2")
                    {
                        resultSensitivity = "private";
                    }
                    else if (Sensitivity == "3")
                    {
                        resultSensitivity = "confidential";
                    }
                    eventPropertyobj.sensitivity = resultSensitivity;
                }
                else
                {
                    resultSensitivity = "normal";
                    eventPropertyobj.sensitivity = resultSensitivity;
                }
                // Each matching property overwrites the field it maps to, so if a name occurs more
                // than once, the last one in enumeration order wins.
                foreach (var property in mapiCalendarobjtobj.Properties)
                {
                    if (property.Value.Descriptor.Name == "HideAttendeeList")
                    {
                        bool hideAttendance = property.Value.GetBoolean();
                        eventPropertyobj.hideAttendees = hideAttendance;
                    }
                    // Only properties whose descriptor has a canonical name are checked for the
                    // names below. HideAttendeeList is matched before this guard.
                    if (property.Value.Descriptor.CanonicalName != null)
                    {
                        if (property.Value.Descriptor.Name == "SkypeTeamsMeetingUrl")
                        {
                            onlineMeetingInfo objMeeting = new onlineMeetingInfo();
                            objMeeting.joinUrl = property.Value.GetValue().ToString();
                        }
                        if (property.Value.Descriptor.Name == "EventClientId")
                        {
                            // The null-conditional keeps a null value as a null transactionId
                            // instead of throwing.
                            string transactionId = property.Value.GetValue()?.ToString();
                            eventPropertyobj.transactionId = transactionId;
                        }
                        if (property.Value.Descriptor.CanonicalName == "PidTagChangeKey")
                        {
                            string ChangeKey = property.Value.GetValue()?.ToString();
                            eventPropertyobj.changeKey = ChangeKey;
                        }


                    }
                }
            }
            catch (Exception ex)
            {
                string Error = ex.Message;
                CGraphLogger.GetInstance().WriteMigrationLog(string.Format("Error Occur While Getting Appointment Property:  {0} {1}  {2}", Error, ex.StackTrace, DateTime.Now));
            }
        }
        /// <summary>
        /// Converts the MAPI recurrence pattern into Graph's pattern and range objects. Nothing is
        /// set when Recurrence is null, and the event is also left without recurrence when the
        /// pattern is null.
        /// </summary>
        private void GetRecurrence(MapiCalendar mapiCalendarobjtobj, CEventProperty eventPropertyobj)
        {
            try

            {
                RecurrenceProperty recurrencePropertyObj = new RecurrenceProperty();
                if (mapiCalendarobjtobj.Recurrence != null)
                {
                    if (mapiCalendarobjtobj.Recurrence.RecurrencePattern != null)
                    {
                        recurrencePattern patternProperty = new recurrencePattern();
                        patternProperty.firstDayOfWeek = mapiCalendarobjtobj.Recurrence.RecurrencePattern.WeekStartDay.ToString();
                        patternProperty.type = mapiCalendarobjtobj.Recurrence.RecurrencePattern.PatternType.ToString();
                        string Frequncy = mapiCalendarobjtobj.Recurrence.RecurrencePattern.Frequency.ToString();

                        // Day becomes daily and Week becomes weekly. Month and MonthNth are
                        // renamed below according to Frequency. Any other pattern type keeps its
                        // enum name.
                        if (patternProperty.type == "Day")
                        {
                            patternProperty.type = "daily";
                        }
                        else if (patternProperty.type == "Week")
                        {
                            patternProperty.type = "weekly";
                        }

                        // Monthly Month is absoluteMonthly, Monthly MonthNth is relativeMonthly,
                        // Yearly Month is absoluteYearly and Yearly MonthNth is relativeYearly.
                        // Other combinations keep the name set above.
                        if (Frequncy == "Monthly")
                        {
                            if (patternProperty.type == "Month")
                            {
                                patternProperty.type = "absoluteMonthly";
                            }
                            else if (patternProperty.type == "MonthNth")
                            {
                                patternProperty.type = "relativeMonthly";
                            }
                        }
                        else if (Frequncy == "Yearly")
                        {
                            if (patternProperty.type == "Month")
                            {
                                patternProperty.type = "absoluteYearly";
                            }
                            else if (patternProperty.type == "MonthNth")
                            {
                                patternProperty.type = "relativeYearly";
                            }
                        }
                        // The concrete pattern classes expose different members, so each member is
                        // read through dynamic only after reflection confirms that the runtime
                        // type has it. Reading a missing member through dynamic would throw.
                        dynamic recurrence = mapiCalendarobjtobj.Recurrence.RecurrencePattern;
                        if (mapiCalendarobjtobj.Recurrence.RecurrencePattern.GetType().GetProperty("Position") != null)
                        {
                            // Both None and First give "first", so a relative pattern always
                            // carries an index. Any position not listed leaves index unset.
                            if (recurrence.Position.ToString() == "None")
                            {
                                patternProperty.index = "first";
                            }
                            else if (recurrence.Position.ToString() == "First")
                            {
                                patternProperty.index = "first";
                            }
                            else if (recurrence.Position.ToString() == "Second")
                            {
                                patternProperty.index = "second";
                            }
                            else if (recurrence.Position.ToString() == "Third")
                            {
                                patternProperty.index = "third";
                            }
                            else if (recurrence.Position.ToString() == "Fourth")
                            {
                                patternProperty.index = "fourth";
                            }
                            else if (recurrence.Position.ToString() == "Fifth")
                            {
                                patternProperty.index = "fifth";
                            }
                            else if (recurrence.Position.ToString() == "Last")
                            {
                                patternProperty.index = "last";
                            }
                        }

                        if (mapiCalendarobjtobj.Recurrence.RecurrencePattern.GetType().GetProperty("Period") != null)
                        {
                            patternProperty.interval = (int)recurrence.Period;
                        }



                        // month is always taken from the pattern's start date, whatever the
                        // pattern type.
                        patternProperty.month = mapiCalendarobjtobj.Recurrence.RecurrencePattern.StartDate.Month;
                        if (mapiCalendarobjtobj.Recurrence.RecurrencePattern.GetType().GetProperty("Day") != null)
                        {
                            patternProperty.dayOfMonth = (int)recurrence.Day;
                        }

                        if (mapiCalendarobjtobj.Recurrence.RecurrencePattern.GetType().GetProperty("DayOfWeek") != null)
                        {
                            // The enum text is split on commas and trimmed. For example, "Monday,
                            // Wednesday" becomes ["Monday", "Wednesday"], with the enum's
                            // capitalization kept.
                            string[] activity = ((string)recurrence.DayOfWeek.ToString()).Split(',').Select(d => d.Trim()).ToArray();
                            patternProperty.daysOfWeek = activity;
                        }

                        recurrencePropertyObj.pattern = patternProperty;

                        recurrenceRange recurrenceRange = new recurrenceRange();
                        // The start date is sent as a date only, in yyyy-MM-dd form. The end date
                        // is formatted the same way even for patterns that never end.
                        recurrenceRange.startDate = mapiCalendarobjtobj.Recurrence.RecurrencePattern.StartDate.Date.ToString("yyyy-MM-dd");
                        recurrenceRange.endDate = mapiCalendarobjtobj.Recurrence.RecurrencePattern.EndDate.ToString("yyyy-MM-dd");
                        if (mapiCalendarobjtobj.Recurrence.AppointmentTimeZoneDefinitionRecur != null)
                        {
                            recurrenceRange.recurrenceTimeZone = mapiCalendarobjtobj.Recurrence.AppointmentTimeZoneDefinitionRecur.KeyName;
                        }
                        // NeverEnd maps to noEnd, EndAfterDate to endDate and EndAfterNOccurrences
                        // to numbered. Other values leave the range type unset.
                        string endType = mapiCalendarobjtobj.Recurrence.RecurrencePattern.EndType.ToString();
                        if (endType == "NeverEnd")
                        {
                            recurrenceRange.type = "noEnd";

                        }
                        else if (endType == "EndAfterDate")
                        {
                            recurrenceRange.type = "endDate";
                        }
                        else if (endType == "EndAfterNOccurrences")
                        {
                            recurrenceRange.type = "numbered";
                        }

                        // numberOfOccurrences is copied for every end type, not only for numbered
                        // ranges.
                        recurrenceRange.numberOfOccurrences = (int)mapiCalendarobjtobj.Recurrence.RecurrencePattern.OccurrenceCount;
                        recurrencePropertyObj.range = recurrenceRange;
                        eventPropertyobj.recurrence = recurrencePropertyObj;
                    }
                    else
                    {

                        // Only the local variable is cleared, so the event's recurrence keeps its
                        // default value.
                        recurrencePropertyObj = null;
                    }


                }

            }

            catch (Exception ex)
            {
                var message = ex.Message;
                CGraphLogger.GetInstance().WriteMigrationLog(string.Format("Error Occur While Getting Appointment Recurrence:  {0} {1}  {2}", message, ex.StackTrace, DateTime.Now));
            }
        }
        /// <summary>
        /// Takes structured locations from the first property named "Locations". When none come
        /// from there, it falls back to the item's plain Location text as a single location with
        /// only a display name.
        /// </summary>
        private void GetLocations(MapiCalendar mapiCalendarobjtobj, CEventProperty eventPropertyobj)
        {
            try

            {

                List<Location> locationObjList = new List<Location>();
                // Starting from an empty list means the Count check below works even when no
                // "Locations" property exists.
                eventPropertyobj.locations = new List<Location>();
                foreach (var property in mapiCalendarobjtobj.Properties)
                {
                    if (property.Value.Descriptor.Name == "Locations")                    {

                        // The property value is expected to be JSON text for a list of location
                        // entries. Invalid JSON throws into the catch, which leaves the empty list
                        // and skips the fallback.
                        List<DesrializeLoc> DesrializedLocatirFromOutlook = JsonConvert.DeserializeObject<List<DesrializeLoc>>(property.Value.GetValue().ToString());
                        if (DesrializedLocatirFromOutlook.Count > 0)
                        {
                            foreach (DesrializeLoc _location in DesrializedLocatirFromOutlook)
                            {
                                Location LocationToUpdate = new Location();
                                LocationToUpdate.displayName = _location.DisplayName;
                                LocationToUpdate.address = new LocAddress();
                                LocationToUpdate.address.city = _location.LocationCity;
                                LocationToUpdate.address.countryOrRegion = _location.LocationCountry;
                                LocationToUpdate.address.postalCode = _location.LocationPostalCode;
                                LocationToUpdate.address.state = _location.LocationState;
                                LocationToUpdate.address.street = _location.LocationStreet;
                                LocationToUpdate.coordinates = new locCordinates();
                                LocationToUpdate.coordinates.latitude = Convert.ToDouble(_location.Latitude);
                                LocationToUpdate.coordinates.longitude = Convert.ToDouble(_location.Longitude);
                                LocationToUpdate.locationUri = _location.LocationUri;

                                locationObjList.Add(LocationToUpdate);
                            }
                            eventPropertyobj.locations = locationObjList;
                        }
                        // Only the first "Locations" property is used. Even when it holds an empty
                        // array, the scan stops here and the fallback below applies.
                        break;
                    }
                }

                if (eventPropertyobj.locations.Count == 0)
                {
                    string location = string.Empty;
                    location = mapiCalendarobjtobj.Location;
                    // An empty string adds no location, so the event keeps an empty locations
                    // list.
                    if (location != string.Empty)
                    {
                        Location locationObj = new Location();
                        locationObj.displayName = location;
                        locationObjList.Add(locationObj);
                        eventPropertyobj.locations = locationObjList;
                    }

                }
            }

            catch (Exception ex)
            {
                var message = ex.Message;
                CGraphLogger.GetInstance().WriteMigrationLog(string.Format("Error Occur While Getting Appointment Locations:  {0} {1}  {2}", message, ex.StackTrace, DateTime.Now));
            }
        }
        /// <summary>
        /// Maps the integer under tag 0x80320003 as 0 to none, 1 to organizer, 2 to
        /// tentativelyAccepted, 3 to accepted, 4 to declined and 5 to notResponded. Other values
        /// leave response unset.
        /// </summary>
        private void GetResposneStatus(MapiCalendar mapiCalc, CEventProperty eventPropertyobj)
        {
            try
            {
                ResposneStatus resposneStatus = new ResposneStatus();
                // When the item has no properties at all, responseStatus is left unassigned.
                // Otherwise it is assigned even when the tag is missing.
                if (mapiCalc.Properties.Count > 0)
                {
                    if (mapiCalc.Properties.ContainsKey(0x80320003))
                    {
                        int recipientResponse = mapiCalc.Properties[0x80320003].GetInt32();

                        if (recipientResponse == 0)
                        {
                            resposneStatus.response = "none";
                        }
                        else if (recipientResponse == 1)
                        {
                            resposneStatus.response = "organizer";
                        }
                        else if (recipientResponse == 2)
                        {
                            resposneStatus.response = "tentativelyAccepted";
                        }
                        else if (recipientResponse == 3)
                        {
                            resposneStatus.response = "accepted";
                        }
                        else if (recipientResponse == 4)
                        {
                            resposneStatus.response = "declined";
                        }
                        else if (recipientResponse == 5)
                        {
                            resposneStatus.response = "notResponded";
                        }
                    }
                    eventPropertyobj.responseStatus = resposneStatus;
                }
            }
            catch (Exception ex)
            {
                string ErrorMessage = ex.Message;
                CGraphLogger.GetInstance().WriteMigrationLog(string.Format("Error Occur While Getting Appointment Response Status:  {0} {1}  {2}", ErrorMessage, ex.StackTrace, DateTime.Now));

            }
        }
        /// <summary>
        /// Copies six named meeting properties into Graph single-value extended properties. Each id
        /// uses Graph's "String {guid} Name name" form for named string properties, with the same
        /// property set GUID for every entry.
        /// </summary>
        private void GetSingleExtendedProperty(MapiCalendar mapiCalendarobjtobj, CEventProperty eventPropertyobj)
        {
            try

            {

                List<SingleExtendedProperty> singleExtendedPropertyObjList = new List<SingleExtendedProperty>();
                foreach (var property in mapiCalendarobjtobj.Properties)
                {
                    // Each property has its own try, so one unreadable value is logged and skipped
                    // without losing the others.
                    try
                    {
                        if (property.Value.Descriptor.Name == "SkypeTeamsMeetingUrl")
                        {
                            SingleExtendedProperty singleExtendedPropertyObj1 = new SingleExtendedProperty();
                            singleExtendedPropertyObj1.id = "String {00020329-0000-0000-c000-000000000046} Name SkypeTeamsMeetingUrl";
                            // The raw value object is stored unchanged and serialized by Json.NET
                            // in whatever JSON form its type produces.
                            singleExtendedPropertyObj1.value = property.Value.GetValue();
                            singleExtendedPropertyObjList.Add(singleExtendedPropertyObj1);
                        }
                        if (property.Value.Descriptor.Name == "OnlineMeetingConfLink")
                        {
                            SingleExtendedProperty singleExtendedPropertyObj2 = new SingleExtendedProperty();
                            singleExtendedPropertyObj2.id = "String {00020329-0000-0000-c000-000000000046} Name OnlineMeetingConfLink";
                            singleExtendedPropertyObj2.value = property.Value.GetValue();
                            singleExtendedPropertyObjList.Add(singleExtendedPropertyObj2);
                        }
                        if (property.Value.Descriptor.Name == "SkypeTeamsMeetingETag")
                        {
                            SingleExtendedProperty singleExtendedPropertyObj3 = new SingleExtendedProperty();
                            singleExtendedPropertyObj3.id = "String {00020329-0000-0000-c000-000000000046} Name SkypeTeamsMeetingETag";
                            singleExtendedPropertyObj3.value = property.Value.GetValue();
                            singleExtendedPropertyObjList.Add(singleExtendedPropertyObj3);
                        }
                        if (property.Value.Descriptor.Name == "SchedulingServiceUpdateUrl")
                        {
                            SingleExtendedProperty singleExtendedPropertyObj = new SingleExtendedProperty();
                            singleExtendedPropertyObj.id = "String {00020329-0000-0000-c000-000000000046} Name SchedulingServiceUpdateUrl";
                            singleExtendedPropertyObj.value = property.Value.GetValue();
                            singleExtendedPropertyObjList.Add(singleExtendedPropertyObj);
                        }
                        if (property.Value.Descriptor.Name == "SchedulingServiceMeetingOptionsUrl")
                        {
                            SingleExtendedProperty singleExtendedPropertyObj = new SingleExtendedProperty();
                            singleExtendedPropertyObj.id = "String {00020329-0000-0000-c000-000000000046} Name SchedulingServiceMeetingOptionsUrl";
                            singleExtendedPropertyObj.value = property.Value.GetValue();
                            singleExtendedPropertyObjList.Add(singleExtendedPropertyObj);
                        }
                        if (property.Value.Descriptor.Name == "SkypeTeamsProperties")
                        {
                            SingleExtendedProperty singleExtendedPropertyObj = new SingleExtendedProperty();
                            singleExtendedPropertyObj.id = "String {00020329-0000-0000-c000-000000000046} Name SkypeTeamsProperties";
                            singleExtendedPropertyObj.value = property.Value.GetValue();
                            singleExtendedPropertyObjList.Add(singleExtendedPropertyObj);
                        }
                    }
                    catch (Exception ex)
                    {
                        string errMsg = ex.Message;
                        CGraphLogger.GetInstance().WriteMigrationLog(string.Format("Error Occur While Getting Appointment Single Extended Property::  {0} {1}  {2}", errMsg, ex.StackTrace, DateTime.Now));
                    }

                }
                // An empty list is still assigned here. GetRequestBody then removes the property
                // from the JSON.
                eventPropertyobj.singleValueExtendedProperties = singleExtendedPropertyObjList;
            }

            catch (Exception ex)
            {
                var message = ex.Message;
                CGraphLogger.GetInstance().WriteMigrationLog(string.Format("Error Occur While Getting Appointment Single Extended Property:  {0} {1}  {2}", message, ex.StackTrace, DateTime.Now));
            }
        }
        /// <summary>
        /// Turns each MAPI attachment into a Graph fileAttachment with base64 content and adds it
        /// to the caller's list. A failure on one attachment is logged and skips only that
        /// attachment.
        /// </summary>
        private void GetAttachments(List<Attachments> attachments, MapiCalendar mapiCalendarobjtobj)
        {
            try
            {

                if (mapiCalendarobjtobj.Attachments.Count > 0)
                {
                    foreach (var attachment in mapiCalendarobjtobj.Attachments)
                    {
                        try
                        {
                            Attachments AttachProperty = new Attachments();
                            // If BinaryData is null, Convert.ToBase64String throws and the
                            // attachment is skipped. The encoded text is about four thirds the
                            // size of the raw bytes.
                            AttachProperty.contentBytes = System.Convert.ToBase64String((byte[])attachment.BinaryData);
                            AttachProperty.name = attachment.DisplayName;
                            AttachProperty.odataType = "#microsoft.graph.fileAttachment";
                            // When there is no MIME tag, both content type fields are sent as
                            // empty strings instead of null.
                            if (attachment.MimeTag != null)
                            {
                                AttachProperty.odatamediaContentType = attachment.MimeTag;
                                AttachProperty.contentType = attachment.MimeTag;
                            }
                            else
                            {
                                AttachProperty.odatamediaContentType = "";
                                AttachProperty.contentType = "";
                            }
                           
                            // Attachments are added in the order of the MAPI collection, and
                            // AttachFiles posts them in that same order.
                            attachments.Add(AttachProperty);
                        }

                        catch (Exception ex)
                        {
                            string message = ex.Message;
                            CGraphLogger.GetInstance().WriteMigrationLog(string.Format("Error Occur While Getting Appointment Attachments:  {0} {1}  {2}", message, ex.StackTrace, DateTime.Now));
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                string Error = ex.Message;

                CGraphLogger.GetInstance().WriteMigrationLog(string.Format("Error Occur While Getting Appointment Attachments:  {0} {1}  {2}", Error, ex.StackTrace, DateTime.Now));
            }

        }


    }
}
