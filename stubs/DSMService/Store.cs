// Stand-in for the DSM web services' database: the users with their passwords and DRM, manufacturers,
// customers, models, devices, files, activity log and upload records, kept in <data>/data.xml.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using System.Xml.Serialization;
using BelraTix.DMZServer;

namespace DSMService
{
    [XmlRoot("DSMServiceData", Namespace = Store.Ns)]
    public class ServiceData
    {
        public int LastSequenceNumber;
        public List<User> Users = new List<User>();
        public List<Manufacturer> Manufacturers = new List<Manufacturer>();
        public List<Customer> Customers = new List<Customer>();
        public List<Model> Models = new List<Model>();
        public List<Device> Devices = new List<Device>();
        public List<FileInformation> Files = new List<FileInformation>();
        public List<ActivityLog> ActivityLogs = new List<ActivityLog>();
        public List<Upload> Uploads = new List<Upload>();
        public List<SoftwareVersion> SoftwareVersions = new List<SoftwareVersion>();
    }

    /// <summary>A technician of the sign-in service and the rights (DRM) it hands out.</summary>
    public class User
    {
        [XmlAttribute] public string TechnicianID;
        public string Password;
        public bool IsDistributor;
        public string ActiveDirectoryName;
        /// <summary>Key a non-Synerex user sets a password with.</summary>
        public string SetupKey;
        /// <summary>Uses left once the authentication period has run out (DRM DSMData/PastDueUses).</summary>
        public string PastDueUses;
        [XmlElement("Application")] public List<Application> Applications = new List<Application>();

        /// <summary>The DRM file DSM keeps as config/&lt;USER&gt;.xml.</summary>
        public string ToDRM()
        {
            XElement dsmData = new XElement("DSMData");
            if (!string.IsNullOrEmpty(PastDueUses))
                dsmData.Add(new XElement("PastDueUses", PastDueUses));
            return new XElement("DRM",
                new XElement("UserDetails",
                    new XElement("TechnicianID", TechnicianID),
                    new XElement("IsDistributor", IsDistributor),
                    new XElement("ActiveDirectoryName", ActiveDirectoryName ?? "")),
                dsmData,
                new XElement("ApplicationSettings", Applications.Select(a =>
                    new XElement("Application", new XAttribute("Name", a.Name),
                        new XElement("ConfigurationSettings",
                            new XElement("AuthenticationPeriod", a.AuthenticationPeriod),
                            new XElement("ServiceProviders", a.ServiceProviders.Select(p =>
                                new XElement("ServiceProvider",
                                    new XElement("ServiceProviderID", p.ServiceProviderID),
                                    new XElement("ServiceTerritory", p.ServiceTerritory))))))))
            ).ToString(SaveOptions.DisableFormatting);
        }
    }

    public class Application
    {
        [XmlAttribute] public string Name;
        [XmlAttribute] public string AuthenticationPeriod;
        [XmlElement("ServiceProvider")] public List<ServiceTerritoryData> ServiceProviders = new List<ServiceTerritoryData>();
    }

    public class Upload
    {
        [XmlAttribute] public string TechnicianID;
        [XmlAttribute] public string ServiceTool;
        [XmlAttribute] public string FileName;
        [XmlAttribute] public DateTime Date;
    }

    public class SoftwareVersion
    {
        [XmlAttribute] public string TechnicianID;
        [XmlAttribute] public string ServiceTool;
        [XmlAttribute] public string Version;
    }

    public class Store
    {
        public const string Ns = "https://localhost/DSMService/";
        static readonly XmlSerializer Serializer = new XmlSerializer(typeof(ServiceData));
        readonly string _file;
        readonly ServiceData _data;

        public Store(string dataFolder)
        {
            _file = Path.Combine(dataFolder, "data.xml");
            using (FileStream stream = File.OpenRead(_file))
                _data = (ServiceData)Serializer.Deserialize(stream);
        }

        public T Read<T>(Func<ServiceData, T> query)
        {
            lock (_data)
                return query(_data);
        }

        public T Write<T>(Func<ServiceData, T> change)
        {
            lock (_data)
            {
                T result = change(_data);
                using (FileStream stream = File.Create(_file))
                    Serializer.Serialize(stream, _data);
                return result;
            }
        }

        /// <summary>
        /// Deletes a record on the server side: it stays as a record marked Deleted under a new sequence number,
        /// which is how DSM learns of deletions. Keys as in DSM's delete queue: Manufacturer, CustomerID,
        /// ModelName, CustomerID and SerialNumber.
        /// </summary>
        public bool Delete(string type, Func<string, string> key) => Write(d =>
        {
            Func<string, string, bool> same = (a, b) => string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
            dynamic record = type == "Manufacturer" ? d.Manufacturers.FirstOrDefault(m => same(m.ManufacturerName, key("Manufacturer")))
                : type == "Customer" ? d.Customers.FirstOrDefault(c => same(c.CustomerID, key("CustomerID")))
                : type == "Model" ? d.Models.FirstOrDefault(m => same(m.ModelName, key("ModelName")))
                : type == "Device" ? (object)d.Devices.FirstOrDefault(v => same(v.CustomerID, key("CustomerID")) && same(v.SerialNumber, key("SerialNumber")))
                : null;
            if (record == null)
                return false;
            record.Deleted = true;
            record.ChangeDate = DateTime.Now;
            record.SequenceNumber = ++d.LastSequenceNumber;
            return true;
        });
    }
}
