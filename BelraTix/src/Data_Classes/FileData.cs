/*
 * Holds the download record of one file and looks such records up in File_Download_Data. Get reads
 * one record for a file name and service tool, and marks it as news when NewsFiles has a row for
 * the same pair. FilterFiles returns the name and tool pairs that pass optional prefix filters in
 * SQL and an optional extension filter applied in code. Both methods order by SequenceNumber
 * descending, and both return null when nothing matches.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using DSMUtilities;
using System.Collections.Generic;
using DSMInterface;
using System.IO;

namespace BelraTix.Data_Classes
{
    class FileData
    {

        public string FileName;
        public string ServiceTool;
        /// <summary>
        /// Get leaves FilePath and StoragePath null.
        /// </summary>
        public string FilePath;
        public string StoragePath;
        public string Version;
        public string Description1;
        public string Description2;
        public DateTime Date;
        public bool IsPatch;
        public bool IsNews;

        /// <summary>
        /// Returns null when no row matches. When several rows share the pair, the one with the
        /// highest SequenceNumber wins, because only the first row is read.
        /// </summary>
        public static FileData Get(string fileName, string serviceTool)
        {
            FileData fileData = null;

            // The left join keeps files that have no news entry. IsNews is 1 only when NewsFiles
            // has a row with the same FileName and ServiceTool.
            string select = "select File_Download_Data.FileName, File_Download_Data.ServiceTool, Version, Description1, Description2, Date, IsPatchFile, case when NewsFiles.FileName is null then 0 else 1 end as IsNews " +
                "from File_Download_Data left outer join NewsFiles on File_Download_Data.FileName = NewsFiles.FileName "+
                "and File_Download_Data.ServiceTool = NewsFiles.ServiceTool " +
                "where File_Download_Data.FileName = @fileName and File_Download_Data.ServiceTool = " +
                "@serviceTool order by SequenceNumber desc;";

            SqlDataAdapter da = new SqlDataAdapter(select, Utilities.ConfigurationData.DSMConnectionString);
            da.SelectCommand.Parameters.AddWithValue("@fileName", fileName ?? "");
            da.SelectCommand.Parameters.AddWithValue("@serviceTool", serviceTool ?? "");
            DataTable dt = new DataTable();
            da.Fill(dt);

            if (dt.Rows.Count > 0)
            {
                DataRow dr = dt.Rows[0];

                fileData = new FileData();

                fileData.FileName = dr["FileName"].ToString();
                fileData.ServiceTool = dr["ServiceTool"].ToString();
                fileData.Version = dr["Version"].ToString();
                // ToString turns NULL text columns into empty strings.
                fileData.Description1 = dr["Description1"].ToString();
                fileData.Description2 = dr["Description2"].ToString();
                // A NULL date becomes DateTime.MinValue.
                fileData.Date = dr["Date"] == DBNull.Value ? DateTime.MinValue : Convert.ToDateTime(dr["Date"]);
                fileData.IsPatch = Convert.ToBoolean(dr["IsPatchFile"]);
                fileData.IsNews = Convert.ToBoolean(dr["IsNews"]);
            }

            return fileData;
        }

        /// <summary>
        /// Returns a stack of (FileName, ServiceTool) pairs, or null when none pass the filters.
        /// Rows are pushed in descending SequenceNumber order, so popping yields them from the
        /// lowest SequenceNumber upward.
        /// </summary>
        internal static Stack<KeyValuePair<string,string>> FilterFiles(FileViewer.FilterData filterData)
        {
            Stack<KeyValuePair<string, string>> fileNames = new Stack<KeyValuePair<string,string>>();

            // "where 1 = 1" lets every optional condition start with "and", whether or not an
            // earlier condition was added.
            string select = "select FileName, ServiceTool from File_Download_Data where 1 = 1 ";
            if (filterData.Version != null && filterData.Version != "")
            {
                select = select + "and Version = @version ";
            }
            if (filterData.Description != null && filterData.Description != "")
            {
                // Both description filters and the name filter are prefix matches, while Version
                // must match exactly.
                select = select + "and Description1 like @description + '%' ";
            }
            if (filterData.Description2 != null && filterData.Description2 != "")
            {
                select = select + "and Description2 like @description2 + '%' ";
            }
            if (filterData.Name != null && filterData.Name != "")
            {
                select = select + "and FileName like @name + '%' ";
            }

            select = select + "order by SequenceNumber desc;";

            SqlDataAdapter da = new SqlDataAdapter(select, Utilities.ConfigurationData.DSMConnectionString);
            // All four parameters are always supplied, and those whose clause was not added go
            // unused.
            da.SelectCommand.Parameters.AddWithValue("@version", filterData.Version ?? "");
            da.SelectCommand.Parameters.AddWithValue("@description", filterData.Description ?? "");
            da.SelectCommand.Parameters.AddWithValue("@description2", filterData.Description2 ?? "");
            da.SelectCommand.Parameters.AddWithValue("@name", filterData.Name ?? "");
            DataTable dt = new DataTable();
            da.Fill(dt);

            if (dt.Rows.Count > 0)
            {
                foreach (DataRow dr in dt.Rows)
                {
                    KeyValuePair<string,string> f = new KeyValuePair<string,string>(dr["FileName"].ToString(),dr["ServiceTool"].ToString());
                 
                    // now deal with all of the file type filtering.
                    if (filterData.FileType != null && filterData.FileType != "")
                    {
                        // just to be safe.
                        if (filterData.FileType.Length > 0)
                        {
                            // A type given without a dot is normalized once, so "pdf" becomes
                            // ".pdf". The change carries over to later rows in the loop.
                            if (filterData.FileType[0] != '.')
                            {
                                filterData.FileType = "." + filterData.FileType;
                            }
                        }
                        // The comparison ignores case: "report.Pdf" gives ".PDF", which equals
                        // ".pdf" upper-cased. A name with no extension gives an empty string,
                        // which never matches a non-empty type.
                        string extension = System.IO.Path.GetExtension(f.Key).ToUpper();
                        if (extension != filterData.FileType.ToUpper())
                        {
                            // We don't want it.  
                            continue;
                        }
                    }
                    // A name and tool pair that appears in several rows is pushed only once, and
                    // Contains compares both key and value.
                    if (!fileNames.Contains(f))
                    {
                        fileNames.Push(f);
                    }
                }
            }
            if (fileNames != null && fileNames.Count == 0)
            {
                fileNames = null; // so we can check for nulls in the caller.
            }
            return fileNames;
        }
    }
}
