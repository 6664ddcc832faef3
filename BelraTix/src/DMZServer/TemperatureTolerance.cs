namespace BelraTix.DMZServer
{
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="https://localhost/DSMService/")]
    public class TemperatureTolerance
    {
        private int toleranceAboveField;
        
        private int toleranceBelowField;
        
        private string unitOfMeasureField;
        
        /// <remarks/>
        public int ToleranceAbove
        {
            get
            {
                return this.toleranceAboveField;
            }
            set
            {
                this.toleranceAboveField = value;
            }
        }
        
        /// <remarks/>
        public int ToleranceBelow
        {
            get
            {
                return this.toleranceBelowField;
            }
            set
            {
                this.toleranceBelowField = value;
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
    }
}
