using System;
using System.ComponentModel;
using System.Linq;
using System.Net;
using System.Diagnostics;
using System.IO;

using DSMUtilities;
using DSMInterface.Utility;
using DSMInterface;

namespace BelraTix.Utility
{
    /// <summary>
    /// Class that utilizes launches the DSM installer as well as installed applications
    /// </summary>
    class LaunchApplication
    {
        // delegates and class variables       
        #region Class Functions

        #region delegates

        /// <summary>
        /// Called to reload user controls.
        /// </summary>
        public delegate void PopulateUserControlsDelegate();

        /// <summary>
        /// Called to finish installation file download.
        /// </summary>
        /// <param name="filePath">The file path.</param>
        public delegate void FinishInstallationFileDownloadDelegate (String filePath);

        /// <summary>
        /// Called to update progress on the active download.
        /// </summary>
        /// <param name="progressPercentage">The progress percentage.</param>
        public delegate void SetProgressDelegate(int progressPercentage);

        /// <summary>
        /// Called to write data to the activity log.
        /// </summary>
        /// <param name="serviceTool">The service tool.</param>
        /// <param name="message">The message.</param>
        /// <param name="area">The area.</param>
        public delegate void WriteActivityLogDelegate(String serviceTool, String message, String area);

        #endregion

        #region delegate variables
        //null if not using GUI; if using GUI, then it points to the corresponding GUI method
        public PopulateUserControlsDelegate PopulateUserControls;        
        /// <summary>
        /// These delegates may be null. Every invocation in this class checks for null first.
        /// </summary>
        public FinishInstallationFileDownloadDelegate InstallationFileDownloadComplete;
        public SetProgressDelegate DownloadProgressChanged;
        public WriteActivityLogDelegate WriteActivity;
        #endregion

        /// <summary>
        /// Downloads the file and run installation package.
        /// </summary>
        /// <param name="installationPath">The installation path.</param>
        public void DownloadAndRunInstallationPackage(String installationPath)
        {
            // The download lands in the setup directory under the name taken from the URL.
            // Example: ".../pkg/setup.exe" becomes "<setup dir>\setup.exe", and WebClient
            // overwrites an existing file of that name.
            String installerFile = (Path.Combine( Utilities.GetSetupDirectory(), Path.GetFileName(installationPath)));
            WebClient installerClient = new WebClient();

            //Attach Events
                installerClient.DownloadProgressChanged += new DownloadProgressChangedEventHandler( Installer_DownloadProgressChanged );
                installerClient.DownloadFileCompleted += new AsyncCompletedEventHandler( Installer_DownloadFileCompleted );
                Uri installerUri = new Uri(installationPath);

                // This must be set before the download starts, because the completion handler
                // reads it. A second download started before the first completes replaces it.
                _installationFile = installerFile;
                // Returns at once. The result arrives later through
                // InstallationFileDownloadComplete.
                installerClient.DownloadFileAsync(installerUri, installerFile);
            
        }

        private string _installationFile = "";

        public string ServiceTool = "";

        /// <summary>
        /// Handles the Installer_DownloadFileCompleted event of the installerClient control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="DownloadFileCompletedEventArgs"/> instance containing the event data.</param>
        private void Installer_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            String downloadPath="";
            // On failure the callback receives "" instead of a path, so receivers must treat an
            // empty path as a failed download.
            if (e.Error != null)
            {
                downloadPath = "";
            }
            else
            {
                downloadPath = _installationFile;
            }

            // Cleared so a stale path is never reported for a later download.
            _installationFile = "";
            if (InstallationFileDownloadComplete != null)
                InstallationFileDownloadComplete(downloadPath);
        }


        /// <summary>
        /// Handles the DownloadProgressChanged event of the Installer control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="DownloadProgressChangedEventArgs"/> instance containing the event data.</param>
        private void Installer_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
                long totalreceived = e.TotalBytesToReceive;
                if (DownloadProgressChanged != null)
                    DownloadProgressChanged(e.ProgressPercentage);
        }


        /// <summary>
        /// Starts the application.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <param name="installer">if set to <c>true</c> [installer].</param>
        public bool StartApplication(String path, Boolean installer)
        {
            // Passing no service tool means no launch arguments are added.
            return StartApplication(path, installer, null);
        }

        /// <summary>
        /// Starts the application.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <param name="installer">if set to <c>true</c> [installer].</param>
        /// <param name="serviceTool">The service tool.</param>
        public bool StartApplication(String path, Boolean installer, String serviceTool)
        {
            bool successfulLaunch = true;

            ProcessStartInfo startInfo = new ProcessStartInfo();
            startInfo.FileName = path;

            // Installers keep the default working directory. Other applications start in their own
            // folder, so their relative paths resolve there.
            if (!installer)
            {
                startInfo.WorkingDirectory = Path.GetDirectoryName(path);
            }

            startInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Normal;

            // The match is case-insensitive through ToUpper, so "MiraCal" also matches. Any other
            // tool name gets no arguments.
            if (serviceTool != null && serviceTool.ToUpper() == "MIRACAL")
            {
                // Token to log into the MiraCAL service tool.
                String userName = DSMUtilities.Utilities.ConfigurationData.UserName;
                // The argument is "-ID:" followed by the user name, a space and the fixed key.
                // Example: user "tech1" gives "-ID:tech1" and then the key.
                startInfo.Arguments = "-ID:" + userName + " <LAUNCH_KEY>";
            
            }
            else if (serviceTool != null && serviceTool.ToUpper() == "LARS II")
            {
                // Launch token computed from the current date and time.
                startInfo.Arguments = LaunchToken.ComputeToken(DateTime.Now, "Lars II");
            }

            Process proc = new Process();
            proc.StartInfo = startInfo;

            // Exited is raised only when EnableRaisingEvents is true, so only installers trigger a
            // reload of the user controls when they exit.
            if (installer)
            {
                proc.EnableRaisingEvents = true;
                proc.Exited += new EventHandler(proc_Exited);
            }

            try
            {
                // Start throws, for example when the file is missing. That failure is reported
                // through the return value and the activity log rather than as an exception.
                proc.Start();
            }
            catch (Exception er)
            {
                // Apostrophes in the exception text are replaced with backticks before logging.
                if (WriteActivity != null)
                    WriteActivity("DSM", "Unable to launch " + path + ": " + er.Message.Replace('\'', '`'), "LaunchApplication");
                successfulLaunch = false;
            }

            return successfulLaunch;

        }

        /// <summary>
        /// Without a SynchronizingObject, Exited is raised on a thread-pool thread. The
        /// PopulateUserControls target therefore has to marshal to the UI thread itself.
        /// </summary>
        private void proc_Exited(object sender, EventArgs e)
        {
            // Reload the user controls
            if (PopulateUserControls != null)
                PopulateUserControls();
        }
        #endregion

    }
}
