/*
 * Reads, inserts, updates and deletes rows of the Customer table through SqlDataAdapter calls,
 * each on a new adapter built from Utilities.ConfigurationData.DSMConnectionString. Reads map each
 * DataRow onto a Customer. The full read also fetches each customer's service territories, with
 * one extra query per customer through Territory_Customer_XRef and Territory. Writes run their SQL
 * through Fill, which executes statements that return no rows and leaves the table empty. Add
 * links the new customer to the current user's territories in the same batch, and Update marks the
 * row as changed.
 */
using System.Collections.Generic;
using DSMInterface;
using DSMInterface.Utility;

using System;
using System.Data;
using System.Data.SqlClient;
using DSMUtilities;

namespace BelraTix.Data_Classes
{
    class CustomerDAO
    {
        /// <summary>
        /// Returns null, not an empty list, when the table has no rows, so callers must test for
        /// null. Otherwise it returns one Customer per row, including the change flags and the
        /// territory list.
        /// </summary>
        public static List<Customer> GetCustomerData()
        {
            List<Customer> custs = null;

            string select = "select CustomerID, Name, Address1, Address2, City, StateProvince, PostalCode, Country, DataHasChanged, DataIsNew from Customer ";

            SqlDataAdapter da = new SqlDataAdapter(select, Utilities.ConfigurationData.DSMConnectionString);

            DataTable dt = new DataTable();
            // Fill opens and closes the connection itself, so no explicit connection handling is
            // needed here.
            da.Fill(dt);

            if (dt.Rows.Count > 0)
            {
                custs = new List<Customer>();
                foreach (DataRow dr in dt.Rows)
                {
                    Customer cust = new Customer();
                    cust.CustomerID = dr["CustomerID"].ToString();
                    // Text columns go through Utilities.ConvertNullableToString, while CustomerID
                    // uses ToString directly.
                    cust.Name = Utilities.ConvertNullableToString(dr["Name"], false);
                    cust.Address1 = Utilities.ConvertNullableToString(dr["Address1"], false);
                    cust.Address2 = Utilities.ConvertNullableToString(dr["Address2"], false);
                    cust.City = Utilities.ConvertNullableToString(dr["City"], false);
                    cust.StateProvince = Utilities.ConvertNullableToString(dr["StateProvince"], false);
                    cust.PostalCode = Utilities.ConvertNullableToString(dr["PostalCode"], false);
                    cust.Country = Utilities.ConvertNullableToString(dr["Country"], false);
                    // Convert.ToBoolean gives true for a bit value of 1. A NULL in either flag
                    // column would throw, because DBNull cannot be converted to a boolean.
                    cust.DataHasChanged = Convert.ToBoolean(dr["DataHasChanged"]);
                    cust.DataIsNew = Convert.ToBoolean(dr["DataIsNew"]);
                    // This is one extra query per customer, and the list stays null when the
                    // customer has no territory links.
                    cust.ServiceTerritories = CustomerDAO.GetServiceTerritories(cust.CustomerID);

                    custs.Add(cust);
                }
            }

            return custs;
        }

        /// <summary>
        /// Uses the same mapping as GetCustomerData but without the change flags or territories, so
        /// those members are left unset. It also returns null when the table is empty.
        /// </summary>
        public static List<Customer> GetCustomerDisplayData()
        {
            List<Customer> custs = null;

            // Get everything in one call.
            string select = "select CustomerID, Name, Address1, Address2, City, StateProvince, PostalCode, Country from Customer ";

            SqlDataAdapter da = new SqlDataAdapter(select, Utilities.ConfigurationData.DSMConnectionString);

            DataTable dt = new DataTable();
            da.Fill(dt);

            if (dt.Rows.Count > 0)
            {
                custs = new List<Customer>();
                foreach (DataRow dr in dt.Rows)
                {
                    Customer cust = new Customer();
                    cust.CustomerID = dr["CustomerID"].ToString();
                    cust.Name = Utilities.ConvertNullableToString(dr["Name"], false);
                    cust.Address1 = Utilities.ConvertNullableToString(dr["Address1"], false);
                    cust.Address2 = Utilities.ConvertNullableToString(dr["Address2"], false);
                    cust.City = Utilities.ConvertNullableToString(dr["City"], false);
                    cust.StateProvince = Utilities.ConvertNullableToString(dr["StateProvince"], false);
                    cust.PostalCode = Utilities.ConvertNullableToString(dr["PostalCode"], false);
                    cust.Country = Utilities.ConvertNullableToString(dr["Country"], false);
                    custs.Add(cust);
                }
            }

            return custs;
        }

