namespace BelraTix
{
    partial class frmDSMInterface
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmDSMInterface));
            this.timerConnectionTest = new System.Windows.Forms.Timer(this.components);
            this.ribbon1 = new System.Windows.Forms.Ribbon();
            this.orbMenuClose = new System.Windows.Forms.RibbonOrbMenuItem();
            this.orbMenuToggleConnection = new System.Windows.Forms.RibbonOrbMenuItem();
            this.rbtDashboard = new System.Windows.Forms.RibbonTab();
            this.ribPanelDataTransfer = new System.Windows.Forms.RibbonPanel();
            this.ribtnToggleConnection = new System.Windows.Forms.RibbonButton();
            this.ribtnViewDataChanges = new System.Windows.Forms.RibbonButton();
            this.rbtCustomer = new System.Windows.Forms.RibbonTab();
            this.ribbonPanel1 = new System.Windows.Forms.RibbonPanel();
            this.ribtnAddCustomer = new System.Windows.Forms.RibbonButton();
            this.ribbonButton1 = new System.Windows.Forms.RibbonButton();
            this.ribtnEditCustomer = new System.Windows.Forms.RibbonButton();
            this.ribtnClearCustomerFilter = new System.Windows.Forms.RibbonButton();
            this.rbtDevice = new System.Windows.Forms.RibbonTab();
            this.ribpnlDevice = new System.Windows.Forms.RibbonPanel();
            this.ribtnAddDevice = new System.Windows.Forms.RibbonButton();
            this.ribtnEditDevice = new System.Windows.Forms.RibbonButton();
            this.ribtnClearDeviceFilter = new System.Windows.Forms.RibbonButton();
            this.rbtFileViewer = new System.Windows.Forms.RibbonTab();
            this.ribbonPanel2 = new System.Windows.Forms.RibbonPanel();
            this.fileViewName = new System.Windows.Forms.RibbonTextBox();
            this.fileViewType = new System.Windows.Forms.RibbonTextBox();
            this.ribbonSeparator1 = new System.Windows.Forms.RibbonSeparator();
            this.fileViewDescription = new System.Windows.Forms.RibbonTextBox();
            this.fileViewDescription2 = new System.Windows.Forms.RibbonTextBox();
            this.ribbonSeparator2 = new System.Windows.Forms.RibbonSeparator();
            this.fileViewVersion = new System.Windows.Forms.RibbonTextBox();
            this.ribbonSeparator3 = new System.Windows.Forms.RibbonSeparator();
            this.fileViewStartDate = new System.Windows.Forms.RibbonTextBox();
            this.fileViewEndDate = new System.Windows.Forms.RibbonTextBox();
            this.ribbonSeparator4 = new System.Windows.Forms.RibbonSeparator();
            this.ribtnFileViewFilter = new System.Windows.Forms.RibbonButton();
            this.ribtnFileViewClearFilter = new System.Windows.Forms.RibbonButton();
            this.rbtUserSettings = new System.Windows.Forms.RibbonTab();
            this.ribpnlUserSettings = new System.Windows.Forms.RibbonPanel();
            this.ribtnAuthenticateNow = new System.Windows.Forms.RibbonButton();
            this.rbtErrorLog = new System.Windows.Forms.RibbonTab();
            this.ribtnHelp = new System.Windows.Forms.RibbonButton();
            this.StatusStrip = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripProgressBar1 = new System.Windows.Forms.ToolStripProgressBar();
            this.stripLabelConnectionStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.btnMiraCal = new System.Windows.Forms.Button();
            this.btnInSite = new System.Windows.Forms.Button();
            this.flowPnlServiceTools = new System.Windows.Forms.FlowLayoutPanel();
            this.btnLarsII = new System.Windows.Forms.Button();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.newsViewer = new NewsViewer();
            this.customerViewer = new CustomerViewer();
            this.fileViewer = new FileViewer();
            this.userSettings = new UserSettings();
            this.pnlProcessing = new ProcessingPanel();
            this.pnlAuthentication = new Authentication_Interface();
            this.errorLogViewer = new ErrorLogViewer();
            this.deviceViewer = new DeviceViewer();
            this.panel1 = new System.Windows.Forms.Panel();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.ribbonFillPanel = new System.Windows.Forms.Panel();
            this.lblFieldTest = new System.Windows.Forms.Label();
            this.StatusStrip.SuspendLayout();
            this.flowPnlServiceTools.SuspendLayout();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // timerConnectionTest
            this.timerConnectionTest.Enabled = true;
            this.timerConnectionTest.Interval = timerInterval;
            this.timerConnectionTest.Tick += new System.EventHandler(this.timerConnectionTest_Tick);
            // ribbon1
            this.ribbon1.BorderMode = System.Windows.Forms.RibbonWindowMode.InsideWindow;
            this.ribbon1.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ribbon1.Location = new System.Drawing.Point(0, 0);
            this.ribbon1.Minimized = false;
            this.ribbon1.Name = "ribbon1";
            this.ribbon1.OrbDropDown.BorderRoundness = 8;
            this.ribbon1.OrbDropDown.Location = new System.Drawing.Point(0, 0);
            this.ribbon1.OrbDropDown.MenuItems.Add(this.orbMenuClose);
            this.ribbon1.OrbDropDown.MenuItems.Add(this.orbMenuToggleConnection);
            this.ribbon1.OrbDropDown.Name = "";
            this.ribbon1.OrbDropDown.Size = new System.Drawing.Size(527, 160);
            this.ribbon1.OrbDropDown.TabIndex = 0;
            this.ribbon1.OrbImage = ((System.Drawing.Image)(resources.GetObject("ribbon1.OrbImage")));
            this.ribbon1.QuickAcessToolbar.AltKey = null;
            this.ribbon1.QuickAcessToolbar.Image = null;
            this.ribbon1.QuickAcessToolbar.Tag = null;
            this.ribbon1.QuickAcessToolbar.Text = null;
            this.ribbon1.QuickAcessToolbar.ToolTip = null;
            this.ribbon1.QuickAcessToolbar.ToolTipImage = null;
            this.ribbon1.QuickAcessToolbar.ToolTipTitle = null;
            this.ribbon1.Size = new System.Drawing.Size(1016, 138);
            this.ribbon1.TabIndex = 1;
            this.ribbon1.Tabs.Add(this.rbtDashboard);
            this.ribbon1.Tabs.Add(this.rbtCustomer);
            this.ribbon1.Tabs.Add(this.rbtDevice);
            this.ribbon1.Tabs.Add(this.rbtFileViewer);
            this.ribbon1.Tabs.Add(this.rbtUserSettings);
            this.ribbon1.Tabs.Add(this.rbtErrorLog);
            this.ribbon1.TabSpacing = 6;
            this.ribbon1.Text = "ribbon1";
            this.ribbon1.ActiveTabChanged += new System.EventHandler(this.ribbon1_ActiveTabChanged);
            // orbMenuClose
            this.orbMenuClose.AltKey = null;
            this.orbMenuClose.DropDownArrowDirection = System.Windows.Forms.RibbonArrowDirection.Left;
            this.orbMenuClose.DropDownArrowSize = new System.Drawing.Size(5, 3);
            this.orbMenuClose.Image = ((System.Drawing.Image)(resources.GetObject("orbMenuClose.Image")));
            this.orbMenuClose.SmallImage = ((System.Drawing.Image)(resources.GetObject("orbMenuClose.SmallImage")));
            this.orbMenuClose.Style = System.Windows.Forms.RibbonButtonStyle.Normal;
            this.orbMenuClose.Tag = null;
            this.orbMenuClose.Text = "Minimize";
            this.orbMenuClose.ToolTip = null;
            this.orbMenuClose.ToolTipImage = null;
            this.orbMenuClose.ToolTipTitle = null;
            this.orbMenuClose.Click += new System.EventHandler(this.orbMenuClose_Click);
            // orbMenuToggleConnection
            this.orbMenuToggleConnection.AltKey = null;
            this.orbMenuToggleConnection.DropDownArrowDirection = System.Windows.Forms.RibbonArrowDirection.Left;
            this.orbMenuToggleConnection.DropDownArrowSize = new System.Drawing.Size(5, 3);
            this.orbMenuToggleConnection.Image = ((System.Drawing.Image)(resources.GetObject("orbMenuToggleConnection.Image")));
            this.orbMenuToggleConnection.SmallImage = ((System.Drawing.Image)(resources.GetObject("orbMenuToggleConnection.SmallImage")));
            this.orbMenuToggleConnection.Style = System.Windows.Forms.RibbonButtonStyle.Normal;
            this.orbMenuToggleConnection.Tag = null;
            this.orbMenuToggleConnection.Text = "Enable Connection";
            this.orbMenuToggleConnection.ToolTip = null;
            this.orbMenuToggleConnection.ToolTipImage = null;
            this.orbMenuToggleConnection.ToolTipTitle = null;
            this.orbMenuToggleConnection.Click += new System.EventHandler(this.orbMenuToggleConnection_Click);
            // rbtDashboard
            this.rbtDashboard.Panels.Add(this.ribPanelDataTransfer);
            this.rbtDashboard.Tag = null;
            this.rbtDashboard.Text = "Dashboard";
            // ribPanelDataTransfer
            this.ribPanelDataTransfer.ButtonMoreEnabled = false;
            this.ribPanelDataTransfer.ButtonMoreVisible = false;
            this.ribPanelDataTransfer.Items.Add(this.ribtnToggleConnection);
            this.ribPanelDataTransfer.Items.Add(this.ribtnViewDataChanges);
            this.ribPanelDataTransfer.Items.Add(this.ribtnHelp);
            this.ribPanelDataTransfer.Tag = null;
            this.ribPanelDataTransfer.Text = "";
            // ribtnToggleConnection
            this.ribtnToggleConnection.AltKey = null;
            this.ribtnToggleConnection.DropDownArrowDirection = System.Windows.Forms.RibbonArrowDirection.Down;
            this.ribtnToggleConnection.DropDownArrowSize = new System.Drawing.Size(5, 3);
            this.ribtnToggleConnection.Image = ((System.Drawing.Image)(resources.GetObject("ribtnToggleConnection.Image")));
            this.ribtnToggleConnection.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribtnToggleConnection.SmallImage")));
            this.ribtnToggleConnection.Style = System.Windows.Forms.RibbonButtonStyle.Normal;
            this.ribtnToggleConnection.Tag = null;
            this.ribtnToggleConnection.Text = "Enable Connection";
            this.ribtnToggleConnection.ToolTip = null;
            this.ribtnToggleConnection.ToolTipImage = null;
            this.ribtnToggleConnection.ToolTipTitle = null;
            this.ribtnToggleConnection.Click += new System.EventHandler(this.ribtnToggleConnection_Click);
            // ribtnViewDataChanges
            this.ribtnViewDataChanges.AltKey = null;
            this.ribtnViewDataChanges.DropDownArrowDirection = System.Windows.Forms.RibbonArrowDirection.Down;
            this.ribtnViewDataChanges.DropDownArrowSize = new System.Drawing.Size(5, 3);
            this.ribtnViewDataChanges.Image = ((System.Drawing.Image)(resources.GetObject("ribtnViewDataChanges.Image")));
            this.ribtnViewDataChanges.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribtnViewDataChanges.SmallImage")));
            this.ribtnViewDataChanges.Style = System.Windows.Forms.RibbonButtonStyle.Normal;
            this.ribtnViewDataChanges.Tag = null;
            this.ribtnViewDataChanges.Text = "Data Changes ";
            this.ribtnViewDataChanges.ToolTip = null;
            this.ribtnViewDataChanges.ToolTipImage = null;
            this.ribtnViewDataChanges.ToolTipTitle = null;
            this.ribtnViewDataChanges.Click += new System.EventHandler(this.ribtnViewDataChanges_Click);
            // rbtCustomer
            this.rbtCustomer.Panels.Add(this.ribbonPanel1);
            this.rbtCustomer.Tag = null;
            this.rbtCustomer.Text = "Customer";
            // ribbonPanel1
            this.ribbonPanel1.Items.Add(this.ribtnAddCustomer);
            this.ribbonPanel1.Items.Add(this.ribtnEditCustomer);
            this.ribbonPanel1.Items.Add(this.ribtnClearCustomerFilter);
            this.ribbonPanel1.Tag = null;
            this.ribbonPanel1.Text = "";
            // ribtnAddCustomer
            this.ribtnAddCustomer.AltKey = null;
            this.ribtnAddCustomer.DropDownArrowDirection = System.Windows.Forms.RibbonArrowDirection.Down;
            this.ribtnAddCustomer.DropDownArrowSize = new System.Drawing.Size(5, 3);
            this.ribtnAddCustomer.DropDownItems.Add(this.ribbonButton1);
            this.ribtnAddCustomer.Image = ((System.Drawing.Image)(resources.GetObject("ribtnAddCustomer.Image")));
            this.ribtnAddCustomer.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribtnAddCustomer.SmallImage")));
            this.ribtnAddCustomer.Style = System.Windows.Forms.RibbonButtonStyle.Normal;
            this.ribtnAddCustomer.Tag = null;
            this.ribtnAddCustomer.Text = "Add Customer";
            this.ribtnAddCustomer.ToolTip = null;
            this.ribtnAddCustomer.ToolTipImage = null;
            this.ribtnAddCustomer.ToolTipTitle = null;
            this.ribtnAddCustomer.Click += new System.EventHandler(this.ribtnAddCustomer_Click);
            // ribbonButton1
            this.ribbonButton1.AltKey = null;
            this.ribbonButton1.DropDownArrowDirection = System.Windows.Forms.RibbonArrowDirection.Down;
            this.ribbonButton1.DropDownArrowSize = new System.Drawing.Size(5, 3);
            this.ribbonButton1.Image = ((System.Drawing.Image)(resources.GetObject("ribbonButton1.Image")));
            this.ribbonButton1.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton1.SmallImage")));
            this.ribbonButton1.Style = System.Windows.Forms.RibbonButtonStyle.Normal;
            this.ribbonButton1.Tag = null;
            this.ribbonButton1.Text = "ribbonButton1";
            this.ribbonButton1.ToolTip = null;
            this.ribbonButton1.ToolTipImage = null;
            this.ribbonButton1.ToolTipTitle = null;
            // ribtnEditCustomer
            this.ribtnEditCustomer.AltKey = null;
            this.ribtnEditCustomer.DropDownArrowDirection = System.Windows.Forms.RibbonArrowDirection.Down;
            this.ribtnEditCustomer.DropDownArrowSize = new System.Drawing.Size(5, 3);
            this.ribtnEditCustomer.Image = ((System.Drawing.Image)(resources.GetObject("ribtnEditCustomer.Image")));
            this.ribtnEditCustomer.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribtnEditCustomer.SmallImage")));
            this.ribtnEditCustomer.Style = System.Windows.Forms.RibbonButtonStyle.Normal;
            this.ribtnEditCustomer.Tag = null;
            this.ribtnEditCustomer.Text = "Edit Customer";
            this.ribtnEditCustomer.ToolTip = null;
            this.ribtnEditCustomer.ToolTipImage = null;
            this.ribtnEditCustomer.ToolTipTitle = null;
            this.ribtnEditCustomer.Click += new System.EventHandler(this.ribtnEditCustomer_Click);
            // ribtnClearCustomerFilter
            this.ribtnClearCustomerFilter.AltKey = null;
            this.ribtnClearCustomerFilter.DropDownArrowDirection = System.Windows.Forms.RibbonArrowDirection.Down;
            this.ribtnClearCustomerFilter.DropDownArrowSize = new System.Drawing.Size(5, 3);
            this.ribtnClearCustomerFilter.Enabled = false;
            this.ribtnClearCustomerFilter.Image = ((System.Drawing.Image)(resources.GetObject("ribtnClearCustomerFilter.Image")));
            this.ribtnClearCustomerFilter.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribtnClearCustomerFilter.SmallImage")));
            this.ribtnClearCustomerFilter.Style = System.Windows.Forms.RibbonButtonStyle.Normal;
            this.ribtnClearCustomerFilter.Tag = null;
            this.ribtnClearCustomerFilter.Text = "Clear Filter";
            this.ribtnClearCustomerFilter.ToolTip = null;
            this.ribtnClearCustomerFilter.ToolTipImage = null;
            this.ribtnClearCustomerFilter.ToolTipTitle = null;
            this.ribtnClearCustomerFilter.Click += new System.EventHandler(this.ribtnClearCustomerFilter_Click);
            // rbtDevice
            this.rbtDevice.Panels.Add(this.ribpnlDevice);
            this.rbtDevice.Tag = null;
            this.rbtDevice.Text = "Device";
            // ribpnlDevice
            this.ribpnlDevice.Items.Add(this.ribtnAddDevice);
            this.ribpnlDevice.Items.Add(this.ribtnEditDevice);
            this.ribpnlDevice.Items.Add(this.ribtnClearDeviceFilter);
            this.ribpnlDevice.Tag = null;
            this.ribpnlDevice.Text = "";
            // ribtnAddDevice
            this.ribtnAddDevice.AltKey = null;
            this.ribtnAddDevice.DropDownArrowDirection = System.Windows.Forms.RibbonArrowDirection.Down;
            this.ribtnAddDevice.DropDownArrowSize = new System.Drawing.Size(5, 3);
            this.ribtnAddDevice.Image = ((System.Drawing.Image)(resources.GetObject("ribtnAddDevice.Image")));
            this.ribtnAddDevice.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribtnAddDevice.SmallImage")));
            this.ribtnAddDevice.Style = System.Windows.Forms.RibbonButtonStyle.Normal;
            this.ribtnAddDevice.Tag = null;
            this.ribtnAddDevice.Text = "Add Device";
            this.ribtnAddDevice.ToolTip = null;
            this.ribtnAddDevice.ToolTipImage = null;
            this.ribtnAddDevice.ToolTipTitle = null;
            this.ribtnAddDevice.Click += new System.EventHandler(this.ribtnAddDevice_Click);
            // ribtnEditDevice
            this.ribtnEditDevice.AltKey = null;
            this.ribtnEditDevice.DropDownArrowDirection = System.Windows.Forms.RibbonArrowDirection.Down;
            this.ribtnEditDevice.DropDownArrowSize = new System.Drawing.Size(5, 3);
            this.ribtnEditDevice.Image = ((System.Drawing.Image)(resources.GetObject("ribtnEditDevice.Image")));
            this.ribtnEditDevice.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribtnEditDevice.SmallImage")));
            this.ribtnEditDevice.Style = System.Windows.Forms.RibbonButtonStyle.Normal;
            this.ribtnEditDevice.Tag = null;
            this.ribtnEditDevice.Text = "Edit Device";
            this.ribtnEditDevice.ToolTip = null;
            this.ribtnEditDevice.ToolTipImage = null;
            this.ribtnEditDevice.ToolTipTitle = null;
            this.ribtnEditDevice.Click += new System.EventHandler(this.ribtnEditDevice_Click);
            // ribtnClearDeviceFilter
            this.ribtnClearDeviceFilter.AltKey = null;
            this.ribtnClearDeviceFilter.DropDownArrowDirection = System.Windows.Forms.RibbonArrowDirection.Down;
            this.ribtnClearDeviceFilter.DropDownArrowSize = new System.Drawing.Size(5, 3);
            this.ribtnClearDeviceFilter.Enabled = false;
            this.ribtnClearDeviceFilter.Image = ((System.Drawing.Image)(resources.GetObject("ribtnClearDeviceFilter.Image")));
            this.ribtnClearDeviceFilter.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribtnClearDeviceFilter.SmallImage")));
            this.ribtnClearDeviceFilter.Style = System.Windows.Forms.RibbonButtonStyle.Normal;
            this.ribtnClearDeviceFilter.Tag = null;
            this.ribtnClearDeviceFilter.Text = "Clear Filter";
            this.ribtnClearDeviceFilter.ToolTip = null;
            this.ribtnClearDeviceFilter.ToolTipImage = null;
            this.ribtnClearDeviceFilter.ToolTipTitle = null;
            this.ribtnClearDeviceFilter.Click += new System.EventHandler(this.ribtnClearDeviceFilter_Click);
            // rbtFileViewer
            this.rbtFileViewer.Panels.Add(this.ribbonPanel2);
            this.rbtFileViewer.Tag = null;
            this.rbtFileViewer.Text = "File Viewer";
            // ribbonPanel2
            this.ribbonPanel2.Items.Add(this.fileViewName);
            this.ribbonPanel2.Items.Add(this.fileViewType);
            this.ribbonPanel2.Items.Add(this.ribbonSeparator1);
            this.ribbonPanel2.Items.Add(this.fileViewDescription);
            this.ribbonPanel2.Items.Add(this.fileViewDescription2);
            this.ribbonPanel2.Items.Add(this.ribbonSeparator2);
            this.ribbonPanel2.Items.Add(this.fileViewVersion);
            this.ribbonPanel2.Items.Add(this.ribbonSeparator3);
            this.ribbonPanel2.Items.Add(this.fileViewStartDate);
            this.ribbonPanel2.Items.Add(this.fileViewEndDate);
            this.ribbonPanel2.Items.Add(this.ribbonSeparator4);
            this.ribbonPanel2.Items.Add(this.ribtnFileViewFilter);
            this.ribbonPanel2.Items.Add(this.ribtnFileViewClearFilter);
            this.ribbonPanel2.Tag = null;
            this.ribbonPanel2.Text = "Filters";
            // fileViewName
            this.fileViewName.AltKey = null;
            this.fileViewName.Image = null;
            this.fileViewName.Tag = null;
            this.fileViewName.Text = "File Name";
            this.fileViewName.TextBoxText = null;
            this.fileViewName.ToolTip = null;
            this.fileViewName.ToolTipImage = null;
            this.fileViewName.ToolTipTitle = null;
            this.fileViewName.TextBoxTextChanged += new System.EventHandler(this.FileFilter_TextChanged);
            // fileViewType
            this.fileViewType.AltKey = null;
            this.fileViewType.Image = null;
            this.fileViewType.Tag = null;
            this.fileViewType.Text = "Extension";
            this.fileViewType.TextBoxText = null;
            this.fileViewType.ToolTip = null;
            this.fileViewType.ToolTipImage = null;
            this.fileViewType.ToolTipTitle = null;
            this.fileViewType.TextBoxTextChanged += new System.EventHandler(this.FileFilter_TextChanged);
            // ribbonSeparator1
            this.ribbonSeparator1.AltKey = null;
            this.ribbonSeparator1.Image = null;
            this.ribbonSeparator1.Tag = null;
            this.ribbonSeparator1.Text = null;
            this.ribbonSeparator1.ToolTip = null;
            this.ribbonSeparator1.ToolTipImage = null;
            this.ribbonSeparator1.ToolTipTitle = null;
            // fileViewDescription
            this.fileViewDescription.AltKey = null;
            this.fileViewDescription.Image = null;
            this.fileViewDescription.Tag = null;
            this.fileViewDescription.Text = "Description 1";
            this.fileViewDescription.TextBoxText = null;
            this.fileViewDescription.ToolTip = null;
            this.fileViewDescription.ToolTipImage = null;
            this.fileViewDescription.ToolTipTitle = null;
            this.fileViewDescription.TextBoxTextChanged += new System.EventHandler(this.FileFilter_TextChanged);
            // fileViewDescription2
            this.fileViewDescription2.AltKey = null;
            this.fileViewDescription2.Image = null;
            this.fileViewDescription2.Tag = null;
            this.fileViewDescription2.Text = "Description 2";
            this.fileViewDescription2.TextBoxText = null;
            this.fileViewDescription2.ToolTip = null;
            this.fileViewDescription2.ToolTipImage = null;
            this.fileViewDescription2.ToolTipTitle = null;
            this.fileViewDescription2.TextBoxTextChanged += new System.EventHandler(this.FileFilter_TextChanged);
            // ribbonSeparator2
            this.ribbonSeparator2.AltKey = null;
            this.ribbonSeparator2.Image = null;
            this.ribbonSeparator2.Tag = null;
            this.ribbonSeparator2.Text = null;
            this.ribbonSeparator2.ToolTip = null;
            this.ribbonSeparator2.ToolTipImage = null;
            this.ribbonSeparator2.ToolTipTitle = null;
            // fileViewVersion
            this.fileViewVersion.AltKey = null;
            this.fileViewVersion.Image = null;
            this.fileViewVersion.Tag = null;
            this.fileViewVersion.Text = "Version";
            this.fileViewVersion.TextBoxText = null;
            this.fileViewVersion.ToolTip = null;
            this.fileViewVersion.ToolTipImage = null;
            this.fileViewVersion.ToolTipTitle = null;
            this.fileViewVersion.TextBoxTextChanged += new System.EventHandler(this.FileFilter_TextChanged);
            // ribbonSeparator3
            this.ribbonSeparator3.AltKey = null;
            this.ribbonSeparator3.Image = null;
            this.ribbonSeparator3.Tag = null;
            this.ribbonSeparator3.Text = null;
            this.ribbonSeparator3.ToolTip = null;
            this.ribbonSeparator3.ToolTipImage = null;
            this.ribbonSeparator3.ToolTipTitle = null;
            // fileViewStartDate
            this.fileViewStartDate.AltKey = null;
            this.fileViewStartDate.Image = null;
            this.fileViewStartDate.Tag = null;
            this.fileViewStartDate.Text = "Start";
            this.fileViewStartDate.TextBoxText = null;
            this.fileViewStartDate.ToolTip = null;
            this.fileViewStartDate.ToolTipImage = null;
            this.fileViewStartDate.ToolTipTitle = null;
            this.fileViewStartDate.TextBoxTextChanged += new System.EventHandler(this.FileFilter_TextChanged);
            // fileViewEndDate
            this.fileViewEndDate.AltKey = null;
            this.fileViewEndDate.Image = null;
            this.fileViewEndDate.Tag = null;
            this.fileViewEndDate.Text = "  End";
            this.fileViewEndDate.TextBoxText = null;
            this.fileViewEndDate.ToolTip = null;
            this.fileViewEndDate.ToolTipImage = null;
            this.fileViewEndDate.ToolTipTitle = null;
            this.fileViewEndDate.TextBoxTextChanged += new System.EventHandler(this.FileFilter_TextChanged);
            // ribbonSeparator4
            this.ribbonSeparator4.AltKey = null;
            this.ribbonSeparator4.Image = null;
            this.ribbonSeparator4.Tag = null;
            this.ribbonSeparator4.Text = null;
            this.ribbonSeparator4.ToolTip = null;
            this.ribbonSeparator4.ToolTipImage = null;
            this.ribbonSeparator4.ToolTipTitle = null;
            // ribtnFileViewFilter
            this.ribtnFileViewFilter.AltKey = null;
            this.ribtnFileViewFilter.DropDownArrowDirection = System.Windows.Forms.RibbonArrowDirection.Down;
            this.ribtnFileViewFilter.DropDownArrowSize = new System.Drawing.Size(5, 3);
            this.ribtnFileViewFilter.Image = ((System.Drawing.Image)(resources.GetObject("ribtnFileViewFilter.Image")));
            this.ribtnFileViewFilter.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribtnFileViewFilter.SmallImage")));
            this.ribtnFileViewFilter.Style = System.Windows.Forms.RibbonButtonStyle.Normal;
            this.ribtnFileViewFilter.Tag = null;
            this.ribtnFileViewFilter.Text = "Filter";
            this.ribtnFileViewFilter.ToolTip = null;
            this.ribtnFileViewFilter.ToolTipImage = null;
            this.ribtnFileViewFilter.ToolTipTitle = null;
            this.ribtnFileViewFilter.Click += new System.EventHandler(this.ribtnFileViewFilter_Click);
            // ribtnFileViewClearFilter
            this.ribtnFileViewClearFilter.AltKey = null;
            this.ribtnFileViewClearFilter.DropDownArrowDirection = System.Windows.Forms.RibbonArrowDirection.Down;
            this.ribtnFileViewClearFilter.DropDownArrowSize = new System.Drawing.Size(5, 3);
            this.ribtnFileViewClearFilter.Image = ((System.Drawing.Image)(resources.GetObject("ribtnFileViewClearFilter.Image")));
            this.ribtnFileViewClearFilter.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribtnFileViewClearFilter.SmallImage")));
            this.ribtnFileViewClearFilter.Style = System.Windows.Forms.RibbonButtonStyle.Normal;
            this.ribtnFileViewClearFilter.Tag = null;
            this.ribtnFileViewClearFilter.Text = "Clear Filter";
            this.ribtnFileViewClearFilter.ToolTip = null;
            this.ribtnFileViewClearFilter.ToolTipImage = null;
            this.ribtnFileViewClearFilter.ToolTipTitle = null;
            this.ribtnFileViewClearFilter.Click += new System.EventHandler(this.ribtnFileViewClearFilter_Click);
            // rbtUserSettings
            this.rbtUserSettings.Panels.Add(this.ribpnlUserSettings);
            this.rbtUserSettings.Tag = null;
            this.rbtUserSettings.Text = "User Settings";
            // ribpnlUserSettings
            this.ribpnlUserSettings.Items.Add(this.ribtnAuthenticateNow);
            this.ribpnlUserSettings.Tag = null;
            this.ribpnlUserSettings.Text = "";
            // ribtnAuthenticateNow
            this.ribtnAuthenticateNow.AltKey = null;
            this.ribtnAuthenticateNow.DropDownArrowDirection = System.Windows.Forms.RibbonArrowDirection.Down;
            this.ribtnAuthenticateNow.DropDownArrowSize = new System.Drawing.Size(5, 3);
            this.ribtnAuthenticateNow.Image = ((System.Drawing.Image)(resources.GetObject("ribtnAuthenticateNow.Image")));
            this.ribtnAuthenticateNow.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribtnAuthenticateNow.SmallImage")));
            this.ribtnAuthenticateNow.Style = System.Windows.Forms.RibbonButtonStyle.Normal;
            this.ribtnAuthenticateNow.Tag = null;
            this.ribtnAuthenticateNow.Text = "Authenticate Now";
            this.ribtnAuthenticateNow.ToolTip = null;
            this.ribtnAuthenticateNow.ToolTipImage = null;
            this.ribtnAuthenticateNow.ToolTipTitle = null;
            this.ribtnAuthenticateNow.Click += new System.EventHandler(this.ribtnAuthenticateNow_Click);
            // rbtErrorLog
            this.rbtErrorLog.Tag = null;
            this.rbtErrorLog.Text = "Error Log";
            // ribtnHelp
            this.ribtnHelp.AltKey = null;
            this.ribtnHelp.DropDownArrowDirection = System.Windows.Forms.RibbonArrowDirection.Down;
            this.ribtnHelp.DropDownArrowSize = new System.Drawing.Size(5, 3);
            this.ribtnHelp.Image = ((System.Drawing.Image)(resources.GetObject("ribtnHelp.Image")));
            this.ribtnHelp.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribtnHelp.SmallImage")));
            this.ribtnHelp.Style = System.Windows.Forms.RibbonButtonStyle.Normal;
            this.ribtnHelp.Tag = null;
            this.ribtnHelp.Text = "Help";
            this.ribtnHelp.ToolTip = null;
            this.ribtnHelp.ToolTipImage = null;
            this.ribtnHelp.ToolTipTitle = null;
            this.ribtnHelp.Click += new System.EventHandler(this.ribtnHelp_Click);
            // StatusStrip
            this.StatusStrip.BackColor = System.Drawing.Color.Lavender;
            this.StatusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel1,
            this.toolStripProgressBar1,
            this.stripLabelConnectionStatus});
            this.StatusStrip.Location = new System.Drawing.Point(0, 712);
            this.StatusStrip.Name = "StatusStrip";
            this.StatusStrip.ShowItemToolTips = true;
            this.StatusStrip.Size = new System.Drawing.Size(1016, 22);
            this.StatusStrip.TabIndex = 3;
            this.StatusStrip.Text = "statusStrip1";
            // toolStripStatusLabel1
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Size = new System.Drawing.Size(82, 17);
            this.toolStripStatusLabel1.Text = "Transfer Status";
            this.toolStripStatusLabel1.Visible = false;
            // toolStripProgressBar1
            this.toolStripProgressBar1.Name = "toolStripProgressBar1";
            this.toolStripProgressBar1.Size = new System.Drawing.Size(100, 16);
            this.toolStripProgressBar1.Visible = false;
            // stripLabelConnectionStatus
            this.stripLabelConnectionStatus.Image = ((System.Drawing.Image)(resources.GetObject("stripLabelConnectionStatus.Image")));
            this.stripLabelConnectionStatus.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.stripLabelConnectionStatus.Name = "stripLabelConnectionStatus";
            this.stripLabelConnectionStatus.Size = new System.Drawing.Size(1001, 17);
            this.stripLabelConnectionStatus.Spring = true;
            this.stripLabelConnectionStatus.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.stripLabelConnectionStatus.ToolTipText = "Disconnected";
            // btnMiraCal
            this.btnMiraCal.BackColor = System.Drawing.Color.Lavender;
            this.btnMiraCal.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnMiraCal.Image = ((System.Drawing.Image)(resources.GetObject("btnMiraCal.Image")));
            this.btnMiraCal.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.btnMiraCal.Location = new System.Drawing.Point(175, 3);
            this.btnMiraCal.Name = "btnMiraCal";
            this.btnMiraCal.Size = new System.Drawing.Size(82, 56);
            this.btnMiraCal.TabIndex = 6;
            this.btnMiraCal.Tag = "MiraCal";
            this.btnMiraCal.Text = "MiraCal";
            this.btnMiraCal.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.btnMiraCal.UseVisualStyleBackColor = false;
            this.btnMiraCal.Click += new System.EventHandler(this.ServiceToolButton_Click);
            // btnInSite
            this.btnInSite.BackColor = System.Drawing.Color.Lavender;
            this.btnInSite.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnInSite.Image = ((System.Drawing.Image)(resources.GetObject("btnInSite.Image")));
            this.btnInSite.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.btnInSite.Location = new System.Drawing.Point(103, 3);
            this.btnInSite.Name = "btnInSite";
            this.btnInSite.Size = new System.Drawing.Size(66, 56);
            this.btnInSite.TabIndex = 7;
            this.btnInSite.Tag = "InSite";
            this.btnInSite.Text = "InSite";
            this.btnInSite.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.btnInSite.UseVisualStyleBackColor = false;
            this.btnInSite.Click += new System.EventHandler(this.ServiceToolButton_Click);
            // flowPnlServiceTools
            this.flowPnlServiceTools.BackColor = System.Drawing.Color.Transparent;
            this.flowPnlServiceTools.Controls.Add(this.btnMiraCal);
            this.flowPnlServiceTools.Controls.Add(this.btnInSite);
            this.flowPnlServiceTools.Controls.Add(this.btnLarsII);
            this.flowPnlServiceTools.Dock = System.Windows.Forms.DockStyle.Right;
            this.flowPnlServiceTools.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.flowPnlServiceTools.Location = new System.Drawing.Point(756, 0);
            this.flowPnlServiceTools.Name = "flowPnlServiceTools";
            this.flowPnlServiceTools.Size = new System.Drawing.Size(260, 63);
            this.flowPnlServiceTools.TabIndex = 9;
            // btnLarsII
            this.btnLarsII.BackColor = System.Drawing.Color.Lavender;
            this.btnLarsII.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnLarsII.Image = ((System.Drawing.Image)(resources.GetObject("btnLarsII.Image")));
            this.btnLarsII.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.btnLarsII.Location = new System.Drawing.Point(34, 3);
            this.btnLarsII.Name = "btnLarsII";
            this.btnLarsII.Size = new System.Drawing.Size(63, 56);
            this.btnLarsII.TabIndex = 8;
            this.btnLarsII.Tag = "Lars II";
            this.btnLarsII.Text = "Lars II";
            this.btnLarsII.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.btnLarsII.UseVisualStyleBackColor = false;
            this.btnLarsII.Click += new System.EventHandler(this.ServiceToolButton_Click);
            // splitContainer1
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.splitContainer1.IsSplitterFixed = true;
            this.splitContainer1.Location = new System.Drawing.Point(0, 138);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.splitContainer1.Panel1.Controls.Add(this.newsViewer);
            this.splitContainer1.Panel1.Controls.Add(this.customerViewer);
            this.splitContainer1.Panel1.Controls.Add(this.fileViewer);
            this.splitContainer1.Panel1.Controls.Add(this.userSettings);
            this.splitContainer1.Panel1.Controls.Add(this.pnlProcessing);
            this.splitContainer1.Panel1.Controls.Add(this.pnlAuthentication);
            this.splitContainer1.Panel1.Controls.Add(this.errorLogViewer);
            this.splitContainer1.Panel1.Controls.Add(this.deviceViewer);
            this.splitContainer1.Panel2.Controls.Add(this.lblFieldTest);
            this.splitContainer1.Panel2.Controls.Add(this.panel1);
            this.splitContainer1.Panel2.Controls.Add(this.flowPnlServiceTools);
            this.splitContainer1.Size = new System.Drawing.Size(1016, 574);
            this.splitContainer1.SplitterDistance = 507;
            this.splitContainer1.TabIndex = 13;
            // newsViewer
            this.newsViewer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.newsViewer.Location = new System.Drawing.Point(0, 0);
            this.newsViewer.Name = "newsViewer";
            this.newsViewer.Size = new System.Drawing.Size(1016, 507);
            this.newsViewer.TabIndex = 5;
            this.newsViewer.Visible = false;
            // customerViewer
            this.customerViewer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.customerViewer.Location = new System.Drawing.Point(0, 0);
            this.customerViewer.Name = "customerViewer";
            this.customerViewer.Size = new System.Drawing.Size(1016, 507);
            this.customerViewer.TabIndex = 4;
            this.customerViewer.Visible = false;
            this.customerViewer.UpdateFilterStatus += new CustomerViewer.CustomerFilterEnabledHandler(this.UpdateCustomerFilterStatus);
            // fileViewer
            this.fileViewer.BackColor = System.Drawing.Color.Transparent;
            this.fileViewer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.fileViewer.Location = new System.Drawing.Point(0, 0);
            this.fileViewer.Name = "fileViewer";
            this.fileViewer.Size = new System.Drawing.Size(1016, 507);
            this.fileViewer.TabIndex = 3;
            this.fileViewer.Visible = false;
            // userSettings
            this.userSettings.BackColor = System.Drawing.Color.Transparent;
            this.userSettings.Dock = System.Windows.Forms.DockStyle.Fill;
            this.userSettings.Location = new System.Drawing.Point(0, 0);
            this.userSettings.Name = "userSettings";
            this.userSettings.Size = new System.Drawing.Size(1016, 507);
            this.userSettings.TabIndex = 2;
            this.userSettings.Visible = false;
            // pnlProcessing
            this.pnlProcessing.BackColor = System.Drawing.Color.Transparent;
            this.pnlProcessing.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlProcessing.Location = new System.Drawing.Point(0, 0);
            this.pnlProcessing.Name = "pnlProcessing";
            this.pnlProcessing.Size = new System.Drawing.Size(1016, 507);
            this.pnlProcessing.TabIndex = 1;
            this.pnlProcessing.Visible = false;
            // pnlAuthentication
            this.pnlAuthentication.BackColor = System.Drawing.Color.Transparent;
            this.pnlAuthentication.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlAuthentication.Location = new System.Drawing.Point(0, 0);
            this.pnlAuthentication.Name = "pnlAuthentication";
            this.pnlAuthentication.Size = new System.Drawing.Size(1016, 507);
            this.pnlAuthentication.TabIndex = 0;
            this.pnlAuthentication.Visible = false;
            // errorLogViewer
            this.errorLogViewer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.errorLogViewer.Location = new System.Drawing.Point(0, 0);
            this.errorLogViewer.Name = "errorLogViewer";
            this.errorLogViewer.Size = new System.Drawing.Size(1016, 507);
            this.errorLogViewer.TabIndex = 7;
            this.errorLogViewer.Visible = false;
            // deviceViewer
            this.deviceViewer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.deviceViewer.Location = new System.Drawing.Point(0, 0);
            this.deviceViewer.Name = "deviceViewer";
            this.deviceViewer.Size = new System.Drawing.Size(1016, 507);
            this.deviceViewer.TabIndex = 6;
            this.deviceViewer.Visible = false;
            this.deviceViewer.UpdateFilterStatus += new DeviceViewer.DeviceFilterEnabledHandler(this.UpdateDeviceFilterStatus);
            // panel1
            this.panel1.Controls.Add(this.pictureBox1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(324, 63);
            this.panel1.TabIndex = 11;
            // pictureBox1
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(3, 15);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(293, 32);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox1.TabIndex = 10;
            this.pictureBox1.TabStop = false;
            // ribbonFillPanel
            this.ribbonFillPanel.Location = new System.Drawing.Point(0, 0);
            this.ribbonFillPanel.Name = "ribbonFillPanel";
            this.ribbonFillPanel.Size = new System.Drawing.Size(792, 138);
            this.ribbonFillPanel.TabIndex = 14;
            // lblFieldTest
            this.lblFieldTest.AutoSize = true;
            this.lblFieldTest.Font = new System.Drawing.Font("Microsoft Sans Serif", 27.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblFieldTest.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.lblFieldTest.Location = new System.Drawing.Point(425, 11);
            this.lblFieldTest.Name = "lblFieldTest";
            this.lblFieldTest.Size = new System.Drawing.Size(239, 42);
            this.lblFieldTest.TabIndex = 12;
            this.lblFieldTest.Text = "FIELD TEST";
            this.lblFieldTest.Visible = false;
            // frmDSMInterface
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.LightSteelBlue;
            this.ClientSize = new System.Drawing.Size(1016, 734);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.StatusStrip);
            this.Controls.Add(this.ribbon1);
            this.Controls.Add(this.ribbonFillPanel);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(800, 600);
            this.Name = "frmDSMInterface";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Dashboard";
            this.Load += new System.EventHandler(this.frmDSMInterface_Load);
            this.VisibleChanged += new System.EventHandler(this.frmDSMInterface_VisibleChanged);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmDSMInterface_FormClosing);
            this.StatusStrip.ResumeLayout(false);
            this.StatusStrip.PerformLayout();
            this.flowPnlServiceTools.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.Panel2.PerformLayout();
            this.splitContainer1.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Timer timerConnectionTest;
        private System.Windows.Forms.Ribbon ribbon1;
        private System.Windows.Forms.RibbonTab rbtDashboard;
        private System.Windows.Forms.RibbonTab rbtCustomer;
        private System.Windows.Forms.RibbonTab rbtDevice;
        private System.Windows.Forms.RibbonPanel ribPanelDataTransfer;
        private System.Windows.Forms.RibbonButton ribtnToggleConnection;
        private System.Windows.Forms.RibbonOrbMenuItem orbMenuClose;
        private System.Windows.Forms.RibbonOrbMenuItem orbMenuToggleConnection;
        private System.Windows.Forms.StatusStrip StatusStrip;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
        private System.Windows.Forms.ToolStripProgressBar toolStripProgressBar1;
        private System.Windows.Forms.ToolStripStatusLabel stripLabelConnectionStatus;
        private System.Windows.Forms.RibbonTab rbtFileViewer;
        private System.Windows.Forms.Button btnMiraCal;
        private System.Windows.Forms.Button btnInSite;
        private System.Windows.Forms.FlowLayoutPanel flowPnlServiceTools;
        private System.Windows.Forms.RibbonTab rbtUserSettings;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.RibbonPanel ribbonPanel1;
        private System.Windows.Forms.RibbonButton ribtnAddCustomer;
        private System.Windows.Forms.RibbonButton ribtnEditCustomer;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.RibbonPanel ribpnlDevice;
        private System.Windows.Forms.RibbonButton ribtnAddDevice;
        private System.Windows.Forms.RibbonButton ribtnEditDevice;
        private System.Windows.Forms.RibbonButton ribtnViewDataChanges;
        private System.Windows.Forms.RibbonTab rbtErrorLog;
        private System.Windows.Forms.RibbonButton ribtnHelp;
        private System.Windows.Forms.Panel ribbonFillPanel;
        private DeviceViewer deviceViewer;
        private NewsViewer newsViewer;
        private CustomerViewer customerViewer;
        private FileViewer fileViewer;
        private UserSettings userSettings;
        private ProcessingPanel pnlProcessing;
        private Authentication_Interface pnlAuthentication;
        private ErrorLogViewer errorLogViewer;
        private System.Windows.Forms.RibbonPanel ribpnlUserSettings;
        private System.Windows.Forms.RibbonButton ribtnAuthenticateNow;
        private System.Windows.Forms.RibbonButton ribbonButton1;
        private System.Windows.Forms.RibbonButton ribtnClearCustomerFilter;
        private System.Windows.Forms.RibbonButton ribtnClearDeviceFilter;
        private System.Windows.Forms.Button btnLarsII;
        private System.Windows.Forms.RibbonPanel ribbonPanel2;
        private System.Windows.Forms.RibbonTextBox fileViewName;
        private System.Windows.Forms.RibbonTextBox fileViewType;
        private System.Windows.Forms.RibbonSeparator ribbonSeparator1;
        private System.Windows.Forms.RibbonTextBox fileViewDescription;
        private System.Windows.Forms.RibbonTextBox fileViewDescription2;
        private System.Windows.Forms.RibbonSeparator ribbonSeparator2;
        private System.Windows.Forms.RibbonTextBox fileViewVersion;
        private System.Windows.Forms.RibbonSeparator ribbonSeparator3;
        private System.Windows.Forms.RibbonTextBox fileViewStartDate;
        private System.Windows.Forms.RibbonTextBox fileViewEndDate;
        private System.Windows.Forms.RibbonSeparator ribbonSeparator4;
        private System.Windows.Forms.RibbonButton ribtnFileViewFilter;
        private System.Windows.Forms.RibbonButton ribtnFileViewClearFilter;
        private System.Windows.Forms.Label lblFieldTest;
    }
}
