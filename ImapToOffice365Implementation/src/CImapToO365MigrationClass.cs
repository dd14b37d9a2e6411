/*
 * Copies each mapped IMAP mailbox into its destination cloud mailbox through three nested layers.
 * StartMigration runs mailboxes on pool tasks gated by a semaphore. MigrateImapMailbox connects,
 * renews the Graph token, checks the destination user and starts one task per folder that passes
 * the filters. MigrateFoldersMessages pairs a reader task, which fetches and converts messages,
 * with a writer loop that uploads them, joined by a BlockingCollection. Two timers poll the stored
 * job state every two seconds: one toggles the shared volatile pause flag and one cancels the
 * shared CancellationTokenSource on abort. Every loop checks both between steps, and failing calls
 * are retried a few times, each retry first passing through checkNetwork.
 */
namespace ImapToOffice365Implementation
{
  using Aspose.Email.Mapi;
  using Chilkat;
  using CCommonClass;
  using GraphHandler;
  using GraphTokenGenrator;
  using ReadWriteXml;
  using System;
  using System.Collections.Concurrent;
  using System.Collections.Generic;
  using System.IO;
  using System.Linq;
  using System.Net.NetworkInformation;
  using System.Text;
  using System.Threading;
  using System.Threading.Tasks;
  using Task = System.Threading.Tasks.Task;
  using MailMessage = Aspose.Email.MailMessage;

  /// <summary>
  /// Holds one migration job: the mappings, the filter settings, the job identifiers and the pause
  /// and cancellation state that every mailbox, folder, reader and writer task of the job reads.
  /// </summary>
  public class CImapToO365MigrationClass
  {
    /// <summary>
    /// Only stores its arguments; nothing connects or starts until StartMigration is called.
    /// </summary>
    public CImapToO365MigrationClass(List<CLoud_Interfaces.IMapping> mappingList, CLoud_Interfaces.ISourceFilter ImapO365filter, string strProjectId, string strJobId, string strSessionId, CCommonClass.ILicenseValidator licenseValidator)
    {
      m_MappingList = mappingList;
      m_ImapO365filter = ImapO365filter;
      m_strProjectId = strProjectId;
      m_strJobId = strJobId;
      m_strSessionId = strSessionId;
      m_licenseValidator = licenseValidator;
    }

    /// <summary>
    /// Starts both polling timers before any mailbox, so pause and abort work from the first step,
    /// then blocks the calling thread until every mailbox task has finished before writing the
    /// job-level "Completed" summary.
    /// </summary>
    public void StartMigration(ref string strErrorMessage)
    {
      try
      {
        CreateTimer();
        CreateTimerTOKillProcess();
        // Loads the embedded library license before any message is converted to a MapiMessage,
        // because every conversion happens inside tasks started after this point.
        ValidateLicense();
        List<Task> lsttask = new List<Task>();
        if (m_MappingList.Count > 0)
        {
          // One mapping gives a semaphore of 1, so it runs alone; any larger list gives 2. With
          // five mappings, for example, two run at once and the loop waits on the third until one
          // of them releases.
          int minCount = 0; int maxConcurency = 0;
          if (m_MappingList.Count == 1)
          {
            minCount = 1;
            maxConcurency = 1;
          }
          else
          {
            minCount = 2;
            maxConcurency = 2;
          }
          Semaphore SemaphoreForImapControl = new Semaphore(minCount, maxConcurency);
          // A single progress writer is shared by every mailbox and folder task of the job, so all
          // status rows go through this one object from many threads.
          CImapToO365ReadWriteMigrationDetail migrationDetailObj = new CImapToO365ReadWriteMigrationDetail(m_strProjectId, m_strJobId, m_strSessionId);
          foreach (var mailbox in m_MappingList)
          {
            try
            {
              // Cancellation is only checked before starting the next mailbox; mailboxes already
              // running watch the token on their own.
              if (m_cancellationTokenSource.IsCancellationRequested)
              {
                break;
              }
              else
              {
                string strErrorDesc = string.Empty;
                var lstobj = new List<String> { mailbox.GetSourceObject().GetName() };
                // The summary row is written before the member check, so a mailbox refused by the
                // license still has a row to mark as failed.
                migrationDetailObj.WriteMigrationSummary(mailbox);
                // Each source name is registered with the license validator one at a time. On
                // refusal the mailbox is marked Failed with the validator's reason and no task
                // starts for it.
                if (m_licenseValidator.AddMembers(lstobj, ref strErrorDesc))
                {
                  var strMigrationLogName = Path.GetFileNameWithoutExtension(mailbox.GetSourceObject().GetName()) + "_" + Path.GetFileNameWithoutExtension(mailbox.GetDestinationObject().GetUserEmailId()) + ".txt";
                  var cMigrationLogs = new CCommonClass.CMigrationLogs(m_strProjectId, m_strJobId, m_strSessionId, strMigrationLogName);
                  // WaitOne blocks the foreach itself, so the loop does not move on to the next
                  // mapping until a slot is free; the Release in the task's finally returns the
                  // slot even if the migration throws.
                  SemaphoreForImapControl.WaitOne();
                  // The lambda captures the foreach variable, which C# creates fresh for each
                  // iteration, so each task works on its own mapping.
                  lsttask.Add(Task.Run(() =>
                  {
                    try
                    {
                      try
                      {
                        MigrateImapMailbox(mailbox, migrationDetailObj, cMigrationLogs);
                      }
                      catch (Exception new_ex)
                      {
                        cMigrationLogs.WriteMigrationLogs("Error occurred in catch thread while migrating mailbox." + "\r\n" + new_ex.ToString());
                      }
                    }
                    finally
                    {
                      SemaphoreForImapControl.Release();
                    }
                  }));
                }
                else
                {
                  // Marks only this mailbox as failed; the job goes on with the remaining
                  // mappings.
                  migrationDetailObj.updateMigrationSummary(mailbox.GetSourceObject().GetName(), strErrorDesc, "Running", "Failed", DateTime.Now.ToString());
                }
              }
            }
            catch (Exception ex)
            {
              string ss = ex.Message;
            }
          }//close foreach
          // Waits for the mailbox tasks that were started; a mapping skipped by cancellation or
          // refused by the license has no task in this list.
          var allTasks = Task.WhenAll(lsttask);
          allTasks.Wait();
          migrationDetailObj.updateMigrationSummary(string.Empty, string.Empty, "Completed", string.Empty, string.Empty);
        }
      }
      catch (Exception ex)
      {
        string ss = ex.Message;
      }
      finally
      {
        // The job is over: nothing is left to pause or abort, and the polls must not write its
        // state again.
        m_timerToTrackPauseAndResume?.Dispose();
        m_timerToKillProcess?.Dispose();
      }
    }

    /// <summary>
    /// Mappings and filter are read by all tasks and are only assigned in the constructor.
    /// </summary>
    private List<CLoud_Interfaces.IMapping> m_MappingList = null;
    private CLoud_Interfaces.ISourceFilter m_ImapO365filter = null;
    /// <summary>
    /// Written by the pause timer thread and read by worker threads, hence volatile; JobPaused
    /// spins on it.
    /// </summary>
    private volatile bool m_bIsPaused = false;
    /// <summary>
    /// Cancelled only by KillJob on an abort request; all loops test IsCancellationRequested
    /// instead of passing the token to the tasks.
    /// </summary>
    private volatile CancellationTokenSource m_cancellationTokenSource = new CancellationTokenSource();
    /// <summary>
    /// The fields keep the two timers reachable, so they keep firing for the life of this object.
    /// </summary>
    private System.Threading.Timer m_timerToTrackPauseAndResume = null;
    private System.Threading.Timer m_timerToKillProcess = null;
    private volatile string m_strProjectId = String.Empty;
    private volatile string m_strJobId = String.Empty;
    private volatile string m_strSessionId = String.Empty;
    private volatile CCommonClass.ILicenseValidator m_licenseValidator = null;

