namespace DrabeRa
{
    partial class ImapConnectionFrm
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImapConnectionFrm));
            this.btnCreateConnection = new System.Windows.Forms.Button();
            this.tbPortNumber = new System.Windows.Forms.TextBox();
            this.tbUserEmail = new System.Windows.Forms.TextBox();
            this.tbServerName = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.DialogHeadingLabel = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.tbPassword = new System.Windows.Forms.TextBox();
            this.panelWebBrowser = new System.Windows.Forms.Panel();
            this.btnAdd = new System.Windows.Forms.Button();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.label2 = new System.Windows.Forms.Label();
            this.credcb = new System.Windows.Forms.ComboBox();
            this.tbConnectorName = new System.Windows.Forms.TextBox();
            this.btnAddNew = new System.Windows.Forms.Button();
            this.btnRemove = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.imageListCompanyIcon = new System.Windows.Forms.ImageList(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // btnCreateConnection
            // 
            this.btnCreateConnection.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.btnCreateConnection.FlatAppearance.BorderColor = System.Drawing.SystemColors.Highlight;
            this.btnCreateConnection.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnCreateConnection.ForeColor = System.Drawing.Color.Black;
            this.btnCreateConnection.Location = new System.Drawing.Point(906, 507);
            this.btnCreateConnection.Name = "btnCreateConnection";
            this.btnCreateConnection.Size = new System.Drawing.Size(75, 23);
            this.btnCreateConnection.TabIndex = 9;
            this.btnCreateConnection.Text = "Cancel";
            this.btnCreateConnection.UseVisualStyleBackColor = false;
            this.btnCreateConnection.Click += new System.EventHandler(this.btnCreateConnection_Click);
            // 
            // tbPortNumber
            // 
            this.tbPortNumber.Location = new System.Drawing.Point(158, 258);
            this.tbPortNumber.Name = "tbPortNumber";
            this.tbPortNumber.Size = new System.Drawing.Size(653, 20);
            this.tbPortNumber.TabIndex = 7;
            this.tbPortNumber.Text = "993";
            this.tbPortNumber.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbPortNumber_KeyPress);
            // 
            // tbUserEmail
            // 
            this.tbUserEmail.Location = new System.Drawing.Point(158, 194);
            this.tbUserEmail.Name = "tbUserEmail";
            this.tbUserEmail.Size = new System.Drawing.Size(653, 20);
            this.tbUserEmail.TabIndex = 5;
            // 
            // tbServerName
            // 
            this.tbServerName.Location = new System.Drawing.Point(158, 162);
            this.tbServerName.Name = "tbServerName";
            this.tbServerName.Size = new System.Drawing.Size(653, 20);
            this.tbServerName.TabIndex = 4;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label5.Location = new System.Drawing.Point(16, 229);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(71, 16);
            this.label5.TabIndex = 7;
            this.label5.Text = "Password:";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label6.Location = new System.Drawing.Point(16, 197);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(130, 16);
            this.label6.TabIndex = 8;
            this.label6.Text = "User Email/Login ID:";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label7.Location = new System.Drawing.Point(16, 165);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(107, 16);
            this.label7.TabIndex = 9;
            this.label7.Text = "Server Name/IP:";
            // 
            // DialogHeadingLabel
            // 
            this.DialogHeadingLabel.AutoSize = true;
            this.DialogHeadingLabel.BackColor = System.Drawing.Color.Transparent;
            this.DialogHeadingLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.DialogHeadingLabel.ForeColor = System.Drawing.SystemColors.Highlight;
            this.DialogHeadingLabel.Location = new System.Drawing.Point(12, 6);
            this.DialogHeadingLabel.Name = "DialogHeadingLabel";
            this.DialogHeadingLabel.Size = new System.Drawing.Size(120, 18);
            this.DialogHeadingLabel.TabIndex = 6;
            this.DialogHeadingLabel.Text = "Connect Source:";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(16, 261);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(35, 16);
            this.label1.TabIndex = 7;
            this.label1.Text = "Port:";
            // 
            // tbPassword
            // 
            this.tbPassword.Location = new System.Drawing.Point(158, 226);
            this.tbPassword.Name = "tbPassword";
            this.tbPassword.Size = new System.Drawing.Size(653, 20);
            this.tbPassword.TabIndex = 6;
            this.tbPassword.UseSystemPasswordChar = true;
            // 
            // panelWebBrowser
            // 
            this.panelWebBrowser.BackColor = System.Drawing.Color.White;
            this.panelWebBrowser.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelWebBrowser.Location = new System.Drawing.Point(15, 294);
            this.panelWebBrowser.Name = "panelWebBrowser";
            this.panelWebBrowser.Size = new System.Drawing.Size(966, 207);
            this.panelWebBrowser.TabIndex = 13;
            // 
            // btnAdd
            // 
            this.btnAdd.BackColor = System.Drawing.SystemColors.Highlight;
            this.btnAdd.FlatAppearance.BorderColor = System.Drawing.SystemColors.Highlight;
            this.btnAdd.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnAdd.ForeColor = System.Drawing.Color.White;
            this.btnAdd.Location = new System.Drawing.Point(826, 507);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(75, 23);
            this.btnAdd.TabIndex = 8;
            this.btnAdd.Text = "Add";
            this.btnAdd.UseVisualStyleBackColor = false;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(15, 34);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(966, 51);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pictureBox1.TabIndex = 14;
            this.pictureBox1.TabStop = false;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.ForeColor = System.Drawing.SystemColors.Highlight;
            this.label2.Location = new System.Drawing.Point(16, 101);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(72, 16);
            this.label2.TabIndex = 15;
            this.label2.Text = "Connector:";
            // 
            // credcb
            // 
            this.credcb.BackColor = System.Drawing.SystemColors.Window;
            this.credcb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.credcb.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.credcb.FormattingEnabled = true;
            this.credcb.Location = new System.Drawing.Point(158, 97);
            this.credcb.Name = "credcb";
            this.credcb.Size = new System.Drawing.Size(492, 21);
            this.credcb.TabIndex = 0;
            this.credcb.SelectedIndexChanged += new System.EventHandler(this.credcb_SelectedIndexChanged);
            // 
            // tbConnectorName
            // 
            this.tbConnectorName.Location = new System.Drawing.Point(158, 130);
            this.tbConnectorName.Name = "tbConnectorName";
            this.tbConnectorName.Size = new System.Drawing.Size(653, 20);
            this.tbConnectorName.TabIndex = 3;
            // 
            // btnAddNew
            // 
            this.btnAddNew.BackColor = System.Drawing.SystemColors.Highlight;
            this.btnAddNew.FlatAppearance.BorderSize = 0;
            this.btnAddNew.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnAddNew.ForeColor = System.Drawing.Color.White;
            this.btnAddNew.Location = new System.Drawing.Point(656, 97);
            this.btnAddNew.Name = "btnAddNew";
            this.btnAddNew.Size = new System.Drawing.Size(72, 21);
            this.btnAddNew.TabIndex = 1;
            this.btnAddNew.Text = "New";
            this.btnAddNew.UseVisualStyleBackColor = false;
            this.btnAddNew.Click += new System.EventHandler(this.btnAddNew_Click);
            // 
            // btnRemove
            // 
            this.btnRemove.BackColor = System.Drawing.SystemColors.Highlight;
            this.btnRemove.FlatAppearance.BorderSize = 0;
            this.btnRemove.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnRemove.ForeColor = System.Drawing.Color.White;
            this.btnRemove.Location = new System.Drawing.Point(734, 97);
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.Size = new System.Drawing.Size(77, 21);
            this.btnRemove.TabIndex = 2;
            this.btnRemove.Text = "Remove";
            this.btnRemove.UseVisualStyleBackColor = false;
            this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label3.Location = new System.Drawing.Point(16, 133);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(112, 16);
            this.label3.TabIndex = 19;
            this.label3.Text = "Connector Name:";
            // 
            // imageListCompanyIcon
            // 
            this.imageListCompanyIcon.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListCompanyIcon.ImageStream")));
            this.imageListCompanyIcon.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListCompanyIcon.Images.SetKeyName(0, "Kernel-favicon.ico");
            this.imageListCompanyIcon.Images.SetKeyName(1, "48x48.ico");
            // 
            // ImapConnectionFrm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(248)))), ((int)(((byte)(249)))));
            this.ClientSize = new System.Drawing.Size(993, 533);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.btnRemove);
            this.Controls.Add(this.btnAddNew);
            this.Controls.Add(this.tbConnectorName);
            this.Controls.Add(this.credcb);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.panelWebBrowser);
            this.Controls.Add(this.tbPassword);
            this.Controls.Add(this.tbPortNumber);
            this.Controls.Add(this.tbUserEmail);
            this.Controls.Add(this.tbServerName);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.btnCreateConnection);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.DialogHeadingLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "ImapConnectionFrm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Imap Connection";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ImapConnectionFrm_FormClosing);
            this.Load += new System.EventHandler(this.ImapConnectionFrm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button btnCreateConnection;
        private System.Windows.Forms.TextBox tbPortNumber;
        private System.Windows.Forms.TextBox tbUserEmail;
        private System.Windows.Forms.TextBox tbServerName;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label DialogHeadingLabel;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox tbPassword;
        private System.Windows.Forms.Panel panelWebBrowser;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox credcb;
        private System.Windows.Forms.TextBox tbConnectorName;
        private System.Windows.Forms.Button btnAddNew;
        private System.Windows.Forms.Button btnRemove;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ImageList imageListCompanyIcon;
    }
}
