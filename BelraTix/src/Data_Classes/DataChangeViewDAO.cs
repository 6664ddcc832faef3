/*
 * Queries DataChangeHistory for one data type and returns a DataTable with Filter, Date and Change
 * columns. Optional day-range and key-prefix conditions narrow the result and are appended only
 * when set. The SQL is prefixed with whatever Utilities.GetDateFormat returns.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using DSMUtilities;

namespace BelraTix.Data_Classes
{
    class DataChangeViewDAO
    {
        /// <summary>
        /// DateTime.MinValue for either date means no bound on that side, and a null or empty
        /// filter means no key condition.
        /// </summary>
        internal static DataTable GetChanges(string view, DateTime startDate, DateTime endDate, string filter, string filterHeader)
        {
            string select = Utilities.GetDateFormat() +
            "select KeyFieldValue as 'Filter', TimeStamp as 'Date', Message as 'Change' from DataChangeHistory " +
            "where DataType = @view ";
            if (startDate != DateTime.MinValue)
            {
                // Only the date part is kept, written in the current culture's short date format.
                // The range is widened to whole days: the start at 00:00:00 and the end at
                // 23:59:59.
                select = select + "and TimeStamp >= '" + startDate.ToShortDateString() + " 00:00:00' ";
            }
            if (endDate != DateTime.MinValue)
            {
                select = select + "and TimeStamp <= '" + endDate.ToShortDateString() + " 23:59:59' ";
            }
            if (filter != null && filter != "")
            {
                // This is a prefix match, so a filter "AB" keeps keys such as "AB12" but not
                // "XAB".
                select = select + "and KeyFieldValue like @filter + '%'";
            }

            SqlDataAdapter da = new SqlDataAdapter(select,
                Utilities.ConfigurationData.DSMConnectionString);
            da.SelectCommand.Parameters.AddWithValue("@view", view ?? "");
            // Both parameters are added every time, and when the filter clause is absent @filter
            // is simply unused.
            da.SelectCommand.Parameters.AddWithValue("@filter", filter ?? "");
            DataTable dt = new DataTable();
            da.Fill(dt);
            // The key column is headed with the caller's text when one is given.
            if (!string.IsNullOrEmpty(filterHeader))
                dt.Columns["Filter"].ColumnName = filterHeader;
            return dt;
        }
    }
}