    /// <summary>
    /// Runs one mailbox: IMAP login, token renewal, destination user check, then one task per
    /// folder. Each failed precondition ends in a "Failed" summary for the mailbox, and a mailbox
    /// whose checks pass is marked "Completed" after all of its folder tasks end.
    /// </summary>
    private void MigrateImapMailbox(CLoud_Interfaces.IMapping mailbox, CImapToO365ReadWriteMigrationDetail migrationDetailObj, CCommonClass.CMigrationLogs cMigrationLogs)
    {
      Imap imapChlktClient = null;
      try
      {
        string strErrorMessage = string.Empty;
        var sourceObject = mailbox.GetSourceObject();
        var destinationObject = mailbox.GetDestinationObject();

        // Convert.ToInt32 throws on a port that is not numeric; that exception lands in the outer
        // catch and is only logged.
        var imapCredtional = new ImapHandler.CImapCredtional
        {
          HostName = sourceObject.GetSourceCredtional().GetHostName(),
          Port = Convert.ToInt32(sourceObject.GetSourceCredtional().GetPort()),
          UserName = sourceObject.GetSourceCredtional().GetUserEmail(),
          Password = sourceObject.GetSourceCredtional().GetPassword(),
        };

        // The destination credential getters are reused under other meanings: the host name
        // carries the tenant id, the port carries the client id and the password carries the
        // secret. ExpireTime is set to now, so the token counts as expired at the next check.
        var DestcredtInfoObj = new GraphTokenGenrator.CCredtionalInfo
        {
          TenantId = destinationObject.GetDestinationCredtional().GetHostName(),
          ClientId = destinationObject.GetDestinationCredtional().GetPort(),
          ClientSecret = destinationObject.GetDestinationCredtional().GetPassword(),
          ExpireTime = System.DateTime.Now
        };

        // This connection only proves the source login works. Filters and folder transfers open
        // their own connections, and this one is disconnected in the finally.
        imapChlktClient = checkImapConnection(imapChlktClient, imapCredtional, ref strErrorMessage);

        if (imapChlktClient != null)
        {
          if (CheckTokenExpireElseRenew(DestcredtInfoObj, ref strErrorMessage))
          {
            bool bIsMailboxEnabled = false;

            // Only a mailbox reported as enabled goes on to the folder loop; otherwise the mailbox
            // is marked Failed with whatever text the lookup left.
            verifyDestinationUser(destinationObject.GetUserEmailId(), DestcredtInfoObj.AccessToken, ref bIsMailboxEnabled, ref strErrorMessage);

            if (bIsMailboxEnabled)
            {
              List<CLoud_Interfaces.IFolderInfo> lstFolders = sourceObject.GetFolderInfo();
              string strDestinationMailbox = destinationObject.GetUserEmailId();
              if (lstFolders.Count > 0)
              {
                // One folder gives a semaphore of 1/1. For more folders the initial count is 2 and
                // the maximum is the folder count. Every Release follows a WaitOne, so at most two
                // folders of a mailbox run at once; with six folders, two start and the other four
                // wait their turn in this loop.
                int minCount = 0; int maxConcurency = 0;
                if (lstFolders.Count == 1)
                {
                  minCount = 1;
                  maxConcurency = 1;
                }
                else
                {
                  minCount = 2;
                  maxConcurency = lstFolders.Count;
                }
                List<Task> lsttask = new List<Task>();
                Semaphore SemaphoreForImapfolderControl = new Semaphore(minCount, maxConcurency);
                foreach (var item in lstFolders)
                {
                  try
                  {
                    if (m_cancellationTokenSource.IsCancellationRequested)
                    {
                      break;
                    }
                    else
                    {
                      // Each folder gets a summary row and a temporary in-progress row before any
                      // filter runs. Every path below either updates and removes the temporary row
                      // or hands it to MigrateFoldersMessages, whose finally removes it.
                      cMigrationLogs.WriteMigrationLogs("Going for folder :" + item.getFolderPath());
                      migrationDetailObj.WriteMigrationSummaryDetail(item, mailbox);
                      migrationDetailObj.WriteTempMigrationSummaryDetail(item, mailbox);
                      var strMigrationLogName = Path.GetFileNameWithoutExtension(mailbox.GetSourceObject().GetName()) + "_" + mailbox.GetDestinationObject().GetUserEmailId() + ".xml";
                      string strDestinationFolderId = string.Empty;
                      string strDestinationfolderName = string.Empty;
                      string strstatus = string.Empty;
                      // A folder rejected here is recorded as "Success" with zero items and the
                      // filter reason in strstatus.
                      bool bFolderIsMigrate = CheckFolderFilters(imapCredtional, item, cMigrationLogs, ref strstatus);
                      if (bFolderIsMigrate)
                      {
                        string strErrorDesc = string.Empty;
                        // Resolves or creates the matching destination folder and returns its id
                        // and display name through the ref arguments.
                        bool bIsAccessable = CheckFolderElseCreate(strDestinationMailbox, DestcredtInfoObj, item.getFolderPath(), ref strDestinationFolderId, ref strDestinationfolderName, ref strErrorDesc);

                        if (bIsAccessable)
                        {
                          // May block here for as long as the job is paused, before the folder
                          // claims a semaphore slot.
                          JobPaused(item.getFolderId(), strErrorDesc, mailbox.GetSourceObject().GetName(), migrationDetailObj);
                          if (!m_cancellationTokenSource.IsCancellationRequested)
                          {
                            // Waits for a free folder slot on this loop's thread, so folders start
                            // in list order.
                            SemaphoreForImapfolderControl.WaitOne();
                            try
                            {
                              // strDestinationFolderId and strDestinationfolderName are declared
                              // inside the loop body, so each task captures the values resolved
                              // for its own folder.
                              lsttask.Add(Task.Run(() =>
                              {
                                try
                                {
                                  try
                                  {
                                    MigrateFoldersMessages(item, sourceObject.GetName(), imapCredtional, strDestinationMailbox, strDestinationFolderId, DestcredtInfoObj, migrationDetailObj, strDestinationfolderName, cMigrationLogs);
                                  }
                                  catch (Exception new_ex)
                                  {
                                    string strEx = new_ex.Message;
                                    cMigrationLogs.WriteMigrationLogs("Error occurred in catch threadfor MigrateFoldersMessagesMTHD." + "\r\n" + new_ex.ToString());
                                  }
                                }
                                finally
                                {
                                  SemaphoreForImapfolderControl.Release();
                                }
                              }));
                            }
                            catch (Exception new_ex)
                            {
                              string strEx = new_ex.Message;
                              cMigrationLogs.WriteMigrationLogs("Error occurred in catchd thread for MigrateFoldersMessagesMTHD." + "\r\n" + new_ex.ToString());
                            }
                          }
                          else
                          {
                            // On cancellation this folder is marked "Cancelled by User." and no
                            // later folders are started; folder tasks already running stop when
                            // they see the token themselves.
                            migrationDetailObj.UpdateMigrationSummaryDetail(strErrorDesc, "Cancelled by User.", strMigrationLogName, 0, item, strDestinationfolderName);
                            migrationDetailObj.RemoveTempMigrationSummaryDetail(item.getFolderId());
                            break;
                          }
                        }
                        else
                        {
                          // A destination folder that cannot be resolved or created fails only
                          // this folder; the loop goes on with the next one.
                          cMigrationLogs.WriteMigrationLogs("Error While Finding Folder Details:" + strErrorDesc);
                          migrationDetailObj.UpdateMigrationSummaryDetail(strErrorMessage, "Failed", strMigrationLogName, 0, item);
                          migrationDetailObj.RemoveTempMigrationSummaryDetail(item.getFolderId());
                        }
                      }
                      else
                      {
                        //filter
                        cMigrationLogs.WriteMigrationLogs("Folder Skip byf ilter");
                        migrationDetailObj.UpdateMigrationSummaryDetail(strstatus, "Success", strMigrationLogName, 0, item);
                        migrationDetailObj.RemoveTempMigrationSummaryDetail(item.getFolderId());
                      }
                    }
                  }
                  catch (Exception ex)
                  {
                    var strEx = ex.Message;
                  }
                }

                // The mailbox is only marked "Completed" after every folder task has returned.
                var allTasks = Task.WhenAll(lsttask);
                allTasks.Wait();

                migrationDetailObj.updateMigrationSummary(mailbox.GetSourceObject().GetName(), strErrorMessage, "Running", "Completed", DateTime.Now.ToString());
              }
              else
                migrationDetailObj.updateMigrationSummary(mailbox.GetSourceObject().GetName(), strErrorMessage, "Running", "Completed", DateTime.Now.ToString());
            }
            else
            {
              migrationDetailObj.updateMigrationSummary(mailbox.GetSourceObject().GetName(), strErrorMessage, "Running", "Failed", DateTime.Now.ToString());
            }
          }
          else
          {
            migrationDetailObj.updateMigrationSummary(mailbox.GetSourceObject().GetName(), strErrorMessage, "Running", "Failed", DateTime.Now.ToString());
          }
        }
        else
        {
          migrationDetailObj.updateMigrationSummary(mailbox.GetSourceObject().GetName(), strErrorMessage, "Running", "Failed", DateTime.Now.ToString());
        }
      }
      catch (Exception ex)
      {
        var strEx = ex.Message;
        cMigrationLogs.WriteMigrationLogs("Error occurred in catch ." + "\r\n" + ex.ToString());
      }
      finally
      {
        if (imapChlktClient != null)
        {
          imapChlktClient.Disconnect();
        }
      }
    }

    /// <summary>
    /// Asks Graph for the user's details and reports through bIsMailboxEnabled. After a first error
    /// it waits for the network and tries once more. A second error ends the loop, leaving the flag
    /// at the last value the lookup reported.
    /// </summary>
    private void verifyDestinationUser(string UserEmailId, string accessToken, ref bool bIsMailboxEnabled, ref string strErrorMessage)
    {
      try
      {
        bool bIssucess = false;
        int icount = 0;
        do
        {
          // Cleared on each pass, so after the loop the message reflects only the last attempt.
          strErrorMessage = string.Empty;
          var graphobj = new GraphHandler.CUser();
          graphobj.GetUserDetail(UserEmailId, accessToken, ref bIsMailboxEnabled, ref strErrorMessage);
          if (!string.IsNullOrEmpty(strErrorMessage))
          {
            checkNetwork();
            if (icount > 0)
            {
              break;
            }
            else
            {
              icount++;
            }
          }
          else
          {
            if (bIsMailboxEnabled)
            {
              bIssucess = true;
              break;
            }
            //not in 0365 portal then retry
          }
        } while (!bIssucess);
      }
      catch (Exception ex)
      {
        string exmessage = ex.Message;
      }
    }

