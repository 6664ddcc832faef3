using System;
using System.Collections.Generic;
using System.Data;
using DSMInterface.Utility;
using DSMUtilities;

namespace DSMInterface
{
    /// <summary>
    /// A Model row, keyed by its name, with its weighing configurations.
    /// </summary>
    public class Model
    {
        public string ModelName { get; set; }
        public string ProductHierarchy { get; set; }
        public string MaterialDescription { get; set; }
        public string Manufacturer { get; set; }
        public string ModelType { get; set; }
        public string Family { get; set; }
        public bool SAPDefined { get; set; }
        public bool DataHasChanged { get; set; }
        public bool DataIsNew { get; set; }
        public List<ConfigurationWeighing> ConfigurationWeighings { get; set; }

        /// <summary>
        /// Stores a model that came down from the server, with each of its configurations (found
        /// by model and configuration name, so devices keep their ConfigurationID) and their test
        /// settings, all unchanged and not new so nothing is sent back. Configurations the record
        /// does not list stay as they are.
        /// </summary>
        public void AddUpdate()
        {
            object[] values = new object[] { "@ModelName", ModelName, "@ProductHierarchy", ProductHierarchy,
                "@MaterialDescription", MaterialDescription, "@Manufacturer", Manufacturer ?? "",
                "@ModelTypeID", DataAccessUtilities.GetModelTypeID(ModelType), "@Family", Family, "@SAPDefined", SAPDefined };

            if (DataAccessUtilities.Fill("select ModelName from Model where ModelName = @ModelName;", "@ModelName", ModelName).Rows.Count > 0)
            {
                DataAccessUtilities.Fill("update Model set ProductHierarchy = @ProductHierarchy, MaterialDescription = @MaterialDescription, " +
                    "ManufacturerID = (select ManufacturerID from Manufacturer where Manufacturer = @Manufacturer), ModelTypeID = @ModelTypeID, " +
                    "Family = @Family, SAPDefined = @SAPDefined, DataHasChanged = 0, DataIsNew = 0 where ModelName = @ModelName;", values);
            }
            else
            {
                DataAccessUtilities.Fill("insert into Model(ModelName, ProductHierarchy, MaterialDescription, ManufacturerID, ModelTypeID, Family, " +
                    "SAPDefined, DataHasChanged, DataIsNew) values(@ModelName, @ProductHierarchy, @MaterialDescription, " +
                    "(select ManufacturerID from Manufacturer where Manufacturer = @Manufacturer), @ModelTypeID, @Family, @SAPDefined, 0, 0);", values);
            }

            if (ConfigurationWeighings != null)
            {
                foreach (ConfigurationWeighing configuration in ConfigurationWeighings)
                {
                    SaveConfiguration(configuration);
                }
            }
        }

        /// <summary>
        /// Models added or changed locally, or with a configuration that was, with all their
        /// configurations; null when there are none.
        /// </summary>
        public static List<Model> GetChangedModels()
        {
            return Read("where Model.DataHasChanged = 1 or Model.DataIsNew = 1 or Model.ModelName in " +
                "(select ModelName from Configuration_Weighing where DataHasChanged = 1 or DataIsNew = 1)", null);
        }

        /// <summary>
        /// Marks the model and its configurations as sent: neither changed nor new.
        /// </summary>
        public static void UpdateChangedFlag(string modelName)
        {
            DataAccessUtilities.Fill("update Model set DataHasChanged = 0, DataIsNew = 0 where ModelName = @ModelName;", "@ModelName", modelName ?? "");
            DataAccessUtilities.Fill("update Configuration_Weighing set DataHasChanged = 0, DataIsNew = 0 where ModelName = @ModelName;", "@ModelName", modelName ?? "");
        }

