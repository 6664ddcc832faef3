namespace BelraTix.DMZServer {
    using System.Diagnostics;
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    
    
    /// <remarks>
    /// Proxy of the DSM web service for the data transfers (DataTransfer, FileTransfer): manufacturers, customers,
    /// models, devices and the activity log by sequence number, and the records of uploaded files. It talks to
    /// DSMSERVICEURL, or to DMZURL when the internal server is out of reach (DSMTransferUtilities).
    /// </remarks>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="DSMServiceSoap", Namespace="https://localhost/DSMService/")]
    public partial class DSMService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <remarks/>
        public DSMService() {
            this.Url = DSMUtilities.Utilities.ConfigurationData.DMZURL;
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://localhost/DSMService/GetNumberOfManufacturers", RequestNamespace="https://localhost/DSMService/", ResponseNamespace="https://localhost/DSMService/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int GetNumberOfManufacturers(int sequenceNumber) {
            object[] results = this.Invoke("GetNumberOfManufacturers", new object[] {
                        sequenceNumber});
            return ((int)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://localhost/DSMService/GetManufacturerData", RequestNamespace="https://localhost/DSMService/", ResponseNamespace="https://localhost/DSMService/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public Manufacturer GetManufacturerData(int sequenceNumber) {
            object[] results = this.Invoke("GetManufacturerData", new object[] {
                        sequenceNumber});
            return ((Manufacturer)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://localhost/DSMService/GetNumberOfCustomers", RequestNamespace="https://localhost/DSMService/", ResponseNamespace="https://localhost/DSMService/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int GetNumberOfCustomers(SequenceNumberData[] sequenceNumbers) {
            object[] results = this.Invoke("GetNumberOfCustomers", new object[] {
                        sequenceNumbers});
            return ((int)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://localhost/DSMService/GetCustomerData", RequestNamespace="https://localhost/DSMService/", ResponseNamespace="https://localhost/DSMService/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public Customer GetCustomerData(SequenceNumberData[] sequenceNumbers) {
            object[] results = this.Invoke("GetCustomerData", new object[] {
                        sequenceNumbers});
            return ((Customer)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://localhost/DSMService/GetNumberOfModels", RequestNamespace="https://localhost/DSMService/", ResponseNamespace="https://localhost/DSMService/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int GetNumberOfModels(int sequenceNumber) {
            object[] results = this.Invoke("GetNumberOfModels", new object[] {
                        sequenceNumber});
            return ((int)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://localhost/DSMService/GetModelData", RequestNamespace="https://localhost/DSMService/", ResponseNamespace="https://localhost/DSMService/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public Model[] GetModelData(int sequenceNumber) {
            object[] results = this.Invoke("GetModelData", new object[] {
                        sequenceNumber});
            return ((Model[])(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://localhost/DSMService/GetNumberOfDevices", RequestNamespace="https://localhost/DSMService/", ResponseNamespace="https://localhost/DSMService/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int GetNumberOfDevices(SequenceNumberData[] sequenceNumbers) {
            object[] results = this.Invoke("GetNumberOfDevices", new object[] {
                        sequenceNumbers});
            return ((int)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://localhost/DSMService/GetDeviceData", RequestNamespace="https://localhost/DSMService/", ResponseNamespace="https://localhost/DSMService/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public Device GetDeviceData(SequenceNumberData[] sequenceNumbers) {
            object[] results = this.Invoke("GetDeviceData", new object[] {
                        sequenceNumbers});
            return ((Device)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://localhost/DSMService/SendManufacturer", RequestNamespace="https://localhost/DSMService/", ResponseNamespace="https://localhost/DSMService/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void SendManufacturer(string technicianID, Manufacturer manufacturer) {
            this.Invoke("SendManufacturer", new object[] {
                        technicianID,
                        manufacturer});
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://localhost/DSMService/SendCustomer", RequestNamespace="https://localhost/DSMService/", ResponseNamespace="https://localhost/DSMService/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void SendCustomer(string technicianID, Customer customer) {
            this.Invoke("SendCustomer", new object[] {
                        technicianID,
                        customer});
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://localhost/DSMService/SendModel", RequestNamespace="https://localhost/DSMService/", ResponseNamespace="https://localhost/DSMService/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void SendModel(string technicianID, Model model) {
            this.Invoke("SendModel", new object[] {
                        technicianID,
                        model});
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://localhost/DSMService/SendDevice", RequestNamespace="https://localhost/DSMService/", ResponseNamespace="https://localhost/DSMService/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string SendDevice(string technicianID, Device device) {
            object[] results = this.Invoke("SendDevice", new object[] {
                        technicianID,
                        device});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://localhost/DSMService/SendActivityLog", RequestNamespace="https://localhost/DSMService/", ResponseNamespace="https://localhost/DSMService/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void SendActivityLog(string technicianID, ActivityLog activityLog) {
            this.Invoke("SendActivityLog", new object[] {
                        technicianID,
                        activityLog});
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://localhost/DSMService/UpdateUserSoftwareInfo", RequestNamespace="https://localhost/DSMService/", ResponseNamespace="https://localhost/DSMService/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void UpdateUserSoftwareInfo(string technicianID, string serviceTool, string softwareVersionNumber) {
            this.Invoke("UpdateUserSoftwareInfo", new object[] {
                        technicianID,
                        serviceTool,
                        softwareVersionNumber});
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://localhost/DSMService/SetFileUploadData", RequestNamespace="https://localhost/DSMService/", ResponseNamespace="https://localhost/DSMService/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void SetFileUploadData(string technicianID, string fileName, string serviceTool) {
            this.Invoke("SetFileUploadData", new object[] {
                        technicianID,
                        fileName,
                        serviceTool});
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://localhost/DSMService/MakeUploadDataAvailableForDownload", RequestNamespace="https://localhost/DSMService/", ResponseNamespace="https://localhost/DSMService/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void MakeUploadDataAvailableForDownload(string technicianID, string fileName, string serviceTool, string relativePath) {
            this.Invoke("MakeUploadDataAvailableForDownload", new object[] {
                        technicianID,
                        fileName,
                        serviceTool,
                        relativePath});
        }
    }
}