        public static Customer Get(string CustomerID)
        {
            // The lookup is delegated to ARM.GetCustomerByID and does not query the Customer table
            // here.
            return ARM.GetCustomerByID(CustomerID);
        }

        /// <summary>
        /// Rewrites every address field of the row whose CustomerID matches. It always sets
        /// DataHasChanged to 1 and DataIsNew to 0, so an edited row is flagged as changed, not new.
        /// </summary>
        internal static void Update(Customer cust)
        {
            // A null member becomes SQL null, and any other value becomes an N-prefixed Unicode
            // literal after SqlParser.Encode. For example, Address2 null and City "Lyon" give
            // "Address2 = null, City = N'Lyon'".
            string update = "update Customer set " +
                "Name = " + (cust.Name == null ? "null" : "N'" + SqlParser.Encode(cust.Name) + "'") +
                ", Address1 = " + (cust.Address1 == null ? "null" : "N'" + SqlParser.Encode(cust.Address1) + "'") +
                ", Address2 = " + (cust.Address2 == null ? "null" : "N'" + SqlParser.Encode(cust.Address2) + "'") +
                ", City = " + (cust.City == null ? "null" : "N'" + SqlParser.Encode(cust.City) + "'") +
                ", StateProvince = " + (cust.StateProvince == null ? "null" : "N'" + SqlParser.Encode(cust.StateProvince) + "'") +
                ", PostalCode = " + (cust.PostalCode == null ? "null" : "N'" + SqlParser.Encode(cust.PostalCode) + "'") +
                ", Country = " + (cust.Country == null ? "null" : "N'" + SqlParser.Encode(cust.Country) + "'")
                + ", DataHasChanged = 1, DataIsNew = 0 " +
                "where CustomerID = " + "'" + SqlParser.Encode(cust.CustomerID) + "'" + ";";

            SqlDataAdapter da = new SqlDataAdapter(update,
                        Utilities.ConfigurationData.DSMConnectionString);

            DataTable dt = new DataTable();
            // No rows come back, and an ID that matches no row simply updates nothing.
            da.Fill(dt);
        }

        /// <summary>
        /// Inserts the customer with DataHasChanged 0 and DataIsNew 1. In the same batch it links
        /// the customer to the territories of the configured user's service providers.
        /// </summary>
        internal static void Add(Customer cust)
        {
            string insert = "insert into Customer(CustomerID, Name, Address1, Address2, City, StateProvince, " +
                "PostalCode, Country, DataHasChanged, DataIsNew) " +
                "values('" + SqlParser.Encode(cust.CustomerID) + "', " +
                (cust.Name == null ? "null" : "N'" + SqlParser.Encode(cust.Name) + "'") + ", " +
                (cust.Address1 == null ? "null" : "N'" + SqlParser.Encode(cust.Address1) + "'") + ", " +
                (cust.Address2 == null ? "null" : "N'" + SqlParser.Encode(cust.Address2) + "'") + ", " +
                (cust.City == null ? "null" : "N'" + SqlParser.Encode(cust.City) + "'") + ", " +
                (cust.StateProvince == null ? "null" : "N'" + SqlParser.Encode(cust.StateProvince) + "'") + ", " +
                (cust.PostalCode == null ? "null" : "N'" + SqlParser.Encode(cust.PostalCode) + "'") + ", " +
                (cust.Country == null ? "null" : "N'" + SqlParser.Encode(cust.Country) + "'")
                + ", 0, 1); ";

            // after insert get the territory of this service provider user and attach insert statement.
            List<Utilities.ServiceProvider> spCodes = Utilities.GetServiceProvidersForUser(Utilities.ConfigurationData.UserName);

            // spCodes may be null or empty, and then the batch holds only the customer insert.
            // With two providers the batch holds three statements.
            for (int i = 0; spCodes != null && i < spCodes.Count; i++)
            {
                // INSERT ... SELECT adds one XRef row per Territory row that matches both the
                // territory name and the provider ID, so a pair with no matching Territory adds
                // nothing. Each statement ends with a semicolon so the statements can be joined
                // into one batch.
                insert = insert + "INSERT Territory_Customer_XRef (CustomerID, TerritoryID) " +
                                        "SELECT '" + SqlParser.Encode(cust.CustomerID) + "', TerritoryID FROM Territory WHERE ServiceTerritory='" +
                                        SqlParser.Encode(spCodes[i].ServiceTerritory) + "' AND ServiceProviderID = '" + SqlParser.Encode(spCodes[i].ServiceProviderID) + "'; ";
            }

            SqlDataAdapter da = new SqlDataAdapter(insert,
                Utilities.ConfigurationData.DSMConnectionString);

            DataTable dt = new DataTable();
            // The whole batch is sent as one command, and a failing statement raises a
            // SqlException from this call.
            da.Fill(dt);
        }

