/*
 * Reads and writes device records and their weighing configuration in the database named by
 * Utilities.ConfigurationData.DSMConnectionString, and passes some lookups on to ARM. Each method
 * builds its SQL text by concatenation, with string values passed through SqlParser.Encode. It
 * runs the text with a new SqlDataAdapter and a Fill into a fresh DataTable; insert, update and
 * delete statements are run the same way. GetDeviceData fills each device's model configuration
 * key fields, which GetConfigurationWeighing later uses to find capacity and division values and
 * can overlay with per-device values. Update and AddUpdateDeviceConfiguration each check for an
 * existing row by CustomerID and SerialNumber, then either update it or insert a new one. The list
 * queries return null rather than an empty list when nothing matches.
 */
using DSMInterface.Utility;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using DSMInterface;
using DSMUtilities;

namespace BelraTix.Data_Classes
{
    /// <summary>
    /// Data Access Class for device and device configuration
    /// database tables.
    /// </summary>
    class DeviceDAO
    {
        /// <summary>
        /// Returns one Device per row of the joined query, or null when the query yields no rows,
        /// so callers must test for null before looping.
        /// </summary>
        public static List<Device> GetDeviceData()
        {
            List<Device> deviceList = null;
            // The inner join on ModelType leaves out any device whose ModelTypeID has no matching
            // row. The left outer join keeps devices with no linked weighing configuration and
            // gives them a null Configuration column.
            string selectQuery = "select CustomerID, SerialNumber, Description,"
							   + " AssetNumber, ModelType, Device.ModelName, Configuration"
                               + " from Device"
                               + " inner join ModelType on Device.ModelTypeID = ModelType.ModelTypeID"
							   + " left outer join Configuration_Weighing"
							   + " on Device.ConfigurationID_Weighing = Configuration_Weighing.ConfigurationID;";
            SqlDataAdapter deviceDataAdapter =
                new SqlDataAdapter(selectQuery, Utilities.ConfigurationData.DSMConnectionString);
            DataTable deviceTable = new DataTable();
            // Fill opens and closes the connection itself, so no connection object is managed
            // here; nothing is kept between calls.
            deviceDataAdapter.Fill(deviceTable);
            if (deviceTable.Rows.Count > 0)
            {
                deviceList = new List<Device>();
                foreach (DataRow deviceRow in deviceTable.Rows)
                {
                    Device device = new Device();
                    // These four columns go through ToString, so a DBNull there becomes an empty
                    // string. Description and AssetNumber use the nullable converter with a false
                    // second argument, unlike the one-argument call used for Configuration.
                    device.SerialNumber = deviceRow["SerialNumber"].ToString();
		            device.ModelName = deviceRow["ModelName"].ToString();
                    device.ModelType = deviceRow["ModelType"].ToString();
                    device.CustomerID = deviceRow["CustomerID"].ToString();
                    device.Description = Utilities.ConvertNullableToString(deviceRow["Description"], false);
                    device.AssetNumber = Utilities.ConvertNullableToString(deviceRow["AssetNumber"], false);

		    // If the Configuration field is null then generc configuration data exists and cannot
		    // be displayed on the Service Tool Console.  This is OK however as generic configuration
		    // data should only be applied to the firmware loader devices which are captured using
		    // the firmware loader spreadsheet with no need to display the configuration data.
		    string configurationString = Utilities.ConvertNullableToString(deviceRow["Configuration"]);
                    // ModelConfigurationWeighingData is created only here. Update and Add test it
                    // for null to decide whether to store a ConfigurationID_Weighing, and
                    // GetConfigurationWeighing reads its ModelName and Configuration to build its
                    // query.
                    if (configurationString != null)
		    {
		        device.ModelConfigurationWeighingData = new ModelConfigurationWeighingKeyFields();
		      	device.ModelConfigurationWeighingData.Configuration = configurationString;
		      	// The configuration takes the device's ModelName so that GetConfigurationWeighing
		      	// can look up the row by ModelName and Configuration.
		      	device.ModelConfigurationWeighingData.ModelName = device.ModelName;
		    }

                    deviceList.Add(device);
                }
            }
            return deviceList;
        }

        /// <summary>
        /// A single device is fetched through ARM.GetDevice rather than with a query in this class.
        /// </summary>
        public static Device Get(string CustomerID, string SerialNumber)
        {
            return ARM.GetDevice(CustomerID, SerialNumber);
        }

