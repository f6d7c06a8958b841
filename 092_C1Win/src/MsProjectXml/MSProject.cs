namespace MsProjectXml {
    using System.Xml.Serialization;
    using System.ComponentModel;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://schemas.microsoft.com/project")]
    public partial class ProjectResource : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string uIDField;
        
        private string iDField;
        
        private string nameField;
        
        private ProjectResourceType typeField;
        
        private bool typeFieldSpecified;
        
        private bool isNullField;
        
        private bool isNullFieldSpecified;
        
        private string initialsField;
        
        private string phoneticsField;
        
        private string nTAccountField;
        
        private string materialLabelField;
        
        private string codeField;
        
        private string groupField;
        
        private ProjectResourceWorkGroup workGroupField;
        
        private bool workGroupFieldSpecified;
        
        private string emailAddressField;
        
        private string hyperlinkField;
        
        private string hyperlinkAddressField;
        
        private string hyperlinkSubAddressField;
        
        private float maxUnitsField;
        
        private float peakUnitsField;
        
        private bool peakUnitsFieldSpecified;
        
        private bool overAllocatedField;
        
        private bool overAllocatedFieldSpecified;
        
        private System.DateTime availableFromField;
        
        private bool availableFromFieldSpecified;
        
        private System.DateTime availableToField;
        
        private bool availableToFieldSpecified;
        
        private System.DateTime startField;
        
        private bool startFieldSpecified;
        
        private System.DateTime finishField;
        
        private bool finishFieldSpecified;
        
        private bool canLevelField;
        
        private bool canLevelFieldSpecified;
        
        private ProjectResourceAccrueAt accrueAtField;
        
        private bool accrueAtFieldSpecified;
        
        private string workField;
        
        private string regularWorkField;
        
        private string overtimeWorkField;
        
        private string actualWorkField;
        
        private string remainingWorkField;
        
        private string actualOvertimeWorkField;
        
        private string remainingOvertimeWorkField;
        
        private string percentWorkCompleteField;
        
        private decimal standardRateField;
        
        private bool standardRateFieldSpecified;
        
        private ProjectResourceStandardRateFormat standardRateFormatField;
        
        private bool standardRateFormatFieldSpecified;
        
        private decimal costField;
        
        private bool costFieldSpecified;
        
        private decimal overtimeRateField;
        
        private bool overtimeRateFieldSpecified;
        
        private ProjectResourceOvertimeRateFormat overtimeRateFormatField;
        
        private bool overtimeRateFormatFieldSpecified;
        
        private decimal overtimeCostField;
        
        private bool overtimeCostFieldSpecified;
        
        private decimal costPerUseField;
        
        private bool costPerUseFieldSpecified;
        
        private decimal actualCostField;
        
        private bool actualCostFieldSpecified;
        
        private decimal actualOvertimeCostField;
        
        private bool actualOvertimeCostFieldSpecified;
        
        private decimal remainingCostField;
        
        private bool remainingCostFieldSpecified;
        
        private decimal remainingOvertimeCostField;
        
        private bool remainingOvertimeCostFieldSpecified;
        
        private float workVarianceField;
        
        private bool workVarianceFieldSpecified;
        
        private float costVarianceField;
        
        private bool costVarianceFieldSpecified;
        
        private float sVField;
        
        private bool sVFieldSpecified;
        
        private float cVField;
        
        private bool cVFieldSpecified;
        
        private float aCWPField;
        
        private bool aCWPFieldSpecified;
        
        private string calendarUIDField;
        
        private string notesField;
        
        private float bCWSField;
        
        private bool bCWSFieldSpecified;
        
        private float bCWPField;
        
        private bool bCWPFieldSpecified;
        
        private bool isGenericField;
        
        private bool isGenericFieldSpecified;
        
        private bool isInactiveField;
        
        private bool isInactiveFieldSpecified;
        
        private bool isEnterpriseField;
        
        private bool isEnterpriseFieldSpecified;
        
        private ProjectResourceBookingType bookingTypeField;
        
        private bool bookingTypeFieldSpecified;
        
        private string actualWorkProtectedField;
        
        private string actualOvertimeWorkProtectedField;
        
        private string activeDirectoryGUIDField;
        
        private System.DateTime creationDateField;
        
        private bool creationDateFieldSpecified;
        
        private ProjectResourceExtendedAttribute[] extendedAttributeField;
        
        private ProjectResourceBaseline[] baselineField;
        
        private ProjectResourceOutlineCode[] outlineCodeField;
        
        private bool isCostResourceField;
        
        private bool isCostResourceFieldSpecified;
        
        private string assnOwnerField;
        
        private string assnOwnerGuidField;
        
        private bool isBudgetField;
        
        private bool isBudgetFieldSpecified;
        
        private ProjectResourceAvailabilityPeriod[] availabilityPeriodsField;
        
        private ProjectResourceRate[] ratesField;
        
        private TimephasedDataType[] timephasedDataField;
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        public ProjectResource() {
            this.maxUnitsField = 1f;
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string UID {
            get {
                return this.uIDField;
            }
            set {
                this.uIDField = value;
                this.RaisePropertyChanged("UID");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string ID {
            get {
                return this.iDField;
            }
            set {
                this.iDField = value;
                this.RaisePropertyChanged("ID");
            }
        }
        
        /// <remarks/>
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
                this.RaisePropertyChanged("Name");
            }
        }
        
        /// <remarks/>
        public ProjectResourceType Type {
            get {
                return this.typeField;
            }
            set {
                this.typeField = value;
                this.RaisePropertyChanged("Type");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TypeSpecified {
            get {
                return this.typeFieldSpecified;
            }
            set {
                this.typeFieldSpecified = value;
                this.RaisePropertyChanged("TypeSpecified");
            }
        }
        
        /// <remarks/>
        public bool IsNull {
            get {
                return this.isNullField;
            }
            set {
                this.isNullField = value;
                this.RaisePropertyChanged("IsNull");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IsNullSpecified {
            get {
                return this.isNullFieldSpecified;
            }
            set {
                this.isNullFieldSpecified = value;
                this.RaisePropertyChanged("IsNullSpecified");
            }
        }
        
        /// <remarks/>
        public string Initials {
            get {
                return this.initialsField;
            }
            set {
                this.initialsField = value;
                this.RaisePropertyChanged("Initials");
            }
        }
        
        /// <remarks/>
        public string Phonetics {
            get {
                return this.phoneticsField;
            }
            set {
                this.phoneticsField = value;
                this.RaisePropertyChanged("Phonetics");
            }
        }
        
        /// <remarks/>
        public string NTAccount {
            get {
                return this.nTAccountField;
            }
            set {
                this.nTAccountField = value;
                this.RaisePropertyChanged("NTAccount");
            }
        }
        
        /// <remarks/>
        public string MaterialLabel {
            get {
                return this.materialLabelField;
            }
            set {
                this.materialLabelField = value;
                this.RaisePropertyChanged("MaterialLabel");
            }
        }
        
        /// <remarks/>
        public string Code {
            get {
                return this.codeField;
            }
            set {
                this.codeField = value;
                this.RaisePropertyChanged("Code");
            }
        }
        
        /// <remarks/>
        public string Group {
            get {
                return this.groupField;
            }
            set {
                this.groupField = value;
                this.RaisePropertyChanged("Group");
            }
        }
        
        /// <remarks/>
        public ProjectResourceWorkGroup WorkGroup {
            get {
                return this.workGroupField;
            }
            set {
                this.workGroupField = value;
                this.RaisePropertyChanged("WorkGroup");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool WorkGroupSpecified {
            get {
                return this.workGroupFieldSpecified;
            }
            set {
                this.workGroupFieldSpecified = value;
                this.RaisePropertyChanged("WorkGroupSpecified");
            }
        }
        
        /// <remarks/>
        public string EmailAddress {
            get {
                return this.emailAddressField;
            }
            set {
                this.emailAddressField = value;
                this.RaisePropertyChanged("EmailAddress");
            }
        }
        
        /// <remarks/>
        public string Hyperlink {
            get {
                return this.hyperlinkField;
            }
            set {
                this.hyperlinkField = value;
                this.RaisePropertyChanged("Hyperlink");
            }
        }
        
        /// <remarks/>
        public string HyperlinkAddress {
            get {
                return this.hyperlinkAddressField;
            }
            set {
                this.hyperlinkAddressField = value;
                this.RaisePropertyChanged("HyperlinkAddress");
            }
        }
        
        /// <remarks/>
        public string HyperlinkSubAddress {
            get {
                return this.hyperlinkSubAddressField;
            }
            set {
                this.hyperlinkSubAddressField = value;
                this.RaisePropertyChanged("HyperlinkSubAddress");
            }
        }
        
        /// <remarks/>
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "1")]
        public float MaxUnits {
            get {
                return this.maxUnitsField;
            }
            set {
                this.maxUnitsField = value;
                this.RaisePropertyChanged("MaxUnits");
            }
        }
        
        /// <remarks/>
        public float PeakUnits {
            get {
                return this.peakUnitsField;
            }
            set {
                this.peakUnitsField = value;
                this.RaisePropertyChanged("PeakUnits");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool PeakUnitsSpecified {
            get {
                return this.peakUnitsFieldSpecified;
            }
            set {
                this.peakUnitsFieldSpecified = value;
                this.RaisePropertyChanged("PeakUnitsSpecified");
            }
        }
        
        /// <remarks/>
        public bool OverAllocated {
            get {
                return this.overAllocatedField;
            }
            set {
                this.overAllocatedField = value;
                this.RaisePropertyChanged("OverAllocated");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool OverAllocatedSpecified {
            get {
                return this.overAllocatedFieldSpecified;
            }
            set {
                this.overAllocatedFieldSpecified = value;
                this.RaisePropertyChanged("OverAllocatedSpecified");
            }
        }
        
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
        public System.DateTime Start {
            get {
                return this.startField;
            }
            set {
                this.startField = value;
                this.RaisePropertyChanged("Start");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool StartSpecified {
            get {
                return this.startFieldSpecified;
            }
            set {
                this.startFieldSpecified = value;
                this.RaisePropertyChanged("StartSpecified");
            }
        }
        
        /// <remarks/>
        public System.DateTime Finish {
            get {
                return this.finishField;
            }
            set {
                this.finishField = value;
                this.RaisePropertyChanged("Finish");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FinishSpecified {
            get {
                return this.finishFieldSpecified;
            }
            set {
                this.finishFieldSpecified = value;
                this.RaisePropertyChanged("FinishSpecified");
            }
        }
        
        /// <remarks/>
        public bool CanLevel {
            get {
                return this.canLevelField;
            }
            set {
                this.canLevelField = value;
                this.RaisePropertyChanged("CanLevel");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CanLevelSpecified {
            get {
                return this.canLevelFieldSpecified;
            }
            set {
                this.canLevelFieldSpecified = value;
                this.RaisePropertyChanged("CanLevelSpecified");
            }
        }
        
        /// <remarks/>
        public ProjectResourceAccrueAt AccrueAt {
            get {
                return this.accrueAtField;
            }
            set {
                this.accrueAtField = value;
                this.RaisePropertyChanged("AccrueAt");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AccrueAtSpecified {
            get {
                return this.accrueAtFieldSpecified;
            }
            set {
                this.accrueAtFieldSpecified = value;
                this.RaisePropertyChanged("AccrueAtSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="duration")]
        public string Work {
            get {
                return this.workField;
            }
            set {
                this.workField = value;
                this.RaisePropertyChanged("Work");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="duration")]
        public string RegularWork {
            get {
                return this.regularWorkField;
            }
            set {
                this.regularWorkField = value;
                this.RaisePropertyChanged("RegularWork");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="duration")]
        public string OvertimeWork {
            get {
                return this.overtimeWorkField;
            }
            set {
                this.overtimeWorkField = value;
                this.RaisePropertyChanged("OvertimeWork");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="duration")]
        public string ActualWork {
            get {
                return this.actualWorkField;
            }
            set {
                this.actualWorkField = value;
                this.RaisePropertyChanged("ActualWork");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="duration")]
        public string RemainingWork {
            get {
                return this.remainingWorkField;
            }
            set {
                this.remainingWorkField = value;
                this.RaisePropertyChanged("RemainingWork");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="duration")]
        public string ActualOvertimeWork {
            get {
                return this.actualOvertimeWorkField;
            }
            set {
                this.actualOvertimeWorkField = value;
                this.RaisePropertyChanged("ActualOvertimeWork");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="duration")]
        public string RemainingOvertimeWork {
            get {
                return this.remainingOvertimeWorkField;
            }
            set {
                this.remainingOvertimeWorkField = value;
                this.RaisePropertyChanged("RemainingOvertimeWork");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string PercentWorkComplete {
            get {
                return this.percentWorkCompleteField;
            }
            set {
                this.percentWorkCompleteField = value;
                this.RaisePropertyChanged("PercentWorkComplete");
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
        public ProjectResourceStandardRateFormat StandardRateFormat {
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
        public decimal Cost {
            get {
                return this.costField;
            }
            set {
                this.costField = value;
                this.RaisePropertyChanged("Cost");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CostSpecified {
            get {
                return this.costFieldSpecified;
            }
            set {
                this.costFieldSpecified = value;
                this.RaisePropertyChanged("CostSpecified");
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
        public ProjectResourceOvertimeRateFormat OvertimeRateFormat {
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
        public decimal OvertimeCost {
            get {
                return this.overtimeCostField;
            }
            set {
                this.overtimeCostField = value;
                this.RaisePropertyChanged("OvertimeCost");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool OvertimeCostSpecified {
            get {
                return this.overtimeCostFieldSpecified;
            }
            set {
                this.overtimeCostFieldSpecified = value;
                this.RaisePropertyChanged("OvertimeCostSpecified");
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
        
        /// <remarks/>
        public decimal ActualCost {
            get {
                return this.actualCostField;
            }
            set {
                this.actualCostField = value;
                this.RaisePropertyChanged("ActualCost");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ActualCostSpecified {
            get {
                return this.actualCostFieldSpecified;
            }
            set {
                this.actualCostFieldSpecified = value;
                this.RaisePropertyChanged("ActualCostSpecified");
            }
        }
        
        /// <remarks/>
        public decimal ActualOvertimeCost {
            get {
                return this.actualOvertimeCostField;
            }
            set {
                this.actualOvertimeCostField = value;
                this.RaisePropertyChanged("ActualOvertimeCost");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ActualOvertimeCostSpecified {
            get {
                return this.actualOvertimeCostFieldSpecified;
            }
            set {
                this.actualOvertimeCostFieldSpecified = value;
                this.RaisePropertyChanged("ActualOvertimeCostSpecified");
            }
        }
        
        /// <remarks/>
        public decimal RemainingCost {
            get {
                return this.remainingCostField;
            }
            set {
                this.remainingCostField = value;
                this.RaisePropertyChanged("RemainingCost");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool RemainingCostSpecified {
            get {
                return this.remainingCostFieldSpecified;
            }
            set {
                this.remainingCostFieldSpecified = value;
                this.RaisePropertyChanged("RemainingCostSpecified");
            }
        }
        
        /// <remarks/>
        public decimal RemainingOvertimeCost {
            get {
                return this.remainingOvertimeCostField;
            }
            set {
                this.remainingOvertimeCostField = value;
                this.RaisePropertyChanged("RemainingOvertimeCost");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool RemainingOvertimeCostSpecified {
            get {
                return this.remainingOvertimeCostFieldSpecified;
            }
            set {
                this.remainingOvertimeCostFieldSpecified = value;
                this.RaisePropertyChanged("RemainingOvertimeCostSpecified");
            }
        }
        
        /// <remarks/>
        public float WorkVariance {
            get {
                return this.workVarianceField;
            }
            set {
                this.workVarianceField = value;
                this.RaisePropertyChanged("WorkVariance");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool WorkVarianceSpecified {
            get {
                return this.workVarianceFieldSpecified;
            }
            set {
                this.workVarianceFieldSpecified = value;
                this.RaisePropertyChanged("WorkVarianceSpecified");
            }
        }
        
        /// <remarks/>
        public float CostVariance {
            get {
                return this.costVarianceField;
            }
            set {
                this.costVarianceField = value;
                this.RaisePropertyChanged("CostVariance");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CostVarianceSpecified {
            get {
                return this.costVarianceFieldSpecified;
            }
            set {
                this.costVarianceFieldSpecified = value;
                this.RaisePropertyChanged("CostVarianceSpecified");
            }
        }
        
        /// <remarks/>
        public float SV {
            get {
                return this.sVField;
            }
            set {
                this.sVField = value;
                this.RaisePropertyChanged("SV");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SVSpecified {
            get {
                return this.sVFieldSpecified;
            }
            set {
                this.sVFieldSpecified = value;
                this.RaisePropertyChanged("SVSpecified");
            }
        }
        
        /// <remarks/>
        public float CV {
            get {
                return this.cVField;
            }
            set {
                this.cVField = value;
                this.RaisePropertyChanged("CV");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CVSpecified {
            get {
                return this.cVFieldSpecified;
            }
            set {
                this.cVFieldSpecified = value;
                this.RaisePropertyChanged("CVSpecified");
            }
        }
        
        /// <remarks/>
        public float ACWP {
            get {
                return this.aCWPField;
            }
            set {
                this.aCWPField = value;
                this.RaisePropertyChanged("ACWP");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ACWPSpecified {
            get {
                return this.aCWPFieldSpecified;
            }
            set {
                this.aCWPFieldSpecified = value;
                this.RaisePropertyChanged("ACWPSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string CalendarUID {
            get {
                return this.calendarUIDField;
            }
            set {
                this.calendarUIDField = value;
                this.RaisePropertyChanged("CalendarUID");
            }
        }
        
        /// <remarks/>
        public string Notes {
            get {
                return this.notesField;
            }
            set {
                this.notesField = value;
                this.RaisePropertyChanged("Notes");
            }
        }
        
        /// <remarks/>
        public float BCWS {
            get {
                return this.bCWSField;
            }
            set {
                this.bCWSField = value;
                this.RaisePropertyChanged("BCWS");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool BCWSSpecified {
            get {
                return this.bCWSFieldSpecified;
            }
            set {
                this.bCWSFieldSpecified = value;
                this.RaisePropertyChanged("BCWSSpecified");
            }
        }
        
        /// <remarks/>
        public float BCWP {
            get {
                return this.bCWPField;
            }
            set {
                this.bCWPField = value;
                this.RaisePropertyChanged("BCWP");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool BCWPSpecified {
            get {
                return this.bCWPFieldSpecified;
            }
            set {
                this.bCWPFieldSpecified = value;
                this.RaisePropertyChanged("BCWPSpecified");
            }
        }
        
        /// <remarks/>
        public bool IsGeneric {
            get {
                return this.isGenericField;
            }
            set {
                this.isGenericField = value;
                this.RaisePropertyChanged("IsGeneric");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IsGenericSpecified {
            get {
                return this.isGenericFieldSpecified;
            }
            set {
                this.isGenericFieldSpecified = value;
                this.RaisePropertyChanged("IsGenericSpecified");
            }
        }
        
        /// <remarks/>
        public bool IsInactive {
            get {
                return this.isInactiveField;
            }
            set {
                this.isInactiveField = value;
                this.RaisePropertyChanged("IsInactive");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IsInactiveSpecified {
            get {
                return this.isInactiveFieldSpecified;
            }
            set {
                this.isInactiveFieldSpecified = value;
                this.RaisePropertyChanged("IsInactiveSpecified");
            }
        }
        
        /// <remarks/>
        public bool IsEnterprise {
            get {
                return this.isEnterpriseField;
            }
            set {
                this.isEnterpriseField = value;
                this.RaisePropertyChanged("IsEnterprise");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IsEnterpriseSpecified {
            get {
                return this.isEnterpriseFieldSpecified;
            }
            set {
                this.isEnterpriseFieldSpecified = value;
                this.RaisePropertyChanged("IsEnterpriseSpecified");
            }
        }
        
        /// <remarks/>
        public ProjectResourceBookingType BookingType {
            get {
                return this.bookingTypeField;
            }
            set {
                this.bookingTypeField = value;
                this.RaisePropertyChanged("BookingType");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool BookingTypeSpecified {
            get {
                return this.bookingTypeFieldSpecified;
            }
            set {
                this.bookingTypeFieldSpecified = value;
                this.RaisePropertyChanged("BookingTypeSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="duration")]
        public string ActualWorkProtected {
            get {
                return this.actualWorkProtectedField;
            }
            set {
                this.actualWorkProtectedField = value;
                this.RaisePropertyChanged("ActualWorkProtected");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="duration")]
        public string ActualOvertimeWorkProtected {
            get {
                return this.actualOvertimeWorkProtectedField;
            }
            set {
                this.actualOvertimeWorkProtectedField = value;
                this.RaisePropertyChanged("ActualOvertimeWorkProtected");
            }
        }
        
        /// <remarks/>
        public string ActiveDirectoryGUID {
            get {
                return this.activeDirectoryGUIDField;
            }
            set {
                this.activeDirectoryGUIDField = value;
                this.RaisePropertyChanged("ActiveDirectoryGUID");
            }
        }
        
        /// <remarks/>
        public System.DateTime CreationDate {
            get {
                return this.creationDateField;
            }
            set {
                this.creationDateField = value;
                this.RaisePropertyChanged("CreationDate");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CreationDateSpecified {
            get {
                return this.creationDateFieldSpecified;
            }
            set {
                this.creationDateFieldSpecified = value;
                this.RaisePropertyChanged("CreationDateSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("ExtendedAttribute")]
        public ProjectResourceExtendedAttribute[] ExtendedAttribute {
            get {
                return this.extendedAttributeField;
            }
            set {
                this.extendedAttributeField = value;
                this.RaisePropertyChanged("ExtendedAttribute");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Baseline")]
        public ProjectResourceBaseline[] Baseline {
            get {
                return this.baselineField;
            }
            set {
                this.baselineField = value;
                this.RaisePropertyChanged("Baseline");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("OutlineCode")]
        public ProjectResourceOutlineCode[] OutlineCode {
            get {
                return this.outlineCodeField;
            }
            set {
                this.outlineCodeField = value;
                this.RaisePropertyChanged("OutlineCode");
            }
        }
        
        /// <remarks/>
        public bool IsCostResource {
            get {
                return this.isCostResourceField;
            }
            set {
                this.isCostResourceField = value;
                this.RaisePropertyChanged("IsCostResource");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IsCostResourceSpecified {
            get {
                return this.isCostResourceFieldSpecified;
            }
            set {
                this.isCostResourceFieldSpecified = value;
                this.RaisePropertyChanged("IsCostResourceSpecified");
            }
        }
        
        /// <remarks/>
        public string AssnOwner {
            get {
                return this.assnOwnerField;
            }
            set {
                this.assnOwnerField = value;
                this.RaisePropertyChanged("AssnOwner");
            }
        }
        
        /// <remarks/>
        public string AssnOwnerGuid {
            get {
                return this.assnOwnerGuidField;
            }
            set {
                this.assnOwnerGuidField = value;
                this.RaisePropertyChanged("AssnOwnerGuid");
            }
        }
        
        /// <remarks/>
        public bool IsBudget {
            get {
                return this.isBudgetField;
            }
            set {
                this.isBudgetField = value;
                this.RaisePropertyChanged("IsBudget");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IsBudgetSpecified {
            get {
                return this.isBudgetFieldSpecified;
            }
            set {
                this.isBudgetFieldSpecified = value;
                this.RaisePropertyChanged("IsBudgetSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("AvailabilityPeriod", IsNullable=false)]
        public ProjectResourceAvailabilityPeriod[] AvailabilityPeriods {
            get {
                return this.availabilityPeriodsField;
            }
            set {
                this.availabilityPeriodsField = value;
                this.RaisePropertyChanged("AvailabilityPeriods");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("Rate", IsNullable=false)]
        public ProjectResourceRate[] Rates {
            get {
                return this.ratesField;
            }
            set {
                this.ratesField = value;
                this.RaisePropertyChanged("Rates");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("TimephasedData")]
        public TimephasedDataType[] TimephasedData {
            get {
                return this.timephasedDataField;
            }
            set {
                this.timephasedDataField = value;
                this.RaisePropertyChanged("TimephasedData");
            }
        }
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://schemas.microsoft.com/project")]
    public partial class ProjectResourceExtendedAttribute : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string fieldIDField;
        
        private string valueField;
        
        private string valueGUIDField;
        
        private ProjectResourceExtendedAttributeDurationFormat durationFormatField;
        
        private bool durationFormatFieldSpecified;
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <remarks/>
        public string FieldID {
            get {
                return this.fieldIDField;
            }
            set {
                this.fieldIDField = value;
                this.RaisePropertyChanged("FieldID");
            }
        }
        
        /// <remarks/>
        public string Value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
                this.RaisePropertyChanged("Value");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string ValueGUID {
            get {
                return this.valueGUIDField;
            }
            set {
                this.valueGUIDField = value;
                this.RaisePropertyChanged("ValueGUID");
            }
        }
        
        /// <remarks/>
        public ProjectResourceExtendedAttributeDurationFormat DurationFormat {
            get {
                return this.durationFormatField;
            }
            set {
                this.durationFormatField = value;
                this.RaisePropertyChanged("DurationFormat");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DurationFormatSpecified {
            get {
                return this.durationFormatFieldSpecified;
            }
            set {
                this.durationFormatFieldSpecified = value;
                this.RaisePropertyChanged("DurationFormatSpecified");
            }
        }
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://schemas.microsoft.com/project")]
    public partial class ProjectResourceBaseline : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string numberField;
        
        private string workField;
        
        private float costField;
        
        private bool costFieldSpecified;
        
        private float bCWSField;
        
        private bool bCWSFieldSpecified;
        
        private float bCWPField;
        
        private bool bCWPFieldSpecified;
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string Number {
            get {
                return this.numberField;
            }
            set {
                this.numberField = value;
                this.RaisePropertyChanged("Number");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="duration")]
        public string Work {
            get {
                return this.workField;
            }
            set {
                this.workField = value;
                this.RaisePropertyChanged("Work");
            }
        }
        
        /// <remarks/>
        public float Cost {
            get {
                return this.costField;
            }
            set {
                this.costField = value;
                this.RaisePropertyChanged("Cost");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CostSpecified {
            get {
                return this.costFieldSpecified;
            }
            set {
                this.costFieldSpecified = value;
                this.RaisePropertyChanged("CostSpecified");
            }
        }
        
        /// <remarks/>
        public float BCWS {
            get {
                return this.bCWSField;
            }
            set {
                this.bCWSField = value;
                this.RaisePropertyChanged("BCWS");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool BCWSSpecified {
            get {
                return this.bCWSFieldSpecified;
            }
            set {
                this.bCWSFieldSpecified = value;
                this.RaisePropertyChanged("BCWSSpecified");
            }
        }
        
        /// <remarks/>
        public float BCWP {
            get {
                return this.bCWPField;
            }
            set {
                this.bCWPField = value;
                this.RaisePropertyChanged("BCWP");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool BCWPSpecified {
            get {
                return this.bCWPFieldSpecified;
            }
            set {
                this.bCWPFieldSpecified = value;
                this.RaisePropertyChanged("BCWPSpecified");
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
