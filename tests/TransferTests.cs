using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Xml;
using BelraTix;
using BelraTix.Agent_Workflow;
using BelraTix.Data_Classes;
using BelraTix.Data_Transfer;
using BelraTix.File_Transfer;
using DSMInterface;
using DSMInterface.Utility;
using DSMUtilities;
using Xunit;
using FileInformation = BelraTix.DSMServer.FileInformation;
using Server = BelraTix.DMZServer;

namespace DSM.Tests
{
    /// <summary>
    /// The agent workflow's transfers against the DSM web-service stand-in and the SQL Server stand-in. Records
    /// made for a test carry a fresh id, as the stand-ins' data is shared.
    /// </summary>
    public class TransferTests : IDisposable
    {
        private const string User = "TECH01";

        /// <summary>Leaves the transfer state as the program starts with it: not connected, nothing queued.</summary>
        public void Dispose()
        {
            DSMTransferUtilities.ConnectionLost = true;
            DSMTransferUtilities.FileRequest = false;
            // The queues are cleared so a test that fails midway leaves no files for the next one.
            DSMTransferUtilities.ServiceToolDownloads = null;
            DSMTransferUtilities.ServiceToolUploads = null;
        }

        private static Server.DSMService Service
        {
            get { return DSMTransferUtilities.dataTransferService; }
        }

        /// <summary>
        /// Signs the seed user in and leaves the transfer state as frmDSMInterface.CheckConnection leaves it
        /// when it finds the service.
        /// </summary>
        private static string Connect()
        {
            SignInTests.SignInSeedUser();
            TestFiles.LoadTexts();
            TestFiles.ForgetCachedUser();
            DSMTransferUtilities.ConnectionLost = false;
            DSMTransferUtilities.FileRequest = false;
            DSMTransferUtilities.TimeoutExpired = false;
            // A fresh semaphore of count 1 keeps a lock left by an earlier failed test from
            // blocking this one.
            DSMTransferUtilities.ExclusiveDL = new Semaphore(1, 1);
            DSMTransferUtilities.ServiceToolDownloads = null;
            DSMTransferUtilities.ServiceToolUploads = null;
            DSMTransferUtilities.SetupWebServiceServers();
            // Ten upper-case hex characters of a new Guid serve as this test's record id.
            return Guid.NewGuid().ToString("N").Substring(0, 10).ToUpper();
        }

        private static Server.ServiceTerritoryData[] North()
        {
            return new[] { new Server.ServiceTerritoryData { ServiceProviderID = "SP01", ServiceTerritory = "NORTH" } };
        }

        private static Server.ConfigurationWeighing Configuration(string name, decimal capacity)
        {
            return new Server.ConfigurationWeighing { Configuration = name, Capacity1 = capacity, d1 = 0.01m, e1 = 0.1m, RangeType = "Single", Class = "III", UnitOfMeasure = "kg" };
        }

        private static Server.Device Device(string id, string configuration)
        {
            return new Server.Device
            {
                CustomerID = "C" + id, SerialNumber = "SN" + id, ModelName = "Model " + id, Manufacturer = "Maker " + id, ModelType = "Weighing",
                ModelConfigurationWeighingData = new Server.ModelConfigurationWeighingKeyFields { Configuration = configuration, ModelName = "Model " + id, Manufacturer = "Maker " + id }
            };
        }

        /// <summary>What another technician sends: a manufacturer, its model, a customer of NORTH and a device of it.</summary>
        private static void SendServerRecords(string id)
        {
            Service.SendManufacturer("OTHER", new Server.Manufacturer { ManufacturerName = "Maker " + id });
            Service.SendModel("OTHER", new Server.Model
            {
                ModelName = "Model " + id, Manufacturer = "Maker " + id, ModelType = "Weighing",
                ConfigurationWeighings = new[] { Configuration("Std", 100), Configuration("Big", 200) }
            });
            Service.SendCustomer("OTHER", new Server.Customer { CustomerID = "C" + id, Name = "Customer " + id, ServiceProviders = North() });
            Service.SendDevice("OTHER", Device(id, "Std"));
        }