        /// <summary>
        /// Models matching the where clause (which may use @ModelName), each with its
        /// configurations, or only the one named when configuration is not null; null when no
        /// model matches. A model without configurations has a null list.
        /// </summary>
        internal static List<Model> Read(string where, string modelName, string configuration = null)
        {
            List<Model> models = null;
            DataTable dt = DataAccessUtilities.Fill("select ModelName, ProductHierarchy, MaterialDescription, Manufacturer.Manufacturer, " +
                "ModelType.ModelType, Family, SAPDefined, Model.DataHasChanged, Model.DataIsNew from Model " +
                "left outer join Manufacturer on Manufacturer.ManufacturerID = Model.ManufacturerID " +
                "left outer join ModelType on ModelType.ModelTypeID = Model.ModelTypeID " + where + ";",
                "@ModelName", modelName ?? "");
            if (dt.Rows.Count > 0)
            {
                models = new List<Model>();
                foreach (DataRow dr in dt.Rows)
                {
                    Model model = new Model();
                    model.ModelName = dr["ModelName"].ToString();
                    model.ProductHierarchy = Utilities.ConvertNullableToString(dr["ProductHierarchy"]);
                    model.MaterialDescription = Utilities.ConvertNullableToString(dr["MaterialDescription"]);
                    model.Manufacturer = Utilities.ConvertNullableToString(dr["Manufacturer"]);
                    model.ModelType = Utilities.ConvertNullableToString(dr["ModelType"]);
                    model.Family = Utilities.ConvertNullableToString(dr["Family"]);
                    model.SAPDefined = Convert.ToBoolean(dr["SAPDefined"]);
                    model.DataHasChanged = Convert.ToBoolean(dr["DataHasChanged"]);
                    model.DataIsNew = Convert.ToBoolean(dr["DataIsNew"]);
                    model.ConfigurationWeighings = ReadConfigurations(model.ModelName, configuration);
                    models.Add(model);
                }
            }
            return models;
        }

        /// <summary>
        /// The model's configurations (only the named one when configuration is not null) with
        /// their test settings; null when there are none.
        /// </summary>
        private static List<ConfigurationWeighing> ReadConfigurations(string modelName, string configuration)
        {
            List<ConfigurationWeighing> configurations = null;
            DataTable dt = DataAccessUtilities.Fill("select ConfigurationID, Configuration, Capacity1, Capacity2, Capacity3, Capacity4, " +
                "d1, d2, d3, d4, e1, e2, e3, e4, RangeType.RangeType, Class, UnitOfMeasure, CustomConfiguration, DataHasChanged, DataIsNew " +
                "from Configuration_Weighing left outer join RangeType on RangeType.RangeTypeID = Configuration_Weighing.RangeTypeID " +
                "where ModelName = @ModelName" + (configuration == null ? "" : " and Configuration = @Configuration") + ";",
                "@ModelName", modelName, "@Configuration", configuration);
            if (dt.Rows.Count > 0)
            {
                configurations = new List<ConfigurationWeighing>();
                foreach (DataRow dr in dt.Rows)
                {
                    ConfigurationWeighing config = new ConfigurationWeighing();
                    config.Configuration = dr["Configuration"].ToString();
                    config.Capacity1 = Convert.ToDecimal(dr["Capacity1"]);
                    config.Capacity2 = Utilities.ConvertNullableToDecimal(dr["Capacity2"]);
                    config.Capacity3 = Utilities.ConvertNullableToDecimal(dr["Capacity3"]);
                    config.Capacity4 = Utilities.ConvertNullableToDecimal(dr["Capacity4"]);
                    config.d1 = Convert.ToDecimal(dr["d1"]);
                    config.d2 = Utilities.ConvertNullableToDecimal(dr["d2"]);
                    config.d3 = Utilities.ConvertNullableToDecimal(dr["d3"]);
                    config.d4 = Utilities.ConvertNullableToDecimal(dr["d4"]);
                    config.e1 = Utilities.ConvertNullableToDecimal(dr["e1"]);
                    config.e2 = Utilities.ConvertNullableToDecimal(dr["e2"]);
                    config.e3 = Utilities.ConvertNullableToDecimal(dr["e3"]);
                    config.e4 = Utilities.ConvertNullableToDecimal(dr["e4"]);
                    config.RangeType = Utilities.ConvertNullableToString(dr["RangeType"]);
                    config.Class = Utilities.ConvertNullableToString(dr["Class"]);
                    config.UnitOfMeasure = Utilities.ConvertNullableToString(dr["UnitOfMeasure"]);
                    config.CustomConfiguration = Convert.ToBoolean(dr["CustomConfiguration"]);
                    config.DataHasChanged = Convert.ToBoolean(dr["DataHasChanged"]);
                    config.DataIsNew = Convert.ToBoolean(dr["DataIsNew"]);
                    ReadTestSettings(config, Convert.ToInt32(dr["ConfigurationID"]));
                    configurations.Add(config);
                }
            }
            return configurations;
        }

