using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using BelraTix.Data_Classes;
using DSMInterface;
using DSMInterface.Utility;
using DSMUtilities;
using Xunit;

namespace DSM.Tests
{
    /// <summary>Customers, devices and models through the DAOs and DSMInterface, against the SQL Server stand-in.</summary>
    public class DataTests
    {
        /// <summary>A key no other test or helper uses.</summary>
        internal static string NewKey()
        {
            // The "N" format gives 32 hex digits with no hyphens, and the first 12 keep ids short.
            // Rows stay in the shared database after a test, so each assertion only looks at names
            // carrying its own key.
            return Guid.NewGuid().ToString("N").Substring(0, 12).ToUpper();
        }

        /// <summary>The signed-in user (DSMUsers.xml) with a DRM that gives the providers as id, territory pairs.</summary>
        internal static void WriteUserWithProviders(params string[] providerAndTerritory)
        {
            TestFiles.WriteUser("TechData", "");
            string providers = "";
            // Arguments are read in pairs. An odd count reads past the end at i + 1 and throws.
            for (int i = 0; i < providerAndTerritory.Length; i += 2)
            {
                providers += "<ServiceProvider><ServiceProviderID>" + providerAndTerritory[i] + "</ServiceProviderID><ServiceTerritory>" +
                    providerAndTerritory[i + 1] + "</ServiceTerritory></ServiceProvider>";
            }
            TestFiles.WriteEncrypted(Utilities.ConfigurationData.UserName.ToUpper() + ".xml", "<DRM><UserDetails /><ApplicationSettings>" +
                "<Application Name=\"MiraCal\"><ConfigurationSettings><AuthenticationPeriod>30</AuthenticationPeriod>" +
                (providers == "" ? "" : "<ServiceProviders>" + providers + "</ServiceProviders>") +
                "</ConfigurationSettings></Application></ApplicationSettings></DRM>");
        }

        /// <summary>A manufacturer and its weighing model with one configuration, stored as downloaded; returns the model name.</summary>
        internal static string AddModel(string key)
        {
            // AddUpdate is the download path, so neither the manufacturer nor the model shows up
            // in the changed lists.
            new Manufacturer { ManufacturerName = "Mfr" + key }.AddUpdate();
            Model model = new Model { ModelName = "Model" + key, Manufacturer = "Mfr" + key, ModelType = "Weighing" };
            model.ConfigurationWeighings = new List<ConfigurationWeighing> { new ConfigurationWeighing {
                // Tests read Capacity1 6000 and ReferenceWeight 5000 back as they are. e1 1 and
                // Class III are the values that device settings replace.
                Configuration = "Cfg" + key, Capacity1 = 6000, d1 = 0.1m, e1 = 1, RangeType = "Single Range", Class = "III", UnitOfMeasure = "g",
                Sensitivity = new Sensitivity { ReferenceWeight = 5000, Tolerance = 0.2m } } };
            model.AddUpdate();
            return model.ModelName;
        }

        /// <summary>A device of the model's configuration, added as the device dialog adds one.</summary>
        internal static Device AddDevice(string key, string customerID)
        {
            Device device = new Device { CustomerID = customerID, SerialNumber = "SN" + key, ModelName = "Model" + key,
                Manufacturer = "Mfr" + key, ModelType = "Weighing", Description = "Bench scale" };
            // The device names its configuration only by key fields. GetConfigurationWeighing
            // finds it only when AddModel ran with the same key.
            device.ModelConfigurationWeighingData = new ModelConfigurationWeighingKeyFields {
                Configuration = "Cfg" + key, ModelName = "Model" + key, Manufacturer = "Mfr" + key };
            // Add is the local path, so the device comes back with DataIsNew set.
            DeviceDAO.Add(device);
            return device;
        }

        [Fact]
        public void CustomerAddedAndEditedIsListedAsChangedUntilItsFlagIsCleared()
        {
            string key = NewKey();
            // Both the Territory row and the user's provider entry exist before the customer is
            // added. The customer is expected to carry exactly this one territory.
            DataAccessUtilities.Fill("insert into Territory(ServiceProviderID, ServiceTerritory) values(@sp, @t);", "@sp", "SP" + key, "@t", "T" + key);
            WriteUserWithProviders("SP" + key, "T" + key);

            // The apostrophe checks that a quote in the value is stored as typed.
            CustomerDAO.Add(new Customer { CustomerID = "C" + key, Name = "O'Neil Labs", City = "Basel" });
            Customer added = CustomerDAO.Get("C" + key);
            Assert.Equal("O'Neil Labs", added.Name);
            Assert.Null(added.Address1);
            Assert.True(added.DataIsNew);
            Assert.Equal("T" + key, Assert.Single(added.ServiceTerritories).ServiceTerritory);

            // Update takes a fresh object without City. The stored City becomes null rather than
            // keeping Basel.
            CustomerDAO.Update(new Customer { CustomerID = "C" + key, Name = "Neil Labs", Country = "CH" });
            Customer edited = ARM.GetCustomerByID("C" + key);
            Assert.Equal("Neil Labs", edited.Name);
            Assert.Null(edited.City);
            Assert.True(edited.DataHasChanged);
            Assert.False(edited.DataIsNew);
            Assert.Contains(Customer.GetChangedCustomers(), c => c.CustomerID == "C" + key && c.ServiceTerritories.Count == 1);

            Customer.UpdateChangedFlag("C" + key);
            // The empty-list fallback keeps DoesNotContain working on a null result.
            Assert.DoesNotContain(Customer.GetChangedCustomers() ?? new List<Customer>(), c => c.CustomerID == "C" + key);
            Assert.False(ARM.GetCustomerByID("C" + key).DataHasChanged);
        }

