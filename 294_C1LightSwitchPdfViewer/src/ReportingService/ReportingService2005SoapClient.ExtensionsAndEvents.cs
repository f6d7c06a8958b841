namespace C1.LightSwitch.PdfViewer.ReportingService {
    using System;
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System.ComponentModel;
    
    
    public partial class ReportingService2005SoapClient : System.ServiceModel.ClientBase<C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap>, C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap {
        
        private void OnGetDataDrivenSubscriptionPropertiesCompleted(object state) {
            if ((this.gg != null)) {
                System.ServiceModel.ClientBase<C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap>.InvokeAsyncCompletedEventArgs)(state));
                this.gg(this, new GetDataDrivenSubscriptionPropertiesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetDataDrivenSubscriptionPropertiesAsync(string DataDrivenSubscriptionID) {
            this.GetDataDrivenSubscriptionPropertiesAsync(DataDrivenSubscriptionID, null);
        }
        
        public void GetDataDrivenSubscriptionPropertiesAsync(string DataDrivenSubscriptionID, object userState) {
            if ((this.onBeginGetDataDrivenSubscriptionPropertiesDelegate == null)) {
                this.onBeginGetDataDrivenSubscriptionPropertiesDelegate = new System.ServiceModel.ClientBase<C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap>.BeginOperationDelegate(this.OnBeginGetDataDrivenSubscriptionProperties);
            }
            if ((this.onEndGetDataDrivenSubscriptionPropertiesDelegate == null)) {
                this.onEndGetDataDrivenSubscriptionPropertiesDelegate = new System.ServiceModel.ClientBase<C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap>.EndOperationDelegate(this.OnEndGetDataDrivenSubscriptionProperties);
            }
            if ((this.onGetDataDrivenSubscriptionPropertiesCompletedDelegate == null)) {
                this.onGetDataDrivenSubscriptionPropertiesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetDataDrivenSubscriptionPropertiesCompleted);
            }
            base.InvokeAsync(this.onBeginGetDataDrivenSubscriptionPropertiesDelegate, new object[] {
                        DataDrivenSubscriptionID}, this.onEndGetDataDrivenSubscriptionPropertiesDelegate, this.onGetDataDrivenSubscriptionPropertiesCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap.BeginDeleteSubscription(string SubscriptionID, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginDeleteSubscription(SubscriptionID, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap.EndDeleteSubscription(System.IAsyncResult result) {
            base.Channel.EndDeleteSubscription(result);
        }
        
        private System.IAsyncResult OnBeginDeleteSubscription(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string SubscriptionID = ((string)(inValues[0]));
            return ((C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap)(this)).BeginDeleteSubscription(SubscriptionID, callback, asyncState);
        }
        
        private object[] OnEndDeleteSubscription(System.IAsyncResult result) {
            ((C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap)(this)).EndDeleteSubscription(result);
            return null;
        }
        
        private void OnDeleteSubscriptionCompleted(object state) {
            if ((this.gh != null)) {
                System.ServiceModel.ClientBase<C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap>.InvokeAsyncCompletedEventArgs)(state));
                this.gh(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void DeleteSubscriptionAsync(string SubscriptionID) {
            this.DeleteSubscriptionAsync(SubscriptionID, null);
        }
        
        public void DeleteSubscriptionAsync(string SubscriptionID, object userState) {
            if ((this.onBeginDeleteSubscriptionDelegate == null)) {
                this.onBeginDeleteSubscriptionDelegate = new System.ServiceModel.ClientBase<C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap>.BeginOperationDelegate(this.OnBeginDeleteSubscription);
            }
            if ((this.onEndDeleteSubscriptionDelegate == null)) {
                this.onEndDeleteSubscriptionDelegate = new System.ServiceModel.ClientBase<C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap>.EndOperationDelegate(this.OnEndDeleteSubscription);
            }
            if ((this.onDeleteSubscriptionCompletedDelegate == null)) {
                this.onDeleteSubscriptionCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnDeleteSubscriptionCompleted);
            }
            base.InvokeAsync(this.onBeginDeleteSubscriptionDelegate, new object[] {
                        SubscriptionID}, this.onEndDeleteSubscriptionDelegate, this.onDeleteSubscriptionCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap.BeginPrepareQuery(DataSource DataSource, DataSetDefinition DataSet, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginPrepareQuery(DataSource, DataSet, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        C1.LightSwitch.PdfViewer.ReportingService.DataSetDefinition C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap.EndPrepareQuery(out bool Changed, out string[] ParameterNames, System.IAsyncResult result) {
            return base.Channel.EndPrepareQuery(out Changed, out ParameterNames, result);
        }
        
        private System.IAsyncResult OnBeginPrepareQuery(object[] inValues, System.AsyncCallback callback, object asyncState) {
            C1.LightSwitch.PdfViewer.ReportingService.DataSource DataSource = ((C1.LightSwitch.PdfViewer.ReportingService.DataSource)(inValues[0]));
            C1.LightSwitch.PdfViewer.ReportingService.DataSetDefinition DataSet = ((C1.LightSwitch.PdfViewer.ReportingService.DataSetDefinition)(inValues[1]));
            return ((C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap)(this)).BeginPrepareQuery(DataSource, DataSet, callback, asyncState);
        }
        
        private object[] OnEndPrepareQuery(System.IAsyncResult result) {
            bool ChangedResult = base.GetDefaultValueForInitialization<bool>();
            string[] ParameterNamesResult = base.GetDefaultValueForInitialization<string[]>();
            C1.LightSwitch.PdfViewer.ReportingService.DataSetDefinition retVal = ((C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap)(this)).EndPrepareQuery(out ChangedResult, out ParameterNamesResult, result);
            return new object[] {
                    ChangedResult,
                    ParameterNamesResult,
                    retVal};
        }
        
        private void OnPrepareQueryCompleted(object state) {
            if ((this.gi != null)) {
                System.ServiceModel.ClientBase<C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap>.InvokeAsyncCompletedEventArgs)(state));
                this.gi(this, new PrepareQueryCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void PrepareQueryAsync(C1.LightSwitch.PdfViewer.ReportingService.DataSource DataSource, C1.LightSwitch.PdfViewer.ReportingService.DataSetDefinition DataSet) {
            this.PrepareQueryAsync(DataSource, DataSet, null);
        }
        
        public void PrepareQueryAsync(C1.LightSwitch.PdfViewer.ReportingService.DataSource DataSource, C1.LightSwitch.PdfViewer.ReportingService.DataSetDefinition DataSet, object userState) {
            if ((this.onBeginPrepareQueryDelegate == null)) {
                this.onBeginPrepareQueryDelegate = new System.ServiceModel.ClientBase<C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap>.BeginOperationDelegate(this.OnBeginPrepareQuery);
            }
            if ((this.onEndPrepareQueryDelegate == null)) {
                this.onEndPrepareQueryDelegate = new System.ServiceModel.ClientBase<C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap>.EndOperationDelegate(this.OnEndPrepareQuery);
            }
            if ((this.onPrepareQueryCompletedDelegate == null)) {
                this.onPrepareQueryCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnPrepareQueryCompleted);
            }
            base.InvokeAsync(this.onBeginPrepareQueryDelegate, new object[] {
                        DataSource,
                        DataSet}, this.onEndPrepareQueryDelegate, this.onPrepareQueryCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap.BeginGetExtensionSettings(string Extension, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetExtensionSettings(Extension, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        C1.LightSwitch.PdfViewer.ReportingService.ExtensionParameter[] C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap.EndGetExtensionSettings(System.IAsyncResult result) {
            return base.Channel.EndGetExtensionSettings(result);
        }
        
        private System.IAsyncResult OnBeginGetExtensionSettings(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string Extension = ((string)(inValues[0]));
            return ((C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap)(this)).BeginGetExtensionSettings(Extension, callback, asyncState);
        }
        
        private object[] OnEndGetExtensionSettings(System.IAsyncResult result) {
            C1.LightSwitch.PdfViewer.ReportingService.ExtensionParameter[] retVal = ((C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap)(this)).EndGetExtensionSettings(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetExtensionSettingsCompleted(object state) {
            if ((this.gj != null)) {
                System.ServiceModel.ClientBase<C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap>.InvokeAsyncCompletedEventArgs)(state));
                this.gj(this, new GetExtensionSettingsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetExtensionSettingsAsync(string Extension) {
            this.GetExtensionSettingsAsync(Extension, null);
        }
        
        public void GetExtensionSettingsAsync(string Extension, object userState) {
            if ((this.onBeginGetExtensionSettingsDelegate == null)) {
                this.onBeginGetExtensionSettingsDelegate = new System.ServiceModel.ClientBase<C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap>.BeginOperationDelegate(this.OnBeginGetExtensionSettings);
            }
            if ((this.onEndGetExtensionSettingsDelegate == null)) {
                this.onEndGetExtensionSettingsDelegate = new System.ServiceModel.ClientBase<C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap>.EndOperationDelegate(this.OnEndGetExtensionSettings);
            }
            if ((this.onGetExtensionSettingsCompletedDelegate == null)) {
                this.onGetExtensionSettingsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetExtensionSettingsCompleted);
            }
            base.InvokeAsync(this.onBeginGetExtensionSettingsDelegate, new object[] {
                        Extension}, this.onEndGetExtensionSettingsDelegate, this.onGetExtensionSettingsCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap.BeginValidateExtensionSettings(string Extension, C1.LightSwitch.PdfViewer.ReportingService.ParameterValueOrFieldReference[] ParameterValues, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginValidateExtensionSettings(Extension, ParameterValues, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        C1.LightSwitch.PdfViewer.ReportingService.ExtensionParameter[] C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap.EndValidateExtensionSettings(System.IAsyncResult result) {
            return base.Channel.EndValidateExtensionSettings(result);
        }
        
        private System.IAsyncResult OnBeginValidateExtensionSettings(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string Extension = ((string)(inValues[0]));
            C1.LightSwitch.PdfViewer.ReportingService.ParameterValueOrFieldReference[] ParameterValues = ((C1.LightSwitch.PdfViewer.ReportingService.ParameterValueOrFieldReference[])(inValues[1]));
            return ((C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap)(this)).BeginValidateExtensionSettings(Extension, ParameterValues, callback, asyncState);
        }
        
        private object[] OnEndValidateExtensionSettings(System.IAsyncResult result) {
            C1.LightSwitch.PdfViewer.ReportingService.ExtensionParameter[] retVal = ((C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap)(this)).EndValidateExtensionSettings(result);
            return new object[] {
                    retVal};
        }
        
        private void OnValidateExtensionSettingsCompleted(object state) {
            if ((this.gk != null)) {
                System.ServiceModel.ClientBase<C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap>.InvokeAsyncCompletedEventArgs)(state));
                this.gk(this, new ValidateExtensionSettingsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void ValidateExtensionSettingsAsync(string Extension, C1.LightSwitch.PdfViewer.ReportingService.ParameterValueOrFieldReference[] ParameterValues) {
            this.ValidateExtensionSettingsAsync(Extension, ParameterValues, null);
        }
        
        public void ValidateExtensionSettingsAsync(string Extension, C1.LightSwitch.PdfViewer.ReportingService.ParameterValueOrFieldReference[] ParameterValues, object userState) {
            if ((this.onBeginValidateExtensionSettingsDelegate == null)) {
                this.onBeginValidateExtensionSettingsDelegate = new System.ServiceModel.ClientBase<C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap>.BeginOperationDelegate(this.OnBeginValidateExtensionSettings);
            }
            if ((this.onEndValidateExtensionSettingsDelegate == null)) {
                this.onEndValidateExtensionSettingsDelegate = new System.ServiceModel.ClientBase<C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap>.EndOperationDelegate(this.OnEndValidateExtensionSettings);
            }
            if ((this.onValidateExtensionSettingsCompletedDelegate == null)) {
                this.onValidateExtensionSettingsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnValidateExtensionSettingsCompleted);
            }
            base.InvokeAsync(this.onBeginValidateExtensionSettingsDelegate, new object[] {
                        Extension,
                        ParameterValues}, this.onEndValidateExtensionSettingsDelegate, this.onValidateExtensionSettingsCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap.BeginListSubscriptions(string Report, string Owner, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginListSubscriptions(Report, Owner, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        C1.LightSwitch.PdfViewer.ReportingService.Subscription[] C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap.EndListSubscriptions(System.IAsyncResult result) {
            return base.Channel.EndListSubscriptions(result);
        }
        
        private System.IAsyncResult OnBeginListSubscriptions(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string Report = ((string)(inValues[0]));
            string Owner = ((string)(inValues[1]));
            return ((C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap)(this)).BeginListSubscriptions(Report, Owner, callback, asyncState);
        }
        
        private object[] OnEndListSubscriptions(System.IAsyncResult result) {
            C1.LightSwitch.PdfViewer.ReportingService.Subscription[] retVal = ((C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap)(this)).EndListSubscriptions(result);
            return new object[] {
                    retVal};
        }
        
        private void OnListSubscriptionsCompleted(object state) {
            if ((this.gl != null)) {
                System.ServiceModel.ClientBase<C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap>.InvokeAsyncCompletedEventArgs)(state));
                this.gl(this, new ListSubscriptionsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void ListSubscriptionsAsync(string Report, string Owner) {
            this.ListSubscriptionsAsync(Report, Owner, null);
        }
        
        public void ListSubscriptionsAsync(string Report, string Owner, object userState) {
            if ((this.onBeginListSubscriptionsDelegate == null)) {
                this.onBeginListSubscriptionsDelegate = new System.ServiceModel.ClientBase<C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap>.BeginOperationDelegate(this.OnBeginListSubscriptions);
            }
            if ((this.onEndListSubscriptionsDelegate == null)) {
                this.onEndListSubscriptionsDelegate = new System.ServiceModel.ClientBase<C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap>.EndOperationDelegate(this.OnEndListSubscriptions);
            }
            if ((this.onListSubscriptionsCompletedDelegate == null)) {
                this.onListSubscriptionsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnListSubscriptionsCompleted);
            }
            base.InvokeAsync(this.onBeginListSubscriptionsDelegate, new object[] {
                        Report,
                        Owner}, this.onEndListSubscriptionsDelegate, this.onListSubscriptionsCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap.BeginListSubscriptionsUsingDataSource(string DataSource, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginListSubscriptionsUsingDataSource(DataSource, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        C1.LightSwitch.PdfViewer.ReportingService.Subscription[] C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap.EndListSubscriptionsUsingDataSource(System.IAsyncResult result) {
            return base.Channel.EndListSubscriptionsUsingDataSource(result);
        }
        
        private System.IAsyncResult OnBeginListSubscriptionsUsingDataSource(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string DataSource = ((string)(inValues[0]));
            return ((C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap)(this)).BeginListSubscriptionsUsingDataSource(DataSource, callback, asyncState);
        }
        
        private object[] OnEndListSubscriptionsUsingDataSource(System.IAsyncResult result) {
            C1.LightSwitch.PdfViewer.ReportingService.Subscription[] retVal = ((C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap)(this)).EndListSubscriptionsUsingDataSource(result);
            return new object[] {
                    retVal};
        }
        
        private void OnListSubscriptionsUsingDataSourceCompleted(object state) {
            if ((this.gm != null)) {
                System.ServiceModel.ClientBase<C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap>.InvokeAsyncCompletedEventArgs)(state));
                this.gm(this, new ListSubscriptionsUsingDataSourceCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void ListSubscriptionsUsingDataSourceAsync(string DataSource) {
            this.ListSubscriptionsUsingDataSourceAsync(DataSource, null);
        }
        
        public void ListSubscriptionsUsingDataSourceAsync(string DataSource, object userState) {
            if ((this.onBeginListSubscriptionsUsingDataSourceDelegate == null)) {
                this.onBeginListSubscriptionsUsingDataSourceDelegate = new System.ServiceModel.ClientBase<C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap>.BeginOperationDelegate(this.OnBeginListSubscriptionsUsingDataSource);
            }
            if ((this.onEndListSubscriptionsUsingDataSourceDelegate == null)) {
                this.onEndListSubscriptionsUsingDataSourceDelegate = new System.ServiceModel.ClientBase<C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap>.EndOperationDelegate(this.OnEndListSubscriptionsUsingDataSource);
            }
            if ((this.onListSubscriptionsUsingDataSourceCompletedDelegate == null)) {
                this.onListSubscriptionsUsingDataSourceCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnListSubscriptionsUsingDataSourceCompleted);
            }
            base.InvokeAsync(this.onBeginListSubscriptionsUsingDataSourceDelegate, new object[] {
                        DataSource}, this.onEndListSubscriptionsUsingDataSourceDelegate, this.onListSubscriptionsUsingDataSourceCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap.BeginListExtensions(C1.LightSwitch.PdfViewer.ReportingService.ExtensionTypeEnum ExtensionType, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginListExtensions(ExtensionType, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        C1.LightSwitch.PdfViewer.ReportingService.Extension[] C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap.EndListExtensions(System.IAsyncResult result) {
            return base.Channel.EndListExtensions(result);
        }
        
        private System.IAsyncResult OnBeginListExtensions(object[] inValues, System.AsyncCallback callback, object asyncState) {
            C1.LightSwitch.PdfViewer.ReportingService.ExtensionTypeEnum ExtensionType = ((C1.LightSwitch.PdfViewer.ReportingService.ExtensionTypeEnum)(inValues[0]));
            return ((C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap)(this)).BeginListExtensions(ExtensionType, callback, asyncState);
        }
        
        private object[] OnEndListExtensions(System.IAsyncResult result) {
            C1.LightSwitch.PdfViewer.ReportingService.Extension[] retVal = ((C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap)(this)).EndListExtensions(result);
            return new object[] {
                    retVal};
        }
        
        private void OnListExtensionsCompleted(object state) {
            if ((this.listExtensionsCompleted != null)) {
                System.ServiceModel.ClientBase<C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap>.InvokeAsyncCompletedEventArgs)(state));
                this.listExtensionsCompleted(this, new ListExtensionsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void ListExtensionsAsync(C1.LightSwitch.PdfViewer.ReportingService.ExtensionTypeEnum ExtensionType) {
            this.ListExtensionsAsync(ExtensionType, null);
        }
        
        public void ListExtensionsAsync(C1.LightSwitch.PdfViewer.ReportingService.ExtensionTypeEnum ExtensionType, object userState) {
            if ((this.onBeginListExtensionsDelegate == null)) {
                this.onBeginListExtensionsDelegate = new System.ServiceModel.ClientBase<C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap>.BeginOperationDelegate(this.OnBeginListExtensions);
            }
            if ((this.onEndListExtensionsDelegate == null)) {
                this.onEndListExtensionsDelegate = new System.ServiceModel.ClientBase<C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap>.EndOperationDelegate(this.OnEndListExtensions);
            }
            if ((this.onListExtensionsCompletedDelegate == null)) {
                this.onListExtensionsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnListExtensionsCompleted);
            }
            base.InvokeAsync(this.onBeginListExtensionsDelegate, new object[] {
                        ExtensionType}, this.onEndListExtensionsDelegate, this.onListExtensionsCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap.BeginListEvents(System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginListEvents(callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        C1.LightSwitch.PdfViewer.ReportingService.Event[] C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap.EndListEvents(System.IAsyncResult result) {
            return base.Channel.EndListEvents(result);
        }
        
        private System.IAsyncResult OnBeginListEvents(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return ((C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap)(this)).BeginListEvents(callback, asyncState);
        }
        
        private object[] OnEndListEvents(System.IAsyncResult result) {
            C1.LightSwitch.PdfViewer.ReportingService.Event[] retVal = ((C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap)(this)).EndListEvents(result);
            return new object[] {
                    retVal};
        }
        
        private void OnListEventsCompleted(object state) {
            if ((this.listEventsCompleted != null)) {
                System.ServiceModel.ClientBase<C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap>.InvokeAsyncCompletedEventArgs)(state));
                this.listEventsCompleted(this, new ListEventsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void ListEventsAsync() {
            this.ListEventsAsync(null);
        }
        
        public void ListEventsAsync(object userState) {
            if ((this.onBeginListEventsDelegate == null)) {
                this.onBeginListEventsDelegate = new System.ServiceModel.ClientBase<C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap>.BeginOperationDelegate(this.OnBeginListEvents);
            }
            if ((this.onEndListEventsDelegate == null)) {
                this.onEndListEventsDelegate = new System.ServiceModel.ClientBase<C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap>.EndOperationDelegate(this.OnEndListEvents);
            }
            if ((this.onListEventsCompletedDelegate == null)) {
                this.onListEventsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnListEventsCompleted);
            }
            base.InvokeAsync(this.onBeginListEventsDelegate, null, this.onEndListEventsDelegate, this.onListEventsCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap.BeginFireEvent(string EventType, string EventData, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginFireEvent(EventType, EventData, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap.EndFireEvent(System.IAsyncResult result) {
            base.Channel.EndFireEvent(result);
        }
        
        private System.IAsyncResult OnBeginFireEvent(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string EventType = ((string)(inValues[0]));
            string EventData = ((string)(inValues[1]));
            return ((C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap)(this)).BeginFireEvent(EventType, EventData, callback, asyncState);
        }
        
        private object[] OnEndFireEvent(System.IAsyncResult result) {
            ((C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap)(this)).EndFireEvent(result);
            return null;
        }
        
        private void OnFireEventCompleted(object state) {
            if ((this.fireEventCompleted != null)) {
                System.ServiceModel.ClientBase<C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap>.InvokeAsyncCompletedEventArgs)(state));
                this.fireEventCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void FireEventAsync(string EventType, string EventData) {
            this.FireEventAsync(EventType, EventData, null);
        }
        
        public void FireEventAsync(string EventType, string EventData, object userState) {
            if ((this.onBeginFireEventDelegate == null)) {
                this.onBeginFireEventDelegate = new System.ServiceModel.ClientBase<C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap>.BeginOperationDelegate(this.OnBeginFireEvent);
            }
            if ((this.onEndFireEventDelegate == null)) {
                this.onEndFireEventDelegate = new System.ServiceModel.ClientBase<C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap>.EndOperationDelegate(this.OnEndFireEvent);
            }
            if ((this.onFireEventCompletedDelegate == null)) {
                this.onFireEventCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnFireEventCompleted);
            }
            base.InvokeAsync(this.onBeginFireEventDelegate, new object[] {
                        EventType,
                        EventData}, this.onEndFireEventDelegate, this.onFireEventCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap.BeginListTasks(C1.LightSwitch.PdfViewer.ReportingService.SecurityScopeEnum SecurityScope, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginListTasks(SecurityScope, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        C1.LightSwitch.PdfViewer.ReportingService.Task[] C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap.EndListTasks(System.IAsyncResult result) {
            return base.Channel.EndListTasks(result);
        }
        
        private System.IAsyncResult OnBeginListTasks(object[] inValues, System.AsyncCallback callback, object asyncState) {
            C1.LightSwitch.PdfViewer.ReportingService.SecurityScopeEnum SecurityScope = ((C1.LightSwitch.PdfViewer.ReportingService.SecurityScopeEnum)(inValues[0]));
            return ((C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap)(this)).BeginListTasks(SecurityScope, callback, asyncState);
        }
        
        private object[] OnEndListTasks(System.IAsyncResult result) {
            C1.LightSwitch.PdfViewer.ReportingService.Task[] retVal = ((C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap)(this)).EndListTasks(result);
            return new object[] {
                    retVal};
        }
        
        private void OnListTasksCompleted(object state) {
            if ((this.listTasksCompleted != null)) {
                System.ServiceModel.ClientBase<C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap>.InvokeAsyncCompletedEventArgs)(state));
                this.listTasksCompleted(this, new ListTasksCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void ListTasksAsync(C1.LightSwitch.PdfViewer.ReportingService.SecurityScopeEnum SecurityScope) {
            this.ListTasksAsync(SecurityScope, null);
        }
        
        public void ListTasksAsync(C1.LightSwitch.PdfViewer.ReportingService.SecurityScopeEnum SecurityScope, object userState) {
            if ((this.onBeginListTasksDelegate == null)) {
                this.onBeginListTasksDelegate = new System.ServiceModel.ClientBase<C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap>.BeginOperationDelegate(this.OnBeginListTasks);
            }
            if ((this.onEndListTasksDelegate == null)) {
                this.onEndListTasksDelegate = new System.ServiceModel.ClientBase<C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap>.EndOperationDelegate(this.OnEndListTasks);
            }
            if ((this.onListTasksCompletedDelegate == null)) {
                this.onListTasksCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnListTasksCompleted);
            }
            base.InvokeAsync(this.onBeginListTasksDelegate, new object[] {
                        SecurityScope}, this.onEndListTasksDelegate, this.onListTasksCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap.BeginListRoles(C1.LightSwitch.PdfViewer.ReportingService.SecurityScopeEnum SecurityScope, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginListRoles(SecurityScope, callback, asyncState);
        }
    }
}