        /// <summary>
        /// Builds weighing data from the Configuration_Weighing row that matches the device's model
        /// name and configuration, and returns null when no row matches.
        /// device.ModelConfigurationWeighingData must be set, because its fields are read to build
        /// the query. When UseDeviceConfiguration is true, the device's own
        /// DeviceConfiguration_Weighing row replaces e1–e4 and Class.
        /// </summary>
        internal static ConfigurationWeighing GetConfigurationWeighing(
	    Device device, bool UseDeviceConfiguration)
	{
	    ConfigurationWeighing configWeighing = null;
	    // Because of the inner join on RangeType, a configuration whose RangeTypeID has no
	    // RangeType row is not found, and null is returned.
	    string selectQuery = "select Capacity1, Capacity2, Capacity3, Capacity4,"
			       + " d1, d2, d3, d4, e1, e2, e3, e4, RangeType, Class, UnitOfMeasure"
                   + " from Configuration_Weighing"
			       + " inner join RangeType on Configuration_Weighing.RangeTypeID = RangeType.RangeTypeID"
			       + " where ModelName = '"
			       + SqlParser.Encode(device.ModelConfigurationWeighingData.ModelName)
			       + "' and Configuration = '"
			       + SqlParser.Encode(device.ModelConfigurationWeighingData.Configuration)
			       + "';";
	    SqlDataAdapter configurationWeighingDataAdapter =
	    	new SqlDataAdapter(selectQuery, Utilities.ConfigurationData.DSMConnectionString);
	    DataTable configurationWeighingTable = new DataTable();
	    configurationWeighingDataAdapter.Fill(configurationWeighingTable);
	    if (configurationWeighingTable.Rows.Count > 0)
	    {
		// If several rows share the model name and configuration, only the first one returned is
		// used.
		DataRow configurationWeighingRow = configurationWeighingTable.Rows[0];
		configWeighing = new ConfigurationWeighing();
		// Capacity1 and d1 go through Convert.ToDecimal, which throws on a DBNull, so those
		// columns must hold values. Capacities 2–4, d2–d4 and e1–e4 go through the nullable
		// converter.
		configWeighing.Capacity1 = Convert.ToDecimal(configurationWeighingRow["Capacity1"]);
		configWeighing.Capacity2 =
		    Utilities.ConvertNullableToDecimal(configurationWeighingRow["Capacity2"]);
		configWeighing.Capacity3 =
		    Utilities.ConvertNullableToDecimal(configurationWeighingRow["Capacity3"]);
		configWeighing.Capacity4 =
		    Utilities.ConvertNullableToDecimal(configurationWeighingRow["Capacity4"]);
		configWeighing.d1 = Convert.ToDecimal(configurationWeighingRow["d1"]);
		configWeighing.d2 = Utilities.ConvertNullableToDecimal(configurationWeighingRow["d2"]);
		configWeighing.d3 = Utilities.ConvertNullableToDecimal(configurationWeighingRow["d3"]);
		configWeighing.d4 = Utilities.ConvertNullableToDecimal(configurationWeighingRow["d4"]);
		configWeighing.e1 = Utilities.ConvertNullableToDecimal(configurationWeighingRow["e1"]);
		configWeighing.e2 = Utilities.ConvertNullableToDecimal(configurationWeighingRow["e2"]);
		configWeighing.e3 = Utilities.ConvertNullableToDecimal(configurationWeighingRow["e3"]);
		configWeighing.e4 = Utilities.ConvertNullableToDecimal(configurationWeighingRow["e4"]);
		// RangeType and UnitOfMeasure use ToString, so a null becomes an empty string, while Class
		// keeps the nullable conversion.
		configWeighing.RangeType = configurationWeighingRow["RangeType"].ToString();
		configWeighing.Class = Utilities.ConvertNullableToString(configurationWeighingRow["Class"]);
		configWeighing.UnitOfMeasure = configurationWeighingRow["UnitOfMeasure"].ToString();
	    }

	    // The per-device row replaces only e1–e4 and Class; capacities, d values, range type and
	    // unit always come from the model configuration. Each of these fields is assigned even
	    // when the device column is null, so a null there replaces the model value with the
	    // converter's result for DBNull.
	    if (UseDeviceConfiguration)
	    {
		selectQuery = "select e1, e2, e3, e4, Class"
		    + " from DeviceConfiguration_Weighing"
		    + " where SerialNumber = '"
		    + SqlParser.Encode(device.SerialNumber)
		    + "' and CustomerID = '"
		    + SqlParser.Encode(device.CustomerID)
		    + "';";
		configurationWeighingDataAdapter =
		    new SqlDataAdapter(selectQuery, Utilities.ConfigurationData.DSMConnectionString);
		configurationWeighingTable = new DataTable();
		configurationWeighingDataAdapter.Fill(configurationWeighingTable);
		// This writes into configWeighing, so it applies only when the model configuration query
		// above found a row; otherwise null is returned.
		if (configWeighing != null && configurationWeighingTable.Rows.Count > 0)
		{
		    DataRow configurationWeighingRow = configurationWeighingTable.Rows[0];
		    configWeighing.e1 = Utilities.ConvertNullableToDecimal(configurationWeighingRow["e1"]);
		    configWeighing.e2 = Utilities.ConvertNullableToDecimal(configurationWeighingRow["e2"]);
		    configWeighing.e3 = Utilities.ConvertNullableToDecimal(configurationWeighingRow["e3"]);
		    configWeighing.e4 = Utilities.ConvertNullableToDecimal(configurationWeighingRow["e4"]);
		    configWeighing.Class = Utilities.ConvertNullableToString(configurationWeighingRow["Class"]);
		}
	    }

	    return configWeighing;
	}

