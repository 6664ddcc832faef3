/*
 * Synchronises local DSM data with a remote data transfer service, one table at a time, under a
 * shared semaphore so a download and an upload never overlap. Downloads pull manufacturers,
 * customers, models and devices that come after the last stored sequence number. Each record is
 * saved or queued for deletion, and the new sequence number is stored after each record, so an
 * interrupted run resumes where it stopped. Uploads send locally changed manufacturers, customers,
 * models and devices, then activity logs, and clear the changed flag or the log entries after a
 * successful send. Each table step resets the shared progress fields and starts its own 50 ms
 * timer; the timer's callback turns those fields into status text and a percentage through the
 * delegate fields.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace BelraTix.Data_Transfer
{
    using BelraTix.DMZServer;
using DSMUtilities;

    /// <summary>
    /// The progress fields, the flags and the timer are instance state. The running table step
    /// writes them and the timer callback reads them. Both public methods take the ExclusiveDL
    /// semaphore before touching them.
    /// </summary>
    class DataTransfer
    {
        /// <summary>
        /// The download path passes "DSM" as the tool name and a per-table record count as the
        /// message.
        /// </summary>
        public delegate void WriteActivityLogDelegate(string serviceTool, string message);
        public delegate void SetStatusMessageDelegate(string message);
        public delegate void SetProgressDelegate(int progressPercentage);

        /// <summary>
        /// The three delegate fields are this class's only output to the UI. Assign them before a
        /// transfer starts: they are invoked without a null check, so a null field throws
        /// NullReferenceException.
        /// </summary>
        public SetStatusMessageDelegate SetStatusMessage;
        public SetProgressDelegate SetProgress;
        public WriteActivityLogDelegate WriteActivityLog;

        /// <summary>
        /// Used as both the first delay and the repeat interval of each per-table progress timer,
        /// in milliseconds, so the UI is refreshed about twenty times a second while a table
        /// transfers.
        /// </summary>
        const int timerPeriod = 50;

        /// <summary>
        /// Static, so it outlives a single run. It holds the name, ID or serial number of the last
        /// record whose save failed. A failed save stops the download without advancing the
        /// sequence number, so the same record returns on the next run; comparing against this
        /// field logs that failure once rather than on every retry. All tables share it, so a
        /// different failing record in between makes the first one log again.
        /// </summary>
        static string _lastDataWithError = "";

        /// <summary>
        /// Built at the start of each public method and passed to every per-table timer created
        /// during that run.
        /// </summary>
        private System.Threading.TimerCallback timerDelegate = null;
        /// <summary>
        /// Holds only the timer of the current table step. Each step replaces it with a new timer
        /// and disposes it at its end. The public methods' finally blocks dispose it again, and
        /// disposing a System.Threading.Timer twice is allowed.
        /// </summary>
        private System.Threading.Timer progressTimer = null;

        /// <summary>
        /// method to download all 
        /// 
        /// </summary>
        public void GetDataFromServer()
        {
            // ExclusiveDL lets only one download or upload run at a time. It is released in the
            // finally block, so a failed download rethrows its exception without keeping the lock.
            BelraTix.Agent_Workflow.DSMTransferUtilities.ExclusiveDL.WaitOne();
            // System.Threading.Timer runs this callback on a thread-pool thread, not on the thread
            // doing the transfer, so UpdateUIProgress and the delegates it calls are invoked from
            // another thread.
            timerDelegate = new System.Threading.TimerCallback(this.UpdateUIProgress);

            string user = DSMUtilities.Utilities.ConfigurationData.UserName;

            // The service providers assigned to the configured user decide which customer and
            // device territories are counted and fetched. A null result leaves the customer and
            // device sequence data null.
            _assignedServiceProviders = DSMUtilities.Utilities.GetServiceProvidersForUser(user);

            try
            {
                // The same test as ContinueTransfers, written out. The first table is skipped if a
                // connection loss, file request or timeout is already flagged when the run starts.
                if (!BelraTix.Agent_Workflow.DSMTransferUtilities.ConnectionLost && BelraTix.Agent_Workflow.DSMTransferUtilities.FileRequest == false && BelraTix.Agent_Workflow.DSMTransferUtilities.TimeoutExpired == false)
                {
                    // manufacturers
                    DownloadManufacturerData();

                    // _currentCount holds the number of records handled (saved or queued for
                    // deletion), so nothing is logged only for an empty table.
                    if (_currentCount > 0)
                    {
                        WriteActivityLog("DSM", "Manufacturers Downloaded : " + _currentCount);
                    }
                }

                // Resets the bar between tables. The next step's timer raises it again only once
                // that table has a positive total.
                SetProgress(0);

                // Each later table runs only while no flag is set. A step that caught a
                // WebException or InvalidOperationException has set ConnectionLost, so every
                // remaining table is skipped.
                if (ContinueTransfers())
                {

                    // customers
                    DownloadCustomerData();

                    if (_currentCount > 0)
                    {
                        WriteActivityLog("DSM", "Customers Downloaded : " + _currentCount);
                    }
                }

                SetProgress(0);

                if (ContinueTransfers())
                {

                    // models

                    DownloadModelData();

                    if (_currentCount > 0)
                    {
                        WriteActivityLog("DSM", "Models Downloaded : " + _currentCount);
                    }
                }

                SetProgress(0);

                if (ContinueTransfers())
                {
                    //devices

                    DownloadDeviceData();
                    if (_currentCount > 0)
                    {
                        WriteActivityLog("DSM", "Devices Downloaded : " + _currentCount);
                    }
                }

                // Deletes and the completion message happen only if the flags are still clear
                // after all four tables. Any flag set during the run leads to the interrupted
                // message instead.
                if (ContinueTransfers())
                {
                    // downloads turns true once any table reported a count above zero. A run with
                    // nothing new therefore leaves the status text as it was and does not set
                    // dataFound.
                    if (downloads == true)
                    {
                        // Deleted records were only queued during the table steps. They are
                        // applied here in one pass, after every table has been saved.
                        if (DSMUtilities.Utilities.DataToDeleteExists())
                        {
                            DataTransferUtilities.DoDeletes();
                        }

                        BelraTix.Agent_Workflow.DSMTransferUtilities.dataFound = true;
                        SetStatusMessage(TranslationSupport.getText("STATUS_LBL_DATADOWNLOADCOMPLETE")); 
                    }
                }
                else
                {
                    // Shown whenever a flag is set by the end of the run, whether it stopped the
                    // first table or only the last one.
                    SetStatusMessage("Downloads interrupted");
                }

                SetProgress(0);
            }
            catch (Exception ex)
            {
                // The failure is logged here and the exception goes on to the caller. The finally
                // block still disposes the timer and releases the semaphore.
                ErrorLog.WriteToErrorLog("error Downloading Data " + ex.Message);
                throw ex;
            }
            finally
            {
                // A per-table step that threw has skipped its own Dispose of the progress timer.
                progressTimer?.Dispose();
                BelraTix.Agent_Workflow.DSMTransferUtilities.ExclusiveDL.Release();
            }
        }

        /// <summary>
        /// method to upload data from tool to server
        /// </summary>
        /// <param name="technicianID"></param>
        public void UploadDataToServer(string technicianID)
        {
                // This takes the same lock as the download, so an upload never runs alongside a
                // download. It is released in the finally block, also when an upload step throws.
                BelraTix.Agent_Workflow.DSMTransferUtilities.ExclusiveDL.WaitOne();
                timerDelegate = new System.Threading.TimerCallback(this.UpdateUIProgress);

                // There is no catch here, unlike the download path: an exception from any upload
                // step reaches the caller unlogged, after the finally block has run.
                try
                {
                    // Unlike the download path, the first upload step already goes through
                    // ContinueTransfers, so a flag that is set when the run starts stops the whole
                    // upload.
                    if (ContinueTransfers())
                    {
                        // manufacturers
                        UploadManufacturerData(technicianID);
                    }
                    SetProgress(0);

                    if (ContinueTransfers())
                    {
                        // customers
                        UploadCustomerData(technicianID);
                    }

                    SetProgress(0);

                    if (ContinueTransfers())
                    {
                        // models
                        UploadModelData(technicianID);
                    }

                    SetProgress(0);
                    if (ContinueTransfers())
                    {
                        UploadDeviceData(technicianID);
                    }
                    SetProgress(0);

                    if (ContinueTransfers())
                    {
                        UploadActivityLogData(technicianID);
                    }

                    if (ContinueTransfers())
                    {
                        // uploads is set by any step whose changed list was not null, even an
                        // empty one. The completion message can therefore appear when nothing was
                        // sent.
                        if (uploads == true)
                        {
                                SetStatusMessage(TranslationSupport.getText("STATUS_LBL_DATAUPLOADSCOMPLETE"));
                        }
                    }
                    else
                    {
                        // Shown when any flag is set by the end, whether it stopped every step or
                        // only the activity log step.
                        SetStatusMessage("Uploads interrupted");
                    }

                    SetProgress(0);
                }
                finally
                {
                    progressTimer?.Dispose();
                    BelraTix.Agent_Workflow.DSMTransferUtilities.ExclusiveDL.Release();
                }
       }
       

        /// <summary>
        /// method to download manufacturer data (starts at highest sequence number for the tool)
        /// </summary>
        private void DownloadManufacturerData()
        {
            // A new 50 ms timer drives UpdateUIProgress for this table and is disposed at the end
            // of the method. An exception thrown inside the method skips that Dispose, and the
            // caller's finally block disposes the timer instead.
            progressTimer = new System.Threading.Timer(this.timerDelegate, null, timerPeriod, timerPeriod);
            // Progress state is cleared first. UpdateUIProgress sends nothing while _currentTotal
            // is zero, so no stale text from the previous table is shown before this table's count
            // is known.
            _currentMessage = "";
            _currentCount = 0;
            _currentTotal = 0;

            // get the highest sequence number for the manufacturer table
            int sequenceNumber = DataTransferUtilities.GetSequenceNumber("Manufacturer");

            // Zero means either no new records or a failed count request. After a failure
            // ConnectionLost is set, and the loop below does not run.
            int numberDownloading = 0;
            try
            {
                // The service counts the manufacturer records that come after the stored sequence
                // number.
                numberDownloading = BelraTix.Agent_Workflow.DSMTransferUtilities.dataTransferService.GetNumberOfManufacturers(sequenceNumber);
            }
            catch (System.Net.WebException)
            {
                numberDownloading = 0;
                BelraTix.Agent_Workflow.DSMTransferUtilities.ConnectionLost = true;
            }
            catch(InvalidOperationException)
            {
                numberDownloading = 0;
                BelraTix.Agent_Workflow.DSMTransferUtilities.ConnectionLost = true;
            }

            // Only a positive count sets the progress text and marks the run as having downloads.
            if (numberDownloading > 0)
            {
                _currentMessage = TranslationSupport.getText("STATUS_LBL_DATADOWNLOADMANUFACTURERS");
                _currentTotal = numberDownloading;

                downloads = true;
            }

            // download each manufacturer record 
            for (int i = 0; (i < numberDownloading) && !BelraTix.Agent_Workflow.DSMTransferUtilities.ConnectionLost && BelraTix.Agent_Workflow.DSMTransferUtilities.FileRequest == false && BelraTix.Agent_Workflow.DSMTransferUtilities.FileRequest == false && BelraTix.Agent_Workflow.DSMTransferUtilities.TimeoutExpired == false; i++)
            {
                BelraTix.DMZServer.Manufacturer man = null;
                try
                {
                    // Each request passes the sequence number of the last handled record, so the
                    // service returns the next one. The number is advanced below after every
                    // handled record, whether it was deleted or saved.
                    man = BelraTix.Agent_Workflow.DSMTransferUtilities.dataTransferService.GetManufacturerData(sequenceNumber);
                }
                catch (System.Net.WebException)
                {
                    man = null;
                    BelraTix.Agent_Workflow.DSMTransferUtilities.ConnectionLost = true;
                }
                catch(InvalidOperationException)
                {
                    man = null;
                    BelraTix.Agent_Workflow.DSMTransferUtilities.ConnectionLost = true;
                }

                // A null record, with or without a connection failure, is skipped: neither the
                // sequence number nor the count advances.
                if (man != null)
                {
                    // good record
                    if (man.Deleted)
                    {
                        // add to queue
                        DataTransferUtilities.AddToDeleteQueue(man);
                    }
                    else
                    {
                        // convert to DSM object
                        DSMInterface.Manufacturer manufacturer = DataTransferUtilities.Transform(man);

                        try
                        {
                                // A failed save breaks out before the sequence number is stored,
                                // so this record is requested first on the next download.
                                manufacturer.AddUpdate();
                        }
                        catch (Exception e)
                        {
                            if (_lastDataWithError != man.ManufacturerName)
                            {
                                ErrorLog.WriteToErrorLog("Error saving manufacturer '" + man.ManufacturerName + "' ' / SequenceNumber " + man.SequenceNumber + e.Message);
                                DSMInterface.ARM.WriteActivity("DSM", "Error saving manufacturer '" + man.ManufacturerName + "' ' / SequenceNumber " + man.SequenceNumber, "Manufacturer Download", true);
                                _lastDataWithError = man.ManufacturerName;
                            }

                            /// jump out of the loop
                            break;
                        }
                    }

                    // update sequence number to track what has been downloaded
                    sequenceNumber = man.SequenceNumber;
                    // Stored after each record rather than once at the end, so a run stopped by a
                    // connection loss or a failed save resumes after the last handled record.
                    // Example: stored 40, records 41, 42, 43 with 42 failing to save. The stored
                    // number ends at 41, and the next run starts by asking for what follows 41.
                    DataTransferUtilities.SetSequenceNumber(sequenceNumber, "Manufacturer");
                    // i + 1 is the number of records handled so far in this step.
                    // GetDataFromServer logs it after the step returns.
                    _currentCount = i + 1;
                }
            }
            progressTimer.Dispose();
        }

        /// <summary>
        /// method to download customer data (starts at highest sequence number for the tool)
        /// </summary>
        private void DownloadCustomerData()
        {
            // Same per-table pattern as the manufacturer step, except that sequence numbers are
            // kept per service provider territory instead of as one number for the table.
            progressTimer = new System.Threading.Timer(this.timerDelegate, null, timerPeriod, timerPeriod);
            _currentMessage = "";
            _currentCount = 0;
            _currentTotal = 0;

            // has to be done this way or when using this web reference from a web page the method with the object as the parameter will not be used
            // get the highest sequence number for the customer table

            BelraTix.DMZServer.SequenceNumberData[] sequenceData = null;

            // Without assigned providers, sequenceData stays null and is passed to the count
            // request as it is.
            if (_assignedServiceProviders != null)
            {
                sequenceData = DataTransferUtilities.GetDataDownloadSequenceNumbers("Customer", _assignedServiceProviders);
            }

            int numberDownloading = 0;
            try
            {
                // The count covers customers after the stored sequence numbers of every territory
                // in sequenceData.
                numberDownloading = BelraTix.Agent_Workflow.DSMTransferUtilities.dataTransferService.GetNumberOfCustomers(sequenceData);
            }
            catch (System.Net.WebException)
            {
                numberDownloading = 0;
                BelraTix.Agent_Workflow.DSMTransferUtilities.ConnectionLost = true;
            }
            catch(InvalidOperationException)
            {
                numberDownloading = 0;
                BelraTix.Agent_Workflow.DSMTransferUtilities.ConnectionLost = true;
            }

            if (numberDownloading > 0)
            {
                _currentMessage = TranslationSupport.getText("STATUS_LBL_DATADOWNLOADCUSTOMERS");
                _currentTotal = numberDownloading;
                downloads = true;
            }

            // download each customer record 
            for (int i = 0; ((i < numberDownloading) && !BelraTix.Agent_Workflow.DSMTransferUtilities.ConnectionLost && BelraTix.Agent_Workflow.DSMTransferUtilities.FileRequest == false && BelraTix.Agent_Workflow.DSMTransferUtilities.FileRequest == false && BelraTix.Agent_Workflow.DSMTransferUtilities.TimeoutExpired == false); i++)
            {
                BelraTix.DMZServer.Customer cust = null;
                // Recomputed on every pass. The loop stores new territory sequence numbers after
                // each customer, and the next request must start after them.
                sequenceData = DataTransferUtilities.GetDataDownloadSequenceNumbers("Customer", _assignedServiceProviders);

                try
                {
                    cust = BelraTix.Agent_Workflow.DSMTransferUtilities.dataTransferService.GetCustomerData(sequenceData);
                }
                catch (System.Net.WebException)
                {
                    cust = null;
                    BelraTix.Agent_Workflow.DSMTransferUtilities.ConnectionLost = true;
                }
                catch(InvalidOperationException)
                {
                    cust = null;
                    BelraTix.Agent_Workflow.DSMTransferUtilities.ConnectionLost = true;
                }

                if (cust != null)
                {
                    // good record
                    if (cust.Deleted)
                    {
                        // A deleted customer is queued and skips the difference check and the
                        // save, but its territory sequence numbers are still stored below.
                        DataTransferUtilities.AddToDeleteQueue(cust);
                    }


                    else
                    {
                        // convert to DSM object
                        DSMInterface.Customer customer = DataTransferUtilities.Transform(cust);

                        // Called with the server record before the local save, so it runs even
                        // when the save then fails.
                        DataTransferUtilities.GetCustomerDifferences(cust);

                        try
                        {
                            customer.AddUpdate();
                        }
                        catch (Exception e)
                        {
                            // Keyed on CustomerID. A repeat of the same failing customer on a
                            // later run is not logged again.
                            if (_lastDataWithError != cust.CustomerID)
                            {
                                ErrorLog.WriteToErrorLog("Error saving customer '" + cust.CustomerID + "' ' / SequenceNumber " + cust.SequenceNumber + e.Message);
                                DSMInterface.ARM.WriteActivity("DSM", "Error saving customer '" + cust.CustomerID + "' ' / SequenceNumber " + cust.SequenceNumber, "Customer Download", true);
                                _lastDataWithError = cust.CustomerID;
                            }

                            /// jump out of the loop
                            break;
                        }
                    }
                    // update sequence number to track what has been downloaded
                    // iterate through the territories, they will both have the same SequenceNumber

                    foreach (BelraTix.DMZServer.ServiceTerritoryData data in cust.ServiceProviders)
                    {
                        // Every territory listed on the customer gets this customer's sequence
                        // number, so each of those territories' next request starts after it.
                        DataTransferUtilities.SetSequenceNumberTerritory(cust.SequenceNumber, "Customer", data.ServiceProviderID, data.ServiceTerritory);
                    }
                    // Not updated for a null record, so the logged count can fall short of i when
                    // the service returns nothing.
                    _currentCount = i + 1;
                }
            }

            progressTimer.Dispose();
        }

        /// <summary>
        /// method to download model data (starts at highest sequence number for the tool)
        /// </summary>
        private void DownloadModelData()
        {
            // Unlike the other download steps, models come in batches, so the loop below counts
            // models rather than requests.
            progressTimer = new System.Threading.Timer(this.timerDelegate, null, timerPeriod, timerPeriod);
            _currentMessage = "";
            _currentCount = 0;
            _currentTotal = 0;

            // get the highest sequence number for the model table
            int sequenceNumber = DataTransferUtilities.GetSequenceNumber("Model");

            int numberDownloading = 0;
            try
            {
                numberDownloading = BelraTix.Agent_Workflow.DSMTransferUtilities.dataTransferService.GetNumberOfModels(sequenceNumber);
            }
            catch (System.Net.WebException)
            {
                numberDownloading = 0;
                BelraTix.Agent_Workflow.DSMTransferUtilities.ConnectionLost = true;
            }
            catch(InvalidOperationException)
            {
                numberDownloading = 0;
                BelraTix.Agent_Workflow.DSMTransferUtilities.ConnectionLost = true;
            }

            if (numberDownloading > 0)
            {
                _currentMessage = TranslationSupport.getText("STATUS_LBL_DATADOWNLOADMODELS");
                _currentTotal = numberDownloading;
                downloads = true;
            }

            // The break on a failed save leaves only the inner foreach. The outer loop condition
            // checks this flag so that no further batch is fetched.
            bool saveFailed = false;

            // download each model record 
            for (int i = 0; i < numberDownloading && ContinueTransfers() && !saveFailed; )
            {
                // One request returns all models the service sends after sequenceNumber, and i
                // advances per model. Example: total 5 with batches of 3 then 2. i is 3 after the
                // first batch and 5 after the second, and the loop ends.
                BelraTix.DMZServer.Model[] models = null;
                try
                {
                    models = BelraTix.Agent_Workflow.DSMTransferUtilities.dataTransferService.GetModelData(sequenceNumber);
                }
                catch (System.Net.WebException)
                {
                    models = null;
                    BelraTix.Agent_Workflow.DSMTransferUtilities.ConnectionLost = true;
                }
                catch(InvalidOperationException)
                {
                    models = null;
                    BelraTix.Agent_Workflow.DSMTransferUtilities.ConnectionLost = true;
                }

                // A fetch that brings no model would be asked again for ever, as nothing advances
                // the counter or the sequence number.
                if (models == null || models.Length == 0)
                    break;

                if (models != null)
                {
                    // Models are handled in the order the service returns them, and the sequence
                    // number follows each one. The last model handled therefore sets the starting
                    // point for the next request.
                    foreach (BelraTix.DMZServer.Model model in models)
                    {
                        // good record
                        if (model.Deleted)
                        {
                            // add to queue
                            DataTransferUtilities.AddToDeleteQueue(model);
                        }
                        else
                        {
                            // convert to DSM object
                            DSMInterface.Model mod = DataTransferUtilities.Transform(model);

                            //find differences
                            DataTransferUtilities.GetModelDifferences(model);
                            try
                            {
                                // On failure the model's sequence number is not stored, so the
                                // next download starts again at this model.
                                mod.AddUpdate();
                            }
                            catch (Exception e)
                            {
                                if (_lastDataWithError != model.ModelName)
                                {
                                    ErrorLog.WriteToErrorLog("Error saving model '" + model.ModelName + "' ' / SequenceNumber " + model.SequenceNumber + e.Message);
                                    DSMInterface.ARM.WriteActivity("DSM", "Error saving model '" + model.ModelName + "' ' / SequenceNumber " + model.SequenceNumber, "Model Download", true);
                                    _lastDataWithError = model.ModelName;
                                }

                                // Stops the outer loop after the inner break. The models of this
                                // batch that come after the failing one are not handled, and they
                                // are fetched again next time.
                                saveFailed = true;
                                /// jump out of the loop
                                break;
                            }
                        }

                        // update sequence number to track what has been downloaded
                        sequenceNumber = model.SequenceNumber;
                        // Stored per model, so if a batch is cut short by a failed save, the next
                        // run still resumes after the last model handled.
                        DataTransferUtilities.SetSequenceNumber(sequenceNumber, "Model");

                        // Counts deleted and saved models alike. A failed save breaks before this
                        // line, so that model is neither counted nor stored.
                        i += 1;
                        _currentCount = i;
                    }
                }
            }

            progressTimer.Dispose();
        }

        /// <summary>
        /// method to download device data (starts at highest sequence number for the tool)
        /// </summary>
        private void DownloadDeviceData()
        {
            // Same per-territory pattern as the customer step, using the "Device" sequence
            // numbers.
            progressTimer = new System.Threading.Timer(this.timerDelegate, null, timerPeriod, timerPeriod);
            _currentMessage = "";
            _currentCount = 0;
            _currentTotal = 0;

            // has to be done this way or when using this web reference from a web page the method with the object as the parameter will not be used
            // get the highest sequence number for the device table

            BelraTix.DMZServer.SequenceNumberData[] sequenceData = null;

            // Without assigned providers, the count request receives a null sequenceData.
            if (_assignedServiceProviders != null)
            {
                sequenceData = DataTransferUtilities.GetDataDownloadSequenceNumbers("Device", _assignedServiceProviders);
            }

            int numberDownloading = 0;
            try
            {
                numberDownloading = BelraTix.Agent_Workflow.DSMTransferUtilities.dataTransferService.GetNumberOfDevices(sequenceData);
            }
            catch (System.Net.WebException)
            {
                numberDownloading = 0;
                BelraTix.Agent_Workflow.DSMTransferUtilities.ConnectionLost = true;
            }
            catch(InvalidOperationException)
            {
                numberDownloading = 0;
                BelraTix.Agent_Workflow.DSMTransferUtilities.ConnectionLost = true;
            }

            if (numberDownloading > 0)
            {
                _currentMessage = TranslationSupport.getText("STATUS_LBL_DATADOWNLOADDEVICES");
                _currentTotal = numberDownloading;
                downloads = true;
            }

            // download each device record
            for (int i = 0; ((i < numberDownloading) && !BelraTix.Agent_Workflow.DSMTransferUtilities.ConnectionLost && BelraTix.Agent_Workflow.DSMTransferUtilities.FileRequest == false && BelraTix.Agent_Workflow.DSMTransferUtilities.FileRequest == false && BelraTix.Agent_Workflow.DSMTransferUtilities.TimeoutExpired == false ); i++)
            {
                BelraTix.DMZServer.Device dev = null;
                // Rebuilt each pass so that the sequence numbers stored for the previous device
                // are already in the request.
                sequenceData = DataTransferUtilities.GetDataDownloadSequenceNumbers("Device", _assignedServiceProviders);
                try
                {
                    dev = BelraTix.Agent_Workflow.DSMTransferUtilities.dataTransferService.GetDeviceData(sequenceData);
                }
                catch (System.Net.WebException)
                {
                    dev = null;
                    BelraTix.Agent_Workflow.DSMTransferUtilities.ConnectionLost = true;
                }
                catch(InvalidOperationException)
                {
                    dev = null;
                    BelraTix.Agent_Workflow.DSMTransferUtilities.ConnectionLost = true;
                }

                if (dev != null)
                {

                    // A deleted device is only queued here; DoDeletes applies the queue after all
                    // tables are downloaded.
                    if (dev.Deleted)
                    {
                        DataTransferUtilities.AddToDeleteQueue(dev);
                    }
                    else
                    {
                        // convert to DSM object
                        DSMInterface.Device device = DataTransferUtilities.Transform(dev);

                        //find differences and write them to the activity log after the save.
                         DataTransferUtilities.GetDeviceDifferences(dev);
                        // A failed save stops the loop before the territory sequence numbers are
                        // stored, so this device is fetched first on the next run.
                        try
                        {
                            device.AddUpdate();
                        }
                        catch (Exception e)
                        {
                            // Keyed on the serial number. Unlike the other tables, the activity
                            // entry is written before the error log entry.
                            if (_lastDataWithError != dev.SerialNumber)
                            {
                                DSMInterface.ARM.WriteActivity("DSM", "Error saving device '" + dev.SerialNumber + "' / SequenceNumber " + dev.SequenceNumber, "Device Download", true);
                                ErrorLog.WriteToErrorLog("Error saving device '" + dev.SerialNumber + "' / SequenceNumber " + dev.SequenceNumber + e.Message);
                                _lastDataWithError = dev.SerialNumber;
                            }
                            /// jump out of the loop
                            break;
                        }

                    }

                    // Every territory the device belongs to advances to the device's sequence
                    // number, whether the device was saved or queued for deletion.
                    foreach (BelraTix.DMZServer.ServiceTerritoryData data in dev.ServiceProviders)
                    {
                        DataTransferUtilities.SetSequenceNumberTerritory(dev.SequenceNumber, "Device", data.ServiceProviderID, data.ServiceTerritory);
                    }
                    // The handled count that GetDataFromServer logs after the step.
                    _currentCount = i + 1;
                }
            }
            progressTimer.Dispose();
        }

        /// <summary>
        /// method to upload manufacturer data
        /// </summary>
        /// <param name="technicianID">
        /// A <see cref="System.String"/>
        /// </param>
        private void UploadManufacturerData(string technicianID)
        {
            // Upload steps use the same progress fields. Here the total is the size of the local
            // changed list rather than a server count.
            progressTimer = new System.Threading.Timer(this.timerDelegate, null, timerPeriod, timerPeriod);
            _currentMessage = "";
            _currentCount = 0;
            _currentTotal = 0;

            // Only manufacturers marked as changed locally are sent. Clearing the flag after a
            // send keeps them out of later lists.
            List<DSMInterface.Manufacturer> manufacturersToSend = DSMInterface.Manufacturer.GetChangedManufacturers();

            // A null list skips the step. An empty list still sets uploads, and the loop then has
            // nothing to send.
            if (manufacturersToSend != null)
            {
                _currentMessage = TranslationSupport.getText("STATUS_LBL_DATAUPLOADMANUFACTURERS");
                _currentTotal = manufacturersToSend.Count;
                uploads = true;

                int counter = 0;

                foreach (DSMInterface.Manufacturer manufacturer in manufacturersToSend)
                {

                    // Set before the send, so the status shows items finished. With 4 items the
                    // display runs from 0/4 to 3/4, and the step ends without showing 4/4.
                    _currentCount = counter;

                    // Checked before each send, so a connection failure on one item stops the rest
                    // of this list and every later upload step.
                    if (!ContinueTransfers())
                    {
                        break;
                    }

                    BelraTix.DMZServer.Manufacturer man = DataTransferUtilities.Transform(manufacturer);
                    try
                    {
                        // A failed send leaves the item's changed flag set, so the item is picked
                        // up again on a later upload.
                        BelraTix.Agent_Workflow.DSMTransferUtilities.dataTransferService.SendManufacturer(technicianID, man);
                    }
                    catch (System.Net.WebException)
                    {
                        _uploadError = true;
                        BelraTix.Agent_Workflow.DSMTransferUtilities.ConnectionLost = true;
                    }
                    catch(InvalidOperationException)
                    {
                        _uploadError = true;
                        BelraTix.Agent_Workflow.DSMTransferUtilities.ConnectionLost = true;
                    }

                    if (!_uploadError)
                    {
                        // Marks the manufacturer as sent. It is skipped whenever _uploadError is
                        // set.
                        DSMInterface.Manufacturer.UpdateChangedFlag(manufacturer.ManufacturerName);
                    }

                    counter++;

                }

            }

            progressTimer.Dispose();
        }

        /// <summary>
        /// method to upload customer data
        /// </summary>
        /// <param name="technicianID">
        /// A <see cref="System.String"/>
        /// </param>
        private void UploadCustomerData(string technicianID)
        {
            progressTimer = new System.Threading.Timer(this.timerDelegate, null, timerPeriod, timerPeriod);
            _currentMessage = "";
            _currentCount = 0;
            _currentTotal = 0;

            // Customers marked as changed locally. They are sent with the technician ID passed to
            // UploadDataToServer.
            List<DSMInterface.Customer> customersToSend = DSMInterface.Customer.GetChangedCustomers();

            if (customersToSend != null)
            {
                _currentMessage = TranslationSupport.getText("STATUS_LBL_DATAUPLOADCUSTOMERS");
                _currentTotal = customersToSend.Count;
                uploads = true;

                int counter = 0;

                foreach (DSMInterface.Customer customer in customersToSend)
                {

                    // Shows the number sent so far, before this customer is attempted.
                    _currentCount = counter;

                    if (!ContinueTransfers())
                    {
                        break;
                    }

                    BelraTix.DMZServer.Customer cust = DataTransferUtilities.Transform(customer);
                    try
                    {
                        BelraTix.Agent_Workflow.DSMTransferUtilities.dataTransferService.SendCustomer(technicianID, cust);
                    }
                    catch (System.Net.WebException)
                    {
                        _uploadError = true;
                        BelraTix.Agent_Workflow.DSMTransferUtilities.ConnectionLost = true;
                    }
                    catch(InvalidOperationException)
                    {
                        _uploadError = true;
                        BelraTix.Agent_Workflow.DSMTransferUtilities.ConnectionLost = true;
                    }

                    if (!_uploadError)
                    {
                        // Clears the changed flag by customer ID only after a send with no
                        // recorded upload error.
                        DSMInterface.Customer.UpdateChangedFlag(customer.CustomerID);
                    }

                    counter++;
                }

            }

            progressTimer.Dispose();
        }

        /// <summary>
        /// method to upload model data
        /// </summary>
        /// <param name="technicianID">
        /// A <see cref="System.String"/>
        /// </param>
        private void UploadModelData(string technicianID)
        {
            progressTimer = new System.Threading.Timer(this.timerDelegate, null, timerPeriod, timerPeriod);
            _currentMessage = "";
            _currentCount = 0;
            _currentTotal = 0;

            // Models marked as changed locally. A null list skips the step without touching
            // uploads.
            List<DSMInterface.Model> modelsToSend = DSMInterface.Model.GetChangedModels();

            if (modelsToSend != null)
            {
                _currentMessage = TranslationSupport.getText("STATUS_LBL_DATAUPLOADMODELS");
                _currentTotal = modelsToSend.Count;
                uploads = true;

                int counter = 0;

                foreach (DSMInterface.Model model in modelsToSend)
                {

                    // Progress shows models sent before this one.
                    _currentCount = counter;

                    if (!ContinueTransfers())
                    {
                        break;
                    }

                    BelraTix.DMZServer.Model mod = DataTransferUtilities.Transform(model);

                    try
                    {
                        BelraTix.Agent_Workflow.DSMTransferUtilities.dataTransferService.SendModel(technicianID, mod);
                    }
                    catch (System.Net.WebException)
                    {
                        _uploadError = true;
                        BelraTix.Agent_Workflow.DSMTransferUtilities.ConnectionLost = true;
                    }
                    catch(InvalidOperationException)
                    {
                        _uploadError = true;
                        BelraTix.Agent_Workflow.DSMTransferUtilities.ConnectionLost = true;
                    }

                    if (!_uploadError)
                    {
                        // Clears the changed flag by model name after a send with no recorded
                        // upload error.
                        DSMInterface.Model.UpdateChangedFlag(model.ModelName);
                    }

                    counter++;
                }

            }

            progressTimer.Dispose();
        }

        /// <summary>
        /// ConnectionLost is set by this class's catch blocks. The method returns true only while
        /// ConnectionLost, FileRequest and TimeoutExpired are all clear.
        /// </summary>
        private bool ContinueTransfers()
        {
            return !BelraTix.Agent_Workflow.DSMTransferUtilities.ConnectionLost && BelraTix.Agent_Workflow.DSMTransferUtilities.FileRequest == false && BelraTix.Agent_Workflow.DSMTransferUtilities.TimeoutExpired == false;
        }

        /// <summary>
        /// method to upload device data
        /// </summary>
        /// <param name="technicianID">
        /// A <see cref="System.String"/>
        /// </param>
        private void UploadDeviceData(string technicianID)
        {
            progressTimer = new System.Threading.Timer(this.timerDelegate, null, timerPeriod, timerPeriod);
            _currentMessage = "";
            _currentCount = 0;
            _currentTotal = 0;

            // Devices marked as changed locally. The flag is cleared per device after a send with
            // no recorded upload error.
            List<DSMInterface.Device> devicesToSend = DSMInterface.Device.GetChangedDevices();

            if (devicesToSend != null)
            {
                _currentMessage = TranslationSupport.getText("STATUS_LBL_DATAUPLOADDEVICES");
                _currentTotal = devicesToSend.Count;
                uploads = true;

                int counter = 0;

                foreach (DSMInterface.Device device in devicesToSend)
                {
                    // Shows the number of devices sent before this one.
                    _currentCount = counter;

                    if (!ContinueTransfers())
                    {
                        break;
                    }

                    BelraTix.DMZServer.Device dev = DataTransferUtilities.Transform(device);
                    string retVal = "";

                    try
                    {
                        // SendDevice returns a string, which is kept in retVal. After a
                        // WebException, retVal holds the exception text instead.
                        retVal = BelraTix.Agent_Workflow.DSMTransferUtilities.dataTransferService.SendDevice(technicianID, dev);
                    }
                    catch (System.Net.WebException ex)
                    {
                        retVal = ex.ToString();
                        // tell the transfer functions to stop
                        _uploadError = true;
                        BelraTix.Agent_Workflow.DSMTransferUtilities.ConnectionLost = true;
                    }
                    catch(InvalidOperationException)
                    {
                        _uploadError = true;
                        BelraTix.Agent_Workflow.DSMTransferUtilities.ConnectionLost = true;
                    }

                    if (!_uploadError)
                    {
                        DSMInterface.Device.UpdateChangedFlag(device.CustomerID, device.SerialNumber);
                        // A sent device also has its service events cleared, keyed by customer ID
                        // and serial number like the changed flag.
                        DSMInterface.ServiceEvent.ClearServiceEvents(device.CustomerID, device.SerialNumber);
                    }
                    counter++;

                }

            }

            progressTimer.Dispose();
        }

        /// <summary>
        /// Sends the list returned by GetActivityLogs. Unlike the other upload steps, nothing is
        /// cleared per item: the sent entries are removed in one call after the loop.
        /// </summary>
        private void UploadActivityLogData(string technicianID)
        {
            progressTimer = new System.Threading.Timer(this.timerDelegate, null, timerPeriod, timerPeriod);
            _currentMessage = "";
            _currentCount = 0;
            _currentTotal = 0;

            // A null list skips both the sends and the clearing.
            List<DSMInterface.ActivityLog> activitylogsToSend = DSMInterface.ActivityLog.GetActivityLogs();

            if (activitylogsToSend != null)
            {
                _currentMessage = TranslationSupport.getText("STATUS_LBL_DATAUPLOADACTIVITY");
                _currentTotal = activitylogsToSend.Count;
                uploads = true;

                int counter = 0;

                foreach (DSMInterface.ActivityLog activity in activitylogsToSend)
                {
                    // Progress shows entries sent before this one.
                    _currentCount = counter;

                    if (!ContinueTransfers())
                    {
                        break;
                    }

                    // Each log entry is transformed to the service's type and sent with the
                    // technician ID.
                    BelraTix.DMZServer.ActivityLog act = DataTransferUtilities.Transform(activity);                    

                    try
                    {
                        BelraTix.Agent_Workflow.DSMTransferUtilities.dataTransferService.SendActivityLog(technicianID, act);
                    }
                    catch (System.Net.WebException)
                    {
                        // tell the transfer functions to stop
                        _uploadError = true;
                        BelraTix.Agent_Workflow.DSMTransferUtilities.ConnectionLost = true;
                    }
                    catch(InvalidOperationException)
                    {
                        _uploadError = true;
                        BelraTix.Agent_Workflow.DSMTransferUtilities.ConnectionLost = true;
                    }


                    // Rises only after a send attempt. After a break, counter therefore equals the
                    // number of entries attempted, and that is the range cleared below.
                    counter++;

                }

                // Only the entries sent (the first `counter` of the list) are cleared after the
                // loop, and only if no upload error occurred. Entries left unsent by a break are
                // kept for the next upload.
                if (!_uploadError)
                {
                    DSMInterface.ActivityLog.ClearActivityLog(activitylogsToSend.GetRange(0, counter));
                }
            }

            progressTimer.Dispose();
        }

        /// <summary>
        /// The timer callback. It runs every 50 ms while a table step is active, reading the fields
        /// the step updates.
        /// </summary>
        private void UpdateUIProgress(object state)
        {
            // The three fields are copied once, so the text and the percentage come from one
            // reading while the transfer thread keeps changing them.
            string currentMessage = _currentMessage;
            int currentCount = _currentCount;
            int currentTotal = _currentTotal;

            // A zero total means the step has no count yet or nothing to transfer. Nothing is sent
            // then, which also avoids a division by zero.
            if (currentTotal > 0)
            {
                // Decimal division, then truncation to int. 3 of 8 gives 37.5, shown as 37; 8 of 8
                // gives 100.
                int currentPercent = (int)((decimal)currentCount * new decimal(1.0) / ((decimal)currentTotal * new decimal(1.0)) * new decimal(100.0));
                // Raised to 1 so the bar shows movement once a table has started. 0 of 250 and 2
                // of 250 (0.8 percent) both show 1.
                if (currentPercent == 0)
                {
                    currentPercent = 1;
                }
                // Produces text such as the translated table message followed by " 3/8".
                SetStatusMessage(currentMessage + " " + currentCount + "/" + currentTotal);
                SetProgress(currentPercent);
            }
        }

        /// <summary>
        /// Set by a download step that found a positive count. GetDataFromServer reads it to decide
        /// whether to run the deletes and show the completion message.
        /// </summary>
        bool downloads = false;
        /// <summary>
        /// Set by any upload step whose changed list was not null. UploadDataToServer reads it to
        /// decide whether to show the completion message.
        /// </summary>
        bool uploads = false;

        /// <summary>
        /// Set by a failed send. While it is set, no changed flag is cleared, no service event is
        /// cleared and no activity log entry is removed.
        /// </summary>
        bool _uploadError = false;

        /// <summary>
        /// Filled at the start of each download and used to build the customer and device sequence
        /// data.
        /// </summary>
        private List<DSMUtilities.Utilities.ServiceProvider> _assignedServiceProviders = null;

        /// <summary>
        /// Text prefix for the status line. It is empty until the step knows it has records.
        /// </summary>
        private string _currentMessage = "";
        /// <summary>
        /// Number of records handled in the current step. It is written by the transfer thread and
        /// read by the timer callback.
        /// </summary>
        private int _currentCount = 0;
        /// <summary>
        /// Size of the current step's work. While it is zero, UpdateUIProgress sends no updates.
        /// </summary>
        private int _currentTotal = 0;
    }
}
