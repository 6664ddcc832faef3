using System;
using System.Collections.Generic;
using System.Data;
using DSMInterface.Utility;
using DSMUtilities;

namespace DSMInterface
{
    /// <summary>
    /// A Device row, keyed by customer and serial number, with the model configuration it uses,
    /// its own weighing values and the service events recorded on it.
    /// </summary>
    public class Device
    {
        public string CustomerID { get; set; }
        public string SerialNumber { get; set; }
        public string ModelName { get; set; }
        public string ModelType { get; set; }
        public string Manufacturer { get; set; }
        public string Description { get; set; }
        public string AssetNumber { get; set; }
        public bool DataHasChanged { get; set; }
        public bool DataIsNew { get; set; }
        public ModelConfigurationWeighingKeyFields ModelConfigurationWeighingData { get; set; }
        public DeviceConfigurationWeighing DeviceConfigurationWeighingData { get; set; }
        public List<ServiceEvent> ServiceEvents { get; set; }

        /// <summary>
        /// Stores a device that came down from the server, unchanged and not new so it is not
        /// sent back, with its own weighing values (removed when the record has none). The
        /// server's service events are not stored: the local ServiceEvent rows are the events
        /// still to be sent.
        /// </summary>
        public void AddUpdate()
        {
            int? configurationID = null;
            if (ModelConfigurationWeighingData != null)
            {
                configurationID = DataAccessUtilities.GetConfigurationWeighingID(ModelConfigurationWeighingData.Configuration,
                    ModelConfigurationWeighingData.ModelName, ModelConfigurationWeighingData.Manufacturer);
            }
            object[] values = new object[] { "@CustomerID", CustomerID, "@SerialNumber", SerialNumber,
                "@ConfigurationID", configurationID, "@Description", Description, "@AssetNumber", AssetNumber,
                "@ModelTypeID", DataAccessUtilities.GetModelTypeID(ModelType), "@ModelName", ModelName, "@Manufacturer", Manufacturer ?? "" };
            string where = " where CustomerID = @CustomerID and SerialNumber = @SerialNumber;";

            if (DataAccessUtilities.Fill("select SerialNumber from Device" + where, "@CustomerID", CustomerID, "@SerialNumber", SerialNumber).Rows.Count > 0)
            {
                DataAccessUtilities.Fill("update Device set ConfigurationID_Weighing = @ConfigurationID, Description = @Description, " +
                    "AssetNumber = @AssetNumber, ModelTypeID = @ModelTypeID, ModelName = @ModelName, " +
                    "ManufacturerID = (select ManufacturerID from Manufacturer where Manufacturer = @Manufacturer), " +
                    "DataHasChanged = 0, DataIsNew = 0" + where, values);
            }
            else
            {
                DataAccessUtilities.Fill("insert into Device(CustomerID, SerialNumber, ConfigurationID_Weighing, Description, AssetNumber, " +
                    "ModelTypeID, ModelName, ManufacturerID, DataHasChanged, DataIsNew) values(@CustomerID, @SerialNumber, @ConfigurationID, " +
                    "@Description, @AssetNumber, @ModelTypeID, @ModelName, " +
                    "(select ManufacturerID from Manufacturer where Manufacturer = @Manufacturer), 0, 0);", values);
            }

            DataAccessUtilities.Fill("delete from DeviceConfiguration_Weighing" + where, "@CustomerID", CustomerID, "@SerialNumber", SerialNumber);
            if (DeviceConfigurationWeighingData != null)
            {
                DeviceConfigurationWeighing config = DeviceConfigurationWeighingData;
                DataAccessUtilities.Fill("insert into DeviceConfiguration_Weighing(CustomerID, SerialNumber, e1, e2, e3, e4, Class, CellID) " +
                    "values(@CustomerID, @SerialNumber, @e1, @e2, @e3, @e4, @Class, @CellID);",
                    "@CustomerID", CustomerID, "@SerialNumber", SerialNumber, "@e1", config.e1, "@e2", config.e2,
                    "@e3", config.e3, "@e4", config.e4, "@Class", config.Class, "@CellID", config.CellID);
            }
        }

        /// <summary>
        /// Devices added or edited locally, or with service events still to send, each with its
        /// configuration data and events; null when there are none.
        /// </summary>
        public static List<Device> GetChangedDevices()
        {
            return Read("where Device.DataHasChanged = 1 or Device.DataIsNew = 1 or exists (select ServiceEventID from ServiceEvent " +
                "where ServiceEvent.CustomerID = Device.CustomerID and ServiceEvent.SerialNumber = Device.SerialNumber)", null, null);
        }

        /// <summary>
        /// Marks the device as sent: neither changed nor new.
        /// </summary>
        public static void UpdateChangedFlag(string customerID, string serialNumber)
        {
            DataAccessUtilities.Fill("update Device set DataHasChanged = 0, DataIsNew = 0 where CustomerID = @CustomerID and SerialNumber = @SerialNumber;",
                "@CustomerID", customerID ?? "", "@SerialNumber", serialNumber ?? "");
        }

