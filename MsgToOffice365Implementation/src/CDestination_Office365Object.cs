/*
 * Describes one destination mailbox user: display name, email, user id and a selection flag.
 * CDestinaton_EnumeratorObject creates one for each mailbox returned by Graph, and fills the email
 * from the user principal name. The job factory rebuilds one from the saved job's destination
 * settings. Folder info, credentials, destination type and login type are part of
 * IDestinationObject but have no storage here, so they throw NotSupportedException.
 */
using CLoud_Interfaces;
using System;
using System.Collections.Generic;

namespace MsgToOffice365Implementation
{
    public class CDestination_Office365Object :IDestinationObject
    {
        string m_UserName;
        string m_UserEmailId;
        string m_UserId;
        /// <summary>
        /// Starts false, and only SetSelected changes it. Neither the enumerator nor the job
        /// factory sets it.
        /// </summary>
        bool m_IsSelected;
        public List<IFolderInfo> GetFolderInfo()
        {
            throw new NotSupportedException();
        }

        public IDestinationCredtionals GetDestinationCredtional()
        {
            throw new NotSupportedException();
        }

        public string GetUserEmailId()
        {
            return m_UserEmailId;
        }

        public string GetUserId()
        {
            return m_UserId;
        }

        public string GetUserName()
        {
            return m_UserName;
        }

        public void SetFolderInfo(List<IFolderInfo> folderInfo)
        {
            throw new NotSupportedException();
        }

        public void SetDestinationCredtional(IDestinationCredtionals sourceCredtional)
        {
            throw new NotSupportedException();
        }

        public void setUserEmailId(string UserEmailId)
        {
            m_UserEmailId = UserEmailId;
        }

        public void SetUserid(string UserId)
        {
            m_UserId = UserId;
        }

        public void SetUserName(string UserName)
        {
            m_UserName = UserName;
        }

        public bool GetSelected()
        {
            return m_IsSelected;
        }

        public void SetSelected(bool selected)
        {
            m_IsSelected = selected;
        }

        public string GetDestinationType()
        {
            throw new NotSupportedException();
        }

        public void SetDestinationType(string DestinationType)
        {
            throw new NotSupportedException();
        }

        public void SetDestinationLoginType(string strSourceModule)
        {
            throw new NotSupportedException();
        }

        public string GetDestinationLoginType()
        {
            throw new NotSupportedException();
        }
    }
}
