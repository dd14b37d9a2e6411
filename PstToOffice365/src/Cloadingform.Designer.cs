namespace PstToOffice365
{
    partial class Cloadingform
    {
        private System.ComponentModel.IContainer components = null;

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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Cloadingform));
            this.panel1 = new System.Windows.Forms.Panel();
            this.toolHeadinglabel = new System.Windows.Forms.Label();
            this.statuslabel = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.imageListCompanyIcon = new System.Windows.Forms.ImageList(this.components);
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.toolHeadinglabel);
            this.panel1.Controls.Add(this.statuslabel);
            this.panel1.Controls.Add(this.pictureBox1);
            this.panel1.Location = new System.Drawing.Point(5, 5);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(466, 141);
            this.panel1.TabIndex = 2;
            // 
            // toolHeadinglabel
            // 
            this.toolHeadinglabel.AutoSize = true;
            this.toolHeadinglabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.toolHeadinglabel.Location = new System.Drawing.Point(3, 4);
            this.toolHeadinglabel.Name = "toolHeadinglabel";
            this.toolHeadinglabel.Size = new System.Drawing.Size(127, 15);
            this.toolHeadinglabel.TabIndex = 13;
            this.toolHeadinglabel.Text = "Email Migrator";
            // 
            // statuslabel
            // 
            this.statuslabel.AutoSize = true;
            this.statuslabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.statuslabel.ForeColor = System.Drawing.SystemColors.InactiveCaptionText;
            this.statuslabel.Location = new System.Drawing.Point(129, 73);
            this.statuslabel.Name = "statuslabel";
            this.statuslabel.Size = new System.Drawing.Size(229, 15);
            this.statuslabel.TabIndex = 3;
            this.statuslabel.Text = "Please wait while retrieving mailbox user";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(201, 17);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(60, 53);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox1.TabIndex = 2;
            this.pictureBox1.TabStop = false;
            // 
            // imageListCompanyIcon
            // 
            this.imageListCompanyIcon.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListCompanyIcon.ImageStream")));
            this.imageListCompanyIcon.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListCompanyIcon.Images.SetKeyName(0, "Kernel-favicon.ico");
            this.imageListCompanyIcon.Images.SetKeyName(1, "48x48.ico");
            this.imageListCompanyIcon.Images.SetKeyName(2, "KernelPro-favicon.ico");
            // 
            // Cloadingform
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(476, 151);
            this.ControlBox = false;
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Cloadingform";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Email Migrator";
            this.Load += new System.EventHandler(this.Cloadingform_Load);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label statuslabel;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label toolHeadinglabel;
        private System.Windows.Forms.ImageList imageListCompanyIcon;
    }
}
