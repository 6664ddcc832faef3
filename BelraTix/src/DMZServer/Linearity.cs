namespace BelraTix.DMZServer
{
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="https://localhost/DSMService/")]
    public class Linearity
    {
        private decimal referenceWeightField;
        
        private decimal toleranceField;
        
        private decimal maxCapField;
        
        private decimal incrementField;
        
        private bool absoluteField;
        
        /// <remarks/>
        public decimal ReferenceWeight
        {
            get
            {
                return this.referenceWeightField;
            }
            set
            {
                this.referenceWeightField = value;
            }
        }
        
        /// <remarks/>
        public decimal Tolerance
        {
            get
            {
                return this.toleranceField;
            }
            set
            {
                this.toleranceField = value;
            }
        }
        
        /// <remarks/>
        public decimal MaxCap
        {
            get
            {
                return this.maxCapField;
            }
            set
            {
                this.maxCapField = value;
            }
        }
        
        /// <remarks/>
        public decimal Increment
        {
            get
            {
                return this.incrementField;
            }
            set
            {
                this.incrementField = value;
            }
        }
        
        /// <remarks/>
        public bool Absolute
        {
            get
            {
                return this.absoluteField;
            }
            set
            {
                this.absoluteField = value;
            }
        }
    }
}
