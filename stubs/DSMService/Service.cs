// Stand-in for the web methods of the DSM and DMZ web services that DSM calls: those of the proxies
// BelraTix.DMZServer.DSMService, BelraTix.DSMServer.DSMService and DSMInterface.SupportServiceProxy.
// SOAP 1.1 document/literal, namespace https://localhost/DSMService/, served by SoapCore with the XmlSerializer.
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Xml.Serialization;
using BelraTix.DMZServer;
using Microsoft.AspNetCore.Http;

namespace DSMService
{
    /// <summary>Answer of the sign-in methods: the DRM on success, else "CODE: text".</summary>
    [XmlType(Namespace = Store.Ns)]
    public class AuthenticationResult
    {
        public bool Authenticated { get; set; }
        public string ErrorMessage { get; set; }
        public string DRM { get; set; }
    }

    [ServiceContract(Namespace = Store.Ns)]
    public interface IDSMService
    {
        [OperationContract] bool CheckConnectionStatus(string serviceTool);
        [OperationContract] AuthenticationResult AuthenticateUser(string technicianID, string activeDirectoryName, string password);
        [OperationContract] AuthenticationResult SetupDistributor(string technicianID, string password, string setupKey);
        [OperationContract] AuthenticationResult AuthenticateDistributor(string technicianID, string password);
        [OperationContract] string GetUserDRM(string technicianID);

        [OperationContract] int GetNumberOfManufacturers(int sequenceNumber);
        [OperationContract] Manufacturer GetManufacturerData(int sequenceNumber);
        [OperationContract] int GetNumberOfCustomers(SequenceNumberData[] sequenceNumbers);
        [OperationContract] Customer GetCustomerData(SequenceNumberData[] sequenceNumbers);
        [OperationContract] int GetNumberOfModels(int sequenceNumber);
        [OperationContract] Model[] GetModelData(int sequenceNumber);
        [OperationContract] int GetNumberOfDevices(SequenceNumberData[] sequenceNumbers);
        [OperationContract] Device GetDeviceData(SequenceNumberData[] sequenceNumbers);
        [OperationContract] void SendManufacturer(string technicianID, Manufacturer manufacturer);
        [OperationContract] void SendCustomer(string technicianID, Customer customer);
        [OperationContract] void SendModel(string technicianID, Model model);
        [OperationContract] string SendDevice(string technicianID, Device device);
        [OperationContract] void SendActivityLog(string technicianID, ActivityLog activityLog);
        [OperationContract] void UpdateUserSoftwareInfo(string technicianID, string serviceTool, string softwareVersionNumber);
        [OperationContract] void SetFileUploadData(string technicianID, string fileName, string serviceTool);
        [OperationContract] void MakeUploadDataAvailableForDownload(string technicianID, string fileName, string serviceTool, string relativePath);

        [OperationContract] FileInformation[] GetFilesAvailableForDownload(string serviceTool, int sequenceNumber, SequenceNumberData[] sequenceNumbers);
        [OperationContract] FileInformation GetFileBySequenceNumber(int sequenceNumber);
    }

    public class DSMService : IDSMService
    {
        const int ModelBatch = 4;
        readonly Store _store;
        readonly IHttpContextAccessor _http;

        public DSMService(Store store, IHttpContextAccessor http)
        {
            _store = store;
            _http = http;
        }

        static bool Same(string a, string b) => string.Equals(a ?? "", b ?? "", StringComparison.OrdinalIgnoreCase);

        // --- sign-in and DRM ---

        public bool CheckConnectionStatus(string serviceTool) =>
            _store.Read(d => string.IsNullOrEmpty(serviceTool) || Same(serviceTool, "DSM")
                || d.Users.Any(u => u.Applications.Any(a => Same(a.Name, serviceTool))));

        public AuthenticationResult AuthenticateUser(string technicianID, string activeDirectoryName, string password) =>
            SignIn(technicianID, false, u => Same(u.ActiveDirectoryName, activeDirectoryName) && u.Password == password
                ? null : "BADPASSWORD: The Active Directory name or the password is wrong");

        public AuthenticationResult SetupDistributor(string technicianID, string password, string setupKey) =>
            SignIn(technicianID, true, u =>
            {
                if (string.IsNullOrEmpty(u.SetupKey) || u.SetupKey != setupKey)
                    return "BADKEY: The setup key is wrong";
                u.Password = password;
                return null;
            });

        public AuthenticationResult AuthenticateDistributor(string technicianID, string password) =>
            SignIn(technicianID, true, u => u.Password == password ? null : "BADPASSWORD: The password is wrong");

        AuthenticationResult SignIn(string technicianID, bool distributor, Func<User, string> check) =>
            _store.Write(d =>
            {
                User user = d.Users.FirstOrDefault(u => Same(u.TechnicianID, technicianID));
                string error = user == null ? "UNKNOWNUSER: Technician " + technicianID + " is not known"
                    : user.IsDistributor != distributor ? "USERTYPE: Technician " + technicianID + " is " + (user.IsDistributor ? "a non-Synerex user" : "a Synerex user")
                    : check(user);
                return new AuthenticationResult { Authenticated = error == null, ErrorMessage = error ?? "", DRM = error == null ? user.ToDRM() : null };
            });

