using System.Data;
using System;
using DSMInterface;
using System.Collections.Generic;
using System.Windows.Forms;

/*
 * This component emulates the Microsoft Outlook customer filter behavior. Customer information is
 * populated and column filtered via CustomerData.GetFilteredCustomerData.
 * Maintenance is done by double clicking on an existing non null customer record.
 */

namespace BelraTix
{
    public partial class CustomerViewer : UserControl
    {
        /// <summary>
        /// Handle filtering and filtering state indications
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        public delegate void CustomerFilterEnabledHandler(object sender, FilterEnabledArgs args);
        public event CustomerFilterEnabledHandler UpdateFilterStatus;

        private System.ComponentModel.IContainer components = null;

        #region Instance Fields
        private CustomerData _customerData;
        private int _columnIndex = 0;
        private DataTable _dt;
        /// <summary>
        /// Nine entries, one per grid column in the order the DataTable builds them; the last entry
        /// lives in the hidden Index column and must stay "1" so sorting keeps this row first.
        /// </summary>
        private string[] _filter = new string[] { "", "", "", "", "", "", "", "", "1"}; // 9th column is hidden and sets selected/non-selected mode
        private Boolean _allowEndEdit = false;
        private Boolean _populating = false;
        private Boolean _reloadPending = false;
        #endregion

        #region Constructors

        public CustomerViewer()
        {
            InitializeComponent();
            DisplayStrings();
        }
        #endregion

