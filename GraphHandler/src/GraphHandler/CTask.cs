/*
 * Copies Outlook tasks, read as Aspose.Email MapiTask objects, into Microsoft To Do through
 * Microsoft Graph REST calls made with RestSharp. GetListFolderId picks the target To Do list. It
 * builds the list name, looks for it among the lists that GetTodoList pages in, and falls back to
 * CreateToDoList. CreateTask then turns one MapiTask into a JSON body through GetRequestBody and
 * its per-field helpers, POSTs it with a bounded retry, and on success hands the collected
 * attachments to AttachFiles for the new task id. The class keeps no fields, so each call stands
 * alone apart from the access token and ids passed in. Failures are logged through the
 * CGraphLogger singleton and reported through ref error strings or return values rather than
 * thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Exchange.WebServices.Data;
using System.Net;
using Aspose.Email.Outlook;
using Aspose.Email.Mapi;
using Newtonsoft.Json;
using RestSharp;
using Aspose.Email.Exchange;
using Aspose.Email;
using System.Threading;
using Newtonsoft.Json.Linq;

namespace GraphHandler
{
    /// <summary>
    /// Stateless: every method works only on its arguments, so a fresh instance (as GetListFolderId
    /// creates) behaves the same as a shared one.
    /// </summary>
    public class CTask
    {
        #region "Aspose Implementation"

        #region "Create Todo List"

        #region "Get Task List Folder Id"
        /// <summary>
        /// Returns the id of the To Do list whose name matches the joined folder names, creating
        /// the list when none matches; returns an empty string if neither lookup nor creation
        /// yields an id. strDestinationFolderName is written only when an id was found, so callers
        /// keep their previous value on failure.
        /// </summary>
        public string GetListFolderId(List<string> folderNameList, string AcessToken, string UserEmail, ref string strDestinationFolderName, ref string strErrorMessage)
        {
            string ListId = string.Empty;
            try
            {
                bool bCreated = false;
                string FolderName = string.Empty;
                // Joins the names as first name plus each later one in parentheses:
                // ["Tasks","Work","2020"] gives "Tasks (Work) (2020)". An empty list leaves
                // FolderName empty, and that empty name is then matched and possibly created.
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
                List<TodoListProperty> outlooktaskfolder = new List<TodoListProperty>();
                CTask ctask = new CTask();
                // Loads every list the user has, across all result pages, before matching; any
                // error inside GetTodoList is logged there and just leaves the list shorter.
                ctask.GetTodoList(AcessToken, ref strErrorMessage, UserEmail, outlooktaskfolder);
                // Match ignores case and surrounding spaces on both sides, so "tasks (work)" finds
                // an existing "Tasks (Work)"; the first match wins if several lists share the
                // name.
                TodoListProperty Todolistobj = outlooktaskfolder.Where(x => x.displayName.ToLower().Trim() == FolderName.ToLower().Trim()).FirstOrDefault();
                if (Todolistobj != null)
                {
                    ListId = Todolistobj.id;
                }
                else
                {
                    // Only reached when no existing list matched; ListId stays empty if the POST
                    // fails, and strErrorMessage then holds the Graph error text.
                    CreateToDoList(AcessToken, UserEmail, FolderName, ref bCreated, ref strErrorMessage, ref ListId);

                }
                // An id from either branch counts as success, so the caller learns the final list
                // name only when a usable id exists.
                if (!string.IsNullOrEmpty(ListId))
                {
                    strDestinationFolderName = FolderName;
                }

            }
            catch (Exception e)
            {
                string strexception = e.Message;

                CGraphLogger.GetInstance().WriteMigrationLog(string.Format("Error Occur While Getting Task List folder Id: {0}: {1}", strexception, System.DateTime.Now));
            }
            return ListId;
        }
        #endregion
        #region "Get Todo List"
        /// <summary>
        /// Appends every To Do list of the user to listProperty, following the delta endpoint page
        /// by page. Items are added to the caller's list, so it should start empty to avoid
        /// duplicates. strError is never written here; failures show up only in the log and in a
        /// shorter result.
        /// </summary>
        public void GetTodoList(string AcessToken, ref string strError, string UserId, List<TodoListProperty> listProperty)
        {
            try
            {
                // The first request goes to the delta function; later iterations replace Url with
                // the absolute next-page link Graph returns.
                string Url = "https://graph.microsoft.com/v1.0/Users/" + UserId + "/todo/lists/delta()";
                string strlingLink = string.Empty;
                // Loops while a next-page link exists; a new client is built per page because each
                // page has its own full URL.
                do
                {
                    var client = new RestClient(Url);
                    var request = new RestRequest(Method.GET);
                    request.AddHeader("Authorization", "Bearer " + AcessToken);
                    request.AddParameter("Content-Type", "application/json");
                    IRestResponse response = client.Execute(request);
                    if (response.IsSuccessful)
                    {
                        var requestResponseObj = JsonConvert.DeserializeObject<TodoList>(response.Content);
                        // A missing next link marks the last page, which empties strlingLink and
                        // ends the loop after this page's items are added.
                        if (requestResponseObj.odatanextLink != null)
                        {
                            strlingLink = requestResponseObj.odatanextLink;
                            Url = strlingLink;
                        }
                        else
                        {
                            strlingLink = string.Empty;
                        }
                        // Items from each page are added as they arrive, so a failure on a later
                        // page keeps the earlier pages' lists in listProperty.
                        foreach (var task in requestResponseObj.value)
                        {
                            listProperty.Add(task);
                        }
                        // In a do-while, continue jumps to the loop condition, so the reset just
                        // below runs only for failed responses.
                        continue;
                    }
                    // A non-successful response stops paging silently; whatever was collected from
                    // earlier pages stays in listProperty.
                    strlingLink = string.Empty;
                } while (!string.IsNullOrEmpty(strlingLink));
            }
            catch (Exception e)
            {
                string exception = e.Message;
                CGraphLogger.GetInstance().WriteMigrationLog(string.Format("Error Occur While Getting Task List folder: {0}: {1}", exception, System.DateTime.Now));
            }
        }
        #endregion
        #region "Create Todo List"
        /// <summary>
        /// POSTs a new To Do list named DisplayName and, on success, writes its id to ListId and
        /// sets bCreated. On a Graph error it builds strError from the error code, message and HTTP
        /// status; ListId is left untouched in every failure path.
        /// </summary>
        public void CreateToDoList(string AcessToken, string UserId, string DisplayName, ref bool bCreated, ref string strError, ref string ListId)
        {
            CGraphLogger GraphLogger = CGraphLogger.GetInstance();
            try
            {
                string Url = "https://graph.microsoft.com/v1.0/Users/" + UserId + "/todo/lists";
                // Only displayName is sent; an anonymous object keeps the body to that single
                // property.
                string requestbody = JsonConvert.SerializeObject(new { displayName = DisplayName });
                var client = new RestClient(Url);
                var request = new RestRequest(Method.POST);
                request.AddHeader("Authorization", "Bearer " + AcessToken);
                request.AddParameter("Content-Type", "application/json");
                request.AddParameter("application/json", requestbody, ParameterType.RequestBody);
                IRestResponse response = client.Execute(request);
                // The created list is returned in the response body, so its id comes from there
                // and not from a second lookup.
                if (response.IsSuccessful)
                {
                    var outlooktaskfolderpayload = JsonConvert.DeserializeObject<TodoListProperty>(response.Content);
                    ListId = outlooktaskfolderpayload.id;
                    bCreated = true;
                }
                else
                {
                    bCreated = false;
                    // Assumes the error body is Graph's JSON error object; a non-JSON body makes
                    // Parse throw, which lands in the catch below with bCreated already false.
                    JObject o = JObject.Parse(response.Content);
                    string code = o["error"]["code"].ToString();
                    string msg = o["error"]["message"].ToString();
                    string statusCode = response.StatusCode.ToString();
                    string statusDescription = response.StatusDescription.ToString();
                    strError = "ErrorCode: " + code + "\r\n" + "ErrorMessage: " + msg + "StatusCode:" + statusCode + "\r\n" + "StatusDescription:" + statusDescription;

                    GraphLogger.WriteMigrationLog(string.Format("Error Occur WHile Creating Task List folder {0} :{1}", strError, System.DateTime.Now));
                }
            }
            catch (Exception e)
            {
                string exception = e.Message;
                GraphLogger.WriteMigrationLog(string.Format("Error Occur While Creating Task List folder: {0}: {1}", exception, System.DateTime.Now));
            }
        }
        #endregion
        #endregion
        #region "Create Task"
        /// <summary>
        /// Creates one To Do task in taskListId from TaskMessage and returns true once the task
        /// POST succeeds, even if some attachment uploads later fail. UploadingTime is the
        /// per-attachment timeout in minutes. Error ends up empty, the last task-creation error, or
        /// the attachment errors. Returns false without any request when no request body could be
        /// built.
        /// </summary>
        public bool CreateTask(string userEmail, string accessToken, string taskListId, MapiTask TaskMessage, int UploadingTime, ref string Error)
        {
            bool tasksCreated = false;
            CGraphLogger GraphLogger = CGraphLogger.GetInstance();
            try
            {
                string strRequestBody = "";
                int _Retry = 0;
                bool bRetry = false;
                List<TodoAttachments> attachments = new List<TodoAttachments>();
                // Fills both the JSON body and the attachment list in one pass; attachments are
                // not part of the task body and are sent only after the task exists.
                GetRequestBody(TaskMessage, ref strRequestBody, attachments);
                // An empty body means GetRequestBody failed before serialising, which has already
                // been logged, so the method returns false at once.
                if (!string.IsNullOrEmpty(strRequestBody))
                {
                    // At most three POSTs are made: failures at _Retry 0 and 1 retry, and the
                    // failure at _Retry 2 stops the loop. Each failure, including the last, waits
                    // ten seconds.
                    do
                    {
                        var client = new RestClient("https://graph.microsoft.com/v1.0/Users/" + userEmail + "/todo/lists/" + taskListId + "/tasks");
                        var request = new RestRequest(Method.POST);
                        request.AddHeader("Authorization", "Bearer " + accessToken);
                        request.AddParameter("Content-Type", "application/json");
                        request.AddParameter("application/json", strRequestBody, ParameterType.RequestBody);
                        IRestResponse response = client.Execute(request);
                        if (response.IsSuccessful)
                        {
                            tasksCreated = true;

                            // Clears errors from earlier failed attempts, so any text left in
                            // Error after this point comes only from AttachFiles.
                            Error = string.Empty;
                            bRetry = false;
                            string strTaskId = "";
                            JObject o = JObject.Parse(response.Content);
                            // The new task's id is needed because attachments are posted to a URL
                            // under that task.
                            strTaskId = o["id"].ToString();
                            if (attachments.Count > 0)
                            {
                                AttachFiles(attachments, userEmail, taskListId, strTaskId, accessToken, UploadingTime, ref Error);
                            }
                        }
                        else
                        {
                            tasksCreated = false;
                            JObject o = JObject.Parse(response.Content);
                            string statusCode = response.StatusCode.ToString();
                            string statusDescription = response.StatusDescription.ToString();
                            string code = o["error"]["code"].ToString();
                            string msg = o["error"]["message"].ToString();
                            Error = "ErrorCode: " + code + "\r\n" + "ErrorMessage: " + msg + "\r\n" + "StatusCode: " + statusCode +
                                "\r\n" + "StatusDescription: " + statusDescription;
                            // Retries on any non-successful status, with no distinction between
                            // transient and permanent errors.
                            bRetry = true;
                            if (_Retry >= 2)
                            {
                                bRetry = false;
                            }
                            GraphLogger.WriteMigrationLog(string.Format("Error Occur While Creating Task Retrying: {0}: {1}", _Retry.ToString(), System.DateTime.Now));
                            // Waits ten seconds on the calling thread before the next attempt;
                            // with three failures the call blocks for about thirty seconds plus
                            // request time.
                            Thread.Sleep(10000);
                            _Retry += 1;
                        }
                    } while (bRetry == true);
                }
                else
                {
                    return false;
                }
                // After a successful create this logs only attachment errors; after three failed
                // attempts it logs the last Graph error.
                if (!string.IsNullOrEmpty(Error))
                {
                    GraphLogger.WriteMigrationLog(string.Format("Error Occur While Creating Task : {0}: {1}", Error, System.DateTime.Now));
                }
            }
            catch (Exception e)
            {
                string exception = e.Message;
                GraphLogger.WriteMigrationLog(string.Format("Error Occur While Creating Task : {0}: {1}", exception, System.DateTime.Now));
            }
            return tasksCreated;
        }
        /// <summary>
        /// Posts each attachment to the task's attachments endpoint one at a time. An HTTP failure
        /// adds a line to error. An exception for one attachment is logged and the loop moves on,
        /// so one bad file does not stop the rest.
        /// </summary>
        private void AttachFiles(List<TodoAttachments> attachments, string userEmail, string taskListId, string taskId, string accessToken, int uploadingTime, ref string error)
        {
            try
            {
                CGraphLogger GraphLogger = CGraphLogger.GetInstance();
                foreach (TodoAttachments attachment in attachments)
                {
                    try
                    {
                        string strError = string.Empty;
                        string requestBody = JsonConvert.SerializeObject(attachment);
                        var client = new RestClient("https://graph.microsoft.com/v1.0/Users/" + userEmail + "/todo/lists/" + taskListId + "/tasks/" + taskId + "/attachments");
                        var request = new RestRequest(Method.POST);
                        request.AddHeader("Authorization", "Bearer " + accessToken);
                        request.AddParameter("Content-Type", "application/json");
                        // Converts the caller's minutes to RestSharp's milliseconds: UploadingTime
                        // 5 gives 5 × 60 × 1000 = 300000 ms per attachment request.
                        request.Timeout = uploadingTime * 60 * 1000;
                        request.AddParameter("application/json", requestBody, ParameterType.RequestBody);
                        IRestResponse response = client.Execute(request);
                        if (!response.IsSuccessful)
                        {
                            JObject o = JObject.Parse(response.Content);
                            string code = o["error"]["code"].ToString();
                            string msg = o["error"]["message"].ToString();
                            strError = strError + "Error_Code: " + code + "\r\n" + "Error_Message: " + msg;
                            // Errors accumulate, each prefixed with a line break, so the caller
                            // sees every failed attachment rather than only the last.
                            error = error + "\r\n" + strError;
                        }
                    }
                    catch (Exception e)
                    {
                        string exception = e.Message;
                        GraphLogger.WriteMigrationLog(string.Format("Error Occur While Attaching file With Task: {0}: {1}", exception, System.DateTime.Now));
                    }
                }
            }
            catch (Exception e)
            {
                string exception = e.Message;
            }
        }
        /// <summary>
        /// Builds the Graph task JSON from the MapiTask and fills attachments as a side effect.
        /// Each helper catches and logs its own errors, so a failure in one field leaves that field
        /// unset while the rest still go out. strRequestbody stays empty only if an exception
        /// escapes before serialisation.
        /// </summary>
        private void GetRequestBody(MapiTask Mapitaskobj, ref string strRequestbody, List<TodoAttachments> attachments)
        {
            CGraphLogger GraphLogger = CGraphLogger.GetInstance();
            try
            {
                CTaskProperty TaskPropertyobj = new CTaskProperty();
                TaskPropertyobj.title = Mapitaskobj.Subject;
                TaskPropertyobj.isReminderOn = Mapitaskobj.ReminderSet;
                RecurrenceProperty RecurrenceProperty = new RecurrenceProperty();
                RecurrenceProperty = null;
                // Recurrence is always sent as null from here; no recurrence helper is called in
                // this sequence.
                TaskPropertyobj.recurrence = RecurrenceProperty;
                GetAllTime(Mapitaskobj, TaskPropertyobj);
                GetStatus(Mapitaskobj, TaskPropertyobj);
                GetCategory(Mapitaskobj, TaskPropertyobj);
                GetImportance(Mapitaskobj, TaskPropertyobj);
                // Attachments go into the caller's list, not the task object, since Graph takes
                // them through a separate endpoint after the task is created.
                GetAttachments(Mapitaskobj, attachments);
                GetContentBody(Mapitaskobj, TaskPropertyobj);
                // Runs after the other helpers and sets checklistItems to at least an empty list,
                // which the Count checks below rely on.
                GetExternalProperty(Mapitaskobj, TaskPropertyobj);
                // The first serialisation includes every property; the JObject copy lets unused
                // ones be removed by name.
                strRequestbody = JsonConvert.SerializeObject(TaskPropertyobj);
                JObject checklistObj = JObject.Parse(strRequestbody);

                // Every date property is an empty DTime with a null dateTime when the source date
                // is absent (see GetAllTime), and these empty objects and an empty checklist are
                // stripped. Re-serialisation happens only if at least one key needs removing.
                if (TaskPropertyobj.checklistItems.Count <= 0 || TaskPropertyobj.reminderDateTime.dateTime == null ||
                    TaskPropertyobj.dueDateTime.dateTime == null || TaskPropertyobj.startDateTime.dateTime == null || TaskPropertyobj.completedDateTime.dateTime == null)
                {
                    if (TaskPropertyobj.checklistItems.Count <= 0)
                    {
                        checklistObj.Remove("checklistItems");
                    }
                    if (TaskPropertyobj.reminderDateTime.dateTime == null)
                    {
                        checklistObj.Remove("reminderDateTime");
                    }
                    if (TaskPropertyobj.dueDateTime.dateTime == null)
                    {
                        checklistObj.Remove("dueDateTime");
                    }
                    if (TaskPropertyobj.startDateTime.dateTime == null)
                    {
                        checklistObj.Remove("startDateTime");
                    }
                    if (TaskPropertyobj.completedDateTime.dateTime == null)
                    {
                        checklistObj.Remove("completedDateTime");
                    }
                    // Replaces the first serialisation, so the body holds only the date properties
                    // that carry a value.
                    strRequestbody = JsonConvert.SerializeObject(checklistObj);
                }
            }
            catch (Exception e)
            {
                string exception = e.Message;
                GraphLogger.WriteMigrationLog(string.Format("Error Occur While Creating Task RequestBody: {0}: {1}", exception, System.DateTime.Now));
            }
        }
        #region "GetDateTime"
        /// <summary>
        /// Copies start, due, completed and reminder dates as strings such as
        /// "2021-03-04T09:00:00Z". The Z is a literal character in the format, so the clock time is
        /// written as stored, without any conversion to UTC. The time zone sent is "UTC" for Utc
        /// values and the machine's local zone id for Local or Unspecified values.
        /// </summary>
        private void GetAllTime(MapiTask mapitaskobj, CTaskProperty taskPropertyobj)
        {
            try
            {


                taskPropertyobj.startDateTime = new DTime();
                DateTime startTime = mapitaskobj.StartDate;
                // Comparing against the formatted default DateTime treats an unset Outlook date as
                // absent and leaves the empty DTime in place for GetRequestBody to remove.
                if (mapitaskobj.StartDate.ToString("yyyy-MM-ddTHH:mm:ssZ") != "0001-01-01T00:00:00Z")
                {
                    DTime startDate = new DTime();
                    startDate.dateTime = mapitaskobj.StartDate.ToString("yyyy-MM-ddTHH:mm:ssZ");
                    startDate.timeZone = GetTimeZoneName(mapitaskobj.StartDate);

                    taskPropertyobj.startDateTime = startDate;
                }
                taskPropertyobj.dueDateTime = new DTime();
                DateTime dueTime = mapitaskobj.DueDate;
                if (mapitaskobj.DueDate.ToString("yyyy-MM-ddTHH:mm:ssZ") != "0001-01-01T00:00:00Z")
                {
                    DTime dueDate = new DTime();
                    dueDate.dateTime = mapitaskobj.DueDate.ToString("yyyy-MM-ddTHH:mm:ssZ");
                    dueDate.timeZone = GetTimeZoneName(mapitaskobj.DueDate);
                    taskPropertyobj.dueDateTime = dueDate;
                }

                taskPropertyobj.completedDateTime = new DTime();
                DateTime completedTime = mapitaskobj.DateCompleted;
                if (mapitaskobj.DateCompleted.ToString("yyyy-MM-ddTHH:mm:ssZ") != "0001-01-01T00:00:00Z")
                {
                    DTime completedDate = new DTime();
                    completedDate.dateTime = mapitaskobj.DateCompleted.ToString("yyyy-MM-ddTHH:mm:ssZ");
                    completedDate.timeZone = GetTimeZoneName(mapitaskobj.DateCompleted);
                    taskPropertyobj.completedDateTime = completedDate;
                }

                taskPropertyobj.reminderDateTime = new DTime();
                DateTime reminderTime = mapitaskobj.ReminderTime;
                // A reminder time is copied only when the reminder flag is set, so a stored time
                // on a task with the reminder off is dropped.
                if (mapitaskobj.ReminderSet == true)
                {
                    if (mapitaskobj.ReminderTime.ToString("yyyy-MM-ddTHH:mm:ssZ") != "0001-01-01T00:00:00Z")
                    {
                        DTime reminderDate = new DTime();
                        reminderDate.dateTime = mapitaskobj.ReminderTime.ToString("yyyy-MM-ddTHH:mm:ssZ");
                        reminderDate.timeZone = GetTimeZoneName(mapitaskobj.ReminderTime);
                        taskPropertyobj.reminderDateTime = reminderDate;
                    }
                }

                if (mapitaskobj.Properties.ContainsKey(805830720)) // PR_LAST_MODIFICATION_TIME
                {
                    // The property value is cast straight to DateTime; any other type throws and
                    // is caught below, skipping the creation time as well.
                    DateTime e2 = (DateTime)mapitaskobj.Properties[805830720].GetValue();
                    // These two timestamps are plain strings with no time zone, unlike the DTime
                    // fields above.
                    string lastModifiedDatetime = e2.ToString("yyyy-MM-ddTHH:mm:ssZ");
                    taskPropertyobj.lastModifiedDateTime = lastModifiedDatetime;
                }
                if (mapitaskobj.Properties.ContainsKey(805765184))// PR_CREATION_TIME
                {
                    DateTime e2 = (DateTime)mapitaskobj.Properties[805765184].GetValue();
                    string createdDateTime = e2.ToString("yyyy-MM-ddTHH:mm:ssZ");
                    taskPropertyobj.createdDateTime = createdDateTime;

                }
            }
            catch (Exception e)
            {
                string exception = e.Message;
                CGraphLogger.GetInstance().WriteMigrationLog(string.Format("Error Occur While Getting Task Time: {0}: {1}", exception, System.DateTime.Now));
            }
        }

        /// <summary>
        /// Only the DateTime Kind decides the zone name; the clock value itself is never changed.
        /// </summary>
        private static string GetTimeZoneName(DateTime value)
        {
            return value.Kind == DateTimeKind.Utc ? "UTC" : TimeZoneInfo.Local.Id;
        }

        #endregion
        #region "GetStatus"
        /// <summary>
        /// Maps the Aspose status enum, via its name, onto Graph's task status strings; any name
        /// not listed, including an unexpected enum value, becomes notStarted.
        /// </summary>
        private void GetStatus(MapiTask mapitaskobj, CTaskProperty taskPropertyobj)
        {
            try
            {
                string strTaskStatus = string.Empty;
                // Switching on the enum's name ties this mapping to those names; a renamed member
                // falls through to the default.
                string strAsposeMapiTaskStatus = Convert.ToString(mapitaskobj.Status);
                switch (strAsposeMapiTaskStatus)
                {
                    case ("NotStarted"):
                        strTaskStatus = "notStarted";
                        break;
                    case ("InProgress"):
                        strTaskStatus = "inProgress";
                        break;
                    case ("Complete"):
                        strTaskStatus = "completed";
                        break;
                    case ("Waiting"):
                        strTaskStatus = "waitingOnOthers";
                        break;
                    case ("Deferred"):
                        strTaskStatus = "deferred";
                        break;
                    default:
                        strTaskStatus = "notStarted";
                        break;
                }
                taskPropertyobj.status = strTaskStatus;
            }
            catch (Exception e)
            {
                string exception = e.Message;
                CGraphLogger.GetInstance().WriteMigrationLog(string.Format("Error Occur While Getting Task Status: {0}: {1}", exception, System.DateTime.Now));
            }


        }
        #endregion
        #region "GetCategory"
        /// <summary>
        /// Copies the task's category names into a new list; with no categories the property is
        /// sent as an empty list rather than omitted.
        /// </summary>
        private void GetCategory(MapiTask mapitaskobj, CTaskProperty taskPropertyobj)
        {
            try
            {
                List<string> Category = new List<string>();
                taskPropertyobj.categories = new List<string>();
                if (mapitaskobj.Categories != null)
                {
                    foreach (string category in mapitaskobj.Categories)
                    {
                        Category.Add(category);
                    }
                    taskPropertyobj.categories = Category;
                }
            }
            catch (Exception e)
            {
                string exception = e.Message;
                CGraphLogger.GetInstance().WriteMigrationLog(string.Format("Error Occur While Getting Task Category: {0}: {1}", exception, System.DateTime.Now));
            }
        }
        #endregion
        #region "GetImportance"
        /// <summary>
        /// Reads the importance property as an int and maps 0, 1 and 2 to low, normal and high. A
        /// missing property means normal. Any other int leaves an empty string, and a non-int value
        /// throws, is logged, and leaves importance unset.
        /// </summary>
        private void GetImportance(MapiTask mapitaskobj, CTaskProperty taskPropertyobj)
        {
            try
            {
                string Importance = string.Empty;
                if (mapitaskobj.Properties.ContainsKey(1507331))// PR_IMPORTANCE
                {
                    int ImpCode = (int)mapitaskobj.Properties[1507331].GetValue();
                    if (ImpCode == 0)
                    {
                        Importance = "low";
                    }
                    else if (ImpCode == 1)
                    {
                        Importance = "normal";
                    }
                    else if (ImpCode == 2)
                    {
                        Importance = "high";
                    }
                }
                else
                {
                    Importance = "normal";
                }
                taskPropertyobj.importance = Importance;
            }
            catch (Exception e)
            {
                string exception = e.Message;
                CGraphLogger.GetInstance().WriteMigrationLog(string.Format("Error Occur While Getting Task Importance: {0}: {1}", exception, System.DateTime.Now));
            }
        }
        #endregion
        #region "GetAttachments"
        /// <summary>
        /// Turns each MAPI attachment into a Base64 payload with its display name and MIME tag. A
        /// failure on one attachment logs and skips only that one, so the list may hold fewer items
        /// than the task has.
        /// </summary>
        private void GetAttachments(MapiTask mapitaskobj, List<TodoAttachments> attachments)
        {
            try
            {
                if (mapitaskobj.Attachments.Count > 0)
                {
                    foreach (MapiAttachment attachment in mapitaskobj.Attachments)
                    {
                        try
                        {
                            TodoAttachments todoattachments = new TodoAttachments()
                            {
                                contentBytes = Convert.ToBase64String(attachment.BinaryData),
                                name = attachment.DisplayName,
                                contentType = attachment.MimeTag
                            };
                            attachments.Add(todoattachments);
                        }
                        catch (Exception e)
                        {
                            string exception = e.Message;
                            CGraphLogger.GetInstance().WriteMigrationLog(string.Format("Error Occur While Getting Task Attachments: {0}: {1}", exception, System.DateTime.Now));
                        }
                    }

                }
            }
            catch (Exception e)
            {
                string exception = e.Message;
                CGraphLogger.GetInstance().WriteMigrationLog(string.Format("Error Occur While Getting Task Attachments: {0}: {1}", exception, System.DateTime.Now));
            }
        }

        #endregion
        #region "GetRecurrence"
        /// <summary>
        /// Translates the Aspose recurrence into Graph's pattern and range objects. Properties that
        /// exist only on some recurrence subclasses are checked with reflection and then read
        /// through dynamic. A missing property leaves its default: index first, daysOfWeek empty,
        /// firstDayOfWeek sunday.
        /// </summary>
        private void GetRecurrence(MapiTask mapitaskobj, CTaskProperty taskPropertyobj)
        {
            try
            {

                RecurrenceProperty recurrenceproperty = new RecurrenceProperty();
                if (mapitaskobj.Recurrence != null)
                {
                    if (mapitaskobj.Recurrence != null)
                    {
                        recurrencePattern recurrencepatternobj = new recurrencePattern();
                        recurrencepatternobj.daysOfWeek = new string[0];
                        recurrencepatternobj.firstDayOfWeek = "sunday";
                        // The static type of Recurrence lacks DayOfWeek, Day, Position and Period,
                        // so dynamic lets the runtime type supply them after the reflection checks
                        // below.
                        dynamic mapitaskRec = mapitaskobj.Recurrence;
                        // The pattern type's enum name drives the branches: Day and Week are
                        // renamed here, and Month and MonthNth are renamed only inside the
                        // Frequency checks below.
                        recurrencepatternobj.type = mapitaskobj.Recurrence.PatternType.ToString();
                        string Frequency = mapitaskobj.Recurrence.Frequency.ToString();
                        if (recurrencepatternobj.type == "Day")
                        {
                            recurrencepatternobj.type = "daily";
                        }
                        else if (recurrencepatternobj.type == "Week")
                        {
                            recurrencepatternobj.type = "weekly";
                            recurrencepatternobj.firstDayOfWeek = mapitaskobj.Recurrence.WeekStartDay.ToString().ToLower();
                            if (mapitaskobj.Recurrence.GetType().GetProperty("DayOfWeek") != null) // check if the property exists
                            {
                                // A flags day-of-week value prints as a comma-separated list of
                                // names, so Monday plus Wednesday becomes the lowercase pieces of
                                // "monday, wednesday".
                                string[] dayofweeksplit = (((mapitaskRec.DayOfWeek).ToString().ToLower()).Split(','));

                                recurrencepatternobj.daysOfWeek = dayofweeksplit;
                            }
                        }
                        // Monthly and yearly use the same pattern names: Month means a fixed day
                        // number (absolute) and MonthNth means an nth weekday (relative).
                        // Frequency picks the monthly or yearly variant.
                        if (Frequency == "Monthly")
                        {
                            if (recurrencepatternobj.type == "Month")
                            {
                                recurrencepatternobj.type = "absoluteMonthly";
                                if (mapitaskobj.Recurrence.GetType().GetProperty("Day") != null)
                                {
                                    recurrencepatternobj.dayOfMonth = (int)mapitaskRec.Day;
                                }

                            }
                            else if (recurrencepatternobj.type == "MonthNth")
                            {
                                recurrencepatternobj.type = "relativeMonthly";

                                if (mapitaskobj.Recurrence.GetType().GetProperty("DayOfWeek") != null)
                                {
                                    string[] dayofweeksplit = (((mapitaskRec.DayOfWeek).ToString().ToLower()).Split(','));

                                    recurrencepatternobj.daysOfWeek = dayofweeksplit;
                                }
                            }

                        }
                        else if (Frequency == "Yearly")
                        {
                            if (recurrencepatternobj.type == "Month")
                            {
                                recurrencepatternobj.type = "absoluteYearly";
                                if (mapitaskobj.Recurrence.GetType().GetProperty("Day") != null)
                                {
                                    recurrencepatternobj.dayOfMonth = (int)mapitaskRec.Day;
                                }

                            }
                            else if (recurrencepatternobj.type == "MonthNth")
                            {
                                recurrencepatternobj.type = "relativeYearly";

                                if (mapitaskobj.Recurrence.GetType().GetProperty("DayOfWeek") != null)
                                {
                                    string[] dayofweeksplit = (((mapitaskRec.DayOfWeek).ToString().ToLower()).Split(','));

                                    recurrencepatternobj.daysOfWeek = dayofweeksplit;
                                }
                            }
                            // Yearly patterns also need the month, taken from the series start
                            // date; for a start in March this is 3.
                            recurrencepatternobj.month = mapitaskobj.Recurrence.StartDate.Month;
                        }
                        if (mapitaskobj.Recurrence.GetType().GetProperty("Position") != null)
                        {
                            dynamic mapitaskindexobj = mapitaskRec.Position;
                            // None maps to first as well, so index always holds a valid Graph
                            // value when Position exists.
                            if (mapitaskindexobj.ToString() == "None")
                            {
                                recurrencepatternobj.index = "first";
                            }
                            else if (mapitaskindexobj.ToString() == "First")
                            {
                                recurrencepatternobj.index = "first";
                            }
                            else if (mapitaskindexobj.ToString() == "Second")
                            {
                                recurrencepatternobj.index = "second";
                            }
                            else if (mapitaskindexobj.ToString() == "Third")
                            {
                                recurrencepatternobj.index = "third";
                            }
                            else if (mapitaskindexobj.ToString() == "Fourth")
                            {
                                recurrencepatternobj.index = "fourth";
                            }
                            else if (mapitaskindexobj.ToString() == "Fifth")
                            {
                                recurrencepatternobj.index = "fifth";
                            }
                            else if (mapitaskindexobj.ToString() == "Last")
                            {
                                recurrencepatternobj.index = "last";
                            }
                        }
                        else
                        {
                            recurrencepatternobj.index = "first";
                        }


                        if (mapitaskobj.Recurrence.GetType().GetProperty("Period") != null)
                        {
                            // Period becomes Graph's interval, so a period of 2 on a weekly
                            // pattern means every second week.
                            dynamic mapintervalobj = mapitaskRec.Period;
                            recurrencepatternobj.interval = (int)mapintervalobj;
                        }



                        recurrenceRange recurrencerangeobj = new recurrenceRange();
                        
                        // The end type name picks the range kind; an unlisted name leaves the
                        // range type unset.
                        string EndType = mapitaskobj.Recurrence.EndType.ToString();
                        if (EndType == "NeverEnd")
                        {
                            recurrencerangeobj.type = "noEnd";
                            // For ranges without an end date, endDate is filled with the default
                            // DateTime formatted as a date so the field is never null.
                            recurrencerangeobj.endDate = new DateTime().ToString("yyyy-MM-dd");
                        }
                        else if (EndType == "EndAfterDate")
                        {
                            recurrencerangeobj.type = "endDate";
                            recurrencerangeobj.endDate = mapitaskobj.Recurrence.EndDate.ToString("yyyy-MM-dd");
                        }
                        else if (EndType == "EndAfterNOccurrences")
                        {
                            recurrencerangeobj.type = "numbered";
                            recurrencerangeobj.numberOfOccurrences = (int)mapitaskobj.Recurrence.OccurrenceCount;
                            recurrencerangeobj.endDate = new DateTime().ToString("yyyy-MM-dd");
                        }

                        // Only the date part of the start is sent, in yyyy-MM-dd form.
                        recurrencerangeobj.startDate = mapitaskobj.Recurrence.StartDate.Date.ToString("yyyy-MM-dd");

                        recurrenceproperty.pattern = recurrencepatternobj;
                        recurrenceproperty.range = recurrencerangeobj;
                        taskPropertyobj.recurrence = recurrenceproperty;
                    }
                    else
                    {
                        recurrenceproperty = null;
                        taskPropertyobj.recurrence = recurrenceproperty;
                    }
                }
            }
            catch (Exception e)
            {
                string exception = e.Message;
                CGraphLogger.GetInstance().WriteMigrationLog(string.Format("Error Occur While Getting Task Recurrence: {0}: {1}", exception, System.DateTime.Now));
            }
        }
        #endregion
        #region "GetExternalProperty"
        /// <summary>
        /// Rebuilds the To Do checklist from the task's named MAPI property holding subtasks as
        /// JSON. Only the first such property whose JSON has at least one item is used. A property
        /// that fails to read or parse is logged and skipped, and with no items the checklist stays
        /// an empty list.
        /// </summary>
        private void GetExternalProperty(MapiTask MapiTaskobj, CTaskProperty taskPropertyobj)
        {
            try
            {

                List<CheckListProperty> CheckListProperty = new List<CheckListProperty>();
                taskPropertyobj.checklistItems = new List<CheckListProperty>();
                if (MapiTaskobj.Properties != null)
                {
                    foreach (KeyValuePair<long, MapiProperty> properties in MapiTaskobj.Properties)
                    {
                        try
                        {
                            // Matches on the property's descriptor name rather than a numeric tag,
                            // so the check depends on that exact name.
                            if (properties.Value.Descriptor.Name == "IOpenTypedFacet.Com_Microsoft_Todo_Subtasks")
                            {
                                string jsonResponse = properties.Value.GetValue()?.ToString();
                                if (jsonResponse != null)
                                {
                                    checkProperty Checklistproperty = JsonConvert.DeserializeObject<checkProperty>(jsonResponse);
                                    // A property whose item list is empty does not stop the scan,
                                    // so a later matching property can still supply items.
                                    if (Checklistproperty.value.Count > 0)
                                    {
                                        foreach (CheckListDesrializeProperty obj in Checklistproperty.value)
                                        {

                                            CheckListProperty checkobj = new CheckListProperty();
                                            checkobj.displayName = obj.Subject;
                                            checkobj.isChecked = obj.IsCompleted;
                                            // The completion time is copied through ToString, so
                                            // its text follows the current culture's default
                                            // DateTime format.
                                            checkobj.checkedDateTime = obj.CompletedDateTime.ToString();
                                            CheckListProperty.Add(checkobj);
                                        }
                                        // Stops after the first property that yielded items, so
                                        // subtasks are never merged from two properties.
                                        break;
                                    }
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            string exception = e.Message;
                            CGraphLogger.GetInstance().WriteMigrationLog(string.Format("Error Occur While Getting Task Extended Property: {0}: {1}", exception, System.DateTime.Now));
                        }
                    }

                    // The collected list is assigned only when non-empty; otherwise the empty list
                    // set at the start remains and GetRequestBody removes it from the JSON.
                    if (CheckListProperty.Count > 0)
                    {
                        taskPropertyobj.checklistItems = CheckListProperty;
                    }
                }
            }
            catch (Exception e)
            {
                string exception = e.Message;
                CGraphLogger.GetInstance().WriteMigrationLog(string.Format("Error Occur While Getting Task Extented Property: {0}: {1}", exception, System.DateTime.Now));
            }
        }
        #endregion
        #region "GetContentBody"
        /// <summary>
        /// Picks Graph's body type from the Aspose body type name. Plain text keeps the plain Body,
        /// and every other type, RTF included, is sent as html using BodyHtml.
        /// </summary>
        private void GetContentBody(MapiTask mapitaskobj, CTaskProperty taskPropertyobj)
        {
            try
            {
                ContentBody body = new ContentBody();

                body.contentType = mapitaskobj.BodyType.ToString();

                if (body.contentType == "PlainText")
                {
                    body.contentType = "text";
                    body.content = mapitaskobj.Body;
                }
                else if (body.contentType == "Html")
                {
                    body.contentType = "html";
                    body.content = mapitaskobj.BodyHtml;
                }
                else if (body.contentType == "Rtf")
                {
                    body.content = mapitaskobj.BodyHtml;
                    body.contentType = "html";
                }
                else
                {
                    body.content = mapitaskobj.BodyHtml;
                    body.contentType = "html";
                }
                taskPropertyobj.body = body;
            }
            catch (Exception e)
            {
                string exception = e.Message;
                CGraphLogger.GetInstance().WriteMigrationLog(string.Format("Error Occur While Getting Task Body: {0}: {1}", exception, System.DateTime.Now));
            }
        }
        #endregion

        #endregion
       
        #endregion

    }
}
