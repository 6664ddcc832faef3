namespace BelraTix.DMZServer
{
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="https://localhost/DSMService/")]
    public class ConfigurationWeighing
    {
        private string configurationField;
        
        private decimal capacity1Field;

        private System.Nullable<decimal> capacity2Field;
        
        private System.Nullable<decimal> capacity3Field;
        
        private System.Nullable<decimal> capacity4Field;
        
        private decimal d1Field;
        
        private System.Nullable<decimal> d2Field;
        
        private System.Nullable<decimal> d3Field;
        
        private System.Nullable<decimal> d4Field;
        
        private System.Nullable<decimal> e1Field;
        
        private System.Nullable<decimal> e2Field;
        
        private System.Nullable<decimal> e3Field;
        
        private System.Nullable<decimal> e4Field;
        
        private string rangeTypeField;
        
        private string classField;
        
        private string unitOfMeasureField;
        
        private bool customConfigurationField;
        
        private int pendingOrderField;
        
        private string technicianIDField;
        
        private System.DateTime changeDateField;
        
        private bool dataHasChangedField;
        
        private bool dataIsNewField;
        
        private Sensitivity sensitivityField;
        
        private Eccentricity eccentricityField;
        
        private TemperatureTolerance temperatureToleranceField;
        
        private Repeatability repeatabilityField;
        
        private Linearity linearityField;
        
        private Temperature[] temperatureListField;
        
        /// <remarks/>
        public string Configuration
        {
            get
            {
                return this.configurationField;
            }
            set
            {
                this.configurationField = value;
            }
        }

        /// <remarks/>
        public decimal Capacity1
        {
            get
            {
                return this.capacity1Field;
            }
            set
            {
                this.capacity1Field = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public System.Nullable<decimal> Capacity2
        {
            get
            {
                return this.capacity2Field;
            }
            set
            {
                this.capacity2Field = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public System.Nullable<decimal> Capacity3
        {
            get
            {
                return this.capacity3Field;
            }
            set
            {
                this.capacity3Field = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> Capacity4 {
            get {
                return this.capacity4Field;
            }
            set {
                this.capacity4Field = value;
            }
        }
        
        /// <remarks/>
        public decimal d1 {
            get {
                return this.d1Field;
            }
            set {
                this.d1Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> d2 {
            get {
                return this.d2Field;
            }
            set {
                this.d2Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> d3 {
            get {
                return this.d3Field;
            }
            set {
                this.d3Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> d4 {
            get {
                return this.d4Field;
            }
            set {
                this.d4Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> e1 {
            get {
                return this.e1Field;
            }
            set {
                this.e1Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> e2 {
            get {
                return this.e2Field;
            }
            set {
                this.e2Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> e3 {
            get {
                return this.e3Field;
            }
            set {
                this.e3Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<decimal> e4 {
            get {
                return this.e4Field;
            }
            set {
                this.e4Field = value;
            }
        }
        
        /// <remarks/>
        public string RangeType
        {
            get
            {
                return this.rangeTypeField;
            }
            set
            {
                this.rangeTypeField = value;
            }
        }
        
        /// <remarks/>
        public string Class
        {
            get
            {
                return this.classField;
            }
            set
            {
                this.classField = value;
            }
        }
        
        /// <remarks/>
        public string UnitOfMeasure
        {
            get
            {
                return this.unitOfMeasureField;
            }
            set
            {
                this.unitOfMeasureField = value;
            }
        }
        
        /// <remarks/>
        public bool CustomConfiguration
        {
            get
            {
                return this.customConfigurationField;
            }
            set
            {
                this.customConfigurationField = value;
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
        public Sensitivity Sensitivity
        {
            get
            {
                return this.sensitivityField;
            }
            set
            {
                this.sensitivityField = value;
            }
        }
        
        /// <remarks/>
        public Eccentricity Eccentricity
        {
            get
            {
                return this.eccentricityField;
            }
            set
            {
                this.eccentricityField = value;
            }
        }
        
        /// <remarks/>
        public TemperatureTolerance TemperatureTolerance
        {
            get
            {
                return this.temperatureToleranceField;
            }
            set
            {
                this.temperatureToleranceField = value;
            }
        }
        
        /// <remarks/>
        public Repeatability Repeatability
        {
            get
            {
                return this.repeatabilityField;
            }
            set
            {
                this.repeatabilityField = value;
            }
        }
        
        /// <remarks/>
        public Linearity Linearity
        {
            get
            {
                return this.linearityField;
            }
            set
            {
                this.linearityField = value;
            }
        }
        
        /// <remarks/>
        public Temperature[] TemperatureList
        {
            get
            {
                return this.temperatureListField;
            }
            set
            {
                this.temperatureListField = value;
            }
        }
    }
}
