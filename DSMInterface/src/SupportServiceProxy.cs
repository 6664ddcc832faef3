namespace DSMInterface
{
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;

    /// <summary>
    /// Answer of the DSM web service's sign-in methods: the user's DRM when authenticated, otherwise an
    /// error message of the form "CODE: text".
    /// </summary>
    [XmlType(Namespace = "https://localhost/DSMService/")]
    public class AuthenticationResult
    {
        public bool Authenticated { get; set; }
        public string ErrorMessage { get; set; }
        public string DRM { get; set; }
    }

    /// <summary>
    /// Proxy of the DSM web service (DSMSERVICEURL) for the web methods SupportServiceInterface uses:
    /// the connection check, the sign-in of Synerex (Active Directory) and non-Synerex users, and the DRM.
    /// </summary>
    [System.ComponentModel.DesignerCategory("code")]
    [WebServiceBinding(Name = "DSMServiceSoap", Namespace = "https://localhost/DSMService/")]
    public class SupportServiceProxy : SoapHttpClientProtocol
    {
        private const string Ns = "https://localhost/DSMService/";

        [SoapDocumentMethod(Ns + "CheckConnectionStatus", RequestNamespace = Ns, ResponseNamespace = Ns, Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public bool CheckConnectionStatus(string serviceTool)
        {
            return (bool)Invoke("CheckConnectionStatus", new object[] { serviceTool })[0];
        }

        [SoapDocumentMethod(Ns + "AuthenticateUser", RequestNamespace = Ns, ResponseNamespace = Ns, Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public AuthenticationResult AuthenticateUser(string technicianID, string activeDirectoryName, string password)
        {
            return (AuthenticationResult)Invoke("AuthenticateUser", new object[] { technicianID, activeDirectoryName, password })[0];
        }

        [SoapDocumentMethod(Ns + "SetupDistributor", RequestNamespace = Ns, ResponseNamespace = Ns, Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public AuthenticationResult SetupDistributor(string technicianID, string password, string setupKey)
        {
            return (AuthenticationResult)Invoke("SetupDistributor", new object[] { technicianID, password, setupKey })[0];
        }

        [SoapDocumentMethod(Ns + "AuthenticateDistributor", RequestNamespace = Ns, ResponseNamespace = Ns, Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public AuthenticationResult AuthenticateDistributor(string technicianID, string password)
        {
            return (AuthenticationResult)Invoke("AuthenticateDistributor", new object[] { technicianID, password })[0];
        }

        /// <summary>The user's DRM as XML text; empty when the service does not know the user.</summary>
        [SoapDocumentMethod(Ns + "GetUserDRM", RequestNamespace = Ns, ResponseNamespace = Ns, Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public string GetUserDRM(string technicianID)
        {
            return (string)Invoke("GetUserDRM", new object[] { technicianID })[0];
        }
    }
}
