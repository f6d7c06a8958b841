// The client's constructor over a binding and address (the viewer's), its completion events and the
// backing delegates of its custom event accessors that no file of this part declares: the accessors in
// ReportingService2005SoapClient.ItemAndReportEvents.cs and ReportingService2005SoapClient.ScheduleAndSubscriptionEvents.cs add to and remove from these fields, the
// completion callbacks raise them.
namespace C1.LightSwitch.PdfViewer.ReportingService {
    public partial class ReportingService2005SoapClient {

        public ReportingService2005SoapClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }

        private System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> dy;
        private System.EventHandler<GetSystemPropertiesCompletedEventArgs> dz;
        private System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> ea;
        private System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> eb;
        private System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> ec;
        private System.EventHandler<ListChildrenCompletedEventArgs> ed;
        private System.EventHandler<ListDependentItemsCompletedEventArgs> ee;
        private System.EventHandler<GetPropertiesCompletedEventArgs> ef;
        private System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> eg;
        private System.EventHandler<GetItemTypeCompletedEventArgs> eh;
        private System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> ei;
        private System.EventHandler<CreateReportCompletedEventArgs> ej;
        private System.EventHandler<GetReportDefinitionCompletedEventArgs> ek;
        private System.EventHandler<SetReportDefinitionCompletedEventArgs> el;
        private System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> em;
        private System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> en;
        private System.EventHandler<GetResourceContentsCompletedEventArgs> eo;
        private System.EventHandler<GetReportParametersCompletedEventArgs> ep;
        private System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> eq;
        private System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> er;
        private System.EventHandler<GetReportLinkCompletedEventArgs> es;
        private System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> et;
        private System.EventHandler<GetRenderResourceCompletedEventArgs> eu;
        private System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> fr;
        private System.EventHandler<FindItemsCompletedEventArgs> fs;
        private System.EventHandler<CreateScheduleCompletedEventArgs> ft;
        private System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> fu;
        private System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> fv;
        private System.EventHandler<GetSchedulePropertiesCompletedEventArgs> fw;
        private System.EventHandler<ListScheduledReportsCompletedEventArgs> fx;
        private System.EventHandler<ListSchedulesCompletedEventArgs> fy;
        private System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> fz;
        private System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> ga;
        private System.EventHandler<CreateSubscriptionCompletedEventArgs> gb;
        private System.EventHandler<CreateDataDrivenSubscriptionCompletedEventArgs> gc;
        private System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> gd;
        private System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> ge;
        private System.EventHandler<GetSubscriptionPropertiesCompletedEventArgs> gf;
        private System.EventHandler<GetDataDrivenSubscriptionPropertiesCompletedEventArgs> gg;
        private System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> gh;
        private System.EventHandler<PrepareQueryCompletedEventArgs> gi;
        private System.EventHandler<GetExtensionSettingsCompletedEventArgs> gj;
        private System.EventHandler<ValidateExtensionSettingsCompletedEventArgs> gk;
        private System.EventHandler<ListSubscriptionsCompletedEventArgs> gl;
        private System.EventHandler<ListSubscriptionsUsingDataSourceCompletedEventArgs> gm;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> CancelBatchCompleted;
        public event System.EventHandler<CreateBatchCompletedEventArgs> CreateBatchCompleted;
        public event System.EventHandler<CreateModelCompletedEventArgs> CreateModelCompleted;
        public event System.EventHandler<GenerateModelCompletedEventArgs> GenerateModelCompleted;
        public event System.EventHandler<GetModelDefinitionCompletedEventArgs> GetModelDefinitionCompleted;
        public event System.EventHandler<GetModelItemPermissionsCompletedEventArgs> GetModelItemPermissionsCompleted;
        public event System.EventHandler<GetModelItemPoliciesCompletedEventArgs> GetModelItemPoliciesCompleted;
        public event System.EventHandler<GetUserModelCompletedEventArgs> GetUserModelCompleted;
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> InheritModelItemParentSecurityCompleted;
        public event System.EventHandler<ListModelDrillthroughReportsCompletedEventArgs> ListModelDrillthroughReportsCompleted;
        public event System.EventHandler<ListModelItemChildrenCompletedEventArgs> ListModelItemChildrenCompleted;
        public event System.EventHandler<ListModelPerspectivesCompletedEventArgs> ListModelPerspectivesCompleted;
        public event System.EventHandler<ListSecureMethodsCompletedEventArgs> ListSecureMethodsCompleted;
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> LogoffCompleted;
        public event System.EventHandler<RegenerateModelCompletedEventArgs> RegenerateModelCompleted;
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> RemoveAllModelItemPoliciesCompleted;
        public event System.EventHandler<SetModelDefinitionCompletedEventArgs> SetModelDefinitionCompleted;
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> SetModelDrillthroughReportsCompleted;
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> SetModelItemPoliciesCompleted;
    }
}
