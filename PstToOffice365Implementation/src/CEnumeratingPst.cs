/*
 * Walks Outlook PST and OST files and records their folder trees for display and selection, and
 * offers small helpers to open a file, find a folder by id and list its messages. EnumeratePst
 * opens each mapped source and tags its icon by extension. It then recurses through the root's
 * subfolders via GetFoldersList, which adds one CfolderDetails per folder with a backslash-joined
 * path and an icon chosen by GetImageIndex. The root itself is listed first, and only when it
 * holds items. The helpers report failures through ref arguments or not at all, and the caller
 * owns any storage that LoadFile opens.
 */
using Aspose.Email.Storage.Pst;
using System;
using System.Collections.Generic;
using System.IO;
namespace PstToOffice365Implementation
{
    public class CEnumeratingPst
    {
        /// <summary>
        /// Fills each mapping's SourceDetail in place. SourceDetail and its Folders list must
        /// already exist, because the code reads and adds to them without creating them.
        /// </summary>
        public void EnumeratePst(List<CMapping> mappingList)
        {
            try
            {
                if (mappingList.Count > 0)
                {
                    foreach (var item in mappingList)
                    {
                        // If a file cannot be opened, that mapping is skipped and the loop moves
                        // on to the next one.
                        PersonalStorage personalStorage;
                        try
                        {
                            personalStorage = Aspose.Email.Storage.Pst.PersonalStorage.FromFile(item.SourceDetail.SourcePath);
                        }
                        catch (Exception _openException)
                        {
                            var openMsg = _openException.Message;
                            continue;
                        }
                        try
                        {
                            if (personalStorage != null)
                            {
                                var pstExtension = Path.GetExtension(item.SourceDetail.SourcePath);
                                // The extension check ignores case; any other extension leaves
                                // IImageIndex as it was.
                                if (pstExtension.ToLower() == ".pst")
                                {
                                    item.SourceDetail.IImageIndex = (int)CCommonClass.TreeNodeImageIndex.PST;
                                }
                                else if (pstExtension.ToLower() == ".ost")
                                {
                                    item.SourceDetail.IImageIndex = (int)CCommonClass.TreeNodeImageIndex.OST;
                                }
                                // Top-level folders start their path with their own display name,
                                // not the root's, so paths look like Inbox\Projects.
                                var pstRootFolder = personalStorage.RootFolder.GetSubFolders();
                                if (pstRootFolder.Count > 0)
                                {
                                    foreach (var folderInfo in pstRootFolder)
                                    {
                                        GetFoldersList(folderInfo, folderInfo.DisplayName, item);
                                    }
                                }
                                int itemcount = personalStorage.RootFolder.ContentCount;
                                if (itemcount > 0)
                                {
                                    var folderdetails = new CfolderDetails
                                    {
                                        FolderName = personalStorage.RootFolder.DisplayName,
                                        EntryId = personalStorage.RootFolder.EntryIdString,
                                        itemCount = itemcount,
                                        FolderType = personalStorage.RootFolder.ContainerClass,
                                        iImageIndex = GetImageIndex(personalStorage.RootFolder.ContainerClass, personalStorage.RootFolder.DisplayName)
                                    };
                                    // Inserted at index 0 so that the root, when it holds items,
                                    // comes before the subfolders added above.
                                    item.SourceDetail.Folders.Insert(0, folderdetails);
                                }
                            }
                        }
                        catch (Exception _Exception)
                        {
                            var msg = _Exception.Message;
                        }
                        finally
                        {
                            // Runs whether the listing succeeded or failed, so the file is
                            // released before the next mapping is opened.
                            personalStorage.Dispose();
                        }
                    }
                }
            }
            catch (Exception _exception)
            {
                var strmsg = _exception.Message;
            }
        }
        /// <summary>
        /// Picks a TreeNodeImageIndex for a folder, starting from Folder. With an empty container
        /// class it matches name prefixes, so "Inbox\Projects" gets Inbox. With a class containing
        /// IPF.Note or IPF.IMAP the whole path must equal a known name, so the same path gets
        /// Folder while "Inbox" gets Inbox. Contact, task and appointment classes must match
        /// exactly; any other class keeps Folder. A null class or name throws inside the try and
        /// also yields Folder.
        /// </summary>
        private int GetImageIndex(string strFolderType, string strfolderName)
        {
            int imageIndex = (int)CCommonClass.TreeNodeImageIndex.Folder;
            try
            {
                if (strFolderType.ToLower() == "")
                {
                    if (strfolderName.ToLower().StartsWith("inbox"))
                    {
                        imageIndex = (int)CCommonClass.TreeNodeImageIndex.Inbox;
                    }
                    else if (strfolderName.ToLower().StartsWith("deleted items"))
                    {
                        imageIndex = (int)CCommonClass.TreeNodeImageIndex.DeletedItems;
                    }
                    else if (strfolderName.ToLower().StartsWith("sent items"))
                    {
                        imageIndex = (int)CCommonClass.TreeNodeImageIndex.SentItems;
                    }
                    else if (strfolderName.ToLower().StartsWith("outbox"))
                    {
                        imageIndex = (int)CCommonClass.TreeNodeImageIndex.Outbox;
                    }
                    else if (strfolderName.ToLower().StartsWith("draft"))
                    {
                        imageIndex = (int)CCommonClass.TreeNodeImageIndex.Drafts;
                    }
                    else if (strfolderName.ToLower().StartsWith("spam"))
                    {
                        // A name starting with "spam" maps to the Deleted index, which is a
                        // different index from DeletedItems.
                        imageIndex = (int)CCommonClass.TreeNodeImageIndex.Deleted;
                    }
                    else
                    {
                        imageIndex = (int)CCommonClass.TreeNodeImageIndex.Folder;
                    }
                }
                else
                {
                    if (strFolderType.ToLower().Contains("ipf.note") || strFolderType.ToLower().Contains("ipf.imap"))
                    {
                        if (strfolderName.ToLower() == "drafts")
                        {
                            imageIndex = (int)CCommonClass.TreeNodeImageIndex.Drafts;
                        }
                        else if (strfolderName.ToLower() == "deleted items")
                        {
                            imageIndex = (int)CCommonClass.TreeNodeImageIndex.DeletedItems;
                        }
                        else if (strfolderName.ToLower() == "inbox")
                        {
                            imageIndex = (int)CCommonClass.TreeNodeImageIndex.Inbox;
                        }
                        else if (strfolderName.ToLower() == "outbox")
                        {
                            imageIndex = (int)CCommonClass.TreeNodeImageIndex.Outbox;
                        }

                        else if (strfolderName.ToLower() == "sent items")
                        {
                            imageIndex = (int)CCommonClass.TreeNodeImageIndex.SentItems;
                        }
                        else
                        {
                            imageIndex = (int)CCommonClass.TreeNodeImageIndex.Folder;
                        }
                    }
                    else if (strFolderType.ToLower() == "ipf.contact" || strFolderType.ToLower() == "ipf.contact.moc.quickcontacts")
                    {
                        imageIndex = (int)CCommonClass.TreeNodeImageIndex.Contacts;
                    }
                    else if (strFolderType.ToLower() == "ipf.task")
                    {
                        imageIndex = (int)CCommonClass.TreeNodeImageIndex.Tasks;
                    }
                    else if (strFolderType.ToLower() == "ipf.appointment")
                    {
                        imageIndex = (int)CCommonClass.TreeNodeImageIndex.Calendar;
                    }
                }
            }
            catch (Exception _exception)
            {
                var strmsg = _exception.Message;
            }
            return imageIndex;
        }
        /// <summary>
        /// Adds rootFolder under the given path unless a folder with the same EntryIdString is
        /// already listed. It then recurses into each subfolder, appending the child's name after a
        /// backslash. The EntryId check stops a folder from being added twice if the tree is walked
        /// again for the same mapping, but its children are still visited. The recursion goes as
        /// deep as the folders are nested.
        /// </summary>
        public void GetFoldersList(Aspose.Email.Storage.Pst.FolderInfo rootFolder, string strFolderName, CMapping filepath)
        {
            var exist = filepath.SourceDetail.Folders.Exists(x => (x.EntryId == rootFolder.EntryIdString));

            if (!exist)
            {
                filepath.SourceDetail.Folders.Add(new CfolderDetails
                {
                    EntryId = rootFolder.EntryIdString,
                    FolderName = strFolderName,
                    itemCount = rootFolder.ContentCount,
                    FolderType = rootFolder.ContainerClass,
                    iImageIndex = GetImageIndex(rootFolder.ContainerClass, strFolderName)
                });

            }

            if (rootFolder.HasSubFolders)
            {
                var subFolderList = rootFolder.GetSubFolders();
                foreach (Aspose.Email.Storage.Pst.FolderInfo folderInfo in subFolderList)
                {
                    GetFoldersList(folderInfo, strFolderName + "\\" + folderInfo.DisplayName, filepath);
                }
            }
        }