	/// <summary>
	/// Returns every ModelType name in no specified order, or null when the table is empty.
	/// </summary>
	internal static List<string> GetModelTypes()
	{
	    List<string> modelTypeList = null;
	    string selectQuery = "select ModelType from ModelType";
	    SqlDataAdapter modelTypeDataAdapter =
	    	new SqlDataAdapter(selectQuery, Utilities.ConfigurationData.DSMConnectionString);
	    DataTable modelTypeTable = new DataTable();
	    modelTypeDataAdapter.Fill(modelTypeTable);
	    if (modelTypeTable.Rows.Count > 0)
	    {
		modelTypeList = new List<string>();
		foreach (DataRow modelTypeRow in modelTypeTable.Rows)
		{
		    modelTypeList.Add(modelTypeRow["ModelType"].ToString());
		}
	    }

	    return modelTypeList;
	}

    /// <summary>
    /// Saves a device. Both ids are looked up first, then a select checks whether a Device row has
    /// the same CustomerID and SerialNumber. If one exists it is updated and flagged DataHasChanged
    /// = 1, DataIsNew = 0; if not, the work passes to Add.
    /// </summary>
    internal static void Update(Device device)
    {
        int? ConfigurationID_Weighing = null;
        int? ModelTypeID = null;

        // Update Device table.
        // Set null for ConfigurationID_Weighing if no configuration weighing data is specified
        // in the devcie.
        if (device.ModelConfigurationWeighingData != null)
        {
            // The arguments are passed as configuration, model name and manufacturer, in that
            // order.
            ConfigurationID_Weighing =
                DataAccessUtilities.GetConfigurationWeighingID(
                device.ModelConfigurationWeighingData.Configuration,
                device.ModelConfigurationWeighingData.ModelName,
                device.ModelConfigurationWeighingData.Manufacturer);
        }
        ModelTypeID = DataAccessUtilities.GetModelTypeID(device.ModelType);
	    // Only whether any row comes back matters here; the ModelName value selected is not read.
	    string selectQuery = "select ModelName from Device"
		    + " where CustomerID = '"
		    + SqlParser.Encode(device.CustomerID)
		    + "' and SerialNumber = '"
		    + SqlParser.Encode(device.SerialNumber)
		    + "';";
	    SqlDataAdapter deviceDataAdapter =
	    	new SqlDataAdapter(selectQuery, Utilities.ConfigurationData.DSMConnectionString);
	    DataTable deviceTable = new DataTable();
	    deviceDataAdapter.Fill(deviceTable);
	    if (deviceTable.Rows.Count > 0)
	    {
		// Description and AssetNumber are written as N'' Unicode literals and ModelName as a plain
		// literal. A null result from Encode writes SQL null. ManufacturerID is found by a
		// subquery on the manufacturer name, so a name with no Manufacturer row stores null. Fill
		// runs the update and leaves the returned table empty.
		string updateDeviceCommand =
		    "update Device set ConfigurationID_Weighing = "
		    + (ConfigurationID_Weighing == null ? "null" : ConfigurationID_Weighing.ToString())
               + ", Description = "
               + (SqlParser.Encode(device.Description) == null ? "null" : "N'" + SqlParser.Encode(device.Description) + "'")
            	   + ", AssetNumber = "
               + (SqlParser.Encode(device.AssetNumber) == null ? "null" : "N'" + SqlParser.Encode(device.AssetNumber) + "'")
		    + ", ModelTypeID = "
		    + (ModelTypeID == null ? "null" : ModelTypeID.ToString())
               + ", ModelName = "
               + (SqlParser.Encode(device.ModelName) == null ?
               "null" : "'" + SqlParser.Encode(device.ModelName) + "'")
		    + ", ManufacturerID = (select ManufacturerID from Manufacturer where Manufacturer = '"
		    + SqlParser.Encode(device.Manufacturer)
		    + "'), DataHasChanged = 1, DataIsNew = 0"
               + " where CustomerID = '"
               + SqlParser.Encode(device.CustomerID)
		    + "' and SerialNumber = '"
		    + SqlParser.Encode(device.SerialNumber)
		    + "';";
		deviceDataAdapter =
		    new SqlDataAdapter(updateDeviceCommand, Utilities.ConfigurationData.DSMConnectionString);
		deviceTable = new DataTable();
		deviceDataAdapter.Fill(deviceTable);
	    }
	    else
	    {
            // No row exists for this CustomerID and SerialNumber, so the device is inserted
            // instead.
            Add(device);
	    }
    }

