namespace BelraTix.DMZServer
{
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="https://localhost/DSMService/")]
    public class SequenceNumberData
    {
        private int sequenceNumberField;
        
        private string serviceProviderIDField;
        
        private string serviceTerritoryField;

        private string serviceToolField;

        /// <remarks/>
        public int sequenceNumber
        {
            get
            {
                return this.sequenceNumberField;
            }
            set
            {
                this.sequenceNumberField = value;
            }
        }
        
        /// <remarks/>
        public string serviceProviderID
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
        
        /// <remarks/>
        public string serviceTerritory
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
        public string serviceTool
        {
            get
            {
                return this.serviceToolField;
            }
            set
            {
                this.serviceToolField = value;
            }
        }
    }
}
