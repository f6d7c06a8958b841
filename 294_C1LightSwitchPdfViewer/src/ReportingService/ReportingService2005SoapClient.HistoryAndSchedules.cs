namespace C1.LightSwitch.PdfViewer.ReportingService {
    public partial class ReportingService2005SoapClient : System.ServiceModel.ClientBase<ReportingService2005Soap>, ReportingService2005Soap {
        private System.IAsyncResult OnBeginGetReportHistoryOptions(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string report = ((string)(inValues[0]));
            return this.BeginGetReportHistoryOptions(report, callback, asyncState);
        }
        
        private object[] OnEndGetReportHistoryOptions(System.IAsyncResult result) {
            bool useSystem = base.GetDefaultValueForInitialization<bool>();
            ScheduleDefinitionOrReference scheduleDefinition = base.GetDefaultValueForInitialization<ScheduleDefinitionOrReference>();
            bool retVal = this.EndGetReportHistoryOptions(result, out useSystem, out scheduleDefinition);
            return new object[] {
                    useSystem,
                    scheduleDefinition,
                    retVal};
        }
        
        private void OnGetReportHistoryOptionsCompleted(object state) {
            if ((this.GetReportHistoryOptionsCompleted != null)) {
                System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs)(state));
                this.GetReportHistoryOptionsCompleted(this, new GetReportHistoryOptionsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetReportHistoryOptionsAsync(string Report) {
            this.GetReportHistoryOptionsAsync(Report, null);
        }
        
        public void GetReportHistoryOptionsAsync(string Report, object userState) {
            if ((this.onBeginGetReportHistoryOptionsDelegate == null)) {
                this.onBeginGetReportHistoryOptionsDelegate = new BeginOperationDelegate(this.OnBeginGetReportHistoryOptions);
            }
            if ((this.onEndGetReportHistoryOptionsDelegate == null)) {
                this.onEndGetReportHistoryOptionsDelegate = new EndOperationDelegate(this.OnEndGetReportHistoryOptions);
            }
            if ((this.onGetReportHistoryOptionsCompletedDelegate == null)) {
                this.onGetReportHistoryOptionsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetReportHistoryOptionsCompleted);
            }
            base.InvokeAsync(this.onBeginGetReportHistoryOptionsDelegate, new object[] {
                        Report}, this.onEndGetReportHistoryOptionsDelegate, this.onGetReportHistoryOptionsCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportingService2005Soap.BeginSetReportHistoryLimit(string Report, bool UseSystem, int HistoryLimit, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetReportHistoryLimit(Report, UseSystem, HistoryLimit, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void ReportingService2005Soap.EndSetReportHistoryLimit(System.IAsyncResult result) {
            base.Channel.EndSetReportHistoryLimit(result);
        }
        
        private System.IAsyncResult OnBeginSetReportHistoryLimit(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string Report = ((string)(inValues[0]));
            bool UseSystem = ((bool)(inValues[1]));
            int HistoryLimit = ((int)(inValues[2]));
            return ((ReportingService2005Soap)(this)).BeginSetReportHistoryLimit(Report, UseSystem, HistoryLimit, callback, asyncState);
        }
        
        private object[] OnEndSetReportHistoryLimit(System.IAsyncResult result) {
            ((ReportingService2005Soap)(this)).EndSetReportHistoryLimit(result);
            return null;
        }
        
        private void OnSetReportHistoryLimitCompleted(object state) {
            if ((this.SetReportHistoryLimitCompleted != null)) {
                System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs)(state));
                this.SetReportHistoryLimitCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void SetReportHistoryLimitAsync(string Report, bool UseSystem, int HistoryLimit) {
            this.SetReportHistoryLimitAsync(Report, UseSystem, HistoryLimit, null);
        }
        
        public void SetReportHistoryLimitAsync(string Report, bool UseSystem, int HistoryLimit, object userState) {
            if ((this.onBeginSetReportHistoryLimitDelegate == null)) {
                this.onBeginSetReportHistoryLimitDelegate = new BeginOperationDelegate(this.OnBeginSetReportHistoryLimit);
            }
            if ((this.onEndSetReportHistoryLimitDelegate == null)) {
                this.onEndSetReportHistoryLimitDelegate = new EndOperationDelegate(this.OnEndSetReportHistoryLimit);
            }
            if ((this.onSetReportHistoryLimitCompletedDelegate == null)) {
                this.onSetReportHistoryLimitCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetReportHistoryLimitCompleted);
            }
            base.InvokeAsync(this.onBeginSetReportHistoryLimitDelegate, new object[] {
                        Report,
                        UseSystem,
                        HistoryLimit}, this.onEndSetReportHistoryLimitDelegate, this.onSetReportHistoryLimitCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportingService2005Soap.BeginGetReportHistoryLimit(string Report, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetReportHistoryLimit(Report, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        int ReportingService2005Soap.EndGetReportHistoryLimit(out bool IsSystem, out int SystemLimit, System.IAsyncResult result) {
            return base.Channel.EndGetReportHistoryLimit(out IsSystem, out SystemLimit, result);
        }
        
        private System.IAsyncResult OnBeginGetReportHistoryLimit(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string Report = ((string)(inValues[0]));
            return ((ReportingService2005Soap)(this)).BeginGetReportHistoryLimit(Report, callback, asyncState);
        }
        
        private object[] OnEndGetReportHistoryLimit(System.IAsyncResult result) {
            bool IsSystem = base.GetDefaultValueForInitialization<bool>();
            int SystemLimit = base.GetDefaultValueForInitialization<int>();
            int retVal = ((ReportingService2005Soap)(this)).EndGetReportHistoryLimit(out IsSystem, out SystemLimit, result);
            return new object[] {
                    IsSystem,
                    SystemLimit,
                    retVal};
        }
        
        private void OnGetReportHistoryLimitCompleted(object state) {
            if ((this.GetReportHistoryLimitCompleted != null)) {
                System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs)(state));
                this.GetReportHistoryLimitCompleted(this, new GetReportHistoryLimitCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetReportHistoryLimitAsync(string Report) {
            this.GetReportHistoryLimitAsync(Report, null);
        }
        
        public void GetReportHistoryLimitAsync(string Report, object userState) {
            if ((this.onBeginGetReportHistoryLimitDelegate == null)) {
                this.onBeginGetReportHistoryLimitDelegate = new BeginOperationDelegate(this.OnBeginGetReportHistoryLimit);
            }
            if ((this.onEndGetReportHistoryLimitDelegate == null)) {
                this.onEndGetReportHistoryLimitDelegate = new EndOperationDelegate(this.OnEndGetReportHistoryLimit);
            }
            if ((this.onGetReportHistoryLimitCompletedDelegate == null)) {
                this.onGetReportHistoryLimitCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetReportHistoryLimitCompleted);
            }
            base.InvokeAsync(this.onBeginGetReportHistoryLimitDelegate, new object[] {
                        Report}, this.onEndGetReportHistoryLimitDelegate, this.onGetReportHistoryLimitCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportingService2005Soap.BeginListReportHistory(string Report, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginListReportHistory(Report, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ReportHistorySnapshot[] ReportingService2005Soap.EndListReportHistory(System.IAsyncResult result) {
            return base.Channel.EndListReportHistory(result);
        }
        
        private System.IAsyncResult OnBeginListReportHistory(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string Report = ((string)(inValues[0]));
            return ((ReportingService2005Soap)(this)).BeginListReportHistory(Report, callback, asyncState);
        }
        
        private object[] OnEndListReportHistory(System.IAsyncResult result) {
            ReportHistorySnapshot[] retVal = ((ReportingService2005Soap)(this)).EndListReportHistory(result);
            return new object[] {
                    retVal};
        }
        
        private void OnListReportHistoryCompleted(object state) {
            if ((this.ListReportHistoryCompleted != null)) {
                System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs)(state));
                this.ListReportHistoryCompleted(this, new ListReportHistoryCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void ListReportHistoryAsync(string Report) {
            this.ListReportHistoryAsync(Report, null);
        }
        
        public void ListReportHistoryAsync(string Report, object userState) {
            if ((this.onBeginListReportHistoryDelegate == null)) {
                this.onBeginListReportHistoryDelegate = new BeginOperationDelegate(this.OnBeginListReportHistory);
            }
            if ((this.onEndListReportHistoryDelegate == null)) {
                this.onEndListReportHistoryDelegate = new EndOperationDelegate(this.OnEndListReportHistory);
            }
            if ((this.onListReportHistoryCompletedDelegate == null)) {
                this.onListReportHistoryCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnListReportHistoryCompleted);
            }
            base.InvokeAsync(this.onBeginListReportHistoryDelegate, new object[] {
                        Report}, this.onEndListReportHistoryDelegate, this.onListReportHistoryCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportingService2005Soap.BeginDeleteReportHistorySnapshot(string Report, string HistoryID, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginDeleteReportHistorySnapshot(Report, HistoryID, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void ReportingService2005Soap.EndDeleteReportHistorySnapshot(System.IAsyncResult result) {
            base.Channel.EndDeleteReportHistorySnapshot(result);
        }
        
        private System.IAsyncResult OnBeginDeleteReportHistorySnapshot(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string Report = ((string)(inValues[0]));
            string HistoryID = ((string)(inValues[1]));
            return ((ReportingService2005Soap)(this)).BeginDeleteReportHistorySnapshot(Report, HistoryID, callback, asyncState);
        }
        
        private object[] OnEndDeleteReportHistorySnapshot(System.IAsyncResult result) {
            ((ReportingService2005Soap)(this)).EndDeleteReportHistorySnapshot(result);
            return null;
        }
        
        private void OnDeleteReportHistorySnapshotCompleted(object state) {
            if ((this.fr != null)) {
                System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs)(state));
                this.fr(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void DeleteReportHistorySnapshotAsync(string Report, string HistoryID) {
            this.DeleteReportHistorySnapshotAsync(Report, HistoryID, null);
        }
        
        public void DeleteReportHistorySnapshotAsync(string Report, string HistoryID, object userState) {
            if ((this.onBeginDeleteReportHistorySnapshotDelegate == null)) {
                this.onBeginDeleteReportHistorySnapshotDelegate = new BeginOperationDelegate(this.OnBeginDeleteReportHistorySnapshot);
            }
            if ((this.onEndDeleteReportHistorySnapshotDelegate == null)) {
                this.onEndDeleteReportHistorySnapshotDelegate = new EndOperationDelegate(this.OnEndDeleteReportHistorySnapshot);
            }
            if ((this.onDeleteReportHistorySnapshotCompletedDelegate == null)) {
                this.onDeleteReportHistorySnapshotCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnDeleteReportHistorySnapshotCompleted);
            }
            base.InvokeAsync(this.onBeginDeleteReportHistorySnapshotDelegate, new object[] {
                        Report,
                        HistoryID}, this.onEndDeleteReportHistorySnapshotDelegate, this.onDeleteReportHistorySnapshotCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportingService2005Soap.BeginFindItems(string Folder, BooleanOperatorEnum BooleanOperator, SearchCondition[] Conditions, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginFindItems(Folder, BooleanOperator, Conditions, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CatalogItem[] ReportingService2005Soap.EndFindItems(System.IAsyncResult result) {
            return base.Channel.EndFindItems(result);
        }
        
        private System.IAsyncResult OnBeginFindItems(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string Folder = ((string)(inValues[0]));
            BooleanOperatorEnum BooleanOperator = ((BooleanOperatorEnum)(inValues[1]));
            SearchCondition[] Conditions = ((SearchCondition[])(inValues[2]));
            return ((ReportingService2005Soap)(this)).BeginFindItems(Folder, BooleanOperator, Conditions, callback, asyncState);
        }
        
        private object[] OnEndFindItems(System.IAsyncResult result) {
            CatalogItem[] retVal = ((ReportingService2005Soap)(this)).EndFindItems(result);
            return new object[] {
                    retVal};
        }
        
        private void OnFindItemsCompleted(object state) {
            if ((this.fs != null)) {
                System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs)(state));
                this.fs(this, new FindItemsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void FindItemsAsync(string Folder, BooleanOperatorEnum BooleanOperator, SearchCondition[] Conditions) {
            this.FindItemsAsync(Folder, BooleanOperator, Conditions, null);
        }
        
        public void FindItemsAsync(string Folder, BooleanOperatorEnum BooleanOperator, SearchCondition[] Conditions, object userState) {
            if ((this.onBeginFindItemsDelegate == null)) {
                this.onBeginFindItemsDelegate = new BeginOperationDelegate(this.OnBeginFindItems);
            }
            if ((this.onEndFindItemsDelegate == null)) {
                this.onEndFindItemsDelegate = new EndOperationDelegate(this.OnEndFindItems);
            }
            if ((this.onFindItemsCompletedDelegate == null)) {
                this.onFindItemsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnFindItemsCompleted);
            }
            base.InvokeAsync(this.onBeginFindItemsDelegate, new object[] {
                        Folder,
                        BooleanOperator,
                        Conditions}, this.onEndFindItemsDelegate, this.onFindItemsCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportingService2005Soap.BeginCreateSchedule(string Name, ScheduleDefinition ScheduleDefinition, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginCreateSchedule(Name, ScheduleDefinition, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        string ReportingService2005Soap.EndCreateSchedule(System.IAsyncResult result) {
            return base.Channel.EndCreateSchedule(result);
        }
        
        private System.IAsyncResult OnBeginCreateSchedule(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string Name = ((string)(inValues[0]));
            ScheduleDefinition ScheduleDefinition = ((ScheduleDefinition)(inValues[1]));
            return ((ReportingService2005Soap)(this)).BeginCreateSchedule(Name, ScheduleDefinition, callback, asyncState);
        }
        
        private object[] OnEndCreateSchedule(System.IAsyncResult result) {
            string retVal = ((ReportingService2005Soap)(this)).EndCreateSchedule(result);
            return new object[] {
                    retVal};
        }
        
        private void OnCreateScheduleCompleted(object state) {
            if ((this.ft != null)) {
                System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs)(state));
                this.ft(this, new CreateScheduleCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void CreateScheduleAsync(string Name, ScheduleDefinition ScheduleDefinition) {
            this.CreateScheduleAsync(Name, ScheduleDefinition, null);
        }
        
        public void CreateScheduleAsync(string Name, ScheduleDefinition ScheduleDefinition, object userState) {
            if ((this.onBeginCreateScheduleDelegate == null)) {
                this.onBeginCreateScheduleDelegate = new BeginOperationDelegate(this.OnBeginCreateSchedule);
            }
            if ((this.onEndCreateScheduleDelegate == null)) {
                this.onEndCreateScheduleDelegate = new EndOperationDelegate(this.OnEndCreateSchedule);
            }
            if ((this.onCreateScheduleCompletedDelegate == null)) {
                this.onCreateScheduleCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCreateScheduleCompleted);
            }
            base.InvokeAsync(this.onBeginCreateScheduleDelegate, new object[] {
                        Name,
                        ScheduleDefinition}, this.onEndCreateScheduleDelegate, this.onCreateScheduleCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportingService2005Soap.BeginDeleteSchedule(string ScheduleID, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginDeleteSchedule(ScheduleID, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void ReportingService2005Soap.EndDeleteSchedule(System.IAsyncResult result) {
            base.Channel.EndDeleteSchedule(result);
        }
        
        private System.IAsyncResult OnBeginDeleteSchedule(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string ScheduleID = ((string)(inValues[0]));
            return ((ReportingService2005Soap)(this)).BeginDeleteSchedule(ScheduleID, callback, asyncState);
        }
        
        private object[] OnEndDeleteSchedule(System.IAsyncResult result) {
            ((ReportingService2005Soap)(this)).EndDeleteSchedule(result);
            return null;
        }
        
        private void OnDeleteScheduleCompleted(object state) {
            if ((this.fu != null)) {
                System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs)(state));
                this.fu(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void DeleteScheduleAsync(string ScheduleID) {
            this.DeleteScheduleAsync(ScheduleID, null);
        }
        
        public void DeleteScheduleAsync(string ScheduleID, object userState) {
            if ((this.onBeginDeleteScheduleDelegate == null)) {
                this.onBeginDeleteScheduleDelegate = new BeginOperationDelegate(this.OnBeginDeleteSchedule);
            }
            if ((this.onEndDeleteScheduleDelegate == null)) {
                this.onEndDeleteScheduleDelegate = new EndOperationDelegate(this.OnEndDeleteSchedule);
            }
            if ((this.onDeleteScheduleCompletedDelegate == null)) {
                this.onDeleteScheduleCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnDeleteScheduleCompleted);
            }
            base.InvokeAsync(this.onBeginDeleteScheduleDelegate, new object[] {
                        ScheduleID}, this.onEndDeleteScheduleDelegate, this.onDeleteScheduleCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportingService2005Soap.BeginSetScheduleProperties(string Name, string ScheduleID, ScheduleDefinition ScheduleDefinition, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetScheduleProperties(Name, ScheduleID, ScheduleDefinition, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void ReportingService2005Soap.EndSetScheduleProperties(System.IAsyncResult result) {
            base.Channel.EndSetScheduleProperties(result);
        }
        
        private System.IAsyncResult OnBeginSetScheduleProperties(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string Name = ((string)(inValues[0]));
            string ScheduleID = ((string)(inValues[1]));
            ScheduleDefinition ScheduleDefinition = ((ScheduleDefinition)(inValues[2]));
            return ((ReportingService2005Soap)(this)).BeginSetScheduleProperties(Name, ScheduleID, ScheduleDefinition, callback, asyncState);
        }
        
        private object[] OnEndSetScheduleProperties(System.IAsyncResult result) {
            ((ReportingService2005Soap)(this)).EndSetScheduleProperties(result);
            return null;
        }
        
        private void OnSetSchedulePropertiesCompleted(object state) {
            if ((this.fv != null)) {
                System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs)(state));
                this.fv(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void SetSchedulePropertiesAsync(string Name, string ScheduleID, ScheduleDefinition ScheduleDefinition) {
            this.SetSchedulePropertiesAsync(Name, ScheduleID, ScheduleDefinition, null);
        }
        
        public void SetSchedulePropertiesAsync(string Name, string ScheduleID, ScheduleDefinition ScheduleDefinition, object userState) {
            if ((this.onBeginSetSchedulePropertiesDelegate == null)) {
                this.onBeginSetSchedulePropertiesDelegate = new BeginOperationDelegate(this.OnBeginSetScheduleProperties);
            }
            if ((this.onEndSetSchedulePropertiesDelegate == null)) {
                this.onEndSetSchedulePropertiesDelegate = new EndOperationDelegate(this.OnEndSetScheduleProperties);
            }
            if ((this.onSetSchedulePropertiesCompletedDelegate == null)) {
                this.onSetSchedulePropertiesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetSchedulePropertiesCompleted);
            }
            base.InvokeAsync(this.onBeginSetSchedulePropertiesDelegate, new object[] {
                        Name,
                        ScheduleID,
                        ScheduleDefinition}, this.onEndSetSchedulePropertiesDelegate, this.onSetSchedulePropertiesCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportingService2005Soap.BeginGetScheduleProperties(string ScheduleID, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetScheduleProperties(ScheduleID, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        Schedule ReportingService2005Soap.EndGetScheduleProperties(System.IAsyncResult result) {
            return base.Channel.EndGetScheduleProperties(result);
        }
        
        private System.IAsyncResult OnBeginGetScheduleProperties(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string ScheduleID = ((string)(inValues[0]));
            return ((ReportingService2005Soap)(this)).BeginGetScheduleProperties(ScheduleID, callback, asyncState);
        }
        
        private object[] OnEndGetScheduleProperties(System.IAsyncResult result) {
            Schedule retVal = ((ReportingService2005Soap)(this)).EndGetScheduleProperties(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetSchedulePropertiesCompleted(object state) {
            if ((this.fw != null)) {
                System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs)(state));
                this.fw(this, new GetSchedulePropertiesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetSchedulePropertiesAsync(string ScheduleID) {
            this.GetSchedulePropertiesAsync(ScheduleID, null);
        }
        
        public void GetSchedulePropertiesAsync(string ScheduleID, object userState) {
            if ((this.onBeginGetSchedulePropertiesDelegate == null)) {
                this.onBeginGetSchedulePropertiesDelegate = new BeginOperationDelegate(this.OnBeginGetScheduleProperties);
            }
            if ((this.onEndGetSchedulePropertiesDelegate == null)) {
                this.onEndGetSchedulePropertiesDelegate = new EndOperationDelegate(this.OnEndGetScheduleProperties);
            }
            if ((this.onGetSchedulePropertiesCompletedDelegate == null)) {
                this.onGetSchedulePropertiesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetSchedulePropertiesCompleted);
            }
            base.InvokeAsync(this.onBeginGetSchedulePropertiesDelegate, new object[] {
                        ScheduleID}, this.onEndGetSchedulePropertiesDelegate, this.onGetSchedulePropertiesCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportingService2005Soap.BeginListScheduledReports(string ScheduleID, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginListScheduledReports(ScheduleID, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CatalogItem[] ReportingService2005Soap.EndListScheduledReports(System.IAsyncResult result) {
            return base.Channel.EndListScheduledReports(result);
        }
        
        private System.IAsyncResult OnBeginListScheduledReports(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string ScheduleID = ((string)(inValues[0]));
            return ((ReportingService2005Soap)(this)).BeginListScheduledReports(ScheduleID, callback, asyncState);
        }
        
        private object[] OnEndListScheduledReports(System.IAsyncResult result) {
            CatalogItem[] retVal = ((ReportingService2005Soap)(this)).EndListScheduledReports(result);
            return new object[] {
                    retVal};
        }
        
        private void OnListScheduledReportsCompleted(object state) {
            if ((this.fx != null)) {
                System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs)(state));
                this.fx(this, new ListScheduledReportsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
    }
}
