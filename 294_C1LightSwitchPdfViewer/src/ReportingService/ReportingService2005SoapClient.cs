using System;
using System.ComponentModel;
using System.Diagnostics;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Threading;
namespace C1.LightSwitch.PdfViewer.ReportingService {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DebuggerStepThroughAttribute()]
    public partial class ReportingService2005SoapClient : System.ServiceModel.ClientBase<ReportingService2005Soap>, ReportingService2005Soap {
        
        private BeginOperationDelegate onBeginGetSystemPermissionsDelegate;
        
        private EndOperationDelegate onEndGetSystemPermissionsDelegate;
        
        private System.Threading.SendOrPostCallback onGetSystemPermissionsCompletedDelegate;

        private BeginOperationDelegate onBeginGetPermissionsDelegate;
        
        private EndOperationDelegate onEndGetPermissionsDelegate;
        
        private System.Threading.SendOrPostCallback onGetPermissionsCompletedDelegate;

        private BeginOperationDelegate onBeginLogonUserDelegate;
        
        private EndOperationDelegate onEndLogonUserDelegate;
        
        private System.Threading.SendOrPostCallback onLogonUserCompletedDelegate;
        
        private BeginOperationDelegate onBeginLogoffDelegate;
        
        private EndOperationDelegate onEndLogoffDelegate;
        
        private System.Threading.SendOrPostCallback onLogoffCompletedDelegate;
        
        private BeginOperationDelegate onBeginCreateModelDelegate;
        
        private EndOperationDelegate onEndCreateModelDelegate;
        
        private System.Threading.SendOrPostCallback onCreateModelCompletedDelegate;
        
        private BeginOperationDelegate onBeginGetModelDefinitionDelegate;
        
        private EndOperationDelegate onEndGetModelDefinitionDelegate;
        
        private System.Threading.SendOrPostCallback onGetModelDefinitionCompletedDelegate;
        
        private BeginOperationDelegate onBeginSetModelDefinitionDelegate;
        
        private EndOperationDelegate onEndSetModelDefinitionDelegate;
        
        private System.Threading.SendOrPostCallback onSetModelDefinitionCompletedDelegate;
        
        private BeginOperationDelegate onBeginListModelPerspectivesDelegate;
        
        private EndOperationDelegate onEndListModelPerspectivesDelegate;
        
        private System.Threading.SendOrPostCallback onListModelPerspectivesCompletedDelegate;
        
        private BeginOperationDelegate onBeginGetUserModelDelegate;
        
        private EndOperationDelegate onEndGetUserModelDelegate;
        
        private System.Threading.SendOrPostCallback onGetUserModelCompletedDelegate;
        
        private BeginOperationDelegate onBeginListModelItemChildrenDelegate;
        
        private EndOperationDelegate onEndListModelItemChildrenDelegate;
        
        private System.Threading.SendOrPostCallback onListModelItemChildrenCompletedDelegate;
        
        private BeginOperationDelegate onBeginGetModelItemPermissionsDelegate;
        
        private EndOperationDelegate onEndGetModelItemPermissionsDelegate;
        
        private System.Threading.SendOrPostCallback onGetModelItemPermissionsCompletedDelegate;
        
        private BeginOperationDelegate onBeginGetModelItemPoliciesDelegate;
        
        private EndOperationDelegate onEndGetModelItemPoliciesDelegate;
        
        private System.Threading.SendOrPostCallback onGetModelItemPoliciesCompletedDelegate;
        
        private BeginOperationDelegate onBeginSetModelItemPoliciesDelegate;
        
        private EndOperationDelegate onEndSetModelItemPoliciesDelegate;
        
        private System.Threading.SendOrPostCallback onSetModelItemPoliciesCompletedDelegate;
        
        private BeginOperationDelegate onBeginInheritModelItemParentSecurityDelegate;
        
        private EndOperationDelegate onEndInheritModelItemParentSecurityDelegate;
        
        private System.Threading.SendOrPostCallback onInheritModelItemParentSecurityCompletedDelegate;
        
        private BeginOperationDelegate onBeginRemoveAllModelItemPoliciesDelegate;
        
        private EndOperationDelegate onEndRemoveAllModelItemPoliciesDelegate;
        
        private System.Threading.SendOrPostCallback onRemoveAllModelItemPoliciesCompletedDelegate;
        
        private BeginOperationDelegate onBeginSetModelDrillthroughReportsDelegate;
        
        private EndOperationDelegate onEndSetModelDrillthroughReportsDelegate;
        
        private System.Threading.SendOrPostCallback onSetModelDrillthroughReportsCompletedDelegate;
        
        private BeginOperationDelegate onBeginListModelDrillthroughReportsDelegate;
        
        private EndOperationDelegate onEndListModelDrillthroughReportsDelegate;
        
        private System.Threading.SendOrPostCallback onListModelDrillthroughReportsCompletedDelegate;
        
        private BeginOperationDelegate onBeginGenerateModelDelegate;
        
        private EndOperationDelegate onEndGenerateModelDelegate;
        
        private System.Threading.SendOrPostCallback onGenerateModelCompletedDelegate;
        
        private BeginOperationDelegate onBeginRegenerateModelDelegate;
        
        private EndOperationDelegate onEndRegenerateModelDelegate;
        
        private System.Threading.SendOrPostCallback onRegenerateModelCompletedDelegate;
        
        private BeginOperationDelegate onBeginListSecureMethodsDelegate;
        
        private EndOperationDelegate onEndListSecureMethodsDelegate;
        
        private System.Threading.SendOrPostCallback onListSecureMethodsCompletedDelegate;
        
        private BeginOperationDelegate onBeginCreateBatchDelegate;
        
        private EndOperationDelegate onEndCreateBatchDelegate;
        
        private System.Threading.SendOrPostCallback onCreateBatchCompletedDelegate;
        
        private BeginOperationDelegate onBeginCancelBatchDelegate;
        
        private EndOperationDelegate onEndCancelBatchDelegate;
        
        private System.Threading.SendOrPostCallback onCancelBatchCompletedDelegate;
        
        private BeginOperationDelegate onBeginExecuteBatchDelegate;
        
        private EndOperationDelegate onEndExecuteBatchDelegate;
        
        private System.Threading.SendOrPostCallback onExecuteBatchCompletedDelegate;
        
        private BeginOperationDelegate onBeginGetSystemPropertiesDelegate;
        
        private EndOperationDelegate onEndGetSystemPropertiesDelegate;
        
        private System.Threading.SendOrPostCallback onGetSystemPropertiesCompletedDelegate;
        
        private BeginOperationDelegate onBeginSetSystemPropertiesDelegate;
        
        private EndOperationDelegate onEndSetSystemPropertiesDelegate;
        
        private System.Threading.SendOrPostCallback onSetSystemPropertiesCompletedDelegate;
        
        private BeginOperationDelegate onBeginDeleteItemDelegate;
        
        private EndOperationDelegate onEndDeleteItemDelegate;
        
        private System.Threading.SendOrPostCallback onDeleteItemCompletedDelegate;
        
        private BeginOperationDelegate onBeginMoveItemDelegate;
        
        private EndOperationDelegate onEndMoveItemDelegate;
        
        private System.Threading.SendOrPostCallback onMoveItemCompletedDelegate;
        
        private BeginOperationDelegate onBeginListChildrenDelegate;
        
        private EndOperationDelegate onEndListChildrenDelegate;
        
        private System.Threading.SendOrPostCallback onListChildrenCompletedDelegate;
        
        private BeginOperationDelegate onBeginListDependentItemsDelegate;
        
        private EndOperationDelegate onEndListDependentItemsDelegate;
        
        private System.Threading.SendOrPostCallback onListDependentItemsCompletedDelegate;
        
        private BeginOperationDelegate onBeginGetPropertiesDelegate;
        
        private EndOperationDelegate onEndGetPropertiesDelegate;
        
        private System.Threading.SendOrPostCallback onGetPropertiesCompletedDelegate;
        
        private BeginOperationDelegate onBeginSetPropertiesDelegate;
        
        private EndOperationDelegate onEndSetPropertiesDelegate;
        
        private System.Threading.SendOrPostCallback onSetPropertiesCompletedDelegate;
        
        private BeginOperationDelegate onBeginGetItemTypeDelegate;
        
        private EndOperationDelegate onEndGetItemTypeDelegate;
        
        private System.Threading.SendOrPostCallback onGetItemTypeCompletedDelegate;
        
        private BeginOperationDelegate onBeginCreateFolderDelegate;
        
        private EndOperationDelegate onEndCreateFolderDelegate;
        
        private System.Threading.SendOrPostCallback onCreateFolderCompletedDelegate;
        
        private BeginOperationDelegate onBeginCreateReportDelegate;
        
        private EndOperationDelegate onEndCreateReportDelegate;
        
        private System.Threading.SendOrPostCallback onCreateReportCompletedDelegate;
        
        private BeginOperationDelegate onBeginGetReportDefinitionDelegate;
        
        private EndOperationDelegate onEndGetReportDefinitionDelegate;
        
        private System.Threading.SendOrPostCallback onGetReportDefinitionCompletedDelegate;
        
        private BeginOperationDelegate onBeginSetReportDefinitionDelegate;
        
        private EndOperationDelegate onEndSetReportDefinitionDelegate;
        
        private System.Threading.SendOrPostCallback onSetReportDefinitionCompletedDelegate;
        
        private BeginOperationDelegate onBeginCreateResourceDelegate;
        
        private EndOperationDelegate onEndCreateResourceDelegate;
        
        private System.Threading.SendOrPostCallback onCreateResourceCompletedDelegate;
        
        private BeginOperationDelegate onBeginSetResourceContentsDelegate;
        
        private EndOperationDelegate onEndSetResourceContentsDelegate;
        
        private System.Threading.SendOrPostCallback onSetResourceContentsCompletedDelegate;
        
        private BeginOperationDelegate onBeginGetResourceContentsDelegate;
        
        private EndOperationDelegate onEndGetResourceContentsDelegate;
        
        private System.Threading.SendOrPostCallback onGetResourceContentsCompletedDelegate;
        
        private BeginOperationDelegate onBeginGetReportParametersDelegate;
        
        private EndOperationDelegate onEndGetReportParametersDelegate;
        
        private System.Threading.SendOrPostCallback onGetReportParametersCompletedDelegate;
        
        private BeginOperationDelegate onBeginSetReportParametersDelegate;
        
        private EndOperationDelegate onEndSetReportParametersDelegate;
        
        private System.Threading.SendOrPostCallback onSetReportParametersCompletedDelegate;
        
        private BeginOperationDelegate onBeginCreateLinkedReportDelegate;
        
        private EndOperationDelegate onEndCreateLinkedReportDelegate;
        
        private System.Threading.SendOrPostCallback onCreateLinkedReportCompletedDelegate;
        
        private BeginOperationDelegate onBeginGetReportLinkDelegate;
        
        private EndOperationDelegate onEndGetReportLinkDelegate;
        
        private System.Threading.SendOrPostCallback onGetReportLinkCompletedDelegate;
        
        private BeginOperationDelegate onBeginSetReportLinkDelegate;
        
        private EndOperationDelegate onEndSetReportLinkDelegate;
        
        private System.Threading.SendOrPostCallback onSetReportLinkCompletedDelegate;
        
        private BeginOperationDelegate onBeginGetRenderResourceDelegate;
        
        private EndOperationDelegate onEndGetRenderResourceDelegate;
        
        private System.Threading.SendOrPostCallback onGetRenderResourceCompletedDelegate;
        
        private BeginOperationDelegate onBeginSetExecutionOptionsDelegate;
        
        private EndOperationDelegate onEndSetExecutionOptionsDelegate;
        
        private System.Threading.SendOrPostCallback onSetExecutionOptionsCompletedDelegate;
        
        private BeginOperationDelegate onBeginGetExecutionOptionsDelegate;
        
        private EndOperationDelegate onEndGetExecutionOptionsDelegate;
        
        private System.Threading.SendOrPostCallback onGetExecutionOptionsCompletedDelegate;
        
        private BeginOperationDelegate onBeginSetCacheOptionsDelegate;
        
        private EndOperationDelegate onEndSetCacheOptionsDelegate;
        
        private System.Threading.SendOrPostCallback onSetCacheOptionsCompletedDelegate;
        
        private BeginOperationDelegate onBeginGetCacheOptionsDelegate;
        
        private EndOperationDelegate onEndGetCacheOptionsDelegate;
        
        private System.Threading.SendOrPostCallback onGetCacheOptionsCompletedDelegate;
        
        private BeginOperationDelegate onBeginUpdateReportExecutionSnapshotDelegate;
        
        private EndOperationDelegate onEndUpdateReportExecutionSnapshotDelegate;
        
        private System.Threading.SendOrPostCallback onUpdateReportExecutionSnapshotCompletedDelegate;
        
        private BeginOperationDelegate onBeginFlushCacheDelegate;
        
        private EndOperationDelegate onEndFlushCacheDelegate;
        
        private System.Threading.SendOrPostCallback onFlushCacheCompletedDelegate;
        
        private BeginOperationDelegate onBeginListJobsDelegate;
        
        private EndOperationDelegate onEndListJobsDelegate;
        
        private System.Threading.SendOrPostCallback onListJobsCompletedDelegate;
        
        private BeginOperationDelegate onBeginCancelJobDelegate;
        
        private EndOperationDelegate onEndCancelJobDelegate;
        
        private System.Threading.SendOrPostCallback onCancelJobCompletedDelegate;
        
        private BeginOperationDelegate onBeginCreateDataSourceDelegate;
        
        private EndOperationDelegate onEndCreateDataSourceDelegate;
        
        private System.Threading.SendOrPostCallback onCreateDataSourceCompletedDelegate;
        
        private BeginOperationDelegate onBeginGetDataSourceContentsDelegate;
        
        private EndOperationDelegate onEndGetDataSourceContentsDelegate;
        
        private System.Threading.SendOrPostCallback onGetDataSourceContentsCompletedDelegate;
        
        private BeginOperationDelegate onBeginSetDataSourceContentsDelegate;
        
        private EndOperationDelegate onEndSetDataSourceContentsDelegate;
        
        private System.Threading.SendOrPostCallback onSetDataSourceContentsCompletedDelegate;
        
        private BeginOperationDelegate onBeginEnableDataSourceDelegate;
        
        private EndOperationDelegate onEndEnableDataSourceDelegate;
        
        private System.Threading.SendOrPostCallback onEnableDataSourceCompletedDelegate;
        
        private BeginOperationDelegate onBeginDisableDataSourceDelegate;
        
        private EndOperationDelegate onEndDisableDataSourceDelegate;
        
        private System.Threading.SendOrPostCallback onDisableDataSourceCompletedDelegate;
        
        private BeginOperationDelegate onBeginSetItemDataSourcesDelegate;
        
        private EndOperationDelegate onEndSetItemDataSourcesDelegate;
        
        private System.Threading.SendOrPostCallback onSetItemDataSourcesCompletedDelegate;
        
        private BeginOperationDelegate onBeginGetItemDataSourcesDelegate;
        
        private EndOperationDelegate onEndGetItemDataSourcesDelegate;
        
        private System.Threading.SendOrPostCallback onGetItemDataSourcesCompletedDelegate;
        
        private BeginOperationDelegate onBeginGetItemDataSourcePromptsDelegate;
        
        private EndOperationDelegate onEndGetItemDataSourcePromptsDelegate;
        
        private System.Threading.SendOrPostCallback onGetItemDataSourcePromptsCompletedDelegate;

        private BeginOperationDelegate onBeginCreateReportHistorySnapshotDelegate;
        
        private EndOperationDelegate onEndCreateReportHistorySnapshotDelegate;
        
        private System.Threading.SendOrPostCallback onCreateReportHistorySnapshotCompletedDelegate;
        
        private BeginOperationDelegate onBeginSetReportHistoryOptionsDelegate;
        
        private EndOperationDelegate onEndSetReportHistoryOptionsDelegate;
        
        private System.Threading.SendOrPostCallback onSetReportHistoryOptionsCompletedDelegate;
        
        private BeginOperationDelegate onBeginGetReportHistoryOptionsDelegate;
        
        private EndOperationDelegate onEndGetReportHistoryOptionsDelegate;
        
        private System.Threading.SendOrPostCallback onGetReportHistoryOptionsCompletedDelegate;
        
        private BeginOperationDelegate onBeginSetReportHistoryLimitDelegate;
        
        private EndOperationDelegate onEndSetReportHistoryLimitDelegate;
        
        private System.Threading.SendOrPostCallback onSetReportHistoryLimitCompletedDelegate;
        
        private BeginOperationDelegate onBeginGetReportHistoryLimitDelegate;
        
        private EndOperationDelegate onEndGetReportHistoryLimitDelegate;
        
        private System.Threading.SendOrPostCallback onGetReportHistoryLimitCompletedDelegate;
        
        private BeginOperationDelegate onBeginListReportHistoryDelegate;
        
        private EndOperationDelegate onEndListReportHistoryDelegate;
        
        private System.Threading.SendOrPostCallback onListReportHistoryCompletedDelegate;
        
        private BeginOperationDelegate onBeginDeleteReportHistorySnapshotDelegate;
        
        private EndOperationDelegate onEndDeleteReportHistorySnapshotDelegate;
        
        private System.Threading.SendOrPostCallback onDeleteReportHistorySnapshotCompletedDelegate;
        
        private BeginOperationDelegate onBeginFindItemsDelegate;
        
        private EndOperationDelegate onEndFindItemsDelegate;
        
        private System.Threading.SendOrPostCallback onFindItemsCompletedDelegate;
        
        private BeginOperationDelegate onBeginCreateScheduleDelegate;
        
        private EndOperationDelegate onEndCreateScheduleDelegate;
        
        private System.Threading.SendOrPostCallback onCreateScheduleCompletedDelegate;
        
        private BeginOperationDelegate onBeginDeleteScheduleDelegate;
        
        private EndOperationDelegate onEndDeleteScheduleDelegate;
        
        private System.Threading.SendOrPostCallback onDeleteScheduleCompletedDelegate;
        
        private BeginOperationDelegate onBeginSetSchedulePropertiesDelegate;
        
        private EndOperationDelegate onEndSetSchedulePropertiesDelegate;
        
        private System.Threading.SendOrPostCallback onSetSchedulePropertiesCompletedDelegate;
        
        private BeginOperationDelegate onBeginGetSchedulePropertiesDelegate;
        
        private EndOperationDelegate onEndGetSchedulePropertiesDelegate;
        
        private System.Threading.SendOrPostCallback onGetSchedulePropertiesCompletedDelegate;
        
        private BeginOperationDelegate onBeginListScheduledReportsDelegate;
        
        private EndOperationDelegate onEndListScheduledReportsDelegate;
        
        private System.Threading.SendOrPostCallback onListScheduledReportsCompletedDelegate;
        
        private BeginOperationDelegate onBeginListSchedulesDelegate;
        
        private EndOperationDelegate onEndListSchedulesDelegate;
        
        private System.Threading.SendOrPostCallback onListSchedulesCompletedDelegate;
        
        private BeginOperationDelegate onBeginPauseScheduleDelegate;
        
        private EndOperationDelegate onEndPauseScheduleDelegate;
        
        private System.Threading.SendOrPostCallback onPauseScheduleCompletedDelegate;
        
        private BeginOperationDelegate onBeginResumeScheduleDelegate;
        
        private EndOperationDelegate onEndResumeScheduleDelegate;
        
        private System.Threading.SendOrPostCallback onResumeScheduleCompletedDelegate;
        
        private BeginOperationDelegate onBeginCreateSubscriptionDelegate;
        
        private EndOperationDelegate onEndCreateSubscriptionDelegate;
        
        private System.Threading.SendOrPostCallback onCreateSubscriptionCompletedDelegate;
        
        private BeginOperationDelegate onBeginCreateDataDrivenSubscriptionDelegate;
        
        private EndOperationDelegate onEndCreateDataDrivenSubscriptionDelegate;
        
        private System.Threading.SendOrPostCallback onCreateDataDrivenSubscriptionCompletedDelegate;
        
        private BeginOperationDelegate onBeginSetSubscriptionPropertiesDelegate;
        
        private EndOperationDelegate onEndSetSubscriptionPropertiesDelegate;
        
        private System.Threading.SendOrPostCallback onSetSubscriptionPropertiesCompletedDelegate;
        
        private BeginOperationDelegate onBeginSetDataDrivenSubscriptionPropertiesDelegate;
        
        private EndOperationDelegate onEndSetDataDrivenSubscriptionPropertiesDelegate;
        
        private System.Threading.SendOrPostCallback onSetDataDrivenSubscriptionPropertiesCompletedDelegate;
        
        private BeginOperationDelegate onBeginGetSubscriptionPropertiesDelegate;
        
        private EndOperationDelegate onEndGetSubscriptionPropertiesDelegate;
        
        private System.Threading.SendOrPostCallback onGetSubscriptionPropertiesCompletedDelegate;
        
        private BeginOperationDelegate onBeginGetDataDrivenSubscriptionPropertiesDelegate;
        
        private EndOperationDelegate onEndGetDataDrivenSubscriptionPropertiesDelegate;
        
        private System.Threading.SendOrPostCallback onGetDataDrivenSubscriptionPropertiesCompletedDelegate;
        
        private BeginOperationDelegate onBeginDeleteSubscriptionDelegate;
        
        private EndOperationDelegate onEndDeleteSubscriptionDelegate;
        
        private System.Threading.SendOrPostCallback onDeleteSubscriptionCompletedDelegate;
        
        private BeginOperationDelegate onBeginPrepareQueryDelegate;
        
        private EndOperationDelegate onEndPrepareQueryDelegate;
        
        private System.Threading.SendOrPostCallback onPrepareQueryCompletedDelegate;
        
        private BeginOperationDelegate onBeginGetExtensionSettingsDelegate;
        
        private EndOperationDelegate onEndGetExtensionSettingsDelegate;
        
        private System.Threading.SendOrPostCallback onGetExtensionSettingsCompletedDelegate;
        
        private BeginOperationDelegate onBeginValidateExtensionSettingsDelegate;
        
        private EndOperationDelegate onEndValidateExtensionSettingsDelegate;
        
        private System.Threading.SendOrPostCallback onValidateExtensionSettingsCompletedDelegate;
        
        private BeginOperationDelegate onBeginListSubscriptionsDelegate;
        
        private EndOperationDelegate onEndListSubscriptionsDelegate;
        
        private System.Threading.SendOrPostCallback onListSubscriptionsCompletedDelegate;
        
        private BeginOperationDelegate onBeginListSubscriptionsUsingDataSourceDelegate;
        
        private EndOperationDelegate onEndListSubscriptionsUsingDataSourceDelegate;
        
        private System.Threading.SendOrPostCallback onListSubscriptionsUsingDataSourceCompletedDelegate;
        
        private BeginOperationDelegate onBeginListExtensionsDelegate;
        
        private EndOperationDelegate onEndListExtensionsDelegate;
        
        private System.Threading.SendOrPostCallback onListExtensionsCompletedDelegate;
        
        private BeginOperationDelegate onBeginListEventsDelegate;
        
        private EndOperationDelegate onEndListEventsDelegate;
        
        private System.Threading.SendOrPostCallback onListEventsCompletedDelegate;
        
        private BeginOperationDelegate onBeginFireEventDelegate;
        
        private EndOperationDelegate onEndFireEventDelegate;
        
        private System.Threading.SendOrPostCallback onFireEventCompletedDelegate;
        
        private BeginOperationDelegate onBeginListTasksDelegate;
        
        private EndOperationDelegate onEndListTasksDelegate;
        
        private System.Threading.SendOrPostCallback onListTasksCompletedDelegate;

        private BeginOperationDelegate onBeginListRolesDelegate;
        
        private EndOperationDelegate onEndListRolesDelegate;
        
        private System.Threading.SendOrPostCallback onListRolesCompletedDelegate;
        
        private BeginOperationDelegate onBeginCreateRoleDelegate;
        
        private EndOperationDelegate onEndCreateRoleDelegate;
        
        private System.Threading.SendOrPostCallback onCreateRoleCompletedDelegate;
        
        private BeginOperationDelegate onBeginDeleteRoleDelegate;
        
        private EndOperationDelegate onEndDeleteRoleDelegate;
        
        private System.Threading.SendOrPostCallback onDeleteRoleCompletedDelegate;
        
        private BeginOperationDelegate onBeginGetRolePropertiesDelegate;
        
        private EndOperationDelegate onEndGetRolePropertiesDelegate;
        
        private System.Threading.SendOrPostCallback onGetRolePropertiesCompletedDelegate;
        
        private BeginOperationDelegate onBeginSetRolePropertiesDelegate;
        
        private EndOperationDelegate onEndSetRolePropertiesDelegate;
        
        private System.Threading.SendOrPostCallback onSetRolePropertiesCompletedDelegate;

        private BeginOperationDelegate onBeginGetSystemPoliciesDelegate;
        
        private EndOperationDelegate onEndGetSystemPoliciesDelegate;
        
        private System.Threading.SendOrPostCallback onGetSystemPoliciesCompletedDelegate;
        
        private BeginOperationDelegate onBeginSetSystemPoliciesDelegate;
        
        private EndOperationDelegate onEndSetSystemPoliciesDelegate;
        
        private System.Threading.SendOrPostCallback onSetSystemPoliciesCompletedDelegate;
        
        private BeginOperationDelegate onBeginGetPoliciesDelegate;
        
        private EndOperationDelegate onEndGetPoliciesDelegate;
        
        private System.Threading.SendOrPostCallback onGetPoliciesCompletedDelegate;
        
        private BeginOperationDelegate onBeginSetPoliciesDelegate;
        
        private EndOperationDelegate onEndSetPoliciesDelegate;
        
        private System.Threading.SendOrPostCallback onSetPoliciesCompletedDelegate;
        
        private BeginOperationDelegate onBeginInheritParentSecurityDelegate;
        
        private EndOperationDelegate onEndInheritParentSecurityDelegate;
        
        private System.Threading.SendOrPostCallback onInheritParentSecurityCompletedDelegate;
        
        private BeginOperationDelegate onBeginOpenDelegate;
        
        private EndOperationDelegate onEndOpenDelegate;
        
        private System.Threading.SendOrPostCallback onOpenCompletedDelegate;
        
        private BeginOperationDelegate onBeginCloseDelegate;
        
        private EndOperationDelegate onEndCloseDelegate;
        
        private System.Threading.SendOrPostCallback onCloseCompletedDelegate;
        
        private System.EventHandler<GetSystemPermissionsCompletedEventArgs> getSystemPermissionsCompleted;

        private System.EventHandler<GetPermissionsCompletedEventArgs> getPermissionsCompleted;

        private System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> logonUserCompleted;
        
        private System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> logoffCompleted;
        
        private System.EventHandler<CreateModelCompletedEventArgs> createModelCompleted;
        
        private System.EventHandler<GetModelDefinitionCompletedEventArgs> getModelDefinitionCompleted;
        
        private System.EventHandler<SetModelDefinitionCompletedEventArgs> setModelDefinitionCompleted;
        
        private System.EventHandler<ListModelPerspectivesCompletedEventArgs> listModelPerspectivesCompleted;
        
        private System.EventHandler<GetUserModelCompletedEventArgs> getUserModelCompleted;
        
        private System.EventHandler<ListModelItemChildrenCompletedEventArgs> listModelItemChildrenCompleted;
        
        private System.EventHandler<GetModelItemPermissionsCompletedEventArgs> getModelItemPermissionsCompleted;
        
        private System.EventHandler<GetModelItemPoliciesCompletedEventArgs> getModelItemPoliciesCompleted;
        
        private System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> setModelItemPoliciesCompleted;
        
        private System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> inheritModelItemParentSecurityCompleted;
        
        private System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> removeAllModelItemPoliciesCompleted;
        
        private System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> setModelDrillthroughReportsCompleted;
        
        private System.EventHandler<ListModelDrillthroughReportsCompletedEventArgs> listModelDrillthroughReportsCompleted;
        
        private System.EventHandler<GenerateModelCompletedEventArgs> generateModelCompleted;
        
        private System.EventHandler<RegenerateModelCompletedEventArgs> regenerateModelCompleted;
        
        private System.EventHandler<ListSecureMethodsCompletedEventArgs> listSecureMethodsCompleted;
        
        private System.EventHandler<CreateBatchCompletedEventArgs> createBatchCompleted;
        
        private System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> cancelBatchCompleted;
        
        private System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> executeBatchCompleted;
        
        private System.EventHandler<GetSystemPropertiesCompletedEventArgs> getSystemPropertiesCompleted;
        
        private System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> setSystemPropertiesCompleted;
        
        private System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> deleteItemCompleted;
        
        private System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> moveItemCompleted;
        
        private System.EventHandler<ListChildrenCompletedEventArgs> listChildrenCompleted;
        
        private System.EventHandler<ListDependentItemsCompletedEventArgs> listDependentItemsCompleted;
        
        private System.EventHandler<GetPropertiesCompletedEventArgs> getPropertiesCompleted;
        
        private System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> setPropertiesCompleted;
        
        private System.EventHandler<GetItemTypeCompletedEventArgs> getItemTypeCompleted;
        
        private System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> createFolderCompleted;
        
        private System.EventHandler<CreateReportCompletedEventArgs> createReportCompleted;
        
        private System.EventHandler<GetReportDefinitionCompletedEventArgs> getReportDefinitionCompleted;
        
        private System.EventHandler<SetReportDefinitionCompletedEventArgs> setReportDefinitionCompleted;
        
        private System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> createResourceCompleted;
        
        private System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> setResourceContentsCompleted;
        
        private System.EventHandler<GetResourceContentsCompletedEventArgs> getResourceContentsCompleted;
        
        private System.EventHandler<GetReportParametersCompletedEventArgs> getReportParametersCompleted;
        
        private System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> setReportParametersCompleted;
        
        private System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> createLinkedReportCompleted;
        
        private System.EventHandler<GetReportLinkCompletedEventArgs> getReportLinkCompleted;
        
        private System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> setReportLinkCompleted;
        
        private System.EventHandler<GetRenderResourceCompletedEventArgs> getRenderResourceCompleted;
        
        private System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> setExecutionOptionsCompleted;
        
        private System.EventHandler<GetExecutionOptionsCompletedEventArgs> getExecutionOptionsCompleted;
        
        private System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> setCacheOptionsCompleted;
        
        private System.EventHandler<GetCacheOptionsCompletedEventArgs> getCacheOptionsCompleted;
        
        private System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> updateReportExecutionSnapshotCompleted;
        
        private System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> flushCacheCompleted;
        
        private System.EventHandler<ListJobsCompletedEventArgs> listJobsCompleted;
        
        private System.EventHandler<CancelJobCompletedEventArgs> cancelJobCompleted;
        
        private System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> createDataSourceCompleted;
        
        private System.EventHandler<GetDataSourceContentsCompletedEventArgs> getDataSourceContentsCompleted;
        
        private System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> setDataSourceContentsCompleted;
        
        private System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> enableDataSourceCompleted;
        
        private System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> disableDataSourceCompleted;
        
        private System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> setItemDataSourcesCompleted;
        
        private System.EventHandler<GetItemDataSourcesCompletedEventArgs> getItemDataSourcesCompleted;
        
        private System.EventHandler<GetItemDataSourcePromptsCompletedEventArgs> getItemDataSourcePromptsCompleted;
        
        private System.EventHandler<CreateReportHistorySnapshotCompletedEventArgs> createReportHistorySnapshotCompleted;
        
        private System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> setReportHistoryOptionsCompleted;
        
        private System.EventHandler<GetReportHistoryOptionsCompletedEventArgs> getReportHistoryOptionsCompleted;
        
        private System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> setReportHistoryLimitCompleted;
        
        private System.EventHandler<GetReportHistoryLimitCompletedEventArgs> getReportHistoryLimitCompleted;
        
        private System.EventHandler<ListReportHistoryCompletedEventArgs> listReportHistoryCompleted;
        
        private System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> deleteReportHistorySnapshotCompleted;
        
        private System.EventHandler<FindItemsCompletedEventArgs> findItemsCompleted;
        
        private System.EventHandler<CreateScheduleCompletedEventArgs> createScheduleCompleted;
        
        private System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> deleteScheduleCompleted;
        
        private System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> setSchedulePropertiesCompleted;
        
        private System.EventHandler<GetSchedulePropertiesCompletedEventArgs> getSchedulePropertiesCompleted;
        
        private System.EventHandler<ListScheduledReportsCompletedEventArgs> listScheduledReportsCompleted;
        
        private System.EventHandler<ListSchedulesCompletedEventArgs> listSchedulesCompleted;
        
        private System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> pauseScheduleCompleted;
        
        private System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> resumeScheduleCompleted;
        
        private System.EventHandler<CreateSubscriptionCompletedEventArgs> createSubscriptionCompleted;
        
        private System.EventHandler<CreateDataDrivenSubscriptionCompletedEventArgs> createDataDrivenSubscriptionCompleted;
        
        private System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> setSubscriptionPropertiesCompleted;
        
        private System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> setDataDrivenSubscriptionPropertiesCompleted;
        
        private System.EventHandler<GetSubscriptionPropertiesCompletedEventArgs> getSubscriptionPropertiesCompleted;
        
        private System.EventHandler<GetDataDrivenSubscriptionPropertiesCompletedEventArgs> getDataDrivenSubscriptionPropertiesCompleted;
        
        private System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> deleteSubscriptionCompleted;
        
        private System.EventHandler<PrepareQueryCompletedEventArgs> prepareQueryCompleted;
        
        private System.EventHandler<GetExtensionSettingsCompletedEventArgs> getExtensionSettingsCompleted;
        
        private System.EventHandler<ValidateExtensionSettingsCompletedEventArgs> validateExtensionSettingsCompleted;
        
        private System.EventHandler<ListSubscriptionsCompletedEventArgs> listSubscriptionsCompleted;
        
        private System.EventHandler<ListSubscriptionsUsingDataSourceCompletedEventArgs> listSubscriptionsUsingDataSourceCompleted;
        
        private System.EventHandler<ListExtensionsCompletedEventArgs> listExtensionsCompleted;
        
        private System.EventHandler<ListEventsCompletedEventArgs> listEventsCompleted;
        
        private System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> fireEventCompleted;
        
        private System.EventHandler<ListTasksCompletedEventArgs> listTasksCompleted;

        private System.EventHandler<ListRolesCompletedEventArgs> listRolesCompleted;
        
        private System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> createRoleCompleted;
        
        private System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> deleteRoleCompleted;
        
        private System.EventHandler<GetRolePropertiesCompletedEventArgs> getRolePropertiesCompleted;
        
        private System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> setRolePropertiesCompleted;

        private System.EventHandler<GetSystemPoliciesCompletedEventArgs> getSystemPoliciesCompleted;
        
        private System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> setSystemPoliciesCompleted;
        
        private System.EventHandler<GetPoliciesCompletedEventArgs> getPoliciesCompleted;
        
        private System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> setPoliciesCompleted;
        
        private System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> inheritParentSecurityCompleted;
        
        private System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> openCompleted;
        
        private System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> closeCompleted;
    }
}
