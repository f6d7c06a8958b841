/*
 * Exposes report-server model, security and batch operations as event-based asynchronous calls on
 * top of the WCF channel's Begin/End pairs. Most operations come in five parts, which the public
 * XAsync method wires together. XAsync packs its arguments into an object array and hands three
 * lazily cached delegates to ClientBase.InvokeAsync. InvokeAsync calls the private OnBegin method,
 * which unpacks the array by index and calls the explicit interface Begin method that forwards to
 * base.Channel. When the call finishes, OnEnd collects the result into an object array, and the
 * OnCompleted callback turns that into a completion event raised on the caller's synchronization
 * context.
 */
namespace C1.LightSwitch.PdfViewer.ReportingService {
    
    
    public partial class ReportingService2005SoapClient : System.ServiceModel.ClientBase<C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap>, C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap {
        
        /// <remarks/>
        public void SetModelItemPoliciesAsync(string Model, string ModelItemID, C1.LightSwitch.PdfViewer.ReportingService.Policy[] Policies, object userState) {
            // The begin, end and completed delegates are created on the first call and kept in
            // fields, so later calls reuse the same three instances. Each field is bound to this
            // operation's private OnBegin, OnEnd and OnCompleted handlers.
            if ((this.onBeginSetModelItemPoliciesDelegate == null)) {
                this.onBeginSetModelItemPoliciesDelegate = new BeginOperationDelegate(this.OnBeginSetModelItemPolicies);
            }
            if ((this.onEndSetModelItemPoliciesDelegate == null)) {
                this.onEndSetModelItemPoliciesDelegate = new EndOperationDelegate(this.OnEndSetModelItemPolicies);
            }
            if ((this.onSetModelItemPoliciesCompletedDelegate == null)) {
                this.onSetModelItemPoliciesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetModelItemPoliciesCompleted);
            }
            // The array order Model, ModelItemID, Policies is a contract with the begin handler,
            // which reads the values back by position. InvokeAsync runs begin, then end, then
            // posts the completed callback with userState to the context that was current when
            // this method was called.
            base.InvokeAsync(this.onBeginSetModelItemPoliciesDelegate, new object[] {
                        Model,
                        ModelItemID,
                        Policies}, this.onEndSetModelItemPoliciesDelegate, this.onSetModelItemPoliciesCompletedDelegate, userState);
        }
        
