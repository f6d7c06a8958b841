namespace C1.Xaml.ImportServices.ReportingServiceXaml {
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class ReportingService2005SoapClient : System.ServiceModel.ClientBase<C1.Xaml.ImportServices.ReportingServiceXaml.ReportingService2005Soap>, C1.Xaml.ImportServices.ReportingServiceXaml.ReportingService2005Soap {
        
        public ReportingService2005SoapClient() : 
                base(ReportingService2005SoapClient.GetDefaultBinding(), ReportingService2005SoapClient.GetDefaultEndpointAddress()) {
            this.Endpoint.Name = EndpointConfiguration.ReportingService2005Soap.ToString();
        }
        
        public ReportingService2005SoapClient(EndpointConfiguration endpointConfiguration) : 
                base(ReportingService2005SoapClient.GetBindingForEndpoint(endpointConfiguration), ReportingService2005SoapClient.GetEndpointAddress(endpointConfiguration)) {
            this.Endpoint.Name = endpointConfiguration.ToString();
        }
        
        public ReportingService2005SoapClient(EndpointConfiguration endpointConfiguration, string remoteAddress) : 
                base(ReportingService2005SoapClient.GetBindingForEndpoint(endpointConfiguration), new System.ServiceModel.EndpointAddress(remoteAddress)) {
            this.Endpoint.Name = endpointConfiguration.ToString();
        }
        
        public ReportingService2005SoapClient(EndpointConfiguration endpointConfiguration, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(ReportingService2005SoapClient.GetBindingForEndpoint(endpointConfiguration), remoteAddress) {
            this.Endpoint.Name = endpointConfiguration.ToString();
        }
        
        public ReportingService2005SoapClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public System.Threading.Tasks.Task<string[]> ListSecureMethodsAsync() {
            return base.Channel.ListSecureMethodsAsync();
        }
        
        public System.Threading.Tasks.Task<string> CreateBatchAsync() {
            return base.Channel.CreateBatchAsync();
        }
        
        public System.Threading.Tasks.Task CancelBatchAsync() {
            return base.Channel.CancelBatchAsync();
        }
        
        public System.Threading.Tasks.Task ExecuteBatchAsync() {
            return base.Channel.ExecuteBatchAsync();
        }
        
        public System.Threading.Tasks.Task<C1.Xaml.ImportServices.ReportingServiceXaml.Property[]> GetSystemPropertiesAsync(C1.Xaml.ImportServices.ReportingServiceXaml.Property[] Properties) {
            return base.Channel.GetSystemPropertiesAsync(Properties);
        }
        
        public System.Threading.Tasks.Task SetSystemPropertiesAsync(C1.Xaml.ImportServices.ReportingServiceXaml.Property[] Properties) {
            return base.Channel.SetSystemPropertiesAsync(Properties);
        }
        
        public System.Threading.Tasks.Task DeleteItemAsync(string Item) {
            return base.Channel.DeleteItemAsync(Item);
        }
        
        public System.Threading.Tasks.Task MoveItemAsync(string Item, string Target) {
            return base.Channel.MoveItemAsync(Item, Target);
        }
        
        public System.Threading.Tasks.Task<C1.Xaml.ImportServices.ReportingServiceXaml.CatalogItem[]> ListChildrenAsync(string Item, bool Recursive) {
            return base.Channel.ListChildrenAsync(Item, Recursive);
        }
        
        public System.Threading.Tasks.Task<C1.Xaml.ImportServices.ReportingServiceXaml.CatalogItem[]> ListDependentItemsAsync(string Item) {
            return base.Channel.ListDependentItemsAsync(Item);
        }
        
        public System.Threading.Tasks.Task<C1.Xaml.ImportServices.ReportingServiceXaml.Property[]> GetPropertiesAsync(string Item, C1.Xaml.ImportServices.ReportingServiceXaml.Property[] Properties) {
            return base.Channel.GetPropertiesAsync(Item, Properties);
        }
        
        public System.Threading.Tasks.Task SetPropertiesAsync(string Item, C1.Xaml.ImportServices.ReportingServiceXaml.Property[] Properties) {
            return base.Channel.SetPropertiesAsync(Item, Properties);
        }
        
        public System.Threading.Tasks.Task<C1.Xaml.ImportServices.ReportingServiceXaml.ItemTypeEnum> GetItemTypeAsync(string Item) {
            return base.Channel.GetItemTypeAsync(Item);
        }
        
        public System.Threading.Tasks.Task CreateFolderAsync(string Folder, string Parent, C1.Xaml.ImportServices.ReportingServiceXaml.Property[] Properties) {
            return base.Channel.CreateFolderAsync(Folder, Parent, Properties);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<C1.Xaml.ImportServices.ReportingServiceXaml.CreateReportResponse> C1.Xaml.ImportServices.ReportingServiceXaml.ReportingService2005Soap.CreateReportAsync(C1.Xaml.ImportServices.ReportingServiceXaml.CreateReportRequest request) {
            return base.Channel.CreateReportAsync(request);
        }
        
        public System.Threading.Tasks.Task<C1.Xaml.ImportServices.ReportingServiceXaml.CreateReportResponse> CreateReportAsync(string Report, string Parent, bool Overwrite, byte[] Definition, C1.Xaml.ImportServices.ReportingServiceXaml.Property[] Properties) {
            C1.Xaml.ImportServices.ReportingServiceXaml.CreateReportRequest inValue = new C1.Xaml.ImportServices.ReportingServiceXaml.CreateReportRequest();
            inValue.Report = Report;
            inValue.Parent = Parent;
            inValue.Overwrite = Overwrite;
            inValue.Definition = Definition;
            inValue.Properties = Properties;
            return ((C1.Xaml.ImportServices.ReportingServiceXaml.ReportingService2005Soap)(this)).CreateReportAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<C1.Xaml.ImportServices.ReportingServiceXaml.GetReportDefinitionResponse> C1.Xaml.ImportServices.ReportingServiceXaml.ReportingService2005Soap.GetReportDefinitionAsync(C1.Xaml.ImportServices.ReportingServiceXaml.GetReportDefinitionRequest request) {
            return base.Channel.GetReportDefinitionAsync(request);
        }
        
        public System.Threading.Tasks.Task<C1.Xaml.ImportServices.ReportingServiceXaml.GetReportDefinitionResponse> GetReportDefinitionAsync(string Report) {
            C1.Xaml.ImportServices.ReportingServiceXaml.GetReportDefinitionRequest inValue = new C1.Xaml.ImportServices.ReportingServiceXaml.GetReportDefinitionRequest();
            inValue.Report = Report;
            return ((C1.Xaml.ImportServices.ReportingServiceXaml.ReportingService2005Soap)(this)).GetReportDefinitionAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<C1.Xaml.ImportServices.ReportingServiceXaml.SetReportDefinitionResponse> C1.Xaml.ImportServices.ReportingServiceXaml.ReportingService2005Soap.SetReportDefinitionAsync(C1.Xaml.ImportServices.ReportingServiceXaml.SetReportDefinitionRequest request) {
            return base.Channel.SetReportDefinitionAsync(request);
        }
        
        public System.Threading.Tasks.Task<C1.Xaml.ImportServices.ReportingServiceXaml.SetReportDefinitionResponse> SetReportDefinitionAsync(string Report, byte[] Definition) {
            C1.Xaml.ImportServices.ReportingServiceXaml.SetReportDefinitionRequest inValue = new C1.Xaml.ImportServices.ReportingServiceXaml.SetReportDefinitionRequest();
            inValue.Report = Report;
            inValue.Definition = Definition;
            return ((C1.Xaml.ImportServices.ReportingServiceXaml.ReportingService2005Soap)(this)).SetReportDefinitionAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<C1.Xaml.ImportServices.ReportingServiceXaml.CreateResourceResponse> C1.Xaml.ImportServices.ReportingServiceXaml.ReportingService2005Soap.CreateResourceAsync(C1.Xaml.ImportServices.ReportingServiceXaml.CreateResourceRequest request) {
            return base.Channel.CreateResourceAsync(request);
        }
        
        public System.Threading.Tasks.Task<C1.Xaml.ImportServices.ReportingServiceXaml.CreateResourceResponse> CreateResourceAsync(string Resource, string Parent, bool Overwrite, byte[] Contents, string MimeType, C1.Xaml.ImportServices.ReportingServiceXaml.Property[] Properties) {
            C1.Xaml.ImportServices.ReportingServiceXaml.CreateResourceRequest inValue = new C1.Xaml.ImportServices.ReportingServiceXaml.CreateResourceRequest();
            inValue.Resource = Resource;
            inValue.Parent = Parent;
            inValue.Overwrite = Overwrite;
            inValue.Contents = Contents;
            inValue.MimeType = MimeType;
            inValue.Properties = Properties;
            return ((C1.Xaml.ImportServices.ReportingServiceXaml.ReportingService2005Soap)(this)).CreateResourceAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<C1.Xaml.ImportServices.ReportingServiceXaml.SetResourceContentsResponse> C1.Xaml.ImportServices.ReportingServiceXaml.ReportingService2005Soap.SetResourceContentsAsync(C1.Xaml.ImportServices.ReportingServiceXaml.SetResourceContentsRequest request) {
            return base.Channel.SetResourceContentsAsync(request);
        }
        
        public System.Threading.Tasks.Task<C1.Xaml.ImportServices.ReportingServiceXaml.SetResourceContentsResponse> SetResourceContentsAsync(string Resource, byte[] Contents, string MimeType) {
            C1.Xaml.ImportServices.ReportingServiceXaml.SetResourceContentsRequest inValue = new C1.Xaml.ImportServices.ReportingServiceXaml.SetResourceContentsRequest();
            inValue.Resource = Resource;
            inValue.Contents = Contents;
            inValue.MimeType = MimeType;
            return ((C1.Xaml.ImportServices.ReportingServiceXaml.ReportingService2005Soap)(this)).SetResourceContentsAsync(inValue);
        }
        
        public System.Threading.Tasks.Task<C1.Xaml.ImportServices.ReportingServiceXaml.GetResourceContentsResponse> GetResourceContentsAsync(C1.Xaml.ImportServices.ReportingServiceXaml.GetResourceContentsRequest request) {
            return base.Channel.GetResourceContentsAsync(request);
        }
        
        public System.Threading.Tasks.Task<C1.Xaml.ImportServices.ReportingServiceXaml.ReportParameter[]> GetReportParametersAsync(string Report, string HistoryID, bool ForRendering, C1.Xaml.ImportServices.ReportingServiceXaml.ParameterValue[] Values, C1.Xaml.ImportServices.ReportingServiceXaml.DataSourceCredentials[] Credentials) {
            return base.Channel.GetReportParametersAsync(Report, HistoryID, ForRendering, Values, Credentials);
        }
        
        public System.Threading.Tasks.Task SetReportParametersAsync(string Report, C1.Xaml.ImportServices.ReportingServiceXaml.ReportParameter[] Parameters) {
            return base.Channel.SetReportParametersAsync(Report, Parameters);
        }
        
        public System.Threading.Tasks.Task CreateLinkedReportAsync(string Report, string Parent, string Link, C1.Xaml.ImportServices.ReportingServiceXaml.Property[] Properties) {
            return base.Channel.CreateLinkedReportAsync(Report, Parent, Link, Properties);
        }
        
        public System.Threading.Tasks.Task<string> GetReportLinkAsync(string Report) {
            return base.Channel.GetReportLinkAsync(Report);
        }
        
        public System.Threading.Tasks.Task SetReportLinkAsync(string Report, string Link) {
            return base.Channel.SetReportLinkAsync(Report, Link);
        }
        
        public System.Threading.Tasks.Task<C1.Xaml.ImportServices.ReportingServiceXaml.GetRenderResourceResponse> GetRenderResourceAsync(C1.Xaml.ImportServices.ReportingServiceXaml.GetRenderResourceRequest request) {
            return base.Channel.GetRenderResourceAsync(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<C1.Xaml.ImportServices.ReportingServiceXaml.SetExecutionOptionsResponse> C1.Xaml.ImportServices.ReportingServiceXaml.ReportingService2005Soap.SetExecutionOptionsAsync(C1.Xaml.ImportServices.ReportingServiceXaml.SetExecutionOptionsRequest request) {
            return base.Channel.SetExecutionOptionsAsync(request);
        }
        
        public System.Threading.Tasks.Task<C1.Xaml.ImportServices.ReportingServiceXaml.SetExecutionOptionsResponse> SetExecutionOptionsAsync(string Report, C1.Xaml.ImportServices.ReportingServiceXaml.ExecutionSettingEnum ExecutionSetting, C1.Xaml.ImportServices.ReportingServiceXaml.ScheduleDefinitionOrReference Item) {
            C1.Xaml.ImportServices.ReportingServiceXaml.SetExecutionOptionsRequest inValue = new C1.Xaml.ImportServices.ReportingServiceXaml.SetExecutionOptionsRequest();
            inValue.Report = Report;
            inValue.ExecutionSetting = ExecutionSetting;
            inValue.Item = Item;
            return ((C1.Xaml.ImportServices.ReportingServiceXaml.ReportingService2005Soap)(this)).SetExecutionOptionsAsync(inValue);
        }
        
        public System.Threading.Tasks.Task<C1.Xaml.ImportServices.ReportingServiceXaml.GetExecutionOptionsResponse> GetExecutionOptionsAsync(C1.Xaml.ImportServices.ReportingServiceXaml.GetExecutionOptionsRequest request) {
            return base.Channel.GetExecutionOptionsAsync(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<C1.Xaml.ImportServices.ReportingServiceXaml.SetCacheOptionsResponse> C1.Xaml.ImportServices.ReportingServiceXaml.ReportingService2005Soap.SetCacheOptionsAsync(C1.Xaml.ImportServices.ReportingServiceXaml.SetCacheOptionsRequest request) {
            return base.Channel.SetCacheOptionsAsync(request);
        }
        
        public System.Threading.Tasks.Task<C1.Xaml.ImportServices.ReportingServiceXaml.SetCacheOptionsResponse> SetCacheOptionsAsync(string Report, bool CacheReport, C1.Xaml.ImportServices.ReportingServiceXaml.ExpirationDefinition Item) {
            C1.Xaml.ImportServices.ReportingServiceXaml.SetCacheOptionsRequest inValue = new C1.Xaml.ImportServices.ReportingServiceXaml.SetCacheOptionsRequest();
            inValue.Report = Report;
            inValue.CacheReport = CacheReport;
            inValue.Item = Item;
            return ((C1.Xaml.ImportServices.ReportingServiceXaml.ReportingService2005Soap)(this)).SetCacheOptionsAsync(inValue);
        }
        
        public System.Threading.Tasks.Task<C1.Xaml.ImportServices.ReportingServiceXaml.GetCacheOptionsResponse> GetCacheOptionsAsync(C1.Xaml.ImportServices.ReportingServiceXaml.GetCacheOptionsRequest request) {
            return base.Channel.GetCacheOptionsAsync(request);
        }
        
        public System.Threading.Tasks.Task UpdateReportExecutionSnapshotAsync(string Report) {
            return base.Channel.UpdateReportExecutionSnapshotAsync(Report);
        }
        
        public System.Threading.Tasks.Task FlushCacheAsync(string Report) {
            return base.Channel.FlushCacheAsync(Report);
        }
        
        public System.Threading.Tasks.Task<C1.Xaml.ImportServices.ReportingServiceXaml.Job[]> ListJobsAsync() {
            return base.Channel.ListJobsAsync();
        }
        
        public System.Threading.Tasks.Task<bool> CancelJobAsync(string JobID) {
            return base.Channel.CancelJobAsync(JobID);
        }
        
        public System.Threading.Tasks.Task CreateDataSourceAsync(string DataSource, string Parent, bool Overwrite, C1.Xaml.ImportServices.ReportingServiceXaml.DataSourceDefinition Definition, C1.Xaml.ImportServices.ReportingServiceXaml.Property[] Properties) {
            return base.Channel.CreateDataSourceAsync(DataSource, Parent, Overwrite, Definition, Properties);
        }
        
        public System.Threading.Tasks.Task<C1.Xaml.ImportServices.ReportingServiceXaml.DataSourceDefinition> GetDataSourceContentsAsync(string DataSource) {
            return base.Channel.GetDataSourceContentsAsync(DataSource);
        }
        
        public System.Threading.Tasks.Task SetDataSourceContentsAsync(string DataSource, C1.Xaml.ImportServices.ReportingServiceXaml.DataSourceDefinition Definition) {
            return base.Channel.SetDataSourceContentsAsync(DataSource, Definition);
        }
        
        public System.Threading.Tasks.Task EnableDataSourceAsync(string DataSource) {
            return base.Channel.EnableDataSourceAsync(DataSource);
        }
        
        public System.Threading.Tasks.Task DisableDataSourceAsync(string DataSource) {
            return base.Channel.DisableDataSourceAsync(DataSource);
        }
        
        public System.Threading.Tasks.Task SetItemDataSourcesAsync(string Item, C1.Xaml.ImportServices.ReportingServiceXaml.DataSource[] DataSources) {
            return base.Channel.SetItemDataSourcesAsync(Item, DataSources);
        }
        
        public System.Threading.Tasks.Task<C1.Xaml.ImportServices.ReportingServiceXaml.DataSource[]> GetItemDataSourcesAsync(string Item) {
            return base.Channel.GetItemDataSourcesAsync(Item);
        }
        
        public System.Threading.Tasks.Task<C1.Xaml.ImportServices.ReportingServiceXaml.DataSourcePrompt[]> GetItemDataSourcePromptsAsync(string Item) {
            return base.Channel.GetItemDataSourcePromptsAsync(Item);
        }
        
        public System.Threading.Tasks.Task<C1.Xaml.ImportServices.ReportingServiceXaml.CreateReportHistorySnapshotResponse> CreateReportHistorySnapshotAsync(C1.Xaml.ImportServices.ReportingServiceXaml.CreateReportHistorySnapshotRequest request) {
            return base.Channel.CreateReportHistorySnapshotAsync(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<C1.Xaml.ImportServices.ReportingServiceXaml.SetReportHistoryOptionsResponse> C1.Xaml.ImportServices.ReportingServiceXaml.ReportingService2005Soap.SetReportHistoryOptionsAsync(C1.Xaml.ImportServices.ReportingServiceXaml.SetReportHistoryOptionsRequest request) {
            return base.Channel.SetReportHistoryOptionsAsync(request);
        }
        
        public System.Threading.Tasks.Task<C1.Xaml.ImportServices.ReportingServiceXaml.SetReportHistoryOptionsResponse> SetReportHistoryOptionsAsync(string Report, bool EnableManualSnapshotCreation, bool KeepExecutionSnapshots, C1.Xaml.ImportServices.ReportingServiceXaml.ScheduleDefinitionOrReference Item) {
            C1.Xaml.ImportServices.ReportingServiceXaml.SetReportHistoryOptionsRequest inValue = new C1.Xaml.ImportServices.ReportingServiceXaml.SetReportHistoryOptionsRequest();
            inValue.Report = Report;
            inValue.EnableManualSnapshotCreation = EnableManualSnapshotCreation;
            inValue.KeepExecutionSnapshots = KeepExecutionSnapshots;
            inValue.Item = Item;
            return ((C1.Xaml.ImportServices.ReportingServiceXaml.ReportingService2005Soap)(this)).SetReportHistoryOptionsAsync(inValue);
        }
        
        public System.Threading.Tasks.Task<C1.Xaml.ImportServices.ReportingServiceXaml.GetReportHistoryOptionsResponse> GetReportHistoryOptionsAsync(C1.Xaml.ImportServices.ReportingServiceXaml.GetReportHistoryOptionsRequest request) {
            return base.Channel.GetReportHistoryOptionsAsync(request);
        }
        
        public System.Threading.Tasks.Task SetReportHistoryLimitAsync(string Report, bool UseSystem, int HistoryLimit) {
            return base.Channel.SetReportHistoryLimitAsync(Report, UseSystem, HistoryLimit);
        }
        
        public System.Threading.Tasks.Task<C1.Xaml.ImportServices.ReportingServiceXaml.GetReportHistoryLimitResponse> GetReportHistoryLimitAsync(C1.Xaml.ImportServices.ReportingServiceXaml.GetReportHistoryLimitRequest request) {
            return base.Channel.GetReportHistoryLimitAsync(request);
        }
        
        public System.Threading.Tasks.Task<C1.Xaml.ImportServices.ReportingServiceXaml.ReportHistorySnapshot[]> ListReportHistoryAsync(string Report) {
            return base.Channel.ListReportHistoryAsync(Report);
        }
        
        public System.Threading.Tasks.Task DeleteReportHistorySnapshotAsync(string Report, string HistoryID) {
            return base.Channel.DeleteReportHistorySnapshotAsync(Report, HistoryID);
        }
        
        public System.Threading.Tasks.Task<C1.Xaml.ImportServices.ReportingServiceXaml.CatalogItem[]> FindItemsAsync(string Folder, C1.Xaml.ImportServices.ReportingServiceXaml.BooleanOperatorEnum BooleanOperator, C1.Xaml.ImportServices.ReportingServiceXaml.SearchCondition[] Conditions) {
            return base.Channel.FindItemsAsync(Folder, BooleanOperator, Conditions);
        }
        
        public System.Threading.Tasks.Task<string> CreateScheduleAsync(string Name, C1.Xaml.ImportServices.ReportingServiceXaml.ScheduleDefinition ScheduleDefinition) {
            return base.Channel.CreateScheduleAsync(Name, ScheduleDefinition);
        }
        
        public System.Threading.Tasks.Task DeleteScheduleAsync(string ScheduleID) {
            return base.Channel.DeleteScheduleAsync(ScheduleID);
        }
        
        public System.Threading.Tasks.Task SetSchedulePropertiesAsync(string Name, string ScheduleID, C1.Xaml.ImportServices.ReportingServiceXaml.ScheduleDefinition ScheduleDefinition) {
            return base.Channel.SetSchedulePropertiesAsync(Name, ScheduleID, ScheduleDefinition);
        }
        
        public System.Threading.Tasks.Task<C1.Xaml.ImportServices.ReportingServiceXaml.Schedule> GetSchedulePropertiesAsync(string ScheduleID) {
            return base.Channel.GetSchedulePropertiesAsync(ScheduleID);
        }
        
        public System.Threading.Tasks.Task<C1.Xaml.ImportServices.ReportingServiceXaml.CatalogItem[]> ListScheduledReportsAsync(string ScheduleID) {
            return base.Channel.ListScheduledReportsAsync(ScheduleID);
        }
        
        public System.Threading.Tasks.Task<C1.Xaml.ImportServices.ReportingServiceXaml.Schedule[]> ListSchedulesAsync() {
            return base.Channel.ListSchedulesAsync();
        }
        
        public System.Threading.Tasks.Task PauseScheduleAsync(string ScheduleID) {
            return base.Channel.PauseScheduleAsync(ScheduleID);
        }
        
        public System.Threading.Tasks.Task ResumeScheduleAsync(string ScheduleID) {
            return base.Channel.ResumeScheduleAsync(ScheduleID);
        }
        
        public System.Threading.Tasks.Task<string> CreateSubscriptionAsync(string Report, C1.Xaml.ImportServices.ReportingServiceXaml.ExtensionSettings ExtensionSettings, string Description, string EventType, string MatchData, C1.Xaml.ImportServices.ReportingServiceXaml.ParameterValue[] Parameters) {
            return base.Channel.CreateSubscriptionAsync(Report, ExtensionSettings, Description, EventType, MatchData, Parameters);
        }
        
        public System.Threading.Tasks.Task<string> CreateDataDrivenSubscriptionAsync(string Report, C1.Xaml.ImportServices.ReportingServiceXaml.ExtensionSettings ExtensionSettings, C1.Xaml.ImportServices.ReportingServiceXaml.DataRetrievalPlan DataRetrievalPlan, string Description, string EventType, string MatchData, C1.Xaml.ImportServices.ReportingServiceXaml.ParameterValueOrFieldReference[] Parameters) {
            return base.Channel.CreateDataDrivenSubscriptionAsync(Report, ExtensionSettings, DataRetrievalPlan, Description, EventType, MatchData, Parameters);
        }
        
        public System.Threading.Tasks.Task SetSubscriptionPropertiesAsync(string SubscriptionID, C1.Xaml.ImportServices.ReportingServiceXaml.ExtensionSettings ExtensionSettings, string Description, string EventType, string MatchData, C1.Xaml.ImportServices.ReportingServiceXaml.ParameterValue[] Parameters) {
            return base.Channel.SetSubscriptionPropertiesAsync(SubscriptionID, ExtensionSettings, Description, EventType, MatchData, Parameters);
        }
        
        public System.Threading.Tasks.Task SetDataDrivenSubscriptionPropertiesAsync(string DataDrivenSubscriptionID, C1.Xaml.ImportServices.ReportingServiceXaml.ExtensionSettings ExtensionSettings, C1.Xaml.ImportServices.ReportingServiceXaml.DataRetrievalPlan DataRetrievalPlan, string Description, string EventType, string MatchData, C1.Xaml.ImportServices.ReportingServiceXaml.ParameterValueOrFieldReference[] Parameters) {
            return base.Channel.SetDataDrivenSubscriptionPropertiesAsync(DataDrivenSubscriptionID, ExtensionSettings, DataRetrievalPlan, Description, EventType, MatchData, Parameters);
        }
        
        public System.Threading.Tasks.Task<C1.Xaml.ImportServices.ReportingServiceXaml.GetSubscriptionPropertiesResponse> GetSubscriptionPropertiesAsync(C1.Xaml.ImportServices.ReportingServiceXaml.GetSubscriptionPropertiesRequest request) {
            return base.Channel.GetSubscriptionPropertiesAsync(request);
        }
        
        public System.Threading.Tasks.Task<C1.Xaml.ImportServices.ReportingServiceXaml.GetDataDrivenSubscriptionPropertiesResponse> GetDataDrivenSubscriptionPropertiesAsync(C1.Xaml.ImportServices.ReportingServiceXaml.GetDataDrivenSubscriptionPropertiesRequest request) {
            return base.Channel.GetDataDrivenSubscriptionPropertiesAsync(request);
        }
        
        public System.Threading.Tasks.Task DeleteSubscriptionAsync(string SubscriptionID) {
            return base.Channel.DeleteSubscriptionAsync(SubscriptionID);
        }
        
        public System.Threading.Tasks.Task<C1.Xaml.ImportServices.ReportingServiceXaml.PrepareQueryResponse> PrepareQueryAsync(C1.Xaml.ImportServices.ReportingServiceXaml.PrepareQueryRequest request) {
            return base.Channel.PrepareQueryAsync(request);
        }
        
        public System.Threading.Tasks.Task<C1.Xaml.ImportServices.ReportingServiceXaml.ExtensionParameter[]> GetExtensionSettingsAsync(string Extension) {
            return base.Channel.GetExtensionSettingsAsync(Extension);
        }
        
        public System.Threading.Tasks.Task<C1.Xaml.ImportServices.ReportingServiceXaml.ExtensionParameter[]> ValidateExtensionSettingsAsync(string Extension, C1.Xaml.ImportServices.ReportingServiceXaml.ParameterValueOrFieldReference[] ParameterValues) {
            return base.Channel.ValidateExtensionSettingsAsync(Extension, ParameterValues);
        }
        
        public System.Threading.Tasks.Task<C1.Xaml.ImportServices.ReportingServiceXaml.Subscription[]> ListSubscriptionsAsync(string Report, string Owner) {
            return base.Channel.ListSubscriptionsAsync(Report, Owner);
        }
        
        public System.Threading.Tasks.Task<C1.Xaml.ImportServices.ReportingServiceXaml.Subscription[]> ListSubscriptionsUsingDataSourceAsync(string DataSource) {
            return base.Channel.ListSubscriptionsUsingDataSourceAsync(DataSource);
        }
        
        public System.Threading.Tasks.Task<C1.Xaml.ImportServices.ReportingServiceXaml.Extension[]> ListExtensionsAsync(C1.Xaml.ImportServices.ReportingServiceXaml.ExtensionTypeEnum ExtensionType) {
            return base.Channel.ListExtensionsAsync(ExtensionType);
        }
        
        public System.Threading.Tasks.Task<C1.Xaml.ImportServices.ReportingServiceXaml.Event[]> ListEventsAsync() {
            return base.Channel.ListEventsAsync();
        }
        
        public System.Threading.Tasks.Task FireEventAsync(string EventType, string EventData) {
            return base.Channel.FireEventAsync(EventType, EventData);
        }
        
        public System.Threading.Tasks.Task<C1.Xaml.ImportServices.ReportingServiceXaml.Task[]> ListTasksAsync(C1.Xaml.ImportServices.ReportingServiceXaml.SecurityScopeEnum SecurityScope) {
            return base.Channel.ListTasksAsync(SecurityScope);
        }
        
        public System.Threading.Tasks.Task<C1.Xaml.ImportServices.ReportingServiceXaml.Role[]> ListRolesAsync(C1.Xaml.ImportServices.ReportingServiceXaml.SecurityScopeEnum SecurityScope) {
            return base.Channel.ListRolesAsync(SecurityScope);
        }
        
        public System.Threading.Tasks.Task CreateRoleAsync(string Name, string Description, C1.Xaml.ImportServices.ReportingServiceXaml.Task[] Tasks) {
            return base.Channel.CreateRoleAsync(Name, Description, Tasks);
        }
        
        public System.Threading.Tasks.Task DeleteRoleAsync(string Name) {
            return base.Channel.DeleteRoleAsync(Name);
        }
        
        public System.Threading.Tasks.Task<C1.Xaml.ImportServices.ReportingServiceXaml.GetRolePropertiesResponse> GetRolePropertiesAsync(C1.Xaml.ImportServices.ReportingServiceXaml.GetRolePropertiesRequest request) {
            return base.Channel.GetRolePropertiesAsync(request);
        }
        
        public System.Threading.Tasks.Task SetRolePropertiesAsync(string Name, string Description, C1.Xaml.ImportServices.ReportingServiceXaml.Task[] Tasks) {
            return base.Channel.SetRolePropertiesAsync(Name, Description, Tasks);
        }
        
        public System.Threading.Tasks.Task<C1.Xaml.ImportServices.ReportingServiceXaml.Policy[]> GetSystemPoliciesAsync() {
            return base.Channel.GetSystemPoliciesAsync();
        }
        
        public System.Threading.Tasks.Task SetSystemPoliciesAsync(C1.Xaml.ImportServices.ReportingServiceXaml.Policy[] Policies) {
            return base.Channel.SetSystemPoliciesAsync(Policies);
        }
        
        public System.Threading.Tasks.Task<C1.Xaml.ImportServices.ReportingServiceXaml.GetPoliciesResponse> GetPoliciesAsync(C1.Xaml.ImportServices.ReportingServiceXaml.GetPoliciesRequest request) {
            return base.Channel.GetPoliciesAsync(request);
        }
        
        public System.Threading.Tasks.Task SetPoliciesAsync(string Item, C1.Xaml.ImportServices.ReportingServiceXaml.Policy[] Policies) {
            return base.Channel.SetPoliciesAsync(Item, Policies);
        }
        
        public System.Threading.Tasks.Task InheritParentSecurityAsync(string Item) {
            return base.Channel.InheritParentSecurityAsync(Item);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<C1.Xaml.ImportServices.ReportingServiceXaml.GetSystemPermissionsResponse> C1.Xaml.ImportServices.ReportingServiceXaml.ReportingService2005Soap.GetSystemPermissionsAsync(C1.Xaml.ImportServices.ReportingServiceXaml.GetSystemPermissionsRequest request) {
            return base.Channel.GetSystemPermissionsAsync(request);
        }
        
        public System.Threading.Tasks.Task<C1.Xaml.ImportServices.ReportingServiceXaml.GetSystemPermissionsResponse> GetSystemPermissionsAsync() {
            C1.Xaml.ImportServices.ReportingServiceXaml.GetSystemPermissionsRequest inValue = new C1.Xaml.ImportServices.ReportingServiceXaml.GetSystemPermissionsRequest();
            return ((C1.Xaml.ImportServices.ReportingServiceXaml.ReportingService2005Soap)(this)).GetSystemPermissionsAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<C1.Xaml.ImportServices.ReportingServiceXaml.GetPermissionsResponse> C1.Xaml.ImportServices.ReportingServiceXaml.ReportingService2005Soap.GetPermissionsAsync(C1.Xaml.ImportServices.ReportingServiceXaml.GetPermissionsRequest request) {
            return base.Channel.GetPermissionsAsync(request);
        }
        
        public System.Threading.Tasks.Task<C1.Xaml.ImportServices.ReportingServiceXaml.GetPermissionsResponse> GetPermissionsAsync(string Item) {
            C1.Xaml.ImportServices.ReportingServiceXaml.GetPermissionsRequest inValue = new C1.Xaml.ImportServices.ReportingServiceXaml.GetPermissionsRequest();
            inValue.Item = Item;
            return ((C1.Xaml.ImportServices.ReportingServiceXaml.ReportingService2005Soap)(this)).GetPermissionsAsync(inValue);
        }
        
        public System.Threading.Tasks.Task LogonUserAsync(string userName, string password, string authority) {
            return base.Channel.LogonUserAsync(userName, password, authority);
        }
        
        public System.Threading.Tasks.Task LogoffAsync() {
            return base.Channel.LogoffAsync();
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<C1.Xaml.ImportServices.ReportingServiceXaml.CreateModelResponse> C1.Xaml.ImportServices.ReportingServiceXaml.ReportingService2005Soap.CreateModelAsync(C1.Xaml.ImportServices.ReportingServiceXaml.CreateModelRequest request) {
            return base.Channel.CreateModelAsync(request);
        }
        
        public System.Threading.Tasks.Task<C1.Xaml.ImportServices.ReportingServiceXaml.CreateModelResponse> CreateModelAsync(string Model, string Parent, byte[] Definition, C1.Xaml.ImportServices.ReportingServiceXaml.Property[] Properties) {
            C1.Xaml.ImportServices.ReportingServiceXaml.CreateModelRequest inValue = new C1.Xaml.ImportServices.ReportingServiceXaml.CreateModelRequest();
            inValue.Model = Model;
            inValue.Parent = Parent;
            inValue.Definition = Definition;
            inValue.Properties = Properties;
            return ((C1.Xaml.ImportServices.ReportingServiceXaml.ReportingService2005Soap)(this)).CreateModelAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<C1.Xaml.ImportServices.ReportingServiceXaml.GetModelDefinitionResponse> C1.Xaml.ImportServices.ReportingServiceXaml.ReportingService2005Soap.GetModelDefinitionAsync(C1.Xaml.ImportServices.ReportingServiceXaml.GetModelDefinitionRequest request) {
            return base.Channel.GetModelDefinitionAsync(request);
        }
        
        public System.Threading.Tasks.Task<C1.Xaml.ImportServices.ReportingServiceXaml.GetModelDefinitionResponse> GetModelDefinitionAsync(string Model) {
            C1.Xaml.ImportServices.ReportingServiceXaml.GetModelDefinitionRequest inValue = new C1.Xaml.ImportServices.ReportingServiceXaml.GetModelDefinitionRequest();
            inValue.Model = Model;
            return ((C1.Xaml.ImportServices.ReportingServiceXaml.ReportingService2005Soap)(this)).GetModelDefinitionAsync(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<C1.Xaml.ImportServices.ReportingServiceXaml.SetModelDefinitionResponse> C1.Xaml.ImportServices.ReportingServiceXaml.ReportingService2005Soap.SetModelDefinitionAsync(C1.Xaml.ImportServices.ReportingServiceXaml.SetModelDefinitionRequest request) {
            return base.Channel.SetModelDefinitionAsync(request);
        }
        
        public System.Threading.Tasks.Task<C1.Xaml.ImportServices.ReportingServiceXaml.SetModelDefinitionResponse> SetModelDefinitionAsync(string Model, byte[] Definition) {
            C1.Xaml.ImportServices.ReportingServiceXaml.SetModelDefinitionRequest inValue = new C1.Xaml.ImportServices.ReportingServiceXaml.SetModelDefinitionRequest();
            inValue.Model = Model;
            inValue.Definition = Definition;
            return ((C1.Xaml.ImportServices.ReportingServiceXaml.ReportingService2005Soap)(this)).SetModelDefinitionAsync(inValue);
        }
        
        public System.Threading.Tasks.Task<C1.Xaml.ImportServices.ReportingServiceXaml.ModelCatalogItem[]> ListModelPerspectivesAsync(string Model) {
            return base.Channel.ListModelPerspectivesAsync(Model);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<C1.Xaml.ImportServices.ReportingServiceXaml.GetUserModelResponse> C1.Xaml.ImportServices.ReportingServiceXaml.ReportingService2005Soap.GetUserModelAsync(C1.Xaml.ImportServices.ReportingServiceXaml.GetUserModelRequest request) {
            return base.Channel.GetUserModelAsync(request);
        }
        
        public System.Threading.Tasks.Task<C1.Xaml.ImportServices.ReportingServiceXaml.GetUserModelResponse> GetUserModelAsync(string Model, string Perspective) {
            C1.Xaml.ImportServices.ReportingServiceXaml.GetUserModelRequest inValue = new C1.Xaml.ImportServices.ReportingServiceXaml.GetUserModelRequest();
            inValue.Model = Model;
            inValue.Perspective = Perspective;
            return ((C1.Xaml.ImportServices.ReportingServiceXaml.ReportingService2005Soap)(this)).GetUserModelAsync(inValue);
        }
        
        public System.Threading.Tasks.Task<C1.Xaml.ImportServices.ReportingServiceXaml.ModelItem[]> ListModelItemChildrenAsync(string Model, string ModelItemID, bool Recursive) {
            return base.Channel.ListModelItemChildrenAsync(Model, ModelItemID, Recursive);
        }
        
        public System.Threading.Tasks.Task<string[]> GetModelItemPermissionsAsync(string Model, string ModelItemID) {
            return base.Channel.GetModelItemPermissionsAsync(Model, ModelItemID);
        }
        
        public System.Threading.Tasks.Task<C1.Xaml.ImportServices.ReportingServiceXaml.GetModelItemPoliciesResponse> GetModelItemPoliciesAsync(C1.Xaml.ImportServices.ReportingServiceXaml.GetModelItemPoliciesRequest request) {
            return base.Channel.GetModelItemPoliciesAsync(request);
        }
        
        public System.Threading.Tasks.Task SetModelItemPoliciesAsync(string Model, string ModelItemID, C1.Xaml.ImportServices.ReportingServiceXaml.Policy[] Policies) {
            return base.Channel.SetModelItemPoliciesAsync(Model, ModelItemID, Policies);
        }
        
        public System.Threading.Tasks.Task InheritModelItemParentSecurityAsync(string Model, string ModelItemID) {
            return base.Channel.InheritModelItemParentSecurityAsync(Model, ModelItemID);
        }
        
        public System.Threading.Tasks.Task RemoveAllModelItemPoliciesAsync(string Model) {
            return base.Channel.RemoveAllModelItemPoliciesAsync(Model);
        }
        
        public System.Threading.Tasks.Task SetModelDrillthroughReportsAsync(string Model, string ModelItemID, C1.Xaml.ImportServices.ReportingServiceXaml.ModelDrillthroughReport[] Reports) {
            return base.Channel.SetModelDrillthroughReportsAsync(Model, ModelItemID, Reports);
        }
        
        public System.Threading.Tasks.Task<C1.Xaml.ImportServices.ReportingServiceXaml.ModelDrillthroughReport[]> ListModelDrillthroughReportsAsync(string Model, string ModelItemID) {
            return base.Channel.ListModelDrillthroughReportsAsync(Model, ModelItemID);
        }
        
        public System.Threading.Tasks.Task<C1.Xaml.ImportServices.ReportingServiceXaml.Warning[]> GenerateModelAsync(string DataSource, string Model, string Parent, C1.Xaml.ImportServices.ReportingServiceXaml.Property[] Properties) {
            return base.Channel.GenerateModelAsync(DataSource, Model, Parent, Properties);
        }
        
        public System.Threading.Tasks.Task<C1.Xaml.ImportServices.ReportingServiceXaml.Warning[]> RegenerateModelAsync(string Model) {
            return base.Channel.RegenerateModelAsync(Model);
        }
        
        public virtual System.Threading.Tasks.Task OpenAsync() {
            return System.Threading.Tasks.Task.Factory.FromAsync(((System.ServiceModel.ICommunicationObject)(this)).BeginOpen(null, null), new System.Action<System.IAsyncResult>(((System.ServiceModel.ICommunicationObject)(this)).EndOpen));
        }
        
        public virtual System.Threading.Tasks.Task CloseAsync() {
            return System.Threading.Tasks.Task.Factory.FromAsync(((System.ServiceModel.ICommunicationObject)(this)).BeginClose(null, null), new System.Action<System.IAsyncResult>(((System.ServiceModel.ICommunicationObject)(this)).EndClose));
        }
        
        private static System.ServiceModel.Channels.Binding GetBindingForEndpoint(EndpointConfiguration endpointConfiguration) {
            if ((endpointConfiguration == EndpointConfiguration.ReportingService2005Soap)) {
                System.ServiceModel.BasicHttpBinding result = new System.ServiceModel.BasicHttpBinding();
                result.MaxBufferSize = int.MaxValue;
                result.ReaderQuotas = System.Xml.XmlDictionaryReaderQuotas.Max;
                result.MaxReceivedMessageSize = int.MaxValue;
                result.AllowCookies = true;
                return result;
            }
            throw new System.InvalidOperationException(string.Format("Could not find endpoint with name \'{0}\'.", endpointConfiguration));
        }
        
        private static System.ServiceModel.EndpointAddress GetEndpointAddress(EndpointConfiguration endpointConfiguration) {
            if ((endpointConfiguration == EndpointConfiguration.ReportingService2005Soap)) {
                return new System.ServiceModel.EndpointAddress("http://reportserver.example/ReportServer/ReportService2005.asmx");
            }
            throw new System.InvalidOperationException(string.Format("Could not find endpoint with name \'{0}\'.", endpointConfiguration));
        }
        
        private static System.ServiceModel.Channels.Binding GetDefaultBinding() {
            return ReportingService2005SoapClient.GetBindingForEndpoint(EndpointConfiguration.ReportingService2005Soap);
        }
        
        private static System.ServiceModel.EndpointAddress GetDefaultEndpointAddress() {
            return ReportingService2005SoapClient.GetEndpointAddress(EndpointConfiguration.ReportingService2005Soap);
        }
        
        public enum EndpointConfiguration {
            
            ReportingService2005Soap,
        }
    }
}
