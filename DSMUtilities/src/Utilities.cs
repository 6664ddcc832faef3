using System;
using System.Collections;
using System.Data;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using System.Globalization;
using Microsoft.Win32;
using System.Collections.Generic;



namespace DSMUtilities
{
    public class Utilities
    {
        #region Data Structures

        public struct ServiceProvider
        {
            public string ServiceProviderID;
            public string ServiceTerritory;
        }
        public enum DSMQueueTasks
        {
            GetConnectionStatus=1,
            StartDSMPollingService=2,
            DownloadFile=3,
            ShowGUI = 4
        }
        public struct KeyValuePair
        {
            public string Name;
            public string Value;
        }

        public class DeleteData
        {
            public string Type;
            public List<KeyValuePair> Keyes;
        }

        public struct MSMQFileData
        {
            public string serviceTool;
            public string localDirectory;
            public string serverPath;
        }

        public class DSMConfigurationData {
            private string _DMZURL;
            private string _DSMSERVICEURL;
            private string _AuthenticationUser;
            private string _AuthenticationPassword;
            private string _FileUploadSite;
            private string _FileShareSite;
            private string _DSMConnectionString;
            private string _responseQueue;
            private string _requestQueue;
            private string _STMPath;
            private string _UserName;
            private int _InternalTimeout;
            private int _ExternalTimeout;
            private bool _IsFTBuild;
            private string _ApplicationName;
            private string _registryPath;

            /// <summary>
            /// The file name is relative, so it is resolved against the current directory.
            /// _registryPath is only read here, so each call reads and decrypts the file again.
            /// Throws FileNotFoundException when the file is absent.
            /// </summary>
            public string GetDSMRegistryPath()
            {
                if (_registryPath != null)
                {
                    return _registryPath;
                }
                else
                {
                    string registryConfigFile = "regpath.dat";
                    string registryPath = "";
                    if (File.Exists(registryConfigFile))
                    {
                        TextReader tr = new StreamReader(registryConfigFile);
                        registryPath = Encryption.Decrypt(tr.ReadLine());
                        tr.Close();
                    }
                    else
                    {
                        throw (new FileNotFoundException("Registry configuration file not found."));
                    }
                    return registryPath;
                }
            }      
            /// <summary>
            /// Checks only that the v3.5 setup key is present, not any value inside it.
            /// </summary>
            public static bool DoesNET35FrameworkExist()
            {
                RegistryKey netFramework35Key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\NET Framework Setup\NDP\v3.5");
                if (netFramework35Key == null)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }            

            /// <summary>
            /// Loads every setting from the encrypted DSMConfig.xml in the config directory. If the
            /// file is missing, all XML-backed fields stay at null or 0, so every property access
            /// tries to load again. A missing element throws NullReferenceException, and a bad
            /// number or boolean throws FormatException.
            /// </summary>
            private void PopulateConfigurationData()
            {
                string configFileName = "DSMConfig";
                string xmlFilePath = "";
                XmlDocument xml = new XmlDocument();
                // _STMPath must be set before GetDSMUserName and GetConfigDirectory run. Both read
                // ConfigurationData.STMPath, and with _STMPath still null that property would call
                // back into this method.
                _STMPath = Utilities.GetSTMPath();
                _UserName = Utilities.GetDSMUserName();
                xmlFilePath = Path.Combine(Utilities.GetConfigDirectory(), configFileName + ".xml");
                if (File.Exists(xmlFilePath))
                {
                    TextReader tr = new StreamReader(xmlFilePath);
                    xml.InnerXml = Encryption.Decrypt(tr.ReadToEnd());
                    tr.Close();

                    XmlElement root = xml["Config"];
                    _DMZURL = root["DMZURL"].InnerText;
                    _DSMSERVICEURL = root["DSMSERVICEURL"].InnerText;
                    _AuthenticationUser = root["AuthenticationUser"].InnerText;
                    _AuthenticationPassword = root["AuthenticationPassword"].InnerText;
                    _FileUploadSite = root["FileUploadSite"].InnerText;
                    _FileShareSite = root["FileShareSite"].InnerText;
                    _DSMConnectionString = root["DSMConnection"].InnerText;
                    _responseQueue = root["responseQueue"].InnerText;
                    _requestQueue = root["requestQueue"].InnerText;                   
                    _InternalTimeout = Convert.ToInt32(root["InternalTimeout"].InnerText);
                    _ExternalTimeout = Convert.ToInt32(root["ExternalTimeout"].InnerText);
                    // Only "True" or "False" in any letter case parse. Anything else throws.
                    _IsFTBuild = Boolean.Parse(root["IsFTBuild"].InnerText);
                    _ApplicationName = root["ApplicationName"].InnerText;
                }
            }
            /// <summary>
            /// Does not trigger loading. It stays false until another property has caused
            /// PopulateConfigurationData to run.
            /// </summary>
            public bool IsFTBuild
            {
                get
                {
                    return _IsFTBuild;
                }
            }
            public string ApplicationName
            {
                get
                {
                    if (_ApplicationName == null)
                    {
                        PopulateConfigurationData();
                    }
                    return _ApplicationName;
                }
            }
            public string DMZURL
            {
                get
                {
                    if (_DMZURL == null)
                    {
                        PopulateConfigurationData();
                    }
                    return _DMZURL;
                }
            }
            public string DSMSERVICEURL
            {
                get
                {
                    if (_DSMSERVICEURL == null)
                    {
                        PopulateConfigurationData();
                    }
                    return _DSMSERVICEURL;
                }
            }
            public string AuthenticationUser
            {
                get
                {
                    if (_AuthenticationUser == null)
                    {
                        PopulateConfigurationData();
                    }
                    return _AuthenticationUser;
                }
            }
            public string AuthenticationPassword
            {
                get
                {
                    if (_AuthenticationPassword == null)
                    {
                        PopulateConfigurationData();
                    }
                    return _AuthenticationPassword;
                }
            }
            public string FileUploadSite
            {
                get
                {
                    if (_FileUploadSite == null)
                    {
                        PopulateConfigurationData();
                    }
                    return _FileUploadSite;
                }
            }
            public string FileShareSite
            {
                get
                {
                    if (_FileShareSite == null)
                    {
                        PopulateConfigurationData();
                    }
                    return _FileShareSite;
                }
            }
            public string DSMConnectionString
            {
                get
                {
                    if (_DSMConnectionString == null)
                    {
                        PopulateConfigurationData();
                    }
                    return _DSMConnectionString;
                }
            }
            public string responseQueue
            {
                get
                {
                    if (_responseQueue == null)
                    {
                        PopulateConfigurationData();
                    }
                    return _responseQueue;
                }
            }
            public string requestQueue
            {
                get
                {
                    if (_requestQueue == null)
                    {
                        PopulateConfigurationData();
                    }
                    return _requestQueue;
                }
            }
            public string STMPath
            {
                get
                {
                    if (_STMPath == null)
                    {
                        PopulateConfigurationData();
                    }
                    return _STMPath;
                }
            }
            public string UserName
            {
                get
                {
                    if (_UserName == null)
                    {
                        PopulateConfigurationData();
                    }
                    else if(_UserName == "")
                    {
                        _UserName = Utilities.GetDSMUserName();
                    }
                    return _UserName;
                }
            }
            public int InternalTimeout
            {
                get
                {
                    // 0 counts as not loaded, so a configured value of 0 makes every access
                    // re-read the file.
                    if (_InternalTimeout == 0)
                    {
                        PopulateConfigurationData();
                    }
                    return _InternalTimeout;
                }
            }
            public int ExternalTimeout
            {
                get
                {
                    if (_ExternalTimeout == 0)
                    {
                        PopulateConfigurationData();
                    }
                    return _ExternalTimeout;
                }
            }
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Single shared instance. GetSTMPath and the Get...Directory helpers all go through it, so
        /// every path depends on its registry lookup.
        /// </summary>
        public static DSMConfigurationData ConfigurationData = new DSMConfigurationData();

