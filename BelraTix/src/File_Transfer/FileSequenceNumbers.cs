/*
 * Tracks file-transfer sequence numbers for each pairing of service tool and service provider,
 * both in memory and in the DataUpdateTracking table. An instance keeps a Hashtable keyed by the
 * tool and provider pair; AddSequenceNumber inserts or overwrites, and each lookup rebuilds the
 * same pair to find its entry. The static methods read the database through
 * ConfigurationData.DSMConnectionString. One returns all file rows for a tool, adding zero entries
 * for assigned providers that have no row. The other reads a single number for one tool and
 * provider.
 */
using System;

using System.Collections.Generic;
using System.Collections;
using System.Data.SqlClient;

using System.Data;
using BelraTix.DSMServer;
using static DSMUtilities.Utilities;
using ServiceProvider = DSMUtilities.Utilities.ServiceProvider;

namespace BelraTix.File_Transfer
{
    public class FileSequenceNumbers
    {
        /// <summary>
        /// Keys are KeyValuePair structs of (serviceTool, serviceProvider), so two pairs with equal
        /// strings, compared case-sensitively, reach the same entry; values are boxed ints.
        /// </summary>
        private Hashtable _sequenceNumbers;

        public FileSequenceNumbers()
        {
            _sequenceNumbers = new Hashtable();
        }

        public int Count
        {
            get { return _sequenceNumbers.Count; }
        }

        /// <summary>
        /// Re-adding an existing pair replaces its number instead of throwing, so the table holds
        /// at most one number per pair.
        /// </summary>
        public void AddSequenceNumber(int sequenceNumber, string serviceTool, string serviceProvider)
        {
            KeyValuePair<string, string> key = new KeyValuePair<string, string>(serviceTool, serviceProvider);

            if (_sequenceNumbers.Contains(key))
            {
                _sequenceNumbers[key] = sequenceNumber;
            }
            else
            {
                _sequenceNumbers.Add(key, sequenceNumber);
            }
        }

        public bool ServiceToolExists(string serviceTool, string serviceProvider)
        {
            KeyValuePair<string, string> key = new KeyValuePair<string, string>(serviceTool, serviceProvider);

            return _sequenceNumbers.Contains(key);
        }

        public int GetSequenceNumber(string serviceTool, string serviceProvider)
        {
            KeyValuePair<string, string> key = new KeyValuePair<string, string>(serviceTool, serviceProvider);;

            // An absent pair makes the indexer return null, which Convert.ToInt32 turns into 0, so
            // ServiceToolExists is the way to tell a missing pair from a stored zero.
            return Convert.ToInt32(_sequenceNumbers[key]);
        }

        public List<KeyValuePair<string, string>> GetServiceTools()
        {
            // Stays null when nothing has been added, so callers get null rather than an empty
            // list; key order follows the Hashtable and is not defined.
            List<KeyValuePair<string, string>> serviceTools = null;

            if (_sequenceNumbers.Count > 0)
            {
                serviceTools = new List<KeyValuePair<string, string>>();

                foreach (KeyValuePair<string, string> key in _sequenceNumbers.Keys)
                {
                    serviceTools.Add(key);
                }
            }

            return serviceTools;
        }

