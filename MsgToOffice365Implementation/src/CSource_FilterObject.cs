/*
 * Carries a job's filter options: a modification-date window, a timeout, a skip-incremental flag,
 * and three separate-folder options, each a flag paired with a folder name. Every option is a
 * field with a getter and a setter that do no checking. So a start date later than the end date,
 * or a negative timeout, is stored as given. The job-info writer reads each getter to save them.
 * The empty-folder and deleted-folder members throw NotSupportedException.
 */
using CLoud_Interfaces;
using System;

namespace MsgToOffice365Implementation
{
    public class CSource_FilterObject : ISourceFilter
    {
        /// <summary>
        /// Both dates are DateTime.MinValue until their setters run.
        /// </summary>
        private DateTime m_dtStartDate;
        private DateTime m_dtEndDate;
        /// <summary>
        /// Zero when never set; stored without range checks.
        /// </summary>
        private int m_nTimeOut;
                     
        private bool m_bIsSeparatefolderWithoutHirerachy;
        private string m_SeparatefolderNameWithoutHirerachy;

        /// <summary>
        /// Paired with m_bIsSeparteFolderWithHirerachy; the name stays null and the flag false
        /// until their setters run.
        /// </summary>
        private string m_SepratefolderNameWithHirerachy;
        private bool m_bIsSeparteFolderWithHirerachy;
        private bool m_bIsDateModificationCheck;
        private bool m_bIsSkipIncremental;

        /// <summary>
        /// Written by the one-argument GetIsAllMailSeprateFolderName overload and read by the
        /// zero-argument one.
        /// </summary>
        private string m_strAllSeprateMailfolderName;
        private bool m_IsAllMailSeparateFolder;

        public DateTime GetEndDate() {
            return m_dtEndDate;
        }

        public DateTime GetStartDate() {
            return m_dtStartDate;
        }

        public int GetTimeOut() {
            return m_nTimeOut;
        }

        public void SetEndDate(DateTime dtEndDate) {
            m_dtEndDate = dtEndDate;
        }

        public void SetStartDate(DateTime dtStartDate) {
            m_dtStartDate = dtStartDate;
        }

        public void SetTimeOut(int nTimeOut) {
            m_nTimeOut = nTimeOut;

        }

        public void SetDateModificationCheck(bool bIsCheck) {
            m_bIsDateModificationCheck = bIsCheck;
        }

        public bool GetDateModificationCheck() {
            return m_bIsDateModificationCheck;
        }

        public bool GetSkipIncrementalCheck()
        {
            return m_bIsSkipIncremental;
        }

        public void SetSkipIncrementalCheck(bool bIsSkipIncremental)
        {
            m_bIsSkipIncremental = bIsSkipIncremental;
        }
        public string GetFullHirerachySepratefolder()
        {
            return m_SepratefolderNameWithHirerachy;
        }

        public void SetFullHirerachySepratefolder(string sepratefolderName)
        {
            m_SepratefolderNameWithHirerachy = sepratefolderName;
        }

        public bool GetFullHirerachySeparateCheck()
        {
            return m_bIsSeparteFolderWithHirerachy;
        }

        public string GetWithoutFullHirerachySepratefolder()
        {
            return m_SeparatefolderNameWithoutHirerachy;
        }

        public void SetWithoutFullHirerachySepratefolder(string sepratefolderName)
        {
            m_SeparatefolderNameWithoutHirerachy = sepratefolderName;
        }

        public bool GetWithoutFullHirerachySeparateCheck()
        {
            return m_bIsSeparatefolderWithoutHirerachy;
        }

        /// <summary>
        /// Sets the flag returned by GetWithoutFullHirerachySeparateCheck.
        /// </summary>
        public void SetwithoutfolderSeparateCheckCheck(bool bIsSeparateCheck)
        {
            m_bIsSeparatefolderWithoutHirerachy = bIsSeparateCheck;
        }
        /// <summary>
        /// Sets the flag returned by GetFullHirerachySeparateCheck.
        /// </summary>
        public void SetwithfolderSeparateCheckCheck(bool bIsSeparateCheck)
        {
            m_bIsSeparteFolderWithHirerachy = bIsSeparateCheck;
        }
        public bool GetIsAllMailSeprateFolderCheck()
        {
            return m_IsAllMailSeparateFolder;
        }
        public void SetIsAllMailSeprateFolderCheck(bool IsAllSeprateFolder)
        {
            m_IsAllMailSeparateFolder = IsAllSeprateFolder;
        }
        public string GetIsAllMailSeprateFolderName()
        {
            return m_strAllSeprateMailfolderName;
        }
        /// <summary>
        /// Despite the Get prefix, this overload stores the all-mail folder name that the
        /// zero-argument overload returns.
        /// </summary>
        public void GetIsAllMailSeprateFolderName(string strAllMailSeparteFOlderName)
        {
            m_strAllSeprateMailfolderName = strAllMailSeparteFOlderName;
        }

        public bool GetEmptyFolder()
        {
            throw new NotSupportedException();
        }

        public bool GetDeletedFolder()
        {
            throw new NotSupportedException();
        }

        public void SetEmptyFolder(bool isEmpty)
        {
            throw new NotSupportedException();
        }

        public void SetDeletdFolder(bool isDeleted)
        {
            throw new NotSupportedException();
        }

    }
}
