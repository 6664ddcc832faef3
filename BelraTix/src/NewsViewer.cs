using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using BelraTix.Data_Classes;

namespace BelraTix
{
    /// <summary>
    /// Dashboard news: the active news files of the chosen service tool (or of all tools) as
    /// NewsItem links. Unread items are highlighted; a clicked item is opened and marked read.
    /// </summary>
    public class NewsViewer : UserControl
    {
        #region Members
        public delegate void MinimizeWindowDelegate();
        /// <summary>
        /// Set by the main form; called after a news file was opened so the document is not
        /// hidden behind the dashboard.
        /// </summary>
        public MinimizeWindowDelegate MinimizeWindow;

        private delegate void ParameterlessDelegate();
        private static readonly Color UnreadColor = Color.LemonChiffon;
        #endregion

        #region Controls
        private IContainer components = null;
        private Panel pnlTop;
        private Label lblServiceTool;
        private ComboBox ddlServiceTool;
        private Label lblNoNews;
        private FlowLayoutPanel flowNews;
        #endregion

        public NewsViewer()
        {
            InitializeComponent();
            DisplayStrings();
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
            this.pnlTop = new System.Windows.Forms.Panel();
            this.lblServiceTool = new System.Windows.Forms.Label();
            this.ddlServiceTool = new System.Windows.Forms.ComboBox();
            this.lblNoNews = new System.Windows.Forms.Label();
            this.flowNews = new System.Windows.Forms.FlowLayoutPanel();
            this.pnlTop.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlTop
            // 
            this.pnlTop.Controls.Add(this.ddlServiceTool);
            this.pnlTop.Controls.Add(this.lblServiceTool);
            this.pnlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlTop.Location = new System.Drawing.Point(0, 0);
            this.pnlTop.Name = "pnlTop";
            this.pnlTop.Size = new System.Drawing.Size(640, 38);
            this.pnlTop.TabIndex = 0;
            // 
            // lblServiceTool
            // 
            this.lblServiceTool.AutoSize = true;
            this.lblServiceTool.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblServiceTool.Location = new System.Drawing.Point(8, 9);
            this.lblServiceTool.Name = "lblServiceTool";
            this.lblServiceTool.Size = new System.Drawing.Size(92, 20);
            this.lblServiceTool.TabIndex = 0;
            this.lblServiceTool.Text = "Service Tool";
            // 
            // ddlServiceTool
            // 
            this.ddlServiceTool.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ddlServiceTool.FormattingEnabled = true;
            this.ddlServiceTool.Location = new System.Drawing.Point(140, 9);
            this.ddlServiceTool.Name = "ddlServiceTool";
            this.ddlServiceTool.Size = new System.Drawing.Size(200, 21);
            this.ddlServiceTool.TabIndex = 1;
            this.ddlServiceTool.SelectedIndexChanged += new System.EventHandler(this.ddlServiceTool_SelectedIndexChanged);
            // 
            // lblNoNews
            // 
            this.lblNoNews.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblNoNews.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblNoNews.Location = new System.Drawing.Point(0, 38);
            this.lblNoNews.Name = "lblNoNews";
            this.lblNoNews.Padding = new System.Windows.Forms.Padding(8, 0, 0, 0);
            this.lblNoNews.Size = new System.Drawing.Size(640, 30);
            this.lblNoNews.TabIndex = 2;
            this.lblNoNews.Text = "No news";
            this.lblNoNews.Visible = false;
            // 
            // flowNews
            // 
            this.flowNews.AutoScroll = true;
            this.flowNews.BackColor = System.Drawing.Color.White;
            this.flowNews.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowNews.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowNews.Location = new System.Drawing.Point(0, 68);
            this.flowNews.Name = "flowNews";
            this.flowNews.Size = new System.Drawing.Size(640, 412);
            this.flowNews.TabIndex = 3;
            this.flowNews.WrapContents = false;
            // 
            // NewsViewer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.WhiteSmoke;
            this.Controls.Add(this.flowNews);
            this.Controls.Add(this.lblNoNews);
            this.Controls.Add(this.pnlTop);
            this.Name = "NewsViewer";
            this.Size = new System.Drawing.Size(640, 480);
            this.pnlTop.ResumeLayout(false);
            this.pnlTop.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        #region Support

        private void DisplayStrings()
        {
            lblServiceTool.Text = TranslationSupport.getText("NEWS_LBL_SERVICETOOL");
            lblNoNews.Text = TranslationSupport.getText("NEWS_LBL_NONEWS");
        }

        /// <summary>
        /// Fills the tool list: the "all" entry, then each set-up tool (none when setupTools is
        /// null). The tool chosen before stays chosen while it is still listed.
        /// </summary>
        public void SetupNews(List<string> setupTools)
        {
            // Read before Clear, which drops the selection and its text.
            string selected = ddlServiceTool.Text;

            // Detached so that Clear and the index set below do not each reload the news. The
            // single reload happens at the end.
            ddlServiceTool.SelectedIndexChanged -= new EventHandler(ddlServiceTool_SelectedIndexChanged);
            ddlServiceTool.Items.Clear();
            ddlServiceTool.Items.Add(TranslationSupport.getText("DDL_NEWS_ALL"));
            if (setupTools != null)
            {
                foreach (string tool in setupTools) ddlServiceTool.Items.Add(tool);
            }
            int index = ddlServiceTool.Items.IndexOf(selected);
            // IndexOf gives -1 on the first call, or when the earlier tool is no longer set up.
            // The "all" entry at index 0 is chosen then.
            ddlServiceTool.SelectedIndex = index < 0 ? 0 : index;
            ddlServiceTool.SelectedIndexChanged += new EventHandler(ddlServiceTool_SelectedIndexChanged);

            RefreshNews();
        }

        /// <summary>
        /// Lists the active news of the chosen tool. Also the agent's handler for newly downloaded
        /// news, so a call from a worker thread is re-run on the UI thread.
        /// </summary>
        public void RefreshNews()
        {
            if (this.InvokeRequired)
            {
                // Invoke blocks the calling thread until the run on the UI thread has finished.
                this.Invoke(new ParameterlessDelegate(RefreshNews));
                return;
            }

            // Nothing is selected before SetupNews has filled the list, and that counts as all
            // tools.
            string serviceTool = ddlServiceTool.SelectedIndex < 0 ? TranslationSupport.getText("DDL_NEWS_ALL") : ddlServiceTool.Text;
            List<News> newsList = News.GetActiveNewsFiles(serviceTool);

            flowNews.SuspendLayout();
            while (flowNews.Controls.Count > 0)
            {
                // Disposing a control removes it from its parent's collection, so index 0 is
                // always the next one. Clear alone would leave the items undisposed.
                flowNews.Controls[0].Dispose();
            }
            // GetActiveNewsFiles returns null, not an empty list, when there is no news.
            if (newsList != null)
            {
                foreach (News news in newsList)
                {
                    NewsItem item = new NewsItem();
                    item.SetNewsItem(news.ServiceTool, news.Headline, news.FilePath);
                    // Read items take the panel's own background, so only unread ones stand out.
                    item.BackColor = news.HasBeenRead ? flowNews.BackColor : UnreadColor;
                    item.NewsItem_Click = OpenNewsItem;
                    flowNews.Controls.Add(item);
                }
            }
            lblNoNews.Visible = newsList == null;
            flowNews.ResumeLayout();
        }

        /// <summary>
        /// Opens the news file with its associated program, marks it read and minimizes the main
        /// window. A missing file or one no program opens leaves the item unread.
        /// </summary>
        private void OpenNewsItem(String filePath)
        {
            // Checked before starting a process, so a missing file gets a message naming its path
            // and stays unread.
            if (!File.Exists(filePath))
            {
                MessageBox.Show(TranslationSupport.getText("MSGBOX_NEWS_FILENOTFOUND") + " " + filePath);
                return;
            }
            try
            {
                ProcessStartInfo si = new ProcessStartInfo();
                si.FileName = filePath;
                // Windows shows its own dialog when no program can open the file. The exception is
                // still caught below.
                si.ErrorDialog = true;
                Process.Start(si);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return;
            }

            // Marked by file name alone, without its folder.
            News.MarkAsRead(Path.GetFileName(filePath));
            RefreshNews();

            if (MinimizeWindow != null)
            {
                // Null when no main form has assigned it. The news is already marked and redrawn
                // either way.
                MinimizeWindow();
            }
        }

        #endregion

        #region Events

        private void ddlServiceTool_SelectedIndexChanged(object sender, EventArgs e)
        {
            RefreshNews();
        }

        #endregion
    }
}