        /// <summary>
        /// Devices matching the where clause (which may use @CustomerID and @SerialNumber) with
        /// their manufacturer, model type, configuration key, own weighing values and service
        /// events; null when none matches. Parts a device lacks stay null.
        /// </summary>
        internal static List<Device> Read(string where, string customerID, string serialNumber)
        {
            List<Device> devices = null;
            DataTable dt = DataAccessUtilities.Fill("select Device.CustomerID, Device.SerialNumber, Device.ModelName, ModelType.ModelType, " +
                "Manufacturer.Manufacturer, Description, AssetNumber, Device.DataHasChanged, Device.DataIsNew, Configuration_Weighing.Configuration, " +
                "Configuration_Weighing.ModelName as ConfigurationModelName, ConfigurationManufacturer.Manufacturer as ConfigurationManufacturer, " +
                "DeviceConfiguration_Weighing.SerialNumber as OwnValues, " +
                "DeviceConfiguration_Weighing.e1, DeviceConfiguration_Weighing.e2, DeviceConfiguration_Weighing.e3, DeviceConfiguration_Weighing.e4, " +
                "DeviceConfiguration_Weighing.Class, CellID from Device " +
                "left outer join ModelType on ModelType.ModelTypeID = Device.ModelTypeID " +
                "left outer join Manufacturer on Manufacturer.ManufacturerID = Device.ManufacturerID " +
                "left outer join Configuration_Weighing on Configuration_Weighing.ConfigurationID = Device.ConfigurationID_Weighing " +
                "left outer join Model on Model.ModelName = Configuration_Weighing.ModelName " +
                "left outer join Manufacturer as ConfigurationManufacturer on ConfigurationManufacturer.ManufacturerID = Model.ManufacturerID " +
                "left outer join DeviceConfiguration_Weighing on DeviceConfiguration_Weighing.CustomerID = Device.CustomerID " +
                "and DeviceConfiguration_Weighing.SerialNumber = Device.SerialNumber " + where + ";",
                "@CustomerID", customerID ?? "", "@SerialNumber", serialNumber ?? "");
            if (dt.Rows.Count > 0)
            {
                devices = new List<Device>();
                foreach (DataRow dr in dt.Rows)
                {
                    Device device = new Device();
                    device.CustomerID = dr["CustomerID"].ToString();
                    device.SerialNumber = dr["SerialNumber"].ToString();
                    device.ModelName = Utilities.ConvertNullableToString(dr["ModelName"]);
                    device.ModelType = Utilities.ConvertNullableToString(dr["ModelType"]);
                    device.Manufacturer = Utilities.ConvertNullableToString(dr["Manufacturer"]);
                    device.Description = Utilities.ConvertNullableToString(dr["Description"]);
                    device.AssetNumber = Utilities.ConvertNullableToString(dr["AssetNumber"]);
                    device.DataHasChanged = Convert.ToBoolean(dr["DataHasChanged"]);
                    device.DataIsNew = Convert.ToBoolean(dr["DataIsNew"]);
                    if (dr["Configuration"] != DBNull.Value)
                    {
                        device.ModelConfigurationWeighingData = new ModelConfigurationWeighingKeyFields();
                        device.ModelConfigurationWeighingData.Configuration = dr["Configuration"].ToString();
                        device.ModelConfigurationWeighingData.ModelName = dr["ConfigurationModelName"].ToString();
                        device.ModelConfigurationWeighingData.Manufacturer = Utilities.ConvertNullableToString(dr["ConfigurationManufacturer"]);
                    }
                    if (dr["OwnValues"] != DBNull.Value)
                    {
                        device.DeviceConfigurationWeighingData = new DeviceConfigurationWeighing();
                        device.DeviceConfigurationWeighingData.e1 = Utilities.ConvertNullableToDecimal(dr["e1"]);
                        device.DeviceConfigurationWeighingData.e2 = Utilities.ConvertNullableToDecimal(dr["e2"]);
                        device.DeviceConfigurationWeighingData.e3 = Utilities.ConvertNullableToDecimal(dr["e3"]);
                        device.DeviceConfigurationWeighingData.e4 = Utilities.ConvertNullableToDecimal(dr["e4"]);
                        device.DeviceConfigurationWeighingData.Class = Utilities.ConvertNullableToString(dr["Class"]);
                        device.DeviceConfigurationWeighingData.CellID = Utilities.ConvertNullableToString(dr["CellID"]);
                    }
                    device.ServiceEvents = ServiceEvent.GetServiceEvents(device.CustomerID, device.SerialNumber);
                    devices.Add(device);
                }
            }
            return devices;
        }
    }
}