        /// <summary>The stand-in's record of the customer, found through the territory's download order.</summary>
        private static Server.Customer ServerCustomer(string customerID)
        {
            Server.Customer found = null;
            Server.Customer customer;
            // Each call returns the customer after the given sequence number and null after the
            // last. The loop walks the whole order and keeps the last match.
            for (int sequence = 0; (customer = Service.GetCustomerData(new[] { new Server.SequenceNumberData
                { serviceProviderID = "SP01", serviceTerritory = "NORTH", sequenceNumber = sequence } })) != null; sequence = customer.SequenceNumber)
            {
                if (customer.CustomerID == customerID)
                    found = customer;
            }
            return found;
        }

        private static void ServerDelete(string query)
        {
            using (WebClient client = new WebClient())
            {
                // The path is resolved against DMZURL, and the query names the record type and its
                // keys. UploadString posts an empty body.
                client.UploadString(new Uri(new Uri(Utilities.ConfigurationData.DMZURL), "/Delete?" + query), "");
            }
        }

        /// <summary>The data download step of a pass, as AgentWorkflow runs it.</summary>
        private static List<string> DownloadData()
        {
            List<string> log = new List<string>();
            DataTransfer dt = new DataTransfer();
            dt.SetStatusMessage = message => { };
            dt.SetProgress = percent => { };
            // Collected messages let tests look for entries such as "Devices Downloaded : ".
            dt.WriteActivityLog = (tool, message) => log.Add(message);
            dt.GetDataFromServer();
            return log;
        }

        /// <summary>
        /// Resumes the queued file downloads as the agent does and waits until the batch has released the
        /// transfer lock; returns the batch's last status.
        /// </summary>
        private static string ResumeDownloads()
        {
            string finished = null;
            FileTransfer ft = new FileTransfer();
            ft.SetStatusMessage = message => finished = message;
            ft.SetProgress = percent => { };
            ft.NewsFilesDownloaded = () => { };
            ft.FilesDownloaded = () => { };
            ft.ResumeFileDownloads(User, null);
            // Taking the lock proves the batch let go of it. It is released at once so the next
            // transfer can take it.
            Assert.True(DSMTransferUtilities.ExclusiveDL.WaitOne(60000), "the download did not finish");
            DSMTransferUtilities.ExclusiveDL.Release();
            return finished;
        }

        /// <summary>
        /// Runs the agent workflow as frmDSMInterface.StartAgentWorkflowThread starts it, with MiraCal installed
        /// (its launch path comes from the registry in the program), until a status handler sets ConnectionLost.
        /// </summary>
        private static void RunAgentWorkflow(AgentWorkflow.SetStatusMessageDelegate status, Action news, Action files, AgentWorkflow.WriteActivityLogDelegate log)
        {
            ServiceToolPaths tools = ServiceToolPaths.Get(User);
            // The launch path is set only in memory, which makes MiraCal count as installed for
            // this workflow.
            tools.GetSTPByName("MiraCal").LaunchPath = Path.Combine(Utilities.ConfigurationData.STMPath, "MiraCal", "MiraCal.exe");
            AgentWorkflow agent = new AgentWorkflow(User, tools.GetInstalledServiceTools());
            agent.DRMUpdateDetected += () => { };
            agent.SetProgress += percent => { };
            agent.SetStatusMessage += status;
            agent.NewsFilesDownloaded += () => news();
            agent.FilesDownloaded += () => files();
            agent.WriteActivityLog += log;
            Thread thread = new Thread(agent.StartAgentWorkflow);
            // As a background thread, a workflow that never ends cannot keep the test process
            // alive once Join gives up after 3 minutes.
            thread.IsBackground = true;
            thread.Start();
            Assert.True(thread.Join(TimeSpan.FromMinutes(3)), "the workflow did not end");
        }

