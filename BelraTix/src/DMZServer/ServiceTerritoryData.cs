namespace BelraTix.DMZServer
{
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="https://localhost/DSMService/")]
    public class ServiceTerritoryData
    {
        private string serviceTerritoryField;
        
        private string serviceProviderIDField;
        
        /// <remarks/>
        public string ServiceTerritory
        {
            get
            {
                return this.serviceTerritoryField;
            }
            set
            {
                this.serviceTerritoryField = value;
            }
        }
        
        /// <remarks/>
        public string ServiceProviderID
        {
            get
            {
                return this.serviceProviderIDField;
            }
            set
            {
                this.serviceProviderIDField = value;
            }
        }
    }
}
