/*
 * Runs a repeating sync cycle on the calling thread until DSMTransferUtilities.ConnectionLost
 * becomes true. Each cycle checks for DRM updates through a shared SupportServiceInterface, then
 * runs file downloads, file uploads, a data upload and a data fetch, each under a one-shot timer
 * that sets DSMTransferUtilities.TimeoutExpired if it fires. The host's delegate fields are
 * forwarded to each transfer object without null checks, so all of them must be assigned before
 * StartAgentWorkflow is called. Between cycles the sleep doubles while no data is found and drops
 * back to 500 ms once data is found. An unexpected exception logs, resets the download semaphore
 * and restarts the workflow, while a second failure in a row exits the process.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using DSMUtilities;
using System.Windows.Forms;
using DSMInterface;

namespace BelraTix.Agent_Workflow
{
    public class AgentWorkflow
    {
        /// <summary>
        /// Limit for each transfer phase: 1000 * 60 * 1000 = 60,000,000 ms, which is 1000 minutes.
        /// </summary>
        private const int timerPeriod = 1000 * 60 * 1000;

        public delegate void DRMUpdateDetectedDelegate();
        public DRMUpdateDetectedDelegate DRMUpdateDetected;

        public delegate void SetStatusMessageDelegate(string message);
        public SetStatusMessageDelegate SetStatusMessage;

        public delegate void SetProgressDelegate(int progressPercentage);
        public SetProgressDelegate SetProgress;

        public delegate void FilesDownloadedDelegate();
        public NewsFilesDownloadedDelegate NewsFilesDownloaded;

        public delegate void NewsFilesDownloadedDelegate();
        public FilesDownloadedDelegate FilesDownloaded;

        public delegate void WriteActivityLogDelegate(string serviceTool, string message);
        public WriteActivityLogDelegate WriteActivityLog;

        TimerCallback timerDelegate;
        System.Threading.Timer timerTransferLimit;

        /// <summary>
        /// Static, so it is created lazily once and reused by every instance and across restarts
        /// after an error.
        /// </summary>
        static DSMInterface.SupportServiceInterface sws = null;

        // Attributes
        private bool _ErrorDetected = false;
        private const int startInterval   = 500;   // milliseconds
        private const int threshold       = 60000; // milliseconds
        /// <summary>
        /// Current sleep between cycles: it starts at 500 ms, doubles while no data is found and
        /// resets when data arrives.
        /// </summary>
        private       int _interval       = startInterval;

        /// <summary>
        /// Static, so constructing another AgentWorkflow replaces the user and tool paths seen by
        /// every instance.
        /// </summary>
        private static string            _userName     = null;
        private static ServiceToolPaths  _serviceTools = null;

        public AgentWorkflow(string userName, ServiceToolPaths serviceTools)
        {
            _userName     = userName;
            _serviceTools = serviceTools;
        }

        /// <summary>
        /// Blocks the calling thread for as long as the loop runs, so it needs a thread of its own.
        /// </summary>
        public  void StartAgentWorkflow()
        {
            timerDelegate = new TimerCallback(TransferTimeOutExpired);

            bool updatesAvailable;
            try
            {
                while (!DSMTransferUtilities.ConnectionLost)
                {
                    try
                    {
                        if (sws == null)
                        {
                            sws = new DSMInterface.SupportServiceInterface();
                        }
                        updatesAvailable = sws.DownloadDRMDataIfAvailable(_userName);
                        if (updatesAvailable)
                        {
                            DRMUpdateDetected.Invoke();                            
                        }
                    }
                    catch (WebException)
                    {
                        // Marking the connection lost makes the continue re-test the loop
                        // condition, which ends the loop, and the method returns normally.
                        DSMTransferUtilities.ConnectionLost = true;
                        continue;
                    }              

                    // Flags are cleared before each cycle so a timeout or data hit from the
                    // previous cycle does not carry over.
                    DSMTransferUtilities.TimeoutExpired = false;
                    DSMTransferUtilities.dataFound = false;
                    // Due time timerPeriod with period Infinite makes the timer fire at most once.
                    timerTransferLimit = new System.Threading.Timer(timerDelegate, null, timerPeriod, System.Threading.Timeout.Infinite);
                    BelraTix.File_Transfer.FileTransfer ft = new BelraTix.File_Transfer.FileTransfer();
                    ft.SetStatusMessage = new BelraTix.File_Transfer.FileTransfer.SetStatusMessageDelegate(SetStatusMessage.Invoke);
                    ft.SetProgress = new BelraTix.File_Transfer.FileTransfer.SetProgressDelegate(SetProgress.Invoke);
                    ft.NewsFilesDownloaded += new File_Transfer.FileTransfer.NewsFilesDownloadedDelegate(NewsFilesDownloaded.Invoke);
                    ft.FilesDownloaded += new File_Transfer.FileTransfer.FilesDownloadedDelegate(FilesDownloaded.Invoke);
                    // A non-empty pending download list means an earlier download was interrupted,
                    // so it is resumed instead of starting fresh downloads.
                    if (DSMTransferUtilities.ServiceToolDownloads != null && DSMTransferUtilities.ServiceToolDownloads.Count > 0)
                    {
                        ft.ResumeFileDownloads(_userName, _serviceTools);
                    }
                    else
                    {
                        ft.DoFileDownloads(_userName, _serviceTools);
                    }
                    // Disposing stops the timer, so it cannot set TimeoutExpired while a later
                    // phase is running.
                    timerTransferLimit.Dispose();

                    // Uploads are skipped if the connection dropped or FileRequest was set during
                    // downloads; the two data phases below use the same guard.
                    if (!DSMTransferUtilities.ConnectionLost && !DSMTransferUtilities.FileRequest)
                    {
                        DSMTransferUtilities.TimeoutExpired = false;
                        timerTransferLimit = new System.Threading.Timer(timerDelegate, null, timerPeriod, System.Threading.Timeout.Infinite);
                        BelraTix.File_Transfer.FileTransfer ul = new BelraTix.File_Transfer.FileTransfer();
                        ul.SetStatusMessage = new BelraTix.File_Transfer.FileTransfer.SetStatusMessageDelegate(SetStatusMessage.Invoke);
                        ul.SetProgress = new BelraTix.File_Transfer.FileTransfer.SetProgressDelegate(SetProgress.Invoke);
                        if (DSMTransferUtilities.ServiceToolUploads != null && DSMTransferUtilities.ServiceToolUploads.Count > 0)
                        {
                            ul.ResumeUploads(_userName);
                        }
                        else
                        {
                            ul.DoUploads(_userName, _serviceTools);
                        }
                        timerTransferLimit.Dispose();
                    }
                    // Clears the progress display after the file phases, before the data phases
                    // begin.
                    SetProgress.Invoke(0);

                    if (!DSMTransferUtilities.ConnectionLost && !DSMTransferUtilities.FileRequest)
                    {
                        DSMTransferUtilities.TimeoutExpired = false;
                        timerTransferLimit = new System.Threading.Timer(timerDelegate, null, timerPeriod, System.Threading.Timeout.Infinite);
                        Data_Transfer.DataTransfer dt = new Data_Transfer.DataTransfer();
                        dt.SetStatusMessage = new Data_Transfer.DataTransfer.SetStatusMessageDelegate(SetStatusMessage.Invoke);
                        dt.SetProgress = new Data_Transfer.DataTransfer.SetProgressDelegate(SetProgress.Invoke);
                        dt.UploadDataToServer(_userName);
                        timerTransferLimit.Dispose();
                    }
                    if (!DSMTransferUtilities.ConnectionLost && !DSMTransferUtilities.FileRequest)
                    {
                        DSMTransferUtilities.TimeoutExpired = false;
                        timerTransferLimit = new System.Threading.Timer(timerDelegate, null, timerPeriod, System.Threading.Timeout.Infinite);
                        Data_Transfer.DataTransfer dt = new Data_Transfer.DataTransfer();
                        dt.SetStatusMessage = new Data_Transfer.DataTransfer.SetStatusMessageDelegate(SetStatusMessage.Invoke);
                        dt.SetProgress = new Data_Transfer.DataTransfer.SetProgressDelegate(SetProgress.Invoke);
                        // Only this phase forwards WriteActivityLog, so that delegate is needed
                        // only once this phase runs.
                        dt.WriteActivityLog = new Data_Transfer.DataTransfer.WriteActivityLogDelegate(WriteActivityLog.Invoke);
                        dt.GetDataFromServer();
                        timerTransferLimit.Dispose();
                    }

                    // successful iteration of loop
                    // reset error flag
                    _ErrorDetected = false;

                    if (DSMTransferUtilities.dataFound)
                    {
                        _interval = startInterval;
                    }
                    else
                    {
                        // Doubling stops once the interval reaches the threshold: 500, 1000, ...
                        // 32000, then 64000 (32000 < 60000), after which 64000 is no longer below
                        // 60000, so the interval stays at 64000 ms.
                        if (_interval < threshold)
                        {
                            _interval *= 2;
                        }
                    }

                    // sleep
                    Thread.Sleep(_interval);
                }
            }
            catch (Exception ex)
            {
                ErrorLog.WriteToErrorLog("Error while running agent workflow: " + ex.Message + ": " + ex.InnerException);
                // if the error is repeated in the next
                // iteration then the application is closed
                if(_ErrorDetected)
                {
                    MessageBox.Show("An error has occured that has caused Technician Dashboard to close.");
                    // Ends the whole process with exit code 0 after the user dismisses the
                    // message.
                    Environment.Exit(0);
                }
                _ErrorDetected = true;

                // The failed phase skipped its Dispose; its limit timer must not set TimeoutExpired
                // during a later transfer.
                if (timerTransferLimit != null)
                    timerTransferLimit.Dispose();

                // reset the exclusive download lock and restart the agent workflow
                DSMTransferUtilities.ExclusiveDL = null;
                // A fresh semaphore with one free slot, so the restarted cycle can take the
                // download lock even if the failed phase still held it.
                DSMTransferUtilities.ExclusiveDL = new Semaphore(1, 1);
                // Restarts on the same thread by recursion; the timer callback and the loop are
                // set up again from the top.
                this.StartAgentWorkflow();

            }
        }

        // Timeout timer for all transfers
        private void TransferTimeOutExpired(object state)
        {
            // Runs on a thread-pool thread and only sets the shared flag; it does not halt the
            // transfer by itself.
            DSMTransferUtilities.TimeoutExpired = true;
        }
    }
}
