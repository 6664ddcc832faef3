/*
 * Shows devices in a grid whose first row is an editable filter row, and reloads the grid as the
 * user types in it. A keystroke in the filter row restarts a short timer. When it ticks, the edit
 * ends, the cell value is stored in _filter, and a worker thread asks DeviceData for matching
 * devices, builds a DataTable and hands it to the UI thread through Invoke. The _populating and
 * _reloadPending flags allow only one load at a time. Clicking a column header sorts the table's
 * view by hand while keeping the filter row on top.
 */
using BelraTix.Data_Classes;
using DSMInterface;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using DSMUtilities;
using System.Data;

namespace BelraTix
{
    public partial class DeviceViewer : UserControl
    {
        public delegate void DeviceFilterEnabledHandler(object sender, FilterEnabledArgs args);
        /// <summary>
        /// Subscribers receive whether any filter value differs from its cleared state, for example
        /// to enable a clear button.
        /// </summary>
        public event DeviceFilterEnabledHandler UpdateFilterStatus
        {
            add { _updateFilterStatus += value; }
            remove { _updateFilterStatus -= value; }
        }

        /// <summary>
        /// Column of the filter-row cell being edited. After a reload, editing resumes in this
        /// column.
        /// </summary>
        private int _columnIndex = 0;

        private DeviceFilterEnabledHandler _updateFilterStatus;
        /// <summary>
        /// The first six entries are the per-column filter texts. The seventh becomes the hidden
        /// Index value of the filter row, so a cleared filter is six "" and "1".
        /// </summary>
        private string[] _filter = new string[] { "", "", "", "", "", "","1" };
        private DeviceData _DeviceData;
        private bool _allowEndEdit = false;
        private DataTable _dt;
        private bool _populating = false;
        private bool _reloadPending = false;

        public class DeviceKeys
        {
            public string CustomerID;
            public string SerialNumber;
        }

        public DeviceViewer()
        {
            InitializeComponent();
            DisplayStrings();
        }

        public void SetupDevices()
        {
            PopulateGrid();
        }

        public void ClearFilter()
        {
            _filter = new string[] { "", "", "", "", "", "", "1" };
            PopulateGridAsynch(_filter);
        }

        /// <summary>
        /// Row 0 is the filter row, so selecting it yields null. Otherwise the serial number comes
        /// from column 0 and the customer ID from column 2. A null serial cell also yields null.
        /// </summary>
        public DeviceKeys GetSelectedDevice()
        {
            DeviceKeys retVal = null;

            if (grdDevices.SelectedRows[0].Index == 0) 
                return retVal;

            if(grdDevices.SelectedRows[0].Cells[0].Value != null)
            {
                retVal = new DeviceKeys();
                retVal.SerialNumber = grdDevices.SelectedRows[0].Cells[0].Value.ToString();
                retVal.CustomerID = grdDevices.SelectedRows[0].Cells[2].Value.ToString();
            }

            return retVal;
        }

        #region private methods

        private void DisplayStrings()
        {
        }

        /// <summary>
        /// The filter counts as cleared only when entries 0 to 5 are all "" and entry 6 is still
        /// "1". The first entry that breaks this ends the loop.
        /// </summary>
        private void UpdateFilterButtonStatus(string[] filter)
        {
            bool filterCleared = true;
            for (int i = 0; i < filter.Length; ++i)
            {
                if (i != 6 && filter[i] != "")
                {
                    filterCleared = false;
                    break;
                }

                if (i == 6 && filter[i] != "1")
                {
                    filterCleared = false;
                    break;
                }
            }

            FilterEnabledArgs args = new FilterEnabledArgs(!filterCleared);
            // _updateFilterStatus is null until a handler subscribes to UpdateFilterStatus, so the event
            // must have a subscriber before a filter edit ends.
            _updateFilterStatus(this, args);
        }

        private void PopulateGrid()
        {
            _DeviceData = new DeviceData();
            PopulateGridAsynch(_filter);
        }

        private void PopulateGridAsynch(string[] filter)
        {
            // Only one load runs at a time; a request made during a load is remembered and run
            // with the then current _filter once the running load ends.
            _reloadPending = _populating;
            if (_populating)
                return;

            _populating = true;
            // These handlers are detached while the grid is rebound, so the cell changes caused by
            // loading do not start a filter edit. UpdateGridUI attaches them again.
            grdDevices.CellEndEdit -= grdDevices_CellEndEdit;
            grdDevices.CurrentCellChanged -= grdDevices_CurrentCellChanged;

            Thread loadThread = new Thread(PopulateGridInBackground);
            loadThread.IsBackground = true;
            // The thread receives the same array instance as _filter, not a copy.
            loadThread.Start(filter);
        }

