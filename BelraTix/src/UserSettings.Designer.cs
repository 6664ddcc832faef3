namespace BelraTix
{
    partial class UserSettings
    {
        private System.Windows.Forms.Label lblUserID;
        private System.Windows.Forms.Label lblServiceProvider;
        private System.Windows.Forms.Label lblServiceToolsAssigned;
        private System.Windows.Forms.Label lblCurrentDSMVersion;
        private System.Windows.Forms.Label lblServerConnection;
        private System.Windows.Forms.Label lblUserIDText;
        private System.Windows.Forms.Label lblServiceProviderText;
        private System.Windows.Forms.Label lblServiceToolsText;
        private System.Windows.Forms.Label lblDSMVersionText;
        private System.Windows.Forms.Label lblServerConnectionText;
        private System.Windows.Forms.CheckBox chkAutoConnection;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Label lblNextRequiredConnectionText;
        private System.Windows.Forms.Label lblNextRequiredConnection;

        private System.ComponentModel.IContainer components = null;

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
            this.lblUserID = new System.Windows.Forms.Label();
            this.lblServiceProvider = new System.Windows.Forms.Label();
            this.lblServiceToolsAssigned = new System.Windows.Forms.Label();
            this.lblCurrentDSMVersion = new System.Windows.Forms.Label();
            this.lblServerConnection = new System.Windows.Forms.Label();
            this.lblUserIDText = new System.Windows.Forms.Label();
            this.lblServiceProviderText = new System.Windows.Forms.Label();
            this.lblServiceToolsText = new System.Windows.Forms.Label();
            this.lblDSMVersionText = new System.Windows.Forms.Label();
            this.lblServerConnectionText = new System.Windows.Forms.Label();
            this.chkAutoConnection = new System.Windows.Forms.CheckBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.lblNextRequiredConnectionText = new System.Windows.Forms.Label();
            this.lblNextRequiredConnection = new System.Windows.Forms.Label();
            this.panel3 = new System.Windows.Forms.Panel();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel3.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblUserID
            // 
            this.lblUserID.AutoSize = true;
            this.lblUserID.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblUserID.Location = new System.Drawing.Point(2, 12);
            this.lblUserID.Name = "lblUserID";
            this.lblUserID.Size = new System.Drawing.Size(102, 20);
            this.lblUserID.TabIndex = 0;
            this.lblUserID.Text = "TechnicianID";
            // 
            // lblServiceProvider
            // 
            this.lblServiceProvider.AutoSize = true;
            this.lblServiceProvider.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblServiceProvider.Location = new System.Drawing.Point(2, 35);
            this.lblServiceProvider.Name = "lblServiceProvider";
            this.lblServiceProvider.Size = new System.Drawing.Size(122, 20);
            this.lblServiceProvider.TabIndex = 1;
            this.lblServiceProvider.Text = "Service Provider";
            // 
            // lblServiceToolsAssigned
            // 
            this.lblServiceToolsAssigned.AutoSize = true;
            this.lblServiceToolsAssigned.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblServiceToolsAssigned.Location = new System.Drawing.Point(2, 62);
            this.lblServiceToolsAssigned.Name = "lblServiceToolsAssigned";
            this.lblServiceToolsAssigned.Size = new System.Drawing.Size(173, 20);
            this.lblServiceToolsAssigned.TabIndex = 2;
            this.lblServiceToolsAssigned.Text = "Service Tools Assigned";
            // 
            // lblCurrentDSMVersion
            // 
            this.lblCurrentDSMVersion.AutoSize = true;
            this.lblCurrentDSMVersion.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCurrentDSMVersion.Location = new System.Drawing.Point(-1, 9);
            this.lblCurrentDSMVersion.Name = "lblCurrentDSMVersion";
            this.lblCurrentDSMVersion.Size = new System.Drawing.Size(188, 20);
            this.lblCurrentDSMVersion.TabIndex = 3;
            this.lblCurrentDSMVersion.Text = "Current Software Version";
            // 
            // lblServerConnection
            // 
            this.lblServerConnection.AutoSize = true;
            this.lblServerConnection.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblServerConnection.Location = new System.Drawing.Point(-1, 33);
            this.lblServerConnection.Name = "lblServerConnection";
            this.lblServerConnection.Size = new System.Drawing.Size(232, 20);
            this.lblServerConnection.TabIndex = 4;
            this.lblServerConnection.Text = "Last Time Connected To Server";
            // 
            // lblUserIDText
            // 
            this.lblUserIDText.AutoSize = true;
            this.lblUserIDText.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblUserIDText.Location = new System.Drawing.Point(238, 12);
            this.lblUserIDText.Name = "lblUserIDText";
            this.lblUserIDText.Size = new System.Drawing.Size(64, 20);
            this.lblUserIDText.TabIndex = 5;
            this.lblUserIDText.Text = "User ID";
            // 
            // lblServiceProviderText
            // 
            this.lblServiceProviderText.AutoSize = true;
            this.lblServiceProviderText.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblServiceProviderText.Location = new System.Drawing.Point(238, 35);
            this.lblServiceProviderText.Name = "lblServiceProviderText";
            this.lblServiceProviderText.Size = new System.Drawing.Size(122, 20);
            this.lblServiceProviderText.TabIndex = 6;
            this.lblServiceProviderText.Text = "Service Provider";
            // 
            // lblServiceToolsText
            // 
            this.lblServiceToolsText.AutoSize = true;
            this.lblServiceToolsText.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblServiceToolsText.Location = new System.Drawing.Point(238, 62);
            this.lblServiceToolsText.Name = "lblServiceToolsText";
            this.lblServiceToolsText.Size = new System.Drawing.Size(103, 20);
            this.lblServiceToolsText.TabIndex = 7;
            this.lblServiceToolsText.Text = "Service Tools";
            // 
            // lblDSMVersionText
            // 
            this.lblDSMVersionText.AutoSize = true;
            this.lblDSMVersionText.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDSMVersionText.Location = new System.Drawing.Point(237, 9);
            this.lblDSMVersionText.Name = "lblDSMVersionText";
            this.lblDSMVersionText.Size = new System.Drawing.Size(103, 20);
            this.lblDSMVersionText.TabIndex = 8;
            this.lblDSMVersionText.Text = "DSM Version";
            // 
            // lblServerConnectionText
            // 
            this.lblServerConnectionText.AutoSize = true;
            this.lblServerConnectionText.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblServerConnectionText.Location = new System.Drawing.Point(237, 33);
            this.lblServerConnectionText.Name = "lblServerConnectionText";
            this.lblServerConnectionText.Size = new System.Drawing.Size(140, 20);
            this.lblServerConnectionText.TabIndex = 9;
            this.lblServerConnectionText.Text = "Server Connection";
            // 
            // chkAutoConnection
            // 
            this.chkAutoConnection.AutoSize = true;
            this.chkAutoConnection.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkAutoConnection.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkAutoConnection.Location = new System.Drawing.Point(3, 11);
            this.chkAutoConnection.Name = "chkAutoConnection";
            this.chkAutoConnection.Size = new System.Drawing.Size(358, 24);
            this.chkAutoConnection.TabIndex = 10;
            this.chkAutoConnection.Text = "Allow Automatic Connection at System Startup";
            this.chkAutoConnection.UseVisualStyleBackColor = true;
            this.chkAutoConnection.CheckedChanged += new System.EventHandler(this.chkAutoConnection_CheckedChanged);
            // 
            // panel1
            // 
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel1.Controls.Add(this.lblUserID);
            this.panel1.Controls.Add(this.lblUserIDText);
            this.panel1.Controls.Add(this.lblServiceProvider);
            this.panel1.Controls.Add(this.lblServiceProviderText);
            this.panel1.Controls.Add(this.lblServiceToolsText);
            this.panel1.Controls.Add(this.lblServiceToolsAssigned);
            this.panel1.Location = new System.Drawing.Point(3, 3);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(735, 92);
            this.panel1.TabIndex = 8;
            // 
            // panel2
            // 
            this.panel2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel2.Controls.Add(this.lblNextRequiredConnectionText);
            this.panel2.Controls.Add(this.lblNextRequiredConnection);
            this.panel2.Controls.Add(this.lblServerConnectionText);
            this.panel2.Controls.Add(this.lblDSMVersionText);
            this.panel2.Controls.Add(this.lblServerConnection);
            this.panel2.Controls.Add(this.lblCurrentDSMVersion);
            this.panel2.Location = new System.Drawing.Point(3, 96);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(735, 89);
            this.panel2.TabIndex = 9;
            // 
            // lblNextRequiredConnectionText
            // 
            this.lblNextRequiredConnectionText.AutoSize = true;
            this.lblNextRequiredConnectionText.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblNextRequiredConnectionText.Location = new System.Drawing.Point(238, 61);
            this.lblNextRequiredConnectionText.Name = "lblNextRequiredConnectionText";
            this.lblNextRequiredConnectionText.Size = new System.Drawing.Size(126, 20);
            this.lblNextRequiredConnectionText.TabIndex = 11;
            this.lblNextRequiredConnectionText.Text = "Next Connection";
            // 
            // lblNextRequiredConnection
            // 
            this.lblNextRequiredConnection.AutoSize = true;
            this.lblNextRequiredConnection.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblNextRequiredConnection.Location = new System.Drawing.Point(0, 61);
            this.lblNextRequiredConnection.Name = "lblNextRequiredConnection";
            this.lblNextRequiredConnection.Size = new System.Drawing.Size(195, 20);
            this.lblNextRequiredConnection.TabIndex = 10;
            this.lblNextRequiredConnection.Text = "Next Required Connection";
            // 
            // panel3
            // 
            this.panel3.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel3.Controls.Add(this.chkAutoConnection);
            this.panel3.Location = new System.Drawing.Point(3, 186);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(735, 39);
            this.panel3.TabIndex = 10;
            // 
            // UserSettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Name = "UserSettings";
            this.Size = new System.Drawing.Size(751, 239);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
