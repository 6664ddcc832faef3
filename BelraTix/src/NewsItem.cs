/*
 * Shows one news entry as a headline, an icon and a "Read More..." link. The host calls
 * SetNewsItem to fill the headline, store a file path and load the icon, and assigns
 * NewsItem_Click. Clicking the link passes the stored path back through that delegate, so
 * _filePath is the only state linking the two steps.
 */
#region Using Directives
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
#endregion

namespace BelraTix
{
    public class NewsItem : UserControl
    {
        #region Declarations

        public NewsItem_ClickDelegate NewsItem_Click;

        private Label lblHeadline;
        private LinkLabel lblLink;
        private PictureBox imgServiceTool;

        /// <summary>
        /// Starts empty, so a click before any SetNewsItem call passes the initial value rather
        /// than a real path.
        /// </summary>
        private String _filePath = "";

        private Hashtable hashServiceToolIconPaths = new Hashtable();

        private IContainer components = null;

        #endregion

        #region Constructors
        public NewsItem()
        {
			InitializeComponent();
        }

        #endregion 

        /// <summary>
        /// The icon is looked up as "&lt;ServiceTool&gt;.png" relative to the current working
        /// directory; if it is missing, the previous image is kept.
        /// </summary>
        public void SetNewsItem(String ServiceTool, String Headline, String FilePath)
        {
            lblHeadline.Text = Headline;
            _filePath = FilePath;

            String strImagePath;

            // The tool name becomes the file name directly: "Mail" gives "Mail.png".
            strImagePath = ServiceTool + ".png";

            if (System.IO.File.Exists(strImagePath))
            {
                // Image.FromFile keeps the file locked while the image is alive, so the image it
                // replaces is disposed.
                Image oldImage = imgServiceTool.Image;
                imgServiceTool.Image = Image.FromFile(strImagePath);
                if (oldImage != null)
                    oldImage.Dispose();
            }
        }

        private void lblLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Invoked without a null check, so the host must assign NewsItem_Click before the link
            // can be clicked.
            NewsItem_Click(_filePath);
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
            this.lblHeadline = new System.Windows.Forms.Label();
            this.lblLink = new System.Windows.Forms.LinkLabel();
            this.imgServiceTool = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.imgServiceTool)).BeginInit();
            this.SuspendLayout();
            // 
            // lblHeadline
            // 
            this.lblHeadline.AutoSize = true;
            this.lblHeadline.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblHeadline.Location = new System.Drawing.Point(42, 4);
            this.lblHeadline.Name = "lblHeadline";
            this.lblHeadline.Size = new System.Drawing.Size(72, 20);
            this.lblHeadline.TabIndex = 0;
            this.lblHeadline.Text = "Headline";
            // 
            // lblLink
            // 
            this.lblLink.AutoSize = true;
            this.lblLink.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblLink.Location = new System.Drawing.Point(59, 24);
            this.lblLink.Name = "lblLink";
            this.lblLink.Size = new System.Drawing.Size(85, 16);
            this.lblLink.TabIndex = 1;
            this.lblLink.TabStop = true;
            this.lblLink.Text = "Read More...";
            this.lblLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lblLink_LinkClicked);
            // 
            // imgServiceTool
            // 
            this.imgServiceTool.Location = new System.Drawing.Point(4, 4);
            this.imgServiceTool.Name = "imgServiceTool";
            this.imgServiceTool.Size = new System.Drawing.Size(32, 32);
            this.imgServiceTool.TabIndex = 2;
            this.imgServiceTool.TabStop = false;
            // 
            // NewsItem
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.Controls.Add(this.imgServiceTool);
            this.Controls.Add(this.lblLink);
            this.Controls.Add(this.lblHeadline);
            this.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.Name = "NewsItem";
            this.Size = new System.Drawing.Size(422, 48);
            ((System.ComponentModel.ISupportInitialize)(this.imgServiceTool)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        /// <summary>
        /// Receives the path stored by the most recent SetNewsItem call, not anything read from the
        /// link text.
        /// </summary>
        public delegate void NewsItem_ClickDelegate(String filePath);
    }
}