    /// <summary>
    /// Decides whether a folder is migrated. It returns false only when the deleted-folder filter
    /// matches the top-level name or the empty-folder filter finds no messages. Any failure to
    /// connect, select or search leaves the default true, so doubtful folders are migrated rather
    /// than skipped.
    /// </summary>
    private bool CheckFolderFilters(ImapHandler.CImapCredtional imapCredtional, CLoud_Interfaces.IFolderInfo item, CCommonClass.CMigrationLogs cMigrationLogs, ref string strStatus)
    {
      bool bFolderIsMigrate = true;
      Imap imapChlktClient = null;
      try
      {
        if (m_ImapO365filter.GetDeletedFolder())
        {
          List<string> lstfol = new List<string>();
          // Only the first path segment is compared, case-insensitively. "Trash\Old" is excluded,
          // but "Inbox\Trash" is not.
          lstfol = item.getFolderPath().Split('\\').ToList();
          if (lstfol[0].ToLower() == "deleted items" || lstfol[0].ToLower() == "bin" || lstfol[0].ToLower() == "trash")
          {
            bFolderIsMigrate = false;
            strStatus = "Exclude Deleted folder.";
            return bFolderIsMigrate;
          }
        }

        if (m_ImapO365filter.GetEmptyFolder())
        {
          string strErrorMessage = string.Empty;
          // Opens a separate connection just for the count; the finally disconnects it.
          imapChlktClient = checkImapConnection(imapChlktClient, imapCredtional, ref strErrorMessage);
          if (imapChlktClient != null)
          {
            try
            {
              string errorMessage = string.Empty;
              // If the folder cannot be selected, the folder is kept and the failure is only
              // logged.
              if (!setImapFolder(imapChlktClient, item.getFolderId(), ref errorMessage))
              {
                cMigrationLogs.WriteMigrationLogs("(ChckFolFilsMthd)Error occurred in setImapFolderMthd." + "\r\n" + errorMessage);
                return bFolderIsMigrate;
              }
              // The second argument asks Chilkat for UIDs; only the count is used here, and zero
              // means the folder is excluded as empty.
              MessageSet messageSetObj = imapChlktClient.Search("ALL", true);

              int targetCount = messageSetObj.Count;
              if (targetCount == 0)
              {
                bFolderIsMigrate = false;
                strStatus = "Exclude Empty folder.";
                return bFolderIsMigrate;
              }
              return bFolderIsMigrate;
            }
            catch (Exception ex)
            {
              string strEx = ex.Message;
            }
          }
        }
      }
      catch (Exception ex)
      {
        string strEx = ex.Message;
      }
      finally
      {
        if (imapChlktClient != null)
        {
          imapChlktClient.Disconnect();
        }
      }
      return bFolderIsMigrate;
    }

    /// <summary>
    /// Copies one folder as a producer-consumer pair. ReadImapMessages runs on a pool task and
    /// fills a BlockingCollection, while WriteImapMessages consumes it on this thread until the
    /// reader calls CompleteAdding. The counters and flags are locals shared by reference between
    /// the two. The finally disconnects the connection and removes the folder's temporary row on
    /// every path.
    /// </summary>
    private void MigrateFoldersMessages(CLoud_Interfaces.IFolderInfo item, string strSourceImapUser, ImapHandler.CImapCredtional imapCredtional, string strDestinationMailbox, string strDestinationFolderId, CCredtionalInfo destcredtInfoObj, CImapToO365ReadWriteMigrationDetail migrationDetailObj, string strDestinationfolderName, CCommonClass.CMigrationLogs cMigrationLogs)
    {
      Imap imapChlktClient = null;
      try
      {
        int iProcessedCount = 0, iFilteredCount = 0;
        bool IsAlreadyMigrated = false;
        // IsAlreadyMigrated comes from OpenDb and tells the writer whether earlier runs left
        // message ids to compare against.
        var ReadWriteMigDbObj = CreateDbPath(strSourceImapUser, strDestinationMailbox, item.getFolderPath(), CCommonClass.CModules.IMAP_TO_OFFICE365, ref IsAlreadyMigrated);
        string strMigrationLogName = Path.GetFileNameWithoutExtension(strSourceImapUser) + "_" + strDestinationMailbox + ".xml";

        string strErrorMessage = string.Empty;
        imapChlktClient = checkImapConnection(imapChlktClient, imapCredtional, ref strErrorMessage);
        if (imapChlktClient != null)
        {
          try
          {
            int itotalCount = 0;
            if (setImapFolder(imapChlktClient, item.getFolderId(), ref strErrorMessage))
            {
              bool bconnection = false;
              int iretry = 0;
              // A null search result waits for the network and retries. iretry goes 0, 1, 2 and
              // stops on the fourth null result. itotalCount is still 0 then, so unless the job is
              // cancelled GetFolderStatus yields "Success", and the connection's last error text
              // is stored with it.
              do
              {
                MessageSet messageSetObj = imapChlktClient.Search("ALL", true);
                if (messageSetObj != null)
                {
                  bconnection = true;
                  if (messageSetObj.Count > 0)
                  {
                    itotalCount = messageSetObj.Count;
                    bool IsLicenseLimitExceed = false;
                    // Both the summary and the temporary row start with the folder's total, so
                    // progress can be shown as a number processed out of the total.
                    migrationDetailObj.UpdateMigrationSummaryDetail(null, "Running", strMigrationLogName, 0, item, strDestinationfolderName, 0, itotalCount.ToString());

                    migrationDetailObj.UpdateTempMigrationSummaryDetail(null, "Running", "0", item.getFolderId(), strDestinationfolderName, "0", itotalCount.ToString());

                    cMigrationLogs.WriteMigrationLogs("Calling ReadThrd");
                    // The collection has no bound, so a reader faster than the uploads can queue
                    // many converted messages in memory.
                    BlockingCollection<CMapiMail> m_MapiMessageList = new BlockingCollection<CMapiMail>();
                    // The reader task is not awaited; the writer below ends when the reader
                    // completes the collection or when the writer sees cancellation.
                    Task.Run(() =>
                    {
                      try
                      {
                        try
                        {
                          // The ref arguments point at the same captured locals the writer
                          // receives. The reader sets the trial-limit flag before its finally
                          // calls CompleteAdding, so the flag is already set when the writer's
                          // loop ends.
                          ReadImapMessages(m_MapiMessageList, imapChlktClient, messageSetObj, imapCredtional, cMigrationLogs, migrationDetailObj, strDestinationfolderName, item.getFolderId(), strSourceImapUser,
                              ref IsLicenseLimitExceed, ref iProcessedCount, ref iFilteredCount, ref IsAlreadyMigrated, ReadWriteMigDbObj);
                        }
                        catch (Exception new_ex)
                        {
                          cMigrationLogs.WriteMigrationLogs("Error occurred in catch thread while calling readMessageMthd." + "\r\n" + new_ex.ToString());
                        }
                      }
                      finally
                      {
                        // CompleteAdding in the finally lets GetConsumingEnumerable end even if
                        // the reader throws; without it the writer would block forever.
                        m_MapiMessageList.CompleteAdding();
                      }
                    });

                    cMigrationLogs.WriteMigrationLogs("Calling WriteThrd");
                    WriteImapMessages(m_MapiMessageList, destcredtInfoObj, strDestinationFolderId, strSourceImapUser, strDestinationMailbox, migrationDetailObj,
                        strDestinationfolderName, item, itotalCount, cMigrationLogs, ref IsLicenseLimitExceed, ref iProcessedCount, ref iFilteredCount, ref IsAlreadyMigrated, ReadWriteMigDbObj);
                  }
                  else
                  {
                    // With zero messages, GetFolderStatus(0, 0, 0) gives "Success" unless the job
                    // is cancelled.
                    string status = GetFolderStatus(itotalCount, 0, 0, m_cancellationTokenSource);
                    migrationDetailObj.UpdateMigrationSummaryDetail(null, status, strMigrationLogName, 0, item, strDestinationfolderName, 0, itotalCount.ToString());
                  }
                }
                else
                {
                  checkNetwork();
                  if (iretry > 2)
                  {
                    string status = GetFolderStatus(itotalCount, 0, 0, m_cancellationTokenSource);
                    migrationDetailObj.UpdateMigrationSummaryDetail(imapChlktClient.LastErrorText, status, strMigrationLogName, 0, item, strDestinationfolderName, 0, itotalCount.ToString());
                    break;
                  }
                  iretry++;
                }
              } while (!bconnection);
            }
            else
            {
              string status = "Failed";
              migrationDetailObj.UpdateMigrationSummaryDetail(imapChlktClient.LastErrorText, status, strMigrationLogName, 0, item, strDestinationfolderName, 0, itotalCount.ToString());
            }
          }
          catch (Exception ex)
          {
            cMigrationLogs.WriteMigrationLogs("Error occurred in child catch." + "\r\n" + ex.ToString());
          }
        }
        else
        {
          // No IMAP connection for this folder: both the temporary row and the summary row are
          // marked Failed with the connection error.
          migrationDetailObj.UpdateTempMigrationSummaryDetail(strErrorMessage, "Failed", "0", item.getFolderId(), strDestinationMailbox, "0");
          migrationDetailObj.UpdateMigrationSummaryDetail(strErrorMessage, "Failed", strMigrationLogName, 0, item, strDestinationMailbox);
        }
      }
      catch (Exception ex)
      {
        var strEx = ex.Message;
        cMigrationLogs.WriteMigrationLogs("Error occurred in catch ." + "\r\n" + ex.ToString());
      }
      finally
      {
        if (imapChlktClient != null)
        {
          imapChlktClient.Disconnect();
        }
        migrationDetailObj.RemoveTempMigrationSummaryDetail(item.getFolderId());
      }
    }

