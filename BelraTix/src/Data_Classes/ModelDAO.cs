using System;
using System.Linq;
using System.Data;
using System.Data.SqlClient;

namespace BelraTix.Data_Classes
{
    /// <summary>
    /// Data access object class for Model
    /// </summary>
    class ModelDAO
    {
        /// <summary>
        /// Deletes the model and its related data from the database.
        /// </summary>
        /// <param name="modelName">Name of the model.</param>
        internal static void DeleteModel(String modelName)
        {
            //Queries for configuration ids for the given name
            String queryString = "select ConfigurationID from Configuration_Weighing where ModelName = @ModelName;";
         
            //execute query
            SqlDataAdapter adapter = new SqlDataAdapter (queryString, DSMUtilities.Utilities.ConfigurationData.DSMConnectionString);
            // A null name is sent as "", which matches only rows whose ModelName is empty.
            adapter.SelectCommand.Parameters.AddWithValue("@ModelName", modelName ?? "");

            //create a data table and populate the data set
            DataTable queryResults = new DataTable();
            // Fill opens and closes the connection itself. Every statement in this class runs on
            // its own connection with no shared transaction, so an exception midway leaves the
            // earlier deletes in place.
            adapter.Fill(queryResults);
            
            int configurationid;

            if (queryResults.Rows.Count > 0)
            {
                //GO/OD data will need to be removed for each configuration
                foreach (DataRow result in queryResults.Rows)
                {
                    //retrieve current configuration id
                    configurationid = Convert.ToInt32(result["ConfigurationID"]);

                    // Order matters: rows keyed by a ConfigurationID go before that configuration
                    // row, and all configurations go before the model row.
                    DeleteGODOTData(configurationid);
                    
                    DeleteConfigurationData(configurationid);
                }
            }

            //finally remove the model
            queryString = "Delete from Model where ModelName = @ModelName;";

            //execute query
            adapter = new SqlDataAdapter (queryString, DSMUtilities.Utilities.ConfigurationData.DSMConnectionString);
            adapter.SelectCommand.Parameters.AddWithValue("@ModelName", modelName ?? "");

            //create a data table and populate the data set
            queryResults = new DataTable();
            // Fill is used only to execute the DELETE. It returns no rows, so the table stays
            // empty.
            adapter.Fill(queryResults);
        }

        /// <summary>
        /// Deletes the configuration data.
        /// </summary>
        /// <param name="configurationID">The configuration ID.</param>
        private static void DeleteConfigurationData(int configurationID)
        {
            //Deletes the configuration for the given id
            String queryString = "Delete from Configuration_Weighing where ConfigurationID = " + configurationID + ";";

            //execute query
            SqlDataAdapter adapter = new SqlDataAdapter(queryString, DSMUtilities.Utilities.ConfigurationData.DSMConnectionString);

            //create a data table and populate the data set
            DataTable queryResults = new DataTable();
            adapter.Fill(queryResults);
        }

        /// <summary>
        /// Deletes the GO OD data.
        /// </summary>
        /// <param name="configurationID">The configuration ID.</param>
        private static void DeleteGODOTData(int configurationID)
        {
            //query strings
            String queryString = "Delete from Sensitivity where ConfigurationID = " + configurationID + "; ";
                    // All six deletes are sent to the server as one batch. configurationID is an
                    // int, so the concatenation adds only digits and a possible minus sign.
                    queryString += "Delete from Temperature where ConfigurationID = " + configurationID + "; ";
                    queryString += "Delete from TemperatureTolerance where ConfigurationID = " + configurationID + "; ";
                    queryString += "Delete from Eccentricity where ConfigurationID = " + configurationID + "; ";
                    queryString += "Delete from Repeatability where ConfigurationID = " + configurationID + "; ";
                    queryString += "Delete from Linearity where ConfigurationID = " + configurationID + "; ";

            //execute query
            SqlDataAdapter adapter = new SqlDataAdapter(queryString, DSMUtilities.Utilities.ConfigurationData.DSMConnectionString);

            //create a data table and populate the data set
            DataTable queryResults = new DataTable();
            adapter.Fill(queryResults);

        }
    }
}