        private const string configLocation = "Config\\";
        private const string _softwareVersion = "2.0.4.5";
        public static string SoftwareVersion
        {
            get { return _softwareVersion; }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Date part uses the current culture's short date, to match GetDateFormat. Time parts are
        /// not zero-padded: 9:05:03 becomes "9:5:3". Seconds are the finest unit kept.
        /// </summary>
        public static string GetFormattedSQLDateTime(DateTime dt)
        {
            return dt.ToShortDateString() + " " + dt.Hour + ":" + dt.Minute + ":" + dt.Second;
        }
        /// <summary>
        /// Builds a SET DATEFORMAT prefix from the first letter of each part of the current
        /// culture's short date pattern. For example, "M/d/yyyy" with separator "/" gives "SET
        /// DATEFORMAT MDY ". The trailing space lets it be put directly in front of a statement.
        /// The pattern must split into at least three parts, each non-empty after trimming, or an
        /// exception is thrown.
        /// </summary>
        public static string GetDateFormat()
        {
            string sqlDateFormat = "SET DATEFORMAT ";
            string dateTimeSeparator = DateTimeFormatInfo.CurrentInfo.DateSeparator;
            // Some cultures use a separator with spaces, such as ". ". Trimming keeps the split
            // from leaving leading blanks. A separator that is only whitespace is kept as it is.
            if (dateTimeSeparator.Trim().Length > 0)
                dateTimeSeparator = dateTimeSeparator.Trim();
            string[] parsedFormat = CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern.Split(dateTimeSeparator.ToCharArray());
            sqlDateFormat += parsedFormat[0].Trim().Substring(0,1).ToUpper();
            sqlDateFormat += parsedFormat[1].Trim().Substring(0,1).ToUpper();
            sqlDateFormat += parsedFormat[2].Trim().Substring(0,1).ToUpper();
            sqlDateFormat += " ";
            return sqlDateFormat;
        }
        public static string GetConfigDirectory()
        {
            return Path.Combine(ConfigurationData.STMPath,"config");
        }
        public static string GetResultDirectory()
        {
            return Path.Combine(ConfigurationData.STMPath,"result");
        }
        public static string GetPatchDirectory()
        {
            return Path.Combine(ConfigurationData.STMPath, "patch");
        }
        public static string GetSetupDirectory()
        {
            return Path.Combine(ConfigurationData.STMPath, "setup");
        }
        /// <summary>
        /// Reads STMPath under HKEY_CURRENT_USER at the key named in regpath.dat. If the key or the
        /// value is absent or empty, the current working directory is used instead.
        /// </summary>
        public static string GetSTMPath()
        {
            string stmPathValue = "";
            RegistryKey dsmRegKey = Registry.CurrentUser.OpenSubKey(ConfigurationData.GetDSMRegistryPath());
            if (dsmRegKey == null)
            {
                stmPathValue = Directory.GetCurrentDirectory();
            }
            else
            {
                stmPathValue = (string)dsmRegKey.GetValue("STMPath");
                dsmRegKey.Close();
                if (stmPathValue == null || stmPathValue.Length == 0)
                {
                    stmPathValue = Directory.GetCurrentDirectory();
                }
            }

            return stmPathValue;
        }
        public static void UpdateFileTransferAttribute(string serviceTool, string nodeName, string nodeValue)
        {
            string fileName = "FileTransferConfig";
            string fullPath = "";
            bool successOnFirstAttempt = true;
            XmlDocument xml = new XmlDocument();
            fullPath = Path.Combine(GetConfigDirectory(), fileName + ".xml");
            if (File.Exists(fullPath))
            {
                TextReader tr = new StreamReader(fullPath);
                xml.InnerXml = Encryption.Decrypt(tr.ReadToEnd());
                tr.Close();

                bool toolFound = false;
                foreach (XmlNode node in xml["ServiceTools"].ChildNodes)
                {
                    if (node.Attributes["name"].Value.ToLower() == serviceTool.ToLower())
                    {
                        toolFound = true;
                        bool elementExists = true;
                        XmlElement element = node[nodeName];
                        if (element == null)
                        {
                            elementExists = false;
                            element = xml.CreateElement(nodeName);
                        }
                        element.InnerText = nodeValue;
                        if (!elementExists)
                        {
                            node.AppendChild(element);
                        }
                    }
                }
                if (!toolFound)
                {
                    AddServiceToolToFileTransferConfig(serviceTool);
                    // Runs again now that the tool's element exists. That inner call writes the
                    // file, so successOnFirstAttempt is cleared so this call does not save its
                    // older document over it.
                    UpdateFileTransferAttribute(serviceTool, nodeName, nodeValue);
                    successOnFirstAttempt = false;
                }
            }
            else
            {
                CreateFileTransferConfig();
                // Same as above: the newly created file is filled by the inner call, and this
                // call's empty document must not be written.
                UpdateFileTransferAttribute(serviceTool, nodeName, nodeValue);
                successOnFirstAttempt = false;
            }
            if (successOnFirstAttempt)
            {
                string encryptedData = Encryption.Encrypt(xml.InnerXml);
                WriteToFile(fullPath, encryptedData);
            }
        }

        public static void UpdateOutOfSequenceFiles(List<int> lstSequenceNumbers)
        {
            string fileName = "FileTransferConfig";
            string fullPath = "";
            bool successOnFirstAttempt = true;
            XmlDocument xml = new XmlDocument();
            fullPath = Path.Combine(GetConfigDirectory(), fileName + ".xml");
            if (File.Exists(fullPath))
            {
                TextReader tr = new StreamReader(fullPath);
                xml.InnerXml = Encryption.Decrypt(tr.ReadToEnd());
                tr.Close();

                foreach (XmlNode node in xml["ServiceTools"].ChildNodes)
                {
                    if (node.Attributes["name"].Value.ToUpper() == "DASHBOARD")
                    {
                        // Only the old OutOfSequenceFiles is replaced; every other child of
                        // DASHBOARD, such as UploadQueue or DeleteData, stays. An empty list
                        // leaves an empty OutOfSequenceFiles element.
                        if (node["OutOfSequenceFiles"] != null)
                            node.RemoveChild(node["OutOfSequenceFiles"]);
                        XmlElement element = xml.CreateElement("OutOfSequenceFiles");
                        foreach (int sequenceNumber in lstSequenceNumbers)
                        {
                            XmlNode seqNode = xml.CreateElement("SequenceNumber");
                            XmlText seqNumValue = xml.CreateTextNode(sequenceNumber.ToString());
                            seqNode.AppendChild(seqNumValue);
                            element.AppendChild(seqNode);
                        }
                        node.AppendChild(element);
                        break;
                    }
                }
            }
            else
            {
                CreateFileTransferConfig();
                // The recursive call does the write, so this call skips its own save of the empty
                // document.
                UpdateOutOfSequenceFiles(lstSequenceNumbers);
                successOnFirstAttempt = false;
            }
            if (successOnFirstAttempt)
            {
                string encryptedData = Encryption.Encrypt(xml.InnerXml);
                WriteToFile(fullPath, encryptedData);
            }
        }

        public static List<int> GetOutOfSequenceFiles()
        {
            string fileName = "FileTransferConfig";
            string fullPath = "";
            List<int> lstSequenceNumbers = new List<int>();
            XmlDocument xml = new XmlDocument();
            fullPath = Path.Combine(GetConfigDirectory(), fileName + ".xml");
            if (File.Exists(fullPath))
            {
                TextReader tr = new StreamReader(fullPath);
                xml.InnerXml = Encryption.Decrypt(tr.ReadToEnd());
                tr.Close();

                foreach (XmlNode node in xml["ServiceTools"].ChildNodes)
                {
                    if (node.Attributes["name"].Value.ToUpper() == "DASHBOARD")
                    {
                        XmlElement element = node["OutOfSequenceFiles"];
                        if (element != null)
                        {
                            foreach (XmlNode item in element.ChildNodes)
                            {
                                lstSequenceNumbers.Add(Convert.ToInt32(item.InnerText));
                            }
                        }
                    }
                    // This break sits outside the name check, so only the first ServiceTool child
                    // is examined. CreateFileTransferConfig makes DASHBOARD that first child.
                    break;
                }
            }
            return lstSequenceNumbers;
        }

        /// <summary>
        /// Tool names match case-insensitively. Returns "" when the file, tool or element is
        /// missing.
        /// </summary>
        public static string GetFileTransferAttribute(string serviceTool, string nodeName)
        {
            string toolValue = "";
            string fileName = "FileTransferConfig";
            string fullPath = "";
            XmlDocument xml = new XmlDocument();
            fullPath = Path.Combine(GetConfigDirectory(), fileName + ".xml");
            if (File.Exists(fullPath))
            {
                TextReader tr = new StreamReader(fullPath);
                xml.InnerXml = Encryption.Decrypt(tr.ReadToEnd());
                tr.Close();

                foreach (XmlNode node in xml["ServiceTools"].ChildNodes)
                {
                    if (node.Attributes["name"].Value.ToLower() == serviceTool.ToLower())
                    {
                        XmlElement item = node[nodeName];
                        if (item != null)
                        {
                            toolValue = item.InnerText;
                            return toolValue;
                        }
                    }
                }
            }
            return toolValue;
        }

        /// <summary>
        /// Reads from the per-technician DRM file named after the upper-cased ID. Returns "" when
        /// the file is absent or UserDetails has no children, and the literal "field not found"
        /// when the attribute element is missing. Callers can tell the two apart.
        /// </summary>
        public static string GetUserAttributeFromDRM(string technicianID, string attributeName)
        {
            string nodeValue = "";
            string fileName = technicianID.ToUpper();
            XmlDocument xml = new XmlDocument();
            string fullPath = Path.Combine(GetConfigDirectory(), fileName + ".xml");
            if (File.Exists(fullPath))
            {
                TextReader tr = new StreamReader(fullPath);
                xml.InnerXml = Encryption.Decrypt(tr.ReadToEnd());
                tr.Close();

                XmlNode root = xml["DRM"];
                XmlNode userDetailsNode = root["UserDetails"];
                if (userDetailsNode.ChildNodes.Count > 0)
                {
                    try
                    {
                        nodeValue = userDetailsNode[attributeName].InnerText;
                    }
                    catch (NullReferenceException exc)
                    {
                        nodeValue = "field not found";
                    }
                }
            }
            return nodeValue;
        }

        /// <summary>
        /// When several tools match, the last one wins. A missing ConfigurationSettings or
        /// attribute throws NullReferenceException.
        /// </summary>
        public static string GetApplicationAttributeFromDRM(string technicianID, string serviceTool, string attributeName)
        {
            string nodeValue = "";
            string fileName = technicianID.ToUpper();
            XmlDocument xml = new XmlDocument();
            string fullPath = Path.Combine(GetConfigDirectory(), fileName + ".xml");
            if (File.Exists(fullPath))
            {
                TextReader tr = new StreamReader(fullPath);
                xml.InnerXml = Encryption.Decrypt(tr.ReadToEnd());
                tr.Close();

                XmlNode root = xml["DRM"];
                XmlNode tools = root["ApplicationSettings"];
                foreach (XmlNode node in tools.ChildNodes)
                {
                    if (node.Attributes["Name"].Value.ToUpper() == serviceTool.ToUpper())
                    {
                        XmlNode configurationSettings = node["ConfigurationSettings"];
                        nodeValue = configurationSettings[attributeName].InnerText;
                    }
                }
            }
            return nodeValue;
        }

        /// <summary>
        /// A missing DSMData node or attribute both yield "".
        /// </summary>
        public static string GetDSMDataAttributeFromDRM(string technicianID, string attributeName)
        {
            string nodeValue = "";
            string fileName = technicianID.ToUpper();
            XmlDocument xml = new XmlDocument();
            string fullPath = Path.Combine(GetConfigDirectory(), fileName + ".xml");
            if (File.Exists(fullPath))
            {
                TextReader tr = new StreamReader(fullPath);
                xml.InnerXml = Encryption.Decrypt(tr.ReadToEnd());
                tr.Close();

                XmlNode root = xml["DRM"];
                XmlNode dsmDataNode = root["DSMData"];
                try
                {
                    nodeValue = dsmDataNode[attributeName].InnerText;
                }
                catch (NullReferenceException exc)
                {
                    nodeValue = "";
                }

            }
            return nodeValue;
        }

        /// <summary>
        /// Returns null when the user, tool or element is absent, or when the value cannot be read
        /// as a date.
        /// </summary>
        public static DateTime? GetLastAuthenticationDate(string technicianID, string serviceTool)
        {
            DateTime? lastAuthenticationDate = null;
            string authDate = GetUserAttribute(technicianID, serviceTool, "LastAuthenticationDate");
            if (authDate != "")
            {
                try
                {
                    // The stored value is an OLE Automation date as a number, for example
                    // "39500.5", meaning half a day past midnight. The "." is swapped for the
                    // culture's decimal separator so the text parses on cultures that use a comma.
                    double tempDate = Convert.ToDouble(authDate.Replace(".", System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator));  // workaround for Vista/french ? bug
                    lastAuthenticationDate = DateTime.FromOADate(tempDate);
                }
                catch (Exception ex)
                {
                    lastAuthenticationDate = null;
                }
            }
            return lastAuthenticationDate;
        }
        /// <summary>
        /// Technician, tool and element names are matched case-insensitively. Returns "" when any
        /// of them is missing. The first match found is returned.
        /// </summary>
        public static string GetUserAttribute(string technicianID, string serviceTool, string nodeName)
        {
            string toolValue = "";
            string fileName = "DSMUsers";
            string fullPath = "";
            XmlDocument xml = new XmlDocument();
            fullPath = Path.Combine(GetConfigDirectory(), fileName + ".xml");
            if (File.Exists(fullPath))
            {
                TextReader tr = new StreamReader(fullPath);
                xml.InnerXml = Encryption.Decrypt(tr.ReadToEnd());
                tr.Close();

                XmlElement root = xml["Users"];
                foreach (XmlNode node in root)
                {
                    if (node.Attributes["technicianID"].Value.ToLower() == technicianID.ToLower())
                    {
                        foreach (XmlNode item in node["ServiceTools"].ChildNodes)
                        {
                            if (item["Name"].InnerText.ToLower() == serviceTool.ToLower())
                            {
                                XmlElement element = item[nodeName];
                                if (element != null)
                                {
                                    toolValue = element.InnerText;
                                    return toolValue;
                                }
                            }
                        }

                    }
                }

            }
            return toolValue;
        }
        
        /// <summary>
        /// Returns null rather than an empty list when the file is absent or lists no tools.
        /// </summary>
        public static List<string> GetServiceToolsFromUserDRM(string technicianID)
        {
            List<string> lstServiceTools = null;
            string fileName = technicianID.ToUpper();
            XmlDocument xml = new XmlDocument();
            string fullPath = Path.Combine(GetConfigDirectory(), fileName + ".xml");
            if (File.Exists(fullPath))
            {
                TextReader tr = new StreamReader(fullPath);
                xml.InnerXml = Encryption.Decrypt(tr.ReadToEnd());
                tr.Close();

                XmlNode root = xml["DRM"];
                XmlNode tools = root["ApplicationSettings"];
                foreach (XmlNode node in tools.ChildNodes)
                {
                    if (lstServiceTools == null)
                    {
                        lstServiceTools = new List<string>();
                    }
                    lstServiceTools.Add(node.Attributes["Name"].Value);
                }
            }
            return lstServiceTools;
        }

        /// <summary>
        /// True when any user has a LastAuthenticationDate element for the tool. Users are matched
        /// by tool name only, not by technician.
        /// </summary>
        public static bool IsServiceToolConfigured(string serviceTool)
        {
            bool configured = false;
            string fileName = "DSMUsers";
            string fullPath = "";
            XmlDocument xml = new XmlDocument();
            fullPath = Path.Combine(GetConfigDirectory(), fileName + ".xml");
            if (File.Exists(fullPath))
            {
                TextReader tr = new StreamReader(fullPath);
                xml.InnerXml = Encryption.Decrypt(tr.ReadToEnd());
                tr.Close();

                XmlElement root = xml["Users"];
                foreach (XmlNode node in root)
                {
                    if (!configured)
                    {
                        foreach (XmlNode item in node["ServiceTools"].ChildNodes)
                        {
                            if (item["Name"].InnerText.ToLower() == serviceTool.ToLower())
                            {
                                XmlElement element = item["LastAuthenticationDate"];
                                if (element != null)
                                {
                                    configured = true;
                                    break;
                                }
                            }
                        }

                    }
                    else
                    {
                        break;
                    }
                }

            }
            return configured;
        }
        /// <summary>
        /// Creates the element under the matching tool when it is missing. If the technician or
        /// tool is absent, the file is still rewritten with no changes. Nothing happens when
        /// DSMUsers.xml does not exist.
        /// </summary>
        public static void UpdateUserDRMAttribute(string technicianID, string serviceTool, string nodeName, string nodeValue)
        {
            string fileName = "DSMUsers";
            string fullPath = "";
            XmlDocument xml = new XmlDocument();
            fullPath = Path.Combine(GetConfigDirectory(), fileName + ".xml");
            if (File.Exists(fullPath))
            {
                TextReader tr = new StreamReader(fullPath);
                xml.InnerXml = Encryption.Decrypt(tr.ReadToEnd());
                tr.Close();

                XmlElement root = xml["Users"];
                foreach (XmlNode node in root)
                {
                    if (node.Attributes["technicianID"].Value.ToLower() == technicianID.ToLower())
                    {
                        foreach (XmlNode item in node["ServiceTools"].ChildNodes)
                        {
                            if (item["Name"].InnerText.ToLower() == serviceTool.ToLower())
                            {
                                bool elementExists = true;
                                XmlElement element = item[nodeName];
                                if (element == null)
                                {
                                    element = xml.CreateElement(nodeName);
                                    elementExists = false;
                                }
                                element.InnerText = nodeValue;
                                if (!elementExists)
                                {
                                    item.AppendChild(element);
                                }
                            }
                        }
                    }
                }
                string encryptedData = Encryption.Encrypt(xml.InnerXml);
                WriteToFile(fullPath, encryptedData);
            }
        }

        /// <summary>
        /// Returns the first technicianID that is not empty, or "" when there is none or the file
        /// is absent.
        /// </summary>
        public static string GetDSMUserName()
        {
            string userName = "";
            string fileName = "DSMUsers";
            string fullPath = "";
            XmlDocument xml = new XmlDocument();
            fullPath = Path.Combine(GetConfigDirectory(), fileName + ".xml");
            if (File.Exists(fullPath))
            {
                TextReader tr = new StreamReader(fullPath);
                xml.InnerXml = Encryption.Decrypt(tr.ReadToEnd());
                tr.Close();

                XmlElement root = xml["Users"];
                foreach (XmlNode node in root)
                {
                    if (node.Attributes["technicianID"].Value.Length > 0)
                    {
                        userName = node.Attributes["technicianID"].Value;
                        break;
                    }
                }

            }
            return userName;
        }

        /// <summary>
        /// Passing null for serviceTool scans every tool and gathers the providers of all of them,
        /// each once. Returns null when none are found. With a tool name, the loop ends at the
        /// first matching tool.
        /// </summary>
        public static List<ServiceProvider> GetServiceProvidersForUser(string userName, string serviceTool)
        {
            List<ServiceProvider> lstSPs = null;
            string fileName = userName.ToUpper();
            XmlDocument xml = new XmlDocument();
            string fullPath = Path.Combine(GetConfigDirectory(), fileName + ".xml");
            if (File.Exists(fullPath))
            {
                TextReader tr = new StreamReader(fullPath);
                xml.InnerXml = Encryption.Decrypt(tr.ReadToEnd());
                tr.Close();

                XmlNode root = xml["DRM"];
                XmlNode tools = root["ApplicationSettings"];
                foreach (XmlNode node in tools.ChildNodes)
                {
                    if (serviceTool != null && node.Attributes["Name"].Value.ToUpper() != serviceTool.ToUpper())
                        continue;
                    XmlNode configurationSettings = node["ConfigurationSettings"];
                    // An absent ServiceProviders element or an empty one leaves the result as it
                    // was.
                    if (configurationSettings["ServiceProviders"] != null && configurationSettings["ServiceProviders"].ChildNodes.Count > 0)
                    {
                        if (lstSPs == null)
                            lstSPs = new List<ServiceProvider>();
                        foreach (XmlNode item in configurationSettings["ServiceProviders"].ChildNodes)
                        {
                            ServiceProvider sp = new ServiceProvider();
                            sp.ServiceProviderID = item["ServiceProviderID"].InnerText;
                            sp.ServiceTerritory = item["ServiceTerritory"].InnerText;
                            if (!lstSPs.Contains(sp))
                                lstSPs.Add(sp);
                        }
                    }
                    if (serviceTool != null)
                        break;
                }
            }
            return lstSPs;
        }

        public static List<ServiceProvider> GetServiceProvidersForUser(string userName)
        {
            return Utilities.GetServiceProvidersForUser(userName, null);
        }

        /// <summary>
        /// The new file holds only a DASHBOARD tool, as the first child. The DASHBOARD-only readers
        /// and writers depend on that node, and GetOutOfSequenceFiles reads only the first child.
        /// Any existing file is overwritten.
        /// </summary>
        public static void CreateFileTransferConfig()
        {
            XmlDocument newConfigDoc = new XmlDocument();
            XmlDeclaration xmldecl_Config = newConfigDoc.CreateXmlDeclaration("1.0", "utf-8", null);
            newConfigDoc.InsertBefore(xmldecl_Config, newConfigDoc.DocumentElement);
            XmlElement root_Config = newConfigDoc.CreateElement("ServiceTools");
            XmlElement tool = newConfigDoc.CreateElement("ServiceTool");
            XmlAttribute nameAttribute = newConfigDoc.CreateAttribute("name");
            nameAttribute.Value = "DASHBOARD";
            tool.Attributes.Append(nameAttribute);               
            root_Config.AppendChild(tool);
            newConfigDoc.AppendChild(root_Config);
            string fileName = "FileTransferConfig";
            string fullPath = "";
            fullPath = Path.Combine(GetConfigDirectory(), fileName + ".xml");
            string encryptedData = Encryption.Encrypt(newConfigDoc.InnerXml);
            WriteToFile(fullPath, encryptedData);
        }
        /// <summary>
        /// Appends a tool without checking for an existing one with the same name.
        /// </summary>
        public static void AddServiceToolToFileTransferConfig(string serviceTool)
        {
            string fileName = "FileTransferConfig";
            string fullPath = "";
            XmlDocument xml = new XmlDocument();
            fullPath = Path.Combine(GetConfigDirectory(), fileName + ".xml");
            if (File.Exists(fullPath))
            {
                TextReader tr = new StreamReader(fullPath);
                xml.InnerXml = Encryption.Decrypt(tr.ReadToEnd());
                tr.Close();

                XmlElement tool = xml.CreateElement("ServiceTool");
                XmlAttribute nameAttribute = xml.CreateAttribute("name");
                nameAttribute.Value = serviceTool;
                tool.Attributes.Append(nameAttribute);
                xml["ServiceTools"].AppendChild(tool);
            }
            string encryptedData = Encryption.Encrypt(xml.InnerXml);
            WriteToFile(fullPath, encryptedData);
        }

        /// <summary>
        /// Returns null when the file, the tool or its UploadQueue is absent. The node belongs to a
        /// document that is not saved, so changes to it are not persisted.
        /// </summary>
        public static XmlNode GetUploadQueueXML(string serviceToolName)
        {
            XmlNode nodeFound = null;
            string fileName = "FileTransferConfig";
            string fullPath = "";
            XmlDocument xml = new XmlDocument();
            fullPath = Path.Combine(GetConfigDirectory(), fileName + ".xml");
            if (File.Exists(fullPath))
            {
                TextReader tr = new StreamReader(fullPath);
                xml.InnerXml = Encryption.Decrypt(tr.ReadToEnd());
                tr.Close();

                XmlNodeList nodes = xml["ServiceTools"].ChildNodes;
                foreach (XmlNode node in nodes)
                {
                    if (node.Attributes["name"].Value.ToLower() == serviceToolName.ToLower())
                    {
                        nodeFound = node["UploadQueue"];
                        break;
                    }
                }
            }
            return nodeFound;
        }

        public static bool ClearFileFromUploadQueue(string serviceToolName, string uploadFileName)
        {
            bool success = false;
            string fileName = "FileTransferConfig";
            string fullPath = "";
            XmlDocument xml = new XmlDocument();
            fullPath = Path.Combine(GetConfigDirectory(), fileName + ".xml");
            if (File.Exists(fullPath))
            {
                TextReader tr = new StreamReader(fullPath);
                xml.InnerXml = Encryption.Decrypt(tr.ReadToEnd());
                tr.Close();

                XmlNodeList nodes = xml["ServiceTools"].ChildNodes;
                foreach (XmlNode node in nodes)
                {
                    if (node.Attributes["name"].Value.ToLower() == serviceToolName.ToLower())
                    {
                        XmlNode uploadQueueNode = node["UploadQueue"];
                        if (uploadQueueNode != null)
                        {
                            foreach (XmlNode uploadNode in uploadQueueNode.ChildNodes)
                            {
                                if (uploadNode.Attributes["name"].Value.ToLower() == uploadFileName.ToLower())
                                {
                                    // Removing a child changes ChildNodes, which is being
                                    // enumerated, so the loop breaks straight after. Only the
                                    // first matching file is removed.
                                    uploadQueueNode.RemoveChild(uploadNode);
                                    success = true;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            // The file is rewritten only when something was removed.
            if (success)
            {
                WriteToFile(fullPath, Encryption.Encrypt(xml.InnerXml));
            }
            return success;
        }

        /// <summary>
        /// Each line is read as "tool=path". A line with no '=' throws IndexOutOfRangeException,
        /// and a repeated tool name throws ArgumentException. Any text after a second '=' is
        /// dropped. Returns null when the file is absent or empty.
        /// </summary>
        public static Hashtable GetServiceToolInstallPaths()
        {
            Hashtable hashServiceTools = null;
            string fileName = Path.Combine(GetConfigDirectory(), "install paths.ini");
            if (File.Exists(fileName))
            {
                hashServiceTools = new Hashtable();
                // Closed also when a malformed line throws.
                using (TextReader tr = new StreamReader(fileName))
                {
                    string serviceToolLine = "";
                    while ((serviceToolLine = tr.ReadLine()) != null)
                    {
                        string serviceTool = serviceToolLine.Split('=')[0];
                        string serviceToolPath = serviceToolLine.Split('=')[1];
                        hashServiceTools.Add(serviceTool, serviceToolPath);
                    }
                }
                if (hashServiceTools.Count == 0)
                {
                    hashServiceTools = null;
                }
            }
            return hashServiceTools;
        }        

        /// <summary>
        /// Writes plain XML, not encrypted, and overwrites any existing file.
        /// </summary>
        public static void SaveObjectAsXML(string fileName, Type objectType, object obj)
        {
            XmlSerializer serializer = new XmlSerializer(objectType);
            TextWriter writer = new StreamWriter(fileName);
            serializer.Serialize(writer, obj);
            writer.Close();
        }

        /// <summary>
        /// Writes an unencrypted document that holds only a root element named className. That
        /// matches the default root XmlSerializer uses for a type of that name.
        /// </summary>
        public static void SaveEmptyObject(string fileName, string className)
        {
            XmlDocument xmlObject = new XmlDocument();
            XmlDeclaration declaration = xmlObject.CreateXmlDeclaration("1.0", "utf-8", null);
            XmlElement root = xmlObject.CreateElement(className);
            xmlObject.InsertBefore(declaration, xmlObject.DocumentElement);
            xmlObject.AppendChild(root);
            xmlObject.Save(fileName);
        }

        /// <summary>
        /// Splits on the last backslash, only when it is past index 1. "C:\a\b.txt" gives "b.txt",
        /// while "\b.txt" is returned whole.
        /// </summary>
        public static string GetFileName(string fullPath)
        {
            string fileName = "";
            if (fullPath.LastIndexOf("\\") > 1)
            {
                fileName = fullPath.Substring((fullPath.LastIndexOf("\\") + 1));
            }
            else
            {
                fileName = fullPath;
            }
            return fileName;
        }
        /// <summary>
        /// Same rule as GetFileName: "C:\a\b.txt" gives "C:\a", and a path with no usable backslash
        /// gives "".
        /// </summary>
        public static string GetFilePath(string fullPath)
        {
            string filePath = "";
            if (fullPath.LastIndexOf("\\") > 1)
            {
                filePath = fullPath.Substring(0, (fullPath.LastIndexOf("\\")));
            }
            else
            {
                filePath = "";
            }
            return filePath;
        }
        /// <summary>
        /// Includes the dot: "b.txt" gives ".txt". A name whose only dot is at index 0, such as
        /// ".cfg", gives "".
        /// </summary>
        public static string GetFileExtension(string fileName)
        {
            string fileExt = "";
            if (fileName.LastIndexOf(".") > 0)
            {
                fileExt = fileName.Substring(fileName.LastIndexOf("."));
            }
            else
            {
                fileExt = "";
            }
            return fileExt;
        }

        /// <summary>
        /// Only DBNull maps to null. A real null reaches Convert, which turns it into 0 for
        /// decimals.
        /// </summary>
        public static decimal? ConvertNullableToDecimal(object obj)
        {
            decimal? formattedValue = null;
            if (obj != System.DBNull.Value)
            {
                formattedValue = Convert.ToDecimal(obj);
            }
            return formattedValue;
        }

        /// <summary>
        /// DBNull gives null. Any other value, a real null included, goes to ToString.
        /// </summary>
        public static string ConvertNullableToString(object obj)
        {
            string formattedValue = null;
            if (obj != System.DBNull.Value)
            {
                formattedValue = obj.ToString();
            }
            return formattedValue;
        }

        /// <summary>
        /// With returnNull false, DBNull gives "" instead of null.
        /// </summary>
        public static string ConvertNullableToString(object obj, bool returnNull)
        {
            string formattedValue = null;
            if (returnNull == false)
            {
                formattedValue = "";
            }
            if (obj != System.DBNull.Value)
            {
                formattedValue = obj.ToString();
            }
            return formattedValue;
        }

        public static DateTime? ConvertNullableToDateTime(object obj)
        {
            DateTime? formattedValue = null;
            if (obj != System.DBNull.Value)
            {
                formattedValue = Convert.ToDateTime(obj);
            }
            return formattedValue;
        }

        public static int? ConvertNullableToInt(object obj)
        {
            int? formattedValue = null;
            if (obj != System.DBNull.Value)
            {
                formattedValue = Convert.ToInt32(obj);
            }
            return formattedValue;
        }

        public static bool? ConvertNullableToBool(object obj)
        {
            bool? formattedValue = null;
            if (obj != System.DBNull.Value)
            {
                formattedValue = Convert.ToBoolean(obj);
            }
            return formattedValue;
        }

        /// <summary>
        /// Returns the smallest AuthenticationPeriod among all tools except DSM, or -1 when the
        /// file is absent or no tool has an integer value. For example, tools with 30 and 14 give
        /// 14.
        /// </summary>
        public static int GetAuthenticationPeriod(string userName)
        {
            int authenticationPeriod = -1;
            string authenticationPeriodValue = "";
            string fileName = userName.ToUpper();
            XmlDocument xml = new XmlDocument();
            string fullPath = Path.Combine(GetConfigDirectory(), fileName + ".xml");
            if (File.Exists(fullPath))
            {
                TextReader tr = new StreamReader(fullPath);
                xml.InnerXml = Encryption.Decrypt(tr.ReadToEnd());
                tr.Close();

                XmlNode root = xml["DRM"];
                XmlNode tools = root["ApplicationSettings"];
                foreach (XmlNode node in tools.ChildNodes)
                {

                    // The tool name comes from the first attribute by position, not by the "Name"
                    // attribute the other DRM readers use.
                    string serviceTool = node.Attributes[0].Value;
                    if (serviceTool == "DSM")
                        continue;

                    XmlNode nodes = node["ConfigurationSettings"];
                    // A tool without ConfigurationSettings or AuthenticationPeriod throws
                    // NullReferenceException. A non-numeric value is skipped.
                    authenticationPeriodValue = nodes["AuthenticationPeriod"].InnerText;
                    int tempAuthPeriod = Int32.MaxValue;
                    bool validIntValue = Int32.TryParse(authenticationPeriodValue, out tempAuthPeriod);
                    if (validIntValue)
                    {
                        if (authenticationPeriod == -1)
                        {
                            authenticationPeriod = tempAuthPeriod;
                        }
                        else if (tempAuthPeriod < authenticationPeriod)
                        {
                            authenticationPeriod = tempAuthPeriod;
                        }
                    }
                }
            }
            return authenticationPeriod;
        }

        /// <summary>
        /// Sets PastDueUsesLeft on the technician's DSM tool entry. It first adds a DSM entry when
        /// the technician has none. Nothing happens when the technician is absent, though the file
        /// is still rewritten.
        /// </summary>
        public static void SetPastDueUses(string technicianID, int usesLeft)
        {
            string fileName = "DSMUsers.xml";
            string fullPath = "";
            XmlDocument xml = new XmlDocument();
            fullPath = fullPath = Path.Combine(GetConfigDirectory(), fileName);
            if (File.Exists(fullPath))
            {
                TextReader tr = new StreamReader(fullPath);
                xml.InnerXml = Encryption.Decrypt(tr.ReadToEnd());
                tr.Close();

                XmlElement root = xml["Users"];
                foreach (XmlNode node in root)
                {
                    if (node.Attributes["technicianID"].Value.ToLower() == technicianID.ToLower())
                    {
                        var found = false;
                        foreach (XmlNode item in node["ServiceTools"].ChildNodes)
                        {
                            if (item["Name"].InnerText.ToLower() == "dsm")
                            {
                                if (item["PastDueUsesLeft"] != null)
                                    item["PastDueUsesLeft"].InnerText = usesLeft.ToString();
                                else
                                {
                                    var usesLeftNode = xml.CreateElement("PastDueUsesLeft");
                                    usesLeftNode.InnerText = usesLeft.ToString();
                                    item.AppendChild(usesLeftNode);

                                }
                                found = true;
                            }
                        }
                        if (!found)
                        {
                            var serviceToolNode = xml.CreateElement("ServiceTool");
                            var serviceToolName = xml.CreateElement("Name");
                            var usesLeftNode = xml.CreateElement("PastDueUsesLeft");
                            serviceToolName.InnerText = "DSM";
                            usesLeftNode.InnerText = usesLeft.ToString();
                            serviceToolNode.AppendChild(serviceToolName);
                            serviceToolNode.AppendChild(usesLeftNode);

                            node["ServiceTools"].AppendChild(serviceToolNode);
                            break;
                        }
                    }
                }
                string encryptedData = Encryption.Encrypt(xml.InnerXml);
                WriteToFile(fullPath, encryptedData);
            }

        }

        /// <summary>
        /// Only the DASHBOARD tool's DeleteData is checked. An empty DeleteData element counts as
        /// nothing to delete.
        /// </summary>
        public static bool DataToDeleteExists()
        {
            bool dataToDeleteExists = false;
            string fileName = "FileTransferConfig";
            string fullPath = "";
            XmlDocument xml = new XmlDocument();
            fullPath = Path.Combine(GetConfigDirectory(), fileName + ".xml");
            if (File.Exists(fullPath))
            {
                TextReader tr = new StreamReader(fullPath);
                xml.InnerXml = Encryption.Decrypt(tr.ReadToEnd());
                tr.Close();

                foreach (XmlNode node in xml["ServiceTools"].ChildNodes)
                {
                    if (node.Attributes["name"].Value.ToUpper() == "DASHBOARD")
                    {
                        XmlElement deleteItems = node["DeleteData"];
                        if (deleteItems != null && deleteItems.ChildNodes.Count > 0)
                        {
                            dataToDeleteExists = true;
                            break;
                        }
                    }
                }
            }
            return dataToDeleteExists;
        }

        /// <summary>
        /// Delete items live under DASHBOARD only. If the file is missing, it is created first and
        /// the call is repeated.
        /// </summary>
        public static void AddNodeToDeleteQueue(DeleteData deleteItem)
        {
            string fileName = "FileTransferConfig";
            string fullPath = "";
            bool successOnFirstAttempt = true;
            XmlDocument xml = new XmlDocument();
            fullPath = Path.Combine(GetConfigDirectory(), fileName + ".xml");
            if (File.Exists(fullPath))
            {
                TextReader tr = new StreamReader(fullPath);
                xml.InnerXml = Encryption.Decrypt(tr.ReadToEnd());
                tr.Close();

                foreach (XmlNode node in xml["ServiceTools"].ChildNodes)
                {
                    if (node.Attributes["name"].Value.ToUpper() == "DASHBOARD")
                    {
                        XmlElement deleteItems = node["DeleteData"];
                        bool created = false;
                        bool isValidDelete = false;
                        // A newly created DeleteData element always takes the item. An existing
                        // one takes it unless the same delete (type and key values) is already
                        // queued; then the method returns without writing.
                        if (deleteItems == null)
                        {
                            deleteItems = xml.CreateElement("DeleteData");
                            created = true;
                            isValidDelete = true;
                        }
                        else
                        {
                            isValidDelete = true;
                            foreach(XmlNode item in deleteItems.ChildNodes)
                            {                                
                                if (item["Type"].InnerText == deleteItem.Type)
                                {
                                    bool sameKeys = true;
                                    foreach (XmlNode key in item["Keyes"].ChildNodes)
                                    {
                                        foreach(KeyValuePair passedKey in deleteItem.Keyes)
                                        {
                                            if (key["Name"].InnerText == passedKey.Name)
                                            {
                                                if (key["Value"].InnerText != passedKey.Value)
                                                {
                                                    sameKeys = false;
                                                }
                                            }
                                        }
                                    }
                                    if (sameKeys)
                                        isValidDelete = false;
                                }
                            }
                        }

                        if (isValidDelete)
                        {
                            //Create delete item
                            XmlElement itemNode = xml.CreateElement("DeleteItem");
                            XmlElement keysNode = xml.CreateElement("Keyes");
                            XmlElement typeNode = xml.CreateElement("Type");
                            typeNode.InnerText = deleteItem.Type;
                            foreach (KeyValuePair item in deleteItem.Keyes)
                            {
                                XmlElement keyNode = xml.CreateElement("Key");
                                XmlElement nameNode = xml.CreateElement("Name");
                                XmlElement valueNode = xml.CreateElement("Value");
                                nameNode.InnerText = item.Name;
                                valueNode.InnerText = item.Value;
                                keyNode.AppendChild(nameNode);
                                keyNode.AppendChild(valueNode);
                                keysNode.AppendChild(keyNode);
                            }
                            itemNode.AppendChild(typeNode);
                            itemNode.AppendChild(keysNode);
                            deleteItems.AppendChild(itemNode);
                            if (created)
                            {
                                // The new DeleteData element is attached only after it is filled,
                                // and only when it did not exist before.
                                node.AppendChild(deleteItems);
                            }
                        }
                        else
                        {
                            return;
                        }
                        break;
                    }
                }
            }
            else
            {
                CreateFileTransferConfig();
                // The recursive call writes the file; this call must not save its empty document
                // afterwards.
                AddNodeToDeleteQueue(deleteItem);
                successOnFirstAttempt = false;
            }
            if (successOnFirstAttempt)
            {
                string encryptedData = Encryption.Encrypt(xml.InnerXml);
                WriteToFile(fullPath, encryptedData);
            }
        }

        /// <summary>
        /// Takes the first user node whatever its ID. An empty Users element throws.
        /// </summary>
        public static string GetFirstUser()
        {
            string userName = "";
            string fullPath = Path.Combine(GetConfigDirectory(), "DSMUsers.xml");
            if (File.Exists(fullPath))
            {
                TextReader tr = new StreamReader(fullPath);
                XmlDocument xml = new XmlDocument();
                xml.InnerXml = Encryption.Decrypt(tr.ReadToEnd());
                tr.Close();
                XmlElement root = xml["Users"];
                userName = root.ChildNodes[0].Attributes["technicianID"].Value;
            }
            return userName;
        }

        /// <summary>
        /// Returns null when there is nothing queued. A DASHBOARD node without DeleteData throws
        /// NullReferenceException, so DataToDeleteExists is the check for that case.
        /// </summary>
        public static List<DeleteData> GetDeleteDataItems()
        {
            List<DeleteData> deleteDataItems = null;
            string fileName = "FileTransferConfig";
            string fullPath = "";
            XmlDocument xml = new XmlDocument();
            fullPath = Path.Combine(GetConfigDirectory(), fileName + ".xml");
            if (File.Exists(fullPath))
            {
                TextReader tr = new StreamReader(fullPath);
                xml.InnerXml = Encryption.Decrypt(tr.ReadToEnd());
                tr.Close();

                foreach (XmlNode node in xml["ServiceTools"].ChildNodes)
                {
                    if (node.Attributes["name"].Value.ToUpper() == "DASHBOARD")
                    {
                        XmlElement deleteItems = node["DeleteData"];
                        if (deleteItems.ChildNodes.Count > 0)
                        {
                            deleteDataItems = new List<DeleteData>();
                            foreach (XmlNode item in deleteItems.ChildNodes)
                            {
                                DeleteData data = new DeleteData();
                                data.Type = item["Type"].InnerText;
                                data.Keyes = new List<KeyValuePair>();
                                foreach (XmlNode key in item["Keyes"].ChildNodes)
                                {
                                    KeyValuePair keyVal = new KeyValuePair();
                                    keyVal.Name = key["Name"].InnerText;
                                    keyVal.Value = key["Value"].InnerText;
                                    data.Keyes.Add(keyVal);
                                }
                                deleteDataItems.Add(data);
                            }
                        }
                        break;
                    }
                }
            }
            return deleteDataItems;
        }

        /// <summary>
        /// Clears one queued delete once it has run: the first DASHBOARD DeleteItem with the same
        /// type and key values (in the order GetDeleteDataItems read them) is removed.
        /// </summary>
        public static void RemoveNodeFromDeleteQueue(DeleteData deleteItem)
        {
            XmlDocument xml = new XmlDocument();
            string fullPath = Path.Combine(GetConfigDirectory(), "FileTransferConfig.xml");
            if (File.Exists(fullPath))
            {
                TextReader tr = new StreamReader(fullPath);
                xml.InnerXml = Encryption.Decrypt(tr.ReadToEnd());
                tr.Close();

                foreach (XmlNode node in xml["ServiceTools"].ChildNodes)
                {
                    if (node.Attributes["name"].Value.ToUpper() == "DASHBOARD" && node["DeleteData"] != null)
                    {
                        foreach (XmlNode item in node["DeleteData"].ChildNodes)
                        {
                            XmlNodeList keys = item["Keyes"].ChildNodes;
                            bool same = item["Type"].InnerText == deleteItem.Type && keys.Count == deleteItem.Keyes.Count;
                            for (int i = 0; same && i < keys.Count; i++)
                            {
                                same = keys[i]["Name"].InnerText == deleteItem.Keyes[i].Name && keys[i]["Value"].InnerText == deleteItem.Keyes[i].Value;
                            }
                            if (same)
                            {
                                node["DeleteData"].RemoveChild(item);
                                WriteToFile(fullPath, Encryption.Encrypt(xml.InnerXml));
                                return;
                            }
                        }
                    }
                }
            }
        }

        //Writes the encrypted data into file written with Lazy logic (retry) to avoid IO Exception
        public static void WriteToFile(string fileName, String data)
        {            
            bool success = false;
            TextWriter tw = null;
            int sleepTime = 50; // start at 50 and give up once it reaches 1000
            while (!success && sleepTime < 1000)
            {
                try
                {
                    tw = new StreamWriter(fileName);
                    tw.Write(data);
                    success = true;
                }
                catch (IOException iex)
                {
                    System.Threading.Thread.Sleep(50);
                    sleepTime += 50;
                }
                finally
                { 
                    // Closing on every attempt flushes the data on success and releases the handle
                    // before the next try.
                    if(tw != null)
                    {
                        tw.Close();
                    }
                }
            }
            
            if (!success && sleepTime >= 1000)
            {
                throw new IOException("Unable to write to file:"+ fileName);
            }
        }

        #endregion
    }
}
