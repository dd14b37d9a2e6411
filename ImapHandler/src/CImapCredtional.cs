/*
 * The plain holders the IMAP engines and enumerators pass around: one login (host, port, user,
 * password), one listed folder, and one fetched message with the flags it had on the server.
 */
namespace ImapHandler
{
    public class CImapCredtional
    {
        public string HostName { get; set; }
        public int Port { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
    }

    /// <summary>
    /// FolderId is the full server name that SELECT takes; FolderPath is the same levels joined
    /// with a backslash, whatever the server's separator.
    /// </summary>
    public class CImapFolderInfo
    {
        public string FolderId { get; set; }
        public string FolderName { get; set; }
        public string FolderPath { get; set; }
        public int ItemCount { get; set; }
    }

    public class CImapMail
    {
        public Chilkat.Email ChlktEmail { get; set; }
        public bool isRead { get; set; }
        public bool isFlagged { get; set; }
        public bool isdraft { get; set; }
        public bool isAnswered { get; set; }
    }
}
