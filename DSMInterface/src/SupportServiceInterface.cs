using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Web.Services.Protocols;
using System.Xml;
using DSMUtilities;

namespace DSMInterface
{
    /// <summary>
    /// DSM's side of the DSM web service's sign-in: sets up and authenticates users, keeps their entry in
    /// config/DSMUsers.xml and their DRM file config/&lt;USER&gt;.xml, checks the connection, fetches DRM
    /// updates and writes the local activity log.
    /// </summary>
    public class SupportServiceInterface
    {
        private readonly SupportServiceProxy _service;
        private string _errorMessage = "";

        public SupportServiceInterface()
        {
            _service = new SupportServiceProxy();
            _service.Url = Utilities.ConfigurationData.DSMSERVICEURL;
            _service.Timeout = Utilities.ConfigurationData.InternalTimeout;
        }

        /// <summary>True when DSMUsers.xml holds the user and the user's DRM file exists.</summary>
        public bool IsSTMConfigured(string userName)
        {
            return !string.IsNullOrEmpty(userName) && UserInformation.FindUser(UserInformation.LoadUsers(), userName) != null
                && File.Exists(DRMFile(userName));
        }

        public UserInformation GetUserInformation(string userName)
        {
            return UserInformation.GetUserInformationFromXML(userName);
        }

        /// <summary>First setup of a Synerex user, checked against Active Directory by the service.</summary>
        public bool SetupSynerexUser(string technicianID, string activeDirectoryName, string password)
        {
            return SignIn(technicianID, () => _service.AuthenticateUser(technicianID, activeDirectoryName, password));
        }

        /// <summary>Setup of a non-Synerex user: the setup key sets the password.</summary>
        public bool SetupNonSynerexUser(string technicianID, string password, string setupKey)
        {
            return SignIn(technicianID, () => _service.SetupDistributor(technicianID, password, setupKey));
        }

        public bool AuthenticateNonMTUser(string technicianID, string password)
        {
            return SignIn(technicianID, () => _service.AuthenticateDistributor(technicianID, password));
        }

        public bool AuthenticateADUser(string technicianID, string activeDirectoryName, string password)
        {
            return SignIn(technicianID, () => _service.AuthenticateUser(technicianID, activeDirectoryName, password));
        }

        /// <summary>Why the last sign-in failed, as "CODE: text"; the panel shows the text AUTH_MESSAGE_&lt;CODE&gt;.</summary>
        public string GetErrorMessage()
        {
            return _errorMessage;
        }

        /// <summary>
        /// True when the user is set up here and the DSM web service serves one of the tools. An unreachable
        /// service throws WebException, an answer that is not SOAP InvalidOperationException and a fault
        /// SoapException, as the caller expects.
        /// </summary>
        public bool CheckConnectionStatusForTool(string userName, List<string> serviceTools)
        {
            bool connected = false;
            if (UserInformation.GetUserInformationFromXML(userName) == null)
            {
                return false;
            }
            foreach (string serviceTool in serviceTools ?? new List<string> { "DSM" })
            {
                connected |= _service.CheckConnectionStatus(serviceTool);
            }
            return connected;
        }

        /// <summary>Stamps the tool's LastAuthenticationDate in DSMUsers.xml with now.</summary>
        public void UpdateLastAuthentication(string userName, string serviceTool)
        {
            Utilities.UpdateUserDRMAttribute(userName, serviceTool, "LastAuthenticationDate", OADateNow());
        }

        /// <summary>Writes the DRM the service holds for the user; true when it differs from the file's.</summary>
        public bool DownloadDRMDataIfAvailable(string userName)
        {
            string drm = _service.GetUserDRM(userName);
            if (string.IsNullOrEmpty(drm) || (File.Exists(DRMFile(userName)) && Encryption.Decrypt(File.ReadAllText(DRMFile(userName))) == drm))
            {
                return false;
            }
            Utilities.WriteToFile(DRMFile(userName), Encryption.Encrypt(drm));
            return true;
        }

        public void WriteActivityLog(string serviceTool, string message, bool isError)
        {
            ARM.WriteActivity(serviceTool, message, "", isError);
        }

        public void WriteActivityLog(string serviceTool, string message, string area, bool isError)
        {
            ARM.WriteActivity(serviceTool, message, area, isError);
        }

        private static string DRMFile(string userName)
        {
            return Path.Combine(Utilities.GetConfigDirectory(), userName.ToUpper() + ".xml");
        }

        /// <summary>Now as an OLE Automation date with a "." separator, the form GetLastAuthenticationDate reads.</summary>
        private static string OADateNow()
        {
            return DateTime.Now.ToOADate().ToString().Replace(System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator, ".");
        }

        private bool SignIn(string technicianID, Func<AuthenticationResult> signIn)
        {
            AuthenticationResult result;
            try
            {
                result = signIn();
            }
            catch (Exception e) when (e is WebException || e is InvalidOperationException || e is SoapException)
            {
                _errorMessage = "NOCONNECTION: " + e.Message;
                return false;
            }

            if (!result.Authenticated)
            {
                _errorMessage = result.ErrorMessage;
                return false;
            }
            _errorMessage = "";
            Utilities.WriteToFile(DRMFile(technicianID), Encryption.Encrypt(result.DRM));
            SaveUser(technicianID);
            return true;
        }

        /// <summary>
        /// Puts the user first in DSMUsers.xml (DSM takes the first user as its user) and stamps
        /// LastAuthenticationDate on DSM and on every tool of the DRM. PastDueUsesLeft starts again from the
        /// DRM's PastDueUses when the DRM has one.
        /// </summary>
        private static void SaveUser(string technicianID)
        {
            XmlDocument users = UserInformation.LoadUsers();
            XmlElement user = UserInformation.FindUser(users, technicianID);
            if (user == null)
            {
                user = users.CreateElement("User");
                user.SetAttribute("technicianID", technicianID);
                user.AppendChild(users.CreateElement("ServiceTools"));
            }
            users["Users"].PrependChild(user);

            List<string> tools = Utilities.GetServiceToolsFromUserDRM(technicianID) ?? new List<string>();
            tools.Insert(0, "DSM");
            string now = OADateNow();
            foreach (string tool in tools)
            {
                SetToolValue(user, tool, "LastAuthenticationDate", now);
            }
            string pastDueUses = Utilities.GetDSMDataAttributeFromDRM(technicianID, "PastDueUses");
            if (pastDueUses != "")
            {
                SetToolValue(user, "DSM", "PastDueUsesLeft", pastDueUses);
            }
            Utilities.WriteToFile(UserInformation.UsersFile, Encryption.Encrypt(users.InnerXml));
        }

        /// <summary>Sets ServiceTools/ServiceTool[Name=tool]/name of the user, adding what is missing.</summary>
        private static void SetToolValue(XmlElement user, string tool, string name, string value)
        {
            XmlDocument xml = user.OwnerDocument;
            XmlElement toolNode = null;
            foreach (XmlNode item in user["ServiceTools"].ChildNodes)
            {
                if (item["Name"].InnerText.ToLower() == tool.ToLower())
                {
                    toolNode = (XmlElement)item;
                }
            }
            if (toolNode == null)
            {
                toolNode = xml.CreateElement("ServiceTool");
                toolNode.AppendChild(xml.CreateElement("Name")).InnerText = tool;
                user["ServiceTools"].AppendChild(toolNode);
            }
            if (toolNode[name] == null)
            {
                toolNode.AppendChild(xml.CreateElement(name));
            }
            toolNode[name].InnerText = value;
        }
    }
}