    /// <summary>
    /// Walks the search result by position, fetching one message per pass into the collection.
    /// Before each fetch it applies the trial limit, refreshes the connection if needed, waits out
    /// a pause, reselects the folder and checks cancellation. i advances only after
    /// FetchImapMessage returns, so a pass without a connection or one that throws retries the same
    /// position.
    /// </summary>
    private void ReadImapMessages(BlockingCollection<CMapiMail> m_MapiMessageList, Imap imapChlktClient, MessageSet messageSetObj, ImapHandler.CImapCredtional imapCredtional, CCommonClass.CMigrationLogs cMigrationLogs, CImapToO365ReadWriteMigrationDetail migrationDetailObj,
        string strDestinationfolderName, string strSourcefolderId, string strSourceImapUser,
        ref bool isLicenseLimitExceed, ref int iProcessedCount, ref int iFilteredCount, ref bool isAlreadyMigrated, CReadWriteMigCentralDb readWriteMigDbObj)
    {
      try
      {
        int i = 0;
        int targetCount = messageSetObj.Count;
        while (i < targetCount)
        {
          try
          {
            string strErrorDesc = string.Empty;
            int maxProccessedCount = 100;
            // In trial mode the loop stops when i reaches 100. Positions 0 to 99 are read, so a
            // folder of 250 messages yields 100 and sets isLicenseLimitExceed for the writer's
            // summary.
            if (m_licenseValidator.CheckForDemo(ref strErrorDesc))
            {
              if (maxProccessedCount == i)
              {
                isLicenseLimitExceed = true;
                break;
              }
            }

            string strDestErrorDesc = string.Empty;
            // Reuses the client while it is connected and logged in; otherwise a new one replaces
            // the local copy, which the caller's variable never sees.
            imapChlktClient = checkImapConnection(imapChlktClient, imapCredtional, ref strDestErrorDesc);

            JobPaused(strSourcefolderId, null, strSourceImapUser, migrationDetailObj);

            if (imapChlktClient != null)
            {
              // The folder is reselected every pass because a reconnected client starts with no
              // mailbox selected; setImapFolder returns early when the folder is already selected.
              if (!setImapFolder(imapChlktClient, strSourcefolderId, ref strDestErrorDesc))
                cMigrationLogs.WriteMigrationLogs("Error occurred while setting source folder.\r\n" + strDestErrorDesc);
              if (!m_cancellationTokenSource.IsCancellationRequested)
              {
                // The set holds UIDs because the search asked for them, so GetId gives the UID
                // passed to FetchSingle.
                uint uid = messageSetObj.GetId(i);
                FetchImapMessage(uid, imapChlktClient, imapCredtional, strSourcefolderId, m_MapiMessageList, cMigrationLogs);
                i++; //increment counter to prevent loss of message if in case that specific message encounter a problem we simply donot retry to fetch that message again.
              }
              else
              {
                break; //user has cancelled the job.
              }
            }
            else
            {
              cMigrationLogs.WriteMigrationLogs("Error occurred while checking connection.\r\n" + strDestErrorDesc);
              if (m_cancellationTokenSource.IsCancellationRequested)
                break; //user has cancelled the job while the source was unreachable.
            }
          }
          catch (Exception ex)
          {
            cMigrationLogs.WriteMigrationLogs("Error occurred in child catch.\r\n" + ex.ToString());
          }
        }
      }
      catch (Exception ex)
      {
        cMigrationLogs.WriteMigrationLogs("Error occurred in  main catch.\r\n" + ex.ToString());
      }
      finally
      {
      }
    }

