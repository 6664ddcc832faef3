namespace BelraTix.DMZServer
{
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="https://localhost/DSMService/")]
    public class Temperature
    {
        private int timeIntervalField;
        
        private int targetTempField;
        
        private int orderField;
        
        /// <remarks/>
        public int TimeInterval
        {
            get
            {
                return this.timeIntervalField;
            }
            set
            {
                this.timeIntervalField = value;
            }
        }
        
        /// <remarks/>
        public int TargetTemp
        {
            get
            {
                return this.targetTempField;
            }
            set
            {
                this.targetTempField = value;
            }
        }
        
        /// <remarks/>
        public int Order
        {
            get
            {
                return this.orderField;
            }
            set
            {
                this.orderField = value;
            }
        }
    }
}
