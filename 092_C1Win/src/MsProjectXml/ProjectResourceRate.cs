namespace MsProjectXml {
    using System;
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://schemas.microsoft.com/project")]
    public class ProjectResourceRate : object, System.ComponentModel.INotifyPropertyChanged {
        private System.DateTime ratesFromField;
        
        private System.DateTime ratesToField;
        
        private ProjectResourceRateRateTable rateTableField;
        
        private bool rateTableFieldSpecified;
        
        private decimal standardRateField;
        
        private bool standardRateFieldSpecified;
        
        private ProjectResourceRateStandardRateFormat standardRateFormatField;
        
        private bool standardRateFormatFieldSpecified;
        
        private decimal overtimeRateField;
        
        private bool overtimeRateFieldSpecified;
        
        private ProjectResourceRateOvertimeRateFormat overtimeRateFormatField;
        
        private bool overtimeRateFormatFieldSpecified;
        
        private decimal costPerUseField;
        
        private bool costPerUseFieldSpecified;

        /// <remarks/>
        public System.DateTime RatesFrom {
            get {
                return this.ratesFromField;
            }
            set {
                this.ratesFromField = value;
                this.RaisePropertyChanged("RatesFrom");
            }
        }
        
        /// <remarks/>
        public System.DateTime RatesTo {
            get {
                return this.ratesToField;
            }
            set {
                this.ratesToField = value;
                this.RaisePropertyChanged("RatesTo");
            }
        }
        
        /// <remarks/>
        public ProjectResourceRateRateTable RateTable {
            get {
                return this.rateTableField;
            }
            set {
                this.rateTableField = value;
                this.RaisePropertyChanged("RateTable");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool RateTableSpecified {
            get {
                return this.rateTableFieldSpecified;
            }
            set {
                this.rateTableFieldSpecified = value;
                this.RaisePropertyChanged("RateTableSpecified");
            }
        }
        
        /// <remarks/>
        public decimal StandardRate {
            get {
                return this.standardRateField;
            }
            set {
                this.standardRateField = value;
                this.RaisePropertyChanged("StandardRate");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool StandardRateSpecified {
            get {
                return this.standardRateFieldSpecified;
            }
            set {
                this.standardRateFieldSpecified = value;
                this.RaisePropertyChanged("StandardRateSpecified");
            }
        }
        
        /// <remarks/>
        public ProjectResourceRateStandardRateFormat StandardRateFormat {
            get {
                return this.standardRateFormatField;
            }
            set {
                this.standardRateFormatField = value;
                this.RaisePropertyChanged("StandardRateFormat");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool StandardRateFormatSpecified {
            get {
                return this.standardRateFormatFieldSpecified;
            }
            set {
                this.standardRateFormatFieldSpecified = value;
                this.RaisePropertyChanged("StandardRateFormatSpecified");
            }
        }
        
        /// <remarks/>
        public decimal OvertimeRate {
            get {
                return this.overtimeRateField;
            }
            set {
                this.overtimeRateField = value;
                this.RaisePropertyChanged("OvertimeRate");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool OvertimeRateSpecified {
            get {
                return this.overtimeRateFieldSpecified;
            }
            set {
                this.overtimeRateFieldSpecified = value;
                this.RaisePropertyChanged("OvertimeRateSpecified");
            }
        }
        
        /// <remarks/>
        public ProjectResourceRateOvertimeRateFormat OvertimeRateFormat {
            get {
                return this.overtimeRateFormatField;
            }
            set {
                this.overtimeRateFormatField = value;
                this.RaisePropertyChanged("OvertimeRateFormat");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool OvertimeRateFormatSpecified {
            get {
                return this.overtimeRateFormatFieldSpecified;
            }
            set {
                this.overtimeRateFormatFieldSpecified = value;
                this.RaisePropertyChanged("OvertimeRateFormatSpecified");
            }
        }
        
        /// <remarks/>
        public decimal CostPerUse {
            get {
                return this.costPerUseField;
            }
            set {
                this.costPerUseField = value;
                this.RaisePropertyChanged("CostPerUse");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CostPerUseSpecified {
            get {
                return this.costPerUseFieldSpecified;
            }
            set {
                this.costPerUseFieldSpecified = value;
                this.RaisePropertyChanged("CostPerUseSpecified");
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
