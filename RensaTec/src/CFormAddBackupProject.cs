/*
 * Asks for the name of a new migration project and saves it through CReadWriteProjectInfo. An
 * empty name, or the name of a project still shown (ignoring case), is refused with a message and
 * the dialog stays open. The main window keeps one instance and reopens it, so the name box is
 * cleared each time it is shown.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using CCommonClass;
using ProjectAttributes;
using ReadWriteXml;

namespace RensaTec
{
    public class CFormAddBackupProject : Form
    {
        private TextBox textBoxProjectName;
        private CProjectAttribute m_projectAttribute;

        #region Add Project User Interface Method

        public CFormAddBackupProject()
        {
            m_projectAttribute = CProjectAttribute.GetObject();
            Text = m_projectAttribute.GetProjectTitle() + " ( Add Project )";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(420, 110);

            Controls.Add(new Label { Text = "Project Name:", Location = new Point(15, 23), AutoSize = true });
            textBoxProjectName = new TextBox { Name = "textBoxProjectName", Location = new Point(110, 20), Width = 290 };
            Controls.Add(textBoxProjectName);

            Button buttonOk = new Button { Text = "OK", Location = new Point(244, 68), Width = 75 };
            buttonOk.Click += buttonOk_Click;
            Button buttonCancel = new Button { Text = "Cancel", Location = new Point(325, 68), Width = 75, DialogResult = DialogResult.Cancel };
            Controls.AddRange(new Control[] { buttonOk, buttonCancel });
            AcceptButton = buttonOk;
            CancelButton = buttonCancel;
            Shown += (s, e) => { textBoxProjectName.Text = ""; textBoxProjectName.Focus(); };
        }

        /// <summary>
        /// Saves the typed name as a new project and returns it, or returns null with rstrErr set
        /// when the name is empty or already taken by a project still shown.
        /// </summary>
        public CProjectDetail AddProject(ref string rstrErr)
        {
            try
            {
                string strProjectName = textBoxProjectName.Text.Trim();
                if (strProjectName == "")
                {
                    rstrErr = "Please enter a Project name.";
                    return null;
                }
                CReadWriteProjectInfo readWriteProjectInfo = new CReadWriteProjectInfo();
                if (readWriteProjectInfo.ReadProjectInfo().Any(p => p.DeleteStatus == "" && p.ProjectName.ToLower() == strProjectName.ToLower()))
                {
                    rstrErr = "\"" + strProjectName + "\" Project already exists. Please enter a different Project name.";
                    return null;
                }
                CProjectDetail project = new CProjectDetail { ProjectName = strProjectName, ProjectGuid = Guid.NewGuid().ToString(), DeleteStatus = "" };
                readWriteProjectInfo.WriteProjectInfo(project);
                return project;
            }
            catch (Exception ex)
            {
                string strErrorMessage = ex.Message;
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    strErrorMessage += ex.Message;
                }
                CLogger.GetInstance().WriteErrorLog(string.Format(" {0} {1}  {2}", strErrorMessage, ex.StackTrace, DateTime.Now));
                rstrErr = "Could not save the project.";
            }
            return null;
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            string strErr = "";
            if (AddProject(ref strErr) == null)
            {
                MessageBox.Show(strErr, m_projectAttribute.GetMessageTitle(), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            DialogResult = DialogResult.OK;
        }

        #endregion
    }
}
