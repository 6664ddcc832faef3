namespace BelraTix.DMZServer
{
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="https://localhost/DSMService/")]
    public class Customer
    {
        private string customerIDField;
        
        private string nameField;
        
        private string address1Field;
        
        private string address2Field;
        
        private string cityField;
        
        private string stateProvinceField;
        
        private string postalCodeField;
        
        private string countryField;
        
        private int pendingOrderField;
        
        private string technicianIDField;
        
        private System.DateTime changeDateField;
        
        private int sequenceNumberField;
        
        private bool deletedField;
        
        private bool dataHasChangedField;
        
        private bool dataIsNewField;
        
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
        public string Name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                this.nameField = value;
            }
        }
        
        /// <remarks/>
        public string Address1
        {
            get
            {
                return this.address1Field;
            }
            set
            {
                this.address1Field = value;
            }
        }
        
        /// <remarks/>
        public string Address2
        {
            get
            {
                return this.address2Field;
            }
            set
            {
                this.address2Field = value;
            }
        }
        
        /// <remarks/>
        public string City
        {
            get
            {
                return this.cityField;
            }
            set
            {
                this.cityField = value;
            }
        }
        
        /// <remarks/>
        public string StateProvince
        {
            get
            {
                return this.stateProvinceField;
            }
            set
            {
                this.stateProvinceField = value;
            }
        }
        
        /// <remarks/>
        public string PostalCode
        {
            get
            {
                return this.postalCodeField;
            }
            set
            {
                this.postalCodeField = value;
            }
        }
        
        /// <remarks/>
        public string Country
        {
            get
            {
                return this.countryField;
            }
            set
            {
                this.countryField = value;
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