        [Fact]
        public void AnAgentPassDownloadsFilesNewsAndServerDataAndUploadsALocalEdit()
        {
            string id = Connect();
            SendServerRecords(id);

            // A customer this machine already holds (saved as a download saves it) and then edits in the dialog.
            Server.Customer held = new Server.Customer { CustomerID = "E" + id, Name = "Held " + id, ServiceProviders = North() };
            Service.SendCustomer("OTHER", held);
            DataTransferUtilities.Transform(held).AddUpdate();
            DSMInterface.Customer edited = ARM.GetCustomerByID("E" + id);
            edited.Name = "Edited " + id;
            // The update marks the record changed. The pass must upload it and clear
            // DataHasChanged, as checked at the end.
            CustomerDAO.Update(edited);

            // MiraCal's files count as not downloaded yet.
            string stmPath = Utilities.ConfigurationData.STMPath;
            string procedure = Path.Combine(stmPath, "MiraCal", "Procedures", "CalibrationProcedure.txt");
            string news = Path.Combine(stmPath, "MiraCal", "News", "MiraCal52.htm");
            File.Delete(procedure);
            File.Delete(news);
            // The files are deleted, and so are MiraCal's file tracking, download and news rows,
            // so the pass fetches both files again.
            DataAccessUtilities.Fill("delete from DataUpdateTracking where DataType = 'File' and ServiceTool = 'MiraCal';");
            DataAccessUtilities.Fill("delete from File_Download_Data where ServiceTool = 'MiraCal' and FileName in ('CalibrationProcedure.txt', 'MiraCal52.htm');");
            DataAccessUtilities.Fill("delete from NewsFiles where ServiceTool = 'MiraCal' and FileName = 'MiraCal52.htm';");

            bool newsShown = false, filesShown = false;
            List<string> log = new List<string>();
            // Status messages are the translated captions, so the end of the data download is
            // recognised by its text.
            string dataDownloaded = TranslationSupport.getText("STATUS_LBL_DATADOWNLOADCOMPLETE");
            // The pass ends with the data download; the user then disconnects, which ends the workflow.
            RunAgentWorkflow(message => { if (message == dataDownloaded) DSMTransferUtilities.ConnectionLost = true; },
                () => newsShown = true, () => filesShown = true, (tool, message) => log.Add(message));

            // The file and the news item, on disk under STMPath/<tool>/<path> and in the database.
            string shared = Utilities.ConfigurationData.FileShareSite + "/MiraCal/Procedures/CalibrationProcedure.txt";
            using (WebClient client = new WebClient())
            {
                Assert.Equal(client.DownloadString(shared), File.ReadAllText(procedure));
            }
            Assert.True(File.Exists(news));
            // Exactly one row shows the file was recorded once.
            Assert.Equal(1, DataAccessUtilities.Fill("select * from File_Download_Data where ServiceTool = 'MiraCal' and FileName = 'CalibrationProcedure.txt';").Rows.Count);
            Assert.Equal("MiraCal 5.2 is available", DataAccessUtilities.Fill("select Headline from NewsFiles where ServiceTool = 'MiraCal' and FileName = 'MiraCal52.htm';").Rows[0][0]);
            Assert.True(newsShown && filesShown);

            // The server's data.
            Assert.Contains("Maker " + id, ARM.GetManufacturerList(""));
            Assert.Equal("Maker " + id, ARM.GetModel("Model " + id).Manufacturer);
            Assert.Equal("Customer " + id, ARM.GetCustomerByID("C" + id).Name);
            Assert.Equal("Model " + id, ARM.GetDevice("C" + id, "SN" + id).ModelName);
            Assert.Contains(DeviceDAO.GetDeviceData(), device => device.SerialNumber == "SN" + id && device.ModelType == "Weighing");
            Assert.Contains(log, message => message.StartsWith("Devices Downloaded : "));

            // The local edit reached the stand-in and is no longer pending.
            Assert.Equal("Edited " + id, ServerCustomer("E" + id).Name);
            Assert.False(ARM.GetCustomerByID("E" + id).DataHasChanged);
        }

