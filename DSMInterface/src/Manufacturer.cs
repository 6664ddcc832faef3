using System;
using System.Collections.Generic;
using System.Data;
using DSMInterface.Utility;

namespace DSMInterface
{
    /// <summary>
    /// A Manufacturer row, keyed by its name.
    /// </summary>
    public class Manufacturer
    {
        public string ManufacturerName { get; set; }
        public bool DataHasChanged { get; set; }
        public bool DataIsNew { get; set; }

        /// <summary>
        /// Stores a manufacturer that came down from the server: added when the name is new, and
        /// either way left unchanged and not new, so it is not sent back.
        /// </summary>
        public void AddUpdate()
        {
            DataTable dt = DataAccessUtilities.Fill("select ManufacturerID from Manufacturer where Manufacturer = @Manufacturer;",
                "@Manufacturer", ManufacturerName);
            if (dt.Rows.Count > 0)
            {
                UpdateChangedFlag(ManufacturerName);
            }
            else
            {
                DataAccessUtilities.Fill("insert into Manufacturer(Manufacturer, DataHasChanged, DataIsNew) values(@Manufacturer, 0, 0);",
                    "@Manufacturer", ManufacturerName);
            }
        }

        /// <summary>
        /// Manufacturers added or changed locally; null when there are none.
        /// </summary>
        public static List<Manufacturer> GetChangedManufacturers()
        {
            List<Manufacturer> manufacturers = null;
            DataTable dt = DataAccessUtilities.Fill("select Manufacturer, DataHasChanged, DataIsNew from Manufacturer where DataHasChanged = 1 or DataIsNew = 1;");
            if (dt.Rows.Count > 0)
            {
                manufacturers = new List<Manufacturer>();
                foreach (DataRow dr in dt.Rows)
                {
                    Manufacturer manufacturer = new Manufacturer();
                    manufacturer.ManufacturerName = dr["Manufacturer"].ToString();
                    manufacturer.DataHasChanged = Convert.ToBoolean(dr["DataHasChanged"]);
                    manufacturer.DataIsNew = Convert.ToBoolean(dr["DataIsNew"]);
                    manufacturers.Add(manufacturer);
                }
            }
            return manufacturers;
        }

        /// <summary>
        /// Marks the manufacturer as sent: neither changed nor new.
        /// </summary>
        public static void UpdateChangedFlag(string manufacturerName)
        {
            DataAccessUtilities.Fill("update Manufacturer set DataHasChanged = 0, DataIsNew = 0 where Manufacturer = @Manufacturer;",
                "@Manufacturer", manufacturerName ?? "");
        }
    }
}
