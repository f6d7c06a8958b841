#pragma warning disable 1591

namespace C1.LightSwitch.PdfViewer.ReportingService {
    using System.Diagnostics;
    using System.ComponentModel;
    using System;
    using System.Xml.Serialization;
    using System.ServiceModel;
    
    public partial class ReportingService2005SoapClient : System.ServiceModel.ClientBase<ReportingService2005Soap>, ReportingService2005Soap {
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportingService2005Soap.BeginGetRenderResource(GetRenderResourceRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetRenderResource(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginGetRenderResource(string Format, string DeviceInfo, System.AsyncCallback callback, object asyncState) {
            GetRenderResourceRequest inValue = new GetRenderResourceRequest();
            inValue.Format = Format;
            inValue.DeviceInfo = DeviceInfo;
            return ((ReportingService2005Soap)(this)).BeginGetRenderResource(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetRenderResourceResponse ReportingService2005Soap.EndGetRenderResource(System.IAsyncResult result) {
            return base.Channel.EndGetRenderResource(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private byte[] EndGetRenderResource(System.IAsyncResult result, out string MimeType) {
            GetRenderResourceResponse retVal = ((ReportingService2005Soap)(this)).EndGetRenderResource(result);
            MimeType = retVal.MimeType;
            return retVal.Result;
        }
        
        private System.IAsyncResult OnBeginGetRenderResource(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string Format = ((string)(inValues[0]));
            string DeviceInfo = ((string)(inValues[1]));
            return this.BeginGetRenderResource(Format, DeviceInfo, callback, asyncState);
        }
        
        private object[] OnEndGetRenderResource(System.IAsyncResult result) {
            string MimeType;
            byte[] retVal = this.EndGetRenderResource(result, out MimeType);
            return new object[] {
                    MimeType,
                    retVal};
        }
        
        private void OnGetRenderResourceCompleted(object state) {
            if ((this.eu != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.eu(this, new GetRenderResourceCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetRenderResourceAsync(string Format, string DeviceInfo) {
            this.GetRenderResourceAsync(Format, DeviceInfo, null);
        }
        
        public void GetRenderResourceAsync(string Format, string DeviceInfo, object userState) {
            if ((this.onBeginGetRenderResourceDelegate == null)) {
                this.onBeginGetRenderResourceDelegate = new BeginOperationDelegate(this.OnBeginGetRenderResource);
            }
            if ((this.onEndGetRenderResourceDelegate == null)) {
                this.onEndGetRenderResourceDelegate = new EndOperationDelegate(this.OnEndGetRenderResource);
            }
            if ((this.onGetRenderResourceCompletedDelegate == null)) {
                this.onGetRenderResourceCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetRenderResourceCompleted);
            }
            base.InvokeAsync(this.onBeginGetRenderResourceDelegate, new object[] {
                        Format,
                        DeviceInfo}, this.onEndGetRenderResourceDelegate, this.onGetRenderResourceCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportingService2005Soap.BeginSetExecutionOptions(SetExecutionOptionsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetExecutionOptions(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginSetExecutionOptions(string Report, ExecutionSettingEnum ExecutionSetting, ScheduleDefinitionOrReference Item, System.AsyncCallback callback, object asyncState) {
            SetExecutionOptionsRequest inValue = new SetExecutionOptionsRequest();
            inValue.Report = Report;
            inValue.ExecutionSetting = ExecutionSetting;
            inValue.Item = Item;
            return ((ReportingService2005Soap)(this)).BeginSetExecutionOptions(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SetExecutionOptionsResponse ReportingService2005Soap.EndSetExecutionOptions(System.IAsyncResult result) {
            return base.Channel.EndSetExecutionOptions(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private void EndSetExecutionOptions(System.IAsyncResult result) {
            ((ReportingService2005Soap)(this)).EndSetExecutionOptions(result);
        }
        
        private System.IAsyncResult OnBeginSetExecutionOptions(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string Report = ((string)(inValues[0]));
            ExecutionSettingEnum ExecutionSetting = ((ExecutionSettingEnum)(inValues[1]));
            ScheduleDefinitionOrReference Item = ((ScheduleDefinitionOrReference)(inValues[2]));
            return this.BeginSetExecutionOptions(Report, ExecutionSetting, Item, callback, asyncState);
        }
        
        private object[] OnEndSetExecutionOptions(System.IAsyncResult result) {
            this.EndSetExecutionOptions(result);
            return null;
        }
        
        private void OnSetExecutionOptionsCompleted(object state) {
            if ((this.SetExecutionOptionsCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.SetExecutionOptionsCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void SetExecutionOptionsAsync(string Report, ExecutionSettingEnum ExecutionSetting, ScheduleDefinitionOrReference Item) {
            this.SetExecutionOptionsAsync(Report, ExecutionSetting, Item, null);
        }
        
        public void SetExecutionOptionsAsync(string Report, ExecutionSettingEnum ExecutionSetting, ScheduleDefinitionOrReference Item, object userState) {
            if ((this.onBeginSetExecutionOptionsDelegate == null)) {
                this.onBeginSetExecutionOptionsDelegate = new BeginOperationDelegate(this.OnBeginSetExecutionOptions);
            }
            if ((this.onEndSetExecutionOptionsDelegate == null)) {
                this.onEndSetExecutionOptionsDelegate = new EndOperationDelegate(this.OnEndSetExecutionOptions);
            }
            if ((this.onSetExecutionOptionsCompletedDelegate == null)) {
                this.onSetExecutionOptionsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetExecutionOptionsCompleted);
            }
            base.InvokeAsync(this.onBeginSetExecutionOptionsDelegate, new object[] {
                        Report,
                        ExecutionSetting,
                        Item}, this.onEndSetExecutionOptionsDelegate, this.onSetExecutionOptionsCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportingService2005Soap.BeginGetExecutionOptions(GetExecutionOptionsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetExecutionOptions(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginGetExecutionOptions(string Report, System.AsyncCallback callback, object asyncState) {
            GetExecutionOptionsRequest inValue = new GetExecutionOptionsRequest();
            inValue.Report = Report;
            return ((ReportingService2005Soap)(this)).BeginGetExecutionOptions(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetExecutionOptionsResponse ReportingService2005Soap.EndGetExecutionOptions(System.IAsyncResult result) {
            return base.Channel.EndGetExecutionOptions(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private ExecutionSettingEnum EndGetExecutionOptions(System.IAsyncResult result, out ScheduleDefinitionOrReference Item) {
            GetExecutionOptionsResponse retVal = ((ReportingService2005Soap)(this)).EndGetExecutionOptions(result);
            Item = retVal.Item;
            return retVal.ExecutionSetting;
        }
        
        private System.IAsyncResult OnBeginGetExecutionOptions(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string Report = ((string)(inValues[0]));
            return this.BeginGetExecutionOptions(Report, callback, asyncState);
        }
        
        private object[] OnEndGetExecutionOptions(System.IAsyncResult result) {
            ScheduleDefinitionOrReference Item;
            ExecutionSettingEnum retVal = this.EndGetExecutionOptions(result, out Item);
            return new object[] {
                    Item,
                    retVal};
        }
        
        private void OnGetExecutionOptionsCompleted(object state) {
            if ((this.GetExecutionOptionsCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetExecutionOptionsCompleted(this, new GetExecutionOptionsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetExecutionOptionsAsync(string Report) {
            this.GetExecutionOptionsAsync(Report, null);
        }
        
        public void GetExecutionOptionsAsync(string Report, object userState) {
            if ((this.onBeginGetExecutionOptionsDelegate == null)) {
                this.onBeginGetExecutionOptionsDelegate = new BeginOperationDelegate(this.OnBeginGetExecutionOptions);
            }
            if ((this.onEndGetExecutionOptionsDelegate == null)) {
                this.onEndGetExecutionOptionsDelegate = new EndOperationDelegate(this.OnEndGetExecutionOptions);
            }
            if ((this.onGetExecutionOptionsCompletedDelegate == null)) {
                this.onGetExecutionOptionsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetExecutionOptionsCompleted);
            }
            base.InvokeAsync(this.onBeginGetExecutionOptionsDelegate, new object[] {
                        Report}, this.onEndGetExecutionOptionsDelegate, this.onGetExecutionOptionsCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportingService2005Soap.BeginSetCacheOptions(SetCacheOptionsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetCacheOptions(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginSetCacheOptions(string Report, bool CacheReport, ExpirationDefinition Item, System.AsyncCallback callback, object asyncState) {
            SetCacheOptionsRequest inValue = new SetCacheOptionsRequest();
            inValue.Report = Report;
            inValue.CacheReport = CacheReport;
            inValue.Item = Item;
            return ((ReportingService2005Soap)(this)).BeginSetCacheOptions(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SetCacheOptionsResponse ReportingService2005Soap.EndSetCacheOptions(System.IAsyncResult result) {
            return base.Channel.EndSetCacheOptions(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private void EndSetCacheOptions(System.IAsyncResult result) {
            ((ReportingService2005Soap)(this)).EndSetCacheOptions(result);
        }
        
        private System.IAsyncResult OnBeginSetCacheOptions(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string Report = ((string)(inValues[0]));
            bool CacheReport = ((bool)(inValues[1]));
            ExpirationDefinition Item = ((ExpirationDefinition)(inValues[2]));
            return this.BeginSetCacheOptions(Report, CacheReport, Item, callback, asyncState);
        }
        
        private object[] OnEndSetCacheOptions(System.IAsyncResult result) {
            this.EndSetCacheOptions(result);
            return null;
        }
        
        private void OnSetCacheOptionsCompleted(object state) {
            if ((this.SetCacheOptionsCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.SetCacheOptionsCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void SetCacheOptionsAsync(string Report, bool CacheReport, ExpirationDefinition Item) {
            this.SetCacheOptionsAsync(Report, CacheReport, Item, null);
        }
        
        public void SetCacheOptionsAsync(string Report, bool CacheReport, ExpirationDefinition Item, object userState) {
            if ((this.onBeginSetCacheOptionsDelegate == null)) {
                this.onBeginSetCacheOptionsDelegate = new BeginOperationDelegate(this.OnBeginSetCacheOptions);
            }
            if ((this.onEndSetCacheOptionsDelegate == null)) {
                this.onEndSetCacheOptionsDelegate = new EndOperationDelegate(this.OnEndSetCacheOptions);
            }
            if ((this.onSetCacheOptionsCompletedDelegate == null)) {
                this.onSetCacheOptionsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetCacheOptionsCompleted);
            }
            base.InvokeAsync(this.onBeginSetCacheOptionsDelegate, new object[] {
                        Report,
                        CacheReport,
                        Item}, this.onEndSetCacheOptionsDelegate, this.onSetCacheOptionsCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportingService2005Soap.BeginGetCacheOptions(GetCacheOptionsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetCacheOptions(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginGetCacheOptions(string Report, System.AsyncCallback callback, object asyncState) {
            GetCacheOptionsRequest inValue = new GetCacheOptionsRequest();
            inValue.Report = Report;
            return ((ReportingService2005Soap)(this)).BeginGetCacheOptions(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetCacheOptionsResponse ReportingService2005Soap.EndGetCacheOptions(System.IAsyncResult result) {
            return base.Channel.EndGetCacheOptions(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private bool EndGetCacheOptions(System.IAsyncResult result, out ExpirationDefinition Item) {
            GetCacheOptionsResponse retVal = ((ReportingService2005Soap)(this)).EndGetCacheOptions(result);
            Item = retVal.Item;
            return retVal.CacheReport;
        }
        
        private System.IAsyncResult OnBeginGetCacheOptions(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string Report = ((string)(inValues[0]));
            return this.BeginGetCacheOptions(Report, callback, asyncState);
        }
        
        private object[] OnEndGetCacheOptions(System.IAsyncResult result) {
            ExpirationDefinition Item;
            bool retVal = this.EndGetCacheOptions(result, out Item);
            return new object[] {
                    Item,
                    retVal};
        }
        
        private void OnGetCacheOptionsCompleted(object state) {
            if ((this.GetCacheOptionsCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetCacheOptionsCompleted(this, new GetCacheOptionsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetCacheOptionsAsync(string Report) {
            this.GetCacheOptionsAsync(Report, null);
        }
        
        public void GetCacheOptionsAsync(string Report, object userState) {
            if ((this.onBeginGetCacheOptionsDelegate == null)) {
                this.onBeginGetCacheOptionsDelegate = new BeginOperationDelegate(this.OnBeginGetCacheOptions);
            }
            if ((this.onEndGetCacheOptionsDelegate == null)) {
                this.onEndGetCacheOptionsDelegate = new EndOperationDelegate(this.OnEndGetCacheOptions);
            }
            if ((this.onGetCacheOptionsCompletedDelegate == null)) {
                this.onGetCacheOptionsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetCacheOptionsCompleted);
            }
            base.InvokeAsync(this.onBeginGetCacheOptionsDelegate, new object[] {
                        Report}, this.onEndGetCacheOptionsDelegate, this.onGetCacheOptionsCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportingService2005Soap.BeginUpdateReportExecutionSnapshot(string Report, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginUpdateReportExecutionSnapshot(Report, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void ReportingService2005Soap.EndUpdateReportExecutionSnapshot(System.IAsyncResult result) {
            base.Channel.EndUpdateReportExecutionSnapshot(result);
        }
        
        private System.IAsyncResult OnBeginUpdateReportExecutionSnapshot(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string Report = ((string)(inValues[0]));
            return ((ReportingService2005Soap)(this)).BeginUpdateReportExecutionSnapshot(Report, callback, asyncState);
        }
        
        private object[] OnEndUpdateReportExecutionSnapshot(System.IAsyncResult result) {
            ((ReportingService2005Soap)(this)).EndUpdateReportExecutionSnapshot(result);
            return null;
        }
        
        private void OnUpdateReportExecutionSnapshotCompleted(object state) {
            if ((this.UpdateReportExecutionSnapshotCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.UpdateReportExecutionSnapshotCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void UpdateReportExecutionSnapshotAsync(string Report) {
            this.UpdateReportExecutionSnapshotAsync(Report, null);
        }
        
        public void UpdateReportExecutionSnapshotAsync(string Report, object userState) {
            if ((this.onBeginUpdateReportExecutionSnapshotDelegate == null)) {
                this.onBeginUpdateReportExecutionSnapshotDelegate = new BeginOperationDelegate(this.OnBeginUpdateReportExecutionSnapshot);
            }
            if ((this.onEndUpdateReportExecutionSnapshotDelegate == null)) {
                this.onEndUpdateReportExecutionSnapshotDelegate = new EndOperationDelegate(this.OnEndUpdateReportExecutionSnapshot);
            }
            if ((this.onUpdateReportExecutionSnapshotCompletedDelegate == null)) {
                this.onUpdateReportExecutionSnapshotCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnUpdateReportExecutionSnapshotCompleted);
            }
            base.InvokeAsync(this.onBeginUpdateReportExecutionSnapshotDelegate, new object[] {
                        Report}, this.onEndUpdateReportExecutionSnapshotDelegate, this.onUpdateReportExecutionSnapshotCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportingService2005Soap.BeginFlushCache(string Report, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginFlushCache(Report, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void ReportingService2005Soap.EndFlushCache(System.IAsyncResult result) {
            base.Channel.EndFlushCache(result);
        }
        
        private System.IAsyncResult OnBeginFlushCache(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string Report = ((string)(inValues[0]));
            return ((ReportingService2005Soap)(this)).BeginFlushCache(Report, callback, asyncState);
        }
        
        private object[] OnEndFlushCache(System.IAsyncResult result) {
            ((ReportingService2005Soap)(this)).EndFlushCache(result);
            return null;
        }
        
        private void OnFlushCacheCompleted(object state) {
            if ((this.FlushCacheCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.FlushCacheCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void FlushCacheAsync(string Report) {
            this.FlushCacheAsync(Report, null);
        }
        
        public void FlushCacheAsync(string Report, object userState) {
            if ((this.onBeginFlushCacheDelegate == null)) {
                this.onBeginFlushCacheDelegate = new BeginOperationDelegate(this.OnBeginFlushCache);
            }
            if ((this.onEndFlushCacheDelegate == null)) {
                this.onEndFlushCacheDelegate = new EndOperationDelegate(this.OnEndFlushCache);
            }
            if ((this.onFlushCacheCompletedDelegate == null)) {
                this.onFlushCacheCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnFlushCacheCompleted);
            }
            base.InvokeAsync(this.onBeginFlushCacheDelegate, new object[] {
                        Report}, this.onEndFlushCacheDelegate, this.onFlushCacheCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportingService2005Soap.BeginListJobs(System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginListJobs(callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        Job[] ReportingService2005Soap.EndListJobs(System.IAsyncResult result) {
            return base.Channel.EndListJobs(result);
        }
        
        private System.IAsyncResult OnBeginListJobs(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return ((ReportingService2005Soap)(this)).BeginListJobs(callback, asyncState);
        }
        
        private object[] OnEndListJobs(System.IAsyncResult result) {
            Job[] retVal = ((ReportingService2005Soap)(this)).EndListJobs(result);
            return new object[] {
                    retVal};
        }
        
        private void OnListJobsCompleted(object state) {
            if ((this.ListJobsCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.ListJobsCompleted(this, new ListJobsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void ListJobsAsync() {
            this.ListJobsAsync(null);
        }
        
        public void ListJobsAsync(object userState) {
            if ((this.onBeginListJobsDelegate == null)) {
                this.onBeginListJobsDelegate = new BeginOperationDelegate(this.OnBeginListJobs);
            }
            if ((this.onEndListJobsDelegate == null)) {
                this.onEndListJobsDelegate = new EndOperationDelegate(this.OnEndListJobs);
            }
            if ((this.onListJobsCompletedDelegate == null)) {
                this.onListJobsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnListJobsCompleted);
            }
            base.InvokeAsync(this.onBeginListJobsDelegate, null, this.onEndListJobsDelegate, this.onListJobsCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportingService2005Soap.BeginCancelJob(string JobID, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginCancelJob(JobID, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        bool ReportingService2005Soap.EndCancelJob(System.IAsyncResult result) {
            return base.Channel.EndCancelJob(result);
        }
        
        private System.IAsyncResult OnBeginCancelJob(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string JobID = ((string)(inValues[0]));
            return ((ReportingService2005Soap)(this)).BeginCancelJob(JobID, callback, asyncState);
        }
        
        private object[] OnEndCancelJob(System.IAsyncResult result) {
            bool retVal = ((ReportingService2005Soap)(this)).EndCancelJob(result);
            return new object[] {
                    retVal};
        }
        
        private void OnCancelJobCompleted(object state) {
            if ((this.CancelJobCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.CancelJobCompleted(this, new CancelJobCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void CancelJobAsync(string JobID) {
            this.CancelJobAsync(JobID, null);
        }
        
        public void CancelJobAsync(string JobID, object userState) {
            if ((this.onBeginCancelJobDelegate == null)) {
                this.onBeginCancelJobDelegate = new BeginOperationDelegate(this.OnBeginCancelJob);
            }
            if ((this.onEndCancelJobDelegate == null)) {
                this.onEndCancelJobDelegate = new EndOperationDelegate(this.OnEndCancelJob);
            }
            if ((this.onCancelJobCompletedDelegate == null)) {
                this.onCancelJobCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCancelJobCompleted);
            }
            base.InvokeAsync(this.onBeginCancelJobDelegate, new object[] {
                        JobID}, this.onEndCancelJobDelegate, this.onCancelJobCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportingService2005Soap.BeginCreateDataSource(string DataSource, string Parent, bool Overwrite, DataSourceDefinition Definition, Property[] Properties, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginCreateDataSource(DataSource, Parent, Overwrite, Definition, Properties, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void ReportingService2005Soap.EndCreateDataSource(System.IAsyncResult result) {
            base.Channel.EndCreateDataSource(result);
        }
        
        private System.IAsyncResult OnBeginCreateDataSource(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string DataSource = ((string)(inValues[0]));
            string Parent = ((string)(inValues[1]));
            bool Overwrite = ((bool)(inValues[2]));
            DataSourceDefinition Definition = ((DataSourceDefinition)(inValues[3]));
            Property[] Properties = ((Property[])(inValues[4]));
            return ((ReportingService2005Soap)(this)).BeginCreateDataSource(DataSource, Parent, Overwrite, Definition, Properties, callback, asyncState);
        }
        
        private object[] OnEndCreateDataSource(System.IAsyncResult result) {
            ((ReportingService2005Soap)(this)).EndCreateDataSource(result);
            return null;
        }
    }
}

#pragma warning restore 1591
