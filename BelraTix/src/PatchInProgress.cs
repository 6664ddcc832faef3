/*
 * Shows a borderless, centered wait window while patching runs. A fixed message label sits over a
 * ProcessingPanel, whose own anchored label draws an image with text below it and the wait cursor.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BelraTix
{
    public class PatchInProgress : Form
    {
        private System.Windows.Forms.Label label1;
        private ProcessingPanel processingPanel1;
        private System.ComponentModel.IContainer components = null;

        public PatchInProgress()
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

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PatchInProgress));
            this.label1 = new System.Windows.Forms.Label();
            this.processingPanel1 = new ProcessingPanel();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(71, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(240, 20);
            this.label1.TabIndex = 0;
            this.label1.Text = "Patch is in Progress, Please wait.";
            // 
            // processingPanel1
            // 
            this.processingPanel1.BackColor = System.Drawing.Color.Transparent;
            this.processingPanel1.Location = new System.Drawing.Point(-5, -104);
            this.processingPanel1.Name = "processingPanel1";
            this.processingPanel1.Size = new System.Drawing.Size(384, 335);
            this.processingPanel1.TabIndex = 1;
            // 
            // PatchInProgress
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.LightSteelBlue;
            this.ClientSize = new System.Drawing.Size(371, 204);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.processingPanel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "PatchInProgress";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "PatchInProgress";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
    /// <summary>
    /// The form places this panel at (-5, -104), so its upper part lies above the client area and
    /// only its lower portion shows.
    /// </summary>
    public class ProcessingPanel : UserControl
    {
        private System.Windows.Forms.Label label1;
        private System.ComponentModel.IContainer components = null;

        public ProcessingPanel()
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

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProcessingPanel));
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Image = ((System.Drawing.Image)(resources.GetObject("label1.Image")));
            this.label1.Location = new System.Drawing.Point(-4, 58);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(388, 240);
            this.label1.TabIndex = 1;
            this.label1.Text = "Please wait.  This may take a few moments...";
            this.label1.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.label1.UseWaitCursor = true;
            // 
            // ProcessingPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.label1);
            this.Name = "ProcessingPanel";
            this.Size = new System.Drawing.Size(384, 298);
            this.ResumeLayout(false);
        }
    }
}