    /// <summary>
    /// Consumes converted messages until the reader completes the collection. For each one it
    /// renews the token, waits out a pause, applies the date filter and the incremental skip,
    /// uploads, and updates counters, the temporary row and the id database. The finally writes the
    /// folder's final status from the counters, removes the temporary row and closes the database.
    /// </summary>
    private void WriteImapMessages(BlockingCollection<CMapiMail> m_MapiMessageList, CCredtionalInfo destcredtInfoObj, string strDestinationFolderId, string strSourceImapUser, string strDestinationMailbox,
        CImapToO365ReadWriteMigrationDetail migrationDetailObj, string strDestinationfolderName, CLoud_Interfaces.IFolderInfo item, int itotalCount, CCommonClass.CMigrationLogs cMigrationLogs, ref bool isLicenseLimitExceed, ref int iProcessedCount,
        ref int iFilteredCount, ref bool IsAlreadyMigrated, CReadWriteMigCentralDb ReadWriteMigDbObj)
    {
      int icount = 0;
      string strTotalErrorMessage = string.Empty;
      try
      {
        CCommonClass.CMigrationLogs MigrationLogsObj = null;
        try
        {
          // Messages without an Internet message id are also listed in a separate log named after
          // the source user with "_EmptyId"; if that log cannot be created, the listing is
          // skipped.
          MigrationLogsObj = new CCommonClass.CMigrationLogs(m_strProjectId, m_strJobId, m_strSessionId, strSourceImapUser + "_EmptyId");
        }
        catch (Exception ex)
        {
          cMigrationLogs.WriteMigrationLogs("Error occurred in catch in WriteImapMessagesMthd" + "\r\n" + ex.ToString());
        }
        foreach (CMapiMail mapiMail in m_MapiMessageList.GetConsumingEnumerable())
        {
          try
          {
            string strUniqueMessageId = "";
            // The key stored in the id database: the Internet message id, or a subject-and-time
            // string built by GetMessageId when that id is empty.
            strUniqueMessageId = GetMessageId(mapiMail.mapiMessage);
            var strErrorMessage = string.Empty;
            // The renewal result is not acted on here; MigrateMail renews and checks again before
            // every upload attempt.
            CheckTokenExpireElseRenew(destcredtInfoObj, ref strErrorMessage);
            // Blocks while the job is paused; the cancellation check right after handles an abort
            // raised during the pause.
            JobPaused(item.getFolderId(), strErrorMessage, strSourceImapUser, migrationDetailObj);
            if (!m_cancellationTokenSource.IsCancellationRequested)
            {
              if (string.IsNullOrEmpty(mapiMail.mapiMessage.InternetMessageId))
              {
                // Storing the empty Message Id mails.
                if (MigrationLogsObj != null)
                {
                  MigrationLogsObj.WriteEmptyIdLogs("Message With no Message Id:" + mapiMail.mapiMessage.Subject + "FolderName:" + item.getFolderId());
                }
              }
              cMigrationLogs.WriteMigrationLogs("Migrate Message:" + mapiMail.mapiMessage.InternetMessageId?.ToString());

              if (m_ImapO365filter.GetDateModificationCheck())
              {
                // Both ends are inclusive and only the date parts are compared, so a message
                // delivered at any hour of the end date still passes.
                if (mapiMail.mapiMessage.DeliveryTime.Date >= m_ImapO365filter.GetStartDate().Date && m_ImapO365filter.GetEndDate().Date >= mapiMail.mapiMessage.DeliveryTime.Date)
                {
                  //migrate message
                }
                else
                {
                  // The increment is done under the class-wide m_filterInc lock; a date-filtered
                  // message only moves the filtered count and is never recorded in the id
                  // database.
                  lock (m_filterInc)
                  {
                    iFilteredCount++;
                  }
                  cMigrationLogs.WriteMigrationLogs("(Filtered)Message by Date Filter:" + mapiMail.mapiMessage.InternetMessageId?.ToString());
                  migrationDetailObj.UpdateTempMigrationSummaryDetail(strErrorMessage, "Running", iProcessedCount.ToString(), item.getFolderId(), strDestinationfolderName, iFilteredCount.ToString());
                  continue;
                }
              }

              // With this filter on and an id database left by an earlier run, messages whose key
              // is stored are skipped and counted as filtered. Otherwise every message is uploaded
              // and its key recorded, so a later run can skip it.
              if (m_ImapO365filter.GetSkipIncrementalCheck())
              {
                //run with increment
                if (IsAlreadyMigrated)
                {
                  //we are going for resume check
                  if (!ReadWriteMigDbObj.IsMessageExist(strUniqueMessageId))
                  {
                    //we need to migrate this message
                    var b = MigrateMail(mapiMail.mapiMessage, strDestinationFolderId, strDestinationMailbox, destcredtInfoObj, cMigrationLogs, ref strErrorMessage);
                    // A successful upload can still leave text in strErrorMessage. It is numbered
                    // by icount and prefixed with the subject, e.g. the third problem becomes "3
                    // Message Subject: ... Error occurred: ...".
                    if (b)
                    {
                      iProcessedCount++;
                      if (!string.IsNullOrEmpty(strErrorMessage.Trim()))
                      {
                        icount++;
                        var strmessage = icount + " " + "Message Subject: " + mapiMail.mapiMessage.Subject + " " + "Error occurred: " + strErrorMessage + "\r\n";
                        strErrorMessage = strmessage;
                      }
                      migrationDetailObj.UpdateTempMigrationSummaryDetail(strErrorMessage, "Running", iProcessedCount.ToString(), item.getFolderId(), strDestinationfolderName, iFilteredCount.ToString());
                      // The key is stored only after a successful upload, so a failed message is
                      // tried again by the next incremental run.
                      ReadWriteMigDbObj.InsertMessageId(strUniqueMessageId);
                    }
                    else
                    {
                      icount++;
                      var strmessage = icount + " " + "Message Subject: " + mapiMail.mapiMessage.Subject + " " + "Error occurred: " + strErrorMessage + "\r\n";
                      strErrorMessage = strmessage;
                      migrationDetailObj.UpdateTempMigrationSummaryDetail(strErrorMessage, "Running", iProcessedCount.ToString(), item.getFolderId(), strDestinationfolderName, iFilteredCount.ToString());
                      cMigrationLogs.WriteMigrationLogs("(Failed)Message" + mapiMail.mapiMessage.InternetMessageId?.ToString() + "Error Occured:" + strErrorMessage);
                    }
                  }
                  else
                  {
                    // Counting skipped messages as filtered keeps processed plus filtered equal to
                    // the total, which is what GetFolderStatus reads as "Success".
                    iFilteredCount++;
                    migrationDetailObj.UpdateTempMigrationSummaryDetail(strErrorMessage, "Running", iProcessedCount.ToString(), item.getFolderId(), strDestinationfolderName, iFilteredCount.ToString());
                    cMigrationLogs.WriteMigrationLogs("(Filtered)Message by Incremental Filter:" + mapiMail.mapiMessage.InternetMessageId?.ToString());
                  }
                }
                else
                {
                  //run full migration
                  var b = MigrateMail(mapiMail.mapiMessage, strDestinationFolderId, strDestinationMailbox, destcredtInfoObj, cMigrationLogs, ref strErrorMessage);
                  if (b)
                  {
                    iProcessedCount++;
                    if (!string.IsNullOrEmpty(strErrorMessage.Trim()))
                    {
                      icount++;
                      var strmessage = icount + " " + "Message Subject: " + mapiMail.mapiMessage.Subject + " " + "Error occurred: " + strErrorMessage + "\r\n";
                      strErrorMessage = strmessage;
                    }
                    migrationDetailObj.UpdateTempMigrationSummaryDetail(strErrorMessage, "Running", iProcessedCount.ToString(), item.getFolderId(), strDestinationfolderName, iFilteredCount.ToString());
                    ReadWriteMigDbObj.InsertMessageId(strUniqueMessageId);
                  }
                  else
                  {
                    icount++;
                    var strmessage = icount + " " + "Message Subject: " + mapiMail.mapiMessage.Subject + " " + "Error occurred: " + strErrorMessage + "\r\n";
                    strErrorMessage = strmessage;
                    migrationDetailObj.UpdateTempMigrationSummaryDetail(strErrorMessage, "Running", iProcessedCount.ToString(), item.getFolderId(), strDestinationfolderName, iFilteredCount.ToString());
                    cMigrationLogs.WriteMigrationLogs("(Failed)Message" + mapiMail.mapiMessage.InternetMessageId?.ToString() + "Error Occured:" + strErrorMessage);
                  }
                }
              }
              else
              {
                var b = MigrateMail(mapiMail.mapiMessage, strDestinationFolderId, strDestinationMailbox, destcredtInfoObj, cMigrationLogs, ref strErrorMessage);
                if (b)
                {
                  iProcessedCount++;
                  ReadWriteMigDbObj.InsertMessageId(strUniqueMessageId);
                  if (!string.IsNullOrEmpty(strErrorMessage.Trim()))
                  {
                    icount++;
                    var strmessage = icount + " " + "Message Subject: " + mapiMail.mapiMessage.Subject + " " + "Error occurred: " + strErrorMessage + "\r\n";
                    strErrorMessage = strmessage;
                  }
                  migrationDetailObj.UpdateTempMigrationSummaryDetail(strErrorMessage, "Running", iProcessedCount.ToString(), item.getFolderId(), strDestinationfolderName, iFilteredCount.ToString());
                }
                else
                {
                  icount++;
                  var strmessage = icount + " " + "Message Subject: " + mapiMail.mapiMessage.Subject + " " + "Error occurred: " + strErrorMessage + "\r\n";
                  strErrorMessage = strmessage;
                  migrationDetailObj.UpdateTempMigrationSummaryDetail(strErrorMessage, "Running", iProcessedCount.ToString(), item.getFolderId(), strDestinationfolderName, iFilteredCount.ToString());
                  cMigrationLogs.WriteMigrationLogs("(Failed)Message" + mapiMail.mapiMessage.InternetMessageId?.ToString() + "Error Occured:" + strErrorMessage);
                }
                // Only this branch adds per-message text to strTotalErrorMessage, which the
                // finally writes into the folder's summary.
                if (!string.IsNullOrEmpty(strErrorMessage.Trim()))
                {
                  strTotalErrorMessage += strErrorMessage;
                }
              }
            }
            else
            {
              // Marks the temporary row as cancelled and stops consuming; the reader stops on the
              // same token.
              migrationDetailObj.UpdateTempMigrationSummaryDetail(strErrorMessage, "Cancelled by User.", iProcessedCount.ToString(), item.getFolderId(), strDestinationfolderName, iFilteredCount.ToString());
              break; //user has cancelled the job.
            }
          }
          catch (Exception ex)
          {
            cMigrationLogs.WriteMigrationLogs("Error occurred in child catch while writing messages in WriteImapMessagesMthd" + "\r\n" + ex.ToString());
          }
        }
      }
      catch (Exception ex1)
      {
        cMigrationLogs.WriteMigrationLogs("Error occurred in main catch while writing messages in WriteImapMessagesMthd" + "\r\n" + ex1.ToString());
      }
      finally
      {
        string strMigrationLogName = Path.GetFileNameWithoutExtension(strSourceImapUser) + "_" + strDestinationMailbox + ".xml";
        // When the trial limit cut the folder short, the status is still "Success" and the limit
        // notice is appended to any collected errors; counts below the folder total would
        // otherwise lead GetFolderStatus to "Partially Success".
        if (isLicenseLimitExceed)
        {
          if (string.IsNullOrEmpty(strTotalErrorMessage.Trim()))
          {
            strTotalErrorMessage = "License Limit Exceeded.You have limit of 100 items per folder to migrate in trial version.";
          }
          else
          {
            strTotalErrorMessage = strTotalErrorMessage + "\r\nLicense Limit Exceeded.You have limit of 100 items per folder to migrate in trial version.";
          }
          string status = "Success";
          migrationDetailObj.UpdateMigrationSummaryDetail(strTotalErrorMessage, status, strMigrationLogName, iProcessedCount, item, strDestinationfolderName, iFilteredCount);
        }
        else
        {
          string status = GetFolderStatus(itotalCount, iProcessedCount, iFilteredCount, m_cancellationTokenSource);
          migrationDetailObj.UpdateMigrationSummaryDetail(strTotalErrorMessage, status, strMigrationLogName, iProcessedCount, item, strDestinationfolderName, iFilteredCount);
        }
        // Removed here and again in MigrateFoldersMessages' finally; both run for every folder
        // that reached the writer.
        migrationDetailObj.RemoveTempMigrationSummaryDetail(item.getFolderId());
        // CreateDbPath returns null when the database object cannot be built, hence the check
        // before closing.
        if (ReadWriteMigDbObj != null)
        {
          ReadWriteMigDbObj.CloseDb();
        }
      }
    }

    /// <summary>
    /// Returns the Internet message id when present. Otherwise it builds "subject_delivery_submit"
    /// from the two time texts with "/" and ":" turned into "_", so a time text "12:30:00" becomes
    /// "12_30_00". It returns null if building that string throws.
    /// </summary>
    private string GetMessageId(MapiMessage mapiMessage)
    {
      string strUniqueMessageId = "";
      try
      {
        strUniqueMessageId = mapiMessage.InternetMessageId;
        if (string.IsNullOrEmpty(mapiMessage.InternetMessageId))
        {
          //this message does not have Onternet message id in it. going to get unique string
          try
          {
            var DeliveryTimeInString = mapiMessage.DeliveryTime.ToString();
            DeliveryTimeInString = DeliveryTimeInString.Replace("/", "_").Replace(":", "_");

            var ReceivedTimeInString = mapiMessage.ClientSubmitTime.ToString();
            ReceivedTimeInString = ReceivedTimeInString.Replace("/", "_").Replace(":", "_");
            strUniqueMessageId = mapiMessage.Subject + "_" + DeliveryTimeInString + "_" + ReceivedTimeInString;
            return strUniqueMessageId;
          }
          catch (Exception ex)
          {
            strUniqueMessageId = null;
            string strEx = ex.Message;
          }
        }
        else
        {
          return strUniqueMessageId;
        }
      }
      catch (Exception ex)
      {
        string strEx = ex.Message;
      }
      return strUniqueMessageId;
    }

