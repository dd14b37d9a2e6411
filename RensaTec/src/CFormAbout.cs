/*
 * The About dialog: product heading, the licence status the main window hands over through
 * SetSoftwareVersion, copyright, web site and contact addresses from the project attributes.
 */
using System.Drawing;
using System.Windows.Forms;
using ProjectAttributes;

namespace RensaTec
{
    /// <summary>
    /// A fixed About dialog built in code with a single OK button. Every label except one is filled
    /// from CProjectAttribute in the constructor. The remaining label stays blank until the caller
    /// passes text through SetSoftwareVersion, which works before or after the dialog is shown
    /// because the label already exists.
    /// </summary>
    public class CFormAbout : Form
    {
        private Label labelSoftwareVersion;

        #region About User Interface Method

        public CFormAbout()
        {
            CProjectAttribute projectAttribute = CProjectAttribute.GetObject();
            Text = "About " + projectAttribute.GetProjectTitle();
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(460, 210);

            Controls.Add(new Label { Text = projectAttribute.GetAboutHeading(), Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Bold), Location = new Point(20, 20), AutoSize = true });
            // Unlike the other labels, this one has a fixed size and is created empty, because its
            // text arrives later.
            labelSoftwareVersion = new Label { Name = "labelSoftwareVersion", Location = new Point(20, 55), Size = new Size(420, 20) };
            Controls.Add(labelSoftwareVersion);
            Controls.Add(new Label
            {
                Text = projectAttribute.GetCopyRight() + "\n" + projectAttribute.GetCompanyWebsiteLink() + "\nSales: " + projectAttribute.GetSalesEmail() + "\nSupport: " + projectAttribute.GetSupportEmail(),
                Location = new Point(20, 85),
                Size = new Size(420, 70)
            });
            Button buttonOk = new Button { Text = "OK", Location = new Point(365, 170), Width = 75, DialogResult = DialogResult.OK };
            Controls.Add(buttonOk);
            // Using the one button for both accept and cancel makes Enter and Escape each close
            // the dialog with OK.
            AcceptButton = CancelButton = buttonOk;
        }

        public void SetSoftwareVersion(string strSoftwareVersion)
        {
            labelSoftwareVersion.Text = strSoftwareVersion;
        }

        #endregion
    }
}
