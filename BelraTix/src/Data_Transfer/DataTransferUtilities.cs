/*
 * Moves customer, model, device and manufacturer records between the local DSMInterface types and
 * the DMZServer types, and keeps the local bookkeeping that goes with those transfers. The
 * Transform overloads call one another for nested parts: a model passes each configuration down to
 * its test sections and temperature steps, and a device passes down its configuration keys, its
 * weighing values and its service events. For an incoming customer, model or device, the
 * Get…Differences entry points load the matching local record through ARM. They then write one
 * DataChangeHistory row per differing field through SaveDataChangeHistory. Server deletions are
 * queued by AddToDeleteQueue and carried out later by DoDeletes. Sequence numbers in
 * DataUpdateTracking are kept at three scopes: global, per territory, and per provider and tool.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

using BelraTix.Data_Classes;
using ICSharpCode.SharpZipLib.Zip;
using System.IO;
using DSMInterface;
using DSMInterface.Utility;
using System.Collections;

#endregion

namespace BelraTix.Data_Transfer
{
	/// <summary>
	/// Converts records between the local DSMInterface types and the DMZServer types, logs
	/// field-level differences as change history, keeps download sequence numbers and works through
	/// the queued deletions. Every database call opens its own adapter on the DSM connection
	/// string, so no two statements here share a transaction.
	/// </summary>
	public static class DataTransferUtilities
	{
		#region SequenceNumbers
	/// <summary>
	/// Sets the sequence number into the tracking table
	/// </summary>
	/// <param name="sequenceNumber"></param>
	internal static void SetSequenceNumber(int sequenceNumber, string dataType)
		{
			// Matches only the global row, where provider, tool and territory are all null. Rows
			// written by SetSequenceNumberFile always store a non-null ServiceTool, at least an
			// empty string, so this lookup never finds them and this method never overwrites them.
			// Territory rows hold a TerritoryID, so they are excluded as well.
			string SQLExpression = "select SequenceNumber from DataUpdateTracking where DataType = @DataType and ServiceProviderID is null and ServiceTool is null and TerritoryID is null ";

		// No connection object is passed in, so the adapter builds its own from the connection
		// string, and Fill opens and closes it. The lookup and the later write therefore run on
		// separate connections.
		SqlDataAdapter dataadapter = new SqlDataAdapter(SQLExpression, DSMUtilities.Utilities.ConfigurationData.DSMConnectionString);
		// A null data type is sent as an empty string, not as SQL NULL. A null argument therefore
		// reads and writes the row whose DataType is empty.
		dataadapter.SelectCommand.Parameters.AddWithValue("@DataType", (object)dataType ?? string.Empty);
		DataTable dataTable = new DataTable();
		dataadapter.Fill(dataTable);
		// Any number of matching rows leads to the update branch. The update's where clause is the
		// same as the lookup's, so if several global rows exist for one data type, all of them get
		// the new number, not just the first.
		if (dataTable.Rows.Count > 0)
			{
				// The sequence number is an int built into the text, so it cannot carry quotes.
				// The data type stays a parameter.
				SQLExpression = "update DataUpdateTracking set SequenceNumber = " + sequenceNumber + " where DataType = @DataType and ServiceProviderID is null and ServiceTool is null and TerritoryID is null ";
		}
		else
			{
				// The insert names only SequenceNumber and DataType. ServiceProviderID,
				// ServiceTool and TerritoryID take their column defaults, and the lookup above
				// finds the new row again on the next call only if those defaults are null.
				SQLExpression = "insert into DataUpdateTracking(SequenceNumber, DataType";

				// Worked example: sequenceNumber 42 gives the finished text "insert into
				// DataUpdateTracking(SequenceNumber, DataType) values(42, @DataType);", with
				// @DataType bound below.
				SQLExpression += ") values(" + sequenceNumber + ", @DataType";
				SQLExpression += ");";
		}

		// A new adapter is needed because the statement text has changed. Fill runs the update or
		// insert, which returns no rows, so the table stays empty.
		dataadapter = new SqlDataAdapter(SQLExpression, DSMUtilities.Utilities.ConfigurationData.DSMConnectionString);
		// The parameter must be bound again because parameters belong to a command, and this is a
		// new adapter with a new command. Without this line the update or insert would refer to an
		// undeclared @DataType and the database would reject it.
		dataadapter.SelectCommand.Parameters.AddWithValue("@DataType", (object)dataType ?? string.Empty);
		dataTable = new DataTable();
		dataadapter.Fill(dataTable);
	}
	/// <summary>
	/// Sets the sequence number into the tracking table for a particular service territory
	/// </summary>
	/// <param name="sequenceNumber"></param>
	/// <param name="dataType"></param>
	/// <param name="serviceProviderID"></param>
	/// <param name="serviceTerritory"></param>
	internal static void SetSequenceNumberTerritory(int sequenceNumber, string dataType, string serviceProviderID, string serviceTerritory)
		{
			// The territory is resolved before any tracking query runs, so every statement below
			// uses one fixed number. Example: a null serviceProviderID returns -1 without a
			// database call, and the lookup, update or insert then works on the row whose
			// TerritoryID is -1.
			int serviceTerritoryID = GetServiceTerritoryID(serviceProviderID, serviceTerritory);

			// The lookup compares TerritoryID with the resolved number exactly as returned,
			// including -1.
			string SQLExpression = "select SequenceNumber from DataUpdateTracking where DataType = @DataType and ServiceProviderID is null and ServiceTool is null and TerritoryID = " + serviceTerritoryID + " ";

			// Territory rows keep ServiceProviderID null and identify the provider only through
			// the Territory row that TerritoryID points to. GetDataDownloadSequenceNumbers
			// recovers the provider and territory name by joining on that column. ServiceTool must
			// also be null, so tool rows never match here.
			SqlDataAdapter dataadapter = new SqlDataAdapter(SQLExpression, DSMUtilities.Utilities.ConfigurationData.DSMConnectionString);
			dataadapter.SelectCommand.Parameters.AddWithValue("@DataType", (object)dataType ?? string.Empty);
			DataTable dataTable = new DataTable();
			dataadapter.Fill(dataTable);
			// As in SetSequenceNumber, any existing row leads to an update. The update's where
			// clause repeats the lookup exactly, so it touches the same set of rows the select
			// returned.
			if (dataTable.Rows.Count > 0)
			{
				// The update targets the same row the lookup found, the -1 row of an unresolved
				// territory included, never the global row with a null TerritoryID.
				SQLExpression = "update DataUpdateTracking set SequenceNumber = " + sequenceNumber + " where DataType = @DataType and ServiceProviderID is null and ServiceTool is null and TerritoryID = " + serviceTerritoryID + " ";
			}
			else
			{
				SQLExpression = "insert into DataUpdateTracking(SequenceNumber, DataType";
				// Only TerritoryID is added to the column list. ServiceProviderID and ServiceTool
				// are left to their defaults, so the next lookup, which tests both for null, finds
				// this row only if those defaults are null.
				SQLExpression += ", TerritoryID";
				// Worked example: sequenceNumber 7 and territory ID 12 give "insert into
				// DataUpdateTracking(SequenceNumber, DataType, TerritoryID) values(7, @DataType,
				// 12);" once the pieces below are appended.
				SQLExpression += ") values(" + sequenceNumber + ", @DataType";
				// The insert stores the resolved ID as returned by GetServiceTerritoryID.
				SQLExpression += ", " + serviceTerritoryID;
				SQLExpression += ");";
			}

			// A new adapter is needed for the same reason as in SetSequenceNumber: the statement
			// text changed and parameters are bound per command. Fill again returns no rows.
			dataadapter = new SqlDataAdapter(SQLExpression, DSMUtilities.Utilities.ConfigurationData.DSMConnectionString);
			dataadapter.SelectCommand.Parameters.AddWithValue("@DataType", (object)dataType ?? string.Empty);
			dataTable = new DataTable();
			dataadapter.Fill(dataTable);
		}
		/// <summary>
		/// Sets the data download sequence number into the tracking table for a particular tool
		/// </summary>
		/// <param name="sequenceNumber"></param>
		/// <param name="dataType"></param>
		/// <param name="serviceProviderID"></param>
		/// <param name="serviceTool"></param>
		internal static void SetSequenceNumberFile(int sequenceNumber, string dataType, string serviceProviderID, string serviceTool)
		{
			// The provider test is built as text because SQL "= NULL" never matches. Example:
			// provider "P1" with tool null gives "ServiceProviderID  = @ServiceProviderID and
			// ServiceTool = @ServiceTool", with the tool bound to an empty string. A null provider
			// gives "ServiceProviderID is null" instead.
			string SQLExpression = "select SequenceNumber from DataUpdateTracking where DataType = @DataType and ServiceProviderID " + (serviceProviderID == null ? "is null" : " = @ServiceProviderID") + " and ServiceTool = @ServiceTool and TerritoryID is null ";
			SqlDataAdapter dataadapter = new SqlDataAdapter(SQLExpression, DSMUtilities.Utilities.ConfigurationData.DSMConnectionString);
			dataadapter.SelectCommand.Parameters.AddWithValue("@DataType", (object)dataType ?? string.Empty);
			// The @ServiceProviderID parameter is always added, even when the text uses "is null"
			// and never refers to it. The same parameter set then works for both forms of the
			// statement.
			dataadapter.SelectCommand.Parameters.AddWithValue("@ServiceProviderID", (object)serviceProviderID ?? DBNull.Value);
			// A null tool is stored and matched as an empty string, so a null tool and an empty
			// tool share one row.
			dataadapter.SelectCommand.Parameters.AddWithValue("@ServiceTool", (object)serviceTool ?? string.Empty);
			DataTable dataTable = new DataTable();
			dataadapter.Fill(dataTable);
			// Found rows are updated in place. Every row matching the lookup is changed, because
			// the update carries the same where clause.
			if (dataTable.Rows.Count > 0)
			{
				// The provider test is rebuilt with the same null check as the lookup, so the
				// update reaches exactly the rows the select found. If the two texts differed, an
				// update could miss the row and leave the old number in place.
				SQLExpression = "update DataUpdateTracking set SequenceNumber = " + sequenceNumber + " where DataType = @DataType and ServiceProviderID " + (serviceProviderID == null ? "is null" : " = @ServiceProviderID") + " and ServiceTool = @ServiceTool and TerritoryID is null ";
			}
			else
			{
				// The insert writes a literal null for a missing provider, which matches the "is
				// null" lookup on the next call.
				SQLExpression = "insert into DataUpdateTracking(SequenceNumber, DataType, ServiceProviderID, ServiceTool) values(" + sequenceNumber + ", @DataType";
				SQLExpression += ", " + (serviceProviderID == null ? "null" : "@ServiceProviderID") + " ";
				// The tool is always written from @ServiceTool, which is never SQL NULL. This
				// keeps tool rows apart from global and territory rows, which both require
				// ServiceTool is null. It also means GetSequenceNumber, which ignores the tool,
				// can still see tool rows that have a null provider.
				SQLExpression += ", @ServiceTool ";
				SQLExpression += ");";
			}

			// A fresh adapter gets all three parameters again. @ServiceProviderID is bound even
			// when the text writes a literal null, which the existing comment on the lookup
			// explains for the select.
			dataadapter = new SqlDataAdapter(SQLExpression, DSMUtilities.Utilities.ConfigurationData.DSMConnectionString);
			dataadapter.SelectCommand.Parameters.AddWithValue("@DataType", (object)dataType ?? string.Empty);
			dataadapter.SelectCommand.Parameters.AddWithValue("@ServiceProviderID", (object)serviceProviderID ?? DBNull.Value);
			dataadapter.SelectCommand.Parameters.AddWithValue("@ServiceTool", (object)serviceTool ?? string.Empty);
			dataTable = new DataTable();
			dataadapter.Fill(dataTable);
		}
		#endregion
		/// <summary>
		/// Gets the ServiceTerritory table ID based on the serice Provider ID and service Territory
		/// </summary>
		/// <param name="serviceProviderID"></param>
		/// <param name="serviceTerritory"></param>
		/// <returns></returns>
		private static int GetServiceTerritoryID(string serviceProviderID, string serviceTerritory)
		{
			// -1 is the result when either argument is null and no query runs, and also when the
			// query finds no Territory row matching both values. Callers use the number as
			// returned, so -1 becomes a real TerritoryID value in DataUpdateTracking.
			int serviceTerritoryID = -1;
			if (serviceProviderID != null && serviceTerritory != null)
			{
				// Both the territory name and the provider must match. The same territory name
				// under two providers therefore resolves to two different TerritoryID values, one
				// per provider.
				string selectExpression = "select TerritoryID from Territory where ServiceTerritory = @ServiceTerritory and ServiceProviderID = @ServiceProviderID;";
				SqlDataAdapter dataadapter = new SqlDataAdapter(selectExpression, DSMUtilities.Utilities.ConfigurationData.DSMConnectionString);
				dataadapter.SelectCommand.Parameters.AddWithValue("@ServiceTerritory", serviceTerritory);
				dataadapter.SelectCommand.Parameters.AddWithValue("@ServiceProviderID", serviceProviderID);
				DataTable dataTable = new DataTable();
				dataadapter.Fill(dataTable);
				// With several matching Territory rows, the first row returned is used. There is
				// no order by, so which row comes first is up to the database.
				if (dataTable.Rows.Count > 0)
				{
					// Convert.ToInt32 turns the boxed column value into an int. A DBNull
					// TerritoryID in the matched row would make this conversion throw rather than
					// return -1.
					serviceTerritoryID = Convert.ToInt32(dataTable.Rows[0]["TerritoryID"]);
				}
			}
			return serviceTerritoryID;
		}

		#region Manufacturer
		/// <summary>
		/// Copies the name and the change flags, so the server can tell whether the record is new
		/// or edited.
		/// </summary>
		public static BelraTix.DMZServer.Manufacturer Transform(DSMInterface.Manufacturer manufacturer)
		{
			// Only the name and the two change flags are set on the new server object. Any other
			// property of the server type keeps the value the constructor gives it.
			BelraTix.DMZServer.Manufacturer serverManufacturer = new BelraTix.DMZServer.Manufacturer();

			// transform
			serverManufacturer.ManufacturerName = manufacturer.ManufacturerName;
			serverManufacturer.DataHasChanged = manufacturer.DataHasChanged;
			serverManufacturer.DataIsNew = manufacturer.DataIsNew;

			return serverManufacturer;
		}

		/// <summary>
		/// Only the name comes back. The change flags are not read from server records.
		/// </summary>
		public static DSMInterface.Manufacturer Transform(BelraTix.DMZServer.Manufacturer serverManufacturer)
		{
			// Counterpart of the overload above. A manufacturer that goes to the server and comes
			// back keeps its name but not its change flags.
			DSMInterface.Manufacturer manufacturer = new DSMInterface.Manufacturer();

			// transform
			manufacturer.ManufacturerName = serverManufacturer.ManufacturerName;

			return manufacturer;
		}
		#endregion

		#region Device
		#region DeviceConfigurationWeighing
		/// <summary>
		/// The device's own weighing values: four e slots, Class and CellID. The pair of overloads
		/// copies the same six fields both ways, so a round trip keeps all of them.
		/// </summary>
		internal static BelraTix.DMZServer.DeviceConfigurationWeighing Transform(DSMInterface.DeviceConfigurationWeighing deviceConfigurationWeighing)
		{
			BelraTix.DMZServer.DeviceConfigurationWeighing serverDeviceConfigurationWeighing = new BelraTix.DMZServer.DeviceConfigurationWeighing();

			// transform
			serverDeviceConfigurationWeighing.e1 = deviceConfigurationWeighing.e1;
			serverDeviceConfigurationWeighing.e2 = deviceConfigurationWeighing.e2;
			serverDeviceConfigurationWeighing.e3 = deviceConfigurationWeighing.e3;
			serverDeviceConfigurationWeighing.e4 = deviceConfigurationWeighing.e4;
			serverDeviceConfigurationWeighing.Class = deviceConfigurationWeighing.Class;
			serverDeviceConfigurationWeighing.CellID = deviceConfigurationWeighing.CellID;

			return serverDeviceConfigurationWeighing;
		}

		/// <summary>
		/// Reverse of the overload above, field for field. A field added to either type must be
		/// added to both overloads to survive a round trip.
		/// </summary>
		internal static DSMInterface.DeviceConfigurationWeighing Transform(BelraTix.DMZServer.DeviceConfigurationWeighing serverDeviceConfigurationWeighing)
		{
			DSMInterface.DeviceConfigurationWeighing deviceConfigurationWeighing = new DSMInterface.DeviceConfigurationWeighing();

			// transform
			deviceConfigurationWeighing.e1 = serverDeviceConfigurationWeighing.e1;
			deviceConfigurationWeighing.e2 = serverDeviceConfigurationWeighing.e2;
			deviceConfigurationWeighing.e3 = serverDeviceConfigurationWeighing.e3;
			deviceConfigurationWeighing.e4 = serverDeviceConfigurationWeighing.e4;
			deviceConfigurationWeighing.Class = serverDeviceConfigurationWeighing.Class;
			deviceConfigurationWeighing.CellID = serverDeviceConfigurationWeighing.CellID;

			return deviceConfigurationWeighing;
		}
		#endregion
		#region ModelConfigurationWeighingKeyFields
		/// <summary>
		/// Identifies one model configuration by its configuration name, model name and
		/// manufacturer. These three values are all a device carries about its configuration, and
		/// the reverse overload below copies back the same three.
		/// </summary>
		internal static BelraTix.DMZServer.ModelConfigurationWeighingKeyFields Transform(DSMInterface.ModelConfigurationWeighingKeyFields modelConfigurationWeighingData)
		{
			BelraTix.DMZServer.ModelConfigurationWeighingKeyFields serverModelConfigurationWeighingData = new BelraTix.DMZServer.ModelConfigurationWeighingKeyFields();

			// transform
			serverModelConfigurationWeighingData.Configuration = modelConfigurationWeighingData.Configuration;
			serverModelConfigurationWeighingData.ModelName = modelConfigurationWeighingData.ModelName;
			serverModelConfigurationWeighingData.Manufacturer = modelConfigurationWeighingData.Manufacturer;

			return serverModelConfigurationWeighingData;
		}

		internal static DSMInterface.ModelConfigurationWeighingKeyFields Transform(BelraTix.DMZServer.ModelConfigurationWeighingKeyFields serverModelConfigurationWeighingData)
		{
			DSMInterface.ModelConfigurationWeighingKeyFields modelConfigurationWeighingData = new DSMInterface.ModelConfigurationWeighingKeyFields();

			// transform
			modelConfigurationWeighingData.Configuration = serverModelConfigurationWeighingData.Configuration;
			modelConfigurationWeighingData.ModelName = serverModelConfigurationWeighingData.ModelName;
			modelConfigurationWeighingData.Manufacturer = serverModelConfigurationWeighingData.Manufacturer;

			return modelConfigurationWeighingData;
		}
		#endregion

		/// <summary>
		/// Copies a device to the server form. Nested parts are converted only when present.
		/// Service events are sent only when the list has at least one entry, so an empty list
		/// arrives as a null array.
		/// </summary>
		public static BelraTix.DMZServer.Device Transform(DSMInterface.Device device)
		{
			BelraTix.DMZServer.Device serverDevice = new BelraTix.DMZServer.Device();

			// transform
			serverDevice.CustomerID = device.CustomerID;
			serverDevice.SerialNumber = device.SerialNumber;
			serverDevice.ModelName = device.ModelName;
			serverDevice.Manufacturer = device.Manufacturer;
			serverDevice.Description = device.Description;
			serverDevice.AssetNumber = device.AssetNumber;
			serverDevice.ModelType = device.ModelType;
			// The change flags go out with the device, but the reverse overload does not copy them
			// back. A device read from the server always has whatever flag values a new
			// DSMInterface.Device starts with.
			serverDevice.DataHasChanged = device.DataHasChanged;
			serverDevice.DataIsNew = device.DataIsNew;

			// transform device ModelConfigurationWeighingData data
			if (device.ModelConfigurationWeighingData != null)
			{
				// This goes through the key-fields overload, so only the configuration name, model
				// name and manufacturer reach the server. The configuration's capacities and test
				// settings are not sent as part of a device.
				serverDevice.ModelConfigurationWeighingData = Transform(device.ModelConfigurationWeighingData);
			}

			// transform device ConfigurationWeighing data
			if (device.DeviceConfigurationWeighingData != null)
			{
				// The local property DeviceConfigurationWeighingData maps to the server property
				// ConfigurationWeighing. The two sides use different names, and the reverse
				// overload below maps them the same way.
				serverDevice.ConfigurationWeighing = Transform(device.DeviceConfigurationWeighingData);
			}

			// transform device ServiceEvents data
			if (device.ServiceEvents != null && device.ServiceEvents.Count > 0)
			{
				// The array is sized to the list's count and filled by index. Each entry goes
				// through the local-to-server ServiceEvent overload, which also converts the
				// event's tasks.
				serverDevice.ServiceEvents = new BelraTix.DMZServer.ServiceEvent[device.ServiceEvents.Count];
				for (int count = 0; count < device.ServiceEvents.Count; count++)
				{
					serverDevice.ServiceEvents[count] = Transform(device.ServiceEvents[count]);
				}
			}

			return serverDevice;
		}

		/// <summary>
		/// The reverse conversion leaves ServiceEvents null when the server array is null or empty.
		/// </summary>
		public static DSMInterface.Device Transform(BelraTix.DMZServer.Device serverDevice)
		{
			DSMInterface.Device device = new DSMInterface.Device();

			// transform
			device.CustomerID = serverDevice.CustomerID;
			device.SerialNumber = serverDevice.SerialNumber;
			device.ModelName = serverDevice.ModelName;
			device.Description = serverDevice.Description;
			device.AssetNumber = serverDevice.AssetNumber;
			device.ModelType = serverDevice.ModelType;
			// Manufacturer is copied as plain text from the device record. DetermineDifference for
			// devices does not compare it directly; it reads the manufacturer from the model
			// records instead.
			device.Manufacturer = serverDevice.Manufacturer;

			// transform device ModelConfigurationWeighingData data
			if (serverDevice.ModelConfigurationWeighingData != null)
			{
				device.ModelConfigurationWeighingData = Transform(serverDevice.ModelConfigurationWeighingData);
			}

			// transform device ConfigurationWeighing data
			if (serverDevice.ConfigurationWeighing != null)
			{
				device.DeviceConfigurationWeighingData = Transform(serverDevice.ConfigurationWeighing);
			}

			// transform device ServiceEvents data
			if (serverDevice.ServiceEvents != null && serverDevice.ServiceEvents.Length > 0)
			{
				// Each event goes through the server-to-local ServiceEvent overload, which reads
				// only two fields. A device that goes out and comes back therefore loses each
				// event's File, Result and task list.
				device.ServiceEvents = new List<DSMInterface.ServiceEvent>();
				for (int count = 0; count < serverDevice.ServiceEvents.Length; count++)
				{
					device.ServiceEvents.Add(Transform(serverDevice.ServiceEvents[count]));
				}
			}

			return device;
		}
		#endregion

		#region ModelConfigWeighingValues
		#region Temperature
		/// <summary>
		/// Order is copied because the difference logging pairs local and server temperature steps
		/// by it. A step whose Order changes is reported as a new step, not as a changed one.
		/// </summary>
		internal static BelraTix.DMZServer.Temperature Transform(DSMInterface.Temperature temperature)
		{
			BelraTix.DMZServer.Temperature serverTemperature = new BelraTix.DMZServer.Temperature();

			// transform
			serverTemperature.Order = temperature.Order;
			serverTemperature.TimeInterval = temperature.TimeInterval;
			serverTemperature.TargetTemp = temperature.TargetTemp;

			return serverTemperature;
		}

		internal static DSMInterface.Temperature Transform(BelraTix.DMZServer.Temperature serverTemperature)
		{
			DSMInterface.Temperature temperature = new DSMInterface.Temperature();

			// transform
			temperature.Order = serverTemperature.Order;
			temperature.TimeInterval = serverTemperature.TimeInterval;
			temperature.TargetTemp = serverTemperature.TargetTemp;

			return temperature;
		}
		#endregion
		#region Linearity
		/// <summary>
		/// Each small test section (linearity, repeatability, temperature tolerance, eccentricity
		/// and sensitivity) has a pair of overloads that copy the same fields both ways. Adding a
		/// field means changing both overloads, plus the matching DetermineDifferenceGODOT and
		/// GetNewGODOTUpdates, or the field is neither carried nor logged.
		/// </summary>
		internal static BelraTix.DMZServer.Linearity Transform(DSMInterface.Linearity linearity)
		{
			BelraTix.DMZServer.Linearity serverLinearity = new BelraTix.DMZServer.Linearity();

			// transform
			serverLinearity.ReferenceWeight = linearity.ReferenceWeight;
			serverLinearity.Tolerance = linearity.Tolerance;
			serverLinearity.MaxCap = linearity.MaxCap;
			serverLinearity.Increment = linearity.Increment;
			serverLinearity.Absolute = linearity.Absolute;

			return serverLinearity;
		}

		internal static DSMInterface.Linearity Transform(BelraTix.DMZServer.Linearity serverLinearity)
		{
			DSMInterface.Linearity linearity = new DSMInterface.Linearity();

			// transform
			linearity.ReferenceWeight = serverLinearity.ReferenceWeight;
			linearity.Tolerance = serverLinearity.Tolerance;
			linearity.MaxCap = serverLinearity.MaxCap;
			linearity.Increment = serverLinearity.Increment;
			linearity.Absolute = serverLinearity.Absolute;

			return linearity;
		}
		#endregion
		#region Repeatability
		/// <summary>
		/// Repeatability carries a reference weight, a tolerance and a point count. The same three
		/// fields are compared and logged later by DetermineDifferenceGODOT and GetNewGODOTUpdates.
		/// </summary>
		internal static BelraTix.DMZServer.Repeatability Transform(DSMInterface.Repeatability repeatability)
		{
			BelraTix.DMZServer.Repeatability serverRepeatability = new BelraTix.DMZServer.Repeatability();

			// transform
			serverRepeatability.ReferenceWeight = repeatability.ReferenceWeight;
			serverRepeatability.Tolerance = repeatability.Tolerance;
			serverRepeatability.Points = repeatability.Points;

			return serverRepeatability;
		}

		internal static DSMInterface.Repeatability Transform(BelraTix.DMZServer.Repeatability serverRepeatability)
		{
			DSMInterface.Repeatability repeatability = new DSMInterface.Repeatability();

			// transform
			repeatability.ReferenceWeight = serverRepeatability.ReferenceWeight;
			repeatability.Tolerance = serverRepeatability.Tolerance;
			repeatability.Points = serverRepeatability.Points;

			return repeatability;
		}
		#endregion
		#region TemperatureTolerance
		internal static BelraTix.DMZServer.TemperatureTolerance Transform(DSMInterface.TemperatureTolerance temperatureTolerance)
		{
			BelraTix.DMZServer.TemperatureTolerance serverTemperatureTolerance = new BelraTix.DMZServer.TemperatureTolerance();

			// transform
			serverTemperatureTolerance.ToleranceAbove = temperatureTolerance.ToleranceAbove;
			serverTemperatureTolerance.ToleranceBelow = temperatureTolerance.ToleranceBelow;
			serverTemperatureTolerance.UnitOfMeasure = temperatureTolerance.UnitOfMeasure;

			return serverTemperatureTolerance;
		}

		internal static DSMInterface.TemperatureTolerance Transform(BelraTix.DMZServer.TemperatureTolerance serverTolerance)
		{
			DSMInterface.TemperatureTolerance temperatureTolerance = new DSMInterface.TemperatureTolerance();

			// transform
			temperatureTolerance.ToleranceAbove = serverTolerance.ToleranceAbove;
			temperatureTolerance.ToleranceBelow = serverTolerance.ToleranceBelow;
			temperatureTolerance.UnitOfMeasure = serverTolerance.UnitOfMeasure;

			return temperatureTolerance;
		}
		#endregion
		#region Eccentricity
		internal static BelraTix.DMZServer.Eccentricity Transform(DSMInterface.Eccentricity eccentricity)
		{
			BelraTix.DMZServer.Eccentricity serverEccentricity = new BelraTix.DMZServer.Eccentricity();

			// transform
			serverEccentricity.ReferenceWeight = eccentricity.ReferenceWeight;
			serverEccentricity.Tolerance = eccentricity.Tolerance;
			serverEccentricity.PlatterShape = eccentricity.PlatterShape;

			return serverEccentricity;
		}

		internal static DSMInterface.Eccentricity Transform(BelraTix.DMZServer.Eccentricity serverEccentricity)
		{
			DSMInterface.Eccentricity eccentricity = new DSMInterface.Eccentricity();

			// transform
			eccentricity.ReferenceWeight = serverEccentricity.ReferenceWeight;
			eccentricity.Tolerance = serverEccentricity.Tolerance;
			eccentricity.PlatterShape = serverEccentricity.PlatterShape;

			return eccentricity;
		}
		#endregion
		#region Sensitivity
		internal static BelraTix.DMZServer.Sensitivity Transform(DSMInterface.Sensitivity sensitivity)
		{
			BelraTix.DMZServer.Sensitivity serverSensitivity = new BelraTix.DMZServer.Sensitivity();

			// transform
			serverSensitivity.ReferenceWeight = sensitivity.ReferenceWeight;
			serverSensitivity.Tolerance = sensitivity.Tolerance;
			serverSensitivity.WeightClass = sensitivity.WeightClass;

			return serverSensitivity;
		}

		internal static DSMInterface.Sensitivity Transform(BelraTix.DMZServer.Sensitivity serverSensitivity)
		{
			DSMInterface.Sensitivity sensitivity = new DSMInterface.Sensitivity();

			// transform
			sensitivity.ReferenceWeight = serverSensitivity.ReferenceWeight;
			sensitivity.Tolerance = serverSensitivity.Tolerance;
			sensitivity.WeightClass = serverSensitivity.WeightClass;

			return sensitivity;
		}
		#endregion
		#region ConfigurationWeighing
		/// <summary>
		/// Copies all four capacity, d and e slots, plus the test settings that are present. An
		/// empty temperature list is sent as null.
		/// </summary>
		internal static BelraTix.DMZServer.ConfigurationWeighing Transform(DSMInterface.ConfigurationWeighing configurationWeighing)
		{
			BelraTix.DMZServer.ConfigurationWeighing serverConfigurationWeighing = new BelraTix.DMZServer.ConfigurationWeighing();

			// transform
			serverConfigurationWeighing.Configuration = configurationWeighing.Configuration;

			serverConfigurationWeighing.Capacity1 = configurationWeighing.Capacity1;
			serverConfigurationWeighing.Capacity2 = configurationWeighing.Capacity2;
			serverConfigurationWeighing.Capacity3 = configurationWeighing.Capacity3;
			serverConfigurationWeighing.Capacity4 = configurationWeighing.Capacity4;
			serverConfigurationWeighing.d1 = configurationWeighing.d1;
			serverConfigurationWeighing.d2 = configurationWeighing.d2;
			serverConfigurationWeighing.d3 = configurationWeighing.d3;
			serverConfigurationWeighing.d4 = configurationWeighing.d4;
			serverConfigurationWeighing.e1 = configurationWeighing.e1;
			serverConfigurationWeighing.e2 = configurationWeighing.e2;
			serverConfigurationWeighing.e3 = configurationWeighing.e3;
			serverConfigurationWeighing.e4 = configurationWeighing.e4;

			serverConfigurationWeighing.RangeType = configurationWeighing.RangeType;
			serverConfigurationWeighing.Class = configurationWeighing.Class;
			serverConfigurationWeighing.UnitOfMeasure = configurationWeighing.UnitOfMeasure;
			serverConfigurationWeighing.CustomConfiguration = configurationWeighing.CustomConfiguration;

			serverConfigurationWeighing.DataHasChanged = configurationWeighing.DataHasChanged;
			serverConfigurationWeighing.DataIsNew = configurationWeighing.DataIsNew;

            // transform ConfigurationWeighing objects
            if (configurationWeighing.Eccentricity != null)
			{
				// Each test section is converted only when present. A null local section stays
				// null on the server object and is not replaced by an empty one, so the server can
				// tell a missing section from one with zero values.
				serverConfigurationWeighing.Eccentricity = Transform(configurationWeighing.Eccentricity);
			}

			if (configurationWeighing.Repeatability != null)
			{
				serverConfigurationWeighing.Repeatability = Transform(configurationWeighing.Repeatability);
			}

			if (configurationWeighing.Sensitivity != null)
			{
				serverConfigurationWeighing.Sensitivity = Transform(configurationWeighing.Sensitivity);
			}

			if (configurationWeighing.TemperatureTolerance != null)
			{
				serverConfigurationWeighing.TemperatureTolerance = Transform(configurationWeighing.TemperatureTolerance);
			}

			if (configurationWeighing.Linearity != null)
			{
				serverConfigurationWeighing.Linearity = Transform(configurationWeighing.Linearity);
			}

			// transform ConfigurationWeighing Temperature list
			if (configurationWeighing.TemperatureList != null && configurationWeighing.TemperatureList.Count > 0)
			{
				// Same rule as for service events: a null or empty list leaves the server array
				// null, and otherwise the array is filled in list order.
				serverConfigurationWeighing.TemperatureList = new BelraTix.DMZServer.Temperature[configurationWeighing.TemperatureList.Count];
				for (int count = 0; count < configurationWeighing.TemperatureList.Count; count++)
				{
					serverConfigurationWeighing.TemperatureList[count] = Transform(configurationWeighing.TemperatureList[count]);
				}
			}

			return serverConfigurationWeighing;
		}

		/// <summary>
		/// The change flags are not copied back. An empty or null server temperature array leaves
		/// TemperatureList null.
		/// </summary>
		internal static DSMInterface.ConfigurationWeighing Transform(BelraTix.DMZServer.ConfigurationWeighing serverConfigurationWeighing)
		{
			DSMInterface.ConfigurationWeighing configurationWeighing = new DSMInterface.ConfigurationWeighing();

			// transform
			configurationWeighing.Configuration = serverConfigurationWeighing.Configuration;

			configurationWeighing.Capacity1 = serverConfigurationWeighing.Capacity1;
			configurationWeighing.Capacity2 = serverConfigurationWeighing.Capacity2;
			configurationWeighing.Capacity3 = serverConfigurationWeighing.Capacity3;
			configurationWeighing.Capacity4 = serverConfigurationWeighing.Capacity4;
			configurationWeighing.d1 = serverConfigurationWeighing.d1;
			configurationWeighing.d2 = serverConfigurationWeighing.d2;
			configurationWeighing.d3 = serverConfigurationWeighing.d3;
			configurationWeighing.d4 = serverConfigurationWeighing.d4;
			configurationWeighing.e1 = serverConfigurationWeighing.e1;
			configurationWeighing.e2 = serverConfigurationWeighing.e2;
			configurationWeighing.e3 = serverConfigurationWeighing.e3;
			configurationWeighing.e4 = serverConfigurationWeighing.e4;

			configurationWeighing.RangeType = serverConfigurationWeighing.RangeType;
			configurationWeighing.Class = serverConfigurationWeighing.Class;
			configurationWeighing.UnitOfMeasure = serverConfigurationWeighing.UnitOfMeasure;
			// CustomConfiguration is copied both ways, but GetConfigurationWeighingDifferences
			// does not compare it. A change to it alone writes no history row.
			configurationWeighing.CustomConfiguration = serverConfigurationWeighing.CustomConfiguration;

            // transform ConfigurationWeighing objects
            if (serverConfigurationWeighing.Eccentricity != null)
			{
				// Each section is converted only when the server sent one. A null server section
				// leaves the local section null, which the difference logging treats as missing
				// when it checks sections one by one.
				configurationWeighing.Eccentricity = Transform(serverConfigurationWeighing.Eccentricity);
			}

			if (serverConfigurationWeighing.Repeatability != null)
			{
				configurationWeighing.Repeatability = Transform(serverConfigurationWeighing.Repeatability);
			}

			if (serverConfigurationWeighing.Sensitivity != null)
			{
				configurationWeighing.Sensitivity = Transform(serverConfigurationWeighing.Sensitivity);
			}

			if (serverConfigurationWeighing.TemperatureTolerance != null)
			{
				configurationWeighing.TemperatureTolerance = Transform(serverConfigurationWeighing.TemperatureTolerance);
			}

			if (serverConfigurationWeighing.Linearity != null)
			{
				configurationWeighing.Linearity = Transform(serverConfigurationWeighing.Linearity);
			}

			// transform ConfigurationWeighing Temperature list
			if (serverConfigurationWeighing.TemperatureList != null && serverConfigurationWeighing.TemperatureList.Length > 0)
			{
				// The list is created only when there is at least one step, so a caller must be
				// ready for a null TemperatureList as well as a filled one.
				configurationWeighing.TemperatureList = new List<DSMInterface.Temperature>();
				for (int count = 0; count < serverConfigurationWeighing.TemperatureList.Length; count++)
				{
					configurationWeighing.TemperatureList.Add(Transform(serverConfigurationWeighing.TemperatureList[count]));
				}
			}

			return configurationWeighing;
		}
		#endregion
		#endregion

		#region Customer
		/// <summary>
		/// Every outgoing customer text field is passed through SqlParser.Encode. The incoming
		/// conversion below copies the text as received, without decoding.
		/// </summary>
		internal static BelraTix.DMZServer.Customer Transform(DSMInterface.Customer customer)
		{
			BelraTix.DMZServer.Customer serverCustomer = new BelraTix.DMZServer.Customer();

			// transform
			serverCustomer.CustomerID = SqlParser.Encode(customer.CustomerID);
            serverCustomer.Name = SqlParser.Encode(customer.Name);

            serverCustomer.Address1 =  SqlParser.Encode(customer.Address1);
            serverCustomer.Address2 =  SqlParser.Encode(customer.Address2);
            serverCustomer.City =  SqlParser.Encode(customer.City);
            serverCustomer.StateProvince =  SqlParser.Encode(customer.StateProvince);
            serverCustomer.PostalCode =  SqlParser.Encode(customer.PostalCode);
            serverCustomer.Country =  SqlParser.Encode(customer.Country);
			serverCustomer.DataHasChanged = customer.DataHasChanged;
			serverCustomer.DataIsNew = customer.DataIsNew;

			// transform ServiceProviders
			if (customer.ServiceTerritories != null)
			{
				// Only a null territory list is skipped. An empty list produces a zero-length
				// ServiceProviders array, not null.
				serverCustomer.ServiceProviders = new BelraTix.DMZServer.ServiceTerritoryData[customer.ServiceTerritories.Count];
				for (int count = 0; count < serverCustomer.ServiceProviders.Length; count++)
				{
					// Each entry is a new server object holding just the territory name and
					// provider ID. The local list is called ServiceTerritories and the server
					// array ServiceProviders, even though both hold the same pairs.
					serverCustomer.ServiceProviders[count] = new BelraTix.DMZServer.ServiceTerritoryData();
					serverCustomer.ServiceProviders[count].ServiceTerritory = customer.ServiceTerritories[count].ServiceTerritory;
					serverCustomer.ServiceProviders[count].ServiceProviderID = customer.ServiceTerritories[count].ServiceProviderID;
				}
			}

			return serverCustomer;
		}

		/// <summary>
		/// Builds the territory list from ServiceProviders with a foreach, so this conversion
		/// expects that array to be set.
		/// </summary>
		internal static DSMInterface.Customer Transform(BelraTix.DMZServer.Customer serverCustomer)
		{
			DSMInterface.Customer customer = new DSMInterface.Customer();

			// transform
			customer.CustomerID = serverCustomer.CustomerID;
			// Unlike the outgoing overload, nothing here reverses SqlParser.Encode. Text that was
			// encoded on the way out comes back in its encoded form unless the server changed it.
			customer.Name = serverCustomer.Name;

			customer.Address1 = serverCustomer.Address1;
			customer.Address2 = serverCustomer.Address2;
			customer.City = serverCustomer.City;
			customer.StateProvince = serverCustomer.StateProvince;
			customer.PostalCode = serverCustomer.PostalCode;
			customer.Country = serverCustomer.Country;

			// The list is created before the loop, so a zero-length server array gives an empty
			// list rather than null.
			customer.ServiceTerritories = new List<DSMInterface.Customer.ServiceTerritoryData>();
			foreach (BelraTix.DMZServer.ServiceTerritoryData serviceProvider in serverCustomer.ServiceProviders)
			{
				DSMInterface.Customer.ServiceTerritoryData serviceTerritory = new DSMInterface.Customer.ServiceTerritoryData();
				serviceTerritory.ServiceProviderID = serviceProvider.ServiceProviderID;
				serviceTerritory.ServiceTerritory = serviceProvider.ServiceTerritory;

				// add item to list
				customer.ServiceTerritories.Add(serviceTerritory);
			}

			return customer;
		}
		#endregion

		#region Event
		/// <summary>
		/// Copies the event and its tasks for upload. A null task list stays null, and an empty
		/// list becomes an empty array.
		/// </summary>
		internal static BelraTix.DMZServer.ServiceEvent Transform(DSMInterface.ServiceEvent serviceEvent)
		{
			BelraTix.DMZServer.ServiceEvent serverServiceEvent = new BelraTix.DMZServer.ServiceEvent();

			serverServiceEvent.EventName = serviceEvent.EventName;
			serverServiceEvent.TimeStamp = serviceEvent.TimeStamp;
			serverServiceEvent.File = serviceEvent.File;
			serverServiceEvent.Result = serviceEvent.Result;

			// transform ServiceTasks list
			if (serviceEvent.ServiceTasks != null)
			{
				serverServiceEvent.ServiceTasks = new BelraTix.DMZServer.ServiceTask[serviceEvent.ServiceTasks.Count];
				for (int count = 0; count < serviceEvent.ServiceTasks.Count; count++)
				{
					serverServiceEvent.ServiceTasks[count] = Transform(serviceEvent.ServiceTasks[count]);
				}
			}

			return serverServiceEvent;
		}

		/// <summary>
		/// Copies all four task fields. Tasks are only converted outward, because the
		/// server-to-local event overload never reads ServiceTasks.
		/// </summary>
		internal static BelraTix.DMZServer.ServiceTask Transform(DSMInterface.ServiceTask serviceTask)
		{
			BelraTix.DMZServer.ServiceTask serverServiceTask = new BelraTix.DMZServer.ServiceTask();

			serverServiceTask.Result = serviceTask.Result;
			serverServiceTask.TaskName = serviceTask.TaskName;
			serverServiceTask.TimeSpan = serviceTask.TimeSpan;
			serverServiceTask.TimeStamp = serviceTask.TimeStamp;

			return serverServiceTask;
		}

		/// <summary>
		/// Only the event name and time stamp are carried back into the local event.
		/// </summary>
		internal static DSMInterface.ServiceEvent Transform(BelraTix.DMZServer.ServiceEvent serverServiceEvent)
		{
			DSMInterface.ServiceEvent serviceEvent = new DSMInterface.ServiceEvent();

			serviceEvent.EventName = serverServiceEvent.EventName;
			serviceEvent.TimeStamp = serverServiceEvent.TimeStamp;

			return serviceEvent;
		}

		/// <summary>
		/// Activity log entries are only converted outward; no server-to-local overload for them is
		/// part of this class. All five fields are copied, including the error flag and the tool
		/// that produced the entry.
		/// </summary>
		internal static BelraTix.DMZServer.ActivityLog Transform(DSMInterface.ActivityLog activity)
		{
			BelraTix.DMZServer.ActivityLog serverActivity = new BelraTix.DMZServer.ActivityLog();
			serverActivity.ServiceTool = activity.ServiceTool;
			serverActivity.Message = activity.Message;
			serverActivity.AreaOccurred = activity.AreaOccurred;
			serverActivity.TimeStamp = activity.TimeStamp;
			serverActivity.IsError = activity.IsError;
			return serverActivity;
		}
		#endregion

		#region Model
		public static BelraTix.DMZServer.Model Transform(DSMInterface.Model model)
		{
			BelraTix.DMZServer.Model serverModel = new BelraTix.DMZServer.Model();

			// transform
			serverModel.ModelName = model.ModelName;
			serverModel.ProductHierarchy = model.ProductHierarchy;
			serverModel.MaterialDescription = model.MaterialDescription;
			serverModel.Manufacturer = model.Manufacturer;
			serverModel.SAPDefined = model.SAPDefined;
			serverModel.ModelType = model.ModelType;
			serverModel.Family = model.Family;
            serverModel.DataHasChanged = model.DataHasChanged;
			serverModel.DataIsNew = model.DataIsNew;

            // transform model ConfigurationWeighings (DSMInterface.ConfigurationWeighing) to server ConfigurationWeighings (BelraTix.DMZServer.ConfigurationWeighing)
            if (model.ConfigurationWeighings != null && model.ConfigurationWeighings.Count > 0)
			{
				// An empty configuration list is sent as null, the same rule used for service
				// events and temperature steps. Each configuration goes through the full
				// ConfigurationWeighing overload, which carries its test sections and
				// temperatures.
				serverModel.ConfigurationWeighings = new BelraTix.DMZServer.ConfigurationWeighing[model.ConfigurationWeighings.Count];
				for (int count = 0; count < model.ConfigurationWeighings.Count; count++)
				{
					serverModel.ConfigurationWeighings[count] = Transform(model.ConfigurationWeighings[count]);
				}
			}

			return serverModel;
		}

		/// <summary>
		/// As with devices and manufacturers, the change flags are not copied back. Everything
		/// else, including each configuration's sections, returns through the nested overloads.
		/// </summary>
		public static DSMInterface.Model Transform(BelraTix.DMZServer.Model serverModel)
		{
			DSMInterface.Model model = new DSMInterface.Model();

			// transform
			model.ModelName = serverModel.ModelName;
			model.ProductHierarchy = serverModel.ProductHierarchy;
			model.MaterialDescription = serverModel.MaterialDescription;
			model.Manufacturer = serverModel.Manufacturer;
			model.SAPDefined = serverModel.SAPDefined;
			model.ModelType = serverModel.ModelType;
			model.Family = serverModel.Family;

            // transform server model ConfigurationWeighings to model ConfigurationWeighings
            if (serverModel.ConfigurationWeighings != null && serverModel.ConfigurationWeighings.Length > 0)
			{
				// Each server configuration goes through the full server-to-local
				// ConfigurationWeighing overload, so its test sections and temperature steps are
				// rebuilt as well.
				model.ConfigurationWeighings = new List<DSMInterface.ConfigurationWeighing>();
				for (int count = 0; count < serverModel.ConfigurationWeighings.Length; count++)
				{
					model.ConfigurationWeighings.Add(Transform(serverModel.ConfigurationWeighings[count]));
				}
			}

			return model;
		}
		#endregion

		#region GODOT Changes
		/// <summary>
		/// Appends one history row. The database clock supplies the time stamp through GetDate(),
		/// so rows are ordered by server time, not client time. Null arguments are stored as empty
		/// strings.
		/// </summary>
		private static void SaveDataChangeHistory(string dataType, string message, string keyField)
		{
			// KeyFieldValue holds the key chosen by each caller: CustomerID for customers,
			// ModelName for models and SerialNumber for devices. DataType is always one of the
			// literals "Customer", "Model" or "Device" in the calls shown here.
			string insertExpression = "insert into DataChangeHistory(DataType, Message, TimeStamp, KeyFieldValue) values(@DataType, @Message, GetDate(), @KeyFieldValue);";

		// Fill runs the insert and gets no rows back. Each call opens its own connection, so a
		// comparison that finds ten differing fields makes ten separate round trips and ten
		// separate inserts, and a failure part way keeps the rows already written.
		SqlDataAdapter dataadapter = new SqlDataAdapter(insertExpression, DSMUtilities.Utilities.ConfigurationData.DSMConnectionString);
		dataadapter.SelectCommand.Parameters.AddWithValue("@DataType", (object)dataType ?? string.Empty);
		dataadapter.SelectCommand.Parameters.AddWithValue("@Message", (object)message ?? string.Empty);
		dataadapter.SelectCommand.Parameters.AddWithValue("@KeyFieldValue", (object)keyField ?? string.Empty);
		DataTable dataTable = new DataTable();
		dataadapter.Fill(dataTable);

	}

	/// <summary>
	/// Differences are logged only for a customer that already exists locally. A new customer
	/// writes no history.
	/// </summary>
	public static void GetCustomerDifferences(BelraTix.DMZServer.Customer serverCustomer)
	{
		// Does the customer already exist locally?
		DSMInterface.Customer localCustomer = DSMInterface.ARM.GetCustomerByID(serverCustomer.CustomerID);
		// The lookup is by CustomerID only. A customer whose ID changed on the server is treated
		// as new and writes no history, even if every other field matches an existing local
		// customer.
		if (localCustomer != null)
		{
			DetermineDifference(localCustomer, serverCustomer);
		}

	}

	/// <summary>
	/// The model is found by name alone. The field comparison itself happens per configuration in
	/// DetermineDifference and GetConfigurationWeighingDifferences, not on the model's own fields.
	/// </summary>
	public static void GetModelDifferences(BelraTix.DMZServer.Model serverModel)
	{
		// Does the model already exist locally?
		DSMInterface.Model localModel = DSMInterface.ARM.GetModel(serverModel.ModelName);
		if (localModel != null)
		{
			DetermineDifference(localModel, serverModel);
		}
	}

	/// <summary>
	/// A device is found by customer and serial number together. A device that moved to another
	/// customer is therefore not found under its new customer and writes no history.
	/// </summary>
	public static void GetDeviceDifferences(BelraTix.DMZServer.Device serverDevice)
	{
		// Does the device already exist locally?
		DSMInterface.Device localDevice = DSMInterface.ARM.GetDevice(serverDevice.CustomerID, serverDevice.SerialNumber);
		if (localDevice != null)
		{
			DetermineDifference(localDevice, serverDevice);
		}
	}

	/// <summary>
	/// Each field that differs is logged as its own row, keyed by CustomerID. A changed name is
	/// logged, but the record is still treated as the same customer because the key is the ID.
	/// </summary>
	private static void DetermineDifference(DSMInterface.Customer localCustomer, BelraTix.DMZServer.Customer serverCustomer)
	{
		string message;

		// The Customer Name may be different, but will be considered the same customer.
		if (serverCustomer.Name != localCustomer.Name)
		{
			// The trailing "for Customer" part uses the server name, which is the new name.
			message = "Customer Name changed from `" + localCustomer.Name + "` to `" + serverCustomer.Name + "` for Customer `" + serverCustomer.Name + "`";
			// Every row for this customer is keyed by CustomerID, so all of a customer's changes
			// can be read back together even when the name itself changed.
			SaveDataChangeHistory("Customer", message, serverCustomer.CustomerID);
		}

        // String != in C# compares values ordinally and case-sensitively, and null differs from
        // the empty string. A local null against a server empty value therefore logs a change
        // whose old and new values both print as nothing between the backticks.
        if (serverCustomer.Address1 != localCustomer.Address1)
        {
            message = "Customer Address1 changed from `" + localCustomer.Address1 + "` to `" + serverCustomer.Address1 + "` for Customer `" + serverCustomer.Name + "`";
            SaveDataChangeHistory("Customer", message, serverCustomer.CustomerID);
        }
        if (serverCustomer.Address2 != localCustomer.Address2)
        {
            message = "Customer Address2 changed from `" + localCustomer.Address2 + "` to `" + serverCustomer.Address2 + "` for Customer `" + serverCustomer.Name + "`";
            SaveDataChangeHistory("Customer", message, serverCustomer.CustomerID);
        }
        if (serverCustomer.City != localCustomer.City)
        {
            message = "Customer City changed from `" + localCustomer.City + "` to `" + serverCustomer.City + "` for Customer `" + serverCustomer.Name + "`";
            SaveDataChangeHistory("Customer", message, serverCustomer.CustomerID);
        }
        if (serverCustomer.StateProvince != localCustomer.StateProvince)
        {
            message = "Customer StateProvince changed from `" + localCustomer.StateProvince + "` to `" + serverCustomer.StateProvince + "` for Customer `" + serverCustomer.Name + "`";
            SaveDataChangeHistory("Customer", message, serverCustomer.CustomerID);
        }
        if (serverCustomer.PostalCode != localCustomer.PostalCode)
        {
            message = "Customer PostalCode changed from `" + localCustomer.PostalCode + "` to `" + serverCustomer.PostalCode + "` for Customer `" + serverCustomer.Name + "`";
            SaveDataChangeHistory("Customer", message, serverCustomer.CustomerID);
        }
        // Country is the last field compared. CustomerID itself is never compared, because it is
        // the key both records were matched on.
        if (serverCustomer.Country != localCustomer.Country)
        {
            message = "Customer Country changed from `" + localCustomer.Country + "` to `" + serverCustomer.Country + "` for Customer `" + serverCustomer.Name + "`";
            SaveDataChangeHistory("Customer", message, serverCustomer.CustomerID);
        }
    }

	/// <summary>
	/// Model history is built per server configuration. Configurations that exist only locally are
	/// never reported.
	/// </summary>
	private static void DetermineDifference(DSMInterface.Model localModel, BelraTix.DMZServer.Model serverModel)
	{
		// Nothing is written when the server sends no configurations. Each server configuration is
		// looked up again by model name and configuration name inside
		// GetConfigurationWeighingDifferences.
		if (serverModel.ConfigurationWeighings != null && serverModel.ConfigurationWeighings.Length > 0)
		{
			foreach (BelraTix.DMZServer.ConfigurationWeighing confWeighing in serverModel.ConfigurationWeighings)
			{
				// The server model's manufacturer is passed through only for the message text; it
				// takes no part in finding the local configuration.
				GetConfigurationWeighingDifferences(confWeighing, serverModel.ModelName, serverModel.Manufacturer);
			}
		}
	}

	/// <summary>
	/// Compares a server configuration with the local one of the same model and configuration name.
	/// Only the first local configuration returned is used. Nothing is logged when the local model
	/// or configuration is missing.
	/// </summary>
	private static void GetConfigurationWeighingDifferences(BelraTix.DMZServer.ConfigurationWeighing serverConfigWeighing, string ModelName, string Manufacturer)
	{
		// The lookup uses the model name and the configuration name. Manufacturer plays no part in
		// it, so two manufacturers with the same model name would share the same local match.
		DSMInterface.Model localModel = DSMInterface.ARM.GetModelWeighingConfiguration(ModelName, serverConfigWeighing.Configuration);

		if (localModel != null && localModel.ConfigurationWeighings.Count > 0)
		{
			DSMInterface.ConfigurationWeighing localConfigWeighing = localModel.ConfigurationWeighings[0];

			string message;

			// Determine the different.

			if (serverConfigWeighing.Capacity1 != localConfigWeighing.Capacity1)
			{
				// Worked example: local Capacity1 10 and server 15 with configuration C and
				// manufacturer M give "ConfigurationWeighing Capacity1 changed from `10` to `15`
				// for Configuration `C` and Manufacturer = `M`", saved under DataType Model with
				// the model name as key.
				message = "ConfigurationWeighing Capacity1 changed from `" + localConfigWeighing.Capacity1 + "` to `" + serverConfigWeighing.Capacity1 + "` for Configuration `" +
											  serverConfigWeighing.Configuration + "` and Manufacturer = `" + Manufacturer + "`";
				SaveDataChangeHistory("Model", message, ModelName);
			}

			if (serverConfigWeighing.Capacity2 != localConfigWeighing.Capacity2)
			{
				message = "ConfigurationWeighing Capacity2 changed from `" + localConfigWeighing.Capacity2 + "` to `" + serverConfigWeighing.Capacity2 + "` for Configuration `" +
											  serverConfigWeighing.Configuration + "` and Manufacturer = `" + Manufacturer + "`";
				SaveDataChangeHistory("Model", message, ModelName);
			}

			if (serverConfigWeighing.Capacity3 != localConfigWeighing.Capacity3)
			{
				message = "ConfigurationWeighing Capacity3 changed from `" + localConfigWeighing.Capacity3 + "` to `" + serverConfigWeighing.Capacity3 + "` for Configuration `" +
											  serverConfigWeighing.Configuration + "` and Manufacturer = `" + Manufacturer + "`";
				SaveDataChangeHistory("Model", message, ModelName);
			}

			if (serverConfigWeighing.Capacity4 != localConfigWeighing.Capacity4)
			{
				message = "ConfigurationWeighing Capacity4 changed from `" + localConfigWeighing.Capacity4 + "` to `" + serverConfigWeighing.Capacity4 + "` for Configuration `" +
											  serverConfigWeighing.Configuration + "` and Manufacturer = `" + Manufacturer + "`";
				SaveDataChangeHistory("Model", message, ModelName);
			}

			// The d and e slots follow the same pattern as the capacities: each of the four d and
			// four e values is compared on its own and logs its own row.
			if (serverConfigWeighing.d1 != localConfigWeighing.d1)
			{
				message = "ConfigurationWeighing d1 changed from `" + localConfigWeighing.d1 + "` to `" + serverConfigWeighing.d1 + "` for Configuration `" +
											  serverConfigWeighing.Configuration + "` and Manufacturer = `" + Manufacturer + "`";
				SaveDataChangeHistory("Model", message, ModelName);
			}

			if (serverConfigWeighing.d2 != localConfigWeighing.d2)
			{
				message = "ConfigurationWeighing d2 changed from `" + localConfigWeighing.d2 + "` to `" + serverConfigWeighing.d2 + "` for Configuration `" +
											  serverConfigWeighing.Configuration + "` and Manufacturer = `" + Manufacturer + "`";
				SaveDataChangeHistory("Model", message, ModelName);
			}

			if (serverConfigWeighing.d3 != localConfigWeighing.d3)
			{
				message = "ConfigurationWeighing d3 changed from `" + localConfigWeighing.d3 + "` to `" + serverConfigWeighing.d3 + "` for Configuration `" +
											  serverConfigWeighing.Configuration + "` and Manufacturer = `" + Manufacturer + "`";
				SaveDataChangeHistory("Model", message, ModelName);
			}

			if (serverConfigWeighing.d4 != localConfigWeighing.d4)
			{
				message = "ConfigurationWeighing d4 changed from `" + localConfigWeighing.d4 + "` to `" + serverConfigWeighing.d4 + "` for Configuration `" +
											  serverConfigWeighing.Configuration + "` and Manufacturer = `" + Manufacturer + "`";
				SaveDataChangeHistory("Model", message, ModelName);
			}

			if (serverConfigWeighing.e1 != localConfigWeighing.e1)
			{
				message = "ConfigurationWeighing e1 changed from `" + localConfigWeighing.e1 + "` to `" + serverConfigWeighing.e1 + "` for Configuration `" +
											  serverConfigWeighing.Configuration + "` and Manufacturer = `" + Manufacturer + "`";
				SaveDataChangeHistory("Model", message, ModelName);
			}

			if (serverConfigWeighing.e2 != localConfigWeighing.e2)
			{
				message = "ConfigurationWeighing e2 changed from `" + localConfigWeighing.e2 + "` to `" + serverConfigWeighing.e2 + "` for Configuration `" +
											  serverConfigWeighing.Configuration + "` and Manufacturer = `" + Manufacturer + "`";
				SaveDataChangeHistory("Model", message, ModelName);
			}

			if (serverConfigWeighing.e3 != localConfigWeighing.e3)
			{
				message = "ConfigurationWeighing e3 changed from `" + localConfigWeighing.e3 + "` to `" + serverConfigWeighing.e3 + "` for Configuration `" +
											  serverConfigWeighing.Configuration + "` and Manufacturer = `" + Manufacturer + "`";
				SaveDataChangeHistory("Model", message, ModelName);
			}

			if (serverConfigWeighing.e4 != localConfigWeighing.e4)
			{
				message = "ConfigurationWeighing e4 changed from `" + localConfigWeighing.e4 + "` to `" + serverConfigWeighing.e4 + "` for Configuration `" +
											  serverConfigWeighing.Configuration + "` and Manufacturer = `" + Manufacturer + "`";
				SaveDataChangeHistory("Model", message, ModelName);
			}

			// RangeType, Class and UnitOfMeasure close the list of plain fields.
			// CustomConfiguration and the change flags are not compared.
			if (serverConfigWeighing.RangeType != localConfigWeighing.RangeType)
			{
				message = "ConfigurationWeighing RangeType changed from `" + localConfigWeighing.RangeType + "` to `" + serverConfigWeighing.RangeType + "` for Configuration `" +
											  serverConfigWeighing.Configuration + "` and Manufacturer = `" + Manufacturer + "`";
				SaveDataChangeHistory("Model", message, ModelName);
			}

			if (serverConfigWeighing.Class != localConfigWeighing.Class)
			{
				message = "ConfigurationWeighing Class changed from `" + localConfigWeighing.Class + "` to `" + serverConfigWeighing.Class + "` for Configuration `" +
											  serverConfigWeighing.Configuration + "` and Manufacturer = `" + Manufacturer + "`";
				SaveDataChangeHistory("Model", message, ModelName);
			}

			if (serverConfigWeighing.UnitOfMeasure != localConfigWeighing.UnitOfMeasure)
			{
				message = "ConfigurationWeighing UnitOfMeasure changed from `" + localConfigWeighing.UnitOfMeasure + "` to `" + serverConfigWeighing.UnitOfMeasure + "` for Configuration `" +
											  serverConfigWeighing.Configuration + "` and Manufacturer = `" + Manufacturer + "`";
				SaveDataChangeHistory("Model", message, ModelName);
			}

            // For each test section, a section missing locally is logged as "Added" for every
            // field. A section present on both sides is compared field by field. A section missing
            // on the server is not reported.
            if (serverConfigWeighing.Repeatability != null)
			{
				// Sections are reported in this order: repeatability, sensitivity, linearity,
				// temperature tolerance, eccentricity, then temperature steps. History rows for
				// one configuration appear in that order because each row gets its time stamp when
				// it is inserted.
				if (localConfigWeighing.Repeatability == null)
				{
					GetNewGODOTUpdates(serverConfigWeighing.Repeatability, serverConfigWeighing.Configuration, ModelName, Manufacturer);
				}
				else
				{
					DetermineDifferenceGODOT(localConfigWeighing.Repeatability, serverConfigWeighing.Repeatability, serverConfigWeighing.Configuration, ModelName, Manufacturer);
				}
			}

			if (serverConfigWeighing.Sensitivity != null)
			{
				if (localConfigWeighing.Sensitivity == null)
				{
					GetNewGODOTUpdates(serverConfigWeighing.Sensitivity, serverConfigWeighing.Configuration, ModelName, Manufacturer);
				}
				else
				{
					DetermineDifferenceGODOT(localConfigWeighing.Sensitivity, serverConfigWeighing.Sensitivity, serverConfigWeighing.Configuration, ModelName, Manufacturer);
				}
			}

			if (serverConfigWeighing.Linearity != null)
			{
				if (localConfigWeighing.Linearity == null)
				{
					GetNewGODOTUpdates(serverConfigWeighing.Linearity, serverConfigWeighing.Configuration, ModelName, Manufacturer);
				}
				else
				{
					DetermineDifferenceGODOT(localConfigWeighing.Linearity, serverConfigWeighing.Linearity, serverConfigWeighing.Configuration, ModelName, Manufacturer);
				}
			}

			if (serverConfigWeighing.TemperatureTolerance != null)
			{
				if (localConfigWeighing.TemperatureTolerance == null)
				{
					GetNewGODOTUpdates(serverConfigWeighing.TemperatureTolerance, serverConfigWeighing.Configuration, ModelName, Manufacturer);
				}
				else
				{
					DetermineDifferenceGODOT(localConfigWeighing.TemperatureTolerance, serverConfigWeighing.TemperatureTolerance, serverConfigWeighing.Configuration, ModelName, Manufacturer);
				}
			}

			if (serverConfigWeighing.Eccentricity != null)
			{
				if (localConfigWeighing.Eccentricity == null)
				{
					GetNewGODOTUpdates(serverConfigWeighing.Eccentricity, serverConfigWeighing.Configuration, ModelName, Manufacturer);
				}
				else
				{
					DetermineDifferenceGODOT(localConfigWeighing.Eccentricity, serverConfigWeighing.Eccentricity, serverConfigWeighing.Configuration, ModelName, Manufacturer);
				}
			}

			// When the local list is null or empty, every server temperature is logged as added.
			if (serverConfigWeighing.TemperatureList != null && serverConfigWeighing.TemperatureList.Length > 0)
			{
				// A null or empty local list sends every server step to GetNewGODOTUpdates. The
				// Order values of the server steps are not checked against one another first.
				if (localConfigWeighing.TemperatureList == null || localConfigWeighing.TemperatureList.Count == 0)
				{
					// All Server Temperatures are new to client
					foreach (BelraTix.DMZServer.Temperature serverTemperature in serverConfigWeighing.TemperatureList)
					{
						GetNewGODOTUpdates(serverTemperature, serverConfigWeighing.Configuration, ModelName, Manufacturer);
					}
				}
				else
				{
					// Both have temperatures, determine differences
					foreach (BelraTix.DMZServer.Temperature serverTemperature in serverConfigWeighing.TemperatureList)
					{
						// Each server step is checked against every local step. The inner loop
						// does not stop at the first match, so if two local steps share an Order,
						// the server step is compared with both and can log two sets of rows.
						bool foundInClient = false;
						foreach (DSMInterface.Temperature localTemperature in localConfigWeighing.TemperatureList)
						{
							if (serverTemperature.Order == localTemperature.Order)
							{
								// match found by order
								DetermineDifferenceGODOT(localTemperature, serverTemperature, serverConfigWeighing.Configuration, ModelName, Manufacturer);
								foundInClient = true;
							}
						}

						// Example: local Orders 1 and 2 against server Orders 1, 2 and 3 log field
						// differences for 1 and 2 and an addition for 3. A local Order 4 with no
						// server step writes nothing. A step moved to another Order is logged as
						// added, even when its values match.
						if (!foundInClient)
						{
							GetNewGODOTUpdates(serverTemperature, serverConfigWeighing.Configuration, ModelName, Manufacturer);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Device history is keyed by serial number. The model, the configuration, the asset number and
	/// the device's own weighing values are checked in that order.
	/// </summary>
	private static void DetermineDifference(DSMInterface.Device localDevice, BelraTix.DMZServer.Device serverDevice)
	{
		string message = "";

		// Scale is moving to different model.
		if (serverDevice.ModelName != localDevice.ModelName)
		{
			// Device rows are keyed by serial number and name the customer by CustomerID. Model
			// rows, by contrast, name the manufacturer and configuration.
			message = "Device ModelName changed from `" + localDevice.ModelName + "` to `" + serverDevice.ModelName + "` for Customer " + serverDevice.CustomerID;
			SaveDataChangeHistory("Device", message, serverDevice.SerialNumber);

			// A model change can also imply a manufacturer change, so both models are looked up
			// and their manufacturers compared.
			string serverModelManufacturer = DSMInterface.ARM.GetModel(serverDevice.ModelName).Manufacturer;
			// Both lookups go through ARM by model name alone. The manufacturers compared here
			// come from the model records, not from the devices' own Manufacturer properties.
			string localModelManufacturer = DSMInterface.ARM.GetModel(localDevice.ModelName).Manufacturer;
			// This check runs only inside the model-change branch. If two devices share a model
			// name, no manufacturer difference is looked for.
			if (serverModelManufacturer != localModelManufacturer)
			{
				message = "Device Manufacturer changed from `" + localModelManufacturer + "` to `" + serverModelManufacturer + "` for Customer " + serverDevice.CustomerID;
				SaveDataChangeHistory("Device", message, serverDevice.SerialNumber);
			}
		}

		// A missing configuration counts as an empty name. Going from none to one, or from one to
		// none, is therefore logged as a change.
		string changedConfiguration = serverDevice.ModelConfigurationWeighingData == null ? "" : serverDevice.ModelConfigurationWeighingData.Configuration;
		string originalConfiguration = localDevice.ModelConfigurationWeighingData == null ? "" : localDevice.ModelConfigurationWeighingData.Configuration;
		// Configuration names are compared exactly. Example: a device with no local configuration
		// and server configuration C2 logs "Device Configuration changed from `` to `C2`", then
		// looks up configuration "" under the local model for the old values.
		if (changedConfiguration != originalConfiguration)
		{
			message = "Device Configuration changed from `" + originalConfiguration + "` to `" + changedConfiguration + "` for Customer " + serverDevice.CustomerID;
			SaveDataChangeHistory("Device", message, serverDevice.SerialNumber);

			// The capacity and division values come from the model configuration, not from the
			// device. Both configurations are fetched, and element 0 of each is compared when both
			// have one; a side with no configuration (none before, or none after) has no values.
			DSMInterface.Model changedModel = DSMInterface.ARM.GetModelWeighingConfiguration(serverDevice.ModelName, changedConfiguration);
			// Each side pairs its own model name with its own configuration name: the server model
			// with the new configuration and the local model with the old one. The comparison
			// therefore also covers a model change that happens together with a configuration
			// change.
			DSMInterface.Model originalModel = DSMInterface.ARM.GetModelWeighingConfiguration(localDevice.ModelName, originalConfiguration);

			// The capacity block runs only when the configuration name changed. A model change
			// that keeps the same configuration name skips it, even though the two models may hold
			// different values under that name.
			if (changedModel != null && originalModel != null && changedModel.ConfigurationWeighings.Count > 0 && originalModel.ConfigurationWeighings.Count > 0)
			{
				// Both sides read element 0 of their lookup result, the same rule
				// GetConfigurationWeighingDifferences uses for models. The fields compared below
				// mirror that method's list: capacities, d and e slots, RangeType, Class and
				// UnitOfMeasure.
				if (changedModel.ConfigurationWeighings[0].Capacity1 != originalModel.ConfigurationWeighings[0].Capacity1)
				{
					message = "Device Capacity1 changed from `" + originalModel.ConfigurationWeighings[0].Capacity1 + "` to `" + changedModel.ConfigurationWeighings[0].Capacity1 + "` for Customer " + serverDevice.CustomerID;
					SaveDataChangeHistory("Device", message, serverDevice.SerialNumber);
				}
				if (changedModel.ConfigurationWeighings[0].Capacity2 != originalModel.ConfigurationWeighings[0].Capacity2)
				{
					message = "Device Capacity2 changed from `" + originalModel.ConfigurationWeighings[0].Capacity2 + "` to `" + changedModel.ConfigurationWeighings[0].Capacity2 + "` for Customer " + serverDevice.CustomerID;
					SaveDataChangeHistory("Device", message, serverDevice.SerialNumber);
				}
				if (changedModel.ConfigurationWeighings[0].Capacity3 != originalModel.ConfigurationWeighings[0].Capacity3)
				{
					message = "Device Capacity3 changed from `" + originalModel.ConfigurationWeighings[0].Capacity3 + "` to `" + changedModel.ConfigurationWeighings[0].Capacity3 + "` for Customer " + serverDevice.CustomerID;
					SaveDataChangeHistory("Device", message, serverDevice.SerialNumber);
				}
				if (changedModel.ConfigurationWeighings[0].Capacity4 != originalModel.ConfigurationWeighings[0].Capacity4)
				{
					message = "Device Capacity4 changed from `" + originalModel.ConfigurationWeighings[0].Capacity4 + "` to `" + changedModel.ConfigurationWeighings[0].Capacity4 + "` for Customer " + serverDevice.CustomerID;
					SaveDataChangeHistory("Device", message, serverDevice.SerialNumber);
				}
				if (changedModel.ConfigurationWeighings[0].d1 != originalModel.ConfigurationWeighings[0].d1)
				{
					message = "Device d1 changed from `" + originalModel.ConfigurationWeighings[0].d1 + "` to `" + changedModel.ConfigurationWeighings[0].d1 + "` for Customer " + serverDevice.CustomerID;
					SaveDataChangeHistory("Device", message, serverDevice.SerialNumber);
				}
				if (changedModel.ConfigurationWeighings[0].d2 != originalModel.ConfigurationWeighings[0].d2)
				{
					message = "Device d2 changed from `" + originalModel.ConfigurationWeighings[0].d2 + "` to `" + changedModel.ConfigurationWeighings[0].d2 + "` for Customer " + serverDevice.CustomerID;
					SaveDataChangeHistory("Device", message, serverDevice.SerialNumber);
				}
				if (changedModel.ConfigurationWeighings[0].d3 != originalModel.ConfigurationWeighings[0].d3)
				{
					message = "Device d3 changed from `" + originalModel.ConfigurationWeighings[0].d3 + "` to `" + changedModel.ConfigurationWeighings[0].d3 + "` for Customer " + serverDevice.CustomerID;
					SaveDataChangeHistory("Device", message, serverDevice.SerialNumber);
				}
				if (changedModel.ConfigurationWeighings[0].d4 != originalModel.ConfigurationWeighings[0].d4)
				{
					message = "Device d4 changed from `" + originalModel.ConfigurationWeighings[0].d4 + "` to `" + changedModel.ConfigurationWeighings[0].d4 + "` for Customer " + serverDevice.CustomerID;
					SaveDataChangeHistory("Device", message, serverDevice.SerialNumber);
				}
				if (changedModel.ConfigurationWeighings[0].e1 != originalModel.ConfigurationWeighings[0].e1)
				{
					message = "Device e1 changed from `" + originalModel.ConfigurationWeighings[0].e1 + "` to `" + changedModel.ConfigurationWeighings[0].e1 + "` for Customer " + serverDevice.CustomerID;
					SaveDataChangeHistory("Device", message, serverDevice.SerialNumber);
				}
				if (changedModel.ConfigurationWeighings[0].e2 != originalModel.ConfigurationWeighings[0].e2)
				{
					message = "Device e2 changed from `" + originalModel.ConfigurationWeighings[0].e2 + "` to `" + changedModel.ConfigurationWeighings[0].e2 + "` for Customer " + serverDevice.CustomerID;
					SaveDataChangeHistory("Device", message, serverDevice.SerialNumber);
				}
				if (changedModel.ConfigurationWeighings[0].e3 != originalModel.ConfigurationWeighings[0].e3)
				{
					message = "Device e3 changed from `" + originalModel.ConfigurationWeighings[0].e3 + "` to `" + changedModel.ConfigurationWeighings[0].e3 + "` for Customer " + serverDevice.CustomerID;
					SaveDataChangeHistory("Device", message, serverDevice.SerialNumber);
				}
				if (changedModel.ConfigurationWeighings[0].e4 != originalModel.ConfigurationWeighings[0].e4)
				{
					message = "Device e4 changed from `" + originalModel.ConfigurationWeighings[0].e4 + "` to `" + changedModel.ConfigurationWeighings[0].e4 + "` for Customer " + serverDevice.CustomerID;
					SaveDataChangeHistory("Device", message, serverDevice.SerialNumber);
				}
				// These rows share the "Device" type, the serial-number key and the e1 to e4 and
				// Class names with the device's own weighing values compared further down. The
				// ones from this block end with the customer suffix, while the later ones do not.
				if (changedModel.ConfigurationWeighings[0].RangeType != originalModel.ConfigurationWeighings[0].RangeType)
				{
					message = "Device RangeType changed from `" + originalModel.ConfigurationWeighings[0].RangeType + "` to `" + changedModel.ConfigurationWeighings[0].RangeType + "` for Customer " + serverDevice.CustomerID;
					SaveDataChangeHistory("Device", message, serverDevice.SerialNumber);
				}
				if (changedModel.ConfigurationWeighings[0].Class != originalModel.ConfigurationWeighings[0].Class)
				{
					message = "Device Class changed from `" + originalModel.ConfigurationWeighings[0].Class + "` to `" + changedModel.ConfigurationWeighings[0].Class + "` for Customer " + serverDevice.CustomerID;
					SaveDataChangeHistory("Device", message, serverDevice.SerialNumber);
				}
				if (changedModel.ConfigurationWeighings[0].UnitOfMeasure != originalModel.ConfigurationWeighings[0].UnitOfMeasure)
				{
					message = "Device UnitOfMeasure changed from `" + originalModel.ConfigurationWeighings[0].UnitOfMeasure + "` to `" + changedModel.ConfigurationWeighings[0].UnitOfMeasure + "` for Customer " + serverDevice.CustomerID;
					SaveDataChangeHistory("Device", message, serverDevice.SerialNumber);
				}
			}
		}

		// Asset number is compared for every existing device, whether or not the model or
		// configuration changed.
		if (serverDevice.AssetNumber != localDevice.AssetNumber)
		{
			message = "Device AssetNumber changed from `" + localDevice.AssetNumber + "` to `" + serverDevice.AssetNumber + "` for Customer " + serverDevice.CustomerID;
			SaveDataChangeHistory("Device", message, serverDevice.SerialNumber);
		}

		// **** determine device config weighting differences
		if (serverDevice.ConfigurationWeighing != null && localDevice.DeviceConfigurationWeighingData != null)
		{
			// These values are compared only when both sides carry device weighing data. A section
			// that appears or disappears on one side logs nothing.
			if (serverDevice.ConfigurationWeighing.e1 != localDevice.DeviceConfigurationWeighingData.e1)
			{
				message = "Device e1 changed from `" + localDevice.DeviceConfigurationWeighingData.e1 + "` to `" + serverDevice.ConfigurationWeighing.e1 + "`";
				SaveDataChangeHistory("Device", message, serverDevice.SerialNumber);
			}

			if (serverDevice.ConfigurationWeighing.e2 != localDevice.DeviceConfigurationWeighingData.e2)
			{
				message = "Device e2 changed from `" + localDevice.DeviceConfigurationWeighingData.e2 + "` to `" + serverDevice.ConfigurationWeighing.e2 + "`";
				SaveDataChangeHistory("Device", message, serverDevice.SerialNumber);
			}

			if (serverDevice.ConfigurationWeighing.e3 != localDevice.DeviceConfigurationWeighingData.e3)
			{
				message = "Device e3 changed from `" + localDevice.DeviceConfigurationWeighingData.e3 + "` to `" + serverDevice.ConfigurationWeighing.e3 + "`";
				SaveDataChangeHistory("Device", message, serverDevice.SerialNumber);
			}

			if (serverDevice.ConfigurationWeighing.e4 != localDevice.DeviceConfigurationWeighingData.e4)
			{
				message = "Device e4 changed from `" + localDevice.DeviceConfigurationWeighingData.e4 + "` to `" + serverDevice.ConfigurationWeighing.e4 + "`";
				SaveDataChangeHistory("Device", message, serverDevice.SerialNumber);
			}

			// Class is the last field compared here. CellID is not compared, although both
			// Transform overloads for the device weighing values copy it.
			if (serverDevice.ConfigurationWeighing.Class != localDevice.DeviceConfigurationWeighingData.Class)
			{
				message = "Device Class changed from `" + localDevice.DeviceConfigurationWeighingData.Class + "` to `" + serverDevice.ConfigurationWeighing.Class + "`";
				SaveDataChangeHistory("Device", message, serverDevice.SerialNumber);
			}
		}
    }

	/// <summary>
	/// Logs each differing repeatability field as its own row under the model name.
	/// </summary>
	private static void DetermineDifferenceGODOT(DSMInterface.Repeatability localRepeatability, BelraTix.DMZServer.Repeatability serverRepeatability, string configuration, string ModelName, string Manufacturer)
	{
		string message;

		// Repeatability Differences
		if (serverRepeatability.ReferenceWeight != localRepeatability.ReferenceWeight)
		{
			// Model rows spell out the model, configuration and manufacturer in the text because
			// KeyFieldValue carries only the model name. Without that text, rows for different
			// configurations of one model would be indistinguishable.
			message = "Model Repeatability Reference Weight changed from `" + localRepeatability.ReferenceWeight + "` to `" + serverRepeatability.ReferenceWeight + "` for Model `" +
					   ModelName + "` with configuration `" +
					   configuration +
					   "` and Manufacturer = `" + Manufacturer + "`";

			SaveDataChangeHistory("Model", message, ModelName);
		}

		if (serverRepeatability.Tolerance != localRepeatability.Tolerance)
		{
			message = "Model Repeatability Tolerance changed from `" + localRepeatability.Tolerance + "` to `" + serverRepeatability.Tolerance + "` for Model `" +
					   ModelName + "` with configuration `" +
					   configuration +
					   "` and Manufacturer = `" + Manufacturer + "`";

			SaveDataChangeHistory("Model", message, ModelName);
		}

		// Points is compared like the other fields. Each differing field gives its own row, so a
		// section with all three fields changed writes three rows.
		if (serverRepeatability.Points != localRepeatability.Points)
		{
			message = "Model Repeatability Points changed from `" + localRepeatability.Points + "` to `" + serverRepeatability.Points + "` for Model `" +
					  ModelName + "` with configuration `" +
					  configuration +
					  "` and Manufacturer = `" + Manufacturer + "`";

			SaveDataChangeHistory("Model", message, ModelName);
		}
	}

	/// <summary>
	/// Used when the local configuration has no repeatability section. Every field is logged as
	/// added, whatever its value.
	/// </summary>
	private static void GetNewGODOTUpdates(BelraTix.DMZServer.Repeatability serverRepeatability, string configuration, string ModelName, string Manufacturer)
	{
		string message;

		// Added rows put the field name and then the value in backticks, without "changed from".
		// The "Added" prefix is what separates a newly present section from an edited one in the
		// history.
		message = "Added Repeatability Reference Weight `" + serverRepeatability.ReferenceWeight + "` for Model `" + ModelName + "` with configuration `" +
				   configuration + "` and Manufacturer = `" + Manufacturer + "`";
		SaveDataChangeHistory("Model", message, ModelName);

		message = "Added Repeatability Tolerance `" + serverRepeatability.Tolerance + "` for Model `" + ModelName + "` with configuration `" +
				   configuration + "` and Manufacturer = `" + Manufacturer + "`";
		SaveDataChangeHistory("Model", message, ModelName);

		message = "Added Repeatability Points `" + serverRepeatability.Points + "` for Model `" + ModelName + "` with configuration `" +
				   configuration + "` and Manufacturer = `" + Manufacturer + "`";
		SaveDataChangeHistory("Model", message, ModelName);
	}

	/// <summary>
	/// Logs each differing linearity field, including the Absolute flag.
	/// </summary>
	private static void DetermineDifferenceGODOT(DSMInterface.Linearity localLinearity, BelraTix.DMZServer.Linearity serverLinearity, string configuration, string ModelName, string Manufacturer)
	{
		string message;

		// Linearity Differences
		if (serverLinearity.ReferenceWeight != localLinearity.ReferenceWeight)
		{
			message = "Model Linearity Reference Weight changed from `" + localLinearity.ReferenceWeight + "` to `" + serverLinearity.ReferenceWeight + "` for Model `" +
						  ModelName + "` with configuration `" +
						  configuration +
						  "` and Manufacturer = `" + Manufacturer + "`";

			SaveDataChangeHistory("Model", message, ModelName);
		}

		if (serverLinearity.Tolerance != localLinearity.Tolerance)
		{
			message = "Model Linearity Tolerance changed from `" + localLinearity.Tolerance + "` to `" + serverLinearity.Tolerance + "` for Model `" +
						  ModelName + "` with configuration `" +
						  configuration +
						  "` and Manufacturer = `" + Manufacturer + "`";

			SaveDataChangeHistory("Model", message, ModelName);
		}

		// The change message calls this field "Maximum Capacity", while the added message below
		// calls it "MaxCap". Searches over the history text need both spellings to find every row
		// for it.
		if (serverLinearity.MaxCap != localLinearity.MaxCap)
		{
			message = "Model Linearity Maximum Capacity changed from `" + localLinearity.MaxCap + "` to `" + serverLinearity.MaxCap + "` for Model `" +
						  ModelName + "` with configuration `" +
						  configuration +
						  "` and Manufacturer = `" + Manufacturer + "`";

			SaveDataChangeHistory("Model", message, ModelName);
		}

		if (serverLinearity.Increment != localLinearity.Increment)
		{
			message = "Model Linearity Increment changed from `" + localLinearity.Increment + "` to `" + serverLinearity.Increment + "` for Model `" +
						  ModelName + "` with configuration `" +
						  configuration +
						  "` and Manufacturer = `" + Manufacturer + "`";

			SaveDataChangeHistory("Model", message, ModelName);
		}

		// Absolute is written into the message through string concatenation, so it appears in its
		// ToString form; for a bool that is True or False.
		if (serverLinearity.Absolute != localLinearity.Absolute)
		{
			message = "Model Linearity Absolute changed from `" + localLinearity.Absolute + "` to `" + serverLinearity.Absolute + "` for Model `" +
						  ModelName + "` with configuration `" +
						  configuration +
						  "` and Manufacturer = `" + Manufacturer + "`";

			SaveDataChangeHistory("Model", message, ModelName);
		}
	}

	/// <summary>
	/// Used when the local configuration has no linearity section. All five fields are logged as
	/// added.
	/// </summary>
	private static void GetNewGODOTUpdates(BelraTix.DMZServer.Linearity serverLinearity, string configuration, string ModelName, string Manufacturer)
	{
		string message;

		// Five rows are written, one per linearity field, in the same order as the change
		// comparison above. Each row carries the model, configuration and manufacturer in its
		// text.
		message = "Added Linearity Reference Weight `" + serverLinearity.ReferenceWeight + "` for Model `" + ModelName + "` with configuration `" +
				   configuration + "` and Manufacturer = `" + Manufacturer + "`";
		SaveDataChangeHistory("Model", message, ModelName);

		message = "Added Linearity Tolerance `" + serverLinearity.Tolerance + "` for Model `" + ModelName + "` with configuration `" +
				   configuration + "` and Manufacturer = `" + Manufacturer + "`";
		SaveDataChangeHistory("Model", message, ModelName);

		message = "Added Linearity MaxCap `" + serverLinearity.MaxCap + "` for Model `" + ModelName + "` with configuration `" +
				   configuration + "` and Manufacturer = `" + Manufacturer + "`";
		SaveDataChangeHistory("Model", message, ModelName);

		message = "Added Linearity Increment `" + serverLinearity.Increment + "` for Model `" + ModelName + "` with configuration `" +
				   configuration + "` and Manufacturer = `" + Manufacturer + "`";
		SaveDataChangeHistory("Model", message, ModelName);

		message = "Added Linearity Absolute `" + serverLinearity.Absolute + "` for Model `" + ModelName + "` with configuration `" +
				   configuration + "` and Manufacturer = `" + Manufacturer + "`";
		SaveDataChangeHistory("Model", message, ModelName);
	}

	/// <summary>
	/// Logs each differing sensitivity field.
	/// </summary>
	private static void DetermineDifferenceGODOT(DSMInterface.Sensitivity localSensitivity, BelraTix.DMZServer.Sensitivity serverSensitivity, string configuration, string ModelName, string Manufacturer)
	{
		string message;

		// Sensitivity Differences
		if (serverSensitivity.ReferenceWeight != localSensitivity.ReferenceWeight)
		{
			message = "Model Sensitivity Reference Weight changed from `" + localSensitivity.ReferenceWeight + "` to `" + serverSensitivity.ReferenceWeight + "` for Model `" +
						  ModelName + "` with configuration `" +
						  configuration +
						  "` and Manufacturer = `" + Manufacturer + "`";

			SaveDataChangeHistory("Model", message, ModelName);
		}

		if (serverSensitivity.Tolerance != localSensitivity.Tolerance)
		{
			message = "Model Sensitivity Tolerance changed from `" + localSensitivity.Tolerance + "` to `" + serverSensitivity.Tolerance + "` for Model `" +
						  ModelName + "` with configuration `" +
						  configuration +
						  "` and Manufacturer = `" + Manufacturer + "`";

			SaveDataChangeHistory("Model", message, ModelName);
		}

		// WeightClass is compared with !=. If it is a string, the match is exact and
		// case-sensitive, so values differing only in letter case log a change.
		if (serverSensitivity.WeightClass != localSensitivity.WeightClass)
		{
			message = "Model Sensitivity WeightClass changed from `" + localSensitivity.WeightClass + "` to `" + serverSensitivity.WeightClass + "` for Model `" +
						  ModelName + "` with configuration `" +
						  configuration +
						  "` and Manufacturer = `" + Manufacturer + "`";

			SaveDataChangeHistory("Model", message, ModelName);
		}
	}

	/// <summary>
	/// Used when the local configuration has no sensitivity section. All three fields are logged as
	/// added.
	/// </summary>
	private static void GetNewGODOTUpdates(BelraTix.DMZServer.Sensitivity serverSensitivity, string configuration, string ModelName, string Manufacturer)
	{
		string message;

		// Three rows are written, one per sensitivity field. They are keyed by model name like
		// every model row, so they group with that model's other history.
		message = "Added Sensitivity Reference Weight `" + serverSensitivity.ReferenceWeight + "` for Model `" + ModelName + "` with configuration `" +
				   configuration + "` and Manufacturer = `" + Manufacturer + "`";
		SaveDataChangeHistory("Model", message, ModelName);

		message = "Added Sensitivity Tolerance `" + serverSensitivity.Tolerance + "` for Model `" + ModelName + "` with configuration `" +
				   configuration + "` and Manufacturer = `" + Manufacturer + "`";
		SaveDataChangeHistory("Model", message, ModelName);

		message = "Added Sensitivity WeightClass `" + serverSensitivity.WeightClass + "` for Model `" + ModelName + "` with configuration `" +
				   configuration + "` and Manufacturer = `" + Manufacturer + "`";
		SaveDataChangeHistory("Model", message, ModelName);
	}

	/// <summary>
	/// Logs each differing eccentricity field.
	/// </summary>
	private static void DetermineDifferenceGODOT(DSMInterface.Eccentricity localEccentricity, BelraTix.DMZServer.Eccentricity serverEccentricity, string configuration, string ModelName, string Manufacturer)
	{
		string message;

		// Eccentricity Differences
		if (serverEccentricity.ReferenceWeight != localEccentricity.ReferenceWeight)
		{
			message = "Model Eccentricity Reference Weight changed from `" + localEccentricity.ReferenceWeight + "` to `" + serverEccentricity.ReferenceWeight + "` for Model `" +
						  ModelName + "` with configuration `" +
						  configuration +
						  "` and Manufacturer = `" + Manufacturer + "`";

			SaveDataChangeHistory("Model", message, ModelName);
		}

		if (serverEccentricity.Tolerance != localEccentricity.Tolerance)
		{
			message = "Model Eccentricity Tolerance changed from `" + localEccentricity.Tolerance + "` to `" + serverEccentricity.Tolerance + "` for Model `" +
						  ModelName + "` with configuration `" +
						  configuration +
						  "` and Manufacturer = `" + Manufacturer + "`";

			SaveDataChangeHistory("Model", message, ModelName);
		}

		// PlatterShape is compared with !=, like the other fields. A difference writes its own
		// row, separate from the reference weight and tolerance rows.
		if (serverEccentricity.PlatterShape != localEccentricity.PlatterShape)
		{
			message = "Model Eccentricity PlatterShape changed from `" + localEccentricity.PlatterShape + "` to `" + serverEccentricity.PlatterShape + "` for Model `" +
						  ModelName + "` with configuration `" +
						  configuration +
						  "` and Manufacturer = `" + Manufacturer + "`";

			SaveDataChangeHistory("Model", message, ModelName);
		}
	}

	/// <summary>
	/// Used when the local configuration has no eccentricity section. All three fields are logged
	/// as added.
	/// </summary>
	private static void GetNewGODOTUpdates(BelraTix.DMZServer.Eccentricity serverEccentricity, string configuration, string ModelName, string Manufacturer)
	{
		string message;

		// Three rows are written, one per eccentricity field, each starting with "Added
		// Eccentricity".
		message = "Added Eccentricity Reference Weight `" + serverEccentricity.ReferenceWeight + "` for Model `" + ModelName + "` with configuration `" +
				   configuration + "` and Manufacturer = `" + Manufacturer + "`";
		SaveDataChangeHistory("Model", message, ModelName);

		message = "Added Eccentricity Tolerance `" + serverEccentricity.Tolerance + "` for Model `" + ModelName + "` with configuration `" +
				   configuration + "` and Manufacturer = `" + Manufacturer + "`";
		SaveDataChangeHistory("Model", message, ModelName);

		message = "Added Eccentricity PlatterShape `" + serverEccentricity.PlatterShape + "` for Model `" + ModelName + "` with configuration `" +
				   configuration + "` and Manufacturer = `" + Manufacturer + "`";
		SaveDataChangeHistory("Model", message, ModelName);
	}

	/// <summary>
	/// Logs each differing temperature tolerance field.
	/// </summary>
	private static void DetermineDifferenceGODOT(DSMInterface.TemperatureTolerance localTemperatureTolerance, BelraTix.DMZServer.TemperatureTolerance serverTemperatureTolerance, string configuration, string ModelName, string Manufacturer)
	{
		string message;

		// TemperatureTolerance Differences
		if (serverTemperatureTolerance.ToleranceAbove != localTemperatureTolerance.ToleranceAbove)
		{
			// The three messages here do not share one prefix: "TemperatureTolerance Tolerance
			// Above", "TemperatureToleranceBelow ToleranceBelow" and "TemperatureTolerance
			// UnitOfMeasure". Anything that reads the history by text must match them as written.
			message = "Model TemperatureTolerance Tolerance Above changed from `" + localTemperatureTolerance.ToleranceAbove + "` to `" + serverTemperatureTolerance.ToleranceAbove + "` for Model `" +
						  ModelName + "` with configuration `" +
						  configuration +
						  "` and Manufacturer = `" + Manufacturer + "`";

			SaveDataChangeHistory("Model", message, ModelName);
		}

		if (serverTemperatureTolerance.ToleranceBelow != localTemperatureTolerance.ToleranceBelow)
		{
			message = "Model TemperatureToleranceBelow ToleranceBelow changed from `" + localTemperatureTolerance.ToleranceBelow + "` to `" + serverTemperatureTolerance.ToleranceBelow + "` for Model `" +
						  ModelName + "` with configuration `" +
						  configuration +
						  "` and Manufacturer = `" + Manufacturer + "`";

			SaveDataChangeHistory("Model", message, ModelName);
		}

		if (serverTemperatureTolerance.UnitOfMeasure != localTemperatureTolerance.UnitOfMeasure)
		{
			message = "Model TemperatureTolerance UnitOfMeasure changed from `" + localTemperatureTolerance.UnitOfMeasure + "` to `" + serverTemperatureTolerance.UnitOfMeasure + "` for Model `" +
						  ModelName + "` with configuration `" +
						  configuration +
						  "` and Manufacturer = `" + Manufacturer + "`";

			SaveDataChangeHistory("Model", message, ModelName);
		}
	}

	/// <summary>
	/// Used when the local configuration has no temperature tolerance section. All three fields are
	/// logged as added.
	/// </summary>
	private static void GetNewGODOTUpdates(BelraTix.DMZServer.TemperatureTolerance serverTemperatureTolerance, string configuration, string ModelName, string Manufacturer)
	{
		string message;

		// The added messages for this section use "Tolerance Above", "ToleranceBelow" and
		// "UnitOfMeasure" after "Added TemperatureTolerance", which is not the same wording as the
		// change messages above.
		message = "Added TemperatureTolerance Tolerance Above `" + serverTemperatureTolerance.ToleranceAbove + "` for Model `" + ModelName + "` with configuration `" +
				   configuration + "` and Manufacturer = `" + Manufacturer + "`";
		SaveDataChangeHistory("Model", message, ModelName);

		message = "Added TemperatureTolerance ToleranceBelow `" + serverTemperatureTolerance.ToleranceBelow + "` for Model `" + ModelName + "` with configuration `" +
				   configuration + "` and Manufacturer = `" + Manufacturer + "`";
		SaveDataChangeHistory("Model", message, ModelName);

		message = "Added TemperatureTolerance UnitOfMeasure `" + serverTemperatureTolerance.UnitOfMeasure + "` for Model `" + ModelName + "` with configuration `" +
				   configuration + "` and Manufacturer = `" + Manufacturer + "`";
		SaveDataChangeHistory("Model", message, ModelName);
	}

	/// <summary>
	/// The caller pairs the two entries by Order. The Order number is put in each message so
	/// several steps can be told apart.
	/// </summary>
	private static void DetermineDifferenceGODOT(DSMInterface.Temperature localTemperature, BelraTix.DMZServer.Temperature serverTemperature, string configuration, string ModelName, string Manufacturer)
	{
		string message;

		// Temperature Differences
		if (serverTemperature.TimeInterval != localTemperature.TimeInterval)
		{
			// Worked example: a server step with Order 2 and TimeInterval 30 against a local 20
			// gives "Model Temperature TimeInterval #2 changed from `20` to `30` for Model …",
			// saved under the model name.
			message = "Model Temperature TimeInterval #" + serverTemperature.Order + " changed from `" + localTemperature.TimeInterval + "` to `" + serverTemperature.TimeInterval + "` for Model `" +
						  ModelName + "` with configuration `" +
						  configuration +
						  "` and Manufacturer = `" + Manufacturer + "`";

			SaveDataChangeHistory("Model", message, ModelName);
		}

		// Order itself is never compared, because it is the value the two steps were paired on.
		if (serverTemperature.TargetTemp != localTemperature.TargetTemp)
		{
			message = "Model Temperature TargetTemp #" + serverTemperature.Order + " changed from `" + localTemperature.TargetTemp + "` to `" + serverTemperature.TargetTemp + "` for Model `" +
						  ModelName + "` with configuration `" +
						  configuration +
						  "` and Manufacturer = `" + Manufacturer + "`";

			SaveDataChangeHistory("Model", message, ModelName);
		}
	}

	/// <summary>
	/// Logs both values of a server temperature step that has no local entry with the same Order.
	/// </summary>
	private static void GetNewGODOTUpdates(BelraTix.DMZServer.Temperature serverTemperature, string configuration, string ModelName, string Manufacturer)
	{
		string message;

		// Example: a new server step with Order 3 writes two rows, "Added Temperature TimeInterval
		// #3 …" and then "Added Temperature TargetTemp #3 …", both keyed by the model name.
		message = "Added Temperature TimeInterval #" + serverTemperature.Order + " `" + serverTemperature.TimeInterval + "` for Model `" +
						  ModelName + "` with configuration `" +
						  configuration +
						  "` and Manufacturer = `" + Manufacturer + "`";

		SaveDataChangeHistory("Model", message, ModelName);

		message = "Added Temperature TargetTemp #" + serverTemperature.Order + " `" + serverTemperature.TargetTemp + "` for Model `" +
						  ModelName + "` with configuration `" +
						  configuration +
						  "` and Manufacturer = `" + Manufacturer + "`";

		SaveDataChangeHistory("Model", message, ModelName);
	}
	#endregion

	#region Delete Queue
	/// <summary>
	/// Queues the manufacturer by name, its only key. DoDeletes reads this single key as Keyes[0].
	/// </summary>
	public static void AddToDeleteQueue(BelraTix.DMZServer.Manufacturer serverManufacturer)
	{
		// DeleteData, KeyValuePair and the queue calls all come from DSMUtilities.Utilities. This
		// class only fills in the type string and key pairs that DoDeletes later matches on.
		DSMUtilities.Utilities.DeleteData deleteData = new DSMUtilities.Utilities.DeleteData();
		// The type string must equal the literal DoDeletes searches for. Any other spelling would
		// leave the item queued and never picked up.
		deleteData.Type = "Manufacturer";
		deleteData.Keyes = new List<DSMUtilities.Utilities.KeyValuePair>();
		DSMUtilities.Utilities.KeyValuePair kv = new DSMUtilities.Utilities.KeyValuePair();
		// The key name is stored with the value, but DoDeletes reads manufacturer, model and
		// customer items by position only. For these types, only the value at Keyes[0] affects the
		// delete.
		kv.Name = "Manufacturer";
		kv.Value = serverManufacturer.ManufacturerName;
		deleteData.Keyes.Add(kv);

		DSMUtilities.Utilities.AddNodeToDeleteQueue(deleteData);
	}

	/// <summary>
	/// Queues a customer by CustomerID, its only key. DoDeletes reads this single key as Keyes[0].
	/// </summary>
	public static void AddToDeleteQueue(BelraTix.DMZServer.Customer serverCustomer)
	{
		DSMUtilities.Utilities.DeleteData deleteData = new DSMUtilities.Utilities.DeleteData();
		deleteData.Type = "Customer";
		deleteData.Keyes = new List<DSMUtilities.Utilities.KeyValuePair>();
		DSMUtilities.Utilities.KeyValuePair kv = new DSMUtilities.Utilities.KeyValuePair();
		kv.Name = "CustomerID";
		kv.Value = serverCustomer.CustomerID;
		deleteData.Keyes.Add(kv);

		DSMUtilities.Utilities.AddNodeToDeleteQueue(deleteData);
	}

	/// <summary>
	/// Queues a model by name, its only key. DoDeletes reads this single key as Keyes[0].
	/// </summary>
	public static void AddToDeleteQueue(BelraTix.DMZServer.Model serverModel)
	{
		DSMUtilities.Utilities.DeleteData deleteData = new DSMUtilities.Utilities.DeleteData();
		deleteData.Type = "Model";
		deleteData.Keyes = new List<DSMUtilities.Utilities.KeyValuePair>();
		DSMUtilities.Utilities.KeyValuePair kv = new DSMUtilities.Utilities.KeyValuePair();
		kv.Name = "ModelName";
		kv.Value = serverModel.ModelName;
		deleteData.Keyes.Add(kv);

		DSMUtilities.Utilities.AddNodeToDeleteQueue(deleteData);
	}

	/// <summary>
	/// A device needs two keys, customer and serial number. DoDeletes finds them by name, so their
	/// order in the list does not matter.
	/// </summary>
	public static void AddToDeleteQueue(BelraTix.DMZServer.Device serverDevice)
	{
		DSMUtilities.Utilities.DeleteData deleteData = new DSMUtilities.Utilities.DeleteData();
		deleteData.Type = "Device";
		deleteData.Keyes = new List<DSMUtilities.Utilities.KeyValuePair>();
		DSMUtilities.Utilities.KeyValuePair kv = new DSMUtilities.Utilities.KeyValuePair();
		// The names must be exactly "CustomerID" and "SerialNumber", because DoDeletes matches on
		// them case-sensitively. Any other name leaves that value as an empty string when the
		// device delete runs.
		kv.Name = "CustomerID";
		kv.Value = serverDevice.CustomerID;
		deleteData.Keyes.Add(kv);
		kv = new DSMUtilities.Utilities.KeyValuePair();
		kv.Name = "SerialNumber";
		kv.Value = serverDevice.SerialNumber;
		deleteData.Keyes.Add(kv);

		DSMUtilities.Utilities.AddNodeToDeleteQueue(deleteData);
	}

	/// <summary>
	/// Deletes run by type: devices, then models, then customers, then manufacturers. A device is
	/// keyed by a customer and names a model, and a model names a manufacturer, so records that
	/// refer to others are removed before the records they refer to. Each item is cleared from
	/// the queue right after it has run, so an interrupted run keeps only what is still to do.
	/// Queue items with any other type are ignored.
	/// </summary>
	internal static void DoDeletes()
	{
		// The list is read once at the start. The four loops below search and shrink this list,
		// not the queue itself, and each handled item is also removed from the queue.
		List<DSMUtilities.Utilities.DeleteData> deleteItems = DSMUtilities.Utilities.GetDeleteDataItems();

		// Example: a queue holding Customer A, Device (A, 1) and Model M is carried out as Device
		// (A, 1), then Model M, then Customer A, whatever order they were queued in.
		DSMUtilities.Utilities.DeleteData deleteData = GetNextDeleteItemByType("Device", deleteItems);
		// Removing the item from deleteItems is what lets each loop end. GetNextDeleteItemByType
		// searches this list, so without the removal it would return the same item again and the
		// loop would never finish.
		while (deleteData != null)
		{
			// destroy data object
			deleteItems.Remove(deleteData);

			string customerID = "";
			string serialNumber = "";
			// If a key is missing, it stays an empty string and is still passed to the delete.
			foreach (DSMUtilities.Utilities.KeyValuePair kv in deleteData.Keyes)
			{
				// Keys are matched by exact name. If a name appears twice, the later pair wins
				// because the loop keeps overwriting the variable.
				if (kv.Name == "SerialNumber")
				{
					serialNumber = kv.Value;
				}
				else if (kv.Name == "CustomerID")
				{
					customerID = kv.Value;
				}
			}

			// If the delete throws, the method stops here. This item stays in the queue, and every
			// later item of any type waits for the next run.
			DeviceDAO.DeleteDevice(customerID, serialNumber);
			DSMUtilities.Utilities.RemoveNodeFromDeleteQueue(deleteData);
			deleteData = GetNextDeleteItemByType("Device", deleteItems);
		}

		deleteData = GetNextDeleteItemByType("Model", deleteItems);
		while (deleteData != null)
		{
			deleteItems.Remove(deleteData);

			// Only the first key is read, and its stored name is not checked. A model item must
			// hold the model name at Keyes[0], as AddToDeleteQueue writes it; an item with no keys
			// would make this indexing throw.
			string modelName = deleteData.Keyes[0].Value;

			ModelDAO.DeleteModel(modelName);
			DSMUtilities.Utilities.RemoveNodeFromDeleteQueue(deleteData);
			deleteData = GetNextDeleteItemByType("Model", deleteItems);
		}

		deleteData = GetNextDeleteItemByType("Customer", deleteItems);
		while (deleteData != null)
		{
			deleteItems.Remove(deleteData);

			// Customers are read the same way as models, by position. Devices are handled first,
			// so a customer's queued devices are gone before the customer itself is deleted.
			string customerID = deleteData.Keyes[0].Value;

			CustomerDAO.DeleteCustomer(customerID);
			DSMUtilities.Utilities.RemoveNodeFromDeleteQueue(deleteData);
			deleteData = GetNextDeleteItemByType("Customer", deleteItems);
		}

		deleteData = GetNextDeleteItemByType("Manufacturer", deleteItems);
		while (deleteData != null)
		{
			deleteItems.Remove(deleteData);

			// Manufacturers are last, after the models that name them have been deleted in the
			// earlier loop.
			string manufacturerName = deleteData.Keyes[0].Value;

			ManufacturerDAO.DeleteManufacturer(manufacturerName);
			DSMUtilities.Utilities.RemoveNodeFromDeleteQueue(deleteData);
			deleteData = GetNextDeleteItemByType("Manufacturer", deleteItems);
		}
	}

	/// <summary>
	/// Returns the first queued item of the given type, or null when there is none. The list order
	/// decides which item goes first.
	/// </summary>
	private static DSMUtilities.Utilities.DeleteData GetNextDeleteItemByType(string type, List<DSMUtilities.Utilities.DeleteData> lstDeleteItems)
	{
		// Type matching uses string ==, which is exact and case-sensitive, so "device" would not
		// match "Device".
		DSMUtilities.Utilities.DeleteData dd = null;

		foreach (DSMUtilities.Utilities.DeleteData deleteItem in lstDeleteItems)
		{
			if (deleteItem.Type == type)
			{
				dd = deleteItem;
				break;
			}
		}

		return dd;
	}
	#endregion

	#region Data Downloads
	/// <summary>
	/// Reads the global number for a data type, where TerritoryID and ServiceProviderID are null.
	/// Returns 0 when no row exists. This query does not filter on ServiceTool.
	/// </summary>
	internal static int GetSequenceNumber(string dataType)
	{
		// 0 is returned both for a stored 0 and for a data type never stored. A caller cannot tell
		// the two apart from the result.
		int sequenceNumber = 0;

		// ServiceTool is not tested, so a row written by SetSequenceNumberFile with a null
		// provider also passes, since its TerritoryID and ServiceProviderID are null. If several
		// rows pass, Rows[0] is whichever the database returns first, as there is no order by.
		string SQLExpression = "select SequenceNumber from DataUpdateTracking where DataType = @DataType and TerritoryID is null and ServiceProviderID is null ";
		SqlDataAdapter dataadapter = new SqlDataAdapter(SQLExpression, DSMUtilities.Utilities.ConfigurationData.DSMConnectionString);
		dataadapter.SelectCommand.Parameters.AddWithValue("@DataType", (object)dataType ?? string.Empty);
		DataTable dataTable = new DataTable();
		dataadapter.Fill(dataTable);
		if (dataTable.Rows.Count > 0)
		{
			// Convert.ToInt32 takes the boxed column value. A DBNull SequenceNumber in the first
			// row would make it throw instead of returning 0.
			sequenceNumber = Convert.ToInt32(dataTable.Rows[0]["SequenceNumber"]);
		}

		return sequenceNumber;
	}

	/// <summary>
	/// Builds the list of per-territory sequence numbers to send with a download request. Stored
	/// numbers for the assigned territories come first, then a 0 for each assigned territory with
	/// no stored number. For example, with territories A and B assigned and only A stored as 17,
	/// the result is A=17 and B=0.
	/// </summary>
	internal static BelraTix.DMZServer.SequenceNumberData[] GetDataDownloadSequenceNumbers(string DataType, List<DSMUtilities.Utilities.ServiceProvider> assignedServiceProviders)
	{
		List<BelraTix.DMZServer.SequenceNumberData> serverSequenceNumbers = new List<BelraTix.DMZServer.SequenceNumberData>();
		BelraTix.DMZServer.SequenceNumberData[] sequenceNumbers = null;

		// get data download sequence numbers - service territory's only
		string SQLExpression = "select SequenceNumber, ServiceTerritory, Territory.ServiceProviderID from DataUpdateTracking inner join Territory on Territory.TerritoryID = DataUpdateTracking.TerritoryID where DataType = @DataType";
		// The inner join drops tracking rows whose TerritoryID has no Territory row. Global rows,
		// with a null TerritoryID, and tool rows never appear here. The provider and territory
		// name come from Territory, since territory rows store ServiceProviderID as null.
		SqlDataAdapter dataadapter = new SqlDataAdapter(SQLExpression, DSMUtilities.Utilities.ConfigurationData.DSMConnectionString);
		dataadapter.SelectCommand.Parameters.AddWithValue("@DataType", (object)DataType ?? string.Empty);
		DataTable dataTable = new DataTable();
		dataadapter.Fill(dataTable);
		if (dataTable.Rows.Count > 0)
		{
			// load database sequence numbers
			foreach (DataRow dataRow in dataTable.Rows)
			{
				// check to make sure this territory is one of the assigned territories
				bool assignedTerritory = false;

				// A row whose Territory has a null ServiceTerritory skips the assignment check.
				// The condition further down then accepts it without any match.
				if (dataRow["ServiceTerritory"] != System.DBNull.Value)
				{
					// A row is kept if any assigned provider has the same territory name, even one
					// that is not the row's provider. Example: a stored row for provider P2 in
					// North is kept when only P1 in North is assigned.
					foreach (DSMUtilities.Utilities.ServiceProvider assignedSP in assignedServiceProviders)
					{
						// This check compares the territory name only, and it is case-sensitive.
						if (assignedSP.ServiceTerritory == dataRow["ServiceTerritory"].ToString())
							assignedTerritory = true;
					}
				}
				// ok to add
				if (dataRow["ServiceTerritory"] == System.DBNull.Value || assignedTerritory)
				{
					BelraTix.DMZServer.SequenceNumberData serverSequenceNumber = new BelraTix.DMZServer.SequenceNumberData();
					serverSequenceNumber.sequenceNumber = Convert.ToInt32(dataRow["SequenceNumber"]);
					// DBNull values in the joined columns become null strings on the server
					// object. Non-null values are copied in their stored spelling.
					serverSequenceNumber.serviceProviderID = dataRow["ServiceProviderID"] == System.DBNull.Value ? null : dataRow["ServiceProviderID"].ToString();
					serverSequenceNumber.serviceTerritory = dataRow["ServiceTerritory"] == System.DBNull.Value ? null : dataRow["ServiceTerritory"].ToString();
					// serviceTool is null because every row here is a territory row; tool rows
					// were excluded by the join.
					serverSequenceNumber.serviceTool = null;
					serverSequenceNumbers.Add(serverSequenceNumber);
				}
			}
		}
		// add missing territory sequence numbers
		foreach (DSMUtilities.Utilities.ServiceProvider serviceProvider in assignedServiceProviders)
		{
			bool territoryFoundInList = false;
			// The list is created at the top and is never null here. The count test skips the
			// search when no stored rows were kept.
			if (serverSequenceNumbers != null && serverSequenceNumbers.Count > 0)
			{
				foreach (BelraTix.DMZServer.SequenceNumberData serverSequenceNumber in serverSequenceNumbers)
				{
					// Here the provider and the territory are both compared, ignoring case, so a
					// stored row that differs only in case is not added a second time.
					if (serviceProvider.ServiceProviderID.ToUpper() == serverSequenceNumber.serviceProviderID.ToUpper() &&
						(serviceProvider.ServiceTerritory.ToUpper() == serverSequenceNumber.serviceTerritory.ToUpper()))
					{
						// The scan does not stop at the first match. It only needs to know whether
						// at least one kept entry has the same provider and territory.
						territoryFoundInList = true;
					}
				}
			}
			// need to add missing service territory
			if (!territoryFoundInList)
			{
				BelraTix.DMZServer.SequenceNumberData serverSequenceNumber = new BelraTix.DMZServer.SequenceNumberData();
				// 0 stands for a territory with nothing downloaded yet.
				serverSequenceNumber.sequenceNumber = 0;
				// The added entry uses the assigned provider's own spelling of both values, not a
				// stored one, since no stored row matched it.
				serverSequenceNumber.serviceProviderID = serviceProvider.ServiceProviderID;
				serverSequenceNumber.serviceTerritory = serviceProvider.ServiceTerritory;
				serverSequenceNumbers.Add(serverSequenceNumber);
			}
		}

		// done with our list, put into array
		sequenceNumbers = new BelraTix.DMZServer.SequenceNumberData[serverSequenceNumbers.Count];
		// The list is copied into an array of the same length and order. With no stored rows and
		// no assigned providers, the result is a zero-length array, not null.
		for (int count = 0; count < serverSequenceNumbers.Count; count++)
		{
			sequenceNumbers[count] = serverSequenceNumbers[count];
		}

		// done!
		return sequenceNumbers;
	}
	#endregion
}
}
