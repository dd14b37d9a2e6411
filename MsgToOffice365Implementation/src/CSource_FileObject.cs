/*
 * Describes one source e-mail file by name, path and download type. Only those three values are
 * stored. The folder-info, item-count, credential and login-type members of ISourceObject all
 * throw NotSupportedException, so code that handles file sources must not call them.
 */
using CCommonClass;
using CLoud_Interfaces;
using System.Collections.Generic;

namespace MsgToOffice365Implementation
{
    public class CSource_FileObject : ISourceObject
    {
        /// <summary>
        /// Name and path are stored independently; SetPath does not derive the name, so both must
        /// be set.
        /// </summary>
        private string m_fileName;
        private string m_FilePath;
        /// <summary>
        /// Holds default(DownloadType) until SetDownloadType is called.
        /// </summary>
        private DownloadType m_downloadType;

        public List<IFolderInfo> GetFolderInfo() {
            throw new System.NotSupportedException();
        }

        public int GetItemCount() {
            throw new System.NotSupportedException();
        }

        public string GetName() {
            return m_fileName;
        }

        public string GetPath() {
            return m_FilePath;
        }
        
        public DownloadType GetDownloadType()
        {
            return m_downloadType;
        }

        public ISourceCredtional GetSourceCredtional() {
            throw new System.NotSupportedException();
        }

        public string GetSourceLoginType() {
            throw new System.NotSupportedException();
        }

        public void SetDownloadType(DownloadType downloadType)
        {
            m_downloadType = downloadType;
        }

        public void SetFolderInfo(List<IFolderInfo> folderInfo) {
            throw new System.NotSupportedException();
        }

        public void SetItemCount(int itemCount) {
            throw new System.NotSupportedException();
        }

        public void SetName(string strFileName) {
            m_fileName = strFileName;
        }

        public void SetPath(string strFilePath) {
            m_FilePath = strFilePath;
        }

        public void SetSourceCredtional(ISourceCredtional sourceCredtional) {
            throw new System.NotSupportedException();
        }

        public void SetSourceLoginType(string strSourceModule) {
            throw new System.NotSupportedException();
        }
    }
}
