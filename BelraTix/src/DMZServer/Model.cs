namespace BelraTix.DMZServer
{
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="https://localhost/DSMService/")]
    public class Model
    {
        private string modelNameField;
        
        private string productHierarchyField;
        
        private string materialDescriptionField;
        
        private string manufacturerField;
        
        private bool sAPDefinedField;
        
        private string modelTypeField;
        
        private string familyField;
        
        private int pendingOrderField;
        
        private string technicianIDField;
        
        private System.DateTime changeDateField;
        
        private int sequenceNumberField;
        
        private bool deletedField;
        
        private bool dataHasChangedField;
        
        private bool dataIsNewField;
        
        private ConfigurationWeighing[] configurationWeighingsField;
        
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
        public string ProductHierarchy
        {
            get
            {
                return this.productHierarchyField;
            }
            set
            {
                this.productHierarchyField = value;
            }
        }
        
        /// <remarks/>
        public string MaterialDescription
        {
            get
            {
                return this.materialDescriptionField;
            }
            set
            {
                this.materialDescriptionField = value;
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
        public bool SAPDefined
        {
            get
            {
                return this.sAPDefinedField;
            }
            set
            {
                this.sAPDefinedField = value;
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
        public string Family
        {
            get
            {
                return this.familyField;
            }
            set
            {
                this.familyField = value;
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
        public ConfigurationWeighing[] ConfigurationWeighings
        {
            get
            {
                return this.configurationWeighingsField;
            }
            set
            {
                this.configurationWeighingsField = value;
            }
        }
    }
}