    /// <summary>
    /// Inserts a new Device row flagged DataHasChanged = 0, DataIsNew = 1, the reverse of the flags
    /// Update sets. Null checks here test the raw properties, whereas Update tests the encoded
    /// values.
    /// </summary>
    internal static void Add(Device device)
    {
        // Add Device in to the Device table.

        // Set null for ConfigurationID_Weighing if no configuration weighing data is specified
        // in the devcie.
        int? ConfigurationID_Weighing = null;
        int? ModelTypeID = null;
        if (device.ModelConfigurationWeighingData != null)
        {
            ConfigurationID_Weighing =
                DataAccessUtilities.GetConfigurationWeighingID(device.ModelConfigurationWeighingData.Configuration, device.ModelConfigurationWeighingData.ModelName, device.ModelConfigurationWeighingData.Manufacturer);
        }
        ModelTypeID = DataAccessUtilities.GetModelTypeID(device.ModelType);

            // Unlike Update, the manufacturer id is resolved before the insert, and as an int it
            // is written unquoted into the values list.
            int ManufacturerID = DataAccessUtilities.GetManufacturerID(device.Manufacturer);
        // The values must stay in the same order as the column list: CustomerID, SerialNumber,
        // configuration id, Description, AssetNumber, ModelTypeID, ModelName, ManufacturerID, and
        // then the two flags, 0 and 1.
        string addDeviceCommand =
           "insert"
           + " into Device(CustomerID,"
           + " SerialNumber,"
           + " ConfigurationID_Weighing,"
           + " Description,"
		+ " AssetNumber,"
		+ " ModelTypeID,"
           + " ModelName,"
		+ " ManufacturerID,"
           + " DataHasChanged,"
           + " DataIsNew)"
           + " values('"
           + SqlParser.Encode(device.CustomerID)
           + "', '"
           + SqlParser.Encode(device.SerialNumber)
           + "', " + (ConfigurationID_Weighing == null ? "null" : ConfigurationID_Weighing.ToString())
           + ", " + (device.Description == null ? "null" : "N'" + SqlParser.Encode(device.Description) + "'")
		+ ", " + (device.AssetNumber == null ? "null" : "N'" + SqlParser.Encode(device.AssetNumber) + "'")
           + ", " + (ModelTypeID == null ? "null" : ModelTypeID.ToString())
           + ", " + (device.ModelName == null ? "null" : "'" + SqlParser.Encode(device.ModelName) + "'")
           	+ ", " + ManufacturerID
           + ", 0, 1);";
        SqlDataAdapter deviceDataAdapter =
            new SqlDataAdapter(addDeviceCommand, Utilities.ConfigurationData.DSMConnectionString);
        DataTable deviceTable = new DataTable();
        deviceDataAdapter.Fill(deviceTable);
    }

	/// <summary>
	/// ARM.GetModelListByManufacturer takes the manufacturer first and the model type second, the
	/// reverse of this method's parameters.
	/// </summary>
	internal static List<string> GetModelNames(string modelType, string manufacturer)
	{
		return ARM.GetModelListByManufacturer(manufacturer, modelType);
	}

	/// <summary>
	/// Returns the Manufacturer of the model that ARM.GetModel finds for the device's ModelName.
	/// </summary>
	internal static string GetManufacturerName(Device device)
	{
		return ARM.GetModel(device.ModelName).Manufacturer;
	}

