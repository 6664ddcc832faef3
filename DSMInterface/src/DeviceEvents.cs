using System;
using System.Collections.Generic;
using System.Data;
using DSMInterface.Utility;
using DSMUtilities;

namespace DSMInterface
{
    /// <summary>
    /// A service event a tool recorded on a device (a ServiceEvent row), kept until it has been
    /// sent to the server with the device.
    /// </summary>
    public class ServiceEvent
    {
        public string EventName { get; set; }
        public string File { get; set; }
        public DateTime TimeStamp { get; set; }
        public bool? Result { get; set; }
        public List<ServiceTask> ServiceTasks { get; set; }

        /// <summary>
        /// Removes the device's events and their tasks once they have been sent.
        /// </summary>
        public static void ClearServiceEvents(string customerID, string serialNumber)
        {
            object[] key = new object[] { "@CustomerID", customerID ?? "", "@SerialNumber", serialNumber ?? "" };
            DataAccessUtilities.Fill("delete from ServiceTask where ServiceEventID in (select ServiceEventID from ServiceEvent " +
                "where CustomerID = @CustomerID and SerialNumber = @SerialNumber);", key);
            DataAccessUtilities.Fill("delete from ServiceEvent where CustomerID = @CustomerID and SerialNumber = @SerialNumber;", key);
        }

        /// <summary>
        /// The device's events in the order they were recorded, each with its tasks (null for
        /// none); null when there are none.
        /// </summary>
        internal static List<ServiceEvent> GetServiceEvents(string customerID, string serialNumber)
        {
            List<ServiceEvent> events = null;
            DataTable dt = DataAccessUtilities.Fill("select ServiceEventID, EventName, [File], TimeStamp, Result from ServiceEvent " +
                "where CustomerID = @CustomerID and SerialNumber = @SerialNumber order by ServiceEventID;",
                "@CustomerID", customerID, "@SerialNumber", serialNumber);
            if (dt.Rows.Count > 0)
            {
                events = new List<ServiceEvent>();
                foreach (DataRow dr in dt.Rows)
                {
                    ServiceEvent serviceEvent = new ServiceEvent();
                    serviceEvent.EventName = Utilities.ConvertNullableToString(dr["EventName"]);
                    serviceEvent.File = Utilities.ConvertNullableToString(dr["File"]);
                    serviceEvent.TimeStamp = Convert.ToDateTime(dr["TimeStamp"]);
                    serviceEvent.Result = Utilities.ConvertNullableToBool(dr["Result"]);

                    DataTable tasks = DataAccessUtilities.Fill("select TaskName, TimeStamp, TimeSpan, Result from ServiceTask " +
                        "where ServiceEventID = @ServiceEventID order by ServiceTaskID;", "@ServiceEventID", Convert.ToInt32(dr["ServiceEventID"]));
                    if (tasks.Rows.Count > 0)
                    {
                        serviceEvent.ServiceTasks = new List<ServiceTask>();
                        foreach (DataRow tr in tasks.Rows)
                        {
                            ServiceTask task = new ServiceTask();
                            task.TaskName = Utilities.ConvertNullableToString(tr["TaskName"]);
                            task.TimeStamp = Convert.ToDateTime(tr["TimeStamp"]);
                            task.TimeSpan = Utilities.ConvertNullableToDateTime(tr["TimeSpan"]);
                            task.Result = Utilities.ConvertNullableToBool(tr["Result"]);
                            serviceEvent.ServiceTasks.Add(task);
                        }
                    }
                    events.Add(serviceEvent);
                }
            }
            return events;
        }
    }

    /// <summary>
    /// One task of a service event (a ServiceTask row).
    /// </summary>
    public class ServiceTask
    {
        public string TaskName { get; set; }
        public DateTime TimeStamp { get; set; }
        public DateTime? TimeSpan { get; set; }
        public bool? Result { get; set; }
    }
}