        [Fact]
        public void CustomerIsAddedForAUserWithoutServiceProviders()
        {
            string key = NewKey();
            WriteUserWithProviders();

            CustomerDAO.Add(new Customer { CustomerID = "C" + key, Name = "No Territory" });

            Customer added = ARM.GetCustomerByID("C" + key);
            Assert.Equal("No Territory", added.Name);
            Assert.Null(added.ServiceTerritories);
        }

        [Fact]
        public void DeviceAddedAndEditedAsTheDialogDoesIsListedAsChangedUntilItsFlagIsCleared()
        {
            string key = NewKey();
            AddModel(key);

            // The lists the dialog fills before a device is saved.
            Assert.Contains("Mfr" + key, ARM.GetManufacturerList(""));
            Assert.Contains("Mfr" + key, ARM.GetManufacturerList("Weighing"));
            // No Titrator model exists for this manufacturer, so it must not be offered for that
            // type.
            Assert.DoesNotContain("Mfr" + key, ARM.GetManufacturerList("Titrator") ?? new List<string>());
            Assert.Equal(new[] { "Model" + key }, DeviceDAO.GetModelNames("Weighing", "Mfr" + key));
            Assert.Equal(new[] { "Cfg" + key }, DeviceDAO.GetConfigurations("Model" + key));

            Device device = AddDevice(key, "C" + key);
            // The device values replace the model's e1 1 and Class III.
            device.DeviceConfigurationWeighingData = new DeviceConfigurationWeighing { e1 = 0.5m, Class = "II" };
            DeviceDAO.AddUpdateDeviceConfiguration(device);

            Device added = DeviceDAO.Get("C" + key, "SN" + key);
            Assert.Equal("Mfr" + key, added.Manufacturer);
            Assert.Equal("Weighing", added.ModelType);
            Assert.Equal("Cfg" + key, added.ModelConfigurationWeighingData.Configuration);
            Assert.True(added.DataIsNew);
            // The result merges both sources: Capacity1 6000 comes from the model, while e1 0.5
            // and Class II come from the device.
            ConfigurationWeighing shown = DeviceDAO.GetConfigurationWeighing(added, true);
            Assert.Equal(6000m, shown.Capacity1);
            Assert.Equal(0.5m, shown.e1);
            Assert.Equal("II", shown.Class);

            device.Description = "Floor scale";
            device.AssetNumber = "A-7";
            // Updating the object that was added clears DataIsNew and sets DataHasChanged.
            DeviceDAO.Update(device);
            Device edited = ARM.GetDevice("C" + key, "SN" + key);
            Assert.Equal("Floor scale", edited.Description);
            Assert.Equal("A-7", edited.AssetNumber);
            Assert.True(edited.DataHasChanged);
            Assert.False(edited.DataIsNew);
            Assert.Contains(Device.GetChangedDevices(), d => d.SerialNumber == "SN" + key && d.DeviceConfigurationWeighingData.e1 == 0.5m);

            Device.UpdateChangedFlag("C" + key, "SN" + key);
            Assert.DoesNotContain(Device.GetChangedDevices() ?? new List<Device>(), d => d.SerialNumber == "SN" + key);
            Assert.False(ARM.GetDevice("C" + key, "SN" + key).DataHasChanged);
        }

        [Fact]
        public void DeviceClassNAIsStoredAsNullWhenTheDeviceValuesAreUpdated()
        {
            string key = NewKey();
            AddModel(key);
            Device device = AddDevice(key, "C" + key);
            device.DeviceConfigurationWeighingData = new DeviceConfigurationWeighing { e1 = 2, Class = "II" };
            // This first call creates the device values with Class II. The next call for the same
            // device then has to replace II with NULL.
            DeviceDAO.AddUpdateDeviceConfiguration(device);

            // The dialog passes null for "N/A", which the insert path stores as NULL.
            device.DeviceConfigurationWeighingData = new DeviceConfigurationWeighing { e1 = 2, Class = null };
            DeviceDAO.AddUpdateDeviceConfiguration(device);

            Device stored = ARM.GetDevice("C" + key, "SN" + key);
            Assert.Null(stored.DeviceConfigurationWeighingData.Class);
            Assert.Equal(2m, stored.DeviceConfigurationWeighingData.e1);
        }