    /// <summary>
    /// OpenDb's result becomes IsAlreadyMigrated, and the table is created afterwards either way.
    /// If the constructor throws, null is returned; if OpenDb throws, the object is returned with
    /// the flag left false.
    /// </summary>
    private CReadWriteMigCentralDb CreateDbPath(string strSourceImapUser, string strDestinationMailbox, string strfolderpath, CCommonClass.CModules iMAP_TO_OFFICE365, ref bool IsAlreadyMigrated)
    {
      CReadWriteMigCentralDb readWriteMigCentralDbObj = null;
      try
      {
        // The store takes a file name: the folder levels are joined with '_' as Windows' file name
        // cleaning would, so a nested folder does not name a directory that is not there.
        readWriteMigCentralDbObj = new CReadWriteMigCentralDb(strSourceImapUser, strDestinationMailbox, strfolderpath.Replace('\\', '_'), iMAP_TO_OFFICE365);
        IsAlreadyMigrated = readWriteMigCentralDbObj.OpenDb();
        readWriteMigCentralDbObj.CreateTable();
      }
      catch (Exception ex)
      {
        var strEx = ex.Message;
      }
      return readWriteMigCentralDbObj;
    }

    /// <summary>
    /// The order of the checks matters. Cancellation wins first. With a total of 10: processed 7
    /// and filtered 3 give "Success"; 0 and 0 give "Failed"; processed 0 with filtered 4 gives
    /// "Success" through the third check; processed 6 with filtered 2 gives "Partially Success". A
    /// sum above the total with some processed returns the empty string.
    /// </summary>
    private string GetFolderStatus(int itotalCount, int iProcessedCount, int iFilteredCount, CancellationTokenSource m_cancellationTokenSource)
    {
      string status = string.Empty;
      try
      {
        if (m_cancellationTokenSource.IsCancellationRequested)
        {
          status = "Cancelled by User.";
          return status;
        }
        if ((iProcessedCount + iFilteredCount) == itotalCount)
        {
          status = "Success";
          return status;
        }
        else if ((iProcessedCount + iFilteredCount) == 0 && itotalCount > 0)
        {
          status = "Failed";
          return status;
        }
        else if (iProcessedCount == 0 || itotalCount == 0)
        {
          status = "Success";
          return status;
        }
        else if ((iProcessedCount + iFilteredCount) < itotalCount)
        {
          status = "Partially Success";
          return status;
        }
      }
      catch (Exception ex)
      {
        string strEx = ex.Message;
      }
      return status;
    }

    /// <summary>
    /// Returns the given client unchanged while it is both connected and logged in; otherwise it
    /// returns a fresh connection, or null with strErrorMessage set.
    /// </summary>
    private Imap checkImapConnection(Imap imapChlktClient, ImapHandler.CImapCredtional imapCredtional, ref string strErrorMessage)
    {
      Imap chilkatClient = null;
      try
      {
        if (imapChlktClient != null)
        {
          if (imapChlktClient.IsConnected() && imapChlktClient.IsLoggedIn())
          {
            return imapChlktClient;
          }
          else
          {
            chilkatClient = GenrateImapConnection(imapCredtional, ref strErrorMessage);
          }
        }
        else
        {
          chilkatClient = GenrateImapConnection(imapCredtional, ref strErrorMessage);
        }
      }
      catch (Exception ex)
      {
        strErrorMessage = ex.Message;
      }
      return chilkatClient;
    }

    /// <summary>
    /// Tries up to three logins. After each failed one it waits for the network, then sleeps 10
    /// seconds after the first and second failures and returns after the third. The returned client
    /// can be non-null together with an error message, and callers here test only for null.
    /// </summary>
    public Imap GenrateImapConnection(ImapHandler.CImapCredtional imapCredtional, ref string strErrorMessage)
    {
      Imap chilkatClient = null;
      try
      {
        ImapHandler.CImapConnection imapConnectionObj = new ImapHandler.CImapConnection();
        bool bIssucess = false;
        int icount = 0;
        do
        {
          try
          {
            strErrorMessage = string.Empty;
            chilkatClient = imapConnectionObj.CreateConnectionUsingChilkat(imapCredtional, ref strErrorMessage);
            if (chilkatClient != null && string.IsNullOrEmpty(strErrorMessage))
            {
              bIssucess = true;
            }
            else
            {
              checkNetwork();
              icount++;
              if (icount > 2)
              {
                return chilkatClient;
              }
              Thread.Sleep(10000);
            }
          }
          catch (Exception ex)
          {
            strErrorMessage = ex.Message;
          }
        } while (!bIssucess);
      }
      catch (Exception ex)
      {
        strErrorMessage = ex.Message;
      }
      return chilkatClient;
    }

    /// <summary>
    /// Treats a folder already selected, compared case-insensitively, as success without a round
    /// trip. Otherwise it calls SelectMailbox, waiting for the network after each failure. icount
    /// runs 0 to 3, so there are four attempts, and the last one's LastErrorText is returned. A
    /// null client returns false with no message.
    /// </summary>
    public bool setImapFolder(Imap imapChlktClient, string strSourceFolderId, ref string strErrorMessage)
    {
      bool bIssucess = false;
      try
      {
        int icount = 0;
        if (imapChlktClient != null)
        {
          string fName = string.Empty;
          fName = imapChlktClient.SelectedMailbox;
          if (!string.IsNullOrEmpty(fName))
          {
            if (fName.ToLower() == strSourceFolderId.ToLower())
            {
              bIssucess = true;
              return bIssucess;
            }
          }
          icount = 0;
          do
          {
            strErrorMessage = string.Empty;
            bIssucess = imapChlktClient.SelectMailbox(strSourceFolderId);
            if (!bIssucess)
            {
              checkNetwork();
              //for outloook until and unless user does not sync his mailbox the specifc folder is not reachable.
              if (icount > 2)
              {
                strErrorMessage = imapChlktClient.LastErrorText;
                break;
              }
              icount++;
            }
          } while (!bIssucess);
        }
      }
      catch (Exception ex)
      {
        strErrorMessage = ex.Message;
      }
      return bIssucess;
    }

    /// <summary>
    /// Fetches one message by UID, converts it to MapiMessage, keeps only the listed message
    /// classes, copies the read and flagged state, and queues it for the writer. bIssucess here
    /// means "keep looping", and it is cleared as soon as a message arrives, so any later exception
    /// ends the loop instead of refetching.
    /// </summary>
    private void FetchImapMessage(uint uid, Imap imapChlktClient, ImapHandler.CImapCredtional imapCredtional, string strSourcefolderId, BlockingCollection<CMapiMail> m_MapiMessageList, CCommonClass.CMigrationLogs cMigrationLogs)
    {
      try
      {
        int icount = 0;
        bool bIssucess = true;
        do
        {
          try
          {
            if (imapChlktClient != null)
            {
              imapChlktClient.AutoDownloadAttachments = true;
              // PeekMode makes the fetch leave the server's \Seen flag as it was, so copying does
              // not mark source mail as read.
              imapChlktClient.PeekMode = true;
              Chilkat.Email email = imapChlktClient.FetchSingle(uid, true);
              if (email != null)
              {
                bIssucess = false;
                MapiMessage mapiMessage = ConvertEmailToMapiMessage(email);
                // An empty class or one of these classes is queued; anything else is only logged
                // and dropped.
                if (mapiMessage.MessageClass == "" || mapiMessage.MessageClass.ToLower() == "ipm.note" || mapiMessage.MessageClass.ToLower() == "ipm.post" ||
                  mapiMessage.MessageClass.ToLower() == "ipm.note.groupmailbox.welcomeemail" || mapiMessage.MessageClass.ToLower() == "report.ipm.note.ndr" ||
                  mapiMessage.MessageClass.ToLower() == "ipm.schedule.meeting.request")
                {
                  string sfFlags = "";
                  sfFlags = imapChlktClient.FetchFlags(uid, true);
                  // Messages without \Seen on the server get MSGFLAG_UNMODIFIED set on the
                  // converted copy.
                  if (!(sfFlags.ToLower().Contains("\\seen")))
                  {
                    mapiMessage.SetMessageFlags(MapiMessageFlags.MSGFLAG_UNMODIFIED);
                  }

                  // A flagged message gets property tag 0x170003 set to the four-byte value 2,
                  // replacing the property if it already exists.
                  if (sfFlags.ToLower().Contains("\\flagged"))
                  {
                    if (mapiMessage.Properties.ContainsKey(0x170003))
                    {
                      MapiProperty mapiProperty = new MapiProperty(0x170003, BitConverter.GetBytes(2));
                      mapiMessage.Properties[0x170003] = mapiProperty;
                    }
                    else
                    {
                      MapiProperty mapiProperty = new MapiProperty(0x170003, BitConverter.GetBytes(2));
                      mapiMessage.Properties.Add(mapiProperty);
                    }
                  }

                  CMapiMail mapiMail = new CMapiMail
                  {
                    mapiMessage = mapiMessage,
                    Id = email.GetImapUid().ToString(),
                  };

                  m_MapiMessageList.Add(mapiMail);
                }
                else
                {
                  cMigrationLogs.WriteMigrationLogs("Type of message is different." + mapiMessage.MessageClass.ToLower());
                }
              }
              else
              {
                //error occurred while fetching message
                string strMessage = string.Empty;
                // LastErrorText is captured before reconnecting, because a new connection would
                // replace it.
                strMessage = imapChlktClient.LastErrorText;
                string strErrorMessage = string.Empty;
                checkNetwork();
                //reconnect and set folder
                imapChlktClient = checkImapConnection(imapChlktClient, imapCredtional, ref strErrorMessage);
                if (imapChlktClient != null)
                {
                  strErrorMessage = string.Empty;
                  // Gives up on this message only when the folder cannot be selected again.
                  if (!setImapFolder(imapChlktClient, strSourcefolderId, ref strErrorMessage))
                  {
                    cMigrationLogs.WriteMigrationLogs("Error occurred in while setImapFolderMthd." + "\r\n" + strErrorMessage);
                    return;
                  }
                }
                icount++;
                if (icount >= 3)
                {
                  bIssucess = false;
                  cMigrationLogs.WriteMigrationLogs("Error occurred in while FetchImapMessageMthd." + "\r\n" + strMessage + "\r\n" + strErrorMessage);
                  break;
                }
                Thread.Sleep(5000);
              }
            }
            else
            {
              bIssucess = false;
              cMigrationLogs.WriteMigrationLogs("Error occurred imapclient is null");
              break; //handle such cases.
            }
          }
          catch (Exception ex)
          {
            cMigrationLogs.WriteMigrationLogs("Error occurred in child catch FetchImapMessageMthd." + "\r\n" + ex.ToString());
          }
        } while (bIssucess);
      }
      catch (Exception ex)
      {
        cMigrationLogs.WriteMigrationLogs("Error occurred in  main catch FetchImapMessageMthd." + "\r\n" + ex.ToString());
      }
    }

