/*
 * Reads the unexpired NewsFiles rows into News objects, optionally limited to one service tool,
 * and flags files as read. The no-argument overload passes the translated "all" label, which the
 * main query treats as no filter. Each item's FilePath joins the STM folder, its service tool, and
 * the row's folder and file name.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using DSMUtilities;
using static DSMUtilities.Utilities;

namespace BelraTix.Data_Classes
{
    class News
    {
        public String Headline = "";
        public String ServiceTool = "";
        public String FilePath = "";
        public Boolean HasBeenRead = false;

        public static List<News> GetActiveNewsFiles()
        {
            return GetActiveNewsFiles(TranslationSupport.getText("DDL_NEWS_ALL"));
        }

        public static List<News> GetActiveNewsFiles(String serviceTool)
        {
            List<News> newsList = null;

            String sqlString = "select FileName, FilePath, ServiceTool, Headline, HasBeenRead" +
                               " from NewsFiles where ExpirationDate > GetDate() ";
            // The tool filter is skipped only when the argument equals the translated "all" label
            // exactly, so any other value, including null (sent as an empty string), limits rows
            // to that tool.
            Boolean filterByTool = serviceTool != TranslationSupport.getText("DDL_NEWS_ALL");
            if (filterByTool)
            {
                sqlString += "and ServiceTool = @serviceTool";
            }

            SqlDataAdapter Adapter = new SqlDataAdapter(sqlString, ConfigurationData.DSMConnectionString);
            if (filterByTool)
            {
                Adapter.SelectCommand.Parameters.AddWithValue("@serviceTool", serviceTool ?? String.Empty);
            }
            DataTable newsTable = new DataTable();
            Adapter.Fill(newsTable);

            // When no rows match, the method returns null rather than an empty list, so callers
            // must check for null.
            if (newsTable.Rows.Count > 0)
            {
                newsList = new List<News>();
                
                foreach (DataRow row in newsTable.Rows)
                {
                    News newsItem = new News();

                    newsItem.Headline = row["Headline"].ToString();
                    newsItem.ServiceTool = row["ServiceTool"].ToString();
                    newsItem.HasBeenRead = Convert.ToBoolean(row["HasBeenRead"]);

                    String fileName = row["FileName"].ToString();
                    String filePath = row["FilePath"].ToString();

                    // For example, STM path C:\STM, tool X, folder docs and file a.pdf give
                    // C:\STM\X\docs\a.pdf.
                    String serviceToolFolder = System.IO.Path.Combine(Utilities.GetSTMPath(), newsItem.ServiceTool);
                    String relativeFilePath = System.IO.Path.Combine(filePath, fileName);

                    newsItem.FilePath = System.IO.Path.Combine(serviceToolFolder, relativeFilePath);
                    
                    newsList.Add(newsItem);
                }
            }

            return newsList;
        }

        internal static void MarkAsRead(String fileName)
        {
            // Every row with this file name is flagged, whatever its service tool; Fill executes
            // the update and leaves the table empty.
            String sqlString = "update NewsFiles set HasBeenRead = 1 where FileName = @fileName;";
            SqlDataAdapter Adapter = new SqlDataAdapter(sqlString, ConfigurationData.DSMConnectionString);
            Adapter.SelectCommand.Parameters.AddWithValue("@fileName", fileName ?? String.Empty);
            DataTable rows = new DataTable();
            Adapter.Fill(rows);
        }
    }
}
