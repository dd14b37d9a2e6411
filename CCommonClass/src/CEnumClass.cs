/*
 * The enums and small settings holders that every part shares. CModules, CTempModules and
 * DownloadType names are saved and read back as strings (CloudService, job files), so each has one
 * name per value. EnumJobState is stored by JobStatus.xml and compared by value: the job list and
 * each engine spell the same state their own way, so those spellings share one value.
 */
namespace CCommonClass
{
    /// <summary>
    /// Brought in by "using static"; the enums below stand at namespace level.
    /// </summary>
    public static class CEnumClass
    {
    }

    public enum CModules
    {
        CNONE,
        Office365,
        Msg,
        Imap,
        Webmail,
        Email,
        IMAP,
        FILE_PST,
        CLOUD_OFFICE365,
        IMAP_TO_IMAP,
        IMAP_TO_OFFICE365,
        IMAP_TO_Imap,
        ModuleImapToImap,
        ModuleISToOffice365,
        PST_To_Office365_Migration,
        MigratorPstOst,
        MigratorMsgEml,
        MigratorImapToI365Mailbox,
        MigratorImapToImap,
    }

    public enum CTempModules
    {
        CNONE,
        TEMP_NONE,
        PstToOffice365,
        OstToOffice365,
        MsgToOffice365,
        EmlToOffice365,
        ImapToOffice365,
        ImapToIMAP,
        GmailToOffice365,
        ZohoToOffice365,
        WebmailToOffice365,
        GoDaddyWebmailToOffice365,
        GmailToZoho,
        ZohoToGmail,
        ms_365,
        TEMP_OST,
        TEMP_MSG,
        TEMP_EML,
        TEMP_IMAP,
        TEMP_GMAIL,
        TEMP_ZOHO,
        TEMP_WEBMAIL,
        TEMP_GODADDY,
        TEMP_OFFICE365,
        TEMP_DEST_GMAIL,
        TEMP_DEST_ZOHO,
    }

    public enum EnumJobState
    {
        Completed,
        rsNone = Completed,
        Running,
        RUNNING = Running,
        rsRunning = Running,
        InProgress = Running,
        Resumed = Running,
        Resume = Running,
        RESUME = Running,
        Paused,
        Pause = Paused,
        PAUSE = Paused,
        Aborted,
        Abort = Aborted,
        ABORT = Aborted,
        ABORT_COMPLETE = Aborted,
        Kill_Job = Aborted,
        Stopped = Aborted,
        Idle = Aborted,
        eStop = Aborted,
        Stuck = Aborted,
        LicenseLimitExceed,
        WATING,
        NetWork = WATING,
    }

    public enum DownloadType
    {
        DownloadType_Default,
        DownloadType_AddOneLevel,
        DownloadType_AddWhole,
        Migratefullhirearchy,
        MigrateRootFolderAsMultiple,
        Migratecontentonly,
        EML,
    }

    /// <summary>
    /// Image list positions of the folder review trees.
    /// </summary>
    public enum TreeNodeImageIndex
    {
        PST,
        OST,
        Folder,
        Inbox,
        DeletedItems,
        Deleted,
        SentItems,
        Outbox,
        Drafts,
        Contacts,
        Tasks,
        Calendar,
    }

    public class CSelectedModule
    {
        public CModules ParentModule { get; set; }
        public CTempModules ChildModule { get; set; }
    }

    public class CLogSetting
    {
        public bool IsLogSetting { get; set; }
    }

    public class CJobScheduleInfo
    {
        public string DeleteStatus { get; set; }
        public string CreationDate { get; set; }
        public string JobSummary { get; set; }
    }
}