        /// <summary>
        /// Fills the test settings stored for the configuration; a missing one stays null, as
        /// does the temperature list when it has no steps.
        /// </summary>
        private static void ReadTestSettings(ConfigurationWeighing config, int configurationID)
        {
            DataTable dt = DataAccessUtilities.Fill("select ReferenceWeight, Tolerance, WeightClass from Sensitivity where ConfigurationID = @ID;", "@ID", configurationID);
            if (dt.Rows.Count > 0)
            {
                config.Sensitivity = new Sensitivity();
                config.Sensitivity.ReferenceWeight = Convert.ToDecimal(dt.Rows[0]["ReferenceWeight"]);
                config.Sensitivity.Tolerance = Convert.ToDecimal(dt.Rows[0]["Tolerance"]);
                config.Sensitivity.WeightClass = Utilities.ConvertNullableToString(dt.Rows[0]["WeightClass"]);
            }

            dt = DataAccessUtilities.Fill("select ReferenceWeight, Tolerance, PlatterShape from Eccentricity where ConfigurationID = @ID;", "@ID", configurationID);
            if (dt.Rows.Count > 0)
            {
                config.Eccentricity = new Eccentricity();
                config.Eccentricity.ReferenceWeight = Convert.ToDecimal(dt.Rows[0]["ReferenceWeight"]);
                config.Eccentricity.Tolerance = Convert.ToDecimal(dt.Rows[0]["Tolerance"]);
                config.Eccentricity.PlatterShape = Utilities.ConvertNullableToString(dt.Rows[0]["PlatterShape"]);
            }

            dt = DataAccessUtilities.Fill("select ReferenceWeight, Tolerance, Points from Repeatability where ConfigurationID = @ID;", "@ID", configurationID);
            if (dt.Rows.Count > 0)
            {
                config.Repeatability = new Repeatability();
                config.Repeatability.ReferenceWeight = Convert.ToDecimal(dt.Rows[0]["ReferenceWeight"]);
                config.Repeatability.Tolerance = Convert.ToDecimal(dt.Rows[0]["Tolerance"]);
                config.Repeatability.Points = Convert.ToInt32(dt.Rows[0]["Points"]);
            }

            dt = DataAccessUtilities.Fill("select ReferenceWeight, Tolerance, MaxCap, Increment, Absolute from Linearity where ConfigurationID = @ID;", "@ID", configurationID);
            if (dt.Rows.Count > 0)
            {
                config.Linearity = new Linearity();
                config.Linearity.ReferenceWeight = Convert.ToDecimal(dt.Rows[0]["ReferenceWeight"]);
                config.Linearity.Tolerance = Convert.ToDecimal(dt.Rows[0]["Tolerance"]);
                config.Linearity.MaxCap = Convert.ToDecimal(dt.Rows[0]["MaxCap"]);
                config.Linearity.Increment = Convert.ToDecimal(dt.Rows[0]["Increment"]);
                config.Linearity.Absolute = Convert.ToBoolean(dt.Rows[0]["Absolute"]);
            }

            dt = DataAccessUtilities.Fill("select ToleranceAbove, ToleranceBelow, UnitOfMeasure from TemperatureTolerance where ConfigurationID = @ID;", "@ID", configurationID);
            if (dt.Rows.Count > 0)
            {
                config.TemperatureTolerance = new TemperatureTolerance();
                config.TemperatureTolerance.ToleranceAbove = Convert.ToInt32(dt.Rows[0]["ToleranceAbove"]);
                config.TemperatureTolerance.ToleranceBelow = Convert.ToInt32(dt.Rows[0]["ToleranceBelow"]);
                config.TemperatureTolerance.UnitOfMeasure = Utilities.ConvertNullableToString(dt.Rows[0]["UnitOfMeasure"]);
            }

            dt = DataAccessUtilities.Fill("select [Order], TimeInterval, TargetTemp from Temperature where ConfigurationID = @ID order by [Order];", "@ID", configurationID);
            if (dt.Rows.Count > 0)
            {
                config.TemperatureList = new List<Temperature>();
                foreach (DataRow dr in dt.Rows)
                {
                    Temperature temperature = new Temperature();
                    temperature.Order = Convert.ToInt32(dr["Order"]);
                    temperature.TimeInterval = Convert.ToInt32(dr["TimeInterval"]);
                    temperature.TargetTemp = Convert.ToInt32(dr["TargetTemp"]);
                    config.TemperatureList.Add(temperature);
                }
            }
        }