        public string GetUserDRM(string technicianID) =>
            _store.Read(d => d.Users.FirstOrDefault(u => Same(u.TechnicianID, technicianID))?.ToDRM() ?? "");

        // --- data by sequence number ---

        public int GetNumberOfManufacturers(int sequenceNumber) =>
            _store.Read(d => d.Manufacturers.Count(m => m.SequenceNumber > sequenceNumber));

        public Manufacturer GetManufacturerData(int sequenceNumber) =>
            _store.Read(d => d.Manufacturers.Where(m => m.SequenceNumber > sequenceNumber).OrderBy(m => m.SequenceNumber).FirstOrDefault());

        public int GetNumberOfModels(int sequenceNumber) =>
            _store.Read(d => d.Models.Count(m => m.SequenceNumber > sequenceNumber));

        public Model[] GetModelData(int sequenceNumber) =>
            _store.Read(d => d.Models.Where(m => m.SequenceNumber > sequenceNumber).OrderBy(m => m.SequenceNumber).Take(ModelBatch).ToArray());

        /// <summary>A record is due when one of its territories is asked for with a lower sequence number.</summary>
        static bool Due(int recordSequence, ServiceTerritoryData[] territories, SequenceNumberData[] asked) =>
            asked != null && territories.Any(t => asked.Any(a => Same(a.serviceProviderID, t.ServiceProviderID)
                && Same(a.serviceTerritory, t.ServiceTerritory) && recordSequence > a.sequenceNumber));

        public int GetNumberOfCustomers(SequenceNumberData[] sequenceNumbers) =>
            _store.Read(d => d.Customers.Count(c => Due(c.SequenceNumber, c.ServiceProviders, sequenceNumbers)));

        public Customer GetCustomerData(SequenceNumberData[] sequenceNumbers) =>
            _store.Read(d => d.Customers.Where(c => Due(c.SequenceNumber, c.ServiceProviders, sequenceNumbers)).OrderBy(c => c.SequenceNumber).FirstOrDefault());

        /// <summary>Devices belong to the territories of their customer.</summary>
        static IEnumerable<Device> DueDevices(ServiceData d, SequenceNumberData[] asked)
        {
            foreach (Device device in d.Devices.OrderBy(v => v.SequenceNumber))
            {
                Customer customer = d.Customers.FirstOrDefault(c => Same(c.CustomerID, device.CustomerID));
                device.ServiceProviders = customer == null ? new ServiceTerritoryData[0] : customer.ServiceProviders;
                if (Due(device.SequenceNumber, device.ServiceProviders, asked))
                    yield return device;
            }
        }

        public int GetNumberOfDevices(SequenceNumberData[] sequenceNumbers) =>
            _store.Read(d => DueDevices(d, sequenceNumbers).Count());

        public Device GetDeviceData(SequenceNumberData[] sequenceNumbers) =>
            _store.Read(d => DueDevices(d, sequenceNumbers).FirstOrDefault());

        // --- data sent by DSM ---

        public void SendManufacturer(string technicianID, Manufacturer manufacturer) =>
            _store.Write(d =>
            {
                d.Manufacturers.RemoveAll(m => Same(m.ManufacturerName, manufacturer.ManufacturerName));
                manufacturer.TechnicianID = technicianID;
                manufacturer.ChangeDate = DateTime.Now;
                manufacturer.Deleted = manufacturer.DataHasChanged = manufacturer.DataIsNew = false;
                manufacturer.SequenceNumber = ++d.LastSequenceNumber;
                d.Manufacturers.Add(manufacturer);
                return 0;
            });

        public void SendCustomer(string technicianID, Customer customer) =>
            _store.Write(d =>
            {
                Customer old = d.Customers.FirstOrDefault(c => Same(c.CustomerID, customer.CustomerID));
                d.Customers.Remove(old);
                customer.ServiceProviders = customer.ServiceProviders ?? old?.ServiceProviders ?? new ServiceTerritoryData[0];
                customer.TechnicianID = technicianID;
                customer.ChangeDate = DateTime.Now;
                customer.Deleted = customer.DataHasChanged = customer.DataIsNew = false;
                customer.SequenceNumber = ++d.LastSequenceNumber;
                d.Customers.Add(customer);
                return 0;
            });

        public void SendModel(string technicianID, Model model) =>
            _store.Write(d =>
            {
                d.Models.RemoveAll(m => Same(m.ModelName, model.ModelName));
                model.TechnicianID = technicianID;
                model.ChangeDate = DateTime.Now;
                model.Deleted = model.DataHasChanged = model.DataIsNew = false;
                model.SequenceNumber = ++d.LastSequenceNumber;
                d.Models.Add(model);
                return 0;
            });

