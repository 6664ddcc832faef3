namespace BelraTix.DMZServer
{
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="https://localhost/DSMService/")]
    public class Sensitivity
    {
        private decimal referenceWeightField;
        
        private decimal toleranceField;
        
        private string weightClassField;
        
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
        public string WeightClass
        {
            get
            {
                return this.weightClassField;
            }
            set
            {
                this.weightClassField = value;
            }
        }
    }
}