        public static SequenceNumberData[] GetFileTransferSequenceNumbers(string serviceTool, List<ServiceProvider> assignedServiceProviders)
        {
            List<SequenceNumberData> fileSequenceNumbers = new List<SequenceNumberData>();
            SequenceNumberData[] retValues = null;

            string selectSeqNums = "select SequenceNumber, DataUpdateTracking.ServiceProviderID, ServiceTool from DataUpdateTracking " +
                                     "where DataType = 'File' and ServiceTool = @ServiceTool" +
                                    " and DataUpdateTracking.ServiceProviderID is not null";

            SqlDataAdapter sqlData = new SqlDataAdapter(selectSeqNums, ConfigurationData.DSMConnectionString);
            // A null tool is sent as an empty string, since AddWithValue needs a value, so it
            // matches only rows whose ServiceTool is empty.
            sqlData.SelectCommand.Parameters.AddWithValue("@ServiceTool", serviceTool ?? string.Empty);

            DataTable dataTable = new DataTable();
            sqlData.Fill(dataTable);

            if (dataTable.Rows.Count > 0)
            {
                foreach (DataRow row in dataTable.Rows)
                {
                    SequenceNumberData seqNumberData = new SequenceNumberData();

                    seqNumberData.sequenceNumber = Convert.ToInt32(row["SequenceNumber"]);
                    seqNumberData.serviceProviderID = row["ServiceProviderID"] == DBNull.Value ? null : row["ServiceProviderID"].ToString();
                    seqNumberData.serviceTerritory = null;
                    seqNumberData.serviceTool = row["ServiceTool"] == DBNull.Value ? null : row["ServiceTool"].ToString();

                    fileSequenceNumbers.Add(seqNumberData);
                }
            }

            // Set the sequence to 0 (zero) if not already in the sequence list
            foreach (ServiceProvider sp in assignedServiceProviders)
            {
                // Matching is case-insensitive through ToUpper: provider "ab1" matches a row for
                // "AB1" and keeps that row's database number instead of getting a zero entry.
                bool serviceProviderExists = false;

                if (fileSequenceNumbers != null && fileSequenceNumbers.Count > 0)
                {
                    foreach (SequenceNumberData seqData in fileSequenceNumbers)
                    {
                        if (sp.ServiceProviderID.ToUpper() == seqData.serviceProviderID.ToUpper())
                        {
                            serviceProviderExists = true;
                        }
                    }
                }

                if (!serviceProviderExists)
                {
                    // The padded entry carries number 0 and the requested tool, while
                    // serviceTerritory is left at its default.
                    SequenceNumberData seqNumberData = new SequenceNumberData();

                    seqNumberData.sequenceNumber = 0;
                    seqNumberData.serviceProviderID = sp.ServiceProviderID;
                    seqNumberData.serviceTool = serviceTool;

                    fileSequenceNumbers.Add(seqNumberData);
                }
            }

            // The array keeps database rows first, in query order, followed by the zero entries in
            // the order of assignedServiceProviders.
            retValues = new SequenceNumberData[fileSequenceNumbers.Count];

            for (int i = 0; i < fileSequenceNumbers.Count; i++)
            {
                retValues[i] = fileSequenceNumbers[i];
            }

            return retValues;
        }

        internal static int GetSequenceNumberFromConfig(string serviceTool, string serviceProviderID)
        {
            int seqNum = 0;

            // A null provider switches the SQL to "is null", because "= @ServiceProviderID" with a
            // null value would match no row; the parameter is then added only in the non-null
            // case.
            string selectSeqNum = "select SequenceNumber from DataUpdateTracking where ServiceTool = @ServiceTool" +
                       " and DataType = 'File' and ServiceProviderID " + (serviceProviderID == null ? "is null" : "= @ServiceProviderID") + ";";

            SqlDataAdapter sqlData = new SqlDataAdapter(selectSeqNum, ConfigurationData.DSMConnectionString);
            sqlData.SelectCommand.Parameters.AddWithValue("@ServiceTool", serviceTool ?? string.Empty);
            if (serviceProviderID != null)
            {
                sqlData.SelectCommand.Parameters.AddWithValue("@ServiceProviderID", serviceProviderID);
            }

            DataTable dataTable = new DataTable();
            sqlData.Fill(dataTable);

            // When several rows match, the first one returned is used; with no rows the method
            // returns 0.
            if (dataTable.Rows.Count > 0)
            {
                seqNum = Convert.ToInt32(dataTable.Rows[0]["SequenceNumber"]);
            }

            return seqNum;
        }
    }
}
