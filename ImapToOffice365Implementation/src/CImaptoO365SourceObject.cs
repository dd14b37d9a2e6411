/*
 * One source IMAP mailbox of a mapping: its name (the login), its credential and the folders to
 * migrate, as the enumerator lists them and the job factory reads them back.
 */
using System.Collections.Generic;
using System.Linq;
using CLoud_Interfaces;

namespace ImapToOffice365Implementation
{
    public class CImaptoO365SourceObject : ISourceObject
    {
        string m_strName, m_strPath;
        List<IFolderInfo> m_FolderInfo = new List<IFolderInfo>();
        ISourceCredtional m_SourceCredtional;

        public string GetName() { return m_strName; }
        public void SetName(string strName) { m_strName = strName; }
        public string GetPath() { return m_strPath; }
        public void SetPath(string strPath) { m_strPath = strPath; }
        public int GetItemCount() { return m_FolderInfo.Sum(x => x.getFolderItemCount()); }
        public List<IFolderInfo> GetFolderInfo() { return m_FolderInfo; }
        public void SetFolderInfo(List<IFolderInfo> folderInfo) { m_FolderInfo = folderInfo; }
        public ISourceCredtional GetSourceCredtional() { return m_SourceCredtional; }
        public void SetSourceCredtional(ISourceCredtional sourceCredtional) { m_SourceCredtional = sourceCredtional; }
    }
}