        /// <summary>
        /// This explicit interface member forwards the begin half straight to the channel proxy.
        /// The Advanced browsable state hides it from IntelliSense by default, which steers callers
        /// toward the event-based Async overloads.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap.BeginInheritModelItemParentSecurity(string Model, string ModelItemID, System.AsyncCallback callback, object asyncState) {
            // The callback and asyncState pass through unchanged. When reached through
            // InvokeAsync, the callback is one InvokeAsync supplies to drive the end step.
            return base.Channel.BeginInheritModelItemParentSecurity(Model, ModelItemID, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap.EndInheritModelItemParentSecurity(System.IAsyncResult result) {
            // The operation returns nothing, but End must still be called to finish the call. The
            // channel's End method is where a service fault surfaces as an exception.
            base.Channel.EndInheritModelItemParentSecurity(result);
        }
        
        /// <summary>
        /// Unpacks the positional array built by InheritModelItemParentSecurityAsync: index 0 is
        /// Model and index 1 is ModelItemID. Both are strings, so swapping the packing order would
        /// still cast cleanly but would send each value to the wrong parameter.
        /// </summary>
        private System.IAsyncResult OnBeginInheritModelItemParentSecurity(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string Model = ((string)(inValues[0]));
            string ModelItemID = ((string)(inValues[1]));
            // The cast to the interface is required because BeginInheritModelItemParentSecurity is
            // implemented explicitly and cannot be reached through this alone.
            return ((C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap)(this)).BeginInheritModelItemParentSecurity(Model, ModelItemID, callback, asyncState);
        }
        
        private object[] OnEndInheritModelItemParentSecurity(System.IAsyncResult result) {
            ((C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap)(this)).EndInheritModelItemParentSecurity(result);
            // There is no return value, so null stands for the result set. The matching completed
            // handler builds plain AsyncCompletedEventArgs and never reads Results.
            return null;
        }
        
        /// <summary>
        /// InvokeAsync posts this callback to the captured synchronization context. State is the
        /// InvokeAsyncCompletedEventArgs produced after the end delegate has run.
        /// </summary>
        private void OnInheritModelItemParentSecurityCompleted(object state) {
            // With no subscriber the method does nothing, so an error carried in the state's Error
            // property goes unobserved.
            if ((this.InheritModelItemParentSecurityCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                // Error, Cancelled and UserState are copied into the event args. The userState
                // given to the Async overload comes back here, which lets a handler tell
                // overlapping calls apart.
                this.InheritModelItemParentSecurityCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void InheritModelItemParentSecurityAsync(string Model, string ModelItemID) {
            // Passes null as userState. When several such calls overlap, their completions carry
            // the same null UserState.
            this.InheritModelItemParentSecurityAsync(Model, ModelItemID, null);
        }
        
        /// <remarks/>
        public void InheritModelItemParentSecurityAsync(string Model, string ModelItemID, object userState) {
            // These are the same lazily created delegates as in the other operations, each cached
            // once per client instance and reused on every later call.
            if ((this.onBeginInheritModelItemParentSecurityDelegate == null)) {
                this.onBeginInheritModelItemParentSecurityDelegate = new BeginOperationDelegate(this.OnBeginInheritModelItemParentSecurity);
            }
            if ((this.onEndInheritModelItemParentSecurityDelegate == null)) {
                this.onEndInheritModelItemParentSecurityDelegate = new EndOperationDelegate(this.OnEndInheritModelItemParentSecurity);
            }
            if ((this.onInheritModelItemParentSecurityCompletedDelegate == null)) {
                this.onInheritModelItemParentSecurityCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnInheritModelItemParentSecurityCompleted);
            }
            // The two-element array must keep Model before ModelItemID, matching the indexes read
            // in OnBeginInheritModelItemParentSecurity.
            base.InvokeAsync(this.onBeginInheritModelItemParentSecurityDelegate, new object[] {
                        Model,
                        ModelItemID}, this.onEndInheritModelItemParentSecurityDelegate, this.onInheritModelItemParentSecurityCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap.BeginRemoveAllModelItemPolicies(string Model, System.AsyncCallback callback, object asyncState) {
            // Only the model name goes to the channel, together with the callback and state
            // supplied by the caller or by InvokeAsync.
            return base.Channel.BeginRemoveAllModelItemPolicies(Model, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap.EndRemoveAllModelItemPolicies(System.IAsyncResult result) {
            // End is called for its side effect of completing the call and surfacing a fault. It
            // yields no data.
            base.Channel.EndRemoveAllModelItemPolicies(result);
        }
        
        private System.IAsyncResult OnBeginRemoveAllModelItemPolicies(object[] inValues, System.AsyncCallback callback, object asyncState) {
            // The single input sits at index 0 of the array packed by
            // RemoveAllModelItemPoliciesAsync.
            string Model = ((string)(inValues[0]));
            return ((C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap)(this)).BeginRemoveAllModelItemPolicies(Model, callback, asyncState);
        }
        
        private object[] OnEndRemoveAllModelItemPolicies(System.IAsyncResult result) {
            ((C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap)(this)).EndRemoveAllModelItemPolicies(result);
            // There is no result, so null is returned, and the completed handler raises plain
            // AsyncCompletedEventArgs.
            return null;
        }
        
        private void OnRemoveAllModelItemPoliciesCompleted(object state) {
            // If no handler is attached, the completion is dropped together with any error it
            // carries.
            if ((this.RemoveAllModelItemPoliciesCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                // Only status fields reach the subscriber: Error, Cancelled and the caller's
                // UserState.
                this.RemoveAllModelItemPoliciesCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void RemoveAllModelItemPoliciesAsync(string Model) {
            // This overload delegates with a null userState.
            this.RemoveAllModelItemPoliciesAsync(Model, null);
        }
        
        /// <remarks/>
        public void RemoveAllModelItemPoliciesAsync(string Model, object userState) {
            // The delegates are built on the first call and then reused. Each one is tied to this
            // operation's OnBegin, OnEnd and OnCompleted handlers.
            if ((this.onBeginRemoveAllModelItemPoliciesDelegate == null)) {
                this.onBeginRemoveAllModelItemPoliciesDelegate = new BeginOperationDelegate(this.OnBeginRemoveAllModelItemPolicies);
            }
            if ((this.onEndRemoveAllModelItemPoliciesDelegate == null)) {
                this.onEndRemoveAllModelItemPoliciesDelegate = new EndOperationDelegate(this.OnEndRemoveAllModelItemPolicies);
            }
            if ((this.onRemoveAllModelItemPoliciesCompletedDelegate == null)) {
                this.onRemoveAllModelItemPoliciesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnRemoveAllModelItemPoliciesCompleted);
            }
            // A one-element array holding Model, read back at index 0 by
            // OnBeginRemoveAllModelItemPolicies.
            base.InvokeAsync(this.onBeginRemoveAllModelItemPoliciesDelegate, new object[] {
                        Model}, this.onEndRemoveAllModelItemPoliciesDelegate, this.onRemoveAllModelItemPoliciesCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap.BeginSetModelDrillthroughReports(string Model, string ModelItemID, C1.LightSwitch.PdfViewer.ReportingService.ModelDrillthroughReport[] Reports, System.AsyncCallback callback, object asyncState) {
            // Forwards the model, item id and report array to the channel unchanged.
            return base.Channel.BeginSetModelDrillthroughReports(Model, ModelItemID, Reports, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap.EndSetModelDrillthroughReports(System.IAsyncResult result) {
            // The void End completes the call. Its only observable outcome is success or an
            // exception.
            base.Channel.EndSetModelDrillthroughReports(result);
        }
        
        private System.IAsyncResult OnBeginSetModelDrillthroughReports(object[] inValues, System.AsyncCallback callback, object asyncState) {
            // Index 0 is Model and index 1 is ModelItemID, both strings, so their order in
            // SetModelDrillthroughReportsAsync must stay in step with these reads.
            string Model = ((string)(inValues[0]));
            string ModelItemID = ((string)(inValues[1]));
            // Index 2 holds the report array. A null element casts to a null array, while an
            // object of another type would make this cast throw.
            C1.LightSwitch.PdfViewer.ReportingService.ModelDrillthroughReport[] Reports = ((C1.LightSwitch.PdfViewer.ReportingService.ModelDrillthroughReport[])(inValues[2]));
            return ((C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap)(this)).BeginSetModelDrillthroughReports(Model, ModelItemID, Reports, callback, asyncState);
        }
        
        /// <summary>
        /// No value comes back, so the result set is null.
        /// </summary>
        private object[] OnEndSetModelDrillthroughReports(System.IAsyncResult result) {
            ((C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap)(this)).EndSetModelDrillthroughReports(result);
            return null;
        }
        
        private void OnSetModelDrillthroughReportsCompleted(object state) {
            // The subscriber check means a call made without a handler completes silently, even on
            // failure.
            if ((this.SetModelDrillthroughReportsCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                // Plain AsyncCompletedEventArgs are enough here because the operation returns
                // nothing.
                this.SetModelDrillthroughReportsCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void SetModelDrillthroughReportsAsync(string Model, string ModelItemID, C1.LightSwitch.PdfViewer.ReportingService.ModelDrillthroughReport[] Reports) {
            // Forwards with a null userState.
            this.SetModelDrillthroughReportsAsync(Model, ModelItemID, Reports, null);
        }
        
        /// <remarks/>
        public void SetModelDrillthroughReportsAsync(string Model, string ModelItemID, C1.LightSwitch.PdfViewer.ReportingService.ModelDrillthroughReport[] Reports, object userState) {
            // The first call fills the three cached delegate fields, and later calls skip all
            // three creations.
            if ((this.onBeginSetModelDrillthroughReportsDelegate == null)) {
                this.onBeginSetModelDrillthroughReportsDelegate = new BeginOperationDelegate(this.OnBeginSetModelDrillthroughReports);
            }
            if ((this.onEndSetModelDrillthroughReportsDelegate == null)) {
                this.onEndSetModelDrillthroughReportsDelegate = new EndOperationDelegate(this.OnEndSetModelDrillthroughReports);
            }
            if ((this.onSetModelDrillthroughReportsCompletedDelegate == null)) {
                this.onSetModelDrillthroughReportsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetModelDrillthroughReportsCompleted);
            }
            // The packing order Model, ModelItemID, Reports matches indexes 0, 1 and 2 in
            // OnBeginSetModelDrillthroughReports.
            base.InvokeAsync(this.onBeginSetModelDrillthroughReportsDelegate, new object[] {
                        Model,
                        ModelItemID,
                        Reports}, this.onEndSetModelDrillthroughReportsDelegate, this.onSetModelDrillthroughReportsCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap.BeginListModelDrillthroughReports(string Model, string ModelItemID, System.AsyncCallback callback, object asyncState) {
            // Forwards the model and item id for a query whose answer arrives through the matching
            // End method.
            return base.Channel.BeginListModelDrillthroughReports(Model, ModelItemID, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        C1.LightSwitch.PdfViewer.ReportingService.ModelDrillthroughReport[] C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap.EndListModelDrillthroughReports(System.IAsyncResult result) {
            // Returns whatever array the channel's End method produced for this call.
            return base.Channel.EndListModelDrillthroughReports(result);
        }
        
        private System.IAsyncResult OnBeginListModelDrillthroughReports(object[] inValues, System.AsyncCallback callback, object asyncState) {
            // Indexes 0 and 1 mirror the array order in ListModelDrillthroughReportsAsync.
            string Model = ((string)(inValues[0]));
            string ModelItemID = ((string)(inValues[1]));
            return ((C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap)(this)).BeginListModelDrillthroughReports(Model, ModelItemID, callback, asyncState);
        }
        
        private object[] OnEndListModelDrillthroughReports(System.IAsyncResult result) {
            // The end step pulls the reports array out of the completed call. If the call failed,
            // the exception thrown here ends the operation instead.
            C1.LightSwitch.PdfViewer.ReportingService.ModelDrillthroughReport[] retVal = ((C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap)(this)).EndListModelDrillthroughReports(result);
            // The array is wrapped as the single element of a result set, which InvokeAsync hands
            // on as Results. For example, a reply with two reports gives Results.Length 1 and
            // Results[0] holding both reports.
            return new object[] {
                    retVal};
        }
        
        private void OnListModelDrillthroughReportsCompleted(object state) {
            // Without a subscriber the received reports are discarded.
            if ((this.ListModelDrillthroughReportsCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                // Unlike the void operations, the typed args get e.Results, which is the
                // one-element array built by OnEndListModelDrillthroughReports.
                this.ListModelDrillthroughReportsCompleted(this, new ListModelDrillthroughReportsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void ListModelDrillthroughReportsAsync(string Model, string ModelItemID) {
            // Delegates with a null userState.
            this.ListModelDrillthroughReportsAsync(Model, ModelItemID, null);
        }
        
        /// <remarks/>
        public void ListModelDrillthroughReportsAsync(string Model, string ModelItemID, object userState) {
            // This is the same lazy caching as elsewhere in the class: one begin, end and
            // completed delegate per client, created on first use.
            if ((this.onBeginListModelDrillthroughReportsDelegate == null)) {
                this.onBeginListModelDrillthroughReportsDelegate = new BeginOperationDelegate(this.OnBeginListModelDrillthroughReports);
            }
            if ((this.onEndListModelDrillthroughReportsDelegate == null)) {
                this.onEndListModelDrillthroughReportsDelegate = new EndOperationDelegate(this.OnEndListModelDrillthroughReports);
            }
            if ((this.onListModelDrillthroughReportsCompletedDelegate == null)) {
                this.onListModelDrillthroughReportsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnListModelDrillthroughReportsCompleted);
            }
            // Model sits at index 0 and ModelItemID at index 1, matching
            // OnBeginListModelDrillthroughReports.
            base.InvokeAsync(this.onBeginListModelDrillthroughReportsDelegate, new object[] {
                        Model,
                        ModelItemID}, this.onEndListModelDrillthroughReportsDelegate, this.onListModelDrillthroughReportsCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap.BeginGenerateModel(string DataSource, string Model, string Parent, C1.LightSwitch.PdfViewer.ReportingService.Property[] Properties, System.AsyncCallback callback, object asyncState) {
            // Four inputs are forwarded unchanged: three strings and a Property array.
            return base.Channel.BeginGenerateModel(DataSource, Model, Parent, Properties, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        C1.LightSwitch.PdfViewer.ReportingService.Warning[] C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap.EndGenerateModel(System.IAsyncResult result) {
            // The End half yields a Warning array from the service.
            return base.Channel.EndGenerateModel(result);
        }
        
        private System.IAsyncResult OnBeginGenerateModel(object[] inValues, System.AsyncCallback callback, object asyncState) {
            // DataSource, Model and Parent are three adjacent strings at indexes 0 to 2.
            // Reordering them in GenerateModelAsync would not fail the casts but would swap the
            // values sent.
            string DataSource = ((string)(inValues[0]));
            string Model = ((string)(inValues[1]));
            string Parent = ((string)(inValues[2]));
            // Index 3 is cast to a Property array, so the fourth element packed by
            // GenerateModelAsync must be one or null.
            C1.LightSwitch.PdfViewer.ReportingService.Property[] Properties = ((C1.LightSwitch.PdfViewer.ReportingService.Property[])(inValues[3]));
            return ((C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap)(this)).BeginGenerateModel(DataSource, Model, Parent, Properties, callback, asyncState);
        }
        
        private object[] OnEndGenerateModel(System.IAsyncResult result) {
            // The warnings returned by End become the only element of the result set.
            C1.LightSwitch.PdfViewer.ReportingService.Warning[] retVal = ((C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap)(this)).EndGenerateModel(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGenerateModelCompleted(object state) {
            // With no handler attached, both the warnings and any error are lost.
            if ((this.GenerateModelCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                // The typed args receive the one-element Results array whose element 0 is the
                // Warning array.
                this.GenerateModelCompleted(this, new GenerateModelCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void GenerateModelAsync(string DataSource, string Model, string Parent, C1.LightSwitch.PdfViewer.ReportingService.Property[] Properties) {
            // Calls the full overload with a null userState.
            this.GenerateModelAsync(DataSource, Model, Parent, Properties, null);
        }
        
        /// <remarks/>
        public void GenerateModelAsync(string DataSource, string Model, string Parent, C1.LightSwitch.PdfViewer.ReportingService.Property[] Properties, object userState) {
            // Three delegates are cached on the first call and reused afterwards.
            if ((this.onBeginGenerateModelDelegate == null)) {
                this.onBeginGenerateModelDelegate = new BeginOperationDelegate(this.OnBeginGenerateModel);
            }
            if ((this.onEndGenerateModelDelegate == null)) {
                this.onEndGenerateModelDelegate = new EndOperationDelegate(this.OnEndGenerateModel);
            }
            if ((this.onGenerateModelCompletedDelegate == null)) {
                this.onGenerateModelCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGenerateModelCompleted);
            }
            // The order DataSource, Model, Parent, Properties is what OnBeginGenerateModel reads
            // at indexes 0 to 3.
            base.InvokeAsync(this.onBeginGenerateModelDelegate, new object[] {
                        DataSource,
                        Model,
                        Parent,
                        Properties}, this.onEndGenerateModelDelegate, this.onGenerateModelCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap.BeginRegenerateModel(string Model, System.AsyncCallback callback, object asyncState) {
            // Only the model name is needed, plus the callback and state.
            return base.Channel.BeginRegenerateModel(Model, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        C1.LightSwitch.PdfViewer.ReportingService.Warning[] C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap.EndRegenerateModel(System.IAsyncResult result) {
            // Like GenerateModel, this returns a Warning array.
            return base.Channel.EndRegenerateModel(result);
        }
        
        private System.IAsyncResult OnBeginRegenerateModel(object[] inValues, System.AsyncCallback callback, object asyncState) {
            // Reads the single input at index 0.
            string Model = ((string)(inValues[0]));
            return ((C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap)(this)).BeginRegenerateModel(Model, callback, asyncState);
        }
        
        private object[] OnEndRegenerateModel(System.IAsyncResult result) {
            // The returned warnings are wrapped into a one-element result set for the completed
            // callback.
            C1.LightSwitch.PdfViewer.ReportingService.Warning[] retVal = ((C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap)(this)).EndRegenerateModel(result);
            return new object[] {
                    retVal};
        }
        
        private void OnRegenerateModelCompleted(object state) {
            // Skips raising the event when nobody subscribed.
            if ((this.RegenerateModelCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                // Passes e.Results, whose element 0 is the Warning array, to the typed args.
                this.RegenerateModelCompleted(this, new RegenerateModelCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void RegenerateModelAsync(string Model) {
            // Convenience overload with a null userState.
            this.RegenerateModelAsync(Model, null);
        }
        
        /// <remarks/>
        public void RegenerateModelAsync(string Model, object userState) {
            // This follows the same one-time delegate creation as the other operations.
            if ((this.onBeginRegenerateModelDelegate == null)) {
                this.onBeginRegenerateModelDelegate = new BeginOperationDelegate(this.OnBeginRegenerateModel);
            }
            if ((this.onEndRegenerateModelDelegate == null)) {
                this.onEndRegenerateModelDelegate = new EndOperationDelegate(this.OnEndRegenerateModel);
            }
            if ((this.onRegenerateModelCompletedDelegate == null)) {
                this.onRegenerateModelCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnRegenerateModelCompleted);
            }
            // The single-element array matches index 0 in OnBeginRegenerateModel.
            base.InvokeAsync(this.onBeginRegenerateModelDelegate, new object[] {
                        Model}, this.onEndRegenerateModelDelegate, this.onRegenerateModelCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap.BeginListSecureMethods(System.AsyncCallback callback, object asyncState) {
            // The only parameters are the callback and state, so no array unpacking is needed on
            // the way in.
            return base.Channel.BeginListSecureMethods(callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        string[] C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap.EndListSecureMethods(System.IAsyncResult result) {
            // Returns a string array from the channel's End method.
            return base.Channel.EndListSecureMethods(result);
        }
        
        private System.IAsyncResult OnBeginListSecureMethods(object[] inValues, System.AsyncCallback callback, object asyncState) {
            // inValues is never read. That is what lets ListSecureMethodsAsync pass null for it.
            return ((C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap)(this)).BeginListSecureMethods(callback, asyncState);
        }
        
        private object[] OnEndListSecureMethods(System.IAsyncResult result) {
            // The string array is wrapped as element 0 of the result set.
            string[] retVal = ((C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap)(this)).EndListSecureMethods(result);
            return new object[] {
                    retVal};
        }
        
        private void OnListSecureMethodsCompleted(object state) {
            // The event is raised only when a handler is attached.
            if ((this.ListSecureMethodsCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                // Passes e.Results to the typed args, so Results[0] is the string array.
                this.ListSecureMethodsCompleted(this, new ListSecureMethodsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void ListSecureMethodsAsync() {
            // Delegates with a null userState.
            this.ListSecureMethodsAsync(null);
        }
        
        /// <remarks/>
        public void ListSecureMethodsAsync(object userState) {
            // The begin, end and completed delegates are created once and reused on later calls.
            if ((this.onBeginListSecureMethodsDelegate == null)) {
                this.onBeginListSecureMethodsDelegate = new BeginOperationDelegate(this.OnBeginListSecureMethods);
            }
            if ((this.onEndListSecureMethodsDelegate == null)) {
                this.onEndListSecureMethodsDelegate = new EndOperationDelegate(this.OnEndListSecureMethods);
            }
            if ((this.onListSecureMethodsCompletedDelegate == null)) {
                this.onListSecureMethodsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnListSecureMethodsCompleted);
            }
            // Null is passed for the argument array because OnBeginListSecureMethods ignores it.
            base.InvokeAsync(this.onBeginListSecureMethodsDelegate, null, this.onEndListSecureMethodsDelegate, this.onListSecureMethodsCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap.BeginCreateBatch(System.AsyncCallback callback, object asyncState) {
            // Takes no inputs and forwards only the callback and state.
            return base.Channel.BeginCreateBatch(callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        string C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap.EndCreateBatch(System.IAsyncResult result) {
            // The End half returns a single string rather than an array.
            return base.Channel.EndCreateBatch(result);
        }
        
        private System.IAsyncResult OnBeginCreateBatch(object[] inValues, System.AsyncCallback callback, object asyncState) {
            // Ignores inValues, so the null passed by CreateBatchAsync is never touched.
            return ((C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap)(this)).BeginCreateBatch(callback, asyncState);
        }
        
        private object[] OnEndCreateBatch(System.IAsyncResult result) {
            // Even a scalar string result is wrapped in a one-element array, because the end
            // delegate must return object[]. The string ends up at Results[0].
            string retVal = ((C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap)(this)).EndCreateBatch(result);
            return new object[] {
                    retVal};
        }
        
        private void OnCreateBatchCompleted(object state) {
            // A completion with no subscriber is dropped, including the returned string.
            if ((this.CreateBatchCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                // The typed args get e.Results, holding the string at index 0.
                this.CreateBatchCompleted(this, new CreateBatchCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void CreateBatchAsync() {
            // Forwards with a null userState.
            this.CreateBatchAsync(null);
        }
        
        /// <remarks/>
        public void CreateBatchAsync(object userState) {
            // The first call creates the cached delegates, and later calls reuse them.
            if ((this.onBeginCreateBatchDelegate == null)) {
                this.onBeginCreateBatchDelegate = new BeginOperationDelegate(this.OnBeginCreateBatch);
            }
            if ((this.onEndCreateBatchDelegate == null)) {
                this.onEndCreateBatchDelegate = new EndOperationDelegate(this.OnEndCreateBatch);
            }
            if ((this.onCreateBatchCompletedDelegate == null)) {
                this.onCreateBatchCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCreateBatchCompleted);
            }
            // Passes null as the argument array because OnBeginCancelBatch never reads it.
            base.InvokeAsync(this.onBeginCreateBatchDelegate, null, this.onEndCreateBatchDelegate, this.onCreateBatchCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap.BeginCancelBatch(System.AsyncCallback callback, object asyncState) {
            // Takes no inputs and forwards only the callback and state.
            return base.Channel.BeginCancelBatch(callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap.EndCancelBatch(System.IAsyncResult result) {
            // Void End: it completes the call and surfaces any fault as an exception.
            base.Channel.EndCancelBatch(result);
        }
        
        private System.IAsyncResult OnBeginCancelBatch(object[] inValues, System.AsyncCallback callback, object asyncState) {
            // Ignores inValues, which CancelBatchAsync sets to null.
            return ((C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap)(this)).BeginCancelBatch(callback, asyncState);
        }
        
        private object[] OnEndCancelBatch(System.IAsyncResult result) {
            ((C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap)(this)).EndCancelBatch(result);
            // No result, so null is returned and plain AsyncCompletedEventArgs follow.
            return null;
        }
        
        private void OnCancelBatchCompleted(object state) {
            // When there is no subscriber, nothing is raised and any error goes unseen.
            if ((this.CancelBatchCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                // Only Error, Cancelled and UserState are passed along.
                this.CancelBatchCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void CancelBatchAsync() {
            // Delegates with a null userState.
            this.CancelBatchAsync(null);
        }
        
        /// <remarks/>
        public void CancelBatchAsync(object userState) {
            // The three delegates are created on first use and then reused.
            if ((this.onBeginCancelBatchDelegate == null)) {
                this.onBeginCancelBatchDelegate = new BeginOperationDelegate(this.OnBeginCancelBatch);
            }
            if ((this.onEndCancelBatchDelegate == null)) {
                this.onEndCancelBatchDelegate = new EndOperationDelegate(this.OnEndCancelBatch);
            }
            if ((this.onCancelBatchCompletedDelegate == null)) {
                this.onCancelBatchCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCancelBatchCompleted);
            }
            // The argument array is null because the begin handler takes no inputs.
            base.InvokeAsync(this.onBeginCancelBatchDelegate, null, this.onEndCancelBatchDelegate, this.onCancelBatchCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap.BeginExecuteBatch(System.AsyncCallback callback, object asyncState) {
            // Forwards only the callback and state to the channel.
            return base.Channel.BeginExecuteBatch(callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap.EndExecuteBatch(System.IAsyncResult result) {
            // The void End completes the call. An exception here is what marks failure.
            base.Channel.EndExecuteBatch(result);
        }
        
        private System.IAsyncResult OnBeginExecuteBatch(object[] inValues, System.AsyncCallback callback, object asyncState) {
            // Ignores inValues, which ExecuteBatchAsync passes as null.
            return ((C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap)(this)).BeginExecuteBatch(callback, asyncState);
        }
        
        private object[] OnEndExecuteBatch(System.IAsyncResult result) {
            ((C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap)(this)).EndExecuteBatch(result);
            // No data comes back, so the result set is null.
            return null;
        }
        
        private void OnExecuteBatchCompleted(object state) {
            if ((this.dy != null)) {
                // State is the InvokeAsyncCompletedEventArgs built after OnEndExecuteBatch ran.
                // Its Error is set when that end step threw.
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.dy(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void ExecuteBatchAsync() {
            // Calls the full overload with a null userState.
            this.ExecuteBatchAsync(null);
        }
        
        /// <remarks/>
        public void ExecuteBatchAsync(object userState) {
            // The delegates are cached in fields on the first call, so repeated calls avoid new
            // allocations.
            if ((this.onBeginExecuteBatchDelegate == null)) {
                this.onBeginExecuteBatchDelegate = new BeginOperationDelegate(this.OnBeginExecuteBatch);
            }
            if ((this.onEndExecuteBatchDelegate == null)) {
                this.onEndExecuteBatchDelegate = new EndOperationDelegate(this.OnEndExecuteBatch);
            }
            if ((this.onExecuteBatchCompletedDelegate == null)) {
                this.onExecuteBatchCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnExecuteBatchCompleted);
            }
            // Null is passed for the arguments because OnBeginExecuteBatch reads none.
            base.InvokeAsync(this.onBeginExecuteBatchDelegate, null, this.onEndExecuteBatchDelegate, this.onExecuteBatchCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap.BeginGetSystemProperties(C1.LightSwitch.PdfViewer.ReportingService.Property[] Properties, System.AsyncCallback callback, object asyncState) {
            // Forwards a Property array to the channel.
            return base.Channel.BeginGetSystemProperties(Properties, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        C1.LightSwitch.PdfViewer.ReportingService.Property[] C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap.EndGetSystemProperties(System.IAsyncResult result) {
            // The End half returns a Property array.
            return base.Channel.EndGetSystemProperties(result);
        }
        
        private System.IAsyncResult OnBeginGetSystemProperties(object[] inValues, System.AsyncCallback callback, object asyncState) {
            // The single input at index 0 is cast to a Property array. A null element stays null.
            C1.LightSwitch.PdfViewer.ReportingService.Property[] Properties = ((C1.LightSwitch.PdfViewer.ReportingService.Property[])(inValues[0]));
            return ((C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap)(this)).BeginGetSystemProperties(Properties, callback, asyncState);
        }
        
        private object[] OnEndGetSystemProperties(System.IAsyncResult result) {
            // The returned properties become element 0 of the result set.
            C1.LightSwitch.PdfViewer.ReportingService.Property[] retVal = ((C1.LightSwitch.PdfViewer.ReportingService.ReportingService2005Soap)(this)).EndGetSystemProperties(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetSystemPropertiesCompleted(object state) {
            if ((this.dz != null)) {
                // State carries the one-element Results array from OnEndGetSystemProperties, plus
                // Error, Cancelled and UserState.
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.dz(this, new GetSystemPropertiesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
    }
}
