/*
 * The wizard's filter page: the options a CSource_FilterObject carries. A date window on the items,
 * a separate destination folder (keeping the whole folder hierarchy under it, putting each source
 * folder straight under it, or putting every item into it), skipping items an earlier run already
 * migrated, and the upload time-out in minutes. ValidateFilter checks the choices and
 * GetSourceFilter copies them into the job's filter.
 */
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using CLoud_Interfaces;

namespace MsgToOffice365
{
    /// <summary>
    /// Holds the wizard's filter choices and copies them into a job's ISourceFilter. The
    /// constructor adds the controls and wires handlers, so the date pickers and the
    /// separate-folder name and radio buttons stay disabled until their check box is ticked. The
    /// caller runs ValidateFilter first and calls GetSourceFilter only when it returns true.
    /// GetSourceFilter copies every value, including those of disabled controls; the check flags
    /// record which of them are in force.
    /// </summary>
    public class CFilterUserControl : UserControl
    {
        private readonly CheckBox m_chkDate = new CheckBox { Text = "Migrate only items dated from", AutoSize = true, Location = new Point(20, 20) };
        private readonly DateTimePicker m_dtpStart = new DateTimePicker { Format = DateTimePickerFormat.Short, Width = 120, Location = new Point(230, 18), Enabled = false };
        private readonly DateTimePicker m_dtpEnd = new DateTimePicker { Format = DateTimePickerFormat.Short, Width = 120, Location = new Point(390, 18), Enabled = false };
        private readonly CheckBox m_chkSeparate = new CheckBox { Text = "Migrate into a separate folder named", AutoSize = true, Location = new Point(20, 65) };
        /// <summary>
        /// This default name is what goes to the filter when the separate folder is ticked but the
        /// name is left as it is.
        /// </summary>
        private readonly TextBox m_tbFolderName = new TextBox { Text = "MSG-EML Migration", Width = 200, Location = new Point(270, 63), Enabled = false };
        /// <summary>
        /// The three radio buttons share this control as parent, so checking one clears the others;
        /// the full hierarchy starts checked.
        /// </summary>
        private readonly RadioButton m_rbFullHirerachy = new RadioButton { Text = "keeping the whole folder hierarchy inside it", Checked = true, AutoSize = true, Location = new Point(40, 93), Enabled = false };
        private readonly RadioButton m_rbWithoutHirerachy = new RadioButton { Text = "with each source folder directly inside it", AutoSize = true, Location = new Point(40, 118), Enabled = false };
        private readonly RadioButton m_rbAllMail = new RadioButton { Text = "putting every item into that one folder", AutoSize = true, Location = new Point(40, 143), Enabled = false };
        private readonly CheckBox m_chkSkipIncremental = new CheckBox { Text = "Skip items an earlier run of this job already migrated", AutoSize = true, Location = new Point(20, 185) };
        /// <summary>
        /// The time-out runs from 1 to 60 minutes and starts at 5; values outside that range are
        /// clamped by the control.
        /// </summary>
        private readonly NumericUpDown m_nudTimeOut = new NumericUpDown { Minimum = 1, Maximum = 60, Value = 5, Width = 60, Location = new Point(230, 223) };

        public CFilterUserControl()
        {
            Controls.AddRange(new Control[] { m_chkDate, m_dtpStart, new Label { Text = "to", AutoSize = true, Location = new Point(360, 22) }, m_dtpEnd,
                m_chkSeparate, m_tbFolderName, m_rbFullHirerachy, m_rbWithoutHirerachy, m_rbAllMail, m_chkSkipIncremental,
                new Label { Text = "Upload time-out (minutes):", AutoSize = true, Location = new Point(20, 225) }, m_nudTimeOut });
            // The chained assignment gives both pickers the check box's state in one step.
            m_chkDate.CheckedChanged += (sender, e) => m_dtpStart.Enabled = m_dtpEnd.Enabled = m_chkDate.Checked;
            m_chkSeparate.CheckedChanged += (sender, e) =>
            {
                foreach (Control control in new Control[] { m_tbFolderName, m_rbFullHirerachy, m_rbWithoutHirerachy, m_rbAllMail })
                    control.Enabled = m_chkSeparate.Checked;
            };
        }

        public bool ValidateFilter(ref string strError)
        {
            // Only the dates are compared, so a start of 3 May 14:00 and an end of 3 May 09:00
            // pass. With the date check off, the pickers are not compared at all.
            if (m_chkDate.Checked && m_dtpStart.Value.Date > m_dtpEnd.Value.Date)
            {
                strError = "The start date must not be later than the end date.";
                return false;
            }
            string strFolderName = m_tbFolderName.Text.Trim();
            // The trimmed name must be non-empty, hold no invalid file-name character and contain
            // no backslash, so a name like "A\B" is refused and the folder is one level deep.
            if (m_chkSeparate.Checked && (strFolderName == "" || strFolderName.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0 || strFolderName.Contains("\\")))
            {
                strError = "Please enter a valid name for the separate folder.";
                return false;
            }
            return true;
        }

        public void GetSourceFilter(ISourceFilter sourceFilter)
        {
            string strFolderName = m_tbFolderName.Text.Trim();
            sourceFilter.SetDateModificationCheck(m_chkDate.Checked);
            // The dates are copied even with the date check off; the flag set just above records
            // whether they apply.
            sourceFilter.SetStartDate(m_dtpStart.Value.Date);
            sourceFilter.SetEndDate(m_dtpEnd.Value.Date);
            sourceFilter.SetSkipIncrementalCheck(m_chkSkipIncremental.Checked);
            sourceFilter.SetTimeOut((int)m_nudTimeOut.Value);
            // Each flag is true only when the separate folder is ticked and its radio button is
            // chosen, so at most one of the three is set; the same trimmed name goes to every
            // folder-name call.
            sourceFilter.SetwithfolderSeparateCheckCheck(m_chkSeparate.Checked && m_rbFullHirerachy.Checked);
            sourceFilter.SetFullHirerachySepratefolder(strFolderName);
            sourceFilter.SetwithoutfolderSeparateCheckCheck(m_chkSeparate.Checked && m_rbWithoutHirerachy.Checked);
            sourceFilter.SetWithoutFullHirerachySepratefolder(strFolderName);
            sourceFilter.SetIsAllMailSeprateFolderCheck(m_chkSeparate.Checked && m_rbAllMail.Checked);
            sourceFilter.GetIsAllMailSeprateFolderName(strFolderName);
        }
    }
}
