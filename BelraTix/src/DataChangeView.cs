using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using BelraTix.Data_Classes;

namespace BelraTix
{
    /// <summary>
    /// Lists the change history that the server downloads recorded for one data type (customer,
    /// device or model), optionally bounded by dates and filtered by the start of the record's key.
    /// </summary>
    public class DataChangeView : Form
    {
        #region Members
        /// <summary>
        /// The DataType values of DataChangeHistory, in the order of the data type list.
        /// </summary>
        private static readonly string[] _dataTypes = new string[] { "Customer", "Device", "Model" };
        /// <summary>
        /// The key column's header for each data type, in the same order.
        /// </summary>
        private static readonly string[] _keyHeaders = new string[] { "DATACHANGE_LBL_CUSTOMERID", "DATACHANGE_LBL_SERIALNUMBER", "DATACHANGE_LBL_MODELNAME" };
        #endregion
        #region Controls
        private IContainer components = null;
        private Label lblDataType;
        private ComboBox ddlDataType;
        private Label lblStartDate;
        private DateTimePicker dtpStartDate;
        private Label lblEndDate;
        private DateTimePicker dtpEndDate;
        private Label lblFilter;
        private TextBox txtFilter;
        private Button btnView;
        private DataGridView grdChanges;
        private Button btnClose;
        #endregion

