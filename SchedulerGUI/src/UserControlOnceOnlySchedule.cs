/*
 * Lets the user pick one date and one time, and turns them into a TimeTrigger that fires once,
 * plus a one-line summary. The constructor fills both pickers with the current moment. GetTrigger
 * and GetSummary read the same two pickers, taking the day from one and the clock time from the
 * other. Each public method catches its own exceptions, logs them, and returns null, false or an
 * empty string instead.
 */
using Microsoft.Win32.TaskScheduler;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SchedulerGUI
{
    public class UserControlOnceOnlySchedule : ISchedule
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label m_labelTime;
        private System.Windows.Forms.DateTimePicker m_dateTimePickerTime;
        private System.Windows.Forms.Label m_labelDate;
        private System.Windows.Forms.DateTimePicker m_dateTimePickerDate;

        public UserControlOnceOnlySchedule()
        {
            InitializeComponent();
            this.m_dateTimePickerDate.Value = DateTime.Now;
            // This starts five minutes ahead, but only the hour, minute and second of this picker
            // are read later, so its own date part never reaches the trigger.
            this.m_dateTimePickerTime.Value = DateTime.Now + TimeSpan.FromMinutes(5);
        }

        public override Microsoft.Win32.TaskScheduler.Trigger GetTrigger(CCommonScheduleDetails scheduleDetails)
        {
            try
            {
                TimeTrigger trigger = new TimeTrigger();
                // The day comes from the date picker and the clock time from the time picker, with
                // milliseconds dropped; for example, a time picker showing 14:05:30.250 gives the
                // chosen day at 14:05:30.
                DateTime combinedDateTime = new DateTime(m_dateTimePickerDate.Value.Year, m_dateTimePickerDate.Value.Month, m_dateTimePickerDate.Value.Day, m_dateTimePickerTime.Value.Hour, m_dateTimePickerTime.Value.Minute, m_dateTimePickerTime.Value.Second);
                trigger.StartBoundary = combinedDateTime;
                return trigger;
            }
            catch (Exception ex)
            {
                string strErrorMsg = ex.Message;
                // After this loop, ex is the innermost exception, so the log line carries its
                // stack trace.
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    strErrorMsg += ex.Message;
                }
                CCommonClass.CLogger.GetInstance().WriteErrorLog($" {strErrorMsg} {ex.StackTrace}  {DateTime.Now}");
            }
            // This is reached only after a logged failure, so callers get null instead of a
            // trigger.
            return null;
        }

        public override bool IsValidInput(ref string rstrError)
        {
            try
            {
                // Every choice is accepted and rstrError is never set.
                return true;
            }
            catch (Exception ex)
            {
                string strErrorMsg = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    strErrorMsg += ex.Message;
                }
                CCommonClass.CLogger.GetInstance().WriteErrorLog($" {strErrorMsg} {ex.StackTrace}  {DateTime.Now}");
            }
            return false;
        }

        public override string GetSummary()
        {
            try
            {
                // The date is written with the weekday and full month name, and the time on a
                // 12-hour clock with AM/PM down to the second.
                return "Occurs once on " + m_dateTimePickerDate.Value.ToString("dddd, MMMM d, yyyy") + " at " + m_dateTimePickerTime.Value.ToString("hh:mm:ss tt");
            }
            catch (Exception ex)
            {
                string strErrorMsg = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    strErrorMsg += ex.Message;
                }
                CCommonClass.CLogger.GetInstance().WriteErrorLog($" {strErrorMsg} {ex.StackTrace}  {DateTime.Now}");
            }
            return "";
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            this.m_labelTime = new System.Windows.Forms.Label();
            this.m_dateTimePickerTime = new System.Windows.Forms.DateTimePicker();
            this.m_labelDate = new System.Windows.Forms.Label();
            this.m_dateTimePickerDate = new System.Windows.Forms.DateTimePicker();
            this.SuspendLayout();
            // 
            // m_labelTime
            // 
            this.m_labelTime.AutoSize = true;
            this.m_labelTime.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_labelTime.Location = new System.Drawing.Point(6, 34);
            this.m_labelTime.Name = "m_labelTime";
            this.m_labelTime.Size = new System.Drawing.Size(38, 15);
            this.m_labelTime.TabIndex = 2;
            this.m_labelTime.Text = "Time:";
            // 
            // m_dateTimePickerTime
            // 
            this.m_dateTimePickerTime.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_dateTimePickerTime.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.m_dateTimePickerTime.Location = new System.Drawing.Point(44, 31);
            this.m_dateTimePickerTime.Name = "m_dateTimePickerTime";
            this.m_dateTimePickerTime.ShowUpDown = true;
            this.m_dateTimePickerTime.Size = new System.Drawing.Size(151, 21);
            this.m_dateTimePickerTime.TabIndex = 3;
            this.m_dateTimePickerTime.Value = new System.DateTime(2024, 5, 16, 10, 37, 2, 0);
            // 
            // m_labelDate
            // 
            this.m_labelDate.AutoSize = true;
            this.m_labelDate.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_labelDate.Location = new System.Drawing.Point(7, 7);
            this.m_labelDate.Name = "m_labelDate";
            this.m_labelDate.Size = new System.Drawing.Size(36, 15);
            this.m_labelDate.TabIndex = 0;
            this.m_labelDate.Text = "Date:";
            // 
            // m_dateTimePickerDate
            // 
            this.m_dateTimePickerDate.CustomFormat = "dd MMMM yyyy";
            this.m_dateTimePickerDate.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_dateTimePickerDate.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.m_dateTimePickerDate.Location = new System.Drawing.Point(44, 4);
            this.m_dateTimePickerDate.Name = "m_dateTimePickerDate";
            this.m_dateTimePickerDate.Size = new System.Drawing.Size(151, 21);
            this.m_dateTimePickerDate.TabIndex = 1;
            this.m_dateTimePickerDate.Value = new System.DateTime(2024, 9, 16, 10, 36, 0, 0);
            // 
            // UserControlOnceOnlySchedule
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_labelTime);
            this.Controls.Add(this.m_dateTimePickerTime);
            this.Controls.Add(this.m_labelDate);
            this.Controls.Add(this.m_dateTimePickerDate);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "UserControlOnceOnlySchedule";
            this.Size = new System.Drawing.Size(335, 90);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
