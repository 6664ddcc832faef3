using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using BelraTix.Data_Classes;

namespace BelraTix
{
    /// <summary>
    /// Error Log tab: the activity log entries flagged as errors, newest first.
    /// </summary>
    public class ErrorLogViewer : UserControl
    {
        private IContainer components = null;
        private DataGridView grdErrorLog;

        public ErrorLogViewer()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.grdErrorLog = new System.Windows.Forms.DataGridView();
            ((System.ComponentModel.ISupportInitialize)(this.grdErrorLog)).BeginInit();
            this.SuspendLayout();
            // 
            // grdErrorLog
            // 
            this.grdErrorLog.AllowUserToAddRows = false;
            this.grdErrorLog.AllowUserToDeleteRows = false;
            this.grdErrorLog.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this.grdErrorLog.BackgroundColor = System.Drawing.Color.White;
            this.grdErrorLog.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.grdErrorLog.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.grdErrorLog.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grdErrorLog.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.grdErrorLog.Location = new System.Drawing.Point(0, 0);
            this.grdErrorLog.Name = "grdErrorLog";
            this.grdErrorLog.ReadOnly = true;
            this.grdErrorLog.RowHeadersVisible = false;
            this.grdErrorLog.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.grdErrorLog.Size = new System.Drawing.Size(640, 480);
            this.grdErrorLog.TabIndex = 0;
            this.grdErrorLog.DataBindingComplete += new System.Windows.Forms.DataGridViewBindingCompleteEventHandler(this.grdErrorLog_DataBindingComplete);
            // 
            // ErrorLogViewer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.WhiteSmoke;
            this.Controls.Add(this.grdErrorLog);
            this.Name = "ErrorLogViewer";
            this.Size = new System.Drawing.Size(640, 480);
            ((System.ComponentModel.ISupportInitialize)(this.grdErrorLog)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        /// <summary>
        /// Reloads the grid from ErrorLogDAO; its columns are named ServiceTool, Message, Location
        /// and Date.
        /// </summary>
        public void RefreshErrorLog()
        {
            DataTable errorLog = ErrorLogDAO.GetErrorLogData();
            // The grid binds to the table's DefaultView, so sorting it here shows the newest
            // entries first. A table without a Date column makes this assignment throw.
            errorLog.DefaultView.Sort = "Date DESC";
            grdErrorLog.DataSource = errorLog;
        }

        /// <summary>
        /// The grid makes its columns when it binds, so their headers are translated here; the
        /// message takes the spare width.
        /// </summary>
        private void grdErrorLog_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            foreach (DataGridViewColumn column in grdErrorLog.Columns)
            {
                // A column not named below keeps its data property name as its header.
                switch (column.DataPropertyName)
                {
                    case "ServiceTool": column.HeaderText = TranslationSupport.getText("ERRORLOG_GRD_SERVICETOOL"); break;
                    // Fill gives this column whatever width the AllCells columns leave over.
                    case "Message": column.HeaderText = TranslationSupport.getText("ERRORLOG_GRD_MESSAGE"); column.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill; break;
                    case "Location": column.HeaderText = TranslationSupport.getText("ERRORLOG_GRD_LOCATION"); break;
                    case "Date": column.HeaderText = TranslationSupport.getText("ERRORLOG_GRD_DATE"); break;
                }
            }
        }
    }
}
