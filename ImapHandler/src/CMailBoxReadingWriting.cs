/*
 * Lists the folders of a logged-in mailbox: every selectable folder with its message count (read
 * by selecting it). Stops with a message when the cancellation source is cancelled.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace ImapHandler
{
    public class CMailBoxReadingWriting
    {
        /// <summary>
        /// Returns a list even on failure, so callers tell errors apart by strErrMsg rather than by
        /// null.
        /// </summary>
        public List<CImapFolderInfo> GetMailboxFoldersUsingChilkat(Chilkat.Imap imap, CancellationTokenSource cancellationTokenSource, ref string strErrMsg)
        {
            List<CImapFolderInfo> folders = new List<CImapFolderInfo>();
            try
            {
                // An empty reference with the IMAP wildcard "*" lists folders at every level, not
                // just the top.
                Chilkat.Mailboxes mailboxes = imap.ListMailboxes("", "*");
                if (mailboxes == null)
                {
                    strErrMsg = imap.LastErrorText;
                    return folders;
                }
                string strSeparator = imap.SeparatorChar;
                for (int i = 0; i < mailboxes.Count; i++)
                {
                    if (cancellationTokenSource != null && cancellationTokenSource.IsCancellationRequested)
                    {
                        strErrMsg = "Cancelled by User.";
                        break;
                    }
                    // Folders that cannot be selected have no message count and are left out.
                    if (!mailboxes.IsSelectable(i))
                        continue;
                    string strName = mailboxes.GetName(i);
                    // For example, "INBOX/Work" with separator "/" gives levels INBOX and Work.
                    // That yields the name "Work" and the path "INBOX\Work". With no separator the
                    // whole name is one level.
                    string[] levels = string.IsNullOrEmpty(strSeparator) ? new[] { strName } : strName.Split(strSeparator.ToCharArray());
                    // Each folder is selected in turn to read its count, so the last one stays
                    // selected afterwards. A failed select records 0.
                    folders.Add(new CImapFolderInfo
                    {
                        FolderId = strName,
                        FolderName = levels[levels.Length - 1],
                        FolderPath = string.Join("\\", levels),
                        ItemCount = imap.SelectMailbox(strName) ? imap.NumMessages : 0,
                    });
                }
            }
            catch (Exception ex)
            {
                strErrMsg = ex.Message;
            }
            // After cancellation or an exception, the folders gathered so far are still returned.
            return folders;
        }
    }
}
