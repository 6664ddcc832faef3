using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BelraTix.Data_Classes;
using DSMInterface;

namespace BelraTix.Popups
{
    /// <summary>
    /// Add/edit dialog for one customer. The parameterless constructor opens it for a new record;
    /// the (CustomerID) constructor loads an existing record for editing.
    /// </summary>
    public class Customer : Form
    {
        #region Members
        /// <summary>
        /// True only in edit mode. It makes the customer ID read-only and skips the ID and
        /// duplicate checks on save.
        /// </summary>
        private bool _update = false;
        #endregion
        #region Controls
        private TextBox txtCustomerID;
        private TextBox txtName;
        private TextBox txtAddress1;
        private TextBox txtAddress2;
        private TextBox txtCity;
        private TextBox txtStateProvince;
        private TextBox txtPostalCode;
        private TextBox txtCountry;
        private Label lblCustomerID;
        private Label lblName;
        private Label lblAddress1;
        private Label lblAddress2;
        private Label lblCity;
        private Label lblStateProvince;
        private Label lblPostalCode;
        private Label lblCountry;
        private Button btnOK;
        private Button btnCancel;
        #endregion

        public Customer()
        {
            InitializeComponent();
            DisplayStrings();
        }

        /// <summary>
        /// Edit mode: the stored customer's fields are shown and the ID is fixed.
        /// </summary>
        public Customer(string CustomerID)
        {
            InitializeComponent();
            DisplayStrings();
            // The ID must exist. btnOK_Click treats null from Get as no record, and the reads
            // below would throw on null.
            DSMInterface.Customer customer = CustomerDAO.Get(CustomerID);
            _update = true;
            txtCustomerID.Text = CustomerID;
            // Save copies this box into CustomerID, so it stays fixed in edit mode.
            txtCustomerID.ReadOnly = true;
            txtCustomerID.TabStop = false;
            txtName.Text = customer.Name;
            txtAddress1.Text = customer.Address1;
            txtAddress2.Text = customer.Address2;
            txtCity.Text = customer.City;
            txtStateProvince.Text = customer.StateProvince;
            txtPostalCode.Text = customer.PostalCode;
            txtCountry.Text = customer.Country;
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Customer));
            this.txtCustomerID = new System.Windows.Forms.TextBox();
            this.txtName = new System.Windows.Forms.TextBox();
            this.txtAddress1 = new System.Windows.Forms.TextBox();
            this.txtAddress2 = new System.Windows.Forms.TextBox();
            this.txtCity = new System.Windows.Forms.TextBox();
            this.txtStateProvince = new System.Windows.Forms.TextBox();
            this.txtPostalCode = new System.Windows.Forms.TextBox();
            this.txtCountry = new System.Windows.Forms.TextBox();
            this.lblCustomerID = new System.Windows.Forms.Label();
            this.lblName = new System.Windows.Forms.Label();
            this.lblAddress1 = new System.Windows.Forms.Label();
            this.lblAddress2 = new System.Windows.Forms.Label();
            this.lblCity = new System.Windows.Forms.Label();
            this.lblStateProvince = new System.Windows.Forms.Label();
            this.lblPostalCode = new System.Windows.Forms.Label();
            this.lblCountry = new System.Windows.Forms.Label();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // the text boxes, one row each from y = 21, 26 apart
            // 
            TextBox[] boxes = { txtCustomerID, txtName, txtAddress1, txtAddress2, txtCity, txtStateProvince, txtPostalCode, txtCountry };
            string[] boxNames = { "txtCustomerID", "txtName", "txtAddress1", "txtAddress2", "txtCity", "txtStateProvince", "txtPostalCode", "txtCountry" };
            int[] maxLengths = { 50, 255, 255, 255, 100, 100, 50, 100 };
            for (int i = 0; i < boxes.Length; i++)
            {
                boxes[i].Location = new System.Drawing.Point(176, 21 + i * 26);
                boxes[i].MaxLength = maxLengths[i];
                boxes[i].Name = boxNames[i];
                boxes[i].Size = new System.Drawing.Size(200, 20);
                boxes[i].TabIndex = i;
            }
            // 
            // the labels, beside their text boxes
            // 
            Label[] labels = { lblCustomerID, lblName, lblAddress1, lblAddress2, lblCity, lblStateProvince, lblPostalCode, lblCountry };
            string[] labelNames = { "lblCustomerID", "lblName", "lblAddress1", "lblAddress2", "lblCity", "lblStateProvince", "lblPostalCode", "lblCountry" };
            for (int i = 0; i < labels.Length; i++)
            {
                labels[i].AutoSize = true;
                labels[i].Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
                labels[i].Location = new System.Drawing.Point(12, 19 + i * 26);
                labels[i].Name = labelNames[i];
                labels[i].Size = new System.Drawing.Size(110, 20);
                labels[i].TabIndex = 20 + i;
            }
            // 
            // btnOK
            // 
            this.btnOK.BackColor = System.Drawing.Color.Lavender;
            this.btnOK.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnOK.Location = new System.Drawing.Point(120, 235);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 27);
            this.btnOK.TabIndex = 60;
            this.btnOK.Text = "Save";
            this.btnOK.UseVisualStyleBackColor = false;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.BackColor = System.Drawing.Color.Lavender;
            this.btnCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnCancel.Location = new System.Drawing.Point(210, 235);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 27);
            this.btnCancel.TabIndex = 61;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = false;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // Customer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Lavender;
            this.ClientSize = new System.Drawing.Size(400, 300);
            this.ControlBox = false;
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.AddRange(labels);
            this.Controls.AddRange(boxes);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "Customer";
            this.Opacity = 0.95D;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Customer";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
        #region Support

        private void DisplayStrings()
        {
            // Runs after InitializeComponent and replaces the designer's fixed texts, such as
            // "Save" and "Cancel".
            this.Text = TranslationSupport.getText("HEADER_CUSTOMER");

            lblCustomerID.Text = TranslationSupport.getText("LBL_CUSTOMER_CUSTOMERID");
            lblName.Text = TranslationSupport.getText("LBL_CUSTOMER_NAME");
            lblAddress1.Text = TranslationSupport.getText("LBL_CUSTOMER_ADDRESS1");
            lblAddress2.Text = TranslationSupport.getText("LBL_CUSTOMER_ADDRESS2");
            lblCity.Text = TranslationSupport.getText("LBL_CUSTOMER_CITY");
            lblStateProvince.Text = TranslationSupport.getText("LBL_CUSTOMER_STATE");
            lblPostalCode.Text = TranslationSupport.getText("LBL_CUSTOMER_POSTALCODE");
            lblCountry.Text = TranslationSupport.getText("LBL_CUSTOMER_COUNTRY");
            btnOK.Text = TranslationSupport.getText("BTN_CUSTOMER_SAVE");
            btnCancel.Text = TranslationSupport.getText("BTN_CUSTOMER_CANCEL");
        }

        /// <summary>
        /// A blank or whitespace-only field is stored as null rather than as an empty string.
        /// </summary>
        private static string ValueOrNull(TextBox box)
        {
            // Only the blank test trims; other text is kept as typed. For example, "   " gives
            // null, but " Main St " stays " Main St ".
            return box.Text.Trim() == "" ? null : box.Text;
        }
        #endregion

        #region Events
        /// <summary>
        /// Validates the form, then adds or updates the customer. The first failing check shows a
        /// message and leaves the dialog open with nothing saved.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            if (!_update)
            {
                // Only adding needs these checks. In edit mode the ID comes from the stored
                // record.
                if (txtCustomerID.Text.Trim() == "")
                {
                    MessageBox.Show(TranslationSupport.getText("MSGBOX_CUSTOMER_EMPTYID"));
                    return;
                }
                // Any existing record with this ID blocks adding a duplicate.
                if (CustomerDAO.Get(txtCustomerID.Text) != null)
                {
                    MessageBox.Show(TranslationSupport.getText("MSGBOX_CUSTOMER_DUPLICATEID"));
                    return;
                }
            }
            // A name is required in both modes.
            if (txtName.Text.Trim() == "")
            {
                MessageBox.Show(TranslationSupport.getText("MSGBOX_CUSTOMER_EMPTYNAME"));
                return;
            }
            DSMInterface.Customer customer = new DSMInterface.Customer();
            // ID and name are stored as typed, never through ValueOrNull, and both passed
            // non-blank checks on this path, so neither is null.
            customer.CustomerID = txtCustomerID.Text;
            customer.Name = txtName.Text;
            customer.Address1 = ValueOrNull(txtAddress1);
            customer.Address2 = ValueOrNull(txtAddress2);
            customer.City = ValueOrNull(txtCity);
            customer.StateProvince = ValueOrNull(txtStateProvince);
            customer.PostalCode = ValueOrNull(txtPostalCode);
            customer.Country = ValueOrNull(txtCountry);

            if (_update)
            {
                CustomerDAO.Update(customer);
            }
            else
            {
                CustomerDAO.Add(customer);
            }

            // OK is set only after a save, so a caller can reload only then.
            DialogResult = DialogResult.OK;
            this.Close();
            return;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Nothing is saved. Closing a modal dialog this way gives the caller
            // DialogResult.Cancel.
            this.Close();
        }
        #endregion
    }
}
