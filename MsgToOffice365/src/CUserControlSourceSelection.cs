/*
 * Lets the user pick the migration source in one of two modes, chosen by two radio buttons that
 * bring one of two overlapping panels to the front. Both modes share m_SelectedObjectPathList:
 * file mode fills it straight from a file dialog and shows it in a grid, while folder mode
 * rebuilds it from the ticked tree nodes only when ReturnSelctedListObject is called. The folder
 * tree loads lazily: each non-root folder node carries a "..." placeholder child, expanding it
 * runs a modal loading form that lists the subfolders, and collapsing restores the placeholder.
 * Tick changes made by the user are handled a moment later by a timer and set each folder object's
 * download type (AddWhole, AddOneLevel or Default), which later decides what IteratesNode
 * collects. In folder mode GetSelectedItemCount counts whatever the shared list holds, so
 * ReturnSelctedListObject has to run before it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CCommonClass;
using CLoud_Interfaces;
using MsgToOffice365Implementation;
using ProjectAttributes;
using Shell32;

namespace MsgToOffice365
{
    public partial class CUserControlSourceSelection : UserControl
    {
        /// <summary>
        /// CUserControlSourceSelection
        /// </summary>
        /// <param name="projectAttribute"></param>
        public CUserControlSourceSelection( CProjectAttribute projectAttribute)
        {
            // InitializeComponent must run first so the radio buttons, panels and tree exist; the
            // enumerator starts as the folder enumerator because the designer leaves folderRb
            // checked.
            InitializeComponent();
            m_sourceEnumerator = new CSource_FolderObjectEnumrator();
            m_strMessageTitle = projectAttribute.GetMessageTitle();
            m_projectAttribute = projectAttribute;
         }

        // CLoud Interface objects
        private ISourceEnumerator m_sourceEnumerator;
        /// <summary>
        /// Created by ShowFolderDialog for the chosen root folder, then reused by every tree
        /// expansion, which overwrites its path with the expanded folder's path before enumerating.
        /// </summary>
        private ISourceObject m_sourceObject;
        /// <summary>
        /// Caption used for every message box and as the file dialog title.
        /// </summary>
        private string m_strMessageTitle;
        private CProjectAttribute m_projectAttribute;

        /// <summary>
        /// Holds CSource_FileObject entries in file mode and CSource_FolderObject entries in folder
        /// mode; each radio button clears it when selected, so the two kinds are never mixed.
        /// </summary>
        public List<ISourceObject> m_SelectedObjectPathList = new List<ISourceObject>();
        /// <summary>
        /// Set only when a browsed folder yields a path; handed back to the caller in folder mode.
        /// </summary>
        private string m_RootFolderPath = string.Empty;
        /// <summary>
        /// Returns true when the current mode has at least one chosen item, otherwise shows a
        /// prompt and returns false; an exception is logged and also yields false.
        /// </summary>
        public bool bValidate()
        {
            bool bflag = false;
            try
            {
                if (folderRb.Checked)
                {
                    // Only the tree's check state is tested here; the shared list is not rebuilt
                    // until ReturnSelctedListObject.
                    if (ReadTreeview())
                        return bflag = true;
                    else
                    {
                        MessageBox.Show("Please select atleast one folder to migrate.", m_strMessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        return bflag = false;
                    }
                }
                else
                {
                    // In file mode the list already holds exactly the files shown in the grid, so
                    // a non-empty list is enough.
                    if (m_SelectedObjectPathList.Count > 0)
                    {
                        return bflag = true;
                    }
                    else
                    {
                        MessageBox.Show("Please select atleast one MSG/EML file to migrate.", m_strMessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        return bflag = false;
                    }
                }
            }
            catch(Exception ex)
            {
                // Errors are logged with message, stack trace and time, and then swallowed; every
                // method in this control follows the same pattern.
                CLogger logger = CLogger.GetInstance();
                logger.WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now), "CUserControlSourceSelection.cs", "bValidate", 69);
            }
            return bflag;
        }

        /// <summary>
        /// Returns true at the first checked node it finds, and descends only into expanded nodes
        /// because a collapsed node holds just the placeholder. Example: root unchecked, child A
        /// expanded, grandchild B checked; the root is expanded by ShowFolderInTreeView, so
        /// EnumerateEchildNode(root) reaches A, recurses into it and finds B.
        /// </summary>
        private bool ReadTreeview()
        {
            bool bFlag = false;
            try
            {
                TreeNodeCollection nodes = SourceFolderTreeview.Nodes;
                foreach (TreeNode node in nodes)
                {
                    if (node.Checked)
                        return bFlag = true;
                    if (node.IsExpanded)
                    {
                        if (EnumerateEchildNode(node))
                            return bFlag = true;
                    }
                }
            }
            catch (Exception ex)
            {
                CLogger logger = CLogger.GetInstance();
                logger.WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now), "CUserControlSourceSelection.cs", "ReadTreeview", 99);
            }           
            return bFlag;
        }

        /// <summary>
        /// ReturnSelectedList
        /// </summary>
        /// <param name="rootFolderPath"></param>
        /// <param name="sourceObjectslist"></param>
        public void ReturnSelctedListObject(ref string rootFolderPath, ref List<ISourceObject> sourceObjectslist)
        {
            // Returns the control's own list instance rather than a copy, so a later Clear here
            // (such as a mode switch or another call in folder mode) also empties the list the
            // caller holds.
            try
            {
                if (folderRb.Checked)
                {
                    // In folder mode the list is rebuilt from the tree on every call, so ticks
                    // changed since the last call are reflected.
                    rootFolderPath = m_RootFolderPath;
                    getSelectedfolderPath();
                    sourceObjectslist = m_SelectedObjectPathList;
                }
                else
                {
                    sourceObjectslist = m_SelectedObjectPathList;
                }
            }
            catch(Exception ex)
            {
                CLogger logger = CLogger.GetInstance();
                logger.WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now), "CUserControlSourceSelection.cs", "ReturnSelctedListObject", 123);
            }
        }

        /// <summary>
        /// getSelectedfolderPath
        /// </summary>
        private void getSelectedfolderPath()
        {
            // Each top-level node is walked inside its own try, so a failure under one root does
            // not stop the others from being collected.
            try
            {
                // Clear the list everytime
                // Because the folder selections may get change
                m_SelectedObjectPathList.Clear();
                TreeNodeCollection nodes = SourceFolderTreeview.Nodes;
                if (nodes != null)
                {
                    foreach (TreeNode node in nodes)
                    {
                        try
                        {
                            IteratesNode(node);
                        }
                        catch(Exception ex)
                        {
                            CLogger logger = CLogger.GetInstance();
                            logger.WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now), "CUserControlSourceSelection.cs", "getSelectedfolderPath", 158);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CLogger logger = CLogger.GetInstance();
                logger.WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now), "CUserControlSourceSelection.cs", "getSelectedfolderPath", 166);
            }
        }

        /// <summary>
        /// IteratesNode
        /// </summary>
        /// <param name="treeNode"></param>
        public void IteratesNode(TreeNode treeNode)
        {
            // Adds each checked node's folder object, and stops descending below a node marked
            // AddWhole because that one object stands for the whole subtree. Under other types it
            // recurses to pick up individually checked descendants. Example: A checked via
            // CheckTreeNode (AddWhole) with checked children B and C gives only A; A checked but
            // AddOneLevel, with child C checked, gives A and C.
            try
            {
                CSource_FolderObject SourceFolderObj = (CSource_FolderObject)treeNode.Tag;

                // A placeholder node has no folder object in its Tag, so it is skipped before its
                // Tag is used.
                if (treeNode.Text == "...")
                    return;

                if (treeNode.Checked)
                {
                    m_SelectedObjectPathList.Add(SourceFolderObj);
                }
                if (SourceFolderObj.GetDownloadType() == DownloadType.DownloadType_AddWhole)
                    return;

                foreach (TreeNode subNode in treeNode.Nodes)
                {
                    IteratesNode(subNode);
                }
            }
            catch (Exception ex)
            {
                CLogger logger = CLogger.GetInstance();
                logger.WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now), "CUserControlSourceSelection.cs", "IteratesNode", 196);
            }
        }

        /// <summary>
        /// GetSelectedItemCount
        /// </summary>
        /// <returns></returns>
        public int GetSelectedItemCount()
        {
            // Folder mode opens a modal counting form over the current list and reads its total;
            // file mode counts each file as one item. If neither radio button is checked, or an
            // exception occurs, the result is 0.
            int itemCount = 0;
            try
            {
                if (folderRb.Checked)
                {
                    //Do conting
                    CLoadingFormCount loadingform = new CLoadingFormCount(m_projectAttribute, m_SelectedObjectPathList);
                    // ShowDialog blocks until the counting form closes, so the total is read only
                    // after counting has finished.
                    loadingform.ShowDialog();
                    itemCount = loadingform.GetTotalCount();
                    loadingform.Dispose();
                }
                else if (filesrb.Checked)
                {
                    itemCount = m_SelectedObjectPathList.Count;
                }
            }
            catch (Exception ex)
            {
                CLogger logger = CLogger.GetInstance();
                logger.WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now), "CUserControlSourceSelection.cs", "GetSelectedItemCount", 225);
            }
            return itemCount;
        }

        private void filesrb_CheckedChanged(object sender, EventArgs e)
        {
            // CheckedChanged also fires when the button is unchecked, so the Checked test keeps
            // the clearing to the moment file mode is chosen.
            if (filesrb.Checked)
            {
                // Folder selections are dropped so they cannot be mixed with files; the tree
                // itself is left as it was.
                m_SelectedObjectPathList.Clear();
                // Both panels share the same location and size, so sending the folder panel back
                // reveals the file panel.
                folderPanel.SendToBack();
            }
        }

        /// <summary>
        /// The dialog only appends to the list; the grid and count box are refreshed only when the
        /// list is non-empty, so cancelling with nothing chosen leaves them untouched.
        /// </summary>
        private void btnFilesBrowse_Click(object sender, EventArgs e)
        {
            try
            {
                showFilesDialog();
                if (m_SelectedObjectPathList.Count > 0)
                {
                    tbSelecteditemcount.Text = m_SelectedObjectPathList.Count.ToString();
                    showAllSelctedfiles();
                }
                
            }
            catch (Exception ex)
            {
                CLogger logger = CLogger.GetInstance();
                logger.WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now), "CUserControlSourceSelection.cs", "btnFilesBrowse_Click", 254);
            }
        }

        /// <summary>
        /// Shows the selected files in the grid
        /// </summary>
        private void showAllSelctedfiles()
        {
            // Rebuilds every grid row from the list rather than editing rows in place, so the grid
            // always mirrors the list order. Image 1 is the msg icon and image 2 the eml icon, per
            // imageList1's key names; each row's Tag keeps its file object for btnDelSrc_Click.
            try
            {
                sourcefiledg.Rows.Clear();
                foreach (CSource_FileObject object1 in m_SelectedObjectPathList)
                {
                    string strrowdata = object1.GetPath();
                    string strext = Path.GetExtension(strrowdata);
                    // The extension is lower-cased first, so "A.MSG" gets the msg icon; any other
                    // extension gets no row.
                    if(strext.ToLower() == ".msg")
                    {
                        int rowid = sourcefiledg.Rows.Add(imageList1.Images[1], object1.GetName(), strrowdata);
                        sourcefiledg.Rows[rowid].Tag = object1;
                     }
                    else if (strext.ToLower() == ".eml")
                    {
                        int rowid = sourcefiledg.Rows.Add(imageList1.Images[2], object1.GetName(), strrowdata);
                        sourcefiledg.Rows[rowid].Tag = object1;
                    }
                }
            }
            catch (Exception ex)
            {
                CLogger logger = CLogger.GetInstance();
                logger.WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now), "CUserControlSourceSelection.cs", "showAllSelctedfiles" , 282);
            }
        }
        /// <summary>
        /// ShowFilesDialog
        /// </summary>
        private void showFilesDialog()
        {
            // Lets the user pick several files and appends the new ones to the shared list. Files
            // whose extension is not .eml or .msg are skipped and reported together in one box
            // after the loop. A path already in the list is not added again, using an exact string
            // match. Example: choosing a.msg (already listed), b.eml and c.txt adds only b.eml and
            // reports c.txt.
            try
            {
                string strErrorMessage = string.Empty;

                //Build the filterstring

                OpenFileDialog filedlg = new OpenFileDialog
                {
                    Title = m_strMessageTitle,
                    InitialDirectory = "",
                    Filter = "All files (*.*)|*.*|MSG/EML files (*.msg;*.eml)|*.msg;*.eml",
                    Multiselect = true,
                    FilterIndex = 2,
                    RestoreDirectory = true,
                    DefaultExt = "msg"
                };
                // Nothing changes if the user cancels the dialog.
                if (filedlg.ShowDialog() == DialogResult.OK)
                {
                    //Fills the files and its name into the list
                    if (filedlg.FileNames.Count() > 0)
                    {
                        string strMessage = string.Empty;
                        foreach (var filePath in filedlg.FileNames)
                        {
                            // Path.GetExtension keeps the leading dot, so the comparison uses
                            // ".eml" and ".msg".
                            if (Path.GetExtension(filePath).ToLower() != ".eml" && Path.GetExtension(filePath).ToLower() != ".msg")
                            {
                                strMessage = "Unable to load file. extension is different " + filePath;
                                strErrorMessage +=  strMessage;
                                continue;
                            }
                            string filename = Path.GetFileName(filePath);
                            // This duplicate check compares paths with ordinal string equality, so
                            // the same file typed with different letter case counts as two
                            // entries.
                            if (!m_SelectedObjectPathList.Exists(x => x.GetPath() == filePath))
                            {
                                CSource_FileObject objFile = new CSource_FileObject();
                                objFile.SetName(filename);
                                objFile.SetPath(filePath);
                                m_SelectedObjectPathList.Add(objFile);
                            }
                        }
                    }

                    if(!string.IsNullOrEmpty(strErrorMessage))
                    {
                        MessageBox.Show(strErrorMessage, m_strMessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }
                }
            }
            catch (Exception ex)
            {
                CLogger logger = CLogger.GetInstance();
                logger.WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now), "CUserControlSourceSelection.cs", "showFilesDialog" , 336);
            }
        }

        /// <summary>
        /// Removes from the list every entry whose path matches a selected grid row, then refreshes
        /// the count and rebuilds the grid from the list. A row with no matching entry gives null
        /// from FirstOrDefault, and List.Remove(null) just returns false.
        /// </summary>
        private void btnDelSrc_Click(object sender, EventArgs e)
        {
            try
            {
                //Delete Selected Files and update total count
                DataGridViewSelectedRowCollection Selecteditem = sourcefiledg.SelectedRows;
                foreach (DataGridViewRow row in Selecteditem)
                {
                    CSource_FileObject fileObj = (CSource_FileObject)row.Tag;
                   ISourceObject srcobj =  m_SelectedObjectPathList.Where(x => x.GetPath() == fileObj.GetPath()).FirstOrDefault();
                    m_SelectedObjectPathList.Remove(srcobj);
                }
                tbSelecteditemcount.Text = m_SelectedObjectPathList.Count.ToString();
                showAllSelctedfiles();
            }
            catch (Exception ex)
            {
                CLogger logger = CLogger.GetInstance();
                logger.WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now), "CUserControlSourceSelection.cs", "btnDelSrc_Click", 357);
            }
        }

        /// <summary>
        /// The list and the grid are cleared together so the grid never shows files that are no
        /// longer in the list; the count box then reads "0".
        /// </summary>
        private void btnDelAllSrc_Click(object sender, EventArgs e)
        {
            try
            {
                //Delete all Files and update total count
                m_SelectedObjectPathList.Clear();
                sourcefiledg.Rows.Clear();
                tbSelecteditemcount.Text = m_SelectedObjectPathList.Count.ToString();
            }
            catch (Exception ex)
            {
                CLogger logger = CLogger.GetInstance();
                logger.WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now), "CUserControlSourceSelection.cs", "btnDelAllSrc_Click", 372);
            }
        }

        /// <summary>
        /// ShowFolderDialog
        /// </summary>
        private void ShowFolderDialog()
        {
            // Opens the shell folder browser owned by this control's window handle, and on a
            // non-empty path replaces m_sourceObject with a new folder object for that path. A
            // null Folder means the user cancelled; the existing m_sourceObject is then left
            // unchanged.
            try
            {
                var shell = new Shell32.Shell();
                Folder dir = shell.BrowseForFolder(
                    (int)this.Handle,
                    "Select Root folder of MSG/EML",
                    81,
                    0
                    );

                if (dir == null)
                    return;

                string strSelectedpath = "";
                // Folder3.Self gives the FolderItem of the chosen folder, whose Path is its
                // file-system path.
                var folderItem = (dir as Shell32.Folder3).Self;
                strSelectedpath = folderItem.Path;
                if (!string.IsNullOrEmpty(strSelectedpath))
                {
                    m_sourceObject = new CSource_FolderObject();
                    m_sourceObject.SetPath(strSelectedpath);
                }

            }
            catch (Exception ex)
            {
                CLogger logger = CLogger.GetInstance();
                logger.WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now), "CUserControlSourceSelection.cs", "ShowFolderDialog", 413);
            }
        }

        /// <summary>
        /// After a folder is chosen, runs a modal loading form that enumerates the root, and shows
        /// any error text it reports. It still uses whatever list the form returns: a non-empty
        /// list rebuilds the tree with the first entry as root, and an empty list clears the tree
        /// and tells the user.
        /// </summary>
        private void btnBrowseFolder_Click(object sender, EventArgs e)
        {
            try
            {
                //Takes to the browsefolder dialog
                ISourceObject previousSourceObject = m_sourceObject;
                ShowFolderDialog();
                if (m_sourceObject != previousSourceObject && !string.IsNullOrEmpty(m_sourceObject?.GetPath()?.ToString()))
                {
                    // Get the selected folder path
                    m_RootFolderPath = m_sourceObject.GetPath();
                    FolderPathTb.Text = m_RootFolderPath;
                    List<ISourceObject> sourceObjectlist = new List<ISourceObject>();

                    // ENumerate the lists
                    string strErrormesage = string.Empty;
                    // The loading form receives the shared enumerator and source object; the true
                    // argument is the one difference from the call made on each tree expansion.
                    CSourceLoadingform sourceLoadingform = new CSourceLoadingform(m_sourceEnumerator, m_sourceObject, true, m_projectAttribute);
                    sourceLoadingform.ShowDialog();
                    strErrormesage = sourceLoadingform.GetError();
                    if (!string.IsNullOrEmpty(strErrormesage))
                    {
                        MessageBox.Show(strErrormesage, m_strMessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }
                    sourceLoadingform.GetEnumeratedList(sourceObjectlist);
                    if(sourceObjectlist.Count > 0)
                    {
                        ShowFolderInTreeView(sourceObjectlist);
                    }
                    else
                    {
                        SourceFolderTreeview.Nodes.Clear();
                        MessageBox.Show("There is no folder which contains MSG/EML files", m_strMessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }
                }
            }
            catch (Exception ex)
            {
                CLogger logger = CLogger.GetInstance();
                logger.WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now), "CUserControlSourceSelection.cs", "btnBrowseFolder_Click", 450);
            }
        }


        /// <summary>
        /// Switching to folder mode drops the file selections and grid rows and replaces the
        /// enumerator with a fresh folder enumerator; the tree and the count box are left as they
        /// were.
        /// </summary>
        private void folderRb_CheckedChanged(object sender, EventArgs e)
        {
            if (folderRb.Checked)
            {
                m_SelectedObjectPathList.Clear();
                sourcefiledg.Rows.Clear();
                m_sourceEnumerator = new CSource_FolderObjectEnumrator();
                filepanel.SendToBack();
            }
        }

        // THIS SECTION IS FOR TREE VIEW

        private void SourceFolderTreeview_AfterExpand(object sender, TreeViewEventArgs e)
        {
            // Replaces a non-root node's placeholder with its real subfolders, loaded through a
            // modal loading form. The root is skipped because ShowFolderInTreeView already filled
            // it, and its Expand call there also raises this event.
            try
            {
                // root nodes are visible from the beginning, 
                // therefore there may not be a node to expand
                if (e.Node.Parent == null)
                {
                    return;
                }
                // modify the currently expanded node
                CSource_FolderObject SourceFolderObj = (CSource_FolderObject)e.Node.Tag;
                string strErrorMessage = string.Empty;
                List<ISourceObject> sourceObjectslist = new List<ISourceObject>();


                // m_sourceObject is repointed at the expanded folder rather than copied, so after
                // any expansion it no longer holds the root path.
                m_sourceObject.SetPath(SourceFolderObj.GetPath());
                CSourceLoadingform sourceLoadingform = new CSourceLoadingform(m_sourceEnumerator, m_sourceObject, false, m_projectAttribute);
                sourceLoadingform.ShowDialog();
                strErrorMessage = sourceLoadingform.GetError();
                if (!string.IsNullOrEmpty(strErrorMessage))
                {
                    MessageBox.Show(strErrorMessage, m_strMessageTitle, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                sourceLoadingform.GetEnumeratedList(sourceObjectslist);
                sourceLoadingform.Dispose();

                // Remove the placeholder nodes
                e.Node.Nodes.Clear();
                // Add the child folders
                if (sourceObjectslist.Count > 0)
                {
                    //add folder objects to node
                    // set styling 
                    int maxlength = 0;
                    // The widest folder name sets the padding width so the bracketed counts line
                    // up in the monospaced Courier New font. Example: with "Inbox" (5) and
                    // "Projects" (8), maxlength is 8, so Inbox gets padded to 13 characters
                    // followed by "[count]".
                    foreach (ISourceObject fldobj in sourceObjectslist)
                    {
                        if (Path.GetFileName(fldobj.GetPath()).Length > maxlength)
                            maxlength = Path.GetFileName(fldobj.GetPath()).Length;
                    }

                    foreach (ISourceObject obj in sourceObjectslist)
                    {
                        CSource_FolderObject childSourceFolderObj = (CSource_FolderObject)obj;
                        TreeNode childChildNode = new TreeNode();

                        childChildNode.Text = Path.GetFileName(obj.GetPath()).PadRight(maxlength + 5) + "[" + obj.GetItemCount().ToString() + "]";
                        childChildNode.Tag = childSourceFolderObj;
                        childChildNode.ImageIndex = 0; // folder

                        // Each new child gets its own placeholder so it shows an expand glyph
                        // without enumerating its subfolders yet.
                        TreeNode subTreeNode = new TreeNode();
                        subTreeNode.Text = "...";
                        subTreeNode.ImageIndex = 0;// default image is folder
                        childChildNode.Nodes.Add(subTreeNode);

                        // A child inherits its parent's tick: under a checked parent it is checked
                        // and marked AddWhole, otherwise it is reset to Default. Setting Checked
                        // in code raises AfterCheck with an Unknown action, so no timer is started
                        // for it.
                        if (e.Node.Checked)
                        {
                            childChildNode.Checked = true;
                            childSourceFolderObj.SetDownloadType(DownloadType.DownloadType_AddWhole);
                        }
                        else
                        {
                            childSourceFolderObj.SetDownloadType(DownloadType.DownloadType_Default);
                        }
                        e.Node.Nodes.Add(childChildNode);
                    }
                }
                e.Node.Expand();
            }
            catch (Exception ex)
            {
                CLogger logger = CLogger.GetInstance();
                logger.WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now), "CUserControlSourceSelection.cs", "SourceFolderTreeview_AfterExpand", 522);
            }
        }

        /// <summary>
        /// Only ticks made by mouse or keyboard schedule propagation; programmatic Checked changes
        /// report TreeViewAction.Unknown and are ignored, so the cascades in CheckTreeNode and
        /// UnCheckChildNode do not start further timers.
        /// </summary>
        private void SourceFolderTreeview_AfterCheck(object sender, TreeViewEventArgs e)
        {
            try
            {
                if (e.Action == TreeViewAction.ByMouse || e.Action == TreeViewAction.ByKeyboard)
                {
                    // create a new timer
                    Timer timer = new Timer();

                    // set its properties
                    timer.Tag = e.Node;                // seave the node for the Tick event processing
                    // The node travels in the timer's Tag because the Tick handler receives only
                    // the timer as sender.
                    timer.Tick += new EventHandler(TimerEventProcessor);
                    timer.Interval = 500;               // miliseconds
                    timer.Start();
                }
            }
            catch (Exception ex)
            {
                CLogger logger = CLogger.GetInstance();
                logger.WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now), "CUserControlSourceSelection.cs", "SourceFolderTreeview_AfterCheck" , 541);
            }
        }

        /// <summary>
        /// Discards a non-root node's loaded children and puts back one placeholder, so the next
        /// expansion enumerates again and the node keeps its expand glyph. The discarded children's
        /// ticks and download types are lost; on the next expansion they are rebuilt from the
        /// parent's check state.
        /// </summary>
        private void SourceFolderTreeview_AfterCollapse(object sender, TreeViewEventArgs e)
        {
            try
            {
                // root nodes are visible from the beginning, 
                // therefore there may not be a node to expand
                if (e.Node.Parent == null)
                {
                    return;
                }
                e.Node.Nodes.Clear();
                e.Node.Nodes.Add("...").ImageIndex = 0;
            }
            catch (Exception ex)
            {
                CLogger logger = CLogger.GetInstance();
                logger.WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now), "CUserControlSourceSelection.cs", "SourceFolderTreeview_AfterCollapse" , 558);
            }
        }

        /// <summary>
        /// Walks depth-first, children before the node itself, setting each non-root node to
        /// Default and unticking it. Placeholders are skipped, and the root node keeps its own
        /// check state and type.
        /// </summary>
        private void UnCheckChildNode(TreeNode treeNode)
        {
            try
            {
                // placeholder nodes are skipped
                if (treeNode.Text == "...")
                {
                    return;
                }
                foreach (TreeNode subNode in treeNode.Nodes)
                {
                    UnCheckChildNode(subNode);
                }
                // The root's children have already been cleared by this point; the root itself is
                // left as it is.
                if (treeNode.Parent == null) return;

                CSource_FolderObject SourceFolderObjInfo = (CSource_FolderObject)treeNode.Tag;
                SourceFolderObjInfo.SetDownloadType(DownloadType.DownloadType_Default);
                treeNode.Checked = false;
            }
            catch (Exception ex)
            {
                CLogger logger = CLogger.GetInstance();
                logger.WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now), "CUserControlSourceSelection.cs", "UnCheckChildNode" , 584);
            }
        }

        /// <summary>
        /// On the root it only recurses into the children, leaving the root's own type alone. On
        /// any other node it ticks the node, marks it AddWhole and repeats for every child, so the
        /// whole loaded subtree becomes one AddWhole selection.
        /// </summary>
        private void CheckTreeNode(TreeNode treeNode)
        {
            try
            {
                // placeholder nodes carry no folder object and stay unticked
                if (treeNode.Text == "...")
                    return;
                if (treeNode.Parent == null)
                {
                    foreach (TreeNode ChildTNode in treeNode.Nodes)
                    {
                        CheckTreeNode(ChildTNode);
                    }
                    return;
                }
                treeNode.Checked = true;

                CSource_FolderObject SourceFolderObjInfo = (CSource_FolderObject)treeNode.Tag;
                SourceFolderObjInfo.SetDownloadType(DownloadType.DownloadType_AddWhole);

                foreach (TreeNode ChildNode in treeNode.Nodes)
                {
                    CheckTreeNode(ChildNode);
                }
            }
            catch (Exception ex)
            {
                CLogger logger = CLogger.GetInstance();
                logger.WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now), "CUserControlSourceSelection.cs", "CheckTreeNode", 610);
            }
        }

        /// <summary>
        /// Walks upward from the given node and marks it and each ancestor below the root
        /// AddOneLevel, without changing any tick. The root is never reached, so its type is left
        /// alone.
        /// </summary>
        private void CheckParent(TreeNode treeNode)
        {
            try
            {
                if (treeNode.Parent == null)
                {
                    return;
                }
                // mark this node and its ancestors for one-level download
                CSource_FolderObject SourceFolderObjInfo = (CSource_FolderObject)treeNode.Tag;
                SourceFolderObjInfo.SetDownloadType(DownloadType.DownloadType_AddOneLevel);
                CheckParent(treeNode.Parent);
            }
            catch (Exception ex)
            {
                CLogger logger = CLogger.GetInstance();
                logger.WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now), "CUserControlSourceSelection.cs", "CheckParent", 630);
            }
        }

        // This method is a work around for a check-state bug in the Windows Forms TreeView.
        // The check handling is run from a short timer so that it takes effect.
        // Timers are added and removed as dynamically as needed.
        private void TimerEventProcessor(Object myObject, EventArgs myEventArgs)
        {
            // Stopping first makes the timer tick only once for each user tick.
            try
            {
                ((System.Windows.Forms.Timer)myObject).Stop();
                // Get the node, 
                TreeNode currentNode = (TreeNode)((System.Windows.Forms.Timer)myObject).Tag;
                bool flag = currentNode.Checked;  // save state, bug won't let this work on its own, so we workaround
                currentNode.Checked = !flag;      // invert current state
                currentNode.Checked = flag;        // restore state
                CSource_FolderObject SourceFolderObjInfo = (CSource_FolderObject)currentNode.Tag;

                #region check nodes
                // Unticking is acted on for the root or for a node that was part of a selection
                // (type not Default). Example: A ticked (AddWhole) with children B and C, then B
                // unticked: CheckParent marks B and A AddOneLevel, then UnCheckChildNode resets B
                // and its children to Default. A stays ticked, so IteratesNode collects A and then
                // descends to find C.
                if (!currentNode.Checked)
                {
                    if(currentNode.Parent == null || SourceFolderObjInfo.GetDownloadType() != CCommonClass.DownloadType.DownloadType_Default)
                    {
                        CheckParent(currentNode);
                        UnCheckChildNode(currentNode);
                    }
                }
                else
                {
                    // Ticking a node ticks and marks its whole loaded subtree through
                    // CheckTreeNode.
                    CheckTreeNode(currentNode);
                }
                #endregion

            }
            catch (Exception ex)
            {
                CLogger logger = CLogger.GetInstance();
                logger.WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now), "CUserControlSourceSelection.cs", "TimerEventProcessor" , 673);
            }
        }

        /// <summary>
        /// EnumerateEchildNode
        /// </summary>
        /// <param name="childnode"></param>
        /// <returns></returns>
        public bool EnumerateEchildNode(TreeNode childnode)
        {
            // Does the same search as ReadTreeview, one level down: it returns true at the first
            // checked node and recurses only into expanded nodes.
            bool bFlag = false;
            try
            {
                TreeNodeCollection nodes = childnode.Nodes;
                foreach (TreeNode node in nodes)
                {
                    if (node.Checked)
                        return bFlag = true;
                    if (node.IsExpanded)
                    {
                        if (EnumerateEchildNode(node))
                            return bFlag = true;
                    }
                }
            }
            catch(Exception ex)
            {
                CLogger logger = CLogger.GetInstance();
                logger.WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now), "CUserControlSourceSelection.cs", "EnumerateEchildNode" , 701);
            }
            return bFlag;
        }

        /// <summary>
        /// GetSelectedChildNode
        /// </summary>
        /// <param name="m_SelectedObjectPathList"></param>
        /// <param name="childnode"></param>
        private void GetSelectedChildNode(List<ISourceObject> m_SelectedObjectPathList, TreeNode childnode)
        {
            // Adds every checked descendant's Tag to the given list, depth-first; the parameter
            // hides the field of the same name. Reaching a placeholder returns from the whole loop
            // at that level, which is where a collapsed node's only child sits.
            try
            {
                TreeNodeCollection nodes = childnode.Nodes;
                foreach (TreeNode node in nodes)
                {
                    if (node.Text == "...")
                        return;
                    if (node.Checked)
                        m_SelectedObjectPathList.Add((ISourceObject)node.Tag);

                    GetSelectedChildNode(m_SelectedObjectPathList, node);
                }
            }
            catch (Exception ex)
            {
                CLogger logger = CLogger.GetInstance();
                logger.WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now), "CUserControlSourceSelection.cs", "GetSelectedChildNode" , 726);
            }
        }

        /// <summary>
        /// ShowFolderInTreeView
        /// </summary>
        /// <param name="SourceObjectList"></param>
        private void ShowFolderInTreeView(List<ISourceObject> SourceObjectList)
        {
            // Rebuilds the tree from an enumerated list whose first entry is the chosen root and
            // whose other entries become its direct children, each with a placeholder. Index 0 is
            // read without a check, so the caller must pass a non-empty list.
            try
            {
                SourceFolderTreeview.Nodes.Clear();

                TreeNode parentTreeNode = new TreeNode();
                CSource_FolderObject SourceFolderObjInfo = (CSource_FolderObject)SourceObjectList[0];

                // The root is labelled with its full path, padded to at least 5 characters, then
                // its item count in brackets.
                parentTreeNode.Text = SourceObjectList[0].GetPath().PadRight(5) + " [" + SourceObjectList[0].GetItemCount().ToString() + "]";
                parentTreeNode.ImageIndex = 0;
                parentTreeNode.Tag = SourceFolderObjInfo;

                int i = 0;
                int maxlength = 0;

                // set styling 
                foreach (ISourceObject fldobj in SourceObjectList)
                {
                    CSource_FolderObject childObj = (CSource_FolderObject)fldobj;
                    // The root entry is included in this width, so a long root folder name also
                    // widens the children's padding.
                    if (Path.GetFileName(childObj.GetPath()).Length > maxlength)
                    {
                        maxlength = Path.GetFileName(childObj.GetPath()).Length;
                    }
                }
                foreach (ISourceObject obj in SourceObjectList)
                {
                    // The first entry is the root itself, so it is skipped here and not added
                    // again as a child.
                    if (i == 0)
                    {
                        i++;
                    }
                    else
                    {
                        CSource_FolderObject childSourceFolderObj = (CSource_FolderObject)obj;
                        TreeNode childChildNode = new TreeNode();


                        childChildNode.Text = Path.GetFileName(childSourceFolderObj.GetPath()).PadRight(maxlength + 5) + "[" + childSourceFolderObj.GetItemCount().ToString() + "]";
                        childChildNode.Tag = childSourceFolderObj;
                        childChildNode.ImageIndex = 0; // folder

                        TreeNode subTreeNode = new TreeNode();
                        subTreeNode.Text = "...";
                        subTreeNode.ImageIndex = 0;// default image is folder
                        childChildNode.Nodes.Add(subTreeNode);

                        parentTreeNode.Nodes.Add(childChildNode);
                    }
                }
                // The root is added only after its children are attached; expanding it raises
                // AfterExpand, which ignores nodes without a parent.
                SourceFolderTreeview.Nodes.Add(parentTreeNode);
                parentTreeNode.Expand();
            }
            catch (Exception ex)
            {
                CLogger logger = CLogger.GetInstance();
                logger.WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now), "CUserControlSourceSelection.cs", "ShowFolderInTreeView", 776);
            }
        }

        /// <summary>
        /// Returns the immediate subfolders of strPath that hold .eml or .msg files, either
        /// directly or anywhere below them. Example: A holds x.msg and is listed; B is empty but
        /// B\C holds y.eml, so B is listed; D has neither and is left out. An exception is logged
        /// and the folders found before it are returned.
        /// </summary>
        private List<string> EnumerateRootFolder( string strPath)
        {
            List<string> rootfolder = new List<string>();
            try
            {
                List<string> subdirectoryentries = Directory.EnumerateDirectories(strPath, "*", System.IO.SearchOption.TopDirectoryOnly).ToList();
                if(subdirectoryentries.Count > 0)
                {
                    foreach (string subDir in subdirectoryentries)
                    {
                        if(Directory.GetFiles(subDir, "*.eml").Length != 0 || Directory.GetFiles(subDir, "*.msg").Length != 0)
                        {
                            rootfolder.Add(subDir);
                        }
                        else
                        {
                            // The recursion result is used only as a yes/no test, so only
                            // top-level subfolders appear in the returned list.
                            List<string> childfolder = EnumerateRootFolder(subDir);
                            if(childfolder.Count > 0)
                                rootfolder.Add(subDir);
                        }
                    }
                }               
            }
            catch(Exception ex)
            {
                CLogger logger = CLogger.GetInstance();
                logger.WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now), "CUserControlSourceSelection.cs", "EnumerateRootFolder", 810);
            }
            return rootfolder;
        }
    }
}