        private void UpdateGridUI(DataTable dt)
        {
            _dt = dt;

            // Runs on the UI thread through Invoke from PopulateGridInBackground.
            grdDevices.DataSource = dt;

            // Make the Index column invisible
            grdDevices.Columns[6].Visible = false;

            // Apply the sorting to all of the columns
            foreach(DataGridViewColumn column in grdDevices.Columns)
            {
                // With programmatic sorting, a header click leaves the order alone and raises
                // ColumnHeaderMouseClick, which does the sorting.
                column.SortMode = DataGridViewColumnSortMode.Programmatic;
            }

            grdDevices.CurrentCell = grdDevices.Rows[0].Cells[_columnIndex]; //This forces the edit to move back to the right cell.
            // Editing is reopened in the filter row so typing can go on after the reload. The
            // handlers are attached only after this, so moving the current cell here does not
            // trigger them.
            grdDevices.BeginEdit(false);
            grdDevices.CellEndEdit += new DataGridViewCellEventHandler(grdDevices_CellEndEdit);
            grdDevices.CurrentCellChanged += new EventHandler(grdDevices_CurrentCellChanged);
            pnlProcessing.Visible = false;

            _populating = false;
            if (_reloadPending)
                PopulateGridAsynch(_filter);
        }

        private void PopulateGridInBackground(object filter)
        {
            //Don't show this panel unless needed.
            TimerCallback showPanel = ShowWaitPanel;
            // Fires once after 400 ms because the period is infinite. Loads that end sooner never
            // show the wait panel.
            System.Threading.Timer timer = new System.Threading.Timer(showPanel, null, 400, Timeout.Infinite);
            string[] filterValues = (string[])filter;

            List<Device> filteredDevices = _DeviceData.GetFilteredDeviceData(filterValues);
            DataTable dt = new DataTable();
            dt.Columns.Add(TranslationSupport.getText("GRID_DEVICE_SERIALNUMBER"));
            dt.Columns.Add(TranslationSupport.getText("GRID_DEVICE_NAME"));
            dt.Columns.Add(TranslationSupport.getText("GRID_DEVICE_CUSTOMERID"));
            dt.Columns.Add(TranslationSupport.getText("GRID_DEVICE_DESCRIPTION"));
            dt.Columns.Add(TranslationSupport.getText("GRID_DEVICE_ASSETNUMBER"));
            dt.Columns.Add(TranslationSupport.getText("GRID_DEVICE_CONFIGURATION"));
            dt.Columns.Add("Index"); // This will be for sorting

            // The filter row is built from _filter, so its cells echo the typed filter and its
            // Index is "1". Device rows below leave Index empty, which the header sort uses to
            // keep this row first.
            dt.Rows.Add(_filter); //This adds the filter row in.

            if (filteredDevices != null && filteredDevices.Count > 0)
            {
                foreach (Device device in filteredDevices)
                {
                    string configuration = device.ModelConfigurationWeighingData == null ? "" : device.ModelConfigurationWeighingData.Configuration;
                    string[] row = new string[]
                {
                    device.SerialNumber,
                    device.ModelName,
                    device.CustomerID,
                    device.Description,
                    device.AssetNumber,
                    configuration
                };

                    dt.Rows.Add(row);
                }
            }

            // Disposing the timer does not stop a callback that has already fired, so the
            // disposal waits for it; the panel cannot then appear after UpdateGridUI hid it.
            ManualResetEvent timerDone = new ManualResetEvent(false);
            timer.Dispose(timerDone);
            timerDone.WaitOne();

            // Invoke the grid update to the UI thread
            this.Invoke(new UpdateDataGridDelegate(UpdateGridUI), new object[] { dt });
        }

        /// <summary>
        /// In the filter row, editing starts on a keystroke or F2. The KeyUp handler is removed
        /// before it is added so a reused editing control never carries it twice. Cells in device
        /// rows are made read-only instead.
        /// </summary>
        private void grdDevices_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            if (grdDevices.CurrentCell.RowIndex == 0)
            {
                grdDevices.EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2;
                _columnIndex = grdDevices.CurrentCell.ColumnIndex;

                e.Control.KeyUp -= new KeyEventHandler(grdDevices_KeyPress);
                e.Control.KeyUp += new KeyEventHandler(grdDevices_KeyPress);
            }
            else
            {
                grdDevices.CurrentCell.ReadOnly = true;
            }
        }

        /// <summary>
        /// Only an edit ended by refreshTimer_Tick is applied. Other ends of an edit, such as
        /// leaving the cell, do not refilter. A null cell value clears that column's filter.
        /// </summary>
        private void grdDevices_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            if (!_allowEndEdit)
                return;