        /// <summary>
        /// Adds or updates one configuration of this model and replaces its test settings with the
        /// ones it carries.
        /// </summary>
        private void SaveConfiguration(ConfigurationWeighing config)
        {
            object[] values = new object[] { "@ModelName", ModelName, "@Configuration", config.Configuration,
                "@Capacity1", config.Capacity1, "@Capacity2", config.Capacity2, "@Capacity3", config.Capacity3, "@Capacity4", config.Capacity4,
                "@d1", config.d1, "@d2", config.d2, "@d3", config.d3, "@d4", config.d4,
                "@e1", config.e1, "@e2", config.e2, "@e3", config.e3, "@e4", config.e4,
                "@RangeTypeID", DataAccessUtilities.GetRangeTypeID(config.RangeType), "@Class", config.Class,
                "@UnitOfMeasure", config.UnitOfMeasure, "@CustomConfiguration", config.CustomConfiguration };

            string select = "select ConfigurationID from Configuration_Weighing where ModelName = @ModelName and Configuration = @Configuration;";
            DataTable dt = DataAccessUtilities.Fill(select, "@ModelName", ModelName, "@Configuration", config.Configuration);
            if (dt.Rows.Count > 0)
            {
                DataAccessUtilities.Fill("update Configuration_Weighing set Capacity1 = @Capacity1, Capacity2 = @Capacity2, Capacity3 = @Capacity3, " +
                    "Capacity4 = @Capacity4, d1 = @d1, d2 = @d2, d3 = @d3, d4 = @d4, e1 = @e1, e2 = @e2, e3 = @e3, e4 = @e4, " +
                    "RangeTypeID = @RangeTypeID, Class = @Class, UnitOfMeasure = @UnitOfMeasure, CustomConfiguration = @CustomConfiguration, " +
                    "DataHasChanged = 0, DataIsNew = 0 where ModelName = @ModelName and Configuration = @Configuration;", values);
            }
            else
            {
                DataAccessUtilities.Fill("insert into Configuration_Weighing(ModelName, Configuration, Capacity1, Capacity2, Capacity3, Capacity4, " +
                    "d1, d2, d3, d4, e1, e2, e3, e4, RangeTypeID, Class, UnitOfMeasure, CustomConfiguration, DataHasChanged, DataIsNew) " +
                    "values(@ModelName, @Configuration, @Capacity1, @Capacity2, @Capacity3, @Capacity4, @d1, @d2, @d3, @d4, " +
                    "@e1, @e2, @e3, @e4, @RangeTypeID, @Class, @UnitOfMeasure, @CustomConfiguration, 0, 0);", values);
                dt = DataAccessUtilities.Fill(select, "@ModelName", ModelName, "@Configuration", config.Configuration);
            }
            int id = Convert.ToInt32(dt.Rows[0]["ConfigurationID"]);

            foreach (string table in new string[] { "Sensitivity", "Eccentricity", "Repeatability", "Linearity", "TemperatureTolerance", "Temperature" })
            {
                DataAccessUtilities.Fill("delete from " + table + " where ConfigurationID = @ID;", "@ID", id);
            }
            if (config.Sensitivity != null)
            {
                DataAccessUtilities.Fill("insert into Sensitivity(ConfigurationID, ReferenceWeight, Tolerance, WeightClass) values(@ID, @ReferenceWeight, @Tolerance, @WeightClass);",
                    "@ID", id, "@ReferenceWeight", config.Sensitivity.ReferenceWeight, "@Tolerance", config.Sensitivity.Tolerance, "@WeightClass", config.Sensitivity.WeightClass);
            }
            if (config.Eccentricity != null)
            {
                DataAccessUtilities.Fill("insert into Eccentricity(ConfigurationID, ReferenceWeight, Tolerance, PlatterShape) values(@ID, @ReferenceWeight, @Tolerance, @PlatterShape);",
                    "@ID", id, "@ReferenceWeight", config.Eccentricity.ReferenceWeight, "@Tolerance", config.Eccentricity.Tolerance, "@PlatterShape", config.Eccentricity.PlatterShape);
            }
            if (config.Repeatability != null)
            {
                DataAccessUtilities.Fill("insert into Repeatability(ConfigurationID, ReferenceWeight, Tolerance, Points) values(@ID, @ReferenceWeight, @Tolerance, @Points);",
                    "@ID", id, "@ReferenceWeight", config.Repeatability.ReferenceWeight, "@Tolerance", config.Repeatability.Tolerance, "@Points", config.Repeatability.Points);
            }
            if (config.Linearity != null)
            {
                DataAccessUtilities.Fill("insert into Linearity(ConfigurationID, ReferenceWeight, Tolerance, MaxCap, Increment, Absolute) values(@ID, @ReferenceWeight, @Tolerance, @MaxCap, @Increment, @Absolute);",
                    "@ID", id, "@ReferenceWeight", config.Linearity.ReferenceWeight, "@Tolerance", config.Linearity.Tolerance,
                    "@MaxCap", config.Linearity.MaxCap, "@Increment", config.Linearity.Increment, "@Absolute", config.Linearity.Absolute);
            }
            if (config.TemperatureTolerance != null)
            {
                DataAccessUtilities.Fill("insert into TemperatureTolerance(ConfigurationID, ToleranceAbove, ToleranceBelow, UnitOfMeasure) values(@ID, @ToleranceAbove, @ToleranceBelow, @UnitOfMeasure);",
                    "@ID", id, "@ToleranceAbove", config.TemperatureTolerance.ToleranceAbove, "@ToleranceBelow", config.TemperatureTolerance.ToleranceBelow,
                    "@UnitOfMeasure", config.TemperatureTolerance.UnitOfMeasure);
            }
            if (config.TemperatureList != null)
            {
                foreach (Temperature temperature in config.TemperatureList)
                {
                    DataAccessUtilities.Fill("insert into Temperature(ConfigurationID, [Order], TimeInterval, TargetTemp) values(@ID, @Order, @TimeInterval, @TargetTemp);",
                        "@ID", id, "@Order", temperature.Order, "@TimeInterval", temperature.TimeInterval, "@TargetTemp", temperature.TargetTemp);
                }
            }
        }
    }
}
