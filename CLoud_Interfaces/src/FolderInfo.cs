/*
 * One source folder as the enumerators list it and the engines migrate it: id, name, path, item
 * count and whether the user selected it. CfolderInfo is the plain holder.
 */
namespace CLoud_Interfaces
{
    public interface IFolderInfo
    {
        string getFolderId();
        void setFolderId(string strFolderId);
        string getFolderName();
        void setFolderName(string strFolderName);
        string getFolderPath();
        void setFolderPath(string strFolderPath);
        int getFolderItemCount();
        void setFolderItemCount(int nItemCount);
        bool getselected();
        void setselected(bool bSelected);
    }

    public class CfolderInfo : IFolderInfo
    {
        string m_strFolderId, m_strFolderName, m_strFolderPath;
        int m_nItemCount;
        bool m_bSelected;

        public string getFolderId() { return m_strFolderId; }
        public void setFolderId(string strFolderId) { m_strFolderId = strFolderId; }
        public string getFolderName() { return m_strFolderName; }
        public void setFolderName(string strFolderName) { m_strFolderName = strFolderName; }
        public string getFolderPath() { return m_strFolderPath; }
        public void setFolderPath(string strFolderPath) { m_strFolderPath = strFolderPath; }
        public int getFolderItemCount() { return m_nItemCount; }
        public void setFolderItemCount(int nItemCount) { m_nItemCount = nItemCount; }
        public bool getselected() { return m_bSelected; }
        public void setselected(bool bSelected) { m_bSelected = bSelected; }
    }
}
