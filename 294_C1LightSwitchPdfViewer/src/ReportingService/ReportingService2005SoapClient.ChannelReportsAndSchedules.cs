/*
 * Implements, on a WCF channel, the asynchronous Begin/End pairs of the reporting-service SOAP
 * contract for history snapshots, item searches, schedules, subscriptions, extensions, events,
 * roles and security policies. Each Begin method copies its inputs into an object array in
 * contract order. It passes that array, the operation name, and the caller's callback and state to
 * ChannelBase.BeginInvoke, then returns the IAsyncResult. The matching End method gives that
 * result back to EndInvoke under the same operation name, with an array sized to the operation's
 * out parameters. It then casts the returned object and each filled slot to the declared types.
 * The methods keep no fields of their own, so the only ordering rule is to pass each End the
 * IAsyncResult of its own operation's Begin.
 */
namespace C1.LightSwitch.PdfViewer.ReportingService {
    
    
    public partial class ReportingService2005SoapClient : System.ServiceModel.ClientBase<C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap>, C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap {
        
        private partial class ReportingService2005SoapClientChannel : System.ServiceModel.ClientBase<C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap>.ChannelBase<C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap>, C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap {
            /// <summary>
            /// Item goes into slot 0 of a one-element array. BeginInvoke returns at once, and the
            /// IAsyncResult it yields is the value EndGetItemDataSources needs later.
            /// </summary>
            public System.IAsyncResult BeginGetItemDataSources(string Item, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = Item;
                System.IAsyncResult _result = base.BeginInvoke("GetItemDataSources", _args, callback, asyncState);
                return _result;
            }
            /// <summary>
            /// The zero-length array tells EndInvoke that this operation has no out parameters. The
            /// object it returns is cast to DataSource[]: a null passes through as null, while an
            /// object of another type throws InvalidCastException.
            /// </summary>
            public C1.LightSwitch.PdfViewer.ReportingService.DataSource[] EndGetItemDataSources(System.IAsyncResult result) {
                object[] _args = new object[0];
                C1.LightSwitch.PdfViewer.ReportingService.DataSource[] _result = ((C1.LightSwitch.PdfViewer.ReportingService.DataSource[])(base.EndInvoke("GetItemDataSources", _args, result)));
                return _result;
            }
            /// <summary>
            /// This follows the same one-argument layout as BeginGetItemDataSources. Only the
            /// operation name differs, and EndGetItemDataSourcePrompts passes that identical string
            /// to EndInvoke.
            /// </summary>
            public System.IAsyncResult BeginGetItemDataSourcePrompts(string Item, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = Item;
                System.IAsyncResult _result = base.BeginInvoke("GetItemDataSourcePrompts", _args, callback, asyncState);
                return _result;
            }
            /// <summary>
            /// Only the return value comes back, so the out array stays empty, and the result is
            /// cast to DataSourcePrompt[].
            /// </summary>
            public C1.LightSwitch.PdfViewer.ReportingService.DataSourcePrompt[] EndGetItemDataSourcePrompts(System.IAsyncResult result) {
                object[] _args = new object[0];
                C1.LightSwitch.PdfViewer.ReportingService.DataSourcePrompt[] _result = ((C1.LightSwitch.PdfViewer.ReportingService.DataSourcePrompt[])(base.EndInvoke("GetItemDataSourcePrompts", _args, result)));
                return _result;
            }
            /// <summary>
            /// Report is the only input. Warnings are not sent; they appear only on the End side as
            /// an out value.
            /// </summary>
            public System.IAsyncResult BeginCreateReportHistorySnapshot(string Report, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = Report;
                System.IAsyncResult _result = base.BeginInvoke("CreateReportHistorySnapshot", _args, callback, asyncState);
                return _result;
            }
            /// <summary>
            /// The array has one slot per out parameter, and EndInvoke fills it during the call.
            /// The string return value is taken from EndInvoke itself, after which slot 0 is cast
            /// to Warning[]. Warnings comes before the IAsyncResult in the signature but is
            /// assigned last.
            /// </summary>
            public string EndCreateReportHistorySnapshot(out C1.LightSwitch.PdfViewer.ReportingService.Warning[] Warnings, System.IAsyncResult result) {
                object[] _args = new object[1];
                string _result = ((string)(base.EndInvoke("CreateReportHistorySnapshot", _args, result)));
                Warnings = ((C1.LightSwitch.PdfViewer.ReportingService.Warning[])(_args[0]));
                return _result;
            }
            /// <summary>
            /// A single SetReportHistoryOptionsRequest object fills slot 0, so every input of this
            /// call travels inside that wrapper rather than as separate slots.
            /// </summary>
            public System.IAsyncResult BeginSetReportHistoryOptions(C1.LightSwitch.PdfViewer.ReportingService.SetReportHistoryOptionsRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("SetReportHistoryOptions", _args, callback, asyncState);
                return _result;
            }
            /// <summary>
            /// The whole SetReportHistoryOptionsResponse is returned as is. No out parameters are
            /// unpacked here, so the caller reads individual results from the response's members.
            /// </summary>
            public C1.LightSwitch.PdfViewer.ReportingService.SetReportHistoryOptionsResponse EndSetReportHistoryOptions(System.IAsyncResult result) {
                object[] _args = new object[0];
                C1.LightSwitch.PdfViewer.ReportingService.SetReportHistoryOptionsResponse _result = ((C1.LightSwitch.PdfViewer.ReportingService.SetReportHistoryOptionsResponse)(base.EndInvoke("SetReportHistoryOptions", _args, result)));
                return _result;
            }
            /// <summary>
            /// This is the request-wrapper pattern of BeginSetReportHistoryOptions applied to the
            /// GetReportHistoryOptions operation, with the request object in slot 0.
            /// </summary>
            public System.IAsyncResult BeginGetReportHistoryOptions(C1.LightSwitch.PdfViewer.ReportingService.GetReportHistoryOptionsRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("GetReportHistoryOptions", _args, callback, asyncState);
                return _result;
            }
            /// <summary>
            /// Like EndSetReportHistoryOptions, this returns the wrapper response type and uses an
            /// empty out array.
            /// </summary>
            public C1.LightSwitch.PdfViewer.ReportingService.GetReportHistoryOptionsResponse EndGetReportHistoryOptions(System.IAsyncResult result) {
                object[] _args = new object[0];
                C1.LightSwitch.PdfViewer.ReportingService.GetReportHistoryOptionsResponse _result = ((C1.LightSwitch.PdfViewer.ReportingService.GetReportHistoryOptionsResponse)(base.EndInvoke("GetReportHistoryOptions", _args, result)));
                return _result;
            }
            /// <summary>
            /// UseSystem and HistoryLimit are boxed into slots 1 and 2 after Report. The slots must
            /// keep the order Report, UseSystem, HistoryLimit; swapping the last two would place an
            /// int such as 10 where the bool is expected.
            /// </summary>
            public System.IAsyncResult BeginSetReportHistoryLimit(string Report, bool UseSystem, int HistoryLimit, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[3];
                _args[0] = Report;
                _args[1] = UseSystem;
                _args[2] = HistoryLimit;
                System.IAsyncResult _result = base.BeginInvoke("SetReportHistoryLimit", _args, callback, asyncState);
                return _result;
            }
            /// <summary>
            /// The operation returns nothing, but EndInvoke is still called so the asynchronous
            /// call is completed and any fault it carries is raised to the caller here.
            /// </summary>
            public void EndSetReportHistoryLimit(System.IAsyncResult result) {
                object[] _args = new object[0];
                base.EndInvoke("SetReportHistoryLimit", _args, result);
            }
            /// <summary>
            /// This is a single-input Begin whose End yields an int result plus two out values.
            /// </summary>
            public System.IAsyncResult BeginGetReportHistoryLimit(string Report, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = Report;
                System.IAsyncResult _result = base.BeginInvoke("GetReportHistoryLimit", _args, callback, asyncState);
                return _result;
            }
            /// <summary>
            /// The int return value is unboxed first, then slot 0 is unboxed to bool for IsSystem
            /// and slot 1 to int for SystemLimit. Unboxing requires each slot to hold exactly that
            /// boxed type: a null slot throws NullReferenceException, and another type throws
            /// InvalidCastException.
            /// </summary>
            public int EndGetReportHistoryLimit(out bool IsSystem, out int SystemLimit, System.IAsyncResult result) {
                object[] _args = new object[2];
                int _result = ((int)(base.EndInvoke("GetReportHistoryLimit", _args, result)));
                IsSystem = ((bool)(_args[0]));
                SystemLimit = ((int)(_args[1]));
                return _result;
            }
            /// <summary>
            /// Report is the only input. The IAsyncResult is handed back before the server
            /// responds.
            /// </summary>
            public System.IAsyncResult BeginListReportHistory(string Report, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = Report;
                System.IAsyncResult _result = base.BeginInvoke("ListReportHistory", _args, callback, asyncState);
                return _result;
            }
            /// <summary>
            /// The EndInvoke result is cast to ReportHistorySnapshot[]. A null result stays null,
            /// so code that iterates the array should allow for that case.
            /// </summary>
            public C1.LightSwitch.PdfViewer.ReportingService.ReportHistorySnapshot[] EndListReportHistory(System.IAsyncResult result) {
                object[] _args = new object[0];
                C1.LightSwitch.PdfViewer.ReportingService.ReportHistorySnapshot[] _result = ((C1.LightSwitch.PdfViewer.ReportingService.ReportHistorySnapshot[])(base.EndInvoke("ListReportHistory", _args, result)));
                return _result;
            }
            /// <summary>
            /// Report goes in slot 0 and HistoryID in slot 1, following the parameter order of the
            /// DeleteReportHistorySnapshot operation.
            /// </summary>
            public System.IAsyncResult BeginDeleteReportHistorySnapshot(string Report, string HistoryID, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[2];
                _args[0] = Report;
                _args[1] = HistoryID;
                System.IAsyncResult _result = base.BeginInvoke("DeleteReportHistorySnapshot", _args, callback, asyncState);
                return _result;
            }
            /// <summary>
            /// Nothing is returned, but reaching EndInvoke is what finishes the call and surfaces
            /// its errors.
            /// </summary>
            public void EndDeleteReportHistorySnapshot(System.IAsyncResult result) {
                object[] _args = new object[0];
                base.EndInvoke("DeleteReportHistorySnapshot", _args, result);
            }
            /// <summary>
            /// Three inputs are packed: Folder, the BooleanOperator enum boxed into slot 1, and the
            /// whole Conditions array as one object in slot 2, not spread across several slots.
            /// </summary>
            public System.IAsyncResult BeginFindItems(string Folder, C1.LightSwitch.PdfViewer.ReportingService.BooleanOperatorEnum BooleanOperator, C1.LightSwitch.PdfViewer.ReportingService.SearchCondition[] Conditions, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[3];
                _args[0] = Folder;
                _args[1] = BooleanOperator;
                _args[2] = Conditions;
                System.IAsyncResult _result = base.BeginInvoke("FindItems", _args, callback, asyncState);
                return _result;
            }
            /// <summary>
            /// The result of FindItems is cast to CatalogItem[], the same element type that
            /// EndListScheduledReports returns.
            /// </summary>
            public C1.LightSwitch.PdfViewer.ReportingService.CatalogItem[] EndFindItems(System.IAsyncResult result) {
                object[] _args = new object[0];
                C1.LightSwitch.PdfViewer.ReportingService.CatalogItem[] _result = ((C1.LightSwitch.PdfViewer.ReportingService.CatalogItem[])(base.EndInvoke("FindItems", _args, result)));
                return _result;
            }
            /// <summary>
            /// Name fills slot 0 and ScheduleDefinition fills slot 1. The End side returns a string
            /// and unpacks no out values.
            /// </summary>
            public System.IAsyncResult BeginCreateSchedule(string Name, C1.LightSwitch.PdfViewer.ReportingService.ScheduleDefinition ScheduleDefinition, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[2];
                _args[0] = Name;
                _args[1] = ScheduleDefinition;
                System.IAsyncResult _result = base.BeginInvoke("CreateSchedule", _args, callback, asyncState);
                return _result;
            }
            /// <summary>
            /// With no out parameters the array is empty, and the returned object is cast to
            /// string.
            /// </summary>
            public string EndCreateSchedule(System.IAsyncResult result) {
                object[] _args = new object[0];
                string _result = ((string)(base.EndInvoke("CreateSchedule", _args, result)));
                return _result;
            }
            /// <summary>
            /// ScheduleID is the sole input.
            /// </summary>
            public System.IAsyncResult BeginDeleteSchedule(string ScheduleID, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = ScheduleID;
                System.IAsyncResult _result = base.BeginInvoke("DeleteSchedule", _args, callback, asyncState);
                return _result;
            }
            /// <summary>
            /// This is a void End, still called for the reason given at EndSetReportHistoryLimit.
            /// </summary>
            public void EndDeleteSchedule(System.IAsyncResult result) {
                object[] _args = new object[0];
                base.EndInvoke("DeleteSchedule", _args, result);
            }
            /// <summary>
            /// There are three inputs, in the order Name, ScheduleID, ScheduleDefinition. The ID
            /// sits in slot 1 here, whereas the ID-only operations put it in slot 0.
            /// </summary>
            public System.IAsyncResult BeginSetScheduleProperties(string Name, string ScheduleID, C1.LightSwitch.PdfViewer.ReportingService.ScheduleDefinition ScheduleDefinition, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[3];
                _args[0] = Name;
                _args[1] = ScheduleID;
                _args[2] = ScheduleDefinition;
                System.IAsyncResult _result = base.BeginInvoke("SetScheduleProperties", _args, callback, asyncState);
                return _result;
            }
            /// <summary>
            /// This completes SetScheduleProperties; there is no return value and no out array
            /// content.
            /// </summary>
            public void EndSetScheduleProperties(System.IAsyncResult result) {
                object[] _args = new object[0];
                base.EndInvoke("SetScheduleProperties", _args, result);
            }
            /// <summary>
            /// A single ScheduleID input is sent to GetScheduleProperties.
            /// </summary>
            public System.IAsyncResult BeginGetScheduleProperties(string ScheduleID, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = ScheduleID;
                System.IAsyncResult _result = base.BeginInvoke("GetScheduleProperties", _args, callback, asyncState);
                return _result;
            }
            /// <summary>
            /// The result is cast to one Schedule object, not an array, unlike EndListSchedules.
            /// </summary>
            public C1.LightSwitch.PdfViewer.ReportingService.Schedule EndGetScheduleProperties(System.IAsyncResult result) {
                object[] _args = new object[0];
                C1.LightSwitch.PdfViewer.ReportingService.Schedule _result = ((C1.LightSwitch.PdfViewer.ReportingService.Schedule)(base.EndInvoke("GetScheduleProperties", _args, result)));
                return _result;
            }
            /// <summary>
            /// ScheduleID is sent alone. The End side returns CatalogItem[] rather than schedule
            /// objects.
            /// </summary>
            public System.IAsyncResult BeginListScheduledReports(string ScheduleID, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = ScheduleID;
                System.IAsyncResult _result = base.BeginInvoke("ListScheduledReports", _args, callback, asyncState);
                return _result;
            }
            /// <summary>
            /// The result is cast to CatalogItem[], the same type FindItems produces.
            /// </summary>
            public C1.LightSwitch.PdfViewer.ReportingService.CatalogItem[] EndListScheduledReports(System.IAsyncResult result) {
                object[] _args = new object[0];
                C1.LightSwitch.PdfViewer.ReportingService.CatalogItem[] _result = ((C1.LightSwitch.PdfViewer.ReportingService.CatalogItem[])(base.EndInvoke("ListScheduledReports", _args, result)));
                return _result;
            }
            /// <summary>
            /// This operation has no inputs, but an empty array is still passed because BeginInvoke
            /// always takes an argument array.
            /// </summary>
            public System.IAsyncResult BeginListSchedules(System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[0];
                System.IAsyncResult _result = base.BeginInvoke("ListSchedules", _args, callback, asyncState);
                return _result;
            }
            /// <summary>
            /// The result is cast to Schedule[], the array form of what EndGetScheduleProperties
            /// returns.
            /// </summary>
            public C1.LightSwitch.PdfViewer.ReportingService.Schedule[] EndListSchedules(System.IAsyncResult result) {
                object[] _args = new object[0];
                C1.LightSwitch.PdfViewer.ReportingService.Schedule[] _result = ((C1.LightSwitch.PdfViewer.ReportingService.Schedule[])(base.EndInvoke("ListSchedules", _args, result)));
                return _result;
            }
            /// <summary>
            /// ScheduleID in slot 0 is the only input, the same layout as BeginResumeSchedule.
            /// </summary>
            public System.IAsyncResult BeginPauseSchedule(string ScheduleID, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = ScheduleID;
                System.IAsyncResult _result = base.BeginInvoke("PauseSchedule", _args, callback, asyncState);
                return _result;
            }
            /// <summary>
            /// This void End completes PauseSchedule.
            /// </summary>
            public void EndPauseSchedule(System.IAsyncResult result) {
                object[] _args = new object[0];
                base.EndInvoke("PauseSchedule", _args, result);
            }
            /// <summary>
            /// This mirrors BeginPauseSchedule except for the operation name string.
            /// </summary>
            public System.IAsyncResult BeginResumeSchedule(string ScheduleID, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = ScheduleID;
                System.IAsyncResult _result = base.BeginInvoke("ResumeSchedule", _args, callback, asyncState);
                return _result;
            }
            /// <summary>
            /// This void End completes ResumeSchedule.
            /// </summary>
            public void EndResumeSchedule(System.IAsyncResult result) {
                object[] _args = new object[0];
                base.EndInvoke("ResumeSchedule", _args, result);
            }
            /// <summary>
            /// There are six inputs in contract order. The Parameters array of ParameterValue takes
            /// a single slot, and callback and state stay outside the array because BeginInvoke
            /// takes them separately.
            /// </summary>
            public System.IAsyncResult BeginCreateSubscription(string Report, C1.LightSwitch.PdfViewer.ReportingService.ExtensionSettings ExtensionSettings, string Description, string EventType, string MatchData, C1.LightSwitch.PdfViewer.ReportingService.ParameterValue[] Parameters, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[6];
                _args[0] = Report;
                _args[1] = ExtensionSettings;
                _args[2] = Description;
                _args[3] = EventType;
                _args[4] = MatchData;
                _args[5] = Parameters;
                System.IAsyncResult _result = base.BeginInvoke("CreateSubscription", _args, callback, asyncState);
                return _result;
            }
            /// <summary>
            /// The string returned by CreateSubscription is cast from the EndInvoke result, and the
            /// out array stays empty.
            /// </summary>
            public string EndCreateSubscription(System.IAsyncResult result) {
                object[] _args = new object[0];
                string _result = ((string)(base.EndInvoke("CreateSubscription", _args, result)));
                return _result;
            }
            /// <summary>
            /// This takes seven inputs: the BeginCreateSubscription layout with DataRetrievalPlan
            /// inserted at slot 2. That shifts Description, EventType and MatchData up by one, for
            /// example MatchData moves from slot 4 to slot 5. Parameters here is
            /// ParameterValueOrFieldReference[].
            /// </summary>
            public System.IAsyncResult BeginCreateDataDrivenSubscription(string Report, C1.LightSwitch.PdfViewer.ReportingService.ExtensionSettings ExtensionSettings, C1.LightSwitch.PdfViewer.ReportingService.DataRetrievalPlan DataRetrievalPlan, string Description, string EventType, string MatchData, C1.LightSwitch.PdfViewer.ReportingService.ParameterValueOrFieldReference[] Parameters, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[7];
                _args[0] = Report;
                _args[1] = ExtensionSettings;
                _args[2] = DataRetrievalPlan;
                _args[3] = Description;
                _args[4] = EventType;
                _args[5] = MatchData;
                _args[6] = Parameters;
                System.IAsyncResult _result = base.BeginInvoke("CreateDataDrivenSubscription", _args, callback, asyncState);
                return _result;
            }
            /// <summary>
            /// Like EndCreateSubscription, this returns the string result and reads no out slots.
            /// </summary>
            public string EndCreateDataDrivenSubscription(System.IAsyncResult result) {
                object[] _args = new object[0];
                string _result = ((string)(base.EndInvoke("CreateDataDrivenSubscription", _args, result)));
                return _result;
            }
            /// <summary>
            /// The slots match BeginCreateSubscription exactly, except that slot 0 holds
            /// SubscriptionID instead of Report.
            /// </summary>
            public System.IAsyncResult BeginSetSubscriptionProperties(string SubscriptionID, C1.LightSwitch.PdfViewer.ReportingService.ExtensionSettings ExtensionSettings, string Description, string EventType, string MatchData, C1.LightSwitch.PdfViewer.ReportingService.ParameterValue[] Parameters, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[6];
                _args[0] = SubscriptionID;
                _args[1] = ExtensionSettings;
                _args[2] = Description;
                _args[3] = EventType;
                _args[4] = MatchData;
                _args[5] = Parameters;
                System.IAsyncResult _result = base.BeginInvoke("SetSubscriptionProperties", _args, callback, asyncState);
                return _result;
            }
            /// <summary>
            /// This void End completes SetSubscriptionProperties.
            /// </summary>
            public void EndSetSubscriptionProperties(System.IAsyncResult result) {
                object[] _args = new object[0];
                base.EndInvoke("SetSubscriptionProperties", _args, result);
            }
            /// <summary>
            /// The slots match BeginCreateDataDrivenSubscription, except that slot 0 holds
            /// DataDrivenSubscriptionID instead of Report.
            /// </summary>
            public System.IAsyncResult BeginSetDataDrivenSubscriptionProperties(string DataDrivenSubscriptionID, C1.LightSwitch.PdfViewer.ReportingService.ExtensionSettings ExtensionSettings, C1.LightSwitch.PdfViewer.ReportingService.DataRetrievalPlan DataRetrievalPlan, string Description, string EventType, string MatchData, C1.LightSwitch.PdfViewer.ReportingService.ParameterValueOrFieldReference[] Parameters, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[7];
                _args[0] = DataDrivenSubscriptionID;
                _args[1] = ExtensionSettings;
                _args[2] = DataRetrievalPlan;
                _args[3] = Description;
                _args[4] = EventType;
                _args[5] = MatchData;
                _args[6] = Parameters;
                System.IAsyncResult _result = base.BeginInvoke("SetDataDrivenSubscriptionProperties", _args, callback, asyncState);
                return _result;
            }
            /// <summary>
            /// This void End completes SetDataDrivenSubscriptionProperties.
            /// </summary>
            public void EndSetDataDrivenSubscriptionProperties(System.IAsyncResult result) {
                object[] _args = new object[0];
                base.EndInvoke("SetDataDrivenSubscriptionProperties", _args, result);
            }
            /// <summary>
            /// SubscriptionID is the only input. All subscription details come back through the
            /// seven out parameters of the End method.
            /// </summary>
            public System.IAsyncResult BeginGetSubscriptionProperties(string SubscriptionID, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = SubscriptionID;
                System.IAsyncResult _result = base.BeginInvoke("GetSubscriptionProperties", _args, callback, asyncState);
                return _result;
            }
            /// <summary>
            /// Seven out slots are unpacked: settings, description, Active, status, event type,
            /// match data and parameters, with slot 2 cast to ActiveState. The string return value
            /// comes from EndInvoke, not from the array. Changing an index would bind a value to
            /// the wrong out parameter.
            /// </summary>
            public string EndGetSubscriptionProperties(out C1.LightSwitch.PdfViewer.ReportingService.ExtensionSettings ExtensionSettings, out string Description, out C1.LightSwitch.PdfViewer.ReportingService.ActiveState Active, out string Status, out string EventType, out string MatchData, out C1.LightSwitch.PdfViewer.ReportingService.ParameterValue[] Parameters, System.IAsyncResult result) {
                object[] _args = new object[7];
                string _result = ((string)(base.EndInvoke("GetSubscriptionProperties", _args, result)));
                ExtensionSettings = ((C1.LightSwitch.PdfViewer.ReportingService.ExtensionSettings)(_args[0]));
                Description = ((string)(_args[1]));
                Active = ((C1.LightSwitch.PdfViewer.ReportingService.ActiveState)(_args[2]));
                Status = ((string)(_args[3]));
                EventType = ((string)(_args[4]));
                MatchData = ((string)(_args[5]));
                Parameters = ((C1.LightSwitch.PdfViewer.ReportingService.ParameterValue[])(_args[6]));
                return _result;
            }
            /// <summary>
            /// DataDrivenSubscriptionID is the only input.
            /// </summary>
            public System.IAsyncResult BeginGetDataDrivenSubscriptionProperties(string DataDrivenSubscriptionID, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = DataDrivenSubscriptionID;
                System.IAsyncResult _result = base.BeginInvoke("GetDataDrivenSubscriptionProperties", _args, callback, asyncState);
                return _result;
            }
            /// <summary>
            /// Eight out slots follow the EndGetSubscriptionProperties layout, with
            /// DataRetrievalPlan at slot 1 pushing every later value up by one. For example, Active
            /// is read from slot 3 here instead of slot 2. Parameters comes back as
            /// ParameterValueOrFieldReference[].
            /// </summary>
            public string EndGetDataDrivenSubscriptionProperties(out C1.LightSwitch.PdfViewer.ReportingService.ExtensionSettings ExtensionSettings, out C1.LightSwitch.PdfViewer.ReportingService.DataRetrievalPlan DataRetrievalPlan, out string Description, out C1.LightSwitch.PdfViewer.ReportingService.ActiveState Active, out string Status, out string EventType, out string MatchData, out C1.LightSwitch.PdfViewer.ReportingService.ParameterValueOrFieldReference[] Parameters, System.IAsyncResult result) {
                object[] _args = new object[8];
                string _result = ((string)(base.EndInvoke("GetDataDrivenSubscriptionProperties", _args, result)));
                ExtensionSettings = ((C1.LightSwitch.PdfViewer.ReportingService.ExtensionSettings)(_args[0]));
                DataRetrievalPlan = ((C1.LightSwitch.PdfViewer.ReportingService.DataRetrievalPlan)(_args[1]));
                Description = ((string)(_args[2]));
                Active = ((C1.LightSwitch.PdfViewer.ReportingService.ActiveState)(_args[3]));
                Status = ((string)(_args[4]));
                EventType = ((string)(_args[5]));
                MatchData = ((string)(_args[6]));
                Parameters = ((C1.LightSwitch.PdfViewer.ReportingService.ParameterValueOrFieldReference[])(_args[7]));
                return _result;
            }
            /// <summary>
            /// SubscriptionID in slot 0 is the only input.
            /// </summary>
            public System.IAsyncResult BeginDeleteSubscription(string SubscriptionID, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = SubscriptionID;
                System.IAsyncResult _result = base.BeginInvoke("DeleteSubscription", _args, callback, asyncState);
                return _result;
            }
            /// <summary>
            /// This void End completes DeleteSubscription.
            /// </summary>
            public void EndDeleteSubscription(System.IAsyncResult result) {
                object[] _args = new object[0];
                base.EndInvoke("DeleteSubscription", _args, result);
            }
            /// <summary>
            /// The DataSource and DataSetDefinition objects are sent as slots 0 and 1.
            /// </summary>
            public System.IAsyncResult BeginPrepareQuery(C1.LightSwitch.PdfViewer.ReportingService.DataSource DataSource, C1.LightSwitch.PdfViewer.ReportingService.DataSetDefinition DataSet, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[2];
                _args[0] = DataSource;
                _args[1] = DataSet;
                System.IAsyncResult _result = base.BeginInvoke("PrepareQuery", _args, callback, asyncState);
                return _result;
            }
            /// <summary>
            /// The DataSetDefinition return value is cast first. Then slot 0 is unboxed to bool for
            /// Changed, and slot 1 is cast to string[] for ParameterNames, where a null slot simply
            /// yields null.
            /// </summary>
            public C1.LightSwitch.PdfViewer.ReportingService.DataSetDefinition EndPrepareQuery(out bool Changed, out string[] ParameterNames, System.IAsyncResult result) {
                object[] _args = new object[2];
                C1.LightSwitch.PdfViewer.ReportingService.DataSetDefinition _result = ((C1.LightSwitch.PdfViewer.ReportingService.DataSetDefinition)(base.EndInvoke("PrepareQuery", _args, result)));
                Changed = ((bool)(_args[0]));
                ParameterNames = ((string[])(_args[1]));
                return _result;
            }
            /// <summary>
            /// The Extension string in slot 0 is the only input.
            /// </summary>
            public System.IAsyncResult BeginGetExtensionSettings(string Extension, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = Extension;
                System.IAsyncResult _result = base.BeginInvoke("GetExtensionSettings", _args, callback, asyncState);
                return _result;
            }
            /// <summary>
            /// The result is cast to ExtensionParameter[], the same type
            /// EndValidateExtensionSettings returns.
            /// </summary>
            public C1.LightSwitch.PdfViewer.ReportingService.ExtensionParameter[] EndGetExtensionSettings(System.IAsyncResult result) {
                object[] _args = new object[0];
                C1.LightSwitch.PdfViewer.ReportingService.ExtensionParameter[] _result = ((C1.LightSwitch.PdfViewer.ReportingService.ExtensionParameter[])(base.EndInvoke("GetExtensionSettings", _args, result)));
                return _result;
            }
            /// <summary>
            /// Extension goes in slot 0, and the ParameterValues array goes in slot 1 as a single
            /// object.
            /// </summary>
            public System.IAsyncResult BeginValidateExtensionSettings(string Extension, C1.LightSwitch.PdfViewer.ReportingService.ParameterValueOrFieldReference[] ParameterValues, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[2];
                _args[0] = Extension;
                _args[1] = ParameterValues;
                System.IAsyncResult _result = base.BeginInvoke("ValidateExtensionSettings", _args, callback, asyncState);
                return _result;
            }
            /// <summary>
            /// The result is cast to ExtensionParameter[], matching EndGetExtensionSettings.
            /// </summary>
            public C1.LightSwitch.PdfViewer.ReportingService.ExtensionParameter[] EndValidateExtensionSettings(System.IAsyncResult result) {
                object[] _args = new object[0];
                C1.LightSwitch.PdfViewer.ReportingService.ExtensionParameter[] _result = ((C1.LightSwitch.PdfViewer.ReportingService.ExtensionParameter[])(base.EndInvoke("ValidateExtensionSettings", _args, result)));
                return _result;
            }
            /// <summary>
            /// Report goes in slot 0 and Owner in slot 1.
            /// </summary>
            public System.IAsyncResult BeginListSubscriptions(string Report, string Owner, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[2];
                _args[0] = Report;
                _args[1] = Owner;
                System.IAsyncResult _result = base.BeginInvoke("ListSubscriptions", _args, callback, asyncState);
                return _result;
            }
            /// <summary>
            /// The result is cast to Subscription[], the same type
            /// EndListSubscriptionsUsingDataSource returns.
            /// </summary>
            public C1.LightSwitch.PdfViewer.ReportingService.Subscription[] EndListSubscriptions(System.IAsyncResult result) {
                object[] _args = new object[0];
                C1.LightSwitch.PdfViewer.ReportingService.Subscription[] _result = ((C1.LightSwitch.PdfViewer.ReportingService.Subscription[])(base.EndInvoke("ListSubscriptions", _args, result)));
                return _result;
            }
            /// <summary>
            /// The DataSource string is the only input.
            /// </summary>
            public System.IAsyncResult BeginListSubscriptionsUsingDataSource(string DataSource, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = DataSource;
                System.IAsyncResult _result = base.BeginInvoke("ListSubscriptionsUsingDataSource", _args, callback, asyncState);
                return _result;
            }
            /// <summary>
            /// The result is cast to Subscription[], like EndListSubscriptions.
            /// </summary>
            public C1.LightSwitch.PdfViewer.ReportingService.Subscription[] EndListSubscriptionsUsingDataSource(System.IAsyncResult result) {
                object[] _args = new object[0];
                C1.LightSwitch.PdfViewer.ReportingService.Subscription[] _result = ((C1.LightSwitch.PdfViewer.ReportingService.Subscription[])(base.EndInvoke("ListSubscriptionsUsingDataSource", _args, result)));
                return _result;
            }
            /// <summary>
            /// The enum is boxed into slot 0. This is the ReportingService namespace's
            /// ExtensionTypeEnum; the identically named enum in the ReportExecution namespace is a
            /// different type, and the fully qualified name keeps them apart.
            /// </summary>
            public System.IAsyncResult BeginListExtensions(C1.LightSwitch.PdfViewer.ReportingService.ExtensionTypeEnum ExtensionType, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = ExtensionType;
                System.IAsyncResult _result = base.BeginInvoke("ListExtensions", _args, callback, asyncState);
                return _result;
            }
            /// <summary>
            /// The result is cast to Extension[].
            /// </summary>
            public C1.LightSwitch.PdfViewer.ReportingService.Extension[] EndListExtensions(System.IAsyncResult result) {
                object[] _args = new object[0];
                C1.LightSwitch.PdfViewer.ReportingService.Extension[] _result = ((C1.LightSwitch.PdfViewer.ReportingService.Extension[])(base.EndInvoke("ListExtensions", _args, result)));
                return _result;
            }
            /// <summary>
            /// This operation has no inputs, so an empty argument array is passed.
            /// </summary>
            public System.IAsyncResult BeginListEvents(System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[0];
                System.IAsyncResult _result = base.BeginInvoke("ListEvents", _args, callback, asyncState);
                return _result;
            }
            /// <summary>
            /// The result is cast to Event[].
            /// </summary>
            public C1.LightSwitch.PdfViewer.ReportingService.Event[] EndListEvents(System.IAsyncResult result) {
                object[] _args = new object[0];
                C1.LightSwitch.PdfViewer.ReportingService.Event[] _result = ((C1.LightSwitch.PdfViewer.ReportingService.Event[])(base.EndInvoke("ListEvents", _args, result)));
                return _result;
            }
            /// <summary>
            /// EventType goes in slot 0 and EventData in slot 1.
            /// </summary>
            public System.IAsyncResult BeginFireEvent(string EventType, string EventData, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[2];
                _args[0] = EventType;
                _args[1] = EventData;
                System.IAsyncResult _result = base.BeginInvoke("FireEvent", _args, callback, asyncState);
                return _result;
            }
            /// <summary>
            /// This void End completes FireEvent.
            /// </summary>
            public void EndFireEvent(System.IAsyncResult result) {
                object[] _args = new object[0];
                base.EndInvoke("FireEvent", _args, result);
            }
            /// <summary>
            /// The SecurityScope enum is boxed into slot 0, the same layout BeginListRoles uses.
            /// </summary>
            public System.IAsyncResult BeginListTasks(C1.LightSwitch.PdfViewer.ReportingService.SecurityScopeEnum SecurityScope, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = SecurityScope;
                System.IAsyncResult _result = base.BeginInvoke("ListTasks", _args, callback, asyncState);
                return _result;
            }
            /// <summary>
            /// The result is cast to Task[], the element type also used by the role operations.
            /// </summary>
            public C1.LightSwitch.PdfViewer.ReportingService.Task[] EndListTasks(System.IAsyncResult result) {
                object[] _args = new object[0];
                C1.LightSwitch.PdfViewer.ReportingService.Task[] _result = ((C1.LightSwitch.PdfViewer.ReportingService.Task[])(base.EndInvoke("ListTasks", _args, result)));
                return _result;
            }
            /// <summary>
            /// This mirrors BeginListTasks except for the operation name.
            /// </summary>
            public System.IAsyncResult BeginListRoles(C1.LightSwitch.PdfViewer.ReportingService.SecurityScopeEnum SecurityScope, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = SecurityScope;
                System.IAsyncResult _result = base.BeginInvoke("ListRoles", _args, callback, asyncState);
                return _result;
            }
            /// <summary>
            /// The result is cast to Role[].
            /// </summary>
            public C1.LightSwitch.PdfViewer.ReportingService.Role[] EndListRoles(System.IAsyncResult result) {
                object[] _args = new object[0];
                C1.LightSwitch.PdfViewer.ReportingService.Role[] _result = ((C1.LightSwitch.PdfViewer.ReportingService.Role[])(base.EndInvoke("ListRoles", _args, result)));
                return _result;
            }
            /// <summary>
            /// Name, Description and the Tasks array fill slots 0 to 2, the same layout
            /// BeginSetRoleProperties uses.
            /// </summary>
            public System.IAsyncResult BeginCreateRole(string Name, string Description, C1.LightSwitch.PdfViewer.ReportingService.Task[] Tasks, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[3];
                _args[0] = Name;
                _args[1] = Description;
                _args[2] = Tasks;
                System.IAsyncResult _result = base.BeginInvoke("CreateRole", _args, callback, asyncState);
                return _result;
            }
            /// <summary>
            /// This void End completes CreateRole.
            /// </summary>
            public void EndCreateRole(System.IAsyncResult result) {
                object[] _args = new object[0];
                base.EndInvoke("CreateRole", _args, result);
            }
            /// <summary>
            /// The role Name is the only input.
            /// </summary>
            public System.IAsyncResult BeginDeleteRole(string Name, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = Name;
                System.IAsyncResult _result = base.BeginInvoke("DeleteRole", _args, callback, asyncState);
                return _result;
            }
            /// <summary>
            /// This void End completes DeleteRole.
            /// </summary>
            public void EndDeleteRole(System.IAsyncResult result) {
                object[] _args = new object[0];
                base.EndInvoke("DeleteRole", _args, result);
            }
            /// <summary>
            /// The role Name is the only input. Its Description comes back as an out value.
            /// </summary>
            public System.IAsyncResult BeginGetRoleProperties(string Name, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = Name;
                System.IAsyncResult _result = base.BeginInvoke("GetRoleProperties", _args, callback, asyncState);
                return _result;
            }
            /// <summary>
            /// Task[] is the return value, and Description is the single out value, read from slot
            /// 0 of a one-element array.
            /// </summary>
            public C1.LightSwitch.PdfViewer.ReportingService.Task[] EndGetRoleProperties(out string Description, System.IAsyncResult result) {
                object[] _args = new object[1];
                C1.LightSwitch.PdfViewer.ReportingService.Task[] _result = ((C1.LightSwitch.PdfViewer.ReportingService.Task[])(base.EndInvoke("GetRoleProperties", _args, result)));
                Description = ((string)(_args[0]));
                return _result;
            }
            /// <summary>
            /// The slots are identical to BeginCreateRole; only the operation name differs.
            /// </summary>
            public System.IAsyncResult BeginSetRoleProperties(string Name, string Description, C1.LightSwitch.PdfViewer.ReportingService.Task[] Tasks, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[3];
                _args[0] = Name;
                _args[1] = Description;
                _args[2] = Tasks;
                System.IAsyncResult _result = base.BeginInvoke("SetRoleProperties", _args, callback, asyncState);
                return _result;
            }
            /// <summary>
            /// This void End completes SetRoleProperties.
            /// </summary>
            public void EndSetRoleProperties(System.IAsyncResult result) {
                object[] _args = new object[0];
                base.EndInvoke("SetRoleProperties", _args, result);
            }
            /// <summary>
            /// This operation has no inputs, so an empty argument array is passed.
            /// </summary>
            public System.IAsyncResult BeginGetSystemPolicies(System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[0];
                System.IAsyncResult _result = base.BeginInvoke("GetSystemPolicies", _args, callback, asyncState);
                return _result;
            }
            /// <summary>
            /// The result is cast to Policy[], the same type EndGetPolicies returns.
            /// </summary>
            public C1.LightSwitch.PdfViewer.ReportingService.Policy[] EndGetSystemPolicies(System.IAsyncResult result) {
                object[] _args = new object[0];
                C1.LightSwitch.PdfViewer.ReportingService.Policy[] _result = ((C1.LightSwitch.PdfViewer.ReportingService.Policy[])(base.EndInvoke("GetSystemPolicies", _args, result)));
                return _result;
            }
            /// <summary>
            /// The whole Policies array occupies slot 0.
            /// </summary>
            public System.IAsyncResult BeginSetSystemPolicies(C1.LightSwitch.PdfViewer.ReportingService.Policy[] Policies, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = Policies;
                System.IAsyncResult _result = base.BeginInvoke("SetSystemPolicies", _args, callback, asyncState);
                return _result;
            }
            /// <summary>
            /// This void End completes SetSystemPolicies.
            /// </summary>
            public void EndSetSystemPolicies(System.IAsyncResult result) {
                object[] _args = new object[0];
                base.EndInvoke("SetSystemPolicies", _args, result);
            }
            /// <summary>
            /// Item is the only input. InheritParent returns through the End method's out slot.
            /// </summary>
            public System.IAsyncResult BeginGetPolicies(string Item, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = Item;
                System.IAsyncResult _result = base.BeginInvoke("GetPolicies", _args, callback, asyncState);
                return _result;
            }
            /// <summary>
            /// The Policy[] return value is cast first, then slot 0 is unboxed to bool for
            /// InheritParent. That unboxing requires the slot to hold a boxed bool.
            /// </summary>
            public C1.LightSwitch.PdfViewer.ReportingService.Policy[] EndGetPolicies(out bool InheritParent, System.IAsyncResult result) {
                object[] _args = new object[1];
                C1.LightSwitch.PdfViewer.ReportingService.Policy[] _result = ((C1.LightSwitch.PdfViewer.ReportingService.Policy[])(base.EndInvoke("GetPolicies", _args, result)));
                InheritParent = ((bool)(_args[0]));
                return _result;
            }
            /// <summary>
            /// Item goes in slot 0 and the Policies array in slot 1.
            /// </summary>
            public System.IAsyncResult BeginSetPolicies(string Item, C1.LightSwitch.PdfViewer.ReportingService.Policy[] Policies, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[2];
                _args[0] = Item;
                _args[1] = Policies;
                System.IAsyncResult _result = base.BeginInvoke("SetPolicies", _args, callback, asyncState);
                return _result;
            }
            /// <summary>
            /// This void End completes SetPolicies.
            /// </summary>
            public void EndSetPolicies(System.IAsyncResult result) {
                object[] _args = new object[0];
                base.EndInvoke("SetPolicies", _args, result);
            }
            /// <summary>
            /// Item is the only input.
            /// </summary>
            public System.IAsyncResult BeginInheritParentSecurity(string Item, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = Item;
                System.IAsyncResult _result = base.BeginInvoke("InheritParentSecurity", _args, callback, asyncState);
                return _result;
            }
            /// <summary>
            /// This void End completes InheritParentSecurity; EndInvoke is called for the same
            /// reason as in the other void Ends.
            /// </summary>
            public void EndInheritParentSecurity(System.IAsyncResult result) {
                object[] _args = new object[0];
                base.EndInvoke("InheritParentSecurity", _args, result);
            }
        }
    }
}
