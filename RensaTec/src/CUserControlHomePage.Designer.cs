namespace RensaTec
{
    partial class CUserControlHomePage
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CUserControlHomePage));
            this.labelCloudStorage = new System.Windows.Forms.Label();
            this.labelUnderLine = new System.Windows.Forms.Label();
            this.panelHome = new System.Windows.Forms.Panel();
            this.pbdesgmail = new System.Windows.Forms.PictureBox();
            this.pbdeszoho = new System.Windows.Forms.PictureBox();
            this.pictureBoxDestEmlMigration = new System.Windows.Forms.PictureBox();
            this.pbsrczoho = new System.Windows.Forms.PictureBox();
            this.pbGodaddy = new System.Windows.Forms.PictureBox();
            this.pbwebmail = new System.Windows.Forms.PictureBox();
            this.Pbsrcgmail = new System.Windows.Forms.PictureBox();
            this.pictureBoxImaplMigration = new System.Windows.Forms.PictureBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.pictureBoxOstMigration = new System.Windows.Forms.PictureBox();
            this.pictureBoxPstMigration = new System.Windows.Forms.PictureBox();
            this.pictureBoxEmlMigration = new System.Windows.Forms.PictureBox();
            this.pictureBoxMsgMigration = new System.Windows.Forms.PictureBox();
            this.panelHome.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbdesgmail)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbdeszoho)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxDestEmlMigration)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbsrczoho)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbGodaddy)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbwebmail)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Pbsrcgmail)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxImaplMigration)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxOstMigration)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxPstMigration)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxEmlMigration)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxMsgMigration)).BeginInit();
            this.SuspendLayout();
            // 
            // labelCloudStorage
            // 
            this.labelCloudStorage.AutoSize = true;
            this.labelCloudStorage.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelCloudStorage.Location = new System.Drawing.Point(0, 11);
            this.labelCloudStorage.Name = "labelCloudStorage";
            this.labelCloudStorage.Size = new System.Drawing.Size(59, 17);
            this.labelCloudStorage.TabIndex = 3;
            this.labelCloudStorage.Text = "Source";
            // 
            // labelUnderLine
            // 
            this.labelUnderLine.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.labelUnderLine.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelUnderLine.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(238)))), ((int)(((byte)(250)))));
            this.labelUnderLine.Location = new System.Drawing.Point(0, 31);
            this.labelUnderLine.Margin = new System.Windows.Forms.Padding(0);
            this.labelUnderLine.Name = "labelUnderLine";
            this.labelUnderLine.Size = new System.Drawing.Size(5000, 2);
            this.labelUnderLine.TabIndex = 4;
            this.labelUnderLine.Text = "                                                                        ";
            // 
            // panelHome
            // 
            this.panelHome.BackColor = System.Drawing.Color.Transparent;
            this.panelHome.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelHome.BackgroundImage")));
            this.panelHome.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panelHome.Controls.Add(this.pbdesgmail);
            this.panelHome.Controls.Add(this.pbdeszoho);
            this.panelHome.Controls.Add(this.pictureBoxDestEmlMigration);
            this.panelHome.Controls.Add(this.pbsrczoho);
            this.panelHome.Controls.Add(this.pbGodaddy);
            this.panelHome.Controls.Add(this.pbwebmail);
            this.panelHome.Controls.Add(this.Pbsrcgmail);
            this.panelHome.Controls.Add(this.pictureBoxImaplMigration);
            this.panelHome.Controls.Add(this.pictureBox1);
            this.panelHome.Controls.Add(this.label2);
            this.panelHome.Controls.Add(this.label1);
            this.panelHome.Controls.Add(this.pictureBoxOstMigration);
            this.panelHome.Controls.Add(this.pictureBoxPstMigration);
            this.panelHome.Controls.Add(this.pictureBoxEmlMigration);
            this.panelHome.Controls.Add(this.labelUnderLine);
            this.panelHome.Controls.Add(this.pictureBoxMsgMigration);
            this.panelHome.Controls.Add(this.labelCloudStorage);
            this.panelHome.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelHome.Location = new System.Drawing.Point(23, 0);
            this.panelHome.Name = "panelHome";
            this.panelHome.Size = new System.Drawing.Size(1194, 714);
            this.panelHome.TabIndex = 5;
            // 
            // pbdesgmail
            // 
            this.pbdesgmail.Image = ((System.Drawing.Image)(resources.GetObject("pbdesgmail.Image")));
            this.pbdesgmail.Location = new System.Drawing.Point(558, 382);
            this.pbdesgmail.Name = "pbdesgmail";
            this.pbdesgmail.Size = new System.Drawing.Size(179, 127);
            this.pbdesgmail.TabIndex = 10;
            this.pbdesgmail.TabStop = false;
            this.pbdesgmail.Click += new System.EventHandler(this.pbdesgmail_Click);
            // 
            // pbdeszoho
            // 
            this.pbdeszoho.Image = ((System.Drawing.Image)(resources.GetObject("pbdeszoho.Image")));
            this.pbdeszoho.Location = new System.Drawing.Point(373, 382);
            this.pbdeszoho.Name = "pbdeszoho";
            this.pbdeszoho.Size = new System.Drawing.Size(179, 127);
            this.pbdeszoho.TabIndex = 10;
            this.pbdeszoho.TabStop = false;
            this.pbdeszoho.Click += new System.EventHandler(this.pbdeszoho_Click);
            // 
            // pictureBoxDestEmlMigration
            // 
            this.pictureBoxDestEmlMigration.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxDestEmlMigration.Image")));
            this.pictureBoxDestEmlMigration.Location = new System.Drawing.Point(188, 382);
            this.pictureBoxDestEmlMigration.Name = "pictureBoxDestEmlMigration";
            this.pictureBoxDestEmlMigration.Size = new System.Drawing.Size(179, 127);
            this.pictureBoxDestEmlMigration.TabIndex = 10;
            this.pictureBoxDestEmlMigration.TabStop = false;
            this.pictureBoxDestEmlMigration.Click += new System.EventHandler(this.pictureBoxDestEmlMigration_Click);
            // 
            // pbsrczoho
            // 
            this.pbsrczoho.Image = ((System.Drawing.Image)(resources.GetObject("pbsrczoho.Image")));
            this.pbsrczoho.Location = new System.Drawing.Point(188, 169);
            this.pbsrczoho.Name = "pbsrczoho";
            this.pbsrczoho.Size = new System.Drawing.Size(177, 125);
            this.pbsrczoho.TabIndex = 9;
            this.pbsrczoho.TabStop = false;
            this.pbsrczoho.Click += new System.EventHandler(this.pbsrczoho_Click);
            // 
            // pbGodaddy
            // 
            this.pbGodaddy.Image = ((System.Drawing.Image)(resources.GetObject("pbGodaddy.Image")));
            this.pbGodaddy.Location = new System.Drawing.Point(370, 169);
            this.pbGodaddy.Name = "pbGodaddy";
            this.pbGodaddy.Size = new System.Drawing.Size(177, 125);
            this.pbGodaddy.TabIndex = 9;
            this.pbGodaddy.TabStop = false;
            this.pbGodaddy.Click += new System.EventHandler(this.pbGodaddy_Click);
            // 
            // pbwebmail
            // 
            this.pbwebmail.Image = ((System.Drawing.Image)(resources.GetObject("pbwebmail.Image")));
            this.pbwebmail.Location = new System.Drawing.Point(6, 169);
            this.pbwebmail.Name = "pbwebmail";
            this.pbwebmail.Size = new System.Drawing.Size(177, 125);
            this.pbwebmail.TabIndex = 9;
            this.pbwebmail.TabStop = false;
            this.pbwebmail.Click += new System.EventHandler(this.pbwebmail_Click);
            // 
            // Pbsrcgmail
            // 
            this.Pbsrcgmail.Image = ((System.Drawing.Image)(resources.GetObject("Pbsrcgmail.Image")));
            this.Pbsrcgmail.Location = new System.Drawing.Point(916, 38);
            this.Pbsrcgmail.Name = "Pbsrcgmail";
            this.Pbsrcgmail.Size = new System.Drawing.Size(177, 125);
            this.Pbsrcgmail.TabIndex = 9;
            this.Pbsrcgmail.TabStop = false;
            this.Pbsrcgmail.Click += new System.EventHandler(this.Pbsrcgmail_Click);
            // 
            // pictureBoxImaplMigration
            // 
            this.pictureBoxImaplMigration.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxImaplMigration.Image")));
            this.pictureBoxImaplMigration.Location = new System.Drawing.Point(734, 38);
            this.pictureBoxImaplMigration.Name = "pictureBoxImaplMigration";
            this.pictureBoxImaplMigration.Size = new System.Drawing.Size(177, 125);
            this.pictureBoxImaplMigration.TabIndex = 9;
            this.pictureBoxImaplMigration.TabStop = false;
            this.pictureBoxImaplMigration.Click += new System.EventHandler(this.pictureBoxImaplMigration_Click);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(3, 382);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(179, 127);
            this.pictureBox1.TabIndex = 8;
            this.pictureBox1.TabStop = false;
            this.pictureBox1.Click += new System.EventHandler(this.pictureBox1_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(6, 353);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(90, 17);
            this.label2.TabIndex = 7;
            this.label2.Text = "Destination";
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(238)))), ((int)(((byte)(250)))));
            this.label1.Location = new System.Drawing.Point(0, 375);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(5000, 2);
            this.label1.TabIndex = 6;
            this.label1.Text = resources.GetString("label1.Text");
            // 
            // pictureBoxOstMigration
            // 
            this.pictureBoxOstMigration.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxOstMigration.Image")));
            this.pictureBoxOstMigration.Location = new System.Drawing.Point(188, 38);
            this.pictureBoxOstMigration.Name = "pictureBoxOstMigration";
            this.pictureBoxOstMigration.Size = new System.Drawing.Size(177, 125);
            this.pictureBoxOstMigration.TabIndex = 5;
            this.pictureBoxOstMigration.TabStop = false;
            this.pictureBoxOstMigration.Click += new System.EventHandler(this.pictureBoxOstMigration_Click);
            // 
            // pictureBoxPstMigration
            // 
            this.pictureBoxPstMigration.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxPstMigration.Image")));
            this.pictureBoxPstMigration.Location = new System.Drawing.Point(6, 38);
            this.pictureBoxPstMigration.Name = "pictureBoxPstMigration";
            this.pictureBoxPstMigration.Size = new System.Drawing.Size(177, 125);
            this.pictureBoxPstMigration.TabIndex = 5;
            this.pictureBoxPstMigration.TabStop = false;
            this.pictureBoxPstMigration.Click += new System.EventHandler(this.pictureBoxPstMigration_Click);
            // 
            // pictureBoxEmlMigration
            // 
            this.pictureBoxEmlMigration.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxEmlMigration.Image")));
            this.pictureBoxEmlMigration.Location = new System.Drawing.Point(552, 38);
            this.pictureBoxEmlMigration.Name = "pictureBoxEmlMigration";
            this.pictureBoxEmlMigration.Size = new System.Drawing.Size(177, 125);
            this.pictureBoxEmlMigration.TabIndex = 5;
            this.pictureBoxEmlMigration.TabStop = false;
            this.pictureBoxEmlMigration.Click += new System.EventHandler(this.pictureBoxEmlMigration_Click);
            // 
            // pictureBoxMsgMigration
            // 
            this.pictureBoxMsgMigration.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxMsgMigration.Image")));
            this.pictureBoxMsgMigration.Location = new System.Drawing.Point(370, 38);
            this.pictureBoxMsgMigration.Name = "pictureBoxMsgMigration";
            this.pictureBoxMsgMigration.Size = new System.Drawing.Size(177, 125);
            this.pictureBoxMsgMigration.TabIndex = 5;
            this.pictureBoxMsgMigration.TabStop = false;
            this.pictureBoxMsgMigration.Click += new System.EventHandler(this.pictureBoxMsgMigration_Click);
            // 
            // CUserControlHomePage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.Controls.Add(this.panelHome);
            this.DoubleBuffered = true;
            this.Name = "CUserControlHomePage";
            this.Padding = new System.Windows.Forms.Padding(23, 0, 23, 0);
            this.Size = new System.Drawing.Size(1240, 714);
            this.panelHome.ResumeLayout(false);
            this.panelHome.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbdesgmail)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbdeszoho)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxDestEmlMigration)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbsrczoho)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbGodaddy)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbwebmail)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Pbsrcgmail)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxImaplMigration)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxOstMigration)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxPstMigration)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxEmlMigration)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxMsgMigration)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Label labelCloudStorage;
        private System.Windows.Forms.Label labelUnderLine;
        private System.Windows.Forms.Panel panelHome;
        private System.Windows.Forms.PictureBox pictureBoxPstMigration;
        private System.Windows.Forms.PictureBox pictureBoxOstMigration;
        private System.Windows.Forms.PictureBox pictureBoxEmlMigration;
        private System.Windows.Forms.PictureBox pictureBoxMsgMigration;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.PictureBox pictureBoxDestEmlMigration;
        private System.Windows.Forms.PictureBox pictureBoxImaplMigration;
        private System.Windows.Forms.PictureBox pbdesgmail;
        private System.Windows.Forms.PictureBox pbdeszoho;
        private System.Windows.Forms.PictureBox pbsrczoho;
        private System.Windows.Forms.PictureBox pbGodaddy;
        private System.Windows.Forms.PictureBox pbwebmail;
        private System.Windows.Forms.PictureBox Pbsrcgmail;
    }
}