    /// <summary>
    /// Uploads one message into the destination folder, renewing the token before each attempt and
    /// using the filter's timeout. Each failure waits for the network, and icount runs 0 to 3, so
    /// there are four attempts in all. The last error text stays in strErrorMessage.
    /// </summary>
    private bool MigrateMail(MapiMessage mapiMessage, string strDestinationFolderId, string strDestinationMailbox, CCredtionalInfo destcredtInfoObj, CCommonClass.CMigrationLogs cMigrationLogs, ref string strErrorMessage)
    {
      bool bIssucess = false;
      try
      {
        int icount = 0;
        do
        {
          strErrorMessage = string.Empty;
          if (CheckTokenExpireElseRenew(destcredtInfoObj, ref strErrorMessage))
          {
            strErrorMessage = string.Empty;
            var graphobj = new GraphHandler.CEmail();
            if (graphobj.CreateMail(strDestinationMailbox, destcredtInfoObj.AccessToken, strDestinationFolderId, mapiMessage, m_ImapO365filter.GetTimeOut(), ref strErrorMessage))
            {
              bIssucess = true;
            }
            else
            {
              checkNetwork();
              if (icount > 2)
              {
                break;
              }
              icount++;
            }
          }
          else
          {
            checkNetwork();
            if (icount > 2)
            {
              break;
            }
            icount++;
          }
        } while (!bIssucess);
      }
      catch (Exception ex)
      {
        cMigrationLogs.WriteMigrationLogs("Error occur while creating mail MigrateMailMthd" + "\r\n" + ex.ToString());
      }
      return bIssucess;
    }

    /// <summary>
    /// Asks for a new token only when the stored expiry has passed. A failed request waits for the
    /// network and is retried, with four requests at most. The credential object is shared by all
    /// folder tasks of a mailbox, so several tasks can arrive here at the same moment.
    /// </summary>
    private bool CheckTokenExpireElseRenew(CCredtionalInfo credtionalInfo, ref string strErrorMessage)
    {
      bool bResult = false;
      int icount = 0;
      try
      {
        if (DateTime.Now > credtionalInfo.ExpireTime)
        {
          strErrorMessage = string.Empty;
          CCreateConnection createConnection = new CCreateConnection();

          do
          {
            bResult = createConnection.GenrateGraphToken(credtionalInfo, ref strErrorMessage);
            if (!bResult)
            {
              checkNetwork();
              if (icount > 2)
              {
                return bResult;
              }
              icount++;
            }
          } while (!bResult);
        }
        else
        {
          bResult = true;
        }
      }
      catch (Exception ex)
      {
        string strEx = ex.Message;
      }
      return bResult;
    }

    /// <summary>
    /// Builds the destination path as a list: an optional separate top folder from the filter, then
    /// the source path split on backslashes with empty segments dropped. With top folder "Imported"
    /// and source "Inbox\Work", the list is Imported, Inbox, Work. Success needs a non-empty id and
    /// no error, with up to four lookups; a failed token renewal returns false without any lookup.
    /// </summary>
    private bool CheckFolderElseCreate(string strDestinationMailbox, CCredtionalInfo destcredtInfoObj, string SourceFolderName, ref string strDestinationFolderId, ref string strDestinationfolderName, ref string strErrorMessage)
    {
      bool bIssucess = false;
      try
      {
        List<string> lstHierarchy = new List<string>();
        if (CheckTokenExpireElseRenew(destcredtInfoObj, ref strErrorMessage))
        {
          if (m_ImapO365filter.GetFullHirerachySeparateCheck())
          {
            string seprateHieararchy = m_ImapO365filter.GetFullHirerachySepratefolder();
            lstHierarchy.Add(seprateHieararchy);
          }
          List<string> lstOfFolderPath = new List<string>();
          lstOfFolderPath = SourceFolderName.Split('\\').ToList();
          foreach (var item in lstOfFolderPath)
          {
            if (!string.IsNullOrEmpty(item))
            {
              lstHierarchy.Add(item);
            }
          }
          int icount = 0;
          do
          {
            strErrorMessage = string.Empty;
            var graphobj = new GraphHandler.CEmail();
            strDestinationFolderId = graphobj.GetMailFolderId(lstHierarchy, destcredtInfoObj.AccessToken, strDestinationMailbox, ref strDestinationfolderName, ref strErrorMessage);
            if (!string.IsNullOrEmpty(strDestinationFolderId) && string.IsNullOrEmpty(strErrorMessage))
            {
              bIssucess = true;
            }
            else
            {
              checkNetwork();
              if (icount > 2)
              {
                break;
              }
              icount++;
            }
          } while (!bIssucess);
        }
      }
      catch (Exception ex)
      {
        string strEx = ex.Message;
      }
      return bIssucess;
    }

    /// <summary>
    /// Round-trips the message through its MIME text, re-encoded as UTF-8, into an Aspose
    /// MailMessage and then a MapiMessage; any failure returns null.
    /// </summary>
    public MapiMessage ConvertEmailToMapiMessage(Chilkat.Email email)
    {
      MapiMessage mapiMessage = null;
      try
      {
        string mimeString = email.GetMime();
        MailMessage mailMessageObj = MailMessage.Load(new MemoryStream(Encoding.UTF8.GetBytes(mimeString)));
        mapiMessage = MapiMessage.FromMailMessage(mailMessageObj);
      }
      catch (Exception ex)
      {
        string strMessage = ex.Message;
      }
      return mapiMessage;
    }

    /// <summary>
    /// A due time of 0 makes Tracker run at once, then every 2000 ms on pool threads.
    /// </summary>
    private void CreateTimer()
    {
      try
      {
        m_timerToTrackPauseAndResume = new System.Threading.Timer(e =>
        {
          Tracker();
        }, null, 0, 2000);
      }
      catch (Exception ex)
      {
        string strMessage = ex.Message;
        // current keeps the outermost exception, so the stack trace appended is the top-level one
        // while ex walks down the inner chain.
        Exception current = ex;
        while (ex.InnerException != null)
        {
          strMessage += ex.InnerException.Message;
          ex = ex.InnerException;
        }
        strMessage = strMessage + "StackTrace" + current.StackTrace;
      }
    }

