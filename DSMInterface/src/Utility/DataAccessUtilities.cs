using System;
using System.Data;
using System.Data.SqlClient;
using DSMUtilities;

namespace DSMInterface.Utility
{
    /// <summary>
    /// Key lookups shared by the data classes and DSM's DAOs, and the one way this library runs
    /// its statements: a new adapter on the DSM connection string per call, values as parameters.
    /// </summary>
    public static class DataAccessUtilities
    {
        /// <summary>
        /// The ID of the model's configuration, found by configuration name, model name and the
        /// model's manufacturer together; null when no such configuration is stored.
        /// </summary>
        public static int? GetConfigurationWeighingID(string configuration, string modelName, string manufacturer)
        {
            DataTable dt = Fill("select ConfigurationID from Configuration_Weighing" +
                " inner join Model on Model.ModelName = Configuration_Weighing.ModelName" +
                " inner join Manufacturer on Manufacturer.ManufacturerID = Model.ManufacturerID" +
                " where Configuration_Weighing.Configuration = @Configuration and Configuration_Weighing.ModelName = @ModelName" +
                " and Manufacturer.Manufacturer = @Manufacturer;",
                "@Configuration", configuration ?? "", "@ModelName", modelName ?? "", "@Manufacturer", manufacturer ?? "");
            return dt.Rows.Count > 0 ? (int?)Convert.ToInt32(dt.Rows[0]["ConfigurationID"]) : null;
        }

        /// <summary>
        /// Null when the type is not one of the ModelType rows.
        /// </summary>
        public static int? GetModelTypeID(string modelType)
        {
            DataTable dt = Fill("select ModelTypeID from ModelType where ModelType = @ModelType;", "@ModelType", modelType ?? "");
            return dt.Rows.Count > 0 ? (int?)Convert.ToInt32(dt.Rows[0]["ModelTypeID"]) : null;
        }

        /// <summary>
        /// -1 when no manufacturer has that name.
        /// </summary>
        public static int GetManufacturerID(string manufacturer)
        {
            DataTable dt = Fill("select ManufacturerID from Manufacturer where Manufacturer = @Manufacturer;", "@Manufacturer", manufacturer ?? "");
            return dt.Rows.Count > 0 ? Convert.ToInt32(dt.Rows[0]["ManufacturerID"]) : -1;
        }

        /// <summary>
        /// The ID of a range type, adding the row when a downloaded configuration names one that
        /// is not stored yet. Null for a null range type.
        /// </summary>
        internal static int? GetRangeTypeID(string rangeType)
        {
            if (rangeType == null)
            {
                return null;
            }
            string select = "select RangeTypeID from RangeType where RangeType = @RangeType;";
            DataTable dt = Fill(select, "@RangeType", rangeType);
            if (dt.Rows.Count == 0)
            {
                Fill("insert into RangeType(RangeType) values(@RangeType);", "@RangeType", rangeType);
                dt = Fill(select, "@RangeType", rangeType);
            }
            return Convert.ToInt32(dt.Rows[0]["RangeTypeID"]);
        }

        /// <summary>
        /// Runs one statement and returns its rows (none for insert, update and delete). The
        /// parameters come in name, value pairs; a null value is sent as SQL null.
        /// </summary>
        internal static DataTable Fill(string sql, params object[] parameters)
        {
            SqlDataAdapter da = new SqlDataAdapter(sql, Utilities.ConfigurationData.DSMConnectionString);
            for (int i = 0; i < parameters.Length; i += 2)
            {
                da.SelectCommand.Parameters.AddWithValue((string)parameters[i], parameters[i + 1] ?? DBNull.Value);
            }
            DataTable dt = new DataTable();
            da.Fill(dt);
            return dt;
        }

        /// <summary>
        /// Null when the query returned no rows, as the DAOs return their lists.
        /// </summary>
        internal static System.Collections.Generic.List<string> GetStrings(DataTable dt, string column)
        {
            System.Collections.Generic.List<string> values = null;
            if (dt.Rows.Count > 0)
            {
                values = new System.Collections.Generic.List<string>();
                foreach (DataRow dr in dt.Rows)
                {
                    values.Add(dr[column].ToString());
                }
            }
            return values;
        }
    }
}
