/*
 * Expands one source folder into the folders beneath it that hold mail. EnumrateSourceObject lists
 * the folder's direct subfolders and can put the folder itself first. For each one with an .eml or
 * .msg file anywhere below it, it creates a CSource_FolderObject holding the path and the count of
 * such files directly inside. That object is appended to the caller's list. A failure on one
 * folder is appended to strErrMsg and the loop goes on, while a failure listing the parent returns
 * false.
 */
using System;
using System.Collections.Generic;
using CLoud_Interfaces;
using CCommonClass;
using System.Linq;
using System.Threading;
using System.IO;

namespace MsgToOffice365Implementation
{
    public class CSource_FolderObjectEnumrator : ISourceEnumerator
    {
        /// <summary>
        /// Counts the .msg and .eml files in a folder, whatever the case of the extension (A.MSG
        /// counts), directly inside it or at any depth.
        /// </summary>
        public static int CountMail(string strFolderPath, SearchOption searchOption)
        {
            return Directory.EnumerateFiles(strFolderPath, "*", searchOption).Count(f => Path.GetExtension(f).ToLowerInvariant() == ".msg" || Path.GetExtension(f).ToLowerInvariant() == ".eml");
        }

        public bool EnumrateSourceObject(ISourceConnection sourceConnection, ISourceObject sourceObject, List<ISourceObject> childSourceObjects, IMapping mapping, bool bParent, CancellationTokenSource m_cancellationTokenSource, ref string strErrMsg)
        {
            try
            { 
              CSource_FolderObject sourceFolder = (CSource_FolderObject)sourceObject;
              
                string parentfolderFullPath = sourceFolder.GetPath();
                try
                {
                    // Only direct subfolders become entries; deeper levels are seen only by the
                    // AllDirectories mail test below.
                    List<string> folderList = Directory.EnumerateDirectories(parentfolderFullPath, "*", SearchOption.TopDirectoryOnly).ToList();
                    if (folderList.Count > 0)
                    {
                        if (bParent)
                        {
                            // Putting the parent first gives it its own entry, ahead of its
                            // children, for the files directly inside it.
                            folderList.Insert(0, parentfolderFullPath);
                        }

                        foreach (string folderFullPath in folderList)
                        {
                            try
                            {
                                // The recursive test decides whether a folder is kept, but the
                                // count is top level only. For example, a folder with 2 .eml and 1
                                // .msg directly inside and 5 more in a subfolder gets 3, and a
                                // folder with mail only in subfolders is added with 0.
                                if (CountMail(folderFullPath, SearchOption.AllDirectories) > 0)
                                {

                                    int nItemCount = CountMail(folderFullPath, SearchOption.TopDirectoryOnly);
                                    CSource_FolderObject childSourceObject = new CSource_FolderObject();

                                    childSourceObject.SetPath(folderFullPath);
                                    childSourceObject.SetItemCount(nItemCount);
                                    childSourceObjects.Add(childSourceObject);
                                }
                            }
                            catch (Exception ex)
                            {
                                string str = ex.Message;
                                strErrMsg = strErrMsg + "\r\n" + str;
                            }
                        }

                    }
                    else
                    {
                        // A folder with no subfolders gives nothing to add when bParent is false,
                        // and the method returns false.
                        if (!bParent)
                            return false;

                        // A folder without subfolders, with bParent true, is added on its own when
                        // it holds mail at any depth.
                        if (CountMail(parentfolderFullPath, SearchOption.AllDirectories) > 0)
                        {

                            int nItemCount = CountMail(parentfolderFullPath, SearchOption.TopDirectoryOnly);
                            CSource_FolderObject childSourceObject = new CSource_FolderObject();

                            childSourceObject.SetPath(parentfolderFullPath);
                            childSourceObject.SetItemCount(nItemCount);
                            childSourceObjects.Add(childSourceObject);
                        }
                    }
                }
                catch (Exception ex)
                {

                    // Reached when listing the parent, or testing it in the no-subfolder branch,
                    // throws; the message is appended to what strErrMsg already holds.
                    strErrMsg = strErrMsg + "\r\n" + ex.Message;
                    return false;
                }

                
            }
            catch (Exception ex)
            {

                // Catches a failed cast of sourceObject, since every later step has its own
                // handler.
                strErrMsg = strErrMsg + "\r\n" + ex.Message;
                return false;
            }
            // Also returned when subfolders exist but none holds mail, leaving childSourceObjects
            // unchanged.
            return true;
        }

        
    }
}
