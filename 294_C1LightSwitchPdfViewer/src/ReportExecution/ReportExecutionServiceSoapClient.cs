namespace C1.LightSwitch.PdfViewer.ReportExecution {
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class ReportExecutionServiceSoapClient : System.ServiceModel.ClientBase<ReportExecutionServiceSoap>, ReportExecutionServiceSoap {

        private System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.BeginOperationDelegate onBeginListSecureMethodsDelegate;
        
        private System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.EndOperationDelegate onEndListSecureMethodsDelegate;
        
        private System.Threading.SendOrPostCallback onListSecureMethodsCompletedDelegate;
        
        private System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.BeginOperationDelegate onBeginLoadReportDelegate;
        
        private System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.EndOperationDelegate onEndLoadReportDelegate;
        
        private System.Threading.SendOrPostCallback onLoadReportCompletedDelegate;
        
        private System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.BeginOperationDelegate onBeginLoadReport2Delegate;
        
        private System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.EndOperationDelegate onEndLoadReport2Delegate;
        
        private System.Threading.SendOrPostCallback onLoadReport2CompletedDelegate;
        
        private System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.BeginOperationDelegate onBeginLoadReportDefinitionDelegate;
        
        private System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.EndOperationDelegate onEndLoadReportDefinitionDelegate;
        
        private System.Threading.SendOrPostCallback onLoadReportDefinitionCompletedDelegate;
        
        private System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.BeginOperationDelegate onBeginLoadReportDefinition2Delegate;
        
        private System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.EndOperationDelegate onEndLoadReportDefinition2Delegate;
        
        private System.Threading.SendOrPostCallback onLoadReportDefinition2CompletedDelegate;
        
        private System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.BeginOperationDelegate onBeginSetExecutionCredentialsDelegate;
        
        private System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.EndOperationDelegate onEndSetExecutionCredentialsDelegate;
        
        private System.Threading.SendOrPostCallback onSetExecutionCredentialsCompletedDelegate;
        
        private System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.BeginOperationDelegate onBeginSetExecutionCredentials2Delegate;
        
        private System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.EndOperationDelegate onEndSetExecutionCredentials2Delegate;
        
        private System.Threading.SendOrPostCallback onSetExecutionCredentials2CompletedDelegate;
        
        private System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.BeginOperationDelegate onBeginSetExecutionParametersDelegate;
        
        private System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.EndOperationDelegate onEndSetExecutionParametersDelegate;
        
        private System.Threading.SendOrPostCallback onSetExecutionParametersCompletedDelegate;
        
        private System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.BeginOperationDelegate onBeginSetExecutionParameters2Delegate;
        
        private System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.EndOperationDelegate onEndSetExecutionParameters2Delegate;
        
        private System.Threading.SendOrPostCallback onSetExecutionParameters2CompletedDelegate;
        
        private System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.BeginOperationDelegate onBeginResetExecutionDelegate;
        
        private System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.EndOperationDelegate onEndResetExecutionDelegate;
        
        private System.Threading.SendOrPostCallback onResetExecutionCompletedDelegate;
        
        private System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.BeginOperationDelegate onBeginResetExecution2Delegate;
        
        private System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.EndOperationDelegate onEndResetExecution2Delegate;
        
        private System.Threading.SendOrPostCallback onResetExecution2CompletedDelegate;
        
        private System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.BeginOperationDelegate onBeginRenderDelegate;
        
        private System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.EndOperationDelegate onEndRenderDelegate;
        
        private System.Threading.SendOrPostCallback onRenderCompletedDelegate;
        
        private System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.BeginOperationDelegate onBeginRender2Delegate;
        
        private System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.EndOperationDelegate onEndRender2Delegate;
        
        private System.Threading.SendOrPostCallback onRender2CompletedDelegate;
        
        private System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.BeginOperationDelegate onBeginRenderStreamDelegate;
        
        private System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.EndOperationDelegate onEndRenderStreamDelegate;
        
        private System.Threading.SendOrPostCallback onRenderStreamCompletedDelegate;
        
        private System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.BeginOperationDelegate onBeginGetExecutionInfoDelegate;
        
        private System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.EndOperationDelegate onEndGetExecutionInfoDelegate;
        
        private System.Threading.SendOrPostCallback onGetExecutionInfoCompletedDelegate;
        
        private System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.BeginOperationDelegate onBeginGetExecutionInfo2Delegate;
        
        private System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.EndOperationDelegate onEndGetExecutionInfo2Delegate;
        
        private System.Threading.SendOrPostCallback onGetExecutionInfo2CompletedDelegate;
        
        private System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.BeginOperationDelegate onBeginGetDocumentMapDelegate;
        
        private System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.EndOperationDelegate onEndGetDocumentMapDelegate;
        
        private System.Threading.SendOrPostCallback onGetDocumentMapCompletedDelegate;
        
        private System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.BeginOperationDelegate onBeginLoadDrillthroughTargetDelegate;
        
        private System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.EndOperationDelegate onEndLoadDrillthroughTargetDelegate;
        
        private System.Threading.SendOrPostCallback onLoadDrillthroughTargetCompletedDelegate;
        
        private System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.BeginOperationDelegate onBeginLoadDrillthroughTarget2Delegate;
        
        private System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.EndOperationDelegate onEndLoadDrillthroughTarget2Delegate;
        
        private System.Threading.SendOrPostCallback onLoadDrillthroughTarget2CompletedDelegate;
        
        private System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.BeginOperationDelegate onBeginToggleItemDelegate;
        
        private System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.EndOperationDelegate onEndToggleItemDelegate;
        
        private System.Threading.SendOrPostCallback onToggleItemCompletedDelegate;
        
        private System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.BeginOperationDelegate onBeginNavigateDocumentMapDelegate;
        
        private System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.EndOperationDelegate onEndNavigateDocumentMapDelegate;
        
        private System.Threading.SendOrPostCallback onNavigateDocumentMapCompletedDelegate;
        
        private System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.BeginOperationDelegate onBeginNavigateBookmarkDelegate;
        
        private System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.EndOperationDelegate onEndNavigateBookmarkDelegate;
        
        private System.Threading.SendOrPostCallback onNavigateBookmarkCompletedDelegate;
        
        private System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.BeginOperationDelegate onBeginFindStringDelegate;
        
        private System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.EndOperationDelegate onEndFindStringDelegate;
        
        private System.Threading.SendOrPostCallback onFindStringCompletedDelegate;
        
        private System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.BeginOperationDelegate onBeginSortDelegate;
        
        private System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.EndOperationDelegate onEndSortDelegate;
        
        private System.Threading.SendOrPostCallback onSortCompletedDelegate;
        
        private System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.BeginOperationDelegate onBeginSort2Delegate;
        
        private System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.EndOperationDelegate onEndSort2Delegate;
        
        private System.Threading.SendOrPostCallback onSort2CompletedDelegate;
        
        private System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.BeginOperationDelegate onBeginGetRenderResourceDelegate;
        
        private System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.EndOperationDelegate onEndGetRenderResourceDelegate;
        
        private System.Threading.SendOrPostCallback onGetRenderResourceCompletedDelegate;
        
        private System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.BeginOperationDelegate onBeginListRenderingExtensionsDelegate;
        
        private System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.EndOperationDelegate onEndListRenderingExtensionsDelegate;
        
        private System.Threading.SendOrPostCallback onListRenderingExtensionsCompletedDelegate;
        
        private System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.BeginOperationDelegate onBeginLogonUserDelegate;
        
        private System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.EndOperationDelegate onEndLogonUserDelegate;
        
        private System.Threading.SendOrPostCallback onLogonUserCompletedDelegate;
        
        private System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.BeginOperationDelegate onBeginLogoffDelegate;
        
        private System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.EndOperationDelegate onEndLogoffDelegate;
        
        private System.Threading.SendOrPostCallback onLogoffCompletedDelegate;
        
        private System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.BeginOperationDelegate onBeginOpenDelegate;
        
        private System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.EndOperationDelegate onEndOpenDelegate;
        
        private System.Threading.SendOrPostCallback onOpenCompletedDelegate;
        
        private System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.BeginOperationDelegate onBeginCloseDelegate;
        
        private System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.EndOperationDelegate onEndCloseDelegate;
        
        private System.Threading.SendOrPostCallback onCloseCompletedDelegate;

        /// <remarks/>
        public event System.EventHandler<ListSecureMethodsCompletedEventArgs> ListSecureMethodsCompleted;

        /// <remarks/>
        public event System.EventHandler<LoadReportCompletedEventArgs> LoadReportCompleted;

        /// <remarks/>
        public event System.EventHandler<LoadReport2CompletedEventArgs> LoadReport2Completed;

        /// <remarks/>
        public event System.EventHandler<LoadReportDefinitionCompletedEventArgs> LoadReportDefinitionCompleted;

        /// <remarks/>
        public event System.EventHandler<LoadReportDefinition2CompletedEventArgs> LoadReportDefinition2Completed;

        /// <remarks/>
        public event System.EventHandler<SetExecutionCredentialsCompletedEventArgs> SetExecutionCredentialsCompleted;

        /// <remarks/>
        public event System.EventHandler<SetExecutionCredentials2CompletedEventArgs> SetExecutionCredentials2Completed;

        /// <remarks/>
        public event System.EventHandler<SetExecutionParametersCompletedEventArgs> SetExecutionParametersCompleted;

        /// <remarks/>
        public event System.EventHandler<SetExecutionParameters2CompletedEventArgs> SetExecutionParameters2Completed;

        /// <remarks/>
        public event System.EventHandler<ResetExecutionCompletedEventArgs> ResetExecutionCompleted;

        /// <remarks/>
        public event System.EventHandler<ResetExecution2CompletedEventArgs> ResetExecution2Completed;

        /// <remarks/>
        public event System.EventHandler<RenderCompletedEventArgs> RenderCompleted;

        /// <remarks/>
        public event System.EventHandler<Render2CompletedEventArgs> Render2Completed;

        /// <remarks/>
        public event System.EventHandler<RenderStreamCompletedEventArgs> RenderStreamCompleted;

        /// <remarks/>
        public event System.EventHandler<GetExecutionInfoCompletedEventArgs> GetExecutionInfoCompleted;

        /// <remarks/>
        public event System.EventHandler<GetExecutionInfo2CompletedEventArgs> GetExecutionInfo2Completed;

        /// <remarks/>
        public event System.EventHandler<GetDocumentMapCompletedEventArgs> GetDocumentMapCompleted;

        /// <remarks/>
        public event System.EventHandler<LoadDrillthroughTargetCompletedEventArgs> LoadDrillthroughTargetCompleted;

        /// <remarks/>
        public event System.EventHandler<LoadDrillthroughTarget2CompletedEventArgs> LoadDrillthroughTarget2Completed;

        /// <remarks/>
        public event System.EventHandler<ToggleItemCompletedEventArgs> ToggleItemCompleted;

        /// <remarks/>
        public event System.EventHandler<NavigateDocumentMapCompletedEventArgs> NavigateDocumentMapCompleted;

        /// <remarks/>
        public event System.EventHandler<NavigateBookmarkCompletedEventArgs> NavigateBookmarkCompleted;

        /// <remarks/>
        public event System.EventHandler<FindStringCompletedEventArgs> FindStringCompleted;

        /// <remarks/>
        public event System.EventHandler<SortCompletedEventArgs> SortCompleted;

        /// <remarks/>
        public event System.EventHandler<Sort2CompletedEventArgs> Sort2Completed;

        /// <remarks/>
        public event System.EventHandler<GetRenderResourceCompletedEventArgs> GetRenderResourceCompleted;

        /// <remarks/>
        public event System.EventHandler<ListRenderingExtensionsCompletedEventArgs> ListRenderingExtensionsCompleted;

        /// <remarks/>
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> LogonUserCompleted;

        /// <remarks/>
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> LogoffCompleted;

        /// <remarks/>
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> OpenCompleted;

        /// <remarks/>
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> CloseCompleted;
        
        public ReportExecutionServiceSoapClient() {
        }
        
        public ReportExecutionServiceSoapClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public ReportExecutionServiceSoapClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public ReportExecutionServiceSoapClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public ReportExecutionServiceSoapClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        /// <remarks/>
        public System.Net.CookieContainer CookieContainer {
            get {
                System.ServiceModel.Channels.IHttpCookieContainerManager httpCookieContainerManager = this.InnerChannel.GetProperty<System.ServiceModel.Channels.IHttpCookieContainerManager>();
                if ((httpCookieContainerManager != null)) {
                    return httpCookieContainerManager.CookieContainer;
                }
                else {
                    return null;
                }
            }
            set {
                System.ServiceModel.Channels.IHttpCookieContainerManager httpCookieContainerManager = this.InnerChannel.GetProperty<System.ServiceModel.Channels.IHttpCookieContainerManager>();
                if ((httpCookieContainerManager != null)) {
                    httpCookieContainerManager.CookieContainer = value;
                }
                else {
                    throw new System.InvalidOperationException("Unable to set the CookieContainer. Please make sure the binding contains an H" +
                            "ttpCookieContainerBindingElement.");
                }
            }
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportExecutionServiceSoap.BeginListSecureMethods(System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginListSecureMethods(callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        string[] ReportExecutionServiceSoap.EndListSecureMethods(System.IAsyncResult result) {
            return base.Channel.EndListSecureMethods(result);
        }
        
        private System.IAsyncResult OnBeginListSecureMethods(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return ((ReportExecutionServiceSoap)(this)).BeginListSecureMethods(callback, asyncState);
        }
        
        private object[] OnEndListSecureMethods(System.IAsyncResult result) {
            string[] retVal = ((ReportExecutionServiceSoap)(this)).EndListSecureMethods(result);
            return new object[] {
                    retVal};
        }
        
        private void OnListSecureMethodsCompleted(object state) {
            if ((this.ListSecureMethodsCompleted != null)) {
                System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.ListSecureMethodsCompleted(this, new ListSecureMethodsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void ListSecureMethodsAsync() {
            this.ListSecureMethodsAsync(null);
        }
        
        /// <remarks/>
        public void ListSecureMethodsAsync(object userState) {
            if ((this.onBeginListSecureMethodsDelegate == null)) {
                this.onBeginListSecureMethodsDelegate = new System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.BeginOperationDelegate(this.OnBeginListSecureMethods);
            }
            if ((this.onEndListSecureMethodsDelegate == null)) {
                this.onEndListSecureMethodsDelegate = new System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.EndOperationDelegate(this.OnEndListSecureMethods);
            }
            if ((this.onListSecureMethodsCompletedDelegate == null)) {
                this.onListSecureMethodsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnListSecureMethodsCompleted);
            }
            base.InvokeAsync(this.onBeginListSecureMethodsDelegate, null, this.onEndListSecureMethodsDelegate, this.onListSecureMethodsCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportExecutionServiceSoap.BeginLoadReport(string Report, string HistoryID, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginLoadReport(Report, HistoryID, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ExecutionInfo ReportExecutionServiceSoap.EndLoadReport(System.IAsyncResult result) {
            return base.Channel.EndLoadReport(result);
        }
        
        private System.IAsyncResult OnBeginLoadReport(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string Report = ((string)(inValues[0]));
            string HistoryID = ((string)(inValues[1]));
            return ((ReportExecutionServiceSoap)(this)).BeginLoadReport(Report, HistoryID, callback, asyncState);
        }
        
        private object[] OnEndLoadReport(System.IAsyncResult result) {
            ExecutionInfo retVal = ((ReportExecutionServiceSoap)(this)).EndLoadReport(result);
            return new object[] {
                    retVal};
        }
        
        private void OnLoadReportCompleted(object state) {
            if ((this.LoadReportCompleted != null)) {
                System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.LoadReportCompleted(this, new LoadReportCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void LoadReportAsync(string Report, string HistoryID) {
            this.LoadReportAsync(Report, HistoryID, null);
        }
        
        /// <remarks/>
        public void LoadReportAsync(string Report, string HistoryID, object userState) {
            if ((this.onBeginLoadReportDelegate == null)) {
                this.onBeginLoadReportDelegate = new System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.BeginOperationDelegate(this.OnBeginLoadReport);
            }
            if ((this.onEndLoadReportDelegate == null)) {
                this.onEndLoadReportDelegate = new System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.EndOperationDelegate(this.OnEndLoadReport);
            }
            if ((this.onLoadReportCompletedDelegate == null)) {
                this.onLoadReportCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLoadReportCompleted);
            }
            base.InvokeAsync(this.onBeginLoadReportDelegate, new object[] {
                        Report,
                        HistoryID}, this.onEndLoadReportDelegate, this.onLoadReportCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportExecutionServiceSoap.BeginLoadReport2(string Report, string HistoryID, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginLoadReport2(Report, HistoryID, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ExecutionInfo2 ReportExecutionServiceSoap.EndLoadReport2(System.IAsyncResult result) {
            return base.Channel.EndLoadReport2(result);
        }
        
        private System.IAsyncResult OnBeginLoadReport2(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string Report = ((string)(inValues[0]));
            string HistoryID = ((string)(inValues[1]));
            return ((ReportExecutionServiceSoap)(this)).BeginLoadReport2(Report, HistoryID, callback, asyncState);
        }
        
        private object[] OnEndLoadReport2(System.IAsyncResult result) {
            ExecutionInfo2 retVal = ((ReportExecutionServiceSoap)(this)).EndLoadReport2(result);
            return new object[] {
                    retVal};
        }
        
        private void OnLoadReport2Completed(object state) {
            if ((this.LoadReport2Completed != null)) {
                System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.LoadReport2Completed(this, new LoadReport2CompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void LoadReport2Async(string Report, string HistoryID) {
            this.LoadReport2Async(Report, HistoryID, null);
        }
        
        /// <remarks/>
        public void LoadReport2Async(string Report, string HistoryID, object userState) {
            if ((this.onBeginLoadReport2Delegate == null)) {
                this.onBeginLoadReport2Delegate = new System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.BeginOperationDelegate(this.OnBeginLoadReport2);
            }
            if ((this.onEndLoadReport2Delegate == null)) {
                this.onEndLoadReport2Delegate = new System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.EndOperationDelegate(this.OnEndLoadReport2);
            }
            if ((this.onLoadReport2CompletedDelegate == null)) {
                this.onLoadReport2CompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLoadReport2Completed);
            }
            base.InvokeAsync(this.onBeginLoadReport2Delegate, new object[] {
                        Report,
                        HistoryID}, this.onEndLoadReport2Delegate, this.onLoadReport2CompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportExecutionServiceSoap.BeginLoadReportDefinition(LoadReportDefinitionRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginLoadReportDefinition(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginLoadReportDefinition(byte[] Definition, System.AsyncCallback callback, object asyncState) {
            LoadReportDefinitionRequest inValue = new LoadReportDefinitionRequest();
            inValue.Definition = Definition;
            return ((ReportExecutionServiceSoap)(this)).BeginLoadReportDefinition(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        LoadReportDefinitionResponse ReportExecutionServiceSoap.EndLoadReportDefinition(System.IAsyncResult result) {
            return base.Channel.EndLoadReportDefinition(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private ExecutionInfo EndLoadReportDefinition(System.IAsyncResult result, out Warning[] warnings) {
            LoadReportDefinitionResponse retVal = ((ReportExecutionServiceSoap)(this)).EndLoadReportDefinition(result);
            warnings = retVal.warnings;
            return retVal.executionInfo;
        }
        
        private System.IAsyncResult OnBeginLoadReportDefinition(object[] inValues, System.AsyncCallback callback, object asyncState) {
            byte[] Definition = ((byte[])(inValues[0]));
            return this.BeginLoadReportDefinition(Definition, callback, asyncState);
        }
        
        private object[] OnEndLoadReportDefinition(System.IAsyncResult result) {
            Warning[] warnings = this.GetDefaultValueForInitialization<Warning[]>();
            ExecutionInfo retVal = this.EndLoadReportDefinition(result, out warnings);
            return new object[] {
                    warnings,
                    retVal};
        }
        
        private void OnLoadReportDefinitionCompleted(object state) {
            if ((this.LoadReportDefinitionCompleted != null)) {
                System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.LoadReportDefinitionCompleted(this, new LoadReportDefinitionCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void LoadReportDefinitionAsync(byte[] Definition) {
            this.LoadReportDefinitionAsync(Definition, null);
        }
        
        /// <remarks/>
        public void LoadReportDefinitionAsync(byte[] Definition, object userState) {
            if ((this.onBeginLoadReportDefinitionDelegate == null)) {
                this.onBeginLoadReportDefinitionDelegate = new System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.BeginOperationDelegate(this.OnBeginLoadReportDefinition);
            }
            if ((this.onEndLoadReportDefinitionDelegate == null)) {
                this.onEndLoadReportDefinitionDelegate = new System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.EndOperationDelegate(this.OnEndLoadReportDefinition);
            }
            if ((this.onLoadReportDefinitionCompletedDelegate == null)) {
                this.onLoadReportDefinitionCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLoadReportDefinitionCompleted);
            }
            base.InvokeAsync(this.onBeginLoadReportDefinitionDelegate, new object[] {
                        Definition}, this.onEndLoadReportDefinitionDelegate, this.onLoadReportDefinitionCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportExecutionServiceSoap.BeginLoadReportDefinition2(LoadReportDefinition2Request request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginLoadReportDefinition2(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginLoadReportDefinition2(byte[] Definition, System.AsyncCallback callback, object asyncState) {
            LoadReportDefinition2Request inValue = new LoadReportDefinition2Request();
            inValue.Definition = Definition;
            return ((ReportExecutionServiceSoap)(this)).BeginLoadReportDefinition2(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        LoadReportDefinition2Response ReportExecutionServiceSoap.EndLoadReportDefinition2(System.IAsyncResult result) {
            return base.Channel.EndLoadReportDefinition2(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private ExecutionInfo2 EndLoadReportDefinition2(System.IAsyncResult result, out Warning[] warnings) {
            LoadReportDefinition2Response retVal = ((ReportExecutionServiceSoap)(this)).EndLoadReportDefinition2(result);
            warnings = retVal.warnings;
            return retVal.executionInfo;
        }
        
        private System.IAsyncResult OnBeginLoadReportDefinition2(object[] inValues, System.AsyncCallback callback, object asyncState) {
            byte[] Definition = ((byte[])(inValues[0]));
            return this.BeginLoadReportDefinition2(Definition, callback, asyncState);
        }
        
        private object[] OnEndLoadReportDefinition2(System.IAsyncResult result) {
            Warning[] warnings = this.GetDefaultValueForInitialization<Warning[]>();
            ExecutionInfo2 retVal = this.EndLoadReportDefinition2(result, out warnings);
            return new object[] {
                    warnings,
                    retVal};
        }
        
        private void OnLoadReportDefinition2Completed(object state) {
            if ((this.LoadReportDefinition2Completed != null)) {
                System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.LoadReportDefinition2Completed(this, new LoadReportDefinition2CompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void LoadReportDefinition2Async(byte[] Definition) {
            this.LoadReportDefinition2Async(Definition, null);
        }
        
        /// <remarks/>
        public void LoadReportDefinition2Async(byte[] Definition, object userState) {
            if ((this.onBeginLoadReportDefinition2Delegate == null)) {
                this.onBeginLoadReportDefinition2Delegate = new System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.BeginOperationDelegate(this.OnBeginLoadReportDefinition2);
            }
            if ((this.onEndLoadReportDefinition2Delegate == null)) {
                this.onEndLoadReportDefinition2Delegate = new System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.EndOperationDelegate(this.OnEndLoadReportDefinition2);
            }
            if ((this.onLoadReportDefinition2CompletedDelegate == null)) {
                this.onLoadReportDefinition2CompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLoadReportDefinition2Completed);
            }
            base.InvokeAsync(this.onBeginLoadReportDefinition2Delegate, new object[] {
                        Definition}, this.onEndLoadReportDefinition2Delegate, this.onLoadReportDefinition2CompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportExecutionServiceSoap.BeginSetExecutionCredentials(DataSourceCredentials[] Credentials, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetExecutionCredentials(Credentials, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ExecutionInfo ReportExecutionServiceSoap.EndSetExecutionCredentials(System.IAsyncResult result) {
            return base.Channel.EndSetExecutionCredentials(result);
        }
        
        private System.IAsyncResult OnBeginSetExecutionCredentials(object[] inValues, System.AsyncCallback callback, object asyncState) {
            DataSourceCredentials[] Credentials = ((DataSourceCredentials[])(inValues[0]));
            return ((ReportExecutionServiceSoap)(this)).BeginSetExecutionCredentials(Credentials, callback, asyncState);
        }
        
        private object[] OnEndSetExecutionCredentials(System.IAsyncResult result) {
            ExecutionInfo retVal = ((ReportExecutionServiceSoap)(this)).EndSetExecutionCredentials(result);
            return new object[] {
                    retVal};
        }
        
        private void OnSetExecutionCredentialsCompleted(object state) {
            if ((this.SetExecutionCredentialsCompleted != null)) {
                System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.SetExecutionCredentialsCompleted(this, new SetExecutionCredentialsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void SetExecutionCredentialsAsync(DataSourceCredentials[] Credentials) {
            this.SetExecutionCredentialsAsync(Credentials, null);
        }
        
        /// <remarks/>
        public void SetExecutionCredentialsAsync(DataSourceCredentials[] Credentials, object userState) {
            if ((this.onBeginSetExecutionCredentialsDelegate == null)) {
                this.onBeginSetExecutionCredentialsDelegate = new System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.BeginOperationDelegate(this.OnBeginSetExecutionCredentials);
            }
            if ((this.onEndSetExecutionCredentialsDelegate == null)) {
                this.onEndSetExecutionCredentialsDelegate = new System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.EndOperationDelegate(this.OnEndSetExecutionCredentials);
            }
            if ((this.onSetExecutionCredentialsCompletedDelegate == null)) {
                this.onSetExecutionCredentialsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetExecutionCredentialsCompleted);
            }
            base.InvokeAsync(this.onBeginSetExecutionCredentialsDelegate, new object[] {
                        Credentials}, this.onEndSetExecutionCredentialsDelegate, this.onSetExecutionCredentialsCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportExecutionServiceSoap.BeginSetExecutionCredentials2(DataSourceCredentials[] Credentials, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetExecutionCredentials2(Credentials, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ExecutionInfo2 ReportExecutionServiceSoap.EndSetExecutionCredentials2(System.IAsyncResult result) {
            return base.Channel.EndSetExecutionCredentials2(result);
        }
        
        private System.IAsyncResult OnBeginSetExecutionCredentials2(object[] inValues, System.AsyncCallback callback, object asyncState) {
            DataSourceCredentials[] Credentials = ((DataSourceCredentials[])(inValues[0]));
            return ((ReportExecutionServiceSoap)(this)).BeginSetExecutionCredentials2(Credentials, callback, asyncState);
        }
        
        private object[] OnEndSetExecutionCredentials2(System.IAsyncResult result) {
            ExecutionInfo2 retVal = ((ReportExecutionServiceSoap)(this)).EndSetExecutionCredentials2(result);
            return new object[] {
                    retVal};
        }
        
        private void OnSetExecutionCredentials2Completed(object state) {
            if ((this.SetExecutionCredentials2Completed != null)) {
                System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.SetExecutionCredentials2Completed(this, new SetExecutionCredentials2CompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void SetExecutionCredentials2Async(DataSourceCredentials[] Credentials) {
            this.SetExecutionCredentials2Async(Credentials, null);
        }
        
        /// <remarks/>
        public void SetExecutionCredentials2Async(DataSourceCredentials[] Credentials, object userState) {
            if ((this.onBeginSetExecutionCredentials2Delegate == null)) {
                this.onBeginSetExecutionCredentials2Delegate = new System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.BeginOperationDelegate(this.OnBeginSetExecutionCredentials2);
            }
            if ((this.onEndSetExecutionCredentials2Delegate == null)) {
                this.onEndSetExecutionCredentials2Delegate = new System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.EndOperationDelegate(this.OnEndSetExecutionCredentials2);
            }
            if ((this.onSetExecutionCredentials2CompletedDelegate == null)) {
                this.onSetExecutionCredentials2CompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetExecutionCredentials2Completed);
            }
            base.InvokeAsync(this.onBeginSetExecutionCredentials2Delegate, new object[] {
                        Credentials}, this.onEndSetExecutionCredentials2Delegate, this.onSetExecutionCredentials2CompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportExecutionServiceSoap.BeginSetExecutionParameters(ParameterValue[] Parameters, string ParameterLanguage, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetExecutionParameters(Parameters, ParameterLanguage, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ExecutionInfo ReportExecutionServiceSoap.EndSetExecutionParameters(System.IAsyncResult result) {
            return base.Channel.EndSetExecutionParameters(result);
        }
        
        private System.IAsyncResult OnBeginSetExecutionParameters(object[] inValues, System.AsyncCallback callback, object asyncState) {
            ParameterValue[] Parameters = ((ParameterValue[])(inValues[0]));
            string ParameterLanguage = ((string)(inValues[1]));
            return ((ReportExecutionServiceSoap)(this)).BeginSetExecutionParameters(Parameters, ParameterLanguage, callback, asyncState);
        }
        
        private object[] OnEndSetExecutionParameters(System.IAsyncResult result) {
            ExecutionInfo retVal = ((ReportExecutionServiceSoap)(this)).EndSetExecutionParameters(result);
            return new object[] {
                    retVal};
        }
        
        private void OnSetExecutionParametersCompleted(object state) {
            if ((this.SetExecutionParametersCompleted != null)) {
                System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.SetExecutionParametersCompleted(this, new SetExecutionParametersCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void SetExecutionParametersAsync(ParameterValue[] Parameters, string ParameterLanguage) {
            this.SetExecutionParametersAsync(Parameters, ParameterLanguage, null);
        }
        
        /// <remarks/>
        public void SetExecutionParametersAsync(ParameterValue[] Parameters, string ParameterLanguage, object userState) {
            if ((this.onBeginSetExecutionParametersDelegate == null)) {
                this.onBeginSetExecutionParametersDelegate = new System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.BeginOperationDelegate(this.OnBeginSetExecutionParameters);
            }
            if ((this.onEndSetExecutionParametersDelegate == null)) {
                this.onEndSetExecutionParametersDelegate = new System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.EndOperationDelegate(this.OnEndSetExecutionParameters);
            }
            if ((this.onSetExecutionParametersCompletedDelegate == null)) {
                this.onSetExecutionParametersCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetExecutionParametersCompleted);
            }
            base.InvokeAsync(this.onBeginSetExecutionParametersDelegate, new object[] {
                        Parameters,
                        ParameterLanguage}, this.onEndSetExecutionParametersDelegate, this.onSetExecutionParametersCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportExecutionServiceSoap.BeginSetExecutionParameters2(ParameterValue[] Parameters, string ParameterLanguage, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetExecutionParameters2(Parameters, ParameterLanguage, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ExecutionInfo2 ReportExecutionServiceSoap.EndSetExecutionParameters2(System.IAsyncResult result) {
            return base.Channel.EndSetExecutionParameters2(result);
        }
        
        private System.IAsyncResult OnBeginSetExecutionParameters2(object[] inValues, System.AsyncCallback callback, object asyncState) {
            ParameterValue[] Parameters = ((ParameterValue[])(inValues[0]));
            string ParameterLanguage = ((string)(inValues[1]));
            return ((ReportExecutionServiceSoap)(this)).BeginSetExecutionParameters2(Parameters, ParameterLanguage, callback, asyncState);
        }
        
        private object[] OnEndSetExecutionParameters2(System.IAsyncResult result) {
            ExecutionInfo2 retVal = ((ReportExecutionServiceSoap)(this)).EndSetExecutionParameters2(result);
            return new object[] {
                    retVal};
        }
        
        private void OnSetExecutionParameters2Completed(object state) {
            if ((this.SetExecutionParameters2Completed != null)) {
                System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.SetExecutionParameters2Completed(this, new SetExecutionParameters2CompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void SetExecutionParameters2Async(ParameterValue[] Parameters, string ParameterLanguage) {
            this.SetExecutionParameters2Async(Parameters, ParameterLanguage, null);
        }
        
        /// <remarks/>
        public void SetExecutionParameters2Async(ParameterValue[] Parameters, string ParameterLanguage, object userState) {
            if ((this.onBeginSetExecutionParameters2Delegate == null)) {
                this.onBeginSetExecutionParameters2Delegate = new System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.BeginOperationDelegate(this.OnBeginSetExecutionParameters2);
            }
            if ((this.onEndSetExecutionParameters2Delegate == null)) {
                this.onEndSetExecutionParameters2Delegate = new System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.EndOperationDelegate(this.OnEndSetExecutionParameters2);
            }
            if ((this.onSetExecutionParameters2CompletedDelegate == null)) {
                this.onSetExecutionParameters2CompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetExecutionParameters2Completed);
            }
            base.InvokeAsync(this.onBeginSetExecutionParameters2Delegate, new object[] {
                        Parameters,
                        ParameterLanguage}, this.onEndSetExecutionParameters2Delegate, this.onSetExecutionParameters2CompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportExecutionServiceSoap.BeginResetExecution(System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginResetExecution(callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ExecutionInfo ReportExecutionServiceSoap.EndResetExecution(System.IAsyncResult result) {
            return base.Channel.EndResetExecution(result);
        }
        
        private System.IAsyncResult OnBeginResetExecution(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return ((ReportExecutionServiceSoap)(this)).BeginResetExecution(callback, asyncState);
        }
        
        private object[] OnEndResetExecution(System.IAsyncResult result) {
            ExecutionInfo retVal = ((ReportExecutionServiceSoap)(this)).EndResetExecution(result);
            return new object[] {
                    retVal};
        }
        
        private void OnResetExecutionCompleted(object state) {
            if ((this.ResetExecutionCompleted != null)) {
                System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.ResetExecutionCompleted(this, new ResetExecutionCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void ResetExecutionAsync() {
            this.ResetExecutionAsync(null);
        }
        
        /// <remarks/>
        public void ResetExecutionAsync(object userState) {
            if ((this.onBeginResetExecutionDelegate == null)) {
                this.onBeginResetExecutionDelegate = new System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.BeginOperationDelegate(this.OnBeginResetExecution);
            }
            if ((this.onEndResetExecutionDelegate == null)) {
                this.onEndResetExecutionDelegate = new System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.EndOperationDelegate(this.OnEndResetExecution);
            }
            if ((this.onResetExecutionCompletedDelegate == null)) {
                this.onResetExecutionCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnResetExecutionCompleted);
            }
            base.InvokeAsync(this.onBeginResetExecutionDelegate, null, this.onEndResetExecutionDelegate, this.onResetExecutionCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportExecutionServiceSoap.BeginResetExecution2(System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginResetExecution2(callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ExecutionInfo2 ReportExecutionServiceSoap.EndResetExecution2(System.IAsyncResult result) {
            return base.Channel.EndResetExecution2(result);
        }
        
        private System.IAsyncResult OnBeginResetExecution2(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return ((ReportExecutionServiceSoap)(this)).BeginResetExecution2(callback, asyncState);
        }
        
        private object[] OnEndResetExecution2(System.IAsyncResult result) {
            ExecutionInfo2 retVal = ((ReportExecutionServiceSoap)(this)).EndResetExecution2(result);
            return new object[] {
                    retVal};
        }
        
        private void OnResetExecution2Completed(object state) {
            if ((this.ResetExecution2Completed != null)) {
                System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.ResetExecution2Completed(this, new ResetExecution2CompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void ResetExecution2Async() {
            this.ResetExecution2Async(null);
        }
        
        /// <remarks/>
        public void ResetExecution2Async(object userState) {
            if ((this.onBeginResetExecution2Delegate == null)) {
                this.onBeginResetExecution2Delegate = new System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.BeginOperationDelegate(this.OnBeginResetExecution2);
            }
            if ((this.onEndResetExecution2Delegate == null)) {
                this.onEndResetExecution2Delegate = new System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.EndOperationDelegate(this.OnEndResetExecution2);
            }
            if ((this.onResetExecution2CompletedDelegate == null)) {
                this.onResetExecution2CompletedDelegate = new System.Threading.SendOrPostCallback(this.OnResetExecution2Completed);
            }
            base.InvokeAsync(this.onBeginResetExecution2Delegate, null, this.onEndResetExecution2Delegate, this.onResetExecution2CompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportExecutionServiceSoap.BeginRender(RenderRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginRender(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginRender(string Format, string DeviceInfo, System.AsyncCallback callback, object asyncState) {
            RenderRequest inValue = new RenderRequest();
            inValue.Format = Format;
            inValue.DeviceInfo = DeviceInfo;
            return ((ReportExecutionServiceSoap)(this)).BeginRender(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        RenderResponse ReportExecutionServiceSoap.EndRender(System.IAsyncResult result) {
            return base.Channel.EndRender(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private byte[] EndRender(System.IAsyncResult result, out string Extension, out string MimeType, out string Encoding, out Warning[] Warnings, out string[] StreamIds) {
            RenderResponse retVal = ((ReportExecutionServiceSoap)(this)).EndRender(result);
            Extension = retVal.Extension;
            MimeType = retVal.MimeType;
            Encoding = retVal.Encoding;
            Warnings = retVal.Warnings;
            StreamIds = retVal.StreamIds;
            return retVal.Result;
        }
        
        private System.IAsyncResult OnBeginRender(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string Format = ((string)(inValues[0]));
            string DeviceInfo = ((string)(inValues[1]));
            return this.BeginRender(Format, DeviceInfo, callback, asyncState);
        }
        
        private object[] OnEndRender(System.IAsyncResult result) {
            string Extension = this.GetDefaultValueForInitialization<string>();
            string MimeType = this.GetDefaultValueForInitialization<string>();
            string Encoding = this.GetDefaultValueForInitialization<string>();
            Warning[] Warnings = this.GetDefaultValueForInitialization<Warning[]>();
            string[] StreamIds = this.GetDefaultValueForInitialization<string[]>();
            byte[] retVal = this.EndRender(result, out Extension, out MimeType, out Encoding, out Warnings, out StreamIds);
            return new object[] {
                    Extension,
                    MimeType,
                    Encoding,
                    Warnings,
                    StreamIds,
                    retVal};
        }
        
        private void OnRenderCompleted(object state) {
            if ((this.RenderCompleted != null)) {
                System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.RenderCompleted(this, new RenderCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void RenderAsync(string Format, string DeviceInfo) {
            this.RenderAsync(Format, DeviceInfo, null);
        }
        
        /// <remarks/>
        public void RenderAsync(string Format, string DeviceInfo, object userState) {
            if ((this.onBeginRenderDelegate == null)) {
                this.onBeginRenderDelegate = new System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.BeginOperationDelegate(this.OnBeginRender);
            }
            if ((this.onEndRenderDelegate == null)) {
                this.onEndRenderDelegate = new System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.EndOperationDelegate(this.OnEndRender);
            }
            if ((this.onRenderCompletedDelegate == null)) {
                this.onRenderCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnRenderCompleted);
            }
            base.InvokeAsync(this.onBeginRenderDelegate, new object[] {
                        Format,
                        DeviceInfo}, this.onEndRenderDelegate, this.onRenderCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportExecutionServiceSoap.BeginRender2(Render2Request request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginRender2(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginRender2(string Format, string DeviceInfo, PageCountMode PaginationMode, System.AsyncCallback callback, object asyncState) {
            Render2Request inValue = new Render2Request();
            inValue.Format = Format;
            inValue.DeviceInfo = DeviceInfo;
            inValue.PaginationMode = PaginationMode;
            return ((ReportExecutionServiceSoap)(this)).BeginRender2(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        Render2Response ReportExecutionServiceSoap.EndRender2(System.IAsyncResult result) {
            return base.Channel.EndRender2(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private byte[] EndRender2(System.IAsyncResult result, out string Extension, out string MimeType, out string Encoding, out Warning[] Warnings, out string[] StreamIds) {
            Render2Response retVal = ((ReportExecutionServiceSoap)(this)).EndRender2(result);
            Extension = retVal.Extension;
            MimeType = retVal.MimeType;
            Encoding = retVal.Encoding;
            Warnings = retVal.Warnings;
            StreamIds = retVal.StreamIds;
            return retVal.Result;
        }
        
        private System.IAsyncResult OnBeginRender2(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string Format = ((string)(inValues[0]));
            string DeviceInfo = ((string)(inValues[1]));
            PageCountMode PaginationMode = ((PageCountMode)(inValues[2]));
            return this.BeginRender2(Format, DeviceInfo, PaginationMode, callback, asyncState);
        }
        
        private object[] OnEndRender2(System.IAsyncResult result) {
            string Extension = this.GetDefaultValueForInitialization<string>();
            string MimeType = this.GetDefaultValueForInitialization<string>();
            string Encoding = this.GetDefaultValueForInitialization<string>();
            Warning[] Warnings = this.GetDefaultValueForInitialization<Warning[]>();
            string[] StreamIds = this.GetDefaultValueForInitialization<string[]>();
            byte[] retVal = this.EndRender2(result, out Extension, out MimeType, out Encoding, out Warnings, out StreamIds);
            return new object[] {
                    Extension,
                    MimeType,
                    Encoding,
                    Warnings,
                    StreamIds,
                    retVal};
        }
        
        private void OnRender2Completed(object state) {
            if ((this.Render2Completed != null)) {
                System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.Render2Completed(this, new Render2CompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void Render2Async(string Format, string DeviceInfo, PageCountMode PaginationMode) {
            this.Render2Async(Format, DeviceInfo, PaginationMode, null);
        }
        
        /// <remarks/>
        public void Render2Async(string Format, string DeviceInfo, PageCountMode PaginationMode, object userState) {
            if ((this.onBeginRender2Delegate == null)) {
                this.onBeginRender2Delegate = new System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.BeginOperationDelegate(this.OnBeginRender2);
            }
            if ((this.onEndRender2Delegate == null)) {
                this.onEndRender2Delegate = new System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.EndOperationDelegate(this.OnEndRender2);
            }
            if ((this.onRender2CompletedDelegate == null)) {
                this.onRender2CompletedDelegate = new System.Threading.SendOrPostCallback(this.OnRender2Completed);
            }
            base.InvokeAsync(this.onBeginRender2Delegate, new object[] {
                        Format,
                        DeviceInfo,
                        PaginationMode}, this.onEndRender2Delegate, this.onRender2CompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportExecutionServiceSoap.BeginRenderStream(RenderStreamRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginRenderStream(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginRenderStream(string Format, string StreamID, string DeviceInfo, System.AsyncCallback callback, object asyncState) {
            RenderStreamRequest inValue = new RenderStreamRequest();
            inValue.Format = Format;
            inValue.StreamID = StreamID;
            inValue.DeviceInfo = DeviceInfo;
            return ((ReportExecutionServiceSoap)(this)).BeginRenderStream(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        RenderStreamResponse ReportExecutionServiceSoap.EndRenderStream(System.IAsyncResult result) {
            return base.Channel.EndRenderStream(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private byte[] EndRenderStream(System.IAsyncResult result, out string Encoding, out string MimeType) {
            RenderStreamResponse retVal = ((ReportExecutionServiceSoap)(this)).EndRenderStream(result);
            Encoding = retVal.Encoding;
            MimeType = retVal.MimeType;
            return retVal.Result;
        }
        
        private System.IAsyncResult OnBeginRenderStream(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string Format = ((string)(inValues[0]));
            string StreamID = ((string)(inValues[1]));
            string DeviceInfo = ((string)(inValues[2]));
            return this.BeginRenderStream(Format, StreamID, DeviceInfo, callback, asyncState);
        }
        
        private object[] OnEndRenderStream(System.IAsyncResult result) {
            string Encoding = this.GetDefaultValueForInitialization<string>();
            string MimeType = this.GetDefaultValueForInitialization<string>();
            byte[] retVal = this.EndRenderStream(result, out Encoding, out MimeType);
            return new object[] {
                    Encoding,
                    MimeType,
                    retVal};
        }
        
        private void OnRenderStreamCompleted(object state) {
            if ((this.RenderStreamCompleted != null)) {
                System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.RenderStreamCompleted(this, new RenderStreamCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void RenderStreamAsync(string Format, string StreamID, string DeviceInfo) {
            this.RenderStreamAsync(Format, StreamID, DeviceInfo, null);
        }
        
        /// <remarks/>
        public void RenderStreamAsync(string Format, string StreamID, string DeviceInfo, object userState) {
            if ((this.onBeginRenderStreamDelegate == null)) {
                this.onBeginRenderStreamDelegate = new System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.BeginOperationDelegate(this.OnBeginRenderStream);
            }
            if ((this.onEndRenderStreamDelegate == null)) {
                this.onEndRenderStreamDelegate = new System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.EndOperationDelegate(this.OnEndRenderStream);
            }
            if ((this.onRenderStreamCompletedDelegate == null)) {
                this.onRenderStreamCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnRenderStreamCompleted);
            }
            base.InvokeAsync(this.onBeginRenderStreamDelegate, new object[] {
                        Format,
                        StreamID,
                        DeviceInfo}, this.onEndRenderStreamDelegate, this.onRenderStreamCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportExecutionServiceSoap.BeginGetExecutionInfo(System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetExecutionInfo(callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ExecutionInfo ReportExecutionServiceSoap.EndGetExecutionInfo(System.IAsyncResult result) {
            return base.Channel.EndGetExecutionInfo(result);
        }
        
        private System.IAsyncResult OnBeginGetExecutionInfo(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return ((ReportExecutionServiceSoap)(this)).BeginGetExecutionInfo(callback, asyncState);
        }
        
        private object[] OnEndGetExecutionInfo(System.IAsyncResult result) {
            ExecutionInfo retVal = ((ReportExecutionServiceSoap)(this)).EndGetExecutionInfo(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetExecutionInfoCompleted(object state) {
            if ((this.GetExecutionInfoCompleted != null)) {
                System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.GetExecutionInfoCompleted(this, new GetExecutionInfoCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void GetExecutionInfoAsync() {
            this.GetExecutionInfoAsync(null);
        }
        
        /// <remarks/>
        public void GetExecutionInfoAsync(object userState) {
            if ((this.onBeginGetExecutionInfoDelegate == null)) {
                this.onBeginGetExecutionInfoDelegate = new System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.BeginOperationDelegate(this.OnBeginGetExecutionInfo);
            }
            if ((this.onEndGetExecutionInfoDelegate == null)) {
                this.onEndGetExecutionInfoDelegate = new System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.EndOperationDelegate(this.OnEndGetExecutionInfo);
            }
            if ((this.onGetExecutionInfoCompletedDelegate == null)) {
                this.onGetExecutionInfoCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetExecutionInfoCompleted);
            }
            base.InvokeAsync(this.onBeginGetExecutionInfoDelegate, null, this.onEndGetExecutionInfoDelegate, this.onGetExecutionInfoCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportExecutionServiceSoap.BeginGetExecutionInfo2(System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetExecutionInfo2(callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ExecutionInfo2 ReportExecutionServiceSoap.EndGetExecutionInfo2(System.IAsyncResult result) {
            return base.Channel.EndGetExecutionInfo2(result);
        }
        
        private System.IAsyncResult OnBeginGetExecutionInfo2(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return ((ReportExecutionServiceSoap)(this)).BeginGetExecutionInfo2(callback, asyncState);
        }
        
        private object[] OnEndGetExecutionInfo2(System.IAsyncResult result) {
            ExecutionInfo2 retVal = ((ReportExecutionServiceSoap)(this)).EndGetExecutionInfo2(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetExecutionInfo2Completed(object state) {
            if ((this.GetExecutionInfo2Completed != null)) {
                System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.GetExecutionInfo2Completed(this, new GetExecutionInfo2CompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void GetExecutionInfo2Async() {
            this.GetExecutionInfo2Async(null);
        }
        
        /// <remarks/>
        public void GetExecutionInfo2Async(object userState) {
            if ((this.onBeginGetExecutionInfo2Delegate == null)) {
                this.onBeginGetExecutionInfo2Delegate = new System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.BeginOperationDelegate(this.OnBeginGetExecutionInfo2);
            }
            if ((this.onEndGetExecutionInfo2Delegate == null)) {
                this.onEndGetExecutionInfo2Delegate = new System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.EndOperationDelegate(this.OnEndGetExecutionInfo2);
            }
            if ((this.onGetExecutionInfo2CompletedDelegate == null)) {
                this.onGetExecutionInfo2CompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetExecutionInfo2Completed);
            }
            base.InvokeAsync(this.onBeginGetExecutionInfo2Delegate, null, this.onEndGetExecutionInfo2Delegate, this.onGetExecutionInfo2CompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportExecutionServiceSoap.BeginGetDocumentMap(System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetDocumentMap(callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        DocumentMapNode ReportExecutionServiceSoap.EndGetDocumentMap(System.IAsyncResult result) {
            return base.Channel.EndGetDocumentMap(result);
        }
        
        private System.IAsyncResult OnBeginGetDocumentMap(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return ((ReportExecutionServiceSoap)(this)).BeginGetDocumentMap(callback, asyncState);
        }
        
        private object[] OnEndGetDocumentMap(System.IAsyncResult result) {
            DocumentMapNode retVal = ((ReportExecutionServiceSoap)(this)).EndGetDocumentMap(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetDocumentMapCompleted(object state) {
            if ((this.GetDocumentMapCompleted != null)) {
                System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.GetDocumentMapCompleted(this, new GetDocumentMapCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void GetDocumentMapAsync() {
            this.GetDocumentMapAsync(null);
        }
        
        /// <remarks/>
        public void GetDocumentMapAsync(object userState) {
            if ((this.onBeginGetDocumentMapDelegate == null)) {
                this.onBeginGetDocumentMapDelegate = new System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.BeginOperationDelegate(this.OnBeginGetDocumentMap);
            }
            if ((this.onEndGetDocumentMapDelegate == null)) {
                this.onEndGetDocumentMapDelegate = new System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.EndOperationDelegate(this.OnEndGetDocumentMap);
            }
            if ((this.onGetDocumentMapCompletedDelegate == null)) {
                this.onGetDocumentMapCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetDocumentMapCompleted);
            }
            base.InvokeAsync(this.onBeginGetDocumentMapDelegate, null, this.onEndGetDocumentMapDelegate, this.onGetDocumentMapCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportExecutionServiceSoap.BeginLoadDrillthroughTarget(string DrillthroughID, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginLoadDrillthroughTarget(DrillthroughID, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ExecutionInfo ReportExecutionServiceSoap.EndLoadDrillthroughTarget(System.IAsyncResult result) {
            return base.Channel.EndLoadDrillthroughTarget(result);
        }
        
        private System.IAsyncResult OnBeginLoadDrillthroughTarget(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string DrillthroughID = ((string)(inValues[0]));
            return ((ReportExecutionServiceSoap)(this)).BeginLoadDrillthroughTarget(DrillthroughID, callback, asyncState);
        }
        
        private object[] OnEndLoadDrillthroughTarget(System.IAsyncResult result) {
            ExecutionInfo retVal = ((ReportExecutionServiceSoap)(this)).EndLoadDrillthroughTarget(result);
            return new object[] {
                    retVal};
        }
        
        private void OnLoadDrillthroughTargetCompleted(object state) {
            if ((this.LoadDrillthroughTargetCompleted != null)) {
                System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.LoadDrillthroughTargetCompleted(this, new LoadDrillthroughTargetCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void LoadDrillthroughTargetAsync(string DrillthroughID) {
            this.LoadDrillthroughTargetAsync(DrillthroughID, null);
        }
        
        /// <remarks/>
        public void LoadDrillthroughTargetAsync(string DrillthroughID, object userState) {
            if ((this.onBeginLoadDrillthroughTargetDelegate == null)) {
                this.onBeginLoadDrillthroughTargetDelegate = new System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.BeginOperationDelegate(this.OnBeginLoadDrillthroughTarget);
            }
            if ((this.onEndLoadDrillthroughTargetDelegate == null)) {
                this.onEndLoadDrillthroughTargetDelegate = new System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.EndOperationDelegate(this.OnEndLoadDrillthroughTarget);
            }
            if ((this.onLoadDrillthroughTargetCompletedDelegate == null)) {
                this.onLoadDrillthroughTargetCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLoadDrillthroughTargetCompleted);
            }
            base.InvokeAsync(this.onBeginLoadDrillthroughTargetDelegate, new object[] {
                        DrillthroughID}, this.onEndLoadDrillthroughTargetDelegate, this.onLoadDrillthroughTargetCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportExecutionServiceSoap.BeginLoadDrillthroughTarget2(string DrillthroughID, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginLoadDrillthroughTarget2(DrillthroughID, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ExecutionInfo2 ReportExecutionServiceSoap.EndLoadDrillthroughTarget2(System.IAsyncResult result) {
            return base.Channel.EndLoadDrillthroughTarget2(result);
        }
        
        private System.IAsyncResult OnBeginLoadDrillthroughTarget2(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string DrillthroughID = ((string)(inValues[0]));
            return ((ReportExecutionServiceSoap)(this)).BeginLoadDrillthroughTarget2(DrillthroughID, callback, asyncState);
        }
        
        private object[] OnEndLoadDrillthroughTarget2(System.IAsyncResult result) {
            ExecutionInfo2 retVal = ((ReportExecutionServiceSoap)(this)).EndLoadDrillthroughTarget2(result);
            return new object[] {
                    retVal};
        }
        
        private void OnLoadDrillthroughTarget2Completed(object state) {
            if ((this.LoadDrillthroughTarget2Completed != null)) {
                System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.LoadDrillthroughTarget2Completed(this, new LoadDrillthroughTarget2CompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void LoadDrillthroughTarget2Async(string DrillthroughID) {
            this.LoadDrillthroughTarget2Async(DrillthroughID, null);
        }
        
        /// <remarks/>
        public void LoadDrillthroughTarget2Async(string DrillthroughID, object userState) {
            if ((this.onBeginLoadDrillthroughTarget2Delegate == null)) {
                this.onBeginLoadDrillthroughTarget2Delegate = new System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.BeginOperationDelegate(this.OnBeginLoadDrillthroughTarget2);
            }
            if ((this.onEndLoadDrillthroughTarget2Delegate == null)) {
                this.onEndLoadDrillthroughTarget2Delegate = new System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.EndOperationDelegate(this.OnEndLoadDrillthroughTarget2);
            }
            if ((this.onLoadDrillthroughTarget2CompletedDelegate == null)) {
                this.onLoadDrillthroughTarget2CompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLoadDrillthroughTarget2Completed);
            }
            base.InvokeAsync(this.onBeginLoadDrillthroughTarget2Delegate, new object[] {
                        DrillthroughID}, this.onEndLoadDrillthroughTarget2Delegate, this.onLoadDrillthroughTarget2CompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportExecutionServiceSoap.BeginToggleItem(string ToggleID, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginToggleItem(ToggleID, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        bool ReportExecutionServiceSoap.EndToggleItem(System.IAsyncResult result) {
            return base.Channel.EndToggleItem(result);
        }
        
        private System.IAsyncResult OnBeginToggleItem(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string ToggleID = ((string)(inValues[0]));
            return ((ReportExecutionServiceSoap)(this)).BeginToggleItem(ToggleID, callback, asyncState);
        }
        
        private object[] OnEndToggleItem(System.IAsyncResult result) {
            bool retVal = ((ReportExecutionServiceSoap)(this)).EndToggleItem(result);
            return new object[] {
                    retVal};
        }
        
        private void OnToggleItemCompleted(object state) {
            if ((this.ToggleItemCompleted != null)) {
                System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.ToggleItemCompleted(this, new ToggleItemCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void ToggleItemAsync(string ToggleID) {
            this.ToggleItemAsync(ToggleID, null);
        }
        
        /// <remarks/>
        public void ToggleItemAsync(string ToggleID, object userState) {
            if ((this.onBeginToggleItemDelegate == null)) {
                this.onBeginToggleItemDelegate = new System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.BeginOperationDelegate(this.OnBeginToggleItem);
            }
            if ((this.onEndToggleItemDelegate == null)) {
                this.onEndToggleItemDelegate = new System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.EndOperationDelegate(this.OnEndToggleItem);
            }
            if ((this.onToggleItemCompletedDelegate == null)) {
                this.onToggleItemCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnToggleItemCompleted);
            }
            base.InvokeAsync(this.onBeginToggleItemDelegate, new object[] {
                        ToggleID}, this.onEndToggleItemDelegate, this.onToggleItemCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportExecutionServiceSoap.BeginNavigateDocumentMap(string DocMapID, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginNavigateDocumentMap(DocMapID, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        int ReportExecutionServiceSoap.EndNavigateDocumentMap(System.IAsyncResult result) {
            return base.Channel.EndNavigateDocumentMap(result);
        }
        
        private System.IAsyncResult OnBeginNavigateDocumentMap(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string DocMapID = ((string)(inValues[0]));
            return ((ReportExecutionServiceSoap)(this)).BeginNavigateDocumentMap(DocMapID, callback, asyncState);
        }
        
        private object[] OnEndNavigateDocumentMap(System.IAsyncResult result) {
            int retVal = ((ReportExecutionServiceSoap)(this)).EndNavigateDocumentMap(result);
            return new object[] {
                    retVal};
        }
        
        private void OnNavigateDocumentMapCompleted(object state) {
            if ((this.NavigateDocumentMapCompleted != null)) {
                System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.NavigateDocumentMapCompleted(this, new NavigateDocumentMapCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void NavigateDocumentMapAsync(string DocMapID) {
            this.NavigateDocumentMapAsync(DocMapID, null);
        }
        
        /// <remarks/>
        public void NavigateDocumentMapAsync(string DocMapID, object userState) {
            if ((this.onBeginNavigateDocumentMapDelegate == null)) {
                this.onBeginNavigateDocumentMapDelegate = new System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.BeginOperationDelegate(this.OnBeginNavigateDocumentMap);
            }
            if ((this.onEndNavigateDocumentMapDelegate == null)) {
                this.onEndNavigateDocumentMapDelegate = new System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.EndOperationDelegate(this.OnEndNavigateDocumentMap);
            }
            if ((this.onNavigateDocumentMapCompletedDelegate == null)) {
                this.onNavigateDocumentMapCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnNavigateDocumentMapCompleted);
            }
            base.InvokeAsync(this.onBeginNavigateDocumentMapDelegate, new object[] {
                        DocMapID}, this.onEndNavigateDocumentMapDelegate, this.onNavigateDocumentMapCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportExecutionServiceSoap.BeginNavigateBookmark(string BookmarkID, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginNavigateBookmark(BookmarkID, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        int ReportExecutionServiceSoap.EndNavigateBookmark(out string UniqueName, System.IAsyncResult result) {
            return base.Channel.EndNavigateBookmark(out UniqueName, result);
        }
        
        private System.IAsyncResult OnBeginNavigateBookmark(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string BookmarkID = ((string)(inValues[0]));
            return ((ReportExecutionServiceSoap)(this)).BeginNavigateBookmark(BookmarkID, callback, asyncState);
        }
        
        private object[] OnEndNavigateBookmark(System.IAsyncResult result) {
            string UniqueName = this.GetDefaultValueForInitialization<string>();
            int retVal = ((ReportExecutionServiceSoap)(this)).EndNavigateBookmark(out UniqueName, result);
            return new object[] {
                    UniqueName,
                    retVal};
        }
        
        private void OnNavigateBookmarkCompleted(object state) {
            if ((this.NavigateBookmarkCompleted != null)) {
                System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.NavigateBookmarkCompleted(this, new NavigateBookmarkCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void NavigateBookmarkAsync(string BookmarkID) {
            this.NavigateBookmarkAsync(BookmarkID, null);
        }
        
        /// <remarks/>
        public void NavigateBookmarkAsync(string BookmarkID, object userState) {
            if ((this.onBeginNavigateBookmarkDelegate == null)) {
                this.onBeginNavigateBookmarkDelegate = new System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.BeginOperationDelegate(this.OnBeginNavigateBookmark);
            }
            if ((this.onEndNavigateBookmarkDelegate == null)) {
                this.onEndNavigateBookmarkDelegate = new System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.EndOperationDelegate(this.OnEndNavigateBookmark);
            }
            if ((this.onNavigateBookmarkCompletedDelegate == null)) {
                this.onNavigateBookmarkCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnNavigateBookmarkCompleted);
            }
            base.InvokeAsync(this.onBeginNavigateBookmarkDelegate, new object[] {
                        BookmarkID}, this.onEndNavigateBookmarkDelegate, this.onNavigateBookmarkCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportExecutionServiceSoap.BeginFindString(int StartPage, int EndPage, string FindValue, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginFindString(StartPage, EndPage, FindValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        int ReportExecutionServiceSoap.EndFindString(System.IAsyncResult result) {
            return base.Channel.EndFindString(result);
        }
        
        private System.IAsyncResult OnBeginFindString(object[] inValues, System.AsyncCallback callback, object asyncState) {
            int StartPage = ((int)(inValues[0]));
            int EndPage = ((int)(inValues[1]));
            string FindValue = ((string)(inValues[2]));
            return ((ReportExecutionServiceSoap)(this)).BeginFindString(StartPage, EndPage, FindValue, callback, asyncState);
        }
        
        private object[] OnEndFindString(System.IAsyncResult result) {
            int retVal = ((ReportExecutionServiceSoap)(this)).EndFindString(result);
            return new object[] {
                    retVal};
        }
        
        private void OnFindStringCompleted(object state) {
            if ((this.FindStringCompleted != null)) {
                System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.FindStringCompleted(this, new FindStringCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void FindStringAsync(int StartPage, int EndPage, string FindValue) {
            this.FindStringAsync(StartPage, EndPage, FindValue, null);
        }
        
        /// <remarks/>
        public void FindStringAsync(int StartPage, int EndPage, string FindValue, object userState) {
            if ((this.onBeginFindStringDelegate == null)) {
                this.onBeginFindStringDelegate = new System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.BeginOperationDelegate(this.OnBeginFindString);
            }
            if ((this.onEndFindStringDelegate == null)) {
                this.onEndFindStringDelegate = new System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.EndOperationDelegate(this.OnEndFindString);
            }
            if ((this.onFindStringCompletedDelegate == null)) {
                this.onFindStringCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnFindStringCompleted);
            }
            base.InvokeAsync(this.onBeginFindStringDelegate, new object[] {
                        StartPage,
                        EndPage,
                        FindValue}, this.onEndFindStringDelegate, this.onFindStringCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportExecutionServiceSoap.BeginSort(string SortItem, SortDirectionEnum Direction, bool Clear, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSort(SortItem, Direction, Clear, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        int ReportExecutionServiceSoap.EndSort(out string ReportItem, out int NumPages, System.IAsyncResult result) {
            return base.Channel.EndSort(out ReportItem, out NumPages, result);
        }
        
        private System.IAsyncResult OnBeginSort(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string SortItem = ((string)(inValues[0]));
            SortDirectionEnum Direction = ((SortDirectionEnum)(inValues[1]));
            bool Clear = ((bool)(inValues[2]));
            return ((ReportExecutionServiceSoap)(this)).BeginSort(SortItem, Direction, Clear, callback, asyncState);
        }
        
        private object[] OnEndSort(System.IAsyncResult result) {
            string ReportItem = this.GetDefaultValueForInitialization<string>();
            int NumPages = this.GetDefaultValueForInitialization<int>();
            int retVal = ((ReportExecutionServiceSoap)(this)).EndSort(out ReportItem, out NumPages, result);
            return new object[] {
                    ReportItem,
                    NumPages,
                    retVal};
        }
        
        private void OnSortCompleted(object state) {
            if ((this.SortCompleted != null)) {
                System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.SortCompleted(this, new SortCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void SortAsync(string SortItem, SortDirectionEnum Direction, bool Clear) {
            this.SortAsync(SortItem, Direction, Clear, null);
        }
        
        /// <remarks/>
        public void SortAsync(string SortItem, SortDirectionEnum Direction, bool Clear, object userState) {
            if ((this.onBeginSortDelegate == null)) {
                this.onBeginSortDelegate = new System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.BeginOperationDelegate(this.OnBeginSort);
            }
            if ((this.onEndSortDelegate == null)) {
                this.onEndSortDelegate = new System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.EndOperationDelegate(this.OnEndSort);
            }
            if ((this.onSortCompletedDelegate == null)) {
                this.onSortCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSortCompleted);
            }
            base.InvokeAsync(this.onBeginSortDelegate, new object[] {
                        SortItem,
                        Direction,
                        Clear}, this.onEndSortDelegate, this.onSortCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportExecutionServiceSoap.BeginSort2(string SortItem, SortDirectionEnum Direction, bool Clear, PageCountMode PaginationMode, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSort2(SortItem, Direction, Clear, PaginationMode, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        int ReportExecutionServiceSoap.EndSort2(out string ReportItem, out ExecutionInfo2 ExecutionInfo, System.IAsyncResult result) {
            return base.Channel.EndSort2(out ReportItem, out ExecutionInfo, result);
        }
        
        private System.IAsyncResult OnBeginSort2(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string SortItem = ((string)(inValues[0]));
            SortDirectionEnum Direction = ((SortDirectionEnum)(inValues[1]));
            bool Clear = ((bool)(inValues[2]));
            PageCountMode PaginationMode = ((PageCountMode)(inValues[3]));
            return ((ReportExecutionServiceSoap)(this)).BeginSort2(SortItem, Direction, Clear, PaginationMode, callback, asyncState);
        }
        
        private object[] OnEndSort2(System.IAsyncResult result) {
            string ReportItem = this.GetDefaultValueForInitialization<string>();
            ExecutionInfo2 ExecutionInfo = this.GetDefaultValueForInitialization<ExecutionInfo2>();
            int retVal = ((ReportExecutionServiceSoap)(this)).EndSort2(out ReportItem, out ExecutionInfo, result);
            return new object[] {
                    ReportItem,
                    ExecutionInfo,
                    retVal};
        }
        
        private void OnSort2Completed(object state) {
            if ((this.Sort2Completed != null)) {
                System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.Sort2Completed(this, new Sort2CompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void Sort2Async(string SortItem, SortDirectionEnum Direction, bool Clear, PageCountMode PaginationMode) {
            this.Sort2Async(SortItem, Direction, Clear, PaginationMode, null);
        }
        
        /// <remarks/>
        public void Sort2Async(string SortItem, SortDirectionEnum Direction, bool Clear, PageCountMode PaginationMode, object userState) {
            if ((this.onBeginSort2Delegate == null)) {
                this.onBeginSort2Delegate = new System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.BeginOperationDelegate(this.OnBeginSort2);
            }
            if ((this.onEndSort2Delegate == null)) {
                this.onEndSort2Delegate = new System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.EndOperationDelegate(this.OnEndSort2);
            }
            if ((this.onSort2CompletedDelegate == null)) {
                this.onSort2CompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSort2Completed);
            }
            base.InvokeAsync(this.onBeginSort2Delegate, new object[] {
                        SortItem,
                        Direction,
                        Clear,
                        PaginationMode}, this.onEndSort2Delegate, this.onSort2CompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportExecutionServiceSoap.BeginGetRenderResource(GetRenderResourceRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetRenderResource(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginGetRenderResource(string Format, string DeviceInfo, System.AsyncCallback callback, object asyncState) {
            GetRenderResourceRequest inValue = new GetRenderResourceRequest();
            inValue.Format = Format;
            inValue.DeviceInfo = DeviceInfo;
            return ((ReportExecutionServiceSoap)(this)).BeginGetRenderResource(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetRenderResourceResponse ReportExecutionServiceSoap.EndGetRenderResource(System.IAsyncResult result) {
            return base.Channel.EndGetRenderResource(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private byte[] EndGetRenderResource(System.IAsyncResult result, out string MimeType) {
            GetRenderResourceResponse retVal = ((ReportExecutionServiceSoap)(this)).EndGetRenderResource(result);
            MimeType = retVal.MimeType;
            return retVal.Result;
        }
        
        private System.IAsyncResult OnBeginGetRenderResource(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string Format = ((string)(inValues[0]));
            string DeviceInfo = ((string)(inValues[1]));
            return this.BeginGetRenderResource(Format, DeviceInfo, callback, asyncState);
        }
        
        private object[] OnEndGetRenderResource(System.IAsyncResult result) {
            string MimeType = this.GetDefaultValueForInitialization<string>();
            byte[] retVal = this.EndGetRenderResource(result, out MimeType);
            return new object[] {
                    MimeType,
                    retVal};
        }
        
        private void OnGetRenderResourceCompleted(object state) {
            if ((this.GetRenderResourceCompleted != null)) {
                System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.GetRenderResourceCompleted(this, new GetRenderResourceCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void GetRenderResourceAsync(string Format, string DeviceInfo) {
            this.GetRenderResourceAsync(Format, DeviceInfo, null);
        }
        
        /// <remarks/>
        public void GetRenderResourceAsync(string Format, string DeviceInfo, object userState) {
            if ((this.onBeginGetRenderResourceDelegate == null)) {
                this.onBeginGetRenderResourceDelegate = new System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.BeginOperationDelegate(this.OnBeginGetRenderResource);
            }
            if ((this.onEndGetRenderResourceDelegate == null)) {
                this.onEndGetRenderResourceDelegate = new System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.EndOperationDelegate(this.OnEndGetRenderResource);
            }
            if ((this.onGetRenderResourceCompletedDelegate == null)) {
                this.onGetRenderResourceCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetRenderResourceCompleted);
            }
            base.InvokeAsync(this.onBeginGetRenderResourceDelegate, new object[] {
                        Format,
                        DeviceInfo}, this.onEndGetRenderResourceDelegate, this.onGetRenderResourceCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportExecutionServiceSoap.BeginListRenderingExtensions(System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginListRenderingExtensions(callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        Extension[] ReportExecutionServiceSoap.EndListRenderingExtensions(System.IAsyncResult result) {
            return base.Channel.EndListRenderingExtensions(result);
        }
        
        private System.IAsyncResult OnBeginListRenderingExtensions(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return ((ReportExecutionServiceSoap)(this)).BeginListRenderingExtensions(callback, asyncState);
        }
        
        private object[] OnEndListRenderingExtensions(System.IAsyncResult result) {
            Extension[] retVal = ((ReportExecutionServiceSoap)(this)).EndListRenderingExtensions(result);
            return new object[] {
                    retVal};
        }
        
        private void OnListRenderingExtensionsCompleted(object state) {
            if ((this.ListRenderingExtensionsCompleted != null)) {
                System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.ListRenderingExtensionsCompleted(this, new ListRenderingExtensionsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void ListRenderingExtensionsAsync() {
            this.ListRenderingExtensionsAsync(null);
        }
        
        /// <remarks/>
        public void ListRenderingExtensionsAsync(object userState) {
            if ((this.onBeginListRenderingExtensionsDelegate == null)) {
                this.onBeginListRenderingExtensionsDelegate = new System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.BeginOperationDelegate(this.OnBeginListRenderingExtensions);
            }
            if ((this.onEndListRenderingExtensionsDelegate == null)) {
                this.onEndListRenderingExtensionsDelegate = new System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.EndOperationDelegate(this.OnEndListRenderingExtensions);
            }
            if ((this.onListRenderingExtensionsCompletedDelegate == null)) {
                this.onListRenderingExtensionsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnListRenderingExtensionsCompleted);
            }
            base.InvokeAsync(this.onBeginListRenderingExtensionsDelegate, null, this.onEndListRenderingExtensionsDelegate, this.onListRenderingExtensionsCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportExecutionServiceSoap.BeginLogonUser(string userName, string password, string authority, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginLogonUser(userName, password, authority, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void ReportExecutionServiceSoap.EndLogonUser(System.IAsyncResult result) {
            base.Channel.EndLogonUser(result);
        }
        
        private System.IAsyncResult OnBeginLogonUser(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string userName = ((string)(inValues[0]));
            string password = ((string)(inValues[1]));
            string authority = ((string)(inValues[2]));
            return ((ReportExecutionServiceSoap)(this)).BeginLogonUser(userName, password, authority, callback, asyncState);
        }
        
        private object[] OnEndLogonUser(System.IAsyncResult result) {
            ((ReportExecutionServiceSoap)(this)).EndLogonUser(result);
            return null;
        }
        
        private void OnLogonUserCompleted(object state) {
            if ((this.LogonUserCompleted != null)) {
                System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.LogonUserCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void LogonUserAsync(string userName, string password, string authority) {
            this.LogonUserAsync(userName, password, authority, null);
        }
        
        /// <remarks/>
        public void LogonUserAsync(string userName, string password, string authority, object userState) {
            if ((this.onBeginLogonUserDelegate == null)) {
                this.onBeginLogonUserDelegate = new System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.BeginOperationDelegate(this.OnBeginLogonUser);
            }
            if ((this.onEndLogonUserDelegate == null)) {
                this.onEndLogonUserDelegate = new System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.EndOperationDelegate(this.OnEndLogonUser);
            }
            if ((this.onLogonUserCompletedDelegate == null)) {
                this.onLogonUserCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLogonUserCompleted);
            }
            base.InvokeAsync(this.onBeginLogonUserDelegate, new object[] {
                        userName,
                        password,
                        authority}, this.onEndLogonUserDelegate, this.onLogonUserCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportExecutionServiceSoap.BeginLogoff(System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginLogoff(callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void ReportExecutionServiceSoap.EndLogoff(System.IAsyncResult result) {
            base.Channel.EndLogoff(result);
        }
        
        private System.IAsyncResult OnBeginLogoff(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return ((ReportExecutionServiceSoap)(this)).BeginLogoff(callback, asyncState);
        }
        
        private object[] OnEndLogoff(System.IAsyncResult result) {
            ((ReportExecutionServiceSoap)(this)).EndLogoff(result);
            return null;
        }
        
        private void OnLogoffCompleted(object state) {
            if ((this.LogoffCompleted != null)) {
                System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.LogoffCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void LogoffAsync() {
            this.LogoffAsync(null);
        }
        
        /// <remarks/>
        public void LogoffAsync(object userState) {
            if ((this.onBeginLogoffDelegate == null)) {
                this.onBeginLogoffDelegate = new System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.BeginOperationDelegate(this.OnBeginLogoff);
            }
            if ((this.onEndLogoffDelegate == null)) {
                this.onEndLogoffDelegate = new System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.EndOperationDelegate(this.OnEndLogoff);
            }
            if ((this.onLogoffCompletedDelegate == null)) {
                this.onLogoffCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLogoffCompleted);
            }
            base.InvokeAsync(this.onBeginLogoffDelegate, null, this.onEndLogoffDelegate, this.onLogoffCompletedDelegate, userState);
        }
        
        private System.IAsyncResult OnBeginOpen(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return ((System.ServiceModel.ICommunicationObject)(this)).BeginOpen(callback, asyncState);
        }
        
        private object[] OnEndOpen(System.IAsyncResult result) {
            ((System.ServiceModel.ICommunicationObject)(this)).EndOpen(result);
            return null;
        }
        
        private void OnOpenCompleted(object state) {
            if ((this.OpenCompleted != null)) {
                System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.OpenCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void OpenAsync() {
            this.OpenAsync(null);
        }
        
        /// <remarks/>
        public void OpenAsync(object userState) {
            if ((this.onBeginOpenDelegate == null)) {
                this.onBeginOpenDelegate = new System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.BeginOperationDelegate(this.OnBeginOpen);
            }
            if ((this.onEndOpenDelegate == null)) {
                this.onEndOpenDelegate = new System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.EndOperationDelegate(this.OnEndOpen);
            }
            if ((this.onOpenCompletedDelegate == null)) {
                this.onOpenCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnOpenCompleted);
            }
            base.InvokeAsync(this.onBeginOpenDelegate, null, this.onEndOpenDelegate, this.onOpenCompletedDelegate, userState);
        }
        
        private System.IAsyncResult OnBeginClose(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return ((System.ServiceModel.ICommunicationObject)(this)).BeginClose(callback, asyncState);
        }
        
        private object[] OnEndClose(System.IAsyncResult result) {
            ((System.ServiceModel.ICommunicationObject)(this)).EndClose(result);
            return null;
        }
        
        private void OnCloseCompleted(object state) {
            if ((this.CloseCompleted != null)) {
                System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.CloseCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void CloseAsync() {
            this.CloseAsync(null);
        }
        
        /// <remarks/>
        public void CloseAsync(object userState) {
            if ((this.onBeginCloseDelegate == null)) {
                this.onBeginCloseDelegate = new System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.BeginOperationDelegate(this.OnBeginClose);
            }
            if ((this.onEndCloseDelegate == null)) {
                this.onEndCloseDelegate = new System.ServiceModel.ClientBase<ReportExecutionServiceSoap>.EndOperationDelegate(this.OnEndClose);
            }
            if ((this.onCloseCompletedDelegate == null)) {
                this.onCloseCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCloseCompleted);
            }
            base.InvokeAsync(this.onBeginCloseDelegate, null, this.onEndCloseDelegate, this.onCloseCompletedDelegate, userState);
        }
        
        protected override ReportExecutionServiceSoap CreateChannel() {
            return new ReportExecutionServiceSoapClientChannel(this);
        }
        
        private class ReportExecutionServiceSoapClientChannel : ChannelBase<ReportExecutionServiceSoap>, ReportExecutionServiceSoap {
            
            public ReportExecutionServiceSoapClientChannel(System.ServiceModel.ClientBase<ReportExecutionServiceSoap> client) : 
                    base(client) {
            }
            
            public System.IAsyncResult BeginListSecureMethods(System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[0];
                System.IAsyncResult _result = base.BeginInvoke("ListSecureMethods", _args, callback, asyncState);
                return _result;
            }
            
            public string[] EndListSecureMethods(System.IAsyncResult result) {
                object[] _args = new object[0];
                string[] _result = ((string[])(base.EndInvoke("ListSecureMethods", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginLoadReport(string Report, string HistoryID, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[2];
                _args[0] = Report;
                _args[1] = HistoryID;
                System.IAsyncResult _result = base.BeginInvoke("LoadReport", _args, callback, asyncState);
                return _result;
            }
            
            public ExecutionInfo EndLoadReport(System.IAsyncResult result) {
                object[] _args = new object[0];
                ExecutionInfo _result = ((ExecutionInfo)(base.EndInvoke("LoadReport", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginLoadReport2(string Report, string HistoryID, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[2];
                _args[0] = Report;
                _args[1] = HistoryID;
                System.IAsyncResult _result = base.BeginInvoke("LoadReport2", _args, callback, asyncState);
                return _result;
            }
            
            public ExecutionInfo2 EndLoadReport2(System.IAsyncResult result) {
                object[] _args = new object[0];
                ExecutionInfo2 _result = ((ExecutionInfo2)(base.EndInvoke("LoadReport2", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginLoadReportDefinition(LoadReportDefinitionRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("LoadReportDefinition", _args, callback, asyncState);
                return _result;
            }
            
            public LoadReportDefinitionResponse EndLoadReportDefinition(System.IAsyncResult result) {
                object[] _args = new object[0];
                LoadReportDefinitionResponse _result = ((LoadReportDefinitionResponse)(base.EndInvoke("LoadReportDefinition", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginLoadReportDefinition2(LoadReportDefinition2Request request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("LoadReportDefinition2", _args, callback, asyncState);
                return _result;
            }
            
            public LoadReportDefinition2Response EndLoadReportDefinition2(System.IAsyncResult result) {
                object[] _args = new object[0];
                LoadReportDefinition2Response _result = ((LoadReportDefinition2Response)(base.EndInvoke("LoadReportDefinition2", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginSetExecutionCredentials(DataSourceCredentials[] Credentials, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = Credentials;
                System.IAsyncResult _result = base.BeginInvoke("SetExecutionCredentials", _args, callback, asyncState);
                return _result;
            }
            
            public ExecutionInfo EndSetExecutionCredentials(System.IAsyncResult result) {
                object[] _args = new object[0];
                ExecutionInfo _result = ((ExecutionInfo)(base.EndInvoke("SetExecutionCredentials", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginSetExecutionCredentials2(DataSourceCredentials[] Credentials, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = Credentials;
                System.IAsyncResult _result = base.BeginInvoke("SetExecutionCredentials2", _args, callback, asyncState);
                return _result;
            }
            
            public ExecutionInfo2 EndSetExecutionCredentials2(System.IAsyncResult result) {
                object[] _args = new object[0];
                ExecutionInfo2 _result = ((ExecutionInfo2)(base.EndInvoke("SetExecutionCredentials2", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginSetExecutionParameters(ParameterValue[] Parameters, string ParameterLanguage, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[2];
                _args[0] = Parameters;
                _args[1] = ParameterLanguage;
                System.IAsyncResult _result = base.BeginInvoke("SetExecutionParameters", _args, callback, asyncState);
                return _result;
            }
            
            public ExecutionInfo EndSetExecutionParameters(System.IAsyncResult result) {
                object[] _args = new object[0];
                ExecutionInfo _result = ((ExecutionInfo)(base.EndInvoke("SetExecutionParameters", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginSetExecutionParameters2(ParameterValue[] Parameters, string ParameterLanguage, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[2];
                _args[0] = Parameters;
                _args[1] = ParameterLanguage;
                System.IAsyncResult _result = base.BeginInvoke("SetExecutionParameters2", _args, callback, asyncState);
                return _result;
            }
            
            public ExecutionInfo2 EndSetExecutionParameters2(System.IAsyncResult result) {
                object[] _args = new object[0];
                ExecutionInfo2 _result = ((ExecutionInfo2)(base.EndInvoke("SetExecutionParameters2", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginResetExecution(System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[0];
                System.IAsyncResult _result = base.BeginInvoke("ResetExecution", _args, callback, asyncState);
                return _result;
            }
            
            public ExecutionInfo EndResetExecution(System.IAsyncResult result) {
                object[] _args = new object[0];
                ExecutionInfo _result = ((ExecutionInfo)(base.EndInvoke("ResetExecution", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginResetExecution2(System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[0];
                System.IAsyncResult _result = base.BeginInvoke("ResetExecution2", _args, callback, asyncState);
                return _result;
            }
            
            public ExecutionInfo2 EndResetExecution2(System.IAsyncResult result) {
                object[] _args = new object[0];
                ExecutionInfo2 _result = ((ExecutionInfo2)(base.EndInvoke("ResetExecution2", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginRender(RenderRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("Render", _args, callback, asyncState);
                return _result;
            }
            
            public RenderResponse EndRender(System.IAsyncResult result) {
                object[] _args = new object[0];
                RenderResponse _result = ((RenderResponse)(base.EndInvoke("Render", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginRender2(Render2Request request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("Render2", _args, callback, asyncState);
                return _result;
            }
            
            public Render2Response EndRender2(System.IAsyncResult result) {
                object[] _args = new object[0];
                Render2Response _result = ((Render2Response)(base.EndInvoke("Render2", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginRenderStream(RenderStreamRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("RenderStream", _args, callback, asyncState);
                return _result;
            }
            
            public RenderStreamResponse EndRenderStream(System.IAsyncResult result) {
                object[] _args = new object[0];
                RenderStreamResponse _result = ((RenderStreamResponse)(base.EndInvoke("RenderStream", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginGetExecutionInfo(System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[0];
                System.IAsyncResult _result = base.BeginInvoke("GetExecutionInfo", _args, callback, asyncState);
                return _result;
            }
            
            public ExecutionInfo EndGetExecutionInfo(System.IAsyncResult result) {
                object[] _args = new object[0];
                ExecutionInfo _result = ((ExecutionInfo)(base.EndInvoke("GetExecutionInfo", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginGetExecutionInfo2(System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[0];
                System.IAsyncResult _result = base.BeginInvoke("GetExecutionInfo2", _args, callback, asyncState);
                return _result;
            }
            
            public ExecutionInfo2 EndGetExecutionInfo2(System.IAsyncResult result) {
                object[] _args = new object[0];
                ExecutionInfo2 _result = ((ExecutionInfo2)(base.EndInvoke("GetExecutionInfo2", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginGetDocumentMap(System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[0];
                System.IAsyncResult _result = base.BeginInvoke("GetDocumentMap", _args, callback, asyncState);
                return _result;
            }
            
            public DocumentMapNode EndGetDocumentMap(System.IAsyncResult result) {
                object[] _args = new object[0];
                DocumentMapNode _result = ((DocumentMapNode)(base.EndInvoke("GetDocumentMap", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginLoadDrillthroughTarget(string DrillthroughID, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = DrillthroughID;
                System.IAsyncResult _result = base.BeginInvoke("LoadDrillthroughTarget", _args, callback, asyncState);
                return _result;
            }
            
            public ExecutionInfo EndLoadDrillthroughTarget(System.IAsyncResult result) {
                object[] _args = new object[0];
                ExecutionInfo _result = ((ExecutionInfo)(base.EndInvoke("LoadDrillthroughTarget", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginLoadDrillthroughTarget2(string DrillthroughID, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = DrillthroughID;
                System.IAsyncResult _result = base.BeginInvoke("LoadDrillthroughTarget2", _args, callback, asyncState);
                return _result;
            }
            
            public ExecutionInfo2 EndLoadDrillthroughTarget2(System.IAsyncResult result) {
                object[] _args = new object[0];
                ExecutionInfo2 _result = ((ExecutionInfo2)(base.EndInvoke("LoadDrillthroughTarget2", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginToggleItem(string ToggleID, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = ToggleID;
                System.IAsyncResult _result = base.BeginInvoke("ToggleItem", _args, callback, asyncState);
                return _result;
            }
            
            public bool EndToggleItem(System.IAsyncResult result) {
                object[] _args = new object[0];
                bool _result = ((bool)(base.EndInvoke("ToggleItem", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginNavigateDocumentMap(string DocMapID, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = DocMapID;
                System.IAsyncResult _result = base.BeginInvoke("NavigateDocumentMap", _args, callback, asyncState);
                return _result;
            }
            
            public int EndNavigateDocumentMap(System.IAsyncResult result) {
                object[] _args = new object[0];
                int _result = ((int)(base.EndInvoke("NavigateDocumentMap", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginNavigateBookmark(string BookmarkID, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = BookmarkID;
                System.IAsyncResult _result = base.BeginInvoke("NavigateBookmark", _args, callback, asyncState);
                return _result;
            }
            
            public int EndNavigateBookmark(out string UniqueName, System.IAsyncResult result) {
                object[] _args = new object[1];
                int _result = ((int)(base.EndInvoke("NavigateBookmark", _args, result)));
                UniqueName = ((string)(_args[0]));
                return _result;
            }
            
            public System.IAsyncResult BeginFindString(int StartPage, int EndPage, string FindValue, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[3];
                _args[0] = StartPage;
                _args[1] = EndPage;
                _args[2] = FindValue;
                System.IAsyncResult _result = base.BeginInvoke("FindString", _args, callback, asyncState);
                return _result;
            }
            
            public int EndFindString(System.IAsyncResult result) {
                object[] _args = new object[0];
                int _result = ((int)(base.EndInvoke("FindString", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginSort(string SortItem, SortDirectionEnum Direction, bool Clear, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[3];
                _args[0] = SortItem;
                _args[1] = Direction;
                _args[2] = Clear;
                System.IAsyncResult _result = base.BeginInvoke("Sort", _args, callback, asyncState);
                return _result;
            }
            
            public int EndSort(out string ReportItem, out int NumPages, System.IAsyncResult result) {
                object[] _args = new object[2];
                int _result = ((int)(base.EndInvoke("Sort", _args, result)));
                ReportItem = ((string)(_args[0]));
                NumPages = ((int)(_args[1]));
                return _result;
            }
            
            public System.IAsyncResult BeginSort2(string SortItem, SortDirectionEnum Direction, bool Clear, PageCountMode PaginationMode, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[4];
                _args[0] = SortItem;
                _args[1] = Direction;
                _args[2] = Clear;
                _args[3] = PaginationMode;
                System.IAsyncResult _result = base.BeginInvoke("Sort2", _args, callback, asyncState);
                return _result;
            }
            
            public int EndSort2(out string ReportItem, out ExecutionInfo2 ExecutionInfo, System.IAsyncResult result) {
                object[] _args = new object[2];
                int _result = ((int)(base.EndInvoke("Sort2", _args, result)));
                ReportItem = ((string)(_args[0]));
                ExecutionInfo = ((ExecutionInfo2)(_args[1]));
                return _result;
            }
            
            public System.IAsyncResult BeginGetRenderResource(GetRenderResourceRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("GetRenderResource", _args, callback, asyncState);
                return _result;
            }
            
            public GetRenderResourceResponse EndGetRenderResource(System.IAsyncResult result) {
                object[] _args = new object[0];
                GetRenderResourceResponse _result = ((GetRenderResourceResponse)(base.EndInvoke("GetRenderResource", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginListRenderingExtensions(System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[0];
                System.IAsyncResult _result = base.BeginInvoke("ListRenderingExtensions", _args, callback, asyncState);
                return _result;
            }
            
            public Extension[] EndListRenderingExtensions(System.IAsyncResult result) {
                object[] _args = new object[0];
                Extension[] _result = ((Extension[])(base.EndInvoke("ListRenderingExtensions", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginLogonUser(string userName, string password, string authority, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[3];
                _args[0] = userName;
                _args[1] = password;
                _args[2] = authority;
                System.IAsyncResult _result = base.BeginInvoke("LogonUser", _args, callback, asyncState);
                return _result;
            }
            
            public void EndLogonUser(System.IAsyncResult result) {
                object[] _args = new object[0];
                base.EndInvoke("LogonUser", _args, result);
            }
            
            public System.IAsyncResult BeginLogoff(System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[0];
                System.IAsyncResult _result = base.BeginInvoke("Logoff", _args, callback, asyncState);
                return _result;
            }
            
            public void EndLogoff(System.IAsyncResult result) {
                object[] _args = new object[0];
                base.EndInvoke("Logoff", _args, result);
            }
        }
    }
}