        public string SendDevice(string technicianID, Device device) =>
            _store.Write(d =>
            {
                Device old = d.Devices.FirstOrDefault(v => Same(v.CustomerID, device.CustomerID) && Same(v.SerialNumber, device.SerialNumber));
                d.Devices.Remove(old);
                // The service events DSM sends are new ones; they are added to the device's history once.
                List<ServiceEvent> events = new List<ServiceEvent>(old?.ServiceEvents ?? new ServiceEvent[0]);
                foreach (ServiceEvent e in device.ServiceEvents ?? new ServiceEvent[0])
                {
                    if (!events.Any(x => x.EventName == e.EventName && x.TimeStamp == e.TimeStamp))
                    {
                        e.TechnicianID = technicianID;
                        events.Add(e);
                    }
                }
                device.ServiceEvents = events.Count > 0 ? events.ToArray() : null;
                device.TechnicianID = technicianID;
                device.ChangeDate = DateTime.Now;
                device.Deleted = device.DataHasChanged = device.DataIsNew = false;
                device.SequenceNumber = ++d.LastSequenceNumber;
                d.Devices.Add(device);
                return "Device " + device.SerialNumber + " saved";
            });

        public void SendActivityLog(string technicianID, ActivityLog activityLog) =>
            _store.Write(d =>
            {
                activityLog.TechnicianID = technicianID;
                d.ActivityLogs.Add(activityLog);
                return 0;
            });

        public void UpdateUserSoftwareInfo(string technicianID, string serviceTool, string softwareVersionNumber) =>
            _store.Write(d =>
            {
                d.SoftwareVersions.RemoveAll(v => Same(v.TechnicianID, technicianID) && Same(v.ServiceTool, serviceTool));
                d.SoftwareVersions.Add(new SoftwareVersion { TechnicianID = technicianID, ServiceTool = serviceTool, Version = softwareVersionNumber });
                return 0;
            });

        public void SetFileUploadData(string technicianID, string fileName, string serviceTool) =>
            _store.Write(d =>
            {
                d.Uploads.Add(new Upload { TechnicianID = technicianID, FileName = fileName, ServiceTool = serviceTool, Date = DateTime.Now });
                return 0;
            });

        /// <summary>The uploaded file becomes a download of the tool for the uploader's service provider.</summary>
        public void MakeUploadDataAvailableForDownload(string technicianID, string fileName, string serviceTool, string relativePath) =>
            _store.Write(d =>
            {
                User user = d.Users.FirstOrDefault(u => Same(u.TechnicianID, technicianID));
                ServiceTerritoryData provider = user?.Applications.FirstOrDefault(a => Same(a.Name, serviceTool))?.ServiceProviders.FirstOrDefault();
                d.Files.RemoveAll(f => Same(f.serviceTool, serviceTool) && Same(f.relativePath, relativePath) && Same(f.fileName, fileName));
                d.Files.Add(new FileInformation
                {
                    serviceTool = serviceTool,
                    fileName = fileName,
                    relativePath = relativePath,
                    softwareVersionNumber = "",
                    serviceProviderID = provider?.ServiceProviderID,
                    fileDate = DateTime.Now,
                    downloadFile = true,
                    sequenceNumber = ++d.LastSequenceNumber
                });
                return 0;
            });

        // --- files, news and patches ---

        /// <summary>Files of the tool for everyone after sequenceNumber, and those of each provider after its own number.</summary>
        public FileInformation[] GetFilesAvailableForDownload(string serviceTool, int sequenceNumber, SequenceNumberData[] sequenceNumbers) =>
            _store.Read(d => d.Files.Where(f => Same(f.serviceTool, serviceTool) && (f.serviceProviderID == null
                    ? f.sequenceNumber > sequenceNumber
                    : sequenceNumbers != null && sequenceNumbers.Any(s => Same(s.serviceProviderID, f.serviceProviderID) && f.sequenceNumber > s.sequenceNumber)))
                .OrderBy(f => f.sequenceNumber).Select(WithServerPath).ToArray());

        /// <summary>An unknown number gives an empty record (no file name), as FileTransfer expects.</summary>
        public FileInformation GetFileBySequenceNumber(int sequenceNumber) =>
            _store.Read(d => d.Files.Where(f => f.sequenceNumber == sequenceNumber).Select(WithServerPath).FirstOrDefault() ?? new FileInformation());

        FileInformation WithServerPath(FileInformation f)
        {
            HttpRequest request = _http.HttpContext.Request;
            string path = string.Join("/", new[] { f.serviceTool, f.relativePath, f.fileName }
                .Select(p => (p ?? "").Replace('\\', '/').Trim('/')).Where(p => p.Length > 0));
            f.fullServerPath = request.Scheme + "://" + request.Host + "/FileShare/" + path;
            return f;
        }
    }
}
