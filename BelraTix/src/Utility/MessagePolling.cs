using System;
using System.Linq;
using System.Messaging;

namespace BelraTix.Utility
{
        // delegates created for cross thread communication error fix
        internal class MessagePolling
        {
            /// <summary>
            /// These delegates let the polling thread hand work to its owner, which decides how to
            /// run it on the UI thread.
            /// </summary>
            public delegate void SendStatusDelegate();
            public SendStatusDelegate SendStatus;

            public delegate void  StartPollingServiceDelegate();
            public StartPollingServiceDelegate StartPollingService;

            public delegate void DownloadSpecificFileDelegate(DSMUtilities.Utilities.MSMQFileData fileData);
            public DownloadSpecificFileDelegate DownloadSpecificFile;

            public delegate void DisplayPopupMessageDelegate(string messageHeader, string messageBody);
            public DisplayPopupMessageDelegate DisplayPopupMessage;

            public delegate void ShowGUIDelegate();
            public ShowGUIDelegate ShowGUI;

            /// <summary>
            /// Blocks forever in the receive loop. It returns early only when the queue could not
            /// be opened.
            /// </summary>
            public void PollForMessage()
            {
                try
                {
                    MessageQueue requestQueue = null;

                    // this may take several seconds to open queue maximum 10 seconds
                    int retryCount = 0;

                    bool successfulQueueOpen = false;

                    while (!successfulQueueOpen && retryCount < 10)
                    {
                        try
                        {
                            if (!MessageQueue.Exists(DSMUtilities.Utilities.ConfigurationData.requestQueue))
                            {
                                MessageQueue.Create(DSMUtilities.Utilities.ConfigurationData.requestQueue);
                            }
                            requestQueue = new MessageQueue(DSMUtilities.Utilities.ConfigurationData.requestQueue);
                            successfulQueueOpen = true;
                        }
                        catch (InvalidOperationException)
                        {
                            // An InvalidOperationException shows a popup and sets
                            // successfulQueueOpen, which only ends the retry loop. requestQueue stays
                            // null, so the method returns.
                            DisplayPopupMessage(TranslationSupport.getText("MSGBOX_MSMQ_HEADER"), TranslationSupport.getText("MSGBOX_MSMQ_TEXT"));
                            successfulQueueOpen = true;
                            continue;
                        }
                        catch (MessageQueueException mqException)
                        {
                            // QueueNotAvailable is retried once per second, any other
                            // MessageQueueException at once; every try counts toward the limit of
                            // 10, so the loop ends after about 10 seconds at most.
                            if (mqException.MessageQueueErrorCode == MessageQueueErrorCode.QueueNotAvailable)
                            {
                                System.Threading.Thread.Sleep(1000);
                            }
                            retryCount++;
                        }
                    }

                    // this means we have had issues opening the queue and timed out, just return from function
                    if (requestQueue == null)
                    {
                        return;
                    }

                    // peek at messages in the queue
                    while (true)
                    {
                        System.Messaging.Message peekedMessage;
                        System.Messaging.Message receivedMessage; 
                        bool isFileDownload = false;

                        try
                        {
                            // get the message header to see what type of object it is, but dont remove it from the queue
                            peekedMessage = requestQueue.Peek(new TimeSpan(0, 0, 10));

                            // The label is peeked first so that the formatter matches the body
                            // type before Receive takes the message. DownloadFile bodies are
                            // MSMQFileData, and every other label is read as an Int32.
                            switch (peekedMessage.Label)
                            {
                                case "DownloadFile":
                                    requestQueue.Formatter = new XmlMessageFormatter(new Type[] { typeof(DSMUtilities.Utilities.MSMQFileData) });
                                    isFileDownload = true;
                                    break;
                                default:
                                    requestQueue.Formatter = new XmlMessageFormatter(new Type[] { Type.GetType("System.Int32") });
                                    break;
                            }

                            // now receive the message we have allready determined exists in the queue
                            receivedMessage = requestQueue.Receive();
                        }
                        catch (MessageQueueException)
                        {
                            // A peek timeout after 10 seconds with no message ends up here, and
                            // the loop simply polls again.
                            receivedMessage = null;
                        }

                        // if we have a null message or this is a file download, the messages will not take the standard formatting
                        if (receivedMessage != null && !isFileDownload)
                        {
                            // check to see what type of message we have received
                            int messageType = System.Convert.ToInt32(receivedMessage.Body);
                            // Message types: GetConnectionStatus sends status, StartDSMPollingService
                            // starts polling, and ShowGUI shows the GUI. Any other value is received and dropped.
                            switch (messageType)
                            {
                                // a status message is requested (if agent is running)
                                case (int)DSMUtilities.Utilities.DSMQueueTasks.GetConnectionStatus:
                                    SendStatus();
                                    break;

                                // a service request to start polling service is received
                                case (int)DSMUtilities.Utilities.DSMQueueTasks.StartDSMPollingService:
                                    StartPollingService();
                                    break;

                                // a request to show the GUI is received
                                case (int)DSMUtilities.Utilities.DSMQueueTasks.ShowGUI:
                                    ShowGUI();
                                    break;
                                default:
                                    break;
                            }
                        }
                        else if (receivedMessage != null)
                        {
                            // file download has been requested
                            DSMUtilities.Utilities.MSMQFileData retrieveFileData = (DSMUtilities.Utilities.MSMQFileData)receivedMessage.Body;

                            // The request is acknowledged before the download runs, so "success"
                            // means the request was accepted, not that the file was downloaded.
                            SendResponseMSMQ("success", "DownloadFile");

                            DownloadSpecificFile(retrieveFileData);
                        }
                    }

                }
                
                catch(Exception e)
                {
                    ErrorLog.WriteToErrorLog("Error in PollForMessage() " + e.Message);
                    throw e;
                }
            }

            // general purpose function for sending a response message to DSM for a request
            public static void SendResponseMSMQ(string messageBody, string messageHeader)
            {
                // The response queue is created if it is missing, so a reply can be sent before
                // any reader exists.
                if (!MessageQueue.Exists(DSMUtilities.Utilities.ConfigurationData.responseQueue))
                {
                    MessageQueue.Create(DSMUtilities.Utilities.ConfigurationData.responseQueue);
                }
                MessageQueue responseQueue = new MessageQueue(DSMUtilities.Utilities.ConfigurationData.responseQueue);

                responseQueue.Send(messageBody, messageHeader);
                responseQueue.Dispose();
            }
        }
}
