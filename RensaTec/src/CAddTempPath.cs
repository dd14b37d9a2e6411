/*
 * Lets the user pick the folder the jobs use for temporary files. The main window seeds it with
 * SetTempPath and reads the choice back with GetTempPath after OK; OK is refused while the path is
 * not an existing folder.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using ProjectAttributes;

namespace RensaTec
{
    /// <summary>
    /// A fixed dialog built entirely in code, with a path box, a Browse button that fills it from a
    /// folder picker, and OK and Cancel. The box text is the only state: Browse writes it and OK
    /// validates it. OK has no preset DialogResult, so its handler alone decides whether the dialog
    /// closes. Cancel closes it directly.
    /// </summary>
    public class CAddTempPath : Form
    {
        private TextBox textBoxTempPath;

        #region Temp Path User Interface Method

        public CAddTempPath()
        {
            // The title is the product title with a suffix naming this dialog.
            Text = CProjectAttribute.GetObject().GetProjectTitle() + " ( Temp Path )";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(520, 110);

            Controls.Add(new Label { Text = "Temp Path:", Location = new Point(15, 23), AutoSize = true });
            textBoxTempPath = new TextBox { Name = "textBoxTempPath", Location = new Point(95, 20), Width = 330 };
            Button buttonBrowse = new Button { Text = "Browse", Location = new Point(430, 18), Width = 75 };
            buttonBrowse.Click += buttonBrowse_Click;
            Button buttonOk = new Button { Text = "OK", Location = new Point(349, 68), Width = 75 };
            buttonOk.Click += buttonOk_Click;
            // Cancel needs no handler, because its DialogResult closes the modal dialog with
            // Cancel.
            Button buttonCancel = new Button { Text = "Cancel", Location = new Point(430, 68), Width = 75, DialogResult = DialogResult.Cancel };
            Controls.AddRange(new Control[] { textBoxTempPath, buttonBrowse, buttonOk, buttonCancel });
            // Enter runs the same existence check as clicking OK, and Escape acts as Cancel.
            AcceptButton = buttonOk;
            CancelButton = buttonCancel;
        }

        public string GetTempPath()
        {
            // Both the check on OK and the caller get the trimmed text, while the box itself may
            // keep surrounding spaces.
            return textBoxTempPath.Text.Trim();
        }

        public void SetTempPath(string strTempPath)
        {
            textBoxTempPath.Text = strTempPath ?? "";
        }

        private void buttonBrowse_Click(object sender, EventArgs e)
        {
            // The picker starts from the current text; if the user cancels it, the box is left
            // unchanged.
            using (FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog { SelectedPath = GetTempPath() })
            {
                if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
                    SetTempPath(folderBrowserDialog.SelectedPath);
            }
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            // An empty or whitespace-only box also fails this check, since Directory.Exists("") is
            // false.
            if (!Directory.Exists(GetTempPath()))
            {
                MessageBox.Show("Please select an existing folder.", CProjectAttribute.GetObject().GetMessageTitle(), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                // The DialogResult stays unset, so the dialog remains open for another try.
                return;
            }
            DialogResult = DialogResult.OK;
        }

        #endregion
    }
}
