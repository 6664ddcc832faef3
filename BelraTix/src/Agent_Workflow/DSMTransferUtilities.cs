using System;
using System.Collections.Generic;
using System.Linq;

using BelraTix.File_Transfer;
using DSMUtilities;
using System.Threading;

namespace BelraTix.Agent_Workflow
{
    /// <summary>
    /// Shared transfer state for the agent workflow. Every member is a public static that other
    /// code reads and writes directly, so no instance owns it.
    /// </summary>
    static class DSMTransferUtilities
    {
        /// <summary>
        /// Queue of service tools that need to be downloaded
        /// </summary>
        public static FileTransferInfo ServiceToolDownloads;
               
       
        /// <summary>
        /// Queue of service tools that need to be uploaded
        /// </summary>
        public static FileTransferInfo ServiceToolUploads;

        /// <summary>
        /// indicates whether a file download is requested
        /// </summary>
        public static bool FileRequest = false;

        public static Semaphore ExclusiveDL;

        //indicates whether the connection was lost
        public static bool ConnectionLost = true;//assume connection lost
        
        //indicates whether timeout occurred
        public static bool TimeoutExpired = false;

        //indicates whether file was downloaded
        public static bool dataFound = false;

        public static BelraTix.DMZServer.DSMService dataTransferService  = null;
        public static BelraTix.DSMServer.DSMService fileTransferService = null;

        public static System.Net.WebClient myClient;

        //Check if DSMServices is reachable. If not reachable, allow DMZServices otherwise allow DSMServices
        //The user should not ideally upload stuff to DMZ server since it's just mirror of DSMServer
        //In case customer is at remote place, upload to DMZ, else upload to DSMService.
        public static void SetupWebServiceServers()
        {
            dataTransferService = new BelraTix.DMZServer.DSMService();
            fileTransferService = new BelraTix.DSMServer.DSMService();
            // fileTransferService keeps the DMZ URL after setup. The reachability probe switches
            // it to DSMSERVICEURL only for the call and restores this value in its finally block.
            fileTransferService.Url = DSMUtilities.Utilities.ConfigurationData.DMZURL;
            System.Net.CredentialCache cc = new System.Net.CredentialCache();
            // The Basic credentials are keyed to the DMZ URI. dataTransferService receives this
            // cache only on the DMZ branch below, and gets no credentials when it uses
            // DSMSERVICEURL.
            cc.Add(new Uri(fileTransferService.Url), "Basic", new System.Net.NetworkCredential(DSMUtilities.Utilities.ConfigurationData.AuthenticationUser, DSMUtilities.Utilities.ConfigurationData.AuthenticationPassword));
            fileTransferService.Credentials = cc;

            // The timeout must be set before the probe at the reachability check, because the
            // probe runs on this same proxy. A server slower than InternalTimeout therefore counts
            // as unreachable.
            fileTransferService.Timeout = DSMUtilities.Utilities.ConfigurationData.InternalTimeout;
            
            myClient = new System.Net.WebClient();
            myClient.Credentials = new System.Net.NetworkCredential(DSMUtilities.Utilities.ConfigurationData.AuthenticationUser, DSMUtilities.Utilities.ConfigurationData.AuthenticationPassword);

            if (!IsInternalServerReachable())
            {
                dataTransferService.Url = DSMUtilities.Utilities.ConfigurationData.DMZURL;
                dataTransferService.Credentials = cc;
            }
            else
            {
                //DSM service will be used.
                dataTransferService.Url = DSMUtilities.Utilities.ConfigurationData.DSMSERVICEURL;
            }

        }

        /// <summary>
        /// Returns true only when CheckConnectionStatus completes without throwing. Any exception,
        /// not only network errors, counts as unreachable.
        /// </summary>
        private static bool IsInternalServerReachable()
        {

            bool reachable = true;
            string previousURL = fileTransferService.Url;
            try
            {
                fileTransferService.Url = DSMUtilities.Utilities.ConfigurationData.DSMSERVICEURL;
                fileTransferService.CheckConnectionStatus("");
            }
            catch (System.Net.WebException)
            {
                reachable = false;
            }
            catch (System.InvalidOperationException)
            {
                reachable = false;
            }
            catch (Exception) 
            {
                reachable = false;
            }
            finally 
            {
                // The URL is restored on success and on failure, so the probe never leaves the
                // proxy pointed at the internal server.
                fileTransferService.Url = previousURL;
            }

            return reachable;

        }

        /// <summary>
        /// Downloads the file from the application server.
        /// </summary>
        /// <param name="fileInfo">The file info.</param>
        public static void DownloadSpecificFile(BelraTix.DSMServer.FileInformation fileInfo)
        {
            // Both branches put the request at the front of the queue, so the newest request is
            // served before older queued ones. A null queue is created on demand.
            if (ServiceToolDownloads != null && ServiceToolDownloads.Count > 0)
            {
                ServiceToolDownloads.AddFileInformationToFrontOfQueue(fileInfo);
            }
            else
            {
                if (ServiceToolDownloads == null)
                {
                    ServiceToolDownloads = new FileTransferInfo();
                }

                ServiceToolDownloads.AddFileInformationToFrontOfQueue(fileInfo);
            }

            // The flag is raised only after the file is queued.
            FileRequest = true;
            
        }

    }
}
