/*
 * Copies single calendar and task items, given as MapiMessages read from an archive, into one
 * destination mailbox. GetDesFolderUriFromSourceHierarcy walks a source folder path and finds or
 * creates each level under the mailbox's Calendar or Tasks root. The URI it returns is what
 * MigratePstCalendarsUsingEWS and MigratePstTasksUsingEWS take for each item. Every public call
 * first runs Intialization, which rebuilds both shared clients when either token window has
 * passed. Calendar items are uploaded as ICS MIME through the EWS Managed API, with recurrence
 * properties set explicitly, and tasks go through Aspose. When the main save fails, an item falls
 * back to appending a TNEF mail copy into the folder, then to appending it and moving it there.
 */
using System;
using System.Collections.Generic;
using Aspose.Email.Mapi;
using Aspose.Email.Clients.Exchange.WebService;
using Microsoft.Exchange.WebServices.Data;
using Calendars_With_EWS.Helping_Repositories;
using Aspose.Email.Calendar;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;

namespace Calendars_With_EWS
{
    public class PstO365
    {
        Credentials m_DesCredentials = null;
        CreateConnectionEWS m_desConnection;
        /// <summary>
        /// Aspose client used for folder lookup and creation, task creation and both fallback
        /// uploads.
        /// </summary>
        Aspose.Email.Clients.Exchange.WebService.IEWSClient desIEWSClient;
        /// <summary>
        /// EWS Managed API client used only for the primary calendar save; it is always replaced
        /// together with the Aspose client.
        /// </summary>
        Microsoft.Exchange.WebServices.Data.ExchangeService desEwsClient;
        string m_strDestinationMailbox;

        //Initializing credentials
        public PstO365(string strClientId,
                           string strClientSecret,
                           string strTenantId,
                           string strDestinationMailbox)
        {
            m_DesCredentials = new Credentials();
            m_DesCredentials.ClientId = strClientId;
            m_DesCredentials.ClientSecret = strClientSecret;
            m_DesCredentials.TenantId = strTenantId;
            m_strDestinationMailbox = strDestinationMailbox;
            m_desConnection = new CreateConnectionEWS(m_DesCredentials);
            desIEWSClient = null;
            desEwsClient = null;
        }

        //Initializing necessary clients
        bool Intialization(ref string strError)
        {
            try
            {
                //Create clients first time or if token expired then regenerate new clients using new token
                if (m_desConnection.CheckEWSExpired() || m_desConnection.CheckIEWSExpired())
                {
                    string strDesIEWSError = "";
                    string strDesEWSError = "";

                    //Get EWS clients from destination mailbox
                    desIEWSClient = m_desConnection.GetAsposeEWSClient(m_strDestinationMailbox, ref strDesIEWSError);
                    desEwsClient = m_desConnection.GetEWSClient(m_strDestinationMailbox, ref strDesEWSError);

                    //Check is destination clients are null
                    if (desIEWSClient == null)
                    {
                        strError = "Error in getting EWS aspose client. Error message: " + strDesIEWSError;
                        return false;
                    }

                    if (desEwsClient == null)
                    {
                        strError = "Error in getting EWS client. Error message: " + strDesEWSError;
                        return false;
                    }
                }
                // Returns true without touching the clients while both deadlines are still in the
                // future.
                return true;   
            }
            catch (Exception ex)
            {
                strError = "Error in getting clients. Error message: " + ex.ToString();
            }
            return false;
        }

        //Migrating calendar using EWS
        public bool MigratePstCalendarsUsingEWS(MapiMessage mapiMessage, string strdestinationFolderUri, ref string strError)
        {
            try
            {
                if (Intialization(ref strError))
                {
                    // The shared EWS client is passed in explicitly, while the fallbacks inside
                    // use the shared Aspose field directly.
                    if (SaveCalendarToDestination(desEwsClient, strdestinationFolderUri, mapiMessage, ref strError))
                    {
                        return true;
                    }
                    else return false;
                }
            }
            catch (Exception ex)
            {
                strError = "Error in migrating mapiCalendar. Error message: " + ex.ToString();
            }
            return false;
        }

