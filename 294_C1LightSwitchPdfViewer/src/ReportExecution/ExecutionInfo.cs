namespace C1.LightSwitch.PdfViewer.ReportExecution {

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.225")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ExecutionInfo2))]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/sqlserver/2005/06/30/reporting/reportingservices")]
    public class ExecutionInfo : object, System.ComponentModel.INotifyPropertyChanged {
        
        private bool hasSnapshotField;
        
        private bool needsProcessingField;
        
        private bool allowQueryExecutionField;
        
        private bool credentialsRequiredField;
        
        private bool parametersRequiredField;
        
        private System.DateTime expirationDateTimeField;
        
        private System.DateTime executionDateTimeField;
        
        private int numPagesField;
        
        private ReportParameter[] parametersField;
        
        private DataSourcePrompt[] dataSourcePromptsField;
        
        private bool hasDocumentMapField;
        
        private string executionIDField;
        
        private string reportPathField;
        
        private string historyIDField;
        
        private PageSettings reportPageSettingsField;
        
        private int autoRefreshIntervalField;

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public bool HasSnapshot {
            get {
                return this.hasSnapshotField;
            }
            set {
                this.hasSnapshotField = value;
                this.RaisePropertyChanged("HasSnapshot");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public bool NeedsProcessing {
            get {
                return this.needsProcessingField;
            }
            set {
                this.needsProcessingField = value;
                this.RaisePropertyChanged("NeedsProcessing");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public bool AllowQueryExecution {
            get {
                return this.allowQueryExecutionField;
            }
            set {
                this.allowQueryExecutionField = value;
                this.RaisePropertyChanged("AllowQueryExecution");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public bool CredentialsRequired {
            get {
                return this.credentialsRequiredField;
            }
            set {
                this.credentialsRequiredField = value;
                this.RaisePropertyChanged("CredentialsRequired");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public bool ParametersRequired {
            get {
                return this.parametersRequiredField;
            }
            set {
                this.parametersRequiredField = value;
                this.RaisePropertyChanged("ParametersRequired");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        public System.DateTime ExpirationDateTime {
            get {
                return this.expirationDateTimeField;
            }
            set {
                this.expirationDateTimeField = value;
                this.RaisePropertyChanged("ExpirationDateTime");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        public System.DateTime ExecutionDateTime {
            get {
                return this.executionDateTimeField;
            }
            set {
                this.executionDateTimeField = value;
                this.RaisePropertyChanged("ExecutionDateTime");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
        public int NumPages {
            get {
                return this.numPagesField;
            }
            set {
                this.numPagesField = value;
                this.RaisePropertyChanged("NumPages");
            }
        }

        [System.Xml.Serialization.XmlArrayAttribute(Order=8)]
        public ReportParameter[] Parameters {
            get {
                return this.parametersField;
            }
            set {
                this.parametersField = value;
                this.RaisePropertyChanged("Parameters");
            }
        }

        [System.Xml.Serialization.XmlArrayAttribute(Order=9)]
        public DataSourcePrompt[] DataSourcePrompts {
            get {
                return this.dataSourcePromptsField;
            }
            set {
                this.dataSourcePromptsField = value;
                this.RaisePropertyChanged("DataSourcePrompts");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=10)]
        public bool HasDocumentMap {
            get {
                return this.hasDocumentMapField;
            }
            set {
                this.hasDocumentMapField = value;
                this.RaisePropertyChanged("HasDocumentMap");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=11)]
        public string ExecutionID {
            get {
                return this.executionIDField;
            }
            set {
                this.executionIDField = value;
                this.RaisePropertyChanged("ExecutionID");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=12)]
        public string ReportPath {
            get {
                return this.reportPathField;
            }
            set {
                this.reportPathField = value;
                this.RaisePropertyChanged("ReportPath");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=13)]
        public string HistoryID {
            get {
                return this.historyIDField;
            }
            set {
                this.historyIDField = value;
                this.RaisePropertyChanged("HistoryID");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=14)]
        public PageSettings ReportPageSettings {
            get {
                return this.reportPageSettingsField;
            }
            set {
                this.reportPageSettingsField = value;
                this.RaisePropertyChanged("ReportPageSettings");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=15)]
        public int AutoRefreshInterval {
            get {
                return this.autoRefreshIntervalField;
            }
            set {
                this.autoRefreshIntervalField = value;
                this.RaisePropertyChanged("AutoRefreshInterval");
            }
        }

        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
