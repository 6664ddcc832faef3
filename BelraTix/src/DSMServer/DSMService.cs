namespace BelraTix.DSMServer {
    using System.Diagnostics;
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    
    
    /// <remarks>
    /// Proxy of the DSM web service for the file transfers: the connection check and the lists of files, news and
    /// patches by sequence number (FileTransfer, DSMTransferUtilities).
    /// </remarks>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="DSMServiceSoap", Namespace="https://localhost/DSMService/")]
    public partial class DSMService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <remarks/>
        public DSMService() {
            this.Url = DSMUtilities.Utilities.ConfigurationData.DSMSERVICEURL;
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://localhost/DSMService/CheckConnectionStatus", RequestNamespace="https://localhost/DSMService/", ResponseNamespace="https://localhost/DSMService/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool CheckConnectionStatus(string serviceTool) {
            object[] results = this.Invoke("CheckConnectionStatus", new object[] {
                        serviceTool});
            return ((bool)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://localhost/DSMService/GetFilesAvailableForDownload", RequestNamespace="https://localhost/DSMService/", ResponseNamespace="https://localhost/DSMService/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public FileInformation[] GetFilesAvailableForDownload(string serviceTool, int sequenceNumber, SequenceNumberData[] sequenceNumbers) {
            object[] results = this.Invoke("GetFilesAvailableForDownload", new object[] {
                        serviceTool,
                        sequenceNumber,
                        sequenceNumbers});
            return ((FileInformation[])(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://localhost/DSMService/GetFileBySequenceNumber", RequestNamespace="https://localhost/DSMService/", ResponseNamespace="https://localhost/DSMService/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public FileInformation GetFileBySequenceNumber(int sequenceNumber) {
            object[] results = this.Invoke("GetFileBySequenceNumber", new object[] {
                        sequenceNumber});
            return ((FileInformation)(results[0]));
        }
    }
}