        //Get destination folder uri from source folder hierarcy
        public string GetDesFolderUriFromSourceHierarcy(List<string> folderHierarcy, bool bCalendar, ref string strDestinationFolderName, ref string strError)
        {
            try
            {
                if (Intialization(ref strError))
                {
                    string currentFolderUri = "";
                    if (bCalendar)
                    {
                        // The walk starts at the mailbox's default Calendar or Tasks folder, so
                        // every source level ends up beneath it.
                        currentFolderUri = desIEWSClient.GetMailboxInfo(m_strDestinationMailbox).CalendarUri;
                    }
                    else
                    {
                        currentFolderUri = desIEWSClient.GetMailboxInfo(m_strDestinationMailbox).TasksUri;
                    }

                    string strDestinationUri = currentFolderUri;

                    int nCount = 0;
                    // Example: ["Calendar", "Work", "2020"] maps "Calendar" to the root, then
                    // finds or creates "Work" under it and "2020" under "Work". With an empty
                    // starting name and a root named Calendar, the path reads
                    // "Calendar\Work\2020".
                    foreach (string strFolderDisplayName in folderHierarcy)
                    {
                        try
                        {
                            string strFolderName = string.Empty;
                            // Getting Destination Uri
                            if (nCount == 0)
                            {
                                if (bCalendar)
                                {
                                    // Only the first element is compared with the root's name, in
                                    // any case; a deeper folder called "Calendar" is treated as an
                                    // ordinary subfolder.
                                    if (strFolderDisplayName.ToLower().Equals("calendar", StringComparison.OrdinalIgnoreCase))
                                    {
                                        strDestinationUri = desIEWSClient.MailboxInfo.CalendarUri;
                                        strFolderName = desIEWSClient.GetFolderInfo(strDestinationUri).DisplayName;
                                    }
                                }
                                else
                                {
                                    if (strFolderDisplayName.ToLower().Equals("tasks", StringComparison.OrdinalIgnoreCase))
                                    {
                                        strDestinationUri = desIEWSClient.MailboxInfo.TasksUri;
                                        strFolderName = desIEWSClient.GetFolderInfo(strDestinationUri).DisplayName;
                                    }
                                }
                                // An empty name means the first element was not the root, so the
                                // code falls through and finds or creates it as a folder directly
                                // under the root.
                                if (!string.IsNullOrEmpty(strFolderName))
                                {
                                    strDestinationFolderName = strDestinationFolderName + strFolderName;
                                    nCount = nCount + 1;
                                    continue;
                                }
                                nCount = nCount + 1;
                            }

                            Aspose.Email.Clients.Exchange.ExchangeFolderInfo folder = null;
                            // FolderExists looks only among the direct children of the current
                            // URI, matching on display name.
                            if (!desIEWSClient.FolderExists(strDestinationUri, strFolderDisplayName, out folder))
                            {
                                Aspose.Email.Clients.Exchange.ExchangeFolderInfo createdFolder = null;
                                if (bCalendar)
                                {
                                    createdFolder = desIEWSClient.CreateFolder(strDestinationUri, strFolderDisplayName, Aspose.Email.Clients.Exchange.ExchangeFolderType.Appointment);
                                }
                                else
                                {
                                    createdFolder = desIEWSClient.CreateFolder(strDestinationUri, strFolderDisplayName, Aspose.Email.Clients.Exchange.ExchangeFolderType.Task);
                                }
                                if (createdFolder != null)
                                {
                                    strDestinationUri = createdFolder.Uri;
                                    // A backslash is added only when a name is already present, so
                                    // the first recorded level gets no leading separator.
                                    if (!string.IsNullOrEmpty(strDestinationFolderName))
                                    {
                                        strDestinationFolderName = strDestinationFolderName + @"\" + strFolderDisplayName;
                                    }
                                    else
                                    {
                                        strDestinationFolderName = strDestinationFolderName + strFolderDisplayName;
                                    }
                                }
                            }
                            else if (folder != null)
                            {
                                strDestinationUri = folder.Uri;
                                if (!string.IsNullOrEmpty(strDestinationFolderName))
                                {
                                    strDestinationFolderName = strDestinationFolderName + @"\" + strFolderDisplayName;
                                }
                                else
                                {
                                    strDestinationFolderName = strDestinationFolderName + strFolderDisplayName;
                                }
                            }
                            else
                            {
                                // The lookup reported a match but returned no folder info, so the
                                // walk stops instead of guessing a URI.
                                strError = "Existing folder found null.";
                                return null;
                            }
                        }
                        catch (Exception ex)
                        {
                            // A failure at any level aborts the whole walk and returns null rather
                            // than a partial URI.
                            strError = "Error in creating destination folder.Error message: " + ex.ToString();
                            return null;
                        }
                    }
                    // An empty hierarchy returns the root Calendar or Tasks URI unchanged.
                    return strDestinationUri;
                }
            }
            catch (Exception ex)
            {
                strError = "Catch error in creating destination folder.Error message: " + ex.ToString();
            }
            return null;
        }