        /// <summary>
        /// Opens a data file into the ref argument. On failure personalStorage keeps its previous
        /// value and error receives the exception message, so callers should check error. The
        /// caller must dispose the storage that is opened.
        /// </summary>
        public void LoadFile(string filePath, ref PersonalStorage personalStorage, ref string error)
        {
            try
            {
                personalStorage = Aspose.Email.Storage.Pst.PersonalStorage.FromFile(filePath);
            }
            catch (Exception _exception)
            {
                error = _exception.Message;
                var strmessage = _exception.Message;
            }
        }
        /// <summary>
        /// Looks up a folder by id string on an already opened storage, for example an EntryId
        /// recorded during enumeration. A bad id leaves folderInfo unchanged and sets strError.
        /// </summary>
        public void getFolderInfo(PersonalStorage personalStorage, string folderId, ref FolderInfo folderInfo, ref string strError)
        {
            try
            {
                folderInfo = personalStorage.GetFolderById(folderId);
            }
            catch (Exception _exception)
            {
                strError = _exception.Message;
            }
        }
        /// <summary>
        /// Lists the folder's messages into messageInfos. A failure leaves it unchanged and reports
        /// nothing, so a null result is the only sign of failure, and only when it started out
        /// null.
        /// </summary>
        public void ListfolderMessages(ref MessageInfoCollection messageInfos, FolderInfo folderInfo)
        {
            try
            {
                messageInfos = folderInfo.GetContents();
            }
            catch (Exception _exception)
            {
                var strMessage = _exception.Message;
            }
        }
    }

}