        [Fact]
        public void AFileQueuedByAToolIsUploadedAndTheNextPassDownloadsItBack()
        {
            string id = Connect();
            string name = "Report" + id + ".txt";
            string local = Path.Combine(Path.GetTempPath(), name);
            File.WriteAllText(local, "Report " + id);

            // As MiraCal queues a file: an entry of its tool's UploadQueue in FileTransferConfig.xml.
            Utilities.UpdateFileTransferAttribute("MiraCal", "UploadQueue", "");
            XmlDocument config = new XmlDocument();
            config.LoadXml(TestFiles.ReadDecrypted("FileTransferConfig.xml"));
            // Tool names are compared in lower case. First throws when no MiraCal element exists.
            config["ServiceTools"].ChildNodes.Cast<XmlNode>().First(tool => tool.Attributes["name"].Value.ToLower() == "miracal")["UploadQueue"].InnerXml =
                "<File name=\"" + name + "\"><ServerPath>Reports</ServerPath><LocalPath>" + local + "</LocalPath></File>";
            // The file is kept encrypted and is written back the same way it was read.
            TestFiles.WriteEncrypted("FileTransferConfig.xml", config.InnerXml);

            List<string> statuses = new List<string>();
            string uploaded = TranslationSupport.getText("STATUS_LBL_UPLOADCOMPLETE");
            string[] downloadsEnded = { TranslationSupport.getText("STATUS_LBL_DOWNLOADCOMPLETE"), TranslationSupport.getText("STATUS_LBL_DOWNLOADERROR") };
            // The end of the downloads after the upload ends the workflow, as a disconnect does.
            RunAgentWorkflow(message =>
            {
                statuses.Add(message);
                // The workflow ends only on a download end seen after the upload. A download end
                // from before the upload does not stop it early.
                if (downloadsEnded.Contains(message) && statuses.Contains(uploaded))
                    DSMTransferUtilities.ConnectionLost = true;
            }, () => { }, () => { }, (tool, message) => { });
            Assert.True(DSMTransferUtilities.ExclusiveDL.WaitOne(60000), "the download did not finish");
            DSMTransferUtilities.ExclusiveDL.Release();

            using (WebClient client = new WebClient())
            {
                Assert.Equal("Report " + id, client.DownloadString(Utilities.ConfigurationData.FileShareSite + "/MiraCal/Reports/" + name));
            }
            // A successful upload leaves the tool's queue empty.
            Assert.Empty(Utilities.GetUploadQueueXML("MiraCal").ChildNodes);
            string downloaded = Path.Combine(Utilities.ConfigurationData.STMPath, "MiraCal", "Reports", name);
            Assert.Equal("Report " + id, File.ReadAllText(downloaded));
            // The last status must be the success caption, not the error one.
            Assert.Equal(downloadsEnded[0], statuses.Last());
            File.Delete(local);
            File.Delete(downloaded);
        }

        [Fact]
        public void ServerChangesAndDeletesAreDownloadedWithTheirHistoryCountedAndEachDeleteRunOnce()
        {
            string id = Connect();
            SendServerRecords(id);
            Service.SendCustomer("OTHER", new Server.Customer { CustomerID = "X" + id, Name = "Leaving " + id, ServiceProviders = North() });
            DownloadData();
            Assert.NotNull(ARM.GetDevice("C" + id, "SN" + id));
            Assert.NotNull(ARM.GetCustomerByID("X" + id));

            // The device moves to the model's bigger configuration and a customer is deleted on the server.
            Service.SendDevice("OTHER", Device(id, "Big"));
            ServerDelete("type=Customer&CustomerID=X" + id);
            // The expected count is asked of the service with the same sequence numbers the
            // download will use, before it runs.
            int devices = Service.GetNumberOfDevices(DataTransferUtilities.GetDataDownloadSequenceNumbers("Device", Utilities.GetServiceProvidersForUser(User)));
            List<string> log = DownloadData();

            Assert.Contains("Devices Downloaded : " + devices, log);
            List<string> history = DataAccessUtilities.Fill("select Message from DataChangeHistory where DataType = 'Device' and KeyFieldValue = @Serial;", "@Serial", "SN" + id)
                .Rows.Cast<DataRow>().Select(row => row[0].ToString()).ToList();
            Assert.Contains(history, message => message.StartsWith("Device Configuration changed from `Std` to `Big`"));
            // The decimal capacities may be written with trailing zeros. The pattern accepts 100,
            // 100.0 and 100.00, and the same for 200.
            Assert.Contains(history, message => System.Text.RegularExpressions.Regex.IsMatch(message, "^Device Capacity1 changed from `100(\\.0*)?` to `200(\\.0*)?`"));
            Assert.Null(ARM.GetCustomerByID("X" + id));
            // The delete queue is empty once the download has run its deletes.
            Assert.False(Utilities.DataToDeleteExists());

            // A second, different delete is queued and run too.
            ServerDelete("type=Device&CustomerID=C" + id + "&SerialNumber=SN" + id);
            DownloadData();
            Assert.Null(ARM.GetDevice("C" + id, "SN" + id));
            Assert.False(Utilities.DataToDeleteExists());

            // A delete queued by a pass cut short stays queued through the next file pass's out-of-sequence
            // update and is run by the next data download.
            DataTransferUtilities.AddToDeleteQueue(new Server.Customer { CustomerID = "C" + id });
            // An empty out-of-sequence list must not clear the queued delete.
            Utilities.UpdateOutOfSequenceFiles(new List<int>());
            Assert.True(Utilities.DataToDeleteExists());
            DataTransferUtilities.DoDeletes();
            Assert.Null(ARM.GetCustomerByID("C" + id));
            Assert.False(Utilities.DataToDeleteExists());
        }

