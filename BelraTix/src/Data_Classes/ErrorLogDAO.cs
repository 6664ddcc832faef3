/*
 * Reads every ActivityLog row flagged IsError = 1 into a new DataTable, renaming AreaOccurred to
 * Location and TimeStamp to Date.
 */
using System.Data.SqlClient;
using System.Data;
using static DSMUtilities.Utilities;

namespace BelraTix.Data_Classes
{
    class ErrorLogDAO
    {
        internal static DataTable GetErrorLogData()
        {
            string SelectCommand = "select ServiceTool as 'ServiceTool', Message as 'Message', AreaOccurred as 'Location', " +
                                   "TimeStamp as 'Date' from ActivityLog where IsError = 1;";

            SqlDataAdapter adapt = new SqlDataAdapter(SelectCommand, ConfigurationData.DSMConnectionString);
            DataTable errorLogTable = new DataTable();
            // Fill opens and closes the connection itself; with no error rows the table still gets
            // its four columns.
            adapt.Fill(errorLogTable);

            return errorLogTable;
        }//end - GetErrorLogData method
    }
}
