namespace BelraTix.DSMServer {
        using System.Diagnostics;
        using System.Xml.Serialization;
        using System;
        using System.Web.Services.Protocols;
        using System.ComponentModel;
        
        
        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
        [System.SerializableAttribute()]
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace="https://localhost/DSMService/")]
        public class SequenceNumberData {
            
            private int sequenceNumberField;
            
            private string serviceProviderIDField;
            
            private string serviceTerritoryField;
            
            private string serviceToolField;
            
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
            public string serviceProviderID {
                get {
                    return this.serviceProviderIDField;
                }
                set {
                    this.serviceProviderIDField = value;
                }
            }
            
            /// <remarks/>
            public string serviceTerritory {
                get {
                    return this.serviceTerritoryField;
                }
                set {
                    this.serviceTerritoryField = value;
                }
            }
            
            /// <remarks/>
            public string serviceTool {
                get {
                    return this.serviceToolField;
                }
                set {
                    this.serviceToolField = value;
                }
            }
        }
        
        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
        [System.SerializableAttribute()]
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace="https://localhost/DSMService/")]
        public class ServiceProvider {
            
            private string serviceProviderIDField;
            
            private string nameField;
            
            private string address1Field;
            
            private string address2Field;
            
            private string address3Field;
            
            private string phoneField;
            
            /// <remarks/>
            public string ServiceProviderID {
                get {
                    return this.serviceProviderIDField;
                }
                set {
                    this.serviceProviderIDField = value;
                }
            }
            
            /// <remarks/>
            public string Name {
                get {
                    return this.nameField;
                }
                set {
                    this.nameField = value;
                }
            }
            
            /// <remarks/>
            public string Address1 {
                get {
                    return this.address1Field;
                }
                set {
                    this.address1Field = value;
                }
            }
            
            /// <remarks/>
            public string Address2 {
                get {
                    return this.address2Field;
                }
                set {
                    this.address2Field = value;
                }
            }
            
            /// <remarks/>
            public string Address3 {
                get {
                    return this.address3Field;
                }
                set {
                    this.address3Field = value;
                }
            }
            
            /// <remarks/>
            public string Phone {
                get {
                    return this.phoneField;
                }
                set {
                    this.phoneField = value;
                }
            }
        }
        
        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
        [System.SerializableAttribute()]
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace="https://localhost/DSMService/")]
        public class Manufacturer {
            
            private string manufacturerNameField;
            
            private int pendingOrderField;
            
            private string technicianIDField;
            
            private System.DateTime changeDateField;
            
            private int sequenceNumberField;
            
            private bool deletedField;
            
            private bool dataHasChangedField;
            
            private bool dataIsNewField;
            
            /// <remarks/>
            public string ManufacturerName {
                get {
                    return this.manufacturerNameField;
                }
                set {
                    this.manufacturerNameField = value;
                }
            }
            
            /// <remarks/>
            public int PendingOrder {
                get {
                    return this.pendingOrderField;
                }
                set {
                    this.pendingOrderField = value;
                }
            }
            
            /// <remarks/>
            public string TechnicianID {
                get {
                    return this.technicianIDField;
                }
                set {
                    this.technicianIDField = value;
                }
            }
            
            /// <remarks/>
            public System.DateTime ChangeDate {
                get {
                    return this.changeDateField;
                }
                set {
                    this.changeDateField = value;
                }
            }
            
            /// <remarks/>
            public int SequenceNumber {
                get {
                    return this.sequenceNumberField;
                }
                set {
                    this.sequenceNumberField = value;
                }
            }
            
            /// <remarks/>
            public bool Deleted {
                get {
                    return this.deletedField;
                }
                set {
                    this.deletedField = value;
                }
            }
            
            /// <remarks/>
            public bool DataHasChanged {
                get {
                    return this.dataHasChangedField;
                }
                set {
                    this.dataHasChangedField = value;
                }
            }
            
            /// <remarks/>
            public bool DataIsNew {
                get {
                    return this.dataIsNewField;
                }
                set {
                    this.dataIsNewField = value;
                }
            }
        }
        
        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
        [System.SerializableAttribute()]
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace="https://localhost/DSMService/")]
        public class ActivityLog {
            
            private string serviceToolField;
            
            private string messageField;
            
            private string areaOccurredField;
            
            private System.DateTime timeStampField;
            
            private bool isErrorField;
            
            private string technicianIDField;
            
            /// <remarks/>
            public string ServiceTool {
                get {
                    return this.serviceToolField;
                }
                set {
                    this.serviceToolField = value;
                }
            }
            
            /// <remarks/>
            public string Message {
                get {
                    return this.messageField;
                }
                set {
                    this.messageField = value;
                }
            }
            
            /// <remarks/>
            public string AreaOccurred {
                get {
                    return this.areaOccurredField;
                }
                set {
                    this.areaOccurredField = value;
                }
            }
            
            /// <remarks/>
            public System.DateTime TimeStamp {
                get {
                    return this.timeStampField;
                }
                set {
                    this.timeStampField = value;
                }
            }
            
            /// <remarks/>
            public bool IsError {
                get {
                    return this.isErrorField;
                }
                set {
                    this.isErrorField = value;
                }
            }
            
            /// <remarks/>
            public string TechnicianID {
                get {
                    return this.technicianIDField;
                }
                set {
                    this.technicianIDField = value;
                }
            }
        }
        
        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
        [System.SerializableAttribute()]
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace="https://localhost/DSMService/")]
        public class Customer {
            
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
            public string CustomerID {
                get {
                    return this.customerIDField;
                }
                set {
                    this.customerIDField = value;
                }
            }
            
            /// <remarks/>
            public string Name {
                get {
                    return this.nameField;
                }
                set {
                    this.nameField = value;
                }
            }
            
            /// <remarks/>
            public string Address1 {
                get {
                    return this.address1Field;
                }
                set {
                    this.address1Field = value;
                }
            }
            
            /// <remarks/>
            public string Address2 {
                get {
                    return this.address2Field;
                }
                set {
                    this.address2Field = value;
                }
            }
            
            /// <remarks/>
            public string City {
                get {
                    return this.cityField;
                }
                set {
                    this.cityField = value;
                }
            }
            
            /// <remarks/>
            public string StateProvince {
                get {
                    return this.stateProvinceField;
                }
                set {
                    this.stateProvinceField = value;
                }
            }
            
            /// <remarks/>
            public string PostalCode {
                get {
                    return this.postalCodeField;
                }
                set {
                    this.postalCodeField = value;
                }
            }
            
            /// <remarks/>
            public string Country {
                get {
                    return this.countryField;
                }
                set {
                    this.countryField = value;
                }
            }
            
            /// <remarks/>
            public int PendingOrder {
                get {
                    return this.pendingOrderField;
                }
                set {
                    this.pendingOrderField = value;
                }
            }
            
            /// <remarks/>
            public string TechnicianID {
                get {
                    return this.technicianIDField;
                }
                set {
                    this.technicianIDField = value;
                }
            }
            
            /// <remarks/>
            public System.DateTime ChangeDate {
                get {
                    return this.changeDateField;
                }
                set {
                    this.changeDateField = value;
                }
            }
            
            /// <remarks/>
            public int SequenceNumber {
                get {
                    return this.sequenceNumberField;
                }
                set {
                    this.sequenceNumberField = value;
                }
            }
            
            /// <remarks/>
            public bool Deleted {
                get {
                    return this.deletedField;
                }
                set {
                    this.deletedField = value;
                }
            }
            
            /// <remarks/>
            public bool DataHasChanged {
                get {
                    return this.dataHasChangedField;
                }
                set {
                    this.dataHasChangedField = value;
                }
            }
            
            /// <remarks/>
            public bool DataIsNew {
                get {
                    return this.dataIsNewField;
                }
                set {
                    this.dataIsNewField = value;
                }
            }
            
            /// <remarks/>
            [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
            public ServiceTerritoryData[] ServiceProviders {
                get {
                    return this.serviceProvidersField;
                }
                set {
                    this.serviceProvidersField = value;
                }
            }
        }
        
        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
        [System.SerializableAttribute()]
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace="https://localhost/DSMService/")]
        public class ServiceTerritoryData {
            
            private string serviceTerritoryField;
            
            private string serviceProviderIDField;
            
            /// <remarks/>
            public string ServiceTerritory {
                get {
                    return this.serviceTerritoryField;
                }
                set {
                    this.serviceTerritoryField = value;
                }
            }
            
            /// <remarks/>
            public string ServiceProviderID {
                get {
                    return this.serviceProviderIDField;
                }
                set {
                    this.serviceProviderIDField = value;
                }
            }
        }
        
        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
        [System.SerializableAttribute()]
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace="https://localhost/DSMService/")]
        public class Temperature {
            
            private int timeIntervalField;
            
            private int targetTempField;
            
            private int orderField;
            
            /// <remarks/>
            public int TimeInterval {
                get {
                    return this.timeIntervalField;
                }
                set {
                    this.timeIntervalField = value;
                }
            }
            
            /// <remarks/>
            public int TargetTemp {
                get {
                    return this.targetTempField;
                }
                set {
                    this.targetTempField = value;
                }
            }
            
            /// <remarks/>
            public int Order {
                get {
                    return this.orderField;
                }
                set {
                    this.orderField = value;
                }
            }
        }
        
        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
        [System.SerializableAttribute()]
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace="https://localhost/DSMService/")]
        public class Linearity {
            
            private decimal referenceWeightField;
            
            private decimal toleranceField;
            
            private decimal maxCapField;
            
            private decimal incrementField;
            
            private bool absoluteField;
            
            /// <remarks/>
            public decimal ReferenceWeight {
                get {
                    return this.referenceWeightField;
                }
                set {
                    this.referenceWeightField = value;
                }
            }
            
            /// <remarks/>
            public decimal Tolerance {
                get {
                    return this.toleranceField;
                }
                set {
                    this.toleranceField = value;
                }
            }
            
            /// <remarks/>
            public decimal MaxCap {
                get {
                    return this.maxCapField;
                }
                set {
                    this.maxCapField = value;
                }
            }
            
            /// <remarks/>
            public decimal Increment {
                get {
                    return this.incrementField;
                }
                set {
                    this.incrementField = value;
                }
            }
            
            /// <remarks/>
            public bool Absolute {
                get {
                    return this.absoluteField;
                }
                set {
                    this.absoluteField = value;
                }
            }
        }
        
        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
        [System.SerializableAttribute()]
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace="https://localhost/DSMService/")]
        public class Repeatability {
            
            private decimal referenceWeightField;
            
            private decimal toleranceField;
            
            private int pointsField;
            
            /// <remarks/>
            public decimal ReferenceWeight {
                get {
                    return this.referenceWeightField;
                }
                set {
                    this.referenceWeightField = value;
                }
            }
            
            /// <remarks/>
            public decimal Tolerance {
                get {
                    return this.toleranceField;
                }
                set {
                    this.toleranceField = value;
                }
            }
            
            /// <remarks/>
            public int Points {
                get {
                    return this.pointsField;
                }
                set {
                    this.pointsField = value;
                }
            }
        }
        
        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
        [System.SerializableAttribute()]
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace="https://localhost/DSMService/")]
        public class TemperatureTolerance {
            
            private int toleranceAboveField;
            
            private int toleranceBelowField;
            
            private string unitOfMeasureField;
            
            /// <remarks/>
            public int ToleranceAbove {
                get {
                    return this.toleranceAboveField;
                }
                set {
                    this.toleranceAboveField = value;
                }
            }
            
            /// <remarks/>
            public int ToleranceBelow {
                get {
                    return this.toleranceBelowField;
                }
                set {
                    this.toleranceBelowField = value;
                }
            }
            
            /// <remarks/>
            public string UnitOfMeasure {
                get {
                    return this.unitOfMeasureField;
                }
                set {
                    this.unitOfMeasureField = value;
                }
            }
        }
        
        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
        [System.SerializableAttribute()]
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace="https://localhost/DSMService/")]
        public class Eccentricity {
            
            private decimal referenceWeightField;
            
            private decimal toleranceField;
            
            private string platterShapeField;
            
            /// <remarks/>
            public decimal ReferenceWeight {
                get {
                    return this.referenceWeightField;
                }
                set {
                    this.referenceWeightField = value;
                }
            }
            
            /// <remarks/>
            public decimal Tolerance {
                get {
                    return this.toleranceField;
                }
                set {
                    this.toleranceField = value;
                }
            }
            
            /// <remarks/>
            public string PlatterShape {
                get {
                    return this.platterShapeField;
                }
                set {
                    this.platterShapeField = value;
                }
            }
        }
        
        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
        [System.SerializableAttribute()]
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace="https://localhost/DSMService/")]
        public class Sensitivity {
            
            private decimal referenceWeightField;
            
            private decimal toleranceField;
            
            private string weightClassField;
            
            /// <remarks/>
            public decimal ReferenceWeight {
                get {
                    return this.referenceWeightField;
                }
                set {
                    this.referenceWeightField = value;
                }
            }
            
            /// <remarks/>
            public decimal Tolerance {
                get {
                    return this.toleranceField;
                }
                set {
                    this.toleranceField = value;
                }
            }
            
            /// <remarks/>
            public string WeightClass {
                get {
                    return this.weightClassField;
                }
                set {
                    this.weightClassField = value;
                }
            }
        }
        
        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
        [System.SerializableAttribute()]
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace="https://localhost/DSMService/")]
        public class ConfigurationWeighing {
            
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
            public string Configuration {
                get {
                    return this.configurationField;
                }
                set {
                    this.configurationField = value;
                }
            }
            
            /// <remarks/>
            public decimal Capacity1 {
                get {
                    return this.capacity1Field;
                }
                set {
                    this.capacity1Field = value;
                }
            }
            
            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
            public System.Nullable<decimal> Capacity2 {
                get {
                    return this.capacity2Field;
                }
                set {
                    this.capacity2Field = value;
                }
            }
            
            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
            public System.Nullable<decimal> Capacity3 {
                get {
                    return this.capacity3Field;
                }
                set {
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
            public string RangeType {
                get {
                    return this.rangeTypeField;
                }
                set {
                    this.rangeTypeField = value;
                }
            }
            
            /// <remarks/>
            public string Class {
                get {
                    return this.classField;
                }
                set {
                    this.classField = value;
                }
            }
            
            /// <remarks/>
            public string UnitOfMeasure {
                get {
                    return this.unitOfMeasureField;
                }
                set {
                    this.unitOfMeasureField = value;
                }
            }
            
            /// <remarks/>
            public bool CustomConfiguration {
                get {
                    return this.customConfigurationField;
                }
                set {
                    this.customConfigurationField = value;
                }
            }
            
            /// <remarks/>
            public int PendingOrder {
                get {
                    return this.pendingOrderField;
                }
                set {
                    this.pendingOrderField = value;
                }
            }
            
            /// <remarks/>
            public string TechnicianID {
                get {
                    return this.technicianIDField;
                }
                set {
                    this.technicianIDField = value;
                }
            }
            
            /// <remarks/>
            public System.DateTime ChangeDate {
                get {
                    return this.changeDateField;
                }
                set {
                    this.changeDateField = value;
                }
            }
            
            /// <remarks/>
            public bool DataHasChanged {
                get {
                    return this.dataHasChangedField;
                }
                set {
                    this.dataHasChangedField = value;
                }
            }
            
            /// <remarks/>
            public bool DataIsNew {
                get {
                    return this.dataIsNewField;
                }
                set {
                    this.dataIsNewField = value;
                }
            }
            
            /// <remarks/>
            public Sensitivity Sensitivity {
                get {
                    return this.sensitivityField;
                }
                set {
                    this.sensitivityField = value;
                }
            }
            
            /// <remarks/>
            public Eccentricity Eccentricity {
                get {
                    return this.eccentricityField;
                }
                set {
                    this.eccentricityField = value;
                }
            }
            
            /// <remarks/>
            public TemperatureTolerance TemperatureTolerance {
                get {
                    return this.temperatureToleranceField;
                }
                set {
                    this.temperatureToleranceField = value;
                }
            }
            
            /// <remarks/>
            public Repeatability Repeatability {
                get {
                    return this.repeatabilityField;
                }
                set {
                    this.repeatabilityField = value;
                }
            }
            
            /// <remarks/>
            public Linearity Linearity {
                get {
                    return this.linearityField;
                }
                set {
                    this.linearityField = value;
                }
            }
            
            /// <remarks/>
            public Temperature[] TemperatureList {
                get {
                    return this.temperatureListField;
                }
                set {
                    this.temperatureListField = value;
                }
            }
        }
        
        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
        [System.SerializableAttribute()]
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace="https://localhost/DSMService/")]
        public class Model {
            
            private string modelNameField;
            
            private string productHierarchyField;
            
            private string materialDescriptionField;
            
            private string manufacturerField;
            
            private bool sAPDefinedField;
            
            private string modelTypeField;
            
            private string familyField;
            
            private int pendingOrderField;
            
            private string technicianIDField;
            
            private System.DateTime changeDateField;
            
            private int sequenceNumberField;
            
            private bool deletedField;
            
            private bool dataHasChangedField;
            
            private bool dataIsNewField;
            
            private ConfigurationWeighing[] configurationWeighingsField;
            
            /// <remarks/>
            public string ModelName {
                get {
                    return this.modelNameField;
                }
                set {
                    this.modelNameField = value;
                }
            }
            
            /// <remarks/>
            public string ProductHierarchy {
                get {
                    return this.productHierarchyField;
                }
                set {
                    this.productHierarchyField = value;
                }
            }
            
            /// <remarks/>
            public string MaterialDescription {
                get {
                    return this.materialDescriptionField;
                }
                set {
                    this.materialDescriptionField = value;
                }
            }
            
            /// <remarks/>
            public string Manufacturer {
                get {
                    return this.manufacturerField;
                }
                set {
                    this.manufacturerField = value;
                }
            }
            
            /// <remarks/>
            public bool SAPDefined {
                get {
                    return this.sAPDefinedField;
                }
                set {
                    this.sAPDefinedField = value;
                }
            }
            
            /// <remarks/>
            public string ModelType {
                get {
                    return this.modelTypeField;
                }
                set {
                    this.modelTypeField = value;
                }
            }
            
            /// <remarks/>
            public string Family {
                get {
                    return this.familyField;
                }
                set {
                    this.familyField = value;
                }
            }
            
            /// <remarks/>
            public int PendingOrder {
                get {
                    return this.pendingOrderField;
                }
                set {
                    this.pendingOrderField = value;
                }
            }
            
            /// <remarks/>
            public string TechnicianID {
                get {
                    return this.technicianIDField;
                }
                set {
                    this.technicianIDField = value;
                }
            }
            
            /// <remarks/>
            public System.DateTime ChangeDate {
                get {
                    return this.changeDateField;
                }
                set {
                    this.changeDateField = value;
                }
            }
            
            /// <remarks/>
            public int SequenceNumber {
                get {
                    return this.sequenceNumberField;
                }
                set {
                    this.sequenceNumberField = value;
                }
            }
            
            /// <remarks/>
            public bool Deleted {
                get {
                    return this.deletedField;
                }
                set {
                    this.deletedField = value;
                }
            }
            
            /// <remarks/>
            public bool DataHasChanged {
                get {
                    return this.dataHasChangedField;
                }
                set {
                    this.dataHasChangedField = value;
                }
            }
            
            /// <remarks/>
            public bool DataIsNew {
                get {
                    return this.dataIsNewField;
                }
                set {
                    this.dataIsNewField = value;
                }
            }
            
            /// <remarks/>
            public ConfigurationWeighing[] ConfigurationWeighings {
                get {
                    return this.configurationWeighingsField;
                }
                set {
                    this.configurationWeighingsField = value;
                }
            }
        }
        
        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
        [System.SerializableAttribute()]
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace="https://localhost/DSMService/")]
        public class ModelConfigurationWeighingKeyFields {
            
            private string configurationField;
            
            private string modelNameField;
            
            private string manufacturerField;
            
            /// <remarks/>
            public string Configuration {
                get {
                    return this.configurationField;
                }
                set {
                    this.configurationField = value;
                }
            }
            
            /// <remarks/>
            public string ModelName {
                get {
                    return this.modelNameField;
                }
                set {
                    this.modelNameField = value;
                }
            }
            
            /// <remarks/>
            public string Manufacturer {
                get {
                    return this.manufacturerField;
                }
                set {
                    this.manufacturerField = value;
                }
            }
        }
        
        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
        [System.SerializableAttribute()]
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace="https://localhost/DSMService/")]
        public class ServiceTask {
            
            private string taskNameField;
            
            private System.DateTime timeStampField;
            
            private System.Nullable<System.DateTime> timeSpanField;
            
            private System.Nullable<bool> resultField;
            
            /// <remarks/>
            public string TaskName {
                get {
                    return this.taskNameField;
                }
                set {
                    this.taskNameField = value;
                }
            }
            
            /// <remarks/>
            public System.DateTime TimeStamp {
                get {
                    return this.timeStampField;
                }
                set {
                    this.timeStampField = value;
                }
            }
            
            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
            public System.Nullable<System.DateTime> TimeSpan {
                get {
                    return this.timeSpanField;
                }
                set {
                    this.timeSpanField = value;
                }
            }
            
            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
            public System.Nullable<bool> Result {
                get {
                    return this.resultField;
                }
                set {
                    this.resultField = value;
                }
            }
        }
        
        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
        [System.SerializableAttribute()]
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace="https://localhost/DSMService/")]
        public class ServiceEvent {
            
            private string eventNameField;
            
            private System.DateTime timeStampField;
            
            private string technicianIDField;
            
            private string fileField;
            
            private System.Nullable<bool> resultField;
            
            private ServiceTask[] serviceTasksField;
            
            /// <remarks/>
            public string EventName {
                get {
                    return this.eventNameField;
                }
                set {
                    this.eventNameField = value;
                }
            }
            
            /// <remarks/>
            public System.DateTime TimeStamp {
                get {
                    return this.timeStampField;
                }
                set {
                    this.timeStampField = value;
                }
            }
            
            /// <remarks/>
            public string TechnicianID {
                get {
                    return this.technicianIDField;
                }
                set {
                    this.technicianIDField = value;
                }
            }
            
            /// <remarks/>
            public string File {
                get {
                    return this.fileField;
                }
                set {
                    this.fileField = value;
                }
            }
            
            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
            public System.Nullable<bool> Result {
                get {
                    return this.resultField;
                }
                set {
                    this.resultField = value;
                }
            }
            
            /// <remarks/>
            public ServiceTask[] ServiceTasks {
                get {
                    return this.serviceTasksField;
                }
                set {
                    this.serviceTasksField = value;
                }
            }
        }
        
        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
        [System.SerializableAttribute()]
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace="https://localhost/DSMService/")]
        public class DeviceConfigurationWeighing {
            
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
            public string Class {
                get {
                    return this.classField;
                }
                set {
                    this.classField = value;
                }
            }
            
            /// <remarks/>
            public string CellID {
                get {
                    return this.cellIDField;
                }
                set {
                    this.cellIDField = value;
                }
            }
        }
        
        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.3082")]
        [System.SerializableAttribute()]
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace="https://localhost/DSMService/")]
        public class Device {
            
            private string customerIDField;
            
            private string serialNumberField;
            
            private string modelNameField;
            
            private string manufacturerField;
            
            private string descriptionField;
            
            private string assetNumberField;
            
            private string modelTypeField;
            
            private System.Nullable<int> configurationIDField;
            
            private int pendingOrderField;
            
            private string technicianIDField;
            
            private System.DateTime changeDateField;
            
            private int sequenceNumberField;
            
            private bool deletedField;
            
            private bool dataHasChangedField;
            
            private bool dataIsNewField;
            
            private DeviceConfigurationWeighing configurationWeighingField;
            
            private ServiceEvent[] serviceEventsField;
            
            private ModelConfigurationWeighingKeyFields modelConfigurationWeighingDataField;
            
            private ServiceTerritoryData[] serviceProvidersField;
            
            /// <remarks/>
            public string CustomerID {
                get {
                    return this.customerIDField;
                }
                set {
                    this.customerIDField = value;
                }
            }
            
            /// <remarks/>
            public string SerialNumber {
                get {
                    return this.serialNumberField;
                }
                set {
                    this.serialNumberField = value;
                }
            }
            
            /// <remarks/>
            public string ModelName {
                get {
                    return this.modelNameField;
                }
                set {
                    this.modelNameField = value;
                }
            }
            
            /// <remarks/>
            public string Manufacturer {
                get {
                    return this.manufacturerField;
                }
                set {
                    this.manufacturerField = value;
                }
            }
            
            /// <remarks/>
            public string Description {
                get {
                    return this.descriptionField;
                }
                set {
                    this.descriptionField = value;
                }
            }
            
            /// <remarks/>
            public string AssetNumber {
                get {
                    return this.assetNumberField;
                }
                set {
                    this.assetNumberField = value;
                }
            }
            
            /// <remarks/>
            public string ModelType {
                get {
                    return this.modelTypeField;
                }
                set {
                    this.modelTypeField = value;
                }
            }
            
            /// <remarks/>
            [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
            public System.Nullable<int> ConfigurationID {
                get {
                    return this.configurationIDField;
                }
                set {
                    this.configurationIDField = value;
                }
            }
            
            /// <remarks/>
            public int PendingOrder {
                get {
                    return this.pendingOrderField;
                }
                set {
                    this.pendingOrderField = value;
                }
            }
            
            /// <remarks/>
            public string TechnicianID {
                get {
                    return this.technicianIDField;
                }
                set {
                    this.technicianIDField = value;
                }
            }
            
            /// <remarks/>
            public System.DateTime ChangeDate {
                get {
                    return this.changeDateField;
                }
                set {
                    this.changeDateField = value;
                }
            }
            
            /// <remarks/>
            public int SequenceNumber {
                get {
                    return this.sequenceNumberField;
                }
                set {
                    this.sequenceNumberField = value;
                }
            }
            
            /// <remarks/>
            public bool Deleted {
                get {
                    return this.deletedField;
                }
                set {
                    this.deletedField = value;
                }
            }
            
            /// <remarks/>
            public bool DataHasChanged {
                get {
                    return this.dataHasChangedField;
                }
                set {
                    this.dataHasChangedField = value;
                }
            }
            
            /// <remarks/>
            public bool DataIsNew {
                get {
                    return this.dataIsNewField;
                }
                set {
                    this.dataIsNewField = value;
                }
            }
            
            /// <remarks/>
            public DeviceConfigurationWeighing ConfigurationWeighing {
                get {
                    return this.configurationWeighingField;
                }
                set {
                    this.configurationWeighingField = value;
                }
            }
            
            /// <remarks/>
            public ServiceEvent[] ServiceEvents {
                get {
                    return this.serviceEventsField;
                }
                set {
                    this.serviceEventsField = value;
                }
            }
            
            /// <remarks/>
            public ModelConfigurationWeighingKeyFields ModelConfigurationWeighingData {
                get {
                    return this.modelConfigurationWeighingDataField;
                }
                set {
                    this.modelConfigurationWeighingDataField = value;
                }
            }
            
            /// <remarks/>
            [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
            public ServiceTerritoryData[] ServiceProviders {
                get {
                    return this.serviceProvidersField;
                }
                set {
                    this.serviceProvidersField = value;
                }
            }
        }
    }
