/*
 * The schedule page every job wizard shows last: run the job now, or once at a chosen day and time
 * (UserControlOnceOnlySchedule). GetTrigger gives null for "now", which the wizards read as "register
 * the task without a trigger and run it at once".
 */
using System.Drawing;
using System.Windows.Forms;

namespace SchedulerGUI
{
    public class CScheduleUserControl : UserControl
    {
        private readonly RadioButton m_radioButtonNow = new RadioButton { Text = "Run the job now", Checked = true, AutoSize = true, Location = new Point(20, 20) };
        private readonly RadioButton m_radioButtonOnce = new RadioButton { Text = "Run the job once at:", AutoSize = true, Location = new Point(20, 50) };
        private readonly UserControlOnceOnlySchedule m_onceOnlySchedule = new UserControlOnceOnlySchedule { Location = new Point(40, 80), Enabled = false };

        /// <summary>
        /// The title is the one the wizards give every page; this page shows no message of its own.
        /// </summary>
        public CScheduleUserControl(string strTitle)
        {
            Controls.AddRange(new Control[] { m_radioButtonNow, m_radioButtonOnce, m_onceOnlySchedule });
            m_radioButtonOnce.CheckedChanged += (sender, e) => m_onceOnlySchedule.Enabled = m_radioButtonOnce.Checked;
        }

        public Microsoft.Win32.TaskScheduler.Trigger GetTrigger()
        {
            return m_radioButtonOnce.Checked ? m_onceOnlySchedule.GetTrigger(new CCommonScheduleDetails()) : null;
        }

        public string GetSummary()
        {
            return m_radioButtonOnce.Checked ? m_onceOnlySchedule.GetSummary() : "Runs once, when the job is created";
        }
    }
}
