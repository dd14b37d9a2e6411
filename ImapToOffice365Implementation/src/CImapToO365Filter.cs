/*
 * Holds migration filter options as plain get/set pairs: a date range, a timeout, several boolean
 * checks and the names of separate folders. Nothing validates or links them. The start date is
 * never checked against the end date, and a flag can be on while its folder name is null, so
 * consumers must check both. Until they are set, dates are DateTime.MinValue, the timeout is 0,
 * flags are false and names are null.
 */
using System;

namespace ImapToOffice365Implementation
{
    public class CImapToO365Filter : CLoud_Interfaces.ISourceFilter
    {
        /// <summary>
        /// Both dates stay default(DateTime) until set, so a reader cannot tell an unset bound from
        /// one deliberately set to DateTime.MinValue.
        /// </summary>
        DateTime m_dtStartDate, m_dtEndDate;
        int m_nTimeOut;
        /// <summary>
        /// Each separate-folder flag has a matching name field, but the two are set through
        /// separate calls. The without-hierarchy pair is written by
        /// SetwithoutfolderSeparateCheckCheck and SetWithoutFullHirerachySepratefolder.
        /// </summary>
        bool m_bIsSeparatefolderWithoutHirerachy = false;
        string m_SeparatefolderNameWithoutHirerachy;
        string m_SepratefolderNameWithHirerachy;
        /// <summary>
        /// The with-hierarchy flag is written by SetwithfolderSeparateCheckCheck and read by
        /// GetFullHirerachySeparateCheck. Its folder name goes through
        /// SetFullHirerachySepratefolder.
        /// </summary>
        bool m_bIsSeparteFolderWithHirerachy = false;
        bool m_bIsDateModificationCheck = false;
        bool m_bIsSkipIncremental = false;
        /// <summary>
        /// Read by the parameterless GetIsAllMailSeprateFolderName and written by its string
        /// overload. It pairs with the m_IsAllMailSeparateFolder flag.
        /// </summary>
        string m_strAllSeprateMailfolderName;
        bool m_IsAllMailSeparateFolder = false;
        bool m_IsDeleted = false;
        bool m_IsEmpty = false;

        public DateTime GetEndDate()
        {
            return m_dtEndDate;
        }


        public DateTime GetStartDate()
        {
            return m_dtStartDate;
        }

        public int GetTimeOut()
        {
            return m_nTimeOut;
        }

        public void SetEndDate(DateTime dtEndDate)
        {
            this.m_dtEndDate = dtEndDate;
        }

        public void SetStartDate(DateTime dtStartDate)
        {
            this.m_dtStartDate = dtStartDate;
        }

        public void SetTimeOut(int nTimeOut)
        {
            this.m_nTimeOut = nTimeOut;
        }

        public void SetDateModificationCheck(bool bIsCheck)
        {
            m_bIsDateModificationCheck = bIsCheck;
        }

        public bool GetDateModificationCheck()
        {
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

        public void SetwithoutfolderSeparateCheckCheck(bool bIsSeparateCheck)
        {
            m_bIsSeparatefolderWithoutHirerachy = bIsSeparateCheck;
        }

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
        /// This overload shares the getter's name but takes a string and stores it, so it is the
        /// only way to set the all-mail folder name.
        /// </summary>
        public void GetIsAllMailSeprateFolderName(string strAllMailSeparteFOlderName)
        {
            m_strAllSeprateMailfolderName = strAllMailSeparteFOlderName;
        }

        public bool GetEmptyFolder()
        {
            return m_IsEmpty;
        }

        public bool GetDeletedFolder()
        {
            return m_IsDeleted;
        }

        public void SetEmptyFolder(bool isEmpty)
        {
            m_IsEmpty = isEmpty;
        }

        public void SetDeletdFolder(bool isDeleted)
        {
            m_IsDeleted = isDeleted;
        }
    }
}
