/*
 * Holds a device list loaded from DeviceDAO and narrows it with a string filter. The constructor
 * loads the list once, and GetFilteredDeviceData reloads it on every call. It then applies up to
 * six case-insensitive prefix filters in turn, each working on the result of the one before, so a
 * device is kept only if it matches every non-empty entry. DeviceViewer calls this from a worker
 * thread with the values of its filter row.
 */
using System;
using System.Collections.Generic;
using DSMInterface;
using System.Xml.Serialization;
using System.Windows.Forms;
using BelraTix.Data_Classes;
using DSMUtilities;

namespace BelraTix
{
    public class DeviceData
    {
        /// <summary>
        /// Each Populate call replaces this list rather than updating it. It holds whatever
        /// DeviceDAO returns; GetFilteredDeviceData treats a null list as having nothing to filter.
        /// </summary>
        private List<Device> _Devices;
       
        public DeviceData()
        {
            Populate();
        }

        public int Count()
        {
            return _Devices.Count;
        }

        private void Populate()
        {
            _Devices = DeviceDAO.GetDeviceData();
        }

        /// <summary>
        /// Returns the list held since the last load without reloading it. Callers get the same
        /// list instance, so changes they make to it are seen here too.
        /// </summary>
        public List<Device> GetDeviceData()
        {
            return _Devices;
        }

        /// <summary>
        /// Expects at least six entries, read by position: serial number, model name, customer ID,
        /// description, asset number, configuration. Further entries count only toward the empty
        /// check. Reloads first, so the result reflects the current DAO data.
        /// </summary>
        public List<Device> GetFilteredDeviceData(string[] filter)
        {
            Populate();
            List<Device> data = _Devices;
            if (data == null)
            {
                return data;
            }

            List<Device> filteredData = null;

            // Check the entire filter for an empty filter.  If so, just return the default list.
            bool emptyFilter = true;
            // Checks the raw entries, so an entry of only spaces counts as non-empty here but is
            // trimmed to "" below and then filters nothing. DeviceViewer's seventh entry "1" also
            // makes this false, but with the six fields empty no stage runs and the full list
            // comes back anyway.
            foreach (string filterValue in filter)
            {
                if (filterValue != "")
                {
                    emptyFilter = false;
                    break;
                }
            }

            if (emptyFilter)
                return _Devices;

            // Entries are trimmed, so " ab " is matched as the prefix "ab".
            string serialNumber = filter[0].Trim();
            string modelName = filter[1].Trim();
            string customerID = filter[2].Trim();
            string description = filter[3].Trim();
            string asset = filter[4].Trim();
            string configuration = filter[5].Trim();

            // Each stage builds a new list and replaces data, so the stages combine as AND, and
            // the Count check skips later stages once nothing is left. Example: serial "ab" keeps
            // "AB12" and "ab9" but drops "XAB1".
            if (serialNumber != "" && data.Count > 0)
            {
                filteredData = new List<Device>();
                foreach (Device device in data)
                {
                    if (device.SerialNumber.StartsWith(serialNumber, StringComparison.OrdinalIgnoreCase))
                        filteredData.Add(device);
                }
                data = filteredData;
            }

            if (modelName != "" && data.Count > 0)
            {
                filteredData = new List<Device>();
                foreach (Device device in data)
                {
                    if (device.ModelName.StartsWith(modelName, StringComparison.OrdinalIgnoreCase))
                        filteredData.Add(device);
                }
                data = filteredData;
            }

            if (customerID != "" && data.Count > 0)
            {
                filteredData = new List<Device>();
                foreach (Device device in data)
                {
                    if (device.CustomerID.StartsWith(customerID, StringComparison.OrdinalIgnoreCase))
                        filteredData.Add(device);
                }
                data = filteredData;
            }

            if (description != "" && data.Count > 0)
            {
                filteredData = new List<Device>();
                foreach (Device device in data)
                {
                    if (device.Description.StartsWith(description, StringComparison.OrdinalIgnoreCase))
                        filteredData.Add(device);
                }
                data = filteredData;
            }

            if(asset != "" && data.Count > 0)
            {
                filteredData = new List<Device>();
                foreach (Device device in data)
                {
                    if (device.AssetNumber.StartsWith(asset, StringComparison.OrdinalIgnoreCase))
                        filteredData.Add(device);
                }
                data = filteredData;
            }

            if (configuration != "" && data.Count > 0)
            {
                filteredData = new List<Device>();
                foreach (Device device in data)
                {
                    // Devices without configuration data can never match a configuration filter,
                    // so they are dropped.
                    if (device.ModelConfigurationWeighingData != null)
                    {
                        if (device.ModelConfigurationWeighingData.Configuration.StartsWith(configuration, StringComparison.OrdinalIgnoreCase))
                            filteredData.Add(device);
                    }
                }
                data = filteredData;
            }

            // This is either _Devices itself, when no stage ran, or the newest filtered list.
            return data;
        }
    }
}
