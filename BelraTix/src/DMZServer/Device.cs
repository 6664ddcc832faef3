namespace BelraTix.DMZServer
{
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="https://localhost/DSMService/")]
    public class Device
    {
        private string customerIDField;
        
        private string serialNumberField;
        
        private string modelNameField;
        
        private string manufacturerField;
        
        private string descriptionField;
        
        private string assetNumberField;
        
        private string modelTypeField;
        
        private System.Nullable<int> configurationIDField;
        
        private int pendingOrderField;
        
        private string technicianIDField;
        
        private System.DateTime changeDateField;
        
        private int sequenceNumberField;
        
        private bool deletedField;
        
        private bool dataHasChangedField;
        
        private bool dataIsNewField;
        
        private DeviceConfigurationWeighing configurationWeighingField;
        
        private ServiceEvent[] serviceEventsField;
        
        private ModelConfigurationWeighingKeyFields modelConfigurationWeighingDataField;
        
        private ServiceTerritoryData[] serviceProvidersField;
        
        /// <remarks/>
        public string CustomerID
        {
            get
            {
                return this.customerIDField;
            }
            set
            {
                this.customerIDField = value;
            }
        }
        
        /// <remarks/>
        public string SerialNumber
        {
            get
            {
                return this.serialNumberField;
            }
            set
            {
                this.serialNumberField = value;
            }
        }
        
        /// <remarks/>
        public string ModelName
        {
            get
            {
                return this.modelNameField;
            }
            set
            {
                this.modelNameField = value;
            }
        }
        
        /// <remarks/>
        public string Manufacturer
        {
            get
            {
                return this.manufacturerField;
            }
            set
            {
                this.manufacturerField = value;
            }
        }
        
        /// <remarks/>
        public string Description
        {
            get
            {
                return this.descriptionField;
            }
            set
            {
                this.descriptionField = value;
            }
        }
        
        /// <remarks/>
        public string AssetNumber
        {
            get
            {
                return this.assetNumberField;
            }
            set
            {
                this.assetNumberField = value;
            }
        }
        
        /// <remarks/>
        public string ModelType
        {
            get
            {
                return this.modelTypeField;
            }
            set
            {
                this.modelTypeField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public System.Nullable<int> ConfigurationID
        {
            get
            {
                return this.configurationIDField;
            }
            set
            {
                this.configurationIDField = value;
            }
        }
        
        /// <remarks/>
        public int PendingOrder
        {
            get
            {
                return this.pendingOrderField;
            }
            set
            {
                this.pendingOrderField = value;
            }
        }
        
        /// <remarks/>
        public string TechnicianID
        {
            get
            {
                return this.technicianIDField;
            }
            set
            {
                this.technicianIDField = value;
            }
        }
        
        /// <remarks/>
        public System.DateTime ChangeDate
        {
            get
            {
                return this.changeDateField;
            }
            set
            {
                this.changeDateField = value;
            }
        }
        
        /// <remarks/>
        public int SequenceNumber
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
        public bool Deleted
        {
            get
            {
                return this.deletedField;
            }
            set
            {
                this.deletedField = value;
            }
        }
        
        /// <remarks/>
        public bool DataHasChanged
        {
            get
            {
                return this.dataHasChangedField;
            }
            set
            {
                this.dataHasChangedField = value;
            }
        }
        
        /// <remarks/>
        public bool DataIsNew
        {
            get
            {
                return this.dataIsNewField;
            }
            set
            {
                this.dataIsNewField = value;
            }
        }
        
        /// <remarks/>
        public DeviceConfigurationWeighing ConfigurationWeighing
        {
            get
            {
                return this.configurationWeighingField;
            }
            set
            {
                this.configurationWeighingField = value;
            }
        }
        
        /// <remarks/>
        public ServiceEvent[] ServiceEvents
        {
            get
            {
                return this.serviceEventsField;
            }
            set
            {
                this.serviceEventsField = value;
            }
        }
        
        /// <remarks/>
        public ModelConfigurationWeighingKeyFields ModelConfigurationWeighingData
        {
            get
            {
                return this.modelConfigurationWeighingDataField;
            }
            set
            {
                this.modelConfigurationWeighingDataField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public ServiceTerritoryData[] ServiceProviders
        {
            get
            {
                return this.serviceProvidersField;
            }
            set
            {
                this.serviceProvidersField = value;
            }
        }
    }
}