        /// <summary>
        /// Returns null when the table is empty. Otherwise it returns every CustomerID as a string,
        /// in the order the server returns them.
        /// </summary>
        internal static List<string> GetCustomerIDs()
        {
            List<string> customerIDs = null;

            string select = "select CustomerID from Customer;";

            SqlDataAdapter da = new SqlDataAdapter(select, Utilities.ConfigurationData.DSMConnectionString);

            DataTable dt = new DataTable();
            da.Fill(dt);

            if (dt.Rows.Count > 0)
            {
                customerIDs = new List<string>();
                foreach (DataRow dr in dt.Rows)
                {
                    customerIDs.Add(dr["CustomerID"].ToString());
                }
            }

            return customerIDs;
        }

        internal static void DeleteCustomer(string customerID)
        {
            string delete = "Delete from Customer where CustomerID = @customerID;";

            SqlDataAdapter da = new SqlDataAdapter(delete, Utilities.ConfigurationData.DSMConnectionString);
            // A null ID is sent as an empty string, so the parameter always has a value.
            da.SelectCommand.Parameters.AddWithValue("@customerID", customerID ?? "");

            DataTable dt = new DataTable();
            da.Fill(dt);
        }

        /// <summary>
        /// Follows Customer to Territory_Customer_XRef to Territory and returns each linked
        /// territory name with its provider ID. It returns null when the customer has no links.
        /// </summary>
        private static List<Customer.ServiceTerritoryData> GetServiceTerritories(string CustomerID)
        {
            List<Customer.ServiceTerritoryData> serviceTerritories = null;

            string select = "select ServiceTerritory, ServiceProviderID from Customer inner join Territory_Customer_XRef on Customer.CustomerID = Territory_Customer_XRef.CustomerID inner join Territory on Territory.TerritoryID = Territory_Customer_XRef.TerritoryID" +
                " where Customer.CustomerID = @customerID";

            SqlDataAdapter da = new SqlDataAdapter(select, Utilities.ConfigurationData.DSMConnectionString);
            da.SelectCommand.Parameters.AddWithValue("@customerID", CustomerID ?? "");
            DataTable dt = new DataTable();
            da.Fill(dt);

            if (dt.Rows.Count > 0)
            {
                serviceTerritories = new List<Customer.ServiceTerritoryData>();
                foreach (DataRow dr in dt.Rows)
                {
                    Customer.ServiceTerritoryData serviceTerr = new Customer.ServiceTerritoryData();
                    // ToString turns a NULL column into an empty string instead of throwing.
                    serviceTerr.ServiceTerritory = dr["ServiceTerritory"].ToString();
                    serviceTerr.ServiceProviderID = dr["ServiceProviderID"].ToString();
                    serviceTerritories.Add(serviceTerr);
                }
            }

            return serviceTerritories;
        }
    }
}
