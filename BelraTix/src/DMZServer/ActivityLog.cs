namespace BelraTix.DMZServer
{
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="https://localhost/DSMService/")]
    public class ActivityLog
    {
        private string serviceToolField;
        
        private string messageField;
        
        private string areaOccurredField;
        
        private System.DateTime timeStampField;
        
        private bool isErrorField;
        
        private string technicianIDField;
        
        /// <remarks/>
        public string ServiceTool
        {
            get
            {
                return this.serviceToolField;
            }
            set
            {
                this.serviceToolField = value;
            }
        }
        
        /// <remarks/>
        public string Message
        {
            get
            {
                return this.messageField;
            }
            set
            {
                this.messageField = value;
            }
        }
        
        /// <remarks/>
        public string AreaOccurred
        {
            get
            {
                return this.areaOccurredField;
            }
            set
            {
                this.areaOccurredField = value;
            }
        }
        
        /// <remarks/>
        public System.DateTime TimeStamp
        {
            get
            {
                return this.timeStampField;
            }
            set
            {
                this.timeStampField = value;
            }
        }
        
        /// <remarks/>
        public bool IsError
        {
            get
            {
                return this.isErrorField;
            }
            set
            {
                this.isErrorField = value;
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
    }
}
