/*
 * What the wizards and engines ask of a migration source: its credentials, connection, objects
 * (mailboxes, folders, files), folder enumeration, filter options and CSV mapping import/export.
 * Each module implements them (IMAP, MSG/EML); members are those the callers use.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace CLoud_Interfaces
{
    /// <summary>
    /// Has the same eight members as IDestinationCredtionals; the loading bar hands it to
    /// ISourceConnection.Connect to test a source login.
    /// </summary>
    public interface ISourceCredtional
    {
        string GetHostName();
        void SetHostName(string HostName);
        string GetPassword();
        void SetPassword(string Password);
        string GetUserEmail();
        void SetUserEmail(string UserEmail);
        string GetPort();
        void SetPort(string Port);
    }

    public interface ISourceConnection
    {
        /// <summary>
        /// The loading bar calls this with two arguments, so nTimeOut takes its default of 10. When
        /// rstrErrMsg comes back empty after a false result, the loading bar supplies its own
        /// failure text.
        /// </summary>
        bool Connect(ISourceCredtional iCloudCredential, ref string rstrErrMsg, int nTimeOut = 10);
    }

    public interface ISourceObject
    {
        string GetName();
        void SetName(string strName);
        string GetPath();
        void SetPath(string strPath);
        int GetItemCount();
        /// <summary>
        /// The review page treats a null list as no folders. It nests each folder under the one
        /// whose path matches its own up to the last backslash, and a folder whose parent is not
        /// listed goes straight under the mailbox.
        /// </summary>
        List<IFolderInfo> GetFolderInfo();
        void SetFolderInfo(List<IFolderInfo> folderInfo);
        ISourceCredtional GetSourceCredtional();
        void SetSourceCredtional(ISourceCredtional sourceCredtional);
    }

    public interface ISourceEnumerator
    {
        /// <summary>
        /// To list folders, the loading bar passes a null connection, a null child list, bParent
        /// true and a new token source. It counts only a false return as a failure for that
        /// mailbox.
        /// </summary>
        bool EnumrateSourceObject(ISourceConnection sourceConnection, ISourceObject sourceObject, List<ISourceObject> childSourceObjects, IMapping mapping, bool bParent, CancellationTokenSource m_cancellationTokenSource, ref string strErrMsg);
    }

    /// <summary>
    /// The review page's GetSourceFilter calls every setter below each time it runs.
    /// </summary>
    public interface ISourceFilter
    {
        /// <summary>
        /// The review page passes dates with the time of day cut off. It reports a start later than
        /// the end only while the date check is on.
        /// </summary>
        DateTime GetStartDate();
        void SetStartDate(DateTime dtStartDate);
        DateTime GetEndDate();
        void SetEndDate(DateTime dtEndDate);
        /// <summary>
        /// The review page sets this from a box held to 1 through 60, labelled in minutes.
        /// </summary>
        int GetTimeOut();
        void SetTimeOut(int nTimeOut);
        bool GetDateModificationCheck();
        void SetDateModificationCheck(bool bIsCheck);
        bool GetSkipIncrementalCheck();
        void SetSkipIncrementalCheck(bool bIsSkipIncremental);
        /// <summary>
        /// The review page stores an empty name when the check is off and rejects names containing
        /// \ or /.
        /// </summary>
        string GetFullHirerachySepratefolder();
        void SetFullHirerachySepratefolder(string sepratefolderName);
        bool GetFullHirerachySeparateCheck();
        void SetwithfolderSeparateCheckCheck(bool bIsSeparateCheck);
        /// <summary>
        /// The review page always sets this pair, and the all-mail pair, to off and empty.
        /// </summary>
        string GetWithoutFullHirerachySepratefolder();
        void SetWithoutFullHirerachySepratefolder(string sepratefolderName);
        bool GetWithoutFullHirerachySeparateCheck();
        void SetwithoutfolderSeparateCheckCheck(bool bIsSeparateCheck);
        bool GetIsAllMailSeprateFolderCheck();
        void SetIsAllMailSeprateFolderCheck(bool IsAllSeprateFolder);
        string GetIsAllMailSeprateFolderName();
        /// <summary>
        /// Despite the name, stores the all-mail folder name (both implementers do so).
        /// </summary>
        void GetIsAllMailSeprateFolderName(string strAllMailSeparteFOlderName);
        bool GetEmptyFolder();
        void SetEmptyFolder(bool isEmpty);
        bool GetDeletedFolder();
        void SetDeletdFolder(bool isDeleted);
    }

    public interface ISourceCsvHelper
    {
        void DownloadSampleCsv(string m_strMessageTitle, ref string StrErrorMessage);
        void ExportCsv(string m_strMessageTitle, List<CMappingDetail> mappingDetailList, ref string StrErrorMessage);
        List<CMappingDetail> ImportCsv(string m_strMessageTitle, ref string StrErrorMessage);
    }

    /// <summary>
    /// One CSV row of a source-to-destination mapping, as the CSV helpers read and write it.
    /// </summary>
    public class CMappingDetail
    {
        public string SourceHostName { get; set; }
        public string SourceUserEmail { get; set; }
        public string SourcePassword { get; set; }
        public string SourcePort { get; set; }
        public string DestinationUserEmail { get; set; }
        /// <summary>
        /// A row has no destination host, port or password column; these three Office 365 values
        /// are all it gives the destination side.
        /// </summary>
        public string DestinationTenantId { get; set; }
        public string DestinationClientId { get; set; }
        public string DestinationClientSecretValue { get; set; }
    }
}
