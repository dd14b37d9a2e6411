/*
 * Migrates calendar and task items, held as Aspose MapiMessage objects, into folders of one
 * Exchange Online mailbox over EWS. A CreateConnectionEWS instance supplies two clients, an Aspose
 * IEWSClient and a managed ExchangeService. Every public method calls Intialization first, which
 * rebuilds both clients when either has passed its 40-minute window. Callers first resolve or
 * create the destination folder path with GetDesFolderUriFromSourceHierarcy, then pass each
 * message with the returned URI to MigratePstCalendarsUsingEWS or MigratePstTasksUsingEWS. Each
 * save tries one upload route and then two Aspose append routes, for up to three rounds, and
 * failures come back as false or null with text in the ref error string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Calendars_With_EWS.Helping_Repositories;
using System.Net.Security;
using System.IO;
using Aspose.Email.Clients.Exchange;
using Aspose.Email.Clients.Exchange.WebService;
using Microsoft.Exchange.WebServices.Data;
using Aspose.Email.Mapi;
using Newtonsoft.Json.Linq;
using System.Windows.Forms;

namespace Calendars_With_EWS
{
    public class PstO365
    {
        private string m_strDestinationMailbox;
        Credentials m_DesCredentials;

        CreateConnectionEWS m_desConnection;

        /// <summary>
        /// Aspose client, used for folder lookup and creation, task creation and every fallback
        /// upload.
        /// </summary>
        IEWSClient desIEWSClient;
        /// <summary>
        /// Managed EWS client, used only for the first calendar upload route.
        /// </summary>
        ExchangeService desEwsClient;

        public PstO365(string strClientId, string strClientSecret,
                                string strTenantId, string strDestinationMailbox)
        {
            m_DesCredentials = null;
            m_DesCredentials = new Credentials();
            m_DesCredentials.ClientId = strClientId;
            m_DesCredentials.ClientSecret = strClientSecret;
            m_DesCredentials.TenantId = strTenantId;

            m_strDestinationMailbox = strDestinationMailbox;

            // The connection object owns the credentials and the expiry stamps. Its stamps start
            // expired, so both clients stay null until the first public call builds them.
            m_desConnection = new CreateConnectionEWS(m_DesCredentials);

            desIEWSClient = null;
            desEwsClient = null;
        }

        /// <summary>
        /// Rebuilds both clients together whenever either reports expiry; when neither has expired
        /// it returns true without any server call. A null Aspose client is reported before a null
        /// EWS client, and a failed build leaves the stamps expired, so the next call tries again.
        /// </summary>
        private bool Intialization(ref string strError)
        {
            try
            {
                if (m_desConnection.CheckEWSExpired() || m_desConnection.CheckIEWSExpired())
                {
                    string strIEWSgetErrorMsg = "";
                    string strEWSgetErrorMsg = "";
                    desIEWSClient = m_desConnection.GetAsposeEWSClient(m_strDestinationMailbox, ref strIEWSgetErrorMsg);
                    desEwsClient = m_desConnection.GetEWSClient(m_strDestinationMailbox, ref strEWSgetErrorMsg);

                    if (desIEWSClient == null)
                    {
                        strError = "Error in getting EWS aspose client. Error message: " + strIEWSgetErrorMsg;
                        return false;
                    }
                    if (desEwsClient == null)
                    {
                        strError = "Error in getting EWS client. Error message: " + strEWSgetErrorMsg;
                        return false;
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                strError = "Error in getting clients. Error message: " + ex.ToString();
            }
            return false;
        }

        /// <summary>
        /// Refreshes the clients, then uploads one calendar message. The folder URI is expected in
        /// the length-prefixed form that SaveCalendarToDestination parses.
        /// </summary>
        public bool MigratePstCalendarsUsingEWS(MapiMessage mapiMessage, string strdestinationFolderUri, ref string strError)
        {
            try
            {
                if (Intialization(ref strError) == false)
                    return false;
                
                if (SaveCalendarToDestination(desEwsClient, strdestinationFolderUri, mapiMessage, ref strError) == false)
                    return false;

                return true;
            }
            catch (Exception ex)
            {
                strError = "Error in migrating mapiCalendar. Error message: " + ex.ToString();
            }
            return false;
        }

        /// <summary>
        /// Maps a source folder path onto the destination mailbox and returns the URI of its last
        /// folder, creating missing folders as Calendar or Tasks type. The path is appended with
        /// backslashes onto whatever strDestinationFolderName held. Example with an empty name and
        /// ["Calendar", "Work", "Team"]: the first entry maps to the root and adds the root's
        /// display name. Work and Team are then found or created in turn, giving
        /// "Calendar\Work\Team" if the root is displayed as Calendar, and the method returns Team's
        /// URI.
        /// </summary>
        public string GetDesFolderUriFromSourceHierarcy(List<string> folderHierarcy, bool bCalendar, ref string strDestinationFolderName, ref string strError)
        {
            try
            {
                if (Intialization(ref strError) == false)
                    return null;

                string strCurDesUri = "";
                if (bCalendar)
                {
                    // The mailbox's default Calendar or Tasks folder is the starting parent for
                    // the walk.
                    strCurDesUri = desIEWSClient.GetMailboxInfo(m_strDestinationMailbox).CalendarUri;
                }
                else
                {
                    strCurDesUri = desIEWSClient.GetMailboxInfo(m_strDestinationMailbox).TasksUri;
                }

                int iCount = 0;
                foreach (var strFolder in folderHierarcy)
                {
                    try
                    {
                        string strDesRootFolderName = string.Empty;
                        // Only the first entry can map to the root. If it names the default
                        // Calendar or Tasks folder, case-insensitively, it reuses that folder
                        // instead of creating a child. Otherwise it falls through and is treated
                        // as an ordinary subfolder of the root.
                        if (iCount == 0)
                        {
                            if (bCalendar)
                            {
                                if (strFolder.ToLower().Equals("calendar", StringComparison.OrdinalIgnoreCase))
                                {
                                    strCurDesUri = desIEWSClient.MailboxInfo.CalendarUri;
                                    strDesRootFolderName = desIEWSClient.GetFolderInfo(strCurDesUri).DisplayName;
                                }
                            }
                            else
                            {
                                if (strFolder.ToLower().Equals("tasks", StringComparison.OrdinalIgnoreCase))
                                {
                                    strCurDesUri = desIEWSClient.MailboxInfo.TasksUri;
                                    strDesRootFolderName = desIEWSClient.GetFolderInfo(strCurDesUri).DisplayName;
                                }
                            }

                            if(string.IsNullOrEmpty(strDesRootFolderName) == false)
                            {
                                strDestinationFolderName += strDesRootFolderName;
                                iCount = iCount + 1;
                                // Skips the lookup below, since the root folder already exists and
                                // is now the current parent.
                                continue;
                            }
                            else
                            {
                                iCount = iCount + 1;
                            }
                        }
                        ExchangeFolderInfo folderObj;
                        // Looks the name up under the current parent URI; folderObj is filled when
                        // the folder is found.
                        bool bIsExist = desIEWSClient.FolderExists(strCurDesUri, strFolder, out folderObj);
                        if (bIsExist == false)
                        {
                            ExchangeFolderInfo desFolderInfo = null;

                            if (bCalendar)
                                desFolderInfo = desIEWSClient.CreateFolder(strCurDesUri, strFolder, ExchangeFolderType.Calendar);
                            else
                                desFolderInfo = desIEWSClient.CreateFolder(strCurDesUri, strFolder, ExchangeFolderType.Tasks);

                            if (desFolderInfo != null)
                            {
                                strCurDesUri = desFolderInfo.Uri;
                                // A separator is added only when the name already holds text, so
                                // an empty starting name gets no leading backslash.
                                if (string.IsNullOrEmpty(strDestinationFolderName) == false)
                                {
                                    strDestinationFolderName += @"\" + strFolder;
                                }
                                else
                                {
                                    strDestinationFolderName += strFolder;
                                }
                            }
                        }
                        else
                        {
                            if (folderObj != null)
                            {
                                strCurDesUri = folderObj.Uri;
                                if (string.IsNullOrEmpty(strDestinationFolderName) == false)
                                {
                                    strDestinationFolderName += @"\" + strFolder;
                                }
                                else
                                {
                                    strDestinationFolderName += strFolder;
                                }
                            }
                            else
                            {
                                // An existing folder reported without info gives no URI to descend
                                // into, so the whole walk stops.
                                strError = "Existing folder found null.";
                                return null;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        strError = "Error in creating destination folder.Error message: " + ex.ToString();
                        return null;
                    }
                }
                // With an empty list this is the root Calendar or Tasks URI.
                return strCurDesUri;
            }
            catch (Exception ex)
            {
                strError = "Catch error in creating destination folder.Error message: " + ex.ToString();
            }
            return null;
        }

        /// <summary>
        /// Tries up to three rounds to store one calendar message. The first route saves the
        /// message as ICS, strips METHOD:REQUEST and uploads it through the managed client as an
        /// Appointment with SendToNone, so no invitations go out. If that throws, including a
        /// failed MapiCalendar cast for a non-calendar message, it waits 5 s and falls back to two
        /// Aspose append routes. A round where every route fails records only the last error, and
        /// the worst case is about 30 s of sleeping.
        /// </summary>
        private bool SaveCalendarToDestination(ExchangeService desEwsClient,
            string strDesCalendarFolUri, MapiMessage message, ref string strError)
        {
            try
            {
                for (int iAttemptio = 0; iAttemptio < 3; iAttemptio++)
                {
                    try
                    {
                        var mapiCalendarItem = (MapiCalendar)message.ToMapiMessageItem();
                        MemoryStream memoStream = new MemoryStream();
                        mapiCalendarItem.Save(memoStream, Aspose.Email.Calendar.AppointmentSaveFormat.Ics);
                        byte[] bytes = RemoveSomeCharaters("METHOD:REQUEST",
                                                        memoStream.ToArray(), ref strError);
                        // When stripping fails, bytes is null and the round ends with no upload
                        // and no pause, leaving the error set by RemoveSomeCharaters.
                        if (bytes != null)
                        {
                            Appointment appt = new Appointment(desEwsClient);
                            appt.MimeContent = new MimeContent("UTF-8", bytes);

                            // The folder URI is read as a character count, a colon, then the EWS
                            // folder ID. For example, "5:ABCDE" gives a count of 5 and the ID
                            // "ABCDE". A URI with no colon or a non-numeric prefix throws, which
                            // sends the round to the fallbacks.
                            string strCountLength = strDesCalendarFolUri.Substring(0, strDesCalendarFolUri.IndexOf(':'));
                            string strLeng = strDesCalendarFolUri.Substring(strDesCalendarFolUri.IndexOf(':') + 1, 
                                                        Convert.ToInt32(strCountLength));
                            appt.Save(new FolderId(strLeng), SendInvitationsMode.SendToNone);
                            return true;
                        }
                    }
                    catch (Exception)
                    {
                        System.Threading.Thread.Sleep(5000);
                        try
                        {
                            // First fallback: convert the message to a MailMessage with
                            // ConvertAsTnef set and append it straight into the target folder
                            // through the Aspose client built by Intialization.
                            Aspose.Email.MailMessage msg = message.ToMailMessage(new MailConversionOptions() { ConvertAsTnef = true });
                            desIEWSClient.AppendMessage(strDesCalendarFolUri, msg);
                            return true;
                        }
                        catch (Exception)
                        {
                            System.Threading.Thread.Sleep(5000);
                            try
                            {
                                // Second fallback: append without a folder, then move the returned
                                // item ID into the target folder.
                                Aspose.Email.MailMessage msg = message.ToMailMessage(new MailConversionOptions() { ConvertAsTnef = true });
                                string strId = desIEWSClient.AppendMessage(msg);
                                desIEWSClient.MoveItem(strId, strDesCalendarFolUri);
                                return true;
                            }
                            catch (Exception ex2)
                            {
                                strError = " Inside catch error in creating calendar item in destination. Error message: " + ex2.ToString();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                strError = "Catch error in creating calendar item in destination. Error message: " + ex.ToString();
            }
            return false;
        }
        /// <summary>
        /// Works on the ICS text as UTF-8. Any exception yields null and an error message, which
        /// the caller treats as a failed round.
        /// </summary>
        private byte[] RemoveSomeCharaters(string strCharToRemove, byte[] calBytes, ref string strError)
        {
            try
            {
                string strEml = Encoding.UTF8.GetString(calBytes);

                if (strEml.IndexOf(strCharToRemove) != 1)
                {
                    // Replace removes every occurrence, not just the first, and re-encoding as
                    // UTF-8 matches the charset given to MimeContent.
                    strEml = strEml.Replace(strCharToRemove, "");
                    return Encoding.UTF8.GetBytes(strEml);
                }
                else
                {
                    return calBytes;
                }
            }
            catch (Exception ex)
            {
                strError = "Catch error in removing string form calendar bytes. Error message: " + ex.ToString();
            }
            return null;
        }

        /// <summary>
        /// Follows the calendar flow: it refreshes the clients, then stores one task message in the
        /// given folder URI.
        /// </summary>
        public bool MigratePstTasksUsingEWS(MapiMessage message, string strdestinationFolderUri, ref string strError)
        {
            try
            {
                if (Intialization(ref strError) == false)
                    return false;

                if (PstTaskTo365(strdestinationFolderUri, message, ref strError) == false)
                    return false;

                return true;
            }
            catch (Exception ex)
            {
                strError = "Error in migrating mapiTask. Error message: " + ex.ToString();
            }
            return false;
        }
        /// <summary>
        /// Tries up to three rounds to store one task. Each round first casts the message to a
        /// MapiTask and creates it in the folder through the Aspose client. On failure it waits 5 s
        /// and appends a TNEF MailMessage into the folder, and if that fails it waits another 5 s,
        /// appends without a folder and moves the item. A round where every route fails records the
        /// last error and the next round starts at once.
        /// </summary>
        private bool PstTaskTo365(string strDesTaskFolUri, MapiMessage message, ref string strError)
        {
            try
            {
                for (int iAttemptio = 0; iAttemptio < 3; iAttemptio++)
                {
                    try
                    {
                        var mapiTaskItem = (MapiTask)message.ToMapiMessageItem();

                        desIEWSClient.CreateItem(strDesTaskFolUri, mapiTaskItem);
                        return true;
                    }
                    catch (Exception)
                    {
                        System.Threading.Thread.Sleep(5000);
                        try
                        {
                            Aspose.Email.MailMessage msg = message.ToMailMessage(new MailConversionOptions() { ConvertAsTnef = true });
                            desIEWSClient.AppendMessage(strDesTaskFolUri, msg);
                            return true;
                        }
                        catch (Exception)
                        {
                            System.Threading.Thread.Sleep(5000);
                            try
                            {
                                Aspose.Email.MailMessage msg = message.ToMailMessage(new MailConversionOptions() { ConvertAsTnef = true });
                                string strId = desIEWSClient.AppendMessage(msg);
                                desIEWSClient.MoveItem(strId, strDesTaskFolUri);
                                return true;
                            }
                            catch (Exception ex2)
                            {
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
    }
}
