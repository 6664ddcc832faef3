using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using DSMUtilities;

namespace DSMInterface
{
    /// <summary>
    /// A user set up on this machine: the entry in config/DSMUsers.xml and the user details of the DRM
    /// file config/&lt;USER&gt;.xml.
    /// </summary>
    public class UserInformation
    {
        public string TechnicianID { get; set; }
        public bool IsDistributor { get; set; }
        public string ActiveDirectoryName { get; set; }
        public List<Utilities.ServiceProvider> ServiceProviders { get; set; }
        /// <summary>DSM's LastTimeConnectedToServer; DateTime.MinValue when it never connected.</summary>
        public DateTime LastServerConnection { get; set; }

        /// <summary>
        /// Reads the user from DSMUsers.xml and the DRM; null when DSMUsers.xml does not hold the user.
        /// </summary>
        public static UserInformation GetUserInformationFromXML(string userName)
        {
            XmlElement node = string.IsNullOrEmpty(userName) ? null : FindUser(LoadUsers(), userName);
            if (node == null)
            {
                return null;
            }

            UserInformation user = new UserInformation();
            user.TechnicianID = node.Attributes["technicianID"].Value;
            bool isDistributor;
            user.IsDistributor = bool.TryParse(Utilities.GetUserAttributeFromDRM(userName, "IsDistributor"), out isDistributor) && isDistributor;
            string activeDirectoryName = Utilities.GetUserAttributeFromDRM(userName, "ActiveDirectoryName");
            user.ActiveDirectoryName = activeDirectoryName == "field not found" ? "" : activeDirectoryName;
            user.ServiceProviders = Utilities.GetServiceProvidersForUser(userName) ?? new List<Utilities.ServiceProvider>();

            user.LastServerConnection = DateTime.MinValue;
            string lastConnection = Utilities.GetUserAttribute(userName, "DSM", "LastTimeConnectedToServer");
            double oaDate;
            // Stored as an OLE Automation date with a "." separator, as GetLastAuthenticationDate reads it.
            if (double.TryParse(lastConnection.Replace(".", System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator), out oaDate))
            {
                user.LastServerConnection = DateTime.FromOADate(oaDate);
            }
            return user;
        }

        internal static string UsersFile
        {
            get { return Path.Combine(Utilities.GetConfigDirectory(), "DSMUsers.xml"); }
        }

        /// <summary>DSMUsers.xml decrypted; an empty Users document when there is no file.</summary>
        internal static XmlDocument LoadUsers()
        {
            XmlDocument xml = new XmlDocument();
            xml.InnerXml = File.Exists(UsersFile) ? Encryption.Decrypt(File.ReadAllText(UsersFile)) : "<Users />";
            return xml;
        }

        /// <summary>The user's element, matched on technicianID ignoring case as Utilities does; null when absent.</summary>
        internal static XmlElement FindUser(XmlDocument users, string technicianID)
        {
            foreach (XmlNode node in users["Users"].ChildNodes)
            {
                if (node.Attributes["technicianID"].Value.ToLower() == technicianID.ToLower())
                {
                    return (XmlElement)node;
                }
            }
            return null;
        }
    }
}
