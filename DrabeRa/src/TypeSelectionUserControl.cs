/*
 * Shows source-to-destination mailbox mappings in a grid and lets the user narrow the rows with a
 * search box that has a grey placeholder. The caller passes the mapping list to the constructor
 * and must call ShowMapping to fill the grid. ShowMapping also sets the type of every destination
 * object to Mailbox. Each change to the search text rebuilds the rows from the same list, keeping
 * those whose source name or destination address contains the text, ignoring case. The grey fore
 * colour, not the text, marks placeholder state: Enter and Click clear it, and Leave restores it.
 * Every handler writes its errors to the shared logger and does not rethrow them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Linq;
using DrabeRa;
using CCommonClass;
using CLoud_Interfaces;


namespace DrabeRa
{
    public partial class TypeSelectionUserControl  : UserControl
    {
        /// <summary>
        /// Title given by the caller, kept for the life of the control.
        /// </summary>
        private string m_MessageTitle = string.Empty;
         private int  iLastSearchLength;
        /// <summary>
        /// Holds the most recent filter text, so the query and the rows built from it use the same
        /// value.
        /// </summary>
        string strLastSearch = "";
        /// <summary>
        /// This is the caller's list reference, not a copy, so the destination type that
        /// ShowMapping writes is visible to the caller.
        /// </summary>
        private List<IMapping> m_SourceDestinationMapping;


        #region Constructor
        public TypeSelectionUserControl(string MessageTitle,List<IMapping> SourceDestinationMapping)
        {
            InitializeComponent();
            m_MessageTitle = MessageTitle;
            m_SourceDestinationMapping = SourceDestinationMapping;
        }
        #endregion

        #region Show All Mapping 
        public void ShowMapping()
        {
            try
            {
                // Every row's type cell gets the first item of this column.
                DataGridViewComboBoxColumn Iro = (DataGridViewComboBoxColumn)showMappeddg.Columns["Destination"];

                // Clearing first lets ShowMapping be called again without duplicating rows.
                showMappeddg.Rows.Clear();
                foreach (IMapping obj in m_SourceDestinationMapping)
                {
                    // Every mapping is set to the Mailbox type before display, whatever type it
                    // held before.
                    obj.GetDestinationObject().SetDestinationType("Mailbox");
                    showMappeddg.Rows.Add(new object[] { obj.GetSourceObject().GetName(), obj.GetDestinationObject().GetUserEmailId(), Iro.Items[0] });
                }
            }
            catch (Exception ex)
            {
                // The error is logged with its message, stack trace and time, then swallowed, so
                // the grid may be left partly filled.
                CLogger Logger = CLogger.GetInstance();
                Logger.WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace , DateTime.Now));
            }
        }
        #endregion     

        #region Search in showMappeddg dataGridView
        private void tbSearchbox_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // Layout stays suspended while rows are cleared and re-added, so the grid does not
                // lay out again for each row.
                showMappeddg.SuspendLayout();

                // Leave writes the placeholder text, which also raises TextChanged, and this check
                // stops it being used as a filter.
                if (tbSearchbox.Text != "Search here")
                {
                    iLastSearchLength = tbSearchbox.Text.Length;
                    strLastSearch = tbSearchbox.Text;
                    // Matches a substring of either column, ignoring case; for example "sal" keeps
                    // a source named Sales. An empty box matches every mapping, so when Enter
                    // clears the placeholder all rows come back.
                    List<IMapping> FilterObjectList = m_SourceDestinationMapping.Where(x => (x.GetSourceObject().GetName().ToLower().Contains(strLastSearch.ToLower()) ||
                                                                                            x.GetDestinationObject().GetUserEmailId().ToLower().Contains(strLastSearch.ToLower()))).ToList();


                    // When nothing matches, the grid is simply emptied.
                    if (FilterObjectList.Count > 0)
                    {
                        showMappeddg.Rows.Clear();
                        DataGridViewComboBoxColumn IroFilter = (DataGridViewComboBoxColumn)showMappeddg.Columns["Destination"];


                        foreach (IMapping obj in FilterObjectList)
                        {
                            int iIndex=0;
                            // A stored type of "Mailbox" selects the first combo item.
                            if (obj.GetDestinationObject().GetDestinationType() == "Mailbox")
                                iIndex = 0;
                              else
                                 iIndex =iIndex +  1;
                            showMappeddg.Rows.Add(new object[] { obj.GetSourceObject().GetName(), obj.GetDestinationObject().GetUserEmailId(), IroFilter.Items[iIndex] });
                        }
                    }
                    else
                        showMappeddg.Rows.Clear();


                }
                showMappeddg.ResumeLayout();
            }
            catch (Exception ex)
            {
                CLogger Logger = CLogger.GetInstance();
                Logger.WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));
            }
        }

        #endregion

        #region tbSearchbox Event Functions
        private void tbSearchbox_Leave(object sender, EventArgs e)
        {
            try
            {
                // The placeholder comes back only when the box is empty; text the user typed
                // stays.
                if (string.IsNullOrEmpty(tbSearchbox.Text))
                {
                    tbSearchbox.ForeColor = Color.Gray;
                    tbSearchbox.Text = "Search here";
                }
            }
            catch (Exception ex)
            {
                CLogger Logger = CLogger.GetInstance();
                Logger.WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));
            }
        }

        private void tbSearchbox_Enter(object sender, EventArgs e)
        {
            try
            {
                // Only grey text, the placeholder, is cleared; the user's own black text is left
                // alone.
                if (tbSearchbox.ForeColor == Color.Gray)
                {
                    tbSearchbox.Text = "";
                    tbSearchbox.ForeColor = Color.Black;
                }
            }
            catch (Exception ex)
            {
                CLogger Logger = CLogger.GetInstance();
                Logger.WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));
            }
        }

        private void tbSearchbox_Click(object sender, EventArgs e)
        {
            try
            {
                // Repeats the Enter check, so a mouse click also clears the placeholder.
                if (tbSearchbox.ForeColor == Color.Gray)
                {
                    tbSearchbox.Text = "";
                    tbSearchbox.ForeColor = Color.Black;
                }
            }
            catch (Exception ex)
            {
                CLogger Logger = CLogger.GetInstance();
                Logger.WriteErrorLog(string.Format(" {0} {1}  {2}", ex.Message, ex.StackTrace, DateTime.Now));
            }
        }

        #endregion

        #region Designer generated code

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox tbSearchbox;
        private System.Windows.Forms.DataGridView showMappeddg;
        private System.Windows.Forms.DataGridViewTextBoxColumn SourceMailbox;
        private System.Windows.Forms.DataGridViewTextBoxColumn DestinationMailBox;
        private System.Windows.Forms.DataGridViewComboBoxColumn Destination;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Disposes the designer components, then lets the base control release its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The placeholder text is set before TextChanged is attached, so building the control runs
        /// no filter.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.tbSearchbox = new System.Windows.Forms.TextBox();
            this.showMappeddg = new System.Windows.Forms.DataGridView();
            this.SourceMailbox = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DestinationMailBox = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Destination = new System.Windows.Forms.DataGridViewComboBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.showMappeddg)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.ForeColor = System.Drawing.SystemColors.Highlight;
            this.label1.Location = new System.Drawing.Point(16, 17);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(442, 16);
            this.label1.TabIndex = 6;
            this.label1.Text = "Please Select Migration (Mailbox) as per your choice using drop-down list\r\n";
            // 
            // tbSearchbox
            // 
            this.tbSearchbox.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tbSearchbox.ForeColor = System.Drawing.Color.Gray;
            this.tbSearchbox.Location = new System.Drawing.Point(17, 49);
            this.tbSearchbox.Name = "tbSearchbox";
            this.tbSearchbox.Size = new System.Drawing.Size(439, 21);
            this.tbSearchbox.TabIndex = 1;
            this.tbSearchbox.Text = "Search here";
            this.tbSearchbox.Click += new System.EventHandler(this.tbSearchbox_Click);
            this.tbSearchbox.TextChanged += new System.EventHandler(this.tbSearchbox_TextChanged);
            this.tbSearchbox.Enter += new System.EventHandler(this.tbSearchbox_Enter);
            this.tbSearchbox.Leave += new System.EventHandler(this.tbSearchbox_Leave);
            // 
            // showMappeddg
            // 
            this.showMappeddg.AllowUserToAddRows = false;
            this.showMappeddg.AllowUserToDeleteRows = false;
            this.showMappeddg.AllowUserToOrderColumns = true;
            this.showMappeddg.AllowUserToResizeRows = false;
            this.showMappeddg.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.showMappeddg.BackgroundColor = System.Drawing.Color.White;
            this.showMappeddg.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.showMappeddg.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.SourceMailbox,
            this.DestinationMailBox,
            this.Destination});
            this.showMappeddg.GridColor = System.Drawing.Color.Black;
            this.showMappeddg.Location = new System.Drawing.Point(17, 76);
            this.showMappeddg.Name = "showMappeddg";
            this.showMappeddg.RowHeadersVisible = false;
            this.showMappeddg.RowHeadersWidth = 62;
            this.showMappeddg.Size = new System.Drawing.Size(961, 395);
            this.showMappeddg.TabIndex = 2;
            // 
            // SourceMailbox
            // 
            this.SourceMailbox.HeaderText = "Source Mailbox(es)";
            this.SourceMailbox.MinimumWidth = 8;
            this.SourceMailbox.Name = "SourceMailbox";
            this.SourceMailbox.ReadOnly = true;
            // 
            // DestinationMailBox
            // 
            this.DestinationMailBox.HeaderText = "Destination Mailbox(es)";
            this.DestinationMailBox.MinimumWidth = 8;
            this.DestinationMailBox.Name = "DestinationMailBox";
            this.DestinationMailBox.ReadOnly = true;
            // 
            // Destination
            // 
            this.Destination.DisplayStyle = System.Windows.Forms.DataGridViewComboBoxDisplayStyle.ComboBox;
            this.Destination.FillWeight = 50F;
            this.Destination.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.Destination.HeaderText = "Destination Type";
            this.Destination.Items.AddRange(new object[] {   "Mailbox "});
            this.Destination.MinimumWidth = 8;
            this.Destination.Name = "Destination";
            // 
            // TypeSelectionUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(248)))), ((int)(((byte)(249)))));
            this.Controls.Add(this.label1);
            this.Controls.Add(this.tbSearchbox);
            this.Controls.Add(this.showMappeddg);
            this.Name = "TypeSelectionUserControl";
            this.Size = new System.Drawing.Size(994, 488);
            ((System.ComponentModel.ISupportInitialize)(this.showMappeddg)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

    }
}