        [Fact]
        public void AnActivityLogUploadBrokenOffByAFileRequestKeepsTheUnsentEntries()
        {
            string id = Connect();
            string uploading = TranslationSupport.getText("STATUS_LBL_DATAUPLOADACTIVITY");
            DataTransfer dt = new DataTransfer();
            dt.SetProgress = percent => { };
            dt.SetStatusMessage = message => { };
            // This first upload sends what is already pending, so the next one has only these 40
            // entries to send.
            dt.UploadDataToServer(User);

            for (int i = 0; i < 40; i++)
            {
                ARM.WriteActivity("DSM", "Entry " + id + " " + i, "Test", false);
            }
            // A DownloadFile request arrives while the log is being sent (the progress timer reports it).
            dt = new DataTransfer();
            dt.SetProgress = percent => { };
            dt.SetStatusMessage = message => { if (message.StartsWith(uploading)) DSMTransferUtilities.FileRequest = true; };
            dt.UploadDataToServer(User);
            // Reset so later transfers in the run are not broken off.
            DSMTransferUtilities.FileRequest = false;

            // The rows are counted and then removed before the assert, so a failure leaves none
            // behind.
            int kept = DataAccessUtilities.Fill("select ActivityLogID from ActivityLog where Message like @Entry;", "@Entry", "Entry " + id + " %").Rows.Count;
            DataAccessUtilities.Fill("delete from ActivityLog where Message like @Entry;", "@Entry", "Entry " + id + " %");
            // Between 1 and 39 means some entries were sent and the rest were kept.
            Assert.InRange(kept, 1, 39);
        }

