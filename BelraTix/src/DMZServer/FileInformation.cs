namespace BelraTix.DMZServer {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="https://localhost/DSMService/")]
    public partial class FileInformation {

        private string serviceToolField;

        private string fileNameField;

        private string relativePathField;

        private string fullServerPathField;

        private string localPathField;

        private int sequenceNumberField;

        private string softwareVersionNumberField;

        private string storagePathField;

        private bool requiredFileField;

        private string versionField;

        private string description1Field;

        private string description2Field;

        private System.DateTime fileDateField;

        private System.DateTime expirationDateField;

        private string headlineField;

        private bool isNewsField;

        private bool onDemandField;

        private string serviceProviderIDField;

        private bool isPatchField;

        private string executionScriptField;

        private bool autoApplyField;

        private bool removeField;

        private bool downloadFileField;
        
        /// <remarks/>
        public string serviceTool {
            get {
                return this.serviceToolField;
            }
            set {
                this.serviceToolField = value;
            }
        }
        
        /// <remarks/>
        public string fileName {
            get {
                return this.fileNameField;
            }
            set {
                this.fileNameField = value;
            }
        }
        
        /// <remarks/>
        public string relativePath {
            get {
                return this.relativePathField;
            }
            set {
                this.relativePathField = value;
            }
        }
        
        /// <remarks/>
        public string fullServerPath {
            get {
                return this.fullServerPathField;
            }
            set {
                this.fullServerPathField = value;
            }
        }
        
        /// <remarks/>
        public string localPath {
            get {
                return this.localPathField;
            }
            set {
                this.localPathField = value;
            }
        }
        
        /// <remarks/>
        public int sequenceNumber {
            get {
                return this.sequenceNumberField;
            }
            set {
                this.sequenceNumberField = value;
            }
        }
        
        /// <remarks/>
        public string softwareVersionNumber {
            get {
                return this.softwareVersionNumberField;
            }
            set {
                this.softwareVersionNumberField = value;
            }
        }
        
        /// <remarks/>
        public string storagePath {
            get {
                return this.storagePathField;
            }
            set {
                this.storagePathField = value;
            }
        }
        
        /// <remarks/>
        public bool requiredFile {
            get {
                return this.requiredFileField;
            }
            set {
                this.requiredFileField = value;
            }
        }
        
        /// <remarks/>
        public string version {
            get {
                return this.versionField;
            }
            set {
                this.versionField = value;
            }
        }
        
        /// <remarks/>
        public string description1 {
            get {
                return this.description1Field;
            }
            set {
                this.description1Field = value;
            }
        }
        
        /// <remarks/>
        public string description2 {
            get {
                return this.description2Field;
            }
            set {
                this.description2Field = value;
            }
        }
        
        /// <remarks/>
        public System.DateTime fileDate {
            get {
                return this.fileDateField;
            }
            set {
                this.fileDateField = value;
            }
        }
        
        /// <remarks/>
        public System.DateTime expirationDate {
            get {
                return this.expirationDateField;
            }
            set {
                this.expirationDateField = value;
            }
        }
        
        /// <remarks/>
        public string headline {
            get {
                return this.headlineField;
            }
            set {
                this.headlineField = value;
            }
        }
        
        /// <remarks/>
        public bool isNews {
            get {
                return this.isNewsField;
            }
            set {
                this.isNewsField = value;
            }
        }
        
        /// <remarks/>
        public bool onDemand {
            get {
                return this.onDemandField;
            }
            set {
                this.onDemandField = value;
            }
        }
        
        /// <remarks/>
        public string serviceProviderID {
            get {
                return this.serviceProviderIDField;
            }
            set {
                this.serviceProviderIDField = value;
            }
        }
        
        /// <remarks/>
        public bool isPatch {
            get {
                return this.isPatchField;
            }
            set {
                this.isPatchField = value;
            }
        }
        
        /// <remarks/>
        public string executionScript {
            get {
                return this.executionScriptField;
            }
            set {
                this.executionScriptField = value;
            }
        }
        
        /// <remarks/>
        public bool autoApply {
            get {
                return this.autoApplyField;
            }
            set {
                this.autoApplyField = value;
            }
        }
        
        /// <remarks/>
        public bool remove {
            get {
                return this.removeField;
            }
            set {
                this.removeField = value;
            }
        }
        
        /// <remarks/>
        public bool downloadFile {
            get {
                return this.downloadFileField;
            }
            set {
                this.downloadFileField = value;
            }
        }
    }
}
