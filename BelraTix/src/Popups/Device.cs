/*
 * Adds a new customer device, or edits an existing one looked up by customer ID and serial number,
 * in a modal WinForms dialog. The choices cascade: the checked type radio sets the model type, the
 * type loads manufacturers, the manufacturer loads model names, and the model loads
 * configurations. A non-blank configuration shows the weighing configuration panel. Handlers are
 * detached while lists are loaded or stored values are restored, so one step does not reset the
 * next. On Save the inputs are checked, the device is added or updated through DeviceDAO, and the
 * panel's values, if it is visible, are saved after it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BelraTix.Data_Classes;
using DSMInterface;

namespace BelraTix.Popups
{
    public class Device : Form
    {
        #region Members
        /// <summary>
        /// True only in edit mode. It makes the serial number read-only and the customer fixed
        /// (the two keys of the device), so the serial, customer and duplicate checks on save are
        /// skipped.
        /// </summary>
        private bool _update = false;
        /// <summary>
        /// Tag of the checked type radio ("Weighing", "Titrator", "Thermal" or "MetalDetector"), or
        /// "" while none is checked. It drives the manufacturer and model lookups, and Save stores
        /// it as ModelType.
        /// </summary>
        private string _modelType = "";
        #endregion
        #region Controls
        private TextBox txtSerialNumber;
        private TextBox txtDescription;
        private TextBox txtAssetNumber;
        private Button btnOK;
        private Label lblSerialNumber;
        private Label lblModelName;
        private Label lblModelType;
        private Label lblCustomerID;
        private Label lblDescription;
        private Label lblAssetNumber;
        /// <summary>
        /// The model, configuration and manufacturer combos are DropDownLists, so their Text can
        /// only take an entry already in their item list.
        /// </summary>
        private ComboBox ddlModelName;
        private Label lblConfiguration;
        private ComboBox ddlConfiguration;
        private ComboBox ddlBusinessPartnerID;
        private Label lblCapacity;
        /// <summary>
        /// Capacity, D and E each have four boxes numbered 1 to 4 from left to right. Capacity and
        /// D are read-only and filled from the model configuration, while the E boxes are typed in
        /// and saved.
        /// </summary>
        private TextBox txtCapacity1;
        private TextBox txtCapacity4;
        private TextBox txtCapacity3;
        private TextBox txtCapacity2;
        private TextBox txtD2;
        private TextBox txtD3;
        private TextBox txtD4;
        private TextBox txtD1;
        private Label lblD;
        private TextBox txtE2;
        private TextBox txtE3;
        private TextBox txtE4;
        private TextBox txtE1;
        private Label lblE;
        private Label lblRangeType;
        private Label lblClass;
        private TextBox txtUnitOfMeasure;
        private Label lblUnitOfMeasure;
        private TextBox txtRangeType;
        private GroupBox pnlConfiguration;
        private ComboBox ddlClass;
        private Label lblManufacturer;
        private ComboBox ddlManufacturer;
        private RadioButton rdoWeighing;
        private RadioButton rdoTitrator;
        private RadioButton rdoThermal;
        private RadioButton rdoMetalDetection;
        private Button btnCancel;
        private GroupBox grpModelType;
        #endregion

        /// <summary>
        /// Add mode. No radio is checked yet, so PopulateDropDowns loads its lists for the empty
        /// model type until the user picks one.
        /// </summary>
        public Device()
        {
            InitializeComponent();
            DisplayStrings();
            PopulateDropDowns();
        }

        /// <summary>
        /// Edit mode. DisplayStrings runs before the stored values are written, so the translated
        /// labels are in place first.
        /// </summary>
        public Device(string SerialNumber, string CustomerID)
        {
            InitializeComponent();
            DisplayStrings();
            DSMInterface.Device device = DeviceDAO.Get(CustomerID, SerialNumber);
            #region Type
            // The stored type is matched against the radio Tags. A type that matches none leaves
            // _modelType as "", and Save then refuses with the empty-type message. The radio
            // handler is still attached at this point, so checking a radio also runs it.
            switch (device.ModelType)
            {
                case "Weighing": rdoWeighing.Checked = true;     _modelType = rdoWeighing.Tag.ToString(); break;
                case "Titrator": rdoTitrator.Checked = true;     _modelType = rdoTitrator.Tag.ToString(); break;
                case "Thermal":  rdoThermal.Checked = true;      _modelType = rdoThermal.Tag.ToString(); break;
                case "MetalDetector":     rdoMetalDetection.Checked = true; _modelType = rdoMetalDetection.Tag.ToString(); break;
            }
            #endregion
            PopulateDropDowns();
            // This is set after PopulateDropDowns, so the shared loading path is the same in both
            // modes.
            _update = true;
            txtSerialNumber.Text = SerialNumber;
            txtSerialNumber.ReadOnly = true;
            txtSerialNumber.TabStop = false;
            ddlBusinessPartnerID.Text = CustomerID;
            // The serial number and customer stay fixed, which lets btnOK_Click skip its key and
            // duplicate checks.
            ddlBusinessPartnerID.Enabled = false;
            #region Events Off
            // Detached so that restoring the manufacturer and model below does not reload the
            // model list or reset the configuration to its blank first entry.
            ddlModelName.SelectedIndexChanged -= new EventHandler(ddlModelName_SelectedIndexChanged);
            ddlManufacturer.SelectedIndexChanged -= new EventHandler(ddlManufacturer_SelectedIndexChanged);
            rdoWeighing.CheckedChanged -= new EventHandler(rdoModelType_CheckedChanged);
            rdoTitrator.CheckedChanged -= new EventHandler(rdoModelType_CheckedChanged);
            rdoThermal.CheckedChanged -= new EventHandler(rdoModelType_CheckedChanged);
            rdoMetalDetection.CheckedChanged -= new EventHandler(rdoModelType_CheckedChanged);
            #endregion
            // Disabling the group stops the model type from being changed in edit mode.
            grpModelType.Enabled = false;
            string mfgr = device.Manufacturer;
            ddlManufacturer.Text = mfgr;
            // PopulateModels selects the first model, and the next line then replaces it with the
            // stored name.
            PopulateModels(device.ModelType, mfgr);
            ddlModelName.Text = device.ModelName;
            PopulateConfigurations(device.ModelName);
            txtDescription.Text = device.Description;
            txtAssetNumber.Text = device.AssetNumber;
            // The panel is shown only when the stored device carries model configuration keys. The
            // configuration combo's handler is still attached, so setting its text may already
            // fill the panel, and the call below refills it from the full stored device.
            if (device.ModelConfigurationWeighingData != null)
            {
                ddlConfiguration.Text = device.ModelConfigurationWeighingData.Configuration;
                pnlConfiguration.Visible = true;
                PopulateConfigurationFields(device);
            }

            #region Events On
            ddlModelName.SelectedIndexChanged += new EventHandler(ddlModelName_SelectedIndexChanged);
            ddlManufacturer.SelectedIndexChanged += new EventHandler(ddlManufacturer_SelectedIndexChanged);
            rdoWeighing.CheckedChanged += new EventHandler(rdoModelType_CheckedChanged);
            rdoTitrator.CheckedChanged += new EventHandler(rdoModelType_CheckedChanged);
            rdoThermal.CheckedChanged += new EventHandler(rdoModelType_CheckedChanged);
            rdoMetalDetection.CheckedChanged += new EventHandler(rdoModelType_CheckedChanged);
            #endregion
        }

        /// <summary>
        /// Looks up the weighing configuration for the device's configuration keys and copies its
        /// capacities, D and E values, range type, class and unit into the panel. It is called both
        /// with a stored device and with a key-only device built in
        /// ddlConfiguration_SelectedIndexChanged.
        /// </summary>
        private void PopulateConfigurationFields(DSMInterface.Device device)
        {
            ConfigurationWeighing data = DeviceDAO.GetConfigurationWeighing(device, true);
            // No configuration of the model matches (it was deleted or renamed), so there is
            // nothing to show.
            if (data == null)
                return;
            txtCapacity1.Text = data.Capacity1.ToString();
            txtCapacity2.Text = data.Capacity2.ToString();
            txtCapacity3.Text = data.Capacity3.ToString();
            txtCapacity4.Text = data.Capacity4.ToString();
            txtD1.Text = data.d1.ToString();
            txtD2.Text = data.d2.ToString();
            txtD3.Text = data.d3.ToString();
            txtD4.Text = data.d4.ToString();
            txtE1.Text = data.e1.ToString();
            txtE2.Text = data.e2.ToString();
            txtE3.Text = data.e3.ToString();
            txtE4.Text = data.e4.ToString();
            txtRangeType.Text = data.RangeType;
            // ddlClass holds the fixed list set in InitializeComponent. On save, "N/A" is turned
            // back into null.
            ddlClass.Text = data.Class;
            txtUnitOfMeasure.Text = data.UnitOfMeasure;
        }

        #region Controls
        private IContainer components = null;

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

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Device));
            this.txtSerialNumber = new System.Windows.Forms.TextBox();
            this.txtDescription = new System.Windows.Forms.TextBox();
            this.txtAssetNumber = new System.Windows.Forms.TextBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.lblSerialNumber = new System.Windows.Forms.Label();
            this.lblModelName = new System.Windows.Forms.Label();
            this.lblModelType = new System.Windows.Forms.Label();
            this.lblCustomerID = new System.Windows.Forms.Label();
            this.lblDescription = new System.Windows.Forms.Label();
            this.lblAssetNumber = new System.Windows.Forms.Label();
            this.ddlModelName = new System.Windows.Forms.ComboBox();
            this.lblConfiguration = new System.Windows.Forms.Label();
            this.ddlConfiguration = new System.Windows.Forms.ComboBox();
            this.ddlBusinessPartnerID = new System.Windows.Forms.ComboBox();
            this.lblCapacity = new System.Windows.Forms.Label();
            this.txtCapacity1 = new System.Windows.Forms.TextBox();
            this.txtCapacity4 = new System.Windows.Forms.TextBox();
            this.txtCapacity3 = new System.Windows.Forms.TextBox();
            this.txtCapacity2 = new System.Windows.Forms.TextBox();
            this.txtD2 = new System.Windows.Forms.TextBox();
            this.txtD3 = new System.Windows.Forms.TextBox();
            this.txtD4 = new System.Windows.Forms.TextBox();
            this.txtD1 = new System.Windows.Forms.TextBox();
            this.lblD = new System.Windows.Forms.Label();
            this.txtE2 = new System.Windows.Forms.TextBox();
            this.txtE3 = new System.Windows.Forms.TextBox();
            this.txtE4 = new System.Windows.Forms.TextBox();
            this.txtE1 = new System.Windows.Forms.TextBox();
            this.lblE = new System.Windows.Forms.Label();
            this.lblRangeType = new System.Windows.Forms.Label();
            this.lblClass = new System.Windows.Forms.Label();
            this.txtUnitOfMeasure = new System.Windows.Forms.TextBox();
            this.lblUnitOfMeasure = new System.Windows.Forms.Label();
            this.txtRangeType = new System.Windows.Forms.TextBox();
            this.pnlConfiguration = new System.Windows.Forms.GroupBox();
            this.ddlClass = new System.Windows.Forms.ComboBox();
            this.lblManufacturer = new System.Windows.Forms.Label();
            this.ddlManufacturer = new System.Windows.Forms.ComboBox();
            this.rdoWeighing = new System.Windows.Forms.RadioButton();
            this.rdoTitrator = new System.Windows.Forms.RadioButton();
            this.rdoThermal = new System.Windows.Forms.RadioButton();
            this.rdoMetalDetection = new System.Windows.Forms.RadioButton();
            this.btnCancel = new System.Windows.Forms.Button();
            this.grpModelType = new System.Windows.Forms.GroupBox();
            this.pnlConfiguration.SuspendLayout();
            this.grpModelType.SuspendLayout();
            this.SuspendLayout();
            // 
            // txtSerialNumber
            // 
            this.txtSerialNumber.Location = new System.Drawing.Point(176, 21);
            this.txtSerialNumber.MaxLength = 50;
            this.txtSerialNumber.Name = "txtSerialNumber";
            this.txtSerialNumber.Size = new System.Drawing.Size(133, 20);
            this.txtSerialNumber.TabIndex = 0;
            // 
            // txtDescription
            // 
            this.txtDescription.Location = new System.Drawing.Point(176, 257);
            this.txtDescription.MaxLength = 100;
            this.txtDescription.Name = "txtDescription";
            this.txtDescription.Size = new System.Drawing.Size(133, 20);
            this.txtDescription.TabIndex = 6;
            // 
            // txtAssetNumber
            // 
            this.txtAssetNumber.Location = new System.Drawing.Point(176, 283);
            this.txtAssetNumber.MaxLength = 50;
            this.txtAssetNumber.Name = "txtAssetNumber";
            this.txtAssetNumber.Size = new System.Drawing.Size(133, 20);
            this.txtAssetNumber.TabIndex = 7;
            // 
            // btnOK
            // 
            this.btnOK.BackColor = System.Drawing.Color.Lavender;
            this.btnOK.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnOK.Location = new System.Drawing.Point(253, 309);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 27);
            this.btnOK.TabIndex = 60;
            this.btnOK.Text = "Save";
            this.btnOK.UseVisualStyleBackColor = false;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // lblSerialNumber
            // 
            this.lblSerialNumber.AutoSize = true;
            this.lblSerialNumber.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSerialNumber.Location = new System.Drawing.Point(12, 19);
            this.lblSerialNumber.Name = "lblSerialNumber";
            this.lblSerialNumber.Size = new System.Drawing.Size(109, 20);
            this.lblSerialNumber.TabIndex = 8;
            this.lblSerialNumber.Text = "Serial Number";
            // 
            // lblModelName
            // 
            this.lblModelName.AutoSize = true;
            this.lblModelName.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblModelName.Location = new System.Drawing.Point(12, 175);
            this.lblModelName.Name = "lblModelName";
            this.lblModelName.Size = new System.Drawing.Size(98, 20);
            this.lblModelName.TabIndex = 9;
            this.lblModelName.Text = "Model Name";
            // 
            // lblModelType
            // 
            this.lblModelType.AutoSize = true;
            this.lblModelType.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblModelType.Location = new System.Drawing.Point(13, 44);
            this.lblModelType.Name = "lblModelType";
            this.lblModelType.Size = new System.Drawing.Size(90, 20);
            this.lblModelType.TabIndex = 10;
            this.lblModelType.Text = "Model Type";
            // 
            // lblCustomerID
            // 
            this.lblCustomerID.AutoSize = true;
            this.lblCustomerID.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCustomerID.Location = new System.Drawing.Point(13, 230);
            this.lblCustomerID.Name = "lblCustomerID";
            this.lblCustomerID.Size = new System.Drawing.Size(99, 20);
            this.lblCustomerID.TabIndex = 11;
            this.lblCustomerID.Text = "Customer ID";
            // 
            // lblDescription
            // 
            this.lblDescription.AutoSize = true;
            this.lblDescription.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDescription.Location = new System.Drawing.Point(13, 257);
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.Size = new System.Drawing.Size(89, 20);
            this.lblDescription.TabIndex = 12;
            this.lblDescription.Text = "Description";
            // 
            // lblAssetNumber
            // 
            this.lblAssetNumber.AutoSize = true;
            this.lblAssetNumber.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAssetNumber.Location = new System.Drawing.Point(13, 283);
            this.lblAssetNumber.Name = "lblAssetNumber";
            this.lblAssetNumber.Size = new System.Drawing.Size(110, 20);
            this.lblAssetNumber.TabIndex = 13;
            this.lblAssetNumber.Text = "Asset Number";
            // 
            // ddlModelName
            // 
            this.ddlModelName.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ddlModelName.FormattingEnabled = true;
            this.ddlModelName.Location = new System.Drawing.Point(176, 175);
            this.ddlModelName.Name = "ddlModelName";
            this.ddlModelName.Size = new System.Drawing.Size(133, 21);
            this.ddlModelName.TabIndex = 3;
            this.ddlModelName.SelectedIndexChanged += new System.EventHandler(this.ddlModelName_SelectedIndexChanged);
            // 
            // lblConfiguration
            // 
            this.lblConfiguration.AutoSize = true;
            this.lblConfiguration.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblConfiguration.Location = new System.Drawing.Point(13, 203);
            this.lblConfiguration.Name = "lblConfiguration";
            this.lblConfiguration.Size = new System.Drawing.Size(104, 20);
            this.lblConfiguration.TabIndex = 16;
            this.lblConfiguration.Text = "Configuration";
            // 
            // ddlConfiguration
            // 
            this.ddlConfiguration.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ddlConfiguration.FormattingEnabled = true;
            this.ddlConfiguration.Location = new System.Drawing.Point(176, 203);
            this.ddlConfiguration.Name = "ddlConfiguration";
            this.ddlConfiguration.Size = new System.Drawing.Size(133, 21);
            this.ddlConfiguration.TabIndex = 4;
            this.ddlConfiguration.SelectedIndexChanged += new System.EventHandler(this.ddlConfiguration_SelectedIndexChanged);
            // 
            // ddlBusinessPartnerID
            // 
            this.ddlBusinessPartnerID.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ddlBusinessPartnerID.FormattingEnabled = true;
            this.ddlBusinessPartnerID.Location = new System.Drawing.Point(176, 230);
            this.ddlBusinessPartnerID.Name = "ddlBusinessPartnerID";
            this.ddlBusinessPartnerID.Size = new System.Drawing.Size(133, 21);
            this.ddlBusinessPartnerID.TabIndex = 5;
            // 
            // lblCapacity
            // 
            this.lblCapacity.AutoSize = true;
            this.lblCapacity.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCapacity.Location = new System.Drawing.Point(8, 26);
            this.lblCapacity.Name = "lblCapacity";
            this.lblCapacity.Size = new System.Drawing.Size(70, 20);
            this.lblCapacity.TabIndex = 17;
            this.lblCapacity.Text = "Capacity";
            // 
            // txtCapacity1
            // 
            this.txtCapacity1.Location = new System.Drawing.Point(134, 25);
            this.txtCapacity1.Name = "txtCapacity1";
            this.txtCapacity1.ReadOnly = true;
            this.txtCapacity1.Size = new System.Drawing.Size(53, 20);
            this.txtCapacity1.TabIndex = 18;
            this.txtCapacity1.TabStop = false;
            // 
            // txtCapacity4
            // 
            this.txtCapacity4.Location = new System.Drawing.Point(311, 25);
            this.txtCapacity4.Name = "txtCapacity4";
            this.txtCapacity4.ReadOnly = true;
            this.txtCapacity4.Size = new System.Drawing.Size(53, 20);
            this.txtCapacity4.TabIndex = 19;
            this.txtCapacity4.TabStop = false;
            // 
            // txtCapacity3
            // 
            this.txtCapacity3.Location = new System.Drawing.Point(252, 25);
            this.txtCapacity3.Name = "txtCapacity3";
            this.txtCapacity3.ReadOnly = true;
            this.txtCapacity3.Size = new System.Drawing.Size(53, 20);
            this.txtCapacity3.TabIndex = 20;
            this.txtCapacity3.TabStop = false;
            // 
            // txtCapacity2
            // 
            this.txtCapacity2.Location = new System.Drawing.Point(193, 25);
            this.txtCapacity2.Name = "txtCapacity2";
            this.txtCapacity2.ReadOnly = true;
            this.txtCapacity2.Size = new System.Drawing.Size(53, 20);
            this.txtCapacity2.TabIndex = 21;
            this.txtCapacity2.TabStop = false;
            // 
            // txtD2
            // 
            this.txtD2.Location = new System.Drawing.Point(193, 51);
            this.txtD2.Name = "txtD2";
            this.txtD2.ReadOnly = true;
            this.txtD2.Size = new System.Drawing.Size(53, 20);
            this.txtD2.TabIndex = 26;
            this.txtD2.TabStop = false;
            // 
            // txtD3
            // 
            this.txtD3.Location = new System.Drawing.Point(252, 51);
            this.txtD3.Name = "txtD3";
            this.txtD3.ReadOnly = true;
            this.txtD3.Size = new System.Drawing.Size(53, 20);
            this.txtD3.TabIndex = 25;
            this.txtD3.TabStop = false;
            // 
            // txtD4
            // 
            this.txtD4.Location = new System.Drawing.Point(311, 51);
            this.txtD4.Name = "txtD4";
            this.txtD4.ReadOnly = true;
            this.txtD4.Size = new System.Drawing.Size(53, 20);
            this.txtD4.TabIndex = 24;
            this.txtD4.TabStop = false;
            // 
            // txtD1
            // 
            this.txtD1.Location = new System.Drawing.Point(134, 51);
            this.txtD1.Name = "txtD1";
            this.txtD1.ReadOnly = true;
            this.txtD1.Size = new System.Drawing.Size(53, 20);
            this.txtD1.TabIndex = 23;
            this.txtD1.TabStop = false;
            // 
            // lblD
            // 
            this.lblD.AutoSize = true;
            this.lblD.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblD.Location = new System.Drawing.Point(8, 52);
            this.lblD.Name = "lblD";
            this.lblD.Size = new System.Drawing.Size(21, 20);
            this.lblD.TabIndex = 22;
            this.lblD.Text = "D";
            // 
            // txtE2
            // 
            this.txtE2.Location = new System.Drawing.Point(193, 78);
            this.txtE2.Name = "txtE2";
            this.txtE2.Size = new System.Drawing.Size(53, 20);
            this.txtE2.TabIndex = 1;
            // 
            // txtE3
            // 
            this.txtE3.Location = new System.Drawing.Point(252, 78);
            this.txtE3.Name = "txtE3";
            this.txtE3.Size = new System.Drawing.Size(53, 20);
            this.txtE3.TabIndex = 2;
            // 
            // txtE4
            // 
            this.txtE4.Location = new System.Drawing.Point(311, 78);
            this.txtE4.Name = "txtE4";
            this.txtE4.Size = new System.Drawing.Size(53, 20);
            this.txtE4.TabIndex = 3;
            // 
            // txtE1
            // 
            this.txtE1.Location = new System.Drawing.Point(134, 78);
            this.txtE1.Name = "txtE1";
            this.txtE1.Size = new System.Drawing.Size(53, 20);
            this.txtE1.TabIndex = 0;
            // 
            // lblE
            // 
            this.lblE.AutoSize = true;
            this.lblE.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblE.Location = new System.Drawing.Point(8, 79);
            this.lblE.Name = "lblE";
            this.lblE.Size = new System.Drawing.Size(20, 20);
            this.lblE.TabIndex = 27;
            this.lblE.Text = "E";
            // 
            // lblRangeType
            // 
            this.lblRangeType.AutoSize = true;
            this.lblRangeType.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblRangeType.Location = new System.Drawing.Point(8, 107);
            this.lblRangeType.Name = "lblRangeType";
            this.lblRangeType.Size = new System.Drawing.Size(95, 20);
            this.lblRangeType.TabIndex = 32;
            this.lblRangeType.Text = "Range Type";
            // 
            // lblClass
            // 
            this.lblClass.AutoSize = true;
            this.lblClass.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblClass.Location = new System.Drawing.Point(8, 135);
            this.lblClass.Name = "lblClass";
            this.lblClass.Size = new System.Drawing.Size(48, 20);
            this.lblClass.TabIndex = 34;
            this.lblClass.Text = "Class";
            // 
            // txtUnitOfMeasure
            // 
            this.txtUnitOfMeasure.Location = new System.Drawing.Point(134, 162);
            this.txtUnitOfMeasure.MaxLength = 50;
            this.txtUnitOfMeasure.Name = "txtUnitOfMeasure";
            this.txtUnitOfMeasure.ReadOnly = true;
            this.txtUnitOfMeasure.Size = new System.Drawing.Size(133, 20);
            this.txtUnitOfMeasure.TabIndex = 37;
            this.txtUnitOfMeasure.TabStop = false;
            // 
            // lblUnitOfMeasure
            // 
            this.lblUnitOfMeasure.AutoSize = true;
            this.lblUnitOfMeasure.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblUnitOfMeasure.Location = new System.Drawing.Point(8, 163);
            this.lblUnitOfMeasure.Name = "lblUnitOfMeasure";
            this.lblUnitOfMeasure.Size = new System.Drawing.Size(122, 20);
            this.lblUnitOfMeasure.TabIndex = 36;
            this.lblUnitOfMeasure.Text = "Unit of Measure";
            // 
            // txtRangeType
            // 
            this.txtRangeType.Location = new System.Drawing.Point(134, 106);
            this.txtRangeType.MaxLength = 50;
            this.txtRangeType.Name = "txtRangeType";
            this.txtRangeType.ReadOnly = true;
            this.txtRangeType.Size = new System.Drawing.Size(133, 20);
            this.txtRangeType.TabIndex = 38;
            this.txtRangeType.TabStop = false;
            // 
            // pnlConfiguration
            // 
            this.pnlConfiguration.Controls.Add(this.ddlClass);
            this.pnlConfiguration.Controls.Add(this.txtRangeType);
            this.pnlConfiguration.Controls.Add(this.lblCapacity);
            this.pnlConfiguration.Controls.Add(this.lblE);
            this.pnlConfiguration.Controls.Add(this.txtUnitOfMeasure);
            this.pnlConfiguration.Controls.Add(this.txtE1);
            this.pnlConfiguration.Controls.Add(this.txtCapacity1);
            this.pnlConfiguration.Controls.Add(this.txtD2);
            this.pnlConfiguration.Controls.Add(this.lblUnitOfMeasure);
            this.pnlConfiguration.Controls.Add(this.txtE4);
            this.pnlConfiguration.Controls.Add(this.txtCapacity4);
            this.pnlConfiguration.Controls.Add(this.txtD3);
            this.pnlConfiguration.Controls.Add(this.txtE3);
            this.pnlConfiguration.Controls.Add(this.txtCapacity3);
            this.pnlConfiguration.Controls.Add(this.txtD4);
            this.pnlConfiguration.Controls.Add(this.lblClass);
            this.pnlConfiguration.Controls.Add(this.txtE2);
            this.pnlConfiguration.Controls.Add(this.txtCapacity2);
            this.pnlConfiguration.Controls.Add(this.txtD1);
            this.pnlConfiguration.Controls.Add(this.lblD);
            this.pnlConfiguration.Controls.Add(this.lblRangeType);
            this.pnlConfiguration.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.pnlConfiguration.Location = new System.Drawing.Point(315, 13);
            this.pnlConfiguration.Name = "pnlConfiguration";
            this.pnlConfiguration.Size = new System.Drawing.Size(393, 214);
            this.pnlConfiguration.TabIndex = 39;
            this.pnlConfiguration.TabStop = false;
            this.pnlConfiguration.Text = "Configuration";
            // 
            // ddlClass
            // 
            this.ddlClass.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ddlClass.FormattingEnabled = true;
            this.ddlClass.Items.AddRange(new object[] {
            "I",
            "II",
            "III",
            "III L",
            "IIII",
            "N/A"});
            this.ddlClass.Location = new System.Drawing.Point(134, 133);
            this.ddlClass.Name = "ddlClass";
            this.ddlClass.Size = new System.Drawing.Size(133, 21);
            this.ddlClass.TabIndex = 4;
            // 
            // lblManufacturer
            // 
            this.lblManufacturer.AutoSize = true;
            this.lblManufacturer.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblManufacturer.Location = new System.Drawing.Point(13, 151);
            this.lblManufacturer.Name = "lblManufacturer";
            this.lblManufacturer.Size = new System.Drawing.Size(104, 20);
            this.lblManufacturer.TabIndex = 40;
            this.lblManufacturer.Text = "Manufacturer";
            // 
            // ddlManufacturer
            // 
            this.ddlManufacturer.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ddlManufacturer.FormattingEnabled = true;
            this.ddlManufacturer.Location = new System.Drawing.Point(176, 150);
            this.ddlManufacturer.Name = "ddlManufacturer";
            this.ddlManufacturer.Size = new System.Drawing.Size(133, 21);
            this.ddlManufacturer.TabIndex = 2;
            this.ddlManufacturer.SelectedIndexChanged += new System.EventHandler(this.ddlManufacturer_SelectedIndexChanged);
            // 
            // rdoWeighing
            // 
            this.rdoWeighing.AutoSize = true;
            this.rdoWeighing.Location = new System.Drawing.Point(6, 15);
            this.rdoWeighing.Name = "rdoWeighing";
            this.rdoWeighing.Size = new System.Drawing.Size(70, 17);
            this.rdoWeighing.TabIndex = 42;
            this.rdoWeighing.TabStop = true;
            this.rdoWeighing.Tag = "Weighing";
            this.rdoWeighing.Text = "Weighing";
            this.rdoWeighing.UseVisualStyleBackColor = true;
            this.rdoWeighing.CheckedChanged += new System.EventHandler(this.rdoModelType_CheckedChanged);
            // 
            // rdoTitrator
            // 
            this.rdoTitrator.AutoSize = true;
            this.rdoTitrator.Location = new System.Drawing.Point(6, 38);
            this.rdoTitrator.Name = "rdoTitrator";
            this.rdoTitrator.Size = new System.Drawing.Size(58, 17);
            this.rdoTitrator.TabIndex = 43;
            this.rdoTitrator.TabStop = true;
            this.rdoTitrator.Tag = "Titrator";
            this.rdoTitrator.Text = "Titrator";
            this.rdoTitrator.UseVisualStyleBackColor = true;
            this.rdoTitrator.CheckedChanged += new System.EventHandler(this.rdoModelType_CheckedChanged);
            // 
            // rdoThermal
            // 
            this.rdoThermal.AutoSize = true;
            this.rdoThermal.Location = new System.Drawing.Point(6, 59);
            this.rdoThermal.Name = "rdoThermal";
            this.rdoThermal.Size = new System.Drawing.Size(63, 17);
            this.rdoThermal.TabIndex = 44;
            this.rdoThermal.TabStop = true;
            this.rdoThermal.Tag = "Thermal";
            this.rdoThermal.Text = "Thermal";
            this.rdoThermal.UseVisualStyleBackColor = true;
            this.rdoThermal.CheckedChanged += new System.EventHandler(this.rdoModelType_CheckedChanged);
            // 
            // rdoMetalDetection
            // 
            this.rdoMetalDetection.AutoSize = true;
            this.rdoMetalDetection.Location = new System.Drawing.Point(6, 82);
            this.rdoMetalDetection.Name = "rdoMetalDetection";
            this.rdoMetalDetection.Size = new System.Drawing.Size(100, 17);
            this.rdoMetalDetection.TabIndex = 45;
            this.rdoMetalDetection.TabStop = true;
            this.rdoMetalDetection.Tag = "MetalDetector";
            this.rdoMetalDetection.Text = "Metal Detection";
            this.rdoMetalDetection.UseVisualStyleBackColor = true;
            this.rdoMetalDetection.CheckedChanged += new System.EventHandler(this.rdoModelType_CheckedChanged);
            // 
            // btnCancel
            // 
            this.btnCancel.BackColor = System.Drawing.Color.Lavender;
            this.btnCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnCancel.Location = new System.Drawing.Point(357, 309);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 27);
            this.btnCancel.TabIndex = 61;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = false;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // grpModelType
            // 
            this.grpModelType.BackColor = System.Drawing.Color.Transparent;
            this.grpModelType.Controls.Add(this.rdoWeighing);
            this.grpModelType.Controls.Add(this.rdoTitrator);
            this.grpModelType.Controls.Add(this.rdoMetalDetection);
            this.grpModelType.Controls.Add(this.rdoThermal);
            this.grpModelType.Location = new System.Drawing.Point(176, 43);
            this.grpModelType.Name = "grpModelType";
            this.grpModelType.Size = new System.Drawing.Size(123, 100);
            this.grpModelType.TabIndex = 1;
            this.grpModelType.TabStop = false;
            // 
            // Device
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Lavender;
            this.ClientSize = new System.Drawing.Size(722, 366);
            this.ControlBox = false;
            this.Controls.Add(this.grpModelType);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.ddlManufacturer);
            this.Controls.Add(this.lblManufacturer);
            this.Controls.Add(this.pnlConfiguration);
            this.Controls.Add(this.ddlBusinessPartnerID);
            this.Controls.Add(this.ddlConfiguration);
            this.Controls.Add(this.lblConfiguration);
            this.Controls.Add(this.ddlModelName);
            this.Controls.Add(this.lblAssetNumber);
            this.Controls.Add(this.lblDescription);
            this.Controls.Add(this.lblCustomerID);
            this.Controls.Add(this.lblModelType);
            this.Controls.Add(this.lblModelName);
            this.Controls.Add(this.lblSerialNumber);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.txtAssetNumber);
            this.Controls.Add(this.txtDescription);
            this.Controls.Add(this.txtSerialNumber);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(730, 400);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(730, 400);
            this.Name = "Device";
            this.Opacity = 0.95D;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Device";
            this.pnlConfiguration.ResumeLayout(false);
            this.pnlConfiguration.PerformLayout();
            this.grpModelType.ResumeLayout(false);
            this.grpModelType.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
        #region Support

        /// <summary>
        /// Replaces the designer texts with translated strings looked up by key. Both constructors
        /// call it right after InitializeComponent.
        /// </summary>
        private void DisplayStrings()
        {
            this.Text = TranslationSupport.getText("HEADER_DEVICE");

            lblModelType.Text = TranslationSupport.getText("LBL_DEVICE_TYPE");
            rdoWeighing.Text = TranslationSupport.getText("RDO_DEVICE_WEIGHING");
            rdoTitrator.Text = TranslationSupport.getText("RDO_DEVICE_TITRATOR");
            rdoThermal.Text = TranslationSupport.getText("RDO_DEVICE_THERMAL");
            rdoMetalDetection.Text = TranslationSupport.getText("RDO_DEVICE_METALDETECTION");            
            lblCustomerID.Text = TranslationSupport.getText("LBL_DEVICE_CUSTOMERID");
            lblSerialNumber.Text = TranslationSupport.getText("LBL_DEVICE_SERIALNUMBER");
            lblDescription.Text = TranslationSupport.getText("LBL_DEVICE_DESCRIPTION");
            lblModelName.Text = TranslationSupport.getText("LBL_DEVICE_NAME");
            lblAssetNumber.Text = TranslationSupport.getText("LBL_DEVICE_ASSETNUMBER");
            lblCapacity.Text = TranslationSupport.getText("LBL_DEVICE_CAPACITY");
            lblD.Text = TranslationSupport.getText("LBL_DEVICE_D");
            lblE.Text = TranslationSupport.getText("LBL_DEVICE_E");
            lblRangeType.Text = TranslationSupport.getText("LBL_DEVICE_RANGETYPE");
            lblClass.Text = TranslationSupport.getText("LBL_DEVICE_CLASS");
            lblUnitOfMeasure.Text = TranslationSupport.getText("LBL_DEVICE_UNITOFMEASURE");
            lblManufacturer.Text = TranslationSupport.getText("LBL_DEVICE_MANUFACTURER");
            lblConfiguration.Text = TranslationSupport.getText("LBL_DEVICE_CONFIGURATION");
            btnOK.Text = TranslationSupport.getText("BTN_DEVICE_SAVE");
            btnCancel.Text = TranslationSupport.getText("BTN_DEVICE_CANCEL");
            pnlConfiguration.Text = TranslationSupport.getText("PNL_DEVICE_CONFIGURATION");
        }

        /// <summary>
        /// Detaches the cascade handlers, so binding the manufacturers and selecting the first
        /// entries does not trigger repeated reloads. It then loads models for the first
        /// manufacturer and configurations for the first model by hand.
        /// </summary>
        private void PopulateDropDowns()
        {
            #region Events Off
            ddlModelName.SelectedIndexChanged -= new EventHandler(ddlModelName_SelectedIndexChanged);
            rdoWeighing.CheckedChanged -= new EventHandler(rdoModelType_CheckedChanged);
            rdoTitrator.CheckedChanged -= new EventHandler(rdoModelType_CheckedChanged);
            rdoThermal.CheckedChanged -= new EventHandler(rdoModelType_CheckedChanged);
            rdoMetalDetection.CheckedChanged -= new EventHandler(rdoModelType_CheckedChanged);
            ddlManufacturer.SelectedIndexChanged -= new EventHandler(ddlManufacturer_SelectedIndexChanged);
            #endregion
            ddlManufacturer.DataSource = ARM.GetManufacturerList(_modelType);
            PopulateModels(_modelType, ddlManufacturer.Text);
            PopulateConfigurations(ddlModelName.Text);

            #region Customer ID
            // Customer IDs are appended, not cleared, so this method runs once per form. An empty
            // or null list leaves the combo blank, and a new device is then rejected with the
            // empty-ID message.
            List<string> customerIDs = CustomerDAO.GetCustomerIDs();
            if (customerIDs != null && customerIDs.Count > 0)
            {
                foreach (string id in customerIDs) ddlBusinessPartnerID.Items.Add(id);
            }
            if (customerIDs != null && ddlBusinessPartnerID.Items.Count > 0) ddlBusinessPartnerID.SelectedIndex = 0;
            #endregion
            #region Events On
            ddlModelName.SelectedIndexChanged += new EventHandler(ddlModelName_SelectedIndexChanged);
            rdoWeighing.CheckedChanged += new EventHandler(rdoModelType_CheckedChanged);
            rdoTitrator.CheckedChanged += new EventHandler(rdoModelType_CheckedChanged);
            rdoThermal.CheckedChanged += new EventHandler(rdoModelType_CheckedChanged);
            rdoMetalDetection.CheckedChanged += new EventHandler(rdoModelType_CheckedChanged);
            ddlManufacturer.SelectedIndexChanged += new EventHandler(ddlManufacturer_SelectedIndexChanged);
            #endregion
        }

        /// <summary>
        /// Setting DataSource to null first makes the combo rebind to the new list. With the
        /// manufacturer handler attached, rebinding can already reload the models through it.
        /// </summary>
        private void PopulateManufacturers(string modelType)
        {
            #region Manufacturers
            List<string> manufacturers = ARM.GetManufacturerList(_modelType);
            ddlManufacturer.DataSource = null;
            ddlManufacturer.DataSource = manufacturers;
            #endregion
        }

        /// <summary>
        /// Selecting index 0 fires ddlModelName_SelectedIndexChanged when that handler is attached,
        /// which reloads the configurations. An empty result leaves the model blank, and Save
        /// rejects a blank model.
        /// </summary>
        private void PopulateModels(string modelType, string manufacturer)
        {
            ddlModelName.Items.Clear();
            List<string> models = DeviceDAO.GetModelNames(modelType, manufacturer);
            if (models != null && models.Count > 0)
            {
                foreach (string model in models) ddlModelName.Items.Add(model);
            }
            if(ddlModelName.Items.Count > 0) ddlModelName.SelectedIndex = 0;
        }

        /// <summary>
        /// A blank entry always comes first and is selected. With the handler attached, this hides
        /// the configuration panel, so every model change starts with no configuration.
        /// </summary>
        private void PopulateConfigurations(string modelName)
        {
            ddlConfiguration.Items.Clear();
            List<string> configurations = DeviceDAO.GetConfigurations(modelName);
            ddlConfiguration.Items.Add(""); // Add blank record
            if (configurations != null && configurations.Count > 0)
            {
                foreach (string config in configurations) ddlConfiguration.Items.Add(config);
            }
            ddlConfiguration.SelectedIndex = 0;
        }
        #endregion

        #region Events
        /// <summary>
        /// Checks are run in order and stop at the first failure with a translated message. The
        /// serial, customer and duplicate checks run only when adding. Then come the model, the
        /// type and, when the panel is visible, numeric E values.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            if (!_update)
            {
                if (txtSerialNumber.Text.Trim() == "")
                {
                    MessageBox.Show(TranslationSupport.getText("MSGBOX_DEVICE_EMPTYSERIAL"));
                    return;
                }
                if (ddlBusinessPartnerID.Text.Trim() == "")
                {
                    MessageBox.Show(TranslationSupport.getText("MSGBOX_DEVICE_EMPTYID"));
                    return;
                }
                else
                {
                    if (DeviceDAO.Get(ddlBusinessPartnerID.Text, txtSerialNumber.Text) != null)
                    {
                        MessageBox.Show(TranslationSupport.getText("MSGBOX_DEVICE_DUPLICATEID"));
                        return;
                    }
                }
            }
            if (ddlModelName.Text.Trim() == "")
            {
                MessageBox.Show(TranslationSupport.getText("MSGBOX_DEVICE_EMPTYNAME"));
                return;
            }
            if (_modelType == "")
            {
                MessageBox.Show(TranslationSupport.getText("MSGBOX_DEVICE_EMPTYTYPE"));
                return;
            }
            if (pnlConfiguration.Visible)
            {
                decimal d;
                // A blank E box is allowed and is saved as null. For example, "0.1" parses and is
                // saved as 0.1, while "abc" shows the non-numeric message followed by " e1".
                if (txtE1.Text.Trim() != "" && !decimal.TryParse(txtE1.Text, out d))
                {
                    MessageBox.Show(TranslationSupport.getText("MSGBOX_DEVICE_NONNUMERIC") + " e1");
                    return;
                }
                if (txtE2.Text.Trim() != "" && !decimal.TryParse(txtE2.Text, out d))
                {
                    MessageBox.Show(TranslationSupport.getText("MSGBOX_DEVICE_NONNUMERIC") + " e2");
                    return;
                }
                if (txtE3.Text.Trim() != "" && !decimal.TryParse(txtE3.Text, out d))
                {
                    MessageBox.Show(TranslationSupport.getText("MSGBOX_DEVICE_NONNUMERIC") + " e3");
                    return;
                }
                if (txtE4.Text.Trim() != "" && !decimal.TryParse(txtE4.Text, out d))
                {
                    MessageBox.Show(TranslationSupport.getText("MSGBOX_DEVICE_NONNUMERIC") + " e4");
                    return;
                }
            }
            // Every save builds a new device from the form. The serial and customer come from the
            // read-only box and the disabled combo in edit mode.
            DSMInterface.Device newDevice = new DSMInterface.Device();
            newDevice.SerialNumber = txtSerialNumber.Text;
            newDevice.ModelName = ddlModelName.Text;
            newDevice.Manufacturer = ddlManufacturer.Text;
            newDevice.ModelType = _modelType;
            newDevice.CustomerID = ddlBusinessPartnerID.Text;
            // A blank description or asset number is stored as null. Otherwise the text is kept
            // untrimmed.
            newDevice.Description = txtDescription.Text.Trim() == "" ? null : txtDescription.Text;
            newDevice.AssetNumber = txtAssetNumber.Text.Trim() == "" ? null : txtAssetNumber.Text;
            // Model configuration keys are attached only when a non-blank configuration is
            // selected. Otherwise the device is saved without them.
            if (ddlConfiguration.Text != "")
            {
                newDevice.ModelConfigurationWeighingData = new DSMInterface.ModelConfigurationWeighingKeyFields();
                newDevice.ModelConfigurationWeighingData.Configuration = ddlConfiguration.Text;
                newDevice.ModelConfigurationWeighingData.ModelName = ddlModelName.Text;
                newDevice.ModelConfigurationWeighingData.Manufacturer = ddlManufacturer.Text;
            }
            if (_update)
            {
                DeviceDAO.Update(newDevice);
            }
            else
            {
                DeviceDAO.Add(newDevice);
            }

            // The device configuration is saved after Add or Update, using the same device object,
            // and only when the panel is visible. Of the panel's fields, only e1 to e4 and the
            // class are written.
            if (pnlConfiguration.Visible)
            {
                newDevice.DeviceConfigurationWeighingData = new DSMInterface.DeviceConfigurationWeighing();
                newDevice.DeviceConfigurationWeighingData.e1 = txtE1.Text.Trim() == "" ? null : (decimal?)Convert.ToDecimal(txtE1.Text);
                newDevice.DeviceConfigurationWeighingData.e2 = txtE2.Text.Trim() == "" ? null : (decimal?)Convert.ToDecimal(txtE2.Text);
                newDevice.DeviceConfigurationWeighingData.e3 = txtE3.Text.Trim() == "" ? null : (decimal?)Convert.ToDecimal(txtE3.Text);
                newDevice.DeviceConfigurationWeighingData.e4 = txtE4.Text.Trim() == "" ? null : (decimal?)Convert.ToDecimal(txtE4.Text);
                newDevice.DeviceConfigurationWeighingData.Class = ddlClass.Text == "N/A" ? null : ddlClass.Text;
                DeviceDAO.AddUpdateDeviceConfiguration(newDevice);
            }

            // OK tells the caller the device was saved. Cancel closes without setting it.
            DialogResult = DialogResult.OK;
            this.Close();
            return;
        }

        private void ddlModelType_SelectedIndexChanged(object sender, EventArgs e)
        {
            PopulateModels(_modelType, ddlManufacturer.Text);
        }

        /// <summary>
        /// Reloads the configurations, which resets the selection to the blank entry.
        /// </summary>
        private void ddlModelName_SelectedIndexChanged(object sender, EventArgs e)
        {
            PopulateConfigurations(ddlModelName.Text);
        }

        /// <summary>
        /// Builds a device carrying only the configuration and model name, which is enough for
        /// PopulateConfigurationFields. The blank entry hides the panel, and that also turns off E
        /// validation and saving.
        /// </summary>
        private void ddlConfiguration_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (ddlConfiguration.Text != "")
            {
                pnlConfiguration.Visible = true;
                DSMInterface.Device device = new DSMInterface.Device();
                device.ModelConfigurationWeighingData = new DSMInterface.ModelConfigurationWeighingKeyFields();
                device.ModelConfigurationWeighingData.Configuration = ddlConfiguration.Text;
                device.ModelConfigurationWeighingData.ModelName = ddlModelName.Text;
                PopulateConfigurationFields(device);
            }
            else
            {
                pnlConfiguration.Visible = false;
            }
        }

        /// <summary>
        /// Reloads the models for the current type and the newly selected manufacturer.
        /// </summary>
        private void ddlManufacturer_SelectedIndexChanged(object sender, EventArgs e)
        {
            PopulateModels(_modelType, ddlManufacturer.Text);
        }

        /// <summary>
        /// Switching radios fires this for both buttons, for example Weighing then Thermal. Only
        /// the newly checked one acts, updating _modelType and then reloading manufacturers and
        /// models.
        /// </summary>
        private void rdoModelType_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton rdo = (RadioButton)sender;
            if (rdo.Checked)
            {
                _modelType = rdo.Tag.ToString();
                PopulateManufacturers(_modelType);
                PopulateModels(_modelType, ddlManufacturer.Text);
            }

        }

        /// <summary>
        /// Closes without setting DialogResult to OK, so nothing is reported as saved.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }
        #endregion
    }
}