        [Fact]
        public void TransfersThatFailGiveTheTransferLockBack()
        {
            Connect();
            DataTransfer dt = new DataTransfer();
            dt.SetStatusMessage = message => { };
            dt.SetProgress = percent => { };
            dt.WriteActivityLog = (tool, message) => { };
            // The local database cannot be reached: the data download and upload fail.
            FieldInfo connection = typeof(Utilities.DSMConfigurationData).GetField("_DSMConnectionString", BindingFlags.NonPublic | BindingFlags.Instance);
            string database = Utilities.ConfigurationData.DSMConnectionString;
            // The connection string is altered so the local database cannot be reached. The
            // finally block restores it, since the configuration is shared by every test.
            connection.SetValue(Utilities.ConfigurationData, database.Replace("14330", "1"));
            try
            {
                // The exception propagates, and the lock must still have been given back.
                Assert.ThrowsAny<Exception>(() => dt.GetDataFromServer());
                // WaitOne(0) does not block, so a kept lock fails at once.
                Assert.True(DSMTransferUtilities.ExclusiveDL.WaitOne(0), "the data download kept the lock");
                DSMTransferUtilities.ExclusiveDL.Release();
                Assert.ThrowsAny<Exception>(() => dt.UploadDataToServer(User));
                Assert.True(DSMTransferUtilities.ExclusiveDL.WaitOne(0), "the data upload kept the lock");
                DSMTransferUtilities.ExclusiveDL.Release();

                // A file downloaded from the share whose record cannot be saved ends its batch with errors.
                DSMTransferUtilities.ServiceToolDownloads = new FileTransferInfo();
                DSMTransferUtilities.ServiceToolDownloads.AddFileInformation(new FileInformation
                {
                    serviceTool = "MiraCal", fileName = "CalibrationProcedure.txt", relativePath = "Procedures", sequenceNumber = 424241,
                    fullServerPath = Utilities.ConfigurationData.FileShareSite + "/MiraCal/Procedures/CalibrationProcedure.txt",
                    downloadFile = true, softwareVersionNumber = ""
                });
                Assert.Equal(TranslationSupport.getText("STATUS_LBL_DOWNLOADERROR"), ResumeDownloads());
            }
            finally
            {
                connection.SetValue(Utilities.ConfigurationData, database);
            }

            // The service goes away while a file left from an earlier pass is asked for again.
            Utilities.UpdateOutOfSequenceFiles(new List<int> { 424242 });
            // Port 1 leaves the file service unreachable. SetupWebServiceServers in the finally
            // block sets the address again.
            DSMTransferUtilities.fileTransferService.Url = new UriBuilder(DSMTransferUtilities.fileTransferService.Url) { Port = 1 }.Uri.ToString();
            FileTransfer ft = new FileTransfer();
            ft.SetStatusMessage = message => { };
            ft.SetProgress = percent => { };
            try
            {
                // The WebException reaches the caller, and the lock is checked afterwards.
                Assert.Throws<WebException>(() => ft.DoFileDownloads(User, ServiceToolPaths.Get(User)));
            }
            finally
            {
                Utilities.UpdateOutOfSequenceFiles(new List<int>());
                DSMTransferUtilities.SetupWebServiceServers();
            }
            Assert.True(DSMTransferUtilities.ExclusiveDL.WaitOne(0), "the file download kept the lock");
            DSMTransferUtilities.ExclusiveDL.Release();
        }

        [Fact]
        public void ASequenceNumberOfAnUnknownTerritoryKeepsItsOwnRowAndLeavesTheGlobalOneAlone()
        {
            string type = "Test" + DataTests.NewKey();
            // Only the call without a territory sets the global value, 5.
            DataTransferUtilities.SetSequenceNumber(5, type);
            DataTransferUtilities.SetSequenceNumberTerritory(7, type, "NOSP", "NOWHERE");
            // The second territory call replaces the first. The unknown territory's row is stored
            // with TerritoryID -1.
            DataTransferUtilities.SetSequenceNumberTerritory(9, type, "NOSP", "NOWHERE");

            Assert.Equal(5, DataTransferUtilities.GetSequenceNumber(type));
            Assert.Equal(9, Convert.ToInt32(DataAccessUtilities.Fill("select SequenceNumber from DataUpdateTracking where DataType = @Type and TerritoryID = -1;",
                "@Type", type).Rows[0][0]));
            DataAccessUtilities.Fill("delete from DataUpdateTracking where DataType = @Type;", "@Type", type);
        }

        [Fact]
        public void ServiceProvidersOfAllToolsAreGatheredEachOnce()
        {
            string tools = "";
            // SP01/NORTH belongs to both MiraCal and Lars II but must be gathered once, in
            // first-seen order.
            foreach (string[] tool in new[] { new[] { "MiraCal", "SP01", "NORTH" }, new[] { "InSite", "SP02", "SOUTH" }, new[] { "Lars II", "SP01", "NORTH" } })
            {
                tools += "<Application Name=\"" + tool[0] + "\"><ConfigurationSettings><AuthenticationPeriod>30</AuthenticationPeriod><ServiceProviders>" +
                    "<ServiceProvider><ServiceProviderID>" + tool[1] + "</ServiceProviderID><ServiceTerritory>" + tool[2] + "</ServiceTerritory></ServiceProvider>" +
                    "</ServiceProviders></ConfigurationSettings></Application>";
            }
            TestFiles.WriteEncrypted("TECHSP.xml", "<DRM><UserDetails /><ApplicationSettings>" + tools + "</ApplicationSettings></DRM>");

            Assert.Equal(new[] { "SP01/NORTH", "SP02/SOUTH" },
                Utilities.GetServiceProvidersForUser("TechSP").Select(sp => sp.ServiceProviderID + "/" + sp.ServiceTerritory));
        }