        [Fact]
        public void DownloadedRecordsAreStoredUnchangedAndNotNew()
        {
            string key = NewKey();
            // A customer edited here and then sent down again by the server.
            new Customer { CustomerID = "C" + key, Name = "Local" }.AddUpdate();
            // This local edit is followed by a download of the same id. The server values must
            // win, and the changed flag must be cleared.
            CustomerDAO.Update(new Customer { CustomerID = "C" + key, Name = "Edited here" });
            new Customer { CustomerID = "C" + key, Name = "From server", City = "Zurich",
                ServiceTerritories = new List<Customer.ServiceTerritoryData> {
                    new Customer.ServiceTerritoryData { ServiceProviderID = "SP" + key, ServiceTerritory = "T" + key } } }.AddUpdate();
            // A customer that is only ever downloaded is not new.
            new Customer { CustomerID = "D" + key, Name = "New from server" }.AddUpdate();
            AddModel(key);
            Device device = new Device { CustomerID = "C" + key, SerialNumber = "SN" + key, ModelName = "Model" + key,
                Manufacturer = "Mfr" + key, ModelType = "Weighing",
                ModelConfigurationWeighingData = new ModelConfigurationWeighingKeyFields { Configuration = "Cfg" + key, ModelName = "Model" + key, Manufacturer = "Mfr" + key },
                DeviceConfigurationWeighingData = new DeviceConfigurationWeighing { e2 = 3, CellID = "Cell" + key } };
            device.AddUpdate();

            Customer customer = ARM.GetCustomerByID("C" + key);
            Assert.Equal("From server", customer.Name);
            Assert.Equal("SP" + key, Assert.Single(customer.ServiceTerritories).ServiceProviderID);
            Assert.False(customer.DataHasChanged || customer.DataIsNew);
            Assert.False(ARM.GetCustomerByID("D" + key).DataIsNew);
            // EndsWith covers both the C and the D customer.
            Assert.DoesNotContain(Customer.GetChangedCustomers() ?? new List<Customer>(), c => c.CustomerID.EndsWith(key));

            Device stored = ARM.GetDevice("C" + key, "SN" + key);
            Assert.Equal("Cfg" + key, stored.ModelConfigurationWeighingData.Configuration);
            Assert.Equal("Cell" + key, stored.DeviceConfigurationWeighingData.CellID);
            Assert.False(stored.DataHasChanged || stored.DataIsNew);
            Assert.DoesNotContain(Device.GetChangedDevices() ?? new List<Device>(), d => d.SerialNumber == "SN" + key);

            Model model = ARM.GetModel("Model" + key);
            Assert.Equal("Mfr" + key, model.Manufacturer);
            Assert.Equal(5000m, Assert.Single(model.ConfigurationWeighings).Sensitivity.ReferenceWeight);
            Assert.DoesNotContain(Model.GetChangedModels() ?? new List<Model>(), m => m.ModelName == "Model" + key);
            Assert.DoesNotContain(Manufacturer.GetChangedManufacturers() ?? new List<Manufacturer>(), m => m.ManufacturerName == "Mfr" + key);
        }

        [Fact]
        public void DeleteModelRemovesItsConfigurationsAndTestSettings()
        {
            string key = NewKey();
            AddModel(key);
            Device device = AddDevice(key, "C" + key);
            device.DeviceConfigurationWeighingData = new DeviceConfigurationWeighing { e1 = 2, Class = "II" };
            DeviceDAO.AddUpdateDeviceConfiguration(device);
            // The id is read before the delete, because the Sensitivity check afterwards can only
            // find rows by this id. Rows[0] throws if no configuration was stored.
            int configurationID = Convert.ToInt32(DataAccessUtilities.Fill("select ConfigurationID from Configuration_Weighing where ModelName = @m;",
                "@m", "Model" + key).Rows[0][0]);

            ModelDAO.DeleteModel("Model" + key);

            Assert.Null(ARM.GetModel("Model" + key));
            // With the model gone, this comes back null rather than empty.
            Assert.Null(DeviceDAO.GetConfigurations("Model" + key));
            Assert.Equal(0, DataAccessUtilities.Fill("select ConfigurationID from Sensitivity where ConfigurationID = @id;", "@id", configurationID).Rows.Count);
            // A device of the model keeps its own values, but there is no configuration left to show.
            Assert.Null(DeviceDAO.GetConfigurationWeighing(device, true));
        }
    }
}
