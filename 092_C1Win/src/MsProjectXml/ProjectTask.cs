namespace MsProjectXml {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://schemas.microsoft.com/project")]
    public class ProjectTask : System.ComponentModel.INotifyPropertyChanged {
        
        private string uIDField;
        
        private string iDField;
        
        private string nameField;
        
        private ProjectTaskType typeField;
        
        private bool typeFieldSpecified;
        
        private bool isNullField;
        
        private bool isNullFieldSpecified;
        
        private System.DateTime createDateField;
        
        private bool createDateFieldSpecified;
        
        private string contactField;
        
        private string wBSField;
        
        private string wBSLevelField;
        
        private string outlineNumberField;
        
        private string outlineLevelField;
        
        private string priorityField;
        
        private System.DateTime startField;
        
        private bool startFieldSpecified;
        
        private System.DateTime finishField;
        
        private bool finishFieldSpecified;
        
        private string durationField;
        
        private ProjectTaskDurationFormat durationFormatField;
        
        private bool durationFormatFieldSpecified;
        
        private string workField;
        
        private System.DateTime stopField;
        
        private bool stopFieldSpecified;
        
        private System.DateTime resumeField;
        
        private bool resumeFieldSpecified;
        
        private bool resumeValidField;
        
        private bool resumeValidFieldSpecified;
        
        private bool effortDrivenField;
        
        private bool effortDrivenFieldSpecified;
        
        private bool recurringField;
        
        private bool recurringFieldSpecified;
        
        private bool overAllocatedField;
        
        private bool overAllocatedFieldSpecified;
        
        private bool estimatedField;
        
        private bool estimatedFieldSpecified;
        
        private bool milestoneField;
        
        private bool milestoneFieldSpecified;
        
        private bool summaryField;
        
        private bool summaryFieldSpecified;
        
        private bool displayAsSummaryField;
        
        private bool displayAsSummaryFieldSpecified;
        
        private bool criticalField;
        
        private bool criticalFieldSpecified;
        
        private bool isSubprojectField;
        
        private bool isSubprojectFieldSpecified;
        
        private bool isSubprojectReadOnlyField;
        
        private bool isSubprojectReadOnlyFieldSpecified;
        
        private string subprojectNameField;
        
        private bool externalTaskField;
        
        private bool externalTaskFieldSpecified;
        
        private string externalTaskProjectField;
        
        private System.DateTime earlyStartField;
        
        private bool earlyStartFieldSpecified;
        
        private System.DateTime earlyFinishField;
        
        private bool earlyFinishFieldSpecified;
        
        private System.DateTime lateStartField;
        
        private bool lateStartFieldSpecified;
        
        private System.DateTime lateFinishField;
        
        private bool lateFinishFieldSpecified;
        
        private string startVarianceField;
        
        private string finishVarianceField;
        
        private float workVarianceField;
        
        private bool workVarianceFieldSpecified;
        
        private string freeSlackField;
        
        private string startSlackField;
        
        private string finishSlackField;
        
        private string totalSlackField;
        
        private float fixedCostField;
        
        private bool fixedCostFieldSpecified;
        
        private ProjectTaskFixedCostAccrual fixedCostAccrualField;
        
        private bool fixedCostAccrualFieldSpecified;
        
        private string percentCompleteField;
        
        private string percentWorkCompleteField;
        
        private decimal costField;
        
        private bool costFieldSpecified;
        
        private decimal overtimeCostField;
        
        private bool overtimeCostFieldSpecified;
        
        private string overtimeWorkField;
        
        private System.DateTime actualStartField;
        
        private bool actualStartFieldSpecified;
        
        private System.DateTime actualFinishField;
        
        private bool actualFinishFieldSpecified;
        
        private string actualDurationField;
        
        private decimal actualCostField;
        
        private bool actualCostFieldSpecified;
        
        private decimal actualOvertimeCostField;
        
        private bool actualOvertimeCostFieldSpecified;
        
        private string actualWorkField;
        
        private string actualOvertimeWorkField;
        
        private string regularWorkField;
        
        private string remainingDurationField;
        
        private decimal remainingCostField;
        
        private bool remainingCostFieldSpecified;
        
        private string remainingWorkField;
        
        private decimal remainingOvertimeCostField;
        
        private bool remainingOvertimeCostFieldSpecified;
        
        private string remainingOvertimeWorkField;
        
        private float aCWPField;
        
        private bool aCWPFieldSpecified;
        
        private float cVField;
        
        private bool cVFieldSpecified;
        
        private ProjectTaskConstraintType constraintTypeField;
        
        private bool constraintTypeFieldSpecified;
        
        private string calendarUIDField;
        
        private System.DateTime constraintDateField;
        
        private bool constraintDateFieldSpecified;
        
        private System.DateTime deadlineField;
        
        private bool deadlineFieldSpecified;
        
        private bool levelAssignmentsField;
        
        private bool levelAssignmentsFieldSpecified;
        
        private bool levelingCanSplitField;
        
        private bool levelingCanSplitFieldSpecified;
        
        private string levelingDelayField;
        
        private ProjectTaskLevelingDelayFormat levelingDelayFormatField;
        
        private bool levelingDelayFormatFieldSpecified;
        
        private System.DateTime preLeveledStartField;
        
        private bool preLeveledStartFieldSpecified;
        
        private System.DateTime preLeveledFinishField;
        
        private bool preLeveledFinishFieldSpecified;
        
        private string hyperlinkField;
        
        private string hyperlinkAddressField;
        
        private string hyperlinkSubAddressField;
        
        private bool ignoreResourceCalendarField;
        
        private bool ignoreResourceCalendarFieldSpecified;
        
        private string notesField;
        
        private bool hideBarField;
        
        private bool hideBarFieldSpecified;
        
        private bool rollupField;
        
        private bool rollupFieldSpecified;
        
        private float bCWSField;
        
        private bool bCWSFieldSpecified;
        
        private float bCWPField;
        
        private bool bCWPFieldSpecified;
        
        private string physicalPercentCompleteField;
        
        private ProjectTaskEarnedValueMethod earnedValueMethodField;
        
        private bool earnedValueMethodFieldSpecified;
        
        private ProjectTaskPredecessorLink[] predecessorLinkField;
        
        private string actualWorkProtectedField;
        
        private string actualOvertimeWorkProtectedField;
        
        private ProjectTaskExtendedAttribute[] extendedAttributeField;
        
        private ProjectTaskBaseline[] baselineField;
        
        private ProjectTaskOutlineCode[] outlineCodeField;
        
        private bool isPublishedField;
        
        private bool isPublishedFieldSpecified;
        
        private string statusManagerField;
        
        private System.DateTime commitmentStartField;
        
        private bool commitmentStartFieldSpecified;
        
        private System.DateTime commitmentFinishField;
        
        private bool commitmentFinishFieldSpecified;
        
        private ProjectTaskCommitmentType commitmentTypeField;
        
        private bool commitmentTypeFieldSpecified;
        
        private bool activeField;
        
        private bool activeFieldSpecified;
        
        private bool manualField;
        
        private bool manualFieldSpecified;
        
        private string manualStartField;
        
        private string manualFinishField;
        
        private string manualDurationField;
        
        private TimephasedDataType[] timephasedDataField;

        private string startTextField;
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
        
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
                this.RaisePropertyChanged("Name");
            }
        }
        
        public ProjectTaskType Type {
            get {
                return this.typeField;
            }
            set {
                this.typeField = value;
                this.RaisePropertyChanged("Type");
            }
        }
        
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
        
        public bool IsNull {
            get {
                return this.isNullField;
            }
            set {
                this.isNullField = value;
                this.RaisePropertyChanged("IsNull");
            }
        }
        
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
        
        public System.DateTime CreateDate {
            get {
                return this.createDateField;
            }
            set {
                this.createDateField = value;
                this.RaisePropertyChanged("CreateDate");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CreateDateSpecified {
            get {
                return this.createDateFieldSpecified;
            }
            set {
                this.createDateFieldSpecified = value;
                this.RaisePropertyChanged("CreateDateSpecified");
            }
        }
        
        public string Contact {
            get {
                return this.contactField;
            }
            set {
                this.contactField = value;
                this.RaisePropertyChanged("Contact");
            }
        }
        
        public string WBS {
            get {
                return this.wBSField;
            }
            set {
                this.wBSField = value;
                this.RaisePropertyChanged("WBS");
            }
        }
        
        public string WBSLevel {
            get {
                return this.wBSLevelField;
            }
            set {
                this.wBSLevelField = value;
                this.RaisePropertyChanged("WBSLevel");
            }
        }
        
        public string OutlineNumber {
            get {
                return this.outlineNumberField;
            }
            set {
                this.outlineNumberField = value;
                this.RaisePropertyChanged("OutlineNumber");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string OutlineLevel {
            get {
                return this.outlineLevelField;
            }
            set {
                this.outlineLevelField = value;
                this.RaisePropertyChanged("OutlineLevel");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string Priority {
            get {
                return this.priorityField;
            }
            set {
                this.priorityField = value;
                this.RaisePropertyChanged("Priority");
            }
        }
        
        public System.DateTime Start {
            get {
                return this.startField;
            }
            set {
                this.startField = value;
                this.RaisePropertyChanged("Start");
            }
        }

        public string StartText {
            get { return this.startTextField; }
            set { this.startTextField = value; }
        }
        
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
        
        public System.DateTime Finish {
            get {
                return this.finishField;
            }
            set {
                this.finishField = value;
                this.RaisePropertyChanged("Finish");
            }
        }
        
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
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="duration")]
        public string Duration {
            get {
                return this.durationField;
            }
            set {
                this.durationField = value;
                this.RaisePropertyChanged("Duration");
            }
        }
        
        public ProjectTaskDurationFormat DurationFormat {
            get {
                return this.durationFormatField;
            }
            set {
                this.durationFormatField = value;
                this.RaisePropertyChanged("DurationFormat");
            }
        }
        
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
        
        public System.DateTime Stop {
            get {
                return this.stopField;
            }
            set {
                this.stopField = value;
                this.RaisePropertyChanged("Stop");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool StopSpecified {
            get {
                return this.stopFieldSpecified;
            }
            set {
                this.stopFieldSpecified = value;
                this.RaisePropertyChanged("StopSpecified");
            }
        }
        
        public System.DateTime Resume {
            get {
                return this.resumeField;
            }
            set {
                this.resumeField = value;
                this.RaisePropertyChanged("Resume");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ResumeSpecified {
            get {
                return this.resumeFieldSpecified;
            }
            set {
                this.resumeFieldSpecified = value;
                this.RaisePropertyChanged("ResumeSpecified");
            }
        }
        
        public bool ResumeValid {
            get {
                return this.resumeValidField;
            }
            set {
                this.resumeValidField = value;
                this.RaisePropertyChanged("ResumeValid");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ResumeValidSpecified {
            get {
                return this.resumeValidFieldSpecified;
            }
            set {
                this.resumeValidFieldSpecified = value;
                this.RaisePropertyChanged("ResumeValidSpecified");
            }
        }
        
        public bool EffortDriven {
            get {
                return this.effortDrivenField;
            }
            set {
                this.effortDrivenField = value;
                this.RaisePropertyChanged("EffortDriven");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool EffortDrivenSpecified {
            get {
                return this.effortDrivenFieldSpecified;
            }
            set {
                this.effortDrivenFieldSpecified = value;
                this.RaisePropertyChanged("EffortDrivenSpecified");
            }
        }
        
        public bool Recurring {
            get {
                return this.recurringField;
            }
            set {
                this.recurringField = value;
                this.RaisePropertyChanged("Recurring");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool RecurringSpecified {
            get {
                return this.recurringFieldSpecified;
            }
            set {
                this.recurringFieldSpecified = value;
                this.RaisePropertyChanged("RecurringSpecified");
            }
        }
        
        public bool OverAllocated {
            get {
                return this.overAllocatedField;
            }
            set {
                this.overAllocatedField = value;
                this.RaisePropertyChanged("OverAllocated");
            }
        }
        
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
        
        public bool Estimated {
            get {
                return this.estimatedField;
            }
            set {
                this.estimatedField = value;
                this.RaisePropertyChanged("Estimated");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool EstimatedSpecified {
            get {
                return this.estimatedFieldSpecified;
            }
            set {
                this.estimatedFieldSpecified = value;
                this.RaisePropertyChanged("EstimatedSpecified");
            }
        }
        
        public bool Milestone {
            get {
                return this.milestoneField;
            }
            set {
                this.milestoneField = value;
                this.RaisePropertyChanged("Milestone");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool MilestoneSpecified {
            get {
                return this.milestoneFieldSpecified;
            }
            set {
                this.milestoneFieldSpecified = value;
                this.RaisePropertyChanged("MilestoneSpecified");
            }
        }
        
        public bool Summary {
            get {
                return this.summaryField;
            }
            set {
                this.summaryField = value;
                this.RaisePropertyChanged("Summary");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SummarySpecified {
            get {
                return this.summaryFieldSpecified;
            }
            set {
                this.summaryFieldSpecified = value;
                this.RaisePropertyChanged("SummarySpecified");
            }
        }
        
        public bool DisplayAsSummary {
            get {
                return this.displayAsSummaryField;
            }
            set {
                this.displayAsSummaryField = value;
                this.RaisePropertyChanged("DisplayAsSummary");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DisplayAsSummarySpecified {
            get {
                return this.displayAsSummaryFieldSpecified;
            }
            set {
                this.displayAsSummaryFieldSpecified = value;
                this.RaisePropertyChanged("DisplayAsSummarySpecified");
            }
        }
        
        public bool Critical {
            get {
                return this.criticalField;
            }
            set {
                this.criticalField = value;
                this.RaisePropertyChanged("Critical");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CriticalSpecified {
            get {
                return this.criticalFieldSpecified;
            }
            set {
                this.criticalFieldSpecified = value;
                this.RaisePropertyChanged("CriticalSpecified");
            }
        }
        
        public bool IsSubproject {
            get {
                return this.isSubprojectField;
            }
            set {
                this.isSubprojectField = value;
                this.RaisePropertyChanged("IsSubproject");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IsSubprojectSpecified {
            get {
                return this.isSubprojectFieldSpecified;
            }
            set {
                this.isSubprojectFieldSpecified = value;
                this.RaisePropertyChanged("IsSubprojectSpecified");
            }
        }
        
        public bool IsSubprojectReadOnly {
            get {
                return this.isSubprojectReadOnlyField;
            }
            set {
                this.isSubprojectReadOnlyField = value;
                this.RaisePropertyChanged("IsSubprojectReadOnly");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IsSubprojectReadOnlySpecified {
            get {
                return this.isSubprojectReadOnlyFieldSpecified;
            }
            set {
                this.isSubprojectReadOnlyFieldSpecified = value;
                this.RaisePropertyChanged("IsSubprojectReadOnlySpecified");
            }
        }
        
        public string SubprojectName {
            get {
                return this.subprojectNameField;
            }
            set {
                this.subprojectNameField = value;
                this.RaisePropertyChanged("SubprojectName");
            }
        }
        
        public bool ExternalTask {
            get {
                return this.externalTaskField;
            }
            set {
                this.externalTaskField = value;
                this.RaisePropertyChanged("ExternalTask");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ExternalTaskSpecified {
            get {
                return this.externalTaskFieldSpecified;
            }
            set {
                this.externalTaskFieldSpecified = value;
                this.RaisePropertyChanged("ExternalTaskSpecified");
            }
        }
        
        public string ExternalTaskProject {
            get {
                return this.externalTaskProjectField;
            }
            set {
                this.externalTaskProjectField = value;
                this.RaisePropertyChanged("ExternalTaskProject");
            }
        }
        
        public System.DateTime EarlyStart {
            get {
                return this.earlyStartField;
            }
            set {
                this.earlyStartField = value;
                this.RaisePropertyChanged("EarlyStart");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool EarlyStartSpecified {
            get {
                return this.earlyStartFieldSpecified;
            }
            set {
                this.earlyStartFieldSpecified = value;
                this.RaisePropertyChanged("EarlyStartSpecified");
            }
        }
        
        public System.DateTime EarlyFinish {
            get {
                return this.earlyFinishField;
            }
            set {
                this.earlyFinishField = value;
                this.RaisePropertyChanged("EarlyFinish");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool EarlyFinishSpecified {
            get {
                return this.earlyFinishFieldSpecified;
            }
            set {
                this.earlyFinishFieldSpecified = value;
                this.RaisePropertyChanged("EarlyFinishSpecified");
            }
        }
        
        public System.DateTime LateStart {
            get {
                return this.lateStartField;
            }
            set {
                this.lateStartField = value;
                this.RaisePropertyChanged("LateStart");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LateStartSpecified {
            get {
                return this.lateStartFieldSpecified;
            }
            set {
                this.lateStartFieldSpecified = value;
                this.RaisePropertyChanged("LateStartSpecified");
            }
        }
        
        public System.DateTime LateFinish {
            get {
                return this.lateFinishField;
            }
            set {
                this.lateFinishField = value;
                this.RaisePropertyChanged("LateFinish");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LateFinishSpecified {
            get {
                return this.lateFinishFieldSpecified;
            }
            set {
                this.lateFinishFieldSpecified = value;
                this.RaisePropertyChanged("LateFinishSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string StartVariance {
            get {
                return this.startVarianceField;
            }
            set {
                this.startVarianceField = value;
                this.RaisePropertyChanged("StartVariance");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string FinishVariance {
            get {
                return this.finishVarianceField;
            }
            set {
                this.finishVarianceField = value;
                this.RaisePropertyChanged("FinishVariance");
            }
        }
        
        public float WorkVariance {
            get {
                return this.workVarianceField;
            }
            set {
                this.workVarianceField = value;
                this.RaisePropertyChanged("WorkVariance");
            }
        }
        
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
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string FreeSlack {
            get {
                return this.freeSlackField;
            }
            set {
                this.freeSlackField = value;
                this.RaisePropertyChanged("FreeSlack");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string StartSlack {
            get {
                return this.startSlackField;
            }
            set {
                this.startSlackField = value;
                this.RaisePropertyChanged("StartSlack");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string FinishSlack {
            get {
                return this.finishSlackField;
            }
            set {
                this.finishSlackField = value;
                this.RaisePropertyChanged("FinishSlack");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string TotalSlack {
            get {
                return this.totalSlackField;
            }
            set {
                this.totalSlackField = value;
                this.RaisePropertyChanged("TotalSlack");
            }
        }
        
        public float FixedCost {
            get {
                return this.fixedCostField;
            }
            set {
                this.fixedCostField = value;
                this.RaisePropertyChanged("FixedCost");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FixedCostSpecified {
            get {
                return this.fixedCostFieldSpecified;
            }
            set {
                this.fixedCostFieldSpecified = value;
                this.RaisePropertyChanged("FixedCostSpecified");
            }
        }
        
        public ProjectTaskFixedCostAccrual FixedCostAccrual {
            get {
                return this.fixedCostAccrualField;
            }
            set {
                this.fixedCostAccrualField = value;
                this.RaisePropertyChanged("FixedCostAccrual");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FixedCostAccrualSpecified {
            get {
                return this.fixedCostAccrualFieldSpecified;
            }
            set {
                this.fixedCostAccrualFieldSpecified = value;
                this.RaisePropertyChanged("FixedCostAccrualSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string PercentComplete {
            get {
                return this.percentCompleteField;
            }
            set {
                this.percentCompleteField = value;
                this.RaisePropertyChanged("PercentComplete");
            }
        }
        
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
        
        public decimal Cost {
            get {
                return this.costField;
            }
            set {
                this.costField = value;
                this.RaisePropertyChanged("Cost");
            }
        }
        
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
        
        public decimal OvertimeCost {
            get {
                return this.overtimeCostField;
            }
            set {
                this.overtimeCostField = value;
                this.RaisePropertyChanged("OvertimeCost");
            }
        }
        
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
        
        public System.DateTime ActualStart {
            get {
                return this.actualStartField;
            }
            set {
                this.actualStartField = value;
                this.RaisePropertyChanged("ActualStart");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ActualStartSpecified {
            get {
                return this.actualStartFieldSpecified;
            }
            set {
                this.actualStartFieldSpecified = value;
                this.RaisePropertyChanged("ActualStartSpecified");
            }
        }
        
        public System.DateTime ActualFinish {
            get {
                return this.actualFinishField;
            }
            set {
                this.actualFinishField = value;
                this.RaisePropertyChanged("ActualFinish");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ActualFinishSpecified {
            get {
                return this.actualFinishFieldSpecified;
            }
            set {
                this.actualFinishFieldSpecified = value;
                this.RaisePropertyChanged("ActualFinishSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="duration")]
        public string ActualDuration {
            get {
                return this.actualDurationField;
            }
            set {
                this.actualDurationField = value;
                this.RaisePropertyChanged("ActualDuration");
            }
        }
        
        public decimal ActualCost {
            get {
                return this.actualCostField;
            }
            set {
                this.actualCostField = value;
                this.RaisePropertyChanged("ActualCost");
            }
        }
        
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
        
        public decimal ActualOvertimeCost {
            get {
                return this.actualOvertimeCostField;
            }
            set {
                this.actualOvertimeCostField = value;
                this.RaisePropertyChanged("ActualOvertimeCost");
            }
        }
        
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
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="duration")]
        public string RemainingDuration {
            get {
                return this.remainingDurationField;
            }
            set {
                this.remainingDurationField = value;
                this.RaisePropertyChanged("RemainingDuration");
            }
        }
        
        public decimal RemainingCost {
            get {
                return this.remainingCostField;
            }
            set {
                this.remainingCostField = value;
                this.RaisePropertyChanged("RemainingCost");
            }
        }
        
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
        
        public decimal RemainingOvertimeCost {
            get {
                return this.remainingOvertimeCostField;
            }
            set {
                this.remainingOvertimeCostField = value;
                this.RaisePropertyChanged("RemainingOvertimeCost");
            }
        }
        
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
        
        public float ACWP {
            get {
                return this.aCWPField;
            }
            set {
                this.aCWPField = value;
                this.RaisePropertyChanged("ACWP");
            }
        }
        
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
        
        public float CV {
            get {
                return this.cVField;
            }
            set {
                this.cVField = value;
                this.RaisePropertyChanged("CV");
            }
        }
        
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
        
        public ProjectTaskConstraintType ConstraintType {
            get {
                return this.constraintTypeField;
            }
            set {
                this.constraintTypeField = value;
                this.RaisePropertyChanged("ConstraintType");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ConstraintTypeSpecified {
            get {
                return this.constraintTypeFieldSpecified;
            }
            set {
                this.constraintTypeFieldSpecified = value;
                this.RaisePropertyChanged("ConstraintTypeSpecified");
            }
        }
        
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
        
        public System.DateTime ConstraintDate {
            get {
                return this.constraintDateField;
            }
            set {
                this.constraintDateField = value;
                this.RaisePropertyChanged("ConstraintDate");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ConstraintDateSpecified {
            get {
                return this.constraintDateFieldSpecified;
            }
            set {
                this.constraintDateFieldSpecified = value;
                this.RaisePropertyChanged("ConstraintDateSpecified");
            }
        }
        
        public System.DateTime Deadline {
            get {
                return this.deadlineField;
            }
            set {
                this.deadlineField = value;
                this.RaisePropertyChanged("Deadline");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DeadlineSpecified {
            get {
                return this.deadlineFieldSpecified;
            }
            set {
                this.deadlineFieldSpecified = value;
                this.RaisePropertyChanged("DeadlineSpecified");
            }
        }
        
        public bool LevelAssignments {
            get {
                return this.levelAssignmentsField;
            }
            set {
                this.levelAssignmentsField = value;
                this.RaisePropertyChanged("LevelAssignments");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LevelAssignmentsSpecified {
            get {
                return this.levelAssignmentsFieldSpecified;
            }
            set {
                this.levelAssignmentsFieldSpecified = value;
                this.RaisePropertyChanged("LevelAssignmentsSpecified");
            }
        }
        
        public bool LevelingCanSplit {
            get {
                return this.levelingCanSplitField;
            }
            set {
                this.levelingCanSplitField = value;
                this.RaisePropertyChanged("LevelingCanSplit");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LevelingCanSplitSpecified {
            get {
                return this.levelingCanSplitFieldSpecified;
            }
            set {
                this.levelingCanSplitFieldSpecified = value;
                this.RaisePropertyChanged("LevelingCanSplitSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string LevelingDelay {
            get {
                return this.levelingDelayField;
            }
            set {
                this.levelingDelayField = value;
                this.RaisePropertyChanged("LevelingDelay");
            }
        }
        
        public ProjectTaskLevelingDelayFormat LevelingDelayFormat {
            get {
                return this.levelingDelayFormatField;
            }
            set {
                this.levelingDelayFormatField = value;
                this.RaisePropertyChanged("LevelingDelayFormat");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LevelingDelayFormatSpecified {
            get {
                return this.levelingDelayFormatFieldSpecified;
            }
            set {
                this.levelingDelayFormatFieldSpecified = value;
                this.RaisePropertyChanged("LevelingDelayFormatSpecified");
            }
        }
        
        public System.DateTime PreLeveledStart {
            get {
                return this.preLeveledStartField;
            }
            set {
                this.preLeveledStartField = value;
                this.RaisePropertyChanged("PreLeveledStart");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool PreLeveledStartSpecified {
            get {
                return this.preLeveledStartFieldSpecified;
            }
            set {
                this.preLeveledStartFieldSpecified = value;
                this.RaisePropertyChanged("PreLeveledStartSpecified");
            }
        }
        
        public System.DateTime PreLeveledFinish {
            get {
                return this.preLeveledFinishField;
            }
            set {
                this.preLeveledFinishField = value;
                this.RaisePropertyChanged("PreLeveledFinish");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool PreLeveledFinishSpecified {
            get {
                return this.preLeveledFinishFieldSpecified;
            }
            set {
                this.preLeveledFinishFieldSpecified = value;
                this.RaisePropertyChanged("PreLeveledFinishSpecified");
            }
        }
        
        public string Hyperlink {
            get {
                return this.hyperlinkField;
            }
            set {
                this.hyperlinkField = value;
                this.RaisePropertyChanged("Hyperlink");
            }
        }
        
        public string HyperlinkAddress {
            get {
                return this.hyperlinkAddressField;
            }
            set {
                this.hyperlinkAddressField = value;
                this.RaisePropertyChanged("HyperlinkAddress");
            }
        }
        
        public string HyperlinkSubAddress {
            get {
                return this.hyperlinkSubAddressField;
            }
            set {
                this.hyperlinkSubAddressField = value;
                this.RaisePropertyChanged("HyperlinkSubAddress");
            }
        }
        
        public bool IgnoreResourceCalendar {
            get {
                return this.ignoreResourceCalendarField;
            }
            set {
                this.ignoreResourceCalendarField = value;
                this.RaisePropertyChanged("IgnoreResourceCalendar");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IgnoreResourceCalendarSpecified {
            get {
                return this.ignoreResourceCalendarFieldSpecified;
            }
            set {
                this.ignoreResourceCalendarFieldSpecified = value;
                this.RaisePropertyChanged("IgnoreResourceCalendarSpecified");
            }
        }
        
        public string Notes {
            get {
                return this.notesField;
            }
            set {
                this.notesField = value;
                this.RaisePropertyChanged("Notes");
            }
        }
        
        public bool HideBar {
            get {
                return this.hideBarField;
            }
            set {
                this.hideBarField = value;
                this.RaisePropertyChanged("HideBar");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool HideBarSpecified {
            get {
                return this.hideBarFieldSpecified;
            }
            set {
                this.hideBarFieldSpecified = value;
                this.RaisePropertyChanged("HideBarSpecified");
            }
        }
        
        public bool Rollup {
            get {
                return this.rollupField;
            }
            set {
                this.rollupField = value;
                this.RaisePropertyChanged("Rollup");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool RollupSpecified {
            get {
                return this.rollupFieldSpecified;
            }
            set {
                this.rollupFieldSpecified = value;
                this.RaisePropertyChanged("RollupSpecified");
            }
        }
        
        public float BCWS {
            get {
                return this.bCWSField;
            }
            set {
                this.bCWSField = value;
                this.RaisePropertyChanged("BCWS");
            }
        }
        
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
        
        public float BCWP {
            get {
                return this.bCWPField;
            }
            set {
                this.bCWPField = value;
                this.RaisePropertyChanged("BCWP");
            }
        }
        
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
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string PhysicalPercentComplete {
            get {
                return this.physicalPercentCompleteField;
            }
            set {
                this.physicalPercentCompleteField = value;
                this.RaisePropertyChanged("PhysicalPercentComplete");
            }
        }
        
        public ProjectTaskEarnedValueMethod EarnedValueMethod {
            get {
                return this.earnedValueMethodField;
            }
            set {
                this.earnedValueMethodField = value;
                this.RaisePropertyChanged("EarnedValueMethod");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool EarnedValueMethodSpecified {
            get {
                return this.earnedValueMethodFieldSpecified;
            }
            set {
                this.earnedValueMethodFieldSpecified = value;
                this.RaisePropertyChanged("EarnedValueMethodSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("PredecessorLink")]
        public ProjectTaskPredecessorLink[] PredecessorLink {
            get {
                return this.predecessorLinkField;
            }
            set {
                this.predecessorLinkField = value;
                this.RaisePropertyChanged("PredecessorLink");
            }
        }
        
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
        
        [System.Xml.Serialization.XmlElementAttribute("ExtendedAttribute")]
        public ProjectTaskExtendedAttribute[] ExtendedAttribute {
            get {
                return this.extendedAttributeField;
            }
            set {
                this.extendedAttributeField = value;
                this.RaisePropertyChanged("ExtendedAttribute");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("Baseline")]
        public ProjectTaskBaseline[] Baseline {
            get {
                return this.baselineField;
            }
            set {
                this.baselineField = value;
                this.RaisePropertyChanged("Baseline");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("OutlineCode")]
        public ProjectTaskOutlineCode[] OutlineCode {
            get {
                return this.outlineCodeField;
            }
            set {
                this.outlineCodeField = value;
                this.RaisePropertyChanged("OutlineCode");
            }
        }
        
        public bool IsPublished {
            get {
                return this.isPublishedField;
            }
            set {
                this.isPublishedField = value;
                this.RaisePropertyChanged("IsPublished");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IsPublishedSpecified {
            get {
                return this.isPublishedFieldSpecified;
            }
            set {
                this.isPublishedFieldSpecified = value;
                this.RaisePropertyChanged("IsPublishedSpecified");
            }
        }
        
        public string StatusManager {
            get {
                return this.statusManagerField;
            }
            set {
                this.statusManagerField = value;
                this.RaisePropertyChanged("StatusManager");
            }
        }
        
        public System.DateTime CommitmentStart {
            get {
                return this.commitmentStartField;
            }
            set {
                this.commitmentStartField = value;
                this.RaisePropertyChanged("CommitmentStart");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CommitmentStartSpecified {
            get {
                return this.commitmentStartFieldSpecified;
            }
            set {
                this.commitmentStartFieldSpecified = value;
                this.RaisePropertyChanged("CommitmentStartSpecified");
            }
        }
        
        public System.DateTime CommitmentFinish {
            get {
                return this.commitmentFinishField;
            }
            set {
                this.commitmentFinishField = value;
                this.RaisePropertyChanged("CommitmentFinish");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CommitmentFinishSpecified {
            get {
                return this.commitmentFinishFieldSpecified;
            }
            set {
                this.commitmentFinishFieldSpecified = value;
                this.RaisePropertyChanged("CommitmentFinishSpecified");
            }
        }
        
        public ProjectTaskCommitmentType CommitmentType {
            get {
                return this.commitmentTypeField;
            }
            set {
                this.commitmentTypeField = value;
                this.RaisePropertyChanged("CommitmentType");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CommitmentTypeSpecified {
            get {
                return this.commitmentTypeFieldSpecified;
            }
            set {
                this.commitmentTypeFieldSpecified = value;
                this.RaisePropertyChanged("CommitmentTypeSpecified");
            }
        }
        
        public bool Active {
            get {
                return this.activeField;
            }
            set {
                this.activeField = value;
                this.RaisePropertyChanged("Active");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ActiveSpecified {
            get {
                return this.activeFieldSpecified;
            }
            set {
                this.activeFieldSpecified = value;
                this.RaisePropertyChanged("ActiveSpecified");
            }
        }
        
        public bool Manual {
            get {
                return this.manualField;
            }
            set {
                this.manualField = value;
                this.RaisePropertyChanged("Manual");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ManualSpecified {
            get {
                return this.manualFieldSpecified;
            }
            set {
                this.manualFieldSpecified = value;
                this.RaisePropertyChanged("ManualSpecified");
            }
        }
        
        public string ManualStart {
            get {
                return this.manualStartField;
            }
            set {
                this.manualStartField = value;
                this.RaisePropertyChanged("ManualStart");
            }
        }
        
        public string ManualFinish {
            get {
                return this.manualFinishField;
            }
            set {
                this.manualFinishField = value;
                this.RaisePropertyChanged("ManualFinish");
            }
        }
        
        public string ManualDuration {
            get {
                return this.manualDurationField;
            }
            set {
                this.manualDurationField = value;
                this.RaisePropertyChanged("ManualDuration");
            }
        }
        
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
        
        public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
