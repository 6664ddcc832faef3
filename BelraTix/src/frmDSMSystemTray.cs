using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DSMUtilities;

using System.Threading;

namespace BelraTix
{
    /// <summary>
    /// Main system tray icon and window used by the DSM application.
    /// </summary>
    public class frmDSMSystemTray : Form
    {
        private System.Windows.Forms.NotifyIcon notifyIcon1;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem smiStartStopConnection;
        private System.Windows.Forms.ToolStripMenuItem smiShowWindow;

        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Created in DisplayGUI during Load. Only ToggleGUIWindow checks it for null; the other
        /// handlers assume it exists.
        /// </summary>
        private frmDSMInterface _displayForm = null;

        /// <summary>
        /// Initializes a new instance of the <see cref="frmDSMSystemTray"/> class.
        /// </summary>
        public frmDSMSystemTray()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if(disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmDSMSystemTray));
            this.notifyIcon1 = new System.Windows.Forms.NotifyIcon(this.components);
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.smiStartStopConnection = new System.Windows.Forms.ToolStripMenuItem();
            this.smiShowWindow = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // notifyIcon1
            // 
            this.notifyIcon1.ContextMenuStrip = this.contextMenuStrip1;
            this.notifyIcon1.Icon = ((System.Drawing.Icon)(resources.GetObject("notifyIcon1.Icon")));
            this.notifyIcon1.Text = "Disconnected";
            this.notifyIcon1.Visible = true;
            this.notifyIcon1.DoubleClick += new System.EventHandler(this.notifyIcon1_DoubleClick);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.smiStartStopConnection,
            this.smiShowWindow});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(156, 48);
            // 
            // smiStartStopConnection
            // 
            this.smiStartStopConnection.Name = "smiStartStopConnection";
            this.smiStartStopConnection.Size = new System.Drawing.Size(155, 22);
            this.smiStartStopConnection.Text = "Start Connection";
            this.smiStartStopConnection.Click += new System.EventHandler(this.smiStartStopConnection_Click);
            // 
            // smiShowWindow
            // 
            this.smiShowWindow.Name = "smiShowWindow";
            this.smiShowWindow.Size = new System.Drawing.Size(155, 22);
            this.smiShowWindow.Text = "Show Window";
            this.smiShowWindow.Click += new System.EventHandler(this.smiShowWindow_Click);
            // 
            // frmDSMSystemTray
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(0, 0);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "frmDSMSystemTray";
            this.Opacity = 0D;
            this.ShowInTaskbar = false;
            this.Text = "SystemTray";
            this.WindowState = System.Windows.Forms.FormWindowState.Minimized;
            this.Load += new System.EventHandler(this.frmDSMSystemTray_Load);
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        //Get proper strings for current locale
        /// <summary>
        /// Displays for strings.
        /// </summary>
        private void DisplayStrings()
        {
            smiStartStopConnection.Text = TranslationSupport.getText("SYSTRAY_CONNECT");
            smiShowWindow.Text = TranslationSupport.getText("SYSTRAY_SHOW");
            notifyIcon1.Text = TranslationSupport.getText("STATUS_ICON_TIP_DISCONNECTED");
        }
        /// <summary>
        /// Handles the Load event of the frmDSMSystemTray control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void frmDSMSystemTray_Load(object sender, EventArgs e)
        {
            //initial setup                      
            SetConnectionStatus(false);
            // DisplayGUI must run before the thread below is created, because the thread binds to
            // _displayForm.initConnection and creating it with a null form throws.
            DisplayStrings();

            //setup and GUI pops up when service tool authentication fails
            DisplayGUI();

            //establish connection to server and setup local Microsoft Message Queue   
            //if message GUI window pops up, the systray icon's context menu must be displayed, otherwise user cannot access it. 
            System.Threading.Thread connectThread = new Thread(_displayForm.initConnection);
            // As a background thread it does not keep the process alive after the UI exits.
            // initConnection runs off the UI thread.
            connectThread.IsBackground = true;
            connectThread.Start();
        }

        /// <summary>
        /// Displays the GUI form.  
        /// </summary>
        private void DisplayGUI()
        {
            try
            {
                _displayForm = new frmDSMInterface();

                //set methods to access system tray icon/menu items from DSMForm object
                _displayForm.SetSystemTrayConnectionStatus = SetConnectionStatus;
                _displayForm.SetSystemTrayConnectionButton = SetConnectButton;
                _displayForm.DisplayPopupMessage = DisplayPopupMessage;
                _displayForm.ToggleGUIWindow = ToggleGUIWindow;
                _displayForm.ToggleAuthenticationStatus = ToggleAuthenticationStatus;
                _displayForm.RunDSMPatcher = RunDSMPatcher;

                // Show creates the window. ToggleGUIWindow then finds it visible, hides it and
                // sets the menu item to the "show" text. Hide also covers the case where
                // allowUiDisplay returns false.
                _displayForm.Show(); //need to set visibility in order to set it
                ToggleGUIWindow(); //set it back to invisible
                _displayForm.Hide();

                // Cleared only after the initial show and hide have completed.
                _displayForm._firstStart = false;
            }
            catch(Exception ex) 
            {
                ErrorLog.WriteToErrorLog("Error when creating GUI:" + ex.Message + " : " + ex.StackTrace);
                // The error is logged with its stack trace and rethrown, so a GUI failure aborts
                // Load before the connection thread starts.
                throw ex;
            }
        }

        //set methodes to access system tray icon/menu items from DSMForm object

        /// <summary>
        /// Sets the connection status.
        /// </summary>
        /// <param name="connected">if set to <c>true</c> [connected].</param>
        public void SetConnectionStatus(bool connected)
        {
            // The icon replaced below is disposed, so each change does not keep its handle.
            Icon oldIcon = this.notifyIcon1.Icon;

            // Icons are loaded by relative file name, which resolves against the process's current
            // directory.
            if(connected)
            {
                //this icon is green
                this.notifyIcon1.Icon = new Icon("connected.ico");
                //change tooltip string based on locale
                notifyIcon1.Text = TranslationSupport.getText("STATUS_ICON_TIP_CONNECTED");
            }
            else
            {
                this.notifyIcon1.Icon = new Icon("disconnected.ico");
                //change tooltip string based on locale
                notifyIcon1.Text = TranslationSupport.getText("STATUS_ICON_TIP_DISCONNECTED");
            }
            // The old icon is disposed only after the new one is assigned, so the tray never shows
            // a disposed icon.
            if (oldIcon != null)
                oldIcon.Dispose();
        }

        /// <summary>
        /// Sets the connect button.
        /// </summary>
        /// <param name="connect">if set to <c>true</c> [connect].</param>
        public void SetConnectButton(bool connect)
        {
            if(connect)
            {
                //change labels for language
                smiStartStopConnection.Text = TranslationSupport.getText("SYSTRAY_DISCONNECT");
            }
            else
            {
                //change labels for language
                smiStartStopConnection.Text = TranslationSupport.getText("SYSTRAY_CONNECT");
            }
        }

        /// <summary>
        /// Displays the popup message.
        /// </summary>
        /// <param name="messageHeader">The message header.</param>
        /// <param name="messageBody">The message body.</param>
        public void DisplayPopupMessage(string messageHeader, string messageBody)
        {
            // Windows Vista and later ignore the 500 ms value and apply the system notification
            // duration.
            this.notifyIcon1.ShowBalloonTip(500, messageHeader, messageBody, ToolTipIcon.Info);
        }

        /// <summary>
        /// Handles the Click event of the smiStartStopConnection control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void smiStartStopConnection_Click(object sender, EventArgs e)
        {
            // The connection state is read back from the menu text. This works only while the
            // SYSTRAY_CONNECT and SYSTRAY_DISCONNECT translations differ; if they were equal,
            // every click would count as a start.
            bool start = (smiStartStopConnection.Text == TranslationSupport.getText("SYSTRAY_CONNECT"));

            if(start)
            {
                if((_displayForm._userName == null) || (_displayForm._userName == ""))
                {
                    _displayForm.Show();
                    ToggleGUIWindow();
                }
                _displayForm.StartStopConnection(true);
            }
            else
            {
                _displayForm.StartStopConnection(false);
            }
            // The buttons follow the requested state whether or not StartStopConnection succeeded.
            _displayForm.ToggleConnectionButtons(start);
        }

        /// <summary>
        /// Handles the Click event of the smiShowWindow control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void smiShowWindow_Click(object sender, EventArgs e)
        {
            ToggleGUIWindow();
        }

        /// <summary>
        /// Handles the DoubleClick event of the notifyIcon1 control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void notifyIcon1_DoubleClick(object sender, EventArgs e)
        {
            ToggleGUIWindow();
        }

        /// <summary>
        /// Toggles the GUI window.
        /// </summary>
        private void ToggleGUIWindow()
        {
            try
            {
                // A form created here gets none of the tray callbacks that DisplayGUI assigns.
                if(_displayForm == null)
                {
                    _displayForm = new frmDSMInterface();
                    _displayForm.Show();
                    //toggle show/hide menu item in status tray
                    contextMenuStrip1.Items["smiShowWindow"].Text = TranslationSupport.getText("SYSTRAY_HIDE");
                }
                else
                {
                    // When allowUiDisplay returns false, nothing changes, including the menu text.
                    if(_displayForm.allowUiDisplay())
                    {
                        if(_displayForm.Visible == true)
                        {
                            _displayForm.Visible = false;
                            // The item is found by its Name. If it is renamed, the lookup returns
                            // null and the text update is skipped.
                            if(contextMenuStrip1.Items["smiShowWindow"] != null)
                                contextMenuStrip1.Items["smiShowWindow"].Text = TranslationSupport.getText("SYSTRAY_SHOW");
                        }
                        else
                        {
                            _displayForm.Visible = true;
                            _displayForm.BringToFront();
                            if(contextMenuStrip1.Items["smiShowWindow"] != null)
                                contextMenuStrip1.Items["smiShowWindow"].Text = TranslationSupport.getText("SYSTRAY_HIDE");
                        }
                    }
                }
            }
            catch(Exception ex) 
            {
                ErrorLog.WriteToErrorLog("Error when displaying GUI:" + ex.Message + " : " + ex.StackTrace);
                throw ex;
            }
        }

        /// <summary>
        /// Toggles the authentication status.
        /// </summary>
        /// <param name="authenticated">if set to <c>true</c> [authenticated].</param>
        private void ToggleAuthenticationStatus(bool authenticated)
        {
            // Connecting from the tray menu stays disabled until authentication succeeds.
            this.smiStartStopConnection.Enabled = authenticated;
        }

        private delegate void del();
        private void RunDSMPatcher()
        {
            // The patcher is expected in the STMPath folder.
            string patcherLocation = System.IO.Path.Combine(DSMUtilities.Utilities.ConfigurationData.STMPath, "ServiceToolManagerPatcher.exe");
            String connectionString = DSMUtilities.Utilities.ConfigurationData.DSMConnectionString;

            ProcessStartInfo psi = new ProcessStartInfo(patcherLocation);
            // The double quotes keep a connection string that contains spaces as a single
            // argument.
            psi.Arguments = "\"" + connectionString + "\"";
                
            Process p = new Process();
            p.StartInfo = psi;

            // If Start throws, the exception reaches the caller before Dispose and Exit, so the
            // tray application keeps running.
            p.Start();

            // Disposing the form disposes its components, which removes the tray icon before exit.
            // The patcher continues as a separate process.
            this.Dispose();
            Application.Exit();
        }

    }
}