        #region Eventhandlers
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
        #region Designer Generated Code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.grdCustomers = new System.Windows.Forms.DataGridView();
            this.refreshTimer = new System.Windows.Forms.Timer(this.components);
            this.pnlProcessing = new System.Windows.Forms.Panel();
            this.processingPanel1 = new BelraTix.ProcessingPanel();
            ((System.ComponentModel.ISupportInitialize)(this.grdCustomers)).BeginInit();
            this.pnlProcessing.SuspendLayout();
            this.SuspendLayout();
            // 
            // grdCustomers
            // 
            this.grdCustomers.AllowUserToAddRows = false;
            this.grdCustomers.AllowUserToDeleteRows = false;
            this.grdCustomers.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right));
            this.grdCustomers.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.grdCustomers.Location = new System.Drawing.Point(0, 0);
            this.grdCustomers.MultiSelect = false;
            this.grdCustomers.Name = "grdCustomers";
            this.grdCustomers.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.grdCustomers.Size = new System.Drawing.Size(809, 372);
            this.grdCustomers.TabIndex = 0;
            this.grdCustomers.ColumnHeaderMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.grdCustomers_ColumnHeaderMouseClick);
            this.grdCustomers.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.grdCustomers_MouseDoubleClick);
            this.grdCustomers.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.grdCustomers_CellEndEdit);
            this.grdCustomers.EditingControlShowing += new System.Windows.Forms.DataGridViewEditingControlShowingEventHandler(this.grdCustomers_EditingControlShowing);
            this.grdCustomers.CurrentCellChanged += new System.EventHandler(this.grdCustomers_CurrentCellChanged);
            this.grdCustomers.KeyDown += new System.Windows.Forms.KeyEventHandler(this.grdCustomers_KeyPress);
            this.grdCustomers.DataBindingComplete += new System.Windows.Forms.DataGridViewBindingCompleteEventHandler(this.grdCustomers_DataBindingComplete);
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
            this.pnlProcessing.TabIndex = 2;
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
            // CustomerViewer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pnlProcessing);
            this.Controls.Add(this.grdCustomers);
            this.Name = "CustomerViewer";
            this.Size = new System.Drawing.Size(809, 372);
            ((System.ComponentModel.ISupportInitialize)(this.grdCustomers)).EndInit();
            this.pnlProcessing.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
        private DataGridView grdCustomers;
        private Timer refreshTimer;
        private ProcessingPanel processingPanel1;
        private Panel pnlProcessing;
        #region Delegates

        delegate void UpdateDataGridDelegate(DataTable customers);
        delegate void GenericDelegate(object something); // all we need is a method handle...

        #endregion

        #region Public Methods
        public void SetupCustomers()
        {
            PopulateGrid();
        }

        public String GetSelectedCustomer()
        {
            String retVal="";
            // Row 0 is the filter row, so selecting it yields "" and not a customer ID.
            if(grdCustomers.SelectedRows[0].Index != 0)
            {
                if (grdCustomers.SelectedRows[0].Cells[0].Value != null)
                    retVal = grdCustomers.SelectedRows[0].Cells[0].Value.ToString();
            }
            return retVal;
        }

        public void ClearFilter()
        {
            _filter = new string[]{"","","","","","","","","1"};
            PopulateGridAsynch(_filter);
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Private::DisplayStrings
        /// </summary>
        private void DisplayStrings()
        {
        }

        /// <summary>
        /// Private::PopulateGrid
        /// populate the customer grid with all available customer information
        /// </summary>
        private void PopulateGrid()
        {
            _customerData = new CustomerData();
            PopulateGridAsynch(_filter);
        }

        private void PopulateGridAsynch(string[] filter)
        {
            // Only one load runs at a time; a request arriving while _populating is set is
            // remembered and run with the then current _filter once the running load ends.
            _reloadPending = _populating;
            if (_populating)
                return;
            _populating = true;

            // These handlers are detached while the background load runs and reattached only in
            // UpdateGridUI, so rebinding the grid cannot re-enter the filter logic mid-load.
            grdCustomers.CellEndEdit -= new DataGridViewCellEventHandler(grdCustomers_CellEndEdit);
            grdCustomers.CurrentCellChanged -= new System.EventHandler(grdCustomers_CurrentCellChanged);
            System.Threading.Thread loadThread = new System.Threading.Thread(new System.Threading.ParameterizedThreadStart(PopulateGridInBackground));
            loadThread.IsBackground = true;
            loadThread.Start(filter);
        }

        private void UpdateGridUI(DataTable dt)
        {
            _dt = dt;
            grdCustomers.DataSource = dt;
            grdCustomers.Columns[8].Visible = false; // hide sorting column
            foreach (DataGridViewColumn col in grdCustomers.Columns)
            {
                col.SortMode = DataGridViewColumnSortMode.Programmatic;
            }
            // Puts the caret back in the filter cell the user was typing in, so typing can
            // continue after each reload.
            grdCustomers.CurrentCell = grdCustomers.Rows[0].Cells[_columnIndex];
            grdCustomers.BeginEdit(false);
            grdCustomers.CellEndEdit += new DataGridViewCellEventHandler(grdCustomers_CellEndEdit);
            grdCustomers.CurrentCellChanged += new System.EventHandler(grdCustomers_CurrentCellChanged);
            
            pnlProcessing.Visible = false;
            // Cleared last, on the UI thread, so a new load can start only after the grid and
            // handlers are fully restored.
            _populating = false;
            if (_reloadPending)
                PopulateGridAsynch(_filter);
        }
        private void PopulateGridInBackground(object filter)
        {
            // If query takes less than 400ms, we won't bother showing any wait cursor
            System.Threading.TimerCallback showCallback = new System.Threading.TimerCallback(ShowWaitPanel);
            // One-shot timer: if the query finishes within 400 ms it is disposed before firing and
            // the busy panel never shows.
            System.Threading.Timer showtimer = new System.Threading.Timer(showCallback, null, 400, System.Threading.Timeout.Infinite);
            string[] filterValues = (string[]) filter;
            List<Customer> customers = _customerData.GetFilteredCustomerData(filterValues);

            DataTable dt = new DataTable();

            dt.Columns.Add(TranslationSupport.getText("GRID_CUSTOMER_CUSTOMERID"));
            dt.Columns.Add(TranslationSupport.getText("GRID_CUSTOMER_NAME"));
            dt.Columns.Add(TranslationSupport.getText("GRID_CUSTOMER_ADDRESS1"));
            dt.Columns.Add(TranslationSupport.getText("GRID_CUSTOMER_ADDRESS2"));
            dt.Columns.Add(TranslationSupport.getText("GRID_CUSTOMER_CITY"));
            dt.Columns.Add(TranslationSupport.getText("GRID_CUSTOMER_STATE"));
            dt.Columns.Add(TranslationSupport.getText("GRID_CUSTOMER_POSTALCODE"));
            dt.Columns.Add(TranslationSupport.getText("GRID_CUSTOMER_COUNTRY"));
            dt.Columns.Add("Index"); // Index column is a 0/null sorting tool to always put filter row at the top
            
            // Row 0 is always the filter row built from the shared _filter array, so the filter
            // text the user typed reappears after every reload.
            dt.Rows.Add(_filter);
            if (customers != null && customers.Count > 0)
            {
                foreach (Customer cust in customers)
                {
                    string[] row =  new String[] { cust.CustomerID, cust.Name, cust.Address1, cust.Address2, cust.City, cust.StateProvince, cust.PostalCode, cust.Country, "0" };
                    dt.Rows.Add( row );
                }
            }
            // Disposed before UpdateGridUI runs, waiting for a tick already running, so the panel
            // is never shown after the grid is refreshed.
            System.Threading.ManualResetEvent showDone = new System.Threading.ManualResetEvent(false);
            showtimer.Dispose(showDone);
            showDone.WaitOne();
            // DataTable is built off the UI thread; binding it must be marshalled back through
            // Invoke.
            this.Invoke(new UpdateDataGridDelegate(UpdateGridUI), new object[] { dt });
        }

        /// <summary>
        /// Private::grdCustomers_EditingControlShowing
        /// Validate user edit/selection
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void grdCustomers_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            // Row 0 is the filter row and the only editable row; data rows are made read-only when
            // an edit is attempted on them.
            if ((grdCustomers.CurrentCell).RowIndex == 0)           // only allow editing on the first row, all other rows are just references.
            {
                grdCustomers.EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2;  // allow keystrokes for editing and edit is the preferred mode
                _columnIndex = grdCustomers.CurrentCell.ColumnIndex;               // grab the column selected by the user
                // Removed before adding so reused editing controls do not accumulate duplicate
                // handlers.
                e.Control.KeyUp -= new KeyEventHandler(grdCustomers_KeyPress);     // allow refilter on each key stroke and trigger a timer
                e.Control.KeyUp += new KeyEventHandler(grdCustomers_KeyPress);
            }
            else
            {
                grdCustomers.CurrentCell.ReadOnly=true;                            // all other rows are read only references
            }
        }

        private void grdCustomers_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            // Only the end-edit forced by refreshTimer_Tick reloads; other end-edits, such as
            // leaving the cell, are ignored, and the flag is cleared so each tick causes at most
            // one reload.
            if (!_allowEndEdit)                                             // rapid fire updates can cause crashes. Allow updates during a timer post key stroke.
                return;
            else
                _allowEndEdit = false;
            if (grdCustomers.Rows[0].Cells[_columnIndex].Value != null)
            {
                string filterValue = grdCustomers.Rows[0].Cells[_columnIndex].Value.ToString();
                _filter[_columnIndex] = filterValue;
                PopulateGridAsynch(_filter);
            }
            else
            {
                // A cleared cell has a null value, stored as "" so the filter array never holds
                // null.
                _filter[_columnIndex] = "";
                PopulateGridAsynch(_filter);
            }
            UpdateFilterButtonStatus(_filter);
        }

        /// <summary>
        /// This checks the view filter and controls whether the Add button should show as enabled. 
        /// If a filter is valid, things like dispatch points cannot be associated to it since it is not a check
        /// in point. For example, if someone creates a customer and types "wm" as the customer name, that customer 
        /// data would become invalid as soon as the filter is cleared because no way to disambiguate "wm" if the 
        /// customer name is changed. 
        /// 
        /// This means that a customer can be created only if all filter options are empty and the "ignore closed" box
        /// is checked. This imposes some usability constraints since typing too quickly will cause the filter to
        /// restart and enable/disable the add button.
        /// </summary>
        /// <param name="filter"></param>
        private void UpdateFilterButtonStatus(string[] filter)
        {
            // if all is empty, we are editable
            bool editable = true;
            
            for (int index=0; index < filter.Length; index++)
            {
                // ignore Closed filter because that should always be checked 
                if (index != 8 && filter[index] != "")
                {
                    editable = false;
                    break;
                }

                // if ignore closed is unchecked then we are not editable
                if (index == 8 && filter[index] != "1")
                {
                    editable = false;
                    break;
                }
            }

            // The host is told whether filtering is active, the inverse of editable.
            FilterEnabledArgs fea = new FilterEnabledArgs(!editable);
            this.UpdateFilterStatus(this, fea);
        }

        private void grdCustomers_KeyPress(object sender, KeyEventArgs e)
        {
            if (grdCustomers.CurrentCell.RowIndex == 0)
            {
                // Restarting on each key means the reload fires 300 ms after the last keystroke,
                // not after the first.
                refreshTimer.Stop();
                refreshTimer.Start();
            }
        }

        private void refreshTimer_Tick(object sender, EventArgs e)
        {
            // Stopped first so the tick fires once per typing pause.
            refreshTimer.Stop();
            _allowEndEdit = true;
            // EndEdit commits the typed text and raises CellEndEdit, which reloads; BeginEdit
            // reopens the cell so typing continues.
            grdCustomers.EndEdit();
            grdCustomers.BeginEdit(false);
        }

        private void grdCustomers_MouseDoubleClick(object sender, MouseEventArgs e)
        { // ignore double clicks on the column headers
            // Header double-clicks give a negative row index and are ignored.
            if (grdCustomers.HitTest(e.X, e.Y).RowIndex >= 0)
            {
                string customerId = GetSelectedCustomer();
                if (customerId.Length == 0)
                {
                    MessageBox.Show(TranslationSupport.getText("MSGBOX_CUSTOMER_EMPTYROW"));
                    return;
                }
                
                Popups.Customer cm = new Popups.Customer(customerId);
                cm.ShowDialog();
                // A form shown with ShowDialog is not disposed when it closes.
                cm.Dispose();
                // Reloads after the dialog closes so edits show in the list, keeping the current
                // filter.
                SetupCustomers();
            }
        }

        private void grdCustomers_CurrentCellChanged(object sender, EventArgs e)
        {
            grdCustomers.EditMode = DataGridViewEditMode.EditOnEnter;
        }

        // consolidate properties. Not a huge deal. Most likely only used once. 
        private void FormatFilterRow()
        {
            // Frozen keeps the filter row visible while the data rows scroll.
            grdCustomers.Rows[0].Frozen = true;
            grdCustomers.Rows[0].DefaultCellStyle.BackColor = System.Drawing.Color.LightGray;
            grdCustomers.Rows[0].DefaultCellStyle.SelectionBackColor = System.Drawing.Color.LightGray;
            grdCustomers.Rows[0].DefaultCellStyle.SelectionForeColor = System.Drawing.Color.Black;
        }

        private void ShowWaitPanel(object something)
        {
            // Called on a thread-pool timer thread, so the panel change is marshalled to the UI
            // thread.
            this.Invoke(new GenericDelegate(ShowWaitPanelUIThread), new object[] { null } );
        }

        private void ShowWaitPanelUIThread( object something )
        {
            pnlProcessing.Visible = true;
        }

        private void grdCustomers_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            FormatFilterRow();
        }

        private void grdCustomers_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            string columnName = "";
            string order = "";
            DataGridViewColumn headerColumn = grdCustomers.Columns[e.ColumnIndex];
            columnName = headerColumn.Name;
            switch (headerColumn.HeaderCell.SortGlyphDirection)
            {
                case SortOrder.Ascending:
                    // Clicking flips the current direction; an unsorted column starts ascending.
                    order = "desc";
                    break;
                case SortOrder.Descending:
                    order = "asc";
                    break;
                case SortOrder.None:
                    order = "asc";
                    break;
            }

            // The filter row carries "1" in the hidden Index column and data rows carry "0", so
            // sorting Index descending first keeps the filter row at row 0 whatever column the
            // user sorts by; the string "1" sorts after "0".
            _dt.DefaultView.Sort = "Index desc, " + columnName + " " + order;

            // Rebinding to the sorted view raises DataBindingComplete, which reapplies the filter
            // row formatting.
            grdCustomers.DataSource = _dt.DefaultView;
            grdCustomers.Columns[e.ColumnIndex].HeaderCell.SortGlyphDirection = (order == "asc" ? SortOrder.Ascending : SortOrder.Descending);
        }
        #endregion
    }
}
