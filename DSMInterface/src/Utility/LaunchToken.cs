using System;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;

namespace DSMInterface.Utility
{
    /// <summary>
    /// Launch argument handed to a service tool started from DSM.
    /// </summary>
    public static class LaunchToken
    {
        /// <summary>
        /// SHA-256 of the tool name and the launch minute in UTC (yyyyMMddHHmm), as 64 upper-case
        /// hex digits. The tool recomputes it from its own clock to see that DSM started it within
        /// that minute.
        /// </summary>
        public static string ComputeToken(DateTime time, string serviceTool)
        {
            string seed = (serviceTool ?? "").ToUpperInvariant() + "|" +
                time.ToUniversalTime().ToString("yyyyMMddHHmm", CultureInfo.InvariantCulture);

            StringBuilder token = new StringBuilder();
            using (SHA256 sha = SHA256.Create())
            {
                foreach (byte b in sha.ComputeHash(Encoding.UTF8.GetBytes(seed)))
                {
                    token.Append(b.ToString("X2"));
                }
            }
            return token.ToString();
        }
    }
}
