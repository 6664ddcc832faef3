/*
 * Reads a user's DSM attributes through Utilities to decide auto-connect at startup, whether the
 * last authentication is still inside the allowed period, and how many past-due uses remain.
 */
using DSMUtilities;
using static DSMUtilities.Utilities;
using System;
using System.Data.SqlClient;

namespace BelraTix.Utility
{
    public class Authentication
    {

        public static Boolean CheckConnectOnStartup(String userName)
        {

            String value = Utilities.GetUserAttribute(userName, "DSM", "AutoConnect");
            Boolean autoConnect;
            // TryParse accepts only "true" or "false", in any case, so only an explicit "false"
            // turns auto-connect off.
            if (!Boolean.TryParse(value, out autoConnect))
            {
                // an error occurred - default to true
                autoConnect = true;
            }

            return autoConnect;
        }

        public static Boolean CheckAuthenticationPeriod(String userName)
        {
            Boolean expired = false;

            // An empty name skips the lookup and returns false, as does a user with no recorded
            // authentication date.
            if (userName.Length > 0)
            {
                DateTime? lastAuthenticationDate = Utilities.GetLastAuthenticationDate(userName, "DSM");

                if (lastAuthenticationDate != null)
                {
                    // Days counts whole days only: 47 hours gives 1, so with a period of 2 the
                    // method returns true, while 48 hours gives 2 and returns false.
                    TimeSpan difference = (DateTime.Now - (DateTime)lastAuthenticationDate);

                    int authenticationPeriod = Utilities.GetAuthenticationPeriod(userName);

                    if (authenticationPeriod == -1)
                        // infinite use - no need to authenticate
                        expired = true;

                    else if (difference.Days < authenticationPeriod)
                        expired = true;
                }
            }


            return expired;
        }

        public static int GetPastDueUses(String userName)
        {
            String uses = Utilities.GetUserAttribute(userName, "DSM", "PastDueUsesLeft");

            int result = 0;

            if (!Int32.TryParse(uses, out result))
            {
                result = -1; // infinite uses (error state)
            }

            return result;
        }
    }
}