    /// <summary>
    /// Returns the Configuration values stored for one model name, or null when it has none. One of
    /// these values goes into ModelConfigurationWeighingData.Configuration, which
    /// GetConfigurationWeighing later matches together with the model name.
    /// </summary>
    internal static List<string> GetConfigurations(string modelName)
	{
	    List<string> configurationList = null;
	    string selectQuery =
		    "select Configuration from Configuration_Weighing where ModelName = '" +
		    SqlParser.Encode(modelName) + "';";
	    SqlDataAdapter configurationDataAdapter =
	    	new SqlDataAdapter(selectQuery, Utilities.ConfigurationData.DSMConnectionString);
	    DataTable configurationTable = new DataTable();
	    configurationDataAdapter.Fill(configurationTable);
	    if (configurationTable.Rows.Count > 0)
	    {
		configurationList = new List<string>();
		foreach (DataRow configurationRow in configurationTable.Rows)
		{
		    configurationList.Add(configurationRow["Configuration"].ToString());
		}
	    }

	    return configurationList;
	}

    /// <summary>
    /// Follows the same null-when-empty rule as GetModelTypes, here for RangeType names.
    /// </summary>
    internal static List<string> GetRangeTypes()
    {
        List<string> rangeTypeList = null;
        string selectQuery = "select RangeType from RangeType;";
        SqlDataAdapter rangeTypeDataAdapter =
            new SqlDataAdapter(selectQuery, Utilities.ConfigurationData.DSMConnectionString);
        DataTable rangeTypeTable = new DataTable();
        rangeTypeDataAdapter.Fill(rangeTypeTable);
        if (rangeTypeTable.Rows.Count > 0)
        {
            rangeTypeList = new List<string>();
            foreach (DataRow rangeTypeRow in rangeTypeTable.Rows)
            {
                rangeTypeList.Add(rangeTypeRow["RangeType"].ToString());
            }
        }

        return rangeTypeList;
    }

	/// <summary>
	/// Inserts or updates the per-device e1–e4 and Class in DeviceConfiguration_Weighing, keyed by
	/// CustomerID and SerialNumber. These are the values GetConfigurationWeighing overlays when
	/// UseDeviceConfiguration is true. device.DeviceConfigurationWeighingData must be set, because
	/// its fields are read on both paths.
	/// </summary>
	internal static void AddUpdateDeviceConfiguration(Device device)
	{
		string selectQuery = "select * from DeviceConfiguration_Weighing where CustomerID = '"
			+ SqlParser.Encode(device.CustomerID)
			+ "' and SerialNumber = '"
			+ SqlParser.Encode(device.SerialNumber)
			+ "';";
		SqlDataAdapter deviceConfigurationWeighingDataAdapter =
			new SqlDataAdapter(selectQuery, Utilities.ConfigurationData.DSMConnectionString);
		DataTable deviceConfigurationWeighingTable = new DataTable();
		deviceConfigurationWeighingDataAdapter.Fill(deviceConfigurationWeighingTable);
		if (deviceConfigurationWeighingTable.Rows.Count > 0)
		{
			// Each decimal is formatted in the current culture and its decimal separator is then
			// replaced with a period for the SQL literal. For example, e1 = 0.005 under a culture
			// that uses a comma gives "0,005" and then "0.005"; under a culture that uses a period
			// it stays unchanged. A null value writes SQL null.
			string updateConfigurationCommand =
				"update DeviceConfiguration_Weighing set e1 = "
				+ (device.DeviceConfigurationWeighingData.e1 == null ?
				"null" : device.DeviceConfigurationWeighingData.e1.Value.ToString().Replace(
				System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator, "."))
				+ ", e2 = "
				+ (device.DeviceConfigurationWeighingData.e2 == null ?
				"null" : device.DeviceConfigurationWeighingData.e2.Value.ToString().Replace(
				System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator, "."))
				+ ", e3 = "
				+ (device.DeviceConfigurationWeighingData.e3 == null ?
				"null" : device.DeviceConfigurationWeighingData.e3.Value.ToString().Replace(
				System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator, "."))
				+ ", e4 = "
				+ (device.DeviceConfigurationWeighingData.e4 == null ?
				"null" : device.DeviceConfigurationWeighingData.e4.Value.ToString().Replace(
				System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator, "."))
				+ ", Class = "
				+ (device.DeviceConfigurationWeighingData.Class == null ?
				"null" : "'" + SqlParser.Encode(device.DeviceConfigurationWeighingData.Class) + "'")
				+ " where CustomerID = '"
				+ SqlParser.Encode(device.CustomerID)
				+ "' and SerialNumber = '"
				+ SqlParser.Encode(device.SerialNumber)
				+ "';";
			deviceConfigurationWeighingDataAdapter =
				new SqlDataAdapter(updateConfigurationCommand, Utilities.ConfigurationData.DSMConnectionString);
			deviceConfigurationWeighingTable = new DataTable();
			deviceConfigurationWeighingDataAdapter.Fill(deviceConfigurationWeighingTable);
		}
		else
		{
			// The insert path formats values in the same way, and they must follow the column
			// order CustomerID, SerialNumber, e1, e2, e3, e4, Class.
			string addConfigurationCommand =
				"insert into DeviceConfiguration_Weighing (CustomerID, SerialNumber, e1, e2, e3, e4, Class)"
				+ " values('"
				+ SqlParser.Encode(device.CustomerID)
				+ "', '"
				+ SqlParser.Encode(device.SerialNumber)
				+ "', "
				+ (device.DeviceConfigurationWeighingData.e1 == null ?
				"null" : device.DeviceConfigurationWeighingData.e1.Value.ToString().Replace(
				System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator, "."))
				+ ", "
				+ (device.DeviceConfigurationWeighingData.e2 == null ?
				"null" : device.DeviceConfigurationWeighingData.e2.Value.ToString().Replace(
				System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator, "."))
				+ ", "
				+ (device.DeviceConfigurationWeighingData.e3 == null ?
				"null" : device.DeviceConfigurationWeighingData.e3.Value.ToString().Replace(
				System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator, "."))
				+ ", "
				+ (device.DeviceConfigurationWeighingData.e4 == null ?
				"null" : device.DeviceConfigurationWeighingData.e4.Value.ToString().Replace(
				System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator, "."))
				+ ", "
				+ (device.DeviceConfigurationWeighingData.Class == null ?
				"null" : "'" + SqlParser.Encode(device.DeviceConfigurationWeighingData.Class) + "'")
				+ ");";
			deviceConfigurationWeighingDataAdapter =
				new SqlDataAdapter(addConfigurationCommand, Utilities.ConfigurationData.DSMConnectionString);
			deviceConfigurationWeighingTable = new DataTable();
			deviceConfigurationWeighingDataAdapter.Fill(deviceConfigurationWeighingTable);
		}
	}

