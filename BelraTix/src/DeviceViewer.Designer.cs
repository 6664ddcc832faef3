namespace BelraTix
{
    partial class DeviceViewer
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.grdDevices = new System.Windows.Forms.DataGridView();
            this.refreshTimer = new System.Windows.Forms.Timer(this.components);
            this.pnlProcessing = new System.Windows.Forms.Panel();
            this.processingPanel1 = new BelraTix.ProcessingPanel();
            ((System.ComponentModel.ISupportInitialize)(this.grdDevices)).BeginInit();
            this.pnlProcessing.SuspendLayout();
            this.SuspendLayout();
            // 
            // grdDevices
            // 
            this.grdDevices.AllowUserToAddRows = false;
            this.grdDevices.AllowUserToDeleteRows = false;
            this.grdDevices.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.grdDevices.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grdDevices.Location = new System.Drawing.Point(0, 0);
            this.grdDevices.MultiSelect = false;
            this.grdDevices.Name = "grdDevices";
            this.grdDevices.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.grdDevices.Size = new System.Drawing.Size(809, 372);
            this.grdDevices.TabIndex = 0;
            this.grdDevices.ColumnHeaderMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.grdDevices_ColumnHeaderMouseClick);
            this.grdDevices.DoubleClick += new System.EventHandler(this.grdDevices_CurrentCellChanged);
            this.grdDevices.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.grdDevices_MouseDoubleClick);
            this.grdDevices.EditingControlShowing += new System.Windows.Forms.DataGridViewEditingControlShowingEventHandler(this.grdDevices_EditingControlShowing);
            this.grdDevices.DataBindingComplete += new System.Windows.Forms.DataGridViewBindingCompleteEventHandler(this.grdDevices_DataBindingComplete);
            // 
            // refreshTimer
            // 
            this.refreshTimer.Interval = 300;
            this.refreshTimer.Tick += new System.EventHandler(this.refreshTimer_Tick);
            // 
            // pnlProcessing
            // 
            this.pnlProcessing.BackColor = System.Drawing.Color.Transparent;
            this.pnlProcessing.Controls.Add(this.processingPanel1);
            this.pnlProcessing.Location = new System.Drawing.Point(175, 70);
            this.pnlProcessing.Name = "pnlProcessing";
            this.pnlProcessing.Size = new System.Drawing.Size(481, 236);
            this.pnlProcessing.TabIndex = 3;
            this.pnlProcessing.Visible = false;
            // 
            // processingPanel1
            // 
            this.processingPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.processingPanel1.BackColor = System.Drawing.Color.Transparent;
            this.processingPanel1.Location = new System.Drawing.Point(31, 27);
            this.processingPanel1.Name = "processingPanel1";
            this.processingPanel1.Size = new System.Drawing.Size(420, 180);
            this.processingPanel1.TabIndex = 1;
            // 
            // DeviceViewer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pnlProcessing);
            this.Controls.Add(this.grdDevices);
            this.Name = "DeviceViewer";
            this.Size = new System.Drawing.Size(809, 372);
            ((System.ComponentModel.ISupportInitialize)(this.grdDevices)).EndInit();
            this.pnlProcessing.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.DataGridView grdDevices;
        private System.Windows.Forms.Timer refreshTimer;
        private System.Windows.Forms.Panel pnlProcessing;
        private ProcessingPanel processingPanel1;
    }
}
