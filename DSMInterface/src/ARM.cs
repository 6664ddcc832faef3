using System.Collections.Generic;
using DSMInterface.Utility;

namespace DSMInterface
{
    /// <summary>
    /// Lookups of single records and lists for DSM's screens and transfers, and the activity log
    /// writer. Lookups return null where nothing is found.
    /// </summary>
    public static class ARM
    {
        /// <summary>
        /// Adds an entry to the local activity log, stamped with the database clock as the change
        /// history is. Entries with isError set are the Error Log tab.
        /// </summary>
        public static void WriteActivity(string serviceTool, string message, string area, bool isError)
        {
            DataAccessUtilities.Fill("insert into ActivityLog(ServiceTool, Message, AreaOccurred, TimeStamp, IsError) " +
                "values(@ServiceTool, @Message, @AreaOccurred, GetDate(), @IsError);",
                "@ServiceTool", serviceTool, "@Message", message, "@AreaOccurred", area, "@IsError", isError);
        }

        public static Customer GetCustomerByID(string customerID)
        {
            List<Customer> customers = Customer.Read("where CustomerID = @CustomerID", "@CustomerID", customerID ?? "");
            return customers == null ? null : customers[0];
        }

        /// <summary>
        /// The device with its manufacturer, model type, configuration key (with the
        /// configuration's model and manufacturer), own weighing values and service events.
        /// </summary>
        public static Device GetDevice(string customerID, string serialNumber)
        {
            List<Device> devices = Device.Read("where Device.CustomerID = @CustomerID and Device.SerialNumber = @SerialNumber", customerID, serialNumber);
            return devices == null ? null : devices[0];
        }

        /// <summary>
        /// The model with its manufacturer, type and all its configurations.
        /// </summary>
        public static Model GetModel(string modelName)
        {
            List<Model> models = Model.Read("where Model.ModelName = @ModelName", modelName);
            return models == null ? null : models[0];
        }

        /// <summary>
        /// The model with only the named configuration in ConfigurationWeighings; null when the
        /// model or that configuration is not stored.
        /// </summary>
        public static Model GetModelWeighingConfiguration(string modelName, string configuration)
        {
            List<Model> models = Model.Read("where Model.ModelName = @ModelName", modelName, configuration ?? "");
            return models == null || models[0].ConfigurationWeighings == null ? null : models[0];
        }

        /// <summary>
        /// Names of the manufacturer's models of the type, by name; every type when modelType is
        /// empty. Null when there are none.
        /// </summary>
        public static List<string> GetModelListByManufacturer(string manufacturer, string modelType)
        {
            return DataAccessUtilities.GetStrings(DataAccessUtilities.Fill("select ModelName from Model " +
                "inner join Manufacturer on Manufacturer.ManufacturerID = Model.ManufacturerID " +
                "left outer join ModelType on ModelType.ModelTypeID = Model.ModelTypeID " +
                "where Manufacturer.Manufacturer = @Manufacturer" +
                (string.IsNullOrEmpty(modelType) ? "" : " and ModelType.ModelType = @ModelType") + " order by ModelName;",
                "@Manufacturer", manufacturer ?? "", "@ModelType", modelType ?? ""), "ModelName");
        }

        /// <summary>
        /// Names of the manufacturers that have models of the type, by name; all manufacturers
        /// when modelType is empty (the device dialog before a type is chosen). Null when there
        /// are none.
        /// </summary>
        public static List<string> GetManufacturerList(string modelType)
        {
            string select = string.IsNullOrEmpty(modelType) ?
                "select Manufacturer from Manufacturer order by Manufacturer;" :
                "select distinct Manufacturer.Manufacturer from Manufacturer " +
                "inner join Model on Model.ManufacturerID = Manufacturer.ManufacturerID " +
                "inner join ModelType on ModelType.ModelTypeID = Model.ModelTypeID " +
                "where ModelType.ModelType = @ModelType order by Manufacturer.Manufacturer;";
            return DataAccessUtilities.GetStrings(DataAccessUtilities.Fill(select, "@ModelType", modelType ?? ""), "Manufacturer");
        }

        public static UserInformation GetUserInformation(string user)
        {
            return UserInformation.GetUserInformationFromXML(user);
        }
    }
}