	/// <summary>
	/// Deletes a device's ServiceEvent rows, then its DeviceConfiguration_Weighing row, then the
	/// Device row, all matched on CustomerID and SerialNumber. Each statement runs on its own, so
	/// if a later one throws, the earlier deletes have already taken effect.
	/// </summary>
	internal static void DeleteDevice(string customerID, string serialNumber)
	{
		string deleteCommand =
			"delete from ServiceEvent where CustomerID = '"
			+ SqlParser.Encode(customerID)
			+ "' and SerialNumber = '"
			+ SqlParser.Encode(serialNumber)
			+ "';";
		SqlDataAdapter serviceEventDataAdapter =
			new SqlDataAdapter(deleteCommand, Utilities.ConfigurationData.DSMConnectionString);
		DataTable serviceEventTable = new DataTable();
		serviceEventDataAdapter.Fill(serviceEventTable);

		// The Device row is left until last, so the rows that share its key are gone before it is
		// removed.
		deleteCommand =
		    "delete from DeviceConfiguration_Weighing where CustomerID = '"
		    + SqlParser.Encode(customerID)
		    + "' and SerialNumber = '"
		    + SqlParser.Encode(serialNumber)
		    + "';";
	    SqlDataAdapter deviceConfigurationWeighingDataAdapter =
			new SqlDataAdapter(deleteCommand, Utilities.ConfigurationData.DSMConnectionString);
	    DataTable deviceConfigurationWeighingTable = new DataTable();
	    deviceConfigurationWeighingDataAdapter.Fill(deviceConfigurationWeighingTable);

		deleteCommand =
		    "delete from Device where CustomerID = '"
		    + SqlParser.Encode(customerID)
		    + "' and SerialNumber = '"
		    + SqlParser.Encode(serialNumber)
		    + "';";
	    SqlDataAdapter deviceDataAdapter =
			new SqlDataAdapter(deleteCommand, Utilities.ConfigurationData.DSMConnectionString);
	    DataTable deviceTable = new DataTable();
	    deviceDataAdapter.Fill(deviceTable);
	}
    }
}
