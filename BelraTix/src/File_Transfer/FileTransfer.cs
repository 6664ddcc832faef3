/*
 * Downloads and uploads service tool files one at a time through the shared web client in
 * DSMTransferUtilities. Each public entry point waits on the process-wide ExclusiveDL semaphore
 * (count 1), fills a FileTransferInfo queue and subscribes the completion and progress handlers.
 * It then starts the first transfer. Each completion handler saves results, takes the next queued
 * file and starts it, so the batch runs as a chain of async callbacks. When the queue is empty or
 * a stop flag is set, the chain unsubscribes the handlers, reports status and releases the
 * semaphore. A one-shot timer per transfer cancels the client after a long stall. Downloads record
 * per-tool sequence numbers and software versions, which are written out when the batch finishes.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Net;
using DSMInterface;
using System.Xml;
using System.Collections;

namespace BelraTix.File_Transfer
{
    /// <summary>
    /// One instance carries the state of one batch (_currentFile, counters, flags), and the
    /// handlers read it across callbacks. The semaphore keeps a second batch from starting while
    /// one is in flight.
    /// </summary>
    class FileTransfer
    {
        #region variables
        private delegate void ParameterlessDelegate();
        /// <summary>
        /// The four public delegate fields below are invoked directly with no null check. A caller
        /// must assign them before starting any transfer.
        /// </summary>
        public delegate void SetStatusMessageDelegate(string message);
        public delegate void SetProgressDelegate(int progressPercentage);
        public delegate void NewsFilesDownloadedDelegate();
        public delegate void FilesDownloadedDelegate();
        
        /// <summary>
        /// Due time in milliseconds for the per-file timer: 6,000,000 ms is 100 minutes without a
        /// progress reset before the transfer is cancelled.
        /// </summary>
        private const int timerPeriod = 6000000;

        /// <summary>
        /// The file now in flight. Every handler and save step reads it, so it must be set before
        /// DownloadCurrentFile or UploadCurrentFile runs and must not change until its completion
        /// handler has run.
        /// </summary>
        BelraTix.DSMServer.FileInformation _currentFile;
        private string _userName;
        /// <summary>
        /// Highest sequence number accepted in this batch for each upper-cased tool name and
        /// provider id pair. FinishFileDownloads persists these values.
        /// </summary>
        FileSequenceNumbers _sequenceNumbers;
        /// <summary>
        /// Latest software version per upper-cased tool name, taken only from files that advanced
        /// the tool's sequence number.
        /// </summary>
        Hashtable _softwareVersionNumbers;
        public SetStatusMessageDelegate SetStatusMessage;
        public SetProgressDelegate SetProgress;
        public NewsFilesDownloadedDelegate NewsFilesDownloaded;
        public FilesDownloadedDelegate FilesDownloaded;

        /// <summary>
        /// Static, so the repeated-failure check in myClient_DownloadFileCompleted spans all
        /// instances and batches.
        /// </summary>
        private static string _lastFileWithError = "";
        
        /// <summary>
        /// Created on first use in WriteError and then reused.
        /// </summary>
        DSMInterface.SupportServiceInterface sws;
        ServiceToolPaths _serviceTools;

        /// <summary>
        /// Replaced for every transfer and on every progress reset. StopFileTimeout disposes it
        /// when the transfer completes.
        /// </summary>
        System.Threading.Timer _fileTimeoutTimer;
        /// <summary>
        /// Built once in the constructor so that every timer created by this instance calls
        /// TransferTimeOutExpired.
        /// </summary>
        System.Threading.TimerCallback timerDelegate;

        /// <summary>
        /// When true, downloads go to the patch directory and skip the STMPath containment check.
        /// </summary>
        bool _patching = false;

        /// <summary>
        /// _count is the 1-based number of the transfer being started and _totalFiles the queue
        /// size at batch start. Together they form the "n/m" part of the status text.
        /// </summary>
        int _count = 0;
        int _totalFiles = 0;

        /// <summary>
        /// Both flags are read only in FinishFileDownloads, where they decide whether
        /// NewsFilesDownloaded and FilesDownloaded are raised.
        /// </summary>
        bool _newsFiles = false;
        bool _filesDownloaded = false;

        /// <summary>
        /// Set by any failed step. It selects the error status text at the end of the batch.
        /// </summary>
        bool _transferErrors = false;
        #endregion variables
        #region methods

        public FileTransfer()
        {
            timerDelegate = new System.Threading.TimerCallback(TransferTimeOutExpired);
        }

        /// <summary>
        /// Blocks until no other transfer holds ExclusiveDL. It then gathers server file lists for
        /// every set-up tool plus retries of earlier failures, and starts the download chain. It
        /// returns as soon as the first async download is started, while the semaphore is still
        /// held; FinishFileDownloads releases it later.
        /// </summary>
        public void DoFileDownloads(string userName, ServiceToolPaths serviceTools)
        {
            // The semaphore is created with one slot on first use by whichever entry point runs
            // first.
            if (Agent_Workflow.DSMTransferUtilities.ExclusiveDL == null)
                Agent_Workflow.DSMTransferUtilities.ExclusiveDL = new System.Threading.Semaphore(1, 1);
            // After this point every path must release the semaphore exactly once: the empty-queue
            // branch, the catch below, or the end of the chain.
            Agent_Workflow.DSMTransferUtilities.ExclusiveDL.WaitOne();
            _userName = userName;
            _serviceTools = serviceTools;

            // Fresh per batch, so sequence numbers and versions from an earlier batch are not
            // written again.
            _sequenceNumbers = new FileSequenceNumbers();
            _softwareVersionNumbers = new Hashtable();

            _newsFiles = false;
            _filesDownloaded = false;

            // Adds DSM itself to the tool list so that its own files are looked up like any other
            // tool's.
            string dsmPath = System.IO.Path.Combine(DSMUtilities.Utilities.ConfigurationData.STMPath, "DSM.exe");
            serviceTools.Add("DSM", dsmPath, null, true, true);
            if (Agent_Workflow.DSMTransferUtilities.ServiceToolDownloads == null)
                Agent_Workflow.DSMTransferUtilities.ServiceToolDownloads = new FileTransferInfo();

            //get setup service tools
            List<string> toolNames = serviceTools.GetSetupServiceToolNames();

            // The web service proxies are created lazily on the first transfer.
            if (Agent_Workflow.DSMTransferUtilities.dataTransferService == null)
                Agent_Workflow.DSMTransferUtilities.SetupWebServiceServers();

            // Tools with a null or empty launch path are skipped and get no server query.
            foreach (string toolName in toolNames)
            //get file and news data for each tool
            {
                ServiceToolPath path = serviceTools.GetSTPByName(toolName);
                if (path.LaunchPath != null && path.LaunchPath != "")
                {
                    // Returns null when the server call throws a WebException, so a failing server
                    // query for one tool skips that tool without stopping the batch.
                    BelraTix.DSMServer.FileInformation[] files = GetFileDataFromServer(toolName);
                    if (files != null && files.Length > 0)
                    {
                        if (Agent_Workflow.DSMTransferUtilities.ServiceToolDownloads == null)
                            Agent_Workflow.DSMTransferUtilities.ServiceToolDownloads = new FileTransferInfo();
                        Agent_Workflow.DSMTransferUtilities.ServiceToolDownloads.AddFileInformation(files);
                    }
                }
            }

            //load out of sequence files (retries from failed downloads)
            List<int> outOfSequenceList = DSMUtilities.Utilities.GetOutOfSequenceFiles();
            // Each sequence number is fetched individually. A thrown exception ends the whole
            // method through the rethrow below.
            foreach (int sequenceNumber in outOfSequenceList)
            {
                BelraTix.DSMServer.FileInformation outOfSequenceFile = null;
                try
                {
                    outOfSequenceFile = GetOutOfSequenceFile(sequenceNumber);
                }
                catch
                {
                    // No download starts, so the semaphore taken above is given back here.
                    Agent_Workflow.DSMTransferUtilities.ExclusiveDL.Release();
                    throw;
                }
                // No file, or a file with a null name, is taken to mean the server returned
                // nothing for that sequence number, and it is skipped.
                if (outOfSequenceFile != null && outOfSequenceFile.fileName != null)
                {
                    Agent_Workflow.DSMTransferUtilities.ServiceToolDownloads.AddFileInformation(outOfSequenceFile);             
                    Agent_Workflow.DSMTransferUtilities.ServiceToolDownloads.AddOutOfSequenceFile(outOfSequenceFile);
                }
            }
            
            // An empty queue means nothing to do. The else branch gives the semaphore back at
            // once.
            if (Agent_Workflow.DSMTransferUtilities.ServiceToolDownloads != null && Agent_Workflow.DSMTransferUtilities.ServiceToolDownloads.Count > 0)
            {
                Agent_Workflow.DSMTransferUtilities.dataFound = true;
                // The total is captured before the first dequeue, so the status shows 1/N for the
                // first of N queued entries.
                _totalFiles = Agent_Workflow.DSMTransferUtilities.ServiceToolDownloads.Count;
                _currentFile = Agent_Workflow.DSMTransferUtilities.ServiceToolDownloads.GetNextFileInformation();
                //download first file
                Agent_Workflow.DSMTransferUtilities.myClient.DownloadFileCompleted += new System.ComponentModel.AsyncCompletedEventHandler(myClient_DownloadFileCompleted);
                Agent_Workflow.DSMTransferUtilities.myClient.DownloadProgressChanged += new DownloadProgressChangedEventHandler(myClient_DownloadProgressChanged);
                _transferErrors = false;
                _count = 0;
                DownloadCurrentFile();
            }
            else
            {
                // Clearing FileRequest here and in FinishFileDownloads means no pending request
                // stays set after a download attempt.
                Agent_Workflow.DSMTransferUtilities.FileRequest = false;
                Agent_Workflow.DSMTransferUtilities.ExclusiveDL.Release();
            }
        }

        /// <summary>
        /// Continues a download queue left in ServiceToolDownloads by a chain that stopped early.
        /// Sequence numbers, versions and counters gathered by this instance are kept, so they are
        /// still written when the resumed chain finishes.
        /// </summary>
        public void ResumeFileDownloads(string userName, ServiceToolPaths serviceTools)
        {
            Agent_Workflow.DSMTransferUtilities.dataFound = true;
            if (Agent_Workflow.DSMTransferUtilities.ExclusiveDL == null)
                Agent_Workflow.DSMTransferUtilities.ExclusiveDL = new System.Threading.Semaphore(1, 1);
            Agent_Workflow.DSMTransferUtilities.ExclusiveDL.WaitOne();
            _userName = userName;
            if (Agent_Workflow.DSMTransferUtilities.dataTransferService == null)
                Agent_Workflow.DSMTransferUtilities.SetupWebServiceServers();

            // Kept when they already exist, so values from the interrupted part of the batch are
            // not lost.
            if (_sequenceNumbers == null) _sequenceNumbers = new FileSequenceNumbers();
            if (_softwareVersionNumbers == null) _softwareVersionNumbers = new Hashtable();

            _newsFiles = false;
            _filesDownloaded = false;

            if (Agent_Workflow.DSMTransferUtilities.ServiceToolDownloads != null && Agent_Workflow.DSMTransferUtilities.ServiceToolDownloads.Count > 0)
            {
                // _totalFiles is 0 only when this instance has not counted a batch yet. Otherwise
                // the counter continues: with 3 of 10 done, the next status reads 4/10.
                if (_totalFiles == 0)
                {
                    _totalFiles = Agent_Workflow.DSMTransferUtilities.ServiceToolDownloads.Count;
                    _count = 0;
                }
                _currentFile = Agent_Workflow.DSMTransferUtilities.ServiceToolDownloads.GetNextFileInformation();
                //download first file
                Agent_Workflow.DSMTransferUtilities.myClient.DownloadFileCompleted += new System.ComponentModel.AsyncCompletedEventHandler(myClient_DownloadFileCompleted);
                Agent_Workflow.DSMTransferUtilities.myClient.DownloadProgressChanged += new DownloadProgressChangedEventHandler(myClient_DownloadProgressChanged);
                _transferErrors = false;
                DownloadCurrentFile();
            }
            else
            {
                Agent_Workflow.DSMTransferUtilities.FileRequest = false;
                Agent_Workflow.DSMTransferUtilities.ExclusiveDL.Release();
            }
        }

        /// <summary>
        /// Builds the upload queue from each set-up tool's local upload list and starts the async
        /// upload chain. As with downloads, the semaphore stays held until
        /// myClient_UploadFileCompleted reaches the end of the queue.
        /// </summary>
        public void DoUploads(string userName, ServiceToolPaths serviceTools)
        {
            if (Agent_Workflow.DSMTransferUtilities.ExclusiveDL == null)
                Agent_Workflow.DSMTransferUtilities.ExclusiveDL = new System.Threading.Semaphore(1, 1);
            Agent_Workflow.DSMTransferUtilities.ExclusiveDL.WaitOne();
            _userName = userName;
            _serviceTools = serviceTools;

            if (Agent_Workflow.DSMTransferUtilities.ServiceToolUploads == null)
                Agent_Workflow.DSMTransferUtilities.ServiceToolUploads = new FileTransferInfo();

            if (Agent_Workflow.DSMTransferUtilities.dataTransferService == null)
                Agent_Workflow.DSMTransferUtilities.SetupWebServiceServers();

            //get upload queue files for all the service tools
            List<string> toolNames = serviceTools.GetSetupServiceToolNames();
           
            // Only tools with a non-empty launch path contribute queued files.
            foreach (string toolName in toolNames)
            {
                ServiceToolPath path = serviceTools.GetSTPByName(toolName);
                if (path.LaunchPath != null && path.LaunchPath != "")
                {
                    BelraTix.DSMServer.FileInformation[] files = GetUploadQueueFiles(toolName);

                    if (files != null && files.Length > 0)
                    {
                        if (Agent_Workflow.DSMTransferUtilities.ServiceToolUploads == null)
                            Agent_Workflow.DSMTransferUtilities.ServiceToolUploads = new FileTransferInfo();

                        Agent_Workflow.DSMTransferUtilities.ServiceToolUploads.AddFileInformation(files);
                    }
                }
            }          
            

            // With no queued uploads the semaphore is released immediately, and no handlers are
            // subscribed.
            if (Agent_Workflow.DSMTransferUtilities.ServiceToolUploads != null && Agent_Workflow.DSMTransferUtilities.ServiceToolUploads.Count > 0)
            {
                Agent_Workflow.DSMTransferUtilities.dataFound = true;
                _currentFile = Agent_Workflow.DSMTransferUtilities.ServiceToolUploads.GetNextFileInformation();
                //upload first file
                Agent_Workflow.DSMTransferUtilities.myClient.UploadFileCompleted += new UploadFileCompletedEventHandler(myClient_UploadFileCompleted);
                Agent_Workflow.DSMTransferUtilities.myClient.UploadProgressChanged += new UploadProgressChangedEventHandler(myClient_UploadProgressChanged);
                _transferErrors = false;
                _count = 0;
                // The total is taken after the first file is dequeued, so it reads the queue size
                // minus one.
                _totalFiles = Agent_Workflow.DSMTransferUtilities.ServiceToolUploads.Count;
                UploadCurrentFile();
            }
            else
            {
                Agent_Workflow.DSMTransferUtilities.ExclusiveDL.Release();
            }
        }

        /// <summary>
        /// Restarts an upload queue left in ServiceToolUploads. _count and _totalFiles are not
        /// reset, so the status counter continues from where the earlier chain stopped.
        /// </summary>
        public void ResumeUploads(string userName)
        {
            Agent_Workflow.DSMTransferUtilities.dataFound = true;
            if (Agent_Workflow.DSMTransferUtilities.ExclusiveDL == null)
                Agent_Workflow.DSMTransferUtilities.ExclusiveDL = new System.Threading.Semaphore(1, 1);
            Agent_Workflow.DSMTransferUtilities.ExclusiveDL.WaitOne();
            _userName = userName;
            if (Agent_Workflow.DSMTransferUtilities.dataTransferService == null)
                Agent_Workflow.DSMTransferUtilities.SetupWebServiceServers();

            
            if (Agent_Workflow.DSMTransferUtilities.ServiceToolUploads != null && Agent_Workflow.DSMTransferUtilities.ServiceToolUploads.Count > 0)
            {
                _currentFile = Agent_Workflow.DSMTransferUtilities.ServiceToolUploads.GetNextFileInformation();
                //upload first file
                Agent_Workflow.DSMTransferUtilities.myClient.UploadFileCompleted += new UploadFileCompletedEventHandler(myClient_UploadFileCompleted);
                Agent_Workflow.DSMTransferUtilities.myClient.UploadProgressChanged += new UploadProgressChangedEventHandler(myClient_UploadProgressChanged);
                _transferErrors = false;
                UploadCurrentFile();
            }
            else
            {
                Agent_Workflow.DSMTransferUtilities.ExclusiveDL.Release();
            }
        }

        /// <summary>
        /// A server exception is not caught here. DoFileDownloads catches it, releases the
        /// semaphore and rethrows.
        /// </summary>
        private BelraTix.DSMServer.FileInformation GetOutOfSequenceFile(int sequenceNumber)
        {
            return Agent_Workflow.DSMTransferUtilities.fileTransferService.GetFileBySequenceNumber(sequenceNumber);
        }
        
        /// <summary>
        /// Starts one async download, or handles an entry that needs no transfer. A metadata-only
        /// entry and an entry with a rejected path both move straight on to the next file by
        /// calling this method again. Each such entry therefore adds a stack frame until a real
        /// download starts or the chain finishes.
        /// </summary>
        private void DownloadCurrentFile()
        {
            // When downloadFile is false only the metadata is stored through SaveFileData, and
            // nothing is fetched from the server.
            if (_currentFile.downloadFile)
            {
                // Specify a URI to a resource to download.
                Uri serverFile = new Uri(_currentFile.fullServerPath);

                // Specify a local file to receive the downloaded resource.
                string localFile = GetCurrentFilePath();

                // This check is needed because GetCurrentFilePath combines server-supplied parts,
                // and a rooted or ".." relative path could point outside STMPath.
                if (!IsLocalPathAllowed(localFile))
                {
                    // The rejected file is reported and counted as a batch error. The chain then
                    // goes on, like after a failed download.
                    Agent_Workflow.DSMTransferUtilities.dataFound = false;
                    string errorMessage = "Error: Unable to download file `" + _currentFile.fileName + "`";
                    WriteError(errorMessage, "File Download");
                    _transferErrors = true;
                    ErrorLog.WriteToErrorLog(errorMessage + " : local path is outside of the service tool folder");

                    if (Agent_Workflow.DSMTransferUtilities.ServiceToolDownloads.Count > 0 && !Agent_Workflow.DSMTransferUtilities.ConnectionLost && !Agent_Workflow.DSMTransferUtilities.TimeoutExpired)
                    {
                        _currentFile = Agent_Workflow.DSMTransferUtilities.ServiceToolDownloads.GetNextFileInformation();
                        DownloadCurrentFile();
                    }
                    else
                    {
                        FinishFileDownloads();
                    }
                    return;
                }

                // Server-side subfolders are created locally on demand before the client writes
                // the file.
                if (!Directory.Exists(System.IO.Path.GetDirectoryName(localFile)))
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(localFile));
                }

                // Counted only when a transfer really starts. With 5 queued entries of which 2 are
                // metadata-only, the last status reads 3/5.
                _count++;

                SetStatusMessage(TranslationSupport.getText("STATUS_LBL_DOWNLOADFILE") + "'" + _currentFile.fileName + "' " + _count + "/" + _totalFiles);
                // A one-shot timer (period Infinite) is armed before the download starts, so a
                // stalled transfer is cancelled even if no progress event ever arrives.
                _fileTimeoutTimer = new System.Threading.Timer(timerDelegate, true, timerPeriod, Timeout.Infinite);
                // Returns at once. The client later raises myClient_DownloadFileCompleted, which
                // continues the chain.
                Agent_Workflow.DSMTransferUtilities.myClient.DownloadFileAsync(serverFile, localFile);
            }
            else
            {
                try
                {
                    // A database failure here must not escape, or the chain would stop with the
                    // semaphore still held.
                    SaveFileData();
                }
                catch (Exception)
                {
                    // As in the download completion handler: the database error is already in the
                    // error log, the batch is marked as failed and the chain goes on.
                    _transferErrors = true;
                }
                if (Agent_Workflow.DSMTransferUtilities.ServiceToolDownloads.Count > 0 && !Agent_Workflow.DSMTransferUtilities.ConnectionLost && !Agent_Workflow.DSMTransferUtilities.TimeoutExpired)
                {
                    _currentFile = Agent_Workflow.DSMTransferUtilities.ServiceToolDownloads.GetNextFileInformation();
                    DownloadCurrentFile();
                }
                else
                {
                    FinishFileDownloads();
                }
            }
        }

        /// <summary>
        /// Maps the current file to its local target. A regular file goes to
        /// STMPath\tool\relativePath\fileName. For example, C:\STM, "ToolA", "data" and "a.txt"
        /// give C:\STM\ToolA\data\a.txt. An on-demand file uses the localPath sent with it, and
        /// patching keeps only the file name inside the patch directory.
        /// </summary>
        private string GetCurrentFilePath()
        {
            string localFile = "";

            //if the current file is not an on demand file.
            if (!_currentFile.onDemand)
            {
                string toolFolder = System.IO.Path.Combine(DSMUtilities.Utilities.ConfigurationData.STMPath, _currentFile.serviceTool);
                // Path.Combine drops earlier parts when a later part is rooted, so a rooted
                // relativePath escapes toolFolder. IsLocalPathAllowed catches that case.
                string localPath = System.IO.Path.Combine(toolFolder, _currentFile.relativePath);
                localFile = System.IO.Path.Combine(localPath, _currentFile.fileName);
            }
            else
            {
                localFile = _currentFile.localPath;
            }
            
            string file = System.IO.Path.GetFileName(localFile);
            if (_patching)
            {
                localFile = System.IO.Path.Combine(DSMUtilities.Utilities.GetPatchDirectory(), file);
            }
            return localFile;
        }

        /// <summary>
        /// Accepts a path only when its full form lies inside STMPath. On-demand and patch targets
        /// are not checked.
        /// </summary>
        private bool IsLocalPathAllowed(string localFile)
        {
            if (_currentFile.onDemand || _patching)
                return true;
            string stmPath = DSMUtilities.Utilities.ConfigurationData.STMPath;
            // The base gets exactly one trailing separator so that a sibling folder sharing a
            // prefix is refused: C:\STM2\x does not start with C:\STM\. An empty STMPath falls
            // back to the current directory.
            string basePath = System.IO.Path.GetFullPath(string.IsNullOrEmpty(stmPath) ? "." : stmPath).TrimEnd(System.IO.Path.DirectorySeparatorChar, System.IO.Path.AltDirectorySeparatorChar) + System.IO.Path.DirectorySeparatorChar;
            // GetFullPath resolves ".." segments before the compare. The compare ignores case, as
            // Windows paths do.
            return System.IO.Path.GetFullPath(localFile).StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Starts one async upload of the current file's local path to the configured upload site.
        /// The target folder is passed as the serverPath query value, which is set on the shared
        /// client for each file.
        /// </summary>
        private void UploadCurrentFile()
        {
            Uri uploadUri = new Uri(DSMUtilities.Utilities.ConfigurationData.FileUploadSite);
            NameValueCollection nvc = new NameValueCollection();
            
            // relativePath is the tool name joined with the queued ServerPath, as built in
            // GetUploadQueueFiles.
            nvc.Add("serverPath", _currentFile.relativePath);

            _count++;
            SetStatusMessage(TranslationSupport.getText("STATUS_LBL_UPLOADFILE") + "'" + _currentFile.fileName + "' " + _count + "/" + _totalFiles);
            Agent_Workflow.DSMTransferUtilities.myClient.QueryString = nvc;

            //set file transfer timeout
            _fileTimeoutTimer = new System.Threading.Timer(timerDelegate, true, timerPeriod, Timeout.Infinite);
            Agent_Workflow.DSMTransferUtilities.myClient.UploadFileAsync(uploadUri, _currentFile.localPath);
        }
        
        /// <summary>
        /// Only exact multiples of 10 percent restart the timer and update the progress display. A
        /// transfer whose reported percentage jumps over a multiple does not reset the timeout at
        /// that step.
        /// </summary>
        void myClient_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            Int32 percent = e.ProgressPercentage;
            if (percent % 10 == 0)
            {
                // Resetting disposes the old timer and arms a new one, so the full period starts
                // again from this event.
                ResetFileTimeout();
                SetProgress(percent);
            }
        }
        
        /// <summary>
        /// Ends one download. A failure is logged and the file is queued for retry; on success the
        /// data is saved. The handler then starts the next file or finishes the batch.
        /// </summary>
        void myClient_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            // The timer is disposed first so that it cannot cancel the client while the next file
            // is being set up.
            StopFileTimeout();
            if (e.Error != null)
            {
                Agent_Workflow.DSMTransferUtilities.dataFound = false;
                // The activity log gets only one entry for a file that keeps failing on repeated
                // tries. The field is static, so this holds across instances and batches. The
                // batch is marked as failed every time.
                _transferErrors = true;
                if (_lastFileWithError != _currentFile.fileName)
                {
                    string errorMessage = "Error: Unable to download file `" + _currentFile.fileName + "`";
                    WriteError(errorMessage, "File Download");
                    ErrorLog.WriteToErrorLog("Error: Unable to download file `" + _currentFile.fileName + "` : " + e.Error.Message + ": " + e.Error.InnerException + ": " + e.Error.StackTrace);
                    _lastFileWithError = _currentFile.fileName;
                }

                //if the file is not on  demand then set it to be retried on the next file transfer manager cycle
                if (!_currentFile.onDemand)
                {
                    // Requeued through AddOutOfSequenceFile, so the next DoFileDownloads fetches
                    // it again by sequence number. On-demand files are not retried.
                    Agent_Workflow.DSMTransferUtilities.ServiceToolDownloads.AddOutOfSequenceFile(_currentFile);
                }
            }
            else
            {
                try
                {
                    SaveFileData();
                }
                catch (Exception)
                {
                    // The database error is already in the error log. The batch is marked as
                    // failed and the chain goes on, so it still ends in FinishFileDownloads, which
                    // releases the semaphore.
                    _transferErrors = true;
                }
            }

            // TimeoutExpired is set by the timer callback and ConnectionLost elsewhere. Either one
            // ends the chain after the current file, and any remaining entries stay queued for
            // ResumeFileDownloads.
            if (Agent_Workflow.DSMTransferUtilities.ServiceToolDownloads.Count > 0 && !Agent_Workflow.DSMTransferUtilities.ConnectionLost && !Agent_Workflow.DSMTransferUtilities.TimeoutExpired)
            {
                _currentFile = Agent_Workflow.DSMTransferUtilities.ServiceToolDownloads.GetNextFileInformation();
                DownloadCurrentFile();
            }
            else
            {
                FinishFileDownloads();
            }
        }

        /// <summary>
        /// Records a finished download. For a regular file this stores its metadata row, advances
        /// the batch's sequence number and version for the tool, clears at-risk status and applies
        /// a remove request. On-demand files only set the downloaded flag.
        /// </summary>
        private void SaveFileData()
        {
            // Set for on-demand and metadata-only entries too, so FilesDownloaded is raised after
            // any saved entry.
            _filesDownloaded = true;
            //only save data to database if it is not an on demand file
            if (!_currentFile.onDemand)
            {
                SaveFileMetaData();

                // The first file of a tool/provider pair in this batch seeds the stored value with
                // the larger of its own number and the configured one. For example, with 40
                // configured, a file numbered 37 seeds 40 and then fails the >= test below, so it
                // changes neither number nor version. A file numbered 45 seeds 45 and passes.
                if (!_sequenceNumbers.ServiceToolExists(_currentFile.serviceTool.ToUpper(), _currentFile.serviceProviderID))
                {
                    int seqNumber = FileSequenceNumbers.GetSequenceNumberFromConfig(_currentFile.serviceTool, _currentFile.serviceProviderID);
                    if (_currentFile.sequenceNumber > seqNumber)
                    {
                        _sequenceNumbers.AddSequenceNumber(_currentFile.sequenceNumber, _currentFile.serviceTool.ToUpper(), _currentFile.serviceProviderID);
                    }
                    else
                    {
                        _sequenceNumbers.AddSequenceNumber(seqNumber, _currentFile.serviceTool.ToUpper(), _currentFile.serviceProviderID);
                    }
                }
                // Files arrive in any order, so the stored number only moves up. A later, smaller
                // number leaves both the sequence number and the version as they are.
                if (_currentFile.sequenceNumber >= _sequenceNumbers.GetSequenceNumber(_currentFile.serviceTool.ToUpper(), _currentFile.serviceProviderID))
                {
                    _sequenceNumbers.AddSequenceNumber(_currentFile.sequenceNumber, _currentFile.serviceTool.ToUpper(), _currentFile.serviceProviderID);
                    // An empty version string leaves the version recorded earlier in the batch
                    // unchanged.
                    if (_currentFile.softwareVersionNumber != "")
                    {
                        if (!_softwareVersionNumbers.Contains(_currentFile.serviceTool.ToUpper()))
                        {
                            _softwareVersionNumbers.Add(_currentFile.serviceTool.ToUpper(), _currentFile.softwareVersionNumber);
                        }
                        else
                        {
                            _softwareVersionNumbers[_currentFile.serviceTool.ToUpper()] = _currentFile.softwareVersionNumber;
                        }
                    }
                }

                // Success takes the file off the at-risk list that FinishFileDownloads saves.
                if (Agent_Workflow.DSMTransferUtilities.ServiceToolDownloads.IsAtRiskFile(_currentFile.sequenceNumber))
                {
                    Agent_Workflow.DSMTransferUtilities.ServiceToolDownloads.RemoveAtRiskFile(_currentFile.sequenceNumber);
                }

                // A remove entry deletes the local file and then the rows that SaveFileMetaData
                // has just written. The local file is deleted only if its path passes the same
                // containment check as downloads.
                if (_currentFile.remove)
                {
                    string currentFilePath = GetCurrentFilePath();
                    if (IsLocalPathAllowed(currentFilePath) && File.Exists(currentFilePath))
                    {
                        File.Delete(currentFilePath);
                    }
                    DeleteFileData(_currentFile.fileName, _currentFile.serviceTool);
                }
            }
        }

        /// <summary>
        /// Same 10-percent rule as the download progress handler.
        /// </summary>
        void myClient_UploadProgressChanged(object sender, UploadProgressChangedEventArgs e)
        {
            Int32 percent = e.ProgressPercentage;
            if (percent % 10 == 0)
            {
                ResetFileTimeout();
                SetProgress(percent);
            }
        }

        /// <summary>
        /// Ends one upload. A failed file is logged and kept in the local upload queue; a sent file
        /// is cleared from it and registered on the server. The handler then starts the next upload
        /// or ends the batch.
        /// </summary>
        void myClient_UploadFileCompleted(object sender, UploadFileCompletedEventArgs e)
        {
            StopFileTimeout();
            //save the file details.
            if (e.Error != null)
            {
                string errorMessage = "Error: Unable to upload file `" + _currentFile.fileName + "`";
                WriteError(errorMessage, "DSM File Upload");
                ErrorLog.WriteToErrorLog("Error: Unable to upload file `" + _currentFile.fileName + "` : " + e.Error.Message + ": " + e.Error.InnerException + ": " + e.Error.StackTrace);
                // The file is not removed from the local queue on failure, so the next DoUploads
                // picks it up again.
                _transferErrors = true;
            }
            else
            {
                string message = "Success: Uploaded File `" + _currentFile.fileName + "`";
                DSMUtilities.Utilities.ClearFileFromUploadQueue(_currentFile.serviceTool, _currentFile.fileName);
                // An OLE Automation date is stored with a "." decimal separator whatever the
                // current culture, so a saved value such as 45000,5 on a comma-culture machine is
                // written as 45000.5. Each uploaded file's tool gets its own last upload date.
                DSMUtilities.Utilities.UpdateFileTransferAttribute(_currentFile.serviceTool, "LastUploadDate", DateTime.Now.ToOADate().ToString().Replace(System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator, "."));
                Agent_Workflow.DSMTransferUtilities.dataTransferService.SetFileUploadData(_userName, _currentFile.fileName, _currentFile.serviceTool);
                // Strips the tool name that GetUploadQueueFiles put in front, then one leading
                // separator. For example, "ToolA\sub\f" becomes "\sub\f" and then "sub\f".
                string relativePath = _currentFile.relativePath.Remove(0, _currentFile.serviceTool.Length);
                if (relativePath.StartsWith("\\") || relativePath.StartsWith("/"))
                    relativePath = relativePath.Remove(0, 1);
                Agent_Workflow.DSMTransferUtilities.dataTransferService.MakeUploadDataAvailableForDownload(_userName, _currentFile.fileName, _currentFile.serviceTool, relativePath);
            }

            // Besides the two stop flags, a set FileRequest also ends the upload chain after this
            // file. The remaining uploads stay in ServiceToolUploads for ResumeUploads.
            if (Agent_Workflow.DSMTransferUtilities.ServiceToolUploads.Count > 0 && !Agent_Workflow.DSMTransferUtilities.FileRequest && !Agent_Workflow.DSMTransferUtilities.ConnectionLost && !Agent_Workflow.DSMTransferUtilities.TimeoutExpired)
            {
                _currentFile = Agent_Workflow.DSMTransferUtilities.ServiceToolUploads.GetNextFileInformation();
                UploadCurrentFile();
            }
            else
            {
                string statusMessage = TranslationSupport.getText("STATUS_LBL_UPLOADCOMPLETE");
                if (_transferErrors)
                {
                    statusMessage = TranslationSupport.getText("STATUS_LBL_UPLOADERROR");
                }
                SetStatusMessage(statusMessage);
                // Removing with a newly built delegate works because delegates compare equal by
                // target object and method.
                Agent_Workflow.DSMTransferUtilities.myClient.UploadFileCompleted -= new UploadFileCompletedEventHandler(myClient_UploadFileCompleted);
                Agent_Workflow.DSMTransferUtilities.myClient.UploadProgressChanged -= new UploadProgressChangedEventHandler(myClient_UploadProgressChanged);
                // This releases the semaphore taken by DoUploads or ResumeUploads.
                Agent_Workflow.DSMTransferUtilities.ExclusiveDL.Release();
            }


        }

        /// <summary>
        /// A null value becomes an empty string, so the parameter is never left without a value.
        /// AddWithValue infers the SQL type from the value passed.
        /// </summary>
        private static void AddParameter(System.Data.SqlClient.SqlDataAdapter adapter, string name, object value)
        {
            adapter.SelectCommand.Parameters.AddWithValue(name, value ?? "");
        }
        
        /// <summary>
        /// Deletes the download row for a file and tool, and the news row too when the current file
        /// is news. isNews is read from _currentFile, so this fits only the file now being handled.
        /// Fill runs the delete and returns no rows.
        /// </summary>
        private void DeleteFileData(string fileName, string serviceTool)
        {
            string query = "delete from File_Download_Data where FileName = @FileName and ServiceTool = @ServiceTool;";
            System.Data.SqlClient.SqlDataAdapter sqlda = null;
            System.Data.DataTable dataTable = null;
            try
            {
                sqlda = new System.Data.SqlClient.SqlDataAdapter(query, DSMUtilities.Utilities.ConfigurationData.DSMConnectionString);
                AddParameter(sqlda, "@FileName", fileName);
                AddParameter(sqlda, "@ServiceTool", serviceTool);
                dataTable = new System.Data.DataTable();
                sqlda.Fill(dataTable);
            }
            catch (Exception ex)
            {
                // Logged with the query text and rethrown, so SaveFileData's caller sees the
                // failure and marks the batch.
                ErrorLog.WriteToErrorLog(query + " : " + ex.Message);
                throw ex;
            }

            if (_currentFile.isNews)
            {
                query = "delete from NewsFiles where FileName = @FileName and ServiceTool = @ServiceTool;";
                dataTable = null;
                try
                {
                    sqlda = new System.Data.SqlClient.SqlDataAdapter(query, DSMUtilities.Utilities.ConfigurationData.DSMConnectionString);
                    AddParameter(sqlda, "@FileName", fileName);
                    AddParameter(sqlda, "@ServiceTool", serviceTool);
                    dataTable = new System.Data.DataTable();
                    sqlda.Fill(dataTable);
                }
                catch (Exception ex)
                {
                    ErrorLog.WriteToErrorLog(query + " : " + ex.Message);
                    throw ex;
                }
            }
        }

        /// <summary>
        /// Replaces the download row keyed by the current sequence number: select, delete if found,
        /// then insert. After a retry there is one row per sequence number.
        /// </summary>
        private void SaveFileMetaData()
        {
            string query = "select * from File_Download_Data where SequenceNumber = " + _currentFile.sequenceNumber + ";";
            System.Data.SqlClient.SqlDataAdapter sqlda;
            System.Data.DataTable dataTable = null;
            try
            {
                sqlda = new System.Data.SqlClient.SqlDataAdapter(query, DSMUtilities.Utilities.ConfigurationData.DSMConnectionString);
                dataTable = new System.Data.DataTable();
                sqlda.Fill(dataTable);
            }
            catch (Exception ex)
            {
                ErrorLog.WriteToErrorLog(query + " : " + ex.Message);
                throw ex;
            }

            if (dataTable.Rows.Count > 0)
            {
                query = "delete from File_Download_Data where SequenceNumber = " + _currentFile.sequenceNumber + ";";
                try
                {
                    sqlda = new System.Data.SqlClient.SqlDataAdapter(query, DSMUtilities.Utilities.ConfigurationData.DSMConnectionString);
                    dataTable = new System.Data.DataTable();
                    sqlda.Fill(dataTable);
                }
                catch (Exception ex)
                {
                    ErrorLog.WriteToErrorLog(query + " : " + ex.Message);
                    throw ex;
                }
            }
            // The sequence number is an int and is inserted as a literal. The text fields go
            // through parameters.
            query = DSMUtilities.Utilities.GetDateFormat() + "insert into File_Download_Data (SequenceNumber,  ServiceTool,  [FileName],  FilePath, StoragePath,  Version,  Description1,  Description2,  Date, IsPatchFile, ExecutionScript, Deployed, AutoApply) values (" + _currentFile.sequenceNumber + ",  @ServiceTool,  @FileName,  @FilePath, @StoragePath,  @Version,  @Description1, @Description2, ";
            // DateTime.MinValue stands for "no date" and is stored as SQL null, and no @Date
            // parameter is added in that case.
            bool hasDate = _currentFile.fileDate != DateTime.MinValue;
            if (!hasDate)
            {
                query = query + "null, ";
            }
            else
            {
                query = query + "@Date,  ";
            }
            // Booleans become literal 1 or 0. A null script becomes SQL null, and the remove flag
            // fills the Deployed column.
            query = query + (_currentFile.isPatch ? "1" : "0") + ", " + (_currentFile.executionScript != null ? "@ExecutionScript" : "null") + ", " + (_currentFile.remove ? "1" : "0") + ", " + (_currentFile.autoApply ? "1" : "0") + ");";
            
            try
            {
                sqlda = new System.Data.SqlClient.SqlDataAdapter(query, DSMUtilities.Utilities.ConfigurationData.DSMConnectionString);
                AddParameter(sqlda, "@ServiceTool", _currentFile.serviceTool);
                AddParameter(sqlda, "@FileName", _currentFile.fileName);
                AddParameter(sqlda, "@FilePath", _currentFile.relativePath);
                AddParameter(sqlda, "@StoragePath", _currentFile.storagePath);
                AddParameter(sqlda, "@Version", _currentFile.version);
                AddParameter(sqlda, "@Description1", _currentFile.description1);
                AddParameter(sqlda, "@Description2", _currentFile.description2);
                if (hasDate)
                {
                    AddParameter(sqlda, "@Date", DSMUtilities.Utilities.GetFormattedSQLDateTime(_currentFile.fileDate));
                }
                if (_currentFile.executionScript != null)
                {
                    AddParameter(sqlda, "@ExecutionScript", _currentFile.executionScript);
                }
                dataTable = new System.Data.DataTable();
                sqlda.Fill(dataTable);
            }
            catch (Exception ex)
            {
                ErrorLog.WriteToErrorLog(query + " : " + ex.Message);
                throw ex;
            }

            // News files also get a NewsFiles row, and the batch then raises NewsFilesDownloaded
            // at the end.
            if (_currentFile.isNews)
            {
                _newsFiles = true;
                SaveNewsFileData();
            }
        }

        /// <summary>
        /// News rows are keyed by file name and service tool, so a same-named news file from
        /// another tool keeps its own row.
        /// </summary>
        private void SaveNewsFileData()
        {
            string query = "select * from NewsFiles where FileName = @FileName and ServiceTool = @ServiceTool;";
            System.Data.SqlClient.SqlDataAdapter sqlda;
            System.Data.DataTable dataTable = null;
            try
            {
                sqlda = new System.Data.SqlClient.SqlDataAdapter(query, DSMUtilities.Utilities.ConfigurationData.DSMConnectionString);
                AddParameter(sqlda, "@FileName", _currentFile.fileName);
                AddParameter(sqlda, "@ServiceTool", _currentFile.serviceTool);
                dataTable = new System.Data.DataTable();
                sqlda.Fill(dataTable);
            }
            catch (Exception ex)
            {
                ErrorLog.WriteToErrorLog(query + " : " + ex.Message);
                throw ex;
            }
            if (dataTable.Rows.Count > 0)
            {
                query = "delete from NewsFiles where FileName = @FileName and ServiceTool = @ServiceTool;";
                try
                {
                    sqlda = new System.Data.SqlClient.SqlDataAdapter(query, DSMUtilities.Utilities.ConfigurationData.DSMConnectionString);
                    AddParameter(sqlda, "@FileName", _currentFile.fileName);
                    AddParameter(sqlda, "@ServiceTool", _currentFile.serviceTool);
                    dataTable = new System.Data.DataTable();
                    sqlda.Fill(dataTable);
                }
                catch (Exception ex)
                {
                    ErrorLog.WriteToErrorLog(query + " : " + ex.Message);
                    throw ex;
                }
            }
            // HasBeenRead is written as 0 and the old row was deleted above, so a re-delivered
            // news file shows as unread again.
            query = DSMUtilities.Utilities.GetDateFormat() + "insert into NewsFiles ([FileName],  FilePath,  ExpirationDate,  ServiceTool, Headline, HasBeenRead) values (@FileName,  @FilePath,  @ExpirationDate,  @ServiceTool, @Headline, 0)";
            try
            {
                sqlda = new System.Data.SqlClient.SqlDataAdapter(query, DSMUtilities.Utilities.ConfigurationData.DSMConnectionString);
                AddParameter(sqlda, "@FileName", _currentFile.fileName);
                AddParameter(sqlda, "@FilePath", _currentFile.relativePath);
                AddParameter(sqlda, "@ExpirationDate", DSMUtilities.Utilities.GetFormattedSQLDateTime(_currentFile.expirationDate));
                AddParameter(sqlda, "@ServiceTool", _currentFile.serviceTool);
                AddParameter(sqlda, "@Headline", _currentFile.headline);
                dataTable = new System.Data.DataTable();
                sqlda.Fill(dataTable);
            }
            catch (Exception ex)
            {
                ErrorLog.WriteToErrorLog(query + " : " + ex.Message);
                throw ex;
            }
        }

        /// <summary>
        /// Ends a download batch. For each tool/provider pair seen, it stores the new sequence
        /// number, the software version and the tool's last download date. It then saves the
        /// at-risk list, unsubscribes the handlers, reports status, raises the news and files
        /// callbacks and releases the semaphore.
        /// </summary>
        private void FinishFileDownloads()
        {
            if (_sequenceNumbers != null && _sequenceNumbers.Count > 0)
            {
                foreach (KeyValuePair<string,string> pair in _sequenceNumbers.GetServiceTools())
                {
                    string serviceTool = pair.Key.ToUpper();
                    string serviceProviderID = pair.Value;

                    // Only entries without a provider id update the tool's LastDownloadDate. The
                    // date is an OLE Automation value with a "." decimal separator.
                    if (serviceProviderID == null)
                    {
                        DSMUtilities.Utilities.UpdateFileTransferAttribute(serviceTool, "LastDownloadDate", DateTime.Now.ToOADate().ToString().Replace(System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator, "."));
                    }

                    int seqNumber = 0;
                    if (_sequenceNumbers.ServiceToolExists(serviceTool, serviceProviderID))
                    {
                        seqNumber = _sequenceNumbers.GetSequenceNumber(serviceTool, serviceProviderID);
                    }

                    // A pair with 0 or no number is skipped entirely, so its version is not
                    // written.
                    if (seqNumber > 0)
                    {
                        BelraTix.Data_Transfer.DataTransferUtilities.SetSequenceNumberFile(seqNumber, "File", serviceProviderID, serviceTool);

                        string softwareVersionNumber = "";
                        // A tool with no recorded version is passed an empty string, both to the
                        // local attribute and to the server.
                        if (_softwareVersionNumbers.Contains(serviceTool))
                        {
                            softwareVersionNumber = _softwareVersionNumbers[serviceTool].ToString();
                        }
                        DSMUtilities.Utilities.UpdateFileTransferAttribute(serviceTool, "SoftwareVersionNumber", softwareVersionNumber);
                        try
                        {
                            Agent_Workflow.DSMTransferUtilities.dataTransferService.UpdateUserSoftwareInfo(_userName, serviceTool, softwareVersionNumber);
                        }
                        catch (System.Net.WebException)
                        {
                            WriteError("Unable to save software information", "DSM File Download");
                        }
                    }
                }
            }

            string message = TranslationSupport.getText("STATUS_LBL_DOWNLOADCOMPLETE");
            if (_transferErrors)
            {
                message = TranslationSupport.getText("STATUS_LBL_DOWNLOADERROR");
            }
            // Runs even when _sequenceNumbers is empty, since it is created at the start of every
            // batch.
            Agent_Workflow.DSMTransferUtilities.ServiceToolDownloads.SaveAtRiskFiles(_sequenceNumbers);
            //stop listening to events
            Agent_Workflow.DSMTransferUtilities.myClient.DownloadFileCompleted -= new System.ComponentModel.AsyncCompletedEventHandler(myClient_DownloadFileCompleted);
            Agent_Workflow.DSMTransferUtilities.myClient.DownloadProgressChanged -= new DownloadProgressChangedEventHandler(myClient_DownloadProgressChanged);
            SetStatusMessage(message);

            //tell the user that new news data has been found
            if (_newsFiles)
            {
                NewsFilesDownloaded();
            }

            //tell the user that files have been downloaded and they should refresh their browser
            if (_filesDownloaded)
            {
                FilesDownloaded();
            }
            // Clearing FileRequest before the release lets a waiting upload chain continue past
            // its FileRequest check.
            Agent_Workflow.DSMTransferUtilities.FileRequest = false;
            Agent_Workflow.DSMTransferUtilities.ExclusiveDL.Release();
        }

        /// <summary>
        /// Asks the server for the files of one tool newer than the stored sequence numbers. It
        /// passes the tool's own number and, when the user has providers, their per-provider
        /// numbers. A WebException yields null, which DoFileDownloads treats as "no files".
        /// </summary>
        private BelraTix.DSMServer.FileInformation[] GetFileDataFromServer(string serviceTool)
        {
            int seqNumber = FileSequenceNumbers.GetSequenceNumberFromConfig(serviceTool, null);
            List<DSMUtilities.Utilities.ServiceProvider> providers = DSMUtilities.Utilities.GetServiceProvidersForUser(_userName, serviceTool);
            BelraTix.DSMServer.SequenceNumberData[] sequenceNumbers = null;
            if (providers != null)
            {
                sequenceNumbers = FileSequenceNumbers.GetFileTransferSequenceNumbers(serviceTool, providers);
            }
            BelraTix.DSMServer.FileInformation[] files = null;
            try
            {
                files = Agent_Workflow.DSMTransferUtilities.fileTransferService.GetFilesAvailableForDownload(serviceTool, seqNumber, sequenceNumbers);
            }
            catch (System.Net.WebException)
            {
                files = null;
            }
            return files;
        }

        private void WriteError(string message, string area)
        {
            try
            {
                if (sws == null)
                {
                    sws = new DSMInterface.SupportServiceInterface();
                }
                sws.WriteActivityLog("DSM", message, area, true);
            }
            catch (Exception e)
            {
                // The failure is kept in the error log and not thrown again: every caller is a step
                // of a transfer chain, which must go on to the end of its batch and release the
                // semaphore.
                ErrorLog.WriteToErrorLog("error writing activity log: " + e.Message + ": " + e.InnerException);
            }
        }

        /// <summary>
        /// Turns a tool's local upload list into FileInformation records. No list gives an empty
        /// array. Each child node must have ServerPath and LocalPath elements and a name attribute;
        /// a missing one throws when it is read.
        /// </summary>
        private BelraTix.DSMServer.FileInformation[] GetUploadQueueFiles(string serviceToolName)
        {
            BelraTix.DSMServer.FileInformation[] files = new BelraTix.DSMServer.FileInformation[0];
            XmlNode uploadListXML = DSMUtilities.Utilities.GetUploadQueueXML(serviceToolName);

            if (uploadListXML != null)
            {
                // Sized from the child count, so every slot is filled by the loop below.
                files = new BelraTix.DSMServer.FileInformation[uploadListXML.ChildNodes.Count];
                int i = 0;
                //foreach item in the list
                foreach (XmlNode parentNode in uploadListXML.ChildNodes)
                {
                    BelraTix.DSMServer.FileInformation file = new BelraTix.DSMServer.FileInformation();
                    // Prefixed with the tool name to match the download layout.
                    // myClient_UploadFileCompleted removes the prefix again.
                    file.relativePath = System.IO.Path.Combine(serviceToolName, parentNode["ServerPath"].InnerText);
                    file.localPath = parentNode["LocalPath"].InnerText;
                    file.fileName = parentNode.Attributes["name"].Value;
                    file.serviceTool = serviceToolName;
                    files[i] = file;
                    i++;
                }
            }
            return files;
        }

        /// <summary>
        /// Runs on a thread-pool thread when a transfer makes no 10-percent step within the period.
        /// Cancelling makes the client raise its completion handler, which sees TimeoutExpired and
        /// ends the chain. The flag is not cleared here.
        /// </summary>
        private void TransferTimeOutExpired(object state)
        {
            Agent_Workflow.DSMTransferUtilities.TimeoutExpired = true;
            Agent_Workflow.DSMTransferUtilities.myClient.CancelAsync();
        }

        /// <summary>
        /// Dispose then recreate, so only one timer is pending per transfer.
        /// </summary>
        private void ResetFileTimeout()
        {
            _fileTimeoutTimer.Dispose();
            _fileTimeoutTimer = new System.Threading.Timer(timerDelegate, true, timerPeriod, Timeout.Infinite);
        }

        /// <summary>
        /// Called first in both completion handlers, so a finished transfer cannot be cancelled
        /// afterwards.
        /// </summary>
        private void StopFileTimeout()
        {
            _fileTimeoutTimer.Dispose();
        }
        #endregion methods
    }
}
