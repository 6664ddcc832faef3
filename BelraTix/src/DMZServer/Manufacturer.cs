namespace BelraTix.DMZServer
{
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="https://localhost/DSMService/")]
    public class Manufacturer
    {
        private string manufacturerNameField;
        
        private int pendingOrderField;
        
        private string technicianIDField;
        
        private System.DateTime changeDateField;
        
        private int sequenceNumberField;
        
        private bool deletedField;
        
        private bool dataHasChangedField;
        
        private bool dataIsNewField;
        
        /// <remarks/>
        public string ManufacturerName
        {
            get
            {
                return this.manufacturerNameField;
            }
            set
            {
                this.manufacturerNameField = value;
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
    }
}
