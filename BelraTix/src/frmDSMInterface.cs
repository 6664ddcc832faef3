/*
 * Runs the main dashboard window. Startup first waits for the local SQL Server, applies any
 * pending patches and decides from the user's authentication state whether transfers are enabled.
 * After that, a 10-second timer and requests from a background MessagePolling thread both start
 * connection checks on their own threads. When a check finds the server reachable again after the
 * connection was lost, it starts an AgentWorkflow thread, whose progress, status and refresh
 * callbacks reach the controls through Invoke. Several threads share
 * DSMTransferUtilities.ConnectionLost, _checkingConnection (guarded by boolLock) and the sws
 * proxy. The host must assign the public delegates before Load and initConnection run, because
 * they are invoked without null checks.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Net;
using System.Windows.Forms;
using System.Threading;
using System.Data.SqlClient;
using System.Web.Services.Protocols;
using ICSharpCode.SharpZipLib.Zip;

using BelraTix.Utility;
using BelraTix.DSMServer;
using BelraTix.Agent_Workflow;
using static DSMUtilities.Utilities;
using DSMInterface;
using BelraTix.Popups;
using BelraTix.Patching;
using Process = System.Diagnostics.Process;
using System.Messaging;
using System.Xml.Serialization;
using System.Collections.Generic;
using static DSMUtilities.Utilities;
using DSMInterface;
using BelraTix.Agent_Workflow;



namespace BelraTix
{
    public partial class frmDSMInterface : Form
    {

        #region Members and Delegates

        /// <summary>
        /// Interval in milliseconds given to timerConnectionTest by the designer. The timer is
        /// enabled from construction, but its ticks do nothing until initConnection sets _allowUI.
        /// </summary>
        private const int timerInterval = 10000;

        /// <summary>
        /// Becomes true when the startup authentication checks pass, when authentication succeeds,
        /// or through SetupAuthenticationControls. It sets whether the launch buttons are enabled
        /// and whether StartPollingService starts a connection.
        /// </summary>
        public bool _transfersEnabled = false;
        /// <summary>
        /// Test-and-set under boolLock in CheckConnection, so that a timer tick and a polling
        /// request never run two checks at once.
        /// </summary>
        private bool _checkingConnection = false;
        /// <summary>
        /// Written only by ToggleConnectionButtons. While it is false, CheckConnection returns at
        /// once, so the timer keeps firing but no server call is made.
        /// </summary>
        private bool _enableConnectionCheck = false;
        /// <summary>
        /// Set only at the very end of initConnection. Until then, timer ticks start no connection
        /// check.
        /// </summary>
        private bool _allowUI = false;

        /// <summary>
        /// Taken from ConfigurationData.UserName, or from GetDSMUserName after authentication. An
        /// empty value hides every service tool launch button and sends VisibleChanged to the
        /// authentication panel.
        /// </summary>
        public string _userName = "";

        /// <summary>
        /// Created on first use by CheckConnection, WriteActivity or WriteError. It is set back to
        /// null after a SoapException, so the next caller builds a fresh one. Background check
        /// threads and the UI thread both use it.
        /// </summary>
        private DSMInterface.SupportServiceInterface sws = null;

        /// <summary>
        /// Replaced by a new instance each time a tool launch or the framework download starts.
        /// FinishInstallationFileDownload reads ServiceTool from the most recent one.
        /// </summary>
        private LaunchApplication launchApp = null;

        
        /// <summary>
        /// Supplied by the host. SetConnectionStatus calls it on the UI thread after the status
        /// icon has changed.
        /// </summary>
        public delegate void SetConnectionStatusDelegate(bool connectionActive);
        public SetConnectionStatusDelegate SetSystemTrayConnectionStatus;

        /// <summary>
        /// Supplied by the host. It is called with the new connect state by ToggleConnectionButtons
        /// and by StartConnectionOnStartup.
        /// </summary>
        public delegate void SetConnectionButtonDelegate(bool connectionActive);
        public SetConnectionButtonDelegate SetSystemTrayConnectionButton;

        /// <summary>
        /// Supplied by the host. It is also forwarded to MessagePolling and invoked by
        /// UpdateScreenForNewDRMData.
        /// </summary>
        public delegate void DisplayPopupMessageDelegate(string messageHeader, string messageBody);
        public DisplayPopupMessageDelegate DisplayPopupMessage;
        
        /// <summary>
        /// Supplied by the host. It hides or shows the window: the Minimize orb item, a user close,
        /// and launching a service tool all go through it.
        /// </summary>
        public delegate void ToggleGUIWindowDelegate();
        public  ToggleGUIWindowDelegate ToggleGUIWindow;

        /// <summary>
        /// Supplied by the host. It receives the authentication state whenever
        /// SetupAuthenticationControls or AuthenticationSuccessful changes it.
        /// </summary>
        public delegate void ToggleAuthenticationStatusDelegate(bool authenticated);
        public ToggleAuthenticationStatusDelegate ToggleAuthenticationStatus;

        /// <summary>
        /// Supplied by the host. Patch calls it when patch files other than Patcher.zip remain to
        /// be applied.
        /// </summary>
        public delegate void RunDSMPatcherDelegate();
        public RunDSMPatcherDelegate RunDSMPatcher;

        /// <summary>
        /// Guards writes to DSMTransferUtilities.ConnectionLost and the check-and-set of
        /// _checkingConnection, which background threads share with the UI thread.
        /// </summary>
        public readonly object boolLock = new object();
        /// <summary>
        /// While this is true, Load always takes the normal setup path and VisibleChanged skips its
        /// framework, patch and authentication checks.
        /// </summary>
        public bool _firstStart = true;

        /// <summary>
        /// Filled by PopulateServiceTools from ServiceToolPaths.Get(_userName). Launch buttons,
        /// viewers and connection checks all read from it, so it must be loaded before any of them
        /// run.
        /// </summary>
        ServiceToolPaths _serviceTools;

        #endregion

        #region Display Strings

        /// <summary>
        /// Replaces the designer's text with translated text. Each tab's Tag is set to a fixed
        /// English name because ribbon1_ActiveTabChanged switches on Tag, so Tag must stay the same
        /// whatever language Text is in.
        /// </summary>
        private void DisplayStrings()
        {
            //Titles
            this.Text = TranslationSupport.getText("HEADER_TEXT");
            rbtCustomer.Text = TranslationSupport.getText("TAB_CUSTOMER");
            rbtCustomer.Tag = "Customer";
            rbtDashboard.Text = TranslationSupport.getText("TAB_DASHBOARD");
            rbtDashboard.Tag = "Dashboard";
            rbtDevice.Text = TranslationSupport.getText("TAB_DEVICE");
            rbtDevice.Tag = "Device";
            rbtFileViewer.Text = TranslationSupport.getText("TAB_FILEVWR");
            rbtFileViewer.Tag = "File Viewer";
            rbtUserSettings.Text = TranslationSupport.getText("TAB_USERSETTINGS");
            rbtUserSettings.Tag = "User Settings";
            rbtErrorLog.Text = TranslationSupport.getText("TAB_ERRORLOG");
            rbtErrorLog.Tag = "Error Log";

            ribtnToggleConnection.Text = TranslationSupport.getText("RBNPNL_BTN_CONNECT");
            ribPanelDataTransfer.Text = TranslationSupport.getText("PNL_DATATRANSFER");
            ribtnAuthenticateNow.Text = TranslationSupport.getText("RBNPNL_BTN_AUTHENTICATENOW");

            orbMenuClose.Text = TranslationSupport.getText("RBNORB_BTN_MINIMIZE");
            orbMenuToggleConnection.Text = TranslationSupport.getText("RBNORB_BTN_ENABLE");

            stripLabelConnectionStatus.ToolTipText = TranslationSupport.getText("STATUS_ICON_TIP_DISCONNECTED");

            ribtnAddDevice.Text = TranslationSupport.getText("RBNPNL_BTN_DEVICE_ADD");
            ribtnEditDevice.Text = TranslationSupport.getText("RBNPNL_BTN_DEVICE_EDIT");

            ribtnAddCustomer.Text = TranslationSupport.getText("RBNPNL_BTN_CUSTOMER_ADD");
            ribtnEditCustomer.Text = TranslationSupport.getText("RBNPNL_BTN_CUSTOMER_EDIT");

            ribtnViewDataChanges.Text = TranslationSupport.getText("RBNPNL_BTN_CHANGES");
            ribtnHelp.Text = TranslationSupport.getText("RBNPNL_BTN_HELP");

            fileViewDescription.Text = TranslationSupport.getText("FILEVIEW_LBL_DESCRIPTION");
            fileViewDescription2.Text = TranslationSupport.getText("FILEVIEW_LBL_DESCRIPTION2");
            fileViewType.Text = TranslationSupport.getText("FILEVIEW_LBL_FILETYPE");
            fileViewVersion.Text = TranslationSupport.getText("FILEVIEW_LBL_VERSION");
            fileViewName.Text = TranslationSupport.getText("FILEVIEW_LBL_FILENAME");
            fileViewStartDate.Text = TranslationSupport.getText("FILEVIEW_LBL_STARTDATE");
            // The two leading spaces match the designer's "  End" label, keeping the End box
            // offset from the Start box.
            fileViewEndDate.Text = "  " + TranslationSupport.getText("FILEVIEW_LBL_ENDDATE");
            ribtnFileViewFilter.Text = TranslationSupport.getText("FILEVIEW_BTN_FILTER");
            ribtnFileViewClearFilter.Text = TranslationSupport.getText("FILEVIEW_BTN_CLEARFILTER");
            ribbonPanel2.Text = TranslationSupport.getText("FILEVIEW_PNL_FILTER");
            

        }
        #endregion


        /// <summary>
        /// Only builds the controls. Startup work happens later, in initConnection and in the Load
        /// handler.
        /// </summary>
        public frmDSMInterface()
        {
            InitializeComponent();

            

        }


       

        #region Form Event Handlers

       

        /// <summary>
        /// Forwards to the host's ToggleGUIWindow delegate, which must already be assigned.
        /// </summary>
        private void ToggleGUIWindowLocal()
        {
            ToggleGUIWindow();
        }

        /// <summary>
        /// Tries to open the configured connection every 5 seconds until one succeeds or 120000 ms
        /// of waiting have built up. That gives at most 24 attempts: after the 24th failure
        /// timeWaited reaches 120000, the loop ends and false is returned. The calling thread is
        /// blocked for the whole time.
        /// </summary>
        private bool CheckSQLConnection()
        {
            bool connected = false;
            int timeout = 120000;
            int timeWaited = 0;

            SqlConnection connection = null;

            while(!connected && timeWaited < timeout)
            {
                try
                {
                    connection = new SqlConnection(ConfigurationData.DSMConnectionString);

                    connection.Open();
                    connected = true;
                }
                catch(Exception ex)
                {
                    // Only the sleep counts toward the timeout, so time spent inside a failing
                    // Open adds to the total wait.
                    Thread.Sleep(5000);
                    timeWaited = timeWaited + 5000;
                }
                finally
                {
                    // Every attempt's connection is closed, because the method only tests whether
                    // Open succeeds.
                    if(connection != null)
                    {
                        connection.Close();
                    }
                }
            }

            return connected;
        }

        /// <summary>
        /// Contains all the work that has to be done on startup
        /// </summary>
        private void InitialStartupWork()
        {


            // Startup stops here with an exception if SQL Server never answers, before any
            // patching or authentication work.
            bool sqlOK = CheckSQLConnection();

            if(!sqlOK)
            {
                throw new Exception("Unable to establish connection to the local SQL Server");
            }

            // The patch list is read now, but it is applied only after the service tools have been
            // loaded below.
            List<PatchData> patchData = PatchDeployment.GetAvailablePatchFiles("DSM", ConfigurationData.STMPath);

            _userName = ConfigurationData.UserName;

            

            // sqlOK is reused for the authentication result. Transfers are enabled only when both
            // the authentication period check and the user's connect-on-startup setting pass.
            sqlOK = Authentication.CheckAuthenticationPeriod(_userName) && Authentication.CheckConnectOnStartup(_userName);

            if (!sqlOK)
            {
                _transfersEnabled = false;
            }
            else
            {
                _transfersEnabled = true;
            }

          
            // Must run before the count check below, which reads _serviceTools.
            PopulateServiceTools();

            if (patchData != null && patchData.Count > 0)
            {
                // Patch may ask the user, switch the connection through toggleConnection, and call
                // the host's RunDSMPatcher.
                Patch(patchData);
            }
            

            // With no service tools set up, transfers stay disabled even for an authenticated
            // user.
            if (_serviceTools.GetSetupServiceToolNames().Count == 0)
            {
                _transfersEnabled = false;
            }

           
            if(_transfersEnabled==true)
            {
                //this will initiate a connection attempt. So the error message will happen in the background and
                //only be visible to the user when he does an activity.
                StartConnectionOnStartup();
            }

        }

        /// <summary>
        /// Gives the reduced first screen: only the launch buttons and the news view. File viewer
        /// and user settings are filled later, by PopulateUserControls.
        /// </summary>
        private void SetupMinimumUserControls()
        {
           
            ShowSetupServiceToolLaunchButtons();
            

            
            newsViewer.SetupNews(_serviceTools.GetSetupServiceToolNames());

            newsViewer.Visible = true;
        }

      


        /// <summary>
        /// Wires the authentication panel's callbacks first, so the panel can report back whichever
        /// branch is taken. On first start, or when transfers are enabled, it shows the minimal
        /// controls and sets the connection buttons from the connect-on-startup setting; otherwise
        /// it shows the authentication controls.
        /// </summary>
        private void frmDSMInterface_Load(object sender, EventArgs e)
        {

            try
            {

                DisplayStrings();
                // The label is shown only when ApplicationName is exactly "DSMFT".
                lblFieldTest.Visible = ConfigurationData.ApplicationName == "DSMFT";
                //Wire up Authentication Screen delegated
                pnlAuthentication.SetAuthenticationStatus = AuthenticationSuccessful;
                pnlAuthentication.HideAuthenticationControl = HideAuthenticationControl;
                pnlAuthentication.WriteActivityLog = WriteActivity;
                // This binds the Invoke of the delegate ToggleGUIWindow holds right now.
                // ToggleGUIWindow must therefore be assigned before Load, and assigning it again
                // later does not reach newsViewer.
                newsViewer.MinimizeWindow = ToggleGUIWindow.Invoke;

                // The first start always takes this path, even if the startup checks disabled
                // transfers.
                if ((_transfersEnabled == true) || (_firstStart == true))
                {
                    if (_serviceTools == null)
                    {
                        PopulateServiceTools();
                    }

                    // Load runs on the UI thread, so this Invoke runs the setup at once rather
                    // than queueing it.
                    this.Invoke((ParameterlessDelegate)SetupMinimumUserControls);


                    _userName = ConfigurationData.UserName;

                    bool connectOnStart = Authentication.CheckConnectOnStartup(_userName);

                    // This also sets _enableConnectionCheck. With connect-on-startup off, every
                    // later connection check returns immediately until the user turns the
                    // connection on.
                    ToggleConnectionButtons(connectOnStart);
                    
                }
                else
                {
                    // Reached only when transfers are disabled and this is not the first start, so
                    // the authentication panel is shown.
                    this.Invoke((BoolParameterDelegate)SetupAuthenticationControls, _transfersEnabled);
                }
            }
            catch (Exception ex)
            {
                // The failure is logged and then rethrown, so a failure in Load still reaches the
                // caller.
                ErrorLog.WriteToErrorLog("error writing activity log: " + ex.Message + ": " + ex.InnerException);
                throw ex;
            }

        }


        /// <summary>
        /// Requires _serviceTools to be loaded. It refreshes the buttons first, then the file
        /// viewer, user settings and news.
        /// </summary>
        private void PopulateUserControls()
        {
            ShowSetupServiceToolLaunchButtons();

            SetupUserControls();

        }

        /// <summary>
        /// Reads the user's AutoConnect attribute. A missing or unparsable value counts as true:
        /// "False" gives false, while "" or "yes" give true. When it is true, a check thread and
        /// the timer start.
        /// </summary>
        private void StartConnectionOnStartup()
        {
            string attributeValue = GetUserAttribute(_userName, "DSM", "AutoConnect");

            bool autoStartConnection = true;

            // TryParse sets the out value to false on failure, so the default of true has to be
            // restored here.
            if (!Boolean.TryParse(attributeValue, out autoStartConnection))
            {
                autoStartConnection = true;
            }

            if (autoStartConnection)
            {
                StartCheckConnectionThread();
                timerConnectionTest.Enabled = true;
            }

            // The tray button shows the AutoConnect choice even when no check was started.
            SetSystemTrayConnectionButton(autoStartConnection);
        }

        /// <summary>
        /// The inverse of the shared ConnectionLost flag, which the connection check and
        /// StartStopConnection keep up to date.
        /// </summary>
        public bool ConnectionActive
        {
            get
            {
                return !DSMTransferUtilities.ConnectionLost;
            }
        }
        /// <summary>
        /// Reloads the tool paths for the current _userName. Callers run it again before launches
        /// so that newly installed tools are found.
        /// </summary>
        private void PopulateServiceTools()
        {
            _serviceTools = ServiceToolPaths.Get(_userName);

        }

        /// <summary>
        /// Needs _serviceTools. The file viewer gets the installed tools, while user settings and
        /// news get the names of the tools that are set up.
        /// </summary>
        private void SetupUserControls()
        {
            
            fileViewer.SetupFileViewer(_serviceTools.GetInstalledServiceTools());
            userSettings.SetupUserSettings(_userName, _serviceTools.GetSetupServiceToolNames());
            newsViewer.SetupNews(_serviceTools.GetSetupServiceToolNames());
            
            
        }

        /// <summary>
        /// Enabled follows _transfersEnabled for all three buttons. Visible follows whether each
        /// tool is set up, and all three are hidden when there is no user name. The names passed
        /// here must match the buttons' Tag values.
        /// </summary>
        private void ShowSetupServiceToolLaunchButtons()
        {

            btnInSite.Enabled = _transfersEnabled;
            btnMiraCal.Enabled = _transfersEnabled;
            btnLarsII.Enabled = _transfersEnabled;

            if (_userName == null || _userName=="")
            {
                btnInSite.Visible = false;
                btnLarsII.Visible = false;
                btnMiraCal.Visible = false;
               
            }
            else
            {
               
                btnInSite.Visible = _serviceTools.IsServiceToolSetup("InSite");
                btnMiraCal.Visible = _serviceTools.IsServiceToolSetup("MiraCal");
                btnLarsII.Visible = _serviceTools.IsServiceToolSetup("Lars II");
            }
        }

        /// <summary>
        /// Returns true only when past-due uses exist and the user declines to authenticate now. In
        /// that case the stored count drops by one: 3 becomes 2, and the method returns true.
        /// Choosing Yes opens the authentication panel and returns false. With zero past-due uses,
        /// no dialog is shown and the result is false.
        /// </summary>
        private bool CheckPastDueUses()
        {
            bool display = false;

            int pastDue = Authentication.GetPastDueUses(_userName);

            if (pastDue > 0)
            {
                DialogResult result = MessageBox.Show(TranslationSupport.getText("AUTH_MESSAGE_PASTDUE") + " " + pastDue, TranslationSupport.getText("AUTH_MESSAGE_PASTDUE_HEADER"), MessageBoxButtons.YesNo);
                if (result == DialogResult.Yes)
                {
                    SetupAuthenticationPanelForRequestedUse();
                    display = false;
                }
                else
                {
                    SetPastDueUses(_userName, pastDue - 1);
                    HideAuthenticationControl();
                    display = true;
                }
               
            }

            return display;
        }

        private void SetupAuthenticationControls(bool enableTransfers)
        {

            _transfersEnabled = enableTransfers;

            // The authentication panel is visible exactly when transfers are disabled. The viewers
            // below are only ever hidden here, and only if they are visible; news alone follows
            // enableTransfers directly.
            pnlAuthentication.Visible = !enableTransfers;

            newsViewer.Visible = enableTransfers;

            if (fileViewer.Visible==true)
            {
                fileViewer.Visible = enableTransfers;
            }

            if (userSettings.Visible == true)
            {
                userSettings.Visible = enableTransfers;
            }

            if (customerViewer.Visible == true)
            {
                customerViewer.Visible = enableTransfers;
            }

            if (deviceViewer.Visible == true)
            {
                deviceViewer.Visible = enableTransfers;
            }

            if (errorLogViewer.Visible == true)
            {
                errorLogViewer.Visible = enableTransfers;
            }

            // Switching to the Dashboard raises ActiveTabChanged, which refreshes the news view.
            if (enableTransfers == true)
            {
                ribbon1.ActiveTab = rbtDashboard;
            }

            ribtnToggleConnection.Enabled = enableTransfers;
            ribtnHelp.Enabled = enableTransfers;
            ribtnViewDataChanges.Enabled = enableTransfers;
            orbMenuToggleConnection.Enabled = enableTransfers;
            ribbon1.Enabled = enableTransfers;
            ToggleAuthenticationStatus( enableTransfers);

            // connectionLostStatus is always false here, so updateToolTip is true only if the
            // connection was up before this call. The flag is then forced to lost. So the timer
            // stops and the disconnected state is recorded only when there was a live connection
            // to drop.
            if (enableTransfers == false)
            {
                // Disconnect transfers
                bool connectionLostStatus = false;
                bool updateToolTip = false;
                if ((DSMTransferUtilities.ConnectionLost == false) && (connectionLostStatus == false))
                {
                    updateToolTip = true;
                }
                lock (boolLock)
                {
                    DSMTransferUtilities.ConnectionLost = !connectionLostStatus;
                }
                if (updateToolTip == true)
                {
                    DSMTransferUtilities.ConnectionLost = true;
                    StartStopConnection(false);
                    SetConnectionStatus(false);
                    SaveLastTimeConnectedToServer(false);
                }


                // After disconnecting, the launch buttons follow the disabled state, and the panel
                // is prepared for the current user.
                ShowSetupServiceToolLaunchButtons();
                pnlAuthentication.SetupFormForUser(_userName, false);
            }


        }

        /// <summary>
        /// Called back by the authentication panel. ToggleConnectionButtons(true) runs before
        /// StartConnectionOnStartup, so _enableConnectionCheck is already true when the first check
        /// thread starts.
        /// </summary>
        private void AuthenticationSuccessful()
        {
            _userName = GetDSMUserName();
            _transfersEnabled = true;
            pnlAuthentication.Visible = false;
            newsViewer.Visible = true;
            ribtnToggleConnection.Enabled = true;
            ribtnHelp.Enabled = true;
            ribtnViewDataChanges.Enabled = true;
            orbMenuToggleConnection.Enabled = true;
            ToggleAuthenticationStatus(true);
            ToggleConnectionButtons(true);

            // Enable transfers
            ribbon1.Enabled = true;

            StartConnectionOnStartup();

            PopulateServiceTools();

            PopulateUserControls();
           
        }

        /// <summary>
        /// Used by the authentication panel and by CheckPastDueUses to return to the news view
        /// without changing _transfersEnabled.
        /// </summary>
        private void HideAuthenticationControl()
        {
            pnlAuthentication.Visible = false;
            newsViewer.Visible = true;
            ribbon1.Enabled = true;
        }

        /// <summary>
        /// Starting only refreshes the icon when the timer is already running and the connection is
        /// not marked lost; otherwise it starts a check and the timer. Stopping halts the timer,
        /// marks the connection lost and shows it as disconnected. _enableConnectionCheck is left
        /// unchanged; ToggleConnectionButtons owns that flag.
        /// </summary>
        public void StartStopConnection(bool startConnection)
        {
            if (startConnection == true)
            {
                WriteActivity("DSM", "User turned on DSM connection");

                if (timerConnectionTest.Enabled && !DSMTransferUtilities.ConnectionLost)
                {

                    SetConnectionStatus(true);
                }
                else
                {
                    StartCheckConnectionThread();
                    timerConnectionTest.Enabled = true;
                }
            }
            else
            {
                WriteActivity("DSM", "User turned off DSM connection");

                timerConnectionTest.Stop();
                timerConnectionTest.Enabled = false;


                lock (boolLock)
                {
                    DSMTransferUtilities.ConnectionLost = true;
                }

                DSMTransferUtilities.ConnectionLost = true;



                SetConnectionStatus(false);
            }
        }

        /// <summary>
        /// The polling thread is a background thread, so it does not keep the process alive once
        /// the window closes.
        /// </summary>
        internal void StartLookingForRequestMessages()
        {
            Thread thread = new Thread(PollForMessage);
            thread.IsBackground = true;
            thread.Start();

        }

        #endregion


        #region Messsage polling

        /// <summary>
        /// Runs on the polling thread and blocks inside poll.PollForMessage. The handlers wired
        /// here are called on that thread, which is why ShowGUIWindow and StartPollingService
        /// marshal their UI work.
        /// </summary>
        internal void PollForMessage()
        {
            MessagePolling poll = new MessagePolling();
            poll.DownloadSpecificFile += DownloadSpecificFile;
            poll.SendStatus += SendStatus;
            poll.StartPollingService += StartPollingService;
            // Binds the host delegate as it is at this moment, so the host must have assigned
            // DisplayPopupMessage before initConnection.
            poll.DisplayPopupMessage += DisplayPopupMessage.Invoke;
            poll.ShowGUI += ShowGUIWindow;
            


            poll.PollForMessage();

            
            
        }

        /// <summary>
        /// Marshals itself onto the UI thread. It toggles only while the window is hidden, so a
        /// show request never hides a visible window.
        /// </summary>
        private void ShowGUIWindow()
        {
            if (this.InvokeRequired)
            {
                this.Invoke((ParameterlessDelegate)ShowGUIWindow);
            }
            else if (!Visible)
            {
                ToggleGUIWindow();
            }
        }

        /// <summary>
        /// The WinForms timer is switched only from the UI thread; StartPollingService reaches this
        /// through Invoke.
        /// </summary>
        private void StartStopTimer(bool start)
        {
            timerConnectionTest.Enabled = start;
        }

        /// <summary>
        /// Replies on the queue with "transfers disabled" or "success". On success, it starts a
        /// connection check and makes sure the timer is running.
        /// </summary>
        private void StartPollingService()
        {
            
            if (!_transfersEnabled)
            {
                MessagePolling.SendResponseMSMQ("transfers disabled", "StartService");
                
            }
            else
            {
                StartCheckConnectionThread();

                if (!timerConnectionTest.Enabled)
                {
                    if (this.InvokeRequired)
                    {
                        this.Invoke((BoolParameterDelegate)StartStopTimer, true);
                    }
                    else
                    {
                        StartStopTimer(true);
                    }
                }

                MessagePolling.SendResponseMSMQ("success", "StartService");
            }


        }

        private void SendStatus()
        {
            //There is no way to find out if someone is connected to MSMQ from a remote
            //service so we are forced to do a two way communication here. If someone
            //is on the other end they will respond back with 1. If not we will timeout
            //and the message will expire in the queue.

            bool connected = !DSMTransferUtilities.ConnectionLost;

            // Any state other than connected is reported as an empty status string.
            string status = "";
            if (connected)
            {
                status = "connected";
            }

            MessagePolling.SendResponseMSMQ(status, "ConnectionStatus");

            
        }


        /// <summary>
        /// Builds an on-demand download. The server path is FileShareSite, then the tool name, then
        /// the requested path. For example, D:\Share with InSite and a\b.zip gives
        /// D:\Share\InSite\a\b.zip.
        /// </summary>
        private void DownloadSpecificFile(MSMQFileData fileData)
        {
            FileInformation file = new FileInformation();
            file.serviceTool = fileData.serviceTool;
            file.fileName = Path.GetFileName(fileData.serverPath);
            file.localPath = Path.Combine(fileData.localDirectory, file.fileName);
            
            // If serverPath is rooted, Path.Combine returns it unchanged, and ".." segments can
            // climb out of the share; the containment check below catches both.
            file.fullServerPath = Path.Combine(Path.Combine(ConfigurationData.FileShareSite, file.serviceTool), fileData.serverPath);

            // A path that resolves outside the share is logged and dropped, and no download is
            // queued.
            if (!IsPathWithinFolder(file.fullServerPath, ConfigurationData.FileShareSite))
            {
                ErrorLog.WriteToErrorLog("requested file is outside the file share: " + fileData.serverPath);
                return;
            }

            // Sequence number 0 together with onDemand marks the file as requested, not as part of
            // a numbered transfer.
            file.onDemand = true;
            file.downloadFile = true;
            file.sequenceNumber = 0;

            DSMTransferUtilities.DownloadSpecificFile(file);
        }

        /// <summary>
        /// Both paths are resolved with GetFullPath, and the base always ends with a separator.
        /// Because of that, D:\Share2\x does not count as inside D:\Share, and ".." segments are
        /// resolved before comparing. An empty base means the current directory. Case is ignored.
        /// </summary>
        private static bool IsPathWithinFolder(string path, string baseFolder)
        {
            string fullBase = Path.GetFullPath(string.IsNullOrEmpty(baseFolder) ? "." : baseFolder)
                .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string fullPath = Path.GetFullPath(path);
            return fullPath.StartsWith(fullBase, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Each tick starts a new check thread; overlapping checks are rejected inside
        /// CheckConnection.
        /// </summary>
        private void timerConnectionTest_Tick(object sender, EventArgs e)
        {
            // do not start if any message boxes are still visible
            if (_allowUI == false)
                return;

            
            StartCheckConnectionThread();
        }

        /// <summary>
        /// A new background thread for each request. CheckConnection itself returns early when
        /// checks are disabled or one is already running.
        /// </summary>
        private void StartCheckConnectionThread()
        {
            Thread thread = new Thread(CheckConnection);
            thread.IsBackground = true;
            thread.Start();
        }

        private void CheckConnection()
        {
            if (_enableConnectionCheck == false)
                return;


            // The timer and a polling-service request can start checks at the same moment; the
            // flag is tested and set under the lock, so only one check runs at a time.
            lock (boolLock)
            {
                if (_checkingConnection == true)
                    return;

                _checkingConnection = true;
            }

            bool connectionStatus = false;

            if (sws == null)
            {
                sws = new DSMInterface.SupportServiceInterface();
            }

            try
            {
                // The server is asked about all of the user's service tool names. A WebException
                // or InvalidOperationException counts as not connected.
                connectionStatus = sws.CheckConnectionStatusForTool(_userName, _serviceTools.GetServiceToolNames()); 
            }
            catch (WebException)
            {
                connectionStatus = false;
                
            }
            catch (InvalidOperationException ie)
            {
                
                connectionStatus = false;
            }
            catch (SoapException se)
            {
                // A SoapException drops the proxy, so the next check builds a new one, and ends
                // this check without changing the connection state.
                sws = null;
                _checkingConnection = false;
                return;
            }

            bool startProcessing = false;
            bool updateToolTip = false;

            // Only transitions act. Lost and now reachable starts the agent workflow; connected
            // and now unreachable records the disconnect. A state that stays the same does
            // nothing, apart from the tooltip case below.
            if (DSMTransferUtilities.ConnectionLost && connectionStatus)
            {
                startProcessing = true;
            }
            else if (!DSMTransferUtilities.ConnectionLost && !connectionStatus)
            {
                updateToolTip = true;
            }
            
            // The disconnect is also recorded when the icon still says connected but the server
            // did not answer, so the icon cannot stay green after the flag was changed elsewhere.
            if (stripLabelConnectionStatus.ToolTipText == TranslationSupport.getText("STATUS_ICON_TIP_CONNECTED") && !connectionStatus)
            {
                updateToolTip = true;
            }

            lock (boolLock)
            {
                DSMTransferUtilities.ConnectionLost = !connectionStatus;
            }

            if (startProcessing == true)
            {
                // The workflow runs on its own thread, so this check finishes without waiting for
                // transfers.
                StartAgentWorkflow();

                SetConnectionStatus(true);

                SaveLastTimeConnectedToServer(true);
            }
            
            else
            {
                if (updateToolTip == true)
                {
                    SetConnectionStatus(false);
                    SaveLastTimeConnectedToServer(false);

                }
            }
            // Released so the next tick or polling request can run a check.
            _checkingConnection = false;
        }

        /// <summary>
        /// Clears the status label before the workflow starts reporting progress.
        /// </summary>
        private void StartAgentWorkflow()
        {
            

            SetStatusMessage("");
            Thread thread = new Thread(new ThreadStart(StartAgentWorkflowThread));
            thread.IsBackground = true;
            thread.Start();
        }

        private delegate void StringParameterDelegate(string message);
        /// <summary>
        /// Marshals to the UI thread. The label is made visible by the first message and stays
        /// visible afterwards.
        /// </summary>
        private void SetStatusMessage(string message)
        {
            if (this.InvokeRequired == true)
            {
                this.Invoke(new StringParameterDelegate(SetStatusMessage), message);
            }
            else
            {
                if (toolStripStatusLabel1.Visible == false)
                {
                    toolStripStatusLabel1.Visible = true;
                }

                toolStripStatusLabel1.Text = message;
            }
        }

        private delegate void IntParameterDelegate(int progressPercentage);
        /// <summary>
        /// Marshals to the UI thread. The value must lie in the bar's default 0 to 100 range, and a
        /// value of 0 hides the bar again.
        /// </summary>
        private void SetProgress(int progressPercentage)
        {
            if (this.InvokeRequired == true)
            {
                this.Invoke(new IntParameterDelegate(SetProgress), progressPercentage);
            }
            else
            {
                if (toolStripProgressBar1.Visible == false)
                {
                    toolStripProgressBar1.Visible = true;
                }

                toolStripProgressBar1.Value = progressPercentage;


                if(progressPercentage==0)
                {
                    toolStripProgressBar1.Visible = false;
                }
            }
        }



        private void RefreshFileView()
        {
            // The agent calls this from its own thread, and the file viewer may have no handle yet.
            if (this.InvokeRequired)
            {
                this.Invoke((ParameterlessDelegate)RefreshFileView);
                return;
            }
            // The file viewer is set up here the first time files arrive, if its tab has never
            // been opened.
            if (fileViewer._serviceTools == null)
            {
                fileViewer.SetupFileViewer(_serviceTools.GetInstalledServiceTools());
            } 

            fileViewer.RefreshFileView();

        }

        /// <summary>
        /// Runs on the thread started by StartAgentWorkflow and blocks there until
        /// StartAgentWorkflow returns. Every callback wired here is raised on that thread.
        /// </summary>
        private void StartAgentWorkflowThread()
        {
            AgentWorkflow agentWF = new AgentWorkflow(_userName, _serviceTools.GetInstalledServiceTools());

            agentWF.DRMUpdateDetected += UpdateScreenForNewDRMData;
            agentWF.SetProgress += SetProgress;
            agentWF.SetStatusMessage += SetStatusMessage;


            // Unlike RefreshFileView, news refresh is subscribed directly, not through the form's
            // Invoke.
            agentWF.NewsFilesDownloaded += newsViewer.RefreshNews;
            agentWF.FilesDownloaded += RefreshFileView;
            agentWF.WriteActivityLog += WriteActivity;

            agentWF.StartAgentWorkflow();
        }


        /// <summary>
        /// These delegate types let method groups be cast for Control.Invoke, which takes a
        /// Delegate.
        /// </summary>
        private delegate void BoolParameterDelegate(bool start);
        private delegate void DoubleStringParameterDelegate(string first, string second);
        private delegate void ParameterlessDelegate();

        /// <summary>
        /// Called from the workflow thread. The popup and the rebuild of the user controls both run
        /// on the UI thread, one after the other.
        /// </summary>
        private void UpdateScreenForNewDRMData()
        {
            Invoke(new DoubleStringParameterDelegate(DisplayPopupMessage), TranslationSupport.getText("MSGBOX_USERSETTINGS_HEADER"), TranslationSupport.getText("MSGBOX_USERSETTINGS"));
            
            this.Invoke((ParameterlessDelegate)PopulateUserControls);
        }

        private void SetConnectionStatus(bool connected)
        {
            // The connection check runs on its own thread; the icons are changed on the UI thread.
            if (this.InvokeRequired)
            {
                this.Invoke((BoolParameterDelegate)SetConnectionStatus, connected);
                return;
            }

            // The image replaced below is disposed, so each change does not keep a handle and a
            // file lock.
            Image oldImage = stripLabelConnectionStatus.Image;
            if (connected)
            {
                stripLabelConnectionStatus.ToolTipText = TranslationSupport.getText("STATUS_ICON_TIP_CONNECTED");
                // The icon file is loaded by relative path, so it is resolved against the
                // process's working directory.
                stripLabelConnectionStatus.Image = Image.FromFile("connected.gif");
            }
            else
            {
                stripLabelConnectionStatus.ToolTipText = TranslationSupport.getText("STATUS_ICON_TIP_DISCONNECTED");
                stripLabelConnectionStatus.Image = Image.FromFile("disconnected.gif");
            }
            if (oldImage != null)
                oldImage.Dispose();
            
            // The tray is updated after the status strip, so both always show the same state.
            SetSystemTrayConnectionStatus(connected);
           
        }

        private void SaveLastTimeConnectedToServer(bool connected)
        {
            // Called from the background connection check, where an exception would end the
            // program: a failure to record or log the change is kept in the error log instead.
            try
            {
                if (connected == true)
                {
                    // The decimal separator of the current culture is replaced with ".", so the
                    // stored value reads the same in every locale. For example, 45000,5 is stored
                    // as 45000.5.
                    UpdateUserDRMAttribute(_userName, "DSM", "LastTimeConnectedToServer", DateTime.Now.ToOADate().ToString().Replace(System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator, "."));
                    WriteActivity("DSM", "Connected to DSM");

                    // For non-distributor users, the last authentication is also recorded on the
                    // server, through the proxy created by the connection check.
                    if (ARM.GetUserInformation(_userName).IsDistributor == false)
                    {
                        sws.UpdateLastAuthentication(_userName, "DSM");
                    }
                }
                else
                {
                    WriteActivity("DSM", "Disconnected from DSM");
                }
            }
            catch (Exception ex)
            {
                ErrorLog.WriteToErrorLog("error saving the connection status: " + ex.Message + ": " + ex.InnerException);
            }

        }

        /// <summary>
        /// The ribbon button and the orb item share toggleConnection, so both always flip together.
        /// </summary>
        private void ribtnToggleConnection_Click(object sender, EventArgs e)
        {
            toggleConnection();    
        }

        private void orbMenuToggleConnection_Click(object sender, EventArgs e)
        {
            toggleConnection();
        }

        /// <summary>
        /// Sets _enableConnectionCheck and shows the opposite action on both buttons: true means
        /// "connected", so the buttons offer Disconnect. The orb item's text is what
        /// toggleConnection later reads to decide the next direction.
        /// </summary>
        public void ToggleConnectionButtons(bool connect)
        {

            _enableConnectionCheck = connect;

            if (connect == true)
            {
                ribtnToggleConnection.Image = Image.FromFile("Disconnect.png");
                ribtnToggleConnection.Text = TranslationSupport.getText("RBNPNL_BTN_DISCONNECT");
                orbMenuToggleConnection.Text = TranslationSupport.getText("RBNORB_BTN_DISABLE");
                orbMenuToggleConnection.Image = Image.FromFile("Disconnect.png");
            }
            else
            {
                ribtnToggleConnection.Image = Image.FromFile("Connect.png");
                ribtnToggleConnection.Text = TranslationSupport.getText("RBNPNL_BTN_CONNECT");
                orbMenuToggleConnection.Image = Image.FromFile("Connect.png");
                orbMenuToggleConnection.Text = TranslationSupport.getText("RBNORB_BTN_ENABLE");
            }

            SetSystemTrayConnectionButton(connect);



        }

        /// <summary>
        /// The direction comes from the orb item's text. If it equals the translated Enable text,
        /// the connection is off and gets started; otherwise it is stopped. The buttons are then
        /// flipped to match.
        /// </summary>
        private void toggleConnection()
        {
            bool startConnection = orbMenuToggleConnection.Text == TranslationSupport.getText("RBNORB_BTN_ENABLE");

            if (startConnection == true)
            {
                // If the connection is already up, only the icon is refreshed, without starting
                // another check.
                if (ConnectionActive == true)
                {
                    SetConnectionStatus(true);
                }
                else
                {
                    StartStopConnection(true);
                }
            }
            else
            {
                StartStopConnection(false);
                SetConnectionStatus(false);

                
            }

            ToggleConnectionButtons(startConnection);
            
        }
        #endregion

        /// <summary>
        /// Despite the control's name, this only hides the window through the host.
        /// </summary>
        private void orbMenuClose_Click(object sender, EventArgs e)
        {
            ToggleGUIWindow();
        }

        /// <summary>
        /// Hides every viewer, then shows the one whose name matches the new tab's Tag, as set in
        /// DisplayStrings. A Tag that matches no case leaves the area empty.
        /// </summary>
        private void ribbon1_ActiveTabChanged(object sender, EventArgs e)
        {
            
            
            fileViewer.Visible = false;
            userSettings.Visible = false;
            newsViewer.Visible = false;
            customerViewer.Visible = false;
            deviceViewer.Visible = false;
            errorLogViewer.Visible = false;

            string activeTab = ((Ribbon)sender).ActiveTab.Tag.ToString();

            switch (activeTab)
            {
                case "File Viewer":
                    // The file viewer is set up the first time its tab is opened, unless
                    // RefreshFileView already did it.
                    if (fileViewer._serviceTools == null)
                    {
                        fileViewer.SetupFileViewer(_serviceTools.GetInstalledServiceTools());
                    }         
                    fileViewer.RefreshFileView();
                    fileViewer.Visible = true;
                    break;
                case "User Settings":
                    userSettings.SetupUserSettings(_userName, _serviceTools.GetSetupServiceToolNames());
                    userSettings.Visible = true;
                    break;
                case "Dashboard":
                    newsViewer.RefreshNews();
                    newsViewer.Visible = true;
                    
                    break;
                case "Customer":
                    customerViewer.SetupCustomers();
                    customerViewer.Visible = true;
                    break;
                case "Device":
                    deviceViewer.SetupDevices();
                    deviceViewer.Visible = true;
                    break;
                case "Error Log":
                    //refresh the error log below
                    errorLogViewer.RefreshErrorLog();
                    errorLogViewer.Visible = true;
                    break;
            }
        }

        private delegate void ListPatchDataDelegate(List<PatchData> patchData);

        /// <summary>
        /// Called by LaunchApplication, off the UI thread. Tool paths are loaded on the calling
        /// thread, and only the control updates are marshaled.
        /// </summary>
        private void PopulateUserControlsFromBackground()
        {
            PopulateServiceTools();
            
            this.Invoke((ParameterlessDelegate)PopulateUserControls);
            
        }

        /// <summary>
        /// Wires a new LaunchApplication for this request. If the tool has a launch path, the
        /// window is hidden, the tool is patched, and then the tool is started. If it has no launch
        /// path, its installer is downloaded when an installation URL exists; otherwise an error is
        /// shown.
        /// </summary>
        public void SetLaunchApplication(string serviceTool)
        {
            launchApp = new LaunchApplication();
            launchApp.DownloadProgressChanged += SetProgress;
            launchApp.InstallationFileDownloadComplete += FinishInstallationFileDownload;
            launchApp.PopulateUserControls += PopulateUserControlsFromBackground;

            launchApp.WriteActivity += WriteError;
            launchApp.ServiceTool = serviceTool;
            ServiceToolPath stp = _serviceTools.GetSTPByName(serviceTool);

            //don't attempt to launch st no path is found
            if (stp.LaunchPath.Length > 0)
            {
                ToggleGUIWindow();

                // PatchServiceTool returns true only when it found the tool already running. In
                // that case no second instance is started.
                if (!PatchServiceTool(serviceTool, stp.LaunchPath))
                {
                    if (!launchApp.StartApplication(stp.LaunchPath, false, serviceTool))
                    {
                        // When the start fails, the error is shown and the window is brought back.
                        MessageBox.Show(TranslationSupport.getText("MSGBOX_LAUNCHAPPLICATION_ERROR"));
                        ToggleGUIWindow();
                    }
                }  
            }
            else
            {
                string downloadLink = stp.InstallationURL;

                // An empty installation URL means there is nothing to download, so only an error
                // naming the tool is shown.
                if (downloadLink.Length > 0)
                {
                    MessageBox.Show(serviceTool + " "+ TranslationSupport.getText("MSGBOX_STINSTALLER_TEXT"));

                    toolStripStatusLabel1.Text = TranslationSupport.getText("STATUS_LBL_INSTALLER");
                    toolStripStatusLabel1.Visible = true;
                    pnlProcessing.Visible = true;
                    pnlProcessing.BringToFront();
                    launchApp.DownloadAndRunInstallationPackage(downloadLink);
                }
                else
                {
                    MessageBox.Show(TranslationSupport.getText("MSGBOX_STINSTALLERERROR_TEXT") + "'" + serviceTool + "'");
                }

            }
        }

        /// <summary>
        /// Raised when a download ends. An empty file name means it failed. If that happens with an
        /// empty ServiceTool, the download was the framework installer and the program exits. An
        /// installer whose name contains DOTNETFX35INSTALL.EXE, compared case-blind through
        /// ToUpper, is run and the program exits. Any other installer is run after the window is
        /// hidden.
        /// </summary>
        private void FinishInstallationFileDownload(string fileName)
        {
            if (fileName == "")
            {
                if (launchApp.ServiceTool == "")
                {
                    MessageBox.Show(TranslationSupport.getText("MSGBOX_STINSTALLERDLERROR_TEXT") + " .NET 3.5 Framework. Please check network connection. DSM will now exit.");
                    Application.Exit();
                }

                toolStripStatusLabel1.Text = TranslationSupport.getText("STATUS_LBL_INSTALLERERROR");
                MessageBox.Show(TranslationSupport.getText("MSGBOX_STINSTALLERDLERROR_TEXT") + " " + launchApp.ServiceTool);
                WriteError("DSM", TranslationSupport.getText("MSGBOX_STINSTALLERDLERROR_TEXT") + " " + launchApp.ServiceTool, "LaunchApplication");
                // After a failed download, the buttons are recomputed; this re-enables the button
                // that ServiceToolButton_Click disabled.
                ShowSetupServiceToolLaunchButtons();
            }
            else if (fileName.ToUpper().Contains("DOTNETFX35INSTALL.EXE"))
            {
                MessageBox.Show(".NET 3.5 download has completed. Technician Dashboard will now close to allow the framework to install.");
                launchApp.StartApplication(fileName, true);
                Application.Exit();
            }
            else
            {
                toolStripStatusLabel1.Visible = false;
                toolStripProgressBar1.Visible = false;
                pnlProcessing.Visible = false;
                MessageBox.Show(TranslationSupport.getText("MSGBOX_STINSTALLERDLSUCCESS_TEXT"));
                
                ToggleGUIWindow();
                launchApp.StartApplication(fileName, true);
            }


            // The processing panel is hidden whatever the outcome.
            if (pnlProcessing.Visible == true)
            {
                pnlProcessing.Visible = false;
            }
        }


        /// <summary>
        /// The button's Tag supplies the tool name. Paths are reloaded first, so a tool installed
        /// since the last load is launched rather than installed again.
        /// </summary>
        private void ServiceToolButton_Click(object sender, EventArgs e)
        {
            
            PopulateServiceTools();
            
            string serviceTool = ((Button)sender).Tag.ToString();


            if (_serviceTools.GetSTPByName(serviceTool).LaunchPath.Length == 0)
            {
                ((Button)sender).Enabled = false;
                WriteActivity(serviceTool, "Launched Installer");
            }
            else
            {
                WriteActivity(serviceTool, "Launched Service Tool");
            }

            SetLaunchApplication(serviceTool);

        }


        /// <summary>
        /// Creates the proxy on first use. A failure is logged locally and then rethrown to the
        /// caller.
        /// </summary>
        private void WriteActivity(string serviceTool, string message)
        {
            try
            {

                if (sws == null)
                {
                    sws = new DSMInterface.SupportServiceInterface();
                }

                sws.WriteActivityLog(serviceTool, message, false);
            }
            catch (Exception ex)
            {
                ErrorLog.WriteToErrorLog("error writing activity log: " + ex.Message + ": " + ex.InnerException);
                throw ex;
            }
        }

        /// <summary>
        /// Same as WriteActivity, but passes an area and the error flag. LaunchApplication reports
        /// through this method.
        /// </summary>
        private void WriteError(string serviceTool, string message, string area)
        {
            try
            {


                if (sws == null)
                {
                    sws = new DSMInterface.SupportServiceInterface();
                }



                sws.WriteActivityLog(serviceTool, message, area, true);
            }
            catch (Exception ex)
            {
                ErrorLog.WriteToErrorLog("error writing activity log: " + ex.Message + ": " + ex.InnerException);
                throw ex;
            }

        }

        /// <summary>
        /// A user close only hides the window through the host. Closes for any other reason, such
        /// as Application.Exit, go ahead.
        /// </summary>
        private void frmDSMInterface_FormClosing(object sender, FormClosingEventArgs e)
        {


            if (e.CloseReason == CloseReason.UserClosing)
            {

                e.Cancel = true;
                ToggleGUIWindow();
            }
            
        }

        /// <summary>
        /// The list is reloaded after the modal dialog closes, so a new customer appears at once.
        /// </summary>
        private void ribtnAddCustomer_Click(object sender, EventArgs e)
        {
            Popups.Customer customer = new Popups.Customer();
            customer.ShowDialog();

            customerViewer.SetupCustomers();
        }

        private void ribtnEditCustomer_Click(object sender, EventArgs e)
        {
            string customerId = customerViewer.GetSelectedCustomer();

            // An empty id means no row is selected, so no dialog opens.
            if (customerId.Length == 0)
            {
                MessageBox.Show(TranslationSupport.getText("MSGBOX_EDITCUSTOMERERROR"));
                return;
            }

            Popups.Customer customer = new Popups.Customer(customerId);
            customer.ShowDialog();

            customerViewer.SetupCustomers();

        }

        private void ribtnAddDevice_Click(object sender, EventArgs e)
        {
            Popups.Device device = new Popups.Device();
            device.ShowDialog();

            deviceViewer.SetupDevices();

        }

        private void ribtnEditDevice_Click(object sender, EventArgs e)
        {
            DeviceViewer.DeviceKeys dk = deviceViewer.GetSelectedDevice();

            // No selected row gives null keys, so no dialog opens.
            if(dk == null)
            {
                MessageBox.Show(TranslationSupport.getText("MSGBOX_DEVICE_EMPTYROW"));
                return;
            }

            // A device is identified by its serial number together with its customer id.
            Popups.Device device = new Popups.Device(dk.SerialNumber, dk.CustomerID);
            device.ShowDialog();

            deviceViewer.SetupDevices();

        }

        private void ribtnViewDataChanges_Click(object sender, EventArgs e)
        {
            DataChangeView dcv = new DataChangeView();
            dcv.ShowDialog();
        }

        private void ribtnHelp_Click(object sender, EventArgs e)
        {
            // Process.Start with an address hands it to the shell, which opens it in the default
            // handler.
            System.Diagnostics.Process.Start("http://intranet.example/sites/global_service/miracal_main/project/global/dsm/default.aspx");
        }

        /// <summary>
        /// Runs each time the window is shown, except while _firstStart is true. If .NET 3.5 is
        /// missing, it starts the framework download. Otherwise it applies patches, rechecks
        /// authentication and reloads the service tools.
        /// </summary>
        private void frmDSMInterface_VisibleChanged(object sender, EventArgs e)
        {
            if (Visible && !_firstStart)
            {
                if(!DSMConfigurationData.DoesNET35FrameworkExist())
                {
                    // The ribbon and two of the launch buttons are locked while the installer
                    // downloads. FinishInstallationFileDownload then exits the program.
                    MessageBox.Show("The .NET 3.5 framework is not installed. Technician Dashboard will now download and install .NET 3.5. This is a large download and may take some time.\n\nEstimated Time:\n\nDial Up: 9 hours\nDSL/Cable (256k): 2 hours\nDSL/Cable (768k): 40 minutes\nT1: 20 minutes");

                    toolStripStatusLabel1.Text = TranslationSupport.getText("STATUS_LBL_INSTALLER");
                    toolStripStatusLabel1.Visible = true;
                    btnLarsII.Visible = false;
                    btnMiraCal.Visible = false;
                    ribbon1.Enabled = false;
                    pnlProcessing.Visible = true;
                    pnlProcessing.BringToFront();
                    launchApp = new LaunchApplication();
                    launchApp.DownloadProgressChanged += SetProgress;
                    launchApp.InstallationFileDownloadComplete += FinishInstallationFileDownload;
                    launchApp.PopulateUserControls += PopulateUserControlsFromBackground;
                    launchApp.WriteActivity += WriteError;
                    launchApp.DownloadAndRunInstallationPackage("http://updates.example/mc2autoupdate/Installers/dotnetfx35install.exe");
                }
                else
                {
                    List<PatchData> patchData = PatchDeployment.GetAvailablePatchFiles("DSM", ConfigurationData.STMPath);

                    if (patchData != null && patchData.Count > 0)
                    {
                        Patch(patchData);
                    }

                    // Without a user name, the authentication panel is shown and transfers stay
                    // off.
                    if (_userName == null || _userName == "")
                    {
                        // Authentication does not work if network does not exist
                        _transfersEnabled = false;
                        SetupAuthenticationControls(_transfersEnabled);
                    }
                    else if (Authentication.CheckAuthenticationPeriod(_userName) == false)
                    {
                        // When the authentication period has run out, transfers stay on only if
                        // the user uses up one past-due use.
                        _transfersEnabled = CheckPastDueUses();
                        SetupAuthenticationControls(_transfersEnabled);
                    }


                    if (_userName != null && _userName != "")
                    {
                        PopulateServiceTools();
                    }

                    ShowSetupServiceToolLaunchButtons();
                }
            }
        }

        /// <summary>
        /// The decision comes from the first patch only, because the loop breaks on it either way.
        /// If that patch is AutoApply, everything is applied; otherwise the user is asked once. For
        /// example, with a manual patch followed by an automatic one, answering No applies nothing.
        /// </summary>
        private void Patch(List<PatchData> patchFiles)
        {
            bool autoApply = false;
            if( patchFiles != null )
            {
                foreach(PatchData pd in patchFiles)
                {
                    if(pd.AutoApply)
                    {
                        autoApply = true;
                        break;
                    }
                    else
                    {
                        DialogResult result = MessageBox.Show(TranslationSupport.getText("MSGBOX_DSMPATCHAVAILABLE"), TranslationSupport.getText("MSGBOX_DSMPATCHAVAILABLE_HEADER"), MessageBoxButtons.YesNo);
                        if (result == DialogResult.Yes)
                        {
                            autoApply = true;
                        }
                        break;
                    }
                }
            }

            if (autoApply)
            {
                // While connected, the connection is switched through toggleConnection before the
                // patch message, so transfers stop before files change.
                if (!DSMTransferUtilities.ConnectionLost)
                {
                    toggleConnection();
                }

                MessageBox.Show(TranslationSupport.getText("MSGBOX_PATCHAVAILABLE"));
                int patcherPatchCount = 0;
                // Patcher.zip entries are applied here and marked deployed only on success. All
                // other patches are left for the host's RunDSMPatcher. With three patches, one of
                // them Patcher.zip, 3 - 1 = 2 > 0, so RunDSMPatcher is called. With only
                // Patcher.zip, it is not.
                foreach( PatchData pd in patchFiles)
                {
                    if (pd.PatchFileName == "Patcher.zip")
                    {
                        if (PatchDSMPatcher(pd.PatchRelativePath))
                        {
                            PatchDeployment.MarkPatchAsDeployed(pd.SequenceNumber);
                        }
                        patcherPatchCount++;
                    }
                }
                if (patchFiles.Count - patcherPatchCount > 0)
                    RunDSMPatcher();
            }
        }

        /// <summary>
        /// Extracts localdir\DSM\relativeDirectory\Patcher.zip into localdir. Only a DeployPatch
        /// result of 1 counts as success.
        /// </summary>
        private bool PatchDSMPatcher(string relativeDirectory)
        {
            string localdir = GetSTMPath();
            // first two parts of relative directory are already part of localdir
            string zippath = Path.Combine(localdir, "DSM\\" + relativeDirectory + "\\Patcher.zip");
            int result = PatchDeployment.DeployPatch(zippath, localdir, "", null);
            return result == 1;
        }

        /// <summary>
        /// Returns true only when a patch was chosen while the tool's process was running; patching
        /// stops at that point. When the tool is not ready, a message is shown and false is
        /// returned, so the launch still goes ahead unpatched. Each patch is either AutoApply or
        /// confirmed by the user.
        /// </summary>
        private bool PatchServiceTool(string ServiceTool, string LaunchPath)
        {
            List<PatchData> patchFiles = PatchDeployment.GetAvailablePatchFiles(ServiceTool, LaunchPath);
            bool toolIsRunning = false;

            if (patchFiles != null && patchFiles.Count > 0)
            {
                if (!PatchDeployment.IsSTReadyForPatch(ServiceTool))
                {
                    string reason = PatchDeployment.GetServiceToolPatchReason(ServiceTool);
                    if (reason != null && reason.Length > 0)
                    {
                        MessageBox.Show( "A patch is available, but will not be applied for the following reason: " + reason );
                    }
                    else
                    {
                        MessageBox.Show( "A patch is available, but the tool is not ready to be patched." );
                    }
                    return false;
                }
                string launchDirectory = Path.GetDirectoryName(LaunchPath);
                foreach (PatchData pd in patchFiles)
                {
                    bool applyPatch = false;

                    if (pd.AutoApply)
                    {
                        applyPatch = true;
                    }
                    else
                    {
                        DialogResult result = MessageBox.Show(TranslationSupport.getText("MSGBOX_PATCHAPPLYDIALOG"), TranslationSupport.getText("MSGBOX_DSMPATCHAVAILABLE_HEADER"), MessageBoxButtons.YesNo);
                        if (result == DialogResult.Yes)
                        {
                            applyPatch = true;
                        }
                    }

                    if (applyPatch)
                    {
                        // Patch file path: STMPath, then the tool name, then the patch's relative
                        // path, then its file name.
                        string patchpath = Path.Combine(Path.Combine(Path.Combine(ConfigurationData.STMPath, ServiceTool), pd.PatchRelativePath), pd.PatchFileName);
                        string launchfilename = Path.GetFileNameWithoutExtension(LaunchPath);
                        // Running processes are found by the launch file name without its
                        // extension; for example, C:\Tools\App.exe gives App.
                        Process[] runningprocesses = Process.GetProcessesByName(launchfilename);
                        if(runningprocesses.Length == 0)
                        {
                            int result = PatchDeployment.DeployPatch(patchpath, launchDirectory, pd.BatchFile, null);
                        
                            string message = "";
                            // -1 and -2 have their own messages, and any other code is shown with
                            // the number. Only 0 and 1 count as success, and only they mark the
                            // patch as deployed.
                            switch (result)
                            {
                                case -1:
                                    message = TranslationSupport.getText("MSGBOX_PATCHERROR_FILENOTFOUND");
                                    break;
                                case -2:
                                    message = TranslationSupport.getText("MSGBOX_PATCHERROR_NOBATCH");
                                    break;
                                case 0:
                                case 1:
                                    message =TranslationSupport.getText("MSGBOX_PATCHERROR_SUCCESS");
                                    break;
                                default:
                                    message = TranslationSupport.getText("MSGBOX_PATCHERROR_UNKNOWNCODE")+result;
                                    break;
                            }

                            if (result != 1 && result != 0)
                            {
                                MessageBox.Show(message);
                            }
                            else
                            {
                                PatchDeployment.MarkPatchAsDeployed(pd.SequenceNumber);
                            }

                        }
                        else
                        {
                            MessageBox.Show(launchfilename + TranslationSupport.getText("MSGBOX_PATCHERROR"));
                            toolIsRunning = true;
                            break;
                        }
                    }
                }
            }
            return toolIsRunning;
        }

        private void ribtnAuthenticateNow_Click(object sender, EventArgs e)
        {
            SetupAuthenticationPanelForRequestedUse();
        }

        /// <summary>
        /// ActiveTabChanged is unhooked while switching to the first tab, so the Dashboard case
        /// does not show the news view over the authentication panel. The whole ribbon is then
        /// disabled until authentication finishes.
        /// </summary>
        private void SetupAuthenticationPanelForRequestedUse()
        {
            pnlAuthentication.SetupFormForUser(_userName, true);
            pnlAuthentication.Visible = true;
            fileViewer.Visible = false;
            userSettings.Visible = false;
            newsViewer.Visible = false;
            customerViewer.Visible = false;
            deviceViewer.Visible = false;
            errorLogViewer.Visible = false;
            ribbon1.ActiveTabChanged -= new EventHandler(ribbon1_ActiveTabChanged);
            ribbon1.ActiveTab = ribbon1.Tabs[0];
            ribbon1.ActiveTabChanged += new EventHandler(ribbon1_ActiveTabChanged);

            ribbon1.Enabled = false;
        }

        /// <summary>
        /// The button is enabled again when customerViewer raises UpdateFilterStatus.
        /// </summary>
        private void ribtnClearCustomerFilter_Click(object sender, EventArgs e)
        {
            customerViewer.ClearFilter();
            ribtnClearCustomerFilter.Enabled = false;
        }

        /// <summary>
        /// The button is enabled again when deviceViewer raises UpdateFilterStatus.
        /// </summary>
        private void ribtnClearDeviceFilter_Click(object sender, EventArgs e)
        {
            deviceViewer.ClearFilter();
            ribtnClearDeviceFilter.Enabled = false;
        }

        /// <summary>
        /// Collects all filter boxes at once. A date is set only when its text parses; otherwise
        /// that field keeps the FilterData default.
        /// </summary>
        private void ribtnFileViewFilter_Click(object sender, EventArgs e)
        {
            // load all filters
            FileViewer.FilterData fd = new FileViewer.FilterData();
            fd.Name = fileViewName.TextBoxText;
            fd.FileType = fileViewType.TextBoxText;
            fd.Description = fileViewDescription.TextBoxText;
            fd.Description2 = fileViewDescription2.TextBoxText;
            fd.Version = fileViewVersion.TextBoxText;
            DateTime t;
            if ( DateTime.TryParse( fileViewStartDate.TextBoxText, out t) == true )
                fd.StartDate = t;
            if ( DateTime.TryParse( fileViewEndDate.TextBoxText, out t) == true )
                fd.EndDate = t;

            fileViewer.ApplyFilters(fd);
        }

        private void ribtnFileViewClearFilter_Click(object sender, EventArgs e)
        {
            // Any open edit in a box is ended before the boxes are emptied.
            fileViewName.EndEdit();
            fileViewType.EndEdit();
            fileViewDescription.EndEdit();
            fileViewDescription2.EndEdit();
            fileViewVersion.EndEdit();
            fileViewStartDate.EndEdit();
            fileViewEndDate.EndEdit();
            fileViewName.TextBoxText = "";
            fileViewType.TextBoxText = "";
            fileViewDescription.TextBoxText = "";
            fileViewDescription2.TextBoxText = "";
            fileViewVersion.TextBoxText = "";
            fileViewStartDate.TextBoxText = "";
            fileViewEndDate.TextBoxText = "";

            // Resets the viewer's filtering once the boxes are empty.
            fileViewer.ClearFilters();
        }

        private void FileFilter_TextChanged(object sender, EventArgs e)
        {
            // Every change in any filter box re-applies the whole filter set immediately.
            ribtnFileViewFilter_Click(sender, e);
            
        }

        private void UpdateCustomerFilterStatus(object sender, FilterEnabledArgs args)
        {
            // The viewer reports whether a filter is active, and the Clear button follows that
            // state.
            ribtnClearCustomerFilter.Enabled = args.IsEnabled();
        }

        private void UpdateDeviceFilterStatus(object sender, FilterEnabledArgs args)
        {
            // The viewer reports whether a filter is active, and the Clear button follows that
            // state.
            ribtnClearDeviceFilter.Enabled = args.IsEnabled();
        }

        /// <summary>
        /// Called by the host. Startup work runs first and message polling starts second; _allowUI
        /// is set last, so timer ticks cannot start checks before the user name and service tools
        /// are loaded.
        /// </summary>
        internal void initConnection()
        {
            InitialStartupWork();
            StartLookingForRequestMessages();

            // must be at end
            _allowUI = true;
        }

        /// <summary>
        /// Lets the host see whether initConnection has finished.
        /// </summary>
        internal bool allowUiDisplay()
        {
            return _allowUI;
        }
    }
}
