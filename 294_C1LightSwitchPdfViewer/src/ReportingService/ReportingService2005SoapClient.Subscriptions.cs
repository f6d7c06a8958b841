namespace C1.LightSwitch.PdfViewer.ReportingService {
	using System;
	using System.ComponentModel;
	using System.Windows;
	using System.Windows.Controls;
	using C1.LightSwitch.PdfViewer;
	using C1.LightSwitch.PdfViewer.ReportingService;
	using System.ServiceModel;
	
	
	public partial class ReportingService2005SoapClient : System.ServiceModel.ClientBase<ReportingService2005Soap>, ReportingService2005Soap {
		
		public void ListScheduledReportsAsync(string ScheduleID) {
			this.ListScheduledReportsAsync(ScheduleID, null);
		}
		
		public void ListScheduledReportsAsync(string ScheduleID, object userState) {
			if ((this.onBeginListScheduledReportsDelegate == null)) {
				this.onBeginListScheduledReportsDelegate = new BeginOperationDelegate(this.OnBeginListScheduledReports);
			}
			if ((this.onEndListScheduledReportsDelegate == null)) {
				this.onEndListScheduledReportsDelegate = new EndOperationDelegate(this.OnEndListScheduledReports);
			}
			if ((this.onListScheduledReportsCompletedDelegate == null)) {
				this.onListScheduledReportsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnListScheduledReportsCompleted);
			}
			base.InvokeAsync(this.onBeginListScheduledReportsDelegate, new object[] {
						ScheduleID}, this.onEndListScheduledReportsDelegate, this.onListScheduledReportsCompletedDelegate, userState);
		}
		
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
		System.IAsyncResult ReportingService2005Soap.BeginListSchedules(System.AsyncCallback callback, object asyncState) {
			return base.Channel.BeginListSchedules(callback, asyncState);
		}
		
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
		Schedule[] ReportingService2005Soap.EndListSchedules(System.IAsyncResult result) {
			return base.Channel.EndListSchedules(result);
		}
		
		private System.IAsyncResult OnBeginListSchedules(object[] inValues, System.AsyncCallback callback, object asyncState) {
			return ((ReportingService2005Soap)(this)).BeginListSchedules(callback, asyncState);
		}
		
		private object[] OnEndListSchedules(System.IAsyncResult result) {
			Schedule[] retVal = ((ReportingService2005Soap)(this)).EndListSchedules(result);
			return new object[] {
					retVal};
		}
		
		private void OnListSchedulesCompleted(object state) {
			if ((this.fy != null)) {
				InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
				this.fy(this, new ListSchedulesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
			}
		}
		
		public void ListSchedulesAsync() {
			this.ListSchedulesAsync(null);
		}
		
		public void ListSchedulesAsync(object userState) {
			if ((this.onBeginListSchedulesDelegate == null)) {
				this.onBeginListSchedulesDelegate = new BeginOperationDelegate(this.OnBeginListSchedules);
			}
			if ((this.onEndListSchedulesDelegate == null)) {
				this.onEndListSchedulesDelegate = new EndOperationDelegate(this.OnEndListSchedules);
			}
			if ((this.onListSchedulesCompletedDelegate == null)) {
				this.onListSchedulesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnListSchedulesCompleted);
			}
			base.InvokeAsync(this.onBeginListSchedulesDelegate, null, this.onEndListSchedulesDelegate, this.onListSchedulesCompletedDelegate, userState);
		}
		
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
		System.IAsyncResult ReportingService2005Soap.BeginPauseSchedule(string ScheduleID, System.AsyncCallback callback, object asyncState) {
			return base.Channel.BeginPauseSchedule(ScheduleID, callback, asyncState);
		}
		
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
		void ReportingService2005Soap.EndPauseSchedule(System.IAsyncResult result) {
			base.Channel.EndPauseSchedule(result);
		}
		
		private System.IAsyncResult OnBeginPauseSchedule(object[] inValues, System.AsyncCallback callback, object asyncState) {
			string ScheduleID = ((string)(inValues[0]));
			return ((ReportingService2005Soap)(this)).BeginPauseSchedule(ScheduleID, callback, asyncState);
		}
		
		private object[] OnEndPauseSchedule(System.IAsyncResult result) {
			((ReportingService2005Soap)(this)).EndPauseSchedule(result);
			return null;
		}
		
		private void OnPauseScheduleCompleted(object state) {
			if ((this.fz != null)) {
				InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
				this.fz(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
			}
		}
		
		public void PauseScheduleAsync(string ScheduleID) {
			this.PauseScheduleAsync(ScheduleID, null);
		}
		
		public void PauseScheduleAsync(string ScheduleID, object userState) {
			if ((this.onBeginPauseScheduleDelegate == null)) {
				this.onBeginPauseScheduleDelegate = new BeginOperationDelegate(this.OnBeginPauseSchedule);
			}
			if ((this.onEndPauseScheduleDelegate == null)) {
				this.onEndPauseScheduleDelegate = new EndOperationDelegate(this.OnEndPauseSchedule);
			}
			if ((this.onPauseScheduleCompletedDelegate == null)) {
				this.onPauseScheduleCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnPauseScheduleCompleted);
			}
			base.InvokeAsync(this.onBeginPauseScheduleDelegate, new object[] {
						ScheduleID}, this.onEndPauseScheduleDelegate, this.onPauseScheduleCompletedDelegate, userState);
		}
		
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
		System.IAsyncResult ReportingService2005Soap.BeginResumeSchedule(string ScheduleID, System.AsyncCallback callback, object asyncState) {
			return base.Channel.BeginResumeSchedule(ScheduleID, callback, asyncState);
		}
		
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
		void ReportingService2005Soap.EndResumeSchedule(System.IAsyncResult result) {
			base.Channel.EndResumeSchedule(result);
		}
		
		private System.IAsyncResult OnBeginResumeSchedule(object[] inValues, System.AsyncCallback callback, object asyncState) {
			string ScheduleID = ((string)(inValues[0]));
			return ((ReportingService2005Soap)(this)).BeginResumeSchedule(ScheduleID, callback, asyncState);
		}
		
		private object[] OnEndResumeSchedule(System.IAsyncResult result) {
			((ReportingService2005Soap)(this)).EndResumeSchedule(result);
			return null;
		}
		
		private void OnResumeScheduleCompleted(object state) {
			if ((this.ga != null)) {
				InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
				this.ga(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
			}
		}
		
		public void ResumeScheduleAsync(string ScheduleID) {
			this.ResumeScheduleAsync(ScheduleID, null);
		}
		
		public void ResumeScheduleAsync(string ScheduleID, object userState) {
			if ((this.onBeginResumeScheduleDelegate == null)) {
				this.onBeginResumeScheduleDelegate = new BeginOperationDelegate(this.OnBeginResumeSchedule);
			}
			if ((this.onEndResumeScheduleDelegate == null)) {
				this.onEndResumeScheduleDelegate = new EndOperationDelegate(this.OnEndResumeSchedule);
			}
			if ((this.onResumeScheduleCompletedDelegate == null)) {
				this.onResumeScheduleCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnResumeScheduleCompleted);
			}
			base.InvokeAsync(this.onBeginResumeScheduleDelegate, new object[] {
						ScheduleID}, this.onEndResumeScheduleDelegate, this.onResumeScheduleCompletedDelegate, userState);
		}
		
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
		System.IAsyncResult ReportingService2005Soap.BeginCreateSubscription(string Report, ExtensionSettings ExtensionSettings, string Description, string EventType, string MatchData, ParameterValue[] Parameters, System.AsyncCallback callback, object asyncState) {
			return base.Channel.BeginCreateSubscription(Report, ExtensionSettings, Description, EventType, MatchData, Parameters, callback, asyncState);
		}
		
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
		string ReportingService2005Soap.EndCreateSubscription(System.IAsyncResult result) {
			return base.Channel.EndCreateSubscription(result);
		}
		
		private System.IAsyncResult OnBeginCreateSubscription(object[] inValues, System.AsyncCallback callback, object asyncState) {
			string Report = ((string)(inValues[0]));
			ExtensionSettings ExtensionSettings = ((ExtensionSettings)(inValues[1]));
			string Description = ((string)(inValues[2]));
			string EventType = ((string)(inValues[3]));
			string MatchData = ((string)(inValues[4]));
			ParameterValue[] Parameters = ((ParameterValue[])(inValues[5]));
			return ((ReportingService2005Soap)(this)).BeginCreateSubscription(Report, ExtensionSettings, Description, EventType, MatchData, Parameters, callback, asyncState);
		}
		
		private object[] OnEndCreateSubscription(System.IAsyncResult result) {
			string retVal = ((ReportingService2005Soap)(this)).EndCreateSubscription(result);
			return new object[] {
					retVal};
		}
		
		private void OnCreateSubscriptionCompleted(object state) {
			if ((this.gb != null)) {
				InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
				this.gb(this, new CreateSubscriptionCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
			}
		}
		
		public void CreateSubscriptionAsync(string Report, ExtensionSettings ExtensionSettings, string Description, string EventType, string MatchData, ParameterValue[] Parameters) {
			this.CreateSubscriptionAsync(Report, ExtensionSettings, Description, EventType, MatchData, Parameters, null);
		}
		
		public void CreateSubscriptionAsync(string Report, ExtensionSettings ExtensionSettings, string Description, string EventType, string MatchData, ParameterValue[] Parameters, object userState) {
			if ((this.onBeginCreateSubscriptionDelegate == null)) {
				this.onBeginCreateSubscriptionDelegate = new BeginOperationDelegate(this.OnBeginCreateSubscription);
			}
			if ((this.onEndCreateSubscriptionDelegate == null)) {
				this.onEndCreateSubscriptionDelegate = new EndOperationDelegate(this.OnEndCreateSubscription);
			}
			if ((this.onCreateSubscriptionCompletedDelegate == null)) {
				this.onCreateSubscriptionCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCreateSubscriptionCompleted);
			}
			base.InvokeAsync(this.onBeginCreateSubscriptionDelegate, new object[] {
						Report,
						ExtensionSettings,
						Description,
						EventType,
						MatchData,
						Parameters}, this.onEndCreateSubscriptionDelegate, this.onCreateSubscriptionCompletedDelegate, userState);
		}
		
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
		System.IAsyncResult ReportingService2005Soap.BeginCreateDataDrivenSubscription(string Report, ExtensionSettings ExtensionSettings, DataRetrievalPlan DataRetrievalPlan, string Description, string EventType, string MatchData, ParameterValueOrFieldReference[] Parameters, System.AsyncCallback callback, object asyncState) {
			return base.Channel.BeginCreateDataDrivenSubscription(Report, ExtensionSettings, DataRetrievalPlan, Description, EventType, MatchData, Parameters, callback, asyncState);
		}
		
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
		string ReportingService2005Soap.EndCreateDataDrivenSubscription(System.IAsyncResult result) {
			return base.Channel.EndCreateDataDrivenSubscription(result);
		}
		
		private System.IAsyncResult OnBeginCreateDataDrivenSubscription(object[] inValues, System.AsyncCallback callback, object asyncState) {
			string Report = ((string)(inValues[0]));
			ExtensionSettings ExtensionSettings = ((ExtensionSettings)(inValues[1]));
			DataRetrievalPlan DataRetrievalPlan = ((DataRetrievalPlan)(inValues[2]));
			string Description = ((string)(inValues[3]));
			string EventType = ((string)(inValues[4]));
			string MatchData = ((string)(inValues[5]));
			ParameterValueOrFieldReference[] Parameters = ((ParameterValueOrFieldReference[])(inValues[6]));
			return ((ReportingService2005Soap)(this)).BeginCreateDataDrivenSubscription(Report, ExtensionSettings, DataRetrievalPlan, Description, EventType, MatchData, Parameters, callback, asyncState);
		}
		
		private object[] OnEndCreateDataDrivenSubscription(System.IAsyncResult result) {
			string retVal = ((ReportingService2005Soap)(this)).EndCreateDataDrivenSubscription(result);
			return new object[] {
					retVal};
		}
		
		private void OnCreateDataDrivenSubscriptionCompleted(object state) {
			if ((this.gc != null)) {
				InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
				this.gc(this, new CreateDataDrivenSubscriptionCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
			}
		}
		
		public void CreateDataDrivenSubscriptionAsync(string Report, ExtensionSettings ExtensionSettings, DataRetrievalPlan DataRetrievalPlan, string Description, string EventType, string MatchData, ParameterValueOrFieldReference[] Parameters) {
			this.CreateDataDrivenSubscriptionAsync(Report, ExtensionSettings, DataRetrievalPlan, Description, EventType, MatchData, Parameters, null);
		}
		
		public void CreateDataDrivenSubscriptionAsync(string Report, ExtensionSettings ExtensionSettings, DataRetrievalPlan DataRetrievalPlan, string Description, string EventType, string MatchData, ParameterValueOrFieldReference[] Parameters, object userState) {
			if ((this.onBeginCreateDataDrivenSubscriptionDelegate == null)) {
				this.onBeginCreateDataDrivenSubscriptionDelegate = new BeginOperationDelegate(this.OnBeginCreateDataDrivenSubscription);
			}
			if ((this.onEndCreateDataDrivenSubscriptionDelegate == null)) {
				this.onEndCreateDataDrivenSubscriptionDelegate = new EndOperationDelegate(this.OnEndCreateDataDrivenSubscription);
			}
			if ((this.onCreateDataDrivenSubscriptionCompletedDelegate == null)) {
				this.onCreateDataDrivenSubscriptionCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCreateDataDrivenSubscriptionCompleted);
			}
			base.InvokeAsync(this.onBeginCreateDataDrivenSubscriptionDelegate, new object[] {
						Report,
						ExtensionSettings,
						DataRetrievalPlan,
						Description,
						EventType,
						MatchData,
						Parameters}, this.onEndCreateDataDrivenSubscriptionDelegate, this.onCreateDataDrivenSubscriptionCompletedDelegate, userState);
		}
		
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
		System.IAsyncResult ReportingService2005Soap.BeginSetSubscriptionProperties(string SubscriptionID, ExtensionSettings ExtensionSettings, string Description, string EventType, string MatchData, ParameterValue[] Parameters, System.AsyncCallback callback, object asyncState) {
			return base.Channel.BeginSetSubscriptionProperties(SubscriptionID, ExtensionSettings, Description, EventType, MatchData, Parameters, callback, asyncState);
		}
		
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
		void ReportingService2005Soap.EndSetSubscriptionProperties(System.IAsyncResult result) {
			base.Channel.EndSetSubscriptionProperties(result);
		}
		
		private System.IAsyncResult OnBeginSetSubscriptionProperties(object[] inValues, System.AsyncCallback callback, object asyncState) {
			string SubscriptionID = ((string)(inValues[0]));
			ExtensionSettings ExtensionSettings = ((ExtensionSettings)(inValues[1]));
			string Description = ((string)(inValues[2]));
			string EventType = ((string)(inValues[3]));
			string MatchData = ((string)(inValues[4]));
			ParameterValue[] Parameters = ((ParameterValue[])(inValues[5]));
			return ((ReportingService2005Soap)(this)).BeginSetSubscriptionProperties(SubscriptionID, ExtensionSettings, Description, EventType, MatchData, Parameters, callback, asyncState);
		}
		
		private object[] OnEndSetSubscriptionProperties(System.IAsyncResult result) {
			((ReportingService2005Soap)(this)).EndSetSubscriptionProperties(result);
			return null;
		}
		
		private void OnSetSubscriptionPropertiesCompleted(object state) {
			if ((this.gd != null)) {
				InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
				this.gd(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
			}
		}
		
		public void SetSubscriptionPropertiesAsync(string SubscriptionID, ExtensionSettings ExtensionSettings, string Description, string EventType, string MatchData, ParameterValue[] Parameters) {
			this.SetSubscriptionPropertiesAsync(SubscriptionID, ExtensionSettings, Description, EventType, MatchData, Parameters, null);
		}
		
		public void SetSubscriptionPropertiesAsync(string SubscriptionID, ExtensionSettings ExtensionSettings, string Description, string EventType, string MatchData, ParameterValue[] Parameters, object userState) {
			if ((this.onBeginSetSubscriptionPropertiesDelegate == null)) {
				this.onBeginSetSubscriptionPropertiesDelegate = new BeginOperationDelegate(this.OnBeginSetSubscriptionProperties);
			}
			if ((this.onEndSetSubscriptionPropertiesDelegate == null)) {
				this.onEndSetSubscriptionPropertiesDelegate = new EndOperationDelegate(this.OnEndSetSubscriptionProperties);
			}
			if ((this.onSetSubscriptionPropertiesCompletedDelegate == null)) {
				this.onSetSubscriptionPropertiesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetSubscriptionPropertiesCompleted);
			}
			base.InvokeAsync(this.onBeginSetSubscriptionPropertiesDelegate, new object[] {
						SubscriptionID,
						ExtensionSettings,
						Description,
						EventType,
						MatchData,
						Parameters}, this.onEndSetSubscriptionPropertiesDelegate, this.onSetSubscriptionPropertiesCompletedDelegate, userState);
		}
		
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
		System.IAsyncResult ReportingService2005Soap.BeginSetDataDrivenSubscriptionProperties(string DataDrivenSubscriptionID, ExtensionSettings ExtensionSettings, DataRetrievalPlan DataRetrievalPlan, string Description, string EventType, string MatchData, ParameterValueOrFieldReference[] Parameters, System.AsyncCallback callback, object asyncState) {
			return base.Channel.BeginSetDataDrivenSubscriptionProperties(DataDrivenSubscriptionID, ExtensionSettings, DataRetrievalPlan, Description, EventType, MatchData, Parameters, callback, asyncState);
		}
		
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
		void ReportingService2005Soap.EndSetDataDrivenSubscriptionProperties(System.IAsyncResult result) {
			base.Channel.EndSetDataDrivenSubscriptionProperties(result);
		}
		
		private System.IAsyncResult OnBeginSetDataDrivenSubscriptionProperties(object[] inValues, System.AsyncCallback callback, object asyncState) {
			string DataDrivenSubscriptionID = ((string)(inValues[0]));
			ExtensionSettings ExtensionSettings = ((ExtensionSettings)(inValues[1]));
			DataRetrievalPlan DataRetrievalPlan = ((DataRetrievalPlan)(inValues[2]));
			string Description = ((string)(inValues[3]));
			string EventType = ((string)(inValues[4]));
			string MatchData = ((string)(inValues[5]));
			ParameterValueOrFieldReference[] Parameters = ((ParameterValueOrFieldReference[])(inValues[6]));
			return ((ReportingService2005Soap)(this)).BeginSetDataDrivenSubscriptionProperties(DataDrivenSubscriptionID, ExtensionSettings, DataRetrievalPlan, Description, EventType, MatchData, Parameters, callback, asyncState);
		}
		
		private object[] OnEndSetDataDrivenSubscriptionProperties(System.IAsyncResult result) {
			((ReportingService2005Soap)(this)).EndSetDataDrivenSubscriptionProperties(result);
			return null;
		}
		
		private void OnSetDataDrivenSubscriptionPropertiesCompleted(object state) {
			if ((this.ge != null)) {
				InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
				this.ge(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
			}
		}
		
		public void SetDataDrivenSubscriptionPropertiesAsync(string DataDrivenSubscriptionID, ExtensionSettings ExtensionSettings, DataRetrievalPlan DataRetrievalPlan, string Description, string EventType, string MatchData, ParameterValueOrFieldReference[] Parameters) {
			this.SetDataDrivenSubscriptionPropertiesAsync(DataDrivenSubscriptionID, ExtensionSettings, DataRetrievalPlan, Description, EventType, MatchData, Parameters, null);
		}
		
		public void SetDataDrivenSubscriptionPropertiesAsync(string DataDrivenSubscriptionID, ExtensionSettings ExtensionSettings, DataRetrievalPlan DataRetrievalPlan, string Description, string EventType, string MatchData, ParameterValueOrFieldReference[] Parameters, object userState) {
			if ((this.onBeginSetDataDrivenSubscriptionPropertiesDelegate == null)) {
				this.onBeginSetDataDrivenSubscriptionPropertiesDelegate = new BeginOperationDelegate(this.OnBeginSetDataDrivenSubscriptionProperties);
			}
			if ((this.onEndSetDataDrivenSubscriptionPropertiesDelegate == null)) {
				this.onEndSetDataDrivenSubscriptionPropertiesDelegate = new EndOperationDelegate(this.OnEndSetDataDrivenSubscriptionProperties);
			}
			if ((this.onSetDataDrivenSubscriptionPropertiesCompletedDelegate == null)) {
				this.onSetDataDrivenSubscriptionPropertiesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetDataDrivenSubscriptionPropertiesCompleted);
			}
			base.InvokeAsync(this.onBeginSetDataDrivenSubscriptionPropertiesDelegate, new object[] {
						DataDrivenSubscriptionID,
						ExtensionSettings,
						DataRetrievalPlan,
						Description,
						EventType,
						MatchData,
						Parameters}, this.onEndSetDataDrivenSubscriptionPropertiesDelegate, this.onSetDataDrivenSubscriptionPropertiesCompletedDelegate, userState);
		}
		
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
		System.IAsyncResult ReportingService2005Soap.BeginGetSubscriptionProperties(string SubscriptionID, System.AsyncCallback callback, object asyncState) {
			return base.Channel.BeginGetSubscriptionProperties(SubscriptionID, callback, asyncState);
		}
		
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
		string ReportingService2005Soap.EndGetSubscriptionProperties(out ExtensionSettings ExtensionSettings, out string Description, out ActiveState Active, out string Status, out string EventType, out string MatchData, out ParameterValue[] Parameters, System.IAsyncResult result) {
			return base.Channel.EndGetSubscriptionProperties(out ExtensionSettings, out Description, out Active, out Status, out EventType, out MatchData, out Parameters, result);
		}
		
		private System.IAsyncResult OnBeginGetSubscriptionProperties(object[] inValues, System.AsyncCallback callback, object asyncState) {
			string SubscriptionID = ((string)(inValues[0]));
			return ((ReportingService2005Soap)(this)).BeginGetSubscriptionProperties(SubscriptionID, callback, asyncState);
		}
		
		private object[] OnEndGetSubscriptionProperties(System.IAsyncResult result) {
			ExtensionSettings ExtensionSettings = this.GetDefaultValueForInitialization<ExtensionSettings>();
			string Description = this.GetDefaultValueForInitialization<string>();
			ActiveState Active = this.GetDefaultValueForInitialization<ActiveState>();
			string Status = this.GetDefaultValueForInitialization<string>();
			string EventType = this.GetDefaultValueForInitialization<string>();
			string MatchData = this.GetDefaultValueForInitialization<string>();
			ParameterValue[] Parameters = this.GetDefaultValueForInitialization<ParameterValue[]>();
			string retVal = ((ReportingService2005Soap)(this)).EndGetSubscriptionProperties(out ExtensionSettings, out Description, out Active, out Status, out EventType, out MatchData, out Parameters, result);
			return new object[] {
					ExtensionSettings,
					Description,
					Active,
					Status,
					EventType,
					MatchData,
					Parameters,
					retVal};
		}
		
		private void OnGetSubscriptionPropertiesCompleted(object state) {
			if ((this.gf != null)) {
				InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
				this.gf(this, new GetSubscriptionPropertiesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
			}
		}
		
		public void GetSubscriptionPropertiesAsync(string SubscriptionID) {
			this.GetSubscriptionPropertiesAsync(SubscriptionID, null);
		}
		
		public void GetSubscriptionPropertiesAsync(string SubscriptionID, object userState) {
			if ((this.onBeginGetSubscriptionPropertiesDelegate == null)) {
				this.onBeginGetSubscriptionPropertiesDelegate = new BeginOperationDelegate(this.OnBeginGetSubscriptionProperties);
			}
			if ((this.onEndGetSubscriptionPropertiesDelegate == null)) {
				this.onEndGetSubscriptionPropertiesDelegate = new EndOperationDelegate(this.OnEndGetSubscriptionProperties);
			}
			if ((this.onGetSubscriptionPropertiesCompletedDelegate == null)) {
				this.onGetSubscriptionPropertiesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetSubscriptionPropertiesCompleted);
			}
			base.InvokeAsync(this.onBeginGetSubscriptionPropertiesDelegate, new object[] {
						SubscriptionID}, this.onEndGetSubscriptionPropertiesDelegate, this.onGetSubscriptionPropertiesCompletedDelegate, userState);
		}
		
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
		System.IAsyncResult ReportingService2005Soap.BeginGetDataDrivenSubscriptionProperties(string DataDrivenSubscriptionID, System.AsyncCallback callback, object asyncState) {
			return base.Channel.BeginGetDataDrivenSubscriptionProperties(DataDrivenSubscriptionID, callback, asyncState);
		}
		
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
		string ReportingService2005Soap.EndGetDataDrivenSubscriptionProperties(out ExtensionSettings ExtensionSettings, out DataRetrievalPlan DataRetrievalPlan, out string Description, out ActiveState Active, out string Status, out string EventType, out string MatchData, out ParameterValueOrFieldReference[] Parameters, System.IAsyncResult result) {
			return base.Channel.EndGetDataDrivenSubscriptionProperties(out ExtensionSettings, out DataRetrievalPlan, out Description, out Active, out Status, out EventType, out MatchData, out Parameters, result);
		}
		
		private System.IAsyncResult OnBeginGetDataDrivenSubscriptionProperties(object[] inValues, System.AsyncCallback callback, object asyncState) {
			string DataDrivenSubscriptionID = ((string)(inValues[0]));
			return ((ReportingService2005Soap)(this)).BeginGetDataDrivenSubscriptionProperties(DataDrivenSubscriptionID, callback, asyncState);
		}
		
		private object[] OnEndGetDataDrivenSubscriptionProperties(System.IAsyncResult result) {
			ExtensionSettings ExtensionSettings = this.GetDefaultValueForInitialization<ExtensionSettings>();
			DataRetrievalPlan DataRetrievalPlan = this.GetDefaultValueForInitialization<DataRetrievalPlan>();
			string Description = this.GetDefaultValueForInitialization<string>();
			ActiveState Active = this.GetDefaultValueForInitialization<ActiveState>();
			string Status = this.GetDefaultValueForInitialization<string>();
			string EventType = this.GetDefaultValueForInitialization<string>();
			string MatchData = this.GetDefaultValueForInitialization<string>();
			ParameterValueOrFieldReference[] Parameters = this.GetDefaultValueForInitialization<ParameterValueOrFieldReference[]>();
			string retVal = ((ReportingService2005Soap)(this)).EndGetDataDrivenSubscriptionProperties(out ExtensionSettings, out DataRetrievalPlan, out Description, out Active, out Status, out EventType, out MatchData, out Parameters, result);
			return new object[] {
					ExtensionSettings,
					DataRetrievalPlan,
					Description,
					Active,
					Status,
					EventType,
					MatchData,
					Parameters,
					retVal};
		}
	}
}
