/*
 * The base every schedule page derives from: a control that turns what the user picked into a Task
 * Scheduler trigger and a one-line summary, and says whether the input can be used.
 */
using System.Windows.Forms;

namespace SchedulerGUI
{
    public abstract class ISchedule : UserControl
    {
        public abstract Microsoft.Win32.TaskScheduler.Trigger GetTrigger(CCommonScheduleDetails scheduleDetails);
        public abstract bool IsValidInput(ref string rstrError);
        public abstract string GetSummary();
    }

    /// <summary>
    /// What a schedule page may need besides its own controls; the once-only page needs nothing.
    /// </summary>
    public class CCommonScheduleDetails
    {
    }
}