    /// <summary>
    /// On an ABORT state it cancels the shared token source, stores ABORT_COMPLETE and closes the
    /// session as aborted. Because the stored state then differs from ABORT, later ticks find
    /// nothing to do and the abort is handled once. A session id that is not numeric throws in
    /// Convert.ToInt32 and lands in the catch.
    /// </summary>
    private void KillJob(string strProjectGuid, string strJobGuid, string strSessionId)
    {
      try
      {
        CReadWriteJobStatus updateJobObj = new CReadWriteJobStatus();
        EnumJobState job_State = updateJobObj.ReadJobStatus(strProjectGuid, strJobGuid);
        if (job_State == EnumJobState.ABORT)
        {
          m_cancellationTokenSource.Cancel();
          updateJobObj.WriteOrUpdateJobStatus(EnumJobState.ABORT_COMPLETE, strProjectGuid, strJobGuid);
          CReadWriteJobHistory updatejobobj = new CReadWriteJobHistory();
          CMigrationSession migrationSession = new CMigrationSession
          {
            MigrationSessionId = strSessionId,
            EndDateTime = DateTime.Now.ToString(),
            MigrationStatus = "Aborted By User"
          };
          updatejobobj.UpdateSessionDetail(migrationSession, strProjectGuid, strJobGuid, Convert.ToInt32(strSessionId));
        }
      }
      catch (Exception ex)
      {
        string strMessage = ex.Message;
        Exception current = ex;
        while (ex.InnerException != null)
        {
          strMessage += ex.InnerException.Message;
          ex = ex.InnerException;
        }
        strMessage = strMessage + "StackTrace" + current.StackTrace;
      }
    }

    /// <summary>
    /// Runs KillJob at once and then every 2000 ms, independently of the pause timer.
    /// </summary>
    private void CreateTimerTOKillProcess()
    {
      try
      {
        m_timerToKillProcess = new System.Threading.Timer(e =>
        {
          KillJob(m_strProjectId, m_strJobId, m_strSessionId);
        }, null, 0, 2000);
      }
      catch (Exception ex)
      {
        string strMessage = ex.Message;
        Exception current = ex;
        while (ex.InnerException != null)
        {
          strMessage += ex.InnerException.Message;
          ex = ex.InnerException;
        }
        strMessage = strMessage + "StackTrace" + current.StackTrace;
      }
    }

    /// <summary>
    /// PAUSE sets the shared flag. RESUME clears it and writes RUNNING back, so the resume is acted
    /// on once. Any other state leaves the flag as it was.
    /// </summary>
    private void Tracker()
    {
      try
      {
        var readJobStatusObj = new CReadWriteJobStatus();
        var job_State = readJobStatusObj.ReadJobStatus(m_strProjectId, m_strJobId);

        if (job_State == EnumJobState.PAUSE)
        {
          m_bIsPaused = true;
        }
        else if (job_State == EnumJobState.RESUME)
        {
          m_bIsPaused = false;
          readJobStatusObj.WriteOrUpdateJobStatus(EnumJobState.RUNNING, m_strProjectId, m_strJobId);
        }
      }
      catch (Exception ex)
      {
        string strMessage = ex.Message;
        Exception current = ex;
        while (ex.InnerException != null)
        {
          strMessage += ex.InnerException.Message;
          ex = ex.InnerException;
        }
        strMessage = strMessage + "StackTrace" + current.StackTrace;
      }
    }

    /// <summary>
    /// A single lock object for the whole job, used for the date-filtered count.
    /// </summary>
    private object m_filterInc = new object();

    /// <summary>
    /// Drains a collection of ready MapiMessages with two parallel uploading tasks and blocks until
    /// both end. That only happens after the producer calls CompleteAdding.
    /// </summary>
    public void migratemessagewthread(BlockingCollection<MapiMessage> m_MapiMessageList, CCredtionalInfo destcredtInfoObj, string strDestinationFolderId, string strDestinationMailbox, CCommonClass.CMigrationLogs cMigrationLogs, ref string strErrorMessage)
    {
      int itaskCount = 2;
      Task[] tasks = new Task[itaskCount];
      for (var j = 0; j < itaskCount; j++)
      {
        try
        {
          tasks[j] = Task.Run(() =>
          {
            foreach (MapiMessage mapiMail in m_MapiMessageList.GetConsumingEnumerable())
            {
              try
              {
                string strDestErrorDesc = string.Empty;
                bool bIsMigarated = MigrateMail(mapiMail, strDestinationFolderId, strDestinationMailbox, destcredtInfoObj, cMigrationLogs, ref strDestErrorDesc);
              }
              catch (Exception ex)
              {
                //while migrating catch
                string strEx = ex.Message;
              }
            }
          });
        }
        catch (Exception ex)
        {
          string strEx = ex.Message;
        }
      }
      Task.WaitAll(tasks);
    }

    /// <summary>
    /// If the job is paused, it marks the mailbox summary and the folder's temporary row as Paused,
    /// then sleeps in two-second steps until the flag clears or cancellation is requested. It then
    /// restores Running and returns false, or returns true on cancellation. It also returns false
    /// at once when the job is not paused.
    /// </summary>
    public bool JobPaused(string folderId, string Error, string SourcePath, CImapToO365ReadWriteMigrationDetail migrationDetailObj)
    {
      try
      {
        if (m_bIsPaused)
        {
          // Passed as the time argument of both summary updates, so a pause writes an empty time.
          string DateTimeString = string.Empty;
          migrationDetailObj.updateMigrationSummary(SourcePath, Error, "Paused", "Paused", DateTimeString);

          migrationDetailObj.UpdateTempMigrationSummaryDetail(Error, "Paused", null, folderId, null, null);

          while (m_bIsPaused && !m_cancellationTokenSource.IsCancellationRequested)
          {
            Thread.Sleep(2000);
          }

          if (!m_cancellationTokenSource.IsCancellationRequested)
          {
            migrationDetailObj.updateMigrationSummary(SourcePath, Error, "Running", "Running", DateTimeString);

            migrationDetailObj.UpdateTempMigrationSummaryDetail(Error, "Running", null, folderId, null, null);
          }
          else
          {
            return true;
          }
        }
      }
      catch (Exception ex)
      {
        var strex = ex.Message;
      }
      return false;
    }

    /// <summary>
    /// Loads the embedded license text through a memory stream. It returns true only when
    /// SetLicense does not throw.
    /// </summary>
    public bool ValidateLicense()
    {
      bool blicensed = false;
      try
      {
        //Load license that is set for server.
        Aspose.Email.License license = new Aspose.Email.License();
        var strxmllicense = @"<?xml version=""1.0""?>
<License>
	<Data>
		<LicensedTo>Example Licensee Ltd</LicensedTo>
		<EmailTo>licensing@vendor.example</EmailTo>
		<LicenseType>Developer OEM</LicenseType>
		<LicenseNote>One Developer And Unlimited Deployment Locations</LicenseNote>
		<OrderID>ORDER_ID_PLACEHOLDER</OrderID>
		<UserID>USER_ID_PLACEHOLDER</UserID>
		<OEM>This is a redistributable license</OEM>
		<Products>
			<Product>Aspose.Total for .NET</Product>
		</Products>
		<EditionType>Professional</EditionType>
		<SerialNumber>SERIAL_NUMBER_PLACEHOLDER</SerialNumber>
		<SubscriptionExpiry>20211221</SubscriptionExpiry>
		<LicenseVersion>3.0</LicenseVersion>
		<LicenseInstructions>https://purchase.aspose.com/policies/use-license</LicenseInstructions>
	</Data>
<Signature>LICENSE_SIGNATURE_PLACEHOLDER</Signature>
</License>";
        MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(strxmllicense));
        license.SetLicense(stream);

        blicensed = true;
      }
      catch (Exception ex)
      {
        string strEx = ex.ToString();
      }
      return blicensed;
    }

    /// <summary>
    /// While no network interface is available, it sleeps five seconds per round and records
    /// WATING, stopping early on cancellation. Once the network is present it records RUNNING and
    /// sleeps ten seconds, so every retry path pays that pause even when the network never dropped.
    /// </summary>
    public void checkNetwork()
    {
      try
      {
        bool bnetAvailable = false;
        string strErrorDesc = string.Empty;
        while (!(bnetAvailable = CheckNetAvailability()))
        {
          System.Threading.Thread.Sleep(5000);
          //update job status as waiting
          EnumJobState obj = EnumJobState.WATING;
          CImapToO365ReadWriteMigrationDetail readWriteobj = new CImapToO365ReadWriteMigrationDetail(m_strProjectId, m_strJobId, m_strSessionId);
          readWriteobj.updateJobStatus(obj);
          if (m_cancellationTokenSource.IsCancellationRequested)
          {
            break;
          }
        }
        if (bnetAvailable)
        {
          EnumJobState obj = EnumJobState.RUNNING;
          CImapToO365ReadWriteMigrationDetail readWriteobj = new CImapToO365ReadWriteMigrationDetail(m_strProjectId, m_strJobId, m_strSessionId);
          readWriteobj.updateJobStatus(obj);
          Thread.Sleep(10000);
        }
      }
      catch (Exception exx)
      {
        var strException = exx.Message;
      }
    }

    /// <summary>
    /// NetworkInterface.GetIsNetworkAvailable only reports whether some interface other than
    /// loopback is up; it does not prove the mail servers are reachable. A machine with no
    /// interface but loopback can only reach servers on itself, so it has no network to wait for;
    /// nor does one whose interfaces cannot be read (an exception).
    /// </summary>
    public bool CheckNetAvailability()
    {
      try
      {
        return NetworkInterface.GetIsNetworkAvailable() || NetworkInterface.GetAllNetworkInterfaces().All(n => n.NetworkInterfaceType == NetworkInterfaceType.Loopback);
      }
      catch
      {
        return true;
      }
    }
  }
}
