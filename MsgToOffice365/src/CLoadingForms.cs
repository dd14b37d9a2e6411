/*
 * The wait windows of the MSG/EML wizard. Each shows one line of text, starts its work on a worker
 * thread once it is shown, and closes itself on the UI thread when the work ends, so the caller
 * opens it with ShowDialog and reads the result afterwards. CSourceLoadingform lists the folders
 * below a source folder, CLoadingFormCount counts the MSG/EML files a selection will migrate and
 * CDestinationLoadingForm lists the tenant's mailboxes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using CCommonClass;
using CLoud_Interfaces;
using MsgToOffice365Implementation;
using ProjectAttributes;

namespace MsgToOffice365
{
    public abstract class CLoadingFormBase : Form
    {
        /// <summary>
        /// Set by the work or by an exception it throws; read by the caller after the form closed.
        /// </summary>
        protected string m_strError = string.Empty;

        protected CLoadingFormBase(string strText)
        {
            Text = CProjectAttribute.GetObject().GetWizardTitle();
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ControlBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(420, 90);
            Controls.Add(new Label { Text = strText, Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter });
        }

        protected abstract void DoWork();

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            new Thread(() =>
            {
                try
                {
                    DoWork();
                }
                catch (Exception ex)
                {
                    m_strError = ex.Message;
                    CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));
                }
                BeginInvoke((MethodInvoker)Close);
            }) { IsBackground = true }.Start();
        }
    }

    public class CSourceLoadingform : CLoadingFormBase
    {
        private ISourceEnumerator m_sourceEnumerator;
        private ISourceObject m_sourceObject;
        private bool m_bParent;
        private List<ISourceObject> m_SourceObjectList = new List<ISourceObject>();

        /// <summary>
        /// bParent true puts the folder itself first in the list (the tree's root).
        /// </summary>
        public CSourceLoadingform(ISourceEnumerator sourceEnumerator, ISourceObject sourceObject, bool bParent, CProjectAttribute projectAttribute)
            : base("Please wait while enumerating MSG/EML folders")
        {
            m_sourceEnumerator = sourceEnumerator;
            m_sourceObject = sourceObject;
            m_bParent = bParent;
        }

        protected override void DoWork()
        {
            m_sourceEnumerator.EnumrateSourceObject(null, m_sourceObject, m_SourceObjectList, null, m_bParent, null, ref m_strError);
        }

        public string GetError()
        {
            return m_strError;
        }

        public void GetEnumeratedList(List<ISourceObject> sourceObjectList)
        {
            sourceObjectList.AddRange(m_SourceObjectList);
        }
    }

    public class CLoadingFormCount : CLoadingFormBase
    {
        private List<ISourceObject> m_SourceObjectList;
        private int m_nTotalCount;

        public CLoadingFormCount(CProjectAttribute projectAttribute, List<ISourceObject> sourceObjectList)
            : base("Please wait while counting the selected MSG/EML files")
        {
            m_SourceObjectList = sourceObjectList;
        }

        /// <summary>
        /// A folder ticked with its whole subtree counts every file below it, any other folder only
        /// the files directly inside it, as the migration takes them.
        /// </summary>
        protected override void DoWork()
        {
            foreach (ISourceObject sourceObject in m_SourceObjectList)
            {
                bool bWhole = ((CSource_FolderObject)sourceObject).GetDownloadType() == DownloadType.DownloadType_AddWhole;
                m_nTotalCount += CSource_FolderObjectEnumrator.CountMail(sourceObject.GetPath(), bWhole ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly);
            }
        }

        public int GetTotalCount()
        {
            return m_nTotalCount;
        }
    }

    public class CDestinationLoadingForm : CLoadingFormBase
    {
        private IDestinationConnection m_destinationConnection;
        private IDestinationEnumerator m_destinationEnumerator;
        private List<IDestinationObject> m_DestinationObjectList = new List<IDestinationObject>();

        public CDestinationLoadingForm(IDestinationConnection destinationConnection, IDestinationEnumerator destinationEnumerator)
            : base("Please wait while retrieving mailbox users")
        {
            m_destinationConnection = destinationConnection;
            m_destinationEnumerator = destinationEnumerator;
        }

        protected override void DoWork()
        {
            if (!m_destinationEnumerator.EnumeratorObject(m_destinationConnection, m_DestinationObjectList, null, ref m_strError) && string.IsNullOrEmpty(m_strError))
            {
                m_strError = "No mailbox found.";
            }
        }

        public void ReturnError(ref string strError)
        {
            strError = m_strError;
        }

        public void ReturnUserMailbox(ref List<IDestinationObject> destinationObjectList)
        {
            destinationObjectList = m_DestinationObjectList;
        }
    }
}
