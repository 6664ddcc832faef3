using System;
using System.Collections.Generic;
using System.Data;
using DSMInterface.Utility;
using DSMUtilities;

namespace DSMInterface
{
    /// <summary>
    /// An ActivityLog row: what DSM and the tools did, errors included, until it is sent to the
    /// server.
    /// </summary>
    public class ActivityLog
    {
        public string ServiceTool { get; set; }
        public string Message { get; set; }
        public string AreaOccurred { get; set; }
        public DateTime TimeStamp { get; set; }
        public bool IsError { get; set; }

        /// <summary>
        /// The row the entry was read from.
        /// </summary>
        internal int ActivityLogID;

        /// <summary>
        /// All entries, oldest first; null when the log is empty.
        /// </summary>
        public static List<ActivityLog> GetActivityLogs()
        {
            List<ActivityLog> activities = null;
            DataTable dt = DataAccessUtilities.Fill("select ActivityLogID, ServiceTool, Message, AreaOccurred, TimeStamp, IsError from ActivityLog order by ActivityLogID;");
            if (dt.Rows.Count > 0)
            {
                activities = new List<ActivityLog>();
                foreach (DataRow dr in dt.Rows)
                {
                    ActivityLog activity = new ActivityLog();
                    activity.ActivityLogID = Convert.ToInt32(dr["ActivityLogID"]);
                    activity.ServiceTool = Utilities.ConvertNullableToString(dr["ServiceTool"]);
                    activity.Message = Utilities.ConvertNullableToString(dr["Message"]);
                    activity.AreaOccurred = Utilities.ConvertNullableToString(dr["AreaOccurred"]);
                    activity.TimeStamp = Convert.ToDateTime(dr["TimeStamp"]);
                    activity.IsError = Convert.ToBoolean(dr["IsError"]);
                    activities.Add(activity);
                }
            }
            return activities;
        }

        /// <summary>
        /// Removes the given entries, read by GetActivityLogs, once they have been sent; entries
        /// written since stay.
        /// </summary>
        public static void ClearActivityLog(List<ActivityLog> activities)
        {
            foreach (ActivityLog activity in activities)
            {
                DataAccessUtilities.Fill("delete from ActivityLog where ActivityLogID = @ActivityLogID;", "@ActivityLogID", activity.ActivityLogID);
            }
        }
    }
}
