/*
 * Wraps report-server data source and report history operations in the event-based asynchronous
 * pattern on top of a WCF channel. For each operation that has a public XxxAsync method, that
 * method lazily creates and caches three delegates and passes them to ClientBase.InvokeAsync. The
 * OnBegin delegate unpacks the positional argument array and starts the call through the
 * explicitly implemented interface Begin method, which forwards to base.Channel. The OnEnd
 * delegate finishes the call and packs any return and out values into an object array, and the
 * OnCompleted callback raises the matching Completed event from that outcome. The report history
 * options operations add a layer that converts between separate parameters and request or response
 * message objects.
 */
namespace C1.LightSwitch.PdfViewer.ReportingService {
    using System;
    
    
    public partial class ReportingService2005SoapClient : System.ServiceModel.ClientBase<ReportingService2005Soap>, ReportingService2005Soap {
        
        /// <summary>
        /// Completion callback handed to InvokeAsync as a SendOrPostCallback. ClientBase posts it
        /// through the operation's captured synchronization context, so subscribers usually run on
        /// the thread that started the call, such as a UI thread. With no subscriber, the outcome
        /// of the call, including any error, is dropped.
        /// </summary>
        private void OnCreateDataSourceCompleted(object state) {
            if ((this.CreateDataSourceCompleted != null)) {
                // InvokeAsync always passes its own InvokeAsyncCompletedEventArgs as the state
                // object, so this cast holds for every call that goes through
                // CreateDataSourceAsync.
                System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs)(state));
                // The call has no return value, so only the error, the cancel flag and the
                // caller's userState are passed on, and e.Results is ignored.
                this.CreateDataSourceCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Convenience overload; passing null as userState means subscribers cannot tell
        /// overlapping calls apart by their state.
        /// </summary>
        public void CreateDataSourceAsync(string DataSource, string Parent, bool Overwrite, DataSourceDefinition Definition, Property[] Properties) {
            this.CreateDataSourceAsync(DataSource, Parent, Overwrite, Definition, Properties, null);
        }
        