            _allowEndEdit = false;
            if (grdDevices.Rows[0].Cells[_columnIndex].Value != null)
            {
                string filterText = grdDevices.Rows[0].Cells[_columnIndex].Value.ToString();
                _filter[_columnIndex] = filterText;
                PopulateGridAsynch(_filter);
            }
            else
            {
                _filter[_columnIndex] = "";
                PopulateGridAsynch(_filter);
            }

            UpdateFilterButtonStatus(_filter);
        }

        /// <summary>
        /// Restarting the 300 ms timer on every key in the filter row means the filter is applied
        /// once, 300 ms after the last key. For example, typing "AB" quickly causes one reload, not
        /// two.
        /// </summary>
        private void grdDevices_KeyPress(object sender, KeyEventArgs e)
        {
            if (grdDevices.CurrentCell.RowIndex == 0)
            {
                refreshTimer.Stop();
                refreshTimer.Start();
            }
        }

        private void refreshTimer_Tick(object sender, EventArgs e)
        {
            // The timer is stopped first so each pause in typing applies the filter only once.
            refreshTimer.Stop();
            _allowEndEdit = true;
            // EndEdit commits the cell and raises CellEndEdit while _allowEndEdit is set.
            // BeginEdit then keeps the cell in edit mode.
            grdDevices.EndEdit();
            grdDevices.BeginEdit(false);
        }

        private void grdDevices_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // HitTest gives -1 for the header row, so double-clicking a header does not open a
            // device.
            if (grdDevices.HitTest(e.X, e.Y).RowIndex >= 0)
            {
                DeviceKeys deviceKeys = GetSelectedDevice();
  
                if (deviceKeys == null)
                {
                    MessageBox.Show(TranslationSupport.getText("MSGBOX_DEVICE_EMPTYROW"));
                    return;
                }
                Popups.Device dlg = new Popups.Device(deviceKeys.SerialNumber, deviceKeys.CustomerID);
                dlg.ShowDialog();
                // A form shown with ShowDialog is not disposed when it closes.
                dlg.Dispose();

                // Reloads with a new DeviceData so changes made in the dialog show in the grid.
                SetupDevices();
            }
        }
        private void grdDevices_CurrentCellChanged(object sender, EventArgs e)
        {
            // Entering any cell starts editing at once. The designer also wires the grid's
            // DoubleClick event to this handler.
            grdDevices.EditMode = DataGridViewEditMode.EditOnEnter;
        }

        private void FormatFilterRow()
        {
            // Freezing keeps the filter row visible while scrolling. Its selection colors match
            // its normal colors so it never looks selected.
            grdDevices.Rows[0].Frozen = true;
            grdDevices.Rows[0].DefaultCellStyle.BackColor = System.Drawing.Color.LightGray;
            grdDevices.Rows[0].DefaultCellStyle.SelectionBackColor = System.Drawing.Color.LightGray;
            grdDevices.Rows[0].DefaultCellStyle.SelectionForeColor = System.Drawing.Color.Black;
        }

        private delegate void GenericDelegate(object something);

        private void ShowWaitPanel(object something)
        {
            // Runs on a timer thread, so the panel change is marshalled to the UI thread.
            this.Invoke(new GenericDelegate(ShowWaitPanelUIThread), new object[] { null });
        }

        private void ShowWaitPanelUIThread(object something)
        {
            pnlProcessing.Visible = true;
        }

        private void grdDevices_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            FormatFilterRow();
        }

        private delegate void UpdateDataGridDelegate(DataTable devices);

        /// <summary>
        /// Toggles the direction: a column shown ascending becomes descending, and descending or
        /// unsorted becomes ascending. The bound column name is used as the sort column of the
        /// table view.
        /// </summary>
        private void grdDevices_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            string columnName = "";
            string direction = "";
            DataGridViewColumn column = grdDevices.Columns[e.ColumnIndex];
            columnName = column.Name;

            //The grid is bound to a plain table, so the sorting is done manually on its view.
            switch (column.HeaderCell.SortGlyphDirection)
            {
                case SortOrder.Ascending:
                    direction = "desc";
                    break;
                case SortOrder.Descending:
                    direction = "asc";
                    break;
                case SortOrder.None:
                    direction = "asc";
                    break;
            }

            // Sorting on Index descending first keeps the filter row, whose Index is "1", above
            // every device row, whatever the column sort is.
            _dt.DefaultView.Sort = "Index desc, " + columnName + " " + direction;

            grdDevices.DataSource = _dt.DefaultView;
            // The glyph is set after rebinding to the view, and the next click reads it back to
            // choose the direction.
            grdDevices.Columns[e.ColumnIndex].HeaderCell.SortGlyphDirection = direction == "asc" ? SortOrder.Ascending : SortOrder.Descending;
        }

        #endregion
    }
}