        public DataChangeView()
        {
            InitializeComponent();
            DisplayStrings();
            // Setting the index raises SelectedIndexChanged, which sets the key label and shows
            // the first list, so the items from DisplayStrings must already be there; on an empty
            // list index 0 is out of range.
            ddlDataType.SelectedIndex = 0;
        }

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DataChangeView));
            this.lblDataType = new System.Windows.Forms.Label();
            this.ddlDataType = new System.Windows.Forms.ComboBox();
            this.lblStartDate = new System.Windows.Forms.Label();
            this.dtpStartDate = new System.Windows.Forms.DateTimePicker();
            this.lblEndDate = new System.Windows.Forms.Label();
            this.dtpEndDate = new System.Windows.Forms.DateTimePicker();
            this.lblFilter = new System.Windows.Forms.Label();
            this.txtFilter = new System.Windows.Forms.TextBox();
            this.btnView = new System.Windows.Forms.Button();
            this.grdChanges = new System.Windows.Forms.DataGridView();
            this.btnClose = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.grdChanges)).BeginInit();
            this.SuspendLayout();
            // 
            // lblDataType
            // 
            this.lblDataType.AutoSize = true;
            this.lblDataType.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDataType.Location = new System.Drawing.Point(12, 15);
            this.lblDataType.Name = "lblDataType";
            this.lblDataType.Size = new System.Drawing.Size(80, 20);
            this.lblDataType.TabIndex = 10;
            this.lblDataType.Text = "Data Type";
            // 
            // ddlDataType
            // 
            this.ddlDataType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ddlDataType.FormattingEnabled = true;
            this.ddlDataType.Location = new System.Drawing.Point(150, 15);
            this.ddlDataType.Name = "ddlDataType";
            this.ddlDataType.Size = new System.Drawing.Size(150, 21);
            this.ddlDataType.TabIndex = 0;
            this.ddlDataType.SelectedIndexChanged += new System.EventHandler(this.ddlDataType_SelectedIndexChanged);
            // 
            // lblStartDate
            // 
            this.lblStartDate.AutoSize = true;
            this.lblStartDate.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblStartDate.Location = new System.Drawing.Point(12, 45);
            this.lblStartDate.Name = "lblStartDate";
            this.lblStartDate.Size = new System.Drawing.Size(83, 20);
            this.lblStartDate.TabIndex = 11;
            this.lblStartDate.Text = "Start Date";
            // 
            // dtpStartDate
            // 
            this.dtpStartDate.Checked = false;
            this.dtpStartDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtpStartDate.Location = new System.Drawing.Point(150, 45);
            this.dtpStartDate.Name = "dtpStartDate";
            this.dtpStartDate.ShowCheckBox = true;
            this.dtpStartDate.Size = new System.Drawing.Size(150, 20);
            this.dtpStartDate.TabIndex = 1;
            // 
            // lblEndDate
            // 
            this.lblEndDate.AutoSize = true;
            this.lblEndDate.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblEndDate.Location = new System.Drawing.Point(330, 45);
            this.lblEndDate.Name = "lblEndDate";
            this.lblEndDate.Size = new System.Drawing.Size(77, 20);
            this.lblEndDate.TabIndex = 12;
            this.lblEndDate.Text = "End Date";
            // 
            // dtpEndDate
            // 
            this.dtpEndDate.Checked = false;
            this.dtpEndDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtpEndDate.Location = new System.Drawing.Point(450, 45);
            this.dtpEndDate.Name = "dtpEndDate";
            this.dtpEndDate.ShowCheckBox = true;
            this.dtpEndDate.Size = new System.Drawing.Size(150, 20);
            this.dtpEndDate.TabIndex = 2;
            // 
            // lblFilter
            // 
            this.lblFilter.AutoSize = true;
            this.lblFilter.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblFilter.Location = new System.Drawing.Point(12, 75);
            this.lblFilter.Name = "lblFilter";
            this.lblFilter.Size = new System.Drawing.Size(99, 20);
            this.lblFilter.TabIndex = 13;
            this.lblFilter.Text = "Customer ID";
            // 
            // txtFilter
            // 
            this.txtFilter.Location = new System.Drawing.Point(150, 75);
            this.txtFilter.MaxLength = 100;
            this.txtFilter.Name = "txtFilter";
            this.txtFilter.Size = new System.Drawing.Size(150, 20);
            this.txtFilter.TabIndex = 3;
            // 
            // btnView
            // 
            this.btnView.BackColor = System.Drawing.Color.Lavender;
            this.btnView.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnView.Location = new System.Drawing.Point(450, 71);
            this.btnView.Name = "btnView";
            this.btnView.Size = new System.Drawing.Size(75, 27);
            this.btnView.TabIndex = 4;
            this.btnView.Text = "View";
            this.btnView.UseVisualStyleBackColor = false;
            this.btnView.Click += new System.EventHandler(this.btnView_Click);
            // 
            // grdChanges
            // 
            this.grdChanges.AllowUserToAddRows = false;
            this.grdChanges.AllowUserToDeleteRows = false;
            this.grdChanges.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grdChanges.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this.grdChanges.BackgroundColor = System.Drawing.Color.White;
            this.grdChanges.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.grdChanges.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.grdChanges.Location = new System.Drawing.Point(12, 110);
            this.grdChanges.Name = "grdChanges";
            this.grdChanges.ReadOnly = true;
            this.grdChanges.RowHeadersVisible = false;
            this.grdChanges.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.grdChanges.Size = new System.Drawing.Size(756, 300);
            this.grdChanges.TabIndex = 5;
            this.grdChanges.DataBindingComplete += new System.Windows.Forms.DataGridViewBindingCompleteEventHandler(this.grdChanges_DataBindingComplete);
            // 
            // btnClose
            // 
            this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClose.BackColor = System.Drawing.Color.Lavender;
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnClose.Location = new System.Drawing.Point(693, 420);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 27);
            this.btnClose.TabIndex = 6;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = false;
            // 
            // DataChangeView
            // 
            this.AcceptButton = this.btnView;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Lavender;
            this.CancelButton = this.btnClose;
            this.ClientSize = new System.Drawing.Size(780, 457);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.grdChanges);
            this.Controls.Add(this.btnView);
            this.Controls.Add(this.txtFilter);
            this.Controls.Add(this.lblFilter);
            this.Controls.Add(this.dtpEndDate);
            this.Controls.Add(this.lblEndDate);
            this.Controls.Add(this.dtpStartDate);
            this.Controls.Add(this.lblStartDate);
            this.Controls.Add(this.ddlDataType);
            this.Controls.Add(this.lblDataType);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(640, 300);
            this.Name = "DataChangeView";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Data Changes";
            ((System.ComponentModel.ISupportInitialize)(this.grdChanges)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        #region Support

        private void DisplayStrings()
        {
            this.Text = TranslationSupport.getText("HEADER_DATACHANGES");
            lblDataType.Text = TranslationSupport.getText("DATACHANGE_LBL_DATATYPE");
            lblStartDate.Text = TranslationSupport.getText("DATACHANGE_LBL_STARTDATE");
            lblEndDate.Text = TranslationSupport.getText("DATACHANGE_LBL_ENDDATE");
            btnView.Text = TranslationSupport.getText("DATACHANGE_BTN_VIEW");
            btnClose.Text = TranslationSupport.getText("DATACHANGE_BTN_CLOSE");
            // The items must stay in the order of _dataTypes and _keyHeaders, because the selected
            // index picks from both arrays.
            ddlDataType.Items.Add(TranslationSupport.getText("DATACHANGE_DDL_CUSTOMER"));
            ddlDataType.Items.Add(TranslationSupport.getText("DATACHANGE_DDL_DEVICE"));
            ddlDataType.Items.Add(TranslationSupport.getText("DATACHANGE_DDL_MODEL"));
        }

        /// <summary>
        /// Shows the changes of the chosen data type. An unchecked date leaves that end open, and
        /// an empty key filter lists every record's changes.
        /// </summary>
        private void ShowChanges()
        {
            // Date drops the picker's time of day, so only the calendar day bounds the range.
            DateTime startDate = dtpStartDate.Checked ? dtpStartDate.Value.Date : DateTime.MinValue;
            // DateTime.MinValue marks an unchecked date for either end.
            DateTime endDate = dtpEndDate.Checked ? dtpEndDate.Value.Date : DateTime.MinValue;

            // Surrounding blanks are trimmed from the filter, so a filter of only blanks counts as
            // empty.
            DataTable changes = DataChangeViewDAO.GetChanges(_dataTypes[ddlDataType.SelectedIndex], startDate, endDate,
                txtFilter.Text.Trim(), lblFilter.Text);
            // The grid binds through the table's DefaultView, so this lists the newest changes
            // first; the table needs a Date column.
            changes.DefaultView.Sort = "Date DESC";
            grdChanges.DataSource = changes;
        }

        #endregion

        #region Events

        /// <summary>
        /// The key filter's label follows the data type, and the list is shown for the new type.
        /// </summary>
        private void ddlDataType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // This must come before ShowChanges, which passes the label's text to the query, and
            // the grid heads the key column with it once bound.
            lblFilter.Text = TranslationSupport.getText(_keyHeaders[ddlDataType.SelectedIndex]);
            ShowChanges();
        }

        private void btnView_Click(object sender, EventArgs e)
        {
            ShowChanges();
        }

        /// <summary>
        /// The grid makes its columns (Filter, Date, Change) when it binds, so their headers are
        /// set here; the key column is headed like the key filter, and the change takes the spare
        /// width.
        /// </summary>
        private void grdChanges_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            foreach (DataGridViewColumn column in grdChanges.Columns)
            {
                switch (column.DataPropertyName)
                {
                    case "Filter": column.HeaderText = lblFilter.Text; break;
                    case "Date": column.HeaderText = TranslationSupport.getText("DATACHANGE_GRD_DATE"); break;
                    case "Change": column.HeaderText = TranslationSupport.getText("DATACHANGE_GRD_CHANGE"); column.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill; break;
                }
            }
        }

        #endregion
    }
}