        //Actual process of saving calendar item at destination mailbox
        bool SaveCalendarToDestination(ExchangeService desEwsClient,
                                                  string strDesCalendarFolUri,
                                                  MapiMessage message,
                                                  ref string strError)
        {
            try
            {
                // Three rounds in total. Each round tries the EWS MIME save, then an Aspose append
                // into the folder, then an append followed by a move, with 5-second pauses between
                // methods.
                for (int nAttempt = 0; nAttempt < 3; nAttempt++)
                {
                    try
                    {
                        string rstrError = "";
                        // The cast throws for anything that is not a calendar item, which sends
                        // the round straight to the TNEF fallbacks.
                        MapiCalendar mapiCalendar = (MapiCalendar)message.ToMapiMessageItem();

                        //Align the clip range with the recurrence dates
                        if (mapiCalendar.Recurrence != null && mapiCalendar.Recurrence.RecurrencePattern != null)
                        {
                            // This must run before GetRecurPatternDetail, which reads ClipEnd
                            // back. As a result ClipEndDateTime and RecurenceEndDateTime both come
                            // from the same EndDate and differ only in how they are formatted.
                            mapiCalendar.Recurrence.ClipStart = mapiCalendar.Recurrence.RecurrencePattern.StartDate;
                            mapiCalendar.Recurrence.ClipEnd = mapiCalendar.Recurrence.RecurrencePattern.EndDate;
                        }

                        //Stream will get updated timezone
                        MemoryStream stream = new MemoryStream();

                        //Save updated mapi message to stream
                        mapiCalendar.Save(stream, AppointmentSaveFormat.Ics);

                        // If reading the details throws early, the object keeps its defaults with
                        // IsReccurence false, and the item is saved without the UNTIL rewrite or
                        // the extended properties.
                        CRecurrencePatternDetail crecurrencePatternDetails = GetRecurPatternDetail(mapiCalendar,ref rstrError);

                        //Need to add remove some unwanted string from calendar
                        byte[] calBytes = RemoveSomeCharaters("METHOD:REQUEST", stream.ToArray(), crecurrencePatternDetails, ref strError);

                        // Null means the text rewrite threw; the round then ends with no pause and
                        // no fallback, and the loop starts the next round.
                        if (calBytes != null)
                        {
                            //Create calendar item
                            Microsoft.Exchange.WebServices.Data.Appointment destMail = new Microsoft.Exchange.WebServices.Data.Appointment(desEwsClient);
                            // The ICS text becomes the item's MIME content, so the server builds
                            // the appointment from it when it saves.
                            destMail.MimeContent = new MimeContent("UTF-8", calBytes);

                            try
                            {
                                // Set only for recurring items. Any failure here is swallowed, so
                                // the item is still saved with the ICS content alone.
                                if (crecurrencePatternDetails.IsReccurence)
                                {
                                    ExtendedPropertyDefinition PidLidRecurrenceType = new ExtendedPropertyDefinition(DefaultExtendedPropertySet.Appointment, Convert.ToInt32("8231", 16), Microsoft.Exchange.WebServices.Data.MapiPropertyType.Integer);
                                    // Type holds the 0 to 4 code chosen in GetRecurPatternDetail
                                    // from the pattern frequency.
                                    destMail.SetExtendedProperty(PidLidRecurrenceType, crecurrencePatternDetails.Type);

                                    ExtendedPropertyDefinition PidLidRecurrencePattern = new ExtendedPropertyDefinition(DefaultExtendedPropertySet.Appointment, Convert.ToInt32("8232", 16), Microsoft.Exchange.WebServices.Data.MapiPropertyType.String);
                                    destMail.SetExtendedProperty(PidLidRecurrencePattern, crecurrencePatternDetails.Pattern);

                                    ExtendedPropertyDefinition PidTagMessageHint = new ExtendedPropertyDefinition(Convert.ToInt32("1080", 16), Microsoft.Exchange.WebServices.Data.MapiPropertyType.Integer);
                                    destMail.SetExtendedProperty(PidTagMessageHint, Convert.ToInt32("401", 16));
                                }
                            }
                            catch (Exception)
                            {
                            }

                            //Save item in destination calendar folder
                            string strFirstPart = strDesCalendarFolUri.Substring(0, strDesCalendarFolUri.IndexOf(":"));
                            // The URI is split at its first colon, and the leading number is the
                            // length of the id that follows. Example: "4:ABCDxyz" gives
                            // strFirstPart "4" and strSecondPart "ABCD". A URI without a colon
                            // makes Substring throw, which leads to the fallbacks.
                            string strSecondPart = strDesCalendarFolUri.Substring(strDesCalendarFolUri.IndexOf(":") + 1, Convert.ToInt32(strFirstPart));

                            // SendToNone stores the appointment without sending meeting requests
                            // to its attendees.
                            destMail.Save(new FolderId(strSecondPart), SendInvitationsMode.SendToNone);
                            return true;
                        }
                    }
                    catch (Exception ex)
                    {
                        // First fallback: after a 5-second pause, a TNEF mail copy of the original
                        // message is appended directly to the folder URI.
                        Thread.Sleep(5000);
                        try
                        {
                            MailConversionOptions mailConversionOptions = new MailConversionOptions() { ConvertAsTnef = true };
                            Aspose.Email.MailMessage destCopyOfMessage = message.ToMailMessage(mailConversionOptions);
                            desIEWSClient.AppendMessage(strDesCalendarFolUri, destCopyOfMessage);
                            return true;

                        }
                        catch (Exception ex1)
                        {
                            // Second fallback: the copy is appended without a folder, then moved
                            // into the target folder by the id that the append returns.
                            Thread.Sleep(5000);
                            try
                            {
                                MailConversionOptions mailConversionOptions = new MailConversionOptions() { ConvertAsTnef = true };
                                Aspose.Email.MailMessage destCopyOfMessage = message.ToMailMessage(mailConversionOptions);
                                string strAppendedId = desIEWSClient.AppendMessage(destCopyOfMessage);
                                desIEWSClient.MoveItem(strAppendedId, strDesCalendarFolUri);
                                return true;
                            }
                            catch (Exception ex2)
                            {
                                // Only when all three methods fail is the error recorded; the loop
                                // then starts another round, so strError holds the last round's
                                // failure.
                                strError = " Inside catch error in creating calendar item in destination. Error message: " + ex2.ToString();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Reached only if something outside the per-round handlers throws.
                strError = "Catch error in creating calendar item in destination. Error message: " + ex.ToString();
            }
            return false;
        }

        //Remove unwanted characters from ICS byte
        byte[] RemoveSomeCharaters(string strCharToRemove, byte[] calBytes, ref string strError)
        {
            try
            {
                string strCalendarContent = Encoding.UTF8.GetString(calBytes);
                if (strCalendarContent.IndexOf(strCharToRemove) != 1)
                {
                    strCalendarContent = strCalendarContent.Replace(strCharToRemove, "");
                    return Encoding.UTF8.GetBytes(strCalendarContent);
                }
                else
                    return calBytes;
            }
            catch (Exception ex)
            {
                strError = "Catch error in removing string form calendar bytes. Error message: " + ex.ToString();
            }
            return null;
        }

        /// <summary>
        /// Same removal, but for recurring items it first rewrites the date-only UNTIL value that
        /// is built from ClipEndDateTime into the date-time form built from RecurenceEndDateTime.
        /// </summary>
        byte[] RemoveSomeCharaters(string strCharToRemove, byte[] calBytes, CRecurrencePatternDetail recurrencePatternDetailObj, ref string strError)
        {
            try
            {
                string strCalendarContent = Encoding.UTF8.GetString(calBytes);
                if (recurrencePatternDetailObj.IsReccurence)
                {
                    string strIndex1 = ";UNTIL=" + recurrencePatternDetailObj.ClipEndDateTime.ToString("yyyyMMdd"); //ex 20201006
                    string strIndex2 = ";UNTIL=" + recurrencePatternDetailObj.RecurenceEndDateTime.ToString("yyyyMMdd'T'HHmmss"); //ex 20201006T184000

                    // If the date-only form is not in the text, the recurrence rule is left as
                    // saved.
                    if (strCalendarContent.IndexOf(strIndex1) != -1)
                    {
                        strCalendarContent = strCalendarContent.Replace(strIndex1, strIndex2);
                    }
                }

                if (strCalendarContent.IndexOf(strCharToRemove) != 1)
                {
                    // Replace removes every occurrence of the text, not just the first.
                    strCalendarContent = strCalendarContent.Replace(strCharToRemove, "");
                    return Encoding.UTF8.GetBytes(strCalendarContent);
                }
                else
                    return calBytes;
            }
            catch (Exception ex)
            {
                strError = "Catch error in removing string form calendar bytes. Error message: " + ex.ToString();
            }
            return null;
        }

        //Migrating tasks using EWS
        public bool MigratePstTasksUsingEWS(MapiMessage message, string strdestinationFolderUri, ref string strError)
        {
            try
            {
                if (Intialization(ref strError))
                {
                    // Uses the shared Aspose client, so Intialization must have succeeded first.
                    if (PstTaskTo365(strdestinationFolderUri, message, ref strError))
                    {
                        return true;
                    }
                    else return false;
                }
            }
            catch (Exception ex)
            {
                strError = "Error in migrating mapiTask. Error message: " + ex.ToString();
            }
            return false;
        }

        //Actual process of saving task item at destination mailbox
        bool PstTaskTo365(string strDesTaskFolUri, MapiMessage message, ref string strError)
        {
            try
            {
                // Same three-round fallback chain as the calendar save, but the primary path
                // creates the task through Aspose from the MapiTask itself.
                for (int nAttempt = 0; nAttempt < 3; nAttempt++)
                {
                    try
                    {
                        // The cast throws for non-task items, which moves straight to the TNEF
                        // append fallbacks.
                        MapiTask mapiTask = (MapiTask)message.ToMapiMessageItem();
                        desIEWSClient.CreateItem(strDesTaskFolUri, mapiTask);
                        return true;
                    }
                    catch (Exception ex)
                    {
                        Thread.Sleep(5000);
                        try
                        {
                            MailConversionOptions mailConversionOptions = new MailConversionOptions() { ConvertAsTnef = true };
                            Aspose.Email.MailMessage destMessage = message.ToMailMessage(mailConversionOptions);
                            desIEWSClient.AppendMessage(strDesTaskFolUri, destMessage);
                            return true;
                        }
                        catch (Exception ex1)
                        {
                            Thread.Sleep(5000);
                            try
                            {
                                MailConversionOptions mailConversionOptions = new MailConversionOptions() { ConvertAsTnef = true };
                                Aspose.Email.MailMessage destMessage = message.ToMailMessage(mailConversionOptions);
                                string strAppendedId = desIEWSClient.AppendMessage(destMessage);
                                desIEWSClient.MoveItem(strAppendedId, strDesTaskFolUri);
                                return true;
                            }
                            catch (Exception ex2)
                            {
                                // Recorded only after all three methods fail in a round, before
                                // the next round begins.
                                strError = " Inside catch error in creating task item in destination. Error message: " + ex2.ToString();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                strError = "Catch error in creating task item in destination. Error message: " + ex.ToString();
            }
            return false;
        }

        //Get recurrence pattern detail
        CRecurrencePatternDetail GetRecurPatternDetail(MapiCalendar mapiCalendar, ref string rstrError)
        {
            // Created before the try block, so a failure still returns an object holding whatever
            // was filled in so far.
            CRecurrencePatternDetail crecurrencePatternDetails = new CRecurrencePatternDetail();
            try
            {
                Guid pspuidCommon = new Guid("00062002-0000-0000-C000-000000000046");
                if (mapiCalendar.Recurrence != null && mapiCalendar.Recurrence.RecurrencePattern != null)
                {
                    foreach (MapiNamedProperty mapiNamedProperty in mapiCalendar.NamedProperties.Values)
                    {
                        // Named properties are matched on both this set GUID and NameId "8232". If
                        // several match, the last one wins; if none match, Pattern stays null.
                        if (mapiNamedProperty.Guid == pspuidCommon && mapiNamedProperty.NameId == "8232")
                        {
                            MapiProperty mapiProperty = mapiCalendar.Properties[mapiNamedProperty.Tag];
                            crecurrencePatternDetails.Pattern = mapiProperty.GetString();
                        }
                    }

                    // Frequency is mapped to a numeric type: Daily 1, Weekly 2, Monthly 3, Yearly
                    // 4, and any other frequency 0. A weekly series therefore sets the extended
                    // property to 2.
                    if (mapiCalendar.Recurrence.RecurrencePattern.Frequency == Aspose.Email.Mapi.MapiCalendarRecurrenceFrequency.Daily)
                    {
                        crecurrencePatternDetails.Type = 1;
                    }
                    else if (mapiCalendar.Recurrence.RecurrencePattern.Frequency == Aspose.Email.Mapi.MapiCalendarRecurrenceFrequency.Weekly)
                    {
                        crecurrencePatternDetails.Type = 2;
                    }
                    else if (mapiCalendar.Recurrence.RecurrencePattern.Frequency == Aspose.Email.Mapi.MapiCalendarRecurrenceFrequency.Monthly)
                    {
                        crecurrencePatternDetails.Type = 3;
                    }
                    else if (mapiCalendar.Recurrence.RecurrencePattern.Frequency == Aspose.Email.Mapi.MapiCalendarRecurrenceFrequency.Yearly)
                    {
                        crecurrencePatternDetails.Type = 4;
                    }
                    else
                    {
                        crecurrencePatternDetails.Type = 0;
                    }
                    // Set only after all other fields are filled, so an exception earlier leaves
                    // IsReccurence false and the caller skips recurrence handling.
                    crecurrencePatternDetails.IsReccurence = true;
                    crecurrencePatternDetails.RecurenceEndDateTime = mapiCalendar.Recurrence.RecurrencePattern.EndDate;
                    // Holds the ClipEnd that SaveCalendarToDestination has just set, and is used
                    // only to build the date-only UNTIL text to search for.
                    crecurrencePatternDetails.ClipEndDateTime = mapiCalendar.Recurrence.ClipEnd;
                }
                else
                {
                    crecurrencePatternDetails.IsReccurence = false;
                }
            }
            catch (Exception ex)
            {
                rstrError = ex.ToString();
            }
            return crecurrencePatternDetails;
        }
    }

    /// <summary>
    /// Carries the values read by GetRecurPatternDetail to the UNTIL rewrite and to the
    /// extended-property step of the calendar save.
    /// </summary>
    public class CRecurrencePatternDetail
    {
        public string Pattern { get; set; }
        public int Type { get; set; }
        public bool IsReccurence { get; set; }
        public DateTime ClipEndDateTime { get; set; }
        public DateTime RecurenceEndDateTime { get; set; }
    }
}