        [Fact]
        public void NewsOfTwoToolsWithOneFileNameKeepTheirRowsAndRequiredFilesAreQueuedOnceInOrder()
        {
            Connect();
            string name = "News" + Guid.NewGuid().ToString("N") + ".htm";
            DSMTransferUtilities.ServiceToolDownloads = new FileTransferInfo();
            int sequence = -1;
            foreach (string tool in new[] { "TestToolA", "TestToolB" })
            {
                // Records whose data is saved without a transfer, as the server marks them.
                DSMTransferUtilities.ServiceToolDownloads.AddFileInformation(new FileInformation
                {
                    serviceTool = tool, fileName = name, relativePath = "News", sequenceNumber = sequence--, softwareVersionNumber = "",
                    isNews = true, headline = "Headline of " + tool, expirationDate = DateTime.Now.AddDays(30), requiredFile = true
                });
            }
            // Both records are kept, though they share a file name.
            Assert.Equal(2, DSMTransferUtilities.ServiceToolDownloads.Count);

            // Required files of one tool, queued in order, put none of them at risk.
            FileTransferInfo queue = new FileTransferInfo();
            for (int number = 1; number <= 3; number++)
            {
                queue.AddFileInformation(new FileInformation { serviceTool = "TestToolA", sequenceNumber = number, requiredFile = true });
            }
            Assert.Equal(3, queue.Count);
            // Required files of one tool queued in order 1, 2, 3 leave none at risk.
            Assert.False(queue.IsAtRiskFile(1) || queue.IsAtRiskFile(2));

            FileTransfer ft = new FileTransfer();
            bool newsShown = false;
            ft.SetStatusMessage = message => { };
            ft.SetProgress = percent => { };
            ft.NewsFilesDownloaded = () => newsShown = true;
            ft.FilesDownloaded = () => { };
            ft.ResumeFileDownloads(User, null);

            // Ordering by tool makes the comparison independent of insertion order.
            DataTable rows = DataAccessUtilities.Fill("select ServiceTool from NewsFiles where FileName = @Name order by ServiceTool;", "@Name", name);
            DataAccessUtilities.Fill("delete from NewsFiles where FileName = @Name;", "@Name", name);
            DataAccessUtilities.Fill("delete from File_Download_Data where FileName = @Name;", "@Name", name);
            Assert.Equal(new[] { "TestToolA", "TestToolB" }, rows.Rows.Cast<DataRow>().Select(row => row[0].ToString()));
            Assert.True(newsShown);
        }

        [Fact]
        public void ARequestedFileThatFailsAgainStillEndsTheDownloadWithErrors()
        {
            Connect();
            string name = "Missing" + Guid.NewGuid().ToString("N") + ".txt";
            string local = Path.Combine(Path.Combine(Utilities.ConfigurationData.STMPath, "Requested"), name);
            // A second attempt checks that a repeated failure still ends with the error status and
            // clears FileRequest.
            for (int attempt = 0; attempt < 2; attempt++)
            {
                // As frmDSMInterface.DownloadSpecificFile queues a DownloadFile request, and the agent resumes it.
                FileInformation file = new FileInformation();
                file.serviceTool = "MiraCal";
                file.fileName = name;
                file.localPath = local;
                file.fullServerPath = Utilities.ConfigurationData.FileShareSite + "/MiraCal/" + name;
                file.onDemand = true;
                file.downloadFile = true;
                DSMTransferUtilities.DownloadSpecificFile(file);

                Assert.Equal(TranslationSupport.getText("STATUS_LBL_DOWNLOADERROR"), ResumeDownloads());
                // FileRequest is cleared after the failed batch, so later passes are not treated
                // as answering a request.
                Assert.False(DSMTransferUtilities.FileRequest);
            }
            File.Delete(local);
        }
    }
}
