/*
 * Deletes a manufacturer by name only when no Model rows reference it. One query checks for models
 * and a second query does the delete.
 */
using System.Data;
using System.Data.SqlClient;
using DSMUtilities;

namespace BelraTix.Data_Classes
{
    class ManufacturerDAO
    {

        /// <summary>
        /// Returns false and deletes nothing when any model is linked. It returns true otherwise,
        /// including when no manufacturer has that name.
        /// </summary>
        internal static bool DeleteManufacturer(string manufacturerName)
        {
            bool returnVal = true;

            // first check to see if there are any models associated with this manumacturer.
            string select = "select * from Model inner join Manufacturer on Manufacturer.ManufacturerID = Model.ManufacturerID where Manufacturer.Manufacturer = @manufacturer;";
            SqlDataAdapter da = new SqlDataAdapter(select,
                Utilities.ConfigurationData.DSMConnectionString);
            // A null name is sent as an empty string, so the parameter always has a value.
            da.SelectCommand.Parameters.AddWithValue("@manufacturer", manufacturerName ?? "");

            DataTable dt = new DataTable();
            da.Fill(dt);

            if (dt.Rows.Count > 0)
            {
                returnVal = false;
            }
            else
            {
                // Deletes every Manufacturer row with that name, matching the name-based check
                // above.
                string delete = "delete from Manufacturer where Manufacturer = @manufacturer;";

                SqlDataAdapter da2 = new SqlDataAdapter(delete, Utilities.ConfigurationData.DSMConnectionString);
                da2.SelectCommand.Parameters.AddWithValue("@manufacturer", manufacturerName ?? "");

                DataTable dt2 = new DataTable();
                da2.Fill(dt2);
            }
            return returnVal;
        }
    }
}
