/*
 * Shows a borderless wait window while a worker thread does one of three jobs, chosen by the type
 * string passed to the constructor: fetch the tenant's user mailboxes, fetch its group mailboxes,
 * or enumerate the mapped archive files and trim each folder path. Loading the form starts the
 * thread. The thread updates the status label and closes the form through Invoke, because controls
 * must be touched on the UI thread. The results and any service error stay in fields, and the
 * caller reads them through the Return methods once the form has closed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Resources;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using ProjectAttributes;
using CCommonClass;
using PstToOffice365Implementation;
using GraphHandler;
using GraphTokenGenrator;

namespace PstToOffice365
{
    public partial class Cloadingform : Form
    {
        /// <summary>
        /// The caller's own mapping list, not a copy; enumeration removes and renames folders on
        /// its entries, so the caller sees those changes.
        /// </summary>
        private List<CMapping> m_MappedList;
        /// <summary>
        /// Picks the job in GetData: "UserMailbox", "GroupMailbox" or "EnumeratePst"; the match is
        /// exact and case-sensitive.
        /// </summary>
        string m_Type = "";
        /// <summary>
        /// Stays empty unless a job reports an error string or fails with an exception, whose
        /// message is then kept here.
        /// </summary>
        string m_ErrorMessage = "";
        CCredtionalInfo m_CredtionalInfo = null;
        /// <summary>
        /// Starts as an empty list, so ReturnUserMailbox hands back an empty list if no fetch
        /// replaced it.
        /// </summary>
        List<CUserProperty> MailboxUserlist = new List<CUserProperty>();
        List<CGroupProperty> MailboxGrouprlist = new List<CGroupProperty>();
        string m_strMessageTitle = string.Empty;
        [DllImport("user32.dll")]
        private static extern bool DestroyIcon(IntPtr hIcon);
        public Cloadingform(string strType, CCredtionalInfo CredtionalInfo, List<CMapping> MappedList,CProjectAttribute m_projectAttribute)
        {
            InitializeComponent();
            m_Type = strType;
            m_CredtionalInfo = CredtionalInfo;
            m_MappedList = MappedList;
            // The heading text comes from the attribute object passed in, but the parameter is
            // then replaced by GetObject(), so the window title and icon come from that object
            // instead.
            m_strMessageTitle = m_projectAttribute.GetMessageTitle();
            toolHeadinglabel.Text = m_strMessageTitle;
            m_projectAttribute = CProjectAttribute.GetObject();
            this.Text = m_projectAttribute.GetWizardTitle();
            //icon
            using (Bitmap bmp = new Bitmap(imageListCompanyIcon.Images[(int)m_projectAttribute.GetIconIndex()], new Size(48, 48)))
            {
                IntPtr Hicon = bmp.GetHicon();
                using (Icon tempIcon = Icon.FromHandle(Hicon))
                {
                    this.Icon = (Icon)tempIcon.Clone();
                }
                // The handle is a user32 icon only on Windows.
                if (Environment.OSVersion.Platform == PlatformID.Win32NT)
                    DestroyIcon(Hicon);
            }
        }
        private void Cloadingform_Load(object sender, EventArgs e)
        {
            // The work runs off the UI thread so the window can paint while it waits; a Thread is
            // a foreground thread by default.
            Thread LoadMailBoxThread = new Thread(new ThreadStart(GetData));
            LoadMailBoxThread.Start();
        }
        public void GetData()
        {
            try
            {
                // A type string that matches no branch does no work and never invokes Close.
                if(m_Type == "UserMailbox")
                {
                    this.Invoke((MethodInvoker)(() =>
                    {
                        // The two longer messages move the label left so the text stays roughly
                        // centred; the group message keeps the label where it already is.
                        statuslabel.Location = new System.Drawing.Point(129, 73);
                        statuslabel.Text = "Please wait while retrieving mailbox user";
                    }));
                    GetUserMailBox();
                }
                else if(m_Type == "GroupMailbox")
                {
                    this.Invoke((MethodInvoker)(() =>
                    {
                        statuslabel.Text = "Please wait while retrieving Group";                        
                    }));
                    GetGroupMailBox();
                }
                else if(m_Type == "EnumeratePst")
                {
                    this.Invoke((MethodInvoker)(() =>
                    {                        
                        statuslabel.Location=new System.Drawing.Point(79, 73);
                        statuslabel.Text = "Please wait while Enumerating Selected PST/OST files";
                    }));
                    EnumeratePstFiles();
                }                
            }
            catch (Exception ex)
            {
                CLogger objILogManager = CLogger.GetInstance();
                objILogManager.WriteErrorLog(string.Format(" {0} {1}  {2}", new object[]
                   {
                        ex.Message,
                        ex.StackTrace,
                        DateTime.Now
                   }), @"E:\Dev 22-12-2025\Project_001\OtherProjects\EMAIL MIGRATOR BACKUP\EMAIL MIGRATOR SRC\PstToOffice365\PstToOffice365\Cloadingform.cs", "GetData", 85);
            }
        }
        private void EnumeratePstFiles()
        {
            try
            {
                CEnumeratingPst objEnumeratePst = new CEnumeratingPst();
                // Runs first on the same list, so the folder lists read below come from this
                // enumeration.
                objEnumeratePst.EnumeratePst(m_MappedList);
                foreach (CMapping objMappingInfo1 in m_MappedList)
                {
                    try
                    {
                        // Indexes by hand instead of using foreach because entries are removed
                        // while looping.
                        int i = 0;
                        while(i< objMappingInfo1.SourceDetail.Folders.Count)
                        {
                            try
                            {
                                string sourcepath = string.Empty;
                                sourcepath = CleanPath(objMappingInfo1.SourceDetail.Folders[i].FolderName);
                                // Empty results come from paths that end at the subtree marker,
                                // from empty names, and from null names, where CleanPath's
                                // exception leaves it returning null.
                                if (string.IsNullOrEmpty(sourcepath))
                                {
                                    objMappingInfo1.SourceDetail.Folders.Remove(objMappingInfo1.SourceDetail.Folders[i]);
                                    // Offsets the i++ below so the entry that shifted into slot i
                                    // is checked next. Example: with [A, B, C], B is removed at
                                    // i=1, i drops to 0 and then rises to 1, which now holds C.
                                    i--;
                                }

                                else
                                {
                                    objMappingInfo1.SourceDetail.Folders[i].FolderName = sourcepath;
                                }
                            }
                            catch (Exception ex1)
                            {
                                // A failure on one folder is dropped, and the i++ below still
                                // moves on to the next folder.
                                string ss = ex1.Message;
                            }
                            i++;
                        }
                        
                    }
                    catch (Exception ex)
                    {
                        // A failure on one mapping is logged and the loop continues with the next
                        // mapping.
                        CLogger objILogManager = CLogger.GetInstance();
                        objILogManager.WriteErrorLog(string.Format(" {0} {1}  {2}", new object[]
                        {
                            ex.Message,
                            ex.StackTrace,
                            DateTime.Now
                        }), @"E:\Dev 22-12-2025\Project_001\OtherProjects\EMAIL MIGRATOR BACKUP\EMAIL MIGRATOR SRC\PstToOffice365\PstToOffice365\Cloadingform.cs", "EnumeratePstFiles", 126);
                    }
                }
                // Reached only after every mapping is processed; if an exception reaches the outer
                // catch first, that catch closes the form.
                this.Invoke((MethodInvoker)(() =>
                {
                    this.Close();
                }));
            }
            catch (Exception ex)
            {
                CLogger objILogManager = CLogger.GetInstance();
                objILogManager.WriteErrorLog(string.Format(" {0} {1}  {2}", new object[]
                {
                    ex.Message,
                    ex.StackTrace,
                    DateTime.Now
                }), @"E:\Dev 22-12-2025\Project_001\OtherProjects\EMAIL MIGRATOR BACKUP\EMAIL MIGRATOR SRC\PstToOffice365\PstToOffice365\Cloadingform.cs", "EnumeratePstFiles", 137);
                m_ErrorMessage = ex.Message;
                this.Invoke((MethodInvoker)(() =>
                {
                    this.Close();
                }));
            }
        }
        public string CleanPath(string strFolderPath)
        {
            try
            {                
                // Keeps only the part after the first "IPM_SUBTREE" marker. Example:
                // "Root\IPM_SUBTREE\Inbox\Sub" gives "Inbox\Sub". The form with the backslash is
                // tested first so the result does not begin with a separator.
                if (strFolderPath.Contains("IPM_SUBTREE\\"))
                {
                    int start = (strFolderPath.IndexOf("IPM_SUBTREE\\")) ;
                    return strFolderPath.Substring(start + "IPM_SUBTREE\\".Length);
                }
                else if (strFolderPath.Contains("IPM_SUBTREE"))
                {
                    int start = (strFolderPath.IndexOf("IPM_SUBTREE")) ;
                    // With no backslash after the marker, a path that ends with it gives an empty
                    // string, and the caller then drops that folder.
                    return strFolderPath.Substring(start+"IPM_SUBTREE".Length);
                }
            }
            catch(Exception ex)
            {
                // A null path makes Contains throw; the exception is swallowed and null is
                // returned below.
                string ss = ex.Message;
            }
            // Paths without the marker are returned unchanged.
            return strFolderPath;
        }
        private void GetUserMailBox()
        {
            string strErrorMessage = "";
            try
            {
                CUser objUser = new CUser();
                // The service call replaces the list and reports problems through the ref string
                // rather than by throwing.
                MailboxUserlist = objUser.GetMailBoxUSer(m_CredtionalInfo.AccessToken, ref strErrorMessage);
                if (!string.IsNullOrEmpty(strErrorMessage))
                {
                    m_ErrorMessage = strErrorMessage;
                }
                // Invoke blocks until the UI thread has run Close, so the list and the error are
                // already stored when the caller's wait for the form ends.
                this.Invoke((MethodInvoker)(() =>
                {
                    // Close also runs from the catch, so an exception from the fetch is logged and
                    // the form is still closed.
                    this.Close();
                }));
            }
            catch (Exception ex)
            {
                CLogger objILogManager = CLogger.GetInstance();
                objILogManager.WriteErrorLog(string.Format(" {0} {1}  {2}", new object[]
                {
                    ex.Message,
                    ex.StackTrace,
                    DateTime.Now
                }), @"E:\Dev 22-12-2025\Project_001\OtherProjects\EMAIL MIGRATOR BACKUP\EMAIL MIGRATOR SRC\PstToOffice365\PstToOffice365\Cloadingform.cs", "GetUserMailBox", 207);
                m_ErrorMessage = ex.Message;
                this.Invoke((MethodInvoker)(() =>
                {
                    this.Close();
                }));
            }
        }
        private void GetGroupMailBox()
        {
            string strErrorMessage = "";
            try
            {
                CGroup objCGroup = new CGroup();
                // Works like the user fetch: the list is replaced, and any error string is kept
                // for ReturnError.
                MailboxGrouprlist = objCGroup.GetGroupMailbox(m_CredtionalInfo.AccessToken, ref strErrorMessage);
                if (!string.IsNullOrEmpty(strErrorMessage))
                {
                    m_ErrorMessage = strErrorMessage;
                }
                this.Invoke((MethodInvoker)(() =>
                {
                    this.Close();
                }));
            }
            catch (Exception ex)
            {
                CLogger objILogManager = CLogger.GetInstance();
                objILogManager.WriteErrorLog(string.Format(" {0} {1}  {2}", new object[]
                {
                    ex.Message,
                    ex.StackTrace,
                    DateTime.Now
                }), @"E:\Dev 22-12-2025\Project_001\OtherProjects\EMAIL MIGRATOR BACKUP\EMAIL MIGRATOR SRC\PstToOffice365\PstToOffice365\Cloadingform.cs", "GetGroupMailBox", 229);
                m_ErrorMessage = ex.Message;
                this.Invoke((MethodInvoker)(() =>
                {
                    this.Close();
                }));
            }
        }
        /// <summary>
        /// Meant to be read after the form has closed; an empty result means no error string was
        /// reported.
        /// </summary>
        public void ReturnError( ref string strErrorMessage)
        {
            try
            {
                strErrorMessage = m_ErrorMessage;
            }
            catch (Exception ex)
            {
                CLogger objILogManager = CLogger.GetInstance();
                objILogManager.WriteErrorLog(string.Format(" {0} {1}  {2}", new object[]
                {
                    ex.Message,
                    ex.StackTrace,
                    DateTime.Now
                }), @"E:\Dev 22-12-2025\Project_001\OtherProjects\EMAIL MIGRATOR BACKUP\EMAIL MIGRATOR SRC\PstToOffice365\PstToOffice365\Cloadingform.cs", "ReturnError", 241);
            }
        }
        /// <summary>
        /// Hands back the form's own list instance, not a copy.
        /// </summary>
        public void ReturnUserMailbox(ref List<CUserProperty> LMailboxUserlist)
        {
            try
            {
                LMailboxUserlist = MailboxUserlist;
            }
            catch (Exception ex)
            {
                CLogger objILogManager = CLogger.GetInstance();
                objILogManager.WriteErrorLog(string.Format(" {0} {1}  {2}", new object[]
                   {
                    ex.Message,
                    ex.StackTrace,
                    DateTime.Now
                   }), @"E:\Dev 22-12-2025\Project_001\OtherProjects\EMAIL MIGRATOR BACKUP\EMAIL MIGRATOR SRC\PstToOffice365\PstToOffice365\Cloadingform.cs", "ReturnUserMailbox", 253);
            }
        }
        /// <summary>
        /// Hands back the form's own group list instance, not a copy; it stays empty unless the
        /// group fetch ran.
        /// </summary>
        public void ReturnGroupMailbox(ref List<CGroupProperty> LMailboxGrouprlist)
        {
            try
            {
                LMailboxGrouprlist = MailboxGrouprlist;
            }
            catch (Exception ex)
            {
                CLogger objILogManager = CLogger.GetInstance();
                objILogManager.WriteErrorLog(string.Format(" {0} {1}  {2}", new object[]
                   {
                    ex.Message,
                    ex.StackTrace,
                    DateTime.Now
                   }), @"E:\Dev 22-12-2025\Project_001\OtherProjects\EMAIL MIGRATOR BACKUP\EMAIL MIGRATOR SRC\PstToOffice365\PstToOffice365\Cloadingform.cs", "ReturnGroupMailbox", 265);
            }
        }
    }
}
