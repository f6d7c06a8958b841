namespace MsProjectXml {
    using System;
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://schemas.microsoft.com/project")]
    public class ProjectResourceAvailabilityPeriod : object, System.ComponentModel.INotifyPropertyChanged {
        private System.DateTime availableFromField;
        
        private bool availableFromFieldSpecified;
        
        private System.DateTime availableToField;
        
        private bool availableToFieldSpecified;
        
        private float availableUnitsField;
        
        private bool availableUnitsFieldSpecified;

        /// <remarks/>
        public System.DateTime AvailableFrom {
            get {
                return this.availableFromField;
            }
            set {
                this.availableFromField = value;
                this.RaisePropertyChanged("AvailableFrom");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AvailableFromSpecified {
            get {
                return this.availableFromFieldSpecified;
            }
            set {
                this.availableFromFieldSpecified = value;
                this.RaisePropertyChanged("AvailableFromSpecified");
            }
        }
        
        /// <remarks/>
        public System.DateTime AvailableTo {
            get {
                return this.availableToField;
            }
            set {
                this.availableToField = value;
                this.RaisePropertyChanged("AvailableTo");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AvailableToSpecified {
            get {
                return this.availableToFieldSpecified;
            }
            set {
                this.availableToFieldSpecified = value;
                this.RaisePropertyChanged("AvailableToSpecified");
            }
        }
        
        /// <remarks/>
        public float AvailableUnits {
            get {
                return this.availableUnitsField;
            }
            set {
                this.availableUnitsField = value;
                this.RaisePropertyChanged("AvailableUnits");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AvailableUnitsSpecified {
            get {
                return this.availableUnitsFieldSpecified;
            }
            set {
                this.availableUnitsFieldSpecified = value;
                this.RaisePropertyChanged("AvailableUnitsSpecified");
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
