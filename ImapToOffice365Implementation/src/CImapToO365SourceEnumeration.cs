/*
 * Lists the folders of a mapping's IMAP source mailbox and stores them on that mapping's source
 * object as CfolderInfo entries. It builds a new Chilkat connection from the mapping's source
 * credentials. It then reads folders through ImapHandler.CMailBoxReadingWriting, passing along the
 * cancellation token source. The method returns true only when the folder list was produced
 * without an error message.
 */
using System;
using System.Collections.Generic;

namespace ImapToOffice365Implementation
{
    public class CImapToO365SourceEnumeration : CLoud_Interfaces.ISourceEnumerator
    {

        public bool EnumrateSourceObject(CLoud_Interfaces.ISourceConnection sourceConnection, CLoud_Interfaces.ISourceObject sourceObject, List<CLoud_Interfaces.ISourceObject> childSourceObjects, CLoud_Interfaces.IMapping mapping, bool bIsParent, System.Threading.CancellationTokenSource m_cancellationTokenSource, ref string strErrMsg)
        {
            bool bResult = false;
            try
            {
                ImapHandler.CImapConnection imapConnection = new ImapHandler.CImapConnection();
                // A null port string becomes 0. A non-numeric port throws, and that is logged
                // below and makes the method return false.
                ImapHandler.CImapCredtional keimapCred = new ImapHandler.CImapCredtional()
                {
                    HostName = mapping.GetSourceObject().GetSourceCredtional().GetHostName(),
                    UserName = mapping.GetSourceObject().GetSourceCredtional().GetUserEmail(),
                    Password = mapping.GetSourceObject().GetSourceCredtional().GetPassword(),
                    Port = Convert.ToInt32(mapping.GetSourceObject().GetSourceCredtional().GetPort()),
                };
                Chilkat.Imap imap = imapConnection.CreateConnectionUsingChilkat(keimapCred, ref strErrMsg);

                // strErrMsg is shared by the connect and folder-listing calls. A message left by
                // either one makes the result false, and in that case no folder list is stored.
                if (imap != null)
                {
                    try
                    {
                    ImapHandler.CMailBoxReadingWriting mailBoxReadingWriting = new ImapHandler.CMailBoxReadingWriting();
                    List<ImapHandler.CImapFolderInfo> folders = mailBoxReadingWriting.GetMailboxFoldersUsingChilkat( imap, m_cancellationTokenSource, ref strErrMsg);

                    if (string.IsNullOrEmpty(strErrMsg))
                    {
                        bResult = true;

                        List<CLoud_Interfaces.IFolderInfo> returnCFolder = new List<CLoud_Interfaces.IFolderInfo>();
                        foreach (ImapHandler.CImapFolderInfo item in folders)
                        {
                            CLoud_Interfaces.IFolderInfo rCfolder = new CLoud_Interfaces.CfolderInfo();
                            rCfolder.setFolderId(item.FolderId);
                            rCfolder.setFolderName(item.FolderName);
                            rCfolder.setFolderItemCount(item.ItemCount);
                            rCfolder.setFolderPath(item.FolderPath);
                            // Every returned folder is marked selected, including folders whose
                            // item count is zero.
                            rCfolder.setselected(true);
                            returnCFolder.Add(rCfolder);

                        }
                        // The new list reaches the source object only after every folder has been
                        // converted. On any earlier failure SetFolderInfo is not called.
                        mapping.GetSourceObject().SetFolderInfo(returnCFolder);

                    }
                    }
                    finally
                    {
                        imap.Disconnect();
                    }
                }
            }
            catch (Exception ex)
            {
                var ErrorMsg = ex.Message;
                CCommonClass.CLogger CLogger = CCommonClass.CLogger.GetInstance();
                CLogger.WriteErrorLog(string.Format(" {0} {1}  {2}", ErrorMsg, ex.StackTrace, DateTime.Now));

            }
            return bResult;
        }

    }
}
