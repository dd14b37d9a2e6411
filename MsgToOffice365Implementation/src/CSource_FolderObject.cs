/*
 * Represents one source folder found by the enumerator: its path, the number of EML and MSG files
 * directly inside it, a name and a download type. Only those values are stored; the credential,
 * folder-info and login-type members throw NotSupportedException. There are two GetFolderInfo
 * methods: the public one returns a single IFolderInfo, the explicit ISourceObject one returns a
 * list, and both throw.
 */
using System;
using System.Collections.Generic;
using CLoud_Interfaces;
using CCommonClass;

namespace MsgToOffice365Implementation
{
    public class CSource_FolderObject : ISourceObject
    {
        /// <summary>
        /// The enumerator sets only the path and the item count, so the name stays null on folders
        /// it creates.
        /// </summary>
        private string m_strName;
        private string m_strPath;
        /// <summary>
        /// Counts only files directly in this folder, not files in its subfolders.
        /// </summary>
        private int m_nItemCount;
        private DownloadType m_downloadType;
        public void SetName(string strName) {
            m_strName = strName;
        }

        public string GetName() {
            return m_strName;
        }

        public void SetPath(string strPath) {
            m_strPath = strPath;
        }

        public string GetPath() {
            return m_strPath;
        }

        public void SetItemCount(int itemCount) {
            m_nItemCount = itemCount;
        }

        public int GetItemCount() {
            return m_nItemCount;
        }

        public void SetDownloadType(DownloadType downloadType)
        {
            m_downloadType = downloadType;
        }

        public DownloadType GetDownloadType()
        {
            return m_downloadType;
        }

        public ISourceCredtional GetSourceCredtional() {
            throw new NotSupportedException();
        }

        public void SetSourceCredtional(ISourceCredtional sourceCredtional) {
            throw new NotSupportedException();
        }

        public IFolderInfo GetFolderInfo() {
            throw new NotSupportedException();
        }

        public void SetFolderInfo(IFolderInfo folderInfo) {
            throw new NotSupportedException();
        }

        List<IFolderInfo> ISourceObject.GetFolderInfo() {
            throw new NotSupportedException();
        }

        public void SetFolderInfo(List<IFolderInfo> folderInfo) {
            throw new NotSupportedException();
        }

        public void SetSourceLoginType(string strSourceModule) {
            throw new NotSupportedException();
        }

        public string GetSourceLoginType() {
            throw new NotSupportedException();
        }
    }
}
