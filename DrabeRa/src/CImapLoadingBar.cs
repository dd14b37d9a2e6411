/*
 * A small wait window that runs one job off the UI thread and closes itself when the job ends. The
 * job is named by the last constructor argument: "SourceConnection" logs in with the source
 * credential, "DestinationConnection" tests the destination credential through its connection, and
 * "EnumerateMailboxes" lists the folders of every mapping's source mailbox onto its source object.
 * Arguments a job does not use may be null. GetError gives the failure text once the window has
 * closed, empty on success.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using CCommonClass;
using CLoud_Interfaces;
using ProjectAttributes;

namespace DrabeRa
{
    public class CImapLoadingBar : Form
    {
        ISourceCredtional m_SourceCredtional;
        ISourceConnection m_SourceConnection;
        IDestinationConnection m_DestinationConnection;
        IDestinationCredtionals m_DestinationCredtionals;
        List<IMapping> m_SourceDestinationMapping;
        ISourceEnumerator m_SourceEnumerator;
        string m_strType;
        string m_strError = string.Empty;

        public CImapLoadingBar(ISourceCredtional sourceCredtional, ISourceConnection sourceConnection, ISourceObject sourceObject,
            IDestinationConnection destinationConnection, IDestinationCredtionals destinationCredtionals, IDestinationObject destinationObject,
            List<IMapping> sourceDestinationMapping, ISourceEnumerator sourceEnumerator, CProjectAttribute projectAttribute, string strType)
        {
            m_SourceCredtional = sourceCredtional;
            m_SourceConnection = sourceConnection;
            m_DestinationConnection = destinationConnection;
            m_DestinationCredtionals = destinationCredtionals;
            m_SourceDestinationMapping = sourceDestinationMapping;
            m_SourceEnumerator = sourceEnumerator;
            m_strType = strType;
            Text = projectAttribute.GetWizardTitle();
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ControlBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(380, 80);
            string strText = strType == "EnumerateMailboxes" ? "Listing the folders of the mailboxes..." : "Connecting, please wait...";
            Controls.Add(new Label { Text = strText, AutoSize = true, Location = new Point(20, 15) });
            Controls.Add(new ProgressBar { Style = ProgressBarStyle.Marquee, Location = new Point(20, 42), Size = new Size(340, 18) });
            // The job starts once the window shows, so the close it ends with always finds the window.
            Shown += (sender, e) => new Thread(RunJob) { IsBackground = true }.Start();
        }

        private void RunJob()
        {
            try
            {
                string strError = string.Empty;
                if (m_strType == "SourceConnection")
                {
                    // A true result may still carry a message (a fallback login that worked), so
                    // only a false one counts.
                    if (!m_SourceConnection.Connect(m_SourceCredtional, ref strError))
                        m_strError = string.IsNullOrEmpty(strError) ? "Could not connect to the server." : strError;
                }
                else if (m_strType == "DestinationConnection")
                {
                    if (!m_DestinationConnection.Connect(m_DestinationCredtionals, ref strError))
                        m_strError = string.IsNullOrEmpty(strError) ? "Could not connect to the destination." : strError;
                }
                else if (m_strType == "EnumerateMailboxes")
                {
                    foreach (IMapping mapping in m_SourceDestinationMapping)
                    {
                        strError = string.Empty;
                        if (!m_SourceEnumerator.EnumrateSourceObject(null, mapping.GetSourceObject(), null, mapping, true, new CancellationTokenSource(), ref strError))
                            m_strError += mapping.GetSourceObject().GetName() + ": " + (string.IsNullOrEmpty(strError) ? "the folders could not be listed." : strError) + "\r\n";
                    }
                }
            }
            catch (Exception ex)
            {
                m_strError = ex.Message;
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));
            }
            BeginInvoke((MethodInvoker)Close);
        }

        public void GetError(ref string strError)
        {
            strError = m_strError;
        }
    }
}
