/*
 * Second page of the PST/OST wizard: shows each mapped file beside the Office 365 mailbox it
 * migrates into, read from the mapping list the wizard shares with its pages.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using PstToOffice365Implementation;

namespace PstToOffice365
{
    /// <summary>
    /// Read-only grid of the wizard's mappings: one row per CMapping showing source path, mailbox
    /// and destination type.
    /// </summary>
    public class CSourceMappingUserControl : UserControl
    {
        /// <summary>
        /// The caller's list object, read only when ShowMappedList runs, so it reflects mappings
        /// added after construction.
        /// </summary>
        List<CMapping> m_MappedList;
        DataGridView dgMapping = new DataGridView
        {
            Location = new Point(10, 35), Size = new Size(970, 440), AllowUserToAddRows = false, AllowUserToDeleteRows = false, ReadOnly = true,
            RowHeadersVisible = false, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill, BackgroundColor = Color.White
        };

        public CSourceMappingUserControl(List<CMapping> MappedList)
        {
            m_MappedList = MappedList;
            BackColor = Color.White;
            dgMapping.Columns.Add("File", "PST/OST File");
            dgMapping.Columns.Add("Mailbox", "Office 365 Mailbox");
            dgMapping.Columns.Add("Type", "Type");
            Controls.Add(new Label { Text = "Files and the Office 365 mailboxes they migrate into", Location = new Point(10, 10), AutoSize = true, ForeColor = SystemColors.Highlight });
            Controls.Add(dgMapping);
        }

        public void ShowMappedList()
        {
            // Clearing first lets the page be shown repeatedly without duplicate rows; rows follow
            // the list's order.
            dgMapping.Rows.Clear();
            foreach (CMapping mapping in m_MappedList)
            {
                dgMapping.Rows.Add(mapping.SourceDetail.SourcePath, mapping.DestinationDetail.MailId, mapping.DestinationDetail.Type);
            }
        }
    }
}
