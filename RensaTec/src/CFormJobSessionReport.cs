/*
 * The migration report: one row per session recorded in a job's JobHistory.xml (start, end, status
 * and remark) with the summary of that session: per source and destination mailbox for PST/OST and
 * IMAP jobs (MigrationSummary.xml), per source folder with its item counts for MSG/EML jobs
 * (MigratedSummary.xml). showSessionDetails lists every job of every project still shown,
 * ShowSessionDetails one job; both then show the form.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using CCommonClass;
using ProjectAttributes;
using ReadWriteXml;

namespace RensaTec
{
    public class CFormJobSessionReport : Form
    {
        private DataGridView dataGridViewSessions;

        #region Session Report User Interface Method

        public CFormJobSessionReport()
        {
            Text = CProjectAttribute.GetObject().GetProjectTitle() + " ( Migration Report )";
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(1000, 450);
            dataGridViewSessions = new DataGridView
            {
                Name = "dataGridViewSessions",
                Dock = DockStyle.Fill,
                ReadOnly = true,
                AllowUserToAddRows = false,
                RowHeadersVisible = false,
                BackgroundColor = Color.White,
                SelectionMode = DataGridViewSelectionMode.FullRowSelect,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill
            };
            foreach (string strColumn in new[] { "Project", "Job", "Session", "Start Time", "End Time", "Status", "Remark", "Summary" })
                dataGridViewSessions.Columns.Add(strColumn.Replace(" ", ""), strColumn);
            dataGridViewSessions.Columns["Summary"].FillWeight = 300;
            Button buttonClose = new Button { Text = "Close", Dock = DockStyle.Bottom, DialogResult = DialogResult.Cancel };
            Controls.AddRange(new Control[] { dataGridViewSessions, buttonClose });
            CancelButton = buttonClose;
        }

        /// <summary>
        /// Lists the sessions of every job not removed, of every project not removed.
        /// </summary>
        public void showSessionDetails()
        {
            try
            {
                foreach (CProjectDetail project in new CReadWriteProjectInfo().ReadProjectInfo().Where(p => p.DeleteStatus == ""))
                    foreach (CJobDetail job in new CReadWriteProjectJobs().ReadProjectJob(project.ProjectGuid).Where(j => j.DeleteStatus == ""))
                        AddJobSessions(project.ProjectName, project.ProjectGuid, job);
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
            ShowDialog();
        }

        public void ShowSessionDetails(string strProjectGuid, string strJobGuid)
        {
            try
            {
                string strProjectName = new CReadWriteProjectInfo().ReadProjectInfo().FirstOrDefault(p => p.ProjectGuid == strProjectGuid)?.ProjectName;
                CJobDetail job = new CReadWriteProjectJobs().ReadProjectJob(strProjectGuid).FirstOrDefault(j => j.JobGuid == strJobGuid);
                if (job != null)
                    AddJobSessions(strProjectName, strProjectGuid, job);
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
            ShowDialog();
        }

        #endregion

        #region Reading Sessions

        private void AddJobSessions(string strProjectName, string strProjectGuid, CJobDetail job)
        {
            CJobHistory jobHistory = Load<CJobHistory>(CPathHandle.GetJobHistoryPath(strProjectGuid, job.JobGuid));
            foreach (CMigrationSession session in jobHistory.Sessions)
            {
                dataGridViewSessions.Rows.Add(strProjectName, job.JobName, session.MigrationSessionId, session.StartDateTime, session.EndDateTime,
                    session.MigrationStatus, session.Remark, GetSessionSummary(strProjectGuid, job, session.MigrationSessionId));
            }
        }

        /// <summary>
        /// One line per source of the session, joined with "; ".
        /// </summary>
        private string GetSessionSummary(string strProjectGuid, CJobDetail job, string strSessionId)
        {
            try
            {
                if (job.CloudService == "MSGEML_To_OFFICE365")
                {
                    return string.Join("; ", new CReadWriteFolderMigrationSummary().ReadMigrationDeatil(strProjectGuid, job.JobGuid, Convert.ToInt32(strSessionId))
                        .Select(f => string.Format("{0} -> {1}: {2} of {3} items, {4} filtered, {5}", f.SourceFolder, f.destinationUser, f.ProcessedItems, f.TotalItems, f.FilteredItems, f.status)));
                }
                return string.Join("; ", Load<List<CMigrationSummary>>(CPathHandle.GetMigratedSummaryPath(strProjectGuid, job.JobGuid, strSessionId))
                    .Where(m => !string.IsNullOrEmpty(m.SelectedPstPath))
                    .Select(m => string.Format("{0} -> {1}: {2} folders, {3} {4}", m.SelectedPstPath, m.DestinationUser, m.SelectedFolderCount, m.Status, m.Remark)));
            }
            catch (Exception ex)
            {
                LogError(ex);
                return "";
            }
        }

        private static T Load<T>(string strPath) where T : new()
        {
            if (!File.Exists(strPath))
                return new T();
            using (FileStream stream = new FileStream(strPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete))
                return (T)new XmlSerializer(typeof(T)).Deserialize(stream);
        }

        private static void LogError(Exception ex)
        {
            string strErrorMessage = ex.Message;
            while (ex.InnerException != null)
            {
                ex = ex.InnerException;
                strErrorMessage += ex.Message;
            }
            CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strErrorMessage, ex.StackTrace, DateTime.Now));
        }

        #endregion
    }
}
