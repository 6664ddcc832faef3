/*
 * Loads customer records on construction and narrows them on request by case-insensitive prefix
 * matches on eight address fields. GetFilteredCustomerData reloads from the data access layer
 * before each filtering pass, so GetCustomerData and Count reflect the most recent load by either
 * path. FilterEnabledArgs is a separate event argument type that carries one flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using DSMInterface;
using BelraTix.Data_Classes;

namespace BelraTix
{
    /// <summary>
    /// Event data carrying a single enable flag, fixed at construction and read back through
    /// IsEnabled.
    /// </summary>
    public class FilterEnabledArgs : EventArgs
    {
        private bool _enable;

        public FilterEnabledArgs(bool enable)
        {
            _enable = enable;
        }

        public bool IsEnabled()
        {
            return _enable;
        }
    }

    /// <summary>
    /// Data class that handles interfacing with the customer data from the database.
    /// </summary>
    public class CustomerData
    {
        /// <summary>
        /// Holds the last loaded list; GetCustomerData hands out this same reference, and
        /// GetFilteredCustomerData replaces it on each call.
        /// </summary>
        private List<Customer> _customers;
                
        #region Constructors

        public CustomerData()
        {
            Populate();
        }

        #endregion

        #region Public Functions
        
        /// <summary>
        /// Cound of data items.
        /// </summary>
        /// <returns></returns>
        public int Count()
        {
            return _customers.Count;
        }
        
        #endregion

        #region private functions
        /// <summary>
        /// Populate the from the database.
        /// </summary>
        private void Populate()
        {
            _customers = CustomerDAO.GetCustomerDisplayData();
        }

        #endregion

        #region Get Data

        public List<Customer> GetCustomerData()
        {
            return _customers;
        }

        /// <summary>
        /// Expects at least eight entries, indexed as listed below; a shorter array that has any
        /// non-empty entry throws when the values are read.
        /// </summary>
        public List<Customer> GetFilteredCustomerData(string[] filter)
        {
            /* Filters are as follows:
             *  [0] = Number
             *  [1] = Name
             *  [2] = Address 1
             *  [3] = Address 2
             *  [4] = City
             *  [5] = State/Province
             *  [6] = Postal Code
             *  [7] = Country
             */

            Populate();
            
            // Starts from the freshly loaded list; each active field swaps retVal for a new,
            // narrower list, so _customers itself is never reduced.
            List<Customer> retVal = _customers;

            //temp list
            List<Customer> temp;

            // A null result from the load passes straight back to the caller.
            if (retVal == null) 
                 return retVal;

            //determine if filters are empty
            bool bEmpty = true;

            // The emptiness test uses untrimmed values, so an entry of only spaces counts as set,
            // yet it trims to empty below and is skipped, giving back the full list.
            foreach (string str in filter)
            {
                if (str != "")
                {
                    bEmpty = false;
                    break;
                }
            }

            // An empty filter array also lands here and returns the whole loaded list.
            if (bEmpty) 
                return _customers;

            string number = (filter[0]).Trim();
            string customer_name = (filter[1]).Trim();
            string address1 = (filter[2]).Trim();
            string address2 = (filter[3]).Trim();
            string city = (filter[4]).Trim();
            string state = (filter[5]).Trim();
            string postalcode = (filter[6]).Trim();
            string country = (filter[7]).Trim();
            
            //filters by number
            if (number != "" && retVal.Count > 0)
            {
                // Example: number "12" keeps IDs 1234 and 12A but drops 3120, since only the start
                // is compared and case is ignored.
                temp = new List<Customer>();
                foreach (Customer data in retVal)
                    if (data.CustomerID.StartsWith(number, StringComparison.OrdinalIgnoreCase))
                        temp.Add(data);

                retVal = temp;
            }

            //filters by name
            if (customer_name != "" && retVal.Count > 0)
            {
               // Filters chain as an AND: name is tested only against customers that passed the
               // number prefix, and once a step leaves no matches the Count check skips every
               // later field.
               temp = new List<Customer>();
               foreach (Customer data in retVal)
                    if (data.Name.StartsWith(customer_name, StringComparison.OrdinalIgnoreCase))
                        temp.Add(data);
               
                retVal = temp;
            }

            //filters by address1
            if (address1 != "" && retVal.Count > 0)
            {
               temp = new List<Customer>();
               foreach (Customer data in retVal)
                    if (data.Address1.StartsWith(address1, StringComparison.OrdinalIgnoreCase))
                        temp.Add(data);
               
                retVal = temp;
            }

            //filters by address2
            if (address2 != "" && retVal.Count > 0)
            {
               temp = new List<Customer>();
               foreach (Customer data in retVal)
                    if (data.Address2.StartsWith(address2, StringComparison.OrdinalIgnoreCase))
                        temp.Add(data);
               
                retVal = temp;
            }

            //filters by city
            if (city != "" && retVal.Count > 0)
            {
               // Trace: with number "12" and city "spr", customer 1234 in Springfield passes both
               // steps, while 1299 in Boston is dropped here.
               temp = new List<Customer>();
               foreach (Customer data in retVal)
                    if (data.City.StartsWith(city, StringComparison.OrdinalIgnoreCase))
                        temp.Add(data);
               
                retVal = temp;
            }

            //filters by state
            if (state != "" && retVal.Count > 0)
            {
               temp = new List<Customer>();
               foreach (Customer data in retVal)
                    if (data.StateProvince.StartsWith(state, StringComparison.OrdinalIgnoreCase))
                        temp.Add(data);

                retVal = temp;
            }

            //filters by postal code
            if (postalcode != "" && retVal.Count > 0)
            {
               temp = new List<Customer>();
               foreach (Customer data in retVal)
                    if (data.PostalCode.StartsWith(postalcode, StringComparison.OrdinalIgnoreCase))
                        temp.Add(data);

                retVal = temp;
            }

            //filters by country
            if (country != "" && retVal.Count > 0)
            {
               temp = new List<Customer>();
               foreach (Customer data in retVal)
                    if (data.Country.StartsWith(country, StringComparison.OrdinalIgnoreCase))
                        temp.Add(data);

                retVal = temp;
            }

            // This is a new list only if a trimmed field was non-empty and the loaded list had
            // entries; otherwise it is the loaded list itself.
            return retVal;

        }

        #endregion 
    }
}