        /// <summary>
        /// The five arguments are packed into an array in a fixed order, and the matching begin
        /// delegate must read them back at the same indices. Its OnBeginCreateDataSource
        /// counterpart is not part of these members, so any change to this order must be made there
        /// as well.
        /// </summary>
        public void CreateDataSourceAsync(string DataSource, string Parent, bool Overwrite, DataSourceDefinition Definition, Property[] Properties, object userState) {
            // The delegates are created on the first call and then reused, so repeated calls do
            // not allocate new delegate objects. The null checks are not synchronized, but a race
            // can only create an equivalent delegate.
            if ((this.onBeginCreateDataSourceDelegate == null)) {
                this.onBeginCreateDataSourceDelegate = new BeginOperationDelegate(this.OnBeginCreateDataSource);
            }
            if ((this.onEndCreateDataSourceDelegate == null)) {
                this.onEndCreateDataSourceDelegate = new EndOperationDelegate(this.OnEndCreateDataSource);
            }
            // This is a SendOrPostCallback rather than an EndOperationDelegate because InvokeAsync
            // posts it through the synchronization context once the end delegate has run.
            if ((this.onCreateDataSourceCompletedDelegate == null)) {
                this.onCreateDataSourceCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCreateDataSourceCompleted);
            }
            // Returns as soon as the call is started. Any failure in the begin or end step reaches
            // subscribers as e.Error instead of being thrown here.
            base.InvokeAsync(this.onBeginCreateDataSourceDelegate, new object[] {
                        DataSource,
                        Parent,
                        Overwrite,
                        Definition,
                        Properties}, this.onEndCreateDataSourceDelegate, this.onCreateDataSourceCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Explicit interface implementation, marked Advanced to hide it from ordinary IntelliSense
        /// listings. It can only be reached through a ReportingService2005Soap reference, which is
        /// why the OnBegin helpers cast this to the interface.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportingService2005Soap.BeginGetDataSourceContents(string DataSource, System.AsyncCallback callback, object asyncState) {
            // Forwards straight to the channel proxy. The callback and asyncState come from
            // InvokeAsync's own plumbing when the call starts from GetDataSourceContentsAsync.
            return base.Channel.BeginGetDataSourceContents(DataSource, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        C1.LightSwitch.PdfViewer.ReportingService.DataSourceDefinition ReportingService2005Soap.EndGetDataSourceContents(System.IAsyncResult result) {
            return base.Channel.EndGetDataSourceContents(result);
        }
        
        /// <summary>
        /// Begin delegate for InvokeAsync. Index 0 must match the single element that
        /// GetDataSourceContentsAsync puts in its array.
        /// </summary>
        private System.IAsyncResult OnBeginGetDataSourceContents(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string DataSource = ((string)(inValues[0]));
            // The cast to the interface is required because the Begin method is implemented
            // explicitly and is not visible through this.
            return ((ReportingService2005Soap)(this)).BeginGetDataSourceContents(DataSource, callback, asyncState);
        }
        
        /// <summary>
        /// End delegate. It wraps the single DataSourceDefinition return value into a one-element
        /// array, which becomes e.Results in the completed callback.
        /// </summary>
        private object[] OnEndGetDataSourceContents(System.IAsyncResult result) {
            C1.LightSwitch.PdfViewer.ReportingService.DataSourceDefinition retVal = ((ReportingService2005Soap)(this)).EndGetDataSourceContents(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Turns the generic completion args into the typed
        /// GetDataSourceContentsCompletedEventArgs, but only when someone has subscribed.
        /// </summary>
        private void OnGetDataSourceContentsCompleted(object state) {
            if ((this.GetDataSourceContentsCompleted != null)) {
                System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs)(state));
                // e.Results is the one-element array built by OnEndGetDataSourceContents, passed
                // on unchanged. On error it may carry no usable result, so subscribers should
                // check e.Error first.
                this.GetDataSourceContentsCompleted(this, new GetDataSourceContentsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Overload without user state; it delegates with null.
        /// </summary>
        public void GetDataSourceContentsAsync(string DataSource) {
            this.GetDataSourceContentsAsync(DataSource, null);
        }
        
        /// <summary>
        /// Same lazy delegate caching and InvokeAsync dispatch as the other XxxAsync methods, here
        /// with the data source path as the only argument, at index 0.
        /// </summary>
        public void GetDataSourceContentsAsync(string DataSource, object userState) {
            if ((this.onBeginGetDataSourceContentsDelegate == null)) {
                this.onBeginGetDataSourceContentsDelegate = new BeginOperationDelegate(this.OnBeginGetDataSourceContents);
            }
            if ((this.onEndGetDataSourceContentsDelegate == null)) {
                this.onEndGetDataSourceContentsDelegate = new EndOperationDelegate(this.OnEndGetDataSourceContents);
            }
            if ((this.onGetDataSourceContentsCompletedDelegate == null)) {
                this.onGetDataSourceContentsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetDataSourceContentsCompleted);
            }
            base.InvokeAsync(this.onBeginGetDataSourceContentsDelegate, new object[] {
                        DataSource}, this.onEndGetDataSourceContentsDelegate, this.onGetDataSourceContentsCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Forwards the write to the channel. The path and the definition travel as separate
        /// parameters, not as one message object.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportingService2005Soap.BeginSetDataSourceContents(string DataSource, C1.LightSwitch.PdfViewer.ReportingService.DataSourceDefinition Definition, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetDataSourceContents(DataSource, Definition, callback, asyncState);
        }
        
        /// <summary>
        /// Completes the write on the channel. A fault from the server is thrown here and, during
        /// an async call, is captured into e.Error.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void ReportingService2005Soap.EndSetDataSourceContents(System.IAsyncResult result) {
            base.Channel.EndSetDataSourceContents(result);
        }
        
        /// <summary>
        /// Reads the path from index 0 and the definition from index 1, the order used by
        /// SetDataSourceContentsAsync.
        /// </summary>
        private System.IAsyncResult OnBeginSetDataSourceContents(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string DataSource = ((string)(inValues[0]));
            // The cast fails with an exception if the array holds something other than a
            // DataSourceDefinition or null at index 1.
            C1.LightSwitch.PdfViewer.ReportingService.DataSourceDefinition Definition = ((C1.LightSwitch.PdfViewer.ReportingService.DataSourceDefinition)(inValues[1]));
            return ((ReportingService2005Soap)(this)).BeginSetDataSourceContents(DataSource, Definition, callback, asyncState);
        }
        
        /// <summary>
        /// End delegate for an operation with no return value. Calling the interface End method
        /// still matters, because that is where server faults surface.
        /// </summary>
        private object[] OnEndSetDataSourceContents(System.IAsyncResult result) {
            ((ReportingService2005Soap)(this)).EndSetDataSourceContents(result);
            // Returning null instead of an empty array is acceptable because the completed
            // callback for this operation never reads e.Results.
            return null;
        }
        
        /// <summary>
        /// Raises SetDataSourceContentsCompleted with the plain AsyncCompletedEventArgs, since
        /// there is no result to carry.
        /// </summary>
        private void OnSetDataSourceContentsCompleted(object state) {
            if ((this.SetDataSourceContentsCompleted != null)) {
                System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs)(state));
                this.SetDataSourceContentsCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Overload that passes null as userState.
        /// </summary>
        public void SetDataSourceContentsAsync(string DataSource, C1.LightSwitch.PdfViewer.ReportingService.DataSourceDefinition Definition) {
            this.SetDataSourceContentsAsync(DataSource, Definition, null);
        }
        
        /// <summary>
        /// Packs the path and definition in the order OnBeginSetDataSourceContents unpacks them,
        /// then starts the call with cached delegates.
        /// </summary>
        public void SetDataSourceContentsAsync(string DataSource, C1.LightSwitch.PdfViewer.ReportingService.DataSourceDefinition Definition, object userState) {
            if ((this.onBeginSetDataSourceContentsDelegate == null)) {
                this.onBeginSetDataSourceContentsDelegate = new BeginOperationDelegate(this.OnBeginSetDataSourceContents);
            }
            if ((this.onEndSetDataSourceContentsDelegate == null)) {
                this.onEndSetDataSourceContentsDelegate = new EndOperationDelegate(this.OnEndSetDataSourceContents);
            }
            if ((this.onSetDataSourceContentsCompletedDelegate == null)) {
                this.onSetDataSourceContentsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetDataSourceContentsCompleted);
            }
            base.InvokeAsync(this.onBeginSetDataSourceContentsDelegate, new object[] {
                        DataSource,
                        Definition}, this.onEndSetDataSourceContentsDelegate, this.onSetDataSourceContentsCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Forwards to the channel. As with the other explicit members, it is reached only through
        /// the interface.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportingService2005Soap.BeginEnableDataSource(string DataSource, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginEnableDataSource(DataSource, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void ReportingService2005Soap.EndEnableDataSource(System.IAsyncResult result) {
            base.Channel.EndEnableDataSource(result);
        }
        
        /// <summary>
        /// Begin delegate; expects the path alone at index 0 of the argument array.
        /// </summary>
        private System.IAsyncResult OnBeginEnableDataSource(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string DataSource = ((string)(inValues[0]));
            return ((ReportingService2005Soap)(this)).BeginEnableDataSource(DataSource, callback, asyncState);
        }
        
        /// <summary>
        /// No return value; the End call is kept so that faults are observed and reported.
        /// </summary>
        private object[] OnEndEnableDataSource(System.IAsyncResult result) {
            ((ReportingService2005Soap)(this)).EndEnableDataSource(result);
            return null;
        }
        
        /// <summary>
        /// Reports completion with error, cancel flag and user state only.
        /// </summary>
        private void OnEnableDataSourceCompleted(object state) {
            if ((this.EnableDataSourceCompleted != null)) {
                System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs)(state));
                this.EnableDataSourceCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Overload that passes null as userState.
        /// </summary>
        public void EnableDataSourceAsync(string DataSource) {
            this.EnableDataSourceAsync(DataSource, null);
        }
        
        /// <summary>
        /// Follows the same pattern as SetDataSourceContentsAsync, with a one-element argument
        /// array.
        /// </summary>
        public void EnableDataSourceAsync(string DataSource, object userState) {
            if ((this.onBeginEnableDataSourceDelegate == null)) {
                this.onBeginEnableDataSourceDelegate = new BeginOperationDelegate(this.OnBeginEnableDataSource);
            }
            if ((this.onEndEnableDataSourceDelegate == null)) {
                this.onEndEnableDataSourceDelegate = new EndOperationDelegate(this.OnEndEnableDataSource);
            }
            if ((this.onEnableDataSourceCompletedDelegate == null)) {
                this.onEnableDataSourceCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnEnableDataSourceCompleted);
            }
            base.InvokeAsync(this.onBeginEnableDataSourceDelegate, new object[] {
                        DataSource}, this.onEndEnableDataSourceDelegate, this.onEnableDataSourceCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Forwards to the channel; the signature mirrors BeginEnableDataSource.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportingService2005Soap.BeginDisableDataSource(string DataSource, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginDisableDataSource(DataSource, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void ReportingService2005Soap.EndDisableDataSource(System.IAsyncResult result) {
            base.Channel.EndDisableDataSource(result);
        }
        
        /// <summary>
        /// Begin delegate; index 0 holds the path put there by DisableDataSourceAsync.
        /// </summary>
        private System.IAsyncResult OnBeginDisableDataSource(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string DataSource = ((string)(inValues[0]));
            return ((ReportingService2005Soap)(this)).BeginDisableDataSource(DataSource, callback, asyncState);
        }
        
        /// <summary>
        /// Finishes the void operation so that errors surface, and returns null because there are
        /// no results.
        /// </summary>
        private object[] OnEndDisableDataSource(System.IAsyncResult result) {
            ((ReportingService2005Soap)(this)).EndDisableDataSource(result);
            return null;
        }
        
        /// <summary>
        /// Raises DisableDataSourceCompleted when a handler is attached.
        /// </summary>
        private void OnDisableDataSourceCompleted(object state) {
            if ((this.DisableDataSourceCompleted != null)) {
                System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs)(state));
                this.DisableDataSourceCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Overload that passes null as userState.
        /// </summary>
        public void DisableDataSourceAsync(string DataSource) {
            this.DisableDataSourceAsync(DataSource, null);
        }
        
        /// <summary>
        /// Caches its delegates the same way as the other XxxAsync methods and passes a
        /// single-element argument array.
        /// </summary>
        public void DisableDataSourceAsync(string DataSource, object userState) {
            if ((this.onBeginDisableDataSourceDelegate == null)) {
                this.onBeginDisableDataSourceDelegate = new BeginOperationDelegate(this.OnBeginDisableDataSource);
            }
            if ((this.onEndDisableDataSourceDelegate == null)) {
                this.onEndDisableDataSourceDelegate = new EndOperationDelegate(this.OnEndDisableDataSource);
            }
            if ((this.onDisableDataSourceCompletedDelegate == null)) {
                this.onDisableDataSourceCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnDisableDataSourceCompleted);
            }
            base.InvokeAsync(this.onBeginDisableDataSourceDelegate, new object[] {
                        DataSource}, this.onEndDisableDataSourceDelegate, this.onDisableDataSourceCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Forwards an item path and a DataSource array to the channel as separate parameters.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportingService2005Soap.BeginSetItemDataSources(string Item, C1.LightSwitch.PdfViewer.ReportingService.DataSource[] DataSources, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetItemDataSources(Item, DataSources, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void ReportingService2005Soap.EndSetItemDataSources(System.IAsyncResult result) {
            base.Channel.EndSetItemDataSources(result);
        }
        
        /// <summary>
        /// Unpacks the item path from index 0 and the DataSource array from index 1.
        /// </summary>
        private System.IAsyncResult OnBeginSetItemDataSources(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string Item = ((string)(inValues[0]));
            // A null at index 1 casts without error and is passed on as null. What the server does
            // with it depends on the service.
            C1.LightSwitch.PdfViewer.ReportingService.DataSource[] DataSources = ((C1.LightSwitch.PdfViewer.ReportingService.DataSource[])(inValues[1]));
            return ((ReportingService2005Soap)(this)).BeginSetItemDataSources(Item, DataSources, callback, asyncState);
        }
        
        /// <summary>
        /// Void end step; null results, so the completed handler uses the non-generic event args.
        /// </summary>
        private object[] OnEndSetItemDataSources(System.IAsyncResult result) {
            ((ReportingService2005Soap)(this)).EndSetItemDataSources(result);
            return null;
        }
        
        /// <summary>
        /// Raises SetItemDataSourcesCompleted, carrying no result payload.
        /// </summary>
        private void OnSetItemDataSourcesCompleted(object state) {
            if ((this.SetItemDataSourcesCompleted != null)) {
                System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs)(state));
                this.SetItemDataSourcesCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Overload that passes null as userState.
        /// </summary>
        public void SetItemDataSourcesAsync(string Item, C1.LightSwitch.PdfViewer.ReportingService.DataSource[] DataSources) {
            this.SetItemDataSourcesAsync(Item, DataSources, null);
        }
        
        /// <summary>
        /// Argument order, item then array, must stay in step with OnBeginSetItemDataSources.
        /// </summary>
        public void SetItemDataSourcesAsync(string Item, C1.LightSwitch.PdfViewer.ReportingService.DataSource[] DataSources, object userState) {
            if ((this.onBeginSetItemDataSourcesDelegate == null)) {
                this.onBeginSetItemDataSourcesDelegate = new BeginOperationDelegate(this.OnBeginSetItemDataSources);
            }
            if ((this.onEndSetItemDataSourcesDelegate == null)) {
                this.onEndSetItemDataSourcesDelegate = new EndOperationDelegate(this.OnEndSetItemDataSources);
            }
            if ((this.onSetItemDataSourcesCompletedDelegate == null)) {
                this.onSetItemDataSourcesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetItemDataSourcesCompleted);
            }
            base.InvokeAsync(this.onBeginSetItemDataSourcesDelegate, new object[] {
                        Item,
                        DataSources}, this.onEndSetItemDataSourcesDelegate, this.onSetItemDataSourcesCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Forwards the item path to the channel to start the read.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportingService2005Soap.BeginGetItemDataSources(string Item, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetItemDataSources(Item, callback, asyncState);
        }
        
        /// <summary>
        /// Returns the DataSource array from the channel, or throws the channel's exception if the
        /// call failed.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        C1.LightSwitch.PdfViewer.ReportingService.DataSource[] ReportingService2005Soap.EndGetItemDataSources(System.IAsyncResult result) {
            return base.Channel.EndGetItemDataSources(result);
        }
        
        /// <summary>
        /// Begin delegate; index 0 must hold the item path.
        /// </summary>
        private System.IAsyncResult OnBeginGetItemDataSources(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string Item = ((string)(inValues[0]));
            return ((ReportingService2005Soap)(this)).BeginGetItemDataSources(Item, callback, asyncState);
        }
        
        /// <summary>
        /// Puts the returned array, which may itself be null or empty, into a one-element result
        /// array.
        /// </summary>
        private object[] OnEndGetItemDataSources(System.IAsyncResult result) {
            C1.LightSwitch.PdfViewer.ReportingService.DataSource[] retVal = ((ReportingService2005Soap)(this)).EndGetItemDataSources(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Converts the completion into typed event args when a subscriber exists.
        /// </summary>
        private void OnGetItemDataSourcesCompleted(object state) {
            if ((this.GetItemDataSourcesCompleted != null)) {
                System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs)(state));
                // Passes e.Results, the one-element array from OnEndGetItemDataSources, to the
                // typed args.
                this.GetItemDataSourcesCompleted(this, new GetItemDataSourcesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Overload that passes null as userState.
        /// </summary>
        public void GetItemDataSourcesAsync(string Item) {
            this.GetItemDataSourcesAsync(Item, null);
        }
        
        /// <summary>
        /// Single-argument dispatch; index 0 carries the item path.
        /// </summary>
        public void GetItemDataSourcesAsync(string Item, object userState) {
            if ((this.onBeginGetItemDataSourcesDelegate == null)) {
                this.onBeginGetItemDataSourcesDelegate = new BeginOperationDelegate(this.OnBeginGetItemDataSources);
            }
            if ((this.onEndGetItemDataSourcesDelegate == null)) {
                this.onEndGetItemDataSourcesDelegate = new EndOperationDelegate(this.OnEndGetItemDataSources);
            }
            if ((this.onGetItemDataSourcesCompletedDelegate == null)) {
                this.onGetItemDataSourcesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetItemDataSourcesCompleted);
            }
            base.InvokeAsync(this.onBeginGetItemDataSourcesDelegate, new object[] {
                        Item}, this.onEndGetItemDataSourcesDelegate, this.onGetItemDataSourcesCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Forwards the item path to start reading data source prompts.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportingService2005Soap.BeginGetItemDataSourcePrompts(string Item, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetItemDataSourcePrompts(Item, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        C1.LightSwitch.PdfViewer.ReportingService.DataSourcePrompt[] ReportingService2005Soap.EndGetItemDataSourcePrompts(System.IAsyncResult result) {
            return base.Channel.EndGetItemDataSourcePrompts(result);
        }
        
        /// <summary>
        /// Begin delegate; expects the item path at index 0.
        /// </summary>
        private System.IAsyncResult OnBeginGetItemDataSourcePrompts(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string Item = ((string)(inValues[0]));
            return ((ReportingService2005Soap)(this)).BeginGetItemDataSourcePrompts(Item, callback, asyncState);
        }
        
        /// <summary>
        /// Wraps the DataSourcePrompt array into a one-element result array for the completed
        /// event.
        /// </summary>
        private object[] OnEndGetItemDataSourcePrompts(System.IAsyncResult result) {
            C1.LightSwitch.PdfViewer.ReportingService.DataSourcePrompt[] retVal = ((ReportingService2005Soap)(this)).EndGetItemDataSourcePrompts(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises GetItemDataSourcePromptsCompleted with typed args when subscribed.
        /// </summary>
        private void OnGetItemDataSourcePromptsCompleted(object state) {
            if ((this.GetItemDataSourcePromptsCompleted != null)) {
                System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs)(state));
                this.GetItemDataSourcePromptsCompleted(this, new GetItemDataSourcePromptsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Overload that passes null as userState.
        /// </summary>
        public void GetItemDataSourcePromptsAsync(string Item) {
            this.GetItemDataSourcePromptsAsync(Item, null);
        }
        
        /// <summary>
        /// Same lazy delegate setup, with the item path as the sole argument.
        /// </summary>
        public void GetItemDataSourcePromptsAsync(string Item, object userState) {
            if ((this.onBeginGetItemDataSourcePromptsDelegate == null)) {
                this.onBeginGetItemDataSourcePromptsDelegate = new BeginOperationDelegate(this.OnBeginGetItemDataSourcePrompts);
            }
            if ((this.onEndGetItemDataSourcePromptsDelegate == null)) {
                this.onEndGetItemDataSourcePromptsDelegate = new EndOperationDelegate(this.OnEndGetItemDataSourcePrompts);
            }
            if ((this.onGetItemDataSourcePromptsCompletedDelegate == null)) {
                this.onGetItemDataSourcePromptsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetItemDataSourcePromptsCompleted);
            }
            base.InvokeAsync(this.onBeginGetItemDataSourcePromptsDelegate, new object[] {
                        Item}, this.onEndGetItemDataSourcePromptsDelegate, this.onGetItemDataSourcePromptsCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Starts snapshot creation for the given report path on the channel.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportingService2005Soap.BeginCreateReportHistorySnapshot(string Report, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginCreateReportHistorySnapshot(Report, callback, asyncState);
        }
        
        /// <summary>
        /// The operation yields two values: the string return, and a Warnings array through an out
        /// parameter, filled by the channel's End method.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        string ReportingService2005Soap.EndCreateReportHistorySnapshot(out C1.LightSwitch.PdfViewer.ReportingService.Warning[] Warnings, System.IAsyncResult result) {
            return base.Channel.EndCreateReportHistorySnapshot(out Warnings, result);
        }
        
        /// <summary>
        /// Begin delegate; the report path is read from index 0.
        /// </summary>
        private System.IAsyncResult OnBeginCreateReportHistorySnapshot(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string Report = ((string)(inValues[0]));
            return ((ReportingService2005Soap)(this)).BeginCreateReportHistorySnapshot(Report, callback, asyncState);
        }
        
        /// <summary>
        /// End delegate that must carry both the out value and the return value through a single
        /// object array.
        /// </summary>
        private object[] OnEndCreateReportHistorySnapshot(System.IAsyncResult result) {
            // ClientBase's helper returns the type's default, which is null for an array. The out
            // call below always overwrites it.
            C1.LightSwitch.PdfViewer.ReportingService.Warning[] Warnings = this.GetDefaultValueForInitialization<C1.LightSwitch.PdfViewer.ReportingService.Warning[]>();
            string retVal = ((ReportingService2005Soap)(this)).EndCreateReportHistorySnapshot(out Warnings, result);
            // The order is fixed: Warnings at index 0, the string result at index 1. This array
            // becomes e.Results as is, so the completed event args receive the values in this
            // order.
            return new object[] {
                    Warnings,
                    retVal};
        }
        
        /// <summary>
        /// Raises CreateReportHistorySnapshotCompleted with typed args built from the two-element
        /// result array.
        /// </summary>
        private void OnCreateReportHistorySnapshotCompleted(object state) {
            if ((this.CreateReportHistorySnapshotCompleted != null)) {
                System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs)(state));
                // e.Results here is the two-element array from OnEndCreateReportHistorySnapshot,
                // with Warnings first and the returned string second.
                this.CreateReportHistorySnapshotCompleted(this, new CreateReportHistorySnapshotCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Overload that passes null as userState.
        /// </summary>
        public void CreateReportHistorySnapshotAsync(string Report) {
            this.CreateReportHistorySnapshotAsync(Report, null);
        }
        
        /// <summary>
        /// Single-argument dispatch; the report path goes in at index 0.
        /// </summary>
        public void CreateReportHistorySnapshotAsync(string Report, object userState) {
            if ((this.onBeginCreateReportHistorySnapshotDelegate == null)) {
                this.onBeginCreateReportHistorySnapshotDelegate = new BeginOperationDelegate(this.OnBeginCreateReportHistorySnapshot);
            }
            if ((this.onEndCreateReportHistorySnapshotDelegate == null)) {
                this.onEndCreateReportHistorySnapshotDelegate = new EndOperationDelegate(this.OnEndCreateReportHistorySnapshot);
            }
            if ((this.onCreateReportHistorySnapshotCompletedDelegate == null)) {
                this.onCreateReportHistorySnapshotCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCreateReportHistorySnapshotCompleted);
            }
            base.InvokeAsync(this.onBeginCreateReportHistorySnapshotDelegate, new object[] {
                        Report}, this.onEndCreateReportHistorySnapshotDelegate, this.onCreateReportHistorySnapshotCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Unlike the other operations, this interface member takes a whole request message object,
        /// so separate arguments must first be wrapped.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportingService2005Soap.BeginSetReportHistoryOptions(C1.LightSwitch.PdfViewer.ReportingService.SetReportHistoryOptionsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetReportHistoryOptions(request, callback, asyncState);
        }
        
        /// <summary>
        /// Private overload that builds the request message from separate arguments. It is distinct
        /// from the interface member both by its parameter list and because that member is
        /// implemented explicitly.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginSetReportHistoryOptions(string Report, bool EnableManualSnapshotCreation, bool KeepExecutionSnapshots, C1.LightSwitch.PdfViewer.ReportingService.ScheduleDefinitionOrReference Item, System.AsyncCallback callback, object asyncState) {
            // Every field of the request is set from the matching parameter. A field left out here
            // would be sent with its default value.
            C1.LightSwitch.PdfViewer.ReportingService.SetReportHistoryOptionsRequest inValue = new C1.LightSwitch.PdfViewer.ReportingService.SetReportHistoryOptionsRequest();
            inValue.Report = Report;
            inValue.EnableManualSnapshotCreation = EnableManualSnapshotCreation;
            inValue.KeepExecutionSnapshots = KeepExecutionSnapshots;
            inValue.Item = Item;
            // Calls the explicit interface overload that takes the message object, which in turn
            // forwards to the channel.
            return ((ReportingService2005Soap)(this)).BeginSetReportHistoryOptions(inValue, callback, asyncState);
        }
        
        /// <summary>
        /// Returns the response message. For this operation nothing in it is passed on to callers.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        C1.LightSwitch.PdfViewer.ReportingService.SetReportHistoryOptionsResponse ReportingService2005Soap.EndSetReportHistoryOptions(System.IAsyncResult result) {
            return base.Channel.EndSetReportHistoryOptions(result);
        }
        
        /// <summary>
        /// Private wrapper that completes the call and discards the response object, turning it
        /// into a void End for the async plumbing.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private void EndSetReportHistoryOptions(System.IAsyncResult result) {
            ((ReportingService2005Soap)(this)).EndSetReportHistoryOptions(result);
        }
        
        /// <summary>
        /// Unpacks four positional arguments in the order SetReportHistoryOptionsAsync packs them:
        /// report path, two flags, then the schedule item.
        /// </summary>
        private System.IAsyncResult OnBeginSetReportHistoryOptions(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string Report = ((string)(inValues[0]));
            // Unboxing to bool requires a boxed bool at this index; any other type at index 1 or 2
            // throws an InvalidCastException.
            bool EnableManualSnapshotCreation = ((bool)(inValues[1]));
            bool KeepExecutionSnapshots = ((bool)(inValues[2]));
            C1.LightSwitch.PdfViewer.ReportingService.ScheduleDefinitionOrReference Item = ((C1.LightSwitch.PdfViewer.ReportingService.ScheduleDefinitionOrReference)(inValues[3]));
            // Calls the private parameter-based overload, not the interface one, so that the
            // request message gets built.
            return this.BeginSetReportHistoryOptions(Report, EnableManualSnapshotCreation, KeepExecutionSnapshots, Item, callback, asyncState);
        }
        
        /// <summary>
        /// Uses the private void End wrapper, so the response is dropped and the result array is
        /// null.
        /// </summary>
        private object[] OnEndSetReportHistoryOptions(System.IAsyncResult result) {
            this.EndSetReportHistoryOptions(result);
            return null;
        }
        
        /// <summary>
        /// Raises SetReportHistoryOptionsCompleted with non-generic args, since no result is
        /// forwarded.
        /// </summary>
        private void OnSetReportHistoryOptionsCompleted(object state) {
            if ((this.SetReportHistoryOptionsCompleted != null)) {
                System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ReportingService2005Soap>.InvokeAsyncCompletedEventArgs)(state));
                this.SetReportHistoryOptionsCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Overload that passes null as userState.
        /// </summary>
        public void SetReportHistoryOptionsAsync(string Report, bool EnableManualSnapshotCreation, bool KeepExecutionSnapshots, C1.LightSwitch.PdfViewer.ReportingService.ScheduleDefinitionOrReference Item) {
            this.SetReportHistoryOptionsAsync(Report, EnableManualSnapshotCreation, KeepExecutionSnapshots, Item, null);
        }
        
        /// <summary>
        /// Same delegate caching as the other XxxAsync methods, with a four-element argument array.
        /// </summary>
        public void SetReportHistoryOptionsAsync(string Report, bool EnableManualSnapshotCreation, bool KeepExecutionSnapshots, C1.LightSwitch.PdfViewer.ReportingService.ScheduleDefinitionOrReference Item, object userState) {
            if ((this.onBeginSetReportHistoryOptionsDelegate == null)) {
                this.onBeginSetReportHistoryOptionsDelegate = new BeginOperationDelegate(this.OnBeginSetReportHistoryOptions);
            }
            if ((this.onEndSetReportHistoryOptionsDelegate == null)) {
                this.onEndSetReportHistoryOptionsDelegate = new EndOperationDelegate(this.OnEndSetReportHistoryOptions);
            }
            if ((this.onSetReportHistoryOptionsCompletedDelegate == null)) {
                this.onSetReportHistoryOptionsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetReportHistoryOptionsCompleted);
            }
            // Both bools are boxed into the object array here and unboxed again in
            // OnBeginSetReportHistoryOptions.
            base.InvokeAsync(this.onBeginSetReportHistoryOptionsDelegate, new object[] {
                        Report,
                        EnableManualSnapshotCreation,
                        KeepExecutionSnapshots,
                        Item}, this.onEndSetReportHistoryOptionsDelegate, this.onSetReportHistoryOptionsCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Interface member that takes the request message for reading report history options,
        /// forwarded directly to the channel.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReportingService2005Soap.BeginGetReportHistoryOptions(C1.LightSwitch.PdfViewer.ReportingService.GetReportHistoryOptionsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetReportHistoryOptions(request, callback, asyncState);
        }
        
        /// <summary>
        /// Private overload that wraps the report path alone into a GetReportHistoryOptionsRequest
        /// before calling the interface member.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginGetReportHistoryOptions(string Report, System.AsyncCallback callback, object asyncState) {
            C1.LightSwitch.PdfViewer.ReportingService.GetReportHistoryOptionsRequest inValue = new C1.LightSwitch.PdfViewer.ReportingService.GetReportHistoryOptionsRequest();
            inValue.Report = Report;
            return ((ReportingService2005Soap)(this)).BeginGetReportHistoryOptions(inValue, callback, asyncState);
        }
        
        /// <summary>
        /// Returns the whole response message, which the private End overload below unpacks.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        C1.LightSwitch.PdfViewer.ReportingService.GetReportHistoryOptionsResponse ReportingService2005Soap.EndGetReportHistoryOptions(System.IAsyncResult result) {
            return base.Channel.EndGetReportHistoryOptions(result);
        }
        
        /// <summary>
        /// Splits the response into separate values: EnableManualSnapshotCreation becomes the
        /// return value, while KeepExecutionSnapshots and Item go out through the out parameters.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private bool EndGetReportHistoryOptions(System.IAsyncResult result, out bool KeepExecutionSnapshots, out C1.LightSwitch.PdfViewer.ReportingService.ScheduleDefinitionOrReference Item) {
            // Any fault from the call is thrown here, before any out parameter has been assigned.
            C1.LightSwitch.PdfViewer.ReportingService.GetReportHistoryOptionsResponse retVal = ((ReportingService2005Soap)(this)).EndGetReportHistoryOptions(result);
            KeepExecutionSnapshots = retVal.KeepExecutionSnapshots;
            Item = retVal.Item;
            // For example, a response with EnableManualSnapshotCreation true and
            // KeepExecutionSnapshots false makes this method return true and set
            // KeepExecutionSnapshots to false.
            return retVal.EnableManualSnapshotCreation;
        }
    }
}
