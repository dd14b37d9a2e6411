namespace MsgToOffice365
{
    partial class CDestinationUserControl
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
            this.panelWebBrowser = new System.Windows.Forms.Panel();
            this.MultiUserMailBoxPanel = new System.Windows.Forms.Panel();
            this.btnExportUser = new System.Windows.Forms.Button();
            this.label5 = new System.Windows.Forms.Label();
            this.btnImportCsv = new System.Windows.Forms.Button();
            this.btnlistMailbox = new System.Windows.Forms.Button();
            this.Searchboxtb = new System.Windows.Forms.TextBox();
            this.showmbUserGroupDg = new System.Windows.Forms.DataGridView();
            this.rblistAllMailbox = new System.Windows.Forms.RadioButton();
            this.rbSingleMailbox = new System.Windows.Forms.RadioButton();
            this.btnCreateConnection = new System.Windows.Forms.Button();
            this.tbClientSecret = new System.Windows.Forms.TextBox();
            this.tbClientId = new System.Windows.Forms.TextBox();
            this.tbTenant = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.SingleUserMailBoxPanel = new System.Windows.Forms.Panel();
            this.ComboType = new System.Windows.Forms.ComboBox();
            this.label6 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.tbSingleMailbox = new System.Windows.Forms.TextBox();
            this.UserName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.UserEmailId = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.exportSampleCsvbtn = new System.Windows.Forms.Button();
            this.MultiUserMailBoxPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.showmbUserGroupDg)).BeginInit();
            this.SingleUserMailBoxPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelWebBrowser
            // 
            this.panelWebBrowser.BackColor = System.Drawing.Color.White;
            this.panelWebBrowser.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panelWebBrowser.Location = new System.Drawing.Point(673, 0);
            this.panelWebBrowser.Name = "panelWebBrowser";
            this.panelWebBrowser.Size = new System.Drawing.Size(312, 475);
            this.panelWebBrowser.TabIndex = 8;
            // 
            // MultiUserMailBoxPanel
            // 
            this.MultiUserMailBoxPanel.Controls.Add(this.exportSampleCsvbtn);
            this.MultiUserMailBoxPanel.Controls.Add(this.btnExportUser);
            this.MultiUserMailBoxPanel.Controls.Add(this.label5);
            this.MultiUserMailBoxPanel.Controls.Add(this.btnImportCsv);
            this.MultiUserMailBoxPanel.Controls.Add(this.btnlistMailbox);
            this.MultiUserMailBoxPanel.Controls.Add(this.Searchboxtb);
            this.MultiUserMailBoxPanel.Controls.Add(this.showmbUserGroupDg);
            this.MultiUserMailBoxPanel.Location = new System.Drawing.Point(8, 227);
            this.MultiUserMailBoxPanel.Name = "MultiUserMailBoxPanel";
            this.MultiUserMailBoxPanel.Size = new System.Drawing.Size(643, 245);
            this.MultiUserMailBoxPanel.TabIndex = 23;
            this.MultiUserMailBoxPanel.Paint += new System.Windows.Forms.PaintEventHandler(this.MailBoxPanel_Paint);
            // 
            // btnExportUser
            // 
            this.btnExportUser.BackColor = System.Drawing.Color.White;
            this.btnExportUser.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnExportUser.Location = new System.Drawing.Point(465, 216);
            this.btnExportUser.Name = "btnExportUser";
            this.btnExportUser.Size = new System.Drawing.Size(81, 23);
            this.btnExportUser.TabIndex = 17;
            this.btnExportUser.Text = "Export CSV";
            this.btnExportUser.UseVisualStyleBackColor = false;
            this.btnExportUser.Click += new System.EventHandler(this.btnExportUser_Click);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.ForeColor = System.Drawing.SystemColors.Highlight;
            this.label5.Location = new System.Drawing.Point(15, 5);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(154, 13);
            this.label5.TabIndex = 12;
            this.label5.Text = "Select Mailbox/Shared Mailbox";
            // 
            // btnImportCsv
            // 
            this.btnImportCsv.BackColor = System.Drawing.Color.White;
            this.btnImportCsv.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnImportCsv.Location = new System.Drawing.Point(551, 216);
            this.btnImportCsv.Name = "btnImportCsv";
            this.btnImportCsv.Size = new System.Drawing.Size(87, 23);
            this.btnImportCsv.TabIndex = 16;
            this.btnImportCsv.Text = "Import CSV";
            this.btnImportCsv.UseVisualStyleBackColor = false;
            this.btnImportCsv.Click += new System.EventHandler(this.btnImportCsv_Click);
            // 
            // btnlistMailbox
            // 
            this.btnlistMailbox.BackColor = System.Drawing.SystemColors.Highlight;
            this.btnlistMailbox.FlatAppearance.BorderColor = System.Drawing.SystemColors.Highlight;
            this.btnlistMailbox.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnlistMailbox.ForeColor = System.Drawing.Color.White;
            this.btnlistMailbox.Location = new System.Drawing.Point(537, 31);
            this.btnlistMailbox.Name = "btnlistMailbox";
            this.btnlistMailbox.Size = new System.Drawing.Size(100, 23);
            this.btnlistMailbox.TabIndex = 15;
            this.btnlistMailbox.Text = "Get User Mailbox";
            this.btnlistMailbox.UseVisualStyleBackColor = false;
            this.btnlistMailbox.Click += new System.EventHandler(this.btnlistMailbox_Click);
            // 
            // Searchboxtb
            // 
            this.Searchboxtb.ForeColor = System.Drawing.Color.Gray;
            this.Searchboxtb.Location = new System.Drawing.Point(18, 33);
            this.Searchboxtb.Name = "Searchboxtb";
            this.Searchboxtb.Size = new System.Drawing.Size(353, 20);
            this.Searchboxtb.TabIndex = 14;
            this.Searchboxtb.Text = "Search by Username or User Principal Name";
            this.Searchboxtb.Click += new System.EventHandler(this.Searchboxtb_Click);
            this.Searchboxtb.TextChanged += new System.EventHandler(this.Searchboxtb_TextChanged);
            this.Searchboxtb.Enter += new System.EventHandler(this.Searchboxtb_Enter);
            this.Searchboxtb.Leave += new System.EventHandler(this.Searchboxtb_Leave);
            // 
            // showmbUserGroupDg
            // 
            this.showmbUserGroupDg.AllowUserToAddRows = false;
            this.showmbUserGroupDg.AllowUserToDeleteRows = false;
            this.showmbUserGroupDg.AllowUserToResizeRows = false;
            this.showmbUserGroupDg.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.showmbUserGroupDg.BackgroundColor = System.Drawing.Color.White;
            this.showmbUserGroupDg.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.showmbUserGroupDg.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.UserName,
            this.UserEmailId});
            this.showmbUserGroupDg.Location = new System.Drawing.Point(16, 56);
            this.showmbUserGroupDg.MultiSelect = false;
            this.showmbUserGroupDg.Name = "showmbUserGroupDg";
            this.showmbUserGroupDg.RowHeadersVisible = false;
            this.showmbUserGroupDg.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.showmbUserGroupDg.Size = new System.Drawing.Size(624, 156);
            this.showmbUserGroupDg.TabIndex = 18;
            this.showmbUserGroupDg.CurrentCellDirtyStateChanged += new System.EventHandler(this.showmbUserGroupDg_CurrentCellDirtyStateChanged);
            // 
            // rblistAllMailbox
            // 
            this.rblistAllMailbox.AutoSize = true;
            this.rblistAllMailbox.Checked = true;
            this.rblistAllMailbox.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rblistAllMailbox.Location = new System.Drawing.Point(24, 192);
            this.rblistAllMailbox.Name = "rblistAllMailbox";
            this.rblistAllMailbox.Size = new System.Drawing.Size(136, 20);
            this.rblistAllMailbox.TabIndex = 12;
            this.rblistAllMailbox.TabStop = true;
            this.rblistAllMailbox.Text = "List all Mailbox(es)";
            this.rblistAllMailbox.UseVisualStyleBackColor = true;
            this.rblistAllMailbox.CheckedChanged += new System.EventHandler(this.rblistAllMailbox_CheckedChanged);
            // 
            // rbSingleMailbox
            // 
            this.rbSingleMailbox.AutoSize = true;
            this.rbSingleMailbox.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rbSingleMailbox.Location = new System.Drawing.Point(194, 192);
            this.rbSingleMailbox.Name = "rbSingleMailbox";
            this.rbSingleMailbox.Size = new System.Drawing.Size(114, 20);
            this.rbSingleMailbox.TabIndex = 14;
            this.rbSingleMailbox.Text = "Single Mailbox";
            this.rbSingleMailbox.UseVisualStyleBackColor = true;
            this.rbSingleMailbox.CheckedChanged += new System.EventHandler(this.rbSingleMailbox_CheckedChanged);
            // 
            // btnCreateConnection
            // 
            this.btnCreateConnection.BackColor = System.Drawing.SystemColors.Highlight;
            this.btnCreateConnection.FlatAppearance.BorderColor = System.Drawing.SystemColors.Highlight;
            this.btnCreateConnection.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnCreateConnection.ForeColor = System.Drawing.Color.White;
            this.btnCreateConnection.Location = new System.Drawing.Point(572, 140);
            this.btnCreateConnection.Name = "btnCreateConnection";
            this.btnCreateConnection.Size = new System.Drawing.Size(75, 23);
            this.btnCreateConnection.TabIndex = 11;
            this.btnCreateConnection.Text = "Connect";
            this.btnCreateConnection.UseVisualStyleBackColor = false;
            this.btnCreateConnection.Click += new System.EventHandler(this.btnCreateConnection_Click);
            // 
            // tbClientSecret
            // 
            this.tbClientSecret.Location = new System.Drawing.Point(157, 114);
            this.tbClientSecret.Name = "tbClientSecret";
            this.tbClientSecret.Size = new System.Drawing.Size(490, 20);
            this.tbClientSecret.TabIndex = 19;
            this.tbClientSecret.UseSystemPasswordChar = true;
            // 
            // tbClientId
            // 
            this.tbClientId.Location = new System.Drawing.Point(157, 79);
            this.tbClientId.Name = "tbClientId";
            this.tbClientId.Size = new System.Drawing.Size(490, 20);
            this.tbClientId.TabIndex = 20;
            // 
            // tbTenant
            // 
            this.tbTenant.Location = new System.Drawing.Point(157, 47);
            this.tbTenant.Name = "tbTenant";
            this.tbTenant.Size = new System.Drawing.Size(490, 20);
            this.tbTenant.TabIndex = 21;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label4.Location = new System.Drawing.Point(22, 114);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(124, 16);
            this.label4.TabIndex = 15;
            this.label4.Text = "Client Secret Value:";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label3.Location = new System.Drawing.Point(22, 79);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(60, 16);
            this.label3.TabIndex = 16;
            this.label3.Text = "Client ID:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(22, 47);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(69, 16);
            this.label2.TabIndex = 17;
            this.label2.Text = "Tenant ID:";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.ForeColor = System.Drawing.SystemColors.Highlight;
            this.label1.Location = new System.Drawing.Point(21, 12);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(146, 18);
            this.label1.TabIndex = 13;
            this.label1.Text = "Connect Destination:";
            // 
            // SingleUserMailBoxPanel
            // 
            this.SingleUserMailBoxPanel.Controls.Add(this.ComboType);
            this.SingleUserMailBoxPanel.Controls.Add(this.label6);
            this.SingleUserMailBoxPanel.Controls.Add(this.label7);
            this.SingleUserMailBoxPanel.Controls.Add(this.tbSingleMailbox);
            this.SingleUserMailBoxPanel.Location = new System.Drawing.Point(8, 227);
            this.SingleUserMailBoxPanel.Name = "SingleUserMailBoxPanel";
            this.SingleUserMailBoxPanel.Size = new System.Drawing.Size(643, 245);
            this.SingleUserMailBoxPanel.TabIndex = 19;
            // 
            // ComboType
            // 
            this.ComboType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ComboType.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.ComboType.FormattingEnabled = true;
            this.ComboType.Items.AddRange(new object[] {
            "Mailbox User"});
            this.ComboType.Location = new System.Drawing.Point(225, 90);
            this.ComboType.Name = "ComboType";
            this.ComboType.Size = new System.Drawing.Size(412, 21);
            this.ComboType.TabIndex = 6;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label6.Location = new System.Drawing.Point(27, 96);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(36, 15);
            this.label6.TabIndex = 4;
            this.label6.Text = "Type:";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label7.Location = new System.Drawing.Point(27, 131);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(194, 15);
            this.label7.TabIndex = 5;
            this.label7.Text = "Mailbox/Shared Mailbox Email ID:\r\n";
            // 
            // tbSingleMailbox
            // 
            this.tbSingleMailbox.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tbSingleMailbox.Location = new System.Drawing.Point(225, 128);
            this.tbSingleMailbox.Name = "tbSingleMailbox";
            this.tbSingleMailbox.Size = new System.Drawing.Size(412, 21);
            this.tbSingleMailbox.TabIndex = 3;
            // 
            // UserName
            // 
            this.UserName.FillWeight = 136.802F;
            this.UserName.HeaderText = "User Name";
            this.UserName.Name = "UserName";
            this.UserName.ReadOnly = true;
            // 
            // UserEmailId
            // 
            this.UserEmailId.FillWeight = 273.6041F;
            this.UserEmailId.HeaderText = "User Principal Name";
            this.UserEmailId.Name = "UserEmailId";
            this.UserEmailId.ReadOnly = true;
            // 
            // exportSampleCsvbtn
            // 
            this.exportSampleCsvbtn.BackColor = System.Drawing.Color.White;
            this.exportSampleCsvbtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.exportSampleCsvbtn.Location = new System.Drawing.Point(342, 216);
            this.exportSampleCsvbtn.Name = "exportSampleCsvbtn";
            this.exportSampleCsvbtn.Size = new System.Drawing.Size(118, 23);
            this.exportSampleCsvbtn.TabIndex = 17;
            this.exportSampleCsvbtn.Text = "Export Sample CSV";
            this.exportSampleCsvbtn.UseVisualStyleBackColor = false;
            this.exportSampleCsvbtn.Click += new System.EventHandler(this.exportSampleCsvbtn_Click);
            // 
            // CDestinationUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(245)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
            this.Controls.Add(this.rblistAllMailbox);
            this.Controls.Add(this.rbSingleMailbox);
            this.Controls.Add(this.btnCreateConnection);
            this.Controls.Add(this.tbClientSecret);
            this.Controls.Add(this.tbClientId);
            this.Controls.Add(this.tbTenant);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.panelWebBrowser);
            this.Controls.Add(this.MultiUserMailBoxPanel);
            this.Controls.Add(this.SingleUserMailBoxPanel);
            this.Name = "CDestinationUserControl";
            this.Size = new System.Drawing.Size(988, 482);
            this.Load += new System.EventHandler(this.CDestinationUserControl_Load);
            this.MultiUserMailBoxPanel.ResumeLayout(false);
            this.MultiUserMailBoxPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.showmbUserGroupDg)).EndInit();
            this.SingleUserMailBoxPanel.ResumeLayout(false);
            this.SingleUserMailBoxPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Panel panelWebBrowser;
        private System.Windows.Forms.Panel MultiUserMailBoxPanel;
        private System.Windows.Forms.RadioButton rblistAllMailbox;
        private System.Windows.Forms.RadioButton rbSingleMailbox;
        private System.Windows.Forms.Button btnCreateConnection;
        private System.Windows.Forms.TextBox tbClientSecret;
        private System.Windows.Forms.TextBox tbClientId;
        private System.Windows.Forms.TextBox tbTenant;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btnExportUser;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Button btnImportCsv;
        private System.Windows.Forms.Button btnlistMailbox;
        private System.Windows.Forms.TextBox Searchboxtb;
        private System.Windows.Forms.DataGridView showmbUserGroupDg;
        private System.Windows.Forms.Panel SingleUserMailBoxPanel;
        public System.Windows.Forms.ComboBox ComboType;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox tbSingleMailbox;
        private System.Windows.Forms.DataGridViewTextBoxColumn UserName;
        private System.Windows.Forms.DataGridViewTextBoxColumn UserEmailId;
        private System.Windows.Forms.Button exportSampleCsvbtn;
    }
}
