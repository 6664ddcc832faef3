namespace BelraTix.DMZServer
{
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="https://localhost/DSMService/")]
    public class DeviceConfigurationWeighing
    {
        private System.Nullable<decimal> e1Field;
        
        private System.Nullable<decimal> e2Field;
        
        private System.Nullable<decimal> e3Field;
        
        private System.Nullable<decimal> e4Field;
        
        private string classField;
        
        private string cellIDField;
        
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
        public string CellID
        {
            get
            {
                return this.cellIDField;
            }
            set
            {
                this.cellIDField = value;
            }
        }
    }
}
